using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time radio button. propName returns name, which is null until assigned.
    /// </summary>
    public class CEnhancedRadioBtn:RadioButton, IEnhancedControl
    {
        public string name = null;

        public CEnhancedRadioBtn()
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
