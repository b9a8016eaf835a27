using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dbasic.DesignControls;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>The form designer's own code, on the one Form1 of the tests, in a new project.</summary>
	public class DesignerTests
	{
		static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		static void UI(MethodInvoker action)
		{
			BasicProgram.Form1.Invoke(action);
		}

		/// <summary>On Form1's thread: a new project and the designer of a new form in its main page.</summary>
		static frmDesign NewForm()
		{
			BasicProgram.Call("NewFile");
			return new frmDesign(BasicProgram.Form1, BasicProgram.Form1.currentPage);
		}

		/// <summary>Selects a control and types its properties into the panel, as the user does.</summary>
		static void SetProperties(frmDesign d, IDesignControl c, string text, string color, string fontSize, bool visible)
		{
			d.ActiveControl = c;
			d.txtText.Text = text;
			d.txtColor.Text = color;
			d.txtFontSize.Text = fontSize;
			d.chkVisible.Checked = visible;
		}

		[Fact]
		public void FormIsSavedToDesignTextAndReadBack()
		{
			CCodePage page = null;
			frmDesign again = null;
			UI(delegate
			{
				frmDesign d = NewForm();
				page = BasicProgram.Form1.currentPage;
				Call(d, "mnuButton_Click", null, null);
				Call(d, "mnuLabel_Click", null, null);
				Call(d, "mnuTextBox_Click", null, null);
				SetProperties(d, (IDesignControl)d.alControls[3], "Go", "255,0,0", "12", true);
				SetProperties(d, (IDesignControl)d.alControls[2], "Hello", "0,0,255", "14", false);
				d.ActiveControl = d;
				Call(d, "Save");
				// A second form is named after the first; the first, no longer the last, opens again and is
				// read back through CBuildDesigner's parsers.
				frmDesign second = new frmDesign(BasicProgram.Form1, page);
				Call(second, "Save");
				again = new frmDesign(BasicProgram.Form1, "Form1", page);
			});
			Assert.Equal(new object[] { "Form1", "Form2" }, page.alForms.ToArray());
			Assert.Contains("\r\naddbutton(form1,Button1,95,95,", page.pageDesignText);
			Assert.EndsWith("End Sub\r\n", page.pageDesignText);

			Assert.Equal(4, again.alControls.Count);
			CDesignButton button = (CDesignButton)again.alControls[3];
			CDesignLabel label = (CDesignLabel)again.alControls[2];
			CDesignTextBox textBox = (CDesignTextBox)again.alControls[1];
			Assert.Equal(new object[] { "Button1", "Go", Color.FromArgb(255, 0, 0).ToArgb(), 12f, true },
				new object[] { button.name, button.Text, button.BackColor.ToArgb(), button.font.Size, button.myVisible });
			Assert.Equal(new object[] { "Label1", "Hello", Color.FromArgb(0, 0, 255).ToArgb(), 14f, false },
				new object[] { label.name, label.Text, label.BackColor.ToArgb(), label.font.Size, label.myVisible });
			// A text box added as it comes is enabled and visible.
			Assert.True(textBox.myEnabled && textBox.myVisible);
		}

		[Fact]
		public void EventSubIsAddedToTheCode()
		{
			CCodePage page = null;
			UI(delegate
			{
				frmDesign d = NewForm();
				page = BasicProgram.Form1.currentPage;
				Call(d, "mnuButton_Click", null, null);
				d.ActiveControl = (IDesignControl)d.alControls[1];
				// Event_Click closes the designer; the keep-changes question is not part of this test.
				d.saveChanges = false;
				Call(d, "Event_Click", new MenuItem("Click"), null);
			});
			Assert.EndsWith("End Sub\n\n\nSub Button1_Click\n\nEnd Sub", page.Text);
		}

		[Fact]
		public void MenuFromTheMenuEditorIsInTheDesignText()
		{
			CCodePage page = null;
			UI(delegate
			{
				frmDesign d = NewForm();
				page = BasicProgram.Form1.currentPage;
				frmMenu menu = new frmMenu(d, BasicProgram.Form1);
				Call(menu, "btnAdd_Click", null, null);
				Call(menu, "btnOK_Click", null, null);
				Call(d, "Save");
			});
			Assert.Equal("Sub designer\r\naddform(Form1,\"Form1\",\"\",220,220,220)@\r\n"
				+ "addmenuitem(form1,Menu1,\"Menu1\",True,False)@\r\nEnd Sub\r\n",
				page.pageDesignText);
		}
	}
}
