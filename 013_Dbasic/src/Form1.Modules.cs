using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using Dbasic.Other;

namespace Dbasic
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		public static string MainName = "Main";
		public static string commandLineFile = "";
		public static bool needToSave = false;
		public static bool blnCheckUnassigned = false;
		public static bool blnIncludeKeywordsAutoComplete = false;
		public static string includedText = "";

		// Auto-complete reads these. SwitchTab points them at the current page's lists.
		public static ArrayList intellipromptControls = new ArrayList();
		public static ArrayList intellipromptSubs = new ArrayList();
		public static ArrayList intellipromptGlobals = new ArrayList();
		public static ArrayList intellipromptObjects = new ArrayList();
		public static Hashtable intelliLowerCaseGlobals = new Hashtable();
		// One item for each module, and the keywords of the language file.
		public static ArrayList intellipromptModules = new ArrayList();
		public static ArrayList intellpromptKeywords = new ArrayList();

		/// <summary>
		/// True while a program runs or compiles. Entering it reads the options and breakpoints
		/// the run uses and shows the watches panel; leaving it ends break mode.
		/// </summary>
		public bool DebugMode
		{
			get { return blnDebugMode; }
			set
			{
				// The program's thread leaves debug mode through EndProgram on the UI thread.
				if (!value && InvokeRequired)
				{
					BeginInvoke(doEndProgram);
					return;
				}
				blnDebugMode = value;
				if (value)
				{
					blnCheckUnassigned = mnuCheckUnassigned.Checked;
					LocateBreakPointsFromCodeMode();
				}
				else
					BreakMode = false;
				pnlDebug.Visible = value;
			}
		}

		public bool BreakMode
		{
			get { return blnBreakMode; }
			set { blnBreakMode = value; }
		}

		public string Status
		{
			get { return statusBarPanel2.Text; }
			set { statusBarPanel2.Text = value; }
		}

		public string IconFile
		{
			get { return iconFile; }
			set { iconFile = value; }
		}

		public static void ShowSourceError(string s, Exception e)
		{
			if (e != null)
				s += "\r\n" + e.Message;
			ShowSourceError(s);
		}

		/// <summary>
		/// Creates an empty module with its tree node and completion item. An accessible module
		/// gets a tab; with select it becomes the current page.
		/// </summary>
		public CCodePage CreateNewModule(string name, bool accessible, bool select)
		{
			CCodePage page = new CCodePage(name, this);
			htCodePages.Add(page.nameToLower, page);
			page.pageDesignText = "Sub designer\r\nEnd Sub\r\n";
			page.tree = new TreeNode(name, 51, 51);
			page.tree.Nodes.Add(new TreeNode("Subs", 15, 15));
			page.tree.Nodes.Add(new TreeNode("Controls", 30, 30));
			page.tree.Nodes.Add(new TreeNode("Objects", 30, 30));
			page.tree.Nodes.Add(new TreeNode("Global Variables", 11, 11));
			tvSubs.Nodes.Add(page.tree);
			intellipromptModules.Add(new IntelliPromptMemberListItem(name, 19, "Module"));
			if (accessible)
				page.MakeAccessible(tbc);
			if (select)
				SwitchTab(page);
			return page;
		}

		/// <summary>
		/// Loads the module file that SaveModule wrote as name.bas in the project folder.
		/// </summary>
		public void LoadExistingModule(string name, bool accessible, bool select)
		{
			using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, name + ".bas"), Encoding.UTF8))
			{
				CCodePage page = CreateNewModule(name, accessible, select);
				int count = int.Parse(sr.ReadLine(), CRunner.cul);
				for (int i = 0; i <= count; i++)
				{
					page.alForms.Add(sr.ReadLine());
				}
				count = int.Parse(sr.ReadLine(), CRunner.cul);
				for (int i = 0; i < count; i++)
				{
					string line = sr.ReadLine();
					int colon = line.IndexOf(':');
					AddUIObjects(line.Substring(0, colon), line.Substring(colon + 1), page);
				}
				string text = sr.ReadToEnd();
				int endOfDesign = text.IndexOf("@EndOfDesignText@");
				page.pageDesignText = text.Substring(0, endOfDesign);
				page.Text = text.Substring(endOfDesign + 19);
				RefreshControls(page);
				RefreshTreeViewObjects(page, false);
				RefreshTreeViewObjects(page, true);
			}
		}

		/// <summary>
		/// Writes a module the way SaveFile writes the main module: forms, objects, design text
		/// and code, without the project-wide lines.
		/// </summary>
		public void SaveModule(string path, CCodePage page)
		{
			using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
			{
				sw.WriteLine((page.alForms.Count - 1).ToString(CRunner.cul));
				foreach (string form in page.alForms)
				{
					sw.WriteLine(form);
				}
				sw.WriteLine(page.htObjects.Count.ToString(CRunner.cul));
				foreach (DictionaryEntry de in page.htObjects)
				{
					ObjectsUI obj = (ObjectsUI)de.Value;
					sw.WriteLine(obj.UpperCaseName + ":" + obj.className);
				}
				sw.Write(page.pageDesignText);
				sw.Write("@EndOfDesignText@\r\n");
				sw.Write(page.Text.Replace("\n", "\r\n"));
			}
		}

		public void AddUIObjects(string name, string className, CCodePage page)
		{
			ObjectsUI obj = new ObjectsUI();
			obj.className = className;
			obj.desc = (Hashtable)htObjectsDescs[className];
			obj.fields = (ArrayList)htObjectsFields[className];
			obj.UpperCaseName = name;
			page.htObjects[name.ToLower(CRunner.cul)] = obj;
			if (page == currentPage)
				RefreshObjectsMenu();
		}

		/// <summary>
		/// Rebuilds the page's "Objects" tree node, or with intelliprompt its completion list of
		/// objects.
		/// </summary>
		public void RefreshTreeViewObjects(CCodePage page, bool intelliprompt)
		{
			ArrayList al = new ArrayList();
			if (intelliprompt)
				page.intellipromptObjects.Clear();
			foreach (DictionaryEntry de in page.htObjects)
			{
				ObjectsUI obj = (ObjectsUI)de.Value;
				if (intelliprompt)
					page.intellipromptObjects.Add(new IntelliPromptMemberListItem(obj.UpperCaseName, 30, obj.className));
				else
					al.Add(obj.UpperCaseName + " : " + obj.className);
			}
			if (intelliprompt)
				return;
			page.tree.Nodes[2].Nodes.Clear();
			al.Sort(compare);
			foreach (string s in al)
			{
				page.tree.Nodes[2].Nodes.Add(new TreeNode(s, 30, 30));
			}
		}

		/// <summary>
		/// Reads the classes of the included desktop libraries, named as CRunner.LoadAssemblies
		/// names them, into the member lists and descriptions that objects use for auto-complete.
		/// </summary>
		public void LoadAssembliesDescription()
		{
			htObjectsDescs = new Hashtable();
			htObjectsFields = new Hashtable();
			mnuAddObject.MenuItems.Clear();
			BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
			foreach (string s in frmInclude.alDesktop)
			{
				if (Path.GetExtension(s).ToLower(CRunner.cul) != ".dll")
					continue;
				try
				{
					Assembly assembly = Assembly.LoadFrom(Path.Combine(CRunner.b4pDir, s));
					foreach (Type type in assembly.GetTypes())
					{
						if (type.Name.StartsWith("_"))
							continue;
						Hashtable desc = new Hashtable();
						ArrayList fields = new ArrayList();
						int n = 1;
						foreach (ConstructorInfo ci in type.GetConstructors(flags))
						{
							AddMethodDescription("New" + n.ToString(CRunner.cul), ci.GetParameters(), desc, fields);
							n++;
						}
						foreach (MethodInfo mi in type.GetMethods(flags))
						{
							if (mi.Name.StartsWith("get") || mi.Name.StartsWith("set") || mi.Name.StartsWith("add")
								|| mi.Name.StartsWith("remove") || mi.Name == "Dispose")
								continue;
							string name = mi.Name;
							// Overloads are numbered: name, name2, name3...
							if (desc.Contains(name.ToLower(CRunner.cul)))
							{
								int i;
								for (i = 2; i < 100; i++)
								{
									if (!desc.Contains((name + i.ToString(CRunner.cul)).ToLower(CRunner.cul)))
										break;
								}
								name += i.ToString(CRunner.cul);
							}
							AddMethodDescription(name, mi.GetParameters(), desc, fields);
						}
						foreach (PropertyInfo pi in type.GetProperties(flags))
						{
							string io = " [O]";
							if (pi.CanRead && pi.CanWrite)
								io = " [I/O]";
							else if (pi.CanWrite)
								io = " [I]";
							fields.Add(new SProperties(pi.Name + io, pi.Name.ToLower(CRunner.cul)));
						}
						foreach (FieldInfo fi in type.GetFields(flags))
						{
							fields.Add(new SProperties(fi.Name + (fi.IsInitOnly || fi.IsLiteral ? " [O]" : " [I/O]"), fi.Name.ToLower(CRunner.cul)));
						}
						htObjectsDescs[type.Name] = desc;
						htObjectsFields[type.Name] = fields;
						if (type.IsPublic)
							mnuAddObject.MenuItems.Add(new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem(type.Name, new EventHandler(mnuAddObjectItem_Click)));
					}
				}
				catch
				{
					// A library that cannot be read gives no descriptions.
				}
			}
			mnuAddObject.Enabled = mnuAddObject.MenuItems.Count > 0;
		}

		/// <summary>
		/// Add Object: a new object of the chosen class in the current module. The name offered is
		/// the one the designer gives a new control: the class name and the first free number.
		/// </summary>
		private void mnuAddObjectItem_Click(object sender, EventArgs e)
		{
			string className = ((MenuItem)sender).Text;
			int n = 1;
			while (currentPage.htObjects.Contains((className + n.ToString(CRunner.cul)).ToLower(CRunner.cul)))
				n++;
			if (new frmGridSize("Add Object", className + n.ToString(CRunner.cul), "Object name:").ShowDialog(this) == DialogResult.Cancel)
				return;
			AddUIObjects(frmGridSize.stringReturnValue, className, currentPage);
			RefreshTreeViewObjects(currentPage, false);
			RefreshTreeViewObjects(currentPage, true);
			needToSave = true;
		}

		private void mnuRemoveObjectItem_Click(object sender, EventArgs e)
		{
			currentPage.htObjects.Remove(((MenuItem)sender).Text.ToLower(CRunner.cul));
			RefreshTreeViewObjects(currentPage, false);
			RefreshTreeViewObjects(currentPage, true);
			RefreshObjectsMenu();
			needToSave = true;
		}

		/// <summary>
		/// Remove Object lists the objects of the current module.
		/// </summary>
		private void RefreshObjectsMenu()
		{
			mnuRemoveObject.MenuItems.Clear();
			foreach (DictionaryEntry de in currentPage.htObjects)
				mnuRemoveObject.MenuItems.Add(new QuaneniaSoftware.WinUICore.OwnerDrawMenuItem(((ObjectsUI)de.Value).UpperCaseName, new EventHandler(mnuRemoveObjectItem_Click)));
			mnuRemoveObject.Enabled = currentPage.htObjects.Count > 0;
		}

		/// <summary>
		/// Lists a method as "Name() [M]" when it takes parameters, else "Name [M]", and keeps
		/// "Name (Type name, ...)" as its description under the lower-cased name.
		/// </summary>
		private static void AddMethodDescription(string name, ParameterInfo[] parameters, Hashtable desc, ArrayList fields)
		{
			StringBuilder sb = new StringBuilder();
			foreach (ParameterInfo pi in parameters)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(pi.ParameterType.Name + " " + pi.Name);
			}
			desc[name.ToLower(CRunner.cul)] = name + " (" + sb.ToString() + ")";
			fields.Add(new SProperties(name + (parameters.Length > 0 ? "() [M]" : " [M]"), name.ToLower(CRunner.cul)));
		}

		/// <summary>
		/// Makes page the current page: its editor, document, completion lists and forms menu.
		/// A hidden module gets its tab back.
		/// </summary>
		public void SwitchTab(CCodePage page)
		{
			if (!page.IsAccessible)
				page.MakeAccessible(tbc);
			currentPage = page;
			textBox1 = page.textBox1;
			doc = page.doc;
			intellipromptControls = page.intellipromptControls;
			intellipromptSubs = page.intellipromptSubs;
			intellipromptGlobals = page.intellipromptGlobals;
			intellipromptObjects = page.intellipromptObjects;
			intelliLowerCaseGlobals = page.intelliLowerCaseGlobals;
			tbc.SelectedTab = page.tabPage;
			MenuFormRefresh();
			RefreshObjectsMenu();
		}

		private void tbc_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A tab is being added while MakeAccessible has not finished, or the tabs were cleared.
			myTabPage tab = (myTabPage)tbc.SelectedTab;
			if (tab != null && tab.father != currentPage && tab.father.IsAccessible)
				SwitchTab(tab.father);
		}

		private void tbc_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;
			for (int i = 0; i < tbc.TabCount; i++)
			{
				if (tbc.GetTabRect(i).Contains(e.X, e.Y))
				{
					tbc.SelectedIndex = i;
					ctxtMenuTabs.Show(tbc, new Point(e.X, e.Y));
					return;
				}
			}
		}

		private void mnuAddNewModule_Click(object sender, EventArgs e)
		{
			if (new frmGridSize("Add New Module", "", "Module name:").ShowDialog(this) == DialogResult.Cancel)
				return;
			CreateNewModule(frmGridSize.stringReturnValue, true, true);
			needToSave = true;
		}

		/// <summary>
		/// Renames the current module; the main module keeps its name, which the .sbp does not store.
		/// </summary>
		private void mnuChangeModuleName_Click(object sender, EventArgs e)
		{
			if (currentPage.name == MainName || new frmGridSize("Change Module Name", currentPage.name, "Module name:").ShowDialog(this) == DialogResult.Cancel)
				return;
			string name = frmGridSize.stringReturnValue;
			// A name that another module has is refused.
			CCodePage other = (CCodePage)htCodePages[name.ToLower(CRunner.cul)];
			if (other != null && other != currentPage)
				return;
			for (int i = 0; i < intellipromptModules.Count; i++)
				if (intellipromptModules[i].ToString() == currentPage.name)
					intellipromptModules[i] = new IntelliPromptMemberListItem(name, 19, "Module");
			htCodePages.Remove(currentPage.nameToLower);
			currentPage.name = name;
			currentPage.nameToLower = name.ToLower(CRunner.cul);
			htCodePages.Add(currentPage.nameToLower, currentPage);
			currentPage.tabPage.Text = name + "                     ";
			currentPage.tree.Text = name;
			needToSave = true;
		}

		/// <summary>
		/// Takes the current module's tab away (saved as a hidden module); its node in the sub tree
		/// brings it back.
		/// </summary>
		private void mnuHideModule_Click(object sender, EventArgs e)
		{
			currentPage.IsAccessible = false;
			tbc.TabPages.Remove(currentPage.tabPage);
			SwitchTab((CCodePage)htCodePages[MainName.ToLower(CRunner.cul)]);
			needToSave = true;
		}

		/// <summary>
		/// Loads a module file (as SaveModule writes it); one from another folder is first copied
		/// into the project folder, where LoadExistingModule and the project's save look for it.
		/// </summary>
		private void mnuAddExistingModule_Click(object sender, EventArgs e)
		{
			if (CRunner.b4pDir == "")
			{
				ShowSourceError("Please save source code first.");
				return;
			}
			openFileDialog1.Filter = "Module|*.bas";
			if (openFileDialog1.ShowDialog(this) == DialogResult.Cancel)
				return;
			string name = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
			string path = Path.Combine(CRunner.b4pDir, name + ".bas");
			if (Path.GetFullPath(openFileDialog1.FileName) != Path.GetFullPath(path))
				File.Copy(openFileDialog1.FileName, path, true);
			LoadExistingModule(name, true, true);
			needToSave = true;
		}

		/// <summary>Takes the current module out of the program; the main module stays.</summary>
		private void mnuRemoveModule_Click(object sender, EventArgs e)
		{
			CCodePage page = currentPage;
			if (page.name == MainName)
				return;
			htCodePages.Remove(page.nameToLower);
			tbc.TabPages.Remove(page.tabPage);
			tvSubs.Nodes.Remove(page.tree);
			for (int i = intellipromptModules.Count - 1; i >= 0; i--)
				if (intellipromptModules[i].ToString() == page.name)
					intellipromptModules.RemoveAt(i);
			SwitchTab((CCodePage)htCodePages[MainName.ToLower(CRunner.cul)]);
			needToSave = true;
		}

		/// <summary>The program's icon, saved in the .sbp and given to the compilers.</summary>
		private void mnuChooseIcon_Click(object sender, EventArgs e)
		{
			openFileDialog1.Filter = "Icon|*.ico";
			if (openFileDialog1.ShowDialog(this) == DialogResult.Cancel)
				return;
			IconFile = openFileDialog1.FileName;
			needToSave = true;
		}

		/// <summary>The arguments a run (args) and a program run after compiling get.</summary>
		private void mnuCommandLine_Click(object sender, EventArgs e)
		{
			if (new frmGridSize("Command Line", commandLine, "Arguments:").ShowDialog(this) == DialogResult.Cancel)
				return;
			commandLine = frmGridSize.stringReturnValue;
		}

		private void mnuGotoSub_Click(object sender, EventArgs e)
		{
			if (new frmGridSize("Go To Sub", "", "Sub name:").ShowDialog(this) == DialogResult.Cancel)
				return;
			JumpToSub(frmGridSize.stringReturnValue);
		}

		/// <summary>Bookmarks are kept on the page's MARK_KEY layer, one on a line, as breakpoints are on theirs.</summary>
		private void mnuAddBookmark_Click(object sender, EventArgs e)
		{
			int i = textBox1.Caret.DocumentPosition.Line;
			SpanIndicatorLayer marks = doc.SpanIndicatorLayers[CCodePage.MARK_KEY];
			if (marks.GetIndicatorsForTextRange(doc.Lines[i].TextRange).Length > 0 || doc.Lines[i].Length == 0)
				return;
			marks.Add(new BreakpointSpanIndicator("Bookmark", Color.Black, Color.Turquoise), doc.Lines[i].TextRange);
		}

		private void mnuRemoveBookmark_Click(object sender, EventArgs e)
		{
			SpanIndicatorLayer marks = doc.SpanIndicatorLayers[CCodePage.MARK_KEY];
			foreach (SpanIndicator si in marks.GetIndicatorsForTextRange(doc.Lines[textBox1.Caret.DocumentPosition.Line].TextRange))
				marks.Remove(si);
		}

		private void mnuRemoveAllBookmarks_Click(object sender, EventArgs e)
		{
			doc.SpanIndicatorLayers[CCodePage.MARK_KEY].Clear();
		}

		private void mnuNextBookmark_Click(object sender, EventArgs e)
		{
			textBox1.SelectedView.GotoNextSpanIndicator(doc.SpanIndicatorLayers[CCodePage.MARK_KEY], "Bookmark");
		}

		private void mnuPreviousBookmark_Click(object sender, EventArgs e)
		{
			textBox1.SelectedView.GotoPreviousSpanIndicator(doc.SpanIndicatorLayers[CCodePage.MARK_KEY], "Bookmark");
		}

		/// <summary>Expands or collapses the innermost outlining node (a sub, a block) at the caret.</summary>
		private void mnuToggleOutlining_Click(object sender, EventArgs e)
		{
			OutliningNode node = doc.Outlining.RootNode.NodeAt(textBox1.Caret.Offset);
			if (node != doc.Outlining.RootNode)
				node.Expanded = !node.Expanded;
		}

		private void mnuExapndAll_Click(object sender, EventArgs e)
		{
			doc.Outlining.RootNode.ExpandDescendants(true);
		}

		private void mnuCollapseAll_Click(object sender, EventArgs e)
		{
			doc.Outlining.RootNode.ExpandDescendants(false);
		}

		private void mnuTVSubsExpandAll_Click(object sender, EventArgs e)
		{
			tvSubs.ExpandAll();
		}

		private void mnuTVSubsCollapseAll_Click(object sender, EventArgs e)
		{
			tvSubs.CollapseAll();
		}

		/// <summary>Device QVGA is compiled optimized only.</summary>
		private void mnuOptimized_Click(object sender, EventArgs e)
		{
			cbbAutoSave_Click(sender, e);
			mnuDQ.Enabled = mnuOptimized.Checked;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Started by a click in the sub tree: the editor gets the focus once the click is over.
			timer1.Enabled = false;
			textBox1.Focus();
		}

		private void mnuAutoCaseCorrect_Click(object sender, EventArgs e)
		{
			mnuAutoCaseCorrect.Checked = !mnuAutoCaseCorrect.Checked;
			CCodePage.autoCaseCorrect = mnuAutoCaseCorrect.Checked;
			SendPropertyToPages(false, "AutoCaseCorrectEnabled", mnuAutoCaseCorrect.Checked);
		}

		private void mnuIncludeKeywordsAutoComplete_Click(object sender, EventArgs e)
		{
			mnuIncludeKeywordsAutoComplete.Checked = !mnuIncludeKeywordsAutoComplete.Checked;
			blnIncludeKeywordsAutoComplete = mnuIncludeKeywordsAutoComplete.Checked;
		}

		private void mnuRedo_Click(object sender, EventArgs e)
		{
			doc.UndoRedo.Redo();
		}

		/// <summary>Each toolbar button does what the menu item of the same name does.</summary>
		private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch (toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0: mnuNew_Click(sender, e); break;
				case 1: mnuOpenSource_Click(sender, e); break;
				case 2: mnuSave_Click(sender, e); break;
				case 3: mnuPrint_Click(sender, e); break;
				case 5: menuItemCut_Click(sender, e); break;
				case 6: menuItemCopy_Click(sender, e); break;
				case 7: menuItemPaste_Click(sender, e); break;
				case 9: menuItemUndo_Click(sender, e); break;
				case 10: mnuRedo_Click(sender, e); break;
				case 12: mnuComment_Click(sender, e); break;
				case 13: mnuUncomment_Click(sender, e); break;
				case 14: mnuReTab_Click(sender, e); break;
				case 16: mnuFind_Click(sender, e); break;
				case 18: button1_Click(sender, e); break;
				case 19: mnuPause_Click(sender, e); break;
				case 20: mnuStop_Click(sender, e); break;
				case 22: mnuStep_Click(sender, e); break;
				case 23: mnuStepOver_Click(sender, e); break;
				case 24: mnuStepOut_Click(sender, e); break;
				case 26: mnuBuild_Click(sender, e); break;
				case 27: mnuHelp_Click(sender, e); break;
			}
		}

		/// <summary>
		/// An exception that reaches the program's message loop ends the program, as an error
		/// in RunProgram does.
		/// </summary>
		private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			if (!CRunner.blnQuitFlag)
				MessageBox.Show(e.Exception.Message);
			CRunner.CloseProgram();
		}
	}
}
