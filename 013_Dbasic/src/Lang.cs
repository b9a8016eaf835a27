/*
 * Defines the editor's syntax language for Dbasic. Sub/End Sub tokens and region directives become
 * collapsible outlining blocks, each with a one-line collapsed caption. Word completion merges the
 * module, keyword, sub, control, global and object lists held on Form1. It then scans lines
 * backward from the caret with two regexes to collect local variable names, stopping at the
 * enclosing Sub line. While the static insideModuleCall flag is set, modules, keywords and locals
 * are all left out.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.Dynamic;
using Dbasic;

namespace Dbasic
{
	/// <summary>
	/// Summary description for Lang.
	/// </summary>
	public class Lang : DynamicOutliningSyntaxLanguage
	{
		/// <summary>
		/// Both regexes are built lazily on the first completion made outside a module call.
		/// </summary>
		Regex regEqual;
		Regex regSub;

		/// <summary>
		/// Reused and cleared on each completion. Keys are lowercased names, and values keep the
		/// spelling that was found.
		/// </summary>
		Hashtable htLocals = new Hashtable(8);

		public static bool insideModuleCall = false;


		public Lang() : base()
		{
		}

		public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction) 
		{
			IToken token = tokenStream.Peek();

			switch(token.Key) 
			{
				case "SubWordToken":
					outliningKey = "CodeBlock";
					tokenAction = OutliningNodeAction.Start;
					break;
				case "EndSubWordToken":
					outliningKey = "CodeBlock";
					tokenAction = OutliningNodeAction.End;
					break;
				case "RegionPreProcessorDirectiveStartToken":
					outliningKey = "RegionPreProcessorDirective";
					tokenAction = OutliningNodeAction.Start;
					break;
				case "EndRegionPreProcessorDirectiveStartToken":
					outliningKey = "RegionPreProcessorDirective";
					tokenAction = OutliningNodeAction.End;
					break;
			}
		}

		/// <summary>
		/// For a block whose first line contains "sub", the caption runs from "sub" to the end of
		/// that line, so "Sub Foo(x)\n..." gives "Sub Foo(x)". Otherwise it is the text after the
		/// seven characters of "#region". If the text has no newline, length is -1, both checks
		/// fail, and the caption is left unchanged.
		/// </summary>
		public override void SetOutliningNodeCollapsedText(OutliningNode node) 
		{
			string s = node.Text;
			int begin = s.ToLower(CRunner.cul).IndexOf("sub");
			int length  = s.IndexOf("\n");;
            
			if(begin > -1 && begin < length)
			{
				node.CollapsedText = s.Substring(begin,(length-begin));
				return;
			}
    
			begin = s.ToLower(CRunner.cul).IndexOf("#region");

			if(begin > -1 && begin < length)
				node.CollapsedText = s.Substring(begin+7,(length-begin-7));
		}

		public override bool IntelliPromptMemberListSupported 
		{
			get
			{
				return true;
			}
		}

		public override bool IntelliPromptCompleteWord(SyntaxEditor syntaxEditor) 
		{
			IntelliPromptMemberList ipml = syntaxEditor.IntelliPrompt.MemberList;
			ipml.Clear();
			ipml.CaseSensitiveMatch=false;
			ipml.Sorted=false;

			if(!insideModuleCall) 
			{
				ipml.AddRange((IntelliPromptMemberListItem[])Form1.intellipromptModules.ToArray(typeof(IntelliPromptMemberListItem)));
				if(Form1.blnIncludeKeywordsAutoComplete) 
					ipml.AddRange((IntelliPromptMemberListItem[])Form1.intellpromptKeywords.ToArray(typeof(IntelliPromptMemberListItem)));
			}

			ipml.AddRange((IntelliPromptMemberListItem[])Form1.intellipromptSubs.ToArray(typeof(IntelliPromptMemberListItem)));

			if(Form1.intellipromptControls!=null) 
				ipml.AddRange((IntelliPromptMemberListItem[])Form1.intellipromptControls.ToArray(typeof(IntelliPromptMemberListItem)));
			
			ipml.AddRange((IntelliPromptMemberListItem[])Form1.intellipromptGlobals.ToArray(typeof(IntelliPromptMemberListItem)));
			ipml.AddRange((IntelliPromptMemberListItem[])Form1.intellipromptObjects.ToArray(typeof(IntelliPromptMemberListItem)));
			
			// Sorting is switched on only after the bulk additions; the local variables are added
			// after this point.
			ipml.Sorted=true;
			//Now we handle local variables

			EditorView  ev = syntaxEditor.SelectedView;
			Document     d = syntaxEditor.Document;
			int  startPos;

			string sepWord = LinesWords.sepWord;
			string sepLine = LinesWords.sepLine;
			string sep = sepLine + sepWord;
            
			// Get the index of nearest space or period before the caret position
			if(ev.Selection.StartOffset-1 < 0) 
				return false;

			// Scans back to the nearest separator character to find startPos. The word then starts
			// at startPos+1. For "a foo b" with the caret after "fo", the back scan stops on the
			// space at 1 and the forward scan on the space at 5. That gives lastWordLength = 5-1-1
			// = 3, which covers "foo".
			TextStream tgr = d.GetTextStream(ev.Selection.StartOffset-1);
			while (tgr.Offset > 0 && sep.IndexOf(tgr.Character) == -1) 
				tgr.Offset--;
				startPos = tgr.Offset;

			// Get the index of nearest space or period after the caret position
			tgr = d.GetTextStream(ev.Selection.StartOffset-1);
			while (tgr.Offset < d.Length && sep.IndexOf(tgr.Character) == -1) 
				tgr.Offset++;

			int lastWordLength = tgr.Offset - startPos - 1;


			//Search through ALL the lines(backwards) and add all local variables found
			int lineIndex = ev.CurrentDocumentLine.Index;
			
			if(!insideModuleCall) 
			{
				if(regEqual == null) 
				{
					// regEqual matches a name followed by '=' in three places: at line start,
					// after ':', or after a word ending in n or r plus whitespace (as in "For i =
					// 1"). It also matches every name in a Dim list. regSub matches the word Sub
					// and then each name that follows "(" or "," on that line.
					regEqual = new Regex(@"(?<=(^|:|[NnRr]\s)\s*)[a-zA-Z]\w*(?=\s*=)|(?<=[Dd][Ii][Mm](\s*|[\s\w,]*,\s*))[a-zA-Z]\w*");
					regSub = new Regex(@"((?<=(^|\s))[Ss][Uu][Bb])|(?<=(^|\s)[Ss][Uu][Bb][\s\w(,]*[(,]\s*)[a-zA-Z]\w*");
				}

				htLocals.Clear();
				// Walks upward from the caret line. The first line with a Sub match is still read
				// for its parameters and then ends the scan.
				for(;lineIndex > -1; lineIndex--)
				{
					string line = d.Lines[lineIndex].Text;
					if(FindLocalVars(line,htLocals) == false)
						break; //We are out of our local scope
				}

				// "type" is removed so it never shows up as a local variable.
				htLocals.Remove("type");
					
				foreach(DictionaryEntry item in htLocals)
					ipml.Add(new IntelliPromptMemberListItem((string)item.Value,10,"Local variable"));
			}

			// A partly typed word is completed in place; with no word, the whole list is shown.
			if (ipml.Count == 0)
				return false;
			if (lastWordLength > 0)
				ipml.CompleteWord(startPos+1,lastWordLength);
			else
				ipml.Show();
			return true;
		}

		/// <summary>
		/// Filter out local variables
		/// </summary>
		/// <param name="line">Line of bASIC code</param>
		/// <param name="ht">Hashtable of found variables</param>
		/// <returns>true if found, false if local scope expired</returns>
		private bool FindLocalVars(string line,Hashtable ht)
		{
			bool cont=true;
			string lower;//lowercase

			foreach(Match m in regEqual.Matches(line)) 
			{
				lower = m.Value.ToLower(CRunner.cul);
				if(!Form1.intelliLowerCaseGlobals.Contains(lower)) 
				{
					ht.Remove(lower); //to update it's capitalization
					ht.Add(lower,m.Value);
				}
			}

			MatchCollection mc = regSub.Matches(line);
			if(mc.Count>0)
				cont=false;

			for(int x=1; x<mc.Count; x++) 
			{
				Match m = mc[x];
				lower = m.Value.ToLower(CRunner.cul);
				ht.Remove(lower);
				ht.Add(lower,m.Value);
			}
			return cont;
		}
	}
}
