/*
 * Stands in for a numeric up-down control on the form designer. It is a Panel that paints its own
 * box, value text and a scaled up/down bitmap, and it keeps the value in Text and the upper limit
 * in max. Mouse and key input is passed to the owning frmDesign, which drives selection, dragging
 * and resizing through ref fields kept on this control. ToString writes the control as an
 * addnum(...)@ entry, and FromString rebuilds one from such an entry with the fields in the same
 * order. SpecialProperties moves the maximum to and from the designer's image text box while this
 * control's properties are edited.
 */
namespace Dbasic.DesignControls
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Windows.Forms;

    public class CDesignNum : Panel, IDesignControl
    {
        /// <summary>
        /// One event name, shared by every instance and returned by EventsName.
        /// </summary>
        private static string[] events = new string[] { "ValueChanged" };
        private bool enabledVal = true;
        private Font fontVal;
        private frmDesign frmDesign;
        private int max;
        private bool mouseDown;
        private frmDesign.MouseMode mouseMode;
        private bool mouseMove;
        private string nameVal;
        private int px;
        private int py;
        private bool visibleVal = true;

        private Bitmap bmpUpDown;
        /// <summary>
        /// destRect is where the up/down bitmap is drawn and sourceRect covers the whole bitmap.
        /// Both are set in SharedNew, and destRect is moved to the right edge on each paint.
        /// </summary>
        private Rectangle destRect = new Rectangle();
        private SolidBrush brush = new SolidBrush(Color.White);
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        private Pen pen = new Pen(Color.Black);
        private Rectangle sourceRect = new Rectangle();

        /// <summary>
        /// Used for a new control: default size 60 by 25, white background, the designer's font and
        /// a maximum of 100.
        /// </summary>
        public CDesignNum(frmDesign frmDesign)
        {
            this.font = frmDesign.font;
            base.Size = new Size(60, 25);
            base.BackColor = Color.White;
            this.frmDesign = frmDesign;
            this.max = 100;
            this.SharedNew();
        }

        /// <summary>
        /// Used when loading: font, size, maximum and the other values are left for the caller, and
        /// FromString sets them.
        /// </summary>
        public CDesignNum(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            this.SharedNew();
        }

        int IDesignControl.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                base.Left = value;
            }
        }

        int IDesignControl.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                base.Top = value;
            }
        }

        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            this.frmDesign.ActiveControl = this;
            // px, py, mouseMode and mouseDown are passed by reference, so frmDesign keeps this
            // control's drag state in its own fields between MouseDown and MouseMove.
            this.frmDesign.mMouseDown(this, ref this.px, ref this.py, e, ref this.mouseMode, ref this.mouseDown);
        }

        private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            this.frmDesign.mMouseMove(this, ref this.px, ref this.py, e.X, e.Y, ref this.mouseMode, ref this.mouseDown, ref this.mouseMove);
        }

        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing both flags ends the drag state that mMouseMove receives.
            this.mouseDown = false;
            this.mouseMove = false;
        }

        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            // Repaints on resize, because OnPaint places the bitmap from the current Width.
            this.Refresh();
        }
        /// <summary>
        /// Copies BackColor and ForeColor into the brushes OnPaint uses; without this call, color
        /// changes do not show.
        /// </summary>
        public void ChangeProperties()
        {
            this.brush.Color = base.BackColor;
            this.textBrush.Color = base.ForeColor;
            base.Update();
            base.Refresh();
        }

        public void CopyControl()
        {
            // The copy is offset by 10 pixels in both directions and gets the next free "Num"
            // name.
            CDesignNum num = new CDesignNum(this.frmDesign);
            num.Left = this.Left + 10;
            num.Top = this.Top + 10;
            num.name = this.frmDesign.NextAvailableName("Num");
            num.Width = this.Width;
            num.Height = this.Height;
            num.font = this.font;
            num.BackColor = base.BackColor;
            num.max = this.max;
            num.Text = base.Text;
            num.myEnabled = this.myEnabled;
            num.myVisible = this.myVisible;
            num.Parent = base.Parent;
            // The copy is inserted into alControls right after its parent. If the parent is not in
            // the list, IndexOf gives -1 and the copy goes to position 0.
            int index = this.frmDesign.alControls.IndexOf(num.Parent);
            this.frmDesign.alControls.Insert(index + 1, num);
            num.BringToFront();
            num.ChangeProperties();
        }

        public static void FromString(frmDesign _frmDesign, string s)
        {
            int left;
            int top;
            int width;
            int value;
            int max;
            string name;
            string parent;
            bool enabled;
            bool visible;
            Color color;
            // Fields come back in the order ToString writes them: parent, name, left, top, width,
            // value, maximum, color, enabled, visible. No height is read, since OnPaint derives it
            // from the font.
            CBuildDesigner.NumUpDownGetProperties(s, out parent, out name, out left, out top, out width, out value, out max, out color, out enabled, out visible);
            CDesignNum num = new CDesignNum(_frmDesign, name);
            num.Left = left;
            num.Top = top;
            num.Width = width;
            num.Text = value.ToString(CRunner.cul);
            num.myEnabled = enabled;
            num.myVisible = visible;
            num.BackColor = color;
            num.max = max;
            num.font = _frmDesign.font;
            IDesignControl parentControl = null;
            foreach (IDesignControl candidate in _frmDesign.alControls)
            {
                // Only the stored control's name is lower-cased here, so the match succeeds only
                // when the saved parent name is already lower case, as ToString writes it.
                if (candidate.name.ToLower(CRunner.cul) == parent)
                {
                    parentControl = candidate;
                    break;
                }
            }
            ((Control) parentControl).Controls.Add(num);
            _frmDesign.alControls.Add(num);
            num.ChangeProperties();
        }

        public override string ToString()
        {
            // The parent name is lower-cased here, which lets the lower-case match in FromString
            // find it. Text must hold an integer, because it is parsed for the value field;
            // SpecialProperties sets Text to "0" when the designer's text box does not hold one.
            return string.Concat(new object[] { "addnum(", this.frmDesign.Psik(((IDesignControl) base.Parent).name.ToLower(CRunner.cul), true, false), this.frmDesign.Psik(this.name, true, false), this.frmDesign.Psik(this.Left, true), this.frmDesign.Psik(this.Top, true), this.frmDesign.Psik(this.Width, true), this.frmDesign.Psik(int.Parse(this.Text, CRunner.cul), true), this.frmDesign.Psik(this.max, true), this.frmDesign.Psik(base.BackColor.R, true), this.frmDesign.Psik(base.BackColor.G, true), this.frmDesign.Psik(base.BackColor.B, true), this.frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false), this.frmDesign.Psik(this.myVisible.ToString(CRunner.cul), false, false), ")@" });
        }

        /// <summary>
        /// With save set, the edited values are read back: a maximum that does not parse as an
        /// integer falls back to 100, so "abc" gives 100. close picks the editor layout: false
        /// switches the image box to edit the maximum and relabels the text field "Value:", while
        /// true restores the image-file layout and clears the box.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            if (save)
            {
                try
                {
                    this.max = int.Parse(this.frmDesign.txtImage.Text, CRunner.cul);
                }
                catch
                {
                    this.max = 100;
                }
                try
                {
                    int.Parse(this.frmDesign.txtText.Text, CRunner.cul);
                }
                catch
                {
                    base.Text = "0";
                }
            }
            this.frmDesign.txtFontColor.Enabled = close;
            this.frmDesign.txtFontSize.Enabled = close;
            this.frmDesign.btnImage.Visible = close;
            this.frmDesign.txtImage.Enabled = !close;
            this.frmDesign.lblImage.Visible = !close;
            if (!close)
            {
                this.frmDesign.txtImage.Text = this.max.ToString(CRunner.cul);
                this.frmDesign.lblText.Text = "Value:";
                this.frmDesign.lblImage.Text = "Maximum: ";
            }
            else
            {
                this.frmDesign.txtImage.Text = "";
                this.frmDesign.lblText.Text = "Text:";
                this.frmDesign.lblImage.Text = "Image File:";
            }
        }

        /// <summary>
        /// Key input is handed to the designer instead of the panel.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.frmDesign.MyKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            this.frmDesign.MyKeyPress(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            SizeF ef;
            // An empty Text is measured as "T", so the height still follows the font.
            if (this.Text.Length >= 1)
            {
                ef = graphics.MeasureString(this.Text, this.font);
            }
            else
            {
                ef = graphics.MeasureString("T", this.font);
            }
            // Height is 1.5 times the text height and at least 15: a measured 12 gives 18, and a
            // measured 8 gives 15 instead of 12.
            this.Height = Math.Max((int) (ef.Height * 1.5), 15);
            this.destRect.Height = this.Height;
            // The bitmap sits flush against the right edge, at Width minus its scaled width.
            this.destRect.X = this.Width - this.destRect.Width;
            graphics.FillRectangle(this.brush, 0, 0, this.Width, this.Height);
            graphics.DrawRectangle(this.pen, 0, 0, this.Width - 1, this.Height - 1);
            // Text is drawn 1 pixel from the left and centered vertically, with the offset
            // truncated to whole pixels.
            graphics.DrawString(base.Text, this.font, this.textBrush, 1f, (float) (((int) (this.Height - ef.Height)) / 2));
            graphics.DrawImage(this.bmpUpDown, this.destRect, this.sourceRect, GraphicsUnit.Pixel);
            // The pen color set through PenColor also chooses which frmDesign highlight is
            // painted.
            if (this.pen.Color == Color.Yellow)
            {
                this.frmDesign.PaintYellowPen(e, this);
            }
            if (this.pen.Color == Color.Red)
            {
                this.frmDesign.PaintRedPenOnlyWidth(e, this);
            }
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }


        /// <summary>
        /// Shared by both constructors: hooks the mouse and resize handlers and loads numupdown.bmp
        /// from the application folder. The drawn size is the bitmap size times CRunner.scaleX and
        /// scaleY, so a bitmap 16 pixels wide at scale 1.5 is drawn 24 wide. The height is replaced
        /// by the control height on each paint.
        /// </summary>
        private void SharedNew()
        {
            this.MouseDown += new MouseEventHandler(this.CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(this.CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(this.CDesignButton_MouseUp);
            this.Resize += new EventHandler(this.CDesignButton_Resize);
            this.bmpUpDown = new Bitmap(Path.Combine(CReturnPath.AppPath(), "numupdown.bmp"));
            this.sourceRect.X = 0;
            this.sourceRect.Y = 0;
            this.sourceRect.Width = this.bmpUpDown.Width;
            this.sourceRect.Height = this.bmpUpDown.Height;
            this.destRect.X = 0;
            this.destRect.Y = 0;
            this.destRect.Width = (int) (this.sourceRect.Width * CRunner.scaleX);
            this.destRect.Height = (int) (this.sourceRect.Height * CRunner.scaleY);
            base.Text = "";
            base.Tag = 1;
        }

        public bool myEnabled
        {
            get
            {
                return this.enabledVal;
            }
            set
            {
                this.enabledVal = value;
            }
        }

        public bool myVisible
        {
            get
            {
                return this.visibleVal;
            }
            set
            {
                this.visibleVal = value;
            }
        }

        public string name
        {
            get
            {
                return this.nameVal;
            }
            set
            {
                this.nameVal = value;
            }
        }

        /// <summary>
        /// Write-only; OnPaint reads this color to choose the highlight.
        /// </summary>
        public Color PenColor
        {
            set
            {
                this.pen.Color = value;
            }
        }

        public Font font
        {
            get
            {
                return this.fontVal;
            }
            set
            {
                this.fontVal = value;
            }
        }

        public string[] EventsName
        {
            get
            {
                return events;
            }
        }

        int IDesignControl.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        int IDesignControl.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                base.Height = value;
            }
        }
    }
}
