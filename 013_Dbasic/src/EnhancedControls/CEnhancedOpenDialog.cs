/*
 * Wraps an OpenFileDialog created in the constructor, so it can be named like a control; name
 * stays null until assigned.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedOpenDialog:IEnhancedControl
    {
        public string name = null;
        public OpenFileDialog control;
        public CEnhancedOpenDialog()
        {
            control = new OpenFileDialog();
        }
        #region IEnhancedControl Members

        public string propName
        {
            get { return name; }
        }

        #endregion
    }
}
