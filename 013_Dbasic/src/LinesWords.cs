/*
 * Turns the source text of code pages into numbered lines of classified words, then makes a second
 * pass that flags and rewrites those words for execution. Tokenizing runs BreakLine over each
 * source line, which hands each piece to decideWordType and closes lines through AddLine; along
 * the way it joins continuation lines, records sub places and labels, and builds goto tables for
 * block keywords in CRunner.alGotoWords using the sLoops and alLevel stacks. Right after a page is
 * tokenized, FindGlobalVariables reads its Globals sub to register globals and type layouts. Once
 * every page has been through that, CheckImmediateValues sets assign, immediate, global and array
 * flags, resolves module references, turns struct member access into array indexes and checks
 * variable use. The passes share instance fields (p, lastWord1, sLoops, currentPage), so each pass
 * over a text runs under a lock on the instance.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using Dbasic.Other;

namespace Dbasic
{
	public class LinesWords
	{
		//------------------------------- VARIABLES ---------------------------------

		private const int eolSize = 1;

		/// <summary>
		/// Previous word added to the current line; decideWordType looks at it to merge tokens such
		/// as end sub, &lt;&gt; or 3.14 and to choose a word's kind after a dot or after as.
		/// AddLine resets it for every new line.
		/// </summary>
		Word lastWord1;

		CRunner CRunner;
		Form1 form1;

		//-----------------------------------------------------------------------------

		public LinesWords(CRunner CRunner, Form1 form1)
		{
			this.CRunner = CRunner;
			this.form1 = form1;
		}
	
		/// <summary>
		/// Set when an if keyword is read on the current line; AddLine uses it to spot a one-line
		/// if (one that does not end in then) and close its block on that line.
		/// </summary>
		bool blnThen = false;
		
		/// <summary>
		/// Open block keywords with their places, innermost on top; a closing keyword must match
		/// the top entry's expected closer in CRunner.htLoops.
		/// </summary>
		Stack sLoops = new Stack();

		/// <summary>
		/// Debug flag of the current pass; CheckImmediateValues reads it to skip the unused and
		/// unassigned variable checks.
		/// </summary>
		bool myDebug;

		/// <summary>
		/// One list per nesting depth (index is stack depth minus one) of branch words and their
		/// places, such as else, Place, end if, Place. A list is reused and cleared when a new
		/// opener reaches that depth.
		/// </summary>
		ArrayList alLevel = new ArrayList();

		/// <summary>
		/// Parenthesis depth. decideWordType tags each ( with minus the depth before entering and
		/// each ) with minus the depth after leaving, so a matching pair shares one KeyWord: in
		/// f((a)) the outer pair gets 0 and the inner pair -1. Commas get minus the depth too, so a
		/// comma tagged 0 is at top level. AddLine rejects a line that ends at a nonzero depth.
		/// </summary>
		int p = 0;
	
		/// <summary>
		/// When set, struct layouts go to htStructsForIDE, variable names keep their original
		/// spelling, compile errors are not reported, and CheckImmediateValues is not run.
		/// </summary>
		bool tdGUI = false;

		/// <summary>
		/// Turned on once an add keyword other than addevent is seen, and always in debug.
		/// CheckImmediateValues then rewrites those calls and no longer requires a known control or
		/// object name before a dot.
		/// </summary>
		bool dynamicControls = false;

		/// <summary>
		/// Smartphone target flag; while it is set, decideWordType rejects the add keywords listed
		/// there.
		/// </summary>
		bool SP = false;

		/// <summary>
		/// Stack entry for an open block: where the opener word sits (line number, word index in
		/// that line) and the opener text used to look up its expected closer.
		/// </summary>
		public struct LevelPlace
		{
			public Place place;
			public string word;

			public LevelPlace(Place place, string word)
			{
				this.word = word;
				this.place = place;
			}
		}

		/// <summary>
		/// Bit flags stored as the value of each global or sub name. Private and Array are tested
		/// with &amp;, so a name can carry both, as args does with Public | Array.
		/// </summary>
		[Flags]
		public enum VarStatus: int
		{
			Public = 1,
			Private = 2,
			Array = 4
		};

		public static readonly string sepLine = "\n";

		/// <summary>
		/// OPERATORS become Peula words and CONDITIONS become Klali words, unless they merge with a
		/// neighbour, as &lt; followed by &gt; gives &lt;&gt;.
		/// </summary>
		public static readonly string OPERATORS = "&*+-/^().";
		public static readonly string CONDITIONS = "=<>";
		/// <summary>
		/// The characters that split a line into words. The quote is not among them, so a string
		/// containing spaces reaches decideWordType in pieces.
		/// </summary>
		public static readonly string sepWord = "' ,\t:" + OPERATORS + CONDITIONS;

		/// <summary>
		/// Matches sub names at the start of a line, with an optional public or private before sub.
		/// Group 1 holds that modifier and the match itself is the name. The lookbehind needs a
		/// newline before the line, which FindSubs adds for the first one.
		/// </summary>
		readonly Regex rxSubs = new Regex(@"(?<=\n\s*((private|public)?)\s*sub +)[a-zA-Z0-9_]*", 
		RegexOptions.IgnoreCase | RegexOptions.Multiline);

		CCodePage currentPage = null;

		/// <summary>
		/// Rebuilds the current page's sub table from the raw text before tokenizing, so that calls
		/// to subs declared further down are already recognised by decideWordType. Keys are
		/// lowercased and passed through CRunner.FixModuleNames with the page name. A sub with no
		/// modifier counts as private. Hashtable.Add throws when a sub name appears twice.
		/// </summary>
		private void FindSubs(string str)
		{ 
			currentPage.htSubs.Clear();

			string text = "\n" + str;

			MatchCollection ms = rxSubs.Matches(text);

			foreach (Match m in ms)
			{
				VarStatus status; 

				if (m.Groups[1].Value.ToLower(CRunner.cul) == "public")
					status = VarStatus.Public;
				else
					status = VarStatus.Private;

				// App_Start is accepted only on the page named Form1.MainName.
				if (currentPage.name != Form1.MainName && m.ToString().ToLower(CRunner.cul) == "app_start")
					throw new Exception(
						"Sub App_Start can only be declared inside the main module.");

				currentPage.htSubs.Add(
					CRunner.FixModuleNames(m.ToString().ToLower(CRunner.cul), currentPage.nameToLower), status);
			}
		}

		/// <summary>
		/// Compiles every code page into CRunner.lines in three loops over codePages. The first
		/// fills each page's sub table, the second tokenizes each page and reads its Globals, and
		/// the third runs CheckImmediateValues over each page's line range. By that third loop
		/// every page's subs and globals are known, which cross-module references need. The main
		/// page has Form1.includedText appended in all three loops, and empty pages are skipped.
		/// </summary>
		public void BreakToLines(Hashtable codePages, bool SP, bool Tzor)
		{
			this.SP = SP;
			tdGUI = false;

			Line line = new Line();
			// Index 0 is a placeholder, so a line's number equals its index in CRunner.lines.
			CRunner.lines.Add(null);
			dynamicControls = false;

			foreach (DictionaryEntry de in codePages)
			{
				CCodePage page = (CCodePage)de.Value;
				currentPage = page;

				string str = page.Text;
				if (page.name == Form1.MainName)
					str += Form1.includedText;
				if (str == "")
					continue;
				FindSubs(str);
			}

			// Start index and exclusive end index in CRunner.lines for each non-empty page, two
			// slots per page in enumeration order. For example, two pages of 3 and 5 lines give 1,
			// 4, 4, 9.
			int[] lineArray = new int[codePages.Count * 2];

			int k = 0;
			foreach (DictionaryEntry de in codePages)
			{
				CCodePage page = (CCodePage)de.Value;

				string str = page.Text;
				
				currentPage = page;

				if (page.name == Form1.MainName)
					str += Form1.includedText;
				if (str == "")
					continue;

				// One Line is reused across pages. Each page restarts its words, its display count
				// and its page, and its number continues from the current end of CRunner.lines.
				line.words = new ArrayList();
				line.displayLine = 0;
				line.page = page;
				line.number = CRunner.lines.Count;
				lineArray[k++] = CRunner.lines.Count;
				BreakToLines(str, false, Tzor, 
					CRunner.lines, line, 0, 0, true);
				lineArray[k++] = CRunner.lines.Count;
			}

			k = 0;
			// Walks codePages in the same order as the loop above, which an unchanged Hashtable
			// keeps, so k lines up with lineArray.
			foreach (DictionaryEntry de in codePages)
			{
				CCodePage page = (CCodePage)de.Value;
				string str = page.Text;

				// Skips a page exactly as the second pass does, main's included text counted,
				// because k advances by two only for pages that are not skipped.
				if (page.name == Form1.MainName)
					str += Form1.includedText;
				if (str == "")
					continue;

				currentPage = page;

				// Arguments are evaluated left to right, so the first lineArray[k++] is the page's
				// start and the second its end. With firstRound false, the empty text is not
				// tokenized and the call goes straight to CheckImmediateValues over that range.
				BreakToLines(
					"", 
					false, 
					Tzor, 
					CRunner.lines,
					line,
					lineArray[k++], lineArray[k++],
					false);
			}
		}

		public void BreakToLines(string s, bool debug, bool tdGUI, CCodePage page)
		{
			currentPage = page;

			ArrayList lines;
			if (debug)
				lines = CRunner.alDebugLine;
			else
				lines = form1.lines;

			this.tdGUI = tdGUI;
			SP = false;

			if (!debug)
				FindSubs(s);

			Line line = new Line();
			line.number = 1;
			line.words = new ArrayList();
			line.displayLine = 0;
			line.page = null;

			// Placeholder at index 0, matching line.number = 1 for the first real line.
			lines.Add(null);
			BreakToLines(s, debug, false, lines, line, 0, 0, true);

			if (debug)
				BreakToLines("", true, false, lines, line, 1, 2, false);
		}

		/// <summary>
		/// Runs one pass over a text. With firstRound it splits s into source lines, tokenizes them
		/// through BreakLine and then, outside debug, reads the Globals sub. Otherwise it checks
		/// the already tokenized lines from firstLine to lastLine - 1. The lock keeps concurrent
		/// calls from sharing the per-pass fields that are reset at the top.
		/// </summary>
		private void BreakToLines(string s, bool debug, bool Tzor, 
			ArrayList lines, Line line, int firstLine, int lastLine, bool firstRound)
		{
			lock (this)
			{			
				p = 0;
				myDebug = debug;
				sLoops = new Stack();
				if (debug)
					dynamicControls = true;

				// Ensures there are entries after the last source line, so a continuation on that
				// line still finds entries to read.
				s += "\r\n";

				int displayLine = line.displayLine;
				int index = 0;
				lastWord1 = new Word();
				Word word = new Word();
				blnThen = false;
				string line1 = "";

				// Splits on '\r' and '\n' separately, so "\r\n" leaves an empty entry between
				// them: "a _\r\nb" plus the added "\r\n" gives "a _", "", "b", "", "". Each entry
				// adds its length plus one to index, which ends up as the offset just past the
				// current line.
				string[] strLines = s.Split("\r\n".ToCharArray());

				int lineIndex = 0;
				try
				{
					if (firstRound)
					{
						for (; lineIndex < strLines.Length; lineIndex++)
						{
							line1 = strLines[lineIndex];
							index += line1.Length + 1;

							line.index = index;
							line.text = line1;

							displayLine++;
							line.displayLine = displayLine;
							BreakLine(ref line, ref lines, line1, ref word, ref lineIndex, strLines, ref displayLine, ref index); 
						}
						if (!debug)
							FindGlobalVariables(ref lines, ref line);
					}
					else if (!tdGUI)
					{
						CheckImmediateValues(ref lines, ref line, Tzor, 
							firstLine, lastLine, debug);
					}
				}
				catch (Exception e1)
				{
					if (!tdGUI)
					{
						if (!debug)
						{
							// The offset of the failing line's end and its page are handed to the
							// form, and the form is updated through Invoke.
							form1.UpdateTextBox1OnErrorSelection = line.index - 1;
							form1.UpdateTextBox1OnErrorPage = line.page;
							form1.Invoke(form1.doUpdateTextBox1OnError);
						}

						// The message carries the display line number and the source text with
						// tabs removed. With tdGUI set, the exception is caught without being
						// reported and the pass returns.
						throw new Exception("Error compiling program.\r\n" + 
							"Error description: " + e1.Message + "\r\n" + 
							"Occurred on line: " + line.displayLine.ToString(CRunner.cul) + "\r\n" + 
							line.text.Replace("\t", ""));
					}
				}
			}
		}

		/// <summary>
		/// Reads the page's Globals sub, found through the place recorded in CRunner.htSubs during
		/// tokenizing, and fills htGlobals and the struct table from its lines up to end sub. Dim,
		/// public and private lines declare names and are rewritten to a plain dim, and type
		/// declarations are rewritten into sized arrays. The main page gets args as a public array
		/// even when it has no Globals sub.
		/// </summary>
		private void FindGlobalVariables(ref ArrayList lines, ref Line line)
		{
			Hashtable htCurrStructs;
			if (tdGUI)
				htCurrStructs = currentPage.htStructsForIDE;
			else
				htCurrStructs = currentPage.htStructs;

			currentPage.htGlobals.Clear();
			htCurrStructs.Clear();

			if (currentPage.nameToLower == Form1.MainName.ToLower(CRunner.cul))
				if (!tdGUI)
					currentPage.htGlobals.Add(CRunner.FixModuleNames("args", Form1.MainName.ToLower(CRunner.cul)), VarStatus.Public | VarStatus.Array);
				else
					currentPage.htGlobals.Add("args", VarStatus.Public | VarStatus.Array);
			
			string globals = CRunner.FixModuleNames("globals", currentPage.nameToLower);

			if (!CRunner.htSubs.Contains(globals))
				return;
			
			Place p = (Place)CRunner.htSubs[globals];

			for (int i = p.LineI; i < lines.Count; i++)
			{
				line = (Line)lines[i];
				
				Word word1 = (Word)line.words[0];
				if (word1.Value == "end sub")
					return;

				if (word1.KeyWord == 7 || //dim public private
					word1.Value == "public" ||
					word1.Value == "private")
				{
					// Only an explicit public makes names public; both dim and private give
					// Private.
					VarStatus status;
					if (word1.Value == "public")
						status = VarStatus.Public;
					else
						status = VarStatus.Private;

					word1.Value = "dim";
					word1.KeyWord = 7;
					word1.sugMila = Word.SugMila.Shmura;
					line.words[0] = word1;
								
					// Each declared name comes right after the first word or after a comma tagged
					// 0, so commas inside array bounds such as b(2, 3) do not start new names.
					for (int j =0; j < line.words.Count - 1; j++)
					{
						Word word2 = (Word)line.words[j];
										
						if (j == 0 || (word2.Value == "," && 
							word2.KeyWord == 0))  
						{
							Word word3 = (Word)line.words[j + 1];
							// A type declaration becomes an array sized by its member count. For
							// dim type(a, b, c) pt, the members map a to 0, b to 1 and c to 2 (k
							// ends at 3), the eight words type ( a , b , c ) are removed, and (3)
							// is appended, giving dim pt(3). For dim type(a, b) pts(10), the
							// closing ) of pts is replaced instead, so the line becomes dim
							// pts(10, 2).
							if (word3.Value == "type")
							{
								ArrayList blocks = new ArrayList(4);
								Hashtable ht = new Hashtable(4);

								int k = 0;
								// j now points at type, and members are read every second word: j
								// += 2 steps over each comma.
								int firstWord = ++j;
							
								while (((Word)line.words[j + 1]).Value != ")")
								{
									j += 2;
									ht.Add(((Word)line.words[j]).Value, k++);
									if (tdGUI)
										blocks.Add(((Word)line.words[j]).Value);
								}

								line.words.RemoveRange(firstWord, (k + 1) * 2);

								// The loop left j at firstWord + 2k, so this moves it back to
								// firstWord, where the variable name now sits.
								j = j - ((k + 1) * 2 - 2);

								Word word5 = (Word)line.words[j];
								string varStr = word5.Value;

								if (j < (line.words.Count - 1))
								{
									Word word6 = (Word)line.words[j + 1];

									if (word6.Value == "(")
									{
										word6 = (Word)line.words[j + 1];
										int KeyWord = word6.KeyWord;
										// Walks to the ) whose depth tag matches the opening one,
										// stepping over any nested pairs inside the bounds.
										do
										{
											word6 = word5 = (Word)line.words[++j];
										}
										while (
											word6.Value != ")" || 
											word5.KeyWord != KeyWord);

										word5 = new Word(Word.SugMila.Klali, ",", 0, -1);
										line.words[j++] = word5;
										line.words.Insert(j++, 
											new Word(Word.SugMila.Mispar, 
											k.ToString(CRunner.cul), 0, 0));
										line.words.Insert(j, 
											new Word(Word.SugMila.Peula, ")", 0, 0));
									}
									else
									{
										word5 = new Word(Word.SugMila.Peula, "(", 0, 0);
										line.words.Insert(++j, word5);
										word5 = new Word(Word.SugMila.Mispar, 
											k.ToString(CRunner.cul), 0, 0);
										line.words.Insert(++j, word5);
										word5 = new Word(Word.SugMila.Peula, ")", 0, 0);
										line.words.Insert(++j, word5);
									}
								}
								else
								{
									word5 = new Word(Word.SugMila.Peula, "(", 0, 0);
									line.words.Insert(++j, word5);
									word5 = new Word(Word.SugMila.Mispar, 
										k.ToString(CRunner.cul), 0, 0);
									line.words.Insert(++j, word5);
									word5 = new Word(Word.SugMila.Peula, ")", 0, 0);
									line.words.Insert(++j, word5);
								}
	
								// The runtime table maps each member name to its index; the IDE
								// table keeps the member names in order.
								if (!tdGUI)
									htCurrStructs.Add(varStr, ht);
								else
									htCurrStructs.Add(varStr.ToLower(CRunner.cul), blocks);

								currentPage.htGlobals.Add(varStr, VarStatus.Array | status);
							}

							else
							{
								// Needs at least three more words after this one, enough for name
								// ( bound ), so that words[j + 2] is the word after the name.
								if (j < (line.words.Count - 3))
								{
									Word word6 = (Word)line.words[j + 2];

									if (word6.Value == "(")
									{
										currentPage.htGlobals.Add(word3.Value, 
											VarStatus.Array | status);
										continue;
									}
								}
								
								currentPage.htGlobals.Add(word3.Value, status);
							}
						}
					}
				}
				else
				{
					// A line of more than one word whose first word was classified as a variable
					// declares that variable even without =; any other line must have = as its
					// second word.
					bool isVariable = false;
					if (line.words.Count > 1)
					{
						Word word2 = (Word)line.words[0];
						isVariable = word2.sugMila == Word.SugMila.Mishtane;
					}

					// Outside dim lines, a line of the form name = value inside Globals also
					// declares a private global. A line with a single word declares nothing.
					if (!isVariable)
					{
						if (line.words.Count < 2)
							continue;
						Word word3 = (Word)line.words[1];
						if (word3.Value != "=")
							continue;
					}
		
					Word word4 = (Word)line.words[0];
					// A name already declared keeps its status and is not added twice.
					string varStr = word4.Value;
					if (!currentPage.htGlobals.Contains(varStr))
						currentPage.htGlobals.Add(varStr, VarStatus.Private);
				}
			}
		}

		/// <summary>
		/// Splits one source line into words. The text between separators, and then the separator
		/// itself, are each passed to decideWordType, which adds them to line.words and may move i:
		/// past a string or an exponent, to the end for a comment, or to -1 for a continuation. A
		/// trailing _ joins the next non-empty entry of strLines onto strLine, and scanning resumes
		/// at the joined part. A : either ends a label or splits the text into two statements.
		/// </summary>
		private void BreakLine(ref Line line, ref ArrayList lines, 
			string strLine, ref Word word, ref int lineIndex, string[] strLines,
			ref int displayLine, ref int index)
		{
			int i = 0;
			int len = strLine.Length - 1;
			int startWord = -1;
			// Empty entries, including those left between \r and \n, add nothing.
			if (len == -1)
				return;
			while (true)
			{
				bool continuation = false;
				for (; i <= len; i++)
				{
					if (sepWord.IndexOf(strLine[i]) > -1)
					{
						word.Level = 0;
						word.KeyWord = 0;
						// startWord is the last separator's index, so this is the text after it.
						// Two separators in a row give an empty word, which decideWordType
						// ignores.
						word.Value = strLine.Substring(startWord + 1, i - startWord - 1);
						decideWordType(ref word, ref line, strLine, ref i, lines);

						if (i == -1)
						{
							continuation = true;
							break;
						}
					
						// i past the end means the rest of the text was consumed, for example by a
						// comment or by a string that closes at the end of the line.
						if (i > len)
						{
							AddLine(ref line, ref lines, strLine);
							return;
						}

						if (strLine[i] == ':') //label
						{
							// A colon right after a lone word that is a variable and not a sub
							// name makes that word a label. Its Place uses lines.Count, which is
							// the index AddLine gives the line. Any other colon ends the
							// statement, and the rest of the text is broken as a new line.
							if (line.words.Count == 1 &&
								word.sugMila == Word.SugMila.Mishtane && 
								!currentPage.htSubs.Contains(word.Value))
							{
								CRunner.htLabels.Add(
									word.Value, new Place(lines.Count, -1));
								word.sugMila = Word.SugMila.Tavit;
								line.words[0] = word;
								AddLine(ref line, ref lines, strLine);
								return;
							}
							else
							{
								AddLine(ref line, ref lines, strLine);
								BreakLine(ref line, ref lines, 
									strLine.Substring(i + 1, len - i), 
									ref word, ref lineIndex, 
									strLines, ref displayLine, ref index);
								return;
							}
						}

						// The separator is classified as a word of its own; spaces, tabs and other
						// bare separators are dropped in decideWordType.
						word.Value = strLine[i].ToString(CRunner.cul);
						decideWordType(ref word, ref line, strLine, ref i, lines);
						if (i == -1)
						{
							continuation = true;
							break;
						}

						if (i > len)
						{
							AddLine(ref line, ref lines, strLine);
							return;
						}

						startWord = i;
					}
				}

				// The last word of the line has no separator after it, so it is taken here.
				if (!continuation)
				{
					word.Level = 0;
					word.KeyWord = 0;
					word.Value = strLine.Substring(startWord + 1, i - startWord - 1);
					decideWordType(ref word, ref line, strLine, ref i, lines);
					if (i != -1)
					{
						AddLine(ref line, ref lines, strLine);
						return;
					}
				}

				// Continuation: the next entry is joined, skipping one empty entry so "\r\n" text
				// also works. The line text, display count and offset grow as they do for a normal
				// line.
				lineIndex++;
				if (strLines[lineIndex].Length == 0)
					lineIndex++;

				line.text += 
					"\n" + strLines[lineIndex];

				displayLine++;
				index += (strLines[lineIndex].Length + 1);

				// Scanning resumes at the first joined character, with startWord just before it.
				// For example, "x = 1 + _" and "2" become "x = 1 + _2" with i at the 2; the _ was
				// already consumed.
				i = strLine.Length;
				startWord = strLine.Length - 1;
				strLine += strLines[lineIndex];
				len = strLine.Length - 1;
			}
		}

		/// <summary>
		/// Closes the current line: it ends a one-line if, rejects unbalanced parentheses, stores
		/// the line and starts a fresh word list with the next number. A line with no words, such
		/// as a blank or comment-only line, is not stored and does not use up a number.
		/// </summary>
		private void AddLine(ref Line line, ref ArrayList lines, string strLine)
		{
			if (line.words.Count > 0)
			{
				// An if on a line that does not end in then is a one-line if. Its branch list at
				// the current depth is copied to CRunner.alGotoWords as a count followed by
				// word/place pairs, the first word's Level points at that entry, and the block is
				// popped. An empty Klali word is put at index 1, where CheckImmediateValues later
				// records the positions of then and else.
				if (blnThen)
				{
					Word myWord;
					if (((Word)line.words[line.words.Count - 1]).Value != "then")
					{
						ArrayList tmpWord = (ArrayList)(alLevel[sLoops.Count - 1]);
						myWord = (Word)line.words[0];
						myWord.Level = CRunner.alGotoWords.Count;
						line.words[0] = myWord;
						CRunner.alGotoWords.Add(tmpWord.Count);

						for (int Index = 0; Index < tmpWord.Count; Index += 2)
						{
							CRunner.alGotoWords.Add(tmpWord[Index]);
							CRunner.alGotoWords.Add(tmpWord[Index + 1]);
						}
						sLoops.Pop();
						line.words.Insert(1,
							new Word(Word.SugMila.Klali, "", 0));
					}
				}

				blnThen = false;
				if (p != 0)
					throw new
						Exception("Invalid number of parenthesis.");

				// The line is stored before words is replaced, so the stored line keeps its own
				// word list.
				lines.Add(line);
				line.words = new ArrayList();
				lastWord1 = new Word();
				line.number++;
				p = 0;
			}
		}

		/// <summary>
		/// Rewrites a runtime add call so that a _FixRuntimeControlNames keyword and &amp; come
		/// before its first argument. Except for the types listed in the switch, the same pair also
		/// goes before its second argument. The pair is inserted at wordNum + 2, just after the
		/// word following the add keyword. A first argument followed directly by a comma is marked
		/// Immediate.
		/// </summary>
		private void FixRuntimeAddControls(
			ref Line line, int wordNum)
		{
			Word word = (Word)line.words[wordNum];

			Word word1 = new Word(Word.SugMila.Shmura, "", 0, 
				(int)CRunner.htKeyWords["_FixRuntimeControlNames"]);
			Word word2 = new Word(Word.SugMila.Peula, "&", 0, 0);

			line.words.Insert(wordNum + 2, word1);
			line.words.Insert(wordNum + 3, word2);

			Word word3 = (Word)line.words[wordNum + 4];
			Word word44;

			Word word4 = (Word)line.words[wordNum + 5];
			if (word4.Value == ",")
			{
				word3.KeyWord |= CConstants.Immediate;
				line.words[wordNum + 4] = word3;
			}

			// The type is the keyword with its leading add removed; addtimer gives timer.
			string AddedControlTypeStr = word.Value.Remove(0, 3);
			switch (AddedControlTypeStr)
			{
				case "arraylist":
				case "imagelist":
				case "form":
				case "timer":
				case "object":
				case "hashtable":
				case "stack":
					break;
				default:
					// Scans from the inserted keyword to the next comma at depth 0, counting depth
					// with the shared field p, and inserts the same pair after that comma.
					wordNum++;
					do
					{
						wordNum++;
						word44 = (Word)line.words[wordNum];
						if (word44.Value == "(")
							p++;
						else if (word44.Value == ")")
							p--;
					}
					while (word44.Value != "," || p != 0);

					line.words.Insert(wordNum + 1, word1);
					line.words.Insert(wordNum + 2, word2);

					break;
			}
		}

		/// <summary>
		/// Second pass over the tokenized lines from firstLine to lastLine - 1. For each line it
		/// checks the first word and handles sub headers. For each word it sets the Assign,
		/// Immediate, Global and Array flags, resolves module.name references, turns struct member
		/// access into array indexes, and marks the parentheses of condition lines. htVars tracks
		/// the current sub's locals: 1 means assigned but not yet read, and 0 means read, a
		/// parameter, declared with dim, or set right after keyword 5. A 1 left at end sub is
		/// reported as unused when Form1.blnCheckUnassigned is set.
		/// </summary>
		private void CheckImmediateValues(ref ArrayList lines, ref Line line, bool Tzor,
			int firstLine, int lastLine, bool debug)
		{
			// Word indexes of the open parentheses in a condition; reset for each condition line.
			Stack pPeula = new Stack();

			Hashtable htVars = new Hashtable(16);
			string prevSubName = "";
			
			for (int i = firstLine; i < lastLine; i++)
			{
				line = (Line)lines[i];

				Word prevWord = new Word("", 0);
				Word word = (Word)line.words[0];

				bool isDimLine = false;
					
				if (word.sugMila != Word.SugMila.Mishtane &&
					word.sugMila != Word.SugMila.Shmura && 
					word.sugMila != Word.SugMila.Pakad && 
					word.sugMila != Word.SugMila.SubCall && 
					word.sugMila != Word.SugMila.Module &&
					word.sugMila != Word.SugMila.Tavit && 
					word.Value != "next" &&
					word.Value != "end sub" &&
					word.Value != "else" &&
					word.Value != "case" &&
					word.Value != "else if" &&
					word.Value != "end if" &&
					word.Value != "loop" && 
					word.Value != "end select")
					throw new
						Exception("Illegal first word in line.");

				// This check is skipped in debug and for the Globals sub.
				if (word.Value == "end sub" && !myDebug)
					if (Form1.blnCheckUnassigned && prevSubName != CRunner.FixModuleNames("globals",
						currentPage.nameToLower)  && htVars.Count > 0)
					{
						foreach (DictionaryEntry de in htVars)
							if ((int)de.Value == 1)
								throw new Exception("Variable " +
									CRunner.ReturnFullName(de.Key.ToString()) +
									" in sub " +
									CRunner.ReturnFullName(prevSubName) +
									" is never used.");
					}

				// Sub header. Tokenizing removed any public or private before sub, so the line
				// reads sub name ( a , b ). Parameters are recorded as locals with 0, the (, the
				// commas and the ) are removed, and the name's KeyWord becomes minus the parameter
				// count: sub f(a, b) becomes sub f a b with KeyWord -2. A header with no
				// parentheses, or with (), gets KeyWord 0.
				if (word.Value ==  "sub")
				{
					word = (Word)line.words[1];
					prevSubName = word.Value;
	
					htVars.Clear();

					if (line.words.Count > 2)
					{
						Word nextWord = (Word)line.words[3];
						if (nextWord.Value != ")")
						{
							nextWord = (Word)line.words[2];
							if (nextWord.Value != "(")
								throw new
									Exception("Missing '(' after sub name.");

							line.words.RemoveAt(2);
							Word word1 = (Word)line.words[2];
							int j = 2;

							int Arguments = 1;
							for (;;)
							{
								if (currentPage.htGlobals.Contains(word1.Value))
									throw new
										Exception("Local variable cannot hide a global variable.");

								htVars.Add(word1.Value, 0);
								nextWord = (Word)line.words[++j];

								if (nextWord.Value == ")")
								{
									line.words.RemoveAt(j);
									break;
								}

								if (nextWord.Value != ",")
									throw new
										Exception("Syntax error.");

								line.words.RemoveAt(j);
								word1 = (Word)line.words[j];
								Arguments++;
							}
						
							word.KeyWord = -Arguments;
							line.words[1] = word;
							continue;
						}
					}

					word.KeyWord = 0;
					line.words[1] = word;	
				}

				else
				{
					// A line starting with a variable or control is an assignment to it; a new
					// local is recorded as assigned but not yet read.
					if (word.sugMila == Word.SugMila.Mishtane || 
						word.sugMila == Word.SugMila.Pakad)
					{
						line.words.RemoveAt(0);
						word.KeyWord |= CConstants.Assign;
						line.words.Insert(0, word);

						if (word.sugMila == Word.SugMila.Mishtane &&
							!currentPage.htGlobals.Contains(word.Value) && 
							!htVars.Contains(word.Value))
						{
							htVars.Add(word.Value, 1);
						}
					}

					if (word.sugMila == Word.SugMila.Shmura && 
						word.Value == "dim")
					{
						isDimLine = true;
					}

					bool firstIfWord;
					// Lines starting with keywords numbered 1, 3 or 4, or with loop or else if,
					// have their parentheses handled as condition grouping below.
					if (word.KeyWord == 1 || word.KeyWord == 3 || 
						word.KeyWord == 4 ||
						word.Value == "loop" || word.Value == "else if")
					{
						pPeula = new Stack();
						firstIfWord = true;
					}
					else
						firstIfWord = false;

					for (int j = 0; j < line.words.Count; j++)
					{
						CCodePage tmpPage = currentPage;

						word = (Word)line.words[j];

						if (word.sugMila == Word.SugMila.Peula)
						{
							if (word.Value == "(")
								p++;
							else if (word.Value == ")")
								p--;
						}
						
						// Runtime add calls are rewritten in place. With Tzor set, the call's
						// place is first passed to CRunner.CMesharsher.
						if (dynamicControls && word.sugMila == Word.SugMila.Shmura &&
							word.Value.StartsWith("add") &&
							word.Value != "addevent")
						{
							if (Tzor)
								CRunner.CMesharsher.FindRuntimeControls(new Place(i, j));
							FixRuntimeAddControls(ref line, j);
						}

						//CSugMila.Module
						if (word.sugMila == Word.SugMila.Module)
						{
							if (prevSubName == CRunner.FixModuleNames("globals",
								currentPage.nameToLower))
								throw new
									Exception(
									"Module calls are not allowed in sub Globals.");
							// module.name: the Module word and the dot are removed, and the name
							// is looked up in the named page under its module-qualified key. A sub
							// becomes SubCall, a global becomes a variable (or a control access
							// when another dot follows), and anything else becomes a control.
							// Outside debug, private subs and globals of another page are refused.
							// tmpPage switches to that page for the checks that follow on this
							// word.
							var page = (CCodePage)form1.htCodePages[word.Value];

							line.words.RemoveAt(j);
							line.words.RemoveAt(j);

							Word myWord;
							string key;

							myWord = (Word)line.words[j];
							key = myWord.Value;
							key = CRunner.FixModuleNames(key, page.nameToLower);

							Word nextWord = (Word)line.words[j];
							line.words.RemoveAt(j);

							if (page.htSubs.Contains(key))
							{

								if (((VarStatus)page.htSubs[key] & VarStatus.Private) ==
									VarStatus.Private && tmpPage != page && !debug)
									throw new
										Exception(CRunner.ReturnFullName(key) + " is a private member.");

								nextWord.sugMila = Word.SugMila.SubCall;
							}
							else if (page.htGlobals.Contains(key))
							{

								if (((VarStatus)page.htGlobals[key] & VarStatus.Private) ==
									VarStatus.Private && tmpPage != page && !debug)
									throw new
										Exception(CRunner.ReturnFullName(key) + " is a private member.");

								nextWord.sugMila = Word.SugMila.Mishtane;

								if (line.words.Count > j)
								{
									myWord = (Word)line.words[j];
									if (myWord.Value == ".")
										nextWord.sugMila = Word.SugMila.Pakad;
								}

								if (j == 0)
									nextWord.KeyWord |= CConstants.Assign;
							}
							else
							{
								nextWord.sugMila = Word.SugMila.Pakad;

								if (j == 0)
									nextWord.KeyWord |= CConstants.Assign;
							}

							tmpPage = page;
							nextWord.Value = CRunner.FixModuleNames(nextWord.Value, page.nameToLower);
							word = nextWord;
							line.words.Insert(j, nextWord);
						}

						//CSugMila.Pakad
						if (word.sugMila == Word.SugMila.Pakad && tmpPage.htStructs.Contains(word.Value))
						{
							// A dot access on a struct variable becomes an array index: with
							// members x at 0 and y at 1, pt . y becomes pt ( 1 ).
							var key = word.Value;

							word.sugMila = Word.SugMila.Mishtane;
							line.words[j] = word;

							Word nextWord = new Word(Word.SugMila.Peula, "(", 0, 0);
							line.words[j + 1] = nextWord;

							Word memberWord = (Word)line.words[j + 2];
							nextWord = new Word(Word.SugMila.Mispar,
							   ((int)((Hashtable)tmpPage.htStructs[key])[CRunner.FixModuleNames(memberWord.Value, tmpPage.nameToLower)]).ToString(CRunner.cul),
							   0, 0);
							line.words[j + 2] = nextWord;

							nextWord = new Word(Word.SugMila.Peula, ")", 0, 0);
							line.words.Insert(j + 3, nextWord);
						}

						if (j > 0)
						{
							prevWord = (Word)line.words[j - 1];

							bool assigned = false;

							// After keyword 5, then or else, a variable or control is an
							// assignment target. A new local after then or else counts as assigned
							// but not read; after keyword 5 it counts as used.
							if (prevWord.KeyWord == 5 ||
								prevWord.Value == "then" ||
								prevWord.Value == "else")
							{
								if (word.sugMila == Word.SugMila.Mishtane ||
									word.sugMila == Word.SugMila.Pakad)
								{
									word.KeyWord |= CConstants.Assign;
									line.words[j] = word;
									assigned = true;

									if (word.sugMila == Word.SugMila.Mishtane && !tmpPage.htGlobals.Contains(word.Value))
									{
										if (
											prevWord.KeyWord != 5 && !htVars.Contains(word.Value))
											htVars.Add(word.Value, 1);
										else if (prevWord.KeyWord == 5)
										{
											if (!htVars.Contains(word.Value))
												htVars.Add(word.Value, 0);
											else
												htVars[word.Value] = 0;
										}
									}
								}
							}

							if (!assigned)
							{
								// A variable, number or string stands alone, and is marked
								// Immediate, when no operator comes before it (other than ( or ,)
								// and none comes after it (other than ) or ,). In x = a + 1
								// neither a nor 1 qualifies, while in f(a, 3) both do.
								if (word.sugMila == Word.SugMila.Mishtane ||
									word.sugMila == Word.SugMila.Mispar ||
									word.sugMila == Word.SugMila.Mahrozet)
								{
									if (!
										(prevWord.sugMila == Word.SugMila.Peula && prevWord.Value != "(" && prevWord.Value != ","))
									{
										bool followedByOperator = false;

										if (j != line.words.Count - 1)
										{
											var nextWord = (Word)line.words[j + 1];
											if (nextWord.sugMila ==
												Word.SugMila.Peula &&
												nextWord.Value != ")" &&
												nextWord.Value != ",")
												followedByOperator = true;
										}

										if (!followedByOperator)
										{
											word.KeyWord |= CConstants.Immediate;
											line.words[j] = word;
										}
									}
								}

								if (!debug)
									CheckSyntaxError(word, prevWord, firstIfWord);
							}
						}
					
						// Globals get the Global flag. A declared array must be followed by (, and
						// a variable not declared as an array must not be.
						if (word.sugMila == Word.SugMila.Mishtane)
						{
							if (tmpPage.htGlobals.Contains(word.Value))
							{
								word.KeyWord |= CConstants.Global;
								
								if (((VarStatus)tmpPage.htGlobals[word.Value] & 
									(VarStatus.Array)) ==
									VarStatus.Array)
								{
									// For an array of structs, arr(i).member becomes arr(i,
									// index). The matching ) is found by its depth tag, then the
									// ), the dot and the member are replaced by a comma, the
									// member's index and a ). With y at index 1, pts(2).y becomes
									// pts(2, 1).
									if (tmpPage.htStructs.Contains(word.Value))
									{
										var word1 = (Word)line.words[j + 1];
										int KeyWord = word1.KeyWord;
										int k = j;
										do
										{
											word1 = 
												(Word)line.words[++k];
										}
										while (
											word1.Value != ")" || 
											word1.KeyWord != KeyWord);

										if (line.words.Count - 1 > k + 1)
										{
											word1 = (Word)line.words[k + 1];

											if (word1.Value == ".")
											{
												line.words[k] = new Word(Word.SugMila.Klali, ",", 0, 0);
												word1 = (Word)line.words[k + 2];
												string memberName = CRunner.FixModuleNames(word1.Value, tmpPage.nameToLower);
												string memberIndex = 
													((int)((Hashtable)tmpPage.htStructs[word.Value])[memberName]).
													ToString(CRunner.cul);
												line.words[k + 1] = new Word(Word.SugMila.Mispar, memberIndex, 0, 0);
												line.words[k + 2] = new Word(Word.SugMila.Peula, ")", 0, 0);
											}
										}
									}

									var nextWord = (Word)line.words[j + 1];
									if (nextWord.Value != "(")
										throw new
											Exception("Missing '(' after array variable.");
									word.KeyWord |= CConstants.Array;
								}
								else
								{
									if (line.words.Count > j + 1)
									{
										var nextWord = (Word)line.words[j + 1];
										if (nextWord.Value == "(")
											throw new
												Exception("Use of undeclared array.");
									}
								}

								// Written back so the list holds the flagged word.
								line.words.RemoveAt(j);
								line.words.Insert(j, word);
							}
							else 
							{
								if (line.words.Count > j + 1)
								{
									var nextWord = (Word)line.words[j + 1];
									if (nextWord.Value == "(")
										throw new
											Exception("Use of undeclared array.");
								}

								// Locals named on a dim line count as used.
								if (isDimLine)
								{
									if (!htVars.Contains(word.Value))
										htVars.Add(word.Value, 0);
									else
										htVars[word.Value] = 0;
								}
								else if ((word.KeyWord & CConstants.Assign) != CConstants.Assign)
								{
									// Reading a local that was never assigned is an error. It
									// passes only when the word stands alone (Immediate) and is
									// either inside parentheses or a known label name: goto lbl
									// passes because lbl is a label with no operator around it.
									// When the check is off or the local is already known, it is
									// marked as read (0).
									if (!myDebug && Form1.blnCheckUnassigned && !htVars.Contains(word.Value))
									{
										if ((p == 0 && !CRunner.htLabels.Contains(word.Value)) || (word.KeyWord & CConstants.Immediate) != CConstants.Immediate)
											throw new Exception("Variable " + CRunner.ReturnFullName(word.Value) +
												" is used before it is assigned any value.");
									}
									else
										htVars[word.Value] = 0;
								}
							}
						}

						//CSugMila.Pakad
						if (!dynamicControls && word.sugMila == Word.SugMila.Pakad)
						{
							string nameType = CRunner.UnfixModuleNames(word.Value);

							if (!tmpPage.htIControls.Contains(nameType) && 
								!tmpPage.htObjects.Contains(nameType))
								throw new
									Exception(nameType + " is not a known control or object.");
						}

						// For a one-line if, the Klali placeholder at index 1 receives the
						// position of then in its Level and minus the position of else in its
						// KeyWord.
						if (j != 0)
						{
							if (j > 1)
							{
								Word firstWord = (Word)line.words[1];
								if (firstWord.sugMila == Word.SugMila.Klali &&
									word.sugMila == Word.SugMila.Klali)
								{
									if (word.Value == "then" || word.Value == "else")
									{
										firstIfWord = false;
										Word firstWord1 = (Word)line.words[1];

										if (word.Value == "then")
											firstWord1.Level = j;
										else
											firstWord1.KeyWord = -j;

										line.words[1] = firstWord1;
									}
								}
							}

							// In a condition, each ( first becomes {. A comparison, and or or
							// turns the innermost open one back into ( with ConditionOpener, and
							// any other operator turns it back into a plain (. At ), an opener
							// that is still { also gets ConditionOpener, and every opener's Level
							// is set to minus the position of its ). In if (a + 1) > 2 then the
							// pair stays a plain grouping, while in if (a > 1) and b then it
							// becomes a condition opener.
							if (firstIfWord)
							{
								if (word.sugMila == Word.SugMila.Klali && word.Value.Length > 0)
								{
									if (word.Value[0] == '=' ||
										word.Value[0] == '<' ||
										word.Value[0] == '>')
									{
										if (pPeula.Count > 0)
										{
											var index = (int)pPeula.Peek();
											var tmpWord = (Word)line.words[index];
											tmpWord.Value = "(";
											tmpWord.KeyWord = CConstants.ConditionOpener;
											line.words[index] = tmpWord;
										}
										word.KeyWord = CConstants.Condition;
										line.words[j] = word;
									}
								}
								
								if (word.sugMila == Word.SugMila.Klali &&
									pPeula.Count > 0)
								{
									if (word.Value == "and" || word.Value == "or")
									{
										var index = (int)pPeula.Peek();
										var word3 = (Word)line.words[index];
										word3.Value = "(";
										word3.KeyWord = CConstants.ConditionOpener;
										line.words[index] = word3;
									}
								}

								if (word.sugMila == Word.SugMila.Peula)
								{
									if (word.Value == "(")
									{
										word.Value = "{";
										line.words[j] = word;
										pPeula.Push(j);
									}
									else if (word.Value == ")")
									{
										int BeforeLast = (int)pPeula.Pop();
										Word word2 = (Word)line.words[BeforeLast];
										if (word2.Value == "{")
										{
											word2.Value = "(";
											word2.KeyWord = CConstants.ConditionOpener;
										}

										word2.Level = -j;

										line.words[BeforeLast] = word2;
									}
									else if (word.Value != "." && pPeula.Count > 0)
									{
										int BeforeLast = (int)pPeula.Peek();
										Word word2 = (Word)line.words[BeforeLast];
										if (word2.Value == "{")
										{
											word2.Value = "(";
											line.words[BeforeLast] = word2;
										}
									}
								}
							}
						}
					}

					//Checking syntax
					if (line.words.Count > 1 &&
						word.sugMila != Word.SugMila.Shmura &&
						word.sugMila != Word.SugMila.Mishtane &&
						word.sugMila != Word.SugMila.SubCall &&
						word.sugMila != Word.SugMila.Mispar &&
						word.sugMila != Word.SugMila.Mahrozet &&
						word.sugMila != Word.SugMila.Property &&
						word.Value != ")" && word.Value != "then" && word.sugMila != Word.SugMila.TypeOf)
					{
						// word is now the line's last word. A line ending in an operator or in
						// another general word is rejected, except for case else.
						Word thisWord = (Word)line.words[line.words.Count - 2];
						if (!(thisWord.Value == "case" && word.Value == "else"))
							throw new
								Exception("Syntax error.");
					}
				}
			}
		}

		/// <summary>
		/// Rejects two operands in a row, such as a 5 or "x" y, where a ) also counts as ending an
		/// operand. It also rejects select followed by case, and = after a sub call outside a
		/// condition line.
		/// </summary>
		private void CheckSyntaxError(Word word, Word prevWord,
			bool condition)
		{
			Word.SugMila prevMila = prevWord.sugMila;
			Word.SugMila mila = word.sugMila;

			if ((prevMila == Word.SugMila.Mahrozet ||
				prevMila == Word.SugMila.Mispar ||
				prevMila == Word.SugMila.SubCall ||
				prevMila == Word.SugMila.Mishtane ||
				prevMila == Word.SugMila.Property ||
				prevWord.Value == ")") && 
				(mila == Word.SugMila.Mahrozet ||
				mila == Word.SugMila.Mispar ||
				mila == Word.SugMila.Shmura ||
				mila == Word.SugMila.SubCall || 
				mila == Word.SugMila.Mishtane))
				throw new 
					Exception("Syntax error.");

			if (prevMila == Word.SugMila.Shmura && 
				prevWord.Value == "select" &&
				mila == Word.SugMila.Klali &&
				word.Value == "case")
				throw new
					Exception("Select keyword should not be followed with Case.\n" +
					"See Select keyword syntax.");

			if (!condition && prevMila == Word.SugMila.SubCall &&
				word.Value == "=")
				throw new 
					Exception("Subroutine identifier cannot be assigned.");
		}

		/// <summary>
		/// Classifies word.Value and, unless the word is dropped, appends it to line.words and
		/// makes it lastWord1. It may merge the word with the previous one (removing that one from
		/// the line), move i past text it consumes, or set i to -1 to ask for a continuation. It
		/// also keeps the block stacks and goto tables for block keywords and records sub names in
		/// CRunner.htSubs.
		/// </summary>
		private void decideWordType(ref Word word, ref Line line, 
			string strLine, ref int i, ArrayList lines)
		{
			if (word.Value == "")
				return;

			if (word.Value.Length == 1 && word.Value[0] == '_')
			{
				if (lastWord1.Value == "sub")
					throw new
						Exception("Continuation character is not allowed here.");

				// i is the index just after the _, so strLine[i - 2] is the character before it.
				if (strLine.Length > 1)
				{
					switch (strLine[i - 2])
					{
						case '\t':
						case '\n':
						case ' ':
						case '_':
							break;
						default:
							throw new
								Exception("Continuation character must follow a space.");
					}
				}

				// Only spaces, tabs or a comment may follow the _; a comment moves i to the end.
				while (i < strLine.Length)
				{
					switch (strLine[i])
					{
						case '\t':
						case ' ':
							break;
						default:
							if (strLine[i] == '\'')
								i = strLine.Length;
							else
								throw new
									Exception("Only comments are allowed after " +
									"a continuation character.");
			   			break;
					}
					i++;
				}
				// -1 tells BreakLine to join the next source line.
				i = -1;
				
				return;
			}

			// A piece of a string that lacks its closing quote is extended from i up to the next
			// quote, and i moves past that quote. For "hi there", the first piece is "hi and "
			// there" is appended. The quotes are then stripped.
			if (word.Value[0] == '"')
			{
				int l = word.Value.Length - 1;
				if (l == 0 || word.Value[l] != '"')
				{
					int nextQuotes = strLine.IndexOf("\"", i + 1);
					word.Value = word.Value + strLine.Substring(i, nextQuotes - i);
					i = nextQuotes + 1;
				}
				word.Value = word.Value.Replace("\"", "");
				word.sugMila = Word.SugMila.Mahrozet;
			}
			else
			{
				// A ' or # starts a comment; i moves to the end so BreakLine finishes the line.
				if (word.Value[0] == '\'' || word.Value[0] == '#')
				{
					i = strLine.Length;
					return;
				}
			   	else if (word.Value == " ")
					return;
				else
				{
					string orgVal = word.Value;
					if (word.Value.IndexOf("\"") > -1)
						throw new
							Exception("Syntax error.");

					// Words are compared in lower case; orgVal keeps the original spelling for
					// messages and for tdGUI.
					word.Value = word.Value.ToLower(CRunner.cul);
			
					// A named constant is replaced by its value and its kind.
					if (CRunner.htConstants.Contains(word.Value))
					{
						word.sugMila = ((Constant)(CRunner.htConstants[word.Value])).sugMila;
						word.Value = ((Constant)(CRunner.htConstants[word.Value])).Value;
					}

					else if (word.Value.IndexOf(",") > -1)
					{
						// A comma is tagged with minus the current depth, so a top-level comma has
						// KeyWord 0.
						word.sugMila = Word.SugMila.Klali;
						word.KeyWord = -p;
					}

					else if (OPERATORS.IndexOf(word.Value.ToLower(CRunner.cul)) > -1 || 
						word.Value == "mod")
					{
						// A dot after a number continues it: 3 and . become the number 3., and the
						// digits that follow are joined to it further down.
						if (lastWord1.sugMila == Word.SugMila.Mispar &&
							word.Value == ".")
						{
							line.words.RemoveAt(line.words.Count - 1);
							word.Value = lastWord1.Value + word.Value;
							word.sugMila = Word.SugMila.Mispar;
						}
						else
						{
							// A dot after a variable turns that variable into a module reference
							// when a code page has its name, and into a control otherwise. It is
							// removed and added again so the stored copy gets the new kind.
							if (lastWord1.sugMila == Word.SugMila.Mishtane &&
								word.Value == ".")
							{
								line.words.RemoveAt(line.words.Count - 1);
								if (form1.htCodePages.Contains(lastWord1.Value))
									lastWord1.sugMila = Word.SugMila.Module;
								else
									lastWord1.sugMila = Word.SugMila.Pakad;
								line.words.Add(lastWord1);
							}

							if (word.Value == "(")
							{
								word.KeyWord = -p;
								p++;
							}
							else if (word.Value == ")")
							{
								p--;
								word.KeyWord = -p;
								if (p < 0)
									throw new
										Exception("Invalid number of parenthesis.");
							}

							// Two operators in a row are rejected unless the first is (, the
							// second is ), - or a single ., or an operator other than ) is
							// followed by (. A ) followed by ( is rejected. So a * -b and a + (b)
							// pass, while a + * b and (a)(b) fail.
							if (lastWord1.sugMila == Word.SugMila.Peula)
							{
								if (word.Value != "." || lastWord1.Value == ".")
								{
									if (lastWord1.Value != "(")
									{
										if (word.Value != ")" && word.Value != "-")
										{
											if (lastWord1.Value == ")" || word.Value != "(")
											{
												if (lastWord1.Value != ")" || word.Value == "(")
													throw new
														Exception("Syntax error.");
											}
										}
									}
								}
							}

							word.sugMila = Word.SugMila.Peula;
						}
					}

					else if (CONDITIONS.IndexOf(word.Value) > -1 ||
						word.Value == "and" || word.Value == "or")
					{
						// <, > and = next to each other merge into one condition word; < followed
						// by = gives <=.
						if ("<>=".IndexOf(lastWord1.Value) > -1 &&
							"<>=".IndexOf(word.Value) > -1)
						{
							line.words.RemoveAt(line.words.Count - 1);
							word.Value = lastWord1.Value + word.Value;

						}
						word.sugMila =
							Word.SugMila.Klali;
					}

					else
					{
						// Bare separators such as a tab or : are not kept.
						if (sepWord.IndexOf(word.Value) > -1)
							return;

						// end followed by a word, else if, and do while or do until are each
						// merged into a single word.
						if ((lastWord1.sugMila == Word.SugMila.Klali &&
							lastWord1.Value == "end") ||
							(lastWord1.Value == "else" && word.Value == "if"))
						{
							line.words.RemoveAt(line.words.Count - 1);
							word.Value = lastWord1.Value + " " + word.Value;
						}

						if (lastWord1.sugMila == Word.SugMila.Klali &&
							lastWord1.Value == "do")
						{
							if (word.Value == "while" || word.Value == "until")
							{
								line.words.RemoveAt(line.words.Count - 1);
								word.Value = lastWord1.Value + " " + word.Value;
							}
						}

						if (CRunner.htKeyWords.Contains(word.Value) && 
							lastWord1.Value != ".")
						{
							// The word before sub, such as public or private, is dropped so that
							// sub is always first.
							if (word.Value == "sub" && line.words.Count > 0)
								line.words.RemoveAt(0);

							// do stays a general word, waiting to merge with while or until, when
							// a w or u appears later on the line before any comment or colon;
							// otherwise it is a keyword.
							if (word.Value == "do")
							{
								string thisLine = strLine.ToLower(CRunner.cul);
								int k;
								for (k = i; k < thisLine.Length; k++)
								{
									if (thisLine[k] == '_')
										throw new
											Exception("Continuation character is not allowed here.");
									if (thisLine[k] == 'w' || thisLine[k] == 'u')
										break;
									if (thisLine[k] == '\'' || thisLine[k] == ':')
										k = strLine.Length - 1;
								}

								if (k != strLine.Length)
								{
									word.sugMila = Word.SugMila.Klali;
									lastWord1 = word;
									line.words.Add(word);
									return;
								}
							}

							word.sugMila = Word.SugMila.Shmura;
							// The keyword's number from CRunner.htKeyWords goes into KeyWord;
							// later passes test some of these numbers, such as 5 and 7.
							word.KeyWord = (int)CRunner.htKeyWords[word.Value];

							if (SP)
							{
								switch (word.Value)
								{
									case "addbutton":
									case "addimagebutton":
									case "addnumupdown":
									case "addradiobtn":
									case "addlistbox":
										throw new
											Exception("Smartphones do not support \"" + orgVal + "\".");
								}
							}

							if (word.Value.StartsWith("add") &&
								word.Value != "addevent")
								dynamicControls = true;

							// Block opener: its place (line number, word index) and text are
							// pushed, and the branch list for the new depth is created or cleared.
							if (CRunner.htLoops.Contains(word.Value))
							{
								if (word.Value == "if")
									blnThen = true;

								sLoops.Push(new LevelPlace(new Place(line.number,
									line.words.Count), word.Value));

								if (sLoops.Count - 1 > alLevel.Count - 1)
									alLevel.Add(new ArrayList());
								else
									((ArrayList)alLevel[sLoops.Count - 1]).Clear();
							}
						}

						else if (CRunner.htLoops.ContainsValue(word.Value))
						{
							// A closing keyword must be the one expected for the innermost opener;
							// otherwise the expected closer is named in the error.
							if ((string)CRunner.htLoops[
								((LevelPlace)sLoops.Peek()).word] != word.Value)
								throw new
									Exception("Missing Keyword: " + 
									CRunner.htLoops[((LevelPlace)sLoops.Peek()).word]);

							word.sugMila = Word.SugMila.Klali;

							var alCurrentLevel = (ArrayList)alLevel[sLoops.Count - 1];
							alCurrentLevel.Add(word.Value);
							alCurrentLevel.Add(new Place(line.number, line.words.Count));

							// Only a block nested inside another opener gets a goto table. The
							// opener's Level points at that table in CRunner.alGotoWords. For if
							// and select the table is the count followed by word/place pairs, and
							// for other blocks it is just the places. if … else … end if stores 4,
							// else, its place, end if, its place.
							if (sLoops.Count > 1)
							{
								// This local p hides the depth field within this block.
								Place p = ((LevelPlace)sLoops.Peek()).place;
								Line tmpline = (Line)lines[p.LineI];
								var tmpword = (Word)tmpline.words[p.WordI];
								tmpword.Level = CRunner.alGotoWords.Count;
								tmpline.words[p.WordI] = tmpword;
								if (tmpword.Value == "if" ||
								    tmpword.Value == "select")
								{
									CRunner.alGotoWords.Add(alCurrentLevel.Count);
									for (int j = 0; j < alCurrentLevel.Count; j += 2)
									{
										CRunner.alGotoWords.Add(alCurrentLevel[j]);
										CRunner.alGotoWords.Add(alCurrentLevel[j + 1]);
									}
								}
								else
									for (int j = 0; j < alCurrentLevel.Count; j += 2)
										CRunner.alGotoWords.Add(alCurrentLevel[j + 1]);
							}

							sLoops.Pop();
						}

						else if (CRunner.htGeneralKW.Contains(word.Value))
						{

							word.sugMila = Word.SugMila.Klali;

							// else, else if and case add their place to the current depth's list.
							// else if first removes the else pair that was recorded for the word
							// just merged into it.
							if (word.Value == "else" || word.Value == "else if" || word.Value == "case")
							{
								var alCurrentLevel = (ArrayList)alLevel[sLoops.Count - 1];

								if (word.Value == "else if")
									alCurrentLevel.RemoveRange(alCurrentLevel.Count - 2, 2);

								alCurrentLevel.Add(word.Value);
								alCurrentLevel.Add(new Place(line.number, line.words.Count));
							}
						}

						else if (Char.IsLetter(word.Value[0]))
						{
							// Words starting with a letter: after as they are a type name, and
							// after a dot a property. A code page name becomes a variable, turned
							// into a module reference later if a dot follows. Any other word
							// becomes a sub call if the page declares that sub, or else a
							// variable, in both cases under its module-qualified name.
							if (lastWord1.sugMila == Word.SugMila.Klali &&
								lastWord1.Value == "as")
								word.sugMila = Word.SugMila.TypeOf;

							else if (lastWord1.Value == ".")
								word.sugMila = Word.SugMila.Property;

							else if (!form1.htCodePages.Contains(word.Value))
							{
								word.Value = CRunner.FixModuleNames(word.Value, currentPage.nameToLower);

								if (currentPage.htSubs.Contains(word.Value))
								{
									word.sugMila = Word.SugMila.SubCall;
									word.KeyWord = -p;
								}
								else
								{
									if (tdGUI && word.Value != "globals")
										word.Value = orgVal;
									word.sugMila = Word.SugMila.Mishtane;
								}
							}
							else
								word.sugMila = Word.SugMila.Mishtane;
						}

						else
						{
							// Numbers: a word after a dot or after a number is joined to it, so 3.
							// followed by 14 gives 3.14, which is parsed and formatted again with
							// CRunner.cul. A word ending in e takes the sign and digits up to the
							// next separator and is kept as text: 1e and +5 give 1e+5.
							bool e = false;
							if (word.Value[word.Value.Length - 1] == 'e')
								e = true;

							if (lastWord1.Value == ".")
							{
								line.words.RemoveAt(line.words.Count - 1);
								word.Value = "." + word.Value;
							}
							else if (lastWord1.sugMila == Word.SugMila.Mispar)
							{
								line.words.RemoveAt(line.words.Count - 1);
								word.Value = lastWord1.Value + word.Value;
							}

							if (!e)
							{
								double val = double.
									Parse(word.Value, CRunner.cul);
								word.Value = val.ToString(CRunner.cul);
							}
						
							else
							{
								int nextSep = strLine.IndexOfAny(
									sepWord.ToCharArray(), i + 1);

								if (nextSep != -1)
								{
									word.Value = word.Value + 
										strLine.Substring(i, nextSep - i);
									i = nextSep;
								}
								else
								{
									word.Value = word.Value + 
										strLine.Substring(i, strLine.Length - i);
									i = strLine.Length;
								}
							}

							word.sugMila = Word.SugMila.Mispar;
						}
					}
				}
			}

			// The word after the sub keyword is the sub's name and is stored with its place in
			// CRunner.htSubs; lines.Count there is the index the current line will take, and
			// FindGlobalVariables finds Globals this way. A name without an underscore is reported
			// as clashing with a module name.
			if (lastWord1.Value == "sub" && lastWord1.sugMila == Word.SugMila.Shmura)
			{
				if (word.Value.IndexOf("_") == -1)
					throw new
						Exception("A module and a sub cannot share the same name: " +
						word.Value);
				
				CRunner.htSubs.Add(word.Value,
					new Place(lines.Count, line.words.Count));
			}

			lastWord1 = word;
			line.words.Add(word);
		}
	}
}
