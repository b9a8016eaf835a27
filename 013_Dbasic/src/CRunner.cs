/*
 * Runs a program that has already been broken into Line objects holding typed Word tokens, and
 * keeps the interpreter's shared state: tables of keywords, constants, controls, subs and open
 * streams, and the flags that unwind execution. StartProgram resets that state, builds designer
 * forms and objects, runs each module's globals sub and then the main module's app_start sub
 * through StartSub. StartSub pushes a Locals frame and drives RunCode, which walks words left to
 * right, hands keywords, controls, sub calls and assignments to their handlers, and collects
 * either a string result or a numeric formula. cvrtStringToFormula parses numeric formulas into
 * the Num and Opr slots, and calcFormula evaluates them by priority; it can also record the steps
 * in alFmla so later runs of the same expression replay them through calcSolvedFormula. Errors
 * become a CException naming the source line, and Debug pauses the interpreter thread at
 * breakpoints to evaluate watches.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Resources;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib;
using System.Diagnostics;

using Dbasic.Other;
using Dbasic.KeyWords;
using Dbasic.EnhancedControls;

namespace Dbasic
{
    public partial class CRunner
    {

        /// <summary>
        /// MATH and STRING name the two values of RunCode's returnType argument: false asks for a
        /// numeric result in vDouble, and true asks for the string result only.
        /// </summary>
        private const bool MATH = false;
        private const bool STRING = true;
        /// <summary>
        /// Maps each lowercase built-in constant name to a Constant holding its text and its
        /// SugMila kind. It is static, so every CRunner shares it, and getColorFromString reads
        /// colours from it.
        /// </summary>
        static public Hashtable htConstants = new Hashtable();
        /// <summary>
        /// Base folder that BitmapFromString and LoadAssemblies combine relative file names with;
        /// when it is empty, Path.Combine leaves the name relative to the working directory.
        /// </summary>
        public static string b4pDir = "";

        /// <summary>
        /// Every parsed line of the program in execution order; a Place indexes into it with LineI
        /// and into that line's words with WordI. Debug appends one temporary line at the end and
        /// removes it again, so the indexes of the program's own lines never change.
        /// </summary>
        public ArrayList lines;
        /// <summary>
        /// Frame for global variables and arrays. Words flagged Global read Reg here, and whole
        /// arrays reach a sub's GlobalParameter through the Arrays table.
        /// </summary>
        public Locals globals;
        /// <summary>
        /// Control or object name mapped to its WrapControl; a Pakad word finds its handler here,
        /// dispose removes an entry, and CloseProgram clears the table.
        /// </summary>
        public Hashtable htControls;
        /// <summary>
        /// Module-prefixed sub name mapped to the Place of the sub's header line; the header's word
        /// 1 carries the parameter count as a negative KeyWord.
        /// </summary>
        public Hashtable htSubs;
        public Hashtable htLabels;
        /// <summary>
        /// Open streams by handle. StartProgram and CloseProgram both close every entry, so no
        /// stream outlives a run.
        /// </summary>
        public Hashtable htStreams = new Hashtable();
        /// <summary>
        /// Lowercase keyword text mapped to the slot of its handler in keyWords.
        /// </summary>
        public Hashtable htKeyWords = new Hashtable();
        /// <summary>
        /// Block-opening keyword mapped to the text that closes the block.
        /// </summary>
        public Hashtable htLoops = new Hashtable();

        /// <summary>
        /// Parse slots for the numeric formula being evaluated, filled from index 1 by
        /// cvrtStringToFormula. Num[k] is the k-th number with its value, priority and owner link,
        /// and Opr[k] is the code of the operator after it. With 40 entries, a formula has room for
        /// 39 numbers.
        /// </summary>
        private NUMtype[] Num = new NUMtype[40];
        private int[] Opr = new int[40];
        /// <summary>
        /// numI counts the numbers in the current formula and oprI counts its operators; pMAX is
        /// the highest priority seen, which calcFormula resets to 0 after each evaluation so the
        /// next parse starts from zero.
        /// </summary>
        private int numI;
        private int oprI;
        private int pMAX;

        /// <summary>
        /// One handler per control or object type, each built in newCRunner with this runner.
        /// </summary>
        public Dbasic.Controls.Cbutton Cbutton;
        public Dbasic.Controls.CtextBox CtextBox;
        public Dbasic.Controls.Cform Cform;
        public Dbasic.Controls.CCombo CCombo;
        public Dbasic.Controls.CListBox CListBox;
        public Dbasic.Controls.CPanel CPanel;
        public Dbasic.Controls.CRadioBtn CRadioBtn;
        public Dbasic.Controls.CCheckBox CCheckBox;
        public Dbasic.Controls.CImage CImage;
        public Dbasic.Controls.CLabel CLabel;
        public Dbasic.Controls.CTimer CTimer;
        public Dbasic.Controls.CMenu CMenu;
        public Dbasic.Controls.COpenDialog COpenDialog;
        public Dbasic.Controls.CSaveDialog CSaveDialog;
        public Dbasic.Controls.CDateTime CDateTime;
        public Dbasic.Controls.CNumUpDown CNumUpDown;
        public Dbasic.Controls.CImageList CImageList;
        public Dbasic.Controls.CArrayList CArrayList;
        public Dbasic.Controls.CImageButton CImageButton;
        public Dbasic.Controls.CTable CTable;
        public Dbasic.Controls.CObject CObject;
        public Dbasic.Controls.CHashtable CHashtable;
        public Dbasic.Controls.CStack CStack;
        /// <summary>
        /// Start of a return statement's expression; after blnReturnFlag is raised, StartSub
        /// evaluates the expression here to get the sub's result.
        /// </summary>
        public Place ReturnPlace;
        private Form1 form1;

        /// <summary>
        /// Flags that unwind execution. RunCode returns at once when return or exit is raised,
        /// StartSub interprets return together with goto, and quit marks a program that is closing
        /// so the return flag stays raised up the whole call chain.
        /// </summary>
        public bool blnReturnFlag = false;
        public bool blnExitFlag = false;
        public bool blnQuitFlag = false;
        public bool blnGotoFlag = false;
        /// <summary>
        /// Target that StartSub restarts the current sub at when a goto has raised both blnGotoFlag
        /// and blnReturnFlag.
        /// </summary>
        public Place gotoPlace = new Place();

        public string[] nullVars = new string[0];

        /// <summary>
        /// The program's main form; CloseProgram leaves it out of the forms it closes, and
        /// ShowError closes it when the user chooses not to continue.
        /// </summary>
        public Dbasic.EnhancedControls.CEnhancedForm mainForm = null;
        /// <summary>
        /// Static format strings that StartProgram resets on every run to month/day/year and
        /// 24-hour hour:minute.
        /// </summary>
        public static string dateFormat;
        public static string timeFormat;

        /// <summary>
        /// Property names that SharedProperties handles for every control; only the keys are used,
        /// and the values stay null.
        /// </summary>
        public Hashtable htSharedProperties = new Hashtable();
        /// <summary>
        /// Designer text per module, at the same index as its name in modulesNames; StartProgram
        /// passes each entry to CBuildDesigner after setting currentModule.
        /// </summary>
        public ArrayList alDesignText = new ArrayList();
        /// <summary>
        /// Forms in display order; after a debugger pause, the last one is activated again.
        /// </summary>
        public ArrayList alFormsDisplayOrder;

        public CaseInsensitiveComparer caseNotCompare;
        public Comparer caseCompare;
        public CCompareNumbers numbersCompare;

        public static int screenX = 238;
        public static int screenY = 268;
        public static double scaleX = 1;
        public static double scaleY = 1;

        public static Icon icon = null;
        /// <summary>
        /// en-US culture with user overrides turned off. Every number is parsed and printed with
        /// it, so the decimal separator is always '.', whatever the system settings.
        /// </summary>
        public static CultureInfo cul = new CultureInfo("en-US", false);
        public ASCIIEncoding ae = new ASCIIEncoding();
        /// <summary>
        /// FilePut writes strings with it; FileGet reads them back with ae.
        /// </summary>
        public Encoding encoding = Encoding.ASCII;

        /// <summary>
        /// Lowercase type name mapped to a CClassInfo holding the constructors, methods,
        /// properties, events and fields that LoadAssemblies found.
        /// </summary>
        public Hashtable htClassInfo = new Hashtable();
        /// <summary>
        /// Receives the lines parsed from one watch expression during Debug; only entry 1 is run.
        /// </summary>
        public ArrayList alDebugLine = new ArrayList();
        /// <summary>
        /// While this is true, RunCode skips the Debug hook, so evaluating watches or a globals sub
        /// cannot stop at a breakpoint. Outside compile mode it also makes RunCode rethrow raw
        /// exceptions, which the watch evaluation catches.
        /// </summary>
        public bool debugEvaluate = false;
        /// <summary>
        /// Cache of recorded formula steps. Each record starts at an index pos holding the slot
        /// count, then the number of entries after pos, then triples of owner slot, operator code
        /// and operand slot; the formula's first word keeps pos + 1 in its Level.
        /// </summary>
        private ArrayList alFmla;
        /// <summary>
        /// Transparent colour, Violet by default and again at each StartProgram; setting it through
        /// TransColor keeps foreBrush in step.
        /// </summary>
        private Color transColor = Color.Violet;

        public SolidBrush foreBrush = new SolidBrush(Color.Violet);

        public Hashtable htGeneralKW = new Hashtable();
        /// <summary>
        /// Handlers indexed by the numbers in htKeyWords, 1 to 138; slot 0 and the slots for 8 and
        /// 131 hold no object.
        /// </summary>
        public CkeyWords[] keyWords= new CkeyWords[139];
        public ArrayList alGotoWords;
        /// <summary>
        /// Object declarations, one per line ended by CRLF, that BuildObjects hands to
        /// CObject.ShortAdd.
        /// </summary>
        public string objectsText;
        public CBuildDesigner CBuildDesigner;

        /// <summary>
        /// Message of the last error that ShowError displayed.
        /// </summary>
        public string errorMessage;
        /// <summary>
        /// Thread that StartProgram ran app_start on.
        /// </summary>
        public Thread tdRunning;
        public  readonly string VERSION = "6.50";
        /// <summary>
        /// Library file names, relative to b4pDir, that LoadAssemblies loads at the start of each
        /// run when the list is not empty.
        /// </summary>
        public ArrayList alAssembly = new ArrayList();

        public CMesharsher CMesharsher;
        /// <summary>
        /// Last exception that RunCode caught before turning it into a line-numbered CException.
        /// </summary>
        public Exception lastException;
        public string[] modulesNames;
        /// <summary>
        /// Set by StartProgram to "_module_", the prefix form that FixModuleNames produces, before
        /// each module's designer text is built.
        /// </summary>
        public static string currentModule;

        /// <summary>
        /// Carries a value that is not a string between calls. GetArray puts a whole array here for
        /// empty parentheses, and a sub call stores it for a GlobalParameter; BitmapFromString
        /// returns it for "~name" without a dot.
        /// </summary>
        public object returnObject = null;
        public Dbasic.EnhancedControls.CEnhancedForm shownForm = null;

        /// <summary>
        /// Both constructors share newCRunner; only this one sets form1, which RunCode, Debug,
        /// StartSub, ShowError and ThrowError use.
        /// </summary>
        public CRunner(Form1 form1)
        {
            this.form1 = form1;
            newCRunner();
        }
        public CRunner()
        {
            newCRunner();
        }
        /// <summary>
        /// Builds the control handlers and fills the keyword, block, general-word, constant and
        /// shared-property tables. The number given to each name in htKeyWords must equal the slot
        /// of its handler in keyWords, because RunCode's Shmura case indexes keyWords by a word's
        /// KeyWord.
        /// </summary>
        private void newCRunner()
        {
            CBuildDesigner = new CBuildDesigner(this);
            Cbutton = new Dbasic.Controls.Cbutton(this);
            CtextBox = new Dbasic.Controls.CtextBox(this);
            Cform = new Dbasic.Controls.Cform(this);
            CCombo = new Dbasic.Controls.CCombo(this);
            CListBox = new Dbasic.Controls.CListBox(this);
            CPanel = new Dbasic.Controls.CPanel(this);
            CRadioBtn = new Dbasic.Controls.CRadioBtn(this);
            CCheckBox = new Dbasic.Controls.CCheckBox(this);
            CLabel = new Dbasic.Controls.CLabel(this);
            CImage = new Dbasic.Controls.CImage(this);
            CTimer = new Dbasic.Controls.CTimer(this);
            CMenu = new Dbasic.Controls.CMenu(this);
            COpenDialog = new Dbasic.Controls.COpenDialog(this);
            CSaveDialog = new Dbasic.Controls.CSaveDialog(this);
            CDateTime = new Dbasic.Controls.CDateTime(this);
            CNumUpDown = new Dbasic.Controls.CNumUpDown(this);
            CImageList = new Dbasic.Controls.CImageList(this);
            CArrayList = new Dbasic.Controls.CArrayList(this);
            CImageButton = new Dbasic.Controls.CImageButton(this);
            CTable = new Dbasic.Controls.CTable(this);
            CObject = new Dbasic.Controls.CObject(this);
            CHashtable = new Dbasic.Controls.CHashtable(this);
            CStack = new Dbasic.Controls.CStack(this);

            // Multi-word entries such as "do while" are keys as a whole. Numbers 1 to 6 are the
            // block openers, which RunCode keeps out of formula caching.
            htKeyWords.Add("if", 1);
            htKeyWords.Add("select", 2);
            htKeyWords.Add("do while", 3);
            htKeyWords.Add("do until", 4);
            htKeyWords.Add("for", 5);
            htKeyWords.Add("do", 6);
            htKeyWords.Add("dim", 7);
            htKeyWords.Add("sub", 8);
            htKeyWords.Add("exit", 9);
            htKeyWords.Add("sin", 10);
            htKeyWords.Add("cos", 11);
            htKeyWords.Add("tan", 12);
            htKeyWords.Add("addbutton", 13);
            htKeyWords.Add("addtextbox", 14);
            htKeyWords.Add("addform", 15);
            htKeyWords.Add("addcombobox", 16);
            htKeyWords.Add("addlistbox", 17);
            htKeyWords.Add("addpanel", 18);
            htKeyWords.Add("addradiobtn", 19);
            htKeyWords.Add("addcheckbox", 20);
            htKeyWords.Add("addimage", 21);
            htKeyWords.Add("addlabel", 22);
            htKeyWords.Add("addtimer", 23);
            htKeyWords.Add("round", 24);
            htKeyWords.Add("return", 25);
            htKeyWords.Add("goto", 26);
            htKeyWords.Add("doevents", 27);
            htKeyWords.Add("strlength", 28);
            htKeyWords.Add("strreplace", 29);
            htKeyWords.Add("strindexof", 30);
            htKeyWords.Add("strinsert", 31);
            htKeyWords.Add("strremove", 32);
            htKeyWords.Add("strat", 33);
            htKeyWords.Add("strtolower", 34);
            htKeyWords.Add("strtoupper", 35);
            htKeyWords.Add("substring", 36);
            htKeyWords.Add("fileopen", 37);
            htKeyWords.Add("fileread", 38);
            htKeyWords.Add("filereadtoend", 39);
            htKeyWords.Add("filewrite", 40);
            htKeyWords.Add("fileclose", 41);
            htKeyWords.Add("fileexist", 42);
            htKeyWords.Add("fileput", 43);
            htKeyWords.Add("fileget", 44);
            htKeyWords.Add("filedel", 45);
            htKeyWords.Add("filecopy", 46);
            htKeyWords.Add("filename", 47);
            htKeyWords.Add("filedirname", 48);
            htKeyWords.Add("filesize", 49);
            htKeyWords.Add("appclose", 50);
            htKeyWords.Add("asin", 51);
            htKeyWords.Add("acos", 52);
            htKeyWords.Add("atan", 53);
            htKeyWords.Add("log", 54);
            htKeyWords.Add("ln", 55);
            htKeyWords.Add("int", 56);
            htKeyWords.Add("max", 57);
            htKeyWords.Add("min", 58);
            htKeyWords.Add("abs", 59);
            htKeyWords.Add("rnd", 60);
            htKeyWords.Add("times", 61);
            htKeyWords.Add("timem", 62);
            htKeyWords.Add("timeh", 63);
            htKeyWords.Add("date", 64);
            htKeyWords.Add("now", 65);
            htKeyWords.Add("dateformat", 66);
            htKeyWords.Add("dateparse", 67);
            htKeyWords.Add("dateadd", 68);
            htKeyWords.Add("dateyear", 69);
            htKeyWords.Add("datemonth", 70);
            htKeyWords.Add("dateday", 71);
            htKeyWords.Add("datedayofyear", 72);
            htKeyWords.Add("datedayofweek", 73);
            htKeyWords.Add("timehour", 74);
            htKeyWords.Add("timeminute", 75);
            htKeyWords.Add("timesecond", 76);
            htKeyWords.Add("dated", 77);
            htKeyWords.Add("datem", 78);
            htKeyWords.Add("datey", 79);
            htKeyWords.Add("time", 80);
            htKeyWords.Add("timeformat", 81);
            htKeyWords.Add("timeparse", 82);
            htKeyWords.Add("timeadd", 83);
            htKeyWords.Add("sound", 84);
            htKeyWords.Add("waitcursor", 85);
            htKeyWords.Add("chr", 86);
            htKeyWords.Add("asc", 87);
            htKeyWords.Add("format", 88);
            htKeyWords.Add("control", 89);
            htKeyWords.Add("addevent", 90);
            htKeyWords.Add("sender", 91);
            htKeyWords.Add("isnumber", 92);
            htKeyWords.Add("isdigit", 93);
            htKeyWords.Add("isletter", 94);
            htKeyWords.Add("ispunctuation", 95);
            htKeyWords.Add("not", 96);
            htKeyWords.Add("shell", 97);
            htKeyWords.Add("settransparentcolor", 98);
            htKeyWords.Add("sip", 99);
            htKeyWords.Add("errorlabel", 100);
            htKeyWords.Add("sqrt", 101);
            htKeyWords.Add("filegetbyte", 102);
            htKeyWords.Add("fileputbyte", 103);
            htKeyWords.Add("filesearch", 104);
            htKeyWords.Add("dirsearch", 105);
            htKeyWords.Add("apppath", 106);
            htKeyWords.Add("strcompare", 107);
            htKeyWords.Add("msgbox", 108);
            htKeyWords.Add("addarraylist", 109);
            htKeyWords.Add("addimagelist", 110);
            htKeyWords.Add("direxist", 111);
            htKeyWords.Add("dircreate", 112);
            htKeyWords.Add("dirdel", 113);
            htKeyWords.Add("cppc", 114);
            htKeyWords.Add("addobject", 115);
            htKeyWords.Add("rgb", 116);
            htKeyWords.Add("arraylen", 117);
            htKeyWords.Add("b4pobject", 118);
            htKeyWords.Add("arraycopy", 119);
            htKeyWords.Add("isnull", 120);
            htKeyWords.Add("let", 121);
            htKeyWords.Add("sleep", 122);
            htKeyWords.Add("strsplit", 123);
            htKeyWords.Add("addtable", 124);
            htKeyWords.Add("controltype", 125);
            htKeyWords.Add("getcontrols", 126);
            htKeyWords.Add("callsub", 127);
            htKeyWords.Add("addimagebutton", 128);
            htKeyWords.Add("addnumupdown", 129);
            htKeyWords.Add("getrgb", 130);
            htKeyWords.Add("array", 131);
            htKeyWords.Add("_FixRuntimeControlNames", 132);
            htKeyWords.Add("addhashtable", 133);
            htKeyWords.Add("addstack", 134);
            htKeyWords.Add("screenscalex", 135);
            htKeyWords.Add("screenscaley", 136);
            htKeyWords.Add("fileflush", 137);
            htKeyWords.Add("senderfullname", 138);

            // Slot n holds the handler for the name mapped to n above; slots 8 and 131 are left
            // null.
            keyWords[1 ] = new KeyWords.CkwIf(this);
            keyWords[2 ] = new KeyWords.CkwSelect(this);
            keyWords[3 ] = new KeyWords.CkwWhile(this);
            keyWords[4 ] = new KeyWords.CkwUntil(this);
            keyWords[5 ] = new KeyWords.CkwFor(this);
            keyWords[6 ] = new KeyWords.CkwDo(this);
            keyWords[7 ] = new KeyWords.CkwDim(this);
            keyWords[8 ] = null;
            keyWords[9 ] = new KeyWords.CkwExit(this);
            keyWords[10] = new KeyWords.CMath.CkwSin(this);
            keyWords[11] = new KeyWords.CMath.CkwCos(this);
            keyWords[12] = new KeyWords.CMath.CkwTan(this);
            keyWords[13] = new KeyWords.AddObjects.CkwAddButton(this);
            keyWords[14] = new KeyWords.AddObjects.CkwAddTextBox(this);
            keyWords[15] = new KeyWords.AddObjects.CkwAddForm(this);
            keyWords[16] = new KeyWords.AddObjects.CkwAddCombo(this);
            keyWords[17] = new KeyWords.AddObjects.CkwAddListBox(this);
            keyWords[18] = new KeyWords.AddObjects.CkwAddPanel(this);
            keyWords[19] = new KeyWords.AddObjects.CkwAddRadioBtn(this);
            keyWords[20] = new KeyWords.AddObjects.CkwAddCheckBox(this);
            keyWords[21] = new KeyWords.AddObjects.CkwAddImage(this);
            keyWords[22] = new KeyWords.AddObjects.CkwAddLabel(this);
            keyWords[23] = new KeyWords.AddObjects.CkwAddTimer(this);
            keyWords[24] = new KeyWords.CMath.CkwRound(this);
            keyWords[25] = new KeyWords.CkwReturn(this);
            keyWords[26] = new KeyWords.CkwGoto(this);
            keyWords[27] = new KeyWords.CkwDoEvents(this);
            keyWords[28] = new KeyWords.CString.CkwStrLength(this);
            keyWords[29] = new KeyWords.CString.CkwStrReplace(this);
            keyWords[30] = new KeyWords.CString.CkwStrIndexOf(this);
            keyWords[31] = new KeyWords.CString.CkwStrInsert(this);
            keyWords[32] = new KeyWords.CString.CkwStrRemove(this);
            keyWords[33] = new KeyWords.CString.CkwStrAt(this);
            keyWords[34] = new KeyWords.CString.CkwStrToLower(this);
            keyWords[35] = new KeyWords.CString.CkwStrToUpper(this);
            keyWords[36] = new KeyWords.CString.CkwSubString(this);
            keyWords[37] = new KeyWords.CFiles.CkwFileOpen(this);
            keyWords[38] = new KeyWords.CFiles.CkwFileRead(this);
            keyWords[39] = new KeyWords.CFiles.CkwFileReadToEnd(this);
            keyWords[40] = new KeyWords.CFiles.CkwFileWrite(this);
            keyWords[41] = new KeyWords.CFiles.CkwFileClose(this);
            keyWords[42] = new KeyWords.CFiles.CkwFileExist(this);
            keyWords[43] = new KeyWords.CFiles.CkwFilePut(this);
            keyWords[44] = new KeyWords.CFiles.CkwFileGet(this);
            keyWords[45] = new KeyWords.CFiles.CkwFileDel(this);
            keyWords[46] = new KeyWords.CFiles.CkwFileCopy(this);
            keyWords[47] = new KeyWords.CFiles.CkwFileName(this);
            keyWords[48] = new KeyWords.CFiles.CkwFileDirName(this);
            keyWords[49] = new KeyWords.CFiles.CkwFileSize(this);
            keyWords[50] = new KeyWords.CkwAppClose(this);
            keyWords[51] = new KeyWords.CMath.CkwASin(this);
            keyWords[52] = new KeyWords.CMath.CkwACos(this);
            keyWords[53] = new KeyWords.CMath.CkwATan(this);
            keyWords[54] = new KeyWords.CMath.CkwLog(this);
            keyWords[55] = new KeyWords.CMath.CkwLN(this);
            keyWords[56] = new KeyWords.CMath.CkwInt(this);
            keyWords[57] = new KeyWords.CMath.CkwMax(this);
            keyWords[58] = new KeyWords.CMath.CkwMin(this);
            keyWords[59] = new KeyWords.CMath.CkwAbs(this);
            keyWords[60] = new KeyWords.CkwRnd(this);
            keyWords[61] = new KeyWords.Time.CkwTimeS(this);
            keyWords[62] = new KeyWords.Time.CkwTimeM(this);
            keyWords[63] = new KeyWords.Time.CkwTimeH(this);
            keyWords[64] = new KeyWords.Time.CkwDate(this);
            keyWords[65] = new KeyWords.Time.CkwDateNow(this);
            keyWords[66] = new KeyWords.Time.CkwDateFormat(this);
            keyWords[67] = new KeyWords.Time.CkwDateParse(this);
            keyWords[68] = new KeyWords.Time.CkwDateAdd(this);
            keyWords[69] = new KeyWords.Time.CkwDateYear(this);
            keyWords[70] = new KeyWords.Time.CkwDateMonth(this);
            keyWords[71] = new KeyWords.Time.CkwDateDay(this);
            keyWords[72] = new KeyWords.Time.CkwDateDayOfYear(this);
            keyWords[73] = new KeyWords.Time.CkwDateDayOfWeek(this);
            keyWords[74] = new KeyWords.Time.CkwTimeHour(this);
            keyWords[75] = new KeyWords.Time.CkwTimeMinute(this);
            keyWords[76] = new KeyWords.Time.CkwTimeSecond(this);
            keyWords[77] = new KeyWords.Time.CkwDateD(this);
            keyWords[78] = new KeyWords.Time.CkwDateM(this);
            keyWords[79] = new KeyWords.Time.CkwDateY(this);
            keyWords[80] = new KeyWords.Time.CkwTime(this);
            keyWords[81] = new KeyWords.Time.CkwTimeFormat(this);
            keyWords[82] = new KeyWords.Time.CkwTimeParse(this);
            keyWords[83] = new KeyWords.Time.CkwTimeAdd(this);
            keyWords[84] = new KeyWords.CkwSound(this);
            keyWords[85] = new KeyWords.CkwWaitCursor(this);
            keyWords[86] = new KeyWords.CString.CkwChr(this);
            keyWords[87] = new KeyWords.CString.CkwAsc(this);
            keyWords[88] = new KeyWords.CString.CkwFormat(this);
            keyWords[89] = new KeyWords.CkwControl(this);
            keyWords[90] = new KeyWords.CkwAddEvent(this);
            keyWords[91] = new KeyWords.CkwSender(this);
            keyWords[92] = new KeyWords.CString.CkwIsNumber(this);
            keyWords[93] = new KeyWords.CString.CkwIsDigit(this);
            keyWords[94] = new KeyWords.CString.CkwIsLetter(this);
            keyWords[95] = new KeyWords.CString.CkwIsPunctuation(this);
            keyWords[96] = new KeyWords.CkwNot(this);
            keyWords[97] = new KeyWords.CkwShell(this);
            keyWords[98] = new KeyWords.CkwSetTransparentColor(this);
            keyWords[99] = new KeyWords.CkwSIP(this);
            keyWords[100] = new KeyWords.CkwErrorLabel(this);
            keyWords[101] = new KeyWords.CMath.CkwSqrt(this);
            keyWords[102] = new KeyWords.CFiles.CkwFileGetByte(this);
            keyWords[103] = new KeyWords.CFiles.CkwFilePutByte(this);
            keyWords[104] = new KeyWords.CFiles.CkwFileSearch(this);
            keyWords[105] = new KeyWords.CFiles.CkwDirSearch(this);
            keyWords[106] = new KeyWords.CFiles.CkwAppPath(this);
            keyWords[107] = new KeyWords.CString.CkwStrCompare(this);
            keyWords[108] = new KeyWords.CkwMsgbox(this);
            keyWords[109] = new KeyWords.AddObjects.CkwAddArrayList(this);
            keyWords[110] = new KeyWords.AddObjects.CkwAddImageList(this);
            keyWords[111] = new KeyWords.CFiles.CkwDirExist(this);
            keyWords[112] = new KeyWords.CFiles.CkwDirCreate(this);
            keyWords[113] = new KeyWords.CFiles.CkwDirDel(this);
            keyWords[114] = new KeyWords.CkwCPPC(this);
            keyWords[115] = new KeyWords.AddObjects.CkwAddObject(this);
            keyWords[116] = new KeyWords.CkwRGB(this);
            keyWords[117] = new KeyWords.CkwArrayLen(this);
            keyWords[118] = new KeyWords.CkwB4PObject(this);
            keyWords[119] = new KeyWords.CkwArrayCopy(this);
            keyWords[120] = new KeyWords.CkwIsNull(this);
            keyWords[121] = new KeyWords.CkwLet(this);
            keyWords[122] = new KeyWords.CkwSleep(this);
            keyWords[123] = new KeyWords.CString.CkwStrSplit(this);
            keyWords[124] = new KeyWords.AddObjects.CkwAddTable(this);
            keyWords[125] = new KeyWords.CkwControlType(this);
            keyWords[126] = new KeyWords.CkwGetControls(this);
            keyWords[127] = new KeyWords.CkwCallSub(this);
            keyWords[128] = new KeyWords.AddObjects.CkwAddImageButton(this);
            keyWords[129] = new KeyWords.AddObjects.CkwAddNumUpDown(this);
            keyWords[130] = new KeyWords.CkwGetRGB(this);
            keyWords[131] = null;
            keyWords[132] = new KeyWords.AddObjects.CkwFixRuntimeControlsName(this);
            keyWords[133] = new KeyWords.AddObjects.CkwAddHashtable(this);
            keyWords[134] = new KeyWords.AddObjects.CkwAddStack(this);
            keyWords[135] = new KeyWords.CkwScreenScaleX(this);
            keyWords[136] = new KeyWords.CkwScreenScaleY(this);
            keyWords[137] = new KeyWords.CFiles.CkwFileFlush(this);
            keyWords[138] = new KeyWords.CkwSenderFullName(this);

            // Each block opener is paired with the text that closes it; the three do forms all
            // close with loop.
            this.htLoops.Add("sub", "end sub");
            this.htLoops.Add("for", "next");
            this.htLoops.Add("if", "end if");
            this.htLoops.Add("do while", "loop");
            this.htLoops.Add("do until", "loop");
            this.htLoops.Add("do", "loop");
            this.htLoops.Add("select", "end select");

            // Reserved words that have no handler of their own; each key and value is the same
            // text.
            this.htGeneralKW.Add("case", "case");
            this.htGeneralKW.Add("to", "to");
            this.htGeneralKW.Add("end", "end");
            this.htGeneralKW.Add("then", "then");
            this.htGeneralKW.Add("else", "else");
            this.htGeneralKW.Add("next", "next");
            this.htGeneralKW.Add("step", "step");
            this.htGeneralKW.Add("else if", "else if");
            this.htGeneralKW.Add("loop", "loop");
            this.htGeneralKW.Add("while", "while");
            this.htGeneralKW.Add("until", "until");
            this.htGeneralKW.Add("or", "or");
            this.htGeneralKW.Add("and", "and");
            this.htGeneralKW.Add("as", "as");
            this.htGeneralKW.Add("type", "type");
            this.htGeneralKW.Add("private", "private");
            this.htGeneralKW.Add("public", "public");

            // Constants of kind Mahrozet hold text, and constants of kind Mispar hold numbers
            // written with cul. Colour constants are packed ARGB integers, either given as
            // literals or taken from Color.ToArgb.
            htConstants.Add("true", new Constant("true", Word.SugMila.Mahrozet));
            htConstants.Add("false", new Constant("false", Word.SugMila.Mahrozet));
            htConstants.Add("cred", new Constant("-65536", Word.SugMila.Mispar));
            htConstants.Add("cblue", new Constant(Color.Blue.ToArgb().ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cyellow", new Constant(Color.Yellow.ToArgb().ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cgreen", new Constant("-16743936", Word.SugMila.Mispar));
            htConstants.Add("cpurple", new Constant("-8126332", Word.SugMila.Mispar));
            htConstants.Add("cblack", new Constant(Color.Black.ToArgb().ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cbrown", new Constant("-5953495", Word.SugMila.Mispar));
            htConstants.Add("cwhite", new Constant(Color.White.ToArgb().ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cpink", new Constant("-15410", Word.SugMila.Mispar));
            htConstants.Add("cgray", new Constant("-8093052", Word.SugMila.Mispar));
            htConstants.Add("cbeige", new Constant("-526370", Word.SugMila.Mispar));
            htConstants.Add("ccyan", new Constant("-16711681", Word.SugMila.Mispar));
            htConstants.Add("corange", new Constant("-23040", Word.SugMila.Mispar));
            htConstants.Add("csilver", new Constant("-3750970", Word.SugMila.Mispar));
            htConstants.Add("cgold", new Constant(Color.Gold.ToArgb().ToString(cul), Word.SugMila.Mispar));
            // cpi and ce are written with cul, so they use '.' and parse back exactly under the
            // same culture.
            htConstants.Add("cpi", new Constant(Math.PI.ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("ce", new Constant(Math.E.ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("crlf", new Constant("\r\n", Word.SugMila.Mahrozet));
            htConstants.Add("ctab", new Constant("\t", Word.SugMila.Mahrozet));
            // Key, dialog-result, message-box button and icon constants are the integer values of
            // the Windows Forms enums, so scripts can pass them to or compare them with what those
            // APIs use.
            htConstants.Add("cleftkey", new Constant(((int) Keys.Left).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("crightkey", new Constant(((int) Keys.Right).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cupkey", new Constant(((int) Keys.Up).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cdownkey", new Constant(((int) Keys.Down).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmiddlekey", new Constant(((int) Keys.Return).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("version", new Constant(VERSION.ToString(cul), Word.SugMila.Mahrozet));
            // File mode constants are kept as text, and eof is the marker text "@eof@", which a
            // script compares a read result against.
            htConstants.Add("cwrite", new Constant("1", Word.SugMila.Mahrozet));
            htConstants.Add("cread", new Constant("0", Word.SugMila.Mahrozet));
            htConstants.Add("crandom", new Constant("2", Word.SugMila.Mahrozet));
            htConstants.Add("eof", new Constant("@eof@", Word.SugMila.Mahrozet));
            htConstants.Add("cstretchimage", new Constant("cstretchimage", Word.SugMila.Mahrozet));
            htConstants.Add("cnormalimage", new Constant("cnormalimage", Word.SugMila.Mahrozet));
            htConstants.Add("ccenterimage", new Constant("ccenterimage", Word.SugMila.Mahrozet));
            htConstants.Add("cyes", new Constant(((int) DialogResult.Yes).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cno", new Constant(((int) DialogResult.No).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("ccancel", new Constant(((int) DialogResult.Cancel).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cabort", new Constant(((int) DialogResult.Abort).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cretry", new Constant(((int) DialogResult.Retry).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cok", new Constant(((int) DialogResult.OK).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cignore", new Constant(((int) DialogResult.Ignore).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxok", new Constant(((int) MessageBoxButtons.OK).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxabortretryignore", new Constant(((int) MessageBoxButtons.AbortRetryIgnore).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxokcancel", new Constant(((int) MessageBoxButtons.OKCancel).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxretrycancel", new Constant(((int) MessageBoxButtons.RetryCancel).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxyesno", new Constant(((int) MessageBoxButtons.YesNo).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxyesnocancel", new Constant(((int) MessageBoxButtons.YesNoCancel).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxasterisk", new Constant(((int) MessageBoxIcon.Asterisk).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxexclamation", new Constant(((int) MessageBoxIcon.Exclamation).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxhand", new Constant(((int) MessageBoxIcon.Hand).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxnone", new Constant(((int) MessageBoxIcon.None).ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cmsgboxquestion", new Constant(((int) MessageBoxIcon.Question).ToString(cul), Word.SugMila.Mispar));
            // Tick constants come from TimeSpan, for example 10,000,000 ticks per second, so
            // scripts can turn tick differences into time units.
            htConstants.Add("cticksperday", new Constant(TimeSpan.TicksPerDay.ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cticksperhour", new Constant(TimeSpan.TicksPerHour.ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("cticksperminute", new Constant(TimeSpan.TicksPerMinute.ToString(cul), Word.SugMila.Mispar));
            htConstants.Add("ctickspersecond", new Constant(TimeSpan.TicksPerSecond.ToString(cul), Word.SugMila.Mispar));
            // Comparison mode constants: 0 means case-sensitive and 1 case-insensitive under
            // either spelling, while cstring and cnumber reuse the values 1 and 2.
            htConstants.Add("ccasesensitive", new Constant("0", Word.SugMila.Mispar));
            htConstants.Add("ccaseunsensitive", new Constant("1", Word.SugMila.Mispar));
            htConstants.Add("ccaseinsensitive", new Constant("1", Word.SugMila.Mispar));
            htConstants.Add("cnumbers", new Constant("2", Word.SugMila.Mispar));
            htConstants.Add("cstring", new Constant("1", Word.SugMila.Mispar));
            htConstants.Add("cnumber", new Constant("2", Word.SugMila.Mispar));
            htConstants.Add("cascii", new Constant("cascii", Word.SugMila.Mahrozet));
            htConstants.Add("cappend", new Constant("cappend", Word.SugMila.Mahrozet));
            
            // Keys only; SharedProperties handles these names for any control.
            htSharedProperties.Add("text", null);
            htSharedProperties.Add("left", null);
            htSharedProperties.Add("top", null);
            htSharedProperties.Add("width", null);
            htSharedProperties.Add("height", null);
            htSharedProperties.Add("visible", null);
            htSharedProperties.Add("enabled", null);
            htSharedProperties.Add("focus", null);
            htSharedProperties.Add("bringtofront", null);
            htSharedProperties.Add("color", null);
            htSharedProperties.Add("fontcolor", null);
            htSharedProperties.Add("fontsize", null);
            htSharedProperties.Add("refresh", null);
            htSharedProperties.Add("dispose", null);
            htSharedProperties.Add("name", null);
        }

        /// <summary>
        /// Evaluates from the word after place. When that word is flagged Immediate and is a
        /// variable, string or number, its value is returned at once. A numeric caller (returnType
        /// false) gets an empty or null value as 0, and a string caller gets null as an empty
        /// string; for example, a variable holding "" gives vString "0" and vDouble 0 to a numeric
        /// caller. Anything else goes to the full evaluator with an empty buffer and no carried
        /// start position.
        /// </summary>
        public RunReturn RunCode(Place place, bool returnType, bool stopAtEndOfLine, ref Locals locals)
        {
            Line line;
            Word firstWord;
            if (place.WordI > -1 && place.WordI < ((Line) lines[place.LineI]).words.Count - 1)
            {
                Word w = firstWord = (Word)((Line)lines[place.LineI]).words[place.WordI + 1];
                if ((w.KeyWord & CConstants.Immediate) == CConstants.Immediate && (firstWord.sugMila == Word.SugMila.Mishtane || firstWord.sugMila == Word.SugMila.Mahrozet || firstWord.sugMila == Word.SugMila.Mispar))
                {
                    place.WordI++;
                    string value = "";
                    if (firstWord.sugMila == Word.SugMila.Mishtane)
                    {
                        // Global variables are read without the unassigned check that locals get.
                        if ((firstWord.KeyWord & CConstants.Global) == CConstants.Global)
                            value = (string) globals.Reg[firstWord.Value];
                        else
                        {
                            value = (string) locals.Reg[firstWord.Value];
                            if (Form1.blnCheckUnassigned && value == null)
                                throw new Exception("Variable: " + ReturnFullName(firstWord.Value) + " was not assigned any value.");
                        }
                    }
                    else
                        value = firstWord.Value;
                    
                    if (!returnType)
                    {
                        if (value == "" || value == null)
                            value = "0";
                        return new RunReturn(place, value, double.Parse(value, cul), firstWord);
                    }
                    if (value == null)
                        value = "";
                    return new RunReturn(place, value, 0d, firstWord);
                }
            }
            if (returnType)
                return RunCode(place, returnType, stopAtEndOfLine, new StringBuilder(), -1, ref locals);
            else
                return RunCode(place, returnType, stopAtEndOfLine, new StringBuilder(), -1, ref locals);
        }
        /// <summary>
        /// Walks words from place until the line ends (when stopAtEndOfLine is set) or until a word
        /// ends the expression, appending each word's text to s. With returnType true, s is the
        /// result; with false, the text is then evaluated as a number. firstWordPlaceFromSTRING
        /// lets a nested numeric run started from string mode keep the index of the expression's
        /// first word. The returned RunReturn carries place moved past everything consumed.
        /// </summary>
        public RunReturn RunCode(Place place, bool returnType, bool stopAtEndOfLine, StringBuilder s, int firstWordPlaceFromSTRING, ref Locals locals)
        {
            try
            {
                Line line = new Line();
                string value=null;
                double tmEvaluation =0;
                int parenthesisOpen = 0;
                // Index of the expression's first word, whose Level the code after the loop reads
                // and writes: 0 means not yet analysed, -2 a plain number, -3 an expression with
                // "&", and a positive value a cached alFmla record.
                int firstWordPlace = place.WordI+1;
                Word firstWord = new Word();
                bool firstFormulaWord = false;
                // On the cached path, sNum receives each operand's value in the order met,
                // starting at slot 2. Slot 1 stands for the "0+" that cvrtStringToFormula puts in
                // front, so the slots line up with the Num slots the record was made from.
                double[] sNum=null;
                bool calcSolvedFlag = false;
                int sNumI = 2;
                if (!returnType && firstWordPlaceFromSTRING > 0)
                        firstWordPlace = firstWordPlaceFromSTRING;
                place.LineI = place.LineI;
                // Without stopAtEndOfLine the walk continues onto following lines, as a sub body
                // does, until a word stops it.
                while (place.LineI < lines.Count)
                {
                    line = (Line) lines[place.LineI];
                    // The debugger hook runs for each line reached, except while watches or
                    // globals subs are being evaluated.
                    if (!debugEvaluate)
                    {
                        form1.currentPlace = place;
                        Debug(place.LineI,ref locals);
                        form1.lastLine = place.LineI;
                    }
                    while (place.WordI < line.words.Count - 1)
                    {
                        place.WordI++;
                        firstWord = (Word)line.words[place.WordI];
                        // Only the expression's first word decides whether the cached path is
                        // used. Its KeyWord must be 0 or above 6, which keeps out the block
                        // openers if, select, do while, do until, for and do; the run is then
                        // forced numeric, and every case below also stores its operand in sNum.
                        if (!firstFormulaWord)
                        {
                            firstFormulaWord = true;
                            if (firstWord.Level > 0)
                            {
                                if (firstWord.KeyWord == 0 || firstWord.KeyWord > 6)
                                {
                                    sNum = new double[(int) alFmla[firstWord.Level - 1] + 1];
                                    sNum[1] = 0;
                                    returnType = false;
                                    calcSolvedFlag = true;
                                }
                            }
                        }
                        switch(firstWord.sugMila)
                        {
                            // A Klali word ends the expression: place steps back so the caller
                            // reads that word next.
                            case Word.SugMila.Klali:
                                place.WordI--;
                                goto For;
                            // Literal text is appended as it is; on the cached path it must also
                            // parse as a number with cul.
                            case Word.SugMila.Mahrozet:
                                value = firstWord.Value;
                                s.Append(value);
                                if (calcSolvedFlag)
                                    sNum[sNumI++] = double.Parse(value, cul);
                                break;
                            case Word.SugMila.Mispar:
                                if (calcSolvedFlag)
                                    sNum[sNumI++] = double.Parse(firstWord.Value, cul);
                                value = firstWord.Value;
                                s.Append(value);
                                break;
                            // In numeric mode, "&" marks the first word with Level -3, so the
                            // formula is never cached, and ends the expression before the "&". In
                            // string mode the next word becomes the start of a new operand, and
                            // value is cleared so an operator that follows starts from 0 instead
                            // of taking back text already joined.
                            case Word.SugMila.Peula:
                                if (firstWord.Value == "&")
                                {
                                    if (!returnType)
                                    {
                                        Word w = GetWord(place.LineI, firstWordPlace);
                                        w.Level = -3;
                                        ((Line) lines[place.LineI]).words[firstWordPlace] = w;
                                        place.WordI--;
                                        goto For;
                                    }
                                    firstWordPlace = place.WordI+1;
                                    value = null;
                                }
                                else
                                {
                                    // Only numeric mode counts "(". So in string mode any ")" ends
                                    // the expression, and in numeric mode an unmatched ")" does;
                                    // either way the parenthesis is left for the caller, such as a
                                    // keyword reading its argument list.
                                    if (firstWord.Value == "(" && !returnType)
                                        parenthesisOpen++;
                                    else if (firstWord.Value == ")")
                                        parenthesisOpen--;
                                    if (parenthesisOpen < 0)
                                    {
                                        place.WordI--;
                                        goto For;
                                    }
                                    if (!returnType)
                                    {
                                        value = firstWord.Value;
                                        // A minus at the start or right after "(" is a sign and is
                                        // written as "0-", so -5 becomes 0-5; on the cached path a
                                        // 0 operand is stored to match. "(" after "-" stores an
                                        // operand of 1, because cvrtStringToFormula rewrites "-("
                                        // as "-1*(".
                                        if (firstWord.Value == "-" && (s.Length == 0 || s[s.Length-1] == '('))
                                        {
                                            value = "0-";
                                            if (calcSolvedFlag)
                                                sNum[sNumI++] = 0;
                                        }
                                        else if (calcSolvedFlag && firstWord.Value == "(" && s.Length > 0 && s[s.Length - 1] == '-')
                                            sNum[sNumI++] = 1;
                                        s.Append(value);
                                    }
                                    else
                                    {
                                        // In string mode an operator switches the rest of the
                                        // expression to numeric evaluation. The last appended
                                        // operand is cut from s and becomes the start of a nested
                                        // numeric run, whose result is appended in its place. For
                                        // example, x + 1 with x holding "5" first gives s "5",
                                        // then the nested run evaluates "5+1" and s ends as "6".
                                        if (firstWord.Value == "(")
                                        {
                                            // For "(", place steps back and both texts are
                                            // cleared, so the nested run starts from empty text
                                            // and reads and counts the parenthesis itself.
                                            value = null;
                                            place.WordI--;
                                            firstWord.Value = null;
                                        }
                                        else if (value == null || value == "")
                                            value = "0";
                                        else
                                            s.Remove(s.Length - value.Length, value.Length);
                                        // The nested run stops at the end of the line or at an
                                        // unmatched ")", and line is reloaded from the place it
                                        // returns.
                                        RunReturn rrTemp = RunCode(place, false, true, new StringBuilder(value + firstWord.Value), firstWordPlace,ref locals);
                                        value = rrTemp.vDouble.ToString(cul);
                                        place = rrTemp.place;
                                        line = (Line) lines[place.LineI]; 
                                        s.Append(value);
                                    }
                                }
                                break;
                            // A keyword handler consumes its own arguments and returns where it
                            // stopped. If it raised the exit or return flag, the expression is
                            // dropped at once so StartSub can unwind.
                            case Word.SugMila.Shmura:
                                CkeyWords kw = keyWords[firstWord.KeyWord];
                                MethodReturn mrTemp = kw.Run(place,ref locals);
                                if (blnExitFlag || blnReturnFlag)
                                    return new RunReturn(place, "", 0, new Word());
                                place = mrTemp.place;
                                value = mrTemp.vString;
                                s.Append(value);
                                // line is reloaded because a handler may have moved place onto
                                // another line.
                                line = (Line) lines[place.LineI];
                                if (calcSolvedFlag)
                                    sNum[sNumI++] = double.Parse(value,cul);
                                break;
                            // A control word is run by its type's handler, which is told through
                            // the Assign flag whether the word is being assigned to.
                            case Word.SugMila.Pakad:
                                Dbasic.Controls.CControls ct = ((WrapControl) htControls[firstWord.Value]).cControl;
                                bool assign = (firstWord.KeyWord & CConstants.Assign) == CConstants.Assign;
                                MethodReturn mrTemp1 = ct.Run(firstWord.Value, place, assign,ref locals);
                                place = mrTemp1.place;
                                value = mrTemp1.vString;
                                s.Append(value);
                                line = (Line) lines[place.LineI]; 
                                if (calcSolvedFlag)
                                    sNum[sNumI++] = double.Parse(value, cul);
                                break;
                            // A return already under way stops the call before any argument is
                            // evaluated.
                            case Word.SugMila.SubCall:
                                if (blnReturnFlag)
                                    return new RunReturn(place, "", 0, new Word());
                                // Each argument is evaluated as a string up to its end, after
                                // stepping over the word before it. A GlobalParameter receives
                                // returnObject in globals.Arrays, so an array passes as an object;
                                // other parameters become entries of the new local table. The step
                                // after the loop moves past the word that follows the last
                                // argument.
                                Hashtable subsLocaslReg = new Hashtable();
                                Place placeOfSub = (Place) htSubs[firstWord.Value];
                                Word subHeaderWord = (Word) ((Line) lines[placeOfSub.LineI]).words[1];
                                int subHeaderI = 1 ;
                                if (subHeaderWord.KeyWord < 0)
                                {
                                    //find parameters in sub call and insert to sublocals
                                    for (int i = 0, n = -subHeaderWord.KeyWord; i < n; i++)
                                    {
                                        place.WordI++;
                                        RunReturn rr2 = RunCode(place,true,true,ref locals);
                                        place = rr2.place;
                                        subHeaderWord = (Word) ((Line) lines[placeOfSub.LineI]).words[++subHeaderI];
                                        if (subHeaderWord.KeyWord == CConstants.GlobalParameter)
                                        {
                                            globals.Arrays.Remove(subHeaderWord.Value);
                                            globals.Arrays.Add(subHeaderWord.Value, returnObject);
                                        }
                                        else
                                            subsLocaslReg.Add(subHeaderWord.Value, rr2.vString);
                                    }
                                    place.WordI++;
                                }
                                // A call that ran off the end of its line while reading arguments
                                // is reported here, before the sub starts.
                                if (place.WordI >= line.words.Count)
                                    throw new Exception("Missing parameters.");
                                // The sub runs to completion with the new locals, and its return
                                // value joins the expression like any other operand.
                                value = StartSub(placeOfSub, subsLocaslReg);
                                s.Append(value);
                                if (calcSolvedFlag)
                                    sNum[sNumI++] = double.Parse(value,cul);
                                break;
                            // An assignment goes to the Let handler (keyWords[121]) from the word
                            // before the variable, so Let reads the variable itself.
                            case Word.SugMila.Mishtane:
                                if ((firstWord.KeyWord & CConstants.Assign) == CConstants.Assign)
                                {
                                    //call Let keyword
                                    place.WordI--;
                                    CkeyWords kw2 = keyWords[121];
                                    MethodReturn mrTemp2 = kw2.Run(place,ref locals);
                                    place = mrTemp2.place;
                                    value = mrTemp2.vString;
                                    s.Append(value);
                                    line = (Line) lines[place.LineI]; 
                                }
                                else
                                {
                                    if ((firstWord.KeyWord & CConstants.Global) == CConstants.Global)
                                    {
                                        // An array element is read through GetArray, which also
                                        // moves place past the indexes.
                                        if ((firstWord.KeyWord & CConstants.Array) == CConstants.Array)
                                            value = GetArray(ref place, ref locals, firstWord.Value);
                                        else    
                                            value = (string) globals.Reg[firstWord.Value];
                                    }
                                    else
                                    {
                                        value = (string) locals.Reg[firstWord.Value];
                                        if (Form1.blnCheckUnassigned == true && value == null)
                                            throw new Exception("Variable: " + ReturnFullName(firstWord.Value) +" was not assigned any value.");
                                    }
                                    // An empty or unassigned variable counts as 0 in numeric mode
                                    // but stays empty in string mode.
                                    if (value == "" || value == null)
                                    {
                                        if (!returnType)
                                            value = "0";
                                    }
                                    s.Append(value);
                                }
                                if (calcSolvedFlag)
                                    sNum[sNumI++] = double.Parse(value, cul);
                                break;
                            case Word.SugMila.Tavit:
                                break;
                        }
                    }
                    // A run limited to one line evaluates what it has when the words run out,
                    // instead of going on to the next line.
                    if (stopAtEndOfLine)
                        goto For;
                    place.WordI = -1;
                    place.LineI++; 
                }
                // Numeric evaluation of the collected text. A first word at Level -2 is a known
                // plain number and is parsed directly, and a cached record is replayed on sNum.
                // Otherwise cvrtStringToFormula parses the text; text with no operator is marked
                // -2 for next time.
                For: if (!returnType)
                {
                    string fmla = s.ToString();
                    Word searchWord = GetWord(place.LineI, firstWordPlace);
                    if (searchWord.Level == -2)
                        tmEvaluation = double.Parse(fmla, cul);
                    else if (calcSolvedFlag)
                    {
                        tmEvaluation = calcSolvedFormula(searchWord.Level, sNum);
                        return new RunReturn(place, tmEvaluation.ToString(cul), tmEvaluation, firstWord);
                    }
                    else if (cvrtStringToFormula(fmla))
                    {
                        // Text containing "e" may hold exponent notation, whose codes 15 and 16
                        // the replay does not handle, so such formulas are recalculated every
                        // time. Level is set to alFmla.Count + 1 before calcFormula adds its two
                        // header entries, which makes it equal the new record's pos + 1.
                        if (searchWord.Level == 0 && fmla.ToLower(cul).IndexOf("e") == -1)
                        {
                            searchWord.Level = alFmla.Count + 1;
                            ((Line) lines[place.LineI]).words[firstWordPlace] = searchWord;
                            tmEvaluation = calcFormula(true);
                        }
                        else
                            tmEvaluation = calcFormula(false);
                    }
                    else
                    {
                        searchWord.Level = -2;
                        ((Line) lines[place.LineI]).words[firstWordPlace] = searchWord;
                        tmEvaluation = double.Parse(fmla, cul);
                    }
                }
                return new RunReturn(place, s.ToString(), tmEvaluation, firstWord);
            }
            catch(CException cex)
            {
                // An error that is already a CException passes up unchanged, so the line reported
                // is the one where it was first raised.
                throw cex;
            }
            catch(Exception e)
            {
                // Watch evaluation outside compile mode wants the raw exception, which Debug turns
                // into "Unable to evaluate expression."
                if (debugEvaluate && !form1.blnCompileMode)
                    throw;
                lastException = e;
                
                // Errors from reflection calls arrive wrapped in TargetInvocationException, and
                // the inner message is the one reported. ThrowError always throws, so the lines
                // after it are not reached.
                if (e is TargetInvocationException && e.InnerException != null)
                    ThrowError(e.InnerException.Message, place.LineI);
                ThrowError(e.Message, place.LineI);
                return new RunReturn();
            }
        }
        /// <summary>
        /// Runs on the interpreter thread before each line. It stops when the line's display number
        /// is a breakpoint of its page, or when stepping is on and the call depth in form1.stLocals
        /// is at most stopLevel. It does not stop twice in a row on the same line, because every
        /// nested RunCode call on one line passes through this hook.
        /// </summary>
        private void Debug(int LineI,ref Locals locals)
        {
            CCodePage page = ((Line) lines[LineI]).page;
            RunReturn tmrr = new RunReturn();
            
            if (!blnQuitFlag)
            {
                if (ArrayList.Synchronized(page.alBreakLines).Contains(((Line) lines[LineI]).displayLine)
                    || (form1.stopAtNextLine && Stack.Synchronized(form1.stLocals).Count <= form1.stopLevel))
                {
                    if (LineI!=form1.lastLine)
                    {
                        do 
                        {
                            // debugEvaluate keeps watch evaluation from calling back into Debug.
                            // doPause runs on the UI thread through Invoke, which waits for it to
                            // finish.
                            debugEvaluate = true;
                            form1.Invoke(form1.doPause);
                            form1.staySuspended = false;
                            form1.stopAtNextLine = false;
                            if (form1.pause)
                            {
                                form1.pause = false;
                                form1.stopAtNextLine = false;
                            }
                            // Each of the 12 non-empty watch texts gets "a~ " in front and is
                            // parsed by form1.lw.BreakToLines into alDebugLine. Entry 1 is
                            // appended to lines, evaluated as a string there, and removed in
                            // finally. Any failure shows "Unable to evaluate expression." as the
                            // value.
                            for (int i = 0; i < 12; i++)
                            {
                                if (form1.watches[i] != null && form1.watches[i].Length > 0)
                                {
                                    alDebugLine = new ArrayList();
                                    try
                                    {
                                        form1.lw.BreakToLines("a~ "+form1.watches[i], true, false, form1.currentPage);
                                        try
                                        {
                                            lines.Add((Line) alDebugLine[1]);
                                            tmrr = RunCode(new Place(lines.Count - 1, 0), true, true, ref locals);
                                        }
                                        catch
                                        {
                                            tmrr.vString = "Unable to evaluate expression.";
                                        }
                                        finally
                                        {
                                            lines.RemoveAt(lines.Count-1);
                                        }
                                    }
                                    catch
                                    {
                                        tmrr.vString = "Unable to evaluate expression.";
                                    }
                                    form1.values[i] = tmrr.vString;   
                                }
                            }
                            debugEvaluate = false;
                            // The watch values are shown without waiting, and the thread then
                            // suspends itself. If staySuspended is set again by the time it
                            // resumes, the pause and the watch evaluation repeat.
                            form1.BeginInvoke(form1.doShowWatches); 
                            Thread.CurrentThread.Suspend();
                        }while (form1.staySuspended);
                        // The last form shown is activated again so the program regains focus
                        // after the pause.
                        if (mainForm != null && alFormsDisplayOrder.Count > 0)
                            ((Form) alFormsDisplayOrder[alFormsDisplayOrder.Count - 1]).Activate();
                    }
                }
            }
        }
        /// <summary>
        /// Runs a sub from the line after its header, with localsReg as its variables. The new
        /// frame is pushed on form1.stLocals for the debugger's depth check and popped on every
        /// exit, through ShowError on failure. Returns the value of the return expression, or an
        /// empty string.
        /// </summary>
        public string StartSub(Place subsPlace, Hashtable localsReg)
        {
            try
            {
                //build local reg
                subsPlace = new Place(subsPlace.LineI + 1, -1);
                // Cleared so that only a return reached inside this sub ends its loop.
                blnReturnFlag = false;
                
                Locals NewLocals = new Locals();
                NewLocals.Reg = localsReg;
                form1.stLocals.Push(NewLocals);
                
                while (true)
                {
                    try
                    {
                        RunReturn rrFinal = RunCode(subsPlace, true, false,ref NewLocals);
                        string retValue = "";
                        // A raised return flag means the body stopped at a return or a goto. When
                        // the program is quitting, the flag is left set so every caller unwinds
                        // too.
                        if (blnReturnFlag)
                        {
                            if (!blnQuitFlag)
                            {
                                blnReturnFlag = false;
                                // A goto raises both flags; the sub restarts RunCode at gotoPlace
                                // in the same frame, keeping its locals.
                                if (blnGotoFlag)
                                {
                                    blnGotoFlag = false;
                                    subsPlace = gotoPlace;
                                    continue; // return to while
                                }
                                // The return expression is evaluated as a string in this sub's
                                // frame, and that text is what the caller receives.
                                rrFinal = RunCode(ReturnPlace, true, true, ref NewLocals);
                                retValue = rrFinal.vString;
                            }
                        }
                        else if (rrFinal.word.Value != "end sub")
                        {
                            // Without a return, RunCode must have stopped on the "end sub" word;
                            // anything else is reported as a syntax error.
                            ThrowError("Syntax error.", rrFinal.place.LineI);
                        }
                        
                        form1.stLocals.Pop();
                        return retValue;
                    }
                    catch 
                    {
                        // When the sub has a "~error" local holding a Place, execution resumes
                        // there instead of failing, unless a return is under way. If a second
                        // error occurs, the loop goes back to the same label.
                        if (NewLocals.Reg.Contains("~error") && !blnReturnFlag)
                        {
                            subsPlace = (Place) NewLocals.Reg["~error"];
                            continue;
                        }
                        throw;
                    }
                }
            }
            catch (Exception e)
            {
                // The sub's name is found as the htSubs key whose Place equals word 1 of the line
                // above subsPlace. Any failure during the search leaves the placeholder name.
                string subName = "?????";
                try
                {
                    Place p = new Place(subsPlace.LineI - 1, 1);
                    foreach(DictionaryEntry de in htSubs)
                    {
                        if (((Place)de.Value).Equals(p))
                        {
                            subName = (string)de.Key;
                            break;
                        }
                    }
                }
                catch{}
                ShowError(e, subName);
                return "";
            }
        }
        /// <summary>
        /// Adds the module prefix: subName "start" in module "main" becomes "_main_start".
        /// </summary>
        public static string FixModuleNames(string subName, string moduleName)
        {
            return "_" + moduleName + "_" + subName;
        }
        /// <summary>
        /// Drops everything up to the first underscore after position 0, so "_main_start" gives
        /// "start".
        /// </summary>
        public static string UnfixModuleNames(string subName)
        {
            return subName.Substring(subName.IndexOf("_", 1) + 1);
        }
        /// <summary>
        /// Turns a prefixed name into module.name for messages: "_main_start" gives "main.start".
        /// The module part ends at the first underscore after position 0.
        /// </summary>
        public static string ReturnFullName(string subName)
        {
            int underScoreI = subName.IndexOf("_", 1)-1;
            return subName.Substring(1, underScoreI) + "." +subName.Substring(underScoreI + 2);
        }
        /// <summary>
        /// A name that already has a module, such as "frm.btn", becomes "_frm_btn"; a plain "btn"
        /// in module m becomes "_m_btn".
        /// </summary>
        public static string FixRuntimeControlName(string controlName, string moduleName)
        {
            if (controlName.IndexOf(".") > -1)
                return "_" + controlName.Replace(".", "_");
            return "_" + moduleName + "_" +controlName;
        }
        /// <summary>
        /// Lowercase name of the page that the current line belongs to.
        /// </summary>
        public string GetModuleName(ref Place place)
        {
            return ((Line) lines[place.LineI]).page.nameToLower;
        }
        /// <summary>
        /// Resets per-run state, builds the designer forms and objects, and runs every module's
        /// globals sub, then the main module's app_start sub, on the calling thread. A loading
        /// error is shown in a message box and ends the start; StartSub reports errors raised
        /// inside app_start itself.
        /// </summary>
        public void StartProgram()
        {
            if (htClassInfo != null)
                htClassInfo.Clear();
            if (CObject.htShemotAzamim != null)
                CObject.htShemotAzamim.Clear();
            if (htControls == null)
                htControls = new Hashtable();
            alFmla = new ArrayList();
            returnObject = null;
            // Streams left open by an earlier run are closed before the table is replaced.
            if (htStreams != null && htStreams.Count > 0)
            {
                foreach (DictionaryEntry de in htStreams)
                    ((IStream) de.Value).Close();
            }
            htStreams = new Hashtable(0);
            blnExitFlag = false;
            blnGotoFlag = false;
            blnReturnFlag = false;
            blnQuitFlag = false;
            dateFormat = "MM/dd/yyyy";
            timeFormat = "HH:mm";
            transColor = Color.Violet;
            
            
            bool blnPrev;
            string name;
            Place c;
            try
            {
                // Libraries load before the designer is built.
                if (alAssembly.Count>0)
                    LoadAssemblies();
                for (int i = 0; i < alDesignText.Count; i++)
                {
                    // currentModule is set before each module's designer text is built.
                    currentModule = "_" + modulesNames[i]+ "_"; 
                    CBuildDesigner.BuildDesigner((string) alDesignText[i]);
                }
                // Objects are created after every module's designer has been built.
                BuildObjects();
                Cursor.Current = Cursors.Default;
                // Each module's globals sub runs in compile mode with debugEvaluate on, so it does
                // not stop at breakpoints and RunCode reports its errors as CException. Both flags
                // are restored in finally, even when the sub fails.
                foreach (string moduleName in modulesNames)
                {
                    name = FixModuleNames("globals", moduleName);
                    if (htSubs.Contains(name))
                    {
                        blnPrev = debugEvaluate;
                        form1.blnCompileMode = true;
                        debugEvaluate = true;
                        c = (Place) htSubs[name];
                        try
                        {
                            RunCode(c, true, false, ref globals);
                        }
                        finally
                        {
                            debugEvaluate = blnPrev;
                            form1.blnCompileMode = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Error loading program.\r\n" + ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            try
            {
                tdRunning = Thread.CurrentThread;
                // The entry point is the app_start sub of the main module, looked up by its
                // prefixed lowercase name.
                c = (Place) htSubs[FixModuleNames("app_start", Form1.MainName.ToLower(cul))];
                StartSub(c, new Hashtable());
            }
            catch
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Unless the program is quitting, moves the editor selection to the failing line through
        /// the UI thread, ignoring any failure there. Then it always throws a CException holding
        /// the line's display number, its text without tabs and the message, so code after a call
        /// to it is never reached.
        /// </summary>
        public void ThrowError(string message, int line)
        {
            try
            {
                if (!blnQuitFlag)
                {
                    form1.UpdateTextBox1OnErrorPage = ((Line) lines[line]).page;
                    form1.UpdateTextBox1OnErrorSelection = ((Line) lines[line]).index - 1;
                    form1.Invoke(form1.doUpdateTextBox1OnError);
                }
            }
            catch{}
            throw new CException("Line number: " + ((Line) lines[line]).displayLine + "\r\n\r\n" +
                ((Line) lines[line]).text.Replace("\t","") + "\r\nError description: \r\n" + message);
        }
        /// <summary>
        /// Hands each CRLF-ended line of objectsText to CObject.ShortAdd; text after the last CRLF
        /// is not passed. For "a\r\nb\r\n" the calls receive "a" and then "b".
        /// </summary>
        private void BuildObjects()
        {
            int lineStart = 0;
            int lineEnd = objectsText.IndexOf("\r\n");
            while (lineEnd > -1)
            {
                CObject.ShortAdd(objectsText.Substring(lineStart,lineEnd-lineStart));
                lineStart = lineEnd + 2;
                lineEnd = objectsText.IndexOf("\r\n",lineStart);
            }
        }
        /// <summary>
        /// Stores the message, pauses every enabled timer so no timer event runs while the dialog
        /// is open, and asks whether to continue. No raises the quit and return flags and closes
        /// the main form; Yes restarts the timers that were paused. Either answer pops the frame
        /// that StartSub pushed.
        /// </summary>
        public void ShowError(Exception ex, string subName)
        {
            errorMessage = ex.Message;
            Cursor.Current = Cursors.Default;
            if (!blnQuitFlag)
            {
                ArrayList al = new ArrayList();
                WrapControl wc;
                foreach(DictionaryEntry de in htControls)
                {
                    wc = (WrapControl) de.Value;
                    if (wc.cControl is Dbasic.Controls.CTimer && ((System.Windows.Forms.Timer) wc.control).Enabled)
                    {
                        ((CEnhancedTimer) wc.control).Enabled = false;
                        al.Add(wc.control);
                    }
                }
                if (MessageBox.Show("An error occurred on sub " + ReturnFullName(subName) + ".\r\n\r\n" + ex.Message + "\r\nContinue?",
                    "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    form1.stLocals.Pop();
                    blnQuitFlag = true;
                    blnReturnFlag = true;
                    if (mainForm != null)
                        mainForm.Close();
                }
                else
                {
                    form1.stLocals.Pop();
                    foreach(CEnhancedTimer ct in al)
                    {
                        ct.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Stops the program: quit and return are raised so running code unwinds, and streams are
        /// closed. Forms other than the main form are closed, timers disabled, wrapped objects that
        /// are IDisposable disposed, and the control table is cleared.
        /// </summary>
        public void CloseProgram()
        {
            if(CObject.htShemotAzamim != null)
                CObject.htShemotAzamim.Clear();
            blnQuitFlag = true;
            blnReturnFlag = true;
            foreach(DictionaryEntry de in htStreams)
                ((IStream) de.Value).Close();
            htStreams.Clear();
            WrapControl cm;
            foreach (DictionaryEntry de in htControls)
            {
                cm = (WrapControl) de.Value;
                if(cm.cControl is Dbasic.Controls.Cform && cm.control != mainForm)
                {
                    ((CEnhancedForm) cm.control).Close();
                }
                else if (cm.cControl is Dbasic.Controls.CTimer)
                {
                    ((CEnhancedTimer)cm.control).Enabled = false;
                }
                else if (cm.cControl is Dbasic.Controls.CObject)
                {
                    // A failure while disposing one object is ignored so the remaining controls
                    // are still handled.
                    try
                    {
                        SWrapObject swo = (SWrapObject)cm.control;
                        object o = swo.Object;
                        if (o != null && o is IDisposable)
                            ((IDisposable)o).Dispose();
                    }
                    catch{}
                }
            }
            htControls.Clear();
            mainForm = null;
            shownForm = null;
            returnObject = null;
            Cursor.Current = Cursors.Default;
            // The message loop is ended only on the thread named "B4P", and only if it runs one
            // (under Mono ExitThread with no loop of its own ends the IDE's loop).
            if (Thread.CurrentThread.Name == "B4P")
            {
                if (Application.MessageLoop)
                    Application.ExitThread(); 
                form1.textBox1.Invoke(form1.doEndProgram);
            }
        }

        /// <summary>
        /// Reads an element of a global array. It steps one word forward and peeks at the next: ")"
        /// hands the whole array over in returnObject and gives "". Otherwise one to three
        /// comma-separated indexes are evaluated as numbers and truncated to int, so a(2.7) reads
        /// a(2). A null element gives "", and any other element is converted to a string with cul.
        /// </summary>
        private string GetArray(ref Place place, ref Locals locals, string varName)
        {
            place.WordI = place.WordI+1;
            string tmStr = nextWord(false, ref place).Value;
            if (tmStr == ")")
            {
                place.WordI = place.WordI + 1;
                returnObject = globals.Arrays[varName];
                return "";
            }
            RunReturn rr = RunCode(place, false, true, ref locals);
            place = rr.place;
            int index1 = (int) rr.vDouble;
            if (nextWord(true, ref place).Value == ",")
            {
                rr= RunCode(place, false, true, ref locals);
                place = rr.place;
                int index2 = (int) rr.vDouble;
                if (nextWord(true, ref place).Value == ",")
                {
                    rr = RunCode(place, false, true, ref locals);
                    place = rr.place;
                    int index3 = (int) rr.vDouble;
                    place.WordI++;
                
                    Array a = (Array) globals.Arrays[varName];
                    object o = a.GetValue(new int[]{index1,index2,index3});
                    if (o == null)
                        return "";
                    return (string) Convert.ChangeType(o,typeof(string),cul);
                }
                Array a1 = (Array) globals.Arrays[varName];
                object o1 = a1.GetValue(new int[]{index1,index2});
                if (o1 == null)
                    return "";
                return (string) Convert.ChangeType(o1,typeof(string),cul);
            }
            Array a2 = (Array) globals.Arrays[varName];
            object o2 = a2.GetValue(index1);
            if (o2 == null)
                return "";
            return (string) Convert.ChangeType(o2,typeof(string),cul);
        }

        /// <summary>
        /// Evaluates a condition from the word after place and leaves place on what it consumed.
        /// Each operand is a nested condition, a comparison of two string-evaluated sides, or a
        /// single value that must read as a boolean. Operands join left to right with and/or and
        /// short-circuit, with no precedence between the two; ")" or "then" ends the condition. So
        /// a or b and c, with a false and b true, gives the value of c.
        /// </summary>
        public bool Condition(ref Place place, ref Locals locals)
        {
            bool con;
            Word biOPR;
            while (true)
            {
                biOPR = GetWord(place.LineI, place.WordI + 1);
                if (biOPR.KeyWord == CConstants.ConditionOpener)
                {
                    place.WordI++;
                    con = Condition(ref place, ref locals);
                    // The opener word's Level holds the negated index of the word to continue from
                    // after the nested condition.
                    place.WordI = - biOPR.Level;
                }
                else
                {
                    Place lFirstPlace = new Place(place.LineI, place.WordI + 1);
                    RunReturn rr = RunCode(place, true, true, ref locals);
                    place = rr.place;
                    string lSide = rr.vString;
                    if (CheckNextWord(place))
                    {
                        biOPR = nextWord(true, ref place);
                        // Only a word flagged Condition is a comparison operator; any other word
                        // following the value is handled below as a connector.
                        if (biOPR.KeyWord == CConstants.Condition)
                        {
                            string opr = biOPR.Value;
                            Place rFirstPlace = new Place(place.LineI, place.WordI + 1);
                            rr = RunCode(place, true, true, ref locals);
                            place = rr.place;
                            string rSide = rr.vString;
                            con = Compare(lSide, opr, rSide, lFirstPlace, rFirstPlace);
                            goto SkipHere;
                        }
                    }
                    // With no comparison operator, the word just read is given back unless it ends
                    // the line. The value is parsed by bool.Parse, which accepts true or false in
                    // any letter case and throws on anything else.
                    if (place.WordI < ((Line) lines[place.LineI]).words.Count - 1)
                        place.WordI--;
                    con = bool.Parse(rr.vString);
                }
                
                SkipHere: if (CheckNextWord(place))
                    {
                        biOPR = nextWord(true, ref place);
                        if (biOPR.Value == ")" || biOPR.Value == "then")
                            return con;
                        bool boAnd = biOPR.Value == "and";
                        // false before "and" decides the result at once, and so does true before
                        // anything else.
                        if (con == false)
                        {
                            if (boAnd)
                                return false;
                        }
                        else if(!boAnd)
                            return true;
                    }
                else
                    return con;
            }    
        }
        /// <summary>
        /// Ordering operators compare as doubles, with an empty side counted as 0. = and &lt;&gt;
        /// compare the text exactly, so "1.0" = "1" is false. The one exception: when one side is
        /// "0" and the other is empty while its first word is a variable, = gives true and &lt;&gt;
        /// false, so an unassigned variable equals 0.
        /// </summary>
        private bool Compare(string lSide, string opr, string rSide, Place lFirstPlace, Place rFirstPlace)
        {
            switch (opr)
            {
                case ">":
                    if (lSide == "")
                        lSide = "0";
                    if (rSide == "")
                        rSide = "0";
                    return double.Parse(lSide, cul) > double.Parse(rSide, cul);
                case "<":
                    if (lSide == "")
                        lSide = "0";
                    if (rSide == "")
                        rSide = "0";
                    return double.Parse(lSide, cul) < double.Parse(rSide, cul);
                case "=":
                    if (lSide == "0" || rSide == "0")
                    {
                        if ((lSide == "" && GetWord(lFirstPlace.LineI, lFirstPlace.WordI).sugMila == Word.SugMila.Mishtane) ||
                            (rSide == "" && GetWord(rFirstPlace.LineI, rFirstPlace.WordI).sugMila == Word.SugMila.Mishtane))
                            return true;
                    }
                    return lSide == rSide;
                case "<>":
                    if (lSide == "0" || rSide == "0")
                    {
                        if ((lSide == "" && GetWord(lFirstPlace.LineI, lFirstPlace.WordI).sugMila == Word.SugMila.Mishtane) ||
                            (rSide == "" && GetWord(rFirstPlace.LineI, rFirstPlace.WordI).sugMila == Word.SugMila.Mishtane))
                            return false;
                    }
                    return lSide != rSide;
                case "<=":
                case "=<":
                    if (lSide == "")
                        lSide = "0";
                    if (rSide == "")
                        rSide = "0";
                    return double.Parse(lSide, cul) <= double.Parse(rSide, cul);
                case ">=":
                case "=>":
                    if (lSide == "")
                        lSide = "0";
                    if (rSide == "")
                        rSide = "0";
                    return double.Parse(lSide, cul) >= double.Parse(rSide, cul);
            }
            // Reached only for an operator text not listed above; ThrowError does not return.
            ThrowError("Not a comparison character.", lFirstPlace.LineI);
            return false;
        }
        /// <summary>
        /// With procceed true, moves place onto the next word and returns it; otherwise only peeks
        /// at that word. Neither checks the end of the line, so callers test CheckNextWord first
        /// wherever the end may be reached.
        /// </summary>
        public Word nextWord(bool procceed, ref Place place)
        {
            Line line = (Line) lines[place.LineI];
            Word w;
            if (procceed)
            {
                place.WordI++;
                w = (Word) line.words[place.WordI];
            }
            else    
                w = (Word) line.words[place.WordI + 1];
            return w;
        }
        public Word GetWord(int lineI, int wordI)
        {
            return (Word) ((Line) lines[lineI]).words[wordI];
        }
        /// <summary>
        /// True while at least one word follows place on its line.
        /// </summary>
        public bool CheckNextWord(Place place)
        {
            return place.WordI < ((Line) lines[place.LineI]).words.Count - 1; 
        }
        /// <summary>
        /// Reads a colour argument: one number is a packed ARGB value, and three comma-separated
        /// numbers are red, green and blue. If the word after the comma is b, bf or f with the
        /// module prefix removed, place goes back before the comma so the caller reads it, and the
        /// single value is used.
        /// </summary>
        public Color GetColor(ref Place place, ref Locals locals)
        {
            int red_value = 0;
            int green_value = 0;
            int blue_value = 0;
            RunReturn temp = RunCode(place, false, true, ref locals);
            place = temp.place;
            red_value = (int) temp.vDouble;
            if (CheckNextWord(place))
            {
                if (nextWord(false, ref place).Value == ",")
                {
                    place.WordI++;
                    Word w = nextWord(false, ref place);
                    string s = UnfixModuleNames(w.Value);
                    if (s == "b" || s == "bf" || s == "f")
                    {
                        place.WordI = place.WordI - 1;
                        return Color.FromArgb(red_value);    
                    }
                    temp = RunCode(place, false, true, ref locals);
                    place = temp.place;
                    green_value = (int) temp.vDouble;
                    if (nextWord(true, ref place).Value != ",")
                        ThrowError("Missing \",\"", place.LineI);
                    temp = RunCode(place, false, true, ref locals);
                    place = temp.place;
                    blue_value = (int) temp.vDouble;
                    return Color.FromArgb(red_value, green_value, blue_value);
                }
            }
            return Color.FromArgb(red_value);
        }
        /// <summary>
        /// A name without a comma that is in htConstants gives that constant's packed ARGB value.
        /// Otherwise the text must be "r,g,b": "255,0,0" gives red 255, green 0, blue 0.
        /// </summary>
        public static Color getColorFromString(string s)
        {
            int red_value, blue_value, green_value, commaPlace;
            int commaIndex = s.IndexOf(",", 0);
            if (commaIndex == -1 && htConstants.Contains(s))
                return Color.FromArgb(int.Parse(((Constant) htConstants[s]).Value, cul));
            red_value = int.Parse(s.Substring(0, commaIndex), cul);
            commaPlace = s.IndexOf(",", commaIndex + 1);
            green_value = int.Parse(s.Substring(commaIndex + 1, commaPlace - commaIndex - 1), cul);
            blue_value = int.Parse(s.Substring(commaPlace + 1, s.Length - commaPlace - 1), cul);
            return Color.FromArgb(red_value, green_value, blue_value);
        }
        /// <summary>
        /// Text starting with "~" refers to an image already held by the program. "~name" without a
        /// dot returns returnObject. "~ctrl.3" returns item 3 when ctrl wraps an ArrayList, and
        /// otherwise a new Bitmap copied from the control's IImage. Any other text, or a "~" name
        /// not in htControls, is loaded as a file under b4pDir.
        /// </summary>
        public Bitmap BitmapFromString(string s)
        {
            int gi;
            if (s.Length > 0 && s[0] == '~')
            {
                gi = s.IndexOf(".");
                if (gi == -1)
                    return (Bitmap) returnObject;
                string controlName = s.Substring(1, gi-1);
                if (htControls.Contains(controlName))
                {
                    object cObject = ((WrapControl) htControls[controlName]).control;
                    if (cObject is ArrayList)
                    {
                        int imageListI = int.Parse(s.Substring(gi+1,s.Length - gi - 1), cul);
                        return (Bitmap) ((ArrayList) cObject)[imageListI];
                    }
                    return new Bitmap((Bitmap) ((IImage) cObject).ReturnImage);
                }
            }
            // A missing file is reported with its full path before Bitmap is asked to open it.
            string fullname = Path.Combine(b4pDir, s);
            if (!File.Exists(fullname))
                throw new Exception("Missing file: \n" + fullname);
            return new Bitmap(fullname);
        }
        
        /// <summary>
        /// Reads or sets a property shared by all controls. With assign, the value is evaluated
        /// from place, numerically for sizes and positions (truncated to int) and as text
        /// otherwise, and place moves past it. Without assign, the current value is returned as
        /// text written with cul. Unknown names return a MethodReturn holding only the place.
        /// </summary>
        public MethodReturn SharedProperties(Control cmb, string property, ref Place place, bool assign, ref Locals locals)
        {
            switch (property)
            {
                case "text":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, true, true, ref locals);
                        place = rr.place;
                        cmb.Text = rr.vString;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.Text, 0);
                case "focus":
                    cmb.Focus();
                    return new MethodReturn(place);
                case "dispose":
                    cmb.Dispose();
                    // The control is disposed first, then its entry is removed from htControls
                    // under its propName, so the script can no longer reach it by name.
                    string cName = ((IEnhancedControl) cmb).propName;
                    htControls.Remove(cName);
                    return new MethodReturn(place);
                case "name":
                    // name gives the name without its module prefix.
                    return new MethodReturn(place, UnfixModuleNames(((IEnhancedControl) cmb).propName), 0);
                case "refresh":
                    cmb.Refresh();
                    return new MethodReturn(place);
                case "bringtofront":
                    cmb.BringToFront();
                    return new MethodReturn(place);
                case "width":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, false, true, ref locals);
                        place = rr.place;
                        cmb.Width = (int) rr.vDouble;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.Width.ToString(cul), 0);
                case "height":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, false, true, ref locals);
                        place = rr.place;
                        cmb.Height = (int) rr.vDouble;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.Height.ToString(cul), 0);
                case "left":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, false, true, ref locals);
                        place = rr.place;
                        cmb.Left = (int) rr.vDouble;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.Left.ToString(cul), 0);
                case "top":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, false, true, ref locals);
                        place = rr.place;
                        cmb.Top = (int) rr.vDouble;
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.Top.ToString(cul), 0);
                case "visible":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, true, true, ref locals);
                        place = rr.place;
                        // visible also accepts "0" for false, while enabled accepts only the
                        // words; any other text is a syntax error.
                        if (rr.vString== "false" || rr.vString== "0")
                        {
                            cmb.Visible = false;
                            return new MethodReturn(place);
                        }
                        if (rr.vString== "true")
                        {
                            cmb.Visible = true;
                            return new MethodReturn(place);
                        }
                        ThrowError("Syntax error", place.LineI);
                    }
                    else
                        return new MethodReturn(place, cmb.Visible.ToString(cul).ToLower(cul), 0);
                    break;
                case "enabled":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, true, true,ref locals);
                        place = rr.place;
                        if (rr.vString== "false")
                        {
                            cmb.Enabled = false;
                            return new MethodReturn(place); 
                        }
                        if (rr.vString== "true")
                        {
                            cmb.Enabled = true;
                            return new MethodReturn(place); 
                        }
                        ThrowError("Syntax error", place.LineI);
                        break;
                    }
                    else
                        return new MethodReturn(place, cmb.Enabled.ToString(cul).ToLower(cul), 0);
                case "color":
                    if (assign)
                    {
                        cmb.BackColor = GetColor(ref place,ref locals);
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.BackColor.ToArgb().ToString(cul), 0);
                case "fontcolor":
                    if (assign)
                    {
                        cmb.ForeColor = GetColor(ref place,ref locals);
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.ForeColor.ToArgb().ToString(cul), 0);
                case "fontsize":
                    if (assign)
                    {
                        RunReturn rr = RunCode(place, false, true,ref locals);
                        place = rr.place;
                        // Only the size changes; the font's name and style are kept.
                        cmb.Font = new Font(cmb.Font.Name, (float) rr.vDouble,cmb.Font.Style);
                        return new MethodReturn(place);
                    }
                    return new MethodReturn(place, cmb.Font.Size.ToString(cul), 0);
            }
            return new MethodReturn(place);
        }
        /// <summary>
        /// Loads each library in alAssembly from b4pDir and records what scripts may call for every
        /// type whose name does not start with "_". Each type's description is stored in
        /// htClassInfo under its lowercase name.
        /// </summary>
        public void LoadAssemblies()
        {
            string tz = "";
            try
            {
                if (htClassInfo == null)
                    htClassInfo = new Hashtable();
                else
                    htClassInfo.Clear();
                foreach (string s in alAssembly)
                {
                    tz = s;
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(b4pDir,s));
                    foreach (Type type in assembly.GetTypes())
                    {
                        if (!type.Name.StartsWith("_"))
                        {
                            CClassInfo clInfo = new CClassInfo();
                            int constructorI = 1;
                            // Constructors are named new1, new2 and so on, in the order reflection
                            // returns them, each with its parameter types.
                            foreach (ConstructorInfo ci in type.GetConstructors(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                            {
                                string constructorName = "new"+constructorI.ToString(cul);
                                SConstructInfo sci = new SConstructInfo(ci);
                                foreach (ParameterInfo pi in ci.GetParameters())
                                {
                                    sci.alParameters.Add(pi.ParameterType);
                                }
                                clInfo.htConstructors.Add(constructorName, sci);
                                constructorI++;
                            }
                            foreach(MethodInfo mi in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                            {
                                // Methods whose names start with get, set, add or remove are
                                // skipped, which drops property and event accessors along with any
                                // other method so named; Dispose is skipped too.
                                if (!mi.Name.StartsWith("get") &&
                                    !mi.Name.StartsWith("set") &&
                                    !mi.Name.StartsWith("add") &&
                                    !mi.Name.StartsWith("remove") &&
                                    mi.Name != "Dispose")
                                {
                                    SMethodInfo sm = new SMethodInfo(mi.ReturnType, mi);
                                    foreach (ParameterInfo pi in mi.GetParameters())
                                    {
                                        sm.alParameters.Add(pi.ParameterType);
                                    }
                                    string methodName = mi.Name.ToLower(cul);
                                    // An overload takes the first free numeric suffix from 2 up: a
                                    // second Draw is stored as "draw2" and a third as "draw3".
                                    if (clInfo.htMethods.Contains(methodName))
                                    {
                                        int i;
                                        for (i = 2; i < 100; i++)
                                        {
                                            if(!clInfo.htMethods.Contains(methodName + i.ToString(cul)))
                                                break;
                                        }
                                        methodName += i.ToString(cul);
                                    }
                                    clInfo.htMethods.Add(methodName, sm);
                                }
                            }
                            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                            {
                                // A later property with the same lowercase name replaces the
                                // earlier one.
                                if (clInfo.htProperties.Contains(pi.Name.ToLower(cul)))
                                    clInfo.htProperties.Remove(pi.Name.ToLower(cul));
                                clInfo.htProperties.Add(pi.Name.ToLower(cul),pi);
                            }
                            foreach (EventInfo ei in type.GetEvents(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                            {
                                clInfo.htEvents.Add(ei.Name.ToLower(cul), ei);
                            }
                            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                            {
                                clInfo.htFields.Add(fi.Name.ToLower(cul), fi);
                            }
                            htClassInfo.Add(type.Name.ToLower(cul), clInfo);
                            // When CMesharsher exists, each type is also registered there under
                            // its lowercase name, with its full name passed through FixFullName.
                            if (CMesharsher != null)
                                CMesharsher.htObjectsType.Add(type.Name.ToLower(cul), new KnownRTC(this.CObject, CMesharsher.FixFullName(type.FullName)));
                        }
                    }
                }
            }
            catch (System.BadImageFormatException  bife)
            {
                // On a version 1 runtime, a library that will not load gets a message suggesting a
                // .Net 2.0 library; otherwise the original message is passed on.
                if (Environment.Version.Major == 1)
                    throw new Exception("Cannot load " + tz + ".\r\n" + "It may be a .Net 2.0 library.\r\n" + 
                        "Installing .Net Framework 2.0 may solve this problem.");
                else
                    throw new Exception(bife.Message);

            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// Setting the transparent colour also recolours foreBrush, so the two always match.
        /// </summary>
        public Color TransColor
        {
            get {return transColor;}
            set 
            {
                transColor = value;
                foreBrush.Color = value;
            }
        }
        //<><><><><><><><><><> Math Calculations and Logical Commands <><><><><><><><><>
        private bool cvrtStringToFormula(string fmla)
        {
            // Parses formula text into Num and Opr, returning false when it holds no operator so
            // the caller parses it as a plain number. "0+" is put in front, so text without
            // operators splits into exactly two parts and a leading sign follows an operator.
            int j = 1;
            int add = 0;
            fmla = fmla.ToLower(cul);
            fmla = "0+" +fmla;
            // A sign before a parenthesis becomes multiplication by -1. Exponent signs and mod
            // become the single characters F, f and m so the split below treats them as operators:
            // 1.5e+3 becomes 1.5F3.
            fmla = fmla.Replace("-(", "-1*(");
            fmla = fmla.Replace("e+", "F");
            fmla = fmla.Replace("e-", "f");
            fmla = fmla.Replace("mod", "m");
            
            int[] pri = new int[fmla.Length];
            string[] numbers;
            
            // Parentheses are removed, and pri records 4 times the nesting depth for each
            // remaining character. Stepping back after removing ")" gives the character before it
            // the outer level. A number's priority is read from the character before its operator,
            // so a number closing a group gets the outer level: in 0+(1+2)*3, + inside gets 4 and
            // * gets 0 + 1.
            if ((j = fmla.IndexOf("(")) > -1)
            {
                add = 4;
                fmla = fmla.Remove(j, 1);
                pri[j] = add;
                for (int i = j; i < fmla.Length; ++i)
                {
                    if (fmla[i] == '(')
                    {
                        add+=4;
                        fmla = fmla.Remove(i, 1); --i;
                    }
                    else if (fmla[i] == ')')
                    {
                        add-=4;
                        fmla = fmla.Remove(i,1); --i;
                    }
                    pri[i] = add;
                }
            }
            // Splitting on every operator character leaves the numbers. An empty part means two
            // operators in a row, and the second becomes the sign of the next number: 0+3*-2 gives
            // 0, 3 and -2, which evaluates to -6.
            numbers = fmla.Split("+-*/fFm^".ToCharArray());
            if (numbers.GetLength(0) == 2)
                return false;
            
            // Owner links are cleared for the slots this formula will use.
            for (j = 1; j < numbers.GetLength(0) + 1; ++j)
                Num[j].owned = 0;
            j = -1;
            oprI=0;
            numI = 0;
            int i1 = 0;
            for (; i1 < numbers.GetLength(0) - 1; ++i1)
            {
                string n = numbers[i1];
                if (n.Length == 0)
                    numbers[i1 + 1] = fmla[j + 1] + numbers[i1 + 1];
                else
                {
                    // j tracks the index in fmla of the operator after the current number. That
                    // number's priority is the group level of the character before the operator
                    // plus calcPRI of the operator. In 0+2*3+4, the numbers 0, 2 and 3 get
                    // priorities 0, 1 and 0 with operators +, * and +.
                    numI++;
                    j+=n.Length+1;
                    Num[numI].val = double.Parse(n, cul);
                    Opr[numI] = CvrtOprToInt(fmla[j]);
                    Num[numI].pri = pri[j-1] + calcPRI(Opr[numI]);
                    if (Num[numI].pri > pMAX)
                        pMAX = Num[numI].pri;
                }
            }
            oprI = numI;
            numI++;
            // The last number has no operator after it; its priority is still set, but calcFormula
            // only uses the priorities of slots 1 to numI - 1.
            Num[numI].val = double.Parse(numbers[i1], cul);
            Num[numI].pri = pri[j-1];
            return true;
        }
        /// <summary>
        /// Replays a cached record on sNum. pos is the formula's Level, so alFmla[pos] holds the
        /// number of entries that follow the slot count, and the triples come next. They are
        /// applied in the recorded order, and the result builds up in slot 1.
        /// </summary>
        private double calcSolvedFormula(int pos, double[] sNum)
        {
            int length = (int) alFmla[pos];
            for (int i = pos+1; i < pos+length; i+=3)
                calcSolvedBinOpr((int) alFmla[i], (int) alFmla[i+1], (int) alFmla[i+2], sNum);
            return sNum[1];
        }
        /// <summary>
        /// Evaluates the parsed formula from the highest priority down and, at equal priority, left
        /// to right. Each step folds the right operand into the owner of the left one and links the
        /// right slot to its left neighbour. For 0+2*3+4, priority 1 sets slot 2 to 6 and links
        /// slot 3 to slot 2. Priority 0 sets slot 1 to 0+6, then follows slot 3 through slot 2 to
        /// slot 1 and adds 4, giving 10.
        /// </summary>
        private double calcFormula(bool storeSolved)
        {
            double frmEv = 0;
            if (storeSolved)
            {
                // Two placeholders for the record's header, filled in once the steps are known.
                alFmla.Add(null);
                alFmla.Add(null);
            }
            int pos = alFmla.Count - 2;
            
            for (int i = pMAX; i >= 0; --i)
            {
                for (int j = 1; j <= numI - 1; ++j)
                {
                    if (Num[j].pri == i)
                    {
                        calcBinOpr(j, Opr[j], j + 1, storeSolved);
                        Num[j+1].owned = j;
                        frmEv = Num[1].val;
                    }
                }
            }
            if (storeSolved)
            {
                // The header keeps the slot count, which RunCode uses to size sNum, and the number
                // of entries after pos, which bounds the replay loop.
                alFmla[pos] = numI;
                alFmla[pos + 1] = alFmla.Count - 1 - pos;
            }
            
            pMAX = 0;
            return frmEv;
        }
        /// <summary>
        /// Follows owner links from both slots to their current owners, records the resolved triple
        /// in alFmla when asked, and applies the operator to the left owner. Codes 15 and 16 scale
        /// by a power of ten for exponent notation. Division or remainder by zero follows double
        /// rules and yields infinity or NaN instead of throwing.
        /// </summary>
        private void calcBinOpr(int a, int opr, int b, bool storeSolved)
        {
            for (; Num[a].owned != 0; a = Num[a].owned);
            for (; Num[b].owned != 0; b = Num[b].owned);
            if (storeSolved)
            {
                alFmla.Add(a);
                alFmla.Add(opr);
                alFmla.Add(b);
            }
            switch (opr)
            {
                #region 
                case 1:
                    Num[a].val += Num[b].val;
                    break;
                case 2:
                    Num[a].val -= Num[b].val;
                    break;
                case 3:
                    Num[a].val *= Num[b].val;
                    break;
                case 4:
                    Num[a].val /= Num[b].val;
                    break;
                case 5:
                    Num[a].val = Math.Pow(Num[a].val, Num[b].val);
                    break;
                case 15:
                    Num[a].val *= Math.Pow(10, Num[b].val);
                    break;
                case 16:
                    Num[a].val *= Math.Pow(10, -Num[b].val);
                    break;
                case 17:
                    Num[a].val %= Num[b].val;
                    break;
                #endregion
            }
        }
        /// <summary>
        /// Replays one cached step of calcBinOpr on sNum; a and b are already the owner slots. A
        /// formula holding an "e" is never cached, so codes 15 and 16 do not occur here.
        /// </summary>
        private void calcSolvedBinOpr(int a, int opr, int b, double[] sNum)
        {
            switch (opr)
            {
                case 1:
                    sNum[a] += sNum[b];
                    break;
                case 2:
                    sNum[a] -= sNum[b];
                    break;
                case 3:
                    sNum[a] *= sNum[b];
                    break;
                case 4:
                    sNum[a] /= sNum[b];
                    break;
                case 5:
                    sNum[a] = Math.Pow(sNum[a], sNum[b]);
                    break;
                case 17:
                    sNum[a] %= sNum[b];
                    break;
            }
        }
        /// <summary>
        /// Maps an operator character to the code used by calcBinOpr and calcPRI; any other
        /// character gives -1.
        /// </summary>
        private int CvrtOprToInt(char oprS)
        {
            switch (oprS)
            {
                #region 
                case '+':
                    return 1;
                case '-':
                    return 2;
                case '*':
                    return 3;
                case '/':
                    return 4;
                case '^':
                    return 5;
                case 'F':
                    return 15;
                case 'f':
                    return 16;
                case 'm':
                    return 17;
                default:
                    break;
                #endregion
            }
            return -1;
        }
        /// <summary>
        /// Priority within one nesting level: + and - get 0, *, / and mod 1, ^ 2, and exponent
        /// notation 3. Each level of parentheses adds 4, which is more than any of these.
        /// </summary>
        private int calcPRI(int I)
        {
            switch (I)
            {
                #region 
                case 1:
                case 2:
                    return 0;
                case 3:
                case 4:
                case 17:
                    return 1;
                case 5:
                    return 2;
                case 15:
                case 16:
                    return 3;
                #endregion
            }
            return -1;
        }
    }
}
