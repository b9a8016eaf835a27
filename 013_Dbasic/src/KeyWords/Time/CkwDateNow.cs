/*
 * Implements DateNow: the current local time as a tick count, as cul text or as a double in
 * generated code.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateNow : CkeyWords {
        public CkwDateNow(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // Ticks are 100-nanosecond units since year 1, and the other date keywords take this
            // number as their input.
            return new MethodReturn(place, System.DateTime.Now.Ticks.ToString(Dbasic.CRunner.cul));
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            if(rString)
                data.Append("DateTime.Now.Ticks.ToString(cul)");
            else
                data.Append("(double)DateTime.Now.Ticks");
        }
    }
}
