using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time numeric up-down. propName returns name, which is null until assigned.
    /// </summary>
    public partial class CEnhancedNumUpDown : NumericUpDown, IEnhancedControl
    {
        public string name = null;

        public CEnhancedNumUpDown()
        {
        }

        public CEnhancedNumUpDown(CRunner runner) : this()
        {
        }
        #region IEnhancedControl Members

        public string propName
        {
            get { return name; }
        }

        #endregion
    }
#if DESKTOP || DEVICE
    public partial class CEnhancedNumUpDown : IText, IEnabled
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "valuechanged");
        }
    }
#endif
}
