/*
 * Implements Asc. It returns the numeric code of the first character of a string argument, either
 * by interpreting it or by emitting an equivalent cast expression.
 */
namespace Dbasic.KeyWords.CString {

    public class CkwAsc : CkeyWords {
        public CkwAsc(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {

            place.WordI++; RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
            place.WordI++;
            string sRet = ret.vString;
            // Only the first character counts, so "ABC" gives "65". An empty string has no index
            // 0, and indexing it throws.
            return new MethodReturn(place, ((int)sRet[0]).ToString(Dbasic.CRunner.cul), 0);
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            // For a numeric context the output is (double)(int)(x)[0]. Element access binds before
            // the casts, so the character is taken first.
            if(!rString) data.Append("(double)"); else data.Append("(");
            data.Append("(int)(");
            CMesharsher.TzorCode(ref place, true, data);
            data.Append(")[0]");
            if(rString) data.Append(").ToString(cul)");
            place.WordI++;
        }
    }
}
