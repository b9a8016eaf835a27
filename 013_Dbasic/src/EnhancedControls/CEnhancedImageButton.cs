using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Run-time picture button, painted like CDesignImageButton: background (BackColor, or what
	/// lies behind it when Transparent), the bitmap by imageMode, then the centred text. When
	/// Transparent, the bitmap's top-left pixel colour is see-through.
	/// </summary>
	public partial class CEnhancedImageButton : Control, IImage, IEnhancedControl
	{
		public string name = null;
		public string imageMode = "cnormalimage";
		private bool transparent = true;
		private Bitmap bitmap = null;
		private ImageAttributes imageAttr = new ImageAttributes();

		public CEnhancedImageButton()
		{
		}

		public CEnhancedImageButton(CRunner runner) : this()
		{
		}

		public bool Transparent
		{
			get { return transparent; }
			set
			{
				transparent = value;
				SetColorKey();
			}
		}

		public Bitmap MyBitmap
		{
			get { return bitmap; }
			set
			{
				bitmap = value;
				SetColorKey();
			}
		}

		private void SetColorKey()
		{
			if(transparent && bitmap != null)
				imageAttr.SetColorKey(bitmap.GetPixel(0,0), bitmap.GetPixel(0,0));
			else
				imageAttr.ClearColorKey();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if(!transparent)
				g.FillRectangle(new SolidBrush(BackColor), 0, 0, Width, Height);
			else if(Parent is CEnhancedForm)
				// A piece of the form's background bitmap, so the button blends with it.
				g.DrawImage(((CEnhancedForm)Parent).bitmap, new Rectangle(0, 0, Width, Height), new Rectangle(Left, Top, Width, Height), GraphicsUnit.Pixel);
			else
				g.FillRectangle(new SolidBrush(Parent.BackColor), 0, 0, Width, Height);

			if(bitmap != null)
			{
				switch(imageMode.ToLower(CRunner.cul))
				{
					case "ccenterimage":
						g.DrawImage(bitmap, new Rectangle(Width/2-bitmap.Width/2, Height/2-bitmap.Height/2, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttr);
						break;
					case "cstretchimage":
						g.DrawImage(bitmap, new Rectangle(0, 0, Width, Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttr);
						break;
					default:
						g.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttr);
						break;
				}
			}

			SizeF stringSize = g.MeasureString(Text, Font);
			g.DrawString(Text, Font, new SolidBrush(ForeColor), (Width-stringSize.Width)/2, (Height-stringSize.Height)/2);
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
#if DESKTOP || DEVICE
	public partial class CEnhancedImageButton : IText, IEnabled
	{
		public void AddEvents()
		{
			CRunner.AddEvents(this, "click", "buttondown", "buttonup");
		}
	}
#endif
}
