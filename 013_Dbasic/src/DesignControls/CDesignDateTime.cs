/*
 * Stands in for a date-time picker on the design surface: a panel that paints a bordered field
 * showing the control's name and a blue drop-down triangle. Like the other design controls, it
 * passes mouse and key input to frmDesign and writes itself as an adddatetime(...) record in
 * ToString. FromString rebuilds it from such a record, attaches it to its container and registers
 * it in alControls. Its only special property is a label change on the designer's text field.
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
	public partial class CDesignDateTime : Panel, IDesignControl
	{
		private Font fontVal;
		private bool mouseDown;
		private bool mouseMove;
		private bool enabledVal;
		private bool visibleVal;
		private int px;
		private int py;
		private string nameVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private Rectangle destRect = new Rectangle();

		/// <summary>
		/// Triangle corners, recomputed from the current size at the start of each paint.
		/// </summary>
		private Point[] m_arrowPoints = new Point[3];
		private SolidBrush brush = new SolidBrush(Color.White);
		private SolidBrush arrowBrush = new SolidBrush(Color.DodgerBlue);
		private SolidBrush textBrush = new SolidBrush(Color.Black);
		private Pen pen =new Pen(Color.Black);

			/// <summary>
			/// Focuses the panel so key events reach it, makes it the designer's active control and
			/// passes the press, with the ref drag state, to mMouseDown.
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

			/// <summary>
			/// Clears both drag flags that the next mMouseMove call reads.
			/// </summary>
			private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
			{
				mouseDown = false;
				mouseMove = false;
			}

			/// <summary>
			/// Same fields and order as the check box record, without the checked value;
			/// DateTimeGetProperties has to read them back in this order.
			/// </summary>
			public override string ToString()
			{
				return "adddatetime("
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
					+ frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false)
					+ ")@";
			}
		
		/// <summary>
		/// Here the value in name becomes this control's name, and parentName is matched against
		/// the lowercased names in alControls to pick the container; the first match is used.
		/// </summary>
		public static void FromString(frmDesign _frmDesign, string s)
		{
			string name, parentName, text;
			int left, top, width, height;
			Color backColor, foreColor;
			float fontSize;
			bool myEnabled, myVisible;
			CBuildDesigner.DateTimeGetProperties(s, out parentName, out name, out left, out top, out width, out height, out text,
				out backColor, out foreColor, out myEnabled, out myVisible, out fontSize);
			CDesignDateTime tmp = new CDesignDateTime(_frmDesign, name);
			tmp.Left = left;
			tmp.Top = top;
			tmp.Width = width;
			tmp.Height = height;
			tmp.Text = text;
			tmp.BackColor = backColor;
			tmp.ForeColor = foreColor;
			tmp.myEnabled = myEnabled;
			tmp.myVisible = myVisible;
			tmp.font = new Font(_frmDesign.font.Name, fontSize, _frmDesign.font.Style);

						IDesignControl tmpIDesignControl = null;
						foreach (IDesignControl ctrl in _frmDesign.alControls)
						{
							if (ctrl.name.ToLower(CRunner.cul) == parentName)
							{
								tmpIDesignControl = ctrl;
								break;
							}
						}
						((Control)tmpIDesignControl).Controls.Add(tmp);
						_frmDesign.alControls.Add(tmp);
						// Runs after the colours are set so the brushes match them.
						tmp.ChangeProperties();
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		public void ChangeProperties()
		{
			brush.Color = this.BackColor;
			textBrush.Color = this.ForeColor;
			Update();
			this.Refresh();
		}

		/// <summary>
		/// The points use Height as it is on entry, before it is recomputed below. With Width 100
		/// and Height 21 they are (89, 8), (96, 8) and (91, 12), a small downward triangle near the
		/// right edge.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			m_arrowPoints[0].X = Width - 11;
			m_arrowPoints[0].Y = (Height- 5) / 2;
			m_arrowPoints[1].X = m_arrowPoints[0].X + 7;
			m_arrowPoints[1].Y = m_arrowPoints[0].Y;
			m_arrowPoints[2].X = m_arrowPoints[0].X + 2;
			m_arrowPoints[2].Y = m_arrowPoints[0].Y + 4;
			Graphics graphics = e.Graphics;
			SizeF sizef = graphics.MeasureString("T", font);
			// The height always comes from the font: 1.5 times the measured height of "T", but at
			// least 15. When this changes Height, Resize fires and its handler calls Refresh.
			Height = Math.Max((int)(sizef.Height * 1.5), 15);
			graphics.FillRectangle(brush, 0, 0, Width, Height);
			graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			graphics.FillPolygon(arrowBrush, m_arrowPoints);
			// The field shows the control's name, not Text.
			graphics.DrawString(this.name, font, textBrush, 1, (int)(Height - sizef.Height) / 2);	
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

		/// <summary>
		/// Event names offered for this control through EventsName.
		/// </summary>
		static string[] events = new string[]{"Close", "DropDown", "ValueChanged"};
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
		/// Gives a new control the geometry, the same Font object, the flags and the colours,
		/// places it 10 pixels right and down, names it by NextAvailableName("Calendar") and
		/// inserts it into alControls after its container.
		/// </summary>
		public void CopyControl()
		{
			CDesignDateTime newDateTime = new CDesignDateTime(this.frmDesign);
			newDateTime.Left = this.Left + 10;
			newDateTime.Top = this.Top + 10;
			newDateTime.name = this.frmDesign.NextAvailableName("Calendar" );
			newDateTime.Text = this.Text;
			newDateTime.Width = this.Width;
			newDateTime.Height = this.Height;
			newDateTime.font = this.font;
			newDateTime.myEnabled = this.myEnabled;
			newDateTime.myVisible = this.myVisible;
			newDateTime.BackColor = this.BackColor;
			newDateTime.ForeColor = this.ForeColor;
			newDateTime.Parent = this.Parent;
			int index = this.frmDesign.alControls.IndexOf(newDateTime.Parent);
			this.frmDesign.alControls.Insert(index + 1, newDateTime);
			// bring below the form_resize when copy added for ie. on panel
			newDateTime.BringToFront();
			newDateTime.ChangeProperties();
		}

		/// <summary>
		/// Only relabels the designer's text field: "Date Format" while this control's properties
		/// are open, and "Text:" again on close. The save flag is not read.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			if (!close)
			{
				this.frmDesign.lblText.Text = "Date Format";
			}
			else
			{
				this.frmDesign.lblText.Text = "Text:";
			}
		}
	}
}
