/*
 * A TabPage that keeps a reference to the CCodePage passed at construction.
 */
using System.Windows.Forms;

namespace Dbasic.Other
{
    public class myTabPage : TabPage
    {
        public CCodePage father = null;
        public myTabPage(CCodePage father)
        {
            this.father = father;
        }
    }
}
