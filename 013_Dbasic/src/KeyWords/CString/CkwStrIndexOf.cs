/*
 * Finds a substring in a string from a given start position and returns its zero-based index, or
 * -1 when it is absent. Method evaluates the three comma-separated arguments in order, and
 * TzorCodeKatan emits an IndexOf call with the same layout.
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords.CString
{
	/// <summary>
	/// Summary description for CkwStrIndexOf.
	/// </summary>
	public class CkwStrIndexOf : CkeyWords
	{
		public CkwStrIndexOf(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);
			place = returnStruct.place;
			string strA = returnStruct.vString;
			place.WordI++;

			returnStruct = CRunner.RunCode(place, true, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			string strB = returnStruct.vString;

			returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			// The start index is truncated and must lie between 0 and the string's length; for
			// example "banana", "an", 2 gives 3.
			int startIndex = (int)(returnStruct.vDouble);

			return new MethodReturn(place, strA.IndexOf(strB, startIndex).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;

			// The (double) prefix turns the int result into a number for numeric contexts.
			if (!rString)
				data.Append("(double)");

			data.Append("(");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++;
			data.Append(").IndexOf(");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++;
			data.Append(",(int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			data.Append("))");

			if (rString)
				data.Append(".ToString(cul)");

			place.WordI++;
		}
	}
}
