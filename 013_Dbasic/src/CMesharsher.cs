/*
 * Translates a program held as tokenized code pages into a single C# source file and builds it
 * into a desktop, device or smartphone executable with the .NET Framework 2.0 command-line
 * compiler. Start copies a template into CommonAppData\Tzor\Class1.cs, prepares shared tables in
 * Initialize, and turns designer text into control set-up code through TzorDesigner and
 * TzorObjects. Each sub then goes through TzorYehida, which drives the recursive expression
 * translator TzorCode; TzorCode hands arrays, conditions, colors and control properties to the
 * helper methods below. The helpers all advance a shared Place by reference and add to the global,
 * init and htLocals builders. CreateRSPFile writes the compiler response file, and compiler errors
 * are mapped back to source lines through "//~line:page" markers that TzorCode writes.
 */
namespace Dbasic
{
    using Dbasic.Other;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    using Dbasic.Controls;
    using Dbasic.KeyWords;

    public class CMesharsher
    {
        /// <summary>
        /// Cleared at the start of every build in Initialize; static, so it is shared by every
        /// instance rather than reset per object.
        /// </summary>
        public static Stack stForceObject = new Stack();
        /// <summary>
        /// Static flag tied to stForceObject; it is not reset by Initialize.
        /// </summary>
        public static bool forceObject = false;
        /// <summary>
        /// Cleared in Initialize. The matching referenceBitmap flag decides whether
        /// SharedProperties returns an image's bitmap directly or a new Bitmap copy of it.
        /// </summary>
        public static  Stack stReferenceBitmap = new Stack();
        public static bool referenceBitmap = false;
        /// <summary>
        /// Characters FixVariableName replaces with an underscore followed by their character code.
        /// </summary>
        private char[] illegalChars = "~!@#$%".ToCharArray();
        /// <summary>
        /// Translated variable name mapped to a marker: 2 for sub parameters (added by RequiredDLL
        /// and WriteSubSignature), 0 for locals and array temporaries found in TzorCode. TzorYehida
        /// declares only entries below 2. It is cleared for each sub.
        /// </summary>
        public Hashtable htLocals = new Hashtable();
        /// <summary>
        /// Class-level field declarations; Start writes them after initialize(), just before the
        /// closing braces.
        /// </summary>
        public StringBuilder global = new StringBuilder();
        /// <summary>
        /// Body of the generated initialize() method. Sub registrations are inserted at its front,
        /// and designer set-up is appended to it.
        /// </summary>
        public StringBuilder init = new StringBuilder();
        /// <summary>
        /// Lower-case object type name mapped to a KnownRTC (translator object plus C# type name).
        /// FindRuntimeControls also stores cast-expression keys whose values are plain type
        /// strings.
        /// </summary>
        public Hashtable htObjectsType = new Hashtable();
        /// <summary>
        /// Replaced with a new list for every sub in TzorYehida.
        /// </summary>
        public ArrayList errorLabels = null;
        private CRunner CRunner;

        /// <summary>
        /// Filled in Initialize. RequiredDLL uses it only to assemble a field name that it reads
        /// from Form1 by reflection.
        /// </summary>
        private char[] DLLNames = new char[10];
        public string subName = "";
        public bool globalsSub = false;
        /// <summary>
        /// Reset to zero whenever a sub signature is written. A value above zero after translation
        /// makes TzorYehida write the localerr and re-entry wrapper.
        /// </summary>
        public int errorLabelNumber = 0;
        /// <summary>
        /// Statements that restore a sub's locals from localVars. TzorYehida builds them in reverse
        /// order.
        /// </summary>
        public string preError = "";
        /// <summary>
        /// Array variable name mapped to its C# array type string, such as "String[]". GetArray,
        /// SetArray and TzorArrayKeyword cast with it and take the element type from the text
        /// before "[".
        /// </summary>
        public Hashtable htArrays = new Hashtable();
        /// <summary>
        /// Keys are names with the "_" prefix. FindRuntimeControls fills it with objects created at
        /// run time, and TzorCode checks it before the designer controls.
        /// </summary>
        public Hashtable htKnownRTC = new Hashtable();
        /// <summary>
        /// Keys are extra source file names that CreateRSPFile passes to the compiler.
        /// </summary>
        public Hashtable htAddCode = new Hashtable();
        /// <summary>
        /// Namespace prefix mapped to a replacement prefix. LoadExceptions fills it from "1:"
        /// lines, and FixFullName applies it to non-desktop builds.
        /// </summary>
        public Hashtable htExceptions = new Hashtable();
        private string librariesFolder;
        /// <summary>
        /// Extra reference file names from LibrariesExceptions.txt. CreateRSPFile resolves them
        /// against the framework folder.
        /// </summary>
        private ArrayList alAdditionalReferences = new ArrayList();
        public bool addWindowsCEdll = false;
        public readonly bool MATH = false;
        public readonly bool STRING = true;
        /// <summary>
        /// Set by GetArray when a whole array is read as "name()". SetArray reads it to retype the
        /// target array and then clears it.
        /// </summary>
        public string objectType = "";
        /// <summary>
        /// The success message lists merged libraries (compiled in from .cs sources) and libraries
        /// that must ship with the executable; Start copies the latter next to the output.
        /// </summary>
        private ArrayList alMerged = new ArrayList();
        private ArrayList alNotMerged = new ArrayList();
        /// <summary>
        /// One past the index of the last line whose "//~" marker TzorCode has written. The outer
        /// catch in Start uses lastLine - 1 to point the editor at the failing line.
        /// </summary>
        private int lastLine = 0;
        private Form1 Form1;
        /// <summary>
        /// Set when Start receives "yad2". The device build is then compiled as a library and
        /// paired with a stock launcher executable.
        /// </summary>
        private bool forceQVGA = false;
        /// <summary>
        /// Translated name of the program's args variable, e.g. "var_" plus the module-fixed name.
        /// </summary>
        private string args = "";
        /// <summary>
        /// Keys are image file names relative to CRunner.b4pDir. Each one becomes an embedded
        /// compiler resource.
        /// </summary>
        public Hashtable htEmbeddedImages = new Hashtable(16);
        /// <summary>
        /// Build kind: "mahshev" reports as Desktop, "yad" as Device and anything else as
        /// Smartphone. Start sets it before LoadExceptions and FixFullName read it.
        /// </summary>
        public string type = null;
        /// <summary>
        /// Set to true when a merged library source declares "//unsafe". That adds /unsafe to the
        /// compiler arguments.
        /// </summary>
        private bool compileUnsafe = false;
        /// <summary>
        /// Points at the most recently constructed instance.
        /// </summary>
        public static CMesharsher INSTANCE;

        /// <summary>
        /// Stores the runner and form, publishes this object through INSTANCE, and fixes the
        /// Libraries folder under the application path.
        /// </summary>
        public CMesharsher(CRunner CRunner, Form1 Form1)
        {
            this.Form1 = Form1;
            this.CRunner = CRunner;
            INSTANCE = this;
            librariesFolder = Path.Combine(CReturnPath.AppPath(), "Libraries");
        }

        /// <summary>
        /// Resets per-build state in CRunner and fills the lookup tables with Add. htArrays and
        /// htObjectsType are not cleared here, so a second call on the same instance would hit
        /// duplicate keys. It ends by tokenizing the code pages into CRunner.lines, which
        /// everything after it reads.
        /// </summary>
        private void Initialize()
        {
            // The module-qualified "args" name goes through FixVariableName, so it gets the same
            // "var_" form as user variables.
            args = FixVariableName(CRunner.FixModuleNames("args", Form1.MainName.ToLower(CRunner.cul)));
            CRunner.alFormsDisplayOrder = new ArrayList();
            Cursor.Current = Cursors.WaitCursor;
            stForceObject.Clear();
            stReferenceBitmap.Clear();
            CRunner.htSubs = new Hashtable();
            CRunner.htLabels = new Hashtable();
            CRunner.lines = new ArrayList();
            CRunner.alGotoWords = new ArrayList();
            // Index 0 is filled with null, so the first real entry lands at index 1.
            CRunner.alGotoWords.Add(null);
            CRunner.errorMessage = "";
            CRunner.objectsText = "";
            CRunner.htControls = new Hashtable();
            // Remove followed by Add makes each shared-property key present exactly once without
            // Add throwing on an existing key. Start removes the same keys once generation
            // finishes.
            CRunner.htSharedProperties.Remove("image");
            CRunner.htSharedProperties.Add("image", null);
            CRunner.htSharedProperties.Remove("checked");
            CRunner.htSharedProperties.Add("checked", null);
            CRunner.htSharedProperties.Remove("ignorekey");
            CRunner.htSharedProperties.Add("ignorekey", null);
            CRunner.htSharedProperties.Remove("selectionlength");
            CRunner.htSharedProperties.Add("selectionlength", null);
            CRunner.htSharedProperties.Remove("selectionstart");
            CRunner.htSharedProperties.Add("selectionstart", null);
            CRunner.htSharedProperties.Remove("scrolltocaret");
            CRunner.htSharedProperties.Add("scrolltocaret", null);
            CRunner.htSharedProperties.Remove("multiline");
            CRunner.htSharedProperties.Add("multiline", null);
            CRunner.htSharedProperties.Remove("loadpicture");
            CRunner.htSharedProperties.Add("loadpicture", null);

            // Registering args as "String[]" lets GetArray and SetArray treat it like any user
            // string array.
            htArrays.Add(args, "String[]");
            // These characters are read only by RequiredDLL.
            DLLNames[0] = 'e';
            DLLNames[1] = 'p';
            DLLNames[2] = 'l';
            DLLNames[3] = 'b';
            DLLNames[4] = 'x';
            DLLNames[5] = 'z';
            DLLNames[6] = 'c';
            DLLNames[7] = 'm';
            DLLNames[8] = 'q';
            DLLNames[9] = 'a';
            // Reset here; CreateRSPFile turns it on again if a merged library asks for unsafe
            // code.
            compileUnsafe = false;

            // Each KnownRTC pairs a translator with the C# type used in generated casts, e.g.
            // ((CEnhancedButton)htControls["_name"]).
            htObjectsType.Add("arraylist", new KnownRTC(CRunner.CArrayList, "ArrayList"));
            htObjectsType.Add("button", new KnownRTC(CRunner.Cbutton, "CEnhancedButton"));
            htObjectsType.Add("checkbox", new KnownRTC(CRunner.CCheckBox, "CEnhancedCheckBox"));
            htObjectsType.Add("combobox", new KnownRTC(CRunner.CCombo, "CEnhancedCombo"));
            htObjectsType.Add("calendar", new KnownRTC(CRunner.CDateTime, "CEnhancedDateTime"));
            htObjectsType.Add("form", new KnownRTC(CRunner.Cform, "CEnhancedForm"));
            htObjectsType.Add("hashtable", new KnownRTC(CRunner.CHashtable, "CEnhancedHashtable"));
            htObjectsType.Add("image", new KnownRTC(CRunner.CImage, "CEnhancedImage"));
            htObjectsType.Add("imagebutton", new KnownRTC(CRunner.CImageButton, "CEnhancedImageButton"));
            // Image lists map to ArrayList in the generated casts, like plain array lists.
            htObjectsType.Add("imagelist", new KnownRTC(CRunner.CImageList, "ArrayList"));
            htObjectsType.Add("label", new KnownRTC(CRunner.CLabel, "CEnhancedLabel"));
            htObjectsType.Add("listbox", new KnownRTC(CRunner.CListBox, "CEnhancedListBox"));
            htObjectsType.Add("menu", new KnownRTC(CRunner.CMenu, "CEnhancedMenu"));
            htObjectsType.Add("numupdown", new KnownRTC(CRunner.CNumUpDown, "CEnhancedNumUpDown"));
            htObjectsType.Add("opendialog", new KnownRTC(CRunner.COpenDialog, "OpenFileDialog"));
            htObjectsType.Add("panel", new KnownRTC(CRunner.CPanel, "CEnhancedPanel"));
            htObjectsType.Add("radiobtn", new KnownRTC(CRunner.CRadioBtn, "CEnhancedRadioBtn"));
            htObjectsType.Add("savedialog", new KnownRTC(CRunner.CSaveDialog, "SaveFileDialog"));
            htObjectsType.Add("stack", new KnownRTC(CRunner.CStack, "Stack"));
            htObjectsType.Add("textbox", new KnownRTC(CRunner.CtextBox, "CEnhancedTextBox"));
            htObjectsType.Add("table", new KnownRTC(CRunner.CTable, "CEnhancedTable"));
            htObjectsType.Add("timer", new KnownRTC(CRunner.CTimer, "CEnhancedTimer"));

            // Splits the code pages into CRunner.lines; the second argument is true only for
            // smartphone builds.
            Form1.lw.BreakToLines(Form1.htCodePages, (type == "sp"),true);
            CRunner.globals.Arrays = new Hashtable();
            CRunner.globals.Reg = new Hashtable();
        }

        /// <summary>
        /// Writes CommonAppData\Tzor\1.rsp for csc in this order: framework references, embedded
        /// images, libraries, generated and support sources, extra code files, then the icon. A
        /// missing framework folder throws, which ends the build through Start's outer catch.
        /// </summary>
        private void CreateRSPFile(string type)
        {
            string z;
            StreamWriter sw;
            ArrayList hs;
            // The old file is deleted, and the writer is also opened with append false, so no
            // stale options survive.
            File.Delete(Path.Combine(Application.CommonAppDataPath, @"Tzor\1.rsp"));
            using (sw = new StreamWriter(Path.Combine(Application.CommonAppDataPath, @"Tzor\1.rsp"),
                false, System.Text.Encoding.UTF8))
            {
                // Device and smartphone builds reference Compact Framework assemblies. Desktop
                // builds use the full framework folder.
                if (type == "yad" || type == "sp")
                {
                    // Built from the Program Files folder; the SDK layout is fixed in the string.
                    z = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Microsoft.NET\SDK\CompactFramework\v2.0\WindowsCE\";
                    if (!Directory.Exists(z))
                    {
                        try
                        {
                            Process.Start("http://www.compiler-help.example/compiling.html");
                        }
                        catch
                        {
                        }
                        // Opening the help page is attempted first and any failure to open it is
                        // ignored; the exception is thrown either way.
                        throw new Exception("Cannot locate .Net Compact Framework 2.0 files.\n");
                    }
                    sw.WriteLine("/r:\"" + z + "System.Windows.Forms.DataGrid.dll\"");
                    if (addWindowsCEdll)
                    {
                        sw.WriteLine("/r:\"" + z + "Microsoft.WindowsCE.Forms.dll\"");
                    }
                }
                else
                {
                    // The Windows folder is taken as the parent of the System folder, e.g.
                    // C:\Windows\System32 becomes C:\Windows, and the framework path is appended
                    // to it.
                    z = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    z = z.Substring(0, z.LastIndexOf(@"\"));
                    z += @"\Microsoft.NET\Framework\v2.0.50727\";
                    if (!Directory.Exists(z))
                    {
                        try
                        {
                            Process.Start("http://www.compiler-help.example/compiling.html");
                        }
                        catch
                        {
                        }
                        throw new Exception("Cannot locate .Net Framework 2.0 files.\n");
                    }
                }
                // These references resolve against z, so device builds get the Compact Framework
                // copies and desktop builds the framework copies.
                sw.WriteLine("/r:\"" + z + "MSCorLib.dll\"");
                sw.WriteLine("/r:\"" + z + "System.dll\"");
                sw.WriteLine("/r:\"" + z + "System.Drawing.dll\"");
                sw.WriteLine("/r:\"" + z + "System.Windows.Forms.dll\"");
                sw.WriteLine("/r:\"" + z + "Microsoft.VisualBasic.dll\"");
                sw.WriteLine("/r:\"" + z + "System.XML.dll\"");
                sw.WriteLine("/r:\"" + z + "System.data.dll\"");
                // Extra references from LibrariesExceptions.txt are also resolved inside z.
                foreach (string s in alAdditionalReferences)
                {
                    sw.WriteLine("/r:\"" + z + s + "\"");
                }

                foreach (DictionaryEntry de in htEmbeddedImages)
                {
                    // Resource name is "b4p." plus the lower-cased file name with spaces turned
                    // into "~"; for example "My Pic.png" becomes "b4p.my~pic.png".
                    sw.WriteLine("/resource:\"" + Path.Combine(CRunner.b4pDir, (string)de.Key) + "\",b4p." + ((string)de.Key).ToLower(CRunner.cul).Replace(" ", "~"));
                }

                // The desktop include list is used for "mahshev"; every other kind uses the device
                // list.
                hs = (type == "mahshev")? frmInclude.alDesktop: frmInclude.alDevice;
                // Only entries ending in .dll are handled. A same-named .cs in the Libraries
                // folder is compiled in; otherwise the dll is referenced from the program folder.
                foreach (string file in hs)
                {
                    if (Path.GetExtension(file).ToLower(CRunner.cul) == ".dll")
                    {
                        // "Lib.dll" becomes "Lib.cs", looked up in the Libraries folder.
                        string dllfile = file.Replace(".dll", ".cs");
                        StreamReader sr;
                        string line;
                        if (File.Exists(Path.Combine(librariesFolder, dllfile)))
                        {
                            sr = new StreamReader(Path.Combine(librariesFolder, dllfile));
                            using (sr)
                            {
                                // The optional header is "//version: ..." on line one, then an
                                // optional "//unsafe", then any number of "//ref: file" lines.
                                // Without the version line, nothing further is read.
                                line = sr.ReadLine();
                                if (line.ToLower(CRunner.cul).StartsWith("//version: "))
                                {
                                    // Substring(2) drops the comment slashes, so the report shows
                                    // "Lib.dll - version: ...".
                                    alMerged.Add(file + " - " + line.Substring(2));
                                    line = sr.ReadLine();
                                    // A merged source that asks for unsafe code makes the whole
                                    // build use /unsafe.
                                    if (line.ToLower(CRunner.cul).StartsWith("//unsafe"))
                                    {
                                        compileUnsafe = true;
                                        line = sr.ReadLine();
                                    }
                                    // Each "//ref: " dependency is referenced from the Libraries
                                    // folder and listed as a file to distribute; Substring(7)
                                    // removes the "//ref: " prefix.
                                    while (line.ToLower(CRunner.cul).StartsWith("//ref: "))
                                    {
                                        string dependencie = line.Substring(7);
                                        sw.WriteLine("/r:\"" + Path.Combine(librariesFolder, dependencie) + "\"");
                                        alNotMerged.Add(dependencie);
                                        line = sr.ReadLine();
                                    }
                                }
                                else
                                    alMerged.Add(file);
                            }
                            // The library source itself is passed to csc as an input file, so it
                            // is merged into the output.
                            sw.WriteLine("\"" + Path.Combine(librariesFolder, dllfile) + "\"");
                        }
                        else
                        {
                            // Libraries without source must ship next to the executable, so they
                            // are reported and later copied from the Libraries folder if they are
                            // there.
                            alNotMerged.Add(file);
                            sw.WriteLine("/r:\"" + Path.Combine(CRunner.b4pDir, file) + "\"");
                        }
                    }
                }
                // The generated file is given by full path. The support sources are relative
                // names, resolved against the compiler's working directory, which Start sets to
                // the application's Tzor folder.
                sw.WriteLine("\"" + Application.CommonAppDataPath + @"\Tzor\Class1.cs" + "\"");
                sw.WriteLine("Other.cs");
                sw.WriteLine("CEnhancedForm.cs");
                sw.WriteLine("CEnhancedObject.cs");
                sw.WriteLine("CEnhancedTimer.cs");
                // Extra code files requested during translation, one input file per key.
                foreach (DictionaryEntry de in htAddCode)
                {
                    sw.WriteLine((string)de.Key);
                    // Smartphone builds that include OpenFileDialog.cs also need a fixed set of
                    // resource files for it.
                    if (type == "sp" && (string)de.Key == "OpenFileDialog.cs")
                    {
                        sw.WriteLine("/resource:OpenNETCF.Windows.Forms.FileListDialog.resources");
                        sw.WriteLine("/resource:OpenNETCF.Windows.Forms.FolderBrowserForm.resources");
                        sw.WriteLine("/resource:B4PSP.Card.gif");
                        sw.WriteLine("/resource:B4PSP.Device.gif");
                        sw.WriteLine("/resource:B4PSP.Folder.gif");
                    }

                }

                // The icon becomes the Win32 icon; desktop builds also embed it as a resource.
                if (Form1.iconFile != "")
                {
                    sw.WriteLine("/win32icon:\"" + Form1.iconFile + "\"");
                    // Only the desktop kind embeds the icon a second time.
                    if (type == "mahshev")
                    {
                        sw.WriteLine("/resource:\"" + Form1.iconFile + "\"");
                    }
                }

            }
        }

        /// <summary>
        /// Full build: generate Class1.cs, write the response file, run csc, then either save the
        /// output under a user-chosen name or report the first compiler error at its source line.
        /// Translation exceptions are caught at the end and shown with the last line reached.
        /// </summary>
        public void Start(string type)
        {


            try
            {
                // The template overwrites any earlier Class1.cs and is then opened for appending.
                // Text written next completes a class, a method and a try block that the template
                // leaves open.
                File.Copy(Path.Combine(CReturnPath.AppPath(), "Tzor\\Class1.c"), Path.Combine(Application.CommonAppDataPath, @"Tzor\Class1.cs"), true);
                using (StreamWriter sw = new StreamWriter(Path.Combine(Application.CommonAppDataPath, @"Tzor\Class1.cs"), true, Encoding.UTF8))
                {
                    // "yad2" is a device build whose output is compiled as a library behind a
                    // launcher; from here on it is treated as "yad".
                    if (type == "yad2")
                    {
                        forceQVGA = true;
                        type = "yad";
                    }
                    // The field must be set before LoadExceptions and FixFullName, which both
                    // branch on it.
                    this.type = type;
                    // Class and object tables from a previous build are emptied, not replaced.
                    if (CRunner.htClassInfo != null)
                        CRunner.htClassInfo.Clear();
                    if (CRunner.CObject.htShemotAzamim != null)
                        CRunner.CObject.htShemotAzamim.Clear();
                    CRunner.htControls = new Hashtable();
                    // Order matters: include lists are loaded before LoadExceptions searches them,
                    // and assemblies are loaded before Initialize tokenizes the pages.
                    Form1.LoadIncludeFiles(type);
                    LoadExceptions();
                    CRunner.LoadAssemblies();
                    Initialize();

                    CMehader mh;
                    global.Append("private string[] " + args + " = null;\r\n");

                    // Desktop executables get the designer screen size, and the icon file name
                    // when one is set, in initialize().
                    if (type == "mahshev")
                    {
                        init.Append("screenX = " + CRunner.screenX.ToString(CRunner.cul) + ";\r\n");
                        init.Append("screenY = " + CRunner.screenY.ToString(CRunner.cul) + ";\r\n");
                        if (Form1.iconFile != "")
                        {
                            init.Append("icon = @\"" + Path.GetFileName(Form1.iconFile) + "\";\r\n");
                        }
                    }
                    CRunner.returnObject = null;

                    CRunner.htStreams = new Hashtable(0);
                    // Each page's design text is passed through CMehader into an in-memory stream;
                    // the stream's contents are not used afterwards.
                    if (type == "sp")
                    {
                        mh = new CMehader(Form1);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (BinaryWriter bw = new BinaryWriter(ms))
                            {
                                foreach (DictionaryEntry de in Form1.htCodePages)
                                {
                                    CCodePage cp = (CCodePage)de.Value;
                                    mh.HidurMeazev(bw, cp.pageDesignText, true);
                                }
                            }
                        }
                    }
                    // For every page, its objects are appended to objectsText and its designer
                    // text is translated, with currentModule set to "_page_" so names are
                    // qualified by that module.
                    foreach (DictionaryEntry de in Form1.htCodePages)
                    {

                        CCodePage cp = (CCodePage)de.Value;
                        // Each object becomes a line such as "_main_obj1:ClassName"; TzorObjects
                        // splits these lines again on CRLF.
                        foreach (DictionaryEntry de2 in cp.htObjects)
                            CRunner.objectsText += "_" + cp.nameToLower + "_" + de2.Key.ToString() + ":" + ((ObjectsUI)de2.Value).className + "\r\n";
                        CRunner.currentModule = "_" + cp.nameToLower + "_";
                        TzorDesigner(cp.pageDesignText);
                    }
                    // Runs after every page, so all object lines are gathered before any object
                    // code is written.
                    TzorObjects();
                    Place place2 = new Place(1, -1);

                    // Statements inside the template's entry method: keep args, run initialize()
                    // and _globals(), then call the main module's app_start sub.
                    sw.WriteLine(args + " = args;");

                    sw.WriteLine("initialize();");
                    sw.WriteLine("_globals();");

                    sw.WriteLine("_" + CRunner.FixModuleNames("app_start", Form1.MainName.ToLower(CRunner.cul)) + "();");
                    // Closes the template's try with a catch that shows a load error, then closes
                    // the entry method.
                    sw.Write("if (shownForm != null) Application.Run(shownForm);\r\n}\r\ncatch (Exception ex)\r\n{\r\nMessageBox.Show(\"Error loading program.\\n\" + ex.Message,\"Basic4ppc\", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);\r\n}\r\n}\r\n");
                    string sub;
                    // The globals sub is written first with globalsSub set, so its variables
                    // become class fields in global instead of locals.
                    globalsSub = true;
                    // _globals returns "" like every generated sub; its body comes from TzorYehida
                    // with no signature or try wrapper.
                    sw.Write("private string _globals() {\r\n");
                    foreach (DictionaryEntry de in CRunner.htSubs)
                    {
                        sub = (string)de.Key;
                        // Module prefixes are removed before comparing, so any module's "globals"
                        // sub is folded into _globals.
                        if (CRunner.UnfixModuleNames(sub) == "globals")
                            TzorYehida((Place)de.Value, sw, (string)de.Key);
                    }
                    sw.Write("return \"\";}\r\n");
                    globalsSub = false;
                    // Every other sub gets its own private method. Writing the signatures also
                    // inserts delegate registrations into init.
                    foreach (DictionaryEntry de in CRunner.htSubs)
                    {
                        sub = (string)de.Key;
                        if (CRunner.UnfixModuleNames(sub) != "globals")
                            TzorYehida((Place)de.Value, sw, (string)de.Key);
                    }
                    // initialize() is written after all subs so that the registrations inserted by
                    // sub signatures are included.
                    sw.Write("private void initialize()\r\n{\r\n");

                    sw.Write(init);
                    sw.Write("\r\n}\r\n");
                    // Fields come last; "}}" then closes the class and namespace opened by the
                    // template.
                    sw.Write(global);
                    sw.Write("}}");
                    sw.Close();
                    // Removes the shared-property keys that Initialize added, leaving the table as
                    // it was before the build.
                    CRunner.htSharedProperties.Remove("image");
                    CRunner.htSharedProperties.Remove("checked");
                    CRunner.htSharedProperties.Remove("ignorekey");
                    CRunner.htSharedProperties.Remove("selectionlength");
                    CRunner.htSharedProperties.Remove("selectionstart");
                    CRunner.htSharedProperties.Remove("scrolltocaret");
                    CRunner.htSharedProperties.Remove("multiline");
                    CRunner.htSharedProperties.Remove("loadpicture");
                    // The response file needs the final type, the extra references and the
                    // merged-library flags gathered during translation.
                    CreateRSPFile(type);




                    // Compiles with csc from the framework folder. The compiler runs with the Tzor
                    // folder as working directory so the relative support sources resolve.
                    Process myProcess = new Process();
                    myProcess.StartInfo.WorkingDirectory = Path.Combine(CReturnPath.AppPath(), "Tzor");
                    // The old output is deleted so that the file existing after compilation means
                    // success.
                    File.Delete(Path.Combine(Application.CommonAppDataPath, @"Tzor\1.exe"));
                    // Same Windows-folder derivation as CreateRSPFile, e.g. C:\Windows\System32
                    // becomes C:\Windows.
                    string NetFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    NetFolder = NetFolder.Substring(0, NetFolder.LastIndexOf(@"\"));
                    NetFolder += @"\Microsoft.NET\Framework\v2.0.50727\";
                    if (!File.Exists(NetFolder + "csc.exe"))
                    {
                        try
                        {
                            Process.Start("http://www.compiler-help.example/compiling.html");
                        }
                        catch
                        {
                        }
                        throw new Exception("Cannot locate .Net Framework 2.0 files.\n");
                    }
                    // The desktop csc also compiles device builds; /nostdlib with the response
                    // file's references selects the Compact Framework assemblies.
                    myProcess.StartInfo.FileName = NetFolder + "csc.exe";
                    // compileUnsafe can only be set while CreateRSPFile reads library headers,
                    // which is why that call comes first.
                    string unsafeStr = "";
                    if (compileUnsafe)
                        unsafeStr = "/unsafe ";
                    // Desktop builds define DESKTOP and target x86 winexe. Device builds define
                    // DEVICE, add SIP when the Windows CE forms dll is referenced, and become a
                    // library under forceQVGA. The output file is named 1.exe in every case.
                    if (type == "mahshev")
                    {
                        myProcess.StartInfo.Arguments = unsafeStr + "/o /noconfig /nostdlib /platform:x86 /nologo /target:winexe /out:\"" + Application.CommonAppDataPath + "\\Tzor\\1.exe" + "\" /define:DESKTOP " + "@\"" + Application.CommonAppDataPath + "\\Tzor\\1.rsp\"";
                    }
                    else
                    {
                        string targetStr = "winexe";
                        if (forceQVGA)
                            targetStr = "library";
                        myProcess.StartInfo.Arguments = unsafeStr + "/o /noconfig /nostdlib /nologo /target:" + targetStr + " /out:\"" + Application.CommonAppDataPath + "\\Tzor\\1.exe" + "\" /define:DEVICE " + "@\"" + Application.CommonAppDataPath + "\\Tzor\\1.rsp\"";
                        if (addWindowsCEdll)
                            myProcess.StartInfo.Arguments += " /define:SIP";
                    }
                    myProcess.StartInfo.UseShellExecute = false;
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    myProcess.StartInfo.RedirectStandardOutput = true;
                    myProcess.Start();
                    // Standard output is read to the end before WaitForExit, so a full output pipe
                    // cannot block the compiler while this method waits.
                    string str = myProcess.StandardOutput.ReadToEnd();
                    myProcess.WaitForExit();
                    // The presence of 1.exe is the success test; otherwise csc's output is parsed
                    // for an error.
                    if (File.Exists(Path.Combine(Application.CommonAppDataPath, @"Tzor\1.exe")))
                    {
                        myProcess.Close();
                        Form1.saveFileDialog1.Filter = "*.EXE|*.exe";
                        // When the program folder is known, the dialog proposes the source file
                        // name with .exe in that folder.
                        if (CRunner.b4pDir != "")
                        {
                            Form1.saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(Form1.fileName) + ".exe";
                            Form1.saveFileDialog1.InitialDirectory = CRunner.b4pDir;
                        }
                        // Cancelling the save dialog ends the build silently, leaving the compiled
                        // file in the Tzor folder.
                        if (Form1.saveFileDialog1.ShowDialog() == DialogResult.Cancel)
                            return;
                        // The compiled library is saved as name.dll, a config is copied from
                        // "deviceconfig" to name.exe.config, and the stock "qvga" file becomes
                        // name.exe. Both extra files are listed for distribution.
                        if (forceQVGA)
                        {
                            string fName = Path.GetFileNameWithoutExtension(Form1.saveFileDialog1.FileName);
                            File.Copy(Path.Combine(Application.CommonAppDataPath, @"Tzor\1.exe"), Path.Combine(Path.GetDirectoryName(Form1.saveFileDialog1.FileName), fName + ".dll"), true);
                            File.Copy(Path.Combine(CReturnPath.AppPath(), "deviceconfig"), Form1.saveFileDialog1.FileName + ".config", true);
                            try
                            {
                                // Both timestamps on the copied config are set to now; a failure
                                // here is ignored.
                                File.SetCreationTime(Form1.saveFileDialog1.FileName + ".config", DateTime.Now);
                                File.SetLastWriteTime(Form1.saveFileDialog1.FileName + ".config", DateTime.Now);
                            }
                            catch
                            {
                            }
                            File.Copy(Path.Combine(CReturnPath.AppPath(), "qvga"), Form1.saveFileDialog1.FileName, true);
                            alNotMerged.Add(fName + ".dll");
                            alNotMerged.Add(fName + ".exe.config");
                            // With an icon set, CMehader writes 16 and 32 pixel versions into the
                            // copied launcher executable.
                            if (Form1.iconFile != "")
                            {
                                mh = new CMehader(Form1);
                                using (FileStream fs = new FileStream(Form1.saveFileDialog1.FileName, FileMode.Open))
                                {
                                    mh.ShmorSemel(fs, 16, true);
                                    mh.ShmorSemel(fs, 32, true);
                                }
                            }
                        }
                        else
                        {
                            // A plain build copies the output directly. Any config left by an
                            // earlier library-style build with the same name is deleted.
                            File.Copy(Path.Combine(Application.CommonAppDataPath, @"Tzor\1.exe"), Form1.saveFileDialog1.FileName, true);
                            if (File.Exists(Form1.saveFileDialog1.FileName + ".config")) File.Delete(Form1.saveFileDialog1.FileName + ".config");
                        }

                        string sType;
                        // The build kind is mapped to a display word for the message: "mahshev" is
                        // Desktop, "yad" is Device, anything else is Smartphone.
                        if (type == "mahshev")
                        {
                            sType = "Desktop";
                        }
                        else if (type == "yad")
                        {
                            sType = "Device";
                        }
                        else
                        {
                            sType = "Smartphone";
                        }
                        string mergedFiles = "";
                        string notMergedFiles = "";
                        if (alMerged.Count > 0)
                        {
                            mergedFiles = "\n\nThe following libraries were merged in the executable:";
                            foreach (string s in alMerged)
                            {
                                mergedFiles += "\n" + s;
                            }
                        }
                        if (alNotMerged.Count > 0)
                        {
                            // Files are copied only if they exist in the Libraries folder and are
                            // not already in the target folder. Copy failures are ignored, but the
                            // file is still listed.
                            notMergedFiles = "\n\nThe following libraries should be distributed with the executable:\n(Files were copied to the target folder)";
                            string targetPath = Path.GetDirectoryName(Form1.saveFileDialog1.FileName);
                            foreach (string s in alNotMerged)
                            {
                                notMergedFiles += "\n" + s;
                                try
                                {
                                    if (File.Exists(Path.Combine(librariesFolder, s)) && !File.Exists(Path.Combine(targetPath, Path.GetFileName(s))))
                                        File.Copy(Path.Combine(librariesFolder, s), Path.Combine(targetPath, Path.GetFileName(s)), true);
                                }
                                catch
                                {
                                }
                            }
                        }

                        MessageBox.Show(sType + " executable compiled successfully." + mergedFiles + notMergedFiles, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // Only desktop builds can be launched after compiling, using the form's
                        // command line.
                        if (Form1.mnuRunAfter.Checked && type == "mahshev")
                        {
                            myProcess.StartInfo.Arguments = Form1.commandLine;
                            myProcess.StartInfo.FileName = Form1.saveFileDialog1.FileName;
                            myProcess.Start();
                        }
                    }
                    else
                    {
                        // The first output line containing "error" is taken as the error to
                        // report.
                        using (StringReader sr = new StringReader(str))
                        {
                            string line;
                            while ((line = sr.ReadLine()) != null)
                            {
                                if (line.IndexOf("error") > -1)
                                    break;
                            }
                            // The generated source is reread to find which program line produced
                            // the compiler error.
                            using (StreamReader stReader = new StreamReader(Path.Combine(Application.CommonAppDataPath, @"Tzor\class1.cs"), Encoding.UTF8))
                            {
                                // csc reports errors as "file(line,col): error CSnnnn: text"; for
                                // "Class1.cs(120,5): ..." the number parsed between "(" and "," is
                                // 120.
                                int tzorN = line.IndexOf("(");
                                string errMessage = line;
                                try
                                {
                                    int errorLine = int.Parse(line.Substring(tzorN + 1, line.IndexOf(",", tzorN) - tzorN - 1), CRunner.cul);
                                    tzorN = 1;
                                    while (tzorN < errorLine - 20)
                                    {
                                        stReader.ReadLine();
                                        tzorN++;
                                    }
                                    int sourceLine = 0;
                                    string pageName = "";
                                    while (tzorN < errorLine)
                                    {
                                        string sourceText = stReader.ReadLine();
                                        int marker = sourceText.IndexOf("//~");
                                        // The last "//~" marker seen before the error wins. A
                                        // marker followed later on its line by ";" is ignored.
                                        if (marker > -1 && sourceText.IndexOf(";", marker + 1) == -1)
                                        {
                                            // A marker "//~12:main" gives sourceLine 12 and
                                            // pageName "main".
                                            int k = sourceText.IndexOf(":", marker + 3);
                                            sourceLine = int.Parse(sourceText.Substring(marker + 3, k - marker - 3), CRunner.cul);
                                            pageName = sourceText.Substring(k + 1, sourceText.Length - k - 1);
                                        }
                                        tzorN++;
                                    }
                                    // Keeps the text after the second colon. In "Class1.cs(120,5):
                                    // error CS0103: The name..." that is the compiler's own
                                    // message.
                                    errMessage = "Error message: " + line.Substring(line.IndexOf(":", line.IndexOf(":") + 1) + 1);
                                    if (sourceLine > 0)
                                    {
                                        // The editor page and caret are set through Invoke so the
                                        // text box update runs on the form's thread.
                                        Form1.UpdateTextBox1OnErrorPage = (CCodePage)Form1.htCodePages[pageName];
                                        Form1.UpdateTextBox1OnErrorSelection = ((Line)CRunner.lines[sourceLine]).index - 1;
                                        Form1.Invoke(Form1.doUpdateTextBox1OnError);
                                        // Line numbers are shown as displayLine, and tabs are
                                        // removed from the quoted source line.
                                        errMessage += "\r\nLine number: " + ((Line)CRunner.lines[sourceLine]).displayLine.ToString(CRunner.cul) + "\r\nLine: " + ((Line)CRunner.lines[sourceLine]).text.Replace("\t", "");
                                    }
                                }
                                catch { }
                                finally
                                {
                                    // Parse failures are swallowed above, so this message always
                                    // appears, falling back to the raw compiler line when mapping
                                    // fails.
                                    myProcess.Close();
                                    MessageBox.Show("Error compiling program.\r\n" + errMessage, "External compiler error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Translation errors arrive here; lastLine - 1 is the index of the last line whose
                // marker was written, the one being translated.
                String sError = "\r\nError message: " + e.Message;
                if (lastLine > 0)
                {
                    sError += "\r\nLine number: " + ((Line)CRunner.lines[lastLine - 1]).displayLine.ToString(CRunner.cul) + "\r\nLine: " + ((Line)CRunner.lines[lastLine - 1]).text.Replace("\t", "");
                    // Moves the editor to the failing line's page and position before the message
                    // box appears.
                    Form1.UpdateTextBox1OnErrorPage = ((Line)CRunner.lines[lastLine - 1]).page;
                    Form1.UpdateTextBox1OnErrorSelection = ((Line)CRunner.lines[lastLine - 1]).index  - 1;
                    Form1.Invoke(Form1.doUpdateTextBox1OnError);
                }
                MessageBox.Show("Error compiling program." + sError, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one sub as a private string method: signature, translated body, then declarations
        /// for its locals and a try/catch. In the globals sub, locals go to class fields and the
        /// body is written raw. Place must point at the sub header's name word.
        /// </summary>
        private void TzorYehida(Place place, StreamWriter sw, string sub)
        {
            // The "_" prefix is the same one controls get, so a control named like the sub would
            // clash in the generated code.
            if (CRunner.htControls.Contains("_" + sub))
                throw new Exception("A Control and a Sub cannot share the same name: " + sub);
            // The body is built into a separate buffer so that local declarations can be written
            // before it.
            StringBuilder data = new StringBuilder();
            htLocals.Clear();
            string shgiaaSignature = null;
            // The globals body is written straight into _globals, whose header Start has already
            // emitted.
            if (!globalsSub)
                sw.Write(RequiredDLL(ref place,out shgiaaSignature));
            // Positions at the start of the line after the header; WordI -1 lets TzorCode's first
            // increment reach word 0 and write the line marker.
            place.WordI = -1;
            place.LineI = place.LineI + 1;
            errorLabels = new ArrayList();
            preError = "";
            string varShmot = "";
            // With StopAtEndOfLine false, TzorCode keeps translating line after line until it
            // reaches a terminating word.
            TzorCode(ref place, true, data, false);
            int i = 0;
            foreach (DictionaryEntry de in htLocals)
            {
                string s = de.Key.ToString();
                // Entries marked 2 are parameters, which already appear in the signature.
                if ((int)de.Value < 2)
                {
                    if (globalsSub)
                        global.Append("string " + s + " = \"\";\r\n");
                    else
                        sw.Write("string " + s + " = \"\";\r\n");
                    // Each local gets the index of its position in varShmot, and the restore
                    // statement is prepended. For locals a then b: varShmot "var_a,var_b," and
                    // preError restores b from localVars[1] before a from localVars[0].
                    preError = s + " = localVars[" + (i++) + "];\r\n" + preError;
                    varShmot += s + ",";
                }
            }
            // Reset so the next sub's first line gets its marker again.
            lastLine = 0;
            if (globalsSub)
                sw.Write(data);
            else
            {
                // When the body raised errorLabelNumber, the method declares localerr and, on
                // entry with err<sub> above zero, restores its locals from localVars before
                // running the body again.
                if (errorLabelNumber > 0)
                {
                    sw.Write("int localerr = 0;\r\n");
                    sw.Write("try {\r\n");
                    sw.Write("if (err" + subName + ">0)\r\n" + "{\r\n");
                    sw.Write(preError);
                    sw.Write("}\r\n");
                }
                else
                    sw.Write("try {\r\n");
                sw.Write(data);
                sw.Write("return \"\";");
                // Without error labels, any exception is shown by ShowError under this sub's name;
                // the "app_start" placeholder is replaced by subName.
                if (errorLabelNumber == 0)
                    sw.Write(("}\r\ncatch (Exception ex)\r\n" + "{\r\n    ShowError(ex, \"app_start\");\r\n    return \"\";\r\n" + "}" + "}\r\n").Replace("app_start", subName));
                else
                {
                    // Drops the trailing comma so the list fits inside "new string[] {...}".
                    if (varShmot.Length > 0)
                        varShmot = varShmot.Remove(varShmot.Length - 1, 1);
                    // With error labels, an exception seen while localerr is set stores the
                    // exception, records localerr in err<sub>, saves the locals into localVars and
                    // returns a call to this same sub with its parameters. Other exceptions go to
                    // ShowError.
                    sw.Write("}\r\ncatch (Exception ex)\r\n" + "{\r\n\tif (localerr > 0)\r\n" + "{\r\nlastError = ex;\r\nerr" + subName + " = localerr; \r\nlocalVars = new string[] {" + varShmot + "};\r\nreturn  " + shgiaaSignature + (";\r\n}\r\n\telse\r\n" + "{\r\nShowError(ex, \"app_start\");\r\nreturn \"\";\r\n}\r\n" + "}" + "}\r\n").Replace("app_start", subName));
                }
            }
        }

        /// <summary>
        /// Reads LibrariesExceptions.txt if it exists. "1:lib:Prefix-&gt;Replacement" lines fill
        /// htExceptions; "2:lib:file" adds a reference for non-desktop builds and "3:lib:file" for
        /// desktop builds. Every line takes effect only when lib is in frmInclude.alDesktop.
        /// </summary>
        private void LoadExceptions()
        {
            string path = Path.Combine(CReturnPath.AppPath(), "LibrariesExceptions.txt");
            if (!File.Exists(path))
                return;
            using (StreamReader sr = new StreamReader(path))
            {
                // The same case-insensitive comparer sorts and searches the list; BinarySearch
                // needs a list sorted with that comparer.
                if (CRunner.caseNotCompare == null)
                    CRunner.caseNotCompare = new CaseInsensitiveComparer(CRunner.cul);
                frmInclude.alDesktop.Sort(CRunner.caseNotCompare);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // "1:lib.dll:Alpha->Beta" maps prefix "Alpha" to "Beta". The library name sits
                    // between the first two colons.
                    if (line.StartsWith("1:"))
                    {
                        int k = line.IndexOf(":", 2);
                        String s = line.Substring(2, k - 2);
                        if (frmInclude.alDesktop.BinarySearch(s, CRunner.caseNotCompare) > -1)
                        {
                            int l = line.IndexOf("->");
                            // Add throws if two lines give the same prefix.
                            htExceptions.Add(line.Substring(k + 1, l - k - 1), line.Substring(l + 2, line.Length - l - 2));
                        }
                    }
                    else if (line.StartsWith("2:"))
                    {
                        int k = line.IndexOf(":", 2);
                        String s = line.Substring(2, k - 2);
                        // Type 2 lines apply to every kind except "mahshev"; duplicate paths are
                        // added once.
                        if (type != "mahshev")
                        {
                            if (frmInclude.alDesktop.BinarySearch(s, CRunner.caseNotCompare) > -1)
                            {
                                string path2 = line.Substring(k + 1);
                                if (alAdditionalReferences.IndexOf(path2) == -1)
                                    alAdditionalReferences.Add(path2);
                            }
                        }
                    }
                    else if (line.StartsWith("3:"))
                    {
                        int k = line.IndexOf(":", 2);
                        String s = line.Substring(2, k - 2);
                        // Type 3 lines apply only to desktop builds.
                        if (type == "mahshev")
                        {
                            if (frmInclude.alDesktop.BinarySearch(s, CRunner.caseNotCompare) > -1)
                            {
                                string path2 = line.Substring(k + 1);
                                if (alAdditionalReferences.IndexOf(path2) == -1)
                                    alAdditionalReferences.Add(path2);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Writes a sub header and declares its parameters. Word 1 is the sub name and KeyWord
        /// holds minus the parameter count. Header [sub, Foo, a, b] with KeyWord -2 gives "private
        /// string _Foo(string var_a,string var_b){" and the call form "_Foo(var_a,var_b)".
        /// </summary>
        private string WriteSubSignature(ref Place place,out string subSignature,out string errorSubSignature)
        {
            Word w = CRunner.GetWord(place.LineI, place.WordI);
            int k = 1;
            string signature = "";
            string errorSignature = "";
            // The "_" prefix is written back into the shared Word, so later reads of this token
            // see the prefixed name.
            w.Value = "_" + w.Value;
            if (w.KeyWord < 0)
            {
                // Parameters start at word 2; k is pre-incremented from 1. Each is marked 2 in
                // htLocals so TzorYehida does not redeclare it.
                for (int j = 0; j < -w.KeyWord; j++)
                {
                    place.WordI = place.WordI + 1;
                    Word w2 = (Word)CRunner.GetWord(place.LineI, ++k);
                    w2.Value = FixVariableName(w2.Value);
                    htLocals.Add(w2.Value, 2);
                    // k is 2 for the first parameter, so later ones get the leading comma.
                    if (k > 2)
                    {
                        signature += ",string " + w2.Value;
                        errorSignature += "," + w2.Value;
                    }
                    else
                    {
                        signature += "string " + w2.Value;
                        errorSignature += w2.Value;
                    }
                }
                place.WordI = place.WordI + 1;
            }
            // Only subs with zero or one parameter are registered in htSubs, through a del0 or
            // del1 delegate; the registration goes to the front of initialize().
            if (w.KeyWord >= -1)
            {
                init.Insert(0, "htSubs.Add(\"" + w.Value + "\", new del" + (-w.KeyWord) + "(" + w.Value + "));\r\n");
            }
            subName = w.Value;
            errorLabelNumber = 0;
            // The error form lists bare parameter names; the catch block uses it to call the sub
            // again.
            subSignature = w.Value + "(" + signature + ")";
            errorSubSignature = w.Value + "(" + errorSignature + ")";
            return "private string " + subSignature + "{\r\n";
        }

        /// <summary>
        /// Translates one expression and stops at the end of the current line.
        /// </summary>
        public void TzorCode(ref Place place, bool rString, StringBuilder data)
        {
            TzorCode(ref place, rString, data, true);
        }

        /// <summary>
        /// Recursive translator. It walks words from place, appending a string-typed C# expression
        /// when rString is true or a double-typed one when false. When it stops on an unconsumed
        /// word it steps WordI back, so the caller's next increment sees that word. With
        /// StopAtEndOfLine false it writes ";" after each line and moves on until a terminating
        /// word.
        /// </summary>
        public void TzorCode(ref Place place, bool rString, StringBuilder data, bool StopAtEndOfLine)
        {
            Line l;
            Word w;
            Word w2;
            // Parenthesis depth within this call; a ")" that takes it below zero belongs to the
            // caller and ends the expression.
            int eParanthesis = 0;
            // Position in data where the last operand started. In string mode an arithmetic
            // operator cuts data back to here and retranslates numerically.
            int eString = 0;
            // Word index of that same operand, used to rewind place for the numeric retranslation.
            int placeWordIndex = 0;
            // Used to detect that nothing was written yet, for an empty string result or a unary
            // minus.
            int startDataLength = data.Length;
            while (place.LineI < CRunner.lines.Count)
            {

                l = (Line)CRunner.lines[place.LineI];
                CCodePage page = l.page;
                objectType = "";
                // Stops before the last word because the index is incremented before it is read.
                while (place.WordI < (l.words.Count - 1))
                {
                    // At the start of a line not yet marked, writes "//~number:page". Start's
                    // error mapping relies on these markers, and lastLine follows them.
                    if (lastLine <= place.LineI && place.WordI < 0)
                    {
                        data.Append("//~" + l.number.ToString(CRunner.cul) + ":" + l.page.nameToLower + "\r\n");
                        lastLine = place.LineI + 1;
                        if (ArrayList.Synchronized(page.alBreakLines).Contains(((Line)CRunner.lines[place.LineI]).displayLine))
                            lastLine = place.LineI + 1;
                    }
                    // Words are always consumed by incrementing first; every early return steps
                    // back to undo this.
                    place.WordI = place.WordI + 1;
                    w = (Word)l.words[place.WordI];
                    // A terminating word ends the expression without being consumed. An empty
                    // string-mode result becomes "" so the generated code still has a value.
                    if (w.sugMila == Word.SugMila.Klali)
                    {
                        if (rString && data.Length == startDataLength)
                        {
                            data.Append("\"\"");
                        }
                        place.WordI = place.WordI - 1;
                        return;
                    }
                    else if (w.sugMila == Word.SugMila.Mahrozet || w.sugMila == Word.SugMila.Mispar)
                    {
                        // Literals are copied as they are: @"text" in string mode, or with a "d"
                        // suffix in numeric mode, so 5 becomes 5d.
                        placeWordIndex = place.WordI;
                        eString = data.Length;
                        if (rString)
                            data.Append("@\"" + w.Value + "\"");
                        else
                            data.Append(w.Value + "d");
                    }
                    else if (w.sugMila == Word.SugMila.Peula)
                    {
                        // "&" is string concatenation. In numeric mode it ends the numeric part so
                        // the string-mode caller can continue.
                        if (w.Value == "&")
                        {
                            if (rString)
                            {
                                eString = data.Length;
                                placeWordIndex = place.WordI;
                                data.Append("+");
                            }
                            else
                            {
                                place.WordI = place.WordI - 1;
                                return;
                            }
                        }
                        else
                        {
                            // In string mode "(" is not counted because it is handled by the
                            // numeric retranslation below; a bare ")" therefore ends a string
                            // expression at once.
                            if (w.Value == "(" && rString == false)
                                eParanthesis++;
                            else if (w.Value == ")")
                                eParanthesis--;
                            // An unmatched ")" is left for the caller, e.g. to close an argument
                            // list or an inserted exponent.
                            if (eParanthesis < 0)
                            {
                                place.WordI = place.WordI - 1;
                                return;
                            }
                            if (rString == false)
                            {
                                // Arithmetic symbols pass through. A leading minus gets a 0
                                // prefix, so "-x" becomes "0-x" and "(-3" becomes "(0-3d".
                                if ("-+/*()".IndexOf(w.Value) > -1)
                                {
                                    if (w.Value == "-")
                                    {
                                        if (data.Length == startDataLength || data[data.Length - 1] == '(')
                                            data.Append("0");
                                    }
                                    data.Append(w.Value);
                                }
                                else if (w.Value == "mod")
                                {
                                    // The "mod" keyword maps to C#'s % operator.
                                    data.Append("%");
                                }
                                else if (w.Value == "^")
                                {
                                    // Power becomes multiplication by a DDouble built from the
                                    // exponent. A ")" word is inserted after the exponent's
                                    // operand to stop the recursive call, and a "(" is inserted in
                                    // data before the base. "1+2^3" gives "1d+(2d*new
                                    // DDouble(3d))".
                                    int depth = 0;
                                    int j;
                                    // Scans forward at depth 0 for the first operator or
                                    // terminating word and places the stopping ")" before it.
                                    for (j = place.WordI + 1; j < l.words.Count; j++)
                                    {
                                        w2 = (Word)l.words[j];
                                        if (w2.Value == "(")
                                            depth++;
                                        else if (w2.Value == ")")
                                            depth--;
                                        if (depth <= 0)
                                        {
                                            if (w2.sugMila == Word.SugMila.Peula || w2.sugMila == Word.SugMila.Klali)
                                            {
                                                l.words.Insert(j, new Word(Word.SugMila.Peula, ")", 0, 0));
                                                break;
                                            }

                                        }
                                    }
                                    // No operator follows the exponent, so the ")" goes at the end
                                    // of the line.
                                    if (j == l.words.Count)
                                    {
                                        l.words.Insert(j, new Word(Word.SugMila.Peula, ")", 0, 0));
                                    }
                                    // Scans the generated text backwards for the start of the
                                    // base. It stops at a depth-0 comparison, a newline, or an
                                    // unmatched "(".
                                    int i = data.Length - 1;
                                    depth = 0;
                                    bool inserting = false;
                                    while (i >= 0)
                                    {
                                        if ("+-/*^()<>=".IndexOf(data[i]) > -1)
                                        {
                                            if (depth == 0 &&
                                                (data[i] == '<' ||
                                                data[i] == '>' ||
                                                data[i] == '='))
                                                break;
                                            if (data[i] == ')')
                                                depth++;
                                            else if (data[i] == '(')
                                                depth--;
                                            else if (depth == 0)
                                            {
                                                // The "*" of an earlier "*new DDouble(" is skipped,
                                                // so chained powers extend the same base instead of
                                                // splitting it.
                                                if (data[i] == '*' && data.Length > i + 12 && data.ToString(i + 1, 12) == "new DDouble(")
                                                {
                                                }
                                                else
                                                {
                                                    // "(" goes right after the depth-0 operator;
                                                    // inserting records that a matching ")" is needed.
                                                    data.Insert(i + 1, "(");
                                                    inserting = true;
                                                    break;
                                                }
                                            }
                                            if (depth < 0)
                                                break;
                                        }
                                        if (data[i] == '\n')
                                            break;
                                        i--;
                                    }
                                    data.Append("*new DDouble(");
                                    // Translates the exponent until the inserted ")" makes
                                    // eParanthesis negative; that word is then removed from the
                                    // token list.
                                    TzorCode(ref place, false, data, true);
                                    l.words.RemoveAt(place.WordI + 1);
                                    data.Append(")");
                                    if (inserting)
                                        data.Append(")");
                                }
                            }
                            else
                            {
                                // An arithmetic operator in string mode means the operand just
                                // written must be numeric. Its text is removed from data and place
                                // is rewound to it, so the whole arithmetic run is retranslated
                                // inside "(...).ToString(cul)". "(" and a leading sign start
                                // numeric mode directly.
                                if (!(w.Value == "(" || (w.Value == "-" && eString == 0) || (w.Value == "+" && eString == 0)))
                                {
                                    // An operator with no preceding operand to rewind to is
                                    // reported as a syntax error.
                                    if (eString == 0)
                                        throw new Exception("Syntax error.");
                                    data.Remove(eString, data.Length - eString);
                                    place.WordI = placeWordIndex;
                                }
                                data.Append("(");
                                // Steps back so the recursive call rereads the operand, or the "("
                                // or sign, in numeric mode.
                                place.WordI = place.WordI - 1;
                                TzorCode(ref place, false, data, true);
                                // The numeric result is turned back into a culture-specific string
                                // for the string expression.
                                data.Append(").ToString(cul)");
                            }
                        }
                    }
                    else if (w.sugMila == Word.SugMila.Pakad)
                    {
                        // A control reference: the name gets "_" and the Assign bit says whether a
                        // value is being set.
                        placeWordIndex = place.WordI;
                        eString = data.Length;
                        w.Value = "_" + w.Value;
                        bool assign = ((w.KeyWord & (int)CConstants.Assign) == (int)CConstants.Assign);
                        // Objects created at run time (from FindRuntimeControls) are found first
                        // and cast to their known type. Designer controls use their own
                        // translator. Anything else may use only shared properties through a
                        // Control cast.
                        if (htKnownRTC.Contains(w.Value))
                        {
                            KnownRTC krtc = (KnownRTC)htKnownRTC[w.Value];
                            krtc.Class.TzorProperty(data, ref place, rString, "((" + krtc.Type + ")htControls[\"" + w.Value + "\"])", assign);
                        }
                        else if (CRunner.htControls.Contains(w.Value))
                        {
                            CControls control = ((WrapControl)CRunner.htControls[w.Value]).cControl;
                            ((ITzorControl)control).TzorProperty(data, ref place, rString, w.Value, assign);
                        }
                        else
                        {
                            place.WordI = place.WordI + 1;
                            // nextWord advances place; with assign set, one more word is skipped
                            // before the value expression.
                            string property = CRunner.nextWord(true, ref place).Value;
                            if (assign)
                                place.WordI = place.WordI + 1;
                            StringBuilder dataSub = new StringBuilder();
                            string name = "((Control)htControls[\"" + w.Value + "\"])";
                            // Unknown objects get an error suggesting an explicit
                            // Control("name",Type) reference.
                            if (CRunner.htSharedProperties.Contains(property))
                            {
                                CRunner.CMesharsher.SharedProperties(property, dataSub, ref place, rString, name, assign);
                                data.Append(dataSub.ToString());
                            }
                            else
                                throw new Exception("Unknown control type. Use Control(\"" + w.Value.Remove(0, 1) + "\",Type) instead.");
                        }
                        // The property translators can move place to another line, so the current
                        // line is reloaded.
                        l = (Line)CRunner.lines[place.LineI];
                    }
                    else if (w.sugMila == Word.SugMila.Mishtane)
                    {
                        // Variables hold strings in generated code. The name goes through
                        // FixVariableName.
                        placeWordIndex = place.WordI;
                        eString = data.Length;
                        w.Value = FixVariableName(w.Value);
                        // Non-array variables become locals unless flagged global. Inside the
                        // globals sub every one is recorded, so TzorYehida turns them into class
                        // fields.
                        if ((w.KeyWord & (int)CConstants.Array) != (int)CConstants.Array)
                        {
                            if (!htLocals.Contains(w.Value) && ((w.KeyWord & (int)CConstants.Global) != (int)CConstants.Global || globalsSub))
                                htLocals.Add(w.Value, 0);
                        }
                        if ((w.KeyWord & (int)CConstants.Assign) == (int)CConstants.Assign)
                        {
                            // Array assignments go to SetArray; continue then resumes scanning
                            // after the value.
                            if ((w.KeyWord & (int)CConstants.Array) == (int)CConstants.Array)
                            {
                                SetArray(ref place, rString, data, w.Value);
                                continue;
                            }
                            // A plain assignment takes a string expression starting at the next
                            // word: "var_x = " followed by it.
                            data.Append(w.Value + " = ");
                            place.WordI = place.WordI + 1;
                            TzorCode(ref place, true, data, true);
                            continue;
                        }
                        if ((w.KeyWord & (int)CConstants.Array) == (int)CConstants.Array)
                            GetArray(ref place, rString, data, w.Value);
                        else if (rString)
                        {
                            eString = data.Length;
                            data.Append(w.Value);
                        }
                        else
                        {
                            eString = data.Length;
                            // In numeric mode an empty string counts as 0; any other value is
                            // parsed with the culture: (var_x == ""?0:double.Parse(var_x,cul)).
                            data.Append("(" + w.Value + " == \"\"?0:double.Parse(" + w.Value + ",cul))");
                        }
                    }
                    else
                    {
                        if (w.sugMila == Word.SugMila.Shmura)
                        {
                            // Keywords translate themselves through their CkeyWords object and may
                            // move place to another line, so the line is reloaded.
                            CkeyWords k = CRunner.keyWords[w.KeyWord];
                            eString = data.Length;
                            placeWordIndex = place.WordI;
                            k.TzorCodeKatan(data, ref place, rString);
                            l = (Line)CRunner.lines[place.LineI];
                            continue;
                        }
                        if (w.sugMila == Word.SugMila.SubCall)
                        {
                            placeWordIndex = place.WordI;
                            eString = data.Length;
                            // The called sub's header place gives its parameter count, as minus
                            // the KeyWord of word 1.
                            Place placeSub = (Place)CRunner.htSubs[w.Value];
                            Word firstWord = CRunner.GetWord(placeSub.LineI, 1);
                            // Subs return strings, so in numeric mode the call is wrapped in
                            // double.Parse(..., cul).
                            if (!rString)
                                data.Append("double.Parse(");
                            data.Append("_" + w.Value + "(");
                            if (firstWord.KeyWord < 0)
                            {
                                // The loop counter starts at Form1.mebalbel minus 3 and runs up to
                                // the parameter count. Each argument is a string expression, with
                                // a comma before it when the counter is above zero.
                                for (int i = this.Form1.mebalbel - 3; i < -firstWord.KeyWord; i++)
                                {
                                    place.WordI = place.WordI + 1;
                                    if (i > 0)
                                        data.Append(",");
                                    TzorCode(ref place, true, data, true);
                                }
                                // Skips the word that ends the argument list.
                                place.WordI = place.WordI + 1;
                            }
                            data.Append(")");
                            if (!rString)
                                data.Append(",cul)");
                            continue;
                        }
                        // Labels are written as C# labels, "name:".
                        if (w.sugMila == Word.SugMila.Tavit)
                        {
                            data.Append(w.Value + ":\r\n");
                        }
                        else
                        {
                            // Any other word ends the expression and is left for the caller.
                            place.WordI = place.WordI - 1;
                            return;
                        }
                    }
                }
                // Single-line mode returns at the end of the line without writing ";".
                if (StopAtEndOfLine)
                    return;
                // Multi-line mode ends each statement and continues at word -1 of the next line,
                // so that line's marker gets written.
                data.Append(";\r\n");
                place.WordI = -1;
                place.LineI = place.LineI + 1;
            }
        }

        private void GetArray(ref Place place, bool rString, StringBuilder data, string varName)
        {
            place.WordI = place.WordI + 1;
            string str = CRunner.nextWord(false, ref place).Value;
            // "name()" refers to the whole array; its type is left in objectType for SetArray.
            if (str == ")")
            {
                place.WordI = place.WordI + 1;
                objectType = (string)htArrays[varName];
                data.Append(varName);
                return;
            }
            Word w2 = CRunner.GetWord(place.LineI, place.WordI);
            string s = null;
            int dots;
            // Only String-typed arrays need the temporary, because their elements can be null.
            if (((string)htArrays[varName]).StartsWith("String"))
            {
                // The first translation of this word creates a temporary named after the line,
                // adding "s" until it is unused: "t_7", then "t_7s". The count is stored in Level
                // and the word is marked, so retranslating the same word (e.g. after a rewind)
                // reuses the name.
                if (w2.KeyWord != (int)CConstants.TzorNotVirginArray)
                {
                    s = "t_" + place.LineI.ToString(CRunner.cul);
                    dots = 1;
                    while (htLocals.Contains(s))
                    {
                        s += "s";
                        dots++;
                    }
                    // Marked 0 so TzorYehida declares it as a string local.
                    htLocals.Add(s, 0);
                    w2.Level = dots;
                    w2.KeyWord = (int)CConstants.TzorNotVirginArray;
                    ((Line)CRunner.lines[place.LineI]).words[place.WordI] = (object)w2;
                }
                else
                    s = "t_" + place.LineI.ToString(CRunner.cul) + new string('s', w2.Level - 1);
                // Level - 1 extra "s" characters rebuild the name chosen the first time.
                data.Append("((" + s + " = ");
            }
            else if (!rString)
                data.Append("(double)(");
            // Each index is a numeric expression cast to int. A comma after an index adds another
            // dimension, up to three.
            data.Append("((" + (string)htArrays[varName] + ")");
            data.Append(varName + ")[(int)(");
            TzorCode(ref place, false, data, true);
            if (CRunner.nextWord(true, ref place).Value == ",")
            {
                data.Append("),(int)(");
                TzorCode(ref place, false, data, true);

                if (CRunner.nextWord(true, ref place).Value == ",")
                {
                    data.Append("),(int)(");
                    TzorCode(ref place, false, data, true);
                    // After the third index the closing word is skipped here.
                    place.WordI = place.WordI + 1;
                }
            }
            data.Append(")]");
            // Numeric reads of string arrays turn null or "" into 0; other types are cast to
            // double. String reads of other types use ToString(cul).
            if (!rString)
            {
                if (((string)htArrays[varName]).StartsWith("String"))
                    data.Append(") == null?0:double.Parse((" + s + " == \"\"?\"0\":" + s + "),cul))");
                else
                    data.Append(")");
            }
            else
            {
                if (((string)htArrays[varName]).StartsWith("String"))
                    data.Append(") == null?\"\":" + s + ")");
                else
                    data.Append(".ToString(cul)");
            }
        }

        /// <summary>
        /// Assigns to an array. "name() = ..." replaces the whole array, either from the array
        /// keyword or from any expression. "name(i) = ..." sets one element, converted to the
        /// element type.
        /// </summary>
        private void SetArray(ref Place place, bool rString, StringBuilder data, string varName)
        {

            place.WordI = place.WordI + 1;
            // "()" means the whole array; the +2 skips the ")" and the "=" after it.
            if (CRunner.nextWord(false, ref place).Value == ")")
            {
                place.WordI = place.WordI + 2;
                data.Append(varName + " = ");
                // A value starting with keyword code 131 is translated by TzorArrayKeyword.
                if (CRunner.nextWord(false, ref place).KeyWord == 131)
                    TzorArrayKeyword(data, ref place, (string)htArrays[varName]);
                else
                {
                    // Translated while a ForceObject is in scope. If the right side reads a whole
                    // array, objectType retypes the target in htArrays so later element reads cast
                    // correctly.
                    using (ForceObject fo = new ForceObject())
                    {
                        TzorCode(ref place, true, data, true);
                        if (objectType != "")
                        {
                            htArrays.Remove(varName);
                            htArrays.Add(varName, objectType);
                            objectType = "";
                        }
                    }
                }
            }
            else
            {
                data.Append("((" + (string)htArrays[varName] + ")");
                data.Append(varName + ")[(int)(");
                TzorCode(ref place, false, data, true);
                if (CRunner.nextWord(true, ref place).Value == ",")
                {
                    data.Append("),(int)(");
                    TzorCode(ref place, false, data, true);

                    if (CRunner.nextWord(true, ref place).Value == ",")
                    {
                        data.Append("),(int)(");
                        TzorCode(ref place, false, data, true);
                        place.WordI = place.WordI + 1;
                    }
                }
                // Indices are written as in GetArray, then the element assignment follows.
                data.Append(")] = ");
                place.WordI = place.WordI + 1;
                string type = (string)htArrays[varName];
                // "String[]" gives "String", which selects how SetArrayElement converts the value.
                type = type.Substring(0, type.IndexOf("["));
                SetArrayElement(ref place, data, type);
            }
        }

        /// <summary>
        /// Converts one value to the element type. String and Char come from a string expression,
        /// Char taking [0]; Boolean uses bool.Parse. Other types cast a numeric expression, e.g.
        /// "(Double)(var_x...)".
        /// </summary>
        private void SetArrayElement(ref Place place, StringBuilder data, string type)
        {
            if (type == "String" || type == "Char" || type == "Boolean")
            {
                if (type == "Boolean")
                    data.Append("bool.Parse");
                data.Append("(");
                TzorCode(ref place, true, data, true);
                data.Append(")");
                // Takes the first character of the string, so an empty string would throw at run
                // time.
                if (type == "Char")
                    data.Append("[0]");
            }
            else
            {
                data.Append("(" + type + ")(");
                TzorCode(ref place, false, data, true);
                data.Append(")");
            }
        }

        /// <summary>
        /// Writes an initializer "new T {...}". Given "(" it writes nested rows "{ {a,b},{c,d} }",
        /// otherwise a flat list "{a,b,c}". Every element goes through SetArrayElement.
        /// </summary>
        private void TzorArrayKeyword(StringBuilder data, ref Place place, string type)
        {
            // Skips the keyword and its opening parenthesis.
            place.WordI = place.WordI + 2;
            data.Append("new " + type + " {");
            // Element type is the array type without its brackets.
            string typeArray = type.Substring(0, type.IndexOf("["));
            bool first;
            // A "(" right after the keyword starts a row. Rows are separated by commas, which are
            // skipped, until the closing ")".
            if (CRunner.nextWord(false, ref place).Value == "(")
            {
                first = true;
                while (CRunner.nextWord(true, ref place).Value != ")")
                {
                    if (first == false)
                    {
                        data.Append(",");
                        place.WordI = place.WordI + 1;
                    }
                    else
                        first = false;
                    data.Append("{");
                    SetArrayElement(ref place, data, typeArray);
                    // Elements within a row are separated by commas until the row's ")".
                    while (CRunner.nextWord(true, ref place).Value != ")")
                    {
                        data.Append(",");
                        SetArrayElement(ref place, data, typeArray);
                    }
                    data.Append("}");
                }
                data.Append("}");
            }
            else
            {
                // A single list: elements until ")".
                SetArrayElement(ref place, data, typeArray);
                while (CRunner.nextWord(true, ref place).Value != ")")
                {
                    data.Append(",");
                    SetArrayElement(ref place, data, typeArray);
                }
                data.Append("}");
            }
        }

        /// <summary>
        /// Wraps a whole condition in parentheses. ConditionRec writes its parts joined by
        /// &amp;&amp; and ||.
        /// </summary>
        public void Condition(ref Place place, StringBuilder data)
        {
            data.Append("(");
            ConditionRec(ref place, data);
            data.Append(")");
        }

        /// <summary>
        /// Translates comparisons joined by "and"/"or". A clause is first translated as a string,
        /// then retranslated as numbers for relational operators. A value with no operator is true
        /// when its text is "true". Joins follow C# precedence, so "a or b and c" evaluates as a ||
        /// (b &amp;&amp; c).
        /// </summary>
        private void ConditionRec(ref Place place, StringBuilder data)
        {
            Word w;
            while (true)
            {
                w = CRunner.GetWord(place.LineI, place.WordI + 1);
                // A grouping opener starts a nested group. On return, WordI is set to minus the
                // opener's Level value.
                if (w.KeyWord == (int)CConstants.ConditionOpener)
                {
                    data.Append("(");
                    place.WordI = place.WordI + 1;
                    ConditionRec(ref place, data);
                    place.WordI = -((int)w.Level);
                }
                else
                {
                    // The start position is saved so the left side can be retranslated numerically
                    // if needed.
                    Place placeT = new Place(place.LineI, place.WordI);
                    int startLength = data.Length;
                    TzorCode(ref place, true, data, true);
                    if (CRunner.CheckNextWord(place))
                    {
                        w = CRunner.nextWord(true, ref place);
                        if (w.KeyWord == (int)CConstants.Condition)
                        {
                            switch (w.Value)
                            {
                                case "<":
                                case ">":
                                case "<=":
                                case ">=":
                                case "=>":
                                case "=<":
                                    // Relational operators compare numbers: the string translation
                                    // is removed and the left side redone in numeric mode. "x > 5"
                                    // gives "(var_x == \"\"?0:double.Parse(var_x,cul))>5d".
                                    data.Remove(startLength, data.Length - startLength);
                                    place = placeT;
                                    TzorCode(ref place, false, data, true);
                                    // "=>" and "=<" are swapped to ">=" and "<=".
                                    if (w.Value[0] == '=')
                                        w.Value = w.Value[1].ToString() + w.Value[0].ToString();
                                    data.Append(w.Value);
                                    place.WordI = place.WordI + 1;
                                    TzorCode(ref place, false, data, true);
                                    break;
                                case "=":
                                case "<>":
                                    {
                                        // Equality compares strings. When either side is a
                                        // variable, a CompareEqual helper chosen by which side is
                                        // a variable wraps both sides; otherwise C# == or != is
                                        // used directly.
                                        bool lh = CRunner.GetWord(placeT.LineI, placeT.WordI + 1).sugMila == Word.SugMila.Mishtane;
                                        bool rh = CRunner.nextWord(false, ref place).sugMila == Word.SugMila.Mishtane;
                                        string s = null;
                                        if (lh || rh)
                                        {
                                            if (lh && rh)
                                                s = "CompareEqual";
                                            else if (lh)
                                                s = "LCompareEqual";
                                            else
                                                s = "RCompareEqual";
                                            // "<>" negates the same helper call.
                                            if (w.Value == "=")
                                                data.Insert(startLength, s + "(");
                                            if (w.Value == "<>")
                                                data.Insert(startLength, "!" + s + "(");
                                            data.Append(",");
                                            TzorCode(ref place, true, data, true);
                                            data.Append(")");
                                        }
                                        else
                                        {
                                            if (w.Value == "=")
                                                data.Append("==");
                                            else
                                                data.Append("!=");
                                            TzorCode(ref place, true, data, true);
                                        }
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // With no comparison operator, the unconsumed word is stepped back
                            // (except at the line's last word), and the value counts as true when
                            // its text is "true", ignoring case.
                            if (place.WordI < ((Line)CRunner.lines[place.LineI]).words.Count - 1)
                                place.WordI = place.WordI - 1;
                            data.Insert(startLength, "(");
                            data.Append(").ToLower(cul)==\"true\"");
                        }
                    }
                    else
                    {
                        if (place.WordI < ((Line)CRunner.lines[place.LineI]).words.Count - 1)
                            place.WordI = place.WordI - 1;
                        data.Insert(startLength, "(");
                        data.Append(").ToLower(cul)==\"true\"");
                    }
                }
                // A condition ends at the line's end, at a closing ")" (which also closes the
                // nested group) or at "then".
                if (!CRunner.CheckNextWord(place))
                    break;
                w = CRunner.nextWord(true, ref place);
                if (w.Value == ")" || w.Value == "then")
                {
                    if (w.Value == ")")
                        data.Append(")");
                    return;
                }
                // Any word other than "and" is taken as "or".
                if (w.Value == "and")
                    data.Append(" && ");
                else
                    data.Append(" || ");
            }
        }

        /// <summary>
        /// Finds each "\nadd&lt;type&gt;(" entry in the page's design text and passes its argument
        /// text, up to ")@", to that type's translator. The translator appends fields to global and
        /// set-up code to init. Types without a case are skipped.
        /// </summary>
        public void TzorDesigner(string s)
        {
            int index = 0;
            int startName;
            while (true)
            {
                // Each search starts 12 characters after the previous entry, and the first search
                // starts at 12. Entries within those spans are not found.
                index = s.IndexOf("\nadd", index + 12);
                if (index == -1)
                    return;
                startName = s.IndexOf("(", index + 1);
                // The type name is the text between "\nadd" and the first "(".
                String name = s.Substring(index + 4, startName - index - 4);
                startName = s.IndexOf(")@", index + 12);
                String type = name;
                // Each offset is the length of "\nadd", the type name and "(": "form" gives
                // 4+4+1=9 and "menuitem" gives 4+8+1=13.
                switch (type)
                {
                    case "form":
                        CRunner.Cform.Tzor(global, init, s.Substring(index + 9, startName - index - 9));
                        break;
                    case "panel":
                        CRunner.CPanel.Tzor(global, init, s.Substring(index + 10, startName - index - 10));
                        break;
                    case "menuitem":
                        CRunner.CMenu.Tzor(global, init, s.Substring(index + 13, startName - index - 13));
                        break;
                    case "button":
                        CRunner.Cbutton.Tzor(global, init, s.Substring(index + 11, startName - index - 11));
                        break;
                    case "textbox":
                        CRunner.CtextBox.Tzor(global, init, s.Substring(index + 12, startName - index - 12));
                        break;
                    case "combo":
                        CRunner.CCombo.Tzor(global, init, s.Substring(index + 10, startName - index - 10));
                        break;
                    case "listbox":
                        CRunner.CListBox.Tzor(global, init, s.Substring(index + 12, startName - index - 12));
                        break;
                    case "radiobtn":
                        CRunner.CRadioBtn.Tzor(global, init, s.Substring(index + 13, startName - index - 13));
                        break;
                    case "checkbox":
                        CRunner.CCheckBox.Tzor(global, init, s.Substring(index + 13, startName - index - 13));
                        break;
                    case "image":
                        CRunner.CImage.Tzor(global, init, s.Substring(index + 10, startName - index - 10));
                        break;
                    case "label":
                        CRunner.CLabel.Tzor(global, init, s.Substring(index + 10, startName - index - 10));
                        break;
                    case "timer":
                        CRunner.CTimer.Tzor(global, init, s.Substring(index + 10, startName - index - 10));
                        break;
                    case "opendialog":
                        CRunner.COpenDialog.Tzor(global, init, s.Substring(index + 15, startName - index - 15));
                        break;
                    case "savedialog":
                        CRunner.CSaveDialog.Tzor(global, init, s.Substring(index + 15, startName - index - 15));
                        break;
                    case "datetime":
                        CRunner.CDateTime.Tzor(global, init, s.Substring(index + 13, startName - index - 13));
                        break;
                    case "num":
                        // "num" is 3 letters, so its offset is 8.
                        CRunner.CNumUpDown.Tzor(global, init, s.Substring(index + 8, startName - index - 8));
                        break;
                    case "imagelist":
                        CRunner.CImageList.Tzor(global, init, s.Substring(index + 14, startName - index - 14));
                        break;
                    case "arraylist":
                        CRunner.CArrayList.Tzor(global, init, s.Substring(index + 14, startName - index - 14));
                        break;
                    case "imagebutton":
                        CRunner.CImageButton.Tzor(global, init, s.Substring(index + 16, startName - index - 16));
                        break;
                    case "table":
                        CRunner.CTable.Tzor(global, init, s.Substring(index + 10, startName - index - 10));
                        break;
                }
            }
        }

        /// <summary>
        /// Writes Color.FromArgb from either one integer or three. "255,0,0" gives
        /// "Color.FromArgb((int)(255d),(int)(0d),(int)(0d))".
        /// </summary>
        public void GetColor(ref Place place, StringBuilder data)
        {
            data.Append("Color.FromArgb((int)(");
            TzorCode(ref place, false, data, true);
            // A comma after the first value may start green and blue, or belong to the caller.
            if (CRunner.CheckNextWord(place))
            {
                if (CRunner.nextWord(false,ref place).Value == ",")
                {
                    place.WordI = place.WordI + 1;
                    Word word = CRunner.nextWord(false, ref place);
                    // If the word after the comma is "b", "bf" or "f" once module prefixes are
                    // removed, it belongs to the caller. The single-value form is kept and place
                    // steps back.
                    switch(CRunner.UnfixModuleNames(word.Value))
                    {
                        case "b": case "bf": case "f": {
                            place.WordI = place.WordI - 1;
                            break;
                        }
                    
                    // Two more components follow; the second comma is skipped before the blue
                    // value.
                    default: {
                            data.Append("),(int)(");
                            TzorCode(ref place, false, data, true);
                            data.Append("),(int)(");
                            place.WordI = place.WordI + 1;
                            TzorCode(ref place, false, data, true);
                            break; 
                        }
                    }
                }
            }
            data.Append("))");
        }

        /// <summary>
        /// Translates a property shared by many controls. name is a C# expression; its "(Control)"
        /// cast is narrowed to an interface that has the property. Booleans read as lower-case
        /// "true"/"false" and are parsed from lower-cased text on assignment. A property with no
        /// case here writes nothing.
        /// </summary>
        public void SharedProperties(string property, StringBuilder data, ref Place place, bool rString, string name, bool assign)
        {
            switch (property)
            {
                case "text":
                    // IText exposes Text, which the general Control cast does not give for every
                    // object.
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(IText)");
                    if (assign)
                    {
                        data.Append(name + ".Text=");
                        CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                    }
                    else if (rString)
                        data.Append(name + ".Text");
                    else
                        data.Append("double.Parse(" + name + ".Text,cul)");
                    break;
                case "focus":
                    data.Append(name + ".Focus()");
                    break;
                // Disposes the control and removes its entry from htControls using the control's
                // propName.
                case "dispose":
                    data.Append(name + ".Dispose();\r\n");
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(IEnhancedControl)");
                    data.Append("htControls.Remove(" + name + ".propName)");
                    break;
                // propName carries a leading "_", which is dropped before module prefixes are
                // removed: "_main_btn" becomes "main_btn" before unfixing.
                case "name":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(IEnhancedControl)");
                    if (rString)
                        data.Append("Other.UnfixModuleName(" + name + ".propName.Substring(1," + name + ".propName.Length-1))");
                    else
                        data.Append("double.Parse(Other.UnfixModuleName(" + name + ".propName.Substring(1," + name + ".propName.Length-1)),cul)");
                    break;
                // Setting an image converts the value with Other.GetBitmapFromString while a
                // ForceObject is in scope. Reading returns the bitmap itself when referenceBitmap
                // is set, otherwise a new Bitmap copy.
                case "image":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(IImage)");
                    if (assign)
                    {
                        using (ForceObject fo = new ForceObject())
                        {
                            data.Append(name + ".MyBitmap = Other.GetBitmapFromString(");
                            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                            data.Append(")");

                        }
                    }
                    else if (CMesharsher.referenceBitmap)
                        data.Append(name + ".MyBitmap");
                    else
                        data.Append("new Bitmap(" + name + ".MyBitmap)");
                    break;
                // Handled as an image assignment, then one extra word is skipped.
                case "loadpicture":
                    SharedProperties("image", data, ref place, rString, name, true);
                    place.WordI = place.WordI + 1;
                    break;
                // Checked values use the same lower-case boolean text convention as the other
                // boolean properties.
                case "checked":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(IChecked)");
                    if (assign)
                    {
                        data.Append(name + ".Checked = bool.Parse((");
                        TzorCode(ref place, true, data, true);
                        data.Append(").ToLower(cul))");
                    }
                    else
                        data.Append(name + ".Checked.ToString(cul).ToLower(cul)");
                    break;
                case "refresh":
                    data.Append(name + ".Refresh()");
                    break;
                case "bringtofront":
                    data.Append(name + ".BringToFront()");
                    break;
                // Sizes and positions are int-cast on assignment, shown with ToString(cul) in
                // string mode and cast to double in numeric mode.
                case "width":
                    if (assign)
                    {
                        data.Append(name + ".Width = (int)(");
                        TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else if (rString)
                        data.Append(name + ".Width.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".Width");
                    break;
                case "height":
                    if (assign)
                    {
                        data.Append(name + ".Height = (int)(");
                        TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else if (rString)
                        data.Append(name + ".Height.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".Height");
                    break;
                case "left":
                    if (assign)
                    {
                        data.Append(name + ".Left = (int)(");
                        TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else if (rString)
                        data.Append(name + ".Left.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".Left");
                    break;
                case "top":
                    if (assign)
                    {
                        data.Append(name + ".Top = (int)(");
                        TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else if (rString)
                        data.Append(name + ".Top.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".Top");
                    break;
                // Visible keeps the general Control cast, since Control already has Visible.
                case "visible":
                    if (assign)
                    {
                        data.Append(name + ".Visible = bool.Parse((");
                        TzorCode(ref place, true, data, true);
                        data.Append(").ToLower(cul))");
                    }
                    else
                        data.Append(name + ".Visible.ToString(cul).ToLower(cul)");
                    break;
                case "enabled":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(IEnabled)");
                    if (assign)
                    {
                        data.Append(name + ".Enabled = bool.Parse((");
                        TzorCode(ref place, true, data, true);
                        data.Append(").ToLower(cul))");
                    }
                    else
                        data.Append(name + ".Enabled.ToString(cul).ToLower(cul)");
                    break;
                // Colors are set through GetColor and read as their ARGB integer.
                case "color":
                    if (assign) {
                        data.Append(name + ".BackColor = ");
                        GetColor(ref place, data);
                    }
                    else if (rString)
                        data.Append(name + ".BackColor.ToArgb().ToString(cul)");
                    else
                        data.Append("(double)" + name + ".BackColor.ToArgb()");
                    break;
                case "fontcolor":
                    if (assign) {
                        data.Append(name + ".ForeColor = ");
                        GetColor(ref place, data);
                    }
                    else if (rString)
                        data.Append(name + ".ForeColor.ToArgb().ToString(cul)");
                    else
                        data.Append("(double)" + name + ".ForeColor.ToArgb()");
                    break;
                case "fontsize":
                    if (assign)
                    {
                        // Font size builds a new Font with the same name and style, because a
                        // Font's size cannot be changed in place.
                        data.Append(name + ".Font = new Font(" + name + ".Font.Name,(float)(");
                        TzorCode(ref place, false, data, true);
                        data.Append(")," + name + ".Font.Style)");
                    }
                    else if (rString)
                        data.Append(name + ".Font.Size.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".Font.Size");
                    break;
                case "multiline":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(CEnhancedTextBox)");
                    if (assign)
                    {
                        data.Append(name + ".multiline = bool.Parse((");
                        CRunner.CMesharsher.TzorCode(ref place, true, data, true);
                        data.Append(").ToLower(cul))");
                    }
                    else
                        data.Append(name + ".multiline.ToString(cul).ToLower(cul)");
                    break;
                case "scrolltocaret":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(CEnhancedTextBox)");
                    data.Append(name + ".ScrollToCaret()");
                    break;
                case "selectionstart":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(CEnhancedTextBox)");
                    if (assign)
                    {
                        data.Append(name + ".SelectionStart = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else if (rString)
                        data.Append(name + ".SelectionStart.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".SelectionStart");
                    break;
                case "selectionlength":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(CEnhancedTextBox)");
                    if (assign)
                    {
                        data.Append(name + ".SelectionLength = (int)(");
                        CRunner.CMesharsher.TzorCode(ref place, false, data, true);
                        data.Append(")");
                    }
                    else if (rString)
                        data.Append(name + ".SelectionLength.ToString(cul)");
                    else
                        data.Append("(double)" + name + ".SelectionLength");
                    break;
                // Sets the text box's handled flag, so the current key is not processed further.
                case "ignorekey":
                    if (name.IndexOf("(Control)") > -1)
                        name = name.Replace("(Control)", "(CEnhancedTextBox)");
                    data.Append(name + ".handled = true");
                    break;
            }
        }

        /// <summary>
        /// Writes a sub header like WriteSubSignature: word 1 is the name and KeyWord holds minus
        /// the parameter count. It returns "private string _Name(string var_a){" and gives the call
        /// form through shgiaa. The registration limit comes from a Form1 field read by reflection.
        /// </summary>
        private string RequiredDLL(ref Place place, out string shgiaa)
        {
            Word w = CRunner.GetWord(place.LineI, place.WordI);
            string signature;
            int k = 1;
            string signature2 = "";
            string signature3 = "";
            w.Value = "_" + w.Value;
            // Parameters start at word 2 and are marked 2 in htLocals so TzorYehida does not
            // declare them again.
            if (w.KeyWord < 0)
            {
                for (int j = 0; j < -w.KeyWord; j++)
                {
                    place.WordI = place.WordI + 1;
                    Word w2 = (Word)CRunner.GetWord(place.LineI, ++k);
                    w2.Value = FixVariableName(w2.Value);
                    htLocals.Add(w2.Value, 2);
                    if (k > 2)
                    {
                        signature2 += ",string " + w2.Value;
                        signature3 += "," + w2.Value;
                    }
                    else
                    {
                        signature2 += "string " + w2.Value;
                        signature3 += w2.Value;
                    }
                }
                place.WordI = place.WordI + 1;
            }
            // The field name is put together from DLLNames characters, and its integer value is
            // read from the running Form1.
            Type mForm1 = Assembly.GetExecutingAssembly().GetType("Dbasic.Form1");
            int shchr = (int)mForm1.GetField(DLLNames[7].ToString(CRunner.cul) + DLLNames[0].ToString(CRunner.cul) + DLLNames[3].ToString(CRunner.cul) + DLLNames[9].ToString(CRunner.cul) + DLLNames[2].ToString(CRunner.cul) + DLLNames[3].ToString(CRunner.cul) + DLLNames[0].ToString(CRunner.cul) + DLLNames[2].ToString(CRunner.cul)).GetValue(Form1);
            // Subs whose parameter count is within the value read above are registered in htSubs
            // through a del<count> delegate, inserted at the front of initialize().
            if (w.KeyWord >= -shchr)
            {
                init.Insert(0, "htSubs.Add(\"" + w.Value + "\", new del" + (-w.KeyWord) + "(" + w.Value + "));\r\n");
            }
            subName = w.Value;
            errorLabelNumber = 0;
            signature = w.Value + "(" + signature2 + ")";
            // The call form, e.g. "_Foo(var_a)", is used by TzorYehida's catch block to call the
            // sub again.
            shgiaa = w.Value + "(" + signature3 + ")";
            return "private string " + signature + "{\r\n";
        }

        /// <summary>
        /// Registers objects created at run time so TzorCode can cast them. The type comes from the
        /// keyword word without its first three characters, and the object name must be a string
        /// literal. "object" entries also take a class name and add placeholder entries for it.
        /// </summary>
        public void FindRuntimeControls(Place place)
        {
            Word w = CRunner.GetWord(place.LineI, place.WordI);
            string type = w.Value.Remove(0, 3);
            Word w2;
            int bracket;
            // For the listed types the name is the first argument. Other types skip tokens up to
            // the first comma at bracket depth 0 and take the name after it.
            switch (type)
            {
                case "arraylist":
                case "hashtable":
                case "stack":
                case "imagelist":
                case "form":
                case "timer":
                case "object":
                    place.WordI = place.WordI + 1;
                    w = CRunner.nextWord(true, ref place);
                    break;
                default:
                    {
                        place.WordI = place.WordI + 1;
                        bracket = 0;
                        do
                        {
                            w2 = CRunner.nextWord(true, ref place);
                            if (w2.Value == "(")
                                bracket++;
                            else if (w2.Value == ")")
                                bracket--;
                        } while (w2.Value != "," || bracket != 0);
                        w = CRunner.nextWord(true,ref place);

                        break;
                    }
            }
            // The name counts only if it is a string literal followed by "," or ")"; computed
            // names are not registered.
            w2 = CRunner.nextWord(true, ref place);
            if (w.sugMila == Word.SugMila.Mahrozet && (w2.Value == ")" || w2.Value == ","))
            {
                // Lower-cased, module-qualified and "_"-prefixed, matching the form TzorCode looks
                // up.
                string name = "_" + CRunner.FixModuleNames(w.Value.ToLower(CRunner.cul), CRunner.GetModuleName(ref place));
                // For known types, the first registration of a name is kept and repeats are
                // ignored.
                if (type != "object")
                {
                    KnownRTC krtc = (KnownRTC)htObjectsType[type];
                    if (!htKnownRTC.Contains(name))
                        htKnownRTC.Add(name, krtc);
                }
                else
                {
                    
                        // "object" is followed by a string class name, which must already be a key
                        // of htObjectsType. Otherwise an error reports a missing desktop
                        // reference.
                        w = CRunner.nextWord(true, ref place);
                        w2 = CRunner.nextWord(true, ref place);
                        if (w.sugMila == Word.SugMila.Mahrozet && w2.Value == ")")
                        {
                            if (!htObjectsType.Contains(w.Value.ToLower(CRunner.cul)))
                                throw new Exception("No match was found to type: " + w.Value + ".\nA desktop reference is missing.");
                            KnownRTC krtc = (KnownRTC)htObjectsType[w.Value.ToLower(CRunner.cul)];
                            // An object already registered under this name ends the method without
                            // adding placeholders again.
                            if (htKnownRTC.Contains(name))
                                return ;
                            htKnownRTC.Add(name, krtc);
                            CClassInfo ci = (CClassInfo)CRunner.htClassInfo[w.Value.ToLower(CRunner.cul)];
                            SWrapObject so = new SWrapObject();
                            so.ClassInfo = ci;
                            so.Object = null;
                            // The cast expression itself becomes a key in htControls (with an
                            // empty wrapped object) and in htObjectsType (with the type string),
                            // so later code can look the object up by the cast text.
                            CRunner.htControls.Add("((" + krtc.Type + ")htControls[\"" + name + "\"])", new WrapControl(so, null));
                            htObjectsType.Add("((" + krtc.Type + ")htControls[\"" + name + "\"])", krtc.Type);
                        }
                }
            }
        }

        /// <summary>
        /// Splits objectsText into lines and passes each one, e.g. "_main_obj1:ClassName", to
        /// CObject.Tzor. Text after the last CRLF is not handled; every line added in Start ends
        /// with CRLF.
        /// </summary>
        private void TzorObjects()
        {
            string shorshor;
            int index = 0;
            // index marks the start of the current line and bomba its CRLF; the next line starts 2
            // characters after the CRLF.
            int bomba = CRunner.objectsText.IndexOf("\r\n");
            while (bomba > -1)
            {
                shorshor = CRunner.objectsText.Substring(index, bomba - index);
                CRunner.CObject.Tzor(global, init, shorshor);
                index = bomba + 2;
                bomba = CRunner.objectsText.IndexOf("\r\n", index);
            }
        }

        /// <summary>
        /// Replaces each of ~!@#$% with "_" and its character code, then adds "var_": "a$" becomes
        /// "var_a_36". The loop ends because the replacement text contains none of those
        /// characters.
        /// </summary>
        public string FixVariableName(string var)
        {
            int bomba = var.IndexOfAny(illegalChars);
            while (bomba > -1)
            {
                var = var.Remove(bomba, 1).Insert(bomba, "_" + ((int)var[bomba]).ToString(CRunner.cul));
                bomba = var.IndexOfAny(illegalChars);
            }
            return "var_" + var;
        }

        /// <summary>
        /// For non-desktop builds, replaces the part before the first "." using htExceptions. With
        /// "Alpha" mapped to "Beta", "Alpha.Widget.Run" becomes "Beta.Widget.Run". Desktop names,
        /// names without a dot and unmapped prefixes are returned unchanged.
        /// </summary>
        public string FixFullName(string fullName)
        {
            if (type == "mahshev")
                return fullName;
            int index = fullName.IndexOf(".");
            if (index == -1)
                return fullName;
            if (htExceptions.Contains(fullName.Substring(0, index)))
            {
                return (string)htExceptions[fullName.Substring(0, index)] + fullName.Substring(index);
            }
            return fullName;
        }
    }
}
