using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time list box. selectionEvent starts true, and name stays null until assigned.
    /// </summary>
    public partial class CEnhancedListBox: ListBox, IEnhancedControl
    {
        public string name = null;
        public bool selectionEvent = true;
        public CEnhancedListBox()
        {
        }

        public CEnhancedListBox(CRunner runner) : this()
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
    public partial class CEnhancedListBox : IText, IEnabled
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "selectionchanged", "gotfocus", "lostfocus");
        }

        /// <summary>
        /// A change the program itself makes with selectionEvent off runs no sub.
        /// </summary>
        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            if (selectionEvent)
                base.OnSelectedIndexChanged(e);
        }
    }
#endif
}
