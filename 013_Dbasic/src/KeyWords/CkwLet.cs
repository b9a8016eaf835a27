/*
 * Assigns a value to a variable or array. It handles scalar globals and locals, elements of global
 * arrays with one to three indices, and whole arrays given by an empty index list. A whole array
 * comes either from a literal list read by HandleArrayKeyword or from the object an expression
 * leaves in CRunner.returnObject. Array values are converted to the array's existing element type,
 * so the array must already exist in CRunner.globals.Arrays. TzorCodeKatan writes nothing for this
 * keyword.
 */
using System;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	public class CkwLet : CkeyWords
	{
		public CkwLet(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			Word word = CRunner.nextWord(true, ref place);
			string name = word.Value;
			string value;
			// The target word's KeyWord carries flag bits, and the CConstants.Global bit decides
			// whether the scalar case writes to globals or locals.
			int type = word.KeyWord;
			int counter = 0;
			int ind = 0;
			int ind1 = 0;
			int ind2 = 0;

			word = CRunner.nextWord(true, ref place);
			if (word.Value == "(")
			{
				// An empty index list, as in name() = ..., replaces the whole array instead of one
				// element.
				if (CRunner.nextWord(false, ref place).Value == ")")
				{
					place.WordI += 2;
					// A following word with KeyWord 131 introduces a literal list, which is built
					// with the element type of the array already stored under this name.
					if (CRunner.nextWord(false, ref place).KeyWord == 131)
						CRunner.globals.Arrays[name] = HandleArrayKeyword(ref place, ref locals, ((System.Array)CRunner.globals.Arrays[name]).GetType().GetElementType());
					else
					{
						RunReturn run1;
						run1 = CRunner.RunCode(place, true, true, ref locals);
						place = run1.place;
						// The expression is run for its side effect, and the object it left in
						// returnObject becomes the new array.
						CRunner.globals.Arrays[name] = CRunner.returnObject;
					}
					return new MethodReturn(place);
				}

				counter++;
				RunReturn run = CRunner.RunCode(place, false, true, ref locals);
				place = run.place;
				// Indices are truncated to int, so 2.9 selects element 2; counter records how many
				// indices were read, up to three.
				ind = (int)run.vDouble;

				if (CRunner.nextWord(true, ref place).Value == ",")
				{
					counter++;
					run = CRunner.RunCode(place, false, true, ref locals);
					place = run.place;
					ind1 = (int)run.vDouble;

					if (CRunner.nextWord(true, ref place).Value == ",")
					{
						counter++;
						run = CRunner.RunCode(place, false, true, ref locals);
						place = run.place;
						ind2 = (int)run.vDouble;
						place.WordI++;
					}
				}
				word = CRunner.nextWord(true, ref place);
			}

			if (word.Value != "=")
			{
				CRunner.ThrowError("Syntax error.", place.LineI);
			}

			object value1;
			if (counter > 0)
			{
				Array tempArray = (Array)CRunner.globals.Arrays[name];
				Type eleT = tempArray.GetType().GetElementType();
				RunReturn rr;
				// String, char and bool elements take the value as text; every other element type
				// takes it as a double. Convert.ChangeType then converts it, so 2.5 into an int
				// element stores 2 and 3.5 stores 4, and text that does not fit the type throws.
				if (eleT == typeof(string) || eleT == typeof(char) || eleT == typeof(bool))
				{
					rr = CRunner.RunCode(place, true, true, ref locals);
					value1 = Convert.ChangeType(rr.vString, eleT, CRunner.cul);
				}
				else
				{
					rr = CRunner.RunCode(place, false, true, ref locals);
					value1 = Convert.ChangeType(rr.vDouble, eleT, CRunner.cul);
				}
				place = rr.place;
				// The index count must match the array's rank, because SetValue uses exactly
				// counter indices.
				switch (counter)
				{
					case 1:
						tempArray.SetValue(value1, ind);
						break;
					case 2:
						int[] indexs1 = new int[] { ind, ind1 };
						tempArray.SetValue(value1, indexs1);
						break;
					case 3:
						int[] indexs2 = new int[] { ind, ind1, ind2 };
						tempArray.SetValue(value1, indexs2);
						break;
				}
			}
			else
				if ((type & CConstants.Global) == CConstants.Global)
				{
					RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					value = rr.vString;
					CRunner.globals.Reg[name] = value;
				}
				else
				{
					// When unassigned checking is on, the local entry is created with an empty
					// value before the right-hand side is evaluated.
					if (Form1.blnCheckUnassigned && !locals.Reg.Contains(name))
						locals.Reg.Add(name, "");
					RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					value = rr.vString;
					locals.Reg[name] = value;
				}

			return new MethodReturn(place);
		}

		/// <summary>
		/// Builds a new array from a parenthesised literal list using the given element type. A
		/// first pass scans the words to measure the list and count its shape, then place is reset
		/// to start and a second pass evaluates each element in order. A list whose first item is
		/// "(" becomes a two-dimensional array; any other list becomes one-dimensional.
		/// </summary>
		public Array HandleArrayKeyword(ref Place place, ref Locals locals, Type arrayType)
		{
			// The two increments step past the keyword and the list's opening word, so start marks
			// the list's first position.
			place.WordI++;
			place.WordI++;

			RunReturn run;

			Place start = place;

			Word word = CRunner.nextWord(false, ref place);
			if (word.Value == "(")
			{
				// counter tracks bracket depth starting inside the outer list; the scan ends when
				// the outer closing bracket brings it to 0.
				int LenL = 1;
				int LenR = 1;
				int counter = 1;
				bool firstDone = true;
				while (counter > 0)
				{
					word = CRunner.nextWord(true, ref place);
					string value = word.Value;
					if (value == "(")
						counter++;
					else if (value == ")")
						counter--;

					// Commas at depth 1 separate rows; commas at depth 2 count columns, but only
					// inside the first row. For ((1,2,3),(4,5,6)), LenR is 2 and LenL is 3.
					if (value == ",")
					{
						if (counter == 1)
						{
							LenR++;
							firstDone = false;
						}
						else if (firstDone && counter == 2)
							LenL++;
					}


				}
				place = start;
				// The shape comes from the first row alone, so later rows are read by position as
				// if they held LenL values each.
				Array array = Array.CreateInstance(arrayType, new int[] { LenR, LenL });
				int[] indexs = new int[2];
				// Stepping back one word lets the per-row jump of two words land on each row's
				// opening bracket, skipping the comma between rows.
				place.WordI--;
				for (int i = 0; i < LenR; i++)
				{
					indexs[0] = i;
					place.WordI += 2;
					for (int j = 0; j < LenL; j++)
					{
						indexs[1] = j;
						if (arrayType == typeof(string) || arrayType == typeof(char) || arrayType == typeof(bool))
						{
							run = CRunner.RunCode(place, true, true, ref locals);
							array.SetValue(Convert.ChangeType(run.vString, arrayType, CRunner.cul), indexs);
						}
						else
						{
							run = CRunner.RunCode(place, false, true, ref locals);
							array.SetValue(Convert.ChangeType(run.vDouble, arrayType, CRunner.cul), indexs);
						}
						place = run.place;
						place.WordI++;
					}
				}

				// Steps past the outer closing bracket after the last row.
				place.WordI++;
				return array;
			}
			else
			{
				// Len starts at 1 and gains one for each comma at depth 1, so (4,5,6) gives Len 3;
				// commas inside nested brackets are not counted.
				int Len = 1;
				int counter = 1;
				while (counter > 0)
				{
					word = CRunner.nextWord(true, ref place);
					string value = word.Value;
					if (value == "(")
						counter++;
					else if (value == ")")
						counter--;
					else if (value == "," && counter == 1)
						Len++;
				}
				place = start;
				Array array = Array.CreateInstance(arrayType, new int[] { Len });
				int i = 0;
				while (true)
				{
					if (arrayType == typeof(string) || arrayType == typeof(char) || arrayType == typeof(bool))
					{
						run = CRunner.RunCode(place, true, true, ref locals);
						array.SetValue(Convert.ChangeType(run.vString, arrayType, CRunner.cul), i);
					}
					else
					{
						run = CRunner.RunCode(place, false, true, ref locals);
						array.SetValue(Convert.ChangeType(run.vDouble, arrayType, CRunner.cul), i);
					}
					i++;
					place = run.place;
					// Elements are read until the word after one is ")", and i advances once per
					// element.
					word = CRunner.nextWord(true, ref place);
					if (word.Value == ")")
						break;
				}
				return array;
			}
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
		}
	}
}
