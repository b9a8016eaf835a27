/*
 * Implements DateD: the day of the month for the current local time, as cul text or a double.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateD : CkeyWords {
        public CkwDateD(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // The value is read when the keyword runs, so two calls can differ across midnight.
            return new MethodReturn(place, System.DateTime.Now.Day.ToString(Dbasic.CRunner.cul));
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            if(rString)
                data.Append("DateTime.Now.Day.ToString(cul)");
            else
                data.Append("(double)DateTime.Now.Day");
        }
    }
}
