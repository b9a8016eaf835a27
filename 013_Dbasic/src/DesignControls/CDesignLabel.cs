/*
 * A design-time label: a panel that paints its Text within its bounds in its own colours and can
 * be dragged on the designer form. The mouse handlers pass the control's drag state by reference
 * to frmDesign, and key input is forwarded to frmDesign. ToString writes an addlabel(...)@ command
 * with geometry, text, colours, flags and font size, and FromString rebuilds a label from one and
 * attaches it under the named parent. OnPaint draws with the brushes, so a colour change shows
 * only after ChangeProperties or SetBackColorToParent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
	public partial class CDesignLabel : System.Windows.Forms.Panel, IDesignControl
	{
		private Font fontVal;

		private bool mouseDown;
		private bool mouseMove;
		int px;
		int py;
		private string nameVal;
		private bool enabledVal;
		private bool visibleVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;

		private Rectangle destRect;
		private SolidBrush brush;
		private SolidBrush textBrush;
		Pen pen;

		protected static string[] events = new string[] {"None"};
		private void CDesignButton_MouseDown(object sender ,System.Windows.Forms.MouseEventArgs e)
		{
			this.Focus();
			this.frmDesign.ActiveControl = this;
			this.frmDesign.mMouseDown (this, ref px, ref py, e, ref mouseMode, ref mouseDown);
		}
		/// <summary>
		/// Takes the parent's background and updates the brush directly, so the next paint blends
		/// in without calling ChangeProperties. Parent must already be set.
		/// </summary>
		public void SetBackColorToParent()
		{
			this.BackColor = Parent.BackColor;
			this.brush.Color = this.BackColor;
		}

		private void CDesignButton_MouseMove(object sender ,System.Windows.Forms.MouseEventArgs e)
		{
			this.frmDesign.mMouseMove (this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
		}

		private void CDesignButton_MouseUp(object sender ,System.Windows.Forms.MouseEventArgs e)
		{
			mouseDown = false;
			mouseMove = false;
		}

		public override string ToString()
		{
			// Colours go out as separate R, G, B values. The flags and font size are formatted
			// with CRunner.cul, and the parent name is lowercased to match the lookup in
			// FromString.
			string s = "addlabel(" + frmDesign.Psik (((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) + frmDesign.Psik (name, true, false) + frmDesign.Psik (Left, true) + frmDesign.Psik (Top, true) + frmDesign.Psik (Width, true) + frmDesign.Psik (Height, true) + frmDesign.Psik (Text, true, true) + frmDesign.Psik (this.BackColor.R, true) + frmDesign.Psik (this.BackColor.G, true) + frmDesign.Psik (this.BackColor.B, true) + frmDesign.Psik (this.ForeColor.R, true) + frmDesign.Psik (this.ForeColor.G, true) + frmDesign.Psik (this.ForeColor.B, true) + frmDesign.Psik (myEnabled.ToString(CRunner.cul), true, false) + frmDesign.Psik (myVisible.ToString(CRunner.cul), true, false) + frmDesign.Psik (font.Size.ToString(CRunner.cul), false, false) + ")@";
			return s;
		}

		public static void FromString (frmDesign _frmDesign, string s)
		{
			int left, top, width, height;
			float fontsize;
			string parent, nameS, text;
			bool enabled, visible;
			System.Drawing.Color color, fontcolor;
			CBuildDesigner.LabelGetProperties (s, out parent, out nameS, out left, out top, out width, out height, out text, out color, out fontcolor, out enabled, out visible, out fontsize);

			CDesignLabel dl = new CDesignLabel (_frmDesign, nameS);
			dl.Left = left;
			dl.Top = top;
			dl.Width = width;
			dl.Height = height;
			dl.Text = text;
			dl.BackColor = color;
			dl.ForeColor = fontcolor;
			dl.myEnabled = enabled;
			dl.myVisible = visible;
			// Only the size comes from the command; the font name and style follow the designer's
			// font.
			dl.font = new Font (_frmDesign.font.Name, fontsize, _frmDesign.font.Style);

			IDesignControl idc = null;
			// The parent must already be listed in alControls under a name whose lowercase form
			// equals parent, so containers have to be loaded before the labels inside them.
			foreach (IDesignControl idc2 in _frmDesign.alControls)
			{
				if (idc2.name.ToLower(CRunner.cul) == parent)
				{
					idc = idc2;
					break;
				}
			}

			((Control)idc).Controls.Add (dl);
			_frmDesign.alControls.Add (dl);
			dl.ChangeProperties();
		}

		protected override void OnPaintBackground (PaintEventArgs pevent)
		{
		}
		public void ChangeProperties()
		{
			this.brush.Color = this.BackColor;
			this.textBrush.Color = this.ForeColor;
            this.Refresh();
		}
		protected override void OnPaint (PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			destRect.Width = Width;
			destRect.Height = Height;

			g.FillRectangle (brush, 0, 0, Width, Height);
			// The border is drawn only in the two highlight colours, so an unselected label shows
			// no frame.
			if ((pen.Color == Color.Red) || (pen.Color == Color.Yellow))
			{
				g.DrawRectangle (this.pen, 0, 0, Width-1, Height-1);
			}

			SizeF txtSize = g.MeasureString(Text, this.font);
			// Drawing into destRect, which is sized to the control just above, wraps the text at
			// the label's width and clips it at its height.
			g.DrawString (Text, this.font, textBrush, destRect);

			if (pen.Color == Color.Yellow)
			{
				this.frmDesign.PaintYellowPen (e, this);
			}
			if (pen.Color == Color.Red)
			{
				this.frmDesign.PaintRedPen (e, this);
			}
		}
		/// <summary>
		/// Keys are handed to frmDesign instead of base, so this control's own KeyDown and KeyPress
		/// events are not raised.
		/// </summary>
		protected override void OnKeyDown (System.Windows.Forms.KeyEventArgs e)
		{
			this.frmDesign.MyKeyDown(e);
		}
		protected override void OnKeyPress (System.Windows.Forms.KeyPressEventArgs e)
		{
			this.frmDesign.MyKeyPress(e);
		}
		private void CDesignButton_Resize (object sender, EventArgs e)
		{
			Refresh();
		}
		public string name
		{
			get	{ return nameVal; }
			set	{ nameVal = value; }
		}

		public Font font
		{
			get { return fontVal; }
			set { fontVal = value; }
		}
		public Color PenColor
		{
			set {pen.Color = value;}

		}
		public string[] EventsName
		{
			get { return events; }
		}
		public bool myEnabled
		{
			get	{ return enabledVal;  }
			set	{ enabledVal = value; }
		}

		public bool myVisible
		{
			get	{ return visibleVal;  }
			set	{ visibleVal = value; }
		}
		int IDesignControl.Top
		{
			get {return base.Top;}
			set {base.Top = value;}
		}
		int IDesignControl.Left
		{
			get {return base.Left;}
			set {base.Left = value;}
		}
		int IDesignControl.Width
		{
			get {return base.Width;}
			set {base.Width = value;}
		}
		int IDesignControl.Height
		{
			get {return base.Height;}
			set {base.Height = value;}
		}
		/// <summary>
		/// The copy is placed 10 pixels right and down and gets a fresh name, with the same text,
		/// colours, flags and parent. It is inserted in alControls right after its parent and
		/// brought in front of its siblings. The Font object is shared, not cloned.
		/// </summary>
		public void CopyControl()
		{
			CDesignLabel dl = new CDesignLabel(this.frmDesign);
			dl.Left = this.Left+10;
			dl.Top = this.Top+10;
			dl.Text = this.Text;
			dl.name = this.frmDesign.NextAvailableName ("Label");
			dl.Width = this.Width;
			dl.Height = this.Height;
			dl.font = font;
			dl.BackColor = this.BackColor;
			dl.ForeColor = this.ForeColor;
			dl.myEnabled = this.myEnabled;
			dl.myVisible = this.myVisible;
			dl.Parent = this.Parent;
			int dest = this.frmDesign.alControls.IndexOf (dl.Parent) +1;
			this.frmDesign.alControls.Insert (dest, dl);
			dl.BringToFront();
			dl.ChangeProperties();
		}
		/// <summary>
		/// Empty: a label has no data list to swap into txtData.
		/// </summary>
		public void SpecialProperties (bool close, bool save)
		{
		}
	}
}
