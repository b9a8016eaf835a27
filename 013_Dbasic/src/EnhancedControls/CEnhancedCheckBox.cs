using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time check box. propName returns name, which is null until assigned.
    /// </summary>
    public class CEnhancedCheckBox:CheckBox, IEnhancedControl
    {
        public string name = null;

        public CEnhancedCheckBox()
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
