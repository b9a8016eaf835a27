/*
 * Holds the state of a window built around a syntax editor (textBox1), with owner-drawn menus, a
 * toolbar, a tree view, a debug panel and a grid of text boxes, plus two native entry points in
 * test.dll. Two Thread fields sit beside a set of MethodInvoker and MethodWithPage delegate
 * fields. WinForms controls may only be touched on the thread that created them, so work from
 * another thread has to reach these controls through Control.Invoke or BeginInvoke with a
 * delegate. The static fields alCurrentControl and sl are shared by every Form1 instance. The
 * public fields expose the editor, its document, the find form and a few menu items to other
 * classes.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms; 
using System.Threading; 
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Dbasic.Other;
using QuaneniaSoftware.SyntaxEditor;


namespace Dbasic
{	
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// mafteah takes no arguments and returns an int from native code. test.dll is located and
		/// loaded only when one of its functions is first called, so a missing DLL surfaces as
		/// DllNotFoundException at that call rather than when the form loads, and a missing export
		/// surfaces as EntryPointNotFoundException.
		/// </summary>
		[DllImport("test.dll")]
		public static extern int mafteah();
		
		/// <summary>
		/// The byte array is marshaled as a pointer to its elements, and r and m are passed by
		/// reference, so any values the native code writes into them are visible to the caller
		/// after the call returns.
		/// </summary>
		[DllImport("test.dll")]
		public static extern int Scalars(byte[] a, ref int r, ref int m);
		/// <summary>
		/// MATH and STRING are compile-time constants inlined wherever they are used, acting as
		/// names for the two values of a bool: false stands for MATH and true for STRING.
		/// </summary>
		private const bool MATH = false;
		private const bool STRING = true;
		/// <summary>
		/// Disposing this container also disposes every component added to it, such as a Timer or
		/// an ImageList.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		public System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.StatusBar statusBar1;
		public System.Windows.Forms.TextBox txtDesc;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		/// <summary>
		/// Twelve txtVar and twelve txtVal text boxes are declared, numbered 1 to 12 but listed out
		/// of numeric order.
		/// </summary>
		private System.Windows.Forms.TextBox txtVar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtVar2;
		private System.Windows.Forms.TextBox txtVar3;
		private System.Windows.Forms.TextBox txtVar4;
		private System.Windows.Forms.TextBox txtVar6;
		private System.Windows.Forms.TextBox txtVar5;
		private System.Windows.Forms.TextBox txtVal4;
		private System.Windows.Forms.TextBox txtVal3;
		private System.Windows.Forms.TextBox txtVal2;
		private System.Windows.Forms.TextBox txtVal1;
		private System.Windows.Forms.TextBox txtVal6;
		private System.Windows.Forms.TextBox txtVal5;
		private System.Windows.Forms.TextBox txtVar12;
		private System.Windows.Forms.TextBox txtVar11;
		private System.Windows.Forms.TextBox txtVar10;
		private System.Windows.Forms.TextBox txtVar9;
		private System.Windows.Forms.TextBox txtVar8;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtVar7;
		private System.Windows.Forms.TextBox txtVal12;
		private System.Windows.Forms.TextBox txtVal11;
		private System.Windows.Forms.TextBox txtVal10;
		private System.Windows.Forms.TextBox txtVal9;
		private System.Windows.Forms.TextBox txtVal8;
		private System.Windows.Forms.TextBox txtVal7;
		private System.Windows.Forms.Panel pnlDebug;
		/// <summary>
		/// A Thread can be started only once and a second Start throws ThreadStateException, so
		/// running again needs a new Thread object in this field.
		/// </summary>
		private Thread tdGui;
		/// <summary>
		/// A plain string, not a control; the editor control is textBox1.
		/// </summary>
		private string textBox;
		public FindReplaceForm frmFind;
		public QuaneniaSoftware.SyntaxEditor.FindReplaceOptions findReplaceOptions;
		/// <summary>
		/// Second thread field, under the same start-once rule as tdGui.
		/// </summary>
		private Thread tdB4P;
		public string currentSub;
		private MethodWithPage doFillText;
		private MethodWithPage doFillTreeView;
		/// <summary>
		/// A MethodInvoker takes no arguments, so whatever it needs when run through Invoke has to
		/// come from fields or captured variables rather than parameters.
		/// </summary>
		private System.Windows.Forms.MethodInvoker doCloseMainForm;
		private System.Windows.Forms.MethodInvoker doStartProgram;
		public System.Windows.Forms.MethodInvoker doEndProgram;
		public System.Windows.Forms.MethodInvoker doUpdateTextBox1OnError;
		public System.Windows.Forms.MethodInvoker doPause;
		public System.Windows.Forms.MethodInvoker doShowWatches;
		public int UpdateTextBox1OnErrorSelection;
		/// <summary>
		/// Untyped ArrayList: elements come back as object and need a cast, and the list is not
		/// synchronized, so use from several threads at once needs a lock.
		/// </summary>
		public System.Collections.ArrayList alBreakLines2;
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Pop or Peek on an empty Stack throws InvalidOperationException, so Count should be
		/// checked first.
		/// </summary>
		public System.Collections.Stack stLocals;
		/// <summary>
		/// The field has the same name as its type; inside Form1 the name CMehader in an expression
		/// binds to this field, while static members of the type can still be reached through the
		/// same name.
		/// </summary>
		private CMehader CMehader;
		private string fileNameVal;
		/// <summary>
		/// Same name-as-type case as CMehader.
		/// </summary>
		public CRunner CRunner;
		public LinesWords lw;
		/// <summary>
		/// Static, so a single list is shared by every Form1 instance and outlives any one form.
		/// </summary>
		public static ArrayList alCurrentControl;
		/// <summary>
		/// A Hashtable takes no null key; Add with an existing key throws ArgumentException while
		/// the indexer overwrites, and reading a missing key returns null.
		/// </summary>
		private Hashtable htObjectsDescs;
		private Hashtable htObjectsFields;
        public QuaneniaSoftware.SyntaxEditor.Document doc;
        /// <summary>
        /// Static, so every Form1 instance sees the same SyntaxLanguage.
        /// </summary>
        public static QuaneniaSoftware.SyntaxEditor.SyntaxLanguage sl;
		public QuaneniaSoftware.WinUICore.OwnerDrawContextMenu ctxtMenu2;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem4;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem cxtcMenuCut;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem ctxtMenuCopy;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem ctxtMenuPaste;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem ctxtMenuAddBreakPoint;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem ctxtMenuRemoveBreakPoint;
        /// <summary>
        /// A WinForms Timer raises Tick on the UI thread, so its handler may touch controls
        /// directly but holds up the window while it runs.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
		private QuaneniaSoftware.WinUICore.OwnerDrawMainMenu mainMenu1;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem12;

		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem15;
		
		
		
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem17;
       
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuFile;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuNew;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuOpen;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuSave;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuSaveAs;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuChooseIcon;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuPageSetup;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuPrint;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCompile;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuEdit;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuD;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuW;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCut;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCutLine;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCopy;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuPaste;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuUndo;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRetab;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCreateNewForm;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuBuild;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuStop;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuPause;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuStep;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem13;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuStepOver;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuStepOut;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRun;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRemoveAllBreakpoints;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuComponents;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem10;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem16;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuHelp;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAbout;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem25;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAddObject;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRemoveObject;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCommandLine;

        /// <summary>
        /// Public, unlike most menu items here, so classes other than Form1 can read or change it.
        /// </summary>
        public QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCheckUnassigned;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuTabSize;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuChangeFont;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuWordWrap;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAutoSave;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAutoCaseCorrect;

        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuFind;
		/// <summary>
		/// ToolBar reports clicks through one ButtonClick event, with the pressed ToolBarButton in
		/// e.Button, so a handler tells the 28 buttons apart by reference or index.
		/// </summary>
		private ToolBar toolBar1;
		private ToolBarButton toolBarButton1;
		private ToolBarButton toolBarButton2;
		private ToolBarButton toolBarButton3;
		private ToolBarButton toolBarButton4;
		private ToolBarButton toolBarButton5;
		private ToolBarButton toolBarButton6;
		private ToolBarButton toolBarButton7;
		private ToolBarButton toolBarButton8;
		private ToolBarButton toolBarButton9;
		private ToolBarButton toolBarButton10;
		private ToolBarButton toolBarButton11;
		private ToolBarButton toolBarButton12;
		private ToolBarButton toolBarButton13;
		private ToolBarButton toolBarButton14;
		private ToolBarButton toolBarButton15;
        private ToolBarButton toolBarButton16;
		private ToolBarButton toolBarButton17;
		private ToolBarButton toolBarButton18;
		
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRedo;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuDesigner;

		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuDebug;

		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuTools;

		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuHelpMenu;

		
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem1;
		
        
        
        
        
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuGotoSub;
		
        
        
        
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuPrintPreview;

		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRemoveBookmark;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem5;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAddBookmark;
		private System.Windows.Forms.ToolBarButton toolBarButton19;
		private System.Windows.Forms.ToolBarButton toolBarButton20;
		private System.Windows.Forms.ToolBarButton toolBarButton21;
		private System.Windows.Forms.ToolBarButton toolBarButton22;
		private System.Windows.Forms.ToolBarButton toolBarButton23;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem2;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRemoveAllBookmarks;
		private System.Windows.Forms.ToolBarButton toolBarButton24;
		private System.Windows.Forms.ToolBarButton toolBarButton25;
		private System.Windows.Forms.ToolBarButton toolBarButton26;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem3;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuExapndAll;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuCollapseAll;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuNextBookmark;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuPreviousBookmark;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuToggleOutlining;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem6;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuS;
	
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem8;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuOptimized;

		/// <summary>
		/// Public like mnuCheckUnassigned, so it is reachable from outside Form1.
		/// </summary>
		public QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRunAfter;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuDQ;
		private System.Windows.Forms.ToolBarButton toolBarButton27;
		private System.Windows.Forms.ToolBarButton toolBarButton28;
        /// <summary>
        /// Public, so other classes can reach the editor control directly.
        /// </summary>
        public mySyntaxEditor textBox1;
		private System.Windows.Forms.Panel pnlTvSub;
		private System.Windows.Forms.TreeView tvSubs;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// A Splitter resizes whichever control is docked just before it in z-order, so reordering
		/// the Controls collection changes what splitter1 and splitter2 resize.
		/// </summary>
		private System.Windows.Forms.Splitter splitter2;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem menuItem7;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAddNewModule;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuChangeModuleName;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuRemoveModule;
        private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuHideModule;
        private QuaneniaSoftware.WinUICore.OwnerDrawContextMenu ctxtMenuTabs;
	    private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuHideModule2;
	    private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAddToThisModule;
	    private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAddToNewModule;
        private QuaneniaSoftware.WinUICore.OwnerDrawContextMenu tvSubsCtxtMenu;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuTVSubsExpandAll;
		private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuTVSubsCollapseAll;
        private QuaneniaSoftware.WinUICore.OwnerDrawMainMenu ownerDrawMainMenu1;
	    private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuIncludeKeywordsAutoComplete;
	    private QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnuAddExistingModule;
	}
}
