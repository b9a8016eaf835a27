// Stands in for the outside syntax-editor component: languages, lexing and outlining, written from 013_Dbasic's callers.
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using QuaneniaSoftware.SyntaxEditor.Addons.Dynamic;

namespace QuaneniaSoftware.SyntaxEditor
{
	public class HighlightingStyle
	{
		Color foreColor;

		internal HighlightingStyle(Color foreColor)
		{
			this.foreColor = foreColor;
		}

		internal Color ForeColor { get { return foreColor; } }
		// Styles here only colour text: no underlines, no font changes.
		public bool HasAdornments { get { return false; } }
		public bool HasFontChange { get { return false; } }
	}

	public interface IToken
	{
		string Key { get; }
	}

	internal class Token : IToken
	{
		internal LexicalPatternGroup group;
		internal int startOffset, endOffset;

		internal Token(LexicalPatternGroup group, int startOffset, int endOffset)
		{
			this.group = group;
			this.startOffset = startOffset;
			this.endOffset = endOffset;
		}

		public string Key { get { return group.key; } }
	}

	public class TokenStream
	{
		ArrayList tokens;
		int index;

		internal TokenStream(ArrayList tokens, int index)
		{
			this.tokens = tokens;
			this.index = index;
		}

		public IToken Peek()
		{
			return (IToken)tokens[index];
		}
	}

	/// <summary>
	/// A language: pattern groups from the language file, lexed line by line. Words and regular
	/// expressions match case-insensitively.
	/// </summary>
	public class SyntaxLanguage
	{
		ArrayList lexicalStates = new ArrayList();
		ArrayList groups = new ArrayList();
		Regex lexer;
		Hashtable tokenCache = new Hashtable();
		// Lower-cased word -> its spelling in the language file, for case correction.
		internal Hashtable words = new Hashtable();

		public ArrayList LexicalStates { get { return lexicalStates; } }

		public virtual bool IntelliPromptMemberListSupported { get { return false; } }

		public virtual bool IntelliPromptCompleteWord(SyntaxEditor syntaxEditor)
		{
			return false;
		}

		/// <summary>
		/// Reads the PatternGroup elements: each has a token Key, a ForeColor, and either a Regex
		/// attribute or a list of Pattern words.
		/// </summary>
		internal void Load(XmlElement root)
		{
			DynamicLexicalState state = new DynamicLexicalState();
			lexicalStates.Add(state);
			StringBuilder sb = new StringBuilder();
			foreach (XmlElement element in root.SelectNodes("PatternGroup"))
			{
				LexicalPatternGroup group = new LexicalPatternGroup(element.GetAttribute("Key"), new HighlightingStyle(Color.FromName(element.GetAttribute("ForeColor"))));
				string regex = element.GetAttribute("Regex");
				if (regex.Length == 0)
				{
					foreach (XmlElement pattern in element.SelectNodes("Pattern"))
					{
						group.Add(new LexicalPattern(pattern.InnerText));
						words[pattern.InnerText.ToLower()] = pattern.InnerText;
						regex += "|" + Regex.Escape(pattern.InnerText);
					}
					regex = "(?:" + regex.Substring(1) + @")(?!\w)";
				}
				sb.Append("|(?<g" + groups.Count + ">" + regex + ")");
				groups.Add(group);
				state.LexicalPatternGroups.Add(group);
			}
			lexer = new Regex(@"\G(?:" + sb.ToString(1, sb.Length - 1) + ")", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
		}

		/// <summary>
		/// The tokens of one line, with offsets into the line. Unmatched words are skipped whole.
		/// Lines are kept by their text, so outlining after an edit lexes only the changed lines.
		/// </summary>
		internal ArrayList GetTokens(string line)
		{
			ArrayList tokens = (ArrayList)tokenCache[line];
			if (tokens != null)
				return tokens;
			if (tokenCache.Count > 20000)
				tokenCache.Clear();
			tokens = new ArrayList();
			tokenCache[line] = tokens;
			int p = 0;
			while (lexer != null && p < line.Length)
			{
				Match m = lexer.Match(line, p);
				if (m.Success && m.Length > 0)
				{
					for (int i = 0; i < groups.Count; i++)
						if (m.Groups["g" + i].Success)
							tokens.Add(new Token((LexicalPatternGroup)groups[i], p, p + m.Length));
					p += m.Length;
				}
				else if (IsWordChar(line[p]))
					while (p < line.Length && IsWordChar(line[p]))
						p++;
				else
					p++;
			}
			return tokens;
		}

		internal static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}
	}

	public enum OutliningMode
	{
		None,
		Automatic
	}

	public enum OutliningNodeAction
	{
		None,
		Start,
		End
	}

	/// <summary>
	/// Automatic outlining: nodes come from the language's GetTokenOutliningAction and are rebuilt
	/// after edits; collapsed nodes are remembered by their start offset.
	/// </summary>
	public class DocumentOutlining
	{
		internal Document document;
		OutliningMode mode = OutliningMode.None;
		OutliningNode rootNode;
		internal bool dirty = true;
		internal ArrayList collapsed = new ArrayList();

		internal DocumentOutlining(Document document)
		{
			this.document = document;
		}

		public OutliningMode Mode { get { return mode; } set { mode = value; dirty = true; document.OnInvalidated(); } }

		public OutliningNode RootNode { get { Update(); return rootNode; } }

		/// <summary>Expands every node that hides the range.</summary>
		public void EnsureVisible(TextRange textRange)
		{
			for (OutliningNode node = RootNode.NodeAt(textRange.FirstOffset); node != rootNode; node = node.parent)
				if (!node.Expanded)
					node.Expanded = true;
		}

		internal void Shift()
		{
			dirty = true;
			for (int i = 0; i < collapsed.Count; i++)
				collapsed[i] = document.Shift((int)collapsed[i]);
		}

		void Update()
		{
			if (!dirty)
				return;
			dirty = false;
			rootNode = new OutliningNode(this, null, null, 0);
			rootNode.endOffset = document.Length;
			DynamicOutliningSyntaxLanguage lang = document.Language as DynamicOutliningSyntaxLanguage;
			if (mode != OutliningMode.Automatic || lang == null)
				return;
			OutliningNode node = rootNode;
			for (int line = 0; line < document.LineCount; line++)
			{
				int start = document.LineStart(line);
				ArrayList tokens = lang.GetTokens(document.Text.Substring(start, document.LineEnd(line) - start));
				for (int i = 0; i < tokens.Count; i++)
				{
					string key = null;
					OutliningNodeAction action = OutliningNodeAction.None;
					lang.GetTokenOutliningAction(new TokenStream(tokens, i), ref key, ref action);
					if (action == OutliningNodeAction.Start)
						node = new OutliningNode(this, node, key, start + ((Token)tokens[i]).startOffset);
					else if (action == OutliningNodeAction.End && node.key == key)
					{
						node.endOffset = start + ((Token)tokens[i]).endOffset;
						lang.SetOutliningNodeCollapsedText(node);
						node = node.parent;
					}
				}
			}
			for (; node != rootNode; node = node.parent)
			{
				node.endOffset = document.Length;
				lang.SetOutliningNodeCollapsedText(node);
			}
		}
	}

	public class OutliningNode
	{
		DocumentOutlining outlining;
		internal OutliningNode parent;
		internal ArrayList nodes = new ArrayList();
		internal string key;
		internal int startOffset, endOffset;
		string collapsedText = "...";

		internal OutliningNode(DocumentOutlining outlining, OutliningNode parent, string key, int startOffset)
		{
			this.outlining = outlining;
			this.parent = parent;
			this.key = key;
			this.startOffset = startOffset;
			if (parent != null)
				parent.nodes.Add(this);
		}

		/// <summary>The node's text with LF line ends.</summary>
		public string Text { get { return outlining.document.Text.Substring(startOffset, endOffset - startOffset); } }

		public string CollapsedText { get { return collapsedText; } set { collapsedText = value; } }

		public bool Expanded
		{
			get { return !outlining.collapsed.Contains(startOffset); }
			set
			{
				outlining.collapsed.Remove(startOffset);
				if (!value)
					outlining.collapsed.Add(startOffset);
				outlining.document.OnInvalidated();
			}
		}

		public void CollapseDescendants(string key)
		{
			foreach (OutliningNode node in nodes)
			{
				if (node.key == key)
					node.Expanded = false;
				node.CollapseDescendants(key);
			}
		}

		/// <summary>Expands or collapses every node below this one.</summary>
		public void ExpandDescendants(bool expanded)
		{
			foreach (OutliningNode node in nodes)
			{
				node.Expanded = expanded;
				node.ExpandDescendants(expanded);
			}
		}

		/// <summary>The innermost node holding the offset.</summary>
		public OutliningNode NodeAt(int offset)
		{
			foreach (OutliningNode node in nodes)
				if (node.startOffset <= offset && offset <= node.endOffset)
					return node.NodeAt(offset);
			return this;
		}
	}
}

namespace QuaneniaSoftware.SyntaxEditor.Addons.Dynamic
{
	/// <summary>A language whose tokens drive automatic outlining; Dbasic.Lang derives from it.</summary>
	public class DynamicOutliningSyntaxLanguage : SyntaxLanguage
	{
		public virtual void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
		{
		}

		public virtual void SetOutliningNodeCollapsedText(OutliningNode node)
		{
		}
	}

	public class DynamicLexicalState
	{
		LexicalPatternGroupCollection lexicalPatternGroups = new LexicalPatternGroupCollection();

		public LexicalPatternGroupCollection LexicalPatternGroups { get { return lexicalPatternGroups; } }
	}

	public class LexicalPatternGroupCollection : ArrayList
	{
		public LexicalPatternGroup this[string key]
		{
			get
			{
				foreach (LexicalPatternGroup group in this)
					if (group.key == key)
						return group;
				return null;
			}
		}
	}

	/// <summary>The patterns of one token key; enumerates its LexicalPatterns.</summary>
	public class LexicalPatternGroup : ArrayList
	{
		internal string key;
		internal HighlightingStyle style;

		internal LexicalPatternGroup(string key, HighlightingStyle style)
		{
			this.key = key;
			this.style = style;
		}
	}

	public class LexicalPattern
	{
		string pattern;

		internal LexicalPattern(string pattern)
		{
			this.pattern = pattern;
		}

		public string Pattern { get { return pattern; } }
	}
}
