/*
 * Implements FileSize, which gives the length in bytes of a file under b4pDir. The interpreter
 * returns the length as text, and the translated expression is either cast to double or converted
 * with cul, depending on context.
 */
using System.IO;
using System.Reflection.Emit;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFileSize.
	/// </summary>
	public class CkwFileSize : CkeyWords
	{
		public CkwFileSize(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //(

			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;
			place.WordI++; //)

			// For a missing file, reading Length throws FileNotFoundException.
			FileInfo fi = new FileInfo(Path.Combine(CRunner.b4pDir,rr.vString));

			return new MethodReturn(place,fi.Length.ToString(CRunner.cul),0);
		}


		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++; //(

			if (!rString)
			{
				data.Append("(double)");
			}
			data.Append("new FileInfo(Path.Combine(b4pdir,");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			data.Append(")).Length");

			if (rString)
			{
				data.Append(".ToString(cul)");
			}

			place.WordI++; //)
		}
	}
}
