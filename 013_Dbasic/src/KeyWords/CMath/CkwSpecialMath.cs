/*
 * Provides the Abs and ACos functions, each taking one numeric argument. Method evaluates the
 * argument and returns the result as text formatted with CRunner.cul. TzorCodeKatan emits the
 * matching Math call, adding .ToString(cul) when a string is wanted.
 */
using Dbasic.Other;
using System;
using System.Text;

namespace Dbasic.KeyWords.CMath
{
	public class CkwAbs : CkeyWords
	{
		public CkwAbs(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rt = CRunner.RunCode(place, MATH, true, ref locals);
			place = rt.place;
			place.WordI++;
			double d = rt.vDouble;
			// The WordI++ before and after the argument steps over its enclosing tokens; for -3
			// the result text is "3".
			return new MethodReturn(place, Math.Abs(d).ToString(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Math.Abs(");
			CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
			data.Append(")");
			if (rString)
				data.Append(".ToString(cul)");
			place.WordI++;

		}
	}
	public class CkwACos : CkeyWords
	{
		public CkwACos(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn rt = CRunner.RunCode(place, MATH, true, ref locals);
			place = rt.place;
			place.WordI++;
			double d = rt.vDouble;
			return new MethodReturn(place, Math.Acos(d).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			// The extra outer parenthesis closes after .ToString(cul) or after the call. Math.Acos
			// returns NaN for input outside -1..1, and that NaN is formatted as text.
			data.Append("(Math.Acos(");
			CRunner.CMesharsher.TzorCode(ref place, MATH, data, true);
			place.WordI++;
			if (rString)
			{
				data.Append(").ToString(cul))");
			}
			else
			{
				data.Append("))");
			}
		}
	}

}
