/*
 * Returns the smaller of two numeric arguments. Method evaluates them left to right through
 * CRunner.RunCode, each call starting at the Place the previous one returned, and TzorCodeKatan
 * emits the same two expressions inside a C# Math.Min call.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CMath
{
	public class CkwMin : CkeyWords
	{
		public CkwMin(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn number1R = CRunner.RunCode(place, false, true, ref locals);
			place = number1R.place;
			// Steps past the word separating the first argument from the second.
			place.WordI++;

			double number1 = number1R.vDouble;

			RunReturn number2R = CRunner.RunCode(place, false, true, ref locals);
			place = number2R.place;
			place.WordI++;

			double number2 = number2R.vDouble;

			// For example, 3 and -7 give "-7"; if either value is NaN, Math.Min returns NaN.
			return new MethodReturn(place, Math.Min(number1, number2).ToString(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("(Math.Min(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			place.WordI++;
			// The comma joins the two emitted argument expressions in the order they appear in the
			// source.
			data.Append(",");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			place.WordI++;
			if (rString)
				data.Append(").ToString(cul))");
			else
				data.Append("))");
		}
	}
}
