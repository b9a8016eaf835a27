/*
 * Implements ATan. Method returns the arc tangent of one numeric argument as cul-formatted text,
 * and TzorCodeKatan writes the equivalent Math.Atan call into generated source.
 */
namespace Dbasic.KeyWords.CMath {
    using System;

    public class CkwATan : CkeyWords {
        public CkwATan(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place;
            // This increment steps past the closing parenthesis, so the caller resumes after the
            // call.
            place.WordI++;
            double ret1 = ret.vDouble;
            return new MethodReturn(place, Math.Atan(ret1).ToString(Dbasic.CRunner.cul), 0);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("(Math.Atan(");
            CMesharsher.TzorCode(ref place, false, data);
            place.WordI++;
            // The result is converted to a string only when the surrounding expression expects
            // one, for example (Math.Atan(x).ToString(cul)).
            if(rString) data.Append(").ToString(cul))");
            else data.Append("))");
        }
    }
}
