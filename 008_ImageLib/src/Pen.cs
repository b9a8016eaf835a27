/*
 * Holds one GDI+ pen made from a color, and Value passes it to Drawer's line, rectangle and
 * ellipse methods. Dispose releases whichever pen Value currently holds.
 */
using System;
using System.Drawing;

namespace ImageLib
{
	public class Pen : IDisposable
	{
		System.Drawing.Pen p;

		public Pen(Color color)
		{
			p=new System.Drawing.Pen(color);
		}

		public Color Color
		{
			get
			{
				return p.Color;
			}
			set
			{
				p.Color=value;
			}
		}

		public System.Drawing.Pen Value
		{
			get
			{
				return p;
			}
			set
			{
				p = value;
			}
		}

		public void Dispose()
		{
			if (p!=null)
				p.Dispose();
		}
	}
}
