/*
 * Implements DateFormat. It sets the shared dateFormat that Date and DateParse use, after
 * normalising the case of the string argument.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateFormat : CkeyWords {
        public CkwDateFormat(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
            place.WordI++;
            // The text is lowercased and each m is turned into M, so "DD/mm/YYYY" becomes
            // "dd/MM/yyyy".
            Dbasic.CRunner.dateFormat = ret.vString.ToLower(Dbasic.CRunner.cul).Replace("m", "M");
            return new MethodReturn(place);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            // The emitted code is an assignment statement that applies the same lowercasing and
            // replacement at run time.
            data.Append("dateFormat = (");
            CMesharsher.TzorCode(ref place, true, data);
            data.Append(").ToLower(cul).Replace(\"m\",\"M\")");
            place.WordI++;
        }
    }
}
