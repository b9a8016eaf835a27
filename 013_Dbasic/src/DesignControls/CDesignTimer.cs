/*
 * Stands in for a timer on the design surface: a 40×20 brown Panel drawn with an X, whose Text
 * holds the interval in milliseconds ("500" by default). Mouse input goes to frmDesign, which
 * keeps the drag state in the ref fields held here. ToString and FromString round-trip an
 * addtimer(parent, name, left, top, interval)@ statement. SpecialProperties disables
 * property-panel fields that don't apply and relabels the text field as the interval.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignTimer : Panel, IDesignControl
    {
        private Font fontVal;
        private string nameVal;
        private frmDesign frmDesign;
        /// <summary>
        /// mouseMode, mouseDown, mouseMove, px and py are passed by ref to frmDesign.mMouseDown and
        /// mMouseMove; MouseUp clears the two flags.
        /// </summary>
        private frmDesign.MouseMode mouseMode;
        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        /// <summary>
        /// Both default to false, unlike the text box. They are neither serialized nor copied here.
        /// </summary>
        private bool enabledVal = false;
        private bool visibleVal = false;
        /// <summary>
        /// A fixed brown fill; BackColor is set but OnPaint never reads it.
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.Brown);
        private Pen pen = new Pen(Color.Black);
        /// <summary>
        /// Used for new and copied timers; "500" is the starting interval text.
        /// </summary>
        public CDesignTimer(frmDesign frmDesign)
        {
            Text = "500";
            this.font = frmDesign.font;
            this.Size = new System.Drawing.Size(40, 20);
            base.BackColor = Color.Brown;
            base.ForeColor = Color.Black;
            this.frmDesign = frmDesign;
            base.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            base.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            base.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            base.Resize += new EventHandler(CDesignButton_Resize);
            base.Tag = 2;
        }
        /// <summary>
        /// Used by FromString, which sets Text from the parsed interval afterwards.
        /// </summary>
        public CDesignTimer(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.Size = new System.Drawing.Size(40, 20);
            this.font = frmDesign.font;
            this.frmDesign = frmDesign;
            base.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            base.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            base.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            base.Resize += new EventHandler(CDesignButton_Resize);
            base.Tag = 2;
        }
        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            frmDesign.ActiveControl = this;
            frmDesign.mMouseDown(this, ref px, ref py, e, ref mouseMode, ref mouseDown);
            
        }
        private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
        }
        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
            mouseMove = false;
            // Repaints after a drag ends, so the final position is redrawn.
            this.Refresh();
        }
        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }

        public override string ToString()
        {
            // Only parent, name, position and Text are written. The size is not saved, so
            // FromString always gets the constructor's 40×20. The parent name is lowercased to
            // match the comparison in FromString.
            string s = "addtimer(" + frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true) +
                frmDesign.Psik(this.name, true) + 
                frmDesign.Psik(Left, true) + frmDesign.Psik(Top, true) + frmDesign.Psik(Text, false, false) +
                 ")@";
            return s;


        }
        /// <summary>
        /// The interval string is copied into Text unparsed. The parent must already be listed in
        /// alControls; the first lowercased name match is used, and the timer is appended to the
        /// end of the list.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {
            string name, parentControl, tiempo;
            int left, top;

            CBuildDesigner.TimerGetProperties(s, out parentControl, out name, out left, out top, out tiempo);

            CDesignTimer b = new CDesignTimer(_frmDesign, name);
            b.Left = left;
            b.Top = top;
            b.Text = tiempo;
            IDesignControl cont = null;
            foreach (IDesignControl contrYam in _frmDesign.alControls)
            {
                if (contrYam.name.ToLower(CRunner.cul) == parentControl)
                {
                    cont = contrYam;
                    break;
                }
            }

            ((Control)cont).Controls.Add(b);
            _frmDesign.alControls.Add(b);
            b.ChangeProperties();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        /// <summary>
        /// Only a repaint is needed, because the brush color never changes.
        /// </summary>
        public void ChangeProperties()
        {
            this.Refresh();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(brush, 0, 0, Width, Height);
            // The two diagonals draw the X that marks the control as a timer.
            g.DrawLine(pen, 0, 0, Width, Height);
            g.DrawLine(pen, 0, Height, Width,0);
            // The border is drawn only when the pen is Red or Yellow; both checks below are
            // independent, so Yellow paints before Red.
            if (pen.Color == Color.Red || pen.Color==Color.Yellow)
            {
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            if (pen.Color == Color.Yellow)
            {
                frmDesign.PaintYellowPen(e, this);
            }
            if (pen.Color == Color.Red)
            {
                frmDesign.PaintRedPen(e, this);
            }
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
        /// <summary>
        /// One static array is shared by all timers and returned directly.
        /// </summary>
        protected static string[] events = { "Tick"};
        public string[] EventsName
        {
            get
            {
                return events;
            }
        }
        public bool myEnabled
        {
            get
            {
                return enabledVal;
            }
            set
            {
                enabledVal = value;
            }
        }
        public bool myVisible
        {
            get
            {
                return visibleVal;
            }
            set
            {
                visibleVal = value;
            }
        }

        public void CopyControl()
        {
            // The copy is offset by 10 px, named with the next free "Timer", and inserted right
            // after its parent in alControls (index 0 if the parent is absent).
            CDesignTimer newButton = new CDesignTimer(frmDesign);
            newButton.Left = Left + 10;
            newButton.Top = Top + 10;
            newButton.Text = Text;
            newButton.name = frmDesign.NextAvailableName("Timer");
            newButton.Width = Width;
            newButton.Height = Height;
            newButton.font = font;
            newButton.Parent = Parent;
            int indexFatherControl = frmDesign.alControls.IndexOf(newButton.Parent);
            frmDesign.alControls.Insert(indexFatherControl + 1, newButton);
            newButton.BringToFront();
            newButton.ChangeProperties();
        }

        /// <summary>
        /// The polarity is the opposite of the text box: fields are enabled when close is true. For
        /// example, close=false disables all five fields and sets the label to "Interval (ms):".
        /// save is ignored.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.txtFontColor.Enabled = close;
            frmDesign.txtFontSize.Enabled = close;
            frmDesign.chkEnable.Enabled = close;
            frmDesign.chkVisible.Enabled = close;
            frmDesign.txtColor.Enabled = close;
            if (!close)
            {
                frmDesign.lblText.Text = "Interval (ms):";
            }
            else
            {
                frmDesign.lblText.Text = "Text:";
            }
        }

        #region IDesignControl Members
        /// <summary>
        /// Explicit interface members that forward to the Control bounds.
        /// </summary>
        int IDesignControl.Top
        {
            get
            {
                return Top;
            }
            set
            {
                Top = value;
            }
        }
        int IDesignControl.Left
        {
            get
            {
                return Left;
            }
            set
            {
                Left = value;
            }
        }
        int IDesignControl.Width
        {
            get
            {
                return Width;
            }
            set
            {
                Width = value;
            }
        }
        int IDesignControl.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        #endregion
    }
}
