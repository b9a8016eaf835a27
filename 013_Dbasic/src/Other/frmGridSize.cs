/*
 * Both constructors build one form through InitializeComponent, which places a NumericUpDown and a
 * TextBox at the same spot, both hidden; each constructor shows one of them and seeds its static
 * field, and btnOK_Click reads back only the visible one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.Other
{
	/// <summary>
	/// Asks for one value: a number between min and max, or a line of text. The result is left
	/// in the static fields; Cancel leaves the starting value there.
	/// </summary>
	public class frmGridSize : Form
	{
		public static int returnValue;
		public static string stringReturnValue;

		Label lblValue;
		NumericUpDown numValue;
		TextBox txtValue;
		Button btnOK;
		Button btnCancel;

		public frmGridSize(string caption, int min, int max, int value)
		{
			InitializeComponent(caption, caption + ":");
			// Limits go in before Value; value must lie within min..max or NumericUpDown throws.
			numValue.Minimum = min;
			numValue.Maximum = max;
			numValue.Value = value;
			numValue.Visible = true;
			returnValue = value;
		}

		public frmGridSize(string caption, string value, string label)
		{
			InitializeComponent(caption, label);
			txtValue.Text = value;
			txtValue.Visible = true;
			stringReturnValue = value;
		}

		private void InitializeComponent(string caption, string label)
		{
			this.lblValue = new Label();
			this.numValue = new NumericUpDown();
			this.txtValue = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();

			this.lblValue.Location = new Point(12, 15);
			this.lblValue.Size = new Size(100, 20);
			this.lblValue.Text = label;

			this.numValue.Location = new Point(115, 12);
			this.numValue.Size = new Size(80, 20);
			this.numValue.Visible = false;

			this.txtValue.Location = new Point(115, 12);
			this.txtValue.Size = new Size(170, 20);
			this.txtValue.Visible = false;

			this.btnOK.Location = new Point(115, 45);
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);

			this.btnCancel.Location = new Point(205, 45);
			this.btnCancel.Size = new Size(80, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(300, 80);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.numValue);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = caption;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The visible editor marks which constructor built the form.
			if (numValue.Visible)
				returnValue = (int)numValue.Value;
			else
				stringReturnValue = txtValue.Text;
		}

		/// <summary>
		/// Selects the text so a new entry replaces the rejected one.
		/// </summary>
		public void SelectText()
		{
			txtValue.SelectAll();
		}
	}
}
