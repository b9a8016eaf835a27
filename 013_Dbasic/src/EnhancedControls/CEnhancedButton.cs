using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time button. propName returns the name field, which stays null until assigned.
    /// </summary>
    public partial class CEnhancedButton:Button, IEnhancedControl
    {
        public string name=null;

        public CEnhancedButton()
        {
        }

        public CEnhancedButton(CRunner runner) : this()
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
    public partial class CEnhancedButton : IText, IEnabled
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "click", "keypress");
        }
    }
#endif
}
