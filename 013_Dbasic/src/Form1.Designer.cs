namespace Dbasic
{
	public partial class Form1
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new QuaneniaSoftware.WinUICore.OwnerDrawMainMenu();
			this.ownerDrawMainMenu1 = new QuaneniaSoftware.WinUICore.OwnerDrawMainMenu();
			this.ctxtMenu2 = new QuaneniaSoftware.WinUICore.OwnerDrawContextMenu();
			this.ctxtMenuTabs = new QuaneniaSoftware.WinUICore.OwnerDrawContextMenu();
			this.tvSubsCtxtMenu = new QuaneniaSoftware.WinUICore.OwnerDrawContextMenu();
			this.mnuFile = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuNew = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuOpen = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuSave = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuSaveAs = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuChooseIcon = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem12 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuPageSetup = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuPrintPreview = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuPrint = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem15 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCompile = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuW = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuD = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuDQ = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuS = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem8 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuOptimized = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRunAfter = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem17 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuEdit = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuUndo = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRedo = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem10 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCut = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCutLine = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCopy = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuPaste = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem16 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuFind = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuGotoSub = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem1 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRetab = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem5 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAddBookmark = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRemoveBookmark = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRemoveAllBookmarks = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem2 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuNextBookmark = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuPreviousBookmark = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem3 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuToggleOutlining = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuExapndAll = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCollapseAll = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuDesigner = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCreateNewForm = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAddToThisModule = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAddToNewModule = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuDebug = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRun = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuBuild = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuPause = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuStop = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem13 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuStep = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuStepOver = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuStepOut = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem25 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRemoveAllBreakpoints = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCommandLine = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuTools = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuComponents = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAddObject = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRemoveObject = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem7 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAddNewModule = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAddExistingModule = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuChangeModuleName = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuRemoveModule = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuHideModule = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem6 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuChangeFont = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuTabSize = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuWordWrap = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAutoCaseCorrect = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuIncludeKeywordsAutoComplete = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAutoSave = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuCheckUnassigned = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuHelpMenu = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuHelp = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuAbout = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.cxtcMenuCut = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.ctxtMenuCopy = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.ctxtMenuPaste = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.menuItem4 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.ctxtMenuAddBreakPoint = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.ctxtMenuRemoveBreakPoint = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuHideModule2 = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuTVSubsExpandAll = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.mnuTVSubsCollapseAll = new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton9 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton10 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton11 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton12 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton13 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton14 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton15 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton16 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton17 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton18 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton19 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton20 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton21 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton22 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton23 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton24 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton25 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton26 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton27 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton28 = new System.Windows.Forms.ToolBarButton();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.pnlTvSub = new System.Windows.Forms.Panel();
			this.tvSubs = new System.Windows.Forms.TreeView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.txtDesc = new System.Windows.Forms.TextBox();
			this.pnlDebug = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtVar1 = new System.Windows.Forms.TextBox();
			this.txtVal1 = new System.Windows.Forms.TextBox();
			this.txtVar2 = new System.Windows.Forms.TextBox();
			this.txtVal2 = new System.Windows.Forms.TextBox();
			this.txtVar3 = new System.Windows.Forms.TextBox();
			this.txtVal3 = new System.Windows.Forms.TextBox();
			this.txtVar4 = new System.Windows.Forms.TextBox();
			this.txtVal4 = new System.Windows.Forms.TextBox();
			this.txtVar5 = new System.Windows.Forms.TextBox();
			this.txtVal5 = new System.Windows.Forms.TextBox();
			this.txtVar6 = new System.Windows.Forms.TextBox();
			this.txtVal6 = new System.Windows.Forms.TextBox();
			this.txtVar7 = new System.Windows.Forms.TextBox();
			this.txtVal7 = new System.Windows.Forms.TextBox();
			this.txtVar8 = new System.Windows.Forms.TextBox();
			this.txtVal8 = new System.Windows.Forms.TextBox();
			this.txtVar9 = new System.Windows.Forms.TextBox();
			this.txtVal9 = new System.Windows.Forms.TextBox();
			this.txtVar10 = new System.Windows.Forms.TextBox();
			this.txtVal10 = new System.Windows.Forms.TextBox();
			this.txtVar11 = new System.Windows.Forms.TextBox();
			this.txtVal11 = new System.Windows.Forms.TextBox();
			this.txtVar12 = new System.Windows.Forms.TextBox();
			this.txtVal12 = new System.Windows.Forms.TextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.pnlTvSub.SuspendLayout();
			this.pnlDebug.SuspendLayout();
			this.SuspendLayout();
			// mainMenu1
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuFile, this.mnuEdit, this.mnuDesigner, this.mnuDebug, this.mnuTools, this.mnuHelpMenu});
			// File. UpdateRecentFiles keeps the items up to the one after mnuCompile and lists the
			// recent files after it.
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuNew, this.mnuOpen, this.mnuSave, this.mnuSaveAs, this.mnuChooseIcon, this.menuItem12,
				this.mnuPageSetup, this.mnuPrintPreview, this.mnuPrint, this.menuItem15, this.mnuCompile, this.menuItem17});
			this.mnuFile.Text = "&File";
			this.mnuNew.Text = "&New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			this.mnuOpen.Text = "&Open...";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpenSource_Click);
			this.mnuSave.Text = "&Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			this.mnuSaveAs.Text = "Save &As...";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			this.mnuChooseIcon.Text = "Choose &Icon...";
			this.mnuChooseIcon.Click += new System.EventHandler(this.mnuChooseIcon_Click);
			this.menuItem12.Text = "-";
			this.mnuPageSetup.Text = "Page Set&up...";
			this.mnuPageSetup.Click += new System.EventHandler(this.mnuPageSetup_Click);
			this.mnuPrintPreview.Text = "Print Pre&view";
			this.mnuPrintPreview.Click += new System.EventHandler(this.mnuPrintPreview_Click);
			this.mnuPrint.Text = "&Print...";
			this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
			this.menuItem15.Text = "-";
			this.mnuCompile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuW, this.mnuD, this.mnuDQ, this.mnuS, this.menuItem8, this.mnuOptimized, this.mnuRunAfter});
			this.mnuCompile.Text = "&Compile";
			this.mnuW.Text = "&Desktop";
			this.mnuW.Click += new System.EventHandler(this.mnuW_Click);
			this.mnuD.Text = "De&vice";
			this.mnuD.Click += new System.EventHandler(this.mnuD_Click);
			// Enabled only with optimized compilation (LoadINI).
			this.mnuDQ.Enabled = false;
			this.mnuDQ.Text = "Device &QVGA";
			this.mnuDQ.Click += new System.EventHandler(this.mnuDQ_Click);
			this.mnuS.Text = "&Smartphone";
			this.mnuS.Click += new System.EventHandler(this.mnuS_Click);
			this.menuItem8.Text = "-";
			this.mnuOptimized.Text = "&Optimized Compilation";
			this.mnuOptimized.Click += new System.EventHandler(this.mnuOptimized_Click);
			this.mnuRunAfter.Text = "&Run After Compile";
			this.mnuRunAfter.Click += new System.EventHandler(this.cbbAutoSave_Click);
			this.menuItem17.Text = "-";
			// Edit
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuUndo, this.mnuRedo, this.menuItem10, this.mnuCut, this.mnuCutLine, this.mnuCopy, this.mnuPaste,
				this.menuItem16, this.mnuFind, this.mnuGotoSub, this.menuItem1, this.mnuRetab, this.menuItem5, this.menuItem3});
			this.mnuEdit.Text = "&Edit";
			this.mnuUndo.Text = "&Undo";
			this.mnuUndo.Click += new System.EventHandler(this.menuItemUndo_Click);
			this.mnuRedo.Text = "&Redo";
			this.mnuRedo.Click += new System.EventHandler(this.mnuRedo_Click);
			this.menuItem10.Text = "-";
			this.mnuCut.Text = "Cu&t";
			this.mnuCut.Click += new System.EventHandler(this.menuItemCut_Click);
			this.mnuCutLine.Text = "Cut &Line";
			this.mnuCutLine.Click += new System.EventHandler(this.menuItemCutLine_Click);
			this.mnuCopy.Text = "&Copy";
			this.mnuCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			this.mnuPaste.Text = "&Paste";
			this.mnuPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			this.menuItem16.Text = "-";
			this.mnuFind.Text = "&Find...";
			this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
			this.mnuGotoSub.Text = "&Go To Sub...";
			this.mnuGotoSub.Click += new System.EventHandler(this.mnuGotoSub_Click);
			this.menuItem1.Text = "-";
			this.mnuRetab.Text = "Re&tab";
			this.mnuRetab.Click += new System.EventHandler(this.mnuReTab_Click);
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuAddBookmark, this.mnuRemoveBookmark, this.mnuRemoveAllBookmarks, this.menuItem2,
				this.mnuNextBookmark, this.mnuPreviousBookmark});
			this.menuItem5.Text = "&Bookmarks";
			this.mnuAddBookmark.Text = "&Add Bookmark";
			this.mnuAddBookmark.Click += new System.EventHandler(this.mnuAddBookmark_Click);
			this.mnuRemoveBookmark.Text = "&Remove Bookmark";
			this.mnuRemoveBookmark.Click += new System.EventHandler(this.mnuRemoveBookmark_Click);
			this.mnuRemoveAllBookmarks.Text = "Remove &All Bookmarks";
			this.mnuRemoveAllBookmarks.Click += new System.EventHandler(this.mnuRemoveAllBookmarks_Click);
			this.menuItem2.Text = "-";
			this.mnuNextBookmark.Text = "&Next Bookmark";
			this.mnuNextBookmark.Click += new System.EventHandler(this.mnuNextBookmark_Click);
			this.mnuPreviousBookmark.Text = "&Previous Bookmark";
			this.mnuPreviousBookmark.Click += new System.EventHandler(this.mnuPreviousBookmark_Click);
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuToggleOutlining, this.mnuExapndAll, this.mnuCollapseAll});
			this.menuItem3.Text = "&Outlining";
			this.mnuToggleOutlining.Text = "&Toggle Outlining";
			this.mnuToggleOutlining.Click += new System.EventHandler(this.mnuToggleOutlining_Click);
			this.mnuExapndAll.Text = "&Expand All";
			this.mnuExapndAll.Click += new System.EventHandler(this.mnuExapndAll_Click);
			this.mnuCollapseAll.Text = "&Collapse All";
			this.mnuCollapseAll.Click += new System.EventHandler(this.mnuCollapseAll_Click);
			// Designer. MenuFormRefresh keeps the first item and lists the forms of the current
			// module after it.
			this.mnuDesigner.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuCreateNewForm});
			this.mnuDesigner.Text = "&Designer";
			this.mnuDesigner.Select += new System.EventHandler(this.mnuDesign_Select);
			this.mnuCreateNewForm.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuAddToThisModule, this.mnuAddToNewModule});
			this.mnuCreateNewForm.Text = "&Create New Form";
			this.mnuAddToThisModule.Text = "Add To &This Module";
			this.mnuAddToThisModule.Click += new System.EventHandler(this.mnuAddToThisModule_Click);
			this.mnuAddToNewModule.Text = "Add To &New Module";
			this.mnuAddToNewModule.Click += new System.EventHandler(this.mnuAddToNewModule_Click);
			// Debug
			this.mnuDebug.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuRun, this.mnuBuild, this.mnuPause, this.mnuStop, this.menuItem13, this.mnuStep, this.mnuStepOver,
				this.mnuStepOut, this.menuItem25, this.mnuRemoveAllBreakpoints, this.mnuCommandLine});
			this.mnuDebug.Text = "&Debug";
			this.mnuRun.Text = "&Run";
			this.mnuRun.Click += new System.EventHandler(this.button1_Click);
			this.mnuBuild.Text = "&Build";
			this.mnuBuild.Click += new System.EventHandler(this.mnuBuild_Click);
			this.mnuPause.Text = "&Pause";
			this.mnuPause.Click += new System.EventHandler(this.mnuPause_Click);
			this.mnuStop.Text = "&Stop";
			this.mnuStop.Click += new System.EventHandler(this.mnuStop_Click);
			this.menuItem13.Text = "-";
			this.mnuStep.Text = "Step &Into";
			this.mnuStep.Click += new System.EventHandler(this.mnuStep_Click);
			this.mnuStepOver.Text = "Step &Over";
			this.mnuStepOver.Click += new System.EventHandler(this.mnuStepOver_Click);
			this.mnuStepOut.Text = "Step O&ut";
			this.mnuStepOut.Click += new System.EventHandler(this.mnuStepOut_Click);
			this.menuItem25.Text = "-";
			this.mnuRemoveAllBreakpoints.Text = "Remove &All Breakpoints";
			this.mnuRemoveAllBreakpoints.Click += new System.EventHandler(this.mnuRemoveAllBreakPoints_Click);
			this.mnuCommandLine.Text = "&Command Line...";
			this.mnuCommandLine.Click += new System.EventHandler(this.mnuCommandLine_Click);
			// Tools
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuComponents, this.mnuAddObject, this.mnuRemoveObject, this.menuItem7, this.menuItem6, this.mnuChangeFont,
				this.mnuTabSize, this.mnuWordWrap, this.mnuAutoCaseCorrect, this.mnuIncludeKeywordsAutoComplete,
				this.mnuAutoSave, this.mnuCheckUnassigned});
			this.mnuTools.Text = "&Tools";
			this.mnuComponents.Text = "&Components...";
			this.mnuComponents.Click += new System.EventHandler(this.mnuComponents_Click);
			this.mnuAddObject.Text = "Add &Object";
			this.mnuRemoveObject.Text = "&Remove Object";
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuAddNewModule, this.mnuAddExistingModule, this.mnuChangeModuleName, this.mnuRemoveModule, this.mnuHideModule});
			this.menuItem7.Text = "&Modules";
			this.mnuAddNewModule.Text = "Add &New Module...";
			this.mnuAddNewModule.Click += new System.EventHandler(this.mnuAddNewModule_Click);
			this.mnuAddExistingModule.Text = "Add &Existing Module...";
			this.mnuAddExistingModule.Click += new System.EventHandler(this.mnuAddExistingModule_Click);
			this.mnuChangeModuleName.Text = "&Change Module Name...";
			this.mnuChangeModuleName.Click += new System.EventHandler(this.mnuChangeModuleName_Click);
			this.mnuRemoveModule.Text = "&Remove Module";
			this.mnuRemoveModule.Click += new System.EventHandler(this.mnuRemoveModule_Click);
			this.mnuHideModule.Text = "&Hide Module";
			this.mnuHideModule.Click += new System.EventHandler(this.mnuHideModule_Click);
			this.menuItem6.Text = "-";
			this.mnuChangeFont.Text = "&Font...";
			this.mnuChangeFont.Click += new System.EventHandler(this.mnuFont_Click);
			this.mnuTabSize.Text = "&Tab Size...";
			this.mnuTabSize.Click += new System.EventHandler(this.mnuTabSize_Click);
			this.mnuWordWrap.Text = "&Word Wrap";
			this.mnuWordWrap.Click += new System.EventHandler(this.mnuWordWrap_Click);
			// Checked as CCodePage.autoCaseCorrect starts.
			this.mnuAutoCaseCorrect.Checked = true;
			this.mnuAutoCaseCorrect.Text = "Auto &Case Correct";
			this.mnuAutoCaseCorrect.Click += new System.EventHandler(this.mnuAutoCaseCorrect_Click);
			this.mnuIncludeKeywordsAutoComplete.Text = "&Include Keywords In Auto Complete";
			this.mnuIncludeKeywordsAutoComplete.Click += new System.EventHandler(this.mnuIncludeKeywordsAutoComplete_Click);
			this.mnuAutoSave.Text = "Auto &Save Before Run";
			this.mnuAutoSave.Click += new System.EventHandler(this.cbbAutoSave_Click);
			this.mnuCheckUnassigned.Text = "Check &Unassigned Variables";
			this.mnuCheckUnassigned.Click += new System.EventHandler(this.cbbAutoSave_Click);
			// Help. DLLHelpMenuRefresh keeps the first two items and adds the libraries' help files.
			this.mnuHelpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuHelp, this.mnuAbout});
			this.mnuHelpMenu.Text = "&Help";
			this.mnuHelp.Text = "&Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			this.mnuAbout.Text = "&About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// ctxtMenu2, the editors' context menu
			this.ctxtMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.cxtcMenuCut, this.ctxtMenuCopy, this.ctxtMenuPaste, this.menuItem4,
				this.ctxtMenuAddBreakPoint, this.ctxtMenuRemoveBreakPoint});
			this.cxtcMenuCut.Text = "Cu&t";
			this.cxtcMenuCut.Click += new System.EventHandler(this.menuItemCut_Click);
			this.ctxtMenuCopy.Text = "&Copy";
			this.ctxtMenuCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			this.ctxtMenuPaste.Text = "&Paste";
			this.ctxtMenuPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			this.menuItem4.Text = "-";
			this.ctxtMenuAddBreakPoint.Text = "&Add Breakpoint";
			this.ctxtMenuAddBreakPoint.Click += new System.EventHandler(this.mnuAddBreak_Click);
			this.ctxtMenuRemoveBreakPoint.Text = "&Remove Breakpoint";
			this.ctxtMenuRemoveBreakPoint.Click += new System.EventHandler(this.mnuRemoveBreak_Click);
			// ctxtMenuTabs, shown by tbc_MouseDown
			this.ctxtMenuTabs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuHideModule2});
			this.mnuHideModule2.Text = "&Hide Module";
			this.mnuHideModule2.Click += new System.EventHandler(this.mnuHideModule_Click);
			// tvSubsCtxtMenu
			this.tvSubsCtxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuTVSubsExpandAll, this.mnuTVSubsCollapseAll});
			this.mnuTVSubsExpandAll.Text = "&Expand All";
			this.mnuTVSubsExpandAll.Click += new System.EventHandler(this.mnuTVSubsExpandAll_Click);
			this.mnuTVSubsCollapseAll.Text = "&Collapse All";
			this.mnuTVSubsCollapseAll.Click += new System.EventHandler(this.mnuTVSubsCollapseAll_Click);
			// toolBar1
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.toolBarButton1, this.toolBarButton2, this.toolBarButton3, this.toolBarButton4, this.toolBarButton5,
				this.toolBarButton6, this.toolBarButton7, this.toolBarButton8, this.toolBarButton9, this.toolBarButton10,
				this.toolBarButton11, this.toolBarButton12, this.toolBarButton13, this.toolBarButton14, this.toolBarButton15,
				this.toolBarButton16, this.toolBarButton17, this.toolBarButton18, this.toolBarButton19, this.toolBarButton20,
				this.toolBarButton21, this.toolBarButton22, this.toolBarButton23, this.toolBarButton24, this.toolBarButton25,
				this.toolBarButton26, this.toolBarButton27, this.toolBarButton28});
			this.toolBar1.Wrappable = false;
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.toolBarButton1.Text = "New";
			this.toolBarButton1.ToolTipText = "New";
			this.toolBarButton2.Text = "Open";
			this.toolBarButton2.ToolTipText = "Open";
			this.toolBarButton3.Text = "Save";
			this.toolBarButton3.ToolTipText = "Save";
			this.toolBarButton4.Text = "Print";
			this.toolBarButton4.ToolTipText = "Print";
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton6.Text = "Cut";
			this.toolBarButton6.ToolTipText = "Cut";
			this.toolBarButton7.Text = "Copy";
			this.toolBarButton7.ToolTipText = "Copy";
			this.toolBarButton8.Text = "Paste";
			this.toolBarButton8.ToolTipText = "Paste";
			this.toolBarButton9.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton10.Text = "Undo";
			this.toolBarButton10.ToolTipText = "Undo";
			this.toolBarButton11.Text = "Redo";
			this.toolBarButton11.ToolTipText = "Redo";
			this.toolBarButton12.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton13.Text = "Comment";
			this.toolBarButton13.ToolTipText = "Comment";
			this.toolBarButton14.Text = "Uncomment";
			this.toolBarButton14.ToolTipText = "Uncomment";
			this.toolBarButton15.Text = "Retab";
			this.toolBarButton15.ToolTipText = "Retab";
			this.toolBarButton16.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton17.Text = "Find";
			this.toolBarButton17.ToolTipText = "Find";
			this.toolBarButton18.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton19.Text = "Run";
			this.toolBarButton19.ToolTipText = "Run";
			this.toolBarButton20.Text = "Pause";
			this.toolBarButton20.ToolTipText = "Pause";
			this.toolBarButton21.Text = "Stop";
			this.toolBarButton21.ToolTipText = "Stop";
			this.toolBarButton22.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton23.Text = "Step Into";
			this.toolBarButton23.ToolTipText = "Step Into";
			this.toolBarButton24.Text = "Step Over";
			this.toolBarButton24.ToolTipText = "Step Over";
			this.toolBarButton25.Text = "Step Out";
			this.toolBarButton25.ToolTipText = "Step Out";
			this.toolBarButton26.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton27.Text = "Build";
			this.toolBarButton27.ToolTipText = "Build";
			this.toolBarButton28.Text = "Help";
			this.toolBarButton28.ToolTipText = "Help";
			// statusBar1. _Resize sizes Panels[0] to the description pane.
			this.statusBar1.Panels.Add(this.statusBarPanel2);
			this.statusBar1.ShowPanels = true;
			// pnlTvSub, the sub tree on the right. SaveINI stores tvSubs.Width, LoadINI restores it
			// plus 2 as pnlTvSub.Width.
			this.pnlTvSub.Controls.Add(this.panel1);
			this.pnlTvSub.Controls.Add(this.tvSubs);
			this.pnlTvSub.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlTvSub.Width = 152;
			this.tvSubs.ContextMenu = this.tvSubsCtxtMenu;
			this.tvSubs.Dock = System.Windows.Forms.DockStyle.Right;
			this.tvSubs.Width = 150;
			this.tvSubs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvSubs_MouseUp);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			// splitter2 sizes pnlTvSub, splitter1 sizes txtDesc; _Resize places tbc in the space left.
			// It runs when a drag ends: their Resize also fires midway through docking, before
			// splitter1 has its place, and _Resize would then size txtDesc from a stale splitter1.Top.
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter2_Resize);
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_Resize);
			// txtDesc, the keyword description pane
			this.txtDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtDesc.Height = 100;
			this.txtDesc.Multiline = true;
			this.txtDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDesc.Enter += new System.EventHandler(this.txtDesc_Enter);
			// pnlDebug, the watches over txtDesc while debugging (DebugMode, _Resize)
			this.pnlDebug.AutoScroll = true;
			this.pnlDebug.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.label2, this.label3, this.label4,
				this.txtVar1, this.txtVal1, this.txtVar2, this.txtVal2, this.txtVar3, this.txtVal3,
				this.txtVar4, this.txtVal4, this.txtVar5, this.txtVal5, this.txtVar6, this.txtVal6,
				this.txtVar7, this.txtVal7, this.txtVar8, this.txtVal8, this.txtVar9, this.txtVal9,
				this.txtVar10, this.txtVal10, this.txtVar11, this.txtVal11, this.txtVar12, this.txtVal12});
			this.pnlDebug.Visible = false;
			this.label1.Location = new System.Drawing.Point(4, 2);
			this.label1.Size = new System.Drawing.Size(90, 16);
			this.label1.Text = "Variable";
			this.label2.Location = new System.Drawing.Point(98, 2);
			this.label2.Size = new System.Drawing.Size(116, 16);
			this.label2.Text = "Value";
			this.label3.Location = new System.Drawing.Point(220, 2);
			this.label3.Size = new System.Drawing.Size(90, 16);
			this.label3.Text = "Variable";
			this.label4.Location = new System.Drawing.Point(314, 2);
			this.label4.Size = new System.Drawing.Size(116, 16);
			this.label4.Text = "Value";
			this.txtVar1.Location = new System.Drawing.Point(4, 18);
			this.txtVar1.Size = new System.Drawing.Size(90, 20);
			this.txtVar1.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal1.Location = new System.Drawing.Point(98, 18);
			this.txtVal1.Size = new System.Drawing.Size(116, 20);
			this.txtVar2.Location = new System.Drawing.Point(4, 39);
			this.txtVar2.Size = new System.Drawing.Size(90, 20);
			this.txtVar2.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal2.Location = new System.Drawing.Point(98, 39);
			this.txtVal2.Size = new System.Drawing.Size(116, 20);
			this.txtVar3.Location = new System.Drawing.Point(4, 60);
			this.txtVar3.Size = new System.Drawing.Size(90, 20);
			this.txtVar3.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal3.Location = new System.Drawing.Point(98, 60);
			this.txtVal3.Size = new System.Drawing.Size(116, 20);
			this.txtVar4.Location = new System.Drawing.Point(4, 81);
			this.txtVar4.Size = new System.Drawing.Size(90, 20);
			this.txtVar4.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal4.Location = new System.Drawing.Point(98, 81);
			this.txtVal4.Size = new System.Drawing.Size(116, 20);
			this.txtVar5.Location = new System.Drawing.Point(4, 102);
			this.txtVar5.Size = new System.Drawing.Size(90, 20);
			this.txtVar5.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal5.Location = new System.Drawing.Point(98, 102);
			this.txtVal5.Size = new System.Drawing.Size(116, 20);
			this.txtVar6.Location = new System.Drawing.Point(4, 123);
			this.txtVar6.Size = new System.Drawing.Size(90, 20);
			this.txtVar6.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal6.Location = new System.Drawing.Point(98, 123);
			this.txtVal6.Size = new System.Drawing.Size(116, 20);
			this.txtVar7.Location = new System.Drawing.Point(220, 18);
			this.txtVar7.Size = new System.Drawing.Size(90, 20);
			this.txtVar7.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal7.Location = new System.Drawing.Point(314, 18);
			this.txtVal7.Size = new System.Drawing.Size(116, 20);
			this.txtVar8.Location = new System.Drawing.Point(220, 39);
			this.txtVar8.Size = new System.Drawing.Size(90, 20);
			this.txtVar8.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal8.Location = new System.Drawing.Point(314, 39);
			this.txtVal8.Size = new System.Drawing.Size(116, 20);
			this.txtVar9.Location = new System.Drawing.Point(220, 60);
			this.txtVar9.Size = new System.Drawing.Size(90, 20);
			this.txtVar9.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal9.Location = new System.Drawing.Point(314, 60);
			this.txtVal9.Size = new System.Drawing.Size(116, 20);
			this.txtVar10.Location = new System.Drawing.Point(220, 81);
			this.txtVar10.Size = new System.Drawing.Size(90, 20);
			this.txtVar10.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal10.Location = new System.Drawing.Point(314, 81);
			this.txtVal10.Size = new System.Drawing.Size(116, 20);
			this.txtVar11.Location = new System.Drawing.Point(220, 102);
			this.txtVar11.Size = new System.Drawing.Size(90, 20);
			this.txtVar11.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal11.Location = new System.Drawing.Point(314, 102);
			this.txtVal11.Size = new System.Drawing.Size(116, 20);
			this.txtVar12.Location = new System.Drawing.Point(220, 123);
			this.txtVar12.Size = new System.Drawing.Size(90, 20);
			this.txtVar12.Leave += new System.EventHandler(this.txtVar_Leave);
			this.txtVal12.Location = new System.Drawing.Point(314, 123);
			this.txtVal12.Size = new System.Drawing.Size(116, 20);
			// timer1, started by tvSubs_MouseUp
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// Form1. Controls added later dock first.
			this.ClientSize = new System.Drawing.Size(600, 600);
			this.Controls.Add(this.pnlDebug);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.txtDesc);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.pnlTvSub);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.toolBar1);
			this.Menu = this.mainMenu1;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Closed += new System.EventHandler(this.Form1_Closed);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.pnlTvSub.ResumeLayout(false);
			this.pnlDebug.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
