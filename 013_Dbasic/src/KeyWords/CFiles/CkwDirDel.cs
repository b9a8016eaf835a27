/*
 * Deletes a directory resolved under the program folder, either at run time (Method) or by
 * emitting C# (TzorCodeKatan); an optional second argument after a comma selects recursive
 * deletion, and it defaults to false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwDirDel:CkeyWords
	{
		public CkwDirDel(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,true,true,ref locals);
			place=run.place;
			string s_run=run.vString;bool recursive=false;
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				run=CRunner.RunCode(place,true,true,ref locals);
				place=run.place;
				// bool.Parse accepts only "true" or "false" in any letter case and throws on
				// anything else, such as "1".
				recursive=bool.Parse(run.vString);
				place.WordI ++;
			}

			Directory.Delete(Path.Combine(CRunner.b4pDir,s_run),recursive);
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			data.Append("Directory.Delete(Path.Combine(b4pdir,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				// The generated flag expression is lowercased with cul before parsing, and the
				// branch without a flag passes false, so both paths keep Method's default.
				data.Append("),bool.Parse((");
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
				data.Append(").ToLower(cul)))");
			}
			else
			{
				data.Append("),false)");
			}
			place.WordI ++;
		}
	}
}
