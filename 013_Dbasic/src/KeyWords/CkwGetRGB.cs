/*
 * Splits a packed colour number into its red, green and blue components. Method converts the
 * evaluated number with Color.FromArgb and stores the three byte values as strings in
 * CRunner.returnObject, returning an empty string. TzorCodeKatan emits the same steps as a call to
 * Other.GetRGB.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords
{
	public class CkwGetRGB : CkeyWords
	{
		public CkwGetRGB(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn colorR = CRunner.RunCode(place, false, true, ref locals);
			// FromArgb reads the int as packed ARGB, so 16744448 (hex FF8000) gives red 255, green
			// 128 and blue 0; the value is truncated to int first.
			System.Drawing.Color color = System.Drawing.Color.FromArgb((int)colorR.vDouble);
			place = colorR.place;
			place.WordI++;

			CRunner.returnObject = new string[] { color.R.ToString(), color.G.ToString(), color.B.ToString() };
			return new MethodReturn(place, "", 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Other.GetRGB(Color.FromArgb((int)(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(")))");
			place.WordI++;
			// The emitted expression is marked as producing a string array.
			CRunner.CMesharsher.objectType = "String[]";
		}
	}
}
