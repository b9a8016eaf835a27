/*
 * Holds the help texts and member lists for the language's keywords, functions and control kinds,
 * and rebuilds a page's control index from its design text. LoadDesc fills htDesc with help text
 * keyed by lowercase word. It also fills one SProperties list per control kind and registers each
 * list under a short name in htControlsPropetiesAndNames. RefreshControls scans the page's design
 * text for add statements and maps each declared control name to one of those shared lists in the
 * page's htIControls. It then rebuilds the page's 'Controls' tree node and member-list items. The
 * page map stores references to the static lists, so entries LoadDesc adds to a list can be seen
 * through that map whichever of the two methods runs first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using Dbasic.Other;

namespace Dbasic.Other
{
    /// <summary>
    /// All members are static, so the help table and the member lists are shared by every page
    /// passed to RefreshControls.
    /// </summary>
    class Descriptions
    {
        /// <summary>
        /// Help text keyed by a lowercase word. Most keys are a function or member name, five carry
        /// a leading space, and a few carry a list-name prefix with an underscore. Each value
        /// starts with an upper-case signature line, and any further lines, split by \r\n, add
        /// notes or examples. Keys compare exactly and case-sensitively.
        /// </summary>
        public static Dictionary<string, string> htDesc = new Dictionary<string, string>();
        /// <summary>
        /// Member lists, one per kind of control or collection, filled by LoadDesc. Each
        /// SProperties pairs the text shown to the user with a lowercase key.
        /// </summary>
        public static List<SProperties> alButton = new List<SProperties>();
        public static List<SProperties> alTextBox = new List<SProperties>();
        public static List<SProperties> alForm = new List<SProperties>();
        public static List<SProperties> alCombo = new List<SProperties>();
        public static List<SProperties> alRadioBtn = new List<SProperties>();
        public static List<SProperties> alImage = new List<SProperties>();
        public static List<SProperties> alTimer = new List<SProperties>();
        public static List<SProperties> alMenu = new List<SProperties>();
        public static List<SProperties> alOpenDialog = new List<SProperties>();
        public static List<SProperties> alDateTime = new List<SProperties>();
        public static List<SProperties> alNumUpDown = new List<SProperties>();
        public static List<SProperties> alImageList = new List<SProperties>();
        public static List<SProperties> alArrayList = new List<SProperties>();
        public static List<SProperties> alImageButton = new List<SProperties>();
        public static List<SProperties> alTable = new List<SProperties>();
        public static List<SProperties> alLabel = new List<SProperties>();
        public static List<SProperties> alHashtable = new List<SProperties>();
        public static List<SProperties> alStack = new List<SProperties>();

        /// <summary>
        /// Maps a member list back to its short lowercase name. List&lt;T&gt; keeps default
        /// reference equality, so the key is the list object itself. A list fetched from a page's
        /// htIControls finds its name here, but a different list with equal contents would not.
        /// </summary>
        public static Dictionary<List<SProperties>, string> htControlsPropetiesAndNames = new Dictionary<List<SProperties>, string>();

        /// <summary>
        /// Rebuilds the page's control index from page.pageDesignText. Each control named in an add
        /// statement is entered in three places: in page.htIControls under its lowercased name with
        /// the shared member list for its kind, as a member-list item in
        /// page.intellipromptControls, and as a 'Name : Type' child of the tree's second root node.
        /// Any ArgumentException, including the one a repeated name raises, stops the scan and is
        /// passed to Form1.ShowSourceError.
        /// </summary>
        public static void RefreshControls(CCodePage page, Form1 form1)
        {
            // htControls is the page's own table and not a copy, so clearing it first drops
            // controls that no longer appear in the design text.
            System.Collections.Hashtable htControls = page.htIControls;
            List<string> ctlNames = new List<string>();
            htControls.Clear();
            // n holds the position of the last match. Starting at -1 makes the first search begin
            // at index 0 through n + 1.
            int n = -1;
            int i;
            // The placeholder '????' stays in ctlName1 until the first name is parsed, so a
            // failure raised before that point shows the placeholder in the error message.
            string ctlType, ctlName1 = "????";
            try
            {
                // Replaces the second root node with an empty 'Controls' node at the same index,
                // which discards the old children. The tree needs at least two root nodes, or
                // Nodes[1] throws ArgumentOutOfRangeException. That exception derives from
                // ArgumentException, so the catch below handles it too.
                page.tree.Nodes[1].Remove();
                page.tree.Nodes.Insert(1,new TreeNode("Controls", 30, 30));
                // The member-list items are rebuilt from scratch in the same pass, so they match
                // htControls once the scan finishes.
                page.intellipromptControls.Clear();

                // Each pass handles one add statement and leaves n on a character inside it, so
                // the next search starts after the text already read.
                while (true)
                {
                    // Only 'add' directly after a newline counts, so an add statement at the very
                    // start of the text, with no newline before it, is not found. The match is
                    // case-sensitive, so only lowercase 'add' is recognised.
                    n = page.pageDesignText.IndexOf("\nadd", n + 1);
                    if (n == -1) break;
                    // The type is the text between 'add' and the next '('. Example: for
                    // '\naddbutton(Form1,Button1,...' with '\n' at 0, '(' is at 10, and
                    // Substring(4, 6) gives 'button'. If no '(' follows, i is -1, the length turns
                    // negative and Substring throws ArgumentOutOfRangeException, which is caught
                    // below.
                    i = page.pageDesignText.IndexOf("(", n + 1);
                    ctlType = page.pageDesignText.Substring(n + 4, i - n - 4);
                    // A form has no parent argument, so its name is the first argument. Other
                    // controls put the parent first and the name second, matching the ADDFORM and
                    // ADDBUTTON signatures in LoadDesc.
                    if (ctlType == "form")
                    {
                        // Example: in '\naddform(Form1,Form1)' the '(' is at 8 and the first comma
                        // at 14, so Substring(9, 5) gives 'Form1'. The name is copied verbatim, so
                        // any spaces or quotes between '(' and the comma become part of it.
                        n = i;
                        i = page.pageDesignText.IndexOf(",", n + 1);
                        ctlName1 = page.pageDesignText.Substring(n + 1, i - n - 1);
                        // The display string keeps the original case. The lowercased copy is made
                        // only for the lookup key.
                        ctlNames.Add(ctlName1 + " : Form");
                        // For a form, the member-list item is added before htControls.Add. On a
                        // duplicate form name, the item is therefore already in the list when the
                        // exception stops the scan.
                        page.intellipromptControls.Add(new IntelliPromptMemberListItem(ctlName1, 30, "Form"));
                        // Lowercasing with CRunner.cul makes control names case-insensitive keys,
                        // so 'Form1' and 'FORM1' collide.
                        ctlName1 = ctlName1.ToLower(CRunner.cul);
                        // Hashtable.Add throws ArgumentException when the key already exists,
                        // which is how a duplicate name reaches the catch below.
                        htControls.Add(ctlName1, alForm);
                    }
                    else
                    {
                        // Skips the parent argument: n moves to the first comma after '(' and i to
                        // the second. Example: '\naddbutton(Form1,Button1,20,...' has '(' at 10
                        // and commas at 16 and 24, so Substring(17, 7) gives 'Button1'. A missing
                        // second comma makes i -1, and Substring throws.
                        n = page.pageDesignText.IndexOf(",", i + 1);
                        i = page.pageDesignText.IndexOf(",", n + 1);
                        ctlName1 = page.pageDesignText.Substring(n + 1, i - n - 1);
                        // ctlName keeps the user's casing for the tree text and the member-list
                        // item, while ctlName1 becomes the lowercase lookup key.
                        string ctlName = ctlName1;
                        ctlName1 = ctlName1.ToLower(CRunner.cul);
                        // A type that matches no case adds nothing here. Several kinds share one
                        // member list and so offer the same members: panel with button, listbox
                        // with combo, checkbox with radiobtn, and savedialog with opendialog. The
                        // type label shown can differ from the case label, as datetime shows
                        // 'Calendar' and num shows 'NumUpDown'.
                        switch (ctlType)
                        {
                            case "button":
                                ctlNames.Add(ctlName + " : Button");
                                htControls.Add(ctlName1, alButton);
                                break;
                            case "panel":
                                ctlNames.Add(ctlName + " : Panel");
                                htControls.Add(ctlName1, alButton);
                                break;
                            case "label":
                                ctlNames.Add(ctlName + " : Label");
                                htControls.Add(ctlName1, alLabel);
                                break;
                            case "menuitem":
                                ctlNames.Add(ctlName + " : MenuItem");
                                htControls.Add(ctlName1, alMenu);
                                break;
                            case "combo":
                                ctlNames.Add(ctlName + " : ComboBox");
                                htControls.Add(ctlName1, alCombo);
                                break;
                            case "listbox":
                                ctlNames.Add(ctlName + " : ListBox");
                                htControls.Add(ctlName1, alCombo);
                                break;
                            case "textbox":
                                ctlNames.Add(ctlName + " : TextBox");
                                htControls.Add(ctlName1, alTextBox);
                                break;
                            case "radiobtn":
                                ctlNames.Add(ctlName + " : RadioBtn");
                                htControls.Add(ctlName1, alRadioBtn);
                                break;
                            case "checkbox":
                                ctlNames.Add(ctlName + " : CheckBox");
                                htControls.Add(ctlName1, alRadioBtn);
                                break;
                            case "image":
                                ctlNames.Add(ctlName + " : Image");
                                htControls.Add(ctlName1, alImage);
                                break;
                            case "timer":
                                ctlNames.Add(ctlName + " : Timer");
                                htControls.Add(ctlName1, alTimer);
                                break;
                            case "opendialog":
                                ctlNames.Add(ctlName + " : OpenDialog");
                                htControls.Add(ctlName1, alOpenDialog);
                                break;
                            case "savedialog":
                                ctlNames.Add(ctlName + " : SaveDialog");
                                htControls.Add(ctlName1, alOpenDialog);
                                break;
                            case "datetime":
                                ctlNames.Add(ctlName + " : Calendar");
                                htControls.Add(ctlName1, alDateTime);
                                break;
                            case "num":
                                ctlNames.Add(ctlName + " : NumUpDown");
                                htControls.Add(ctlName1, alNumUpDown);
                                break;
                            case "imagelist":
                                ctlNames.Add(ctlName + " : ImageList");
                                htControls.Add(ctlName1, alImageList);
                                break;
                            case "arraylist":
                                ctlNames.Add(ctlName + " : ArrayList");
                                htControls.Add(ctlName1, alArrayList);
                                break;
                            // hashtable and stack map to the two lists whose registered names,
                            // 'alhashtable' and 'alstack', also prefix their help keys in
                            // LoadDesc.
                            case "hashtable":
                                ctlNames.Add(ctlName + " : Hashtable");
                                htControls.Add(ctlName1, alHashtable);
                                break;
                            case "imagebutton":
                                ctlNames.Add(ctlName + " : ImageButton");
                                htControls.Add(ctlName1, alImageButton);
                                break;
                            case "table":
                                ctlNames.Add(ctlName + " : Table");
                                htControls.Add(ctlName1, alTable);
                                break;
                            case "stack":
                                ctlNames.Add(ctlName + " : Stack");
                                htControls.Add(ctlName1, alStack);
                                break;
                        }
                        // The type label is cut from the newest ctlNames entry by skipping the
                        // name plus the three characters ' : '. Example: ctlName 'Button1' (7
                        // characters) with entry 'Button1 : Button' gives Substring(10) =
                        // 'Button'. This relies on the switch having just appended this control's
                        // entry. On an empty ctlNames, the index -1 throws
                        // ArgumentOutOfRangeException into the catch.
                        page.intellipromptControls.Add(new IntelliPromptMemberListItem(ctlName, 30, ctlNames[ctlNames.Count - 1].Substring(ctlName.Length + 3)));
                    }
                } 
                // Sorting happens after the scan, so the tree lists controls by name whatever
                // their order in the design text. The comparer ignores case under CRunner.cul, and
                // since each entry starts with the name, the names decide the order.
                ctlNames.Sort(StringComparer.Create(CRunner.cul,true));
                // From here on i serves only as the image index for the child nodes, the same 30
                // passed for the 'Controls' node and the member-list items.
                i = 30;
                foreach (string s in ctlNames)
                {
                    // Children are added only after the whole scan succeeds. When the catch fires,
                    // the Controls node stays empty, while htControls and the member list keep the
                    // entries parsed before the failure.
                    page.tree.Nodes[1].Nodes.Add(new TreeNode(s, i, i));
                }
            }
            catch (ArgumentException e)
            {
                // By now ctlName1 holds the lowercased name, so the message shows 'button1' even
                // when the design text says 'Button1'. Every ArgumentException lands here,
                // including index errors from Substring, Nodes[1] and ctlNames, and all of them
                // are reported with this same message.
                Form1.ShowSourceError("Two controls are named with the same name: " + ctlName1 + ".", e);
            }
        }

        /// <summary>
        /// Fills htDesc and the member lists and registers each list in
        /// htControlsPropetiesAndNames. Dictionary.Add throws ArgumentException on a repeated key,
        /// so a second call fails at the first htDesc entry and the method can run only once per
        /// process. The member lists must be filled in order, because alLabel copies alButton near
        /// the end.
        /// </summary>
        public static void LoadDesc()
        {
            // The statement keywords FOR, IF, DO, SELECT and DIM are stored with a leading space,
            // which keeps them apart from any key spelled without it. A lookup must include the
            // space to find them.
            htDesc.Add(" for","FOR variable = double TO double [STEP double]");
            htDesc.Add(" if","One line: IF condition THEN Do something ELSE Do something else\r\nMultiline: IF condition THEN\r\nDo something\r\nELSE IF condition THEN...\r\nELSE ...\r\nEND IF");
            htDesc.Add(" do","DO UNTIL | WHILE ... LOOP\r\nDO ... LOOP UNTIL | WHILE");
            htDesc.Add(" select","SELECT Value... CASE Value[,Value]... CASE ELSE... END SELECT");
            // Texts split across source lines are joined with +. The part before the first \r\n is
            // the signature, and the rest are notes or examples, as in ROUND, where 32.467 rounded
            // to 2 digits gives 32.47.
            htDesc.Add("round","ROUND (double[,Number of digits])" +
                                 "\r\nExample: Round(32.467,2) = 32.47");
            htDesc.Add("abs","ABS (Double)");
            htDesc.Add("sin","SIN (Radian)");
            htDesc.Add("cos","COS (Radian)");
            htDesc.Add("tan","TAN (Radian)");
            htDesc.Add("asin","ASIN (Double)\r\nReturns angle in radians");
            htDesc.Add("acos","ACOS (Double)\r\nReturns angle in radians");
            htDesc.Add("atan","ATAN (Double)\r\nReturns angle in radians");
            htDesc.Add("log","LOG (Double)\r\nReturns the base 10 logarithm");
            htDesc.Add("ln","LN (Double)\r\nReturns the base e logarithm");
            htDesc.Add("max","MAX (Double, Double)");
            htDesc.Add("min","MIN (Double, Double)");
            // RND's text gives a half-open range, so by its rule RND(1, 7) yields a whole number
            // from 1 through 6.
            htDesc.Add("rnd","RND (MinValue, MaxValue)\r\nReturns an integer greater or equal to MinValue and smaller than MaxValue.");
            htDesc.Add("int","INT (Double)");
            // Square brackets mark optional arguments and are nested when each one needs the one
            // before, so MSGBOX can take 1, 2, 3 or 4 arguments.
            htDesc.Add("msgbox","MSGBOX (String[, Title[, Buttons[, Icons]]])" +
                                 "\r\nExample: Msgbox(\"Hello World!!!\",\"My First Program\",cMsgboxYesNo,cMsgboxHand)");
            // By the rule in this text, Dim a(20,5,10) gives indexes 0 to 19 on the first
            // dimension.
            htDesc.Add(" dim","DIM Variable | Array [,Variable...]" +
                                 "\r\nExample: Dim a(20,5,10),b,d(10)\r\nNote: Array index starts from 0 to length-1");
            // The argument order in the add help texts matches the positions RefreshControls reads
            // the name from. ADDFORM takes the form name first, while ADDBUTTON and the other
            // control adders take the parent first and the name second.
            htDesc.Add("addform","ADDFORM (Form name, Text)" +
                                 "\r\nExample: AddForm (\"Form1\",\"Form1\")");
            htDesc.Add("addbutton","ADDBUTTON (Form | Panel, Name, Left, Top, Width, Height, Text)" +
                                 "\r\nExample: AddButton (\"Form1\",\"Button1\",20,30,60,30,\"ClickMe\")");
            htDesc.Add("addlabel","ADDLABEL (Form | Panel, Name, Left, Top, Width, Height, Text)" +
                                 "\r\nExample: AddLabel (\"Form1\",\"Label1\",20,30,60,30,\"Label\")");
            htDesc.Add("addtextbox","ADDTEXTBOX (Form | Panel, Name, Left, Top, Width, Height, Text)" +
                                 "\r\nExample: AddTextBox (\"Form1\", \"TextBox1\",40,20,100,25,\"\")");
            htDesc.Add("addcombobox","ADDCOMBOBOX (Form | Panel, Name, Left, Top, Width, Height)" +
                                 "\r\nExample: AddComboBox (\"Form1\", \"Combo1\", 60, 20, 100, 20)");
            htDesc.Add("addlistbox","ADDLISTBOX (Form | Panel, Name, Left, Top, Width, Height)"+
                                 "\r\nExample: AddListBox (\"Form1\", \"ListBox1\",60, 20, 100, 60)");
            // ADDPANEL accepts only a form as parent, while the other control adders above accept
            // Form | Panel.
            htDesc.Add("addpanel","ADDPANEL (Form, Name, Left, Top, Width, Height)" +
                                 "\r\nExample: AddPanel (\"Form1\",\"Panel1\",20,20,100,100)");
            htDesc.Add("addradiobtn","ADDRADIOBTN (Form | Panel, Name, Left, Top, Width, Height,Text)" +
                                 "\r\nExample: AddRadioBtn (\"Form1\", \"RadioBtn1\",120,120,40,40,\"Option1\")");
            htDesc.Add("addcheckbox","ADDCHECKBOX (Form | Panel, Name, Left, Top, Width, Height,Text)" +
                                 "\r\nExample: AddCheckBox (\"Form1\", \"CheckBox1\",120,120,40,40,\"Option1\")");
            htDesc.Add("addimage","ADDIMAGE (Form | Panel, Name, Left, Top, Width, Height)" +
                                 "\r\nExample: AddImage (\"Form1\", \"Image1\", 20, 20, 100, 100)");
            htDesc.Add("addtimer","ADDTIMER (Name)" +
                                 "\r\nExample: AddTimer (\"Timer1\")");
            htDesc.Add("addevent","ADDEVENT (Control Name, Event, Sub Name)" +
                                 "\r\nExample: AddEvent (\"Button1\",Click, \"DoSomeThing\")");
            // CONTROL takes a name and an optional type. The example calls Show on the returned
            // form, a member listed in alForm.
            htDesc.Add("control","CONTROL (Control Name[,Control Type])" +
                                 "\r\nExample: Control (\"Form1\",Form).Show");
            // LINE and CIRCLE take a color as three RGB numbers or as a color constant, with the
            // optional BF and F flags last. FLINE and FCIRCLE below repeat these signatures.
            htDesc.Add("line","LINE (X1,Y1,X2,Y2,(R,G,B | Color Constant)[,BF])");
            htDesc.Add("circle","CIRCLE (X,Y,Radius,(R,G,B | Color Constant)[,F])");
            htDesc.Add("getpixel","GETPIXEL (X,Y)");
            htDesc.Add("drawstring","DRAWSTRING (String, FontSize,X1,Y1,X2,Y2,(R,G,B | Color Constant))");
            htDesc.Add("drawimage","DRAWIMAGE (Image | File,X1,Y1[,X2,Y2])");
            // The plain keys 'add', 'remove', 'removeat', 'item' and 'insert' are the same strings
            // used as member keys in alCombo and alArrayList. alImageList also uses them, except
            // 'remove'.
            htDesc.Add("add","ADD (Value)");
            htDesc.Add("remove","REMOVE (Value)");
            htDesc.Add("removeat","REMOVEAT (Index)");
            htDesc.Add("item","ITEM (Index)");
            htDesc.Add("insert","INSERT (Index, Value)");
            // LOADPICTURE's note lists the accepted image formats and requires the source to be
            // saved first. Its key also appears as a member of alForm and alImage.
            htDesc.Add("loadpicture","LOADPICTURE (Image File)"+
                                 "\r\nSource code must be saved before using LoadPicture."+
                                 "\r\nImage Files can be: BMP, GIF, JPEG, PNG or TIFF"); 
            htDesc.Add("fileput","FILEPUT (ConnectionName, Position, Text - True | False, String | Number)" +
                                 "\r\nExample: FilePut (con1, 16, False, 13.25)");
            // FILEGET's optional third argument is a string length. The example reads position 16
            // of con1, the position FILEPUT's example wrote to.
            htDesc.Add("fileget","FILEGET (ConnectionName, Position [,String Length])" +
                                 "\r\nex: FileGet (con1, 16)");
            htDesc.Add("filewrite","FILEWRITE (ConnectionName, Value)");
            htDesc.Add("fileread","FILEREAD (ConnectionName)");
            htDesc.Add("filereadtoend","FILEREADTOEND (ConnectionName)");
            htDesc.Add("fileclose","FILECLOSE (ConnectionName)");
            htDesc.Add("fileexist","FILEEXIST (FileName)");
            htDesc.Add("filedel","FILEDEL (FileName)");
            // FILECOPY's text states its default: with only two arguments, the target is
            // overwritten.
            htDesc.Add("filecopy","FILECOPY (Source File, Target File [,OverWrite])" +
                                  "\r\nDefault: OverWrite = True.");
            htDesc.Add("filename","FILENAME (FileName)" +
                                  "\r\nReturns only the name of the file without the path." +
                                  "\r\nExample: name = FileName (openDialog1.File)");
            htDesc.Add("filedirname","FILEDIRNAME (FileName)"+
                                  "\r\nReturns only the path without the file name.");
            htDesc.Add("filesize","FILESIZE (FileName)" +
                                  "\r\nReturns the length (bytes) of the the file.");
            // The STR texts state that StartIndex counts from 0. STRINSERT, STRREMOVE, STRTOLOWER
            // and STRTOUPPER state that they return a new string.
            htDesc.Add("strindexof","STRINDEXOF (String, Value, StartIndex)"+
                                  "\r\nStartIndex starts from 0.");
            htDesc.Add("strinsert","STRINSERT (String, StartIndex, Value)"+
                                  "\r\nStartIndex starts from 0.\r\nReturns a new string.");
            htDesc.Add("strlength","STRLENGTH (String)"+
                                  "\r\nReturns the length of the string.");
            htDesc.Add("strreplace","STRREPLACE (String, Old Value, New Value)"+
                                  "\r\nReturns a new string after replacing Old Value with New Value.");
            htDesc.Add("strremove","STRREMOVE (String, StartIndex, Count)"+
                                  "\r\nStartIndex starts from 0."+
                                  "\r\nReturns a new string.");
            htDesc.Add("strat","STRAT (String, Index)" +
                                  "\r\nReturns the character at a specific index");
            htDesc.Add("strtolower","STRTOLOWER (String)"+
                                  "\r\nReturns a new string.");
            htDesc.Add("strtoupper","STRTOUPPER (String)"+
                                  "\r\nReturns a new string.");
            htDesc.Add("substring","SUBSTRING (String, StartIndex, Count)"+
                                  "\r\nReturns a new string that is part of the original string.");
            // CHR and ASC work in opposite directions: ASC("q") gives 113, the ASCII code of 'q',
            // so CHR(113) gives 'q' back.
            htDesc.Add("chr","CHR (Int)" +
                                  "\r\nReturns the character identified by Int from the ASCII table.");
            htDesc.Add("asc","ASC (String)"+
                                  "\r\nReturns the ASCII number of the first character in String." +
                                  "\r\nExample: Asc (\"q\") returns 113."); 
            htDesc.Add("sound","SOUND (Wave File)");
            htDesc.Add("waitcursor","WAITCURSOR (True | False)");
            // Dates and times are passed around as Ticks numbers. DATE and TIME turn them into
            // strings, DATEADD and TIMEADD return new Ticks, and DATEPARSE and TIMEPARSE convert
            // strings back to Ticks, using the format set by DATEFORMAT and TIMEFORMAT.
            htDesc.Add("date","DATE (Ticks)"+
                                  "\r\nReturns a date string from the Ticks.");
            htDesc.Add("dateadd","DATEADD (Ticks, Years, Months, Days)"+
                                  "\r\nReturns the Ticks value of the Ticks + Years + Months + Days."+
                                  "\r\nExample: x = DateAdd (now,0,0,1)");
            htDesc.Add("time","TIME (Ticks)"+
                                  "\r\nReturns a time string from the Ticks.");
            htDesc.Add("timeadd","TIMEADD (Ticks, Hours, Minutes, Seconds)" +
                                  "\r\nReturns the Ticks value of the Ticks + Hours + Minutes + Seconds." +
                                  "\r\nExample: x = TimeAdd (now,1,0,50)"); 
            htDesc.Add("dateformat","DATEFORMAT (Format)" +
                                  "\r\nChanges the date format for showing and parsing dates." +
                                  "\r\nExample: DateFormat (\"mm/dd/yyyy\")"); 
            htDesc.Add("timeformat","TIMEFORMAT (Format)" +
                                  "\r\nChanges the time format for showing and parsing time strings."+
                                  "\r\nExample: TimeFormat (\"hh:mm:ss tt\")");
            htDesc.Add("dateparse","DATEPARSE (String)"+
                                  "\r\nReturns the Ticks value of the date represented by the string."+
                                  "\r\nThe string must be formatted like the date format."+
                                  "\r\nExample: x = DateParse (\"04/25/2006\")");
            htDesc.Add("timeparse","TIMEPARSE (String)" +
                                  "\r\nReturns the Ticks value of the time represented by the string." +
                                  "\r\nThe string must be formatted like the time format."+
                                  "\r\nExample: x = TimeParse (\"05:30\")"); 
            // Each component getter takes Ticks and returns one part. DATEDAYOFWEEK returns the
            // day's name.
            htDesc.Add("timehour","TIMEHOUR (Ticks)"+
                                  "\r\nReturns the hours component.");
            htDesc.Add("timeminute","TIMEMINUTE (Ticks)" +
                                  "\r\nReturns the minutes component."); 
            htDesc.Add("timesecond","TIMESECOND (Ticks)" +
                                  "\r\nReturns the seconds component."); 
            htDesc.Add("dateyear","DATEYEAR (Ticks)" +
                                  "\r\nReturns the years component."); 
            htDesc.Add("datemonth","DATEMONTH (Ticks)" +
                                  "\r\nReturns the months component."); 
            htDesc.Add("dateday","DATEDAY (Ticks)" +
                                  "\r\nReturns the days (in month) component."); 
            htDesc.Add("datedayofyear","DATEDAYOFYEAR (Ticks)"+
                                  "\r\nReturns the days (in year) component.");
            htDesc.Add("datedayofweek","DATEDAYOFWEEK (Ticks)" +
                                  "\r\nReturns the name of the day (in week) component.");
            // The key 'format' is also the key of the Format member in alDateTime.
            htDesc.Add("format","FORMAT (Number, Format String)" +
                                  "\r\nReturns a string formatted by the format string pattern."+
                                  "\r\nExample: Msgbox(Format(1423/7,\"n2\"))"); 
            // Of these tests, only ISNUMBER takes a whole string. ISDIGIT, ISLETTER and
            // ISPUNCTUATION each take a single Char.
            htDesc.Add("isnumber","ISNUMBER (String)" +
                                  "\r\nReturns True if the String can be parsed to a number."+
                                  "\r\nExample: If IsNumber(TextBox1.Text) = True Then ...");
            htDesc.Add("isdigit","ISDIGIT (Char)");
            htDesc.Add("isletter","ISLETTER (Char)");
            htDesc.Add("ispunctuation","ISPUNCTUATION (Char)");
            htDesc.Add("not","NOT (Value)"+
                                  "\r\nExample: Menu1.Checked = Not(Menu1.Checked)");
            htDesc.Add("shell","SHELL (File, Args)");
            // FLINE through FDRAWIMAGE copy the plain drawing signatures and add the note that
            // they work on the fore layer. FERASE has no plain counterpart. All of the F entries
            // are also alForm members.
            htDesc.Add("fline","FLINE (X1,Y1,X2,Y2,(R,G,B | Color Constant)[,BF])" +
                                  "\r\nDraws a line on the fore layer.");
            htDesc.Add("fcircle","FCIRCLE (X,Y,Radius,(R,G,B | Color Constant)[,F])" +
                                  "\r\nDraws a circle on the fore layer.");
            htDesc.Add("fgetpixel","FGETPIXEL (X,Y)" +
                                  "\r\nReturns the color of the fore layer pixel.");
            htDesc.Add("fdrawstring","FDRAWSTRING (String, FontSize,X1,Y1,X2,Y2,(R,G,B | Color Constant))" +
                                  "\r\nDraws a string on the fore layer.");
            htDesc.Add("fdrawimage","FDRAWIMAGE (Image | File,X1,Y1[,X2,Y2])" +
                                  "\r\nDraws an image on the fore layer.");
            htDesc.Add("ferase","FERASE (X1,Y1,X2,Y2)" +
                                  "\r\nErases part of the fore layer.");
            // SETTRANSPARENTCOLOR carries an order rule: it must come before ForeLayer is set to
            // True, and ForeLayer is listed among alForm's members.
            htDesc.Add("settransparentcolor","SETTRANSPARENTCOLOR (R,G,B | Color Constant)" +
                                  "\r\nMust be used before Form.ForeLayer = True.");
            htDesc.Add("sip","SIP (True | False)" +
                                  "\r\nShows or hides the Soft Input Panel."+
                                  "\r\nExample: SIP (True)");
            htDesc.Add("pixel","PIXEL (Index,X,Y)"+
                                  "\r\nReturns the color of the specified point.");
            // The keys 'width' and 'height' hold the ImageList forms WIDTH(Index) and
            // HEIGHT(Index). The same strings are also the keys of the Width and Height members in
            // the control lists.
            htDesc.Add("width","WIDTH (Index)");
            htDesc.Add("height","HEIGHT (Index)");
            // By its text, INDEXOF returns -1 when nothing is found, so a script has to test for
            // -1 before using the result as an index.
            htDesc.Add("indexof","INDEXOF (Value [,Start, Count])"+
                                  "\r\nReturns the index of Value."+
                                  "\r\nReturns -1 if it was not found.");
            // SORT names its constants, cNumbers, cCaseSensitive and cCaseInsensitive. STRCOMPARE
            // below accepts the last two.
            htDesc.Add("sort","SORT (Compare Constant)"+
                                  "\r\nExample: ArrayList1.Sort (cNumbers)"+
                                  "\r\nConstants: cNumbers, cCaseSensitive, cCaseInsensitive");
            htDesc.Add("errorlabel","ERRORLABEL (Label)" +
                                  "\r\nWhen an error occurs in this sub the program will jump to the specified label."+
                                  "\r\nExample: ErrorLabel (ErrHandler)"); 
            // POLYGON and FPOLYGON each hold two signatures in one text, one line per calling
            // form: separate X and Y arrays, or one points structure.
            htDesc.Add("polygon","POLYGON (XArray,XStart,YArray,YStart,Count,(R,G,B | Color Constant)[,F])"+
                                  "\r\nPOLYGON (Points Structure, Start, Count,(R,G,B | Color Constant)[,F])");
            htDesc.Add("fpolygon","FPOLYGON (XArray,XStart,YArray,YStart,Count,(R,G,B | Color Constant)[,F])"+
                                  "\r\nFPOLYGON (Points Structure, Start, Count,(R,G,B | Color Constant)[,F])");
            htDesc.Add("sqrt","SQRT (Number)" +
                                  "\r\nCalculates the square root of the given number.");
            // The entries from SELECTCELL to SAVECSV document alTable members. The Filter and
            // TableSort examples use expression strings such as "Col1 = 'Data1'" and "Col1 ASC".
            htDesc.Add("selectcell","SELECTCELL (ColName, RowNumber)" +
                                  "\r\nSelects the specified cell.");
            htDesc.Add("filter","FILTER (Filter String)"+
                                  "\r\nSets the expression used to determine which rows shall be viewed." +
                                  "\r\nExample: Table1.Filter(\"Col1 = 'Data1'\")");
            htDesc.Add("tablesort","TABLESORT (Sort String)"+
                                  "\r\nSorts the table using one or more columns." +
                                  "\r\nExample: Table1.TableSort(\"Col1 ASC\")");
            // ADDCOL's optional Unique flag comes last. The example adds a string column named
            // Column1, 50 wide, with Unique set to True.
            htDesc.Add("addcol","ADDCOL (Column Type, Name, Width [,Unique])" +
                                  "\r\nAdds a new column." +
                                  "\r\nExample: Table1.AddCol(cString, \"Column1\",50, True)");
            htDesc.Add("addrow","ADDROW ([Value1, Value2,...])" +
                                  "\r\nAdds a new row." +
                                  "\r\nExample: Table1.AddRow()");
            // CELL is both read and written, as the example's assignment shows, matching the
            // Cell() [I/O] entry in alTable.
            htDesc.Add("cell","CELL (ColName, RowNumber)" +
                                  "\r\nGets or sets the cell's value." +
                                  "\r\nExample: Table1.Cell(\"Col1\",2) = \"Data1\""); 
            htDesc.Add("colname","COLNAME (Column Number)" +
                                  "\r\nReturns the name of the specified column."); 
            htDesc.Add("colwidth","COLWIDTH (ColName)" +
                                  "\r\nExample: Table1.ColWidth(\"Col1\") = 40"); 
            htDesc.Add("removerow","REMOVEROW (RowIndex)");
            htDesc.Add("removecol","REMOVECOL (ColName)" +
                                  "\r\nExample: Table1.RemoveCol(\"Col1\")");
            htDesc.Add("loadxml","LOADXML (FileName)" +
                                  "\r\nLoads XML data to the table.");
            htDesc.Add("savexml","SAVEXML (FileName)" +
                                  "\r\nSaves the table data as XML.");
            // LOADCSV takes four arguments in a fixed order: file, separator, whether a header
            // exists, and whether to create columns. SAVECSV's third argument chooses whether a
            // header row is written.
            htDesc.Add("loadcsv","LOADCSV (FileName, Separator, HeaderExist, Create Columns)" +
                                  "\r\nLoads CSV data to the table." +
                                  "\r\nExample: Table1.LoadCSV (\"file.csv\" , \",\" , True, True)");
            htDesc.Add("savecsv","SAVECSV (FileName, Separator, IncludeHeader)" +
                                  "\r\nSaves the table data as CSV." +
                                  "\r\nExample: Table1.SaveCSV (\"file.csv\", \",\" , False)");
            // FILEGETBYTE and FILEPUTBYTE handle single bytes, 0 to 255, at a position in an open
            // connection.
            htDesc.Add("filegetbyte","FILEGETBYTE (Connection Name, Position)" +
                                  "\r\nReturns the byte stored (0-255) at the specified position.");
            htDesc.Add("fileputbyte","FILEPUTBYTE (Connection Name, Position, Byte)" +
                                  "\r\nSaves a byte (0-255) in the specified position.");
            // FILESEARCH and DIRSEARCH fill the ArrayList passed in and return how many names they
            // found. The search pattern is optional.
            htDesc.Add("filesearch","FILESEARCH (ArrayList, Path [,Search Pattern])"+
                                  "\r\nAdds the files names in the specified path to the ArrayList and returns the number of files found."+
                                  "\r\nExample: n = FileSearch(alFiles, \"\\My Documents\",\"*.txt\")");
            htDesc.Add("dirsearch","DIRSEARCH (ArrayList, Path [,Search Pattern])" +
                                  "\r\nAdds the subdirectories names in the specified path to the ArrayList and returns the number of folders found."+
                                  "\r\nExample: n = DirSearch(alDir,\"\\My Documents\")");
            htDesc.Add("strcompare","STRCOMPARE (String A, String B [,Compare Constant])"+
                                  "\r\nCompares two strings."+
                                  "\r\nExample: StrCompare (TextBox1.Text,TextBox2.Text,cCaseSensitive)"+
                                  "\r\nConstants: cCaseSensitive, cCaseInsensitive");
            htDesc.Add("colnumber","COLNUMBER (Column Name)"+
                                  "\r\nReturns the 0 based index of the specified column.");
            htDesc.Add("addarraylist","ADDARRAYLIST (Name)" +
                                  "\r\nExample: AddArrayList (\"al1\")");
            htDesc.Add("addimagelist","ADDIMAGELIST (Name)" +
                                  "\r\nExample: AddImageList (\"il1\")");
            // By these texts, DIRCREATE does nothing when the folder exists, and DIRDEL removes
            // only empty folders unless Including Files is True.
            htDesc.Add("direxist","DIREXIST (Path)" +
                                  "\r\nReturns true if the folder exists and false otherwise."+
                                  "\r\nExample: If DirExist (\"Images\") = True Then ...");
            htDesc.Add("dircreate","DIRCREATE (Path)" +
                                  "\r\nCreates a new directory. Does nothing if the folder already exists."+
                                  "\r\nExample: DirCreate (\"Images\")"); 
            htDesc.Add("dirdel","DIRDEL (Path [,Including Files])" +
                                  "\r\nDeletes the specified folder. If Including Files is omitted or False, FileDel will delete only empty folders." +
                                  "\r\nExample: DirDel (\"Images\", False)");
            htDesc.Add("addobject","ADDOBJECT (Object Name, Type) "+
                                  "\r\nExample: AddObject(\"object1\", \"ImagePackage\")");
            // FILEOPEN's mode is one of cRead, cWrite or cRandom. cAppend and cASCII are optional,
            // and the second example leaves the cAppend slot empty with ',,' to pass cASCII alone.
            htDesc.Add("fileopen","FILEOPEN (ConnectionName, FileName, cRead | cWrite | cRandom [,cAppend [,cASCII]])" +
                                  "\r\nExample: FileOpen (con1,\"Hello.txt\",cWrite,cAppend)" +
                                  "\r\nExample: FileOpen (con1,\"Hello.txt\",cRead,,cASCII)");
            htDesc.Add("rgb","RGB (R, G, B)" +
                                  "\r\nReturns the color value from the three components.");
            // ARRAYLEN and ARRAYCOPY pass whole arrays with empty parentheses, as in data() and
            // target().
            htDesc.Add("arraylen","ARRAYLEN (Array [,Dimension])" +
                                  "\r\nExample: ArrayLen (data())");
            htDesc.Add("arraycopy","ARRAYCOPY (Source Array, Source Start, Count, Target Array, Target Start)" +
                                  "\r\nCopies part of the source array to the target array." +
                                  "\r\nExample: ArrayCopy (start(), 0, 100, target(), 0)");
            htDesc.Add("isnull","ISNULL (Object)" +
                                  "\r\nChecks whether the value returned from an external component is null." +
                                  "\r\nExample: If IsNull (Node.Parent) = true Then ..."); 
            htDesc.Add("sleep","SLEEP (Milliseconds)" +
                                  "\r\nCauses the current thread to wait for the specified time.");
            htDesc.Add("strsplit","STRSPLIT (String, Separators)" +
                                  "\r\nReturns the substrings as an array."+
                                  "\r\nExample: strs() = StrSplit (\"abc,def,ghf\",\",\")");
            htDesc.Add("addtable","ADDTABLE (Form | Panel, Name, Left, Top, Width, Height)" +
                                  "\r\nExample: AddTable (\"Form1\",\"Table1\",20,30,100,100)");
            htDesc.Add("controltype","CONTROLTYPE (Control Name)" +
                                  "\r\nReturns the type of the specified control.");
            htDesc.Add("getcontrols","GETCONTROLS (Control Name)" +
                                  "\r\nReturns the controls which belong to the specified control." +
                                  "\r\nExample: names() = GetControls(\"Form1\")");
            htDesc.Add("addimagebutton","ADDIMAGEBUTTON (Form | Panel, Name, Left, Top, Width, Height, Text)" +
                                  "\r\nExample: AddTable (\"Form1\",\"IB1\",20,30,100,30,\"Click!\")");
            htDesc.Add("addnumupdown","ADDNUMUPDOWN (Form | Panel, Name, Left, Top, Width)" +
                                  "\r\nExample: AddTable (\"Form1\",\"Num1\",20,30,100)");
            // CALLSUB takes the sub name as a value, so the example builds it at run time by
            // joining "SomeSub" and i with &.
            htDesc.Add("callsub","CALLSUB(Sub Name [, Arguments])"+
                                  "\r\nExample: CallSub(\"SomeSub\" & i, arg1, arg2)");
            htDesc.Add("getrgb","GETRGB (Color)"+
                                  "\r\nExample: clr() = GetRGB(Form1.Color)");
            // ARRAY builds one or two dimensions. Nested parentheses give rows, so
            // Array((10,20),(32,21),(12,80)) has three rows of two.
            htDesc.Add("array","ARRAY (Array Elements)"+
                                  "\r\nExample(single dimension): list() = Array(10,20,33,21,32,23)"+
                                  "\r\nExample(two dimensions): points() = Array((10,20),(32,21),(12,80))");
            // These keys prefix the member name with 'alhashtable_', the name registered for
            // alHashtable in htControlsPropetiesAndNames. The prefix keeps them apart from the
            // plain 'add', 'remove' and 'item' entries, whose texts describe list members.
            htDesc.Add("alhashtable_add","ADD (Key, Value)"+
                                  "\r\nAdds an element to the hashtable. " +
                                  "\r\nExample: Hashtable1.Add(\"apples\",5)");
            htDesc.Add("alhashtable_addorupdate","ADDORUPDATE (Key, Value)" +
                                  "\r\nAdds or updates (if the key already exists) an element in the hashtable."+
                                  "\r\nExample: Hashtable1.Add(\"apples\",5)");
            htDesc.Add("alhashtable_contains","CONTAINS (Key)" +
                                  "\r\nReturns true if the specified key is found in the hashtable."+
                                  "\r\nExample: If Hashtable1.Contains(\"apples\") Then ...");
            htDesc.Add("alhashtable_getkey","GETKEY (Index)" +
                                  "\r\nExample: " +
                                  "\r\nFor i = 0 to Hashtable1.Count -1 " +
                                  "\r\n    Msgbox(\"Key = \" & Hashtable1.GetKey(i) & \", Value = \" & Hashtable1.GetValue(i))" +
                                  "\r\nNext");
            htDesc.Add("alhashtable_getvalue","GETVALUE (Index)" +
                                  "\r\nExample: " +
                                  "\r\nFor i = 0 to Hashtable1.Count -1 " +
                                  "\r\n    Msgbox(\"Key = \" & Hashtable1.GetKey(i) & \", Value = \" & Hashtable1.GetValue(i))" +
                                  "\r\nNext");
            htDesc.Add("alhashtable_remove","REMOVE"+
                                  "\r\nRemoves the element with the specified key and returns true."+
                                  "\r\nIf no matching element is found, the hashtable is not changed and it returns false.");
            // By its text, ITEM on a hashtable returns an empty string for a missing key.
            htDesc.Add("alhashtable_item","ITEM (Key)"+
                                  "\r\nReturns the value associated with the specified key."+
                                  "\r\nReturns an empty string if the key is not found."+
                                  "\r\nExample: Msgbox(\"Number of apples = \" & Hashtable1.Item(\"apples\"))" );
            // The 'alstack_' prefix matches the name registered for alStack, as the hashtable keys
            // above match alHashtable.
            htDesc.Add("alstack_push","PUSH (Value)" +
                                  "\r\nAdds a value to the top of the stack.");
            htDesc.Add("alstack_peek","PEEK" +
                                  "\r\nReturns the value at the top of the stack (without removing it).");
            htDesc.Add("alstack_pop","POP" +
                                  "\r\nReturns the value at the top of the stack and removes it from the stack.");
            // 'count' and 'clear' have no prefix. The same strings are member keys in alCombo,
            // alArrayList, alImageList, alHashtable and alStack.
            htDesc.Add("count","COUNT" +
                                  "\r\nReturns the number of items.");
            htDesc.Add("clear","CLEAR" +
                                  "\r\nRemoves all items.");
            htDesc.Add("addhashtable","ADDHASHTABLE (Name)" +
                                  "\r\nExample: AddHashtable(\"Hashtable1\")");
            htDesc.Add("addstack","ADDSTACK (Name)" +
                                  "\r\nExample: AddStack(\"Stack1\")");
            htDesc.Add("fileflush","FILEFLUSH (ConnectionName)" +
                                  "\r\nWrites all buffered data to the file."+
                                  "\r\nExample: FileFlush(c1)");
            // Each SProperties pairs the text shown to the user, with its bracket marker, and a
            // lowercase key. alButton must be complete before alLabel copies it further down.
            alButton.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alButton.Add(new SProperties("Color [I/O]", "color"));
            alButton.Add(new SProperties("Dispose [M]", "dispose"));
            alButton.Add(new SProperties("Enabled [I/O]", "enabled"));
            alButton.Add(new SProperties("Focus [M]", "focus"));
            alButton.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alButton.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alButton.Add(new SProperties("Height [I/O]", "height"));
            alButton.Add(new SProperties("Left [I/O]", "left"));
            alButton.Add(new SProperties("Name [O]", "name"));
            alButton.Add(new SProperties("Refresh [M]", "refresh"));
            alButton.Add(new SProperties("Text [I/O]", "text"));
            alButton.Add(new SProperties("Top [I/O]", "top"));
            alButton.Add(new SProperties("Visible [I/O]", "visible"));
            alButton.Add(new SProperties("Width [I/O]", "width"));
            // Registering the list object as the key lets any reference to alButton map back to
            // 'albutton', including the ones RefreshControls stores for panels.
            htControlsPropetiesAndNames.Add(alButton, "albutton");
            // Unlike alButton, alNumUpDown has no Text, Height, FontColor or FontSize entries, and
            // it adds Increment, Maximum, Minimum and Value.
            alNumUpDown.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alNumUpDown.Add(new SProperties("Color [I/O]", "color"));
            alNumUpDown.Add(new SProperties("Dispose [M]", "dispose"));
            alNumUpDown.Add(new SProperties("Enabled [I/O]", "enabled"));
            alNumUpDown.Add(new SProperties("Focus [M]", "focus"));
            alNumUpDown.Add(new SProperties("Increment [I/O]", "increment"));
            alNumUpDown.Add(new SProperties("Left [I/O]", "left"));
            alNumUpDown.Add(new SProperties("Maximum [I/O]", "maximum"));
            alNumUpDown.Add(new SProperties("Minimum [I/O]", "minimum"));
            alNumUpDown.Add(new SProperties("Name [O]", "name"));
            alNumUpDown.Add(new SProperties("Refresh [M]", "refresh"));
            alNumUpDown.Add(new SProperties("Top [I/O]", "top"));
            alNumUpDown.Add(new SProperties("Value [I/O]", "value"));
            alNumUpDown.Add(new SProperties("Visible [I/O]", "visible"));
            alNumUpDown.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alNumUpDown, "alnumupdown");
            // alDateTime serves datetime controls, which the tree shows as Calendar.
            alDateTime.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alDateTime.Add(new SProperties("Color [I/O]", "color"));
            alDateTime.Add(new SProperties("DaysString [I/O]", "daysstring"));
            alDateTime.Add(new SProperties("Dispose [M]", "dispose"));
            alDateTime.Add(new SProperties("Enabled [I/O]", "enabled"));
            alDateTime.Add(new SProperties("FirstDay [I/O]", "firstday"));
            alDateTime.Add(new SProperties("Focus [M]", "focus"));
            alDateTime.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alDateTime.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alDateTime.Add(new SProperties("Format [I/O]", "format"));
            alDateTime.Add(new SProperties("Height [I/O]", "height"));
            alDateTime.Add(new SProperties("Left [I/O]", "left"));
            alDateTime.Add(new SProperties("Name [O]", "name"));
            alDateTime.Add(new SProperties("Refresh [M]", "refresh"));
            alDateTime.Add(new SProperties("TodayString [I/O]", "todaystring"));
            alDateTime.Add(new SProperties("Top [I/O]", "top"));
            alDateTime.Add(new SProperties("Value [I/O]", "value"));
            alDateTime.Add(new SProperties("Visible [I/O]", "visible"));
            alDateTime.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alDateTime, "aldatetime");
            // Menu items get only four members, with no position or size entries.
            alMenu.Add(new SProperties("Checked [I/O]", "checked"));
            alMenu.Add(new SProperties("Enabled [I/O]", "enabled"));
            alMenu.Add(new SProperties("Name [O]", "name"));
            alMenu.Add(new SProperties("Text [I/O]", "text"));
            htControlsPropetiesAndNames.Add(alMenu, "almenu");
            // alTextBox adds IgnoreKey, MultiLine, ScrollToCaret, SelectionStart and
            // SelectionLength to the members it shares with alButton.
            alTextBox.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alTextBox.Add(new SProperties("Color [I/O]", "color"));
            alTextBox.Add(new SProperties("Dispose [M]", "dispose"));
            alTextBox.Add(new SProperties("Enabled [I/O]", "enabled"));
            alTextBox.Add(new SProperties("Focus [M]", "focus"));
            alTextBox.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alTextBox.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alTextBox.Add(new SProperties("IgnoreKey [M]", "ignorekey"));
            alTextBox.Add(new SProperties("Height [I/O]", "height"));
            alTextBox.Add(new SProperties("Left [I/O]", "left"));
            alTextBox.Add(new SProperties("MultiLine [I/O]", "multiline"));
            alTextBox.Add(new SProperties("Name [O]", "name"));
            alTextBox.Add(new SProperties("Refresh [M]", "refresh"));
            alTextBox.Add(new SProperties("ScrollToCaret [M]", "scrolltocaret"));
            alTextBox.Add(new SProperties("SelectionStart [I/O]", "selectionstart"));
            alTextBox.Add(new SProperties("SelectionLength [I/O]", "selectionlength"));
            alTextBox.Add(new SProperties("Text [I/O]", "text"));
            alTextBox.Add(new SProperties("Top [I/O]", "top"));
            alTextBox.Add(new SProperties("Visible [I/O]", "visible"));
            alTextBox.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alTextBox, "altextbox");
            // alCombo backs both combo and listbox controls, so both get the item members Add,
            // Insert, Item, Remove, RemoveAt, Count, Clear and SelectedIndex.
            alCombo.Add(new SProperties("Add() [M]", "add"));
            alCombo.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alCombo.Add(new SProperties("Clear [M]", "clear"));
            alCombo.Add(new SProperties("Color [I/O]", "color"));
            alCombo.Add(new SProperties("Count [O]", "count"));
            alCombo.Add(new SProperties("Dispose [M]", "dispose"));
            alCombo.Add(new SProperties("Enabled [I/O]", "enabled"));
            alCombo.Add(new SProperties("Focus [M]", "focus"));
            alCombo.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alCombo.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alCombo.Add(new SProperties("Height [I/O]", "height"));
            alCombo.Add(new SProperties("Insert() [M]", "insert"));
            alCombo.Add(new SProperties("Item() [I/O]", "item"));
            alCombo.Add(new SProperties("Left [I/O]", "left"));
            alCombo.Add(new SProperties("Name [O]", "name"));
            alCombo.Add(new SProperties("Refresh [M]", "refresh"));
            alCombo.Add(new SProperties("Remove() [M]", "remove"));
            alCombo.Add(new SProperties("RemoveAt() [M]", "removeat"));
            alCombo.Add(new SProperties("SelectedIndex [I/O]", "selectedindex"));
            alCombo.Add(new SProperties("Top [I/O]", "top"));
            alCombo.Add(new SProperties("Visible [I/O]", "visible"));
            alCombo.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alCombo, "alcombo");
            // alForm holds the drawing methods. Its Height, Width and Visible carry the [O] marker
            // here, where the control lists give [I/O].
            alForm.Add(new SProperties("CancelClose [M]", "cancelclose"));
            alForm.Add(new SProperties("Circle() [M]", "circle"));
            alForm.Add(new SProperties("Color [I/O]", "color"));
            alForm.Add(new SProperties("Close [M]", "close"));
            alForm.Add(new SProperties("DrawImage() [M]", "drawimage"));
            alForm.Add(new SProperties("DrawString() [M]", "drawstring"));
            alForm.Add(new SProperties("Enabled [I/O]", "enabled"));
            alForm.Add(new SProperties("FCircle() [M]", "fcircle"));
            alForm.Add(new SProperties("FDrawImage() [M]", "fdrawimage"));
            alForm.Add(new SProperties("FDrawString() [M]", "fdrawstring"));
            alForm.Add(new SProperties("FErase() [M]", "ferase"));
            alForm.Add(new SProperties("FGetPixel() [M]", "fgetpixel"));
            alForm.Add(new SProperties("FLine() [M]", "fline"));
            alForm.Add(new SProperties("Focus [M]", "focus"));
            alForm.Add(new SProperties("ForeLayer [I/O]", "forelayer"));
            alForm.Add(new SProperties("FPolygon() [M]", "fpolygon"));
            alForm.Add(new SProperties("GetPixel() [M]", "getpixel"));
            alForm.Add(new SProperties("Height [O]", "height"));
            alForm.Add(new SProperties("Image [I/O]", "image"));
            alForm.Add(new SProperties("Line() [M]", "line"));
            alForm.Add(new SProperties("LoadPicture() [M]", "loadpicture"));
            alForm.Add(new SProperties("Name [O]", "name"));
            alForm.Add(new SProperties("Polygon() [M]", "polygon"));
            alForm.Add(new SProperties("Refresh [M]", "refresh"));
            alForm.Add(new SProperties("Show [M]", "show"));
            alForm.Add(new SProperties("Text [I/O]", "text"));
            alForm.Add(new SProperties("Visible [O]", "visible"));
            alForm.Add(new SProperties("Width [O]", "width"));
            htControlsPropetiesAndNames.Add(alForm, "alform");
            // alRadioBtn backs both radiobtn and checkbox controls, and Checked is the member that
            // sets it apart from alButton.
            alRadioBtn.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alRadioBtn.Add(new SProperties("Checked [I/O]", "checked"));
            alRadioBtn.Add(new SProperties("Color [I/O]", "color"));
            alRadioBtn.Add(new SProperties("Dispose [M]", "dispose"));
            alRadioBtn.Add(new SProperties("Enabled [I/O]", "enabled"));
            alRadioBtn.Add(new SProperties("Focus [M]", "focus"));
            alRadioBtn.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alRadioBtn.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alRadioBtn.Add(new SProperties("Height [I/O]", "height"));
            alRadioBtn.Add(new SProperties("Refresh [M]", "refresh"));
            alRadioBtn.Add(new SProperties("Left [I/O]", "left"));
            alRadioBtn.Add(new SProperties("Name [O]", "name"));
            alRadioBtn.Add(new SProperties("Text [I/O]", "text"));
            alRadioBtn.Add(new SProperties("Top [I/O]", "top"));
            alRadioBtn.Add(new SProperties("Visible [I/O]", "visible"));
            alRadioBtn.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alRadioBtn, "alradiobtn");
            // alImage adds Image, LoadPicture and Mode to the common members and has no Text
            // entry.
            alImage.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alImage.Add(new SProperties("Color [I/O]", "color"));
            alImage.Add(new SProperties("Dispose [M]", "dispose"));
            alImage.Add(new SProperties("Enabled [I/O]", "enabled"));
            alImage.Add(new SProperties("Focus [M]", "focus"));
            alImage.Add(new SProperties("Height [I/O]", "height"));
            alImage.Add(new SProperties("Image [I/O]", "image"));
            alImage.Add(new SProperties("Left [I/O]", "left"));
            alImage.Add(new SProperties("LoadPicture() [M]", "loadpicture"));
            alImage.Add(new SProperties("Mode [I/O]", "mode"));
            alImage.Add(new SProperties("Name [O]", "name"));
            alImage.Add(new SProperties("Refresh [M]", "refresh"));
            alImage.Add(new SProperties("Top [I/O]", "top"));
            alImage.Add(new SProperties("Visible [I/O]", "visible"));
            alImage.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alImage, "alimage");
            // Timers expose only Enabled and Interval.
            alTimer.Add(new SProperties("Enabled [I/O]", "enabled"));
            alTimer.Add(new SProperties("Interval [I/O]", "interval"));
            htControlsPropetiesAndNames.Add(alTimer, "altimer");
            // alOpenDialog backs both opendialog and savedialog controls, so both get File, Filter
            // and Show.
            alOpenDialog.Add(new SProperties("File [I/O]", "file"));
            alOpenDialog.Add(new SProperties("Filter [I/O]", "filter"));
            alOpenDialog.Add(new SProperties("Show [M]", "show"));
            htControlsPropetiesAndNames.Add(alOpenDialog, "alopendialog");
            // alArrayList has no position or appearance members. Its Sort takes the constants
            // named in the SORT help text.
            alArrayList.Add(new SProperties("Add() [M]", "add"));
            alArrayList.Add(new SProperties("Clear [M]", "clear"));
            alArrayList.Add(new SProperties("Count [O]", "count"));
            alArrayList.Add(new SProperties("IndexOf() [M]", "indexof"));
            alArrayList.Add(new SProperties("Insert() [M]", "insert"));
            alArrayList.Add(new SProperties("Item() [I/O]", "item"));
            alArrayList.Add(new SProperties("Remove() [M]", "remove"));
            alArrayList.Add(new SProperties("RemoveAt() [M]", "removeat"));
            alArrayList.Add(new SProperties("Reverse [M]", "reverse"));
            alArrayList.Add(new SProperties("Sort() [M]", "sort"));
            htControlsPropetiesAndNames.Add(alArrayList, "alarraylist");
            // alHashtable is the list whose registered name 'alhashtable' prefixes the hashtable
            // help keys.
            alHashtable.Add(new SProperties("Add() [M]", "add"));
            alHashtable.Add(new SProperties("AddOrUpdate() [M]", "add"));
            alHashtable.Add(new SProperties("Clear [M]", "clear"));
            alHashtable.Add(new SProperties("Contains() [M]", "count"));
            alHashtable.Add(new SProperties("Count [O]", "count"));
            alHashtable.Add(new SProperties("Item() [M]", "item"));
            alHashtable.Add(new SProperties("GetKey() [M]", "getkey"));
            alHashtable.Add(new SProperties("GetValue() [M]", "getvalue"));
            alHashtable.Add(new SProperties("Remove() [M]", "remove"));
            htControlsPropetiesAndNames.Add(alHashtable, "alhashtable");
            // alImageButton combines the button members with Image, Mode and Transparent.
            alImageButton.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alImageButton.Add(new SProperties("Color [I/O]", "color"));
            alImageButton.Add(new SProperties("Dispose [M]", "dispose"));
            alImageButton.Add(new SProperties("Enabled [I/O]", "enabled"));
            alImageButton.Add(new SProperties("Focus [M]", "focus"));
            alImageButton.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alImageButton.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alImageButton.Add(new SProperties("Height [I/O]", "height"));
            alImageButton.Add(new SProperties("Image [I/O]", "image"));
            alImageButton.Add(new SProperties("Left [I/O]", "left"));
            alImageButton.Add(new SProperties("Mode [I/O]", "mode"));
            alImageButton.Add(new SProperties("Name [O]", "name"));
            alImageButton.Add(new SProperties("Refresh [M]", "refresh"));
            alImageButton.Add(new SProperties("Text [I/O]", "text"));
            alImageButton.Add(new SProperties("Top [I/O]", "top"));
            alImageButton.Add(new SProperties("Transparent [I/O]", "transparent"));
            alImageButton.Add(new SProperties("Visible [I/O]", "visible"));
            alImageButton.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alImageButton, "alimagebutton");
            // alImageList has RemoveAt but no Remove entry.
            alImageList.Add(new SProperties("Add() [M]", "add"));
            alImageList.Add(new SProperties("Clear [M]", "clear"));
            alImageList.Add(new SProperties("Count [O]", "count"));
            alImageList.Add(new SProperties("Height() [O]", "height"));
            alImageList.Add(new SProperties("Insert() [M]", "insert")); 
            alImageList.Add(new SProperties("Item() [I/O]", "item"));
            alImageList.Add(new SProperties("Pixel() [M]", "width"));
            alImageList.Add(new SProperties("RemoveAt() [M]", "removeat"));
            alImageList.Add(new SProperties("Width() [O]", "width"));
            htControlsPropetiesAndNames.Add(alImageList, "alimagelist");
            // alTable is the largest list, covering columns, rows, headers, loading and saving
            // files, filtering and sorting.
            alTable.Add(new SProperties("AddCol() [M]", "addcol"));
            alTable.Add(new SProperties("AddRow() [M]", "addrow"));
            alTable.Add(new SProperties("BringToFront [M]", "bringtofront"));
            alTable.Add(new SProperties("CaseSensitive [I/O]", "casesensitive"));
            alTable.Add(new SProperties("Cell() [I/O]", "cell"));
            alTable.Add(new SProperties("Clear [M]", "clear"));
            alTable.Add(new SProperties("ColCount [O]", "colcount"));
            alTable.Add(new SProperties("ColName() [O]", "colname"));
            alTable.Add(new SProperties("ColNumber() [O]", "colnumber"));
            alTable.Add(new SProperties("Color [I/O]", "color"));
            alTable.Add(new SProperties("ColWidth() [I/O]", "colwidth"));
            alTable.Add(new SProperties("Dispose [M]", "dispose"));
            alTable.Add(new SProperties("Enabled [I/O]", "enabled"));
            alTable.Add(new SProperties("Filter() [M]", "filter"));
            alTable.Add(new SProperties("Focus [M]", "focus"));
            alTable.Add(new SProperties("FontColor [I/O]", "fontcolor"));
            alTable.Add(new SProperties("FontSize [I/O]", "fontsize"));
            alTable.Add(new SProperties("HeaderColor [I/O]", "headercolor"));
            alTable.Add(new SProperties("HeaderFontColor [I/O]", "headerfontcolor"));
            alTable.Add(new SProperties("HeaderVisible [I/O]", "headervisible"));
            alTable.Add(new SProperties("Height [I/O]", "height"));
            alTable.Add(new SProperties("Left [I/O]", "left"));
            alTable.Add(new SProperties("LinesColor [I/O]", "linescolor"));
            alTable.Add(new SProperties("LoadCSV() [M]", "loadcsv"));
            alTable.Add(new SProperties("LoadXML() [M]", "loadxml"));
            alTable.Add(new SProperties("Name [O]", "name"));
            alTable.Add(new SProperties("Refresh [M]", "refresh"));
            alTable.Add(new SProperties("RemoveCol() [M]", "removecol"));
            alTable.Add(new SProperties("RemoveRow() [M]", "removerow"));
            alTable.Add(new SProperties("RowCount [O]", "rowcount"));
            alTable.Add(new SProperties("SaveCSV() [M]", "savecsv"));
            alTable.Add(new SProperties("SaveXML() [M]", "savexml"));
            alTable.Add(new SProperties("SelectCell() [M]", "selectcell"));
            alTable.Add(new SProperties("SelectedCol [O]", "selectedcol"));
            alTable.Add(new SProperties("SelectedRow [O]", "selectedrow"));
            alTable.Add(new SProperties("TableSort() [M]", "tablesort"));
            alTable.Add(new SProperties("Top [I/O]", "top"));
            alTable.Add(new SProperties("Visible [I/O]", "visible"));
            alTable.Add(new SProperties("Width [I/O]", "width"));
            htControlsPropetiesAndNames.Add(alTable, "altable");
            // AddRange copies the elements alButton holds at this moment, so labels get every
            // button member plus Transparent. Anything added to alButton after this line would not
            // reach alLabel.
            alLabel.AddRange(alButton);
            alLabel.Add(new SProperties("Transparent [I/O]", "transparent"));
            htControlsPropetiesAndNames.Add(alLabel, "altable");
            // alStack lists Push, Pop and Peek alongside Clear and Count, and the help texts for
            // the first three use the 'alstack_' keys.
            alStack.Add(new SProperties("Clear [M]", "clear"));
            alStack.Add(new SProperties("Count [O]", "count"));
            alStack.Add(new SProperties("Peek [O]", "peek"));
            alStack.Add(new SProperties("Pop [M]", "pop"));
            alStack.Add(new SProperties("Push() [M]", "push"));
            htControlsPropetiesAndNames.Add(alStack, "alstack");
        }
    }
}
