/*
 * Builds a designer label. The one-argument constructor chains to the named one, which wires the
 * shared mouse and resize handlers and creates the drawing tools, and then sets the default font,
 * a 75×23 size and the enabled and visible flags.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
	public partial class CDesignLabel
	{
		public CDesignLabel(frmDesign frmDesign) : this(frmDesign, null)
		{
			this.font = frmDesign.font;
			this.Size = new Size(75, 23);
			this.enabledVal = true;
			this.visibleVal = true;
		}

		/// <summary>
		/// FromString sets size, colours and font afterwards.
		/// </summary>
		public CDesignLabel(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			// Each SolidBrush keeps the colour it is given, so these brushes hold the back and
			// fore colours from construction time.
			this.brush = new SolidBrush(this.BackColor);
			this.textBrush = new SolidBrush(this.ForeColor);
			this.pen = new Pen(Color.Black);
			this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize += new EventHandler(CDesignButton_Resize);
			this.Tag = 2;
		}
	}
}
