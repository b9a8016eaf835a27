/*
 * Round keyword in two forms: Method evaluates the arguments and returns the rounded value as
 * text, while TzorCodeKatan appends the same C# call to data. Both take an optional
 * comma-separated digit count that defaults to zero.
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords.CMath
{
	/// <summary>
	/// Summary description for CkwRound.
	/// </summary>
	public class CkwRound : CkeyWords
	{
		public CkwRound(CRunner CRunner)
			:base (CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;

			double num1=returnStruct.vDouble;
			int n=0;

			Word nextWord = CRunner.nextWord(false, ref place);
			// A comma means a digit count follows. The int cast truncates it, so 2.9 becomes 2.
			if (nextWord.Value == ",")
			{
				place.WordI++;

				returnStruct = new RunReturn();
				returnStruct = CRunner.RunCode(place, false, true, ref locals);

				place = returnStruct.place;
				n = (int)(returnStruct.vDouble);
			}

			place.WordI++;

			// For example, 3.14159 with n = 2 rounds to 3.14 before it is formatted with
			// CRunner.cul.
			return new MethodReturn(place, Math.Round(num1, n).ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			data.Append("Math.Round(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			// Without a comma the literal 0 is emitted, which matches Method's default.
			data.Append(",");

            Word nextWord = CRunner.nextWord(false, ref place);
			if (nextWord.Value == ",")
			{
				place.WordI++;

				data.Append("(int)(");

				CRunner.CMesharsher.TzorCode(ref place, false, data, true);

				data.Append(")");				
			}
			else
				data.Append("0");


			place.WordI++;
			data.Append(")");
			if (rString)
				data.Append(".ToString(cul)");
		}
	}
}
