/*
 * Implements FileSearch. It lists the files in a directory under b4pDir, optionally filtered by a
 * pattern, and appends their paths to the list held by a named control. It returns how many were
 * found. Method runs the search directly, while TzorCodeKatan emits a call to Other.FileSearch
 * with the control's underscore-prefixed name.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection.Emit;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFileSearch.
	/// </summary>
	public class CkwFileSearch : CkeyWords
	{
		public CkwFileSearch(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //FileSearch

			//******
			Word lbName = CRunner.nextWord(true, ref place);

			String sLbName = lbName.Value.ToLower(CRunner.cul);

			WrapControl wrc = (WrapControl)CRunner.htControls[sLbName];
			// The control must wrap an ArrayList. Entries already in it are kept, and the matches
			// are added after them.
			ArrayList lbox = (ArrayList)wrc.control;
			//******
			place.WordI++; //(
			string startDir;
			//******
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;

			startDir = rr.vString;

			//******
			string[] files;
			//******
			lbName = CRunner.nextWord(true, ref place);

			// A comma after the directory means a search pattern follows; otherwise every file in
			// the directory is listed.
			if (lbName.Value == ",")
			{
				rr = CRunner.RunCode(place,true,true,ref locals);
				place = rr.place;

				place.WordI++; //)
				// GetFiles returns paths that begin with the combined directory, not bare file
				// names.
				files = Directory.GetFiles(Path.Combine(CRunner.b4pDir,startDir),rr.vString);
			}
			else
			{
				files = Directory.GetFiles(Path.Combine(CRunner.b4pDir,startDir));	
			}
			//******
			foreach(string hit in files)
			{
				lbox.Add(hit);
			}
			//******
			return new MethodReturn(place,files.Length.ToString(CRunner.cul),0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++; //FileSearch

			Word wrcName = CRunner.nextWord(true, ref place);

			string sWrcName = "_" + wrcName.Value.ToLower(CRunner.cul);
			//******
			place.WordI++; //(
			//******
			data.Append("Other.FileSearch(\"" + sWrcName + "\",");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			data.Append(",");

			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			
				place.WordI++; //)
			}
			else
			{
				// Without a pattern the emitted call passes "*", so both forms use the same
				// argument list.
				data.Append("\"*\"");
			}
			data.Append(")");

			if (rString)
			{
				// In string context the numeric count is converted with cul.
				data.Append(".ToString(cul)");
			}
		}
	}
}
