/*
 * Wraps the Windows Forms color picker in a disposable class: Show runs the modal dialog and
 * returns its result as an int, and Color reads or presets the chosen color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DesktopOnly
{
    public class ColorDialog : IDisposable
    {
        System.Windows.Forms.ColorDialog c;

        public ColorDialog()
        {
            c=new System.Windows.Forms.ColorDialog();
        }

        public int Show()
        {
            // The DialogResult enum is cast to its underlying number, so callers compare integer
            // codes instead of enum values.
            return (int)c.ShowDialog();
        }

        public Color Color
        {
            get { return c.Color; }
            set { c.Color=value; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (c!=null) c.Dispose();
        }

        #endregion
    }
}
