/*
 * Returns the directory part of a path string, without combining it with the program folder, at
 * run time or as a generated Path.GetDirectoryName call.
 */
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileDirName:CkeyWords
	{
		public CkwFileDirName(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			place.WordI ++;
			// For example data\a.txt gives data, and a bare a.txt gives an empty string.
			return new MethodReturn(place,Path.GetDirectoryName(run.vString),0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("Path.GetDirectoryName(");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append(")");
			place.WordI ++;
		}
	}
}
