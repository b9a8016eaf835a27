/*
 * Implements CPPC: the interpreter always returns "false", while generated code reads the cPPC
 * identifier.
 */
namespace Dbasic.KeyWords {

    public class CkwCPPC : CkeyWords {
        public CkwCPPC(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) { return new MethodReturn(place, "false", 0); }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            data.Append("cPPC");
        }
    }
}
