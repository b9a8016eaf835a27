/*
 * Implements a tangent keyword in two forms: Method evaluates one numeric argument through
 * CRunner.RunCode and returns Math.Tan of it, in radians, as text formatted with CRunner.cul.
 * TzorCodeKatan writes an equivalent C# expression into the StringBuilder.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CMath
{
    public class CkwTan: CkeyWords
    {
        public CkwTan(CRunner CRunner): base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // The first increment steps past the keyword so evaluation starts at its argument; the
            // increment after RunCode leaves place on the word after that argument.
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            place.WordI++; 
            double Val;
            Val = att.vDouble;
            return new Dbasic.MethodReturn(place, Math.Tan(Val).ToString(CRunner.cul), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            data.Append("(Math.Tan(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            place.WordI++;
            // rString picks the emitted type: true appends ToString(cul) so the expression is
            // text, false leaves the tangent as a double.
            if (rString)
            {
                data.Append(").ToString(cul))");
            }
            else
            {
                data.Append("))");
            }
        }
    }
}
