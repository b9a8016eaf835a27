/*
 * Wraps a System.Drawing bitmap that is loaded from a file, created blank at a given size, or
 * copied from an image, and exposes per-pixel access, its size and the underlying object through
 * Value so other code, such as Drawer, can draw on it.
 */
using System;
using System.Drawing;

namespace ImageLib
{
	public class Bitmap : IDisposable
	{
		System.Drawing.Bitmap bmp;

		public Bitmap(String FileName)
		{
			if (bmp!=null) bmp.Dispose();
			bmp=new System.Drawing.Bitmap(FileName);
		}

		public Bitmap(int Width,int Height)
		{
			if (bmp!=null) bmp.Dispose();
			bmp=new System.Drawing.Bitmap(Width,Height);
		}

		public Bitmap(Image image)
		{
			if (bmp!=null) bmp.Dispose();
			bmp=new System.Drawing.Bitmap(image);
		}

		/// <summary>
		/// Coordinates outside 0 to Width-1 or 0 to Height-1 make the underlying GetPixel call
		/// throw.
		/// </summary>
		public System.Drawing.Color GetPixel1(int x,int y)
		{
			return bmp.GetPixel(x,y);
		}

		public void SetPixel(int x,int y,Color color)
		{
			bmp.SetPixel(x,y,color);
		}

		public int Height
		{
			get
			{
				return bmp.Height;
			}
		}

		public int Width
		{
			get
			{
				return bmp.Width;
			}
		}

		public System.Drawing.Bitmap Value
		{
			get
			{
				return bmp;
			}
			set
			{
				bmp=value;
			}
		}

		public void Dispose()
		{
			if (bmp!=null)
				bmp.Dispose();
		}
	}
}
