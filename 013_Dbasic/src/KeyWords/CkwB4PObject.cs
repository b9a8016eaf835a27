/*
 * Implements B4PObject. It takes a literal integer code and selects one runtime object. The
 * interpreter stores that object in CRunner.returnObject, and the compiler emits the identifier
 * that plays the same role in generated code.
 */
namespace Dbasic.KeyWords {
    using System;

    public class CkwB4PObject : CkeyWords {
        public CkwB4PObject(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++;
            // The argument is a literal word parsed with cul, not an evaluated expression.
            int iRet1 = Int32.Parse(CRunner.nextWord(true, ref place).Value, Dbasic.CRunner.cul);
            place.WordI++;
            // Codes 1 to 6 select the runner, htControls, globals, b4pDir, mainForm or
            // lastException. Any other code leaves returnObject as it was.
            switch(iRet1) {
                case 1: CRunner.returnObject = CRunner; break;
                case 2: CRunner.returnObject = CRunner.htControls; break;
                case 3: CRunner.returnObject = CRunner.globals; break;
                case 4: CRunner.returnObject = Dbasic.CRunner.b4pDir; break;
                case 5: CRunner.returnObject = CRunner.mainForm; break;
                case 6: CRunner.returnObject = CRunner.lastException; break;
            }
            return new MethodReturn(place);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            int iRet1 = Int32.Parse(CRunner.nextWord(true, ref place).Value, Dbasic.CRunner.cul);
            place.WordI++;
            switch(iRet1) {
                case 1: data.Append("this"); break;
                case 2: data.Append("htControls"); break;
                // Code 3 emits null in generated code, while the interpreter returns
                // CRunner.globals for it.
                case 3: data.Append("null"); break;
                case 4: data.Append("b4pdir"); break;
                case 5: data.Append("mainForm"); break;
                case 6: data.Append("lastError"); break;
            }
        }
    }
}
