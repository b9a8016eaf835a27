using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time panel. propName returns name, which is null until assigned.
    /// </summary>
    public class CEnhancedPanel : Panel, IEnhancedControl
    {
        public string name = null;

        public CEnhancedPanel()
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
