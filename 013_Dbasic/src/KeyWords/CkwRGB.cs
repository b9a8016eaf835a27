/*
 * Builds a colour from red, green and blue components and returns it as the packed int from
 * Color.ToArgb. Method evaluates the three arguments, and TzorCodeKatan emits a Color.FromArgb
 * call.
 */
using Dbasic;
using System.Drawing;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwRGB.
	/// </summary>
	public class CkwRGB : CkeyWords
	{
		public CkwRGB(CRunner CRunner)
			:base (CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			int r, g, b;

			RunReturn returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			r = (int)(returnStruct.vDouble);

			returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			g = (int)(returnStruct.vDouble);

			returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			b = (int)(returnStruct.vDouble);

			// Each component is truncated and must be 0 to 255. Alpha is 255, so RGB(255,0,0)
			// gives 0xFFFF0000, which is -65536.
			return new MethodReturn(place, Color.FromArgb(r, g, b).ToArgb().ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			// (double) is written first so that the whole expression is numeric.
			if (!rString)
				data.Append("(double)");
			
			place.WordI++;

			data.Append("Color.FromArgb((int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			place.WordI++;
			data.Append("),(int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			place.WordI++;
			data.Append("),(int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(")).ToArgb()");

			if (rString)
				data.Append(".ToString(cul)");

			place.WordI++;
		}
	}
}
