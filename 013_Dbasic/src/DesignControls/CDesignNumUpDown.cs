/*
 * Stands in for a numeric up-down control on the frmDesign surface. It draws a white, bordered box
 * with the current value and stretches the numupdown.bmp arrow strip down its right edge. Mouse
 * down and move go to frmDesign.mMouseDown and mMouseMove, and this control's own px, py,
 * mouseMode and mouseDown are passed by ref, so each control keeps its own drag state in these
 * fields. ToString writes an "addnum(...)@" record. FromString reads one back through
 * CBuildDesigner, attaches the control to its named parent and appends it to alControls. The pen
 * colour set through PenColor picks the selection overlay that OnPaint draws.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignNumUpDown : Panel, IDesignControl
    {

        /// <summary>
        /// Stays null until something assigns font. The two-argument constructor leaves it unset,
        /// so FromString assigns it after construction. OnPaint measures and draws the text with
        /// it.
        /// </summary>
        private Font fontVal = null;
        private string nameVal;

        private frmDesign frmDesign = null;
        /// <summary>
        /// These drag fields are handed by ref to frmDesign's mouse methods, which update them in
        /// place. MouseUp only clears mouseDown and mouseMove.
        /// </summary>
        private frmDesign.MouseMode mouseMode;

        /// <summary>
        /// Sets where the arrow bitmap is drawn. Its width is fixed to the bitmap width in
        /// SharedNew. Each paint resets its height to the control height and its X to Width minus
        /// that width. For example, a 60-pixel control with a 16-pixel bitmap gets X = 44.
        /// </summary>
        private Rectangle destRect = new Rectangle();
        /// <summary>
        /// Always covers the whole bitmap, so the full image is scaled into destRect.
        /// </summary>
        private Rectangle sourceRect = new Rectangle();
        private Bitmap bmpUpDown;

        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        /// <summary>
        /// These flags are only stored and serialized. They are never pushed to Control.Enabled or
        /// Control.Visible, so the control stays usable on the design surface.
        /// </summary>
        private bool enabledVal = true;
        private bool visibleVal = true;

        /// <summary>
        /// Holds the maximum value that is saved with the control. The one-argument constructor
        /// sets it to 100. The named constructor leaves it at 0 until FromString or the property
        /// editor sets it.
        /// </summary>
        private int max;

        /// <summary>
        /// These brushes are synced from BackColor and ForeColor only in ChangeProperties, so a
        /// colour change shows after that call.
        /// </summary>
        private SolidBrush brush = new System.Drawing.SolidBrush(Color.White);
        private SolidBrush textBrush = new System.Drawing.SolidBrush(Color.Black);
        /// <summary>
        /// Draws the border. Its colour also works as the selection flag that OnPaint tests against
        /// yellow and red.
        /// </summary>
        private Pen pen = new Pen(Color.Black);

        private static string[] events = new string[] { "ValueChanged" };

        /// <summary>
        /// Creates a fresh control from the toolbox with the form's font, a 60×25 size, a white
        /// background and a maximum of 100.
        /// </summary>
        public CDesignNumUpDown(frmDesign frmDesign)
        {
            this.font = frmDesign.font;
            this.Size = new Size(60, 25);
            this.BackColor = Color.White;

            this.frmDesign = frmDesign;

            this.max = 100;

            this.SharedNew();
            return;
        }

        /// <summary>
        /// Used by FromString. It sets only the name and the form, and the caller fills in
        /// geometry, value, font and maximum.
        /// </summary>
        public CDesignNumUpDown(frmDesign frmDesign, string name)
        {

            this.name = name;
            this.frmDesign = frmDesign;

            this.SharedNew();
            return;
        }

        /// <summary>
        /// Shared by both constructors. The Bitmap constructor throws if numupdown.bmp cannot be
        /// loaded from the application path, so creating the control fails with it.
        /// </summary>
        void SharedNew()
        {
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);

            this.bmpUpDown = new Bitmap(Path.Combine(CReturnPath.AppPath(), "numupdown.bmp"));

            this.sourceRect.X = 0;
            this.sourceRect.Y = 0;
            this.sourceRect.Width = this.bmpUpDown.Width;
            this.sourceRect.Height = this.bmpUpDown.Height;

            this.destRect.X = 0;
            this.destRect.Y = 0;
            this.destRect.Width = this.sourceRect.Width;
            this.destRect.Height = this.sourceRect.Height;

            // Text holds the numeric value as a string. ToString runs int.Parse on it, so it must
            // stay an integer string.
            this.Text = "0";
            this.Tag = 1; // Used To Represent this Control Type For Saving Control Is Num UpDown

            return;
        }

        /// <summary>
        /// Focusing the control routes key presses to OnKeyDown and OnKeyPress, which forward them
        /// to the form. The control becomes the form's ActiveControl before mMouseDown runs.
        /// </summary>
        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            this.frmDesign.ActiveControl = this;
            this.frmDesign.mMouseDown(this, ref px, ref py, e, ref mouseMode, ref mouseDown);


            return;
        }

        private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            this.frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
            return;
        }

        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDown = false;
            this.mouseMove = false;
            return;
        }

        /// <summary>
        /// Fields are written in a fixed order: parent, name, left, top, width, value, max, R, G,
        /// B, enabled, visible. Height and alpha are not saved. The Parent must implement
        /// IDesignControl or the cast throws. The parent name is lower-cased so that FromString's
        /// lower-case comparison finds it.
        /// </summary>
        public override string ToString()
        {
            string result;



            result =
                "addnum(" +
                this.frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) +
                this.frmDesign.Psik(this.name, true, false) +
                this.frmDesign.Psik(this.Left, true) +
                this.frmDesign.Psik(this.Top, true) +
                this.frmDesign.Psik(this.Width, true) +
                this.frmDesign.Psik(int.Parse(this.Text, CRunner.cul), true) +
                this.frmDesign.Psik(this.max, true) +
                this.frmDesign.Psik(this.BackColor.R, true) +
                this.frmDesign.Psik(this.BackColor.G, true) +
                this.frmDesign.Psik(this.BackColor.B, true) +
                this.frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false) +
                this.frmDesign.Psik(this.myVisible.ToString(CRunner.cul), false, false) +
                ")@";

            return result;
        }
        /// <summary>
        /// The parent is found by comparing each lower-cased name in alControls with nameParent as
        /// parsed, so the parent's record must be loaded first. If nothing matches, myParent stays
        /// null and the Controls.Add line throws.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {

            int left;
            int top;
            int width;
            int text;
            int max;
            bool blnEnabled;
            bool blnVisible;
            string nameParent;
            string name;

            Color colorBackColor;
            CBuildDesigner.NumUpDownGetProperties(s, out nameParent, out name, out left, out top, out width, out text, out max, out colorBackColor, out blnEnabled, out blnVisible);

            CDesignNumUpDown myControl = new CDesignNumUpDown(_frmDesign, name);
            myControl.Left = left;
            myControl.Top = top;
            myControl.Width = width;
            myControl.Text = text.ToString(CRunner.cul);
            myControl.myEnabled = blnEnabled;
            myControl.myVisible = blnVisible;
            myControl.BackColor = colorBackColor;
            myControl.max = max;
            // The named constructor does not set the font, and OnPaint needs it for MeasureString.
            myControl.font = _frmDesign.font;

            IDesignControl myParent = null;
            foreach (IDesignControl x in _frmDesign.alControls)
            {
                if (x.name.ToLower(CRunner.cul) == nameParent)
                {
                    myParent = x;
                    break;
                }
            }

            ((Control)myParent).Controls.Add(myControl);
            _frmDesign.alControls.Add(myControl);
            // Runs after BackColor is assigned so that the fill brush picks up the loaded colour.
            myControl.ChangeProperties();

            return;
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public void ChangeProperties()
        {
            this.brush.Color = this.BackColor;
            this.textBrush.Color = this.ForeColor;
            this.Update();
            this.Refresh();
            return;
        }

        /// <summary>
        /// Height comes from the text: max((int)(textHeight × 1.5), 15). A 13.8-pixel text gives
        /// 20, and an 8-pixel text gives 12, which is raised to 15. Empty text is measured as "T"
        /// so the height does not collapse. Any height set from outside is overwritten on the next
        /// paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            SizeF stringSize;

            if (this.Text.Length >= 1)
            {
                stringSize = g.MeasureString(this.Text, this.font);
            }
            else
            {
                stringSize = g.MeasureString("T", this.font);
            }
            this.Height = Math.Max((int)(stringSize.Height * 1.5), 15);
            this.destRect.Height = this.Height;
            this.destRect.X = this.Width - this.destRect.Width;

            g.FillRectangle(this.brush, 0, 0, this.Width, this.Height);
            g.DrawRectangle(this.pen, 0, 0, this.Width - 1, this.Height - 1);
            // The cast applies to the difference before the integer division. For Height 20 and
            // text height 13.8, (int)6.2 / 2 puts the text at y = 3.
            g.DrawString(this.Text, this.font, this.textBrush, 1, (int)(this.Height - stringSize.Height) / 2);
            // The bitmap keeps its own width but is stretched to the full control height.
            g.DrawImage(this.bmpUpDown, this.destRect, this.sourceRect, GraphicsUnit.Pixel);


            // A yellow pen calls PaintYellowPen and a red pen calls PaintRedPenOnlyWidth. Any
            // other colour draws no overlay.
            if (this.pen.Color == Color.Yellow)
            {
                this.frmDesign.PaintYellowPen(e, this);
            }
            if (this.pen.Color == Color.Red)
            {
                this.frmDesign.PaintRedPenOnlyWidth(e, this);
            }

            return;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.frmDesign.MyKeyDown(e);
            return;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            this.frmDesign.MyKeyPress(e);
            return;
        }

        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            this.Refresh();
            return;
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
                return;
            }
        }

        /// <summary>
        /// Write-only, and it only changes the border pen. The repaint decides which overlay
        /// appears.
        /// </summary>
        public Color PenColor
        {
            set
            {
                this.pen.Color = value;
                return;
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
                return;
            }
        }

        public string[] EventsName
        {
            get
            {
                return CDesignNumUpDown.events;
            }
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
                return;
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
                return;
            }
        }

        /// <summary>
        /// The copy is offset by 10,10, takes the next free "Num" name and shares the same parent.
        /// It is inserted into alControls just after the parent's entry. If the parent is not
        /// listed, IndexOf returns -1 and the copy goes to index 0.
        /// </summary>
        public void CopyControl()
        {
            CDesignNumUpDown temp = new CDesignNumUpDown(this.frmDesign);

            temp.Left = this.Left + 10;
            temp.Top = this.Top + 10;
            temp.name = this.frmDesign.NextAvailableName("Num");
            temp.Width = this.Width;
            temp.Height = this.Height;

            temp.font = this.font;
            temp.BackColor = this.BackColor;
            temp.max = this.max;

            temp.Text = this.Text;

            temp.myEnabled = this.myEnabled;
            temp.myVisible = this.myVisible;
            temp.Parent = this.Parent;

            int index = this.frmDesign.alControls.IndexOf(temp.Parent);
            this.frmDesign.alControls.Insert(index + 1, temp);

            temp.BringToFront();

            temp.ChangeProperties();
            return;
        }
        /// <summary>
        /// With save set, the maximum is read from txtImage and falls back to 100 if parsing fails.
        /// txtText is only checked for parsing, and on failure Text resets to "0" so ToString can
        /// parse it. When close is false, the image field is repurposed as "Maximum" and font
        /// inputs are disabled. When close is true, everything is restored.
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
                    this.Text = "0";
                }
            }
            this.frmDesign.txtFontColor.Enabled = close;
            this.frmDesign.txtFontSize.Enabled = close;
            this.frmDesign.btnImage.Visible = close;

            this.frmDesign.txtImage.Enabled = !close;
            this.frmDesign.lblImage.Visible = !close;

            if (close == false)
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

            return;
        }

        #region IDesignControl Members

        /// <summary>
        /// The explicit interface members forward straight to Control's own geometry properties.
        /// </summary>
        int IDesignControl.Top
        {
            get
            {
                return base.Top;
            }
            set
            {
                base.Top = value;
            }
        }

        int IDesignControl.Left
        {
            get
            {
                return base.Left;
            }
            set
            {
                base.Left = value;
            }
        }

        int IDesignControl.Width
        {
            get
            {
                return base.Width;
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
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        #endregion
    }
}
