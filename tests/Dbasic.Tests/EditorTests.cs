using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	public class EditorTests
	{
		[Fact]
		public void CodePageColoursKeywordsFromTheLanguageFile()
		{
			Bitmap bitmap = new Bitmap(300, 60);
			BasicProgram.Form1.Invoke(new MethodInvoker(delegate
			{
				// A page as Form1 makes it: it loads B4P.xml from the program's folder.
				BasicProgram.Call("NewFile");
				CCodePage page = BasicProgram.Form1.currentPage;
				page.Text = "total Msgbox";
				page.textBox1.LineNumberMarginVisible = false;
				page.textBox1.Size = new Size(300, 60);
				page.textBox1.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 60));
			}));
			// The plain word is drawn in black, the keyword after it in blue.
			int lastBlack = -1, firstBlue = int.MaxValue;
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
				{
					Color c = bitmap.GetPixel(x, y);
					if (c.R < 80 && c.G < 80 && c.B < 80)
						lastBlack = x;
					else if (c.B > 150 && c.R < 100 && c.G < 100 && x < firstBlue)
						firstBlue = x;
				}
			Assert.True(lastBlack > 0);
			Assert.True(firstBlue < bitmap.Width);
			Assert.True(lastBlack < firstBlue);
		}
	}
}
