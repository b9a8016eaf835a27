/*
 * Square-root keyword: Method evaluates one numeric argument and returns Math.Sqrt of it as text
 * formatted with the culture. TzorCodeKatan emits the same call as C#.
 */
using System;

namespace Dbasic.KeyWords.CMath
{
	/// <summary>
	/// Summary description for CkwSqrt.
	/// </summary>
	public class CkwSqrt : CkeyWords
	{
		public CkwSqrt(CRunner CRunner)
			:base (CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			double num=returnStruct.vDouble;

			// A negative argument makes Math.Sqrt give NaN, which is formatted as text and raises
			// no error.
			return new MethodReturn(place, Math.Sqrt(num).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			data.Append("(Math.Sqrt(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			place.WordI++;

			if (rString)
				data.Append(").ToString(cul))");
			else
				data.Append("))");
		}
	}
}
