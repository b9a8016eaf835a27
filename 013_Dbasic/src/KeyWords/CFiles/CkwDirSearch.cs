/*
 * Lists the subdirectories of a folder under the program folder into a list held by a named
 * control and returns how many were found. The first argument is a control name looked up in
 * CRunner.htControls, whose wrapped control must be an ArrayList; the second is the folder, and an
 * optional third after a comma is a search pattern. TzorCodeKatan emits an Other.DirSearch call
 * with the same arguments, passing "*" when no pattern is given.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwDirSearch:CkeyWords
	{
		public CkwDirSearch(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;

			RunReturn run;
			Word word1=CRunner.nextWord(true,ref place);
			string control=word1.Value.ToLower(CRunner.cul);
			WrapControl nedit=(WrapControl)CRunner.htControls[control];
			ArrayList al=(ArrayList)nedit.control;
			place.WordI ++;

			run=CRunner.RunCode(place,true,true,ref locals);place=run.place;
			string s=run.vString;
			word1=CRunner.nextWord(true,ref place);
			string[] files;
			if(word1.Value==",")
			{
				run=CRunner.RunCode(place,true,true,ref locals);place=run.place;
				place.WordI ++;
				files=Directory.GetDirectories(Path.Combine(CRunner.b4pDir,s),run.vString);
			}
			else
				files=Directory.GetDirectories(Path.Combine(CRunner.b4pDir,s));

			// Found paths are appended, so entries already in the list stay, and the returned
			// count covers only this search.
			foreach(string file in files)
				al.Add(file);

			return new MethodReturn(place,files.Length.ToString(CRunner.cul),0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			// The generated call names the control in lowercase with a leading underscore, for
			// example "ListA" becomes "_lista".
			string s="_"+CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);
			place.WordI ++;
			data.Append("Other.DirSearch(\""+s+"\",");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append(",");
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
				place.WordI ++;
			}
			else
			{
				data.Append("\"*\"");
			}
			data.Append(")");
			if(rString)data.Append(".ToString(cul)");
		}
	}
}
