/*
 * Implements a string length keyword: Method evaluates one string argument and returns its
 * character count as text. TzorCodeKatan emits (arg).Length, prefixed with (double) for numeric
 * use or followed by ToString(cul) for string use.
 */
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrLength : CkeyWords
    {
        public CkwStrLength(CRunner CRunner): base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            place.WordI++; 
            // The length is formatted with CRunner.cul, so an empty string gives "0" and "abc"
            // gives "3".
            return new Dbasic.MethodReturn(place, att.vString.Length.ToString(CRunner.cul), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            if (!rString)
            {
                data.Append("(double)");
            }
            data.Append("(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").Length");
            if (rString)
            {
                data.Append(".ToString(cul)");
            }
            place.WordI++;
        }
    }
}
