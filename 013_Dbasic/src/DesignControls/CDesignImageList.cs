/*
 * A design-time image list: a panel that draws a box with its name, can be dragged on the designer
 * form, and keeps a CRLF-separated list of image file names. The mouse handlers pass the control's
 * own drag state (px, py, mouseMode, mouseDown) by reference to frmDesign, which reads and updates
 * it. ToString writes the control as an addimagelist(...)@ command, and FromString rebuilds one
 * from such a command and attaches it under the parent named in it. SpecialProperties moves the
 * file list between the control and the designer's txtData box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
	public class CDesignImageList : System.Windows.Forms.Panel, IDesignControl
	{
		private System.Drawing.Font fontVal;
		private string nameVal;
		private frmDesign frmDesign;

		/// <summary>
		/// Drag state is kept per control, but frmDesign.mMouseDown and mMouseMove read and write
		/// it through ref arguments; MouseUp clears the two flags.
		/// </summary>
		private frmDesign.MouseMode mouseMode;
		private bool mouseDown = false;
		private bool mouseMove = false;
		int px=0;
		int py=0;

		private bool enabledVal = true;
		private bool visibleVal = true;
		/// <summary>
		/// Static, so every image list shares it, and EventsName hands out this same array
		/// instance.
		/// </summary>
		private static string[] events = new string[] {"None"};

		/// <summary>
		/// Image file names separated by CRLF, as typed into txtData; ToString splits it into
		/// entries and FromString joins parsed entries back into it.
		/// </summary>
		private string dataText = "";
		private SolidBrush brush = new SolidBrush(Color.WhiteSmoke);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen = new Pen(Color.Black);

		/// <summary>
		/// Leaves name unset; CopyControl assigns one right after construction.
		/// </summary>
		public CDesignImageList(frmDesign frmDesign)
		{
			this.frmDesign = frmDesign;
			SharedNew();
		}
		public CDesignImageList(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			SharedNew();
		}
		private void SharedNew()
		{
			this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
			Resize += new EventHandler(CDesignButton_Resize);

			this.Text = "";
			font = this.frmDesign.font;
			this.Size = new Size (80, 25);
			BackColor = Color.WhiteSmoke;
			Tag = 2;
		}
		#region Events
		private void CDesignButton_MouseDown(object sender ,System.Windows.Forms.MouseEventArgs e)
		{
			// Focus and ActiveControl are set first, so the pressed control is already the active
			// one when mMouseDown runs.
			this.Focus();
			this.frmDesign.ActiveControl = this;
			this.frmDesign.mMouseDown (this, ref px, ref py, e, ref mouseMode, ref mouseDown);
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

		#endregion
		#region Properties, Methods
		public override string ToString()
		{
			// Splitting on both '\r' and '\n' leaves an empty element for each CRLF, so lines sit
			// at even indices: "a.png\r\nb.png" gives ["a.png", "", "b.png"], the loop reads
			// indices 0 and 2, and len becomes 2. Empty lines are neither written nor counted.
			string[] arrayS = this.dataText.Split ("\r\n".ToCharArray());
			string dataS = "";
			int len=0;
			for (int i=0 ; i<=arrayS.Length-1 ; i+=2)
			{
				if (arrayS[i] != "")
				{
					len ++;
					dataS += frmDesign.Psik (arrayS[i], true, true);
				}
			}
			// The parent name is lowercased to match the lookup in FromString, len comes just
			// before the entries it counts, and the command ends with ")@".
			string s = "addimagelist(" + frmDesign.Psik (((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) + frmDesign.Psik (name, true, false) + frmDesign.Psik (Left, true) + frmDesign.Psik (Top, true) + frmDesign.Psik (Width, true) + frmDesign.Psik (Height, true) + frmDesign.Psik (len, true) + dataS + frmDesign.Psik (0, false) + ")@";
			return s;
		}
		public static void FromString (frmDesign _frmDesign, string s)
		{
			int left, top, width, height;
			string parent, nameS;
			string[] data;
			CBuildDesigner.ImageListGetProperties (s, out parent, out nameS, out left, out top, out width, out height, out data);

			CDesignImageList di = new CDesignImageList (_frmDesign, nameS);
			di.Left = left;
			di.Top = top;
			di.Width = width;
			di.Height = height;
			// The command carries no font size, so the size is fixed at 9; the name and style
			// follow the designer's font.
			di.font = new Font (_frmDesign.font.Name, (float)9, _frmDesign.font.Style);

			IDesignControl idc = null;
			// Rejoins the names with CRLF and then drops the leading two characters: data ["a",
			// "b"] builds "\r\na\r\nb", which is trimmed to "a\r\nb". With no data, dataText stays
			// empty.
			foreach (string s2 in data)
			{
				di.dataText += "\r\n" + s2;
			}
			if (data.Length > 0)
			{
				di.dataText = di.dataText.Remove (0, 2);
			}
			// The parent must already be in alControls under a name whose lowercase form equals
			// parent, so containers have to be loaded before the controls inside them.
			foreach (IDesignControl idc2 in _frmDesign.alControls)
			{
				if (idc2.name.ToLower(CRunner.cul) == parent)
				{
					idc = idc2;
					break;
				}
			}

			((Control)idc).Controls.Add (di);
			_frmDesign.alControls.Add (di);
			di.ChangeProperties();
		}
		/// <summary>
		/// Left empty so the background is not erased; OnPaint fills the whole area itself.
		/// </summary>
		protected override void OnPaintBackground (PaintEventArgs pevent)
		{
		}
		/// <summary>
		/// The brushes don't follow BackColor and ForeColor by themselves, so call this after a
		/// colour change to copy the colours over and repaint.
		/// </summary>
		public void ChangeProperties()
		{
			brush.Color = this.BackColor;
			textBrush.Color = this.ForeColor;
			this.Update();
			Refresh();
		}
		protected override void OnPaint (PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.FillRectangle (brush, 0, 0, this.Width, this.Height);
			g.DrawRectangle (pen, 0, 0, Width-1, Height-1);
			g.DrawString (name, font, textBrush, 5, 5);

			// When PenColor has set the pen to yellow or red, frmDesign paints its matching
			// overlay on top of the control.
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
		/// Overrides without calling base, so key presses on this control raise no KeyDown or
		/// KeyPress events.
		/// </summary>
		protected override void OnKeyDown (System.Windows.Forms.KeyEventArgs e)
		{
		}
		protected override void OnKeyPress (System.Windows.Forms.KeyPressEventArgs e)
		{
		}
		private void CDesignButton_Resize (object sender, EventArgs e)
		{
			Refresh();
		}
		public string name
		{
			get	{ return nameVal;  }
			set	{ nameVal = value; }
		}

		/// <summary>
		/// Write-only; changes the border colour and whether OnPaint asks for an overlay, but
		/// repaints nothing itself.
		/// </summary>
		public Color PenColor
		{
			set { pen.Color = value; }
		}

		public Font font
		{
			get	{ return fontVal;  }
			set	{ fontVal = value; }
		}

		public string[] EventsName
		{
			get { return events; }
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

		/// <summary>
		/// The copy sits 10 pixels right and down and gets a fresh name, the same parent and the
		/// same file list. It is inserted in alControls directly after its parent, and BringToFront
		/// puts it above its siblings.
		/// </summary>
		public void CopyControl()
		{
			CDesignImageList di = new CDesignImageList(this.frmDesign);
			di.Left = Left+10;
			di.Top = Top+10;
			di.name = this.frmDesign.NextAvailableName ("ImageList");
			di.Width = Width;
			di.Height = Height;
			di.font = font;
			di.BackColor = this.BackColor;
			di.ForeColor = this.ForeColor;
			di.myEnabled = this.myEnabled;
			di.myVisible = this.myVisible;
			di.dataText = this.dataText;
			di.Parent = Parent;
			int dest = this.frmDesign.alControls.IndexOf (di.Parent) +1;
			this.frmDesign.alControls.Insert (dest, di);
			di.BringToFront();
			di.ChangeProperties();
		}
		
		/// <summary>
		/// With close false, the file list opens for editing: the general property boxes are
		/// disabled and txtData is enabled and filled. With close true, this is reversed and
		/// txtData is cleared. With save, txtData is read into dataText first, before either branch
		/// overwrites it.
		/// </summary>
		public void SpecialProperties (bool close, bool save)
		{
			if (save)
			{
				dataText = this.frmDesign.txtData.Text;
			}
			this.frmDesign.txtText.Enabled = close;
			this.frmDesign.txtColor.Enabled = close;
			this.frmDesign.txtFontColor.Enabled = close;
			this.frmDesign.txtFontSize.Enabled = close;
			this.frmDesign.chkEnable.Enabled = close;
			this.frmDesign.chkVisible.Enabled = close;
			this.frmDesign.txtData.Enabled = !close;

			if (!close)
			{
				this.frmDesign.txtData.Text = dataText;
				this.frmDesign.lblData.Text = "Image Files";
			}
			else
			{
				this.frmDesign.txtData.Text = "";
				this.frmDesign.lblData.Text = "Data";
			}
		}
		#endregion
	}
}
