/*
 * Runs if statements in two shapes. A one-line form is recognised when word 1 of the line has
 * sugMila Klali; it runs an inline then part, or an inline else part whose word index is stored as
 * a negated KeyWord. A block form uses a record in CRunner.alGotoWords, located through the Level
 * of the if word, that lists the branch words and their Places. Method evaluates conditions and
 * runs the chosen branch. TzorCodeKatan walks the same structures to emit a C# if/else if/else
 * chain.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords
{
	public class CkwIf : CkeyWords
	{
		public CkwIf(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			RunReturn run;
			bool result;
			int pauseSeg;
			#region One Line If...
			if (CRunner.GetWord(place.LineI, 1).sugMila == Word.SugMila.Klali)
			{
				place.WordI++;
				result = CRunner.Condition(ref place, ref locals);
				if (result)
				{
					// For the one-line form, the Level of word 1 is used as the word index where
					// the then part starts.
					place.WordI = CRunner.GetWord(place.LineI, 1).Level;
					run = CRunner.RunCode(place, true, true, ref locals);
					place = run.place;
					// After the then part, execution moves to the start of the next line, skipping
					// any inline else part.
					place.WordI = -1;
					place.LineI++;
				}
				else
				{
					// KeyWord holds the else part's start index as a negative number; for example,
					// -6 gives pauseSeg 6. Zero or a positive value means there is no inline else.
					pauseSeg = -CRunner.GetWord(place.LineI, 1).KeyWord;
					if (pauseSeg > 0)
					{
						place.WordI = pauseSeg;
						run = CRunner.RunCode(place, true, true, ref locals);
						place = run.place;
					}
					else
					{
						place.LineI++;
						place.WordI = -1;
					}
				}
				return new MethodReturn(place);
			}
			#endregion

			int ifBlockI;
			int ifBlockLength;
			// ifBlockI indexes the block's record in alGotoWords; the first entry there is a
			// length, followed by pairs of a branch word and its Place at offsets 1 and 2, 3 and
			// 4, and so on.
			ifBlockI = CRunner.GetWord(place.LineI, place.WordI).Level;
			ifBlockLength = (int)CRunner.alGotoWords[ifBlockI];

			result = CRunner.Condition(ref place, ref locals);
			place.WordI++;

			if (result)
			{
				place.WordI = -1;
				place.LineI++;

				run = CRunner.RunCode(place, true, false, ref locals);
				// After the chosen branch, control resumes at the Place stored at offset
				// ifBlockLength, after the whole block.
				place = (Place)CRunner.alGotoWords[ifBlockI + ifBlockLength];
				// The branch body must stop on a word whose sugMila is Klali unless an exit or
				// return flag ended it early; otherwise a syntax error is raised.
				if (run.word.sugMila != Word.SugMila.Klali && !CRunner.blnExitFlag && !CRunner.blnReturnFlag)
					CRunner.ThrowError("Syntax error.", run.place.LineI);
				return new MethodReturn(place);
			}

			// This loop runs only when the if condition was false; it visits the branch pairs in
			// source order until one is taken.
			for (int i = 1; i < ifBlockLength; )
			{
				string word;
				word = (string)CRunner.alGotoWords[ifBlockI + i];
				place = (Place)CRunner.alGotoWords[ifBlockI + i + 1];
				i += 2;

				switch (word)
				{
					case "else if":
						// An else if condition is evaluated at its own stored Place; when true,
						// control moves to the next line and falls into the else case to run that
						// body.
						result = CRunner.Condition(ref place, ref locals);
						place.WordI = -1;
						place.LineI++;
						if (result)
							goto case "else";
						break;
					case "else":
						run = CRunner.RunCode(place, true, false, ref locals);
						place = (Place)CRunner.alGotoWords[ifBlockI + ifBlockLength];
						if (run.word.sugMila != Word.SugMila.Klali && !CRunner.blnExitFlag && !CRunner.blnReturnFlag)
							CRunner.ThrowError("Syntax error.", run.place.LineI);
						return new MethodReturn(place);
					case "end if":
						// Reaching end if means no branch was taken, so execution continues from
						// the Place stored with it.
						return new MethodReturn(place);
					default:
						// Any other branch word in the record is treated as a syntax error.
						throw new Exception("Syntax error.");
				}
			}
			return new MethodReturn(place);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			if (CRunner.GetWord(place.LineI, 1).sugMila == Word.SugMila.Klali)
			{
				data.Append("if ");
				place.WordI++;
				CRunner.CMesharsher.Condition(ref place, data);
				data.Append(" { ");
				// The inline then part is emitted inside braces right after the condition.
				CRunner.CMesharsher.TzorCode(ref place, true, data, true);

				// The same negated-KeyWord convention selects the inline else part, which becomes
				// a separate else block.
				int pauseSeg = -CRunner.GetWord(place.LineI, 1).KeyWord;
				if (pauseSeg > 0)
				{
					data.Append(";} ");
					place.WordI = pauseSeg;
					data.Append("else {");
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
				}
				data.Append(";}");

				place.LineI++;
				place.WordI = -1;
				return;
			}

			int ifBlockI = CRunner.GetWord(place.LineI, place.WordI).Level;
			int ifBlockLength = (int)CRunner.alGotoWords[ifBlockI];

			data.Append("if ");
			CRunner.CMesharsher.Condition(ref place, data);
			data.Append("\r\n{\r\n");
			place.WordI = -1;
			place.LineI++;
			// The first body is emitted up to the next branch word, leaving the opening brace to
			// be closed by the next branch or by end if.
			CRunner.CMesharsher.TzorCode(ref place, true, data, false);

			for (int i = 1; i < ifBlockLength; )
			{
				string word;
				word = (string)CRunner.alGotoWords[ifBlockI + i];
				place = (Place)CRunner.alGotoWords[ifBlockI + i + 1];
				i += 2;

				switch (word)
				{
					case "else if":
						data.Append("}\r\nelse if");
						CRunner.CMesharsher.Condition(ref place, data);
						data.Append("\r\n{\r\n");
						place.WordI = -1;
						place.LineI++;
						CRunner.CMesharsher.TzorCode(ref place, true, data, false);
						break;
					case "else":
						data.Append("}\r\nelse\r\n{");
						place.WordI = -1;
						place.LineI++;
						CRunner.CMesharsher.TzorCode(ref place, true, data, false);
						// After the else body, place is moved to the Place after the block; the
						// loop then reads the next pair, normally end if, to close the brace.
						place = (Place)CRunner.alGotoWords[ifBlockI + ifBlockLength];
						break;
					case "end if":
						data.Append("}\r\n");
						// Setting i to the length ends the loop once the closing brace has been
						// written.
						i = ifBlockLength;
						break;
					default:
						throw new Exception("Syntax error.");
				}
			}
		}
	}
}
