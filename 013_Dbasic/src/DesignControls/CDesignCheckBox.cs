/*
 * Stands in for a check box on the design surface. It is a panel that paints its own square, tick
 * and caption, and forwards mouse and key input to the owning frmDesign, which selects and edits
 * it. ToString writes the control as one addcheckbox(...) record. The static FromString builds a
 * control back from such a record, attaches it to its container and registers it in
 * frmDesign.alControls. Colours reach the screen only through the brushes, so ChangeProperties
 * must run after BackColor or ForeColor are set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dbasic;
using Dbasic.DesignControls;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.Shared.UIHelpers;

namespace Dbasic.DesignControls
{
	public class CDesignCheckBox : Panel, IDesignControl
	{
		private Font fontVal;
		private string nameVal;
		private frmDesign frmDesign;
		/// <summary>
		/// Drag state owned by this control but written by frmDesign: mMouseDown and mMouseMove
		/// receive these fields by ref, and MouseUp clears the two flags.
		/// </summary>
		private frmDesign.MouseMode mouseMode;
		private bool mouseDown = false, mouseMove = false;
		private int px = 0, py = 0;
		private bool enabledVal = true;
		private bool visibleVal = true;
		private bool checkedVal = false;

		/// <summary>
		/// Fill for the whole panel. It must follow BackColor, which SetBackColorToParent and
		/// ChangeProperties keep in sync, because OnPaintBackground draws nothing.
		/// </summary>
		private SolidBrush brush = new SolidBrush(Color.White);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen = new Pen(Color.Black);
		private Pen circlePen = new Pen(Color.Black);
		private SolidBrush circleBrush = new SolidBrush(Color.Black);
		private SolidBrush innerCircleBrush = new SolidBrush(Color.White);

		public CDesignCheckBox(frmDesign frmDesign) 
		{
			this.font = frmDesign.font;
			Size = new System.Drawing.Size(85, 25);
			BackColor = frmDesign.BackColor;
			brush.Color = BackColor;
			this.frmDesign = frmDesign;
			MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			Resize += new EventHandler(this.CDesignButton_Resize);
			Tag = 2;
		}

		/// <summary>
		/// Only sets the name and wires the handlers; FromString supplies size, font and colours
		/// and then calls ChangeProperties.
		/// </summary>
		public CDesignCheckBox(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			Resize += new EventHandler(this.CDesignButton_Resize);
			Tag = 2;
		}

		/// <summary>
		/// Needs a non-null Parent. The brush is updated too, otherwise OnPaint would keep filling
		/// with the old colour.
		/// </summary>
		public void SetBackColorToParent()
		{
			this.BackColor = this.Parent.BackColor;
			brush.Color = this.BackColor;
		}

		/// <summary>
		/// Focuses the panel so OnKeyDown and OnKeyPress reach it, makes it the designer's active
		/// control, then hands the press to mMouseDown, which can write px, py, mouseMode and
		/// mouseDown back through ref.
		/// </summary>
		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
			Focus();
			this.frmDesign.ActiveControl = this;
			this.frmDesign.mMouseDown(this, ref px, ref py, e, ref this.mouseMode, ref mouseDown);
		}

		private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
		{
			this.frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
		}

		private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;
			mouseMove = false;
		}

		/// <summary>
		/// Fixed field order: container name lowercased with CRunner.cul, own name, left, top,
		/// width, height, caption, back R, G, B, fore R, G, B, enabled, visible, checked, font
		/// size. CheckBoxGetProperties reads the record back, so both sides must change together.
		/// Parent must implement IDesignControl or the cast throws.
		/// </summary>
		public override string ToString()
		{
			return "addcheckbox("
				+ frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false)
				+ frmDesign.Psik(name, true, false)
				+ frmDesign.Psik(Left, true)
				+ frmDesign.Psik(Top, true)
				+ frmDesign.Psik(Width, true)
				+ frmDesign.Psik(Height, true)
				+ frmDesign.Psik(this.Text, true, true)
				+ frmDesign.Psik(BackColor.R, true)
				+ frmDesign.Psik(BackColor.G, true)
				+ frmDesign.Psik(BackColor.B, true)
				+ frmDesign.Psik(ForeColor.R, true)
				+ frmDesign.Psik(ForeColor.G, true)
				+ frmDesign.Psik(ForeColor.B, true)
				+ frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false)
				+ frmDesign.Psik(this.myVisible.ToString(CRunner.cul), true, false)
				+ frmDesign.Psik(this.checkedVal.ToString(CRunner.cul), true, false)
				+ frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false)
				+ ")@";
		}
		
		/// <summary>
		/// The value received in parentName becomes the new control's name. The value in name is
		/// compared with each lowercased name in alControls, and the first match becomes the
		/// container. The font keeps the designer's face and style and takes only its size from the
		/// record.
		/// </summary>
		public static void FromString(frmDesign _frmDesign, string s)
		{
			string name, parentName, text;
			int left, top, width, height;
			Color backColor, foreColor;
			float fontSize;
			bool myEnabled, myVisible, checkedVal;
			CBuildDesigner.CheckBoxGetProperties(s, out name, out parentName, out left, out top, out width, out height, out text,
				out backColor, out foreColor, out myEnabled, out myVisible, out checkedVal, out fontSize);
			CDesignCheckBox tmp = new CDesignCheckBox(_frmDesign, parentName);
			tmp.Left = left;
			tmp.Top = top;
			tmp.Width = width;
			tmp.Height = height;
			tmp.Text = text;
			tmp.BackColor = backColor;
			tmp.ForeColor = foreColor;
			tmp.myEnabled = myEnabled;
			tmp.myVisible = myVisible;
			tmp.checkedVal = checkedVal;
			tmp.font = new Font(_frmDesign.font.Name, fontSize, _frmDesign.font.Style);
			IDesignControl tmpIDesignControl = null;
			foreach (IDesignControl ctrl in _frmDesign.alControls)
			{
				if (ctrl.name.ToLower(CRunner.cul) == name)
				{
					tmpIDesignControl = ctrl;
					break;
				}
			}
			((Control)tmpIDesignControl).Controls.Add(tmp);
			_frmDesign.alControls.Add(tmp);
			// Runs last so the brushes pick up the colours assigned above.
			tmp.ChangeProperties();
		}
		
		/// <summary>
		/// Empty so no default background is painted; OnPaint fills the whole panel itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		public void ChangeProperties()
		{
			brush.Color = this.BackColor;
			textBrush.Color = this.ForeColor;
			this.Refresh();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			graphics.FillRectangle(brush, 0, 0, Width, Height);
			// A frame is drawn only while the pen is red or yellow, so with any other pen colour
			// no border shows.
			if (pen.Color == Color.Red || pen.Color == Color.Yellow)
			{
				graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
			SizeF sizeF = graphics.MeasureString(this.Text, font);
			// With the default height of 25, rays is 12 and the 10x10 square spans y 7 to 17 at x
			// 2.
			int rays = Height / 2;
			graphics.FillRectangle(innerCircleBrush, 2, rays - 5, 10, 10);
            graphics.DrawRectangle(circlePen, 2, rays - 5, 10, 10);
			if (checkedVal)
			{
				graphics.DrawLine(circlePen, 3, rays, 6, rays + 4);
				graphics.DrawLine(circlePen, 6, rays + 4, 11, rays - 4);
			}
			// The caption starts at x 17, right of the square. The cast happens before halving:
			// Height 25 and text height 15.5 give (int)9.5 = 9, then 9 / 2 = 4.
			graphics.DrawString(this.Text, font, textBrush, 17, (int)(Height - sizeF.Height) / 2);	
			if (pen.Color == Color.Yellow)
				this.frmDesign.PaintYellowPen(e, this);
			if (pen.Color == Color.Red)
				this.frmDesign.PaintRedPen(e, this);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			frmDesign.MyKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			frmDesign.MyKeyPress(e);
		}

		private void CDesignButton_Resize(object sender, EventArgs e)
		{
			this.Refresh();
		}

		public string name
		{
			get
			{
				return nameVal;
			}
			set
			{
				nameVal = value;
			}
		}

		public Font font
		{
			get
			{
				return fontVal;
			}
			set
			{
				fontVal = value;
			}
		}

		public Color PenColor
		{
			set
			{
				pen.Color = value;
			}
		}

		protected static string[] events = new string[]{"Click"};

		int IDesignControl.Top
		{
			get{return Top;}
			set{Top = value;}
		}

		int IDesignControl.Left
		{
			get{return Left;}
			set{Left = value;}
		}

		int IDesignControl.Width
		{
			get{return Width;}
			set{Width = value;}
		}

		int IDesignControl.Height
		{
			get{return Height;}
			set{Height = value;}
		}

		public string[] EventsName
		{
			get{return events;}
		}

		public bool myEnabled
		{
			get{return enabledVal;}
			set{enabledVal = value;}
		}

		public bool myVisible
		{
			get{return visibleVal;}
			set{visibleVal = value;}
		}

		/// <summary>
		/// Copy sits 10 pixels right and down, gets a fresh name from NextAvailableName("CheckBox")
		/// and shares this control's Font object. It is inserted into alControls right after its
		/// container; if IndexOf returns -1, the copy goes to the front.
		/// </summary>
		public void CopyControl()
		{
			CDesignCheckBox newButton = new CDesignCheckBox(this.frmDesign);
			newButton.Left = this.Left + 10;
			newButton.Top = this.Top + 10;
			newButton.Text = this.Text;
			newButton.name = this.frmDesign.NextAvailableName("CheckBox");
			newButton.Width = this.Width;
			newButton.Height = this.Height;
			newButton.font = this.font;
			newButton.BackColor = this.BackColor;
			newButton.ForeColor = this.ForeColor;
			newButton.myEnabled = this.myEnabled;
			newButton.myVisible = this.myVisible;
			newButton.checkedVal = this.checkedVal;
			newButton.Parent = this.Parent;
			int index = this.frmDesign.alControls.IndexOf(newButton.Parent);
			this.frmDesign.alControls.Insert(index + 1, newButton);
			// bring below the form_resize when copy added for ie. on panel
			newButton.BringToFront();
			newButton.ChangeProperties();
		}

		/// <summary>
		/// Save copies chkChecked into checkedVal first. Unless closing, the box is then enabled
		/// and loaded from checkedVal; on close it is only disabled.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			frmDesign.chkChecked.Enabled = !close;
			if (save)
				this.checkedVal = frmDesign.chkChecked.Checked;
			if (!close)
				frmDesign.chkChecked.Checked = this.checkedVal;
		}
	}
}
