/*
 * Reports whether a string argument parses as a double in the CRunner.cul culture and returns
 * lower-case "true" or "false". Method tries the parse directly, while TzorCodeKatan emits a call
 * to Other.IsNumber with the argument's C# code.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
	public class CkwIsNumber : CkeyWords
	{
		public CkwIsNumber(CRunner CRunner)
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
			bool result;
			try
			{
				// double.Parse with its default number styles accepts forms such as "12", "-3.5"
				// and "1e3"; any exception, including one for null or "abc", is caught below and
				// gives false.
				double.Parse(str, CRunner.cul);
				result = true;
			}
			catch
			{
				result = false;
			}

			return new MethodReturn(place, result.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Other.IsNumber(");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			// This emitted text always returns whatever Other.IsNumber returns, without a rString
			// branch.
			data.Append(")");
			place.WordI++;
		}
	}
}
