using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time panel. propName returns name, which is null until assigned.
    /// </summary>
    public partial class CEnhancedPanel : Panel, IEnhancedControl
    {
        public string name = null;

        public CEnhancedPanel()
        {
        }

        public CEnhancedPanel(CRunner runner) : this()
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
    public partial class CEnhancedPanel : IText, IEnabled
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "mousedown", "mousemove", "mouseup");
        }
    }
#endif
}
