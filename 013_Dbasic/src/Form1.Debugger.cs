/*
 * Restores window, editor and menu settings from an INI file at startup, keeps a four-entry
 * recent-files list in the File menu, and drives a debugger for the interpreted program running on
 * the thread tdB4P. The pause, resume, step, step over, step out and stop handlers set shared
 * fields (stopAtNextLine, stopLevel, BreakMode, staySuspended) and then resume that thread if it
 * is suspended. MethodPause highlights the paused statement and captures the twelve watch
 * expressions, and MethodShowWatches copies the values back into the value boxes. Breakpoints are
 * span indicators in layer 0 of each page's document, mirrored into each page's alBreakLines as
 * 1-based line numbers while debugging. Setting changes reach every code page through
 * SendPropertyToPages.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using QuaneniaSoftware.SyntaxEditor;

namespace Dbasic
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Reads one value per line in a fixed order: left, top, client width and height, then font
		/// name, size and bold, then maximized, tab size, a run of menu flags, the tree panel
		/// width, the description height, the recent-file count and names, and an optional last
		/// flag. Any parse error or missing line jumps to the catch, so values read before it stay
		/// applied and the rest keep their defaults.
		/// </summary>
		private void LoadINI()
		{
			try {
				if(File.Exists(Path.Combine(Application.StartupPath, "B4Pv6.ini"))) {
					using(StreamReader sr = new StreamReader(Path.Combine(Application.StartupPath, "B4Pv6.ini"), System.Text.Encoding.UTF8)) {
						string rl=sr.ReadLine();
						// Negative saved positions are clamped, so -8 becomes 0.
						this.Left=Math.Max(0, int.Parse(rl, CRunner.cul));
						rl=sr.ReadLine();
						this.Top=Math.Max(0, int.Parse(rl, CRunner.cul));
						rl=sr.ReadLine();
						Size sz=new Size(int.Parse(rl, CRunner.cul), int.Parse(sr.ReadLine(), CRunner.cul));
						this.ClientSize=sz;
						Form1Width=sz.Width;
						Form1Height=sz.Height;
						string fontName=sr.ReadLine();
						string Sz=sr.ReadLine();
						string Bold=sr.ReadLine();
						float size;
						size=float.Parse(Sz, CRunner.cul);
						// An oversized saved font falls back to 12, so a stored 48 loads as 12.
						if (size>30f) size=12f;
						if(!bool.Parse(Bold)) { CCodePage.Font=new System.Drawing.Font(fontName, size); } else { CCodePage.Font=new System.Drawing.Font(fontName, size, FontStyle.Bold); };
						rl=sr.ReadLine();
						if(bool.Parse(rl))	{ this.WindowState=FormWindowState.Maximized; } else { this.WindowState=FormWindowState.Normal; };
						rl=sr.ReadLine();
						CCodePage.tabSize=int.Parse(rl, CRunner.cul);
						// The stored value is inverted here and the click handler toggles it back,
						// so Checked ends equal to the stored value while the handler also pushes
						// the word-wrap mode to the pages.
						mnuWordWrap.Checked=!bool.Parse(sr.ReadLine());
						mnuWordWrap_Click(null, null);
						mnuAutoSave.Checked=bool.Parse(sr.ReadLine());
						mnuCheckUnassigned.Checked=bool.Parse(sr.ReadLine());
						// Same invert-then-toggle pattern as word wrap.
						mnuAutoCaseCorrect.Checked=!bool.Parse(sr.ReadLine());
						mnuAutoCaseCorrect_Click(null,null);
						mnuRunAfter.Checked=bool.Parse(sr.ReadLine());
						mnuOptimized.Checked=bool.Parse(sr.ReadLine());
						mnuDQ.Enabled=mnuOptimized.Checked;
						frmInclude.blnCopyLibraries=bool.Parse(sr.ReadLine());
						// The saved width is capped at 600 and then 2 is added, so a stored 700
						// becomes 602.
						pnlTvSub.Width=Math.Min(int.Parse(sr.ReadLine(), CRunner.cul), 600) + 2;
						txtDesc.Height=Math.Min(int.Parse(sr.ReadLine(), CRunner.cul), 600);
						_Resize();
						int count = int.Parse(sr.ReadLine(), CRunner.cul);
						// AddRecentFile keeps only the last four and treats the last added as
						// newest, so entries are replayed in stored order.
						for(int n = 1; n <= count; n++)	{ AddRecentFile(sr.ReadLine()); }
						UpdateRecentFiles();
						rl=sr.ReadLine();
						// ReadLine returns null at the end of the file, so files written without
						// this last flag still load.
						if(rl != null){
							mnuIncludeKeywordsAutoComplete.Checked=!bool.Parse(rl);
							mnuIncludeKeywordsAutoComplete_Click(null,null);
						}
					}
				}
			} catch(Exception) {
			}
		}

		/// <summary>
		/// The list is ordered oldest first. A re-added name moves to the end, and a fifth entry
		/// drops index 0. Example: [a,b,c,d] plus b gives [a,c,d,b]; plus e then gives [c,d,b,e].
		/// </summary>
		private void AddRecentFile(string fileName)
		{
			if(recentFiles.Contains(fileName)) { recentFiles.Remove(fileName); }
			recentFiles.Add(fileName);
			if(recentFiles.Count > 4) { recentFiles.RemoveAt(0); }
		}

		private void UpdateRecentFiles()
		{
			//remove existing from file menu
			try {
				// Keeps mnuCompile and the one item right after it, and removes every later item
				// before the recent files are re-added.
				int pos = mnuFile.MenuItems.IndexOf(mnuCompile) + 1;
				while(mnuFile.MenuItems.Count > pos + 1) { mnuFile.MenuItems.RemoveAt(mnuFile.MenuItems.Count - 1); }
				//add new items.
				for(int n = recentFiles.Count - 1; n >= 0; n--) {
					string fn = ((string) recentFiles[n]).Replace('/', '\\');
					int pos2 = fn.LastIndexOf("\\");
					// The label is the parent folder plus the file name: "C:/Proj/Game/main.sbp"
					// becomes "C:\Proj\Game\main.sbp", the second search finds the backslash
					// before "Game", and the label is "Game\main.sbp".
					pos2 = fn.LastIndexOf("\\", pos2 - 1);
					string fn2 = fn.Substring(pos2 + 1, fn.Length - pos2 - 1);
					mnuFile.MenuItems.Add(new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem(fn2, new EventHandler(mnuRecentFile_Click)));
				}
			} catch {
			}
		}

		/// <summary>
		/// Finds the clicked entry by rebuilding each label the way UpdateRecentFiles does and
		/// comparing it with the item text; the first match wins. Nothing opens when SaveChanges
		/// returns true. Fewer than four entries, or no match, makes the index fail, and the error
		/// box is shown.
		/// </summary>
		private void mnuRecentFile_Click(object sender, System.EventArgs e)
		{
			try {
				QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mi = (QuaneniaSoftware.WinUICore.OwnerDrawMenuItem) sender;
				int n = 0;
				if(!SaveChanges()){
					for(n = 0; n < 4; n++) {
						string fn = ((string) recentFiles[n]).Replace('/', '\\');
						int pos2 = fn.LastIndexOf("\\");
						pos2 = fn.LastIndexOf("\\", pos2 - 1);
						string fn2 = fn.Substring(pos2 + 1, fn.Length - pos2 - 1);
						if(fn2 == mi.Text) { break; }
					}
				    OpenFile(recentFiles[n].ToString());
				}
			} catch {
				MessageBox.Show("Error loading file.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Saves settings first, because Environment.Exit ends the whole process, including any
		/// interpreter thread still running.
		/// </summary>
		private void Form1_Closed(object sender, System.EventArgs e)
		{
			SaveINI();
			Environment.Exit(0);
		}

		/// <summary>
		/// The find form is created lazily and rebuilt with fresh options once disposed. Each call
		/// pre-fills the search text from the current selection.
		/// </summary>
		public void mnuFind_Click(object sender, System.EventArgs e)
		{
			if(frmFind == null || frmFind.IsDisposed) {
			    this.findReplaceOptions = new FindReplaceOptions();
			    this.frmFind = new Dbasic.Other.FindReplaceForm(textBox1, this.findReplaceOptions, this);
			    this.frmFind.TopMost = true;
			}
			this.findReplaceOptions.FindText = textBox1.SelectedView.SelectedText;
			this.frmFind.Options = this.findReplaceOptions;
			this.frmFind.Show();
		}

		private void mnuDesign_Select(object sender, System.EventArgs e)
		{
			if(this.frmFind != null) { this.frmFind.Close(); }
		}

		/// <summary>
		/// Each run of spaces that starts a line becomes one tab per space, with at most four tabs:
		/// six leading spaces become four tabs and two become two. Searching resumes after the
		/// inserted tabs.
		/// </summary>
		private void mnuReTab_Click(object sender, System.EventArgs e)
		{
			int pos;
			char[] chps;
			try {
				pos = textBox1.Text.IndexOf("\n ");
				Cursor.Current = Cursors.WaitCursor;
				int pos2;
				string prg = textBox1.Text;
				while(pos > 0) {
					pos2 = pos + 1;
					while(pos2 < prg.Length - 1 && prg[pos2] == ' ') { pos2++; };
					chps = new char[Math.Min(pos2 - pos - 1, 4)];
					for(int n = 0; n < Math.Min(pos2 - pos - 1, 4); n++) { chps[n] = '\t'; };
					prg = prg.Remove(pos + 1, pos2 - pos - 1).Insert(pos + 1, new string(chps));
					pos = prg.IndexOf("\n ", pos + 2);
				}
				textBox1.Text = prg;
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		private void MethodPause()
		{
			// l.index is an offset into the page text. The loop walks back from index - 1 to the
			// character after the previous newline, or to 0 if there is none.
			Line l = (Line)CRunner.lines[currentPlace.LineI];
			int pos = l.index - 1;
			// dontSwitchTab suppresses the tab switch for a single pause only, because it is reset
			// immediately after.
			if(!dontSwitchTab && l.page != currentPage) { SwitchTab(l.page); }
			dontSwitchTab = false;
			if(pos > l.page.Text.Length) { return; }
			while(pos > 0) {
				pos--;
				if(l.page.Text[pos] == '\n') { pos++; break; }
			}

			// Watch expressions are captured from the twelve text boxes at every pause.
			watches[0] = this.txtVar1.Text;
			watches[1] = this.txtVar2.Text;
			watches[2] = this.txtVar3.Text;
			watches[3] = this.txtVar4.Text;
			watches[4] = this.txtVar5.Text;
			watches[5] = this.txtVar6.Text;
			watches[6] = this.txtVar7.Text;
			watches[7] = this.txtVar8.Text;
			watches[8] = this.txtVar9.Text;
			watches[9] = this.txtVar10.Text;
			watches[10] = this.txtVar11.Text;
			watches[11] = this.txtVar12.Text;

			this.Focus();
			this.Activate();
			
			// While staySuspended is set, the pause leaves BreakMode as it is.
			if(!staySuspended) { this.BreakMode = true; }

			// The layer is cleared first so only one statement is highlighted. The range runs from
			// the line start to offset index - 1; for example, a start of 100 and an index of 121
			// give 100 to 120.
			l.page.doc.SpanIndicatorLayers["Current statement"].Clear();
		    TextRange tr = new TextRange(pos, pos + ((Line)CRunner.lines[currentPlace.LineI]).index - 1 - pos);
			l.page.doc.SpanIndicatorLayers["Current statement"].Add(new CurrentStatementSpanIndicator(), tr); 
			l.page.textBox1.Caret.Offset = pos;
			l.page.doc.Outlining.EnsureVisible(tr);
			this.textBox1.Focus();
		}

		private void MethodShowWatches()
		{
			this.txtVal1.Text=values[0];		
			this.txtVal2.Text=values[1];
			this.txtVal3.Text=values[2];
			this.txtVal4.Text=values[3];
			this.txtVal5.Text=values[4];
			this.txtVal6.Text=values[5];
			this.txtVal7.Text=values[6];
			this.txtVal8.Text=values[7];
			this.txtVal9.Text=values[8];
			this.txtVal10.Text=values[9];
			this.txtVal11.Text=values[10];
			this.txtVal12.Text=values[11];
		}

		/// <summary>
		/// Leaving a non-empty watch box in break mode resumes the suspended thread with
		/// dontSwitchTab and staySuspended set. The next MethodPause then keeps the current tab and
		/// does not set BreakMode again.
		/// </summary>
		private void txtVar_Leave(object sender, System.EventArgs e)
		{
		try{
			if(BreakMode && ((TextBox)sender).Text.Length>0){
			if(tdB4P != null && tdB4P.IsAlive){
				ThreadState st= tdB4P.ThreadState;
				// ThreadState is a flag set, so the Background bit is subtracted before comparing.
				// Background|Suspended (4|64 = 68) becomes 64.
				st= (ThreadState)(st - ( st &  ThreadState.Background ));
				if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
				{
					dontSwitchTab = true;
					staySuspended = true;
					tdB4P.Resume();
				}
			}}}
		catch{}
		}
	 
		/// <summary>
		/// While the program is running, this only requests a stop at the next statement. In break
		/// mode, it resumes with staySuspended set and scrolls to the current-statement highlight.
		/// </summary>
		private void mnuPause_Click(object sender, System.EventArgs e)
		{
			try{
			if(!BreakMode)
			{
				if(tdB4P != null && tdB4P.IsAlive){
					stopAtNextLine = true;
					// Pause and Step store 1000. Step over stores stLocals.Count and step out
					// stores one less, so with 3 entries in stLocals they store 3 and 2.
					this.stopLevel=1000;
					this.pause = true;
					this.Status = "Next statement will be paused...";
				}
			}
			else
			{
			 	if(tdB4P != null && tdB4P.IsAlive){
					ThreadState st= tdB4P.ThreadState;
					st= (ThreadState)(st - ( st &  ThreadState.Background ));
					if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
					{
						staySuspended = true;
						tdB4P.Resume();
					}
					textBox1.SelectedView.GotoNextSpanIndicator(
						doc.SpanIndicatorLayers["Current statement"],
						"Current statement");
				}
			}
			}
			catch{}
		}
 
		/// <summary>
		/// Clears the stop request before resuming, unlike the step handlers, and leaves BreakMode
		/// unchanged.
		/// </summary>
		private void mnuResume_Click()
		{
		try{
			doc.SpanIndicatorLayers["Current statement"].Clear();
			stopAtNextLine = false;
			if(tdB4P != null && tdB4P.IsAlive){
				ThreadState st= tdB4P.ThreadState;
				st= (ThreadState)(st - ( st & ThreadState.Background ));
				if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
				{
					tdB4P.Resume();
				}
			}}
		catch{}
		}

		private void mnuStep_Click(object sender, System.EventArgs e)
		{
		try{
			doc.SpanIndicatorLayers["Current statement"].Clear();
			stopAtNextLine = true;
			this.stopLevel = 1000;
			if(tdB4P != null && tdB4P.IsAlive){
				// BreakMode is cleared before the thread resumes, and the next MethodPause sets it
				// again.
				this.BreakMode = false;
				ThreadState st= tdB4P.ThreadState;
				st= (ThreadState)(st - ( st &  ThreadState.Background ));
				if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
				{
					tdB4P.Resume();
				}
			}}
		catch{}
		}

		private void mnuStepOver_Click(object sender, System.EventArgs e)
		{
		try{
			doc.SpanIndicatorLayers["Current statement"].Clear();
			stopAtNextLine = true;
			if(this.stLocals != null)
					this.stopLevel = this.stLocals.Count;
			if(tdB4P != null && tdB4P.IsAlive){
				this.BreakMode = false;
				ThreadState st= tdB4P.ThreadState;
				st= (ThreadState)(st - ( st & ThreadState.Background ));
				if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
				{
					tdB4P.Resume();
				}
			}}
		catch{}
		}

		private void mnuStepOut_Click(object sender, System.EventArgs e)
		{
		try{
			doc.SpanIndicatorLayers["Current statement"].Clear();
			stopAtNextLine = true;
			if(this.stLocals != null)
					this.stopLevel = this.stLocals.Count - 1;
			if(tdB4P != null && tdB4P.IsAlive){
				this.BreakMode = false;
				ThreadState st= tdB4P.ThreadState;
				st= (ThreadState)(st - ( st &  ThreadState.Background ));
				if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
				{
					tdB4P.Resume();
				}
			}}
		catch{}
		}

		private void mnuStop_Click(object sender, System.EventArgs e)
		{
		try{
			doc.SpanIndicatorLayers["Current statement"].Clear();
			if(tdB4P != null && tdB4P.IsAlive){
				// The quit and return flags are set before Resume, so they are already in place
				// when the thread continues. The program's own main form is closed through
				// BeginInvoke on that form's thread.
				this.CRunner.blnReturnFlag = true;
				this.CRunner.blnQuitFlag = true;
				ThreadState st= tdB4P.ThreadState;
				st= (ThreadState)(st - ( st &  ThreadState.Background ));
				if(st == ThreadState.Suspended || st== ThreadState.SuspendRequested)
				{
					tdB4P.Resume();
				}

				if(this.CRunner.mainForm != null)	{ this.CRunner.mainForm.BeginInvoke(doCloseMainForm); }
			}}
		catch{}
		}

		/// <summary>
		/// Clicks more than 5 pixels left of a node's bounds are ignored. A root node selects its
		/// page by lowercased name. A node under a "Subs" node selects the page named by the
		/// grandparent node and jumps to that sub.
		/// </summary>
		private void tvSubs_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode node = tvSubs.GetNodeAt(e.X, e.Y);
			if(node == null || e.X < node.Bounds.Left - 5) { return; }
			if(node.Parent == null) {
				SwitchTab((CCodePage) htCodePages[node.Text.ToLower(CRunner.cul)]);
				timer1.Enabled = true;
			} else {
			if(node.Parent.Text == "Subs") {
				CCodePage cp = (CCodePage) htCodePages[node.Parent.Parent.Text.ToLower(CRunner.cul)];
				SwitchTab(cp);
				JumpToSub(node.Text);
				timer1.Enabled = true;
			} }
		}

		private void MethodCloseMainForm()
		{
			if(this.CRunner.mainForm != null)
				this.CRunner.mainForm.Close();
		}

		private void LocateBreakPointsFromCodeMode()
		{
			foreach(DictionaryEntry de in htCodePages) {
				CCodePage cp = (CCodePage) de.Value;
				QuaneniaSoftware.SyntaxEditor.Document doc = cp.doc;
				cp.alBreakLines.Clear();
				foreach(SpanIndicator si in doc.SpanIndicatorLayers[0]) {	cp.alBreakLines.Add(doc.Lines.IndexOf(si.TextRange.StartOffset) + 1); }
			}
		}

		/// <summary>
		/// Indicators are removed from every page. alBreakLines is cleared only in DebugMode,
		/// through a Synchronized wrapper that takes the list's SyncRoot lock for the call.
		/// </summary>
		private void mnuRemoveAllBreakPoints_Click(object sender, System.EventArgs e)
		{
			foreach(DictionaryEntry de in htCodePages) {
				CCodePage cp = (CCodePage) de.Value;
				QuaneniaSoftware.SyntaxEditor.Document doc = cp.doc;
				doc.SpanIndicatorLayers[0].Clear();
				if(DebugMode){System.Collections.ArrayList.Synchronized(cp.alBreakLines).Clear();}
			}
		}

		/// <summary>
		/// Does nothing if the caret line already has a breakpoint or is empty. The line number is
		/// stored 1-based, matching LocateBreakPointsFromCodeMode.
		/// </summary>
		private void mnuAddBreak_Click(object sender, System.EventArgs e)
		{
			int i = textBox1.Caret.DocumentPosition.Line;
			if(doc.SpanIndicatorLayers[0].GetIndicatorsForTextRange(doc.Lines[i].TextRange).Length > 0) { return; }
			if(doc.Lines[i].Length == 0) { return; }
			doc.SpanIndicatorLayers[0].Add(new BreakpointSpanIndicator(), doc.Lines[i].TextRange);
			if(DebugMode){System.Collections.ArrayList.Synchronized(currentPage.alBreakLines).Add(i + 1);}
		}

		private void mnuRemoveBreak_Click(object sender, System.EventArgs e)
		{
			int n = textBox1.Caret.DocumentPosition.Line;
			currentPage.RemoveBreakPoint(n);
		}

		/// <summary>
		/// The dialog allows 1 to 15. The result is read from the dialog's static returnValue after
		/// it closes and applied to every page's document.
		/// </summary>
		private void mnuTabSize_Click(object sender, System.EventArgs e)
		{
			Dbasic.Other.frmGridSize frm = new Dbasic.Other.frmGridSize("Tab Size", 1, 15, doc.TabSize);
			frm.ShowDialog();
			CCodePage.tabSize = Dbasic.Other.frmGridSize.returnValue;
			SendPropertyToPages(false, "TabSize", Dbasic.Other.frmGridSize.returnValue);
		}

		/// <summary>
		/// Toggles the check and pushes the matching wrap type, Word or None, to the editors.
		/// </summary>
		private void mnuWordWrap_Click(object sender, System.EventArgs e)
		{
			mnuWordWrap.Checked = !mnuWordWrap.Checked;
			CCodePage.wordWrap = mnuWordWrap.Checked;
			if(mnuWordWrap.Checked) { SendPropertyToPages(true, "WordWrap", QuaneniaSoftware.SyntaxEditor.WordWrapType.Word); } else { SendPropertyToPages(true, "WordWrap", QuaneniaSoftware.SyntaxEditor.WordWrapType.None); }
		}

		/// <summary>
		/// Sets the named property by reflection, on textBox1 when textBox is true or on doc
		/// otherwise. Editor targets skip pages whose IsAccessible is false. If Property does not
		/// name a settable public property, GetProperty or GetSetMethod yields null and the call
		/// throws.
		/// </summary>
		private void SendPropertyToPages(bool textBox, string Property, object val)
		{
			object owner = null;
			foreach(DictionaryEntry de in this.htCodePages) {
				CCodePage cp = (CCodePage) de.Value;
				if(textBox && !cp.IsAccessible) { continue; }
				if(textBox) { owner = cp.textBox1; } else { owner = cp.doc; }
				System.Reflection.MethodInfo miTab = owner.GetType().GetProperty(Property).GetSetMethod();
				miTab.Invoke(owner, new object[] { val });
			}
		}


		private void cbbAutoSave_Click(object sender, System.EventArgs e)
		{
			QuaneniaSoftware.WinUICore.OwnerDrawMenuItem cb = (QuaneniaSoftware.WinUICore.OwnerDrawMenuItem) sender;
			cb.Checked = !cb.Checked;
		}

		/// <summary>
		/// Keeps the first two Help items, then adds a separator and one item per .chm file in the
		/// Libraries folder, each labelled with its file name without the extension.
		/// </summary>
		public void DLLHelpMenuRefresh()
		{
			if(mnuHelpMenu.MenuItems.Count>2){
				for(int n = mnuHelpMenu.MenuItems.Count - 1; n >= 2; n--) { mnuHelpMenu.MenuItems.RemoveAt(n); }
			}
			string[] ss = Directory.GetFiles(CReturnPath.AppPath() + "\\Libraries\\", "*.chm");
			if(ss.Length > 0) {
				mnuHelpMenu.MenuItems.Add(new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem("-"));
				foreach(string s in ss) {
					mnuHelpMenu.MenuItems.Add(new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem(Path.GetFileNameWithoutExtension(s), new System.EventHandler(DLLHelpMenu_Click)));
				}
			}
		}
	
		/// <summary>
		/// Rebuilds the .chm path from the item text and opens its table of contents.
		/// </summary>
		private void DLLHelpMenu_Click(object sender, System.EventArgs e)
		{
			try {
				QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mi = (QuaneniaSoftware.WinUICore.OwnerDrawMenuItem) sender;
				Help.ShowHelp(this, CReturnPath.AppPath() + "\\Libraries\\" + mi.Text + ".chm", HelpNavigator.TableOfContents);
			} catch {
				ShowSourceError("Error opening help file.");
			}
		}
	}
}
