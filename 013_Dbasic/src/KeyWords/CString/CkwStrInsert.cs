/*
 * Implements a string insert keyword with three arguments in order: source text, a numeric
 * position and the text to insert. Method evaluates each with CRunner.RunCode, stepping place one
 * word after each, and returns source.Insert(position, text). TzorCodeKatan emits the same call as
 * C# source, with the position cast to int.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrInsert : CkeyWords
    {
        public CkwStrInsert(CRunner CRunner) : base(CRunner)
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
            string sVal3;
            // The cast truncates toward zero, so 2.9 becomes 2. String.Insert throws when the
            // position is negative or past the end, e.g. position 4 on "abc", while "abc" at 1
            // with "X" gives "aXbc".
            sVal2 = (int)att.vDouble; 
            att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            place.WordI++;
            sVal3 = att.vString; 
            return new Dbasic.MethodReturn(place, sVal.Insert(sVal2, sVal3), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            // When a numeric result is wanted, the emitted string is wrapped in
            // Double.Parse(...,cul), so the combined text must then read as a number.
            if (!rString)
            {
                data.Append("Double.Parse(");
            }

            data.Append("(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            place.WordI++;
            data.Append(").Insert((int)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true); 
            place.WordI++;
            data.Append("),");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            data.Append(")");
            if (!rString)
            {
                data.Append(",cul)");
            }

            place.WordI++;
        }

    }
}
