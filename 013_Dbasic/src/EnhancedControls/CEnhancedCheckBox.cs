using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time check box. propName returns name, which is null until assigned.
    /// </summary>
    public partial class CEnhancedCheckBox:CheckBox, IEnhancedControl
    {
        public string name = null;

        public CEnhancedCheckBox()
        {
        }

        public CEnhancedCheckBox(CRunner runner) : this()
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
    public partial class CEnhancedCheckBox : IText, IEnabled, IChecked
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "click");
        }
    }
#endif
}
