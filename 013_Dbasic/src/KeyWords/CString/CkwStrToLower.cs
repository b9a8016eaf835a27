/*
 * Implements a lowercase keyword: Method evaluates one string argument and returns it lowered
 * under CRunner.cul. TzorCodeKatan emits (arg).ToLower(cul), wrapped in Double.Parse(...,cul) when
 * a numeric result is requested.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrToLower : CkeyWords
    {
        public CkwStrToLower(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            String sVal = att.vString;
            place.WordI++;
            // The culture decides letters whose case mapping depends on language, such as the
            // Turkish dotted capital I.
            return new Dbasic.MethodReturn(place, sVal.ToLower(CRunner.cul), 0);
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
            data.Append(").ToLower(cul)");
            place.WordI++;
            if (!rString)
            {
                data.Append(",cul)");
            }
        }

    }
}
