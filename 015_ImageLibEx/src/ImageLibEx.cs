/*
 * Reports a constant version number, saves bitmaps as BMP, and privately locks a bitmap's pixels
 * as 24-bit RGB, copies them into a byte array and zeroes a leading run of that array.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ImageLibEx
{
    public class ImageLibEx
    {
        public double DLLVersion
        {
            get { return 0.1; }
        }
        /// <summary>
        /// The format is always BMP, whatever extension the file name has.
        /// </summary>
        public void SaveImage(Bitmap Image, string FileName)
        {
            Image.Save(FileName, ImageFormat.Bmp);
        }
        private void RotateImage(Bitmap Image)
        {
            BitmapData BmpData = null;
            try
            {
                // Requesting 24bppRgb gives three bytes per pixel, which the ImageSize count
                // relies on.
                BmpData = Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                IntPtr Scn = BmpData.Scan0;
                // Stride can exceed Width * 3 because each locked row is padded to a multiple of
                // four bytes.
                MessageBox.Show(BmpData.Stride.ToString(), (BmpData.Width * 3).ToString());
                
                int ImageSize = Image.Width * Image.Height * 3;
                byte[] Values = new byte[ImageSize];
                
                System.Runtime.InteropServices.Marshal.Copy(Scn, Values, 0, ImageSize);
                
                // The bound is fractional: for Width 10 the loop runs while I < 135, zeroing
                // indices 0 to 134.
                for (int I = 0; I < Image.Width * 13.5; I++)
                {
                    Values[I] = 0;
                }
                
                Image.UnlockBits(BmpData); 
            }
            catch (Exception ae)
            {
                MessageBox.Show(ae.ToString());
                Image.UnlockBits(BmpData);
            }
        }
    }
}
