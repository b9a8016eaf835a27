using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// A MenuItem rather than a Control. propName returns name, which is null until set.
    /// </summary>
    public partial class CEnhancedMenu:MenuItem, IEnhancedControl
    {
        public string name = null;

        public CEnhancedMenu()
        {
        }

        public CEnhancedMenu(CRunner runner) : this()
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
    public partial class CEnhancedMenu : IText, IEnabled, IChecked
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "click");
        }

        /// <summary>
        /// Hangs the item on its parent: another item, or a form's main menu.
        /// </summary>
        public void AddToObject(string parent)
        {
            object owner = CRunner.htControls[parent];
            if (owner is Form)
            {
                if (((Form)owner).Menu == null)
                    ((Form)owner).Menu = new MainMenu();
                owner = ((Form)owner).Menu;
            }
            ((Menu)owner).MenuItems.Add(this);
        }
    }
#endif
}
