/*
 * Includes library DLLs in BASIC programs and checks what each program writes to out.txt. Most go
 * through BasicProgram.RunWithLibraries, and one goes through the IDE's own Components dialog and
 * Add Object menu. Press and the polling loops stand in for the user at dialogs opened on Form1's
 * thread. The test thread keeps looking for a visible button with the wanted text and clicks it on
 * its form's thread. Tests that need a peer start one themselves, on a free loopback port. The
 * printer test watches a folder for the PDF the default printer writes.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>
	/// Each library DLL of Libraries/ included in a BASIC program, as the Components dialog includes it: copied
	/// into the project folder and named in frmInclude.alDesktop. The program writes what the library returned
	/// to out.txt.
	/// </summary>
	public class LibraryTests
	{
		/// <summary>
		/// Text placed between Head and Tail becomes App_Start's body, with out.txt open as c.
		/// </summary>
		const string Head = "Sub Globals\nEnd Sub\n\nSub App_Start\n\tFileOpen(c, \"out.txt\", cWrite)\n";
		const string Tail = "\tFileClose(c)\nEnd Sub\n";

		/// <summary>Clicks the button of that text on any open form (a library's dialog), as a user would.</summary>
		static void Press(string text)
		{
			try
			{
				// Enumerating Application.OpenForms while another thread opens or closes a form
				// throws InvalidOperationException; it is swallowed, and the callers poll again.
				foreach (Form f in Application.OpenForms)
					Press(f, f, text);
			}
			catch (InvalidOperationException)
			{
			}
		}

		static void Press(Form f, Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				Button b = c as Button;
				// Buttons are searched at any depth. A match is clicked through BeginInvoke, so
				// the click runs on the form's thread and this thread does not wait for whatever
				// it opens.
				if (b != null && b.Text == text && b.Visible)
					f.BeginInvoke(new MethodInvoker(b.PerformClick));
				Press(f, c, text);
			}
		}

		static int FreePort()
		{
			// Port 0 lets the system choose a free loopback port, read back before the listener is
			// stopped so the test can bind it.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>
		/// Tools > Components: Add (Desktop) picks Regex.dll in Libraries/; then Add Object > Regex keeps the name
		/// offered, Regex1, and a program uses that object without AddObject.
		/// </summary>
		[Fact]
		public void ComponentsDialogIncludesALibraryAndAddObjectDeclaresIt()
		{
			Form1 form1 = BasicProgram.Form1;
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			MenuItem addObject = (MenuItem)typeof(Form1).GetField("mnuAddObject", flags).GetValue(form1);
			MenuItem removeObject = (MenuItem)typeof(Form1).GetField("mnuRemoveObject", flags).GetValue(form1);
			bool closed = false;
			form1.Invoke(new MethodInvoker(delegate
			{
				BasicProgram.Call("NewFile");
				// A fresh project folder, so the copied Regex.dll and out.txt belong to this test
				// alone.
				CRunner.b4pDir = Path.Combine(Path.GetTempPath(), "dbasic-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(CRunner.b4pDir);
			}));
			// The Components dialog is modal, so it is begun with BeginInvoke, and closed is set
			// once it returns.
			form1.BeginInvoke(new MethodInvoker(delegate
			{
				BasicProgram.Call("mnuComponents_Click", null, EventArgs.Empty);
				closed = true;
			}));
			// Up to 500 rounds of 20 ms. At rounds 25, 75, 125 and so on, while Regex.dll is not
			// yet included, the dialog's file name is set and Add (Desktop) clicked. Open answers
			// the file dialog this raises, and OK closes the Components dialog once alDesktop
			// holds the DLL.
			for (int i = 0; i < 500 && !closed; i++)
			{
				Thread.Sleep(20);
				if (frmInclude.alDesktop.Contains("Regex.dll"))
					Press("OK");
				else if (i % 50 == 25)
					form1.BeginInvoke(new MethodInvoker(delegate
					{
						frmInclude dialog = null;
						foreach (Form f in Application.OpenForms)
							if (f is frmInclude)
								dialog = (frmInclude)f;
						((OpenFileDialog)typeof(frmInclude).GetField("openFileDialog1", flags).GetValue(dialog)).FileName = "Regex.dll";
						((Button)typeof(frmInclude).GetField("btnAddDesktop", flags).GetValue(dialog)).PerformClick();
					}));
				Press("Open");
			}
			Assert.True(File.Exists(Path.Combine(CRunner.b4pDir, "Regex.dll")));
			// Including the DLL fills Add Object with its two classes, Regex first.
			Assert.Equal("Regex Match", addObject.MenuItems[0].Text + " " + addObject.MenuItems[1].Text);
			form1.BeginInvoke(new MethodInvoker(addObject.MenuItems[0].PerformClick));
			// Clicking Regex asks for the object's name; OK is pressed, keeping the name offered,
			// until the page's htObjects holds it.
			for (int i = 0; i < 500 && form1.currentPage.htObjects.Count == 0; i++)
			{
				Thread.Sleep(20);
				Press("OK");
			}
			form1.Invoke(new MethodInvoker(delegate
			{
				form1.currentPage.Text = Head + "\tRegex1.New1(\"b+\")\n\tFileWrite(c, Regex1.Replace(\"abbbc\", \"-\"))\n" + Tail;
				BasicProgram.Call("button1_Click", null, EventArgs.Empty);
			}));
			BasicProgram.Wait(null);
			Assert.Equal("a-c\n", File.ReadAllText(Path.Combine(CRunner.b4pDir, "out.txt")));
			// Removing the object through the first item of the Remove menu leaves htObjects
			// empty.
			form1.Invoke(new MethodInvoker(removeObject.MenuItems[0].PerformClick));
			Assert.Empty(form1.currentPage.htObjects);
		}

		[Fact]
		public void RegexMatchesGroupsStepsAndReplaces()
		{
			string result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""rx"", ""Regex"")
	AddObject(""m"", ""Match"")
	rx.New1(""(\d+)-(\d+)"")
	FileWrite(c, rx.IsMatch(""a 12-34 b 5-6""))
	m.New1
	m.Value = rx.Match(""a 12-34 b 5-6"")
	FileWrite(c, m.GetGroup(2) & "" at "" & m.Index)
	m.Value = m.NextMatch
	FileWrite(c, m.String)
	FileWrite(c, rx.Replace(""a 12-34 b 5-6"", ""$2-$1""))
" + Tail, null, "Regex.dll");
			// The first match is 12-34 at index 2, with group 2 = 34. NextMatch gives 5-6, and
			// $2-$1 swaps each pair.
			Assert.Equal("true\n34 at 2\n5-6\na 34-12 b 6-5\n", result);
		}

		[Fact]
		public void DecimalComputesExactly()
		{
			string result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""op"", ""DecOperators"")
	AddObject(""n"", ""DecNumber"")
	op.New1
	n.New1
	n.Value = op.AddD(op.ParseD(""0.1""), op.ParseD(""0.2""))
	FileWrite(c, n.ToString)
	n.Value = op.DivD(op.FromDouble(1), op.ParseD(""3""))
	FileWrite(c, n.ToString & "" "" & n.ToString2(""F2""))
	n.Value = op.MulD(op.ParseD(""2.5""), op.SubD(op.ParseD(""4""), op.ParseD(""0.9"")))
	FileWrite(c, n.ToInt & "" "" & op.CompareD(n.Value, op.ParseD(""7.75"")))
" + Tail, null, "Decimal.dll");
			// 0.1 + 0.2 is exactly 0.3, and 1/3 shows 28 digits, with F2 giving 0.33. 2.5 * (4 -
			// 0.9) = 7.75, whose ToInt is 7, and CompareD with 7.75 gives 0.
			Assert.Equal("0.3\n0.3333333333333333333333333333 0.33\n7 0\n", result);
		}

		[Fact]
		public void HttpGetsAndPostsToALocalServer()
		{
			int port = FreePort();
			HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			Thread server = new Thread(delegate()
			{
				try
				{
					// Answers exactly two requests, the GET and the POST. Each reply echoes the
					// method, path, X-Test header and content type, followed by é, which is read
					// back as UTF-8. Exceptions, such as one from GetContext after the listener is
					// closed, are swallowed, so the background thread ends quietly.
					for (int i = 0; i < 2; i++)
					{
						HttpListenerContext context = http.GetContext();
						byte[] reply = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " "
							+ context.Request.Headers["X-Test"] + " " + context.Request.ContentType + " é");
						context.Response.OutputStream.Write(reply, 0, reply.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			});
			server.IsBackground = true;
			server.Start();
			string result;
			try
			{
				result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""req"", ""WebRequest"")
	AddObject(""res"", ""WebResponse"")
	res.New1
	req.New1(""http://127.0.0.1:" + port + @"/get"")
	req.AddHeader(""X-Test"", ""one"")
	res.Value = req.GetResponse
	FileWrite(c, res.GetString)
	res.Close
	req.New1(""http://127.0.0.1:" + port + @"/post"")
	req.Method = ""POST""
	req.ContentType = ""text/plain""
	req.ContentLength = 0
	req.AddHeader(""X-Test"", ""two"")
	res.Value = req.GetResponse
	FileWrite(c, res.GetString)
	res.Close
" + Tail, null, "HTTP.dll");
			}
			finally
			{
				// Closed in finally so the listener is released even when the program fails.
				http.Close();
			}
			// The GET sends no content type, hence two spaces before é.
			Assert.Equal("GET /get one  é\nPOST /post two text/plain é\n", result);
		}

		[Fact]
		public void NetworkClientConnectsToServer()
		{
			int port = FreePort();
			string result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""srv"", ""Server"")
	AddObject(""client"", ""Client"")
	AddObject(""peer"", ""Client"")
	srv.New2(""127.0.0.1"", " + port + @")
	srv.Start
	client.New1
	client.Connect(client.GetIP2(""localhost""), " + port + @")
	Sleep(200)
	FileWrite(c, srv.Pending)
	peer.New1
	peer.Value = srv.Accept
	FileWrite(c, peer.DataAvailable & "" "" & srv.Pending)
	peer.Close
	client.Close
	srv.Stop
" + Tail, null, "Network.dll");
			// After the connect and a 200 ms wait, one connection is pending. Once it is accepted
			// nothing is pending, and the peer has no data because nothing was sent.
			Assert.Equal("true\nfalse false\n", result);
		}

		[Fact]
		public void ImageLibDrawsOnTheFormItsForeLayerAndABitmap()
		{
			string result = BasicProgram.RunWithLibraries(Head + @"	AddForm(""frm"", ""Draw"")
	AddObject(""pen1"", ""Pen"")
	AddObject(""brush1"", ""Brush"")
	AddObject(""rect1"", ""Rectangle"")
	AddObject(""bmp"", ""Bitmap"")
	AddObject(""back"", ""Drawer"")
	AddObject(""fore"", ""Drawer"")
	AddObject(""onBitmap"", ""Drawer"")
	frm.Show
	frm.ForeLayer = true
	pen1.New1(cRed)
	brush1.New1(cBlue)
	rect1.New1
	rect1.X = 10
	rect1.Y = 10
	rect1.Width = 20
	rect1.Height = 20
	back.New1(""frm"", false)
	back.FillRectangle(brush1.Value, rect1.Value)
	fore.New1(""frm"", true)
	fore.DrawLine(pen1.Value, 0, 0, 5, 0)
	FileWrite(c, frm.GetPixel(15, 15) & "" "" & frm.GetPixel(2, 0) & "" "" & frm.FGetPixel(2, 0))
	bmp.New2(40, 40)
	onBitmap.New2(bmp.Value, B4PObject(5))
	onBitmap.FillRectangle(brush1.Value, rect1.Value)
	onBitmap.DrawRectangle2(pen1.Value, 0, 0, 39, 39)
	FileWrite(c, bmp.GetPixel1(15, 15) & "" "" & bmp.GetPixel1(0, 5) & "" "" & bmp.GetPixel1(5, 5))
	FileClose(c)
	AppClose
End Sub
", null, "ImageLib.dll");
			// The form gives three readings: inside the filled square, then the back layer and the
			// fore layer where the line was drawn. The bitmap gives three more: inside the fill,
			// on its outline, and at (5, 5), which was not drawn on.
			Assert.Equal("-16776961 -1 -65536\n-16776961 -65536 0\n", result);
		}

		[Fact]
		public void ImageLibExSavesABitmap()
		{
			// The path goes to GDI+ itself, outside Mono's path mapping: it is joined with "/", which Windows takes too.
			string result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""bmp"", ""Bitmap"")
	AddObject(""ex"", ""ImageLibEx"")
	bmp.New2(8, 4)
	ex.New1
	ex.SaveImage(bmp.Value, AppPath & ""/saved.png"")
	FileWrite(c, FileSize(""saved.png""))
" + Tail, null, "ImageLib.dll", "ImageLibEx.dll");
			// The size the program wrote must equal the size of saved.png on disk, and the file's
			// first two bytes must be BM.
			Assert.Equal("" + new FileInfo(Path.Combine(CRunner.b4pDir, "saved.png")).Length + "\n", result);
			Assert.Equal("BM", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(CRunner.b4pDir, "saved.png")), 0, 2));
		}

		[Fact]
		public void TabControlRaisesSelectionChangedInTheProgram()
		{
			string result = BasicProgram.RunWithLibraries(Head + @"	AddForm(""frm"", ""Tabs"")
	AddObject(""tabs"", ""TabControl"")
	frm.Show
	tabs.New1(""frm"", 5, 5, 200, 150)
	tabs.AddTabPage(""One"")
	tabs.AddTabPage(""Two"")
	AddButton(""frm"", ""btn"", 0, 0, 60, 20, ""Hi"")
	tabs.AddControl(""btn"", 1, 10, 12)
	tabs.SelectedIndex = 1
	FileWrite(c, tabs.PageCount & "" "" & btn.Left & "" "" & btn.Top)
	FileClose(c)
	AppClose
End Sub

Sub tabs_SelectionChanged
	FileWrite(c, ""selected "" & tabs.SelectedIndex & "" by "" & Sender)
End Sub
", null, "TabControl.dll");
			// Setting SelectedIndex = 1 raises tabs_SelectionChanged before the counts are
			// written, and EndsWith lets earlier lines come first. There are two pages, and btn
			// sits at 10, 12 where AddControl placed it.
			Assert.EndsWith("selected 1 by tabs\n2 10 12\n", result);
		}

		[Fact]
		public void DesktopOnlyDialogsAndPrinter()
		{
			// The printer is the machine's default one: CUPS-PDF (.ci/run) writes each job to ~/PDF.
			string pdfs = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			Directory.CreateDirectory(pdfs);
			// PDFs already in the folder are counted, so the loop below waits for a new one.
			int printed = Directory.GetFiles(pdfs, "*.pdf").Length;
			string program = Head + @"	AddObject(""colors"", ""ColorDialog"")
	AddObject(""ex"", ""ColorEx"")
	AddObject(""files"", ""OpenDialogEx"")
	AddObject(""pr"", ""Printer"")
	ex.New1
	colors.New1
	colors.Color = cGreen
	FileWrite(c, ex.GetColor(128, cRed) & "" "" & colors.Show & "" "" & colors.Color)
	files.New1
	files.InitialDirectory = AppPath
	files.File = ""out.txt""
	FileWrite(c, files.Show & "" "" & FileName(files.File))
	pr.New1
	s = """"
	For i = 1 To 80
		s = s & ""Line "" & i & crlf
	Next
	pr.PrintString(s)
	FileWrite(c, ""printed"")
" + Tail;
			// The delegate passed presses OK and Open, closing the colour and open dialogs the
			// program shows so their Show calls return.
			string result = BasicProgram.RunWithLibraries(program, delegate
			{
				Press("OK");
				Press("Open");
			}, "DesktopOnly.dll");
			Assert.Equal("-2130771968 1 -16743936\n1 out.txt\nprinted\n", result);
			// 80 lines of 10 point Arial take two pages.
			string pdf = "";
			// Up to 200 rounds of 100 ms, until the newest PDF by write time is read in full,
			// ending in %%EOF.
			for (int i = 0; i < 200 && !pdf.Contains("%%EOF"); i++)
			{
				Thread.Sleep(100);
				string[] files = Directory.GetFiles(pdfs, "*.pdf");
				if (files.Length > printed)
				{
					Array.Sort(files, delegate(string a, string b) { return File.GetLastWriteTime(a).CompareTo(File.GetLastWriteTime(b)); });
					pdf = File.ReadAllText(files[files.Length - 1], Encoding.ASCII);
				}
			}
			Assert.Contains("/Count 2", pdf);
		}

		[Fact]
		public void PhoneCallsNothingOnTheDesktop()
		{
			string result = BasicProgram.RunWithLibraries(Head + @"	AddObject(""ph"", ""Phone"")
	ph.New2
	ph.Call(""5551234"")
	FileWrite(c, ph.DLLVersion & "" ["" & ph.CurrentCallNumber & ""]"")
" + Tail + "\nSub ph_IncomingCall\nEnd Sub\n", null, "Phone.dll");
			// DLLVersion is 1.1 and the current call number is empty; the ph_IncomingCall sub is
			// added after Tail, outside App_Start.
			Assert.Equal("1.1 []\n", result);
		}

		/// <summary>Email.dll (016, with SMS) and Email2.dll (011) hold the same desktop classes, which keep nothing.</summary>
		[Theory]
		[InlineData("Email.dll", "3.1")]
		[InlineData("Email2.dll", "2")]
		public void EmailDesktopClassesKeepNothing(string dll, string version)
		{
			string result = BasicProgram.RunWithLibraries(Head + @"	AddForm(""frm"", ""Mail"")
	AddObject(""sender1"", ""EmailSender"")
	AddObject(""msg"", ""Message"")
	sender1.New1
	msg.New1
	msg.AddTo(""someone@example.com"")
	msg.Subject = ""Hello""
	sender1.Send(""frm"", """", msg.Value)
	FileWrite(c, sender1.DLLVersion & "" ["" & msg.Subject & ""] "" & sender1.GetAccounts)
" + Tail, null, dll);
			// The subject set is read back empty and GetAccounts prints as Array; only DLLVersion
			// tells the two DLLs apart.
			Assert.Equal("" + version + " [] Array\n", result);
		}
	}
}
