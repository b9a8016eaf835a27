/*
 * Returns a random integer in a range given by two numeric arguments. Method draws from the rnd
 * field, and TzorCodeKatan emits a call on an rnd object in the generated code.
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwRnd.
	/// </summary>
	public class CkwRnd : CkeyWords
	{
		/// <summary>
		/// One Random per keyword instance, created once and reused across calls.
		/// </summary>
		private Random rnd;

		public CkwRnd(CRunner CRunner)
			:base (CRunner)
		{
			rnd=new Random();
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			int num1=(int)(returnStruct.vDouble);

			returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			int num2=(int)(returnStruct.vDouble);

			// The upper bound is exclusive: 1 and 7 give 1 to 6. A lower bound above the upper
			// bound throws.
			return new MethodReturn(place, rnd.Next(num1, num2).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			if (!rString)
				data.Append("(double)");

			data.Append("rnd.Next((int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			data.Append("),(int)(");
			place.WordI++;

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			place.WordI++;
			data.Append("))");

			if (rString)
				data.Append(".ToString(cul)");
		}
	}
}
