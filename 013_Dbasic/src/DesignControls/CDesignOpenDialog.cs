/*
 * Stands in for an open-file dialog on the design surface as a fixed 25×25 icon drawn from
 * SAVE.BMP. Mouse down and move go to frmDesign with this control's own drag fields passed by ref,
 * as the other design controls do. ToString writes an "addopendialog(...)@" record holding the
 * parent name, name, position and the filter kept in Text. FromString rebuilds the control through
 * CBuildDesigner.OpenDialogGetProperties and attaches it to the matching parent. While the control
 * is being edited, SpecialProperties relabels the form's text field as the filter and disables the
 * appearance inputs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
    public class CDesignOpenDialog : Panel, IDesignControl
    {

        private Font fontVal = null;
        private string nameVal;

        private frmDesign frmDesign = null;
        private frmDesign.MouseMode mouseMode;

        private Bitmap pic;

        private bool mouseDown = false;
        private bool mouseMove = false;
        private int px = 0;
        private int py = 0;
        /// <summary>
        /// Both flags start false and neither is written by ToString, so they are not saved.
        /// </summary>
        private bool enabledVal = false;
        private bool visibleVal = false;

        /// <summary>
        /// Fills the area behind the icon in black, whatever BackColor is set to.
        /// </summary>
        private SolidBrush brush2 = new System.Drawing.SolidBrush(Color.Black);
        private Pen pen = new Pen(Color.Black);

        protected static string[] events = new string[] { "None" };

        /// <summary>
        /// The default filter uses the description|pattern form of a file-dialog filter. The named
        /// constructor leaves Text for FromString to set.
        /// </summary>
        public CDesignOpenDialog(frmDesign frmDesign)
        {
            this.frmDesign = frmDesign;
            this.Text = "All Files|*.*";
            this.SharedNew();
            return;
        }

        public CDesignOpenDialog(frmDesign frmDesign, string name)
        {

            this.frmDesign = frmDesign;
            this.name = name;
            this.SharedNew();
            return;
        }

        /// <summary>
        /// Reads this.frmDesign.font, so both constructors assign the frmDesign field before
        /// calling it. This also means FromString does not need to set the font.
        /// </summary>
        void SharedNew()
        {
            this.BackColor = Color.Brown;
            this.ForeColor = Color.Black;
            this.Size = new Size(25, 25);
            this.font = this.frmDesign.font;

            this.MouseDown += new MouseEventHandler(CDesignButton_MouseDown);
            this.MouseMove += new MouseEventHandler(CDesignButton_MouseMove);
            this.MouseUp += new MouseEventHandler(CDesignButton_MouseUp);
            this.Resize += new EventHandler(CDesignButton_Resize);

            // The Bitmap constructor throws if SAVE.BMP cannot be loaded from the application
            // path.
            this.pic = new Bitmap(Path.Combine(CReturnPath.AppPath(), "SAVE.BMP"));

            this.Tag = 0; // Used To Represent this Control Type For Saving Control Is Open Dialog

            return;
        }

        /// <summary>
        /// Focus and ActiveControl are set before mMouseDown, so the form treats this as the
        /// selected control.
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

        /// <summary>
        /// Clears the drag flags and repaints so the final selection border shows.
        /// </summary>
        private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseDown = false;
            this.mouseMove = false;
            this.Refresh();
            return;
        }

        private void CDesignButton_Resize(object sender, EventArgs e)
        {
            this.Refresh();
            return;
        }

        /// <summary>
        /// Only position and filter are saved. Size is fixed, and colours and flags are not part of
        /// the record. The parent name is lower-cased to match FromString's comparison.
        /// </summary>
        public override string ToString()
        {
            string result;



            result =
                "addopendialog(" +
                this.frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) +
                this.frmDesign.Psik(this.name, true, false) +
                this.frmDesign.Psik(this.Left, true) +
                this.frmDesign.Psik(this.Top, true) +
                this.frmDesign.Psik(this.Text, false, false) +
                ")@";

            return result;
        }
        /// <summary>
        /// The parent lookup compares lower-cased names in alControls with nameParent, so the
        /// parent must be loaded first. With no match, myParent stays null and the Add call throws.
        /// </summary>
        public static void FromString(frmDesign _frmDesign, string s)
        {

            int left;
            int top;
            string text;
            string nameParent;
            string name;

            CBuildDesigner.OpenDialogGetProperties(s, out nameParent, out name, out left, out top, out text);

            CDesignOpenDialog myControl = new CDesignOpenDialog(_frmDesign, name);
            myControl.Left = left;
            myControl.Top = top;
            myControl.Text = text;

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
            myControl.ChangeProperties();

            return;
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        /// <summary>
        /// There are no brushes to sync here, so it only repaints.
        /// </summary>
        public void ChangeProperties()
        {
            this.Refresh();
            return;
        }

        /// <summary>
        /// Width and height are forced back to 25 on every paint, which undoes any resize. The
        /// bitmap is drawn at its natural size from the top-left corner.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.Width = 25;
            this.Height = 25;

            Graphics g = e.Graphics;

            g.FillRectangle(this.brush2, 0, 0, this.Width, this.Height);
            g.DrawImage(this.pic, 0, 0);
            // The border is drawn only when the pen is red or yellow. Yellow also adds the form's
            // overlay, and red gets no extra overlay.
            if (this.pen.Color == Color.Red || this.pen.Color == Color.Yellow)
            {
                g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
            if (this.pen.Color == Color.Yellow)
            {
                this.frmDesign.PaintYellowPen(e, this);
            }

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
                return CDesignOpenDialog.events;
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
        /// Only position, filter, name, size and font are copied. The copy is offset by 10,10 and
        /// inserted after its parent's entry in alControls, or at index 0 if IndexOf returns -1.
        /// </summary>
        public void CopyControl()
        {
            CDesignOpenDialog temp = new CDesignOpenDialog(this.frmDesign);

            temp.Left = this.Left + 10;
            temp.Top = this.Top + 10;
            temp.Text = this.Text;
            temp.name = this.frmDesign.NextAvailableName("OpenDialog");
            temp.Width = this.Width;
            temp.Height = this.Height;
            temp.font = this.font;

            temp.Parent = this.Parent;

            int index = this.frmDesign.alControls.IndexOf(temp.Parent);
            this.frmDesign.alControls.Insert(index + 1, temp);

            temp.BringToFront();

            temp.ChangeProperties();
            return;
        }

        /// <summary>
        /// While the control is being edited (close false), the colour, font, enable and visible
        /// inputs are disabled and the text field is labelled "Filter:". Passing close true
        /// re-enables them and restores the "Text:" label.
        /// </summary>
        public void SpecialProperties(bool close, bool save)
        {

            this.frmDesign.txtFontColor.Enabled = close;
            this.frmDesign.txtFontSize.Enabled = close;
            this.frmDesign.chkEnable.Enabled = close;
            this.frmDesign.chkVisible.Enabled = close;
            this.frmDesign.txtColor.Enabled = close;

            if (close == false)
            {
                this.frmDesign.lblText.Text = "Filter:";
            }
            else
            {
                this.frmDesign.lblText.Text = "Text:";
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
