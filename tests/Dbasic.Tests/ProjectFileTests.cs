/*
 * These tests drive Form1's own open, save, module-menu, recent-file and INI methods by name
 * through BasicProgram.Call, and read its non-public controls and fields through reflection. Each
 * test writes its files to a fresh temp folder, then runs its steps inside On, which posts them to
 * Form1's thread and waits for them to finish. Project and Settings flatten the loaded state into
 * one string, so a round trip is checked with a single equality. Prompts are answered ahead of
 * time, by BasicProgram.Answer or by Click, which watches for the window from another thread. All
 * tests share one Form1 and its static fields, so a test puts back what it changes, such as
 * needToSave and the INI file.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>
	/// Project files and settings through Form1's own open, save, module, recent-file and INI code,
	/// on BasicProgram's Form1 (its thread runs the calls).
	/// </summary>
	public class ProjectFileTests
	{
		// Prog.sbp: Form1 designed in the main module, an object, includes, and Module1, whose
		// code and form are in Module1.bas beside it.
		const string Sbp = "version\r\n6.50\r\n0\r\nForm1\r\n238\r\n268\r\n\r\n1\r\nlib.txt\r\n1\r\nDevice.dll\r\n1\r\nSer:Serial\r\n1\r\nModule1\r\n1\r\n"
			+ "Sub designer\r\naddform(Form1,\"Demo\",\"\",212,208,200)@\r\naddbutton(form1,Button1,20,20,90,30,\"Go\",212,208,200,0,0,0,True,True,9)@\r\nEnd Sub\r\n"
			+ "@EndOfDesignText@\r\nSub Globals\r\nEnd Sub\r\n\r\nSub App_Start\r\n\tMsgbox(Module1.Twice(21))\r\nEnd Sub\r\n";
		/// <summary>
		/// Module1.bas holds one form, Form2, its design text, and the public Twice sub that
		/// App_Start in Prog.sbp calls.
		/// </summary>
		const string Bas = "0\r\nForm2\r\n0\r\nSub designer\r\naddform(Form2,\"Two\",\"\",212,208,200)@\r\nEnd Sub\r\n"
			+ "@EndOfDesignText@\r\nPublic Sub Twice(x)\r\n\tReturn x * 2\r\nEnd Sub\r\n";

		[Fact]
		public void TwoModuleProjectSavedUnderANewNameReopensTheSame()
		{
			string sbp = WriteProject();
			string copy = Path.Combine(NewFolder(), "Copy.sbp");
			string opened = null, reopened = null;
			On(delegate
			{
				Call("OpenFile", sbp);
				opened = Project();
				Call("SaveFile", copy);
				Call("OpenFile", copy);
				reopened = Project();
			});
			// Project prints each page as its name, whether it is shown, its forms and its
			// objects, then a newline and the design text followed by the code.
			Assert.Contains("Main True Form1 Ser:Serial\nSub designer\r\naddform(Form1,\"Demo\"", opened);
			// The module's code comes back with \n line ends while its design text keeps \r\n, and
			// it has no objects, so the name list is empty before the newline.
			Assert.Contains("Module1 True Form2 \nSub designer\r\naddform(Form2,\"Two\",\"\",212,208,200)@\r\nEnd Sub\r\nPublic Sub Twice(x)\n\tReturn x * 2\nEnd Sub\n", opened);
			// The includes come last, with desktop libraries first and device libraries after a
			// space.
			Assert.EndsWith("\nlib.txt Device.dll", opened);
			// Saving under a new name and opening that copy must give back exactly what the
			// original gave.
			Assert.Equal(opened, reopened);
		}

		[Fact]
		public void ModulesAddedAndRenamedFromTheMenuAreSavedAndReopened()
		{
			string sbp = Path.Combine(NewFolder(), "New.sbp");
			string code = null;
			On(delegate
			{
				Form1 form1 = BasicProgram.Form1;
				Call("NewFile");
				// The answer is queued before the menu call that asks for input, here the new
				// module's name.
				BasicProgram.Answer("Tools");
				Call("mnuAddNewModule_Click", null, EventArgs.Empty);
				form1.currentPage.Text = "Public Sub Twice(x)\n\tReturn x * 2\nEnd Sub\n";
				BasicProgram.Answer("Helpers");
				Call("mnuChangeModuleName_Click", null, EventArgs.Empty);
				Call("SaveFile", sbp);
				Call("OpenFile", sbp);
				// The page is looked up by the lower-case form of its new name, "Helpers".
				code = ((CCodePage)form1.htCodePages["helpers"]).Text;
			});
			Assert.Equal("Public Sub Twice(x)\n\tReturn x * 2\nEnd Sub\n", code);
		}

		[Fact]
		public void AnExistingModuleIsCopiedInAndARemovedOneIsNotSaved()
		{
			string module = Path.Combine(Path.GetDirectoryName(WriteProject()), "Module1.bas");
			string sbp = Path.Combine(NewFolder(), "New.sbp");
			string added = null;
			bool removed = false;
			On(delegate
			{
				Form1 form1 = BasicProgram.Form1;
				Call("NewFile");
				// b4pDir points at the new project's folder, which is where Module1.bas is checked
				// for afterwards.
				CRunner.b4pDir = Path.GetDirectoryName(sbp);
				((OpenFileDialog)Field("openFileDialog1")).FileName = module;
				BasicProgram.Answer("Open");
				Call("mnuAddExistingModule_Click", null, EventArgs.Empty);
				added = form1.currentPage.name + " " + form1.currentPage.alForms[0] + " " + form1.currentPage.Text;
				Call("mnuRemoveModule_Click", null, EventArgs.Empty);
				// Removing the module must clear it everywhere: the page table, the tab, the subs
				// tree and the autocomplete module list, leaving only Main.
				removed = form1.htCodePages.Count == 1 && form1.currentPage.name == "Main" && ((TabControl)Field("tbc")).TabCount == 1
					&& ((TreeView)Field("tvSubs")).Nodes.Count == 1 && Form1.intellipromptModules.Count == 1;
				Call("SaveFile", sbp);
			});
			Assert.Equal("Module1 Form2 Public Sub Twice(x)\n\tReturn x * 2\nEnd Sub\n", added);
			Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(sbp), "Module1.bas")));
			Assert.True(removed);
			Assert.DoesNotContain("Module1", File.ReadAllText(sbp));
		}

		[Fact]
		public void AChosenIconIsSavedWithTheProject()
		{
			string folder = NewFolder();
			string icon = Path.Combine(folder, "app.ico");
			// The icon file is created empty; the test checks only that its path is stored and
			// read back.
			File.WriteAllText(icon, "");
			string reopened = null;
			On(delegate
			{
				Call("NewFile");
				((OpenFileDialog)Field("openFileDialog1")).FileName = icon;
				BasicProgram.Answer("Open");
				Call("mnuChooseIcon_Click", null, EventArgs.Empty);
				Call("SaveFile", Path.Combine(folder, "New.sbp"));
				// NewFile clears the project first, so the IconFile read below can only come from
				// the saved file.
				Call("NewFile");
				Call("OpenFile", Path.Combine(folder, "New.sbp"));
				reopened = BasicProgram.Form1.IconFile;
			});
			Assert.Equal(icon, reopened);
		}

		[Fact]
		public void AHiddenModuleIsSavedHiddenAndComesBackWhenSwitchedTo()
		{
			string sbp = WriteProject();
			bool hiddenAfterReopen = false;
			int tabs = 0;
			On(delegate
			{
				Form1 form1 = BasicProgram.Form1;
				Call("OpenFile", sbp);
				// Switching to module1 first makes it the current page, so the hide command acts
				// on it.
				form1.SwitchTab((CCodePage)form1.htCodePages["module1"]);
				Call("mnuHideModule_Click", null, EventArgs.Empty);
				Call("SaveFile", sbp);
				Call("OpenFile", sbp);
				CCodePage module = (CCodePage)form1.htCodePages["module1"];
				// After reopening, the module must still be loaded in htCodePages but not shown,
				// with only Main's tab open.
				hiddenAfterReopen = !module.IsAccessible && ((TabControl)Field("tbc")).TabCount == 1;
				form1.SwitchTab(module);
				// Switching to the hidden module opens its tab again, so there are two.
				tabs = ((TabControl)Field("tbc")).TabCount;
			});
			Assert.True(hiddenAfterReopen);
			Assert.Equal(2, tabs);
		}

		[Fact]
		public void RecentFilesAreListedNewestFirstAndOpenWhenClicked()
		{
			string sbp = WriteProject();
			string copy = Path.Combine(NewFolder(), "Copy.sbp");
			string[] labels = new string[2];
			string reopened = null;
			On(delegate
			{
				Call("OpenFile", sbp);
				Call("SaveFile", copy);
				Menu.MenuItemCollection items = ((MenuItem)Field("mnuFile")).MenuItems;
				// The recent-file items start two places after mnuCompile in the File menu.
				int first = items.IndexOf((MenuItem)Field("mnuCompile")) + 2;
				labels[0] = items[first].Text;
				labels[1] = items[first + 1].Text;
				// The second item is the older Prog.sbp; clicking it must make it the open file.
				Call("mnuRecentFile_Click", items[first + 1], EventArgs.Empty);
				reopened = BasicProgram.Form1.fileName;
			});
			// Each label is the parent folder's name and the file name, and the file saved most
			// recently is listed first.
			Assert.Equal(Path.GetFileName(Path.GetDirectoryName(copy)) + "\\Copy.sbp", labels[0]);
			Assert.Equal(Path.GetFileName(Path.GetDirectoryName(sbp)) + "\\Prog.sbp", labels[1]);
			Assert.Equal(sbp, reopened);
		}

		[Fact]
		public void NewKeepsTheProgramWhenItsSaveAsIsCancelled()
		{
			string kept = null;
			On(delegate
			{
				Call("NewFile");
				BasicProgram.Form1.currentPage.Text = "Sub App_Start\nEnd Sub\n";
				// needToSave is set so that mnuNew_Click asks whether to save; the clicks below
				// are set up before that call blocks.
				Form1.needToSave = true;
				// Yes to "Do you want to save changes?", then Cancel in Save As.
				Click("Basic4ppc", "Yes");
				Click("Save As", "Cancel");
				Call("mnuNew_Click", null, EventArgs.Empty);
				kept = BasicProgram.Form1.currentPage.Text;
				// Reset so that later tests sharing Form1 get no save prompt.
				Form1.needToSave = false;
			});
			Assert.Equal("Sub App_Start\nEnd Sub\n", kept);
		}

		/// <summary>From another thread: once a window of that title is open, clicks its button of that caption.</summary>
		static void Click(string window, string button)
		{
			new Thread(delegate()
			{
				// Polls every 20 ms up to 1500 times, about the same 30 seconds that On waits.
				for (int i = 0; i < 1500; i++, Thread.Sleep(20))
					try
					{
						// OpenForms can change while it is being walked, which throws
						// InvalidOperationException; the catch drops that pass and the loop tries
						// again.
						foreach (Form form in Application.OpenForms)
							foreach (Control control in form.Controls)
								if (form.Text == window && control.Text == button)
								{
									// The click is posted to the form's own thread, and the
									// polling thread then ends.
									form.BeginInvoke(new MethodInvoker(((Button)control).PerformClick));
									return;
								}
					}
					catch (InvalidOperationException)
					{
					}
			}).Start();
		}

		[Fact]
		public void SettingsWrittenToTheIniFileAreReadBack()
		{
			// The INI file sits in the startup folder, so its contents are kept and then restored
			// or deleted in finally.
			string ini = Path.Combine(Application.StartupPath, "B4Pv6.ini");
			string kept = File.Exists(ini) ? File.ReadAllText(ini) : null;
			string saved = null, changed = null, loaded = null;
			try
			{
				On(delegate
				{
					// Adding a recent file makes sure the saved list is not empty.
					Call("AddRecentFile", WriteProject());
					saved = Settings();
					Call("SaveINI");
					// Every setting changed.
					CCodePage.Font = new System.Drawing.Font(CCodePage.Font.FontFamily, CCodePage.Font.Size + 3, CCodePage.Font.Bold ? System.Drawing.FontStyle.Regular : System.Drawing.FontStyle.Bold);
					CCodePage.tabSize = 9;
					foreach (string item in new string[] { "mnuWordWrap", "mnuAutoSave", "mnuCheckUnassigned", "mnuAutoCaseCorrect", "mnuRunAfter", "mnuOptimized", "mnuIncludeKeywordsAutoComplete" })
						((MenuItem)Field(item)).Checked = !((MenuItem)Field(item)).Checked;
					frmInclude.blnCopyLibraries = !frmInclude.blnCopyLibraries;
					((Control)Field("pnlTvSub")).Width += 40;
					((Control)Field("txtDesc")).Height += 30;
					((ArrayList)Field("recentFiles")).Clear();
					changed = Settings();
					Call("LoadINI");
					loaded = Settings();
				});
			}
			finally
			{
				if (kept == null)
					File.Delete(ini);
				else
					File.WriteAllText(ini, kept);
			}
			Assert.NotEqual(saved, changed);
			// LoadINI must undo every change, giving back the values present at SaveINI.
			Assert.Equal(saved, loaded);
		}

		static string Settings()
		{
			// Each setting is joined in a fixed order, so two snapshots compare equal only when
			// every value matches.
			string s = CCodePage.Font.FontFamily.Name + " " + CCodePage.Font.Size + " " + CCodePage.Font.Bold + " " + CCodePage.tabSize;
			foreach (string item in new string[] { "mnuWordWrap", "mnuAutoSave", "mnuCheckUnassigned", "mnuAutoCaseCorrect", "mnuRunAfter", "mnuOptimized", "mnuIncludeKeywordsAutoComplete" })
				s += " " + ((MenuItem)Field(item)).Checked;
			s += " " + frmInclude.blnCopyLibraries + " " + ((Control)Field("pnlTvSub")).Width + " " + ((Control)Field("txtDesc")).Height;
			foreach (string file in (ArrayList)Field("recentFiles"))
				s += " " + file;
			return s;
		}

		/// <summary>The pages (name, shown, forms, objects, design text, code) and the includes.</summary>
		static string Project()
		{
			ArrayList pages = new ArrayList();
			foreach (CCodePage page in BasicProgram.Form1.htCodePages.Values)
			{
				// Objects are appended as name:class with no separator between them.
				string s = page.name + " " + page.IsAccessible + " " + string.Join(",", (string[])page.alForms.ToArray(typeof(string))) + " ";
				foreach (ObjectsUI obj in page.htObjects.Values)
					s += obj.UpperCaseName + ":" + obj.className;
				pages.Add(s + "\n" + page.pageDesignText + page.Text);
			}
			// Sorting removes the unspecified enumeration order of the Hashtable, so two loads of
			// the same project give equal strings.
			pages.Sort();
			return string.Join("\n", (string[])pages.ToArray(typeof(string))) + "\n" + string.Join(",", (string[])frmInclude.alDesktop.ToArray(typeof(string)))
				+ " " + string.Join(",", (string[])frmInclude.alDevice.ToArray(typeof(string)));
		}

		/// <summary>Prog.sbp and Module1.bas in a new folder; returns the .sbp's path.</summary>
		static string WriteProject()
		{
			string folder = NewFolder();
			// The module file goes beside Prog.sbp, because the project lists Module1 by name and
			// its code lives in Module1.bas.
			File.WriteAllText(Path.Combine(folder, "Module1.bas"), Bas);
			File.WriteAllText(Path.Combine(folder, "Prog.sbp"), Sbp);
			return Path.Combine(folder, "Prog.sbp");
		}

		static string NewFolder()
		{
			// A GUID in "N" format gives every call its own folder, so the tests do not see each
			// other's files.
			string folder = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		static object Field(string name)
		{
			// The field may be public or non-public; a wrong name makes GetField return null, and
			// the GetValue call then throws.
			return typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(BasicProgram.Form1);
		}

		static void Call(string method, params object[] args)
		{
			BasicProgram.Call(method, args);
		}

		/// <summary>
		/// Runs code on Form1's thread. OpenFile pauses the sub-tree thread that Form1_Load starts;
		/// a stand-in thread takes its place here. A message box (an error) fails the test.
		/// </summary>
		static void On(MethodInvoker code)
		{
			Form1 form1 = BasicProgram.Form1;
			// If Form1_Load has not started the sub-tree thread, an idle background thread is
			// stored in tdGui once, so OpenFile has a thread to pause; being a background thread,
			// it does not keep the process alive.
			FieldInfo tdGui = typeof(Form1).GetField("tdGui", BindingFlags.Instance | BindingFlags.NonPublic);
			if (tdGui.GetValue(form1) == null)
			{
				Thread idle = new Thread(delegate() { while (true) Thread.Sleep(100); });
				idle.IsBackground = true;
				idle.Start();
				tdGui.SetValue(form1, idle);
			}
			IAsyncResult done = form1.BeginInvoke(code);
			// If Form1's thread is still busy after 30 seconds, most often stuck on a dialog, the
			// test fails with a timeout instead of hanging.
			if (!done.AsyncWaitHandle.WaitOne(30000))
				throw new TimeoutException("Form1 is blocked, e.g. by a message box.");
			form1.EndInvoke(done);
		}
	}
}
