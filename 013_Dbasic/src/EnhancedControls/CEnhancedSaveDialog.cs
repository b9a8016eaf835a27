/*
 * Wraps a SaveFileDialog created in the constructor, so it can be named like a control; name stays
 * null until assigned.
 */
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
    public class CEnhancedSaveDialog:IEnhancedControl
    {
        public string name = null;
        public SaveFileDialog control;
        public CEnhancedSaveDialog()
        {
            control = new SaveFileDialog();
        }
        #region IEnhancedControl Members

        public string propName
        {
            get { return name; }
        }

        #endregion
    }
}
