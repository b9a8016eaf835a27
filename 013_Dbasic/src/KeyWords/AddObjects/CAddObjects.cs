/*
 * Holds the keyword handlers for statements that add controls and other named objects to a form,
 * and each handler has two paths. Method runs the statement straight away by passing place and
 * locals to a matching CRunner member, and it keeps only the place from that member's result.
 * TzorCodeKatan instead writes C# source into data. Most handlers first record a support file in
 * CMesharsher.htAddCode, then read the form, name, position and size arguments in order, stepping
 * place.WordI between them and letting CMesharsher.TzorCode emit each expression. The emitted
 * block creates the control, attaches it to the form found in htControls and registers it there
 * under an underscore-prefixed lowercase name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

using Dbasic;
using Dbasic.Other;
using Dbasic.KeyWords;

namespace Dbasic.KeyWords.AddObjects
{
    #region CkwAddImage
    /// <summary>
    /// Handles the add-image statement, which takes six arguments and no text; its generated
    /// CEnhancedImage gets fixed Beige and Black colours.
    /// </summary>
    public class CkwAddImage : CkeyWords
    {
        /// <summary>
        /// Hands the shared CRunner to the base, so both paths can reach its helpers, htControls
        /// and CMesharsher.
        /// </summary>
        public CkwAddImage(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Runs the statement at once: CImage.addImage reads the words at place and acts on them,
        /// and only the place in its result is wrapped in a new MethodReturn, so the caller resumes
        /// from there.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImage.addImage(place, ref locals).place);
        }

        /// <summary>
        /// Writes the C# for one add-image statement into data; place starts at the keyword and
        /// ends past the last argument, so the caller carries on from the following word. rString
        /// is not read here.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            // htAddCode is used as a set of support file names with null values; the Contains
            // check keeps a second image statement from making Hashtable.Add throw on the
            // duplicate key.
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedImage.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedImage.cs", null);
            // The braces scope frmName and btn, so several add statements in one generated method
            // can each declare them without clashing.
            data.Append("{\r\n");
            // Steps past the current word before the form argument; each later increment likewise
            // steps one word between arguments.
            place.WordI++;
            data.Append("string frmName = ");
            // Reads the form argument first, to decide whether its name can be written as a
            // literal.
            Word w1 = CRunner.nextWord(false, ref place);
            // A literal is used only when the word carries the Immediate flag and its lowercased
            // name with a leading underscore is already known, either in htControls or in
            // htKnownRTC. Example: word Main with _main registered emits frmName = "main"; in any
            // other case the whole expression is emitted and lowercased when the generated code
            // runs.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                // The word is read again with true, and its value is lowercased with CRunner.cul
                // so that it matches the underscore keys.
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                // TzorCode emits the form expression and moves place past it; true is passed for
                // name and text arguments, false for the numeric ones.
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            // Every add handler names its new object btn, whatever control type it creates.
            data.Append("CEnhancedImage btn = new CEnhancedImage(this);\r\n");
            data.Append("btn.name = ");
            // The name is stored as an underscore plus the lowercased value: a name expression
            // yielding "OK" gives "_ok", the same shape used for the frmName lookup below.
            data.Append("\"_\"+(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").ToLower(cul);\r\n");
            place.WordI++;
            // Each coordinate expression is wrapped in an int cast, so a fractional result such as
            // 12.7 becomes 12 in the generated code.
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
            // This last step leaves place past the height argument for the caller.
            place.WordI++;
            // The colours are fixed for this control type and not taken from the statement.
            data.Append("btn.BackColor=Color.Beige;\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            // The parent is found under underscore plus frmName and cast to Control, so that form
            // must already be registered when the generated code runs.
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            // Removing first lets a statement reuse an existing name: Hashtable.Add throws on a
            // duplicate key, so the new control replaces the old entry.
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            // AddEvents is called only after the control is on its form and registered.
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddImageButton
    /// <summary>
    /// Handles the add-image-button statement: it takes the image arguments plus a seventh text
    /// argument, and its back colour is fixed.
    /// </summary>
    public class CkwAddImageButton : CkeyWords
    {
        public CkwAddImageButton(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// CImageButton.addImageButton does the work when the statement runs directly, and only its
        /// place is kept.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImageButton.addImageButton(place, ref locals).place);
        }

        /// <summary>
        /// The arguments are read in this order: form, name, left, top, width, height, text, with a
        /// WordI step before each.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            // The support file is recorded once, however many image buttons the program adds.
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedImageButton.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedImageButton.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same literal-or-expression test for the form name as in the other add
            // handlers.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedImageButton btn = new CEnhancedImageButton(this);\r\n");
            data.Append("btn.name = ");
            data.Append("\"_\"+(");
            // Name expressions are emitted with the string flag true and lowercased at run time.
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
            // Text is emitted with the string flag true and without the int cast used for the
            // coordinates.
            data.Append("btn.Text = ");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(";\r\n");
            // This step leaves place past the text argument.
            place.WordI++;
            // The back colour is passed as a packed ARGB int, so it is fixed rather than read from
            // the statement.
            data.Append("btn.BackColor=Color.FromArgb(-2830136);\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            // The parent form must already be in htControls under its underscore key when this
            // line runs.
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            // Remove before Add makes a repeated name replace the earlier entry instead of
            // throwing.
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddImageList
    /// <summary>
    /// Creates no visible control: its generated code registers an empty ArrayList in htControls
    /// under the given name.
    /// </summary>
    public class CkwAddImageList : CkeyWords
    {
        public CkwAddImageList(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// CImageList.addImageList handles the statement when it runs directly.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImageList.addImageList(place, ref locals).place);
        }

        /// <summary>
        /// Reads only a name argument; it records no support file and uses no form.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            data.Append("{\r\n");
            place.WordI++;
            // The list is stored in htControls like a control, but it is an ArrayList and not a
            // Control, so code that casts entries to Control cannot use it.
            data.Append("ArrayList btn = new ArrayList();\r\n");
            // The local variable is named from the line index: LineI 42 gives _42. It holds the
            // underscore-prefixed lowercase list name.
            String tBtnStr="_"+place.LineI.ToString(CRunner.cul);
            data.Append("string " + tBtnStr + " = ");
            data.Append("\"_\"+(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").ToLower(cul);\r\n");
            // Remove then Add means a repeated list name replaces the old list instead of making
            // Add throw.
            data.Append(";\r\n"+
                        "htControls.Remove("+tBtnStr+");\r\n"+
                        "htControls.Add("+tBtnStr+",btn);\r\n");

            data.Append("}\r\n");
            // Unlike the other handlers, the step past the name comes after the closing brace is
            // written; the emitted text is the same either way.
            place.WordI++;
        }
    }
    #endregion

    #region CkwAddLabel
    /// <summary>
    /// Handles the add-label statement, which has the same seven arguments as the image button; its
    /// generated code calls no AddEvents.
    /// </summary>
    public class CkwAddLabel : CkeyWords
    {
        public CkwAddLabel(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// CLabel.addLabel does the work when the statement runs directly.
        /// </summary>
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CLabel.addLabel(place, ref locals).place);
        }

        /// <summary>
        /// Reads form, name, left, top, width, height and text, stepping WordI before each.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            // Records CEnhancedLabel.cs once as a needed support file.
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedLabel.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedLabel.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // The form name becomes a literal only for an Immediate word whose underscore key is
            // already known.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedLabel btn = new CEnhancedLabel(this);\r\n");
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
            // The label text goes through TzorCode with the string flag and is assigned without a
            // cast.
            data.Append("btn.Text = ");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(";\r\n");
            place.WordI++;
            data.Append("btn.BackColor=Color.FromArgb(-2830136);\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            // The label is added to its parent form and registered, but no event wiring line
            // follows.
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddListBox
    /// <summary>
    /// Handles the add-list-box statement, which takes six arguments and no text; the list box gets
    /// fixed White and Black colours.
    /// </summary>
    public class CkwAddListBox : CkeyWords
    {
        public CkwAddListBox(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // When the statement runs directly, CListBox.addCombo does the work and its place is
            // returned.
            return new MethodReturn(CRunner.CListBox.addCombo(place, ref locals).place);
        }

        /// <summary>
        /// Reads form, name, left, top, width and height, with a WordI step before each.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedListBox.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedListBox.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same test for writing the form name as a literal.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedListBox btn = new CEnhancedListBox(this);\r\n");
            data.Append("btn.name = ");
            data.Append("\"_\"+(");
            // The list box name gets the underscore prefix and is lowercased at run time.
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
            // This step leaves place past the height argument.
            place.WordI++;
            data.Append("btn.BackColor=Color.White;\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            // Re-adding a name replaces the earlier list box entry in htControls.
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddNumUpDown
    /// <summary>
    /// Handles the add-number-up-down statement, which reads only form, name, left, top and width;
    /// the generated code sets no height, text or colours.
    /// </summary>
    public class CkwAddNumUpDown : CkeyWords
    {
        public CkwAddNumUpDown(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // CNumUpDown.addNumUpDown does the work when the statement runs directly.
            return new MethodReturn(CRunner.CNumUpDown.addNumUpDown(place, ref locals).place);
        }

        /// <summary>
        /// Has five arguments, one fewer than most handlers, so place ends past the width argument.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedNumUpDown.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedNumUpDown.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same literal test for the form name.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedNumUpDown btn = new CEnhancedNumUpDown(this);\r\n");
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
            // Width is the last argument read; no Height line is emitted.
            data.Append("btn.Width = (int)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append(");\r\n");
            place.WordI++;
            // The control is added to the form and registered straight after its width is set.
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddObject
    /// <summary>
    /// Handles the add-object statement, which produces no generated code.
    /// </summary>
    public class CkwAddObject : CkeyWords
    {
        public CkwAddObject(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Only CObject.AddObject does anything for this statement, and only when it runs
            // directly.
            return new MethodReturn(CRunner.CObject.AddObject(place, ref locals).place);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            // Setting WordI to -1 and moving to the next line skips every remaining word of this
            // line, so the code writer emits nothing for it.
            place.WordI = -1;
            place.LineI++;
        }
    }
    #endregion

    #region CkwAddPanel
    /// <summary>
    /// Handles the add-panel statement: it takes six arguments, sets only a White back colour and
    /// emits no ForeColor line.
    /// </summary>
    public class CkwAddPanel : CkeyWords
    {
        public CkwAddPanel(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // CPanel.addPanel does the work when the statement runs directly.
            return new MethodReturn(CRunner.CPanel.addPanel(place, ref locals).place);
        }

        /// <summary>
        /// Reads form, name, left, top, width and height in that order.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedPanel.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedPanel.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same literal test for the form name.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedPanel btn = new CEnhancedPanel(this);\r\n");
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
            // Only the back colour is fixed for panels.
            data.Append("btn.BackColor=Color.White;\r\n");
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddRadioBtn
    /// <summary>
    /// Handles the add-radio-button statement, which takes seven arguments including text and uses
    /// the same fixed colours as the image button and label.
    /// </summary>
    public class CkwAddRadioBtn : CkeyWords
    {
        public CkwAddRadioBtn(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // CRadioBtn.addRadioBtn does the work when the statement runs directly.
            return new MethodReturn(CRunner.CRadioBtn.addRadioBtn(place, ref locals).place);
        }

        /// <summary>
        /// Reads form, name, left, top, width, height and text, stepping WordI before each.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedRadioBtn.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedRadioBtn.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same literal test for the form name.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedRadioBtn btn = new CEnhancedRadioBtn(this);\r\n");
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
            // The button text is emitted as a string expression with no cast.
            data.Append("btn.Text = ");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(";\r\n");
            place.WordI++;
            data.Append("btn.BackColor=Color.FromArgb(-2830136);\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            // A repeated radio button name replaces its earlier htControls entry.
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddTable
    /// <summary>
    /// Handles the add-table statement, which takes six arguments and no colours; the name is
    /// passed to the constructor instead of being assigned to btn.name.
    /// </summary>
    public class CkwAddTable : CkeyWords
    {
        public CkwAddTable(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // CTable.addTable does the work when the statement runs directly.
            return new MethodReturn(CRunner.CTable.addTable(place, ref locals).place);
        }

        /// <summary>
        /// Reads form, name, left, top, width and height.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedTable.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedTable.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same literal test for the form name.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            // The underscore-prefixed lowercase name is the constructor's second argument; the
            // registration lines later read it back through btn.name.
            data.Append("CEnhancedTable btn = new CEnhancedTable(this,");
            data.Append("\"_\"+(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").ToLower(cul));\r\n");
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
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            // These lines rely on btn.name holding the name given to the constructor.
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddTextBox
    /// <summary>
    /// Handles the add-text-box statement, which takes seven arguments including initial text; the
    /// back colour is fixed through three RGB components.
    /// </summary>
    public class CkwAddTextBox : CkeyWords
    {
        public CkwAddTextBox(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // CtextBox.addTextBox does the work when the statement runs directly.
            return new MethodReturn(CRunner.CtextBox.addTextBox(place, ref locals).place);
        }

        /// <summary>
        /// Reads form, name, left, top, width, height and text, with a WordI step before each.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedTextBox.cs"))
                CRunner.CMesharsher.htAddCode.Add("CEnhancedTextBox.cs", null);
            data.Append("{\r\n");
            place.WordI++;
            data.Append("string frmName = ");
            Word w1 = CRunner.nextWord(false, ref place);
            // This is the same literal test for the form name.
            if ((w1.KeyWord & CConstants.Immediate) == CConstants.Immediate &&
                (CRunner.htControls.Contains("_" + w1.Value.ToLower(CRunner.cul)) ||
                 CRunner.CMesharsher.htKnownRTC.Contains("_" + w1.Value.ToLower(CRunner.cul))))
            {
                data.Append("\"" + CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul) + "\";\r\n");
            }
            else
            {
                data.Append("(");
                CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                data.Append(").ToLower(cul);\r\n");
            }
            place.WordI++;
            data.Append("CEnhancedTextBox btn = new CEnhancedTextBox(this);\r\n");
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
            // The initial text is emitted as a string expression.
            data.Append("btn.Text = ");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(";\r\n");
            place.WordI++;
            // Each RGB component of the back colour is 255.
            data.Append("btn.BackColor=Color.FromArgb(255,255,255);\r\n");
            data.Append("btn.ForeColor=Color.Black;\r\n");
            data.Append("((Control)htControls[\"_\"+frmName]).Controls.Add(btn);\r\n");
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion

    #region CkwAddTimer
    /// <summary>
    /// Handles the add-timer statement, which reads only a name: the timer is registered in
    /// htControls but not placed on any form.
    /// </summary>
    public class CkwAddTimer : CkeyWords
    {
        public CkwAddTimer(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // CTimer.addTimer does the work when the statement runs directly.
            return new MethodReturn(CRunner.CTimer.addTimer(place, ref locals).place);
        }

        /// <summary>
        /// Has no form argument, so neither frmName nor a Controls.Add line is emitted, and no
        /// support file is recorded.
        /// </summary>
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            data.Append("{\r\n");
            place.WordI++;
            data.Append("CEnhancedTimer btn = new CEnhancedTimer(this);\r\n");
            data.Append("btn.name = ");
            data.Append("\"_\"+(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").ToLower(cul);\r\n");
            place.WordI++;
            // The generated timer starts disabled.
            data.Append("btn.Enabled=false;\r\n");
            // Remove then Add lets a repeated timer name replace the earlier entry.
            data.Append("htControls.Remove(btn.name);\r\n");
            data.Append("htControls.Add(btn.name,btn);\r\n");
            data.Append("btn.AddEvents();\r\n");
            data.Append("}\r\n");
        }
    }
    #endregion
}
