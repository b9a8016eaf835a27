/*
 * Prints plain text, taken from a string or a UTF-8 file, through a PrintDocument linked to a
 * PrintDialog, so a printer chosen in the dialog applies to the same document. PrintString and
 * PrintFile store a reader in a shared field and start printing. The PrintPage handler then pulls
 * lines from that reader one page at a time, and EndPrint closes it. The font name and size live
 * in one Font, which is rebuilt whenever either one changes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace DesktopOnly
{
    public class Printer : IDisposable
    {
        PrintDocument pd;
        PrintDialog dialog;
        Font printFont;
        TextReader fileToPrint;

        #region Constructor
        public Printer()
        {
            dialog=new PrintDialog();
            pd=new PrintDocument();
            dialog.Document=pd;
            printFont=new Font("Arial",10);

            pd.PrintPage+=new PrintPageEventHandler(pd_PrintPage);
            pd.EndPrint+=new PrintEventHandler(pd_EndPrint);

            // Only whole-document printing is offered, so the dialog's page-range and selection
            // options are turned off.
            dialog.AllowSelection=false;
            dialog.AllowSomePages=false;
        }
        #endregion

        #region Members
        public double DLLVersion { get { return 1.1; } }

        public float FontSize { 
            get { return printFont.Size; }
            // A Font's size cannot be changed after it is made, so a new Font with the same family
            // replaces the old one.
            set { printFont=new Font(printFont.Name,value); }
        }
        
        public string FontName {
            get { return printFont.Name; }
            set { printFont=new Font(value,printFont.Size); }
        }
        
        public string PrinterName {
            get { return pd.PrinterSettings.PrinterName; }
            set { pd.PrinterSettings.PrinterName=value; }
        }

        #endregion

        #region Methods
        public int ShowDialog()
        {
            return (int)dialog.ShowDialog();
        }

        public void PrintString(string String)
        {
            // The reader is kept in a field because the PrintPage handler reads from it while
            // Print runs.
            fileToPrint=new StringReader(String);
            pd.Print();
        }

        public void PrintFile(string File)
        {
            fileToPrint=new StreamReader(File,Encoding.UTF8);
            pd.Print();
        }
        #endregion
       
        #region Events
        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            float yPos = 0;
            float linesPerPage = 0;
            int count = 0;
            float x = e.MarginBounds.Left;
            float y = e.MarginBounds.Top;
            string line=null;

            // Print each line of the file.
            linesPerPage=e.MarginBounds.Height / printFont.GetHeight(e.Graphics); 
            // Example: a 930-unit margin height with a 15-unit line height gives 62, so count runs
            // from 0 to 61 on each page.
            for (count=0; count < linesPerPage; ++count)
            {
                line=fileToPrint.ReadLine();
                // At the end of the text the loop stops, and line stays null, so no further page
                // is requested.
                if (line==null) break;
                yPos = y+count*printFont.GetHeight(e.Graphics);
                e.Graphics.DrawString(line,printFont,Brushes.Black,x,yPos,new StringFormat());
            }

            // If more lines exist, print another page.
            if (line != null) e.HasMorePages = true;
        }

        void pd_EndPrint(object sender, PrintEventArgs e)
        {
            // Closing the reader here releases the file as soon as the print job ends.
            if (fileToPrint!=null) fileToPrint.Close();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (fileToPrint!=null) fileToPrint.Close();
            if (pd!=null) pd.Dispose();
            if (dialog!=null) dialog.Dispose();
        }

        #endregion
    }
}
