/*
 * Lets a script use a SaveFileDialog through the members file, filter and show, either by running
 * them directly or by translating them to C#. ShortAdd reads the designer string, builds the
 * dialog and registers it in CRunner.htControls under its lower-cased name. Property later looks
 * that name up, reads the member word and either evaluates the value to assign or returns the
 * current value. Tzor and TzorProperty write C# text instead: a declaration and setup code for the
 * compiled program, then one expression per member use. Tzor registers the name with a leading
 * underscore and no live control.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Dbasic;
using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	/// <summary>
	/// Script wrapper for a SaveFileDialog, with members file, filter and show, either run
	/// directly or translated to C#.
	/// </summary>
	public class CSaveDialog : CControls,ITzorControl
	{
		public CSaveDialog(CRunner CRunner):base(CRunner)
		{
		}

		protected override MethodReturn Property(String name,Place place,bool assign,ref Locals locals)
		{
			WrapControl wc = (WrapControl)CRunner.htControls[name];
			SaveFileDialog sdialog = (SaveFileDialog)wc.control;

			// Moves past the control name so nextWord reads the member; when assigning, the word
			// after the member is skipped too, so RunCode starts at the value expression.
			place.WordI++;
			Word word = CRunner.nextWord(true,ref place);
			string aon = word.Value;
			if (assign)
				place.WordI++;

			switch(aon)
			{
				case "file":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
						place = rr.place;
			
						// Stores the evaluated string and returns RunCode's place, so the caller
						// continues after the expression.
						sdialog.FileName = rr.vString;
						return new MethodReturn(place);
					}
					else
						return new MethodReturn(place,sdialog.FileName,0d);
				case "filter":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
						place = rr.place;
			
						sdialog.Filter = rr.vString;
						return new MethodReturn(place);
					}
					else
						return new MethodReturn(place,sdialog.Filter,0d);
				case "show":
					DialogResult dr = sdialog.ShowDialog();
					// The result is the DialogResult as an integer string; for example, OK gives
					// "1" and Cancel gives "2".
					return new MethodReturn(place,((int)dr).ToString(Dbasic.CRunner.cul),0d);
			}
			// An unrecognised member returns only the place and no value.
			return new MethodReturn(place);
		}

		public void ShortAdd(string s)
		{
			CEnhancedSaveDialog eb = new CEnhancedSaveDialog();
			int x,y;
			string name;
			string filter;
			string text;
			CBuildDesigner.SaveDialogGetProperties(s,out text,out name,out x,out y,out filter);
			// The lower-cased name is the htControls key that Property looks up. Hashtable.Add
			// throws if that name is already registered.
			eb.name=name.ToLower(Dbasic.CRunner.cul);
			eb.control.Filter=filter;
			CRunner.htControls.Add(eb.name,new WrapControl(eb.control,this));
		}

		public override void AddRunTimeEvent(Object sender,String name)
		{
		}

		public void Tzor(StringBuilder global,StringBuilder init,string s)
		{
			int x,y;
			string name;
			string filter;
			string text;
			CBuildDesigner.SaveDialogGetProperties(s,out text,out name,out x,out y,out filter);
			name="_"+name.ToLower(Dbasic.CRunner.cul);
			// Removing the name first lets a repeated translation register it again without a
			// duplicate-key error.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null,this));
			
			global.Append("SaveFileDialog "+name+" = null;\r\n");
			init.Append(name+" = new SaveFileDialog();\r\n");
			// The filter is emitted as a verbatim string literal, so any backslashes reach the
			// compiled program unchanged.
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
						// When a number is wanted, the string member is wrapped in Double.Parse
						// with the compiled program's cul; for example, _dlg.FileName becomes
						// Double.Parse(_dlg.FileName,cul).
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
				case "show":
					// For a number this emits (double)((int)_dlg.ShowDialog()); for a string it
					// emits ((int)_dlg.ShowDialog()).ToString(cul).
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
