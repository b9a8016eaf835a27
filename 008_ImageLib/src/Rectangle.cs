/*
 * Keeps a System.Drawing.Rectangle in a field and edits its coordinates in place through
 * properties; a new instance starts at all zeros.
 */
using System.Drawing;

namespace ImageLib
{
	public class Rectangle
	{
		System.Drawing.Rectangle rect;
		
		public bool IntersectsWith(System.Drawing.Rectangle rect2)
		{
			return rect.IntersectsWith(rect2);
		}

		/// <summary>
		/// The struct is returned by value, so changing the returned copy leaves this object
		/// unchanged; assign through the setter or through X, Y, Width and Height.
		/// </summary>
		public System.Drawing.Rectangle Value
		{
			get
			{
				return rect;
			}
			set
			{
				rect=value;
			}
		}

		public int X
		{
			get
			{
				return rect.X;
			}
			set
			{
				rect.X=value;
			}
		}

		public int Y
		{
			get
			{
				return rect.Y;
			}
			set
			{
				rect.Y=value;
			}
		}

		public int Width
		{
			get
			{
				return rect.Width;
			}
			set
			{
				rect.Width=value;
			}
		}

		public int Height
		{
			get
			{
				return rect.Height;
			}
			set
			{
				rect.Height=value;
			}
		}
			
	}
}
