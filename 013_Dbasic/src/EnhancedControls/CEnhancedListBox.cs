using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time list box. selectionEvent starts true, and name stays null until assigned.
    /// </summary>
    public class CEnhancedListBox: ListBox, IEnhancedControl
    {
        public string name = null;
        public bool selectionEvent = true;
        public CEnhancedListBox()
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
