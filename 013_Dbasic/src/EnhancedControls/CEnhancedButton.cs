using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time button. propName returns the name field, which stays null until assigned.
    /// </summary>
    public class CEnhancedButton:Button, IEnhancedControl
    {
        public string name=null;

        public CEnhancedButton()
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
