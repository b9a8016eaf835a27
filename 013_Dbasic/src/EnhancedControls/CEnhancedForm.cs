using System;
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
	public partial class CEnhancedForm : Form, IImage, IEnhancedControl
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

		/// <summary>
		/// A form of the compiled program.
		/// </summary>
		public CEnhancedForm(CRunner runner) : this()
		{
		}

		public void close()
		{
			Close();
		}

		/// <summary>
		/// The form's picture: setting it stretches the image over the background.
		/// </summary>
		public Bitmap MyBitmap
		{
			get { return bitmap; }
			set
			{
				graphics.DrawImage(value, destRect, new Rectangle(0, 0, value.Width, value.Height), GraphicsUnit.Pixel);
				Refresh();
			}
		}

		public void circle(Graphics g, int x, int y, int rad, Color c, bool fill)
		{
			if(fill)
				g.FillEllipse(new SolidBrush(c), x - rad, y - rad, 2 * rad, 2 * rad);
			else
				g.DrawEllipse(new Pen(c), x - rad, y - rad, 2 * rad, 2 * rad);
			Invalidate(new Rectangle(x - rad, y - rad, 2 * rad + 1, 2 * rad + 1));
		}

		/// <summary>
		/// A line, or the box between the points (filled with fill).
		/// </summary>
		public void line(Graphics g, int x, int y, int x2, int y2, Color c, bool box, bool fill)
		{
			Rectangle rec = new Rectangle(Math.Min(x, x2), Math.Min(y, y2), Math.Abs(x2 - x), Math.Abs(y2 - y));
			if(fill)
				g.FillRectangle(new SolidBrush(c), rec);
			else if(box)
				g.DrawRectangle(new Pen(c), rec);
			else
				g.DrawLine(new Pen(c), x, y, x2, y2);
			Invalidate(new Rectangle(rec.X, rec.Y, rec.Width + 1, rec.Height + 1));
		}

		public void drawString(Graphics g, string s, double size, int x, int y, int x2, int y2, Color c)
		{
			Rectangle rec = new Rectangle(Math.Min(x, x2), Math.Min(y, y2), Math.Abs(x2 - x), Math.Abs(y2 - y));
			g.DrawString(s, new Font(Font.Name, (float)size, Font.Style), new SolidBrush(c), rec);
			Invalidate(new Rectangle(rec.X, rec.Y, rec.Width + 1, rec.Height + 1));
		}

		public void drawImage(Graphics g, Bitmap bmp, int x, int y)
		{
			g.DrawImage(bmp, x, y, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
			Invalidate(new Rectangle(x, y, bmp.Width + 1, bmp.Height + 1));
		}

		/// <summary>
		/// The image stretched into the box between the points.
		/// </summary>
		public void drawImage(Graphics g, Bitmap bmp, int x, int y, int x2, int y2)
		{
			Rectangle rec = new Rectangle(Math.Min(x, x2), Math.Min(y, y2), Math.Abs(x2 - x), Math.Abs(y2 - y));
			g.DrawImage(bmp, rec, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
			Invalidate(new Rectangle(rec.X, rec.Y, rec.Width + 1, rec.Height + 1));
		}

		/// <summary>
		/// A polygon of count points from a two-dimensional array: X in column 0, Y in column 1.
		/// </summary>
		public void polygon(Graphics g, string[,] a, int i, int count, Color c, bool fill)
		{
			Point[] p = new Point[count];
			for(int j = 0; j < count; j++)
				p[j] = new Point((int)double.Parse(a[i + j, 0], CRunner.cul), (int)double.Parse(a[i + j, 1], CRunner.cul));
			polygon(g, p, c, fill);
		}

		public void polygon(Graphics g, string[] xs, int ix, string[] ys, int iy, int count, Color c, bool fill)
		{
			Point[] p = new Point[count];
			for(int j = 0; j < count; j++)
				p[j] = new Point((int)double.Parse(xs[ix + j], CRunner.cul), (int)double.Parse(ys[iy + j], CRunner.cul));
			polygon(g, p, c, fill);
		}

		private void polygon(Graphics g, Point[] p, Color c, bool fill)
		{
			if(fill)
				g.FillPolygon(new SolidBrush(c), p);
			else
				g.DrawPolygon(new Pen(c), p);
			Invalidate();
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

#if DESKTOP || DEVICE
	/// <summary>
	/// What only the compiled program calls: it needs that program's CRunner and interfaces.
	/// </summary>
	public partial class CEnhancedForm : IText
	{
		public void show()
		{
			CRunner.ShowForm(this);
		}

		public void AddEvents()
		{
			CRunner.AddEvents(this, "mousedown", "mousemove", "mouseup", "keypress");
		}

		/// <summary>
		/// The fore layer: drawn over the background, its TransColor pixels see-through.
		/// </summary>
		public bool ForeLayer
		{
			get { return foreLayer; }
			set
			{
				foreLayer = value;
				if(foreLayer && foreBitmap == null)
				{
					foreBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
					foreGraphics = Graphics.FromImage(foreBitmap);
					foreGraphics.FillRectangle(CRunner.foreBrush, destRect);
					imageAttr.SetColorKey(CRunner.transColor, CRunner.transColor);
				}
			}
		}
	}
#endif
}
