/*
 * Holds one solid-color GDI+ brush whose color can be changed in place, and Value passes it to
 * Drawer's fill and text methods.
 */
using System;
using System.Drawing;

namespace ImageLib
{
	public class Brush : IDisposable
	{
		SolidBrush p;

		public Brush(Color color)
		{
			p=new SolidBrush(color);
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

		public SolidBrush Value
		{
			get
			{
				return p;
			}
			set
			{
				p=value;
			}
		}

		public void Dispose()
		{
			if (p!=null)
				p.Dispose();
		}
	}
}
