/*
 * Builds a fixed dialog with two NumericUpDown boxes, width and height, each limited to 100..2000.
 * The constructor writes the starting size into the static fields before anything else, and only
 * btnOK_Click overwrites them, so callers read width and height after ShowDialog whatever the
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.Other
{
	/// <summary>
	/// Asks for the designer's window size. The result is left in the static fields; Cancel
	/// leaves the starting size there.
	/// </summary>
	public class frmScreenSize : Form
	{
		public static int width;
		public static int height;

		Label lblWidth;
		Label lblHeight;
		NumericUpDown numWidth;
		NumericUpDown numHeight;
		Button btnOK;
		Button btnCancel;

		public frmScreenSize(frmDesign frmDesign, int w, int h)
		{
			width = w;
			height = h;
			this.lblWidth = new Label();
			this.lblHeight = new Label();
			this.numWidth = new NumericUpDown();
			this.numHeight = new NumericUpDown();
			this.btnOK = new Button();
			this.btnCancel = new Button();

			this.lblWidth.Location = new Point(12, 15);
			this.lblWidth.Size = new Size(60, 20);
			this.lblWidth.Text = "Width:";
			this.numWidth.Location = new Point(80, 12);
			this.numWidth.Size = new Size(80, 20);
			// Minimum and Maximum are set before Value: w must fall within 100..2000, or assigning
			// Value throws.
			this.numWidth.Minimum = 100;
			this.numWidth.Maximum = 2000;
			this.numWidth.Value = w;

			this.lblHeight.Location = new Point(12, 45);
			this.lblHeight.Size = new Size(60, 20);
			this.lblHeight.Text = "Height:";
			this.numHeight.Location = new Point(80, 42);
			this.numHeight.Size = new Size(80, 20);
			// Same range and order for the height; an h outside 100..2000 throws here.
			this.numHeight.Minimum = 100;
			this.numHeight.Maximum = 2000;
			this.numHeight.Value = h;

			this.btnOK.Location = new Point(12, 75);
			this.btnOK.Size = new Size(70, 24);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);

			this.btnCancel.Location = new Point(90, 75);
			this.btnCancel.Size = new Size(70, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;

			// Enter clicks OK, which runs btnOK_Click before the DialogResult closes the form; Esc
			// goes to Cancel, which closes without touching the fields.
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(175, 110);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.numWidth);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.numHeight);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Screen Size";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Both fields are written together, so a caller never sees a new width with the old
			// height.
			width = (int)numWidth.Value;
			height = (int)numHeight.Value;
		}
	}
}
