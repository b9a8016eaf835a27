/*
 * Runs or generates a select/case block. Method compares the selector's text with each case value
 * in turn, using a case table in CRunner.alGotoWords, then runs the first matching body and jumps
 * past end select. TzorCodeKatan emits a string variable, a label, an if/else-if chain and a flag
 * that records whether a case ran. Both let an empty selector reach a case of 0.
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwSelect.
	/// </summary>
	public class CkwSelect : CkeyWords
	{
		public CkwSelect(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			int goToWordsKey = CRunner.GetWord(place.LineI, place.WordI).Level;
			// At goToWordsKey the table holds its length, followed by pairs of case text and case
			// Place. The place after end select is stored at goToWordsKey + goToWordsLength.
			int goToWordsLength = (int)CRunner.alGotoWords[goToWordsKey];

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);
			place = returnStruct.place;
			string operat = returnStruct.vString;
			Word.SugMila typeOperat = returnStruct.word.sugMila;

			string curCase;
			for (int i=1; i<goToWordsLength; )
			{
				curCase = (string)CRunner.alGotoWords[goToWordsKey + i];
				place = (Place)CRunner.alGotoWords[goToWordsKey + i + 1];
				i+=2;

				if (curCase == "end select")
					break;

				while (true)
				{
					returnStruct = CRunner.RunCode(place, true, true, ref locals);

					place = returnStruct.place;

					string op2 = returnStruct.vString;
					// A case else matches any selector, because op2 is set to the selector's
					// value.
					if (returnStruct.word.Value == "else")
					{
						op2 = operat;
						place.WordI++;
					}

					// An empty variable matches 0: a selector x holding "" counts as equal to case
					// 0, and the reverse also holds.
					if ((operat == "0" || op2 == "0") && ((operat=="" && typeOperat == Word.SugMila.Mishtane) || (op2=="" && returnStruct.word.sugMila == Word.SugMila.Mishtane)))
						op2 = operat;


					// The comparison is exact string equality of the evaluated text, so "5" and
					// "05" differ.
					if (operat == op2)
					{
						place.LineI++;
						place.WordI = -1;

                        // The body starts on the next line. After it runs, place jumps to the
                        // position stored after end select.
                        CRunner.RunCode(place, true, false, ref locals);
						place = (Place)CRunner.alGotoWords[goToWordsKey + goToWordsLength];
						goto BreakLabelSelect;
					}
					else
					{
						//case x,y
						if (!CRunner.CheckNextWord(place))
							break;

						Word nextWord = CRunner.nextWord(false, ref place);
						if (nextWord.Value != ",")
							break;

						place.WordI++;
					}
				}
			}

		BreakLabelSelect:
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			string prefix = "_" + place.LineI.ToString(CRunner.cul);
			data.Append("bool b" + prefix + " = false;\r\n");

			data.Append("string v" + prefix + " = ");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			data.Append(";\r\n");
			
			data.Append("l"+prefix+":\r\n");

			
			place.WordI = -1;
			place.LineI++;

			bool first = true;
			while (true)
			{
				Word curWord = CRunner.nextWord(true, ref place);
				if (curWord.Value == "end select")
					break;
				if (curWord.Value == "case")
				{
					Word nextWord = CRunner.nextWord(false, ref place);
					if (nextWord.Value != "else")
					{
						if (first)
						{
							data.Append("if (");
							first = false;
						}
						else
							data.Append("else if (");

						bool firstCase = true;
						do
						{
							if (!firstCase)
								data.Append("||");
							else
								firstCase = false;

							data.Append("v" + prefix + " == ");
							CRunner.CMesharsher.TzorCode(ref place, true, data, true);

							if (!CRunner.CheckNextWord(place))
								break;

							nextWord = CRunner.nextWord(true, ref place);
						} while (nextWord.Value == ",");

						data.Append(")\r\n{\r\n");

						place.WordI = -1;
						place.LineI++;
						CRunner.CMesharsher.TzorCode(ref place, true, data, false);
						
						data.Append("b" + prefix + " = true;\r\n");
						data.Append("}\r\n");

						continue;
					}
				}

				if (curWord.Value == "case")
				{
					Word nextWord = CRunner.nextWord(false, ref place);
					if (nextWord.Value == "else")
					{
						// In case else, an empty selector is set to "0" and the chain reruns from
						// the label, so a case 0 can still match. If none matches, v is no longer
						// empty and this body runs.
						data.Append("else {\r\n");

						//if operator=="" >> operator="0"
						data.Append("if (v"+prefix+" == \"\"){v"+prefix+"=\"0\"; goto l"+prefix+";}\r\n");

						place.WordI = -1;
						place.LineI++;
						CRunner.CMesharsher.TzorCode(ref place, true, data, false);
						
						data.Append("b" + prefix + " = true;\r\n");
						data.Append("}\r\n");
						
						continue;
					}
				}

				// Any line in the block other than case or end select stops generation.
				throw new Exception("Syntax error.");
			}

			//if (!b" && operator=="") operator="0";
			data.Append("if (!b" + prefix + " && v"+prefix+" == \"\"){v"+prefix+"=\"0\"; goto l"+prefix+";}\r\n");
		}
	}
}
