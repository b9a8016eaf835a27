/*
 * Implements ASin. Method evaluates one numeric argument and returns its arc sine as text
 * formatted with cul, and TzorCodeKatan emits the matching Math.Asin expression.
 */
namespace Dbasic.KeyWords.CMath {
    using System;

    public class CkwASin : CkeyWords {
        public CkwASin(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // The first increment steps past the opening parenthesis. The argument is evaluated
            // with the string flag off and read back through vDouble.
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place;
            place.WordI++;
            double ret1 = ret.vDouble;
            return new MethodReturn(place, Math.Asin(ret1).ToString(Dbasic.CRunner.cul), 0);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("(Math.Asin(");
            CMesharsher.TzorCode(ref place, false, data);
            place.WordI++;
            // For argument x with rString set, the emitted text is (Math.Asin(x).ToString(cul));
            // otherwise it is (Math.Asin(x)).
            if(rString) data.Append(").ToString(cul))");
            else data.Append("))");
        }
    }
}
