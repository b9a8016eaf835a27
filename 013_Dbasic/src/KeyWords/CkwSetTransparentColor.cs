/*
 * Sets the transparent colour. Method parses a colour with CRunner.GetColor and stores it in
 * CRunner.TransColor. TzorCodeKatan emits code that assigns the colour to transColor and to
 * foreBrush.Color.
 */
using Dbasic;
using System.Drawing;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwSetTransparentColor.
	/// </summary>
	public class CkwSetTransparentColor : CkeyWords
	{
		public CkwSetTransparentColor(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

            CRunner.TransColor = CRunner.GetColor(ref place, ref locals);
			
			place.WordI++;

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			string prefix="c_" + place.LineI.ToString(CRunner.cul);
			// The braces scope the local c_N variable, which is named after the line index, so
			// uses on different lines do not clash.
			data.Append("{Color " + prefix + " = ");
			CRunner.CMesharsher.GetColor(ref place, data);
			data.Append(";\r\ntransColor = " + prefix + ";\r\n");
			data.Append("foreBrush.Color = " + prefix + ";}");
			
			place.WordI++;
		}
	}
}
