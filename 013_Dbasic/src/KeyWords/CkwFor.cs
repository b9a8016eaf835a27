/*
 * Interprets and translates For loops. Method keeps the loop variable as a culture-formatted
 * string in the local or global register table and re-reads it after each pass. It then jumps to
 * the loop's end position, which alGotoWords stores under the For word's level. TzorCodeKatan
 * emits a C# for statement that counts in a separate double and writes each stepped value back
 * into the string variable. Both paths read the end place from alGotoWords.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwFor.
	/// </summary>
	public class CkwFor : CkeyWords
	{
		public CkwFor(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			RunReturn rr;
			double max;
			double dblStep = 0;
			double start;
			string index;
			int elNum = 0;
			bool bln_arrName = false;

			// Clearing the exit flag first stops an exit left over from earlier code from ending
			// this loop at once.
			CRunner.blnExitFlag = false;
			// The body run leaves place somewhere inside the loop, so the matching end position is
			// later taken from alGotoWords by this level.
			int myLevel = CRunner.GetWord(place.LineI,place.WordI).Level; //to extraxt from alGotoWord.

			index = CRunner.GetWord(place.LineI,place.WordI+1).Value;	
			// The index must be a plain variable, so a following "(" marks an array element and is
			// rejected.
			if (CRunner.GetWord(place.LineI,place.WordI+2).Value == "(")
			{
				CRunner.ThrowError("Index cannot be an array variable.",
					place.LineI);
			}

			//------------------------------
			//start value
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			place.WordI++; //to

			//finish value
			rr = CRunner.RunCode(place, false, true, ref locals);
			max = rr.vDouble;
			place = rr.place;

			//step or max?
			if (CRunner.CheckNextWord(place))
			{
				if (CRunner.nextWord(true,ref place).Value == "step")
				{
					rr = CRunner.RunCode(place, false, true, ref locals);
					dblStep = rr.vDouble;
					place = rr.place;
				}
			}
			else
			{
				// A line that ends after the limit counts up by one.
				dblStep = 1;
			}

			//current value
			Hashtable hashh = null;

			if (!bln_arrName)
			{
				// local or global?
				if (locals.Reg.Contains(index))
				{
					hashh = locals.Reg;
				}
				else
				{
					hashh = CRunner.globals.Reg;
				}
				start = double.Parse((string)hashh[index],CRunner.cul);
			}
			else
			{
				hashh = CRunner.globals.Arrays;
				start = double.Parse( ((String[])CRunner.globals.Arrays[index])[elNum],CRunner.cul);
			}	
			//------------------------------
			if (!bln_arrName)
			{
				if (dblStep>0)
				{
					// For example, For i = 1 To 3 runs the body for 1, 2 and 3. After the third
					// pass i becomes 4, which fails 4 <= 3, so the loop ends with i holding "4".
					while(start <= max)
					{
						// Each call runs the body and stops at the next block word, which must be
						// next for the loop to be well formed.
						rr = CRunner.RunCode(place, true, false, ref locals);

						// A return or exit ends the loop before the step is added, so the variable
						// keeps its value from the last pass.
						if ((CRunner.blnReturnFlag)||(CRunner.blnExitFlag))
						{
							break;
						}

						if( rr.word.Value != "next")
						{
							CRunner.ThrowError("Syntax error.",
								rr.place.LineI);
						}
						// Because the variable is re-read after the body, any assignment to it
						// inside the loop changes the count.
						start = double.Parse((string)hashh[index],CRunner.cul);
						start = start + dblStep;
						hashh[index] = start.ToString(CRunner.cul);
					}
				}
				else if (dblStep<0)
				{
					// A negative step mirrors the upward loop with the test reversed, so 3 To 1
					// Step -1 runs 3, 2 and 1.
					while(start >= max)
					{
						rr = CRunner.RunCode(place, true, false, ref locals);

						if ((CRunner.blnReturnFlag)||(CRunner.blnExitFlag))
						{
							break;
						}

						if( rr.word.Value != "next")
						{
							CRunner.ThrowError("Syntax error.",
								rr.place.LineI);
						}
						start = double.Parse((string)hashh[index],CRunner.cul);
						start = start + dblStep;
						hashh[index] = start.ToString(CRunner.cul);
					}
				}
			}	
			else
			{
				//for an array element
				if (dblStep>0)
				{
					while(start <= max)
					{
						rr = CRunner.RunCode(place, true, false, ref locals);

						if ((CRunner.blnReturnFlag)||(CRunner.blnExitFlag))
						{
							break;
						}

						if( rr.word.Value != "next")
						{
							CRunner.ThrowError("Syntax error.",
								rr.place.LineI);
						}
						start = double.Parse( ((String[])CRunner.globals.Arrays[index])[elNum],CRunner.cul);
						start = start + dblStep;
						((String[])CRunner.globals.Arrays[index])[elNum] = start.ToString(CRunner.cul);
					}
				}
				else if (dblStep<0)
				{
					while(start >= max)
					{
						rr = CRunner.RunCode(place, true, false, ref locals);

						if ((CRunner.blnReturnFlag)||(CRunner.blnExitFlag))
						{
							break;
						}

						if( rr.word.Value != "next")
						{
							CRunner.ThrowError("Syntax error.",
								rr.place.LineI);
						}
						start = double.Parse( ((String[])CRunner.globals.Arrays[index])[elNum],CRunner.cul);
						start = start + dblStep;
						((String[])CRunner.globals.Arrays[index])[elNum] = start.ToString(CRunner.cul);
					}
				}
			}
			// Resetting here keeps an exit confined to this loop, so an enclosing loop goes on
			// running.
			CRunner.blnExitFlag = false;

			//this is why we needed to extract From alGotoWords.
			place = (Place)CRunner.alGotoWords[myLevel]; //point End For.

			return new MethodReturn(place);
		}



		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			//--------------------------------------------
			int myLevel = CRunner.GetWord(place.LineI,place.WordI).Level; //to extraxt from alGotoWords

			// gb keeps the For position so the body can later be scanned for assignments to the
			// loop variable.
			Place gb = place;

			Word word = CRunner.nextWord(true,ref place);

			bool globalM = false;
			if ((word.KeyWord & CConstants.Global) == CConstants.Global)
			{
				globalM = true;
			}

			string varName = CRunner.CMesharsher.FixVariableName(word.Value);
			// A non-global loop variable is declared as a local only once, and a later For on the
			// same name reuses that declaration.
			if (!CRunner.CMesharsher.htLocals.Contains(varName) && (!((word.KeyWord & CConstants.Global) == CConstants.Global)))
			{
				CRunner.CMesharsher.htLocals.Add(varName,0);
			}

			string hName = "d"
				+ varName
				+ place.LineI.ToString(CRunner.cul);
			//--------------------------------------------
			place.WordI++; //=

			data.Append(varName + " = ");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			data.Append(";\r\n");

			// This records where the limit declaration begins, so a step declaration can be
			// inserted ahead of it later.
			int SpaceForMax = data.Length;

			place.WordI++; //to

			data.Append("double t"
				+ hName
				+ " = ");
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			data.Append(";\r\n");

			string max = "t" + hName;

			// The counter starts from the variable's string value parsed with cul, so the start
			// value passes through its text form.
			data.Append(
				"for (double "
				+ hName
				+ " = double.Parse("
				+ varName
				+ ",cul);");

			//-------------------------------
			if (CRunner.CheckNextWord(place))
			{
				place.WordI++; //step
				word = CRunner.nextWord(true, ref place);
				// A lone numeric literal as the step fixes the direction at translation time. For
				// example, Step 2 yields di7<=tdi7;i = (di7+=2).ToString(cul).
				if ((word.sugMila == Word.SugMila.Mispar) && !(CRunner.CheckNextWord(place)))
				{
					double tmp = double.Parse(word.Value,CRunner.cul);
					// A literal 0 takes the >= branch.
					if (tmp > 0)
					{
						data.Append(
							hName
							+ "<="
							+ max
							+ ";"
							+ varName
							+ " = ("
							+ hName
							+ "+="
							+ word.Value
							+ ").ToString(cul)");
					}
					else
					{
						data.Append(
							hName
							+ ">="
							+ max
							+ ";"
							+ varName
							+ " = ("
							+ hName
							+ "+="
							+ word.Value
							+ ").ToString(cul)");
					}
				}
				else
				{
					//======
					place.WordI--;
					// Any other step is an expression. The index is stepped back so the whole
					// expression is translated into its own builder and declared as sdi7 before
					// the limit, and each pass tests its sign to choose the comparison.
					StringBuilder ss = new StringBuilder();

					CRunner.CMesharsher.TzorCode(ref place, false, ss, true);

					data.Insert(SpaceForMax,
						"double s" 
						+ hName
						+ " = "
						+ ss.ToString()
						+ ";\r\n");


					data.Append(
						"(s" + hName + ">0? "
						+ hName + "<= "
						+ max + ": "
						+ hName + ">= "
						+ max + ");");

					data.Append(
						varName
						+ " = ("
						+ hName
						+ "+= s"
						+ hName
						+ ").ToString(cul)");



				}
			}
			else
			{
				// Without Step, the counter rises by one and only the upward test is emitted.
				data.Append(
					hName
					+ " <="
					+ max
					+ ";"
					+ varName
					+ " = ("
					+ hName
					+ "+=1).ToString(cul)");
			}
			data.Append("){\r\n"); // for bracket
			// The body is translated starting from the line after the For.
			place.WordI = -1;
			place.LineI ++;
			CRunner.CMesharsher.TzorCode(ref place,true,data,false);
		

			Place sp = (Place)CRunner.alGotoWords[myLevel];
			//--------------------------------------------
			// update variable or not...
			//--------------------------------------------
			gb.LineI++;
			gb.WordI = -1;

			// For a local variable, the lines between the For and its end place are scanned word
			// by word. An assignment to the variable there is treated the same as a global.
			if (!globalM)
			{
				while (gb.LineI < sp.LineI)
				{
					if (CRunner.CheckNextWord(gb))
					{
						Word gbWord = CRunner.nextWord(true,ref gb);
						if ((gbWord.sugMila == Word.SugMila.Mishtane) && (CRunner.CMesharsher.FixVariableName(gbWord.Value) == varName) )
						{
							if ((gbWord.KeyWord & CConstants.Assign) == CConstants.Assign)
							{
								globalM = true;
								break;
							}
						}
						continue;
					}
					gb.LineI++;
					gb.WordI = -1;
				}
			}

			// In that case the counter is reloaded from the variable at the end of every pass, so
			// a changed variable steers the loop. Otherwise the double counter alone drives it.
			if (globalM)
			{
				data.Append(hName
					+ " = Double.Parse("
					+ varName
					+ ",cul);\r\n");
			}
			//--------------------------------------------
			//next. 
			//--------------------------------------------
			data.Append("}"); //end for;
			place.WordI = -1;
			place.LineI ++;
			//--------------------------------------------
		}
	}
}
