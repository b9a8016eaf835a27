/*
 * Implements the statement that adds a combo box to a form. Method relies on
 * CRunner.CCombo.addCombo for interpretation. TzorCodeKatan emits a braced C# block that creates a
 * CEnhancedCombo from six arguments: form, name, left, top, width and height. Unlike the button
 * and check box there is no text argument, so emission stops after height and fixed colours are
 * set. A WordI++ after each argument steps over its separator, and the braces scope the generated
 * locals.
 */
using Dbasic.Other;
using System;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddCombo : CkeyWords
    {
        public CkwAddCombo(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {

            return new MethodReturn(CRunner.CCombo.addCombo(place, ref locals).place);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            // Marks CEnhancedCombo.cs for inclusion once; the Contains guard avoids a
            // duplicate-key exception on the second combo.
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedCombo.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedCombo.cs", null);


            data.Append("{\r\n");
            place.WordI++;


            data.Append("string frmName = ");

            Word w = CRunner.nextWord(false, ref place);
            // For a form word that is an Immediate and already known under "_" plus its lowercase
            // name, the name is written as a literal, for example "form1". Otherwise the
            // expression is emitted and lowercased at run time.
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
            data.Append("CEnhancedCombo btn = new CEnhancedCombo(this);\r\n");
            data.Append("btn.name = ");
            data.Append("\"_\"+(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").ToLower(cul);\r\n");
            // The name is stored with a "_" prefix and lowercased, so later lookups in htControls
            // must use the same "_"+lowercase form.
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

            data.Append("btn.BackColor=Color.White;\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            // The combo is parented to the form found under "_"+frmName; Remove before Add
            // replaces any control that already has this name.
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }

    }
}
