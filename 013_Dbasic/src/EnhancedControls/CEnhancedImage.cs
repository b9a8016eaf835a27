using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.EnhancedControls
{
    /// <summary>
    /// Run-time picture box. imageMode starts as "CNormalImage" and picFile as empty. ReturnImage
    /// gives the current Image, which may be null.
    /// </summary>
    public partial class CEnhancedImage:PictureBox, IImage, IEnhancedControl
    {
        public string name = null;
        public string imageMode = "CNormalImage";
        public string picFile = "";
        public CEnhancedImage()
        {
        }

        public CEnhancedImage(CRunner runner) : this()
        {
        }

        public Bitmap MyBitmap
        {
            get { return (Bitmap)Image; }
            set { Image = value; }
        }

        /// <summary>
        /// cStretchImage, cCenterImage, else the normal size.
        /// </summary>
        public string MyImageMode
        {
            get { return imageMode; }
            set
            {
                imageMode = value;
                switch (imageMode.ToLower(CRunner.cul))
                {
                    case "cstretchimage": SizeMode = PictureBoxSizeMode.StretchImage; break;
                    case "ccenterimage": SizeMode = PictureBoxSizeMode.CenterImage; break;
                    default: SizeMode = PictureBoxSizeMode.Normal; break;
                }
            }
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
#if DESKTOP || DEVICE
    public partial class CEnhancedImage : IEnabled
    {
        public void AddEvents()
        {
            CRunner.AddEvents(this, "click");
        }
    }
#endif
}
