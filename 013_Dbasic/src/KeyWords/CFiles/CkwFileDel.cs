/*
 * Deletes one file resolved under the program folder, either immediately at run time or by
 * emitting the equivalent File.Delete call in generated C#.
 */
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileDel:CkeyWords
	{
		public CkwFileDel(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			place.WordI ++;
			// File.Delete does not throw when the file is absent but its folder exists.
			File.Delete(Path.Combine(CRunner.b4pDir,run.vString));
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("File.Delete(Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append("))");
			place.WordI ++;
		}
	}
}
