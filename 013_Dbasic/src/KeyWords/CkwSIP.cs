/*
 * Evaluates one string argument. Method only moves place past it and returns no value;
 * TzorCodeKatan emits code only when CMesharsher.type is "yad".
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwSIP.
	/// </summary>
	public class CkwSIP : CkeyWords
	{
		public CkwSIP(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);

			place = returnStruct.place;
			place.WordI++;

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			if (CRunner.CMesharsher.type != "yad")
			{
				System.Text.StringBuilder data2 = new System.Text.StringBuilder();
				// The argument is still generated, into a discarded builder, so that place moves
				// past it while nothing is emitted.
				CRunner.CMesharsher.TzorCode(ref place, true, data2, true);
			}
			else
			{
                CRunner.CMesharsher.addWindowsCEdll = true;
				// bool.Parse accepts "true" or "false" in any case; any other text throws at run
				// time.
				data.Append("inputPanel.Enabled = bool.Parse((");

				CRunner.CMesharsher.TzorCode(ref place, true, data, true);

				data.Append(").ToLower(cul))");
			}
			
			place.WordI++;
		}
	}
}
