/*
 * Runs one code module of the IDE: its syntax editor, the tables the editor's help features read,
 * and its breakpoints. The constructor builds the document and, for the first page only, loads the
 * shared language and its keyword list; MakeAccessible later creates the tab and editor and wires
 * their events. Typing '(', ')', space or a line break looks up a description for the call or
 * statement being typed. Typing '.' opens a member list for a control, object, struct or other
 * module. In break mode, hovering shows runtime values. Module lookups go through
 * form1.htCodePages, which maps lower-case module names to pages.
 */
using System.Collections;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using System.IO;
using System.Drawing;
using Keys = System.Windows.Forms.Keys;
using Dbasic.Other;
using QuaneniaSoftware.SyntaxEditor.Addons.Dynamic;
using QuaneniaSoftware.WinUICore;

namespace Dbasic
{
    /// <summary>
    /// One module page. It holds the module's parsed tables, which other pages also read through
    /// form1.htCodePages, and the editor state for that module.
    /// </summary>
    public class CCodePage
    {
        public mySyntaxEditor textBox1;
        public Document doc;
        public myTabPage tabPage;
        public String name;
        public String nameToLower;

        /// <summary>
        /// Per-module lookup tables keyed by lower-case names; htIControls values are ArrayLists of
        /// SProperties and htObjects values are ObjectsUI, as the casts below show.
        /// </summary>
        public Hashtable htGlobals = new Hashtable();
        /// <summary>
        /// Sub descriptions, keyed like form1.htDesc (see SmartHelp); other pages read this table
        /// when the call is written as module.sub.
        /// </summary>
        public Hashtable htSubs = new Hashtable();
        public Hashtable htStructs = new Hashtable();
        public Hashtable htIControls = new Hashtable();
        public Hashtable htObjects = new Hashtable();
        public Hashtable htSubsDesc = new Hashtable();
        public Hashtable htStructsForIDE = new Hashtable();
        /// <summary>
        /// 1-based line numbers of breakpoints, updated only while form1.DebugMode is set.
        /// </summary>
        public ArrayList alBreakLines = new ArrayList();

        /// <summary>
        /// IntelliPrompt lists for this module; while a module.-completion is shown, the Public
        /// variants are copied into Form1's static lists for the other page.
        /// </summary>
        public ArrayList intellipromptControls = new ArrayList();
        public ArrayList intellipromptSubs = new ArrayList();
        public ArrayList intellipromptPublicSubs = new ArrayList();
        public ArrayList intellipromptGlobals = new ArrayList();
        public ArrayList intellipromptPublicGlobals = new ArrayList();
        public ArrayList intellipromptObjects = new ArrayList();
        public Hashtable intelliLowerCaseGlobals = new Hashtable();

        public string subGlobalsString = "";

        /// <summary>
        /// Static settings, read only when a page's document or editor is created, so changes
        /// affect later pages and editors only.
        /// </summary>
        public static int tabSize = 4;
        public static bool wordWrap = false;
        public static bool autoCaseCorrect = true;
        /// <summary>
        /// Set by MakeAccessible once the page has a tab in a TabControl.
        /// </summary>
        public bool IsAccessible = false;
        // Keys of the span indicator layers for breakpoints and for marked words.
        public const string BP_KEY = "bp";
        public const string MARK_KEY = "mark";

        public static System.Drawing.Font Font = new System.Drawing.Font(@"Courier New", 10);
        public ArrayListWithEvents alForms = new ArrayListWithEvents();
        public ArrayList alFormsMenuItems = null;

        public string pageDesignText = "";
        public TreeNode tree = null;
        /// <summary>
        /// Static, so every page uses the Form1 given to the most recently constructed page.
        /// </summary>
        static Form1 form1;
        /// <summary>
        /// Shared by all pages; holds the last character seen by KeyTyping so the member-list close
        /// handler can tell that '(' was typed.
        /// </summary>
        static char lastKeyTyped = ' ';
        /// <summary>
        /// Set on every edit and never cleared in this class.
        /// </summary>
        public bool TextChanged = true;
        /// <summary>
        /// mouseSeparators2 ends a hover word on the left and includes '('; mouseSeparators ends it
        /// on the right and leaves '(' out, so "arr(i" can be read as one word.
        /// </summary>
        static string mouseSeparators, mouseSeparators2;
        static CCodePage()
        {
            mouseSeparators2 = LinesWords.sepWord + LinesWords.sepLine;
            mouseSeparators = LinesWords.sepWord.Replace("(", "") + LinesWords.sepLine;
        }
        /// <summary>
        /// The name is stored both as given and lower-cased with CRunner.cul; the lower-case form
        /// is the key used for runtime name fixing.
        /// </summary>
        public CCodePage(string text, Form1 form1)
        {
            CCodePage.form1 = form1;
            name = text;
            nameToLower = text.ToLower(CRunner.cul);
            doc = new Document();
            doc.TabSize = tabSize;
            doc.AutoCaseCorrectEnabled = autoCaseCorrect;
            // The language is loaded from B4P.xml only for the first page and kept in Form1.sl.
            // The shared keyword list is filled in the same step, so it is built once.
            if (Form1.sl == null)
            {
                doc.LoadLanguageFromXml(System.IO.Path.Combine(CReturnPath.AppPath(), "B4P.xml"), 0);
                // Reserved words that have an entry in form1.htDesc become "Word ()" items with
                // their description, with CRLF turned into <br/> for the tooltip. Words without an
                // entry are added as plain names.
                LexicalPatternGroup group = ((DynamicLexicalState)doc.Language.LexicalStates[0]).LexicalPatternGroups["ReservedWordToken"];
                foreach (LexicalPattern pattern in group)
                {
                    if (form1.htDesc.Contains(pattern.Pattern.ToLower(CRunner.cul)))
                    {
                        string desc = (String)form1.htDesc[pattern.Pattern.ToLower(CRunner.cul)];
                        Form1.intellpromptKeywords.Add(new IntelliPromptMemberListItem(pattern.Pattern + " ()", 3,
                            desc.Replace("\r\n", "<br/>"), pattern.Pattern, ""));
                    }
                    else
                        Form1.intellpromptKeywords.Add(new IntelliPromptMemberListItem(pattern.Pattern, 3));
                }
                // Constants from the language file are added as keyword items with image 0 and the
                // text "Constant".
                group = ((DynamicLexicalState)(object)doc.Language.LexicalStates[0]).LexicalPatternGroups["Constants"];
                foreach (LexicalPattern pattern in group)
                    Form1.intellpromptKeywords.Add(new IntelliPromptMemberListItem(pattern.Pattern, 0, "Constant"));
                Form1.sl = doc.Language;
            }
            else
            {
                doc.Language = Form1.sl;
            }

            // Layer order matters: the breakpoint layer is added first, so the code that reaches
            // it as SpanIndicatorLayers[0] finds it.
            doc.SpanIndicatorLayers.Add(new SpanIndicatorLayer("bp", 200));
            doc.SpanIndicatorLayers.Add(new SpanIndicatorLayer("Current statement", 300));
            doc.SpanIndicatorLayers.Add(new SpanIndicatorLayer(MARK_KEY, 250));
            doc.Outlining.Mode = OutliningMode.Automatic;

            // Keeps alFormsMenuItems in step with alForms through alForms_Changed.
            alForms.Changed += new Dbasic.Other.ChangedEventHandler(alForms_Changed);
        }
        /// <summary>
        /// Can be called more than once: the tab page and editor are made only on the first call.
        /// Each call adds the page to tbc and sets IsAccessible.
        /// </summary>
        public void MakeAccessible(TabControl tbc)
        {
            if (tabPage == null)
            {
                tabPage = new myTabPage(this);
                tabPage.BackColor = Color.White;
                // The name is padded with trailing spaces, which widens the tab.
                tabPage.Text = name + "                     ";
                tabPage.Resize += new EventHandler(tabPage_Resize);
            }
            // Wires every handler in this class to the editor; all of them depend on textBox1
            // existing, so none run before this call.
            if (textBox1 == null)
            {
                textBox1 = new mySyntaxEditor();
                textBox1.ContextMenu = form1.ctxtMenu2;
                textBox1.Font = Font;
                textBox1.WordWrap = wordWrap ? WordWrapType.Word : WordWrapType.None;
                textBox1.PrintSettings.DocumentTitle = "";
                textBox1.PrintSettings.ExpandOutliningNodes = true;
                textBox1.PrintSettings.OutliningIndicatorsVisible = false;
                textBox1.PrintSettings.LineNumberMarginVisible = true;
                textBox1.KeyDown += new KeyEventHandler(textBox1_KeyDown);
                textBox1.ViewMouseDown += new EditorViewMouseEventHandler(textBox1_ViewMouseDown);
                textBox1.KeyTyping += new KeyTypingEventHandler(textBox1_KeyTyping);
                textBox1.KeyTyped += new KeyTypedEventHandler(textBox1_KeyTyped);
                textBox1.ViewMouseHover += new EditorViewMouseEventHandler(textBox1_ViewMouseHover);
                textBox1.IntelliPromptMemberListClosed += new CancelEventHandler(textBox1_IntelliPromptMemberListClosed);
                textBox1.LineNumberMarginVisible = true;
                textBox1.IntelliPrompt.MemberList.ImageList = SyntaxEditor.ReflectionImageList;
                textBox1.ContentDividersVisible = true;
                textBox1.BracketHighlightingVisible = true;
                textBox1.IntelliPrompt.QuickInfo.HideOnMouseMove = false;
                textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
                textBox1.VerticalScrollBarHintEnabled = true;
                textBox1.Document = doc;
            }
            tabPage.ImageIndex = 51;
            tabPage.Controls.Add(textBox1);


            tbc.TabPages.Add(tabPage);
            IsAccessible = true;
        }
        public string Text
        {
            // Lines are always joined with a single line feed, whatever terminators the document
            // holds.
            get { return doc.GetText(LineTerminator.LineFeed); }
            set { doc.Text = value; }
        }
        private void tabPage_Resize(object sender, EventArgs e)
        {
            textBox1.Size = tabPage.Size;
        }

        /// <summary>
        /// Raised before the character is inserted. Space, parentheses, line feed and carriage
        /// return update the description box from the text before the caret.
        /// </summary>
        private void textBox1_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            lastKeyTyped = e.KeyChar;
            if (" ()\n\r".IndexOf(e.KeyChar) > -1)
                SmartHelp(e.KeyChar);
        }

        /// <summary>
        /// When a member list closes without being cancelled and the last key typed was '(', the
        /// call help is refreshed.
        /// </summary>
        private void textBox1_IntelliPromptMemberListClosed(object sender, CancelEventArgs e)
        {
            if (e.Cancel == false && lastKeyTyped == '(')
            {
                SmartHelp('(');
            }
        }

        /// <summary>
        /// Raised after insertion, so the '.' is already in the line when ShowControlProperties
        /// reads it.
        /// </summary>
        private void textBox1_KeyTyped(object sender, KeyTypedEventArgs e)
        {
            if (e.KeyChar == '.')
                ShowControlProperties();

        }
        /// <summary>
        /// F3 repeats the search if the find dialog is open and has search text; otherwise it opens
        /// the find dialog.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F3)
            {
                // frmFind is checked for null, disposal and visibility before reuse.
                if (form1.frmFind != null && form1.frmFind.IsDisposed == false && form1.frmFind.Visible
                    && form1.findReplaceOptions.FindText != null && form1.findReplaceOptions.FindText.Length > 0)
                    form1.frmFind.findButton_Click(null, null);
                else
                    form1.mnuFind_Click(null, null);
            }
        }
        /// <summary>
        /// Scans the current line backwards from the caret to find which call or statement the
        /// caret is in. It then puts the matching description into form1.txtDesc, or clears it. It
        /// relies on form1.htDesc, this page's htSubsDesc and the tables of other pages.
        /// </summary>
        private void SmartHelp(char c)
        {
            // A '\n' is put in front of the line so the backward scan always stops on a separator
            // at index 0; this shift is why i is the caret column plus 1.
            string text = "\n" + textBox1.SelectedView.CurrentDocumentLine.Text;
            int i = textBox1.Caret.DocumentPosition.Character + 1;

            int end = i;
            int start = end - 1;
            int bracket = 0;
            string s = "";
            bool stopAfterBracket = false;
            string moduleName = "";
            bool found = false;
            // Each time c is a separator, the word between start and end is taken. Brackets are
            // counted, ')' -1 and '(' +1. When the count first reaches 1, the next word to the
            // left is the name of the unclosed call. Example: "\nMsgbox(" sets bracket 1 on '(',
            // and at '\n' the word is "msgbox".
            while (true)
            {
                if ((LinesWords.sepWord + "\n").IndexOf(c) > -1)
                {
                    // Only runs when the gap between the two separators holds at least one
                    // character.
                    if (end - start > 1)
                    {
                        s = text.Substring(start + 1, end - start - 1).ToLower(CRunner.cul);
                        if (stopAfterBracket)
                        {
                            moduleName = s;
                            found = true;
                            break;
                        }
                    }
                    // Nested calls that are already closed cancel out: for "a(b(c) " the ')' and
                    // the inner '(' balance, and the outer '(' picks "a".
                    if (c == ')')
                        bracket--;
                    else if (c == '(')
                    {
                        bracket++;
                        if (bracket == 1)
                            stopAfterBracket = true;
                    }
                    else if (c == '\n')
                    {
                        // Reaching the start of the line without an open call leaves s as the
                        // leftmost word. A leading space marks it as a statement keyword, so "Dim
                        // x " looks up " dim".
                        moduleName = " " + s;
                        found = true;
                        break;
                    }
                    // end moves to this separator so the next word found lies to its left.
                    end = i;
                }
                if (i <= 0) break;
                c = text[--i];
                start = i;
            }
            // Fallback that uses everything before end as the name.
            if (!found)
            {
                s = text.Substring(0, end);
                moduleName = " " + s;
            }

            if (moduleName.Length > 0)
            {
                // Global descriptions are checked first. After that, c is the separator just
                // before the found name, and a '.' there means the name is a member.
                if (form1.htDesc.Contains(moduleName))
                {
                    form1.txtDesc.Text = (String)form1.htDesc[moduleName];
                    return;
                }
                else if (c != '.')
                {
                    // A plain call is looked up in this module's own sub descriptions.
                    if (htSubsDesc.Contains(moduleName))
                    {
                        form1.txtDesc.Text = (String)htSubsDesc[moduleName];
                        return;
                    }
                }
                else
                {
                    // Reads the word before the dot (prefix). A second dot before it gives
                    // module.object.member: the object is then looked up in that module's
                    // htObjects.
                    end = start;
                    c = text[--start];
                    while ((LinesWords.sepWord + "\n").IndexOf(c) <= -1 && start > 0)
                        c = text[--start];
                    string prefix = text.Substring(start + 1, end - start - 1).ToLower(CRunner.cul);
                    if (c == '.')
                    {
                        end = start;
                        c = text[--start];
                        while ((LinesWords.sepWord + "\n").IndexOf(c) <= -1 && start > 0)
                            c = text[--start];
                        string prefix2 = text.Substring(start + 1, end - start - 1).ToLower(CRunner.cul);
                        // Module names are the lower-case keys of form1.htCodePages.
                        if (form1.htCodePages.Contains(prefix2.ToLower(CRunner.cul)))
                        {
                            CCodePage ccp = (CCodePage)form1.htCodePages[prefix2.ToLower(CRunner.cul)];
                            if (ccp.htObjects.Contains(prefix))
                            {
                                ObjectsUI obj = (ObjectsUI)ccp.htObjects[prefix];
                                if (obj.desc.Contains(moduleName))
                                    form1.txtDesc.Text = (string)obj.desc[moduleName];
                            }
                        }

                    }
                    else if (form1.htCodePages.Contains(prefix.ToLower(CRunner.cul)))
                    {
                        CCodePage ccp = (CCodePage)form1.htCodePages[prefix.ToLower(CRunner.cul)];
                        if (ccp.htSubsDesc.Contains(moduleName))
                        {
                            form1.txtDesc.Text = (String)ccp.htSubsDesc[moduleName];
                            return;
                        }
                    }
                    else if (htObjects.Contains(prefix))
                    {
                        ObjectsUI obj = (ObjectsUI)htObjects[prefix];
                        if (obj.desc.Contains(moduleName))
                            form1.txtDesc.Text = (string)obj.desc[moduleName];

                    }
                    else
                        form1.txtDesc.Text = "";
                    // The '.' branch always returns here, so the final clear at the end only runs
                    // for names that matched none of the branches above.
                    return;
                }

            }
            form1.txtDesc.Text = "";
        }
        /// <summary>
        /// Opens a member list for the word before a '.' that was just typed: module.object,
        /// another module, or a control, object or struct of this page.
        /// </summary>
        private void ShowControlProperties()
        {
            // With the '\n' in front, text[i] is the '.' just typed and text[i-1] is the character
            // before it.
            string text = "\n" + textBox1.SelectedView.CurrentDocumentLine.Text;
            int i = textBox1.Caret.DocumentPosition.Character;
            string s;
            // If the word ends in ')', as in "arr(1).", i steps back to the matching '(' so the
            // name before the parentheses is used. A line break before the match ends the search.
            if (i > 2 && text[i - 1] == ')')
            {
                int bracketCount = 1;
                i -= 2;
                for (; i >= 0; i--)
                {
                    if (text[i] == ')')
                        bracketCount++;
                    else if (text[i] == '(')
                    {
                        bracketCount--;
                        if (bracketCount == 0)
                            break;
                    }
                    else if (text[i] == '\n')
                        return;
                }
            }
            // The word runs from the nearest separator to the left of i up to i; for "\nbtn." it
            // is "btn".
            for (int start = i - 1; start >= 0; start--)
            {
                if ((LinesWords.sepWord + "\n").IndexOf(text[start]) > -1)
                {
                    s = text.Substring(start + 1, i - start - 1).ToLower(CRunner.cul);
                    if (s == null) return;
                    // A dot before the word means the form module.object, so the text before that
                    // dot is looked up as a module.
                    if (text[start] == '.')
                    {
                        for (int start2 = start - 1; start2 >= 0; start2--)
                            if ((LinesWords.sepWord + "\n").IndexOf(text[start2]) > -1)
                            {
                                string s2 = text.Substring(start2 + 1, start - start2 - 1).ToLower(CRunner.cul);
                                if (s2 == null) return;
                                if (form1.htCodePages.Contains(s2))
                                    ((CCodePage)form1.htCodePages[s2]).ShowMemberList(s, textBox1);
                            }
                    }
                    else if (form1.htCodePages.Contains(s))
                    {
                        // The completion list reads Form1's static lists. Those are swapped to the
                        // other module's public ones and Lang.insideModuleCall is set just for
                        // this call.
                        Lang.insideModuleCall = true;
                        CCodePage ccp = (CCodePage)form1.htCodePages[s];
                        if (ccp != this)
                        {
                            Form1.intellipromptControls = ccp.intellipromptControls;
                            Form1.intellipromptSubs = ccp.intellipromptPublicSubs;
                            Form1.intellipromptGlobals = ccp.intellipromptPublicGlobals;
                            Form1.intellipromptObjects = ccp.intellipromptObjects;
                        }
                        // The lists and the flag are restored right after this call to this page's
                        // full lists; any code that reads them later depends on that restore.
                        textBox1.SelectedView.GetCurrentLanguageForContext().IntelliPromptCompleteWord(textBox1);
                        Form1.intellipromptControls = intellipromptControls;
                        Form1.intellipromptSubs = intellipromptSubs;
                        Form1.intellipromptGlobals = intellipromptGlobals;
                        Form1.intellipromptObjects = intellipromptObjects;
                        Lang.insideModuleCall = false;
                    }
                    else
                        ShowMemberList(s, textBox1);
                    break;
                }
            }
        }
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            TextChanged = true;
            Form1.needToSave = true;
        }
        /// <summary>
        /// Controls are checked first, then objects, then structs. A name found in none of them
        /// opens no list. Form1.alCurrentControl is set for controls and objects only.
        /// </summary>
        public void ShowMemberList(string s, SyntaxEditor target)
        {
            if (htIControls.Contains(s))
            {
                Form1.alCurrentControl = (ArrayList)htIControls[s];
                ShowMemberList(Form1.alCurrentControl, form1.htDesc, true, target);
            }
            else if (htObjects.Contains(s))
            {
                // An object with no fields stops here, so no list is shown.
                Form1.alCurrentControl = ((ObjectsUI)htObjects[s]).fields;
                if (Form1.alCurrentControl == null)
                    return;
                ShowMemberList(Form1.alCurrentControl, ((ObjectsUI)htObjects[s]).desc, true, target);
            }
            else if (htStructsForIDE.Contains(s))
            {
                ArrayList lst = (ArrayList)htStructsForIDE[s];
                ShowMemberList(lst, null, false, target);
            }
        }
        /// <summary>
        /// Builds and shows a member list from either SProperties (mnuText) or plain strings.
        /// Descriptions come from ht, keyed by the lower-case name before the first space or '('.
        /// </summary>
        private void ShowMemberList(ArrayList lst, Hashtable ht, bool bSProperties, SyntaxEditor target)
        {
            IntelliPromptMemberListItem[] res = new IntelliPromptMemberListItem[lst.Count];
            string desc = "";
            for (int i = 0; i < lst.Count; i++)
            {
                string text;
                if (bSProperties)
                    text = ((SProperties)lst[i]).mnuText;
                else
                    text = (string)lst[i];
                // Image 19 by default and 15 when the text holds "[M]". Text with no space or '('
                // is a bare name: it gets image 11, which overrides 15.
                int image = 19;
                if (text.IndexOf("[M]") > -1)
                    image = 15;
                int indx = text.IndexOfAny(" (".ToCharArray());
                string upperCased;
                if (indx > -1)
                    upperCased = text.Substring(0, indx);
                else
                {
                    upperCased = text;
                    image = 11;
                }
                // A description is only attached to entries written with "()": "Clear ()" looks up
                // "clear", while "Add (Item)" gets none.
                if (text.IndexOf("()") > -1 && ht != null && ht.Contains(upperCased.ToLower(CRunner.cul)))
                    desc = ((string)ht[upperCased.ToLower(CRunner.cul)]).Replace("\r\n", "<br/>");
                else
                    desc = "";
                res[i] = new IntelliPromptMemberListItem(text, image, desc, upperCased, "");
            }

            IntelliPromptMemberList memberList = target.IntelliPrompt.MemberList;
            // The editor's member list is cleared before the new items go in, so each call shows
            // only this list.
            memberList.Clear();
            memberList.AddRange(res);
            memberList.Show();
        }
        /// <summary>
        /// A left click in the outlining margin toggles a breakpoint on that line.
        /// </summary>
        private void textBox1_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
        {
            SyntaxEditorHitTestResult hit = e.HitTestResult;

            if (e.Button != MouseButtons.Left) return;

            if (hit.Target == SyntaxEditorHitTestTarget.OutliningMargin)
            {
                int lineIndex;
                // Reading the clicked line can throw, so a failure just ignores the click.
                try { lineIndex = hit.DocumentLine.Index; }
                catch { return; }
                // An existing breakpoint is removed instead of adding a second one.
                if (RemoveBreakPoint(lineIndex)) return;
                // Empty lines get no breakpoint.
                if (doc.Lines[lineIndex].Length == 0) return;
                doc.SpanIndicatorLayers[0].Add(new BreakpointSpanIndicator(), doc.Lines[lineIndex].StartOffset,
                    doc.Lines[lineIndex].Length);
                // Breakpoints are stored 1-based, through a synchronized wrapper, and only while
                // debugging.
                if (form1.DebugMode)
                    ArrayList.Synchronized(alBreakLines).Add(lineIndex + 1);
            }
        }
        /// <summary>
        /// Removes the first breakpoint indicator in layer 0 that lies on the given 0-based line.
        /// It returns whether one was found, and in debug mode also drops line+1 from alBreakLines.
        /// </summary>
        public bool RemoveBreakPoint(int lineIndex)
        {
            if (doc.SpanIndicatorLayers[0].GetIndicatorsForTextRange(doc.Lines[lineIndex].TextRange).Length > 0)
            {
                SpanIndicator b = doc.SpanIndicatorLayers[0].GetIndicatorsForTextRange(doc.Lines[lineIndex].TextRange)[0];
                doc.SpanIndicatorLayers[0].Remove(b);
                if (form1.DebugMode)
                    ArrayList.Synchronized(alBreakLines).Remove(lineIndex + 1);
                return true;
            }
            return false;
        }
        /// <summary>
        /// In break mode, shows the runtime value of the variable or array element under the mouse.
        /// It reads the top locals frame first, then the globals.
        /// </summary>
        private void textBox1_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            // Any exception below is caught and ignored, so a bad word or index ends the hover
            // without an error.
            if (form1.BreakMode == false) return;
            try
            {
                string text = "\n" + e.HitTestResult.DocumentLine.Text;
                // Same '\n' offset as SmartHelp. The position is kept within the line so the
                // forward scan can't pass its end.
                int i = Math.Min(e.HitTestResult.EditPosition.Character + 1, text.Length - 1);

                if (e.HitTestResult.EditPositionIsCollapsedNode) return;
                e.ToolTipText = null;
                int start;
                // The word runs from the nearest separator on the left, '(' included, to the
                // nearest one on the right, '(' left out. Hovering "arr" in "arr(i" therefore
                // takes "arr(i".
                for (start = i - 1; start >= 0; start--)
                    if (mouseSeparators2.IndexOf(text[start]) > -1)
                        break;
                int end;
                for (end = i + 1; end <= text.Length - 1; end++)
                    if (mouseSeparators.IndexOf(text[end]) > -1)
                        break;
                string s = text.Substring(start + 1, end - start - 1).ToLower(CRunner.cul);
                if (s != "")
                {
                    // Without a locals frame on form1.stLocals there is nothing to show.
                    if (form1.stLocals.Count == 0) return;
                    Locals cl = (Locals)form1.stLocals.Peek();
                    // Names are matched as rewritten by CRunner.FixRuntimeControlName for this
                    // module. Tooltips show them through CRunner.UnfixModuleNames, with values
                    // escaped for tooltip markup.
                    if (cl.Reg.Contains(CRunner.FixRuntimeControlName(s, nameToLower)))
                    {
                        s = CRunner.FixRuntimeControlName(s, nameToLower);
                        e.ToolTipText = CRunner.UnfixModuleNames(s) + " = " + IntelliPrompt.EscapeMarkupText((string)cl.Reg[s]);
                    }
                    else if (form1.CRunner.globals.Reg.Contains(CRunner.FixRuntimeControlName(s, nameToLower)))
                    {
                        s = CRunner.FixRuntimeControlName(s, nameToLower);
                        e.ToolTipText = CRunner.UnfixModuleNames(s) + " = " + IntelliPrompt.EscapeMarkupText((string)form1.CRunner.globals.Reg[s]);
                    }
                    else if ((i = s.IndexOf("(")) > -1)
                    {
                        // For "name(index" the name is looked up in the global arrays. The text
                        // after '(' to the end of the word is the index.
                        string arrayName = CRunner.FixRuntimeControlName(s.Substring(0, i), nameToLower);
                        if (form1.CRunner.globals.Arrays.Contains(arrayName))
                        {
                            int index = 0;
                            // A literal index starting with a digit is parsed with CRunner.cul. If
                            // it can't be parsed, the index stays 0.
                            if (char.IsNumber(s[i + 1]))
                            {
                                try
                                {
                                    index = int.Parse(s.Substring(i + 1, s.Length - i - 1), CRunner.cul);
                                }
                                catch { }
                            }
                            else
                            {
                                // A variable index is read from locals first, then globals. If it
                                // is found in neither, the index stays 0.
                                string key = s.Substring(i + 1, s.Length - i - 1);
                                key = CRunner.FixRuntimeControlName(key, nameToLower);
                                if (cl.Reg.Contains(key))
                                    index = int.Parse((String)cl.Reg[key], CRunner.cul);
                                else if (form1.CRunner.globals.Reg.Contains(key))
                                    index = int.Parse((String)form1.CRunner.globals.Reg[key], CRunner.cul);
                            }
                            string[] array = (string[])form1.CRunner.globals.Arrays[arrayName];
                            // Only in-range elements are shown; for example, index 5 of a
                            // 3-element array shows nothing.
                            if (array.Length > index)
                                e.ToolTipText = CRunner.UnfixModuleNames(arrayName)
                                    + IntelliPrompt.EscapeMarkupText("(" + index.ToString(CRunner.cul) + ") = " + array[index]);
                        }
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Keeps alFormsMenuItems parallel to alForms: one menu item per form name, each opening
        /// the form through form1.menuLoadForm_Click.
        /// </summary>
        private void alForms_Changed(object sender, int changedIndex)
        {

            if (alFormsMenuItems == null)
                alFormsMenuItems = new ArrayList();
            // A changed index equal to the menu count means a name was appended, so a matching
            // item is added. Any other index removes the item at that position.
            if (changedIndex > -1)
            {
                if (changedIndex == alFormsMenuItems.Count)
                    alFormsMenuItems.Add(new OwnerDrawMenuItem((String)alForms[changedIndex],
                        new System.EventHandler(form1.menuLoadForm_Click)));
                else
                    alFormsMenuItems.RemoveAt(changedIndex);
            }
            else
            {
                // An index of -1 rebuilds the whole menu list from alForms.
                alFormsMenuItems.Clear();
                foreach (String s in alForms)
                {
                    alFormsMenuItems.Add(new OwnerDrawMenuItem(s,
                        new System.EventHandler(form1.menuLoadForm_Click)));
                }
            }
        }
    }
}
