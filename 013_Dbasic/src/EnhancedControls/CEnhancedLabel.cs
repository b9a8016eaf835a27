using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time label. propName returns name, which is null until assigned.
    /// </summary>
    public class CEnhancedLabel : Label, IEnhancedControl
    {
        public string name = null;

        public CEnhancedLabel()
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
