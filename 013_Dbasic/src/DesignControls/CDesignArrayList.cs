/*
 * Draws a boxed placeholder for an array list on the design surface and saves or restores it as an
 * "addarraylist(...)@" text entry. Only its name and geometry are saved. Mouse handling is passed
 * to frmDesign, which reads and updates this control's drag fields by reference. ChangeProperties
 * must run after a color change, because OnPaint draws with brushes that ChangeProperties syncs
 * from BackColor and ForeColor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
namespace Dbasic.DesignControls
{
    public class CDesignArrayList : Panel, IDesignControl
    {
        private frmDesign frmDesign;
        private Font fontVal;
        private String nameVal;
        bool enabledVal = true, visibleVal = true;
        /// <summary>
        /// The frmDesign mouse routines update mouseMode, mouseDown, mouseMove, px and py by
        /// reference, so drag state persists between events.
        /// </summary>
        private frmDesign.MouseMode mouseMode;
        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        private SolidBrush brush = new SolidBrush(Color.WhiteSmoke);
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// The pen draws the outline, and its color, set through PenColor, chooses which highlight
        /// frmDesign paints.
        /// </summary>
        private Pen pen = new Pen(Color.Black);
        public CDesignArrayList(frmDesign frmDesign)
        {
            this.frmDesign = frmDesign;
            SharedNew();
        }
        public CDesignArrayList(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            SharedNew();
        }

        /// <summary>
        /// Both constructors share this setup. It sets the font from frmDesign.font and a default
        /// size of 80 by 25, and stores ControlsID.DesignButton in Tag.
        /// </summary>
        private void SharedNew()
        {
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            base.Text = "";
            this.font = frmDesign.font;
            this.Size = new Size(80, 25);
            this.BackColor = Color.WhiteSmoke;
            this.Tag = ControlsID.DesignButton;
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
            // Clears the flags that the frmDesign routines set by reference, so the next press
            // starts a fresh gesture.
            mouseDown = false;
            mouseMove = false;
        }

        public override string ToString()
        {
            // Saves the lowercased parent name, the name, Left, Top, Width and Height. It saves no
            // colors, font or flags, and FromString reads the same fields back.
            string str = "addarraylist(" + frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul),true,false) + frmDesign.Psik(name,true,false) +
                frmDesign.Psik(Left,true) + frmDesign.Psik(Top,true) + frmDesign.Psik(Width,true) + frmDesign.Psik(Height,false) + ")@";
            return str;
        }

        public static void FromString(frmDesign _frmDesign, string s)
        {
            int left, top, width, height;
            string name, parentname;
            CBuildDesigner.ArrayListGetProperties(s, out parentname, out name, out left, out top, out width, out height);

            CDesignArrayList cln = new CDesignArrayList(_frmDesign, name);
            cln.Left = left;
            cln.Top = top;
            cln.Width = width;
            cln.Height = height;
            // The saved text holds no font size, so a restored control always uses 9.
            cln.font = new Font(_frmDesign.font.Name, 9f, _frmDesign.font.Style);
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
        /// Left empty so the default background is not drawn; OnPaint fills the whole client area
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }      

        public void ChangeProperties()
        {
            // Copies the current colors into the brushes OnPaint uses; without this call a color
            // change does not show.
            this.brush.Color = this.BackColor;
            this.textBrush.Color = this.ForeColor;
            this.Update();
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(this.brush, 0, 0, this.Width, this.Height);
            // Width - 1 and Height - 1 keep the right and bottom edges of the outline inside the
            // client area.
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            g.DrawString(this.name, this.font, this.textBrush, 5, 5);
            if (pen.Color == Color.Yellow)
                frmDesign.PaintYellowPen(e, this);
            if (pen.Color == Color.Red)
                frmDesign.PaintRedPen(e, this);
        }

        /// <summary>
        /// Key events are swallowed here, whereas CDesignButton passes them to frmDesign.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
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

        public Color PenColor
        {
            set { pen.Color = value; }
        }

        public Font font
        {
            get { return fontVal; }
            set { fontVal = value; }
        }

        private static string[] events = new string[]{ "None"};
        public string[] EventsName
        {
            // Every caller gets the same static array instance.
            get { return CDesignArrayList.events; }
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
            CDesignArrayList cl = new CDesignArrayList(frmDesign);
            cl.Left = this.Left + 10;
            cl.Top = this.Top + 10;
            cl.name = frmDesign.NextAvailableName("ArrayList");
            cl.Width = this.Width;
            cl.Height = this.Height;
            // The copy shares the same Font object rather than a new one.
            cl.font = this.font;
            cl.BackColor = this.BackColor;
            cl.ForeColor = this.ForeColor;
            cl.myEnabled = this.myEnabled;
            cl.myVisible = this.myVisible;

            cl.Parent = this.Parent;
            // The copy goes right after its parent in alControls. If the parent is not in the
            // list, IndexOf returns -1 and the copy goes to index 0.
            int index = frmDesign.alControls.IndexOf(cl.Parent);
            frmDesign.alControls.Insert(index + 1, cl);
            cl.BringToFront();
            cl.ChangeProperties();
        }

        public void SpecialProperties(bool close, bool save)
        {
            // With close false, the editors for properties that ToString does not save are greyed
            // out.
            frmDesign.txtText.Enabled = close;
            frmDesign.txtColor.Enabled = close;
            frmDesign.txtFontColor.Enabled = close;
            frmDesign.txtFontSize.Enabled = close;
            frmDesign.chkEnable.Enabled = close;
            frmDesign.chkVisible.Enabled = close;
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
