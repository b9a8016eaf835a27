using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time combo box. propName returns name, which is null until assigned.
    /// </summary>
    public partial class CEnhancedCombo:ComboBox, IEnhancedControl
    {
        public string name = null;

        public CEnhancedCombo()
        {
        }

        public CEnhancedCombo(CRunner runner) : this()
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
    public partial class CEnhancedCombo : IText, IEnabled
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "selectionchanged", "gotfocus", "lostfocus");
        }
    }
#endif
}
