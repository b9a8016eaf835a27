/*
 * Tests for the BASIC interpreter, driven through BasicProgram. Each test builds program source,
 * and sometimes a designer script, then runs it. It then compares what the program wrote to
 * out.txt, or the message the IDE showed, with the expected text. Most tests go through RunMain,
 * which puts the body inside App_Start between opening and closing out.txt. IDE and form actions
 * are marshalled onto the form's thread with Invoke or BeginInvoke. Wait blocks the test until the
 * program has ended.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>Programs run through the Run button (BasicProgram); each writes what it found to out.txt.</summary>
	public class RunTests
	{
		// App_Start opens out.txt, runs body, closes it; more holds further subs.
		static string RunMain(string globals, string body, string more = "")
		{
			// Each line of globals and body must bring its own tab and "\n". FileWrite puts "\n"
			// after each value, so the expected strings end with one per write.
			return BasicProgram.Run("Sub Globals\n" + globals + "End Sub\n\nSub App_Start\n\tFileOpen(c1, \"out.txt\", cWrite)\n" + body +
				"\tFileClose(c1)\nEnd Sub\n" + more);
		}

		/// <summary>
		/// Callers append their controls' add lines, each ending "@\r\n", and then "End Sub\r\n".
		/// </summary>
		const string Form1Design = "Sub designer\r\naddform(Form1,\"Demo\",\"\",212,208,200)@\r\n";

		[Fact]
		public void ArithmeticStringAndMathFunctions()
		{
			// Worked values: (1 + 2) * 3 - 4 / 8 = 9 - 0.5 = 8.5. SubString("Hello", 1, 3) is
			// "ell", so the start is zero-based. StrIndexOf searches from index 3 and finds "n" at
			// 4. Round(Log(1000)) = 3 shows Log is base 10, and 1423 / 7 = 203.2857 formats as
			// 203.29.
			Assert.Equal("1 1024 8.5 -6\nABCell44a+bz\nabcadqq113A-1\n4 32.47 3 9 3 5 203.29\n1 3 true false false\n", RunMain("",
				"\tFileWrite(c1, 7 mod 3 & \" \" & 2 ^ 10 & \" \" & (1 + 2) * 3 - 4 / 8 & \" \" & -2 * 3)\n" +
				"\tFileWrite(c1, StrToUpper(\"abc\") & SubString(\"Hello\", 1, 3) & StrLength(\"four\") & StrIndexOf(\"banana\", \"n\", 3) & StrReplace(\"a-b\", \"-\", \"+\") & StrAt(\"xyz\", 2))\n" +
				"\tFileWrite(c1, StrInsert(\"ac\", 1, \"b\") & StrRemove(\"abcd\", 1, 2) & StrToLower(\"QQ\") & Asc(\"q\") & Chr(65) & StrCompare(\"a\", \"b\"))\n" +
				"\tFileWrite(c1, Sqrt(16) & \" \" & Round(32.467, 2) & \" \" & Int(3.7) & \" \" & Max(3, 9) & \" \" & Min(3, 9) & \" \" & Abs(-5) & \" \" & Format(1423 / 7, \"n2\"))\n" +
				"\tFileWrite(c1, Round(Sin(cPI / 2)) & \" \" & Round(Log(1000)) & \" \" & IsNumber(\"12.5\") & \" \" & IsDigit(\"a\") & \" \" & Not(true))\n"));
		}

		[Fact]
		public void CommandLineGivesTheProgramItsArgs()
		{
			// Answer supplies the reply to the prompt that the command-line menu opens. The quotes
			// group words, so args holds "-v" and "two words".
			BasicProgram.Form1.Invoke(new MethodInvoker(delegate
			{
				BasicProgram.Answer("-v \"two words\"");
				BasicProgram.Call("mnuCommandLine_Click", null, EventArgs.Empty);
			}));
			try
			{
				Assert.Equal("2 two words\n", RunMain("", "\tFileWrite(c1, ArrayLen(args()) & \" \" & args(1))\n"));
			}
			finally
			{
				// Clears the arguments so later runs get none.
				BasicProgram.Form1.commandLine = "";
			}
		}

		[Fact]
		public void ArraysAndAStructure()
		{
			// Dim a(3) gives 3 elements, a(0) to a(2), so ArrayLen is 3. m(0, 2) was never set and
			// prints empty, which gives "||". StrSplit replaces parts with 3 items, and parts(2)
			// is "z".
			Assert.Equal("01020||102 3 3\n5 10 Ann 30 3z\n", RunMain("\tDim a(3), m(2, 3)\n\tDim Type(x, y) pt\n\tDim Type(name, age) people(2)\n\tDim parts(0)\n",
				"\tFor i = 0 To 2\n\t\ta(i) = i * 10\n\t\tm(1, i) = i + 100\n\tNext\n" +
				"\tpt.x = 5\n\tpt.y = pt.x * 2\n\tpeople(1).name = \"Ann\"\n\tpeople(1).age = 30\n\tparts() = StrSplit(\"x,y,z\", \",\")\n" +
				"\tFileWrite(c1, a(0) & a(1) & a(2) & \"|\" & m(0, 2) & \"|\" & m(1, 2) & \" \" & ArrayLen(a()) & \" \" & ArrayLen(m(), 2))\n" +
				"\tFileWrite(c1, pt.x & \" \" & pt.y & \" \" & people(1).name & \" \" & people(1).age & \" \" & ArrayLen(parts()) & parts(2))\n"));
		}

		[Fact]
		public void SelectLoopsGotoAndErrorLabel()
		{
			// Select builds "a", "a", "b", "c" for i = 1 to 4. n goes 2, 4, 6, then down to 3. j
			// takes 10, 7, 4 and exits at 4, so r is "1074". Safe(0) calls StrAt("ab", 5), which
			// fails and jumps to failed, giving "caught".
			Assert.Equal("aabc 3 yes 3 1074 a caught\n", RunMain("",
				"\tFor i = 1 To 4\n\t\tSelect i\n\t\t\tCase 1, 2\n\t\t\t\ts = s & \"a\"\n\t\t\tCase 3\n\t\t\t\ts = s & \"b\"\n\t\t\tCase Else\n\t\t\t\ts = s & \"c\"\n\t\tEnd Select\n\tNext\n" +
				"\tn = 0\n\tDo While n < 5\n\t\tn = n + 2\n\tLoop\n\tDo\n\t\tn = n - 1\n\tLoop Until n <= 3\n" +
				"\tIf n = 3 AND s = \"aabc\" Then t = \"yes\" Else t = \"no\"\n" +
				"\tk = 0\nagain:\n\tk = k + 1\n\tIf k < 3 Then Goto again\n" +
				"\tFor j = 10 To 1 Step -3\n\t\tr = r & j\n\t\tIf j < 5 Then Exit\n\tNext\n" +
				"\tFileWrite(c1, s & \" \" & n & \" \" & t & \" \" & k & \" \" & r & \" \" & Safe(1) & \" \" & Safe(0))\n",
				"\nSub Safe(x)\n\tErrorLabel(failed)\n\tReturn StrAt(\"ab\", 5 * (1 - x))\nfailed:\n\tReturn \"caught\"\nEnd Sub\n"));
		}

		[Fact]
		public void FileKeywords()
		{
			// cAppend keeps "one" and "two", so FileRead gives "one". rest is "two\nthree\n",
			// which is 10 characters. FileSearch finds only sub\c.txt. The random file reads back
			// the 13.25 and the byte 200 written at offsets 0 and 20.
			string result = BasicProgram.Run("Sub Globals\nEnd Sub\n\nSub App_Start\n" +
				"\tFileOpen(c1, \"a.txt\", cWrite)\n\tFileWrite(c1, \"one\")\n\tFileWrite(c1, \"two\")\n\tFileClose(c1)\n" +
				"\tFileOpen(c1, \"a.txt\", cWrite, cAppend)\n\tFileWrite(c1, \"three\")\n\tFileClose(c1)\n" +
				"\tFileCopy(\"a.txt\", \"b.txt\")\n\tFileOpen(c2, \"b.txt\", cRead)\n\tfirst = FileRead(c2)\n\trest = FileReadToEnd(c2)\n\tFileClose(c2)\n" +
				"\tDirCreate(\"sub\")\n\tFileCopy(\"a.txt\", \"sub\\c.txt\")\n\tAddArrayList(\"al\")\n\tn = FileSearch(al, \"sub\", \"*.txt\")\n\tFileDel(\"a.txt\")\n" +
				"\tFileOpen(c3, \"r.dat\", cRandom)\n\tFilePut(c3, 0, False, 13.25)\n\tFilePutByte(c3, 20, 200)\n\tFileClose(c3)\n" +
				"\tFileOpen(c3, \"r.dat\", cRandom)\n\tv = FileGet(c3, 0)\n\tb = FileGetByte(c3, 20)\n\tFileClose(c3)\n" +
				"\tFileOpen(c1, \"out.txt\", cWrite)\n" +
				"\tFileWrite(c1, first & \"|\" & StrLength(rest) & \"|\" & FileExist(\"a.txt\") & \" \" & FileExist(\"b.txt\") & \" \" & DirExist(\"sub\") & \" \" & n & \" \" & FileName(al.Item(0)))\n" +
				"\tFileWrite(c1, v & \" \" & b & \" \" & FileSize(\"b.txt\"))\n\tFileClose(c1)\nEnd Sub\n");
			// b.txt holds a UTF-8 mark (3 bytes) and "one\ntwo\nthree\n".
			Assert.Equal("one|10|false true true 1 c.txt\n13.25 200 17\n", result);
		}

		[Fact]
		public void DateAndTimeKeywords()
		{
			// The formats use mm for months. DateAdd(d, 1, 0, 1) adds a year and a day: 28/02/2025
			// + 1 = 01/03/2025, as 2025 has no 29 February. Day of year: 31 + 28 = 59. TimeAdd:
			// 13:45:30 + 1:20:40 = 15:06:10.
			Assert.Equal("28/02/2024 01/03/2025 2024 2 28 59 Wednesday\n13:45:30 15:06:10 13 45 30\n", RunMain("",
				"\tDateFormat(\"dd/mm/yyyy\")\n\td = DateParse(\"28/02/2024\")\n\tTimeFormat(\"HH:mm:ss\")\n\tt = TimeParse(\"13:45:30\")\n" +
				"\tFileWrite(c1, Date(d) & \" \" & Date(DateAdd(d, 1, 0, 1)) & \" \" & DateYear(d) & \" \" & DateMonth(d) & \" \" & DateDay(d) & \" \" & DateDayOfYear(d) & \" \" & DateDayOfWeek(d))\n" +
				"\tFileWrite(c1, Time(t) & \" \" & Time(TimeAdd(t, 1, 20, 40)) & \" \" & TimeHour(t) & \" \" & TimeMinute(t) & \" \" & TimeSecond(t))\n"));
		}

		/// <summary>
		/// Worked values: Add(5, Twice(2)) = 5 + 4 = 9, times 2 is 18. Add's x = 100 leaves
		/// App_Start's x at 5. total is 1, then 2 after Globals calls Bump, then 3 after App_Start
		/// calls it. CallSub("Add", 1, 2) calls Add by name.
		/// </summary>
		[Fact]
		public void SubWithParametersAndReturn()
		{
			// Parameters and other locals stay in their sub; Globals' variables are shared.
			Assert.Equal("18 5 3 120 3\n", RunMain("\ttotal = 1\n\tBump\n",
				"\tx = 5\n\tr = Add(x, Twice(2)) * 2\n\tBump\n\tFileWrite(c1, r & \" \" & x & \" \" & total & \" \" & Fact(5) & \" \" & CallSub(\"Add\", 1, 2))\n",
				"\nSub Add(a, b)\n\tx = 100\n\tReturn a + b\nEnd Sub\n\nSub Twice(v)\n\tReturn v * 2\nEnd Sub\n\nSub Bump\n\ttotal = total + 1\nEnd Sub\n\n" +
				"Sub Fact(n)\n\tIf n <= 1 Then Return 1\n\tReturn n * Fact(n - 1)\nEnd Sub\n"));
		}

		[Fact]
		public void ButtonClickSubChangesALabel()
		{
			// Start does not wait for the program to end. App_Start sets n to 41, so one click
			// gives 42.
			Form1 form1 = BasicProgram.Start("Sub Globals\n\tDim n\nEnd Sub\n\nSub App_Start\n\tn = 41\n\tForm1.Show\nEnd Sub\n\nSub Button1_Click\n\tn = n + 1\n\tLabel1.Text = \"Clicked \" & n\nEnd Sub\n",
				Form1Design + "addbutton(form1,Button1,20,20,90,30,\"Compute\",212,208,200,0,0,0,True,True,9)@\r\n" +
				"addlabel(form1,Label1,20,60,200,25,\"\",212,208,200,0,0,0,True,True,9)@\r\nEnd Sub\r\n");
			// label also marks the click as done: the guard below returns early on any later call
			// once label is set.
			string label = null;
			// Once the form is shown: the click, on the form's thread, then the form is closed, which ends the program.
			BasicProgram.Wait(delegate
			{
				Form form = form1.CRunner.mainForm;
				// Skips this call until the program's form is shown and has a handle, because
				// Invoke needs the handle.
				if (form == null || !form.Visible || !form.IsHandleCreated || label != null)
					return;
				form.Invoke(new MethodInvoker(delegate
				{
					((Button)((WrapControl)form1.CRunner.htControls["_main_button1"]).control).PerformClick();
					// Controls are found under "_main_" plus the control's name in lower case.
					label = ((Control)((WrapControl)form1.CRunner.htControls["_main_label1"]).control).Text;
				}));
				form.BeginInvoke(new MethodInvoker(form.Close));
			});
			Assert.Equal("Clicked 42", label);
		}

		/// <summary>
		/// Setting pen's Qty to 5 and sorting by Qty DESC puts ink (12) in row 0 and pen (5) in row
		/// 1. SaveToNoFolder's error is caught by its ErrorLabel, so App_Start goes on. AppClose
		/// ends the program so Run can return.
		/// </summary>
		[Fact]
		public void TableFilledAndRead()
		{
			// Filled before the form is shown: Mono's DataGrid scrolling on a second GUI thread can wait forever on X.
			Assert.Equal("2 2 ink 5 Qty true\n", BasicProgram.Run("Sub Globals\nEnd Sub\n\nSub App_Start\n" +
				"\tTable1.AddCol(cString, \"Name\", 60)\n\tTable1.AddCol(cNumber, \"Qty\", 40)\n\tTable1.AddRow(\"pen\", 3)\n\tTable1.AddRow(\"ink\", 12)\n" +
				"\tTable1.Cell(\"Qty\", 0) = 5\n\tTable1.TableSort(\"Qty DESC\")\n\tSaveToNoFolder\n\tTable1.SaveXML(\"t.xml\")\n\tForm1.Show\n\tFileOpen(c1, \"out.txt\", cWrite)\n" +
				"\tFileWrite(c1, Table1.RowCount & \" \" & Table1.ColCount & \" \" & Table1.Cell(\"Name\", 0) & \" \" & Table1.Cell(\"Qty\", 1) & \" \" & Table1.ColName(1) & \" \" & FileExist(\"t.xml\"))\n" +
				"\tFileClose(c1)\n\tAppClose\nEnd Sub\n\nSub SaveToNoFolder\n\tErrorLabel(failed)\n\tTable1.SaveXML(\"none/t.xml\")\nfailed:\nEnd Sub\n",
				Form1Design + "addtable(form1,Table1,10,10,200,120,\"\",255,255,255,0,0,0,True,True,9)@\r\nEnd Sub\r\n"));
		}

		[Fact]
		public void EventAddedAtRunTimeRunsItsSub()
		{
			// AddEvent links Calendar1's ValueChanged to Changed. Setting Value runs Changed while
			// c1 is still open. The date is month first, as no DateFormat call comes before it.
			Assert.Equal("changed\n", BasicProgram.Run("Sub Globals\nEnd Sub\n\nSub App_Start\n\tFileOpen(c1, \"out.txt\", cWrite)\n" +
				"\tAddEvent(\"Calendar1\", \"ValueChanged\", \"Changed\")\n\tCalendar1.Value = DateParse(\"05/17/2024\")\n\tFileClose(c1)\nEnd Sub\n\n" +
				"Sub Changed\n\tFileWrite(c1, \"changed\")\nEnd Sub\n",
				Form1Design + "adddatetime(form1,Calendar1,10,10,120,20,\"dd/mm/yyyy\",255,255,255,0,0,0,True,True,9)@\r\nEnd Sub\r\n"));
			// The drop-down arrow, 7 by 4, sits 4 pixels from the right edge.
			using (EnhancedControls.CEnhancedDateTime calendar = new EnhancedControls.CEnhancedDateTime())
			using (Bitmap bitmap = new Bitmap(120, 20))
			{
				// Size must match the bitmap, or DrawToBitmap would draw the control at its
				// default size.
				calendar.Size = bitmap.Size;
				calendar.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
				// With width 120, the arrow spans x 109 to 115 (120 - 4 - 7 = 109), so x 112 is
				// its middle column.
				Assert.Equal(SystemColors.WindowFrame.ToArgb(), bitmap.GetPixel(112, 9).ToArgb());
			}
		}

		[Fact]
		public void ProgramInAnIncludedFile()
		{
			// Loads empty source, so the only code that runs comes from code.txt.
			BasicProgram.Load("");
			File.WriteAllText(Path.Combine(CRunner.b4pDir, "code.txt"), "Sub Globals\r\n\tn = 2\r\nEnd Sub\r\n\r\nSub App_Start\r\n" +
				"\tFileOpen(c1, \"out.txt\", cWrite)\r\n\tFileWrite(c1, \"included \" & n * 3)\r\n\tFileClose(c1)\r\nEnd Sub\r\n");
			BasicProgram.Form1.Invoke(new MethodInvoker(delegate
			{
				// Lists code.txt as an included file, then calls button1_Click on the form's
				// thread.
				frmInclude.alDesktop.Add("code.txt");
				BasicProgram.Call("button1_Click", null, EventArgs.Empty);
			}));
			// Waits for the included program to end before out.txt is read. 2 * 3 gives "included
			// 6".
			BasicProgram.Wait(null);
			Assert.Equal("included 6\n", File.ReadAllText(Path.Combine(CRunner.b4pDir, "out.txt")));
		}

		[Fact]
		public void RunTimeErrorShowsItsMessageAndStopsTheSub()
		{
			// Dim a(2) allows indices 0 and 1 only. a(5) stops App_Start, so "after" is never
			// written.
			string result = RunMain("\tDim a(2)\n", "\tFileWrite(c1, \"before\")\n\ta(5) = 1\n\tFileWrite(c1, \"after\")\n");
			Assert.Equal("before\n", result);
			Assert.Equal("An error occurred on sub main.app_start.\r\n\r\nLine number: 8\r\n\r\na(5) = 1\r\nError description: \r\n" +
				"Index has to be >= lower bound and <= upper bound of the array.\r\nContinue?", Assert.Single(BasicProgram.Messages));
		}

		[Fact]
		public void AddObjectBeforeAnyLibraryWasLoaded()
		{
			// A fresh IDE, in a domain of its own: no program with a library ran in it.
			AppDomain ide = AppDomain.CreateDomain("fresh IDE", null, AppDomain.CurrentDomain.SetupInformation);
			// DoCallBack runs RunAddObject inside the new domain. The message comes back through
			// the domain's data slot, since the test cannot read BasicProgram there directly.
			ide.DoCallBack(RunAddObject);
			Assert.Contains("Error description: \r\nClass name does not exist.", (string)ide.GetData("message"));
			// Unloading drops the fresh IDE and anything it loaded.
			AppDomain.Unload(ide);
		}

		static void RunAddObject()
		{
			BasicProgram.Run("Sub Globals\nEnd Sub\n\nSub App_Start\n\tAddObject(\"rx\", \"Regex\")\nEnd Sub\n");
			AppDomain.CurrentDomain.SetData("message", Assert.Single(BasicProgram.Messages));
		}

		[Fact]
		public void SyntaxCheck()
		{
			Assert.Equal("No errors found.", Build("Sub Globals\nEnd Sub\n\nSub App_Start\n\tx = (1 + 2) * 3\nEnd Sub\n"));
			Assert.Equal("Error compiling program.\r\nError description: Invalid number of parenthesis.\r\nOccurred on line: 6\r\nx = (1 + 2 * 3",
				Build("Sub Globals\nEnd Sub\n\nSub App_Start\n\tx = 1\n\tx = (1 + 2 * 3\nEnd Sub\n"));
		}

		static string Build(string code)
		{
			BasicProgram.Load(code);
			// BeginInvoke returns at once, so this thread can go on to NextMessage and read the
			// message the build shows.
			BasicProgram.Form1.BeginInvoke(new MethodInvoker(delegate { BasicProgram.Call("mnuBuild_Click", null, EventArgs.Empty); }));
			return BasicProgram.NextMessage();
		}
	}
}
