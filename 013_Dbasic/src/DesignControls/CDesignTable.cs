/*
 * Shows a table on the form designer as a bordered panel labelled with its own name, and writes
 * and reads it as an addtable line of the designer's save format. ToString emits the parent, name,
 * geometry, colors, flags and font size. FromString parses the same fields through CBuildDesigner,
 * builds the control with a bold font and attaches it under the parent found by lowercased name.
 * Mouse input goes to frmDesign with this control's drag fields passed by reference, while key
 * input is swallowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Dbasic.DesignControls
{
    public class CDesignTable : System.Windows.Forms.Panel, IDesignControl
    {
        /// <summary>
        /// The one event, with its arguments in parentheses; EventsName returns this static array,
        /// so every instance shares it.
        /// </summary>
        private static string[] events = new string[] { "SelectionChanged (ColName, Row)" };
        private Font fontVal;
        private string nameVal;
        private frmDesign frmDesign;
        private frmDesign.MouseMode mouseMode;
        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        /// <summary>
        /// Design-time flags are kept only here and written to the saved line; the panel's own
        /// Enabled and Visible are never changed.
        /// </summary>
        private bool enabledVal = true;
        private bool visibleVal = true;

        /// <summary>
        /// Matches the WhiteSmoke BackColor set in SharedNew, so a new table paints correctly
        /// before ChangeProperties runs.
        /// </summary>
        private SolidBrush brush = new SolidBrush(Color.WhiteSmoke);
        private SolidBrush textBrush = new SolidBrush(Color.Black);
        private Pen pen = new Pen(Color.Black);
        /// <summary>
        /// For a newly placed table; SharedNew gives it the designer font, an 80 by 80 size and a
        /// WhiteSmoke background.
        /// </summary>
        public CDesignTable(frmDesign frmDesign)
        {
            this.frmDesign = frmDesign;
            SharedNew();
        }
        /// <summary>
        /// For loading: the name is set before SharedNew, which leaves it alone, and FromString
        /// then overrides geometry, colors and font.
        /// </summary>
        public CDesignTable(frmDesign frmDesign, string name)
        {
            this.name = name;
            this.frmDesign = frmDesign;
            SharedNew();
        }
        /// <summary>
        /// frmDesign must be assigned before this runs, because the font comes from it. Text is
        /// cleared because OnPaint draws the name, not Text.
        /// </summary>
        private void SharedNew()
        {
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            Text = "";
            this.font = frmDesign.font;
            this.Size = new System.Drawing.Size(80, 80);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Tag = 2;
        }

        private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
        {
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
            mouseDown = false;
            mouseMove = false;
        }
        /// <summary>
        /// Same field order as the radio line without the checked flag, and FromString's out
        /// parameters follow it. The text slot always gets an empty string rather than Text.
        /// </summary>
        public override string ToString()
        {
            string s;
            s = "addtable(";
            s += frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false);
            s += frmDesign.Psik(name, true, false);
            s += frmDesign.Psik(this.Left, true);
            s += frmDesign.Psik(this.Top, true);
            s += frmDesign.Psik(this.Width, true);
            s += frmDesign.Psik(this.Height, true);
            s += frmDesign.Psik("", true, true);
            s += frmDesign.Psik(this.BackColor.R, true);
            s += frmDesign.Psik(this.BackColor.G, true);
            s += frmDesign.Psik(this.BackColor.B, true);
            s += frmDesign.Psik(this.ForeColor.R, true);
            s += frmDesign.Psik(this.ForeColor.G, true);
            s += frmDesign.Psik(this.ForeColor.B, true);
            s += frmDesign.Psik(myEnabled.ToString(CRunner.cul), true, false);
            s += frmDesign.Psik(myVisible.ToString(CRunner.cul), true, false);
            s += frmDesign.Psik(this.font.Size.ToString(CRunner.cul), false, false);
            s += ")@";
            return s;
        }


        /// <summary>
        /// The font is always bold at the saved size with the designer font's name, whatever the
        /// designer font's style. The parent must already be in alControls, and the first
        /// lowercased name match wins. ChangeProperties runs last so the brushes take the loaded
        /// colors.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {

            CBuildDesigner.TableGetProperties(s, out string parent, out string name, out int left, out int top, out int width, out int height, out string text, out Color back, out Color fore, out bool enabled, out bool visible, out float size);
            CDesignTable p = new CDesignTable(_frmDesign, name);
            p.Left = left;
            p.Top = top;
            p.Width = width;
            p.Height = height;
            p.Text = text;
            p.BackColor = back;
            p.ForeColor = fore;
            p.myEnabled = enabled;
            p.myVisible = visible;
            p.font = new Font(_frmDesign.font.Name, size, FontStyle.Bold);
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
            _frmDesign.alControls.Add(p);
            p.ChangeProperties();
        }
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
        }
        /// <summary>
        /// Update first paints any pending invalidated area, then Refresh invalidates and repaints
        /// at once with the new brush colors.
        /// </summary>
        public void ChangeProperties()
        {
            brush.Color = this.BackColor;
            textBrush.Color = this.ForeColor;
            Update();
            this.Refresh();
        }
        /// <summary>
        /// Unlike the radio, the border is always drawn, so an unselected table shows a black
        /// outline and selection only recolors it. The control's name at (5, 5) is its only
        /// content.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(brush, 0, 0, Width, Height);
            g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            g.DrawString(name, font, textBrush, 5, 5);

            if (pen.Color == System.Drawing.Color.Yellow) 
                frmDesign.PaintYellowPen(e, this);
            if (pen.Color == System.Drawing.Color.Red) 
                frmDesign.PaintRedPen(e, this);
        }

        /// <summary>
        /// The base method is not called, so keys are neither passed to frmDesign nor raise
        /// KeyDown. OnKeyPress below does the same for KeyPress.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
        }
        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }
        public string name { get { return nameVal; } set { nameVal = value; } }
        public Color PenColor { set { pen.Color = value; } }
        public Font font { get { return fontVal; } set { fontVal = value; } }
        public string[] EventsName { get { return events; } }
        int IDesignControl.Top { get { return this.Top; } set { this.Top = value; } }
        int IDesignControl.Left { get { return this.Left; } set { this.Left = value; } }
        int IDesignControl.Width { get { return this.Width; } set { this.Width = value; } }
        int IDesignControl.Height { get { return this.Height; } set { this.Height = value; } }




        public bool myEnabled { get { return enabledVal; } set { enabledVal = value; } }
        public bool myVisible { get { return visibleVal; } set { visibleVal = value; } }
        /// <summary>
        /// The copy is offset by 10 pixels, gets the next free "Table" name and shares this Font
        /// instance. Text is not copied, since SharedNew cleared it. The copy is inserted after the
        /// parent's entry in alControls, or at the front if the parent isn't listed.
        /// </summary>
        public void CopyControl()
        {
            CDesignTable p = new CDesignTable(this.frmDesign);
            p.Left = this.Left + 10;
            p.Top = this.Top + 10;
            p.name = frmDesign.NextAvailableName("Table");
            p.Width = this.Width;
            p.Height = this.Height;
            p.font = this.font;
            p.BackColor = this.BackColor;
            p.ForeColor = this.ForeColor;
            p.myEnabled = this.myEnabled;
            p.myVisible = this.myVisible;
            p.Parent = this.Parent;
            int idx = frmDesign.alControls.IndexOf(p.Parent);
            frmDesign.alControls.Insert(idx + 1, p);
            p.BringToFront();
            p.ChangeProperties();
        }
        /// <summary>
        /// While the property panel is open (close false) the text field is disabled, and closing
        /// re-enables it; save is not used.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {
            frmDesign.txtText.Enabled = close;
        }
    }
}
