/*
 * Floors one numeric argument. Method evaluates it as a number through CRunner.RunCode and returns
 * the result as a string in the CRunner.cul culture, while TzorCodeKatan writes the equivalent C#
 * Math.Floor expression.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CMath
{
	public class CkwInt : CkeyWords
	{
		public CkwInt(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			// Steps past the word before the argument, then RunCode reports where the argument
			// ended so the next increment can step past the word that closes it.
			place.WordI++;
			RunReturn numberR = CRunner.RunCode(place, false, true, ref locals);
			place = numberR.place;
			place.WordI++;

			double number = numberR.vDouble;
			// Math.Floor rounds toward negative infinity: 2.7 gives 2 and -2.5 gives -3.
			return new MethodReturn(place, Math.Floor(number).ToString(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("(Math.Floor((double)(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			place.WordI++;
			// The caller asks for text or a number; only the text form gets a culture-aware
			// ToString wrapped around the emitted expression.
			if (rString)
				data.Append(")).ToString(cul))");
			else
				data.Append(")))");
		}
	}
}
