using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	public class IdeTests
	{
		[Fact]
		public void NewProjectHasTheGlobalsAndAppStartSubs()
		{
			// Constructed as Main does, without showing it: Form1_Load and its registration check do not run.
			Form1 form1 = BasicProgram.Form1;
			form1.Invoke(new MethodInvoker(delegate { BasicProgram.Call("NewFile"); }));
			CCodePage page = (CCodePage)form1.htCodePages["main"];
			Assert.Same(page, form1.currentPage);
			Assert.Contains("Sub Globals\n", page.Text);
			Assert.Contains("Sub App_Start\n\tForm1.Show\nEnd Sub", page.Text);
		}
	}
}
