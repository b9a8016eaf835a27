/*
 * Ends the program: the statement closes the main form when one exists and otherwise calls
 * CloseProgram, both when run directly and in generated code.
 */
using System.Text;

using Dbasic;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
    #region CkwAppClose
    public class CkwAppClose : CkeyWords
    {
        public CkwAppClose(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // Returns place unchanged after the close request.
            if (CRunner.mainForm != null)
                CRunner.mainForm.Close();
            else
                CRunner.CloseProgram();
            return new MethodReturn(place);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            data.Append("if (mainForm != null)\r\n"+
                        "mainForm.Close();\r\n"+
                        "else \r\n"+
                        "CloseProgram();\r\n"+
                        "return \"\"");
        }
    }
    #endregion
}
