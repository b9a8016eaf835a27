/*
 * Implements an uppercase keyword: Method evaluates one string argument and returns
 * sVal.ToUpper(), which uses the current thread culture. TzorCodeKatan emits (arg).ToUpper(cul),
 * wrapped in Double.Parse(...,cul) when a numeric result is requested.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrToUpper : CkeyWords
    {
        public CkwStrToUpper(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            String sVal = att.vString;
            place.WordI++;
            return new Dbasic.MethodReturn(place, sVal.ToUpper(), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            if (!rString)
            {
                data.Append("Double.Parse(");
            }

            data.Append("(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            data.Append(").ToUpper(cul)");
            if (!rString)
            {
                data.Append(",cul)");
            }

            // This increment steps past the word after the argument, matching the second increment
            // in Method, so the caller resumes at the same word in both modes.
            place.WordI++;
        }

    }
}
