using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>
	/// The Compile menu's desktop item on a program with a sub with parameters, a loop, string
	/// functions and a designed form with a label, a table and a calendar.
	/// </summary>
	public class CompileTests
	{
		const string Code = "Sub Globals\n\tDim total\nEnd Sub\n\nSub App_Start\n\tTable1.AddCol(cString, \"Name\", 60)\n\tTable1.AddCol(cNumber, \"Qty\", 40)\n" +
			"\tTable1.AddRow(\"pen, red\", 3)\n\tTable1.SaveCSV(\"t.csv\", \",\", True)\n\tTable1.LoadCSV(\"t.csv\", \",\", True, False)\n" +
			"\tTable1.SaveXML(\"t.xml\")\n\tTable1.LoadXML(\"t.xml\")\n\tAddArrayList(\"al\")\n\tn = FileSearch(al, \"\", \"t.*\")\n\tFileCopy(\"t.csv\", \"t2.csv\", 0)\n\tAddHashtable(\"ht\")\n\tht.Add(\"k\", 1)\n\tCalendar1.Value = DateParse(\"05/17/2024\")\n\tForm1.Show\n\tFileOpen(c1, \"out.txt\", cWrite)\n" +
			"\tFor i = 1 To 5\n\t\ttotal = total + Square(i)\n\tNext\n\tFileWrite(c1, \"Total: \" & total)\n" +
			"\tLabel1.Text = Greet(\"World\", 2)\n\tFileWrite(c1, Label1.Text)\n" +
			"\tFileWrite(c1, StrToUpper(SubString(\"compiled\", 0, 4)) & StrLength(\"abc\") & StrIndexOf(\"hello\", \"l\", 0) & StrReplace(\"a-b\", \"-\", \"+\"))\n" +
			"\tFileWrite(c1, Table1.Cell(\"Name\", 1) & Table1.Cell(\"Qty\", 1) * 2 & Table1.RowCount & n & \" \" & Date(Calendar1.Value) & \" \" & ht.Contains(\"k\"))\n\tFileClose(c1)\n\tAppClose\nEnd Sub\n\nSub Square(x)\n\tReturn x * x\nEnd Sub\n\n" +
			"Sub Greet(name, n)\n\ts = \"\"\n\tFor j = 1 To n\n\t\ts = s & \"Hi \" & name & \". \"\n\tNext\n\tReturn s\nEnd Sub\n";
		const string Design = "Sub designer\r\naddform(Form1,\"Demo\",\"\",212,208,200)@\r\n" +
			"addlabel(form1,Label1,20,60,200,25,\"\",212,208,200,0,0,0,True,True,9)@\r\naddtable(form1,Table1,10,90,200,60,\"\",255,255,255,0,0,0,True,True,9)@\r\n" +
			"adddatetime(form1,Calendar1,10,160,120,20,\"dd/mm/yyyy\",255,255,255,0,0,0,True,True,9)@\r\nEnd Sub\r\n";

		[Fact]
		public void OptimizedDesktopCompileRunsAsTheInterpreterDoes()
		{
			string expected = BasicProgram.Run(Code, Design);
			string message = Compile(true);

			// Under Mono the framework folder is not found: the job stops after Class1.cs is written.
			Assert.Contains("Error compiling program.", message);
			string exe = CompileClass1("DESKTOP");

			Exec("mono", "\"" + exe + "\"", Path.GetDirectoryName(exe));
			Assert.Equal("Total: 55\nHi World. Hi World. \nCOMP32a+b\npen, red622 05/17/2024 true\n", expected.TrimStart('\uFEFF'));
			Assert.Equal(expected, File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "out.txt")));
		}

		[Fact]
		public void OptimizedCompilationEnablesDeviceQvga()
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			MenuItem optimized = (MenuItem)typeof(Form1).GetField("mnuOptimized", flags).GetValue(BasicProgram.Form1);
			MenuItem qvga = (MenuItem)typeof(Form1).GetField("mnuDQ", flags).GetValue(BasicProgram.Form1);
			bool[] enabled = new bool[2];
			BasicProgram.Form1.Invoke(new MethodInvoker(delegate
			{
				optimized.Checked = false;
				optimized.PerformClick();
				enabled[0] = qvga.Enabled;
				optimized.PerformClick();
				enabled[1] = qvga.Enabled;
			}));
			Assert.Equal(new bool[] { true, false }, enabled);
		}

		[DllImport("libc")]
		static extern int dup(int fd);
		[DllImport("libc")]
		static extern int dup2(int fd, int fd2);

		[Fact]
		public void NonOptimizedDesktopCompileEmbedsTheProgramDataAndRunsIt()
		{
			// Run After Compile ticked: the program started writes to this process's output, sent to a file meanwhile.
			string said = "", output = Path.GetTempFileName();
			BasicProgram.Form1.Invoke(new MethodInvoker(delegate { BasicProgram.Form1.mnuRunAfter.Checked = true; }));
			int stdout = dup(1);
			using (FileStream file = new FileStream(output, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
			{
				dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
				string message = Compile(false);
				for (int i = 0; i < 500 && !said.Contains("stand-in"); i++)
				{
					Thread.Sleep(20);
					said = File.ReadAllText(output);
				}
				dup2(stdout, 1);
				BasicProgram.Form1.Invoke(new MethodInvoker(delegate { BasicProgram.Form1.mnuRunAfter.Checked = false; }));
				Assert.Contains("Desktop executable compiled successfully.", message);
			}
			string exe = Path.Combine(CRunner.b4pDir, "prog.exe");
			Assert.True(File.Exists(exe + ".config"));
			byte[] data = null;
			BasicProgram.Form1.Invoke(new MethodInvoker(delegate
			{
				object mehader = typeof(Form1).GetField("CMehader", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(BasicProgram.Form1);
				data = ((MemoryStream)typeof(CMehader).GetMethod("Hidur3", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mehader, new object[] { true, false })).ToArray();
			}));
			Stream resource = Assembly.Load(File.ReadAllBytes(exe)).GetManifestResourceStream("B4PDesktop.n.b4p");
			byte[] embedded = new byte[resource.Length];
			resource.Read(embedded, 0, embedded.Length);
			// Hidur3's image, then the icon flag (0: none) and the padding to a multiple of 4.
			Assert.True(embedded.Length > data.Length);
			for (int i = 0; i < embedded.Length; i++)
				Assert.Equal(i < data.Length ? data[i] : 0, embedded[i]);
			Assert.Contains("Desktop runtime stand-in: " + embedded.Length + " bytes of program data.", said);
		}

		/// <summary>
		/// Compile > Smartphone, Optimized, on a program with an OpenDialog: the device has no open dialog, so
		/// the build adds its own. The program's Show opens it on a folder of a file, a folder and a file the
		/// filter leaves out; a folder is opened and left, and the file picked is handed back.
		/// </summary>
		[Fact]
		public void OptimizedSmartphoneCompileOpensTheDeviceFileDialog()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			File.WriteAllText(Path.Combine(folder, "a.txt"), "");
			File.WriteAllText(Path.Combine(folder, "b.log"), "");
			string message = Compile(true, "Sub App_Start\n\tOpenDialog1.File = \"" + folder + "/b.log\"\n\tIf OpenDialog1.Show = cOK Then Msgbox(OpenDialog1.File)\nEnd Sub\n",
				"Sub designer\r\naddform(Form1,\"Demo\",\"\",212,208,200)@\r\naddopendialog(form1,OpenDialog1,10,10,Text files|*.txt)@\r\nEnd Sub\r\n", "mnuS_Click");

			// Without the Compact Framework SDK the job stops after Class1.cs is written.
			Assert.Contains("Cannot locate .Net Compact Framework 2.0 files.", message);
			string exe = CompileClass1("DEVICE", "-resource:OpenNETCF.Windows.Forms.FileListDialog.resources", "-resource:OpenNETCF.Windows.Forms.FolderBrowserForm.resources",
				"-resource:B4PSP.Card.gif", "-resource:B4PSP.Device.gif", "-resource:B4PSP.Folder.gif");
			Thread program = new Thread(delegate() { Assembly.LoadFile(exe).EntryPoint.Invoke(null, new object[] { new string[0] }); });
			program.SetApartmentState(ApartmentState.STA);
			program.Start();
			Form dialog = EditingTests.OpenForm("FileListDialog", null);
			string items = "";
			dialog.Invoke(new MethodInvoker(delegate
			{
				ListView list = (ListView)dialog.Controls[0];
				foreach (ListViewItem item in list.Items)
					items += item.Text + " ";
				// Into sub/, up again with "..", then a.txt.
				foreach (int i in new int[] { 1, 0, 2 })
				{
					list.Items[i].Selected = true;
					dialog.Menu.MenuItems[0].PerformClick();
				}
			}));
			Assert.Equal(".. sub/ a.txt ", items);
			Assert.Equal(Path.Combine(folder, "a.txt"), BasicProgram.NextMessage());
			Assert.True(program.Join(30000));
		}

		/// <summary>
		/// Compiles with mcs, under the define given, the Class1.cs the last compile wrote with the output's Tzor
		/// sources that 1.rsp lists (and the arguments given) to prog.exe in out/ of the program's folder.
		/// </summary>
		static string CompileClass1(string define, params string[] arguments)
		{
			ArrayList sources = new ArrayList(new string[] { Path.Combine(Application.CommonAppDataPath, "Tzor", "Class1.cs"), "Other.cs", "CEnhancedForm.cs", "CEnhancedObject.cs", "CEnhancedTimer.cs" });
			sources.AddRange(CMesharsher.INSTANCE.htAddCode.Keys);
			sources.AddRange(arguments);
			string exe = Path.Combine(CRunner.b4pDir, "out", "prog.exe");
			Directory.CreateDirectory(Path.GetDirectoryName(exe));
			string framework = Path.GetDirectoryName(typeof(object).Assembly.Location) + "/";
			string references = "";
			foreach (string dll in new string[] { "mscorlib", "System", "System.Drawing", "System.Windows.Forms", "Microsoft.VisualBasic", "System.Xml", "System.Data" })
				references += " -r:" + framework + dll + ".dll";
			string output = Exec("mcs", "-noconfig -nostdlib" + references + " -target:winexe -define:" + define + " -out:\"" + exe + "\" \"" + string.Join("\" \"", (string[])sources.ToArray(typeof(string))) + "\"", Path.Combine(CReturnPath.AppPath(), "Tzor"));
			Assert.True(File.Exists(exe), output);
			return exe;
		}

		/// <summary>
		/// The program in Form1 (by default Code and Design), saved as prog.sbp in a fresh folder; then the Compile
		/// menu's item of that handler (Desktop by default), with the Optimized item as given, behind the registration
		/// check as it leaves Form1 when it passes. The offered file name is accepted in the save dialog. Returns the message shown at the end.
		/// </summary>
		static string Compile(bool optimized, string code = Code, string design = Design, string menu = "mnuW_Click")
		{
			Form1 form1 = BasicProgram.Form1;
			form1.Invoke(new MethodInvoker(delegate
			{
				BasicProgram.Call("NewFile");
				CCodePage page = (CCodePage)form1.htCodePages["main"];
				page.Text = code;
				page.pageDesignText = design;
				form1.RefreshControls(page);
				CRunner.b4pDir = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(CRunner.b4pDir);
				form1.fileName = Path.Combine(CRunner.b4pDir, "prog.sbp");
				// As Form1_Load does before the check.
				Directory.CreateDirectory(Path.Combine(Application.CommonAppDataPath, "Tzor"));
				form1.mebalbel = 3;
				((MenuItem)typeof(Form1).GetField("mnuOptimized", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form1)).Checked = optimized;
			}));
			bool done = false;
			string message = null;
			form1.BeginInvoke(new MethodInvoker(delegate
			{
				try
				{
					BasicProgram.Call(menu, null, EventArgs.Empty);
				}
				finally
				{
					done = true;
				}
			}));
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!done)
			{
				if (DateTime.Now > end)
					throw new TimeoutException("The compile did not end.");
				try
				{
					foreach (Form f in Application.OpenForms)
					{
						if (f.GetType().Name == "MessageBoxForm")
						{
							message = (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
							f.BeginInvoke(new MethodInvoker(f.Close));
						}
						else if (f.Text == "Save As")
							f.BeginInvoke(new MethodInvoker(delegate
							{
								foreach (Control c in f.Controls)
									if (c is Button && c.Text == "Save")
										((Button)c).PerformClick();
							}));
					}
				}
				catch (InvalidOperationException)
				{
				}
				Thread.Sleep(50);
			}
			return message;
		}

		static string Exec(string file, string arguments, string folder)
		{
			Process p = new Process();
			p.StartInfo.FileName = file;
			p.StartInfo.Arguments = arguments;
			p.StartInfo.WorkingDirectory = folder;
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardOutput = true;
			p.Start();
			string output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(30000), file + " did not end.");
			return output;
		}
	}
}
