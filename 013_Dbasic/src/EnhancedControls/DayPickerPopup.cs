using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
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
}
