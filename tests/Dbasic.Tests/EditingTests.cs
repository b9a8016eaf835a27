/*
 * Drives the editor of the shared Form1 from the test thread and checks the resulting page text,
 * caret, sub tree and member list. Every touch of Form1 or its pages goes through UI, which blocks
 * on Form1.Invoke, and most tests start with NewPage, which opens a new project and sets its main
 * page's text. Handlers that show modal dialogs are started with BeginInvoke instead. That leaves
 * the test thread free to find the dialog with OpenForm, act on it, and then wait with EndInvoke.
 * The editor's protected key handlers and Form1's private fields are reached through reflection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuaneniaSoftware.Shared.UIHelpers;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>The editing aids of Form1 and its pages, on the one Form1 of the tests (BasicProgram.Form1).</summary>
	public class EditingTests
	{
		/// <summary>
		/// Three subs, Globals, Add and App_Start, in twelve newline-ended lines; the offsets and
		/// line counts below are taken in this exact text.
		/// </summary>
		const string Code = "Sub Globals\n\tDim total\nEnd Sub\n\nPublic Sub Add(a, b)\n\tReturn a + b\nEnd Sub\n\nSub App_Start\n\ttotal = Add(1, 2)\n\tMsgbox(total)\nEnd Sub\n";

		/// <summary>On Form1's thread: a new project with the code in its main page.</summary>
		static CCodePage NewPage(string code)
		{
			// Set inside the delegate; Invoke does not return until the delegate has run, so page
			// is assigned by the time it is returned.
			CCodePage page = null;
			UI(delegate
			{
				BasicProgram.Call("NewFile");
				page = BasicProgram.Form1.currentPage;
				page.Text = code;
			});
			return page;
		}

		static void UI(MethodInvoker action)
		{
			BasicProgram.Form1.Invoke(action);
		}

		/// <summary>Types characters into the page's editor as key presses.</summary>
		static void Type(CCodePage page, string keys)
		{
			// OnKeyPress is protected on Control, so it is called by reflection; each character
			// then goes through the editor's own key handling as if typed.
			MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (char c in keys)
				keyPress.Invoke(page.textBox1, new object[] { new KeyPressEventArgs(c) });
		}

		/// <summary>The entries the member list last showed (Form1 is not shown here, so neither is the list).</summary>
		static string[] MemberList(CCodePage page)
		{
			// The list is looked for among the editor's child controls; when none is there, an
			// empty array comes back.
			foreach (Control c in page.textBox1.Controls)
				if (c is ImageListBox)
				{
					string[] items = new string[((ImageListBox)c).Items.Count];
					for (int i = 0; i < items.Length; i++)
						items[i] = ((ImageListBox)c).Items[i].ToString();
					return items;
				}
			return new string[0];
		}

		/// <summary>Waits for a shown form of the type named (other than one already seen).</summary>
		internal static Form OpenForm(string typeName, Form seen)
		{
			Form found = null;
			while (found == null)
			{
				// Polls every 20 ms with no time limit. The last matching form in
				// Application.OpenForms wins, and passing the form already handled makes a second
				// call wait for the next one.
				Thread.Sleep(20);
				UI(delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f.GetType().Name == typeName && f.Visible && f != seen)
							found = f;
				});
			}
			return found;
		}

		/// <summary>Runs a handler on Form1's thread and answers the message boxes it shows, in order, with the buttons named.</summary>
		static void AnswerMessageBoxes(MethodInvoker action, params string[] buttons)
		{
			// BeginInvoke lets the handler block in its message boxes while this thread clicks
			// them; EndInvoke then waits for the handler to finish.
			IAsyncResult done = BasicProgram.Form1.BeginInvoke(action);
			Form box = null;
			foreach (string button in buttons)
			{
				box = OpenForm("MessageBoxForm", box);
				UI(delegate
				{
					// "&" is removed before comparing because it marks the mnemonic in a button's
					// text.
					foreach (Control c in box.Controls)
						if (c is Button && c.Text.Replace("&", "") == button)
							((Button)c).PerformClick();
				});
			}
			BasicProgram.Form1.EndInvoke(done);
		}

		[Fact]
		public void ToolbarCommentsUncommentsUndoesAndRedoes()
		{
			CCodePage page = NewPage(Code);
			Form1 form1 = BasicProgram.Form1;
			ToolBar toolBar1 = (ToolBar)typeof(Form1).GetField("toolBar1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form1);
			string commented = "'" + Code;
			UI(delegate
			{
				// With the caret on the first line, Comment puts a quote before it and Uncomment
				// takes it off. Undo brings the quote back and Redo removes it again, so the text
				// alternates between the two expected values.
				page.textBox1.Caret.Offset = 0;
				foreach (string text in new string[] { "Comment", "Uncomment", "Undo", "Redo" })
				{
					foreach (ToolBarButton button in toolBar1.Buttons)
						if (button.Text == text)
							BasicProgram.Call("toolBar1_ButtonClick", toolBar1, new ToolBarButtonClickEventArgs(button));
					Assert.Equal(text == "Comment" || text == "Undo" ? commented : Code, page.Text);
				}
			});
		}

		[Fact]
		public void MemberListAfterAFormOrModuleName()
		{
			CCodePage page = NewPage("Sub App_Start\n\t\nEnd Sub\n");
			UI(delegate
			{
				// Designer text declaring form Form1 with Button1 on it; RefreshControls is run on
				// the page after it is set, so the member list can know both names.
				page.pageDesignText = "Sub designer\r\naddform(Form1,\"Demo\",\"\",212,208,200)@\r\n" +
					"addbutton(form1,Button1,20,20,90,30,\"OK\",212,208,200,0,0,0,True,True,9)@\r\nEnd Sub\r\n";
				BasicProgram.Form1.RefreshControls(page);
				page.textBox1.Caret.Offset = "Sub App_Start\n\t".Length;
				Type(page, "Form1.");
			});
			// The form's own members.
			Assert.Contains("Show [M]", MemberList(page));
			Assert.Contains("Circle() [M]", MemberList(page));
			UI(delegate
			{
				// Main is the module's name; after its dot the list is expected to hold the
				// controls from the designer text.
				Type(page, "\rMain.");
			});
			// The module's controls.
			Assert.Contains("Form1", MemberList(page));
			Assert.Contains("Button1", MemberList(page));
		}

		[Fact]
		public void SubTreeListsTheSubsAndAClickJumpsToOne()
		{
			CCodePage page = NewPage(Code);
			// As the "GUI" thread does: the text is read on Form1's thread, parsed on another.
			UI(delegate { BasicProgram.Call("MethodFillText", page); });
			BasicProgram.Call("FillSubs", page);
			string[] subs = null;
			UI(delegate
			{
				subs = new string[page.tree.Nodes[0].Nodes.Count];
				for (int i = 0; i < subs.Length; i++)
					subs[i] = page.tree.Nodes[0].Nodes[i].Text;
				BasicProgram.Call("JumpToSub", "Add");
			});
			// The tree lists the subs sorted by name, not in source order. The description is
			// keyed by the lower-case name. JumpToSub puts the caret at the name in Add's
			// declaration rather than at Public.
			Assert.Equal(new string[] { "Add", "App_Start", "Globals" }, subs);
			Assert.Equal("Add (a,b)", page.htSubsDesc["add"]);
			Assert.Equal(Code.IndexOf("Add("), page.textBox1.Caret.Offset);
		}

		[Fact]
		public void SubTreeMenuCollapsesAndExpandsTheTree()
		{
			CCodePage page = NewPage(Code);
			bool[] expanded = new bool[2];
			UI(delegate
			{
				// Collapse all leaves the tree's root closed and Expand all opens it again;
				// IsExpanded is read after each call.
				BasicProgram.Call("mnuTVSubsCollapseAll_Click", null, EventArgs.Empty);
				expanded[0] = page.tree.IsExpanded;
				BasicProgram.Call("mnuTVSubsExpandAll_Click", null, EventArgs.Empty);
				expanded[1] = page.tree.IsExpanded;
			});
			Assert.Equal(new bool[] { false, true }, expanded);
		}

		[Fact]
		public void GoToSubMovesTheCaretToTheSub()
		{
			CCodePage page = NewPage(Code);
			UI(delegate
			{
				// The sub name is given to BasicProgram.Answer before the menu handler runs; the
				// caret is expected where App_Start first occurs, in its Sub line.
				BasicProgram.Answer("App_Start");
				BasicProgram.Call("mnuGotoSub_Click", null, EventArgs.Empty);
			});
			Assert.Equal(Code.IndexOf("App_Start"), page.textBox1.Caret.Offset);
		}

		/// <summary>Bookmarks on two lines (not on an empty one), visited in turn both ways, removed one and all.</summary>
		[Fact]
		public void BookmarksAreVisitedInTurnAndRemoved()
		{
			CCodePage page = NewPage(Code);
			int add = Code.IndexOf("Public"), start = Code.IndexOf("Sub App_Start");
			ArrayList visited = new ArrayList();
			int kept = 0, left = -1;
			UI(delegate
			{
				// Offsets of App_Start's Sub line, Add's Sub line and the empty line after
				// Globals; the empty line gets no bookmark, so two are kept.
				foreach (int offset in new int[] { start, add, Code.IndexOf("\n\n") + 1 })
				{
					page.textBox1.Caret.Offset = offset;
					BasicProgram.Call("mnuAddBookmark_Click", null, EventArgs.Empty);
				}
				kept = page.doc.SpanIndicatorLayers[CCodePage.MARK_KEY].Count;
				page.textBox1.Caret.Offset = 0;
				// From offset 0, Next goes to Add, then App_Start, then wraps to Add; Previous
				// goes back to App_Start.
				foreach (string item in new string[] { "Next", "Next", "Next", "Previous" })
				{
					BasicProgram.Call("mnu" + item + "Bookmark_Click", null, EventArgs.Empty);
					visited.Add(page.textBox1.Caret.Offset);
				}
				// Removing the bookmark at App_Start leaves only Add, so Next lands there.
				BasicProgram.Call("mnuRemoveBookmark_Click", null, EventArgs.Empty);
				BasicProgram.Call("mnuNextBookmark_Click", null, EventArgs.Empty);
				left = page.textBox1.Caret.Offset;
				BasicProgram.Call("mnuRemoveAllBookmarks_Click", null, EventArgs.Empty);
			});
			Assert.Equal(2, kept);
			Assert.Equal(new object[] { add, start, add, start }, visited.ToArray());
			Assert.Equal(add, left);
			Assert.Equal(0, page.doc.SpanIndicatorLayers[CCodePage.MARK_KEY].Count);
		}

		[Fact]
		public void OutliningTogglesTheSubAtTheCaretAndCollapsesAndExpandsAll()
		{
			CCodePage page = NewPage(Code);
			ArrayList lines = new ArrayList();
			UI(delegate
			{
				page.textBox1.Caret.Offset = Code.IndexOf("Return");
				// Toggling Add folds its three lines into one, 13 to 11, and expanding all gives
				// 13. Collapsing all folds Globals, Add and App_Start to one line each, 13 - 2 - 2
				// - 3 = 6. Toggling Add again opens its three lines, giving 8.
				foreach (string item in new string[] { "ToggleOutlining", "ExapndAll", "CollapseAll", "ToggleOutlining" })
				{
					BasicProgram.Call("mnu" + item + "_Click", null, EventArgs.Empty);
					lines.Add(page.textBox1.SelectedView.DisplayLines.Count);
				}
			});
			// 13 lines; the sub Add shows as one, then all, then each sub as one, then Add again in full.
			Assert.Equal(new object[] { 11, 13, 6, 8 }, lines.ToArray());
		}

		[Fact]
		public void ReplaceAllReplacesEveryHit()
		{
			// Hits do not overlap: "aaaa" holds two of "aa".
			CCodePage page = NewPage(Code + "'aaaa\n");
			Form1 form1 = BasicProgram.Form1;
			UI(delegate
			{
				// The search ignores case, as the expected text shows: "AA" matches "aa", so each
				// "aa" of the added comment line becomes "b".
				form1.mnuFind_Click(null, EventArgs.Empty);
				form1.frmFind.Controls["txtFind"].Text = "AA";
				form1.frmFind.Controls["txtReplace"].Text = "b";
			});
			// Replace All shows two message boxes, answered Yes and then OK.
			AnswerMessageBoxes(delegate { ((Button)form1.frmFind.Controls["btnReplaceAll"]).PerformClick(); }, "Yes", "OK");
			UI(delegate { form1.frmFind.Close(); });
			Assert.Equal(Code + "'bb\n", page.Text);
		}

		[Fact]
		public void FindNextSelectsTheHitsInTurnAndF3Repeats()
		{
			CCodePage page = NewPage(Code);
			Form1 form1 = BasicProgram.Form1;
			int first = -1, second = -1;
			UI(delegate
			{
				form1.mnuFind_Click(null, EventArgs.Empty);
				// From the top, nothing selected: the hit at the very start comes first.
				page.textBox1.Caret.Offset = 0;
				form1.frmFind.Controls["txtFind"].Text = "sub";
				((Button)form1.frmFind.Controls["btnFindNext"]).PerformClick();
				// The search runs from offset 0 and finds the Sub there. F3, sent as a key down,
				// repeats it and selects the next Sub, the one in End Sub after Globals.
				first = page.textBox1.SelectedView.Selection.StartOffset;
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page.textBox1, new object[] { new KeyEventArgs(Keys.F3) });
				second = page.textBox1.SelectedView.Selection.StartOffset;
				Assert.Equal("Sub", page.textBox1.SelectedView.SelectedText);
				form1.frmFind.Close();
			});
			Assert.Equal(0, first);
			Assert.Equal(Code.IndexOf("Sub", 1), second);
		}

		[Fact]
		public void PrintPreviewShowsThePagesText()
		{
			NewPage(Code);
			Form1 form1 = BasicProgram.Form1;
			// The preview dialog is modal, so its handler is begun asynchronously and the dialog
			// is found with OpenForm.
			IAsyncResult shown = form1.BeginInvoke(new MethodInvoker(delegate { BasicProgram.Call("mnuPrintPreview_Click", null, EventArgs.Empty); }));
			PrintPreviewDialog dialog = (PrintPreviewDialog)OpenForm("PrintPreviewDialog", null);
			int ink = 0;
			UI(delegate
			{
				// Printed again, as the dialog's Print button does: from the first line.
				PrintDocument document = dialog.Document;
				PreviewPrintController controller = new PreviewPrintController();
				document.PrintController = controller;
				document.Print();
				Bitmap page = new Bitmap(controller.GetPreviewPageInfo()[0].Image);
				// Every second pixel in each direction is sampled; more than 100 dark ones means
				// the page's text was printed.
				for (int x = 0; x < page.Width; x += 2)
					for (int y = 0; y < page.Height; y += 2)
						if (page.GetPixel(x, y).GetBrightness() < 0.5)
							ink++;
				dialog.Close();
			});
			form1.EndInvoke(shown);
			Assert.True(ink > 100);
		}
	}
}
