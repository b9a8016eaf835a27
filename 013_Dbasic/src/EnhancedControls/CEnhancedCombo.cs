using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time combo box. propName returns name, which is null until assigned.
    /// </summary>
    public class CEnhancedCombo:ComboBox, IEnhancedControl
    {
        public string name = null;

        public CEnhancedCombo()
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
