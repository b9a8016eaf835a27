using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
	public partial class CDesignDateTime
	{
		/// <summary>
		/// Text is the date format; the default matches the program's "MM/dd/yyyy".
		/// </summary>
		public CDesignDateTime(frmDesign frmDesign) : this(frmDesign, null)
		{
			this.font = frmDesign.font;
			this.Size = new Size(100, 25);
			this.BackColor = Color.White;
			this.Text = "mm/dd/yyyy";
			this.enabledVal = true;
			this.visibleVal = true;
		}

		/// <summary>
		/// FromString sets size, colours and font afterwards.
		/// </summary>
		public CDesignDateTime(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize += new EventHandler(CDesignButton_Resize);
			this.Tag = 1;
		}
	}
}
