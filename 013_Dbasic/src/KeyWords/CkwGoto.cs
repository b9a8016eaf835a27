/*
 * Jumps to a named label. Method looks up the label in CRunner.htLabels and sets the flags and
 * target Place that CRunner acts on, and TzorCodeKatan emits a C# goto statement with the same
 * name.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords
{
	public class CkwGoto : CkeyWords
	{
		public CkwGoto(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			string labelName;
			// The word after the keyword is taken as the label name.
			labelName = CRunner.nextWord(true, ref place).Value;

			if (CRunner.htLabels.Contains(labelName))
			{
				// The return flag is set alongside the goto flag, and gotoPlace receives the
				// label's stored Place.
				CRunner.blnGotoFlag = true;
				CRunner.blnReturnFlag = true;
				CRunner.gotoPlace = (Place)CRunner.htLabels[labelName];
			}
			else
			{
				// An unknown label is reported through ThrowError with the current line index.
				CRunner.ThrowError("Can't find Label: " + labelName + ".", place.LineI);
			}
			return new MethodReturn(place);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			data.Append("goto " + CRunner.nextWord(true, ref place).Value);
		}
	}
}
