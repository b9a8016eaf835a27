using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// A MenuItem rather than a Control. propName returns name, which is null until set.
    /// </summary>
    public class CEnhancedMenu:MenuItem, IEnhancedControl
    {
        public string name = null;

        public CEnhancedMenu()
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
