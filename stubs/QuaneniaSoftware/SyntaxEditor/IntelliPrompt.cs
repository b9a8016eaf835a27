// Stands in for the outside syntax-editor component: the member list and quick info, written from 013_Dbasic's callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QuaneniaSoftware.Shared.UIHelpers;

namespace QuaneniaSoftware.SyntaxEditor
{
	public class IntelliPrompt
	{
		IntelliPromptMemberList memberList;
		IntelliPromptQuickInfo quickInfo = new IntelliPromptQuickInfo();

		internal IntelliPrompt(SyntaxEditor editor)
		{
			memberList = new IntelliPromptMemberList(editor);
		}

		public IntelliPromptMemberList MemberList { get { return memberList; } }
		public IntelliPromptQuickInfo QuickInfo { get { return quickInfo; } }

		/// <summary>Makes text safe to put into markup.</summary>
		public static string EscapeMarkupText(string text)
		{
			return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		/// <summary>The plain text of markup: &lt;br/&gt; breaks the line, other tags are dropped.</summary>
		internal static string MarkupToText(string markup)
		{
			markup = Regex.Replace(markup, "<br */?>", "\n", RegexOptions.IgnoreCase);
			return Regex.Replace(markup, "<[^>]*>", "").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
		}
	}

	public class IntelliPromptQuickInfo
	{
		bool hideOnMouseMove = true;
		ToolTip toolTip = new ToolTip();
		Control shownOn;

		public bool HideOnMouseMove { get { return hideOnMouseMove; } set { hideOnMouseMove = value; } }

		internal void Show(Control control, Point location, string markup)
		{
			shownOn = control;
			toolTip.Show(IntelliPrompt.MarkupToText(markup), control, location);
		}

		internal void Hide()
		{
			if (shownOn != null)
				toolTip.Hide(shownOn);
			shownOn = null;
		}
	}

	/// <summary>
	/// An entry: the text listed, its image, a markup description, and the text inserted around
	/// the caret (preText before it, postText after it; the listed text when none is given).
	/// </summary>
	public class IntelliPromptMemberListItem
	{
		internal string text, description, preText, postText;
		internal int imageIndex;

		public IntelliPromptMemberListItem(string text, int imageIndex) : this(text, imageIndex, null, null, null)
		{
		}

		public IntelliPromptMemberListItem(string text, int imageIndex, string description) : this(text, imageIndex, description, null, null)
		{
		}

		public IntelliPromptMemberListItem(string text, int imageIndex, string description, string preText, string postText)
		{
			this.text = text;
			this.imageIndex = imageIndex;
			this.description = description;
			this.preText = preText != null ? preText : text;
			this.postText = postText != null ? postText : "";
		}

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>
	/// The pop-up list at the caret. Typing a word selects the first entry it begins; Enter, Tab or
	/// a double click puts the entry in place of the typed word; Escape or any other key closes it.
	/// </summary>
	public class IntelliPromptMemberList
	{
		SyntaxEditor editor;
		ArrayList items = new ArrayList();
		// Words match in any case unless a caller sets CaseSensitiveMatch; the list after "." (CCodePage) sets nothing.
		bool caseSensitiveMatch;
		bool sorted;
		ImageList imageList;
		ImageListBox listBox;
		ToolTip descriptionTip = new ToolTip();
		int startOffset;

		internal IntelliPromptMemberList(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		public bool CaseSensitiveMatch { get { return caseSensitiveMatch; } set { caseSensitiveMatch = value; } }

		public bool Sorted { get { return sorted; } set { sorted = value; } }

		public ImageList ImageList { get { return imageList; } set { imageList = value; } }

		public int Count { get { return items.Count; } }

		public void Add(IntelliPromptMemberListItem item)
		{
			items.Add(item);
		}

		public void AddRange(IntelliPromptMemberListItem[] items)
		{
			this.items.AddRange(items);
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Show()
		{
			Show(editor.Caret.Offset);
		}

		/// <summary>Puts the only entry that the word at startOffset begins in its place, or shows the list.</summary>
		public void CompleteWord(int startOffset, int length)
		{
			string text = editor.Document.Text;
			int lineEnd = text.IndexOf('\n', startOffset, length);
			string word = text.Substring(startOffset, lineEnd != -1 ? lineEnd - startOffset : length);
			IntelliPromptMemberListItem match = null;
			foreach (IntelliPromptMemberListItem item in items)
				if (Matches(item, word))
				{
					if (match != null)
					{
						Show(startOffset);
						return;
					}
					match = item;
				}
			if (match == null)
				Show(startOffset);
			else
				Insert(match, startOffset, startOffset + word.Length);
		}

		internal bool Visible { get { return listBox != null && listBox.Visible; } }

		void Show(int startOffset)
		{
			this.startOffset = startOffset;
			if (sorted)
				items.Sort(new ItemComparer());
			if (listBox == null)
			{
				listBox = new ImageListBox();
				listBox.TabStop = false;
				listBox.Size = new Size(260, 164);
				listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);
				listBox.DoubleClick += new EventHandler(listBox_DoubleClick);
				listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
				editor.Controls.Add(listBox);
			}
			listBox.ImageList = imageList;
			listBox.Items.Clear();
			listBox.Items.AddRange(items.ToArray());
			Point p = editor.view.OffsetToPoint(startOffset);
			p.Y += editor.view.lineHeight;
			if (p.Y + listBox.Height > editor.ClientSize.Height)
				p.Y = Math.Max(0, p.Y - editor.view.lineHeight - listBox.Height);
			listBox.Location = p;
			listBox.Visible = true;
			listBox.BringToFront();
			Update();
		}

		/// <summary>Follows the word typed since the list opened; a caret outside it closes the list.</summary>
		internal void Update()
		{
			int caret = editor.Caret.Offset;
			if (caret < startOffset)
			{
				Close(false);
				return;
			}
			string word = editor.Document.Text.Substring(startOffset, caret - startOffset);
			foreach (char c in word)
				if (!SyntaxLanguage.IsWordChar(c))
				{
					Close(false);
					return;
				}
			for (int i = 0; i < listBox.Items.Count; i++)
				if (Matches((IntelliPromptMemberListItem)listBox.Items[i], word))
				{
					listBox.SelectedIndex = i;
					return;
				}
		}

		/// <summary>Handles the list's keys while it is shown; returns false for other keys.</summary>
		internal bool ProcessKey(Keys key)
		{
			int index = listBox.SelectedIndex;
			int page = listBox.Height / listBox.ItemHeight;
			if (key == Keys.Up)
				index--;
			else if (key == Keys.Down)
				index++;
			else if (key == Keys.PageUp)
				index -= page;
			else if (key == Keys.PageDown)
				index += page;
			else if (key == Keys.Escape)
				Close(true);
			else if (key == Keys.Enter || key == Keys.Tab)
				Commit();
			else
				return false;
			if (Visible && listBox.Items.Count > 0)
				listBox.SelectedIndex = Math.Max(0, Math.Min(listBox.Items.Count - 1, index));
			return true;
		}

		void Commit()
		{
			if (listBox.SelectedItem != null)
				Insert((IntelliPromptMemberListItem)listBox.SelectedItem, startOffset, Math.Max(startOffset, editor.Caret.Offset));
			Close(false);
		}

		void Insert(IntelliPromptMemberListItem item, int start, int end)
		{
			editor.view.Selection.StartOffset = start;
			editor.view.Selection.EndOffset = end;
			editor.view.SelectedText = item.preText + item.postText;
			editor.Caret.Offset = start + item.preText.Length;
		}

		internal void Close(bool cancel)
		{
			listBox.Visible = false;
			descriptionTip.Hide(listBox);
			editor.OnIntelliPromptMemberListClosed(new CancelEventArgs(cancel));
		}

		bool Matches(IntelliPromptMemberListItem item, string word)
		{
			return item.text.StartsWith(word, caseSensitiveMatch ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
		}

		void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			IntelliPromptMemberListItem item = (IntelliPromptMemberListItem)listBox.SelectedItem;
			if (item == null || item.description == null || item.description.Length == 0)
				descriptionTip.Hide(listBox);
			else
				descriptionTip.Show(IntelliPrompt.MarkupToText(item.description), listBox, listBox.Width + 4,
					(listBox.SelectedIndex - listBox.TopIndex) * listBox.ItemHeight);
		}

		void listBox_DoubleClick(object sender, EventArgs e)
		{
			Commit();
		}

		void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			editor.Focus();
		}

		class ItemComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return string.Compare(((IntelliPromptMemberListItem)x).text, ((IntelliPromptMemberListItem)y).text, StringComparison.OrdinalIgnoreCase);
			}
		}
	}
}

namespace QuaneniaSoftware.Shared.UIHelpers
{
	/// <summary>A list box that draws each member-list entry with its image.</summary>
	public class ImageListBox : ListBox
	{
		internal ImageList ImageList;

		public ImageListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 18;
			IntegralHeight = false;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0)
				return;
			QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem item = (QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem)Items[e.Index];
			if (ImageList != null && item.imageIndex >= 0 && item.imageIndex < ImageList.Images.Count)
				e.Graphics.DrawImage(ImageList.Images[item.imageIndex], e.Bounds.Left + 1, e.Bounds.Top + 1, 16, 16);
			TextRenderer.DrawText(e.Graphics, item.text, e.Font, new Point(e.Bounds.Left + 20, e.Bounds.Top + 2), e.ForeColor, TextFormatFlags.NoPrefix);
		}
	}
}
