/*
 * Stands in for a save-file dialog on the form designer as a fixed 25 by 25 icon loaded from
 * SAVE.BMP. Its Text holds the dialog's filter string, and ToString saves only the parent, name,
 * position and that filter. FromString reads such a line back through CBuildDesigner and hooks the
 * new control under the parent whose lowercased name matches. Mouse input goes to the shared
 * frmDesign with this control's drag fields passed by reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignSaveDialog : System.Windows.Forms.Panel, IDesignControl
    {
        /// <summary>
        /// A single "None" entry, shared by every instance through EventsName.
        /// </summary>
        protected static string[] events = new string[] { "None" };
        private string nameVal;
        private Font fontVal;
        private frmDesign frmDesign;
        private frmDesign.MouseMode mouseMode;
        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        /// <summary>
        /// Both start false; FromString and CopyControl never set them and ToString does not save
        /// them.
        /// </summary>
        private bool enabledVal = false;
        private bool visibleVal = false;

        private SolidBrush brush2 = new SolidBrush(Color.Black);
        private Pen pen = new Pen(Color.Black);
        /// <summary>
        /// Loaded separately for each instance in SharedNew and drawn at the top-left corner in
        /// OnPaint.
        /// </summary>
        private Bitmap pic;

        /// <summary>
        /// The default filter uses the pipe-separated description|pattern form of Windows Forms
        /// file dialogs; the named constructor leaves Text for FromString to set.
        /// </summary>
        public CDesignSaveDialog(frmDesign frmDesign)
        {
            this.frmDesign = frmDesign;
            this.Text = "All Files|*.*";
            SharedNew();
        }
        public CDesignSaveDialog(frmDesign frmDesign, string name)
        {
            this.frmDesign = frmDesign;
            this.name = name;
            SharedNew();
        }
        /// <summary>
        /// Setup shared by both constructors, and frmDesign must be assigned first because the font
        /// comes from it. The bitmap path is built on the application folder, and the Bitmap
        /// constructor throws if the file cannot be opened.
        /// </summary>
        private void SharedNew()
        {
            BackColor = System.Drawing.Color.Brown;
            ForeColor = System.Drawing.Color.Black;
            this.Size = new System.Drawing.Size(25, 25);
            this.font = frmDesign.font;
            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);
            pic = new Bitmap(System.IO.Path.Combine(CReturnPath.AppPath(), "SAVE.BMP"));
            this.Tag = 0;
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

        /// <summary>
        /// Unlike the radio and table controls, this one also repaints on mouse up.
        /// </summary>
        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
            mouseMove = false;
            this.Refresh();
        }

        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }
        /// <summary>
        /// Five fields: parent name lowercased, name, left, top and filter. Size, colors and flags
        /// are not written, because OnPaint forces the size back to 25 by 25 and SharedNew sets
        /// fixed colors.
        /// </summary>
        public override string ToString()
        {
            string s;
            s = "addsavedialog(";
            s += frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul), true, false);
            s += frmDesign.Psik(this.name, true, false);
            s += frmDesign.Psik(this.Left, true);
            s += frmDesign.Psik(this.Top, true);
            s += frmDesign.Psik(this.Text, false, false);
            s += ")@";
            return s;
        }

        /// <summary>
        /// Reads the five fields in the order ToString writes them. The parent must already be in
        /// alControls, and the first lowercased name match wins. ChangeProperties only repaints
        /// here.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {

            CBuildDesigner.SaveDialogGetProperties(s, out string parent, out string name, out int left, out int top, out string sp);
            CDesignSaveDialog p = new CDesignSaveDialog(_frmDesign, name);
            p.Left = left;
            p.Top = top;
            p.Text = sp;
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
        public void ChangeProperties()
        {
            this.Refresh();
        }
        /// <summary>
        /// Width and Height are reset on every paint, so any resize from the designer is undone at
        /// the next repaint. The black fill covers whatever the bitmap leaves bare, because
        /// OnPaintBackground is suppressed. Only the yellow pen adds the designer marker; red draws
        /// just the border.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            this.Width = 25;
            this.Height = 25;
            Graphics g = e.Graphics;
            g.FillRectangle(brush2, 0, 0, Width, Height);
            g.DrawImage(pic, 0, 0);
            if (pen.Color == System.Drawing.Color.Red || pen.Color == System.Drawing.Color.Yellow)
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            if (pen.Color == System.Drawing.Color.Yellow)
                frmDesign.PaintYellowPen(e, this);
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
        /// The copy is offset by 10 pixels, gets the next free "SaveDialog" name and keeps the same
        /// filter and Font instance. It is inserted after the parent's entry in alControls, or at
        /// the front if the parent isn't listed.
        /// </summary>
        public void CopyControl()
        {
            CDesignSaveDialog p = new CDesignSaveDialog(this.frmDesign);
            p.Left = this.Left + 10;
            p.Top = this.Top + 10;
            p.Text = this.Text;
            p.name = frmDesign.NextAvailableName("SaveDialog");
            p.Width = this.Width;
            p.Height = this.Height;
            p.font = this.font;
            p.Parent = this.Parent;
            int idx = frmDesign.alControls.IndexOf(p.Parent);
            frmDesign.alControls.Insert(idx + 1, p);
            p.BringToFront();
            p.ChangeProperties();
        }
        /// <summary>
        /// Opening the property panel (close false) disables the font color, font size, enable,
        /// visible and color fields and relabels the text field "Filter:". Closing re-enables them
        /// and restores "Text:". save is not used here.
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
                frmDesign.lblText.Text = "Filter:";
            }
            else
            {
                frmDesign.lblText.Text = "Text:";
            }
        }
    }
}
