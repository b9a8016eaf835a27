using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The interpreter keeps its state in statics: one program at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dbasic.Tests
{
	/// <summary>
	/// Runs a BASIC program through Form1's own Run button. Form1 is built once, as Main does (not shown:
	/// no registration check), on a thread of its own that runs its message loop. The program's files
	/// (FileOpen) resolve in a fresh folder, CRunner.b4pDir.
	/// </summary>
	public static class BasicProgram
	{
		static Form1 form1;

		/// <summary>The one Form1 of the process (a second one would register CRunner's constants twice).</summary>
		public static Form1 Form1
		{
			get
			{
				if (form1 == null)
				{
					ManualResetEvent ready = new ManualResetEvent(false);
					Thread ui = new Thread(delegate()
					{
						form1 = new Form1();
						IntPtr handle = form1.Handle;
						ready.Set();
						Application.Run();
					});
					ui.IsBackground = true;
					ui.SetApartmentState(ApartmentState.STA);
					ui.Start();
					ready.WaitOne();
				}
				return form1;
			}
		}

		/// <summary>Runs the program to its end; returns the text of "out.txt" in its folder ("" if none).</summary>
		public static string Run(string code, string designText = null)
		{
			Start(code, designText);
			Wait(null);
			string file = Path.Combine(CRunner.b4pDir, "out.txt");
			return File.Exists(file) ? File.ReadAllText(file) : "";
		}

		/// <summary>Runs the program with these files of Libraries/ copied into its folder, the .dll ones included.</summary>
		public static string RunWithLibraries(string code, Action whileRunning, params string[] files)
		{
			Load(code);
			Form1.Invoke(new MethodInvoker(delegate
			{
				foreach (string file in files)
				{
					File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Libraries", file), Path.Combine(CRunner.b4pDir, file));
					if (file.EndsWith(".dll"))
						frmInclude.alDesktop.Add(file);
				}
				Call("button1_Click", null, EventArgs.Empty);
			}));
			Wait(whileRunning);
			string result = Path.Combine(CRunner.b4pDir, "out.txt");
			return File.Exists(result) ? File.ReadAllText(result) : "";
		}

		/// <summary>On Form1's thread: a new project, the code (and design text) in its main page, then Run.</summary>
		public static Form1 Start(string code, string designText = null)
		{
			Load(code, designText);
			Form1.Invoke(new MethodInvoker(delegate { Call("button1_Click", null, EventArgs.Empty); }));
			return form1;
		}

		/// <summary>On Form1's thread: a new project with the code (and design text) in its main page and a fresh folder.</summary>
		public static void Load(string code, string designText = null)
		{
			Messages.Clear();
			Form1.Invoke(new MethodInvoker(delegate
			{
				Call("NewFile");
				CCodePage page = (CCodePage)form1.htCodePages["main"];
				page.Text = code;
				if (designText != null)
					page.pageDesignText = designText;
				form1.RefreshControls(page);
				CRunner.b4pDir = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(CRunner.b4pDir);
			}));
		}

		/// <summary>Calls one of Form1's own (private) methods, e.g. a menu handler.</summary>
		public static object Call(string method, params object[] args)
		{
			return typeof(Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form1, args);
		}

		/// <summary>
		/// Answers the dialog that the next menu handler on Form1's thread shows: a frmGridSize gets the text
		/// and OK, a file dialog opens the file the test preset (text is then its button, "Open").
		/// </summary>
		public static void Answer(string text)
		{
			Form1.BeginInvoke(new MethodInvoker(delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is Dbasic.Other.frmGridSize)
					{
						foreach (Control control in form.Controls)
							if (control is TextBox)
								control.Text = text;
						((Button)form.AcceptButton).PerformClick();
					}
					else if (form.AcceptButton != null && form.AcceptButton.DialogResult == DialogResult.None)
						((Button)form.AcceptButton).PerformClick();
			}));
		}

		/// <summary>The texts of the message boxes closed since the last Load (or Start), in order.</summary>
		public static ArrayList Messages = new ArrayList();
		static Form lastBox;

		/// <summary>
		/// Waits until the program ends (30 s at most), calling whileRunning (if given) at each step.
		/// Message boxes (Msgbox, error dialogs) are closed as they appear, as if dismissed.
		/// </summary>
		public static void Wait(Action whileRunning)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (form1.DebugMode)
			{
				if (DateTime.Now > end)
				{
					// Stopped as the user would (else ended), so that the next test starts afresh.
					string message = form1.CRunner.errorMessage;
					form1.Invoke(new MethodInvoker(delegate { Call("mnuStop_Click", null, EventArgs.Empty); }));
					for (int i = 0; i < 250 && form1.DebugMode; i++)
					{
						CloseMessageBoxes();
						Thread.Sleep(20);
					}
					if (form1.DebugMode)
						form1.Invoke(new MethodInvoker(delegate { Call("EndProgram"); }));
					throw new TimeoutException("The program did not end. " + message);
				}
				CloseMessageBoxes();
				if (whileRunning != null)
					whileRunning();
				Thread.Sleep(20);
			}
		}

		/// <summary>Waits (30 s at most) for a message box, closes it and returns its text.</summary>
		public static string NextMessage()
		{
			int count = Messages.Count;
			for (int i = 0; i < 1500 && Messages.Count == count; i++)
			{
				CloseMessageBoxes();
				Thread.Sleep(20);
			}
			return Messages.Count > count ? (string)Messages[count] : null;
		}

		static void CloseMessageBoxes()
		{
			try
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == "MessageBoxForm")
					{
						if (f != lastBox)
							Messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
						lastBox = f;
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
			}
			catch (InvalidOperationException)
			{
			}
		}
	}
}
