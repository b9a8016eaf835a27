using System.Drawing;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

namespace Dbasic.Tests
{
	public class EditorTests
	{
		static Document LoadDocument(string text)
		{
			Document doc = new Document();
			doc.LoadLanguageFromXml("B4P.xml", 0);
			doc.SpanIndicatorLayers.Add(new SpanIndicatorLayer("bp", 200));
			doc.SpanIndicatorLayers.Add(new SpanIndicatorLayer("Current statement", 300));
			doc.Text = text;
			return doc;
		}

		[Fact]
		public void ColoursKeywordsFromTheLanguageFile()
		{
			SyntaxEditor editor = new SyntaxEditor();
			editor.Font = new Font("Courier New", 10);
			editor.Size = new Size(300, 60);
			editor.Document = LoadDocument("total Msgbox");
			Bitmap bitmap = new Bitmap(300, 60);
			editor.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 60));
			// The plain word is drawn in black, the keyword after it in blue.
			int lastBlack = -1, firstBlue = int.MaxValue;
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
				{
					Color c = bitmap.GetPixel(x, y);
					if (c.R < 80 && c.G < 80 && c.B < 80)
						lastBlack = x;
					else if (c.B > 150 && c.R < 100 && c.G < 100 && x < firstBlue)
						firstBlue = x;
				}
			Assert.True(lastBlack > 0);
			Assert.True(firstBlue < bitmap.Width);
			Assert.True(lastBlack < firstBlue);
		}

		[Fact]
		public void BreakpointsFoundByLineAndRemoved()
		{
			Document doc = LoadDocument("Sub Globals\r\n\tDim total\r\nEnd Sub\r\nSub App_Start\r\n\ttotal = 1\r\nEnd Sub\r\n");
			doc.SpanIndicatorLayers[0].Add(new BreakpointSpanIndicator(), doc.Lines[1].StartOffset, doc.Lines[1].Length);
			doc.SpanIndicatorLayers[0].Add(new BreakpointSpanIndicator(), doc.Lines[4].TextRange);
			// A line typed above moves both breakpoints down with their text.
			SyntaxEditor editor = new SyntaxEditor();
			editor.Document = doc;
			editor.SelectedView.SelectedText = "'new\r\n";
			Assert.Single(doc.SpanIndicatorLayers["bp"].GetIndicatorsForTextRange(doc.Lines[2].TextRange));
			Assert.Empty(doc.SpanIndicatorLayers["bp"].GetIndicatorsForTextRange(doc.Lines[4].TextRange));
			SpanIndicator found = doc.SpanIndicatorLayers[0].GetIndicatorsForTextRange(doc.Lines[5].TextRange)[0];
			Assert.Equal(5, doc.Lines.IndexOf(found.TextRange.StartOffset));
			doc.SpanIndicatorLayers[0].Remove(found);
			Assert.Empty(doc.SpanIndicatorLayers[0].GetIndicatorsForTextRange(doc.Lines[5].TextRange));
			Assert.Equal(1, doc.SpanIndicatorLayers[0].Count);
		}

		[Fact]
		public void MemberListCompletesAWordCaseInsensitively()
		{
			SyntaxEditor editor = new SyntaxEditor();
			editor.Document = LoadDocument("Sub App_Start\r\n\tms");
			editor.Caret.Offset = editor.Document.Length;
			IntelliPromptMemberList list = editor.IntelliPrompt.MemberList;
			list.Clear();
			list.CaseSensitiveMatch = false;
			list.AddRange(new IntelliPromptMemberListItem[] {
				new IntelliPromptMemberListItem("total", 10, "Local variable"),
				new IntelliPromptMemberListItem("Msgbox ()", 3, "MSGBOX (String)<br/>Example", "Msgbox", "") });
			list.Add(new IntelliPromptMemberListItem("cMsgboxOK", 0, "Constant"));
			Assert.Equal(3, list.Count);
			list.CompleteWord(editor.Document.Length - 2, 2);
			Assert.Equal("Sub App_Start\r\n\tMsgbox", editor.Document.GetText(LineTerminator.CarriageReturnNewline));
			Assert.Equal(editor.Document.Length, editor.Caret.Offset);
		}
	}
}
