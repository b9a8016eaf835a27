/*
 * Lets a script drive an OpenFileDialog through three members, file, filter and show, either by
 * acting on the live dialog in Property or by writing equivalent C# in TzorProperty. ShortAdd
 * registers a dialog at run time from the designer text that
 * CBuildDesigner.OpenDialogGetProperties parses. Tzor instead writes the field declaration and its
 * initialisation, and for the "sp" target it switches to CEnhancedOpenDialog and requests extra
 * source files once.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Dbasic;
using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public class COpenDialog : CControls,ITzorControl
	{
		public COpenDialog(CRunner CRunner):base(CRunner)
		{
		}

		protected override MethodReturn Property(String name,Place place,bool assign,ref Locals locals)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
			OpenFileDialog odialog = (OpenFileDialog)wc.control;

			place.WordI++;
			Word word = CRunner.nextWord(true,ref place);
			string aon = word.Value;
			// When assigning, the word after the member is skipped so that RunCode starts at the
			// value.
			if (assign)
				place.WordI++;

			switch(aon)
			{
				case "file":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
						place = rr.place;
			
						odialog.FileName = rr.vString;
						return new MethodReturn(place);
					}
					else
						return new MethodReturn(place,odialog.FileName,0d);
				case "filter":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
						place = rr.place;
			
						odialog.Filter = rr.vString;
						return new MethodReturn(place);
					}
					else
						return new MethodReturn(place,odialog.Filter,0d);
				// The DialogResult is returned as integer text, e.g. OK gives "1" and Cancel gives
				// "2"; a member word that is not recognised returns the position with no value.
				case "show":
					DialogResult dr = odialog.ShowDialog();
					return new MethodReturn(place,((int)dr).ToString(Dbasic.CRunner.cul),0d);
			}
			return new MethodReturn(place);
		}

		public void ShortAdd(string s)
		{
			CEnhancedOpenDialog eb = new CEnhancedOpenDialog();
			int x,y;
			string name;
			string filter;
			string text;
			// Of the parsed values, only name and filter are applied to the dialog.
			CBuildDesigner.OpenDialogGetProperties(s,out text,out name,out x,out y,out filter);
			eb.name=name.ToLower(Dbasic.CRunner.cul);
			eb.control.Filter=filter;
			CRunner.htControls.Add(eb.name,new WrapControl(eb.control,this));
		}

		public override void AddRunTimeEvent(Object sender,String name)
		{
		}

		public void Tzor(StringBuilder global,StringBuilder init,string s)
		{
			string CEnhancedOpenDialog = "OpenFileDialog ";
			if (CRunner.CMesharsher.type=="sp")
			{
				// Checking for "OpenFileDialog.cs" adds the whole group of files once, so later
				// dialogs do not repeat Hashtable.Add with keys already present.
				if (!CRunner.CMesharsher.htAddCode.Contains("OpenFileDialog.cs"))
				{
					CRunner.CMesharsher.htAddCode.Add("OpenFileDialog.cs",null);
					CRunner.CMesharsher.htAddCode.Add("Environment.cs",null);
					CRunner.CMesharsher.htAddCode.Add("FileListDialog.cs",null);
					CRunner.CMesharsher.htAddCode.Add("FolderBrowserDialog.cs",null);
					CRunner.CMesharsher.htAddCode.Add("FolderBrowserForm.cs",null);
				}
				CEnhancedOpenDialog = "CEnhancedOpenDialog ";
			}
			int x,y;
			string name;
			string filter;
			string text;
			CBuildDesigner.OpenDialogGetProperties(s,out text,out name,out x,out y,out filter);
			name="_"+name.ToLower(Dbasic.CRunner.cul);
			// Removing the name first means a repeated declaration replaces the entry instead of
			// making Add throw.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null,this));
			
			global.Append(CEnhancedOpenDialog+name+" = null;\r\n");
			init.Append(name+" = new "+CEnhancedOpenDialog+"();\r\n");
			// The filter is written as a verbatim string literal, so backslashes in it are kept as
			// typed.
			init.Append(name+".Filter = @\""+filter+"\";\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		public void TzorProperty(StringBuilder data,ref Place place,bool rString,string name,bool assign)
		{
			place.WordI++;

			Word w=CRunner.nextWord(true,ref place);
			string aon = w.Value;
			if (assign)
			place.WordI++;
			switch(aon)
			{
				case "file":
					if (assign)
					{
						data.Append(String.Concat(name,".FileName = "));
						CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					}
					else
					{
						// In a numeric context, the text is wrapped in Double.Parse(..., cul).
						if (!rString)
							data.Append("Double.Parse(");
						data.Append(String.Concat(name,".FileName"));
						if (!rString)
							data.Append(",cul)");
					}
					break;
				case "filter":
					if (assign)
					{
						data.Append(String.Concat(name,".Filter = "));
						CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					}
					else
					{
						if (!rString)
							data.Append("Double.Parse(");
						data.Append(String.Concat(name,".Filter"));
						if (!rString)
							data.Append(",cul)");
					}
					break;
				// Writes "((int)_d.ShowDialog())", with "(double)" in front in a numeric context
				// or ".ToString(cul)" after it in a text context.
				case "show":
					if (!rString)
						data.Append("(double)");
					data.Append("((int)"+name+".ShowDialog())");
					if (rString)
						data.Append(".ToString(cul)");
					break;
			}
		}
	}
}
