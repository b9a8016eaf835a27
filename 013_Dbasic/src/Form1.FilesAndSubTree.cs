/*
 * Manages the editor window's project files and the per-module lists of subs and globals. OpenFile
 * reads a line-based project file in a fixed order: version, forms, screen size, icon, include
 * lists, UI objects, a module list, then the design text and code split by a marker. SaveFile
 * writes the same layout and saves each non-main module to its own .bas file beside it. A polling
 * loop in tdGuiStart copies each changed module's text through an Invoke on the editor control and
 * calls FillSubs, which rescans sub headers and the Globals sub and, only when something differs,
 * invokes MethodFillTreeView to rebuild that module's tree nodes and completion lists. alSubs,
 * alSubsTemp and shouldUpdateGlobals are shared between those two steps, and lock(page) keeps the
 * globals parse and the globals listing from running at once.
 */
namespace Dbasic
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using Dbasic.Other;

    public partial class Form1 : Form
    {
        //recently opended files
        private ArrayList recentFiles = new ArrayList(4); //max 4 files
        private string version = "6.50";


        /// <summary>
        /// Sub list from the last scan that changed the tree, each entry a P (public) or p (other)
        /// prefix plus the name and parameter text; FillSubs compares new scans against it.
        /// </summary>
        private ArrayList alSubs = new ArrayList();
        /// <summary>
        /// Sub list built by the latest FillSubs scan; MethodFillTreeView sorts and reads this
        /// list, not alSubs.
        /// </summary>
        private ArrayList alSubsTemp = new ArrayList();
        /// <summary>
        /// Culture-aware case-insensitive ordering used for the sub and global lists, so the P/p
        /// prefix does not split public from private entries when sorting.
        /// </summary>
        System.Collections.CaseInsensitiveComparer compare = new System.Collections.CaseInsensitiveComparer(CRunner.cul);



        //debug
        bool blnDebugMode = false;

        int textLength = 0;

        /// <summary>
        /// Module that MethodUpdateTextBox1OnError switches to; it must be set, together with
        /// UpdateTextBox1OnErrorSelection, before doUpdateTextBox1OnError is invoked.
        /// </summary>
        public CCodePage UpdateTextBox1OnErrorPage = null;


        //debug
        public Place currentPlace;
        public int lastLine = 0;
        public int stopLevel = 0;
        public bool stopAtNextLine = false;
        public bool staySuspended = false;
        public bool pause = false;
        /// <summary>
        /// Watch expressions and their shown values, paired by index, with room for 13 entries
        /// each.
        /// </summary>
        public string[] watches = new string[13];
        public string[] values = new string[13];

        private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

        private bool blnBreakMode = false;
        public bool blnCompileMode = false;
        public string iconFile = "";
        private bool girsaMeleah = true;
        public int mebalbel1 = 0;
        public int mebalbel = 0;
        public System.Collections.Hashtable htDesc = new System.Collections.Hashtable();


        private System.Collections.ArrayList alButton = new System.Collections.ArrayList();
        private System.Collections.ArrayList alTextBox = new System.Collections.ArrayList();
        private System.Collections.ArrayList alForm = new System.Collections.ArrayList();
        private System.Collections.ArrayList alCombo = new System.Collections.ArrayList();
        private System.Collections.ArrayList alRadioBtn = new System.Collections.ArrayList();
        private System.Collections.ArrayList alImage = new System.Collections.ArrayList();
        private System.Collections.ArrayList alTimer = new System.Collections.ArrayList();
        private System.Collections.ArrayList alMenu = new System.Collections.ArrayList();
        private System.Collections.ArrayList alOpenDialog = new System.Collections.ArrayList();
        private System.Collections.ArrayList alDateTime = new System.Collections.ArrayList();
        private System.Collections.ArrayList alNumUpDown = new System.Collections.ArrayList();
        private System.Collections.ArrayList alImageList = new System.Collections.ArrayList();
        private System.Collections.ArrayList alArrayList = new System.Collections.ArrayList();
        private System.Collections.ArrayList alImageButton = new System.Collections.ArrayList();
        private System.Collections.ArrayList alTable = new System.Collections.ArrayList();

        public string editString = "";

        public ArrayList lines = new ArrayList();

        PrintDialog printDialog = new PrintDialog();
        PrintDocument printDocument = new PrintDocument();
        PageSetupDialog pageSetupDialog = new PageSetupDialog();

        public string commandLine = "";
        private int Form1Width = 600;
        private int Form1Height = 600;

        float dpiX = 96, dpiY = 96;
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                commandLineFile = args[0];
            }
            Application.Run(new Form1());
           
        }

        /// <summary>
        /// Code modules keyed by lower-cased module name; SaveFile finds the main module with
        /// MainName.ToLower and writes all other entries as separate modules.
        /// </summary>
        public Hashtable htCodePages = new Hashtable();
        public CCodePage currentPage = null;
        /// <summary>
        /// Set by FillSubs when the Globals sub text changed, and cleared by MethodFillTreeView
        /// once it has rebuilt the global variable node.
        /// </summary>
        bool shouldUpdateGlobals = false;
        bool dontSwitchTab = false;

        /// <summary>
        /// Tab control with one tab per module; OpenFile clears and refills it, and
        /// tbc_SelectedIndexChanged reacts to tab changes.
        /// </summary>
        DraggableTabControl tbc = new DraggableTabControl();

        /// <summary>
        /// Finds the text after a "sub" keyword that starts a line, with optional leading space and
        /// an optional private or public word. Group 1 holds that word, and the match covers
        /// letters, digits, underscores, parentheses, commas and spaces. For "  Public Sub Draw(x,
        /// y)" the match is "Draw(x, y)" and group 1 is "Public".
        /// </summary>
        private Regex rxFillSubs = new Regex(@"(?<=\n\s*((private|public)?)\s*sub +)[a-zA-Z0-9_\(\), ]*('$)?", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        /// <summary>
        /// Locates the "end sub" that closes a sub; FillSubs searches from the Globals match onward
        /// so it gets the first one after it.
        /// </summary>
        private Regex rxFillSubsEndSub = new Regex(@"\n\s*end *sub", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Builds the window in a fixed order: the runner exists before LinesWords receives it, the
        /// tab strip is added and configured, settings and a new file are loaded, and the
        /// cross-thread delegates are bound. Tab height is the larger of the default height and the
        /// font height plus 5, with a fixed width of 100. The open dialog starts in the
        /// application's Samples folder only when the recent file list is still empty after these
        /// steps; any error while setting that folder is ignored.
        /// </summary>
        public Form1()
        {            
            InitializeComponent();

            LoadKeyboardData();
            this.CRunner = new CRunner(this);           
            lw = new LinesWords(this.CRunner, this);
            Controls.Add(tbc);

            tbc.Appearance = TabAppearance.FlatButtons;
            tbc.SizeMode = TabSizeMode.Fixed;
            tbc.ItemSize = new System.Drawing.Size(100, Math.Max(tbc.ItemSize.Height, tbc.Font.Height + 5));
            tbc.SelectedIndexChanged += new System.EventHandler(this.tbc_SelectedIndexChanged);
            tbc.HotTrack = true;
            tbc.BringToFront();
            tbc.MouseDown += new MouseEventHandler(tbc_MouseDown);

            LoadDesc();
            LoadINI();
            NewFile();

            txtDesc.Font = textBox1.Font;

            doFillText = new MethodWithPage(MethodFillText);
            doFillTreeView = new MethodWithPage(MethodFillTreeView);
            doCloseMainForm = new MethodInvoker(MethodCloseMainForm);
            doStartProgram = new MethodInvoker(RunProgram);
            doEndProgram = new MethodInvoker(EndProgram);
            doPause = new MethodInvoker(MethodPause);
            doUpdateTextBox1OnError = new MethodInvoker(MethodUpdateTextBox1OnError);
            doShowWatches = new MethodInvoker(MethodShowWatches);
            splitter1.Height = 4;
            splitter2.Width = 4;
            toolTip.InitialDelay = 50;

            DLLHelpMenuRefresh();
            this.CMehader = new CMehader(this);

            try
            {
                if (recentFiles.Count == 0)
                {
                    this.openFileDialog1.InitialDirectory = Path.Combine(CReturnPath.AppPath(), "Samples");
                }
            }
            catch
            {
            }
        }

        private void mnuPrint_Click(object sender, System.EventArgs e)
        {
            textBox1.Print(true);
        }

        private void mnuPageSetup_Click(object sender, System.EventArgs e)
        {
            textBox1.ShowPageSetupForm(this);
        }

        private void mnuPrintPreview_Click(object sender, System.EventArgs e)
        {
            textBox1.PrintPreview();
        }

        /// <summary>
        /// Dumps the runner's keyword tables to a.txt in the working directory, each word with its
        /// first letter upper-cased and followed by a space. The counter starts at 1 and rises
        /// before each check, so the first newline comes before the 7th word (count 8) and then
        /// before every 8th word after that (counts 16, 24 and so on). Ordering follows hashtable
        /// enumeration, so it is not alphabetical. An empty key would throw on word[0].
        /// </summary>
        private void SaveKeywords()
        {
            StreamWriter sw = new StreamWriter("a.txt");
            int count = 1;
            string word;
            foreach (DictionaryEntry de in this.CRunner.htKeyWords)
            {
                count++;
                if (count % 8 == 0)
                {
                    sw.Write("\n");
                }
                word = de.Key.ToString();
                sw.Write(word[0].ToString().ToUpper() + word.Substring(1, word.Length - 1) + " ");
            }
            foreach (DictionaryEntry de in this.CRunner.htGeneralKW)
            {
                count++;
                if (count % 8 == 0)
                {
                    sw.Write("\n");
                }
                word = de.Key.ToString();
                sw.Write(word[0].ToString().ToUpper() + word.Substring(1, word.Length - 1) + " ");
            }
            sw.Close();
        }

        private void LoadKeyboardData()
        {
        }

        private void menuItemCut_Click(object sender, System.EventArgs e)
        {
            textBox1.SelectedView.CutToClipboard();
        }

        private void menuItemCutLine_Click(object sender, System.EventArgs e)
        {
            try
            {
                textBox1.SelectedView.CutLineToClipboard();
            }
            catch
            {
            }
        }

        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            try
            {
                textBox1.SelectedView.PasteFromClipboard();
            }
            catch
            {
            }
        }

        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            textBox1.SelectedView.CopyToClipboard();
        }

        private void menuItemUndo_Click(object sender, System.EventArgs e)
        {
            doc.UndoRedo.Undo();
        }

        private void mnuComment_Click(object sender, System.EventArgs e)
        {
            textBox1.SelectedView.CommentLines("'");
        }

        private void mnuUncomment_Click(object sender, System.EventArgs e)
        {
            textBox1.SelectedView.UncommentLines("'");
        }

        /// <summary>
        /// Loads a project file written by SaveFile or by older formats. Version checks pick the
        /// layout: before 6.4 there are 20 filler lines and no module list; from 3.04 on include
        /// lists and UI objects are present; up to 6.42 the design text is repaired. The main
        /// module is created first so objects and forms attach to it. Any exception clears
        /// fileName, reports the message and re-enables the editor. tdGui is resumed whether or not
        /// loading succeeded.
        /// </summary>
        private void OpenFile(string fileName)
        {
            try
            {
                // Paused while the module tables and tabs are replaced, so the polling loop does
                // not walk htCodePages during the reload.
                tdGui.Suspend();
                CRunner.b4pDir = Path.GetDirectoryName(fileName);
                float fileVersion;
                using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8))
                {
                    string line = sr.ReadLine();
                    // The first line is only the literal header "version" and is discarded; the
                    // second holds the format version, parsed with the runner's culture so the
                    // decimal point is read the same way on any system locale.
                    fileVersion = float.Parse(sr.ReadLine(), CRunner.cul);
                    int formsCount = int.Parse(sr.ReadLine(), CRunner.cul);
                    // A file whose version is at least 0.1 above the running version only triggers
                    // a notice; loading continues.
                    if (fileVersion >= float.Parse(this.CRunner.VERSION, CRunner.cul) + 0.1)
                    {
                        MessageBox.Show("This file is from a newer version and it may run improperly.\nPlease check www.product-updates.example for updates.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }
                    htCodePages.Clear();
                    intellipromptModules.Clear();
                    tbc.TabPages.Clear();
                    tvSubs.Nodes.Clear();

                    ArrayList forms = new ArrayList();
                    bool hasMainForm = false;
                    // The stored count is the number of forms minus one (SaveFile writes Count -
                    // 1), so the loop runs count + 1 times; a stored 2 reads 3 form names.
                    for (int i = 0; i <= formsCount; i++)
                    {
                        line = sr.ReadLine();
                        if (line.ToLower(CRunner.cul) == "main")
                        {
                            hasMainForm = true;
                        }
                        forms.Add(line);
                    }
                    // When a form is named main, ignoring case, the main module is called
                    // MainModule instead of Main, so the module name differs from that form's
                    // name.
                    if (hasMainForm)
                    {
                        MainName = "MainModule";
                    }
                    else
                    {
                        MainName = "Main";
                    }
                    CCodePage mainPage = CreateNewModule(MainName, true, true);
                    mainPage.alForms.AddRange(forms);

                    // Format versions below 6.4 carry 20 filler lines at this point, which are
                    // read and dropped to keep the following fields aligned.
                    if (fileVersion < 6.4)
                    {
                        //older files hold 20 lines that are no longer used
                        for (int i = 0; i < 20; i++)
                        {
                            sr.ReadLine();
                        }
                    }
                    CRunner.screenX = int.Parse(sr.ReadLine(), CRunner.cul);
                    CRunner.screenY = int.Parse(sr.ReadLine(), CRunner.cul);
                    IconFile = sr.ReadLine();
                    frmInclude.alDesktop.Clear();
                    frmInclude.alDevice.Clear();
                    htObjectsFields = new Hashtable();
                    htObjectsDescs = new Hashtable();
                    mnuAddObject.Enabled = false;

                    // Include lists and UI objects are only read for versions above 3.04. Assembly
                    // descriptions are loaded between the device list and the objects, before
                    // AddUIObjects runs for each object.
                    if (fileVersion > 3.04)
                    {
                        int count = int.Parse(sr.ReadLine(), CRunner.cul);
                        for (int i = 0; i < count; i++)
                        {
                            frmInclude.alDesktop.Add(sr.ReadLine());
                        }
                        count = int.Parse(sr.ReadLine(), CRunner.cul);
                        for (int i = 0; i < count; i++)
                        {
                            frmInclude.alDevice.Add(sr.ReadLine());
                        }
                        LoadAssembliesDescription();
                        count = int.Parse(sr.ReadLine(), CRunner.cul);
                        for (int i = 0; i < count; i++)
                        {
                            line = sr.ReadLine();
                            // Each object line is "Name:Class" as written by SaveFile; it is split
                            // at the first colon, so a missing colon gives -1 and Substring
                            // throws, which ends the whole load in the outer catch.
                            int colon = line.IndexOf(':');
                            AddUIObjects(line.Substring(0, colon), line.Substring(colon + 1), mainPage);
                        }
                    }

                    if (fileVersion >= 6.4)
                    {
                        // Each extra module takes two lines: its name, then "1" for accessible or
                        // anything else for not. A module that fails to load is reported on its
                        // own and the loop moves on to the next one.
                        int modulesCount = int.Parse(sr.ReadLine(), CRunner.cul);
                        for (int i = 0; i < modulesCount; i++)
                        {
                            string moduleName = sr.ReadLine();
                            bool accessible = sr.ReadLine() == "1";
                            try
                            {
                                LoadExistingModule(moduleName, accessible, false);
                            }
                            catch (Exception exModule)
                            {
                                MessageBox.Show("Error loading module: " + moduleName + "\n\r" + exModule.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }

                    // The rest of the file is design text, the marker, then the main module's
                    // code; a missing marker makes IndexOf return -1 and Substring throw, which
                    // aborts the load.
                    line = sr.ReadToEnd();
                    int endOfDesign = line.IndexOf("@EndOfDesignText@");
                    mainPage.pageDesignText = line.Substring(0, endOfDesign);
                    if (fileVersion <= 6.42f)
                    {
                        mainPage.pageDesignText = frmDesign.FixCorruptedDesignText(mainPage.pageDesignText);
                    }
                    if (fileVersion >= 6.4)
                    {
                        // From 6.4 on the marker is followed by a CRLF, as SaveFile writes it, so
                        // 17 marker characters plus 2 are skipped; older files skip only the 17
                        // marker characters.
                        mainPage.Text = line.Substring(endOfDesign + 19, line.Length - endOfDesign - 19);
                    }
                    else
                    {
                        mainPage.Text = line.Substring(endOfDesign + 17, line.Length - endOfDesign - 17);
                    }
                    tbc.SelectedTab = mainPage.tabPage;
                    sr.Close();

                    MenuFormRefresh();
                    RefreshControls(mainPage);
                    RefreshTreeViewObjects(mainPage, false);
                    RefreshTreeViewObjects(mainPage, true);
                    needToSave = false;
                    this.fileName = fileName;
                    AddRecentFile(fileName);
                    UpdateRecentFiles();
                    Status = "";
                    // Region blocks start collapsed after each load.
                    doc.Outlining.RootNode.CollapseDescendants("RegionPreProcessorDirective");
                }
            }
            catch (Exception ex)
            {
                this.fileName = "";
                MessageBox.Show("Error loading file.\n\r" + ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox1.Enabled = true;
            }
            textBox1.Focus();
            // Runs after both success and failure, so the polling loop always restarts.
            tdGui.Resume();
        }

        /// <summary>
        /// Writes the project in the order OpenFile reads the 6.4+ layout: header, version, forms
        /// count minus one, forms, screen size, icon, desktop and device includes, objects as
        /// "Name:Class", module name and flag pairs, design text, marker with CRLF, and code. Each
        /// non-main module is also written to "&lt;name&gt;.bas" in the project's folder. Any
        /// exception is reported through ShowSourceError, and then needToSave and the recent file
        /// list are left unchanged.
        /// </summary>
        private void SaveFile(string file)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8))
                {
                    sw.WriteLine("version");
                    sw.WriteLine(this.CRunner.VERSION);
                    // htCodePages is keyed by lower-cased names, so the main module is found by
                    // lowering MainName.
                    CCodePage mainPage = (CCodePage)htCodePages[MainName.ToLower(CRunner.cul)];
                    sw.WriteLine((mainPage.alForms.Count - 1).ToString(CRunner.cul));
                    foreach (string form in mainPage.alForms)
                    {
                        sw.WriteLine(form);
                    }
                    sw.WriteLine(CRunner.screenX.ToString(CRunner.cul));
                    sw.WriteLine(CRunner.screenY.ToString(CRunner.cul));
                    sw.WriteLine(iconFile);
                    sw.WriteLine(frmInclude.alDesktop.Count.ToString(CRunner.cul));
                    foreach (string s in frmInclude.alDesktop)
                    {
                        sw.WriteLine(s);
                    }
                    sw.WriteLine(frmInclude.alDevice.Count.ToString(CRunner.cul));
                    foreach (string s in frmInclude.alDevice)
                    {
                        sw.WriteLine(s);
                    }
                    sw.WriteLine(mainPage.htObjects.Count.ToString(CRunner.cul));
                    foreach (DictionaryEntry de in mainPage.htObjects)
                    {
                        ObjectsUI obj = (ObjectsUI)de.Value;
                        sw.WriteLine(obj.UpperCaseName + ":" + obj.className);
                    }
                    // The module count excludes the main module, matching the loop below that
                    // skips its key.
                    sw.WriteLine((htCodePages.Count - 1).ToString(CRunner.cul));
                    foreach (DictionaryEntry de in htCodePages)
                    {
                        if ((string)de.Key != MainName.ToLower(CRunner.cul))
                        {
                            CCodePage page = (CCodePage)de.Value;
                            sw.WriteLine(page.name);
                            if (page.IsAccessible)
                            {
                                sw.WriteLine("1");
                            }
                            else
                            {
                                sw.WriteLine("0");
                            }
                            SaveModule(Path.Combine(Path.GetDirectoryName(file), page.name + ".bas"), page);
                        }
                    }
                    sw.Write(mainPage.pageDesignText);
                    sw.Write("@EndOfDesignText@\r\n");
                    // The code is stored with CRLF endings by turning each "\n" into "\r\n".
                    sw.Write(mainPage.Text.Replace("\n", "\r\n"));
                    sw.Close();
                    AddRecentFile(file);
                    UpdateRecentFiles();
                    needToSave = false;
                    Status = DateTime.Now.ToString() + "   File Saved.";
                }
            }
            catch
            {
                ShowSourceError("Error saving file.");
            }
        }

        private void txtDesc_Enter(object sender, System.EventArgs e)
        {
            textBox1.Focus();
        }

        private void mnuFont_Click(object sender, System.EventArgs e)
        {
            if (frmFind != null)
            {
                frmFind.Close();
            }
            fontDialog1.Font = textBox1.Font;
            fontDialog1.ShowDialog();
            CCodePage.Font = fontDialog1.Font;
            SendPropertyToPages(true, "Font", fontDialog1.Font);
            txtDesc.Font = fontDialog1.Font;
        }
        
        /// <summary>
        /// Endless polling loop, whose code reaches the editor's thread only through Invoke. Every
        /// 3 seconds it visits each module whose TextChanged flag is set, copies its text into the
        /// textBox field on the control's thread, rescans subs with FillSubs on the loop's own
        /// thread, and clears the flag. A module whose text changes again before the flag is
        /// cleared can lose that change until its next edit.
        /// </summary>
        private void tdGuiStart()
        {
            mebalbel = mebalbel1;
            object[] oArrParams = new object[1];
            while (true)
            {
                try
                {
                    // Enumerating htCodePages while another thread changes it throws; the catch
                    // below swallows that, so that pass waits 6 seconds in all before the next
                    // try.
                    foreach (DictionaryEntry de in htCodePages)
                    {
                        CCodePage page = (CCodePage)(de.Value);
                        if (page.TextChanged)
                        {
                            oArrParams[0] = page;
                            // Runs MethodFillText on the control's thread and waits for it, so
                            // FillSubs below sees this page's text in textBox.
                            textBox1.Invoke(doFillText, oArrParams);
                            FillSubs(page);                           
                            page.TextChanged = false;
                        }
                    }
                }
                catch (Exception )
                {
                    Thread.Sleep(3000);
                }
                Thread.Sleep(3000);
            }
        }


        /// <summary>
        /// Brings the module held in UpdateTextBox1OnErrorPage to the front, puts the caret at
        /// UpdateTextBox1OnErrorSelection, scrolls it into view and focuses the editor.
        /// </summary>
        private void MethodUpdateTextBox1OnError()
        {
            SwitchTab(UpdateTextBox1OnErrorPage.tabPage.father);
            textBox1.Caret.Offset = UpdateTextBox1OnErrorSelection;
            textBox1.SelectedView.ScrollToCaret();
            textBox1.SelectedView.EnsureVisible(UpdateTextBox1OnErrorSelection, true);
            textBox1.Focus();
        }

        /// <summary>
        /// Rescans the text last copied into textBox for sub headers and the Globals sub. Each
        /// header becomes a P- or p-prefixed entry with spaces, tabs and line breaks removed.
        /// Outside DebugMode a changed Globals sub is reparsed and flagged for the globals node.
        /// The tree is rebuilt only when Globals changed, the number of subs differs or any entry
        /// differs in order or text. All exceptions are swallowed, leaving the tree as it was.
        /// </summary>
        private void FillSubs(CCodePage page)
        {
            try
            {

                // A leading newline lets the regex lookbehind, which needs a "\n" before the sub
                // keyword, match a sub on the first line.
                string s = "\n" + textBox;

                System.Text.StringBuilder sbStart = new System.Text.StringBuilder();
                MatchCollection mColl = rxFillSubs.Matches(s, 0);
                alSubsTemp.Clear();
                string mStr;
                bool blnFound = false;
                foreach (Match m in mColl)
                {
                    
                    mStr = m.ToString();
                    // For "Sub Draw(x, y)" the stored name becomes "Draw(x,y)", so changes in
                    // spacing inside a header still count as changes.
                    mStr = mStr.Replace(" ", "").Replace("\n", "").Replace("\t", "").Replace("\r", "");
                    if (mStr.ToLower(CRunner.cul) == "globals" && !DebugMode)
                    {
                        // The Globals body runs from the start of its name to the end of the first
                        // "end sub" after it. For "Sub Globals\n Dim a\nEnd Sub" that is
                        // "Globals\n Dim a\nEnd Sub".
                        Match e = rxFillSubsEndSub.Match(s, m.Index);
                        if (e.Success)
                        {

                                    String newSubString = s.Substring(m.Index,
                                                                      e.Index + e.Length - m.Index);
                                    // Compared with the copy kept on the page, so the globals are
                                    // parsed again only when the Globals sub's text actually
                                    // changed.
                                    if (newSubString != page.subGlobalsString)
                                    {
                                        if (this.CRunner.htSubs == null)
                                        {
                                            this.CRunner.htSubs = new Hashtable(4);
                                        }
                                        else
                                        {
                                            this.CRunner.htSubs.Clear();
                                        }
                                        // Shared with MethodFillTreeView, which rebuilds the
                                        // global variable node only while this is set.
                                        shouldUpdateGlobals = true;
                                        lines.Clear();
                                        // Held while the Globals text is parsed;
                                        // MethodFillTreeView takes the same lock while it lists
                                        // page.htGlobals.
                                        lock (page)
                                        {
                                            // The match starts after the keyword, so "sub " is put
                                            // back before handing the block to BreakToLines.
                                            lw.BreakToLines("sub " + newSubString, false, true, page);
                                        }
                                        page.subGlobalsString = newSubString;
                                        blnFound = true;
                                    }

                        }
                    }
                    // Only an explicit public word gives P; private and no modifier both give p.
                    if (m.Groups[1].Value.ToLower(CRunner.cul) == "public")
                    {
                        mStr = "P" + mStr;
                    }
                    else
                    {
                        mStr = "p" + mStr;
                    }
                    alSubsTemp.Add(mStr);
                }
                // When the counts match and Globals did not change, the lists are compared entry
                // by entry. If the counts differ, or Globals changed, the else branch marks the
                // tree for rebuild.
                if (blnFound == false && alSubsTemp.Count == alSubs.Count)
                {
                    //need to check if one of the subs have changed.
                    for (int i = 0;i < alSubsTemp.Count;i++)
                    {
                        if ((string)alSubsTemp[i] != (string)alSubs[i])
                        {
                            blnFound = true;
                            break;
                        }
                    }
                }
                else
                {
                    blnFound = true;
                }

                if (blnFound)
                {
                    // A copy is kept as the new baseline because alSubsTemp is cleared and
                    // refilled on the next scan.
                    alSubs = (ArrayList)alSubsTemp.Clone();
                    tvSubs.Invoke(doFillTreeView, new object[] { page});
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the tree control's thread. It replaces node 0 ("Subs") with a fresh node listing
        /// the scanned subs and refills the page's sub descriptions and completion lists. When
        /// shouldUpdateGlobals is set it also rebuilds the global variable node from
        /// page.htGlobals. Expansion state of nodes 0 and 3 is read first and restored at the end.
        /// Any exception stops the refresh and is swallowed.
        /// </summary>
        private void MethodFillTreeView(CCodePage page)
        {
            try
            {
                bool ex = page.tree.Nodes[0].IsExpanded;
                bool ex2 = page.tree.Nodes[3].IsExpanded;
                page.tree.Nodes[0].Remove();
                int imInd = 15;
                page.tree.Nodes.Insert(0, new System.Windows.Forms.TreeNode("Subs", imInd, imInd));
                // Sorts the shared scan list in place, ignoring case, so "pbar" comes before
                // "PFoo".
                alSubsTemp.Sort(compare);

                // Cleared first because Hashtable.Add throws on a key already present; a second
                // sub with the same name, in any case, raises that exception, and the catch ends
                // the refresh at that point.
                page.htSubsDesc.Clear();
                page.intellipromptSubs.Clear();
                page.intellipromptPublicSubs.Clear();

                int iInd;
                string st = "";
                foreach (string s in alSubsTemp)
                {
                    // For "PDraw(x,y)" this gives st "PDraw" and temp "(x,y)", stored as key
                    // "draw" with description "Draw (x,y)". A name without parentheses gets no
                    // description entry and uses its bare name as the description below.
                    iInd = s.IndexOf("(");
                    if (iInd > -1)
                    {
                        st = s.Substring(0,iInd);
                        string temp=s.Substring(iInd , s.Length - iInd);
                        page.htSubsDesc.Add(st.ToLower(CRunner.cul).Substring(1), st.Substring(1) + " " + temp);                      
                    }
                    else
                    {
                        st = s;
                    }
                    // Public subs go into both the module's own completion list and its public
                    // list; other subs only into the module's own list.
                    if (st[0] == 'P')
                    {
                        imInd = 15;
                        st = st.Substring(1);
                        string Desc;
                        if (page.htSubsDesc.Contains(st.ToLower(CRunner.cul)))
                        {
                            Desc = (string)page.htSubsDesc[st.ToLower(CRunner.cul)];
                        }
                        else
                        {
                            Desc = st;
                        }

                        page.intellipromptSubs.Add(
                            new QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem(
                                                    st,
                                                    imInd,
                                                     Desc));
                        page.intellipromptPublicSubs.Add(
                           new QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem(
                                                   st,
                                                   imInd,
                                                    Desc));
                    }
                    else
                    {
                        imInd = 12;
                        st = st.Substring(1);
                        string Desc;
                        if (page.htSubsDesc.Contains(st.ToLower(CRunner.cul)))
                        {
                            Desc = (string)page.htSubsDesc[st.ToLower(CRunner.cul)];
                        }
                        else
                        {
                            Desc = st;
                        }
                        page.intellipromptSubs.Add(
                            new QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem(
                                                    st,
                                                    imInd,
                                                     Desc));
                    }

                    TreeNode tn = new System.Windows.Forms.TreeNode(st, imInd, imInd);
                    tn.ForeColor = Color.Blue;
                    // Sub nodes are shown in italic blue, in the tree's font family and size.
                    tn.NodeFont = new Font(tvSubs.Font.FontFamily, tvSubs.Font.Size, FontStyle.Italic);
                    page.tree.Nodes[0].Nodes.Add(tn);
                }
                LinesWords.VarStatus vs;
                string nm, strPublic;

                if (shouldUpdateGlobals)
                {
                    shouldUpdateGlobals = false;
                    // Node 3 is removed and the new globals node is appended at the end of the
                    // tree's node list.
                    page.tree.Nodes[3].Remove();
                    imInd = 11;
                    page.intellipromptGlobals.Clear();
                    page.intelliLowerCaseGlobals.Clear();
                    page.intellipromptPublicGlobals.Clear();
                    page.tree.Nodes.Add(new System.Windows.Forms.TreeNode("Global Variables", imInd, imInd));
                    // Same lock as FillSubs holds during BreakToLines on this page, so htGlobals
                    // is not listed while that parse runs.
                    lock (page)
                    {
                        ArrayList al = new ArrayList();
                        foreach (DictionaryEntry de in page.htGlobals)
                        {
                            vs = (LinesWords.VarStatus)de.Value;

                            nm = (string)de.Key;
                            // Names are deduplicated ignoring case; the first spelling met in
                            // hashtable order is kept and later ones are skipped.
                            if (page.intelliLowerCaseGlobals.Contains(nm.ToLower(CRunner.cul)))
                            {
                                continue;
                            }
                            else
                            {
                                page.intelliLowerCaseGlobals.Add(nm.ToLower(CRunner.cul), null);
                            }
                            strPublic = "p";
                            // Public globals are added to both the public and the general
                            // completion lists, with different image indexes and descriptions for
                            // public and private.
                            if ((vs & LinesWords.VarStatus.Public) == LinesWords.VarStatus.Public)
                            {
                                strPublic = "P";
                                page.intellipromptPublicGlobals.Add(
                                new QuaneniaSoftware.SyntaxEditor.
                                    IntelliPromptMemberListItem(nm, 11, "Public global variable"));
                                page.intellipromptGlobals.Add(
                                new QuaneniaSoftware.SyntaxEditor.
                                    IntelliPromptMemberListItem(nm, 11, "Public global variable"));

                            }
                            else
                            {
                                page.intellipromptGlobals.Add(
                                new QuaneniaSoftware.SyntaxEditor.
                                    IntelliPromptMemberListItem(nm, 8, "Private global variable"));

                            }
                            if (page.htStructsForIDE.Contains(nm.ToLower(CRunner.cul)))
                            {
                                // A name present in htStructsForIDE is labelled as a structure, a
                                // value of 1 as an array, and anything else is left plain; the P/p
                                // prefix is kept for sorting and stripped when the node is made.
                                al.Add(strPublic + nm + " : Structure");
                            }
                            else if ((int)de.Value == 1)
                            {
                                al.Add(strPublic + nm + " : Array");
                            }
                            else
                            {
                                al.Add(strPublic + nm);
                            }
                        }

                        // Sorted ignoring case, so prefix case does not group public and private
                        // globals apart; the prefix only picks the node image.
                        al.Sort(compare);
                        foreach (string st1 in al)
                        {
                            if (st1[0] == 'p')
                            {
                                imInd = 8;
                            }
                            else
                            {
                                imInd = 11;
                            }
                            page.tree.Nodes[3].Nodes.Add(new System.Windows.Forms.TreeNode(st1.Substring(1), imInd, imInd));
                        }
                    }
                }

                // Restores the expansion the two nodes had before they were replaced.
                if (ex == true)
                {
                    page.tree.Nodes[0].Expand();
                }
                if (ex2 == true)
                {
                    page.tree.Nodes[3].Expand();
                }
            }
            catch (Exception )
            {
            }
            return;
        }
        
        /// <summary>
        /// Copies the page's code into the textBox field and its length into textLength; tdGuiStart
        /// invokes this on the editor's thread before FillSubs reads textBox.
        /// </summary>
        private void MethodFillText(CCodePage page)
        {
            textBox = page.Text;
            textLength = page.Text.Length;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Syntax check of all modules without running them, refused while in DebugMode. Desktop
        /// includes ending in .txt are read as UTF-8 from the project folder, and any that cannot
        /// be read aborts the check with an error. The runner's sub, label, line and goto tables
        /// are reset before every module is broken into lines. The first exception's message is
        /// shown as a warning; otherwise a no-errors message appears.
        /// </summary>
        private void mnuBuild_Click(object sender, System.EventArgs e)
        {
            if (DebugMode)
            {
                return;
            }

            // Copies the menu option so the line parse reads the current setting.
            blnCheckUnassigned = mnuCheckUnassigned.Checked;

            string combinedText = textBox1.Text;
            if (frmInclude.alDesktop.Count > 0)
            {
                foreach (string s in frmInclude.alDesktop)
                {
                    if (Path.GetExtension(s).ToLower(CRunner.cul) == ".txt")
                    {
                        try
                        {
                            StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, s),Encoding.UTF8);
                            try
                            {
                                combinedText += "\r\n" + sr.ReadToEnd();
                            }
                            finally
                            {
                                if (sr != null) ((IDisposable)sr).Dispose();
                            }
                        }
                        catch
                        {
                            ShowSourceError("Error loading file: \n" + s);
                            return;
                        }
                    }
                }
            }
            try
            {
                this.CRunner.htSubs = new Hashtable();
                this.CRunner.htLabels = new Hashtable();
                this.CRunner.lines = new ArrayList();
                this.CRunner.alGotoWords = new ArrayList();
                // The goto list starts with one null entry, so entries added during the parse
                // begin at index 1.
                this.CRunner.alGotoWords.Add(null);
                lw.BreakToLines(htCodePages,false, false);
                MessageBox.Show("No errors found.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Runs a CMesharsher for the given type while DebugMode is set, so Build and another
        /// Compile return at once until it finishes. The runner's reference to it is cleared and
        /// DebugMode is reset only after Start returns normally.
        /// </summary>
        private void Compile(string type)
        {
            if (DebugMode)
            {
                return;
            }

            DebugMode = true;
            this.CRunner.CMesharsher = new CMesharsher(this.CRunner, this);
            this.CRunner.CMesharsher.Start(type);
            this.CRunner.CMesharsher = null;
            DebugMode = false;
        }
        
    }
    
}
