using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Run-time form. Drawing commands paint into bitmap through graphics, and into the optional
	/// fore layer through foreGraphics; OnPaint shows the background bitmap and then the fore layer
	/// with its colour key. The client area is the device screen size set in the designer.
	/// </summary>
	public class CEnhancedForm : Form, IImage, IEnhancedControl
	{
		public string name = null;
		public bool activeState = false;
		public bool cancelClose = false;
		public bool hideEventAdded = false;
		public bool foreLayer = false;
		public Bitmap bitmap;
		public Graphics graphics;
		public Bitmap foreBitmap = null;
		public Graphics foreGraphics = null;
		public Rectangle destRect;
		public ImageAttributes imageAttr = new ImageAttributes();

		public CEnhancedForm()
		{
			this.ClientSize = new Size(CRunner.screenX, CRunner.screenY);
			this.DoubleBuffered = true;
			bitmap = new Bitmap(CRunner.screenX, CRunner.screenY);
			graphics = Graphics.FromImage(bitmap);
			destRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImage(bitmap, 0, 0);
			if(foreLayer && foreBitmap != null)
				e.Graphics.DrawImage(foreBitmap, new Rectangle(0, 0, foreBitmap.Width, foreBitmap.Height), 0, 0, foreBitmap.Width, foreBitmap.Height, GraphicsUnit.Pixel, imageAttr);
			base.OnPaint(e);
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
			get { return bitmap; }
		}

		#endregion
	}
}
