/*
 * Plays a sound file. Method combines the name with CRunner.b4pDir and plays it through Sound,
 * while TzorCodeKatan emits Other.Sound with the same combined path.
 */
using Dbasic;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwSound.
	/// </summary>
	public class CkwSound : CkeyWords
	{
		public CkwSound(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);
			place = returnStruct.place;
			place.WordI++;
			string filePath = returnStruct.vString;

			// There is no check that the file exists. Path.Combine still returns an absolute
			// second path unchanged.
			Sound s = new Sound(System.IO.Path.Combine(CRunner.b4pDir, filePath));
			s.Play();

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Other.Sound(Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			data.Append("))");
			place.WordI++;
		}
	}
}
