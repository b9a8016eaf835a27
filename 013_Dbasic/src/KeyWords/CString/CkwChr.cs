/*
 * Implements Chr. It turns a numeric argument into a one-character string, both when interpreted
 * and in generated code.
 */
namespace Dbasic.KeyWords.CString {

    public class CkwChr : CkeyWords {
        public CkwChr(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place;
            place.WordI++;
            double ret1 = ret.vDouble;
            // The double-to-char cast truncates, so 65.7 becomes 'A' and the result is "A".
            return new MethodReturn(place, ((char)ret1).ToString(Dbasic.CRunner.cul), 0);
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            // In a numeric context the generated character string is wrapped in Double.Parse with
            // cul.
            if(!rString)
                data.Append("Double.Parse(");
            data.Append("((char)(");
            CMesharsher.TzorCode(ref place, false, data);
            data.Append(")).ToString(cul)");
            if(!rString) data.Append(",cul)");
            place.WordI++;
        }
    }
}
