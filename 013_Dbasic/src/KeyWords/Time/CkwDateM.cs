/*
 * Implements DateM: the current month number from 1 to 12, as cul text or as a double in generated
 * code.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateM : CkeyWords {
        public CkwDateM(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // The month is read from the local clock each time the keyword runs.
            return new MethodReturn(place, System.DateTime.Now.Month.ToString(Dbasic.CRunner.cul));
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            if(rString)
                data.Append("DateTime.Now.Month.ToString(cul)");
            else
                data.Append("(double)DateTime.Now.Month");
        }
    }
}
