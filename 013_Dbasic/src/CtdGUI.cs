/*
 * Finds sub headers in editor text, turns each into a Sub, and signals the form only when the sub
 * list or the globals block has changed. FillSubs runs the header regex, parses each match with
 * GetSubFromRawLine and re-splits the globals sub when its text differs from the page's cached
 * copy. It then has the form refresh its tree through Invoke. SplitText rebuilds the page's
 * word-to-ranges map under a lock before asking the form to update highlights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dbasic
{
	public static class CtdGUI
	{
		public static Regex rxFillSubs = new Regex("^\\s*((private|public)?)\\s*sub\\s+[a-zA-Z0-9_\\(\\), ]*.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
		static readonly Regex rxFillSubsEndSub = new Regex(@"\n\s*end *sub", RegexOptions.Multiline | RegexOptions.IgnoreCase);

		public static Sub GetSubFromRawLine(string rawline)
		{
			// Everything from the first apostrophe on is treated as a comment and removed.
			int hash = rawline.IndexOf("'");
			if (hash > -1)
				rawline = rawline.Substring(0, hash);
			// Padding commas and parentheses with spaces makes them separate words: "sub Foo(a,
			// b)" splits into sub, Foo, (, a, ",", b and ).
			string[] sourceWords = rawline.Replace(",", " , ").Replace("(", " ( ").Replace(")", " ) ").Split("\r\n\t ".ToCharArray());
			Line cl = new Line();
			cl.words = new ArrayList();

			bool isPublic = false;
			Sub sub = null;

			foreach (string s in sourceWords)
			{
				if (s.Length == 0)
					continue;
				// A leading public or private is consumed without being stored, so the first
				// stored word must be sub; anything else throws.
				if (cl.words.Count == 0)
				{
					if (s.ToLower(CRunner.cul) == "public")
					{
						isPublic = true;
						continue;
					}
					else if (s.ToLower(CRunner.cul) == "private")
					{
						continue;
					}
					else if (s.ToLower(CRunner.cul) != "sub")
					{
						throw new Exception("Syntax error.");
					}
				}
				if (cl.words.Count == 1)
				{
					sub = new Sub(s);
				}
				cl.words.Add(new Word(s, 0));
			}

			sub.isPublic = isPublic;
			sub.desc = rawline.Replace("\n", "");

			LinesWords.ParseSubLine(cl, sub, null, true);

			return sub;
		}

		/// <summary>
		/// Any exception, including a syntax error from a header, is swallowed, so alSubsTemp can
		/// be left holding only the subs parsed before the failure.
		/// </summary>
		public static void FillSubs(CCodePage page, Form1 form1, CRunner CRunner, List<Sub> alSubsTemp, string textBox, List<Sub> alSubs)
		{
			try
			{
				MatchCollection mc = rxFillSubs.Matches(textBox, 0);
				alSubsTemp.Clear();

				bool update = false;

				foreach (Match m in mc)
				{
					Sub sub = GetSubFromRawLine(m.ToString());
					// The globals sub is re-split only outside debug mode, and only when its text
					// through end sub differs from the cached copy; the subs dictionary and the
					// form's lines are cleared first.
					if (sub.subName == "globals" && !form1.DebugMode)
					{
						Match endSub = rxFillSubsEndSub.Match(textBox, m.Index);
						if (endSub.Success)
						{
							string globalsString = textBox.Substring(m.Index, endSub.Index + endSub.Length - m.Index);
							if (globalsString != page.subGlobalsString)
							{
								if (CRunner.htSubs == null)
									CRunner.htSubs = new Dictionary<string, Sub>(4);
								else
									CRunner.htSubs.Clear();
								form1.shouldUpdateGlobals = true;
								form1.lines.Clear();
								lock (page)
									form1.lw.BreakToLines(globalsString, false, true, page);
								page.subGlobalsString = globalsString;
								update = true;
							}
						}
					}
					alSubsTemp.Add(sub);
				}
				// check to see if subs are the same or sub has changed...
				if (!update && alSubsTemp.Count == alSubs.Count)
				{
					// Subs are compared pairwise by originalString in order, so swapping two subs
					// counts as a change.
					for (int i = 0; i < alSubs.Count; i++)
					{
						if (alSubsTemp[i].originalString != alSubs[i].originalString)
						{
							update = true;
							break;
						}
					}
				}
				else
					update = true;

				if (update)
				{
					alSubs = new List<Sub>(alSubsTemp);
					// Invoke runs the tree refresh on the form's UI thread and waits for it.
					form1.Invoke(form1.doFillTreeView, page);
				}
			}
			catch (Exception)
			{
			}
		}

		public static void SplitText(Form1 form1, CCodePage page, string textbox)
		{
			lock (page.wordsList)
			{
				page.wordsList.Clear();
				// Each split boundary is exactly one character, so adding one after every piece,
				// empty ones included, keeps offsets aligned with the text: "a b a" gives a at
				// (0,1) and (4,5), and b at (2,3).
				string[] words = textbox.ToLower(CRunner.cul).Split((LinesWords.sepLine + LinesWords.sepWord + "\"").ToCharArray());
				int index = 0;
				foreach (string word in words)
				{
					if (word.Length == 0)
					{
						index++;
						continue;
					}
					List<QuaneniaSoftware.SyntaxEditor.TextRange> lws;
					if (!page.wordsList.TryGetValue(word, out lws))
					{
						lws = new List<QuaneniaSoftware.SyntaxEditor.TextRange>();
						page.wordsList.Add(word, lws);
					}
					lws.Add(new QuaneniaSoftware.SyntaxEditor.TextRange(index, index + word.Length));
					index += word.Length + 1;
				}
			}
			form1.Invoke(form1.doUpdateSelectionHiglight, page);
		}
	}

	/// <summary>
	/// Describes one sub header: a lowercased name for lookups plus the original spelling,
	/// per-parameter types, by-ref flags and names, a return type and its Place.
	/// </summary>
	public class Sub
	{
		public string subName;
		public string subNameNotLowered;
		public bool isPublic;
		public List<Type> parametersTypes = new List<Type>();
		public List<bool> byrefs = new List<bool>();
		public List<string> varsNames = new List<string>();
		public List<string> varsNamesNotLowered = new List<string>();
		public Place place;
		public Type returnType;
		public string originalString;
		public string desc;

		public Sub(string name)
		{
			this.subName = name.ToLower(CRunner.cul);
			this.subNameNotLowered = name;
		}

		/// <summary>
		/// The last argument is bound to "sender", so vars needs one more entry than varsNames:
		/// parameters (x) with vars ("5", "btn1") give x = "5" and sender = "btn1". A non-string
		/// parameter shows an error and returns an empty map instead of throwing.
		/// </summary>
		public Dictionary<string, RegularVariable> createVarsForEvent(params string[] vars)
		{
			Dictionary<string, RegularVariable> htVars = new Dictionary<string, RegularVariable>();

			foreach (Type t in parametersTypes)
				if (t != typeof(string))
				{
					Form1.ShowSourceError("Event sub parameters must be declared as Strings.\r\nSub: " + subName, null);
					return htVars;
				}

			if (vars.Length != varsNames.Count + 1)
				throw new Exception("Invalid number of parameters.");
			for (int i = 0; i < vars.Length - 1; i++)
				htVars.Add(varsNames[i], new RegularString(vars[i]));
			htVars.Add("sender", new RegularString(vars[vars.Length - 1]));
			return htVars;
		}

		public static explicit operator Place(Sub s)
		{
			return s.place;
		}
	}

	/// <summary>
	/// Orders subs by their original-case names with a culture-sensitive comparison.
	/// </summary>
	public class SubComparar: IComparer<Sub>
	{
		#region IComparer<Sub> Members

		public int Compare(Sub x, Sub y)
		{
			return String.Compare(x.subNameNotLowered, y.subNameNotLowered);
		}

		#endregion
	}
}
