/*
 * A design-time panel that is added directly to the form's Controls and saved with the form's own
 * name as its parent, so other design controls can be hosted inside it. Its border pen normally
 * tracks BackColor, so the border is invisible. PenColor switches it to yellow or red to show
 * selection, and OnPaint then adds the form's matching overlay. Mouse down and move are forwarded
 * to frmDesign with this panel's own drag fields passed by ref. ToString and FromString write and
 * read an "addpanel(...)@" record holding geometry, background colour and the enabled and visible
 * flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignPanel : Panel, IDesignControl
    {

        private Font fontVal = null;
        private string nameVal;

        private frmDesign frmDesign = null;
        private frmDesign.MouseMode mouseMode;


        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        private bool enabledVal = true;
        private bool visibleVal = true;

        /// <summary>
        /// Fills the panel. ChangeProperties copies BackColor into it.
        /// </summary>
        private SolidBrush brush = new System.Drawing.SolidBrush(Color.White);
        /// <summary>
        /// Starts blue, but the plain constructor and every paint that is not a selection reset it
        /// to BackColor.
        /// </summary>
        private Pen pen = new Pen(Color.Blue);

        /// <summary>
        /// Lists the event names offered for a panel, each taking x and y arguments.
        /// </summary>
        protected static string[] events = new string[] { "MouseDown (x,y)", "MouseMove (x,y)", "MouseUp (x,y)" };

        /// <summary>
        /// Nothing in these files sets this to true, so OnPaint takes the solid-fill branch.
        /// </summary>
        private bool blnTransparent = false;

        /// <summary>
        /// Creates an 80×80 white panel. Its border colour equals the background, so no border
        /// shows until selection.
        /// </summary>
        public CDesignPanel(frmDesign frmDesign)
        {
            this.Text = "";
            this.font = frmDesign.font;
            this.Size = new Size(80, 80);
            this.BackColor = Color.White;
            this.pen.Color = this.BackColor;

            this.frmDesign = frmDesign;

            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            this.Tag = 2; // Used To Represent this Control Type For Saving Control Is Panel 
            return;
        }

        /// <summary>
        /// Used by FromString. It sets no size or colour, and the pen stays blue until OnPaint or
        /// ChangeProperties resets it.
        /// </summary>
        public CDesignPanel(frmDesign frmDesign, string name)
        {
            this.Text = "";
            this.name = name;
            this.font = frmDesign.font;
            this.frmDesign = frmDesign;


            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            this.Tag = 2; // Used To Represent this Control Type For Saving Control Is Panel 
            return;
        }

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

        /// <summary>
        /// Clears the drag flags and repaints so the panel shows its final state.
        /// </summary>
        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDown = false;
            this.mouseMove = false;
            this.Refresh();
            return;
        }

        /// <summary>
        /// The parent written is the form's own name, lower-cased. Width and height are both saved,
        /// unlike the up-down control, whose height comes from its font.
        /// </summary>
        public override string ToString()
        {
            string result;



            result =
                "addpanel(" +
                this.frmDesign.Psik(this.frmDesign.name.ToLower(CRunner.cul), true, false) +
                this.frmDesign.Psik(this.name, true, false) +
                this.frmDesign.Psik(this.Left, true) +
                this.frmDesign.Psik(this.Top, true) +
                this.frmDesign.Psik(this.Width, true) +
                this.frmDesign.Psik(this.Height, true) +
                this.frmDesign.Psik(this.BackColor.R, true) +
                this.frmDesign.Psik(this.BackColor.G, true) +
                this.frmDesign.Psik(this.BackColor.B, true) +
                this.frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false) +
                this.frmDesign.Psik(this.myVisible.ToString(CRunner.cul), false, false) +
                ")@";

            return result;
        }

        /// <summary>
        /// The panel is added straight to the form's Controls, with no parent lookup. The
        /// nameParent value read from the record is not used here.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {

            int left;
            int top;
            int width;
            int height;


            string nameParent;
            string name;
            Color colorBackColor;
            bool blnEnabled;
            bool blnVisible;

            CBuildDesigner.PanelGetProperties(s, out nameParent, out name, out left, out top, out width, out height, out colorBackColor, out blnEnabled, out blnVisible);

            CDesignPanel myPanel = new CDesignPanel(_frmDesign, name);
            myPanel.Left = left;
            myPanel.Top = top;
            myPanel.Width = width;
            myPanel.Height = height;
            myPanel.BackColor = colorBackColor;
            myPanel.myEnabled = blnEnabled;
            myPanel.myVisible = blnVisible;

            _frmDesign.Controls.Add(myPanel);
            _frmDesign.alControls.Add(myPanel);
            myPanel.ChangeProperties();
            return;
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        /// <summary>
        /// Keeps a yellow or red selection colour. Otherwise the border follows BackColor so it
        /// blends into the fill.
        /// </summary>
        public void ChangeProperties()
        {
            this.brush.Color = this.BackColor;
            if (pen.Color != Color.Yellow && pen.Color != Color.Red)
            {
                this.pen.Color = this.BackColor;
            }
            this.Refresh();
            return;
        }
        /// <summary>
        /// Repeats the same check as ChangeProperties, so a BackColor change hides the border on
        /// the next paint even without ChangeProperties.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;


            if (pen.Color != Color.Red && pen.Color != Color.Yellow)
            {
                this.pen.Color = this.BackColor;
            }
            if (blnTransparent == true)
            {
                // Copies the part of the form's background image at the panel's Left/Top offset,
                // so the panel shows what lies behind it.
                g.DrawImage(this.frmDesign.bgdImage, new Rectangle(0, 0, this.Width, this.Height), this.Left, this.Top, this.Width, this.Height, GraphicsUnit.Pixel, new System.Drawing.Imaging.ImageAttributes());
            }
            else
            {
                g.FillRectangle(this.brush, 0, 0, this.Width, this.Height);
            }
            g.DrawRectangle(this.pen, 0, 0, this.Width - 1, this.Height - 1);
            if (this.pen.Color == Color.Yellow)
            {
                this.frmDesign.PaintYellowPen(e, this);
            }
            // A red pen calls PaintRedPen. The up-down control calls PaintRedPenOnlyWidth instead.
            if (this.pen.Color == Color.Red)
            {
                this.frmDesign.PaintRedPen(e, this);
            }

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

        public Color PenColor
        {

            set
            {
                this.pen.Color = value;
                return;
            }
        }

        public string[] EventsName
        {
            get
            {
                return CDesignPanel.events;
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
        /// The copy goes to the fixed position 120,120 rather than an offset from the original. It
        /// is inserted after its parent's entry in alControls, or at index 0 when IndexOf returns
        /// -1. BringToFront puts it above its siblings.
        /// </summary>
        public void CopyControl()
        {
            CDesignPanel temp = new CDesignPanel(this.frmDesign);

            temp.Left = 120;
            temp.Top = 120;
            temp.Text = this.Text;
            temp.name = this.frmDesign.NextAvailableName("Panel");
            temp.Width = this.Width;
            temp.Height = this.Height;
            temp.font = this.font;

            temp.BackColor = this.BackColor;
            temp.ForeColor = this.ForeColor;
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
        /// Disables the text and font inputs while the panel is being edited (close false) and
        /// re-enables them when close is true.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            this.frmDesign.txtText.Enabled = close;
            this.frmDesign.txtFontColor.Enabled = close;
            this.frmDesign.txtFontSize.Enabled = close;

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
