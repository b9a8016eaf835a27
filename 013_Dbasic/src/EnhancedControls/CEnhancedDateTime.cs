using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Summary description for CEnhancedDateTime.
	/// </summary>
	public class CEnhancedDateTime : System.Windows.Forms.Control, IEnhancedControl
	{
		#region Constant Values

		private class Const
		{
			public static Size DropArrowSize = new Size(7, 4);
		}

		#endregion
		#region Private Members
		
		private System.Drawing.Bitmap m_bmp;
		private System.Drawing.Graphics m_graphics;
		private Point[] m_arrowPoints = new Point[3];
		private SolidBrush m_brushFore, m_brushDisabled, m_brushFrame;
		private Pen m_penFrame;

		#endregion
		#region Events

		public event EventHandler ValueChanged;
		public event EventHandler CloseUp;
		public event EventHandler DropDown;

		#endregion
		#region Public Members

		public DayPickerPopup m_dayPicker = new DayPickerPopup ();
		
		#endregion
		#region Private Members

		private DateTimePickerFormat m_format = DateTimePickerFormat.Long;
		public string name;
		public string dateFormat;
		
		#endregion

		#region Properties

        /// <summary>
        /// The picker allows the full DateTime range.
        /// </summary>
        public static DateTime MaxDateTime
		{
			get { return DateTime.MaxValue; }
		}
        public static DateTime MinDateTime
		{
			get { return DateTime.MinValue; }
		}

        /// <summary>
        /// Format of the label.
        /// </summary>
        public DateTimePickerFormat Format
        {
            get { return m_format; }
            set
            {
                m_format = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Date value.
        /// </summary>
        public DateTime Value
        {
            get { return m_dayPicker.Value; }
            set { m_dayPicker.Value = value; }
        }
		public string propName { get { return name; } }
		/// <summary>
		/// dateFormat is lowercased and each "m" becomes "M", so "dd/mm/yyyy" becomes "dd/MM/yyyy".
		/// Minutes therefore cannot be shown. A null or invalid format shows "?????".
		/// </summary>
		public override string Text
		{
			get 
            {
                string time;
                try
                {
                    time = Value.ToString(dateFormat.ToLower(CRunner.cul).Replace("m", "M"), CRunner.cul);
                }
                catch
                {
                    time = "?????";
                }
                return time; 
            }
            set  
            {
                // Parsing uses the current thread culture, not CRunner.cul, so a given text can
                // read differently from the text the getter produces.
                Value = DateTime.Parse(value); 
            }
		}

		#endregion

		#region Methods

		#region Lifetime Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		public CEnhancedDateTime ()
		{
			m_dayPicker.CloseUp += new EventHandler(OnDayPickerCloseUp);
			m_dayPicker.ValueChanged += new EventHandler(OnDayPickerValueChanged);
		}

		public CEnhancedDateTime(CRunner runner) : this()
		{
		}
#if DESKTOP || DEVICE

		public void AddEvents()
		{
			if (CRunner.htSubs.Contains(name + "_dropdown"))
				DropDown += delegate { CRunner.RunSub(name, "_dropdown"); };
			if (CRunner.htSubs.Contains(name + "_close"))
				CloseUp += delegate { CRunner.RunSub(name, "_close"); };
			if (CRunner.htSubs.Contains(name + "_valuechanged"))
				ValueChanged += delegate { CRunner.RunSub(name, "_valuechanged"); };
		}
#endif

		#endregion

		#region Layout

		/// <summary>
		/// Paints into an off-screen bitmap and copies it in one call. OnPaintBackground is left
		/// empty so the background is not painted separately before each frame.
		/// </summary>
		protected override void OnPaint(
			PaintEventArgs e)
		{
			CreateMemoryBitmap();
			CreateGdiObjects();

			m_graphics.Clear (BackColor);

			Size textSize = m_graphics.MeasureString (Text, Font).ToSize ();
			m_graphics.DrawString (Text, Font, Enabled ? m_brushFore : m_brushDisabled, 4, (Height - textSize.Height) / 2);
			m_graphics.FillPolygon (m_brushFrame, m_arrowPoints);
			m_graphics.DrawRectangle (m_penFrame, 0, 0, Width - 1, Height - 1);

			e.Graphics.DrawImage (m_bmp, 0, 0);
		}

		protected override void OnPaintBackground(
			PaintEventArgs e)
		{
		}

		protected override void OnMouseDown(
			MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// The popup is added to the top-level control the first time it is opened, so it can
			// extend beyond this control's parent.
			if (m_dayPicker.Parent == null)
				TopLevelControl.Controls.Add (m_dayPicker);

			// Places the popup just below the control. The offsets convert the position from the
			// parent's coordinates to the top-level form's coordinates.
			Point location = new Point (Left, Bottom+1);
			Point inParent = Parent.PointToScreen (Parent.Location);
			Point inToplevel = TopLevelControl.PointToScreen (Parent.Location);
			location.Offset (inParent.X - inToplevel.X, inParent.Y - inToplevel.Y);

			// When the popup would run past the bottom, it flips above the control. If that goes
			// above the top, it is pinned to the bottom edge.
			if (location.Y + m_dayPicker.Size.Height > TopLevelControl.ClientRectangle.Height)
			{
				location.Y = location.Y - (Height + m_dayPicker.Size.Height + 2);
				if (location.Y < 0)
				{
					location.Y = TopLevelControl.ClientRectangle.Height - m_dayPicker.Size.Height;
				}
			}

			if (location.X + m_dayPicker.Size.Width > TopLevelControl.ClientRectangle.Width)
				location.X = TopLevelControl.ClientRectangle.Width - m_dayPicker.Size.Width;

			// The first argument toggles the popup, so each mouse down opens it or closes it.
			m_dayPicker.Display (
				!m_dayPicker.Visible, 
				location.X, 
				location.Y, 
				BackColor, 
				ForeColor);

			if (m_dayPicker.Visible && DropDown != null)
				DropDown (this, EventArgs.Empty);

			if (! m_dayPicker.Visible && CloseUp != null)
				CloseUp (this, EventArgs.Empty);
		}

		#endregion
		#region Event handlers

		private void OnDayPickerCloseUp(object sender, EventArgs e)
		{
			if (CloseUp != null)
				CloseUp (this, EventArgs.Empty);
		}

		private void OnDayPickerValueChanged(object sender, EventArgs e)
		{
			Invalidate ();
			if (ValueChanged != null)
				ValueChanged (this, e);
		}

		#endregion
		#region Private Helpers
		
		private void CreateMemoryBitmap()
		{
			// The bitmap and the arrow points are rebuilt only when the size changes. The arrow is
			// a downward triangle placed 4 pixels from the right edge.
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				m_bmp = new Bitmap (Width, Height);
				m_graphics = Graphics.FromImage (m_bmp);

				m_arrowPoints[0].X = Width - Const.DropArrowSize.Width-4;
				m_arrowPoints[0].Y = (Height - Const.DropArrowSize.Height + 1) / 2;

				m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
				m_arrowPoints[1].Y = m_arrowPoints[0].Y;

				m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width / 2;
				m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;
			}
		}

		private void CreateGdiObjects()
		{
			if (m_brushFrame == null)
				m_brushFrame = new SolidBrush (SystemColors.WindowFrame);

			if (m_penFrame == null)
				m_penFrame = new Pen (SystemColors.WindowFrame);

			// The fore brush is recreated when ForeColor changes. The other brushes use system
			// colors and are built only once.
			if (m_brushFore == null || m_brushFore.Color != ForeColor)
				m_brushFore = new SolidBrush (ForeColor);

			if (m_brushDisabled == null)
				m_brushDisabled = new SolidBrush (SystemColors.GrayText);
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Drop-down month calendar of CEnhancedDateTime. The top row holds the month with "&lt;" and
	/// "&gt;" arrows, then the day letters, six weeks of days and a today line. Picking a day or
	/// today sets Value and closes the popup.
	/// </summary>
	public class DayPickerPopup : Control
	{
		private const int cellW = 22, cellH = 16;

		public event EventHandler CloseUp;
		public event EventHandler ValueChanged;

		/// <summary>
		/// firstDay is the 0-based first day of the week (0 = Sunday); dow holds one letter per day
		/// starting on Sunday.
		/// </summary>
		public int firstDay = 0;
		public string dow = "SMTWTFS";
		public string todayString = "Today:";

		private DateTime m_value = DateTime.Today;
		private DateTime m_month;

		public DayPickerPopup()
		{
			this.Visible = false;
			this.Size = new Size(7 * cellW + 2, 9 * cellH + 2);
		}

		public DateTime Value
		{
			get { return m_value; }
			set
			{
				if(m_value == value)
					return;
				m_value = value;
				Invalidate();
				if(ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Shows the popup at x, y in the given colours on the month of Value, or hides it.
		/// </summary>
		public void Display(bool show, int x, int y, Color back, Color fore)
		{
			if(show)
			{
				this.Location = new Point(x, y);
				this.BackColor = back;
				this.ForeColor = fore;
				m_month = new DateTime(m_value.Year, m_value.Month, 1);
				this.BringToFront();
			}
			this.Visible = show;
		}

		/// <summary>
		/// The date shown in the top-left cell of the grid.
		/// </summary>
		private DateTime FirstCell()
		{
			int offset = (((int)m_month.DayOfWeek - firstDay) % 7 + 7) % 7;
			return m_month.AddDays(-offset);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			SolidBrush fore = new SolidBrush(ForeColor);
			SolidBrush back = new SolidBrush(BackColor);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			g.FillRectangle(back, ClientRectangle);
			g.DrawRectangle(new Pen(ForeColor), 0, 0, Width - 1, Height - 1);
			g.DrawString("<", Font, fore, new RectangleF(1, 1, cellW, cellH), sf);
			g.DrawString(m_month.ToString("MMMM yyyy"), Font, fore, new RectangleF(1, 1, 7 * cellW, cellH), sf);
			g.DrawString(">", Font, fore, new RectangleF(1 + 6 * cellW, 1, cellW, cellH), sf);
			for(int col = 0; col < 7; col++)
			{
				int d = ((firstDay + col) % 7 + 7) % 7;
				if(d < dow.Length)
					g.DrawString(dow.Substring(d, 1), Font, fore, new RectangleF(1 + col * cellW, 1 + cellH, cellW, cellH), sf);
			}
			g.DrawLine(new Pen(ForeColor), 1, 2 * cellH, Width - 2, 2 * cellH);

			DateTime day = FirstCell();
			for(int i = 0; i < 42; i++, day = day.AddDays(1))
			{
				RectangleF r = new RectangleF(1 + (i % 7) * cellW, 1 + (2 + i / 7) * cellH, cellW, cellH);
				if(day == m_value.Date)
				{
					g.FillRectangle(fore, r);
					g.DrawString(day.Day.ToString(), Font, back, r, sf);
				}
				else if(day.Month == m_month.Month)
					g.DrawString(day.Day.ToString(), Font, fore, r, sf);
				else
					g.DrawString(day.Day.ToString(), Font, SystemBrushes.GrayText, r, sf);
			}
			g.DrawString(todayString + " " + DateTime.Today.ToShortDateString(), Font, fore, new RectangleF(1, 1 + 8 * cellH, 7 * cellW, cellH), sf);
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int row = (e.Y - 1) / cellH;
			int col = Math.Min((e.X - 1) / cellW, 6);
			if(row == 0)
			{
				if(col == 0)
					m_month = m_month.AddMonths(-1);
				else if(col == 6)
					m_month = m_month.AddMonths(1);
				Invalidate();
			}
			else if(row >= 2 && row <= 8)
			{
				if(row == 8)
					Value = DateTime.Today;
				else
					Value = FirstCell().AddDays((row - 2) * 7 + col);
				this.Visible = false;
				if(CloseUp != null)
					CloseUp(this, EventArgs.Empty);
			}
		}
	}
#if DESKTOP || DEVICE
	public enum DateTimePickerFormat
	{
		Long = 0,
		Short = 1,
	}
#endif
}
