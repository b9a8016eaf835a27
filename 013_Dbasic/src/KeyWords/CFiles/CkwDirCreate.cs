/*
 * Implements the directory-create statement twice: Method evaluates the path argument at run time
 * and creates the directory under CRunner.b4pDir, while TzorCodeKatan emits the equivalent C# call
 * against the generated program's b4pdir.
 */
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwDirCreate:CkeyWords
	{
		public CkwDirCreate(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			place.WordI ++;
			// Directory.CreateDirectory also creates any missing parent folders and does nothing
			// if the folder already exists.
			Directory.CreateDirectory(Path.Combine(CRunner.b4pDir,run.vString));
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("Directory.CreateDirectory(Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append("))");
			place.WordI ++;
		}
	}
}
