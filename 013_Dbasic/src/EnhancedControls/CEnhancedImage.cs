using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time picture box. imageMode starts as "CNormalImage" and picFile as empty. ReturnImage
    /// gives the current Image, which may be null.
    /// </summary>
    public class CEnhancedImage:PictureBox, IImage, IEnhancedControl
    {
        public string name = null;
        public string imageMode = "CNormalImage";
        public string picFile = "";
        public CEnhancedImage()
        {
        }
        #region IEnhancedControl Members

        public string propName
        {
            get { return name; }
        }
        #endregion
        #region IImage Members
        public Image ReturnImage
        {
            get
            {
                return this.Image;
            }
        }

        #endregion
    }
}
