/*
 * Checks whether a file exists under the program folder and yields the lowercase string "true" or
 * "false", in the same form in interpreted and generated code.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileExist:CkeyWords
	{
		public CkwFileExist(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			place.WordI ++;
			// File.Exists returns false for a directory path or an empty or invalid name instead
			// of throwing.
			return new MethodReturn(place,File.Exists(Path.Combine(CRunner.b4pDir,run.vString)).ToString(CRunner.cul).ToLower(CRunner.cul),0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("File.Exists(Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append(")).ToString(cul).ToLower(cul)");
			place.WordI ++;
		}
	}
}
