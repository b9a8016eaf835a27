/*
 * Tests whether the first character of a string argument is a decimal digit and returns "true" or
 * "false" in lower case. Method evaluates the string and calls Char.IsDigit, and TzorCodeKatan
 * emits the same test as C# text.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
	public class CkwIsDigit : CkeyWords
	{
		public CkwIsDigit(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn strR = CRunner.RunCode(place, true, true, ref locals);
			place = strR.place;
			place.WordI++;

			string str = strR.vString;

			// The string must be non-empty because only str[0] is inspected; for "7a" the result
			// is "true".
			return new MethodReturn(place, Char.IsDigit(str[0]).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Char.IsDigit((");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			// The emitted expression always yields text, whatever rString asks for.
			data.Append(")[0]).ToString(cul).ToLower(cul)");
			place.WordI++;
		}
	}
}
