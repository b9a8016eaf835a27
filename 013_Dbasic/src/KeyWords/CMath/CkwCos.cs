/*
 * Implements Cos. The interpreter evaluates a numeric argument in radians and returns Math.Cos of
 * it as cul-formatted text, and the compiler emits a Math.Cos call.
 */
namespace Dbasic.KeyWords.CMath {
    using System;

    public class CkwCos : CkeyWords {
        public CkwCos(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // The argument is read as a number through vDouble, so RunCode is called with the
            // string flag off.
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place;
            place.WordI++;
            double ret1 = ret.vDouble;
            return new MethodReturn(place, Math.Cos(ret1).ToString(Dbasic.CRunner.cul), 0);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("(Math.Cos(");
            CMesharsher.TzorCode(ref place, false, data);
            place.WordI++;
            // When rString is false the emitted expression stays a double: (Math.Cos(x)).
            if(rString) data.Append(").ToString(cul))");
            else data.Append("))");
        }
    }
}
