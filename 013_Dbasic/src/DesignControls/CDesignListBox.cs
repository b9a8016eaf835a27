/*
 * A design-time list box: a panel that draws a framed box with its name and keeps its entries as
 * CRLF-separated text. The mouse handlers let frmDesign drive dragging by passing the control's
 * drag state by reference. ToString writes an addlistbox(...)@ command with geometry, text,
 * colours, flags, the entry count and entries, and the font size. FromString parses such a command
 * and attaches the result under the named parent. SpecialProperties moves the entries in and out
 * of the designer's txtData box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Dbasic.DesignControls
{
	public class CDesignListBox : System.Windows.Forms.Panel, IDesignControl
	{
		private Font fontVal;
		private string nameVal;
		private frmDesign frmDesign;

		private frmDesign.MouseMode mouseMode;
		private bool mouseDown = false;
		private bool mouseMove = false;
		int px=0;
		int py=0;

		private bool enabledVal = true;
		private bool visibleVal = true;
		/// <summary>
		/// These event names are offered for this control; the array is static and shared by all
		/// list boxes.
		/// </summary>
		private static string[] events = new string[] {"GotFocus", "LostFocus", "SelectionChanged (Index, Value)"};

		public ArrayList alData = new ArrayList();
		private string dataText = "";
		private SolidBrush brush = new SolidBrush(Color.White);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen = new Pen(Color.Black);

		/// <summary>
		/// Only this constructor sets the default font, the 80x50 size and the white background;
		/// the named constructor leaves these for FromString to fill. frmDesign is assigned before
		/// SharedNew, which wires the handlers.
		/// </summary>
		public CDesignListBox(frmDesign frmDesign)
		{
			font = frmDesign.font;
			this.Size = new Size (80, 50);
			BackColor = Color.White;

			this.frmDesign = frmDesign;
			SharedNew();
		}
		public CDesignListBox(frmDesign frmDesign, string name)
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
			this.Tag = 2;
		}
		#region Events
		private void CDesignButton_MouseDown(object sender ,System.Windows.Forms.MouseEventArgs e)
		{
			this.Focus();
			this.frmDesign.ActiveControl = this;
			// mMouseDown may change px, py, mouseMode and mouseDown through the ref arguments;
			// mMouseMove then reads them on each move.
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
			string[] arrayS = this.dataText.Split ("\r\n".ToCharArray());
			string dataS = "";
			int len=0;
			// Stepping by 2 skips the empty element that each CRLF leaves after splitting on both
			// characters: "x\r\ny" splits into ["x", "", "y"] and gives two entries. Blank lines
			// are dropped from both the count and the output.
			for (int i=0 ; i<=arrayS.Length-1 ; i+=2)
			{
				if (arrayS[i] != "")
				{
					len ++;
					dataS += frmDesign.Psik(arrayS[i], true, true);
				}
			}
			// The entry count is written just before the entries, and the culture-formatted font
			// size comes last before ")@". The parent name is lowercased to match FromString's
			// lookup.
			string s = "addlistbox(" + frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) + frmDesign.Psik(name, true, false) + frmDesign.Psik(Left, true) + frmDesign.Psik(Top, true) + frmDesign.Psik(Width, true) + frmDesign.Psik(Height, true) + frmDesign.Psik(Text, true, true) + frmDesign.Psik(this.BackColor.R, true) + frmDesign.Psik(this.BackColor.G, true) + frmDesign.Psik(this.BackColor.B, true) + frmDesign.Psik(this.ForeColor.R, true) + frmDesign.Psik(this.ForeColor.G, true) + frmDesign.Psik(this.ForeColor.B, true) + frmDesign.Psik(myEnabled.ToString(CRunner.cul), true, false) + frmDesign.Psik(myVisible.ToString(CRunner.cul), true, false) + frmDesign.Psik(len, true) + dataS + frmDesign.Psik(font.Size.ToString(CRunner.cul), false, false) + ")@";
			return s;
		}

		public static void FromString (frmDesign _frmDesign, string s)
		{
			int left, top, width, height;
			string parent, nameS, text;
			string[] data;
			bool enabled, visible;
			float fontsize;
			System.Drawing.Color color, fontcolor;
			CBuildDesigner.ListBoxGetProperties (s, out parent, out nameS, out left, out top, out width, out height, out text, out color, out fontcolor, out enabled, out visible, out data, out fontsize);

			CDesignListBox ll = new CDesignListBox (_frmDesign, nameS);
			ll.Left = left;
			ll.Top = top;
			ll.Width = width;
			ll.Height = height;
			ll.Text = text;
			ll.myEnabled = enabled;
			ll.myVisible = visible;
			// Data ["Red", "Blue"] builds "\r\nRed\r\nBlue", and Remove(0, 2) cuts the leading
			// CRLF to leave "Red\r\nBlue". With no entries, the Remove is skipped and dataText
			// stays empty.
			foreach (string s2 in data)
			{
				ll.dataText += "\r\n" + s2;
			}
			if (data.Length > 0)
			{
				ll.dataText = ll.dataText.Remove (0, 2);
			}
			ll.BackColor = color;
			ll.ForeColor = fontcolor;
			// The size comes from the command; the font name and style come from the designer's
			// font.
			ll.font = new Font (_frmDesign.font.Name, fontsize, _frmDesign.font.Style);

			IDesignControl idc = null;
			// The parent must already be in alControls under a name whose lowercase form equals
			// parent, so containers have to be rebuilt before their list boxes.
			foreach (IDesignControl idc2 in _frmDesign.alControls)
			{
				if (idc2.name.ToLower(CRunner.cul) == parent)
				{
					idc = idc2;
					break;
				}
			}

			((Control)idc).Controls.Add (ll);
			_frmDesign.alControls.Add (ll);
			ll.ChangeProperties();
		}
		/// <summary>
		/// Empty so the background is not erased; OnPaint fills the full area with brush instead.
		/// </summary>
		protected override void OnPaintBackground (PaintEventArgs pevent)
		{
		}
		/// <summary>
		/// Pushes BackColor and ForeColor into the brushes OnPaint uses and then repaints; OnPaint
		/// does not read the colour properties directly.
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
			// The box shows the control's name, not its entries.
			g.DrawString (name, font, textBrush, 5, 5);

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
		/// Overridden without calling base, so no KeyDown or KeyPress events are raised for this
		/// control.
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
		/// The copy is offset by 10 pixels and gets a fresh "ListBox" name, with the same colours,
		/// flags, entries and parent. It is inserted in alControls right after its parent and
		/// brought in front of its siblings.
		/// </summary>
		public void CopyControl()
		{
			CDesignListBox ll = new CDesignListBox(this.frmDesign);
			ll.Left = Left+10;
			ll.Top = Top+10;
			ll.name = this.frmDesign.NextAvailableName ("ListBox");
			ll.Width = Width;
			ll.Height = Height;
			ll.font = font;
			ll.BackColor = this.BackColor;
			ll.ForeColor = this.ForeColor;
			ll.myEnabled = this.myEnabled;
			ll.myVisible = this.myVisible;
			ll.dataText = this.dataText;
			ll.Parent = Parent;
			int dest = this.frmDesign.alControls.IndexOf (ll.Parent) +1;
			this.frmDesign.alControls.Insert (dest, ll);
			ll.BringToFront();
			ll.ChangeProperties();
		}
		
		/// <summary>
		/// With save, txtData is captured into dataText before txtData is overwritten. With close
		/// false, txtData is enabled and filled with the entries while txtText is disabled; with
		/// close true, this is reversed and txtData is cleared.
		/// </summary>
		public void SpecialProperties (bool close, bool save)
		{
			if (save)
			{
				dataText = this.frmDesign.txtData.Text;
			}
			this.frmDesign.txtText.Enabled = close;
			this.frmDesign.txtData.Enabled = !close;
			if (!close)
			{
				this.frmDesign.txtData.Text = dataText;
			}
			else
			{
				this.frmDesign.txtData.Text = "";
			}
		}
		#endregion
	}
}
