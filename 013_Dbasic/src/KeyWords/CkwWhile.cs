/*
 * Implements a while loop: Method re-evaluates CRunner.Condition before each pass and runs the
 * body on the following lines while it holds. TzorCodeKatan emits the condition and the translated
 * body as a C# while loop.
 */
using System.Text;

namespace Dbasic.KeyWords
{
    public class CkwWhile : CkeyWords
    {
        public CkwWhile(CRunner CRunner):base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Clearing the flag before and after the loop scopes an exit to this loop only.
            // blnReturnFlag is never cleared here, so a return inside the body also stops the
            // enclosing code.
            this.CRunner.blnExitFlag = false;
            RunReturn att;
            Place placeinloop = place;
            int level = CRunner.GetWord(place.LineI, place.WordI).Level;
            while (CRunner.Condition(ref place, ref locals))
            {
                place.WordI = -1;
                place.LineI++;
                // Each pass runs from the line after the keyword until RunCode stops at a word;
                // anything other than "loop" there raises a syntax error with that word's line.
                att = CRunner.RunCode(place, true, false, ref locals);
                if ((CRunner.blnReturnFlag || CRunner.blnExitFlag))
                {
                    break; 
                }

                if (att.word.Value != "loop")
                {
                    CRunner.ThrowError("Syntax error.", att.place.LineI);
                }

                // Condition moves place by reference, so place is reset to the keyword before the
                // condition is tested again.
                place = placeinloop;
            }

            this.CRunner.blnExitFlag = false;
            // The resume point comes from alGotoWords indexed by the keyword's Level, whether the
            // loop ended normally or by break.
            place = (Place)CRunner.alGotoWords[level];
            return new Dbasic.MethodReturn(place);
        }
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            data.Append("while ");
            CRunner.CMesharsher.Condition(ref place, data);
            data.Append(" {\r\n");
            place.WordI = -1;
            place.LineI++;
            CRunner.CMesharsher.TzorCode(ref place, true, data, false);
            data.Append("}\r\n");
            place.WordI = -1;
            place.LineI++;
        }
	}
}
