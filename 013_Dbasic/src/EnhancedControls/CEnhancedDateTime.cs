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
			public static Size DropArrowSize;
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
}
