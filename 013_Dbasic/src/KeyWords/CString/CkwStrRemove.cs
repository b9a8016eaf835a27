/*
 * Implements a string remove keyword with three arguments: source text, a start index and a count.
 * Method evaluates them in that order with CRunner.RunCode, advancing place one word after each,
 * and returns source.Remove(start, count). TzorCodeKatan emits the equivalent C# with both numbers
 * cast to int.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrRemove : CkeyWords
    {
        public CkwStrRemove(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            String sVal = att.vString;
            place.WordI++;
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            place.WordI++;
            int sVal2;
            sVal2 = (int)att.vDouble; 
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            place.WordI++;
            int sVal3;
            sVal3 = (int)att.vDouble; 
            // Example: "abcdef" with start 1 and count 2 gives "adef". String.Remove throws when
            // either number is negative or start plus count exceeds the length, and both numbers
            // are truncated toward zero first.
            return new Dbasic.MethodReturn(place, sVal.Remove(sVal2, sVal3), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            // For numeric output the remaining text is passed through Double.Parse with cul, so it
            // must be a number.
            if (!rString)
            {
                data.Append("Double.Parse(");
            }

            data.Append("(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            place.WordI++;
            data.Append(").Remove((int)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true); 
            place.WordI++;
            data.Append("),(int)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true); 
            data.Append("))");
            if (!rString)
            {
                data.Append(",cul)");
            }

            place.WordI++;
        }
	}
}
