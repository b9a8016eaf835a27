/*
 * Stands in for a combo box on the design surface. It is a panel that paints a bordered field with
 * a down-arrow bitmap at its right edge, and it keeps its item list as one string, dataText, with
 * items separated by CR LF. Mouse and key input go to frmDesign through the ref drag state.
 * ToString writes an addcombo(...) record carrying the item count and the items, and FromString
 * rebuilds a control from such a record and attaches it to its container. The items are edited
 * through the designer's txtData box, which SpecialProperties fills and reads back.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dbasic;
using Dbasic.DesignControls;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.Shared.UIHelpers;

namespace Dbasic.DesignControls
{
	public class CDesignCombo : Panel, IDesignControl
	{
		private Font fontVal;
		private string nameVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private bool mouseDown = false, mouseMove = false;
		private int px = 0, py = 0;
		private bool enabledVal = true;
		private bool visibleVal = true;
		Bitmap bmpDownArrow;
		Rectangle destRect = new Rectangle();
		Rectangle sourceRect = new Rectangle();
		public ArrayList alData = new ArrayList();
		/// <summary>
		/// Items separated by "\r\n"; ToString splits this string and SpecialProperties moves it to
		/// and from txtData.
		/// </summary>
		private string dataText = "";

		private SolidBrush brush = new SolidBrush(Color.White);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen = new Pen(Color.Black);
	
		public CDesignCombo(frmDesign frmDesign) 
		{
			this.font = frmDesign.font;
			Size = new Size(60, 25);
			this.BackColor = Color.White;
			this.frmDesign = frmDesign;
			SharedNew();
		}

		public CDesignCombo(frmDesign frmDesign, string name)
		{
			this.name = name;
			this.frmDesign = frmDesign;
			SharedNew();
		}

		/// <summary>
		/// Shared by both constructors. It loads picdownarrow.bmp from CReturnPath.AppPath(), so a
		/// missing file throws here. sourceRect covers the whole bitmap and destRect starts at the
		/// same size; OnPaint later moves and stretches destRect.
		/// </summary>
		private void SharedNew()
		{
			MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
			MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
			MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
			Resize += new EventHandler(this.CDesignButton_Resize);
			bmpDownArrow = new Bitmap(System.IO.Path.Combine(CReturnPath.AppPath(), "picdownarrow.bmp"));
			sourceRect.X = 0;
			sourceRect.Y = 0;
			sourceRect.Width = bmpDownArrow.Width;
			sourceRect.Height = bmpDownArrow.Height;
			destRect.X = 0;
			destRect.Y = 0;
			destRect.Width = sourceRect.Width;
			destRect.Height = sourceRect.Height;
			this.Text = "";
			Tag = 1;
		}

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

		public override string ToString()
		{
			// Splits on CR and LF separately, so "a\r\nb" gives ["a", "", "b"]. Stepping by 2
			// reads indices 0 and 2 for a count of 2. Empty entries at even indices are skipped
			// and not counted.
			string[] tmp = dataText.Split("\r\n".ToCharArray());
			string countAndFormated = "";
			int count = 0;
			for (int i = 0; i <= tmp.Length - 1; i += 2)
			{
				if (tmp[i] != "")
				{
					count++;
					countAndFormated += frmDesign.Psik(tmp[i], true, true);
				}
			}

			// Same order as the other design controls up to visible, then the item count, each
			// item, and the font size; ComboGetProperties must read it back in this order.
			return "addcombo("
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
				+ frmDesign.Psik(count, true)
				+ countAndFormated
				+ frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false)
				+ ")@"; 
		}

		
		/// <summary>
		/// As with the check box, the value in parentName becomes this control's name, and the
		/// value in name selects the container from alControls by lowercased match.
		/// </summary>
		public static void FromString(frmDesign _frmDesign, string s)
		{
			string name, parentName, text;
			int left, top, width, height;
			Color backColor, foreColor;
			float fontSize;
			bool myEnabled, myVisible;
			string[] newData;
			CBuildDesigner.ComboGetProperties(s, out name, out parentName, out left, out top, out width, out height, out text,
				out backColor, out foreColor, out myEnabled, out myVisible, out newData, out fontSize);
			CDesignCombo tmp = new CDesignCombo(_frmDesign, parentName);
			tmp.Left = left;
			tmp.Top = top;
			tmp.Width = width;
			tmp.Height = height;
			tmp.Text = text;
			tmp.myEnabled = myEnabled;
			tmp.myVisible = myVisible;
			// Items ["x", "y"] build "\r\nx\r\ny", and removing the first two characters leaves
			// "x\r\ny". An empty array leaves dataText empty.
			foreach(string sx in newData)
				tmp.dataText += "\r\n" + sx;
			if (newData.Length > 0)
				tmp.dataText = tmp.dataText.Remove(0, 2);
			tmp.BackColor = backColor;
			tmp.ForeColor = foreColor;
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
						// Runs last so the brushes take the colours assigned above.
						tmp.ChangeProperties();
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		public void ChangeProperties()
		{
			brush.Color = this.BackColor;
			textBrush.Color = this.ForeColor;
			// Update flushes pending paints before Refresh repaints the whole control.
			Update();
			this.Refresh();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			SizeF sizef;
			// An empty caption measures "T" instead, so the height still follows the font.
			if (this.Text.Length >= 1)
				sizef = graphics.MeasureString(this.Text, font);
			else
				sizef = graphics.MeasureString("T", font);
			// The height is forced from the font on every paint. A text height of 13 gives
			// (int)19.5 = 19, and the result never goes below 15. When this changes Height, Resize
			// fires and its handler calls Refresh.
			Height = Math.Max((int)(sizef.Height * 1.5), 15);
			destRect.Height = Height;
			// Pins the arrow to the right edge at the bitmap's width, stretched to the full
			// height.
			destRect.X = Width - destRect.Width;
			graphics.FillRectangle(brush, 0, 0, Width, Height);
			// Unlike the check box, the border is always drawn, in whatever colour PenColor last
			// set.
			graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			graphics.DrawString(this.Text, font, textBrush, 1, (int)(Height - sizef.Height) / 2);	
			graphics.DrawImage(bmpDownArrow, destRect, sourceRect, GraphicsUnit.Pixel);
			if (pen.Color == Color.Yellow)
				this.frmDesign.PaintYellowPen(e, this);
			if (pen.Color == Color.Red)
				this.frmDesign.PaintRedPenOnlyWidth(e, this);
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

		public Color PenColor
		{
			set
			{
				pen.Color = value;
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

		static string[] events = new string[]{"GotFocus", "LostFocus", "SelectionChanged (Index, Value)"};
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
		/// Copy sits 10 pixels right and down, is named by NextAvailableName("ComboBox") and gets
		/// the same item string. The caption is not copied and stays as SharedNew left it. The copy
		/// goes into alControls right after its container.
		/// </summary>
		public void CopyControl()
		{
			CDesignCombo newCombo = new CDesignCombo(this.frmDesign);
			newCombo.Left = this.Left + 10;
			newCombo.Top = this.Top + 10;
			newCombo.name = this.frmDesign.NextAvailableName("ComboBox");
			newCombo.Width = this.Width;
			newCombo.Height = this.Height;
			newCombo.font = this.font;
			newCombo.BackColor = this.BackColor;
			newCombo.ForeColor = this.ForeColor;
			newCombo.myEnabled = this.myEnabled;
			newCombo.myVisible = this.myVisible;
			newCombo.dataText = this.dataText;
			newCombo.Parent = this.Parent;
			int index = this.frmDesign.alControls.IndexOf(newCombo.Parent);
			this.frmDesign.alControls.Insert(index + 1, newCombo);
			// bring below the form_resize when copy added for ie. on panel
			newCombo.BringToFront();
			newCombo.ChangeProperties();
		}

		/// <summary>
		/// Save copies txtData into dataText before anything else. While open, txtText is disabled
		/// and txtData is enabled and loaded with the items. On close the two swap and txtData is
		/// cleared, so the next control does not show these items.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			if (save)
				this.dataText = this.frmDesign.txtData.Text;
			frmDesign.txtText.Enabled = close;
			frmDesign.txtData.Enabled = !close;
			if (!close)
			{
				frmDesign.txtData.Text = this.dataText;
			}
			else
			{
				frmDesign.txtData.Text = "";
			}
		}
	}
}
