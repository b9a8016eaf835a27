/*
 * Implements DateY: the current local year, as cul text or as a double in generated code.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateY : CkeyWords {
        public CkwDateY(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // The year is taken from the local clock at the moment the keyword runs.
            return new MethodReturn(place, System.DateTime.Now.Year.ToString(Dbasic.CRunner.cul));
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            if(rString)
                data.Append("DateTime.Now.Year.ToString(cul)");
            else
                data.Append("(double)DateTime.Now.Year");
        }
    }
}
