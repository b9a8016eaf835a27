/*
 * Tests whether a directory exists under the program folder and returns the lowercase string
 * "true" or "false", both when interpreting (Method) and in the C# that TzorCodeKatan emits.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwDirExist:CkeyWords
	{
		public CkwDirExist(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			place.WordI ++;
			// Directory.Exists returns false rather than throwing for an empty or invalid path.
			return new MethodReturn(place,Directory.Exists(Path.Combine(CRunner.b4pDir,run.vString)).ToString(CRunner.cul).ToLower(CRunner.cul),0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("Directory.Exists(Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append(")).ToString(cul).ToLower(cul)");
			place.WordI ++;
		}
	}
}
