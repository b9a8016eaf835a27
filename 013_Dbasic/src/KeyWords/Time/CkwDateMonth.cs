/*
 * Implements DateMonth. It returns the month number, from 1 to 12, of a tick-count argument,
 * either interpreted or emitted as a DateTime expression.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateMonth : CkeyWords {
        public CkwDateMonth(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place;
            // The double argument is truncated to long ticks, so fractions of a tick are dropped.
            long iTicks = (long)ret.vDouble;
            place.WordI++;
            System.DateTime dt = new System.DateTime(iTicks);
            return new MethodReturn(place, dt.Month.ToString(Dbasic.CRunner.cul), 0);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            // The (double) prefix and the .ToString(cul) suffix are alternatives chosen by
            // rString.
            if(!rString) data.Append("(double)");
            data.Append("(new DateTime((long)(");
            CMesharsher.TzorCode(ref place, false, data);
            data.Append("))).Month");
            if(rString) data.Append(".ToString(cul)");
            place.WordI++;
        }
    }
}
