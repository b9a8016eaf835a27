/*
 * Implements DateParse. It reads a date string using the shared dateFormat and returns its tick
 * count. The interpreter calls ParseExact directly, and generated code goes through
 * Other.DateTimeParse.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateParse : CkeyWords {
        public CkwDateParse(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
            place.WordI++;
            System.DateTime dt;
            try {
                // Parsing must match dateFormat exactly under cul. Any parse failure yields tick 0
                // instead of an error.
                dt = System.DateTime.ParseExact(ret.vString, CRunner.dateFormat, Dbasic.CRunner.cul);
            } catch { dt = new System.DateTime(0); }
            return new MethodReturn(place, dt.Ticks.ToString(Dbasic.CRunner.cul), 0);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("Other.DateTimeParse(");
            CMesharsher.TzorCode(ref place, true, data);
            data.Append(",dateFormat)");
            // The string conversion is appended only for string contexts.
            if(rString) data.Append(".ToString(cul)");
            place.WordI++;
        }
    }
}
