/*
 * Implements the statement that adds a check box to a form. Method passes interpretation to
 * CRunner.CCheckBox.addCheckBox. TzorCodeKatan emits a braced C# block that creates a
 * CEnhancedCheckBox, reading form, name, left, top, width, height and text in that order. A
 * WordI++ steps over the separator after each argument, and the braces scope the generated btn and
 * frmName locals.
 */
using Dbasic.Other;
using System;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddCheckBox : CkeyWords
	{
		public CkwAddCheckBox(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{

			return new MethodReturn(CRunner.CCheckBox.addCheckBox(place, ref locals).place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			// CEnhancedCheckBox.cs is added to htAddCode only once, however many check boxes the
			// program creates.
			if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedCheckBox.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedCheckBox.cs", null);


			data.Append("{\r\n");
			place.WordI++;


			data.Append("string frmName = ");

			Word w = CRunner.nextWord(false, ref place);
			// A form word that is an Immediate and whose "_"-prefixed lowercase name is already
			// known is emitted as a literal. Any other expression is emitted with ToLower(cul) so
			// it is lowercased at run time.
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
			data.Append("CEnhancedCheckBox btn = new CEnhancedCheckBox(this);\r\n");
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
			// The check box joins the form stored under "_"+frmName; removing before adding keeps
			// Hashtable.Add from throwing when the name repeats.
			data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
			data.Append("htControls.Remove(btn.name);\r\n");
			data.Append("htControls.Add(btn.name,btn);\r\n");
			data.Append("btn.AddEvents();\r\n");
			data.Append("}\r\n");
		}

	}
}
