using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time label. propName returns name, which is null until assigned.
    /// </summary>
    public partial class CEnhancedLabel : Label, IEnhancedControl
    {
        public string name = null;

        public CEnhancedLabel()
        {
        }

        public CEnhancedLabel(CRunner runner)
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
    public partial class CEnhancedLabel : IText, IEnabled
    {
    }
#endif
}
