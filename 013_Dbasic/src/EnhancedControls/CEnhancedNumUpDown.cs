using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time numeric up-down. propName returns name, which is null until assigned.
    /// </summary>
    public class CEnhancedNumUpDown : NumericUpDown, IEnhancedControl
    {
        public string name = null;

        public CEnhancedNumUpDown()
        {
        }
        #region IEnhancedControl Members

        public string propName
        {
            get { return name; }
        }

        #endregion
    }
}
