/*
 * Sine keyword: Method evaluates one numeric argument and returns Math.Sin of it, in radians, as
 * text formatted with CRunner.cul. TzorCodeKatan emits the same call as C#.
 */
using System;

namespace Dbasic.KeyWords.CMath
{
	/// <summary>
	/// Summary description for CkwSin.
	/// </summary>
	public class CkwSin : CkeyWords
	{
		public CkwSin(CRunner CRunner)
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

			return new MethodReturn(place, Math.Sin(num).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			data.Append("(Math.Sin(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			place.WordI++;

			// The outer parentheses group the whole call, so the emitted text stays one expression
			// with or without ToString.
			if (rString)
				data.Append(").ToString(cul))");
			else
				data.Append("))");
		}
	}
}
