/*
 * Represents a radio button on the form designer as a panel that paints its own circle, dot and
 * caption. It can be turned into one line of the designer's save format and rebuilt from such a
 * line. ToString writes an addradiobtn call ending in ")@". The static FromString reads that line
 * through CBuildDesigner, rebuilds the control, attaches it under the parent whose lowercased name
 * matches, and registers it in alControls. Mouse and key input goes to the shared frmDesign, which
 * receives this control's drag fields by reference. BackColor and ForeColor reach the drawing
 * brushes through ChangeProperties, so it has to follow any color change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignRadio : System.Windows.Forms.Panel, IDesignControl
    {
        /// <summary>
        /// EventsName returns this same static array, so every instance shares it and it must not
        /// be changed in place.
        /// </summary>
        protected static string[] events = new string[] { "Click" };
        private Font fontVal;
        private string nameVal;
        private frmDesign frmDesign;
        /// <summary>
        /// Drag state owned by this control but updated by frmDesign.mMouseDown and mMouseMove,
        /// which get these fields by reference; MouseUp clears the two flags.
        /// </summary>
        private frmDesign.MouseMode mouseMode;
        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        /// <summary>
        /// Design-time Enabled and Visible values are kept only in these fields and written to the
        /// saved line. The panel's own Enabled and Visible are never changed, so the control stays
        /// drawn and clickable in the designer.
        /// </summary>
        private bool enabledVal = true;
        private bool visibleVal = true;
        /// <summary>
        /// Drawn as the inner dot, edited through chkChecked in SpecialProperties, saved by
        /// ToString, and reset to false by CopyControl.
        /// </summary>
        private bool checkedVal = false;

        /// <summary>
        /// Fills the whole panel in OnPaint; its color is set from BackColor by the first
        /// constructor, SetBackColorToParent and ChangeProperties.
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.White);
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Selection pen set through PenColor; only red or yellow makes OnPaint draw a border and
        /// the designer's marker.
        /// </summary>
        private Pen pen = new Pen(Color.Black);
        private Pen circlePen = new Pen(System.Drawing.Color.Black);
        private SolidBrush circleBrush = new SolidBrush(System.Drawing.Color.Black);
        private SolidBrush innerCircleBrush = new SolidBrush(System.Drawing.Color.White);

        /// <summary>
        /// Constructor for a newly placed control: it takes the designer's font and background at a
        /// 75 by 25 size. The brush is synced here because OnPaintBackground is suppressed and
        /// OnPaint fills from the brush, not from BackColor.
        /// </summary>
        public CDesignRadio(frmDesign frmDesign)
        {
            font = frmDesign.font;

            this.Size = new System.Drawing.Size(75, 25);
            this.BackColor = frmDesign.BackColor;
            brush.Color = this.BackColor;
            this.frmDesign = frmDesign;
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            this.Tag = 2;
        }
        /// <summary>
        /// Constructor used by FromString: it sets only the name and handlers. Font, size, colors
        /// and brushes are left for the caller to set before ChangeProperties, and font stays null
        /// until then.
        /// </summary>
        public CDesignRadio(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            this.Tag = 2;
        }
        /// <summary>
        /// Parent must already be set; the color is copied into the brush too, since OnPaint paints
        /// from the brush.
        /// </summary>
        public void SetBackColorToParent()
        {
            this.BackColor = Parent.BackColor;
            brush.Color = this.BackColor;
        }

        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Takes focus first so later keystrokes reach OnKeyDown and OnKeyPress and through
            // them the designer.
            Focus();
            frmDesign.ActiveControl = this;
            frmDesign.mMouseDown(this, ref px, ref py, e, ref mouseMode, ref mouseDown);
        }
        private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
        {
            frmDesign.mMouseMove(this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
        }

        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag; later MouseMove calls reach mMouseMove with mouseDown false until the
            // next MouseDown.
            mouseDown = false;
            mouseMove = false;
        }
        /// <summary>
        /// Field order is parent name lowercased, name, left, top, width, height, text, back RGB,
        /// fore RGB, enabled, visible, checked, font size. The out parameters read back in
        /// FromString list the same fields in the same order, so a field added here must be added
        /// there as well.
        /// </summary>
        public override string ToString()
        {
            string s;
            s = "addradiobtn(";
            s += frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false);
            s += frmDesign.Psik(name, true, false);
            s += frmDesign.Psik(this.Left, true);
            s += frmDesign.Psik(this.Top, true);
            s += frmDesign.Psik(this.Width, true);
            s += frmDesign.Psik(this.Height, true);
            s += frmDesign.Psik(this.Text, true, true);
            s += frmDesign.Psik(this.BackColor.R, true);
            s += frmDesign.Psik(this.BackColor.G, true);
            s += frmDesign.Psik(this.BackColor.B, true);
            s += frmDesign.Psik(this.ForeColor.R, true);
            s += frmDesign.Psik(this.ForeColor.G, true);
            s += frmDesign.Psik(this.ForeColor.B, true);
            s += frmDesign.Psik(myEnabled.ToString(CRunner.cul), true, false);
            s += frmDesign.Psik(myVisible.ToString(CRunner.cul), true, false);
            s += frmDesign.Psik(checkedVal.ToString(CRunner.cul), true, false);
            s += frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false);
            s += ")@";
            return s;
        }

        /// <summary>
        /// The parent is found by lowercasing each registered name and comparing it with the parent
        /// field, and the first match wins. Because ToString lowercased that field, names that
        /// differ only in case still match. The parent has to be in alControls already. The font is
        /// rebuilt from the designer font's name and style with the saved size. ChangeProperties
        /// runs last so the brushes pick up the loaded colors.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {
            CBuildDesigner.RadioBtnGetProperties(s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color back, out Color fore, out bool enabled, out bool visible,out bool _checked,out float size);
            CDesignRadio p = new CDesignRadio(_frmDesign, name);
            p.Left = left;
            p.Top = top;
            p.Width = width;
            p.Height = height;
            p.Text = text;
            p.BackColor = back;
            p.ForeColor = fore;
            p.myEnabled = enabled;
            p.myVisible = visible;
            p.checkedVal = _checked;
            p.font = new Font(_frmDesign.font.Name, size, _frmDesign.font.Style);
            IDesignControl myParent = null;
            foreach (IDesignControl c in _frmDesign.alControls)
            {
                if (c.name.ToLower(CRunner.cul) == parent)
                {
                    myParent = c;
                    break;
                }
            }
            ((Control)myParent).Controls.Add(p);
            // Appended at the end of the list, whereas CopyControl inserts right after the
            // parent's entry.
            _frmDesign.alControls.Add(p);
            p.ChangeProperties();
        }
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
        }
        public void ChangeProperties()
        {
            brush.Color = this.BackColor;
            textBrush.Color = this.ForeColor;
            this.Refresh();
        }
        /// <summary>
        /// Worked layout for Height 25: the circle is 10 by 10 at (2, 7) with its centre at (7,
        /// 12). The checked dot is 6 by 6 at (4, 9) and has the same centre. The text starts at x
        /// 17, and with a measured height of 15 its top is (25 - 15) / 2 = 5. Integer Height / 2
        /// shifts odd heights up by half a pixel.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(brush, 0, 0, Width, Height);
            // The default black pen draws no border; only the two selection colors do.
            if (pen.Color == System.Drawing.Color.Red || pen.Color == System.Drawing.Color.Yellow)
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            SizeF sizepage = g.MeasureString(this.Text, font);
            g.FillEllipse(innerCircleBrush, 2, Height / 2 - 5, 10, 10);
            g.DrawEllipse(circlePen, 2, Height / 2 - 5, 10, 10);
            if (checkedVal) g.FillEllipse(circleBrush, 4, Height / 2 - 3, 6, 6);
            g.DrawString(Text, font, textBrush, 17, (int)(Height - sizepage.Height) / 2);

            // Markers are painted last so they sit on top of the circle and text.
            if (pen.Color == System.Drawing.Color.Yellow) 
                frmDesign.PaintYellowPen(e, this);
            if (pen.Color == System.Drawing.Color.Red) 
                frmDesign.PaintRedPen(e, this);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            frmDesign.MyKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            frmDesign.MyKeyPress(e);
        }
        /// <summary>
        /// Repaint on resize because the circle, dot and text are centred vertically on Height.
        /// </summary>
        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }
        public string name { get { return nameVal; } set { nameVal = value; } }

        public Font font { get { return fontVal; } set { fontVal = value; } }
        public Color PenColor { set { pen.Color = value; } }
        public string[] EventsName { get { return events; } }
        int IDesignControl.Top { get { return this.Top; } set { this.Top = value; } }
        int IDesignControl.Left { get { return this.Left; } set { this.Left = value; } }
        int IDesignControl.Width { get { return this.Width; } set { this.Width = value; } }
        int IDesignControl.Height { get { return this.Height; } set { this.Height = value; } }




        public bool myEnabled { get { return enabledVal; } set { enabledVal = value; } }
        public bool myVisible { get { return visibleVal; } set { visibleVal = value; } }
        /// <summary>
        /// The copy is offset 10 pixels right and down, gets the next free "RadioBtn" name and
        /// shares this Font instance, and it starts unchecked. It is inserted right after the
        /// parent's index in alControls; if the parent isn't listed, IndexOf gives -1 and the copy
        /// goes to the front.
        /// </summary>
        public void CopyControl()
        {
            CDesignRadio p = new CDesignRadio(this.frmDesign);
            p.Left = this.Left + 10;
            p.Top = this.Top + 10;
            p.Text = this.Text;
            p.name = frmDesign.NextAvailableName("RadioBtn");
            p.Width = this.Width;
            p.Height = this.Height;
            p.font = this.font;
            p.BackColor = this.BackColor;
            p.ForeColor = this.ForeColor;
            p.myEnabled = this.myEnabled;
            p.myVisible = this.myVisible;
            p.checkedVal = false;
            p.Parent = this.Parent;
            int idx = frmDesign.alControls.IndexOf(p.Parent);
            frmDesign.alControls.Insert(idx + 1, p);
            p.BringToFront();
            p.ChangeProperties();
        }
        /// <summary>
        /// With close false the checkbox is enabled and loaded from checkedVal. With save true the
        /// checkbox is first copied into checkedVal, so saving and then reloading shows the stored
        /// value. With close true the checkbox is disabled and its state is left as is.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.chkChecked.Enabled = !close;
            if (save)
                checkedVal = (frmDesign.chkChecked.Checked);
            if (!close)
                frmDesign.chkChecked.Checked = checkedVal;
        }
    }
}
