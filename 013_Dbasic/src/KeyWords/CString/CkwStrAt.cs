/*
 * Returns the character at a zero-based position of a string, as a one-character string. Method
 * evaluates the string, skips the comma and evaluates the index, while TzorCodeKatan emits an
 * indexer expression.
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords.CString
{
	/// <summary>
	/// Summary description for CkwStrAt.
	/// </summary>
	public class CkwStrAt : CkeyWords
	{
		public CkwStrAt(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);
			place = returnStruct.place;
			string str = returnStruct.vString;
			
			place.WordI++;

			returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;

			// The cast truncates, so "abc" with 1.7 uses index 1 and returns "b".
			int index = (int)(returnStruct.vDouble);

			return new MethodReturn(place, (str[index]).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			// In a numeric context the character is parsed back with Double.Parse, so it must be a
			// digit: "a5" at index 1 gives 5.
			if (!rString)
				data.Append("Double.Parse(");
			data.Append("(");

			place.WordI++;

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++;

			data.Append(")[(int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			data.Append(")]");

			if (rString)
				data.Append(".ToString(cul)");
			else
				data.Append(".ToString(cul),cul)");

			place.WordI++;
		}
	}
}
