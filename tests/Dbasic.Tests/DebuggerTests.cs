using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

namespace Dbasic.Tests
{
	public class DebuggerTests
	{
		const string Loop = "Sub Globals\n\tDim total\nEnd Sub\n\nSub App_Start\n\tFor i = 1 To 3\n\t\ttotal = total + i\n\tNext\nEnd Sub\n";

		[Fact]
		public void BreakpointInALoopStepOverContinueAndStop()
		{
			// A run whose Globals failed leaves breakpoints working.
			BasicProgram.Run("Sub Globals\n\tx = StrAt(\"ab\", 5)\nEnd Sub\n\nSub App_Start\nEnd Sub\n");
			Form1 form1 = BasicProgram.Form1;
			// A breakpoint on the loop body from the editor's context menu, the watch "i", then Run.
			form1.Invoke(new MethodInvoker(delegate
			{
				BasicProgram.Call("NewFile");
				form1.currentPage.Text = Loop;
				form1.textBox1.Caret.Offset = form1.doc.Lines[6].StartOffset;
				BasicProgram.Call("mnuAddBreak_Click", null, EventArgs.Empty);
				Field(form1, "txtVar1").Text = "i";
				BasicProgram.Call("button1_Click", null, EventArgs.Empty);
			}));
			Assert.Equal("\t\ttotal = total + i|1", WaitForBreak(form1));
			form1.Invoke(new MethodInvoker(delegate { BasicProgram.Call("mnuStepOver_Click", null, EventArgs.Empty); }));
			Assert.Equal("\tNext|1", WaitForBreak(form1));
			// Continue (Run again) stops at the breakpoint on the next round.
			form1.Invoke(new MethodInvoker(delegate { BasicProgram.Call("button1_Click", null, EventArgs.Empty); }));
			Assert.Equal("\t\ttotal = total + i|2", WaitForBreak(form1));
			// Without the breakpoint, continue runs to the end.
			form1.Invoke(new MethodInvoker(delegate
			{
				BasicProgram.Call("mnuRemoveBreak_Click", null, EventArgs.Empty);
				BasicProgram.Call("button1_Click", null, EventArgs.Empty);
			}));
			BasicProgram.Wait(null);
			Assert.Equal("6", form1.CRunner.globals.Reg["_main_total"]);

			// Stop ends a program paused at its breakpoint.
			form1.Invoke(new MethodInvoker(delegate
			{
				form1.textBox1.Caret.Offset = form1.doc.Lines[6].StartOffset;
				BasicProgram.Call("mnuAddBreak_Click", null, EventArgs.Empty);
				BasicProgram.Call("button1_Click", null, EventArgs.Empty);
			}));
			WaitForBreak(form1);
			form1.Invoke(new MethodInvoker(delegate { BasicProgram.Call("mnuStop_Click", null, EventArgs.Empty); }));
			BasicProgram.Wait(null);
		}

		static TextBox Field(Form1 form1, string name)
		{
			return (TextBox)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form1);
		}

		/// <summary>Once the run thread is suspended in break mode: the highlighted statement and the first watch's value.</summary>
		static string WaitForBreak(Form1 form1)
		{
			Thread run = (Thread)typeof(Form1).GetField("tdB4P", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form1);
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!form1.BreakMode || (run.ThreadState & ThreadState.Suspended) == 0)
			{
				if (DateTime.Now > end)
					throw new TimeoutException("The program did not pause.");
				Thread.Sleep(20);
			}
			string s = null;
			form1.Invoke(new MethodInvoker(delegate
			{
				foreach (SpanIndicator si in form1.doc.SpanIndicatorLayers["Current statement"])
					s = form1.currentPage.Text.Substring(si.TextRange.StartOffset, si.TextRange.EndOffset - si.TextRange.StartOffset) + "|" + Field(form1, "txtVal1").Text;
			}));
			return s;
		}
	}
}
