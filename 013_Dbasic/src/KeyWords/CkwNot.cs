/*
 * Negates a condition. Method evaluates it through CRunner.Condition and returns "true" or
 * "false", and TzorCodeKatan emits a negated C# condition.
 */
using System;
using Dbasic;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwNot.
	/// </summary>
	public class CkwNot : CkeyWords
	{
		public CkwNot(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			// A negative Level on the next word is taken as a word position to resume at: Level -7
			// sets place.WordI to 7 after the condition.
			int index = -CRunner.nextWord(true, ref place).Level;

			bool res = !CRunner.Condition(ref place, ref locals);

			if (index > 0)
				place.WordI = index;

			return new MethodReturn(place, res.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			data.Append("(!");
			place.WordI++;
			
			int deep = 1;
			Place nextWordPlace = place;
			Word word = new Word("", 0);
			while (deep>0)
			{
				word = CRunner.nextWord(true, ref place);
				if (word.Value == "(")
					deep++;
				else if (word.Value == ")")
					deep--;
			}

			// The matching closing parenthesis is overwritten in CRunner.lines with a "then" word
			// before the condition is generated. This edit stays in the shared line data.
			word.Value = "then";
			word.sugMila = Word.SugMila.Klali;
			((Line)CRunner.lines[place.LineI]).words[place.WordI] = word;
				
			place = nextWordPlace;

			CRunner.CMesharsher.Condition(ref place, data);

			data.Append(").ToString(cul).ToLower(cul)");
		}
	}
}
