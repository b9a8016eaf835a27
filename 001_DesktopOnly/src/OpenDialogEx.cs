/*
 * Wraps the Windows Forms open-file dialog in a disposable class that passes its filter, start
 * folder, title, file name and multi-select settings straight through to the inner dialog. Set
 * these properties before Show, then read File or GetFiles afterwards. A small helper class also
 * merges an alpha value into a color as one ARGB integer.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace DesktopOnly
{
    public class OpenDialogEx : IDisposable
    {
        OpenFileDialog ofd;

        public OpenDialogEx()
        {
            ofd=new OpenFileDialog();
        }

        public int Show()
        {
            return (int)ofd.ShowDialog();
        }

        public string File
        {
            get { return ofd.FileName; }
            set { ofd.FileName=value; }
        }

        /// <summary>
        /// Returns the path of every selected file, so with MultiSelect on this can hold several
        /// entries where File gives only the first.
        /// </summary>
        public string[] GetFiles()
        {
            return ofd.FileNames;
        }

        public string Filter
        {
            get { return ofd.Filter; }
            set { ofd.Filter=value; }
        }

        public string InitialDirectory
        {
            get { return ofd.InitialDirectory; }
            set { ofd.InitialDirectory=value; }
        }

        public string Title
        {
            get { return ofd.Title; }
            set { ofd.Title=value; }
        }

        public bool MultiSelect
        {
            get { return ofd.Multiselect; }
            set { ofd.Multiselect=value; } 
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (ofd!=null) ofd.Dispose();
        }

        #endregion
    }

    public class ColorEx
    {
        public ColorEx() { }
        /// <summary>
        /// Keeps the RGB channels of Color, replaces its alpha with Alpha and packs the result into
        /// a 32-bit ARGB int; Color.FromArgb throws if Alpha is outside 0 to 255.
        /// </summary>
        public int GetColor(int Alpha,Color Color) { return Color.FromArgb(Alpha,Color).ToArgb(); }
    }
}
