/*
 * Implements the AppPath keyword: the interpreter returns the shared b4pDir string, and generated
 * code emits the b4pdir identifier in its place.
 */
namespace Dbasic.KeyWords.CFiles {

    public class CkwAppPath : CkeyWords {
        public CkwAppPath(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // An empty b4pDir is reported through ThrowError on the current line before any value
            // is returned.
            if(Dbasic.CRunner.b4pDir == "") {
                CRunner.ThrowError("Source code must be saved first.", place.LineI);
            }
            return new MethodReturn(place, Dbasic.CRunner.b4pDir);
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            data.Append("b4pdir");
        }
    }
}
