/*
 * Stands in for a button on the design surface. It paints a filled, outlined box with its text
 * centered and saves or restores itself as an "addbutton(...)@" entry that includes text, colors,
 * flags and font size. Mouse and key input go to frmDesign, and the mouse routines update this
 * control's drag fields by reference. OnPaint draws with brushes that ChangeProperties syncs from
 * BackColor and ForeColor, so that call must follow any color change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
    public class CDesignButton : Panel, IDesignControl
    {
        private frmDesign frmDesign;
        private Font fontVal;
        private String nameVal;
        private frmDesign.MouseMode mouseMode;
        private bool mouseDown=false;
        private bool mouseMove=false;
        private int px=0;
        private int py=0;
        /// <summary>
        /// The brush and BackColor start with the same ARGB value, so painting matches before
        /// ChangeProperties first runs.
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.FromArgb(unchecked((int)0xffd4d0c8)));
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        private Pen pen = new Pen(Color.Black);
        bool enabledVal = true, visibleVal = true;

        /// <summary>
        /// Used for new and copied buttons. It builds a bold font from frmDesign.font's name and
        /// the form's Control font size, and sets a 75 by 23 size.
        /// </summary>
        public CDesignButton(frmDesign frmDesign)
        {
            this.font = new Font(frmDesign.font.Name, ((Control)frmDesign).Font.Size, FontStyle.Bold);
            this.Size = new Size(75, 23);
            this.BackColor = Color.FromArgb(unchecked((int)0xffd4d0c8));
            this.frmDesign = frmDesign;
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            this.Tag = ControlsID.DesignButton;
        }

        /// <summary>
        /// Used by FromString; it sets no font, size or colors, so FromString must assign them
        /// before the control paints.
        /// </summary>
        public CDesignButton(frmDesign frmDesign,string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            this.Tag = ControlsID.DesignButton;
        }

        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            frmDesign.ActiveControl = this;
            // frmDesign reads and updates px, py, mouseMode and mouseDown through the references.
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
            // Colors are saved as separate R, G and B components, so alpha is not kept. The flags
            // and font size are formatted with CRunner.cul.
            string str = "addbutton(" + frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul),true,false) + frmDesign.Psik(name,true,false) +
                frmDesign.Psik(Left,true) + frmDesign.Psik(Top,true) + frmDesign.Psik(Width,true) + frmDesign.Psik(Height,true) +
                frmDesign.Psik(Text, true, true) + frmDesign.Psik(BackColor.R, true) + frmDesign.Psik(BackColor.G,true) +
                frmDesign.Psik(BackColor.B, true) + frmDesign.Psik(ForeColor.R, true) + frmDesign.Psik(ForeColor.G, true) + 
                frmDesign.Psik(ForeColor.B, true) + frmDesign.Psik(myEnabled.ToString(CRunner.cul), true, false) + frmDesign.Psik(myVisible.ToString(CRunner.cul), true, false) + 
                frmDesign.Psik(font.Size.ToString(CRunner.cul),false,false) + ")@";
            return str;
        }

        public static void FromString(frmDesign _frmDesign, string s)
        {
            float fontsize;
            int left , top, width, height;
            string name, parentname, text;
            Color color, fontcolor;
            bool enabled, visible;
            CBuildDesigner.ButtonGetProperties(s,out parentname, out name, out left, out top, out width, out height, 
                out text, out color, out fontcolor, out enabled, out visible,out fontsize);

            CDesignButton cln = new CDesignButton(_frmDesign, name);
            cln.Left = left;
            cln.Top = top;
            cln.Width = width;
            cln.Height = height;
            cln.Text = text;
            cln.BackColor = color;
            cln.ForeColor = fontcolor;
            cln.myEnabled = enabled;
            cln.myVisible = visible;
            // The restored font is always bold, with the saved size and the designer font's name.
            cln.font = new Font(_frmDesign.font.Name, fontsize, FontStyle.Bold);
            IDesignControl c = null;
            // The first control whose lowercased name equals parentname becomes the parent.
            foreach (IDesignControl ctrl in _frmDesign.alControls)
            {
                if (ctrl.name.ToLower(CRunner.cul) == parentname)
                {
                    c = ctrl;
                    break;
                }
            }
            ((Control)c).Controls.Add(cln);
            _frmDesign.alControls.Add(cln);
            cln.ChangeProperties();
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        

        public void ChangeProperties()
        {
            // OnPaint draws with these brushes, so a new color shows only after this call.
            this.brush.Color = this.BackColor;
            this.textBrush.Color = this.ForeColor;
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(this.brush, 0, 0, this.Width, this.Height);
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            // Centers the text. A width of 75 with text 35 wide gives x = 20; a height of 23 with
            // text 15 high gives y = 4.
            SizeF size=g.MeasureString(this.Text, this.font);
            g.DrawString(base.Text, this.font, this.textBrush, (this.Width - size.Width) / 2.0f, (this.Height - size.Height) / 2.0f);
            if (pen.Color == Color.Yellow)
                frmDesign.PaintYellowPen(e, this);
            if (pen.Color == Color.Red)
                frmDesign.PaintRedPen(e, this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Key handling is left to frmDesign while a button has focus.
            frmDesign.MyKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            frmDesign.MyKeyPress(e);
        }

        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            Refresh();
        }

        public String name
        {
            set { nameVal = value; }
            get { return nameVal; }
        }

        public Font font
        {
            get
            { return fontVal; }
            set
            { fontVal = value; }
        }

        
        public Color PenColor
        {
            set { pen.Color=value; }
        }

        /// <summary>
        /// The event names offered for buttons in the designer, shared by every instance.
        /// </summary>
        protected static string[] events = new string[] { "Click","KeyPress (key)"};
        public string[] EventsName
        {
            get { return CDesignButton.events; }
        }

        public bool myEnabled
        {
            get { return enabledVal; }
            set { enabledVal = value; }
        }
        public bool myVisible
        {
            get { return visibleVal; }
            set { visibleVal = value; }
        }

        
        public void CopyControl()
        {
            // The font this constructor creates is replaced below by the original's Font object,
            // which both buttons then share.
            CDesignButton cl = new CDesignButton(frmDesign);
            cl.Left = this.Left + 10;
            cl.Top = this.Top + 10;
            cl.Text = this.Text;
            cl.name = frmDesign.NextAvailableName("Button");
            cl.Width = this.Width;
            cl.Height = this.Height;
            cl.font = this.font;
            cl.BackColor = this.BackColor;
            cl.ForeColor = this.ForeColor;
            cl.myEnabled = this.myEnabled;
            cl.myVisible = this.myVisible;
            
            cl.Parent = this.Parent;
            // The copy goes right after its parent in alControls; a missing parent gives index -1,
            // so the copy goes to index 0.
            int index=frmDesign.alControls.IndexOf(cl.Parent);
            frmDesign.alControls.Insert(index+1, cl);
            cl.BringToFront();
            cl.ChangeProperties();
        }

        /// <summary>
        /// Unlike CDesignArrayList, this leaves every property editor as it is.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
        }

        /// <summary>
        /// These explicit interface members pass straight through to the base Control geometry.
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
    }

}
