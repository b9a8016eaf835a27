// Stands in for the outside syntax-editor component: the text model, written from 013_Dbasic's callers.
using System;
using System.Collections;
using System.Xml;
using QuaneniaSoftware.SyntaxEditor.Addons.Dynamic;

namespace QuaneniaSoftware.SyntaxEditor
{
	public enum LineTerminator
	{
		CarriageReturnNewline,
		LineFeed
	}

	public struct TextRange
	{
		int startOffset;
		int endOffset;

		public TextRange(int startOffset, int endOffset)
		{
			this.startOffset = startOffset;
			this.endOffset = endOffset;
		}

		public int StartOffset { get { return startOffset; } }
		public int EndOffset { get { return endOffset; } }
		public int FirstOffset { get { return Math.Min(startOffset, endOffset); } }
		internal int LastOffset { get { return Math.Max(startOffset, endOffset); } }
	}

	public class Position
	{
		int line;
		int character;

		internal Position(int line, int character)
		{
			this.line = line;
			this.character = character;
		}

		public int Line { get { return line; } }
		public int Character { get { return character; } }
	}

	/// <summary>
	/// The text, always held with LF line ends so that offsets agree with GetText(LineTerminator.LineFeed).
	/// </summary>
	public class Document
	{
		string text = "";
		ArrayList lineStarts = new ArrayList();
		int tabSize = 4;
		bool autoCaseCorrectEnabled;
		SyntaxLanguage language = new SyntaxLanguage();
		DocumentLineCollection lines;
		SpanIndicatorLayerCollection spanIndicatorLayers;
		DocumentOutlining outlining;
		UndoRedo undoRedo;
		ArrayList lineIndicators = new ArrayList();

		// The last change, read by the views to move their caret and selection.
		internal int changeOffset, changeRemoved, changeInserted;
		internal event EventHandler TextChanged;
		internal event EventHandler Invalidated;

		public Document()
		{
			lineStarts.Add(0);
			lines = new DocumentLineCollection(this);
			spanIndicatorLayers = new SpanIndicatorLayerCollection(this);
			outlining = new DocumentOutlining(this);
			undoRedo = new UndoRedo(this);
		}

		public string Text { get { return text; } set { Replace(0, text.Length, value); } }

		public int Length { get { return text.Length; } }

		public string GetText(LineTerminator lineTerminator)
		{
			return lineTerminator == LineTerminator.LineFeed ? text : text.Replace("\n", "\r\n");
		}

		public void AppendText(string text)
		{
			Replace(this.text.Length, 0, text);
		}

		public TextStream GetTextStream(int offset)
		{
			return new TextStream(this, offset);
		}

		public int TabSize { get { return tabSize; } set { tabSize = value; OnInvalidated(); } }

		public bool AutoCaseCorrectEnabled { get { return autoCaseCorrectEnabled; } set { autoCaseCorrectEnabled = value; } }

		public SyntaxLanguage Language { get { return language; } set { language = value; outlining.dirty = true; OnInvalidated(); } }

		public DocumentLineCollection Lines { get { return lines; } }
		public SpanIndicatorLayerCollection SpanIndicatorLayers { get { return spanIndicatorLayers; } }
		public DocumentOutlining Outlining { get { return outlining; } }
		public UndoRedo UndoRedo { get { return undoRedo; } }
		public ArrayList LineIndicators { get { return lineIndicators; } }

		/// <summary>
		/// Reads a language file (B4P.xml) and makes it the document's language. The file names
		/// the language class in its Type attribute; the encryption key is unused (plain files).
		/// </summary>
		public void LoadLanguageFromXml(string path, int encryptionKey)
		{
			XmlDocument xml = new XmlDocument();
			xml.Load(path);
			Type type = Type.GetType(xml.DocumentElement.GetAttribute("Type"));
			SyntaxLanguage lang = (SyntaxLanguage)Activator.CreateInstance(type != null ? type : typeof(DynamicOutliningSyntaxLanguage));
			lang.Load(xml.DocumentElement);
			Language = lang;
		}

		/// <summary>
		/// The one edit: replaces length characters at offset, moving indicators, outlining,
		/// caret and selection with the text.
		/// </summary>
		internal void Replace(int offset, int length, string newText)
		{
			if (length == 0 && newText.Length == 0)
				return;
			newText = newText.Replace("\r\n", "\n").Replace("\r", "\n");
			undoRedo.Record(offset, text.Substring(offset, length), newText);
			text = text.Substring(0, offset) + newText + text.Substring(offset + length);
			lineStarts.Clear();
			lineStarts.Add(0);
			for (int i = text.IndexOf('\n'); i != -1; i = text.IndexOf('\n', i + 1))
				lineStarts.Add(i + 1);
			changeOffset = offset;
			changeRemoved = length;
			changeInserted = newText.Length;
			foreach (SpanIndicatorLayer layer in spanIndicatorLayers)
				layer.Shift();
			outlining.Shift();
			if (TextChanged != null)
				TextChanged(this, EventArgs.Empty);
		}

		/// <summary>Where an offset moves to after the last change.</summary>
		internal int Shift(int offset)
		{
			if (offset <= changeOffset)
				return offset;
			if (offset >= changeOffset + changeRemoved)
				return offset + changeInserted - changeRemoved;
			return changeOffset;
		}

		internal void OnInvalidated()
		{
			if (Invalidated != null)
				Invalidated(this, EventArgs.Empty);
		}

		internal int LineStart(int index)
		{
			return (int)lineStarts[index];
		}

		internal int LineCount { get { return lineStarts.Count; } }

		internal int LineEnd(int index)
		{
			return index + 1 < lineStarts.Count ? (int)lineStarts[index + 1] - 1 : text.Length;
		}

		internal int LineOf(int offset)
		{
			int i = lineStarts.BinarySearch(offset);
			return i >= 0 ? i : ~i - 1;
		}
	}

	public class DocumentLine
	{
		Document document;
		int index;

		internal DocumentLine(Document document, int index)
		{
			this.document = document;
			this.index = index;
		}

		public int Index { get { return index; } }
		public int StartOffset { get { return document.LineStart(index); } }
		internal int EndOffset { get { return document.LineEnd(index); } }
		public int Length { get { return EndOffset - StartOffset; } }
		public string Text { get { return document.Text.Substring(StartOffset, Length); } }
		public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
	}

	public class DocumentLineCollection
	{
		Document document;

		internal DocumentLineCollection(Document document)
		{
			this.document = document;
		}

		public DocumentLine this[int index] { get { return new DocumentLine(document, index); } }

		public int Count { get { return document.LineCount; } }

		/// <summary>The index of the line that holds an offset.</summary>
		public int IndexOf(int offset)
		{
			return document.LineOf(offset);
		}
	}

	/// <summary>A cursor over the text; Lang moves it to find word bounds.</summary>
	public class TextStream
	{
		Document document;
		int offset;

		internal TextStream(Document document, int offset)
		{
			this.document = document;
			this.offset = offset;
		}

		public int Offset { get { return offset; } set { offset = value; } }

		public char Character { get { return document.Text[offset]; } }
	}

	public class UndoRedo
	{
		Document document;
		ArrayList steps = new ArrayList();
		ArrayList undone = new ArrayList();
		bool undoing;

		internal UndoRedo(Document document)
		{
			this.document = document;
		}

		/// <summary>Notes an edit; characters typed one after another make one step.</summary>
		internal void Record(int offset, string removed, string inserted)
		{
			if (undoing)
				return;
			undone.Clear();
			object[] last = steps.Count > 0 ? (object[])steps[steps.Count - 1] : null;
			if (last != null && removed.Length == 0 && inserted.Length == 1 && ((string)last[1]).Length == 0
				&& (int)last[0] + ((string)last[2]).Length == offset)
				last[2] = (string)last[2] + inserted;
			else
				steps.Add(new object[] { offset, removed, inserted });
		}

		public void Undo()
		{
			if (steps.Count == 0)
				return;
			object[] step = (object[])steps[steps.Count - 1];
			steps.RemoveAt(steps.Count - 1);
			undone.Add(step);
			undoing = true;
			try { document.Replace((int)step[0], ((string)step[2]).Length, (string)step[1]); }
			finally { undoing = false; }
		}

		public void Redo()
		{
			if (undone.Count == 0)
				return;
			object[] step = (object[])undone[undone.Count - 1];
			undone.RemoveAt(undone.Count - 1);
			steps.Add(step);
			undoing = true;
			try { document.Replace((int)step[0], ((string)step[1]).Length, (string)step[2]); }
			finally { undoing = false; }
		}
	}

	public class LineIndicator
	{
		int documentLineIndex;

		internal LineIndicator(int documentLineIndex)
		{
			this.documentLineIndex = documentLineIndex;
		}

		public int DocumentLineIndex { get { return documentLineIndex; } }
	}
}
