// Stands in for the outside syntax-editor component: the view (layout, painting, hit testing, commands), written from 013_Dbasic's callers.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>The selection: StartOffset is where it was begun, EndOffset is the caret.</summary>
	public class Selection
	{
		EditorView view;
		int startOffset, endOffset;

		internal Selection(EditorView view)
		{
			this.view = view;
		}

		public int StartOffset { get { return startOffset; } set { startOffset = view.Clamp(value); view.editor.Invalidate(); } }

		public int EndOffset { get { return endOffset; } set { endOffset = view.Clamp(value); view.editor.Invalidate(); } }

		public int Length { get { return Math.Abs(endOffset - startOffset); } }
		internal int FirstOffset { get { return Math.Min(startOffset, endOffset); } }
		internal int LastOffset { get { return Math.Max(startOffset, endOffset); } }
	}

	public class Caret
	{
		EditorView view;

		internal Caret(EditorView view)
		{
			this.view = view;
		}

		/// <summary>Setting it drops the selection and scrolls the caret into view.</summary>
		public int Offset { get { return view.Selection.EndOffset; } set { view.MoveCaret(value, false); } }

		public Position DocumentPosition { get { return view.OffsetToPosition(Offset); } }
	}

	/// <summary>
	/// One line as shown: a document line, a wrapped part of one, or the first part of a line that
	/// starts a collapsed outlining node.
	/// </summary>
	internal class DisplayLine
	{
		internal int line, startOffset, endOffset;
		internal OutliningNode collapsedNode;

		internal DisplayLine(int line, int startOffset, int endOffset, OutliningNode collapsedNode)
		{
			this.line = line;
			this.startOffset = startOffset;
			this.endOffset = endOffset;
			this.collapsedNode = collapsedNode;
		}
	}

	public class EditorView
	{
		internal const int OutliningMarginWidth = 28;
		internal SyntaxEditor editor;
		Selection selection;
		ArrayList displayLines = new ArrayList();
		bool[] shownLines = new bool[0];
		Hashtable nodeStarts = new Hashtable();
		internal bool layoutDirty = true;
		internal float charWidth = 8;
		internal int lineHeight = 16;
		int maxColumns;
		int[] brackets;
		internal static readonly StringFormat format = CreateFormat();

		internal EditorView(SyntaxEditor editor)
		{
			this.editor = editor;
			selection = new Selection(this);
		}

		static StringFormat CreateFormat()
		{
			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			return format;
		}

		Document Document { get { return editor.Document; } }

		public Selection Selection { get { return selection; } }

		public DocumentLine CurrentDocumentLine { get { return Document.Lines[Document.LineOf(selection.EndOffset)]; } }

		public ArrayList DisplayLines { get { EnsureLayout(); return displayLines; } }

		public string SelectedText
		{
			get { return Document.Text.Substring(selection.FirstOffset, selection.Length); }
			set
			{
				int offset = selection.FirstOffset;
				Document.Replace(offset, selection.Length, value);
				MoveCaret(offset + Document.changeInserted, false);
			}
		}

		public SyntaxLanguage GetCurrentLanguageForContext()
		{
			return Document.Language;
		}

		public Position OffsetToPosition(int offset)
		{
			int line = Document.LineOf(offset);
			return new Position(line, offset - Document.LineStart(line));
		}

		public void CopyToClipboard()
		{
			if (selection.Length > 0)
				Clipboard.SetText(SelectedText.Replace("\n", "\r\n"));
		}

		public void CutToClipboard()
		{
			CopyToClipboard();
			SelectedText = "";
		}

		public void CutLineToClipboard()
		{
			int line = Document.LineOf(selection.EndOffset);
			selection.StartOffset = Document.LineStart(line);
			selection.EndOffset = line + 1 < Document.LineCount ? Document.LineStart(line + 1) : Document.Length;
			CutToClipboard();
		}

		public void PasteFromClipboard()
		{
			if (Clipboard.ContainsText())
				SelectedText = Clipboard.GetText();
		}

		/// <summary>Puts the prefix at the start of every selected line.</summary>
		public void CommentLines(string prefix)
		{
			int first, last;
			SelectedLines(out first, out last);
			for (int line = last; line >= first; line--)
				Document.Replace(Document.LineStart(line), 0, prefix);
			SelectLines(first, last);
		}

		/// <summary>Takes the prefix from every selected line that begins with it after its indent.</summary>
		public void UncommentLines(string prefix)
		{
			int first, last;
			SelectedLines(out first, out last);
			for (int line = last; line >= first; line--)
			{
				string text = Document.Lines[line].Text;
				int indent = text.Length - text.TrimStart(' ', '\t').Length;
				if (string.CompareOrdinal(text, indent, prefix, 0, prefix.Length) == 0)
					Document.Replace(Document.LineStart(line) + indent, prefix.Length, "");
			}
			SelectLines(first, last);
		}

		void SelectedLines(out int first, out int last)
		{
			first = Document.LineOf(selection.FirstOffset);
			last = Document.LineOf(selection.LastOffset);
			if (last > first && Document.LineStart(last) == selection.LastOffset)
				last--;
		}

		void SelectLines(int first, int last)
		{
			selection.StartOffset = Document.LineStart(first);
			selection.EndOffset = Document.LineEnd(last);
		}

		/// <summary>Scrolls the offset into view, expanding outlining nodes that hide it if asked.</summary>
		public void EnsureVisible(int offset, bool expandOutlining)
		{
			if (expandOutlining)
				Document.Outlining.EnsureVisible(new TextRange(offset, offset));
			EnsureLayout();
			int line = DisplayLineOf(offset);
			int visible = VisibleLines;
			if (line < editor.vScroll.Value)
				SetFirstLine(line);
			else if (line >= editor.vScroll.Value + visible)
				SetFirstLine(line - visible + 1);
			if (editor.hScroll.Visible)
			{
				int x = (int)(Column((DisplayLine)displayLines[line], offset) * charWidth);
				int width = editor.ClientSize.Width - editor.vScroll.Width - TextLeft;
				if (x < editor.hScroll.Value || x > editor.hScroll.Value + width - charWidth)
					editor.hScroll.Value = Math.Max(0, Math.Min(editor.hScroll.Maximum - editor.hScroll.LargeChange + 1, x - width / 2));
			}
			editor.Invalidate();
		}

		public void ScrollToCaret()
		{
			EnsureVisible(selection.EndOffset, false);
		}

		public void ScrollLineToVisibleMiddle()
		{
			EnsureLayout();
			SetFirstLine(DisplayLineOf(selection.EndOffset) - VisibleLines / 2);
		}

		/// <summary>Moves the caret to the next indicator of that name in the layer, from the top after the last.</summary>
		public void GotoNextSpanIndicator(SpanIndicatorLayer layer, string name)
		{
			GotoSpanIndicator(layer, name, 1);
		}

		/// <summary>Moves the caret to the previous indicator of that name in the layer, from the bottom before the first.</summary>
		public void GotoPreviousSpanIndicator(SpanIndicatorLayer layer, string name)
		{
			GotoSpanIndicator(layer, name, -1);
		}

		/// <summary>Offsets times direction: -1 turns "next" into "previous".</summary>
		void GotoSpanIndicator(SpanIndicatorLayer layer, string name, int direction)
		{
			SpanIndicator next = null, first = null;
			foreach (SpanIndicator indicator in layer)
			{
				if (indicator.Name != name)
					continue;
				int start = indicator.TextRange.StartOffset * direction;
				if (first == null || start < first.TextRange.StartOffset * direction)
					first = indicator;
				if (start > selection.EndOffset * direction && (next == null || start < next.TextRange.StartOffset * direction))
					next = indicator;
			}
			if (next == null)
				next = first;
			if (next != null)
			{
				MoveCaret(next.TextRange.StartOffset, false);
				EnsureVisible(next.TextRange.StartOffset, true);
			}
		}

		internal int Clamp(int offset)
		{
			return Math.Max(0, Math.Min(offset, Document.Length));
		}

		internal void MoveCaret(int offset, bool extend)
		{
			if (!extend)
				selection.StartOffset = offset;
			selection.EndOffset = offset;
			ScrollToCaret();
		}

		/// <summary>Keeps the selection on its text after an edit.</summary>
		internal void Shift()
		{
			selection.StartOffset = Document.Shift(selection.StartOffset);
			selection.EndOffset = Document.Shift(selection.EndOffset);
			layoutDirty = true;
		}

		// Layout

		internal void Measure()
		{
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
				charWidth = g.MeasureString("MMMMMMMMMM", editor.Font, PointF.Empty, format).Width / 10;
			lineHeight = editor.Font.Height;
			layoutDirty = true;
		}

		internal int NumbersWidth { get { return editor.LineNumberMarginVisible ? (int)(charWidth * (Document.LineCount.ToString().Length + 1)) + 4 : 0; } }

		internal int TextLeft { get { return NumbersWidth + OutliningMarginWidth + 4; } }

		int VisibleLines
		{
			get { return Math.Max(1, (editor.ClientSize.Height - (editor.hScroll.Visible ? editor.hScroll.Height : 0)) / lineHeight); }
		}

		internal void EnsureLayout()
		{
			if (!layoutDirty)
				return;
			layoutDirty = false;
			Document doc = Document;
			displayLines.Clear();
			shownLines = new bool[doc.LineCount];
			nodeStarts.Clear();
			maxColumns = 0;
			Hashtable collapsed = new Hashtable();
			CollectNodes(doc.Outlining.RootNode, collapsed, true);
			int wrapColumns = editor.WordWrap == WordWrapType.Word ? Math.Max(10, (int)((editor.ClientSize.Width - editor.vScroll.Width - TextLeft) / charWidth)) : int.MaxValue;
			for (int line = 0; line < doc.LineCount; line++)
			{
				shownLines[line] = true;
				OutliningNode node = (OutliningNode)collapsed[line];
				if (node != null)
				{
					displayLines.Add(new DisplayLine(line, doc.LineStart(line), node.startOffset, node));
					line = doc.LineOf(node.endOffset);
					continue;
				}
				int start = doc.LineStart(line), end = doc.LineEnd(line);
				while (true)
				{
					int breakAt = WrapPoint(start, end, wrapColumns);
					displayLines.Add(new DisplayLine(line, start, breakAt, null));
					maxColumns = Math.Max(maxColumns, Column((DisplayLine)displayLines[displayLines.Count - 1], breakAt));
					if (breakAt >= end)
						break;
					start = breakAt;
				}
			}
			int visible = VisibleLines;
			editor.hScroll.Visible = editor.WordWrap == WordWrapType.None;
			editor.hScroll.Maximum = (int)(maxColumns * charWidth) + TextLeft;
			editor.hScroll.LargeChange = Math.Max(1, editor.ClientSize.Width - editor.vScroll.Width);
			editor.vScroll.Maximum = Math.Max(0, displayLines.Count - 1);
			editor.vScroll.LargeChange = visible;
			SetFirstLine(editor.vScroll.Value);
		}

		/// <summary>Notes the line where each node starts, and the collapsed ones that are not inside another collapsed node.</summary>
		void CollectNodes(OutliningNode parent, Hashtable collapsed, bool top)
		{
			foreach (OutliningNode node in parent.nodes)
			{
				int line = Document.LineOf(node.startOffset);
				nodeStarts[line] = top ? (object)node : nodeStarts[line] != null ? nodeStarts[line] : node;
				if (!node.Expanded && collapsed[line] == null)
					collapsed[line] = node;
				else if (node.Expanded)
					CollectNodes(node, collapsed, false);
			}
		}

		/// <summary>Where a line part that starts at start must break to fit the columns: after a space if there is one.</summary>
		int WrapPoint(int start, int end, int columns)
		{
			string text = Document.Text;
			int column = 0, lastSpace = -1;
			for (int i = start; i < end; i++)
			{
				column = text[i] == '\t' ? (column / Document.TabSize + 1) * Document.TabSize : column + 1;
				if (column > columns && i > start)
					return lastSpace > start ? lastSpace : i;
				if (text[i] == ' ')
					lastSpace = i + 1;
			}
			return end;
		}

		internal void SetFirstLine(int line)
		{
			editor.vScroll.Value = Math.Max(0, Math.Min(line, editor.vScroll.Maximum - editor.vScroll.LargeChange + 1));
			editor.Invalidate();
		}

		internal bool IsLineShown(int line)
		{
			EnsureLayout();
			return shownLines[line];
		}

		int Column(DisplayLine displayLine, int offset)
		{
			string text = Document.Text;
			int column = 0;
			for (int i = displayLine.startOffset; i < offset && i < displayLine.endOffset; i++)
				column = text[i] == '\t' ? (column / Document.TabSize + 1) * Document.TabSize : column + 1;
			return column;
		}

		internal int DisplayLineOf(int offset)
		{
			int i = 0;
			while (i + 1 < displayLines.Count && ((DisplayLine)displayLines[i + 1]).startOffset <= offset)
				i++;
			return i;
		}

		/// <summary>The caret's place in client coordinates.</summary>
		internal Point OffsetToPoint(int offset)
		{
			EnsureLayout();
			int line = DisplayLineOf(offset);
			return new Point(TextLeft - ScrollX + (int)(Column((DisplayLine)displayLines[line], offset) * charWidth),
				(line - editor.vScroll.Value) * lineHeight);
		}

		int ScrollX { get { return editor.hScroll.Visible ? editor.hScroll.Value : 0; } }

		/// <summary>The offset on a line nearest to x (text-area pixels).</summary>
		int OffsetAt(DisplayLine displayLine, int x)
		{
			string text = Document.Text;
			int column = 0;
			for (int i = displayLine.startOffset; i < displayLine.endOffset; i++)
			{
				int next = text[i] == '\t' ? (column / Document.TabSize + 1) * Document.TabSize : column + 1;
				if ((column + next) * charWidth / 2 > x)
					return i;
				column = next;
			}
			return displayLine.endOffset;
		}

		internal int MoveVertically(int offset, int lines)
		{
			EnsureLayout();
			int line = DisplayLineOf(offset);
			int x = (int)(Column((DisplayLine)displayLines[line], offset) * charWidth);
			line = Math.Max(0, Math.Min(displayLines.Count - 1, line + lines));
			return OffsetAt((DisplayLine)displayLines[line], x);
		}

		internal DisplayLine DisplayLineAt(int offset)
		{
			EnsureLayout();
			return (DisplayLine)displayLines[DisplayLineOf(offset)];
		}

		internal SyntaxEditorHitTestResult HitTest(int x, int y)
		{
			EnsureLayout();
			SyntaxEditorHitTestResult hit = new SyntaxEditorHitTestResult();
			int numbersWidth = NumbersWidth;
			hit.target = x < numbersWidth ? SyntaxEditorHitTestTarget.LineNumberMargin :
				x < numbersWidth + OutliningMarginWidth ? SyntaxEditorHitTestTarget.OutliningMargin : SyntaxEditorHitTestTarget.TextArea;
			int index = Math.Max(0, editor.vScroll.Value + y / lineHeight);
			if (index >= displayLines.Count)
			{
				hit.offset = Document.Length;
				hit.editPosition = OffsetToPosition(hit.offset);
				return hit;
			}
			DisplayLine displayLine = (DisplayLine)displayLines[index];
			hit.offset = OffsetAt(displayLine, x - TextLeft + ScrollX);
			hit.documentLine = Document.Lines[displayLine.line];
			hit.editPosition = OffsetToPosition(hit.offset);
			hit.collapsedNode = displayLine.collapsedNode != null && hit.target == SyntaxEditorHitTestTarget.TextArea
				&& x - TextLeft + ScrollX >= Column(displayLine, displayLine.endOffset) * charWidth ? displayLine.collapsedNode : null;
			if (hit.target == SyntaxEditorHitTestTarget.OutliningMargin && x >= numbersWidth + 16 && displayLine.startOffset == Document.LineStart(displayLine.line))
				hit.outliningBoxNode = (OutliningNode)nodeStarts[displayLine.line];
			return hit;
		}

		// Painting

		internal void Paint(PaintEventArgs e)
		{
			EnsureLayout();
			Graphics g = e.Graphics;
			Document doc = Document;
			int numbersWidth = NumbersWidth, textLeft = TextLeft;
			int width = editor.ClientSize.Width;
			g.FillRectangle(SystemBrushes.Control, 0, 0, textLeft - 4, editor.ClientSize.Height);
			brackets = editor.BracketHighlightingVisible ? MatchingBrackets() : null;
			int first = editor.vScroll.Value;
			for (int i = first; i < displayLines.Count && (i - first) * lineHeight < editor.ClientSize.Height; i++)
			{
				DisplayLine displayLine = (DisplayLine)displayLines[i];
				int y = (i - first) * lineHeight;
				bool lineStart = displayLine.startOffset == doc.LineStart(displayLine.line);
				OutliningNode node = lineStart ? (OutliningNode)nodeStarts[displayLine.line] : null;
				if (node != null && node.parent.parent == null && editor.ContentDividersVisible && i > 0)
					g.DrawLine(Pens.LightGray, textLeft, y, width, y);
				g.SetClip(new Rectangle(textLeft - 4, 0, width, editor.ClientSize.Height));
				DrawText(g, displayLine.startOffset, displayLine.endOffset, textLeft - ScrollX, y, charWidth, false);
				if (displayLine.collapsedNode != null)
				{
					string caption = displayLine.collapsedNode.CollapsedText.Trim();
					float x = textLeft - ScrollX + Column(displayLine, displayLine.endOffset) * charWidth;
					g.DrawRectangle(Pens.Gray, x, y, caption.Length * charWidth + 2, lineHeight - 1);
					g.DrawString(caption, editor.Font, Brushes.Gray, x + 1, y, format);
				}
				g.ResetClip();
				if (!lineStart)
					continue;
				if (numbersWidth > 0)
					g.DrawString((displayLine.line + 1).ToString(), editor.Font, Brushes.Teal, numbersWidth - 4 - (displayLine.line + 1).ToString().Length * charWidth, y, format);
				foreach (SpanIndicatorLayer layer in doc.SpanIndicatorLayers)
					if (layer.Visible)
						foreach (SpanIndicator indicator in layer.GetIndicatorsForTextRange(doc.Lines[displayLine.line].TextRange))
							if (indicator.HasGlyph)
								indicator.DrawGlyph(e, new Rectangle(numbersWidth, y, 16, lineHeight));
				if (node != null)
				{
					Rectangle box = new Rectangle(numbersWidth + 17, y + (lineHeight - 9) / 2, 8, 8);
					g.FillRectangle(Brushes.White, box);
					g.DrawRectangle(Pens.Gray, box);
					g.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
					if (!node.Expanded)
						g.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
				}
			}
			if (editor.Focused)
			{
				Point caret = OffsetToPoint(selection.EndOffset);
				if (caret.X >= textLeft)
					g.FillRectangle(Brushes.Black, caret.X, caret.Y, 2, lineHeight);
			}
		}

		/// <summary>
		/// Draws text from start to end at x, y: keyword colours, then span indicators in layer
		/// order, then (on screen) matching brackets and the selection.
		/// </summary>
		internal void DrawText(Graphics g, int start, int end, float x, float y, float charWidth, bool printing)
		{
			Document doc = Document;
			int line = doc.LineOf(start), lineStart = doc.LineStart(line);
			int n = end - start;
			Color[] fore = new Color[n], back = new Color[n], underline = new Color[n];
			for (int k = 0; k < n; k++)
				fore[k] = editor.ForeColor;
			foreach (Token token in doc.Language.GetTokens(doc.Text.Substring(lineStart, doc.LineEnd(line) - lineStart)))
				for (int k = Math.Max(0, lineStart + token.startOffset - start); k < Math.Min(n, lineStart + token.endOffset - start); k++)
					fore[k] = token.group.style.ForeColor;
			foreach (SpanIndicatorLayer layer in doc.SpanIndicatorLayers)
				if (layer.Visible)
					foreach (SpanIndicator indicator in layer.GetIndicatorsForTextRange(new TextRange(start, end)))
						for (int k = Math.Max(0, indicator.TextRange.FirstOffset - start); k < Math.Min(n, indicator.TextRange.LastOffset - start); k++)
						{
							HighlightingStyleResolver resolver = new HighlightingStyleResolver(fore[k], back[k]);
							indicator.ApplyHighlightingStyleColors(resolver);
							indicator.ApplyHighlightingStyleAdornments(resolver);
							fore[k] = resolver.foreColor;
							back[k] = resolver.backColor;
							underline[k] = resolver.underlineColor;
						}
			if (!printing)
			{
				if (brackets != null)
					foreach (int bracket in brackets)
						if (bracket >= start && bracket < end)
							back[bracket - start] = Color.LightGray;
				for (int k = Math.Max(0, selection.FirstOffset - start); k < Math.Min(n, selection.LastOffset - start); k++)
				{
					fore[k] = SystemColors.HighlightText;
					back[k] = SystemColors.Highlight;
				}
			}
			string text = doc.Text;
			int column = 0;
			for (int k = 0; k < n; )
			{
				int runStart = k, runColumn = column;
				System.Text.StringBuilder run = new System.Text.StringBuilder();
				do
				{
					int next = text[start + k] == '\t' ? (column / doc.TabSize + 1) * doc.TabSize : column + 1;
					run.Append(text[start + k] == '\t' ? new string(' ', next - column) : text[start + k].ToString());
					column = next;
					k++;
				}
				while (k < n && fore[k] == fore[runStart] && back[k] == back[runStart] && underline[k] == underline[runStart]);
				RectangleF bounds = new RectangleF(x + runColumn * charWidth, y, (column - runColumn) * charWidth, editor.Font.GetHeight(g));
				if (!back[runStart].IsEmpty)
					using (Brush brush = new SolidBrush(back[runStart]))
						g.FillRectangle(brush, bounds);
				using (Brush brush = new SolidBrush(fore[runStart]))
					g.DrawString(run.ToString(), editor.Font, brush, bounds.Left, y, format);
				if (!underline[runStart].IsEmpty)
					using (Pen pen = new Pen(underline[runStart]))
						g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
			}
		}

		/// <summary>The bracket at the caret ('(' after it or ')' before it) and its partner, or null.</summary>
		int[] MatchingBrackets()
		{
			string text = Document.Text;
			int caret = selection.EndOffset;
			int start = caret < text.Length && text[caret] == '(' ? caret : caret > 0 && text[caret - 1] == ')' ? caret - 1 : -1;
			if (start == -1)
				return null;
			int step = text[start] == '(' ? 1 : -1, depth = 0;
			for (int i = start; i >= 0 && i < text.Length; i += step)
			{
				if (text[i] == '(')
					depth += step;
				else if (text[i] == ')')
					depth -= step;
				if (depth == 0)
					return new int[] { start, i };
			}
			return null;
		}
	}
}
