/*
 * Takes the natural logarithm of one numeric argument. Method evaluates it through CRunner.RunCode
 * and returns Math.Log as a string in the CRunner.cul culture, and TzorCodeKatan emits the same
 * call as C# text.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CMath
{
	public class CkwLN : CkeyWords
	{
		public CkwLN(CRunner CRunner)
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
			// Math.Log of 0 gives negative infinity and of a negative number gives NaN; both come
			// back as their culture's text rather than as an error.
			return new MethodReturn(place, Math.Log(number).ToString(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("(Math.Log(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			place.WordI++;
			// ToString(cul) is appended only when the caller wants a string result.
			if (rString)
				data.Append(").ToString(cul))");
			else
				data.Append("))");
		}
	}
}
