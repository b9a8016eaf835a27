using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
	public partial class CDesignImage
	{
		public CDesignImage(frmDesign frmDesign) : this(frmDesign, null)
		{
			this.Size = new Size(75, 75);
			this.BackColor = Color.FromArgb(-2830136);
			this.imageMode = "cNormalImage";
		}

		/// <summary>
		/// FromString sets size, colour, image mode and picture afterwards. The font is kept only
		/// for the designer's font size field.
		/// </summary>
		public CDesignImage(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			this.font = frmDesign.font;
			this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize += new EventHandler(CDesignButton_Resize);
			this.Tag = 2;
		}
	}
}
