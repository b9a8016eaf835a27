/*
 * Copies a file, both paths resolved under the program folder, with an optional third argument
 * controlling overwrite. Method runs the copy directly and TzorCodeKatan emits the matching
 * File.Copy call.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileCopy:CkeyWords
	{
		public CkwFileCopy(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			string from=run.vString;
			place.WordI ++;
			run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			string to=run.vString;
			// Overwrite defaults to true; only the exact strings "false" and "0" turn it off, so
			// "False" or "no" still overwrite.
			bool overwrite=true;
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				run=CRunner.RunCode(place,true,true,ref locals);
				place=run.place;
				place.WordI ++;
				if(run.vString=="false" || run.vString=="0")overwrite=false;
			}
			// With overwrite false, File.Copy throws IOException if the destination already
			// exists.
			File.Copy(Path.Combine(CRunner.b4pDir,from),Path.Combine(CRunner.b4pDir,to),overwrite);
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			data.Append("File.Copy(Path.Combine(b4pdir,");
			place.WordI ++;
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			place.WordI ++;
			data.Append("),Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append("),");
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				// Generated code compares the flag with the same two exact strings as the
				// interpreter does.
				data.Append("System.Array.IndexOf(new string[]{\"false\",\"0\"},(");
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
				// IndexOf returns -1 when the flag matches neither string, so the "<0" test yields
				// true exactly when overwriting stays on.
				data.Append("))<0)");
				place.WordI ++;
			}
			else
			{
				data.Append("true)");
			}
		}
	}
}
