/*
 * Implements the statement that adds a button to a form. Method hands interpretation to
 * CRunner.Cbutton.addButton. TzorCodeKatan emits a braced C# block that builds a CEnhancedButton
 * from the arguments form, name, left, top, width, height and text, read in that order with a
 * WordI++ after each one. The braces keep the generated btn and frmName locals apart when several
 * add statements share one method.
 */
using Dbasic.Other;
using System;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddButton : CkeyWords
	{
		public CkwAddButton(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{

			return new MethodReturn(CRunner.Cbutton.addButton(place, ref locals).place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			// Asks the build to include CEnhancedButton.cs once; the Contains check keeps a second
			// button from causing a duplicate-key exception.
			if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedButton.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedButton.cs", null);


			data.Append("{\r\n");
			place.WordI++;


			data.Append("string frmName = ");

			Word w = CRunner.nextWord(false, ref place);
			// The form name becomes a string literal when the word is an Immediate and "_" plus
			// its lowercase name is known in htControls or htKnownRTC; so Form1 gives frmName =
			// "form1". Otherwise it is an expression lowercased at run time.
			bool knownControl = (w.KeyWord & CConstants.Immediate) == CConstants.Immediate
				&& (CRunner.htControls.Contains("_" + w.Value.ToLower(CRunner.cul)) || CRunner.CMesharsher.htKnownRTC.Contains("_" + w.Value.ToLower(CRunner.cul)));
			if (knownControl)
			{
				data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
			}
			else
			{
				data.Append("(");
				CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
				data.Append(").ToLower(cul);\r\n");
			}
			place.WordI++;
			data.Append("CEnhancedButton btn = new CEnhancedButton(this);\r\n");
			data.Append("btn.name = ");
			data.Append("\"_\"+(");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			data.Append(").ToLower(cul);\r\n");
			place.WordI++;
			data.Append("btn.Left = (int)(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(");\r\n");
			place.WordI++;
			data.Append("btn.Top = (int)(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(");\r\n");
			place.WordI++;

			data.Append("btn.Width = (int)(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(");\r\n");
			place.WordI++;
			data.Append("btn.Height = (int)(");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(");\r\n");
			place.WordI++;
			data.Append("btn.Text = ");
			CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
			data.Append(";\r\n");
			place.WordI++;
			data.Append("btn.BackColor=Color.FromArgb(-2830136);\r\n");
			data.Append("btn.ForeColor=Color.Black;\r\n");
			// The generated code finds the form under "_"+frmName and casts it to Control. Remove
			// then Add lets a later button with the same name replace the earlier entry.
			data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
			data.Append("htControls.Remove(btn.name);\r\n");
			data.Append("htControls.Add(btn.name,btn);\r\n");
			data.Append("btn.AddEvents();\r\n");
			data.Append("}\r\n");
		}

	}
}
