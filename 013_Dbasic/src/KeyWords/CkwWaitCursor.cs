using System;
using System.Text;

namespace Dbasic.KeyWords
{
    /// <summary>
    /// Handles the WaitCursor keyword. "true" in any letter case shows the wait cursor, and
    /// anything else restores the default.
    /// </summary>
    public class CkwWaitCursor : CkeyWords
    {
        public CkwWaitCursor(CRunner CRunner): base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn rr; 
            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI++;
            // Lowercasing with the runner's culture makes TRUE and True match as well.
            if(rr.vString.ToLower(CRunner.cul) == "true") 
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor; 
            else
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; 
            return new Dbasic.MethodReturn(place);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            // The emitted code parses the lowered text as a bool instead of comparing it.
            data.Append("Cursor.Current=(bool.Parse(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            data.Append(".ToLower(cul))?Cursors.WaitCursor:Cursors.Default)");
            // Skips the closing word of the call.
            place.WordI++;
        }
    }
}
