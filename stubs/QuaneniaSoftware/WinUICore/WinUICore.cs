// Stands in for the outside syntax-editor component's UI core: menus used as plain WinForms menus, and the editor's scroll bar.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.WinUICore
{
	public class OwnerDrawMainMenu : MainMenu
	{
	}

	public class OwnerDrawContextMenu : ContextMenu
	{
	}

	public class OwnerDrawMenuItem : MenuItem
	{
		public OwnerDrawMenuItem()
		{
		}

		public OwnerDrawMenuItem(string text) : base(text)
		{
		}

		public OwnerDrawMenuItem(string text, EventHandler onClick) : base(text, onClick)
		{
		}
	}

	/// <summary>The editor's vertical scroll bar, which tells where the barrel lies on each side of the thumb.</summary>
	public class ScrollBar : VScrollBar
	{
		public Orientation Orientation { get { return Orientation.Vertical; } }

		public Rectangle BarrelBeforeThumbBounds { get { return Rectangle.FromLTRB(0, Width, Width, ThumbTop); } }

		public Rectangle BarrelAfterThumbBounds { get { return Rectangle.FromLTRB(0, ThumbTop + ThumbHeight, Width, Height - Width); } }

		// The thumb as the track draws it: between two square arrow buttons, sized by LargeChange.
		int ThumbHeight
		{
			get { return Math.Min(Height - 2 * Width, Math.Max(8, (Height - 2 * Width) * LargeChange / Math.Max(1, Maximum - Minimum + 1))); }
		}

		int ThumbTop
		{
			get { return Width + (Height - 2 * Width - ThumbHeight) * (Value - Minimum) / Math.Max(1, Maximum - Minimum + 1 - LargeChange); }
		}
	}
}
