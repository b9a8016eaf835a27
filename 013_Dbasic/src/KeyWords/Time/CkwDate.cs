/*
 * Implements Date. It turns a tick count into text using the shared dateFormat and cul, both when
 * interpreted and in the emitted DateTime expression.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDate : CkeyWords {
        public CkwDate(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place;
            // The argument is evaluated as a double and truncated to long ticks before it builds
            // the DateTime. A value of 0 gives 1 January of year 1.
            long iTicks = (long)ret.vDouble;
            place.WordI++;
            System.DateTime dt = new System.DateTime(iTicks);
            // The result depends on the format last set by DateFormat.
            return new MethodReturn(place, dt.ToString(CRunner.dateFormat, Dbasic.CRunner.cul));
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("(new DateTime((long)(");
            CMesharsher.TzorCode(ref place, false, data);
            data.Append("))).ToString(dateFormat,cul)");
            place.WordI++;
        }
    }
}
