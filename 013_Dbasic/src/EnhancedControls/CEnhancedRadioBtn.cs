using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time radio button. propName returns name, which is null until assigned.
    /// </summary>
    public partial class CEnhancedRadioBtn:RadioButton, IEnhancedControl
    {
        public string name = null;

        public CEnhancedRadioBtn()
        {
        }

        public CEnhancedRadioBtn(CRunner runner) : this()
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
    public partial class CEnhancedRadioBtn : IText, IEnabled, IChecked
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "click");
        }
    }
#endif
}
