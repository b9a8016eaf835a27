/*
 * Stands in for a text box on the design surface. It is a Panel that paints its own box and text,
 * and it passes mouse and key input to the owning frmDesign, which tracks dragging through ref
 * fields held here. ToString writes the control as an addtextbox(...)@ statement, and FromString
 * parses one back, attaches it to its named parent and adds it to alControls. SpecialProperties
 * points the shared property-panel widgets at multi-line editing, or restores their default
 * captions. In single-line mode OnPaint resets Height from the font on each paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
    public class CDesignTextBox : Panel, IDesignControl
    {
        /// <summary>
        /// Set from frmDesign.font in both constructors; FromString swaps it for a new Font with
        /// the parsed size.
        /// </summary>
        private Font fontVal;
        /// <summary>
        /// mouseDown, mouseMove, px, py and mouseMode are passed by ref to frmDesign.mMouseDown and
        /// mMouseMove, which read and update them between events; MouseUp clears the two flags.
        /// </summary>
        private bool mouseDown = false;
        private bool mouseMove = false;
        /// <summary>
        /// myEnabled and myVisible live apart from Control.Enabled and Visible; here they are only
        /// copied and serialized, never applied to the panel.
        /// </summary>
        private bool enabledVal = true;
        private bool visibleVal = true;
        private int px = 0;
        private int py = 0;
        private string nameVal;
        private frmDesign frmDesign;
        private frmDesign.MouseMode mouseMode;
        /// <summary>
        /// Chooses the OnPaint path, and when saved by SpecialProperties also sets Tag (2 for
        /// multi-line, 1 otherwise).
        /// </summary>
        private bool multiLine = false;
        /// <summary>
        /// Only Width and Height are updated, so X and Y stay 0 and wrapped text starts at the
        /// top-left corner.
        /// </summary>
        private Rectangle destRect = new Rectangle();
        /// <summary>
        /// brush and textBrush only pick up BackColor and ForeColor when ChangeProperties runs.
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.Aqua);
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        private Pen pen = new Pen(new SolidBrush(Color.Black));

        /// <summary>
        /// Used for new and copied controls; no name is set here, so CopyControl assigns one
        /// afterwards.
        /// </summary>
        public CDesignTextBox(frmDesign frmDesign)
        {
            Text = "";
            base.BackColor = Color.Aqua;
            base.ForeColor = Color.Black;
            this.frmDesign = frmDesign;
            this.font = frmDesign.font;
            base.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            base.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            base.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            base.Resize += new EventHandler(CDesignButton_Resize);
            base.Tag = 2;
        }
        /// <summary>
        /// Used by FromString, which fills in Text, colors and bounds after construction.
        /// </summary>
        public CDesignTextBox(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            this.font = frmDesign.font;
            base.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            base.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            base.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            base.Resize += new EventHandler(CDesignButton_Resize);
            base.Tag = 2;
        }
        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus comes first so later key events reach OnKeyDown and OnKeyPress, which forward
            // them to frmDesign.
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
        }
        public override string ToString()
        {
            // Field order must match what CBuildDesigner.TextBoxGetProperties reads: parent name,
            // name, bounds, text, back RGB, fore RGB, enabled, visible, multiLine, font size. The
            // parent name is lowercased because FromString compares it against lowercased names.
            string s = "addtextbox(" + frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true) +
                frmDesign.Psik(this.name, true) + frmDesign.Psik(Left, true) +
                frmDesign.Psik(Top, true) + frmDesign.Psik(Width, true) +
                frmDesign.Psik(Height, true) + frmDesign.Psik(Text, true, true) +
                frmDesign.Psik(BackColor.R, true) + frmDesign.Psik(BackColor.G, true) +
                frmDesign.Psik(BackColor.B, true) + frmDesign.Psik(ForeColor.R, true) +
                frmDesign.Psik(ForeColor.G, true) + frmDesign.Psik(ForeColor.B, true) +
                frmDesign.Psik(myEnabled.ToString(CRunner.cul), true) + frmDesign.Psik(myVisible.ToString(CRunner.cul), true) +
                frmDesign.Psik(multiLine.ToString(CRunner.cul), true) + frmDesign.Psik((font.Size).ToString(CRunner.cul), false, false) +
                 ")@";
            return s;

            
        }
        /// <summary>
        /// The font keeps frmDesign's face and style and takes only the parsed size. The parent
        /// must already be in alControls, because the search below scans only that list and the
        /// first lowercased name match wins.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {
            float fontSize;
            int left, top, width, height;
            string name, parentControl, text;
            Color colorBack, colorFore;
            bool enabled, visible, multiline;

            CBuildDesigner.TextBoxGetProperties(s, out parentControl, out name, out left, out top, out width, out height, out text, out colorBack, out colorFore, out enabled, out visible, out multiline, out fontSize);

            CDesignTextBox b = new CDesignTextBox(_frmDesign, name);
            b.Left = left;
            b.Top = top;
            b.Width = width;
            b.Height = height;
            b.Text = text;
            b.BackColor = colorBack;
            b.ForeColor = colorFore;
            b.myEnabled = enabled;
            b.myVisible = visible;
            b.multiLine = multiline;
            b.font = new Font(_frmDesign.font.Name,fontSize,_frmDesign.font.Style);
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
            // Appended at the end of the list, after its parent.
            _frmDesign.alControls.Add(b);
            b.ChangeProperties();
        }

        /// <summary>
        /// Left empty so the base class paints no background; OnPaint fills the whole client area
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        /// <summary>
        /// Must run after BackColor or ForeColor change, or OnPaint keeps drawing with the old
        /// brush colors. Update followed by Refresh repaints at once.
        /// </summary>
        public void ChangeProperties()
        {
            this.brush.Color = BackColor;
            this.textBrush.Color = ForeColor;
            this.Update();
            this.Refresh();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (!multiLine)
            {
                // Height comes from the line height of "T": 13 px gives (int)(13*1.5)=19, and
                // anything under 10 px falls back to the 15 floor. The text's y offset is then
                // (19-13)/2 = 3. A changed Height raises Resize, which refreshes again; the next
                // paint computes the same value, so no further resize follows.
                SizeF size = g.MeasureString("T", font);
                Height = Math.Max((int)(size.Height * 1.5),15);
                g.FillRectangle(brush, 0, 0, Width, Height);
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                g.DrawString(Text, font, textBrush, 1, (int)(Height - size.Height) / 2);
                if (pen.Color == Color.Red)
                {
                    // Single-line mode uses the width-only red painter, and multi-line mode uses
                    // PaintRedPen.
                    frmDesign.PaintRedPenOnlyWidth(e, this);
                }
            }
            else
            {
                destRect.Width = Width;
                destRect.Height = Height;
                g.FillRectangle(brush, 0, 0, Width, Height);
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                // Drawing into a rectangle makes DrawString wrap the text at the control's width.
                g.DrawString(Text, font, textBrush, destRect);
                if (pen.Color == Color.Red)
                {
                    frmDesign.PaintRedPen(e, this);
                }
            }
            // The yellow marker is painted in both modes, after the red one.
            if (pen.Color == Color.Yellow)
            {
                frmDesign.PaintYellowPen(e, this);
            }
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
        /// <summary>
        /// Write-only. Red and Yellow trigger the extra frmDesign painting in OnPaint; any other
        /// color only draws the border.
        /// </summary>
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
        /// One static array is shared by all text boxes and returned as is, so a caller that edits
        /// it changes the list for every instance.
        /// </summary>
        private static string[] events = { "GotFocus", "KeyPress (key)","LostFocus" };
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

        /// <summary>
        /// The copy sits 10 px right and down, gets the next free "TextBox" name and shares the
        /// same Font instance. It is inserted just after its parent in alControls. IndexOf returns
        /// -1 when the parent is missing, which inserts the copy at index 0.
        /// </summary>
        public void CopyControl()
        {
            CDesignTextBox newTextBox = new CDesignTextBox(frmDesign);
            newTextBox.Left = Left + 10;
            newTextBox.Top = Top + 10;
            newTextBox.Text = Text;
            newTextBox.name = frmDesign.NextAvailableName("TextBox");
            newTextBox.multiLine = multiLine;
            newTextBox.Width = Width;
            newTextBox.Height = Height;
            newTextBox.font = font;
            newTextBox.myEnabled = myEnabled;
            newTextBox.myVisible = myVisible;
            newTextBox.BackColor = BackColor;
            newTextBox.ForeColor = ForeColor;
            
            newTextBox.Parent = Parent;
            int indexFatherControl = frmDesign.alControls.IndexOf(newTextBox.Parent);
            frmDesign.alControls.Insert(indexFatherControl + 1, newTextBox);
            newTextBox.BringToFront();
            newTextBox.ChangeProperties();
        }

        /// <summary>
        /// close turns the two shared widgets off and on. Saving happens before reloading, so the
        /// panel shows the values just stored. Example: save=true, close=false, box unchecked gives
        /// multiLine false and Tag 1, leaves Text unchanged, and reloads txtData with it. Text is
        /// only read from txtData in multi-line mode.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.chkChecked.Enabled = !close;
            frmDesign.txtData.Enabled = !close;
            if (save)
            {
                multiLine = frmDesign.chkChecked.Checked;
                if (multiLine)
                {
                    base.Tag = 2;
                    this.Text = frmDesign.txtData.Text;
                }
                else
                {
                    base.Tag = 1;
                }
            }
            if (!close)
            {
                frmDesign.chkChecked.Text = "MultiLine";
                frmDesign.lblData.Text = "MultiLine Text";
                frmDesign.chkChecked.Checked = multiLine;
                frmDesign.txtData.Text = this.Text;
            }
            else
            {
                frmDesign.chkChecked.Text = "Checked";
                frmDesign.lblData.Text = "Data";
                frmDesign.chkChecked.Checked = false;
                frmDesign.txtData.Text = "";
            }
        }
        #region IDesignControl Members
        /// <summary>
        /// Explicit interface members that forward straight to the Control bounds.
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
