/*
 * Tests whether the first character of a string argument is punctuation and returns "true" or
 * "false" in lower case. Method does this at run time, and TzorCodeKatan emits the same test as
 * C#.
 */
using System;

namespace Dbasic.KeyWords.CString
{
	/// <summary>
	/// Summary description for CkwIsPunctuation.
	/// </summary>
	public class CkwIsPunctuation : CkeyWords
	{
		public CkwIsPunctuation(CRunner CRunner)
			:base (CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

            RunReturn returnStr = CRunner.RunCode(place, true, true, ref locals);
			place = returnStr.place;
			
			place.WordI++;

			// Only index 0 is checked, so the argument must have at least one character.
			return new MethodReturn(place, System.Char.IsPunctuation(returnStr.vString[0]).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			data.Append("Char.IsPunctuation((");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			data.Append(")[0]).ToString(cul).ToLower(cul)");

			place.WordI++;
		}
	}
}
