/*
 * Takes the base-10 logarithm of one numeric argument, either by evaluating it now through
 * CRunner.RunCode or by emitting a C# Math.Log10 call from TzorCodeKatan.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CMath
{
	public class CkwLog : CkeyWords
	{
		public CkwLog(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn numberR = CRunner.RunCode(place, false, true, ref locals);
			place = numberR.place;
			place.WordI++;

			double number = numberR.vDouble;
			// For example, 100 gives "2" and 0.01 gives "-2"; zero yields negative infinity and
			// negative input yields NaN, formatted as text.
			return new MethodReturn(place, Math.Log10(number).ToString(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("(Math.Log10(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			place.WordI++;
			// With rString false the emitted expression stays numeric for the enclosing C# code.
			if (rString)
				data.Append(").ToString(cul))");
			else
				data.Append("))");
		}
	}
}
