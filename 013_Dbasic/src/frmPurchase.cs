/*
 * Shows a small fixed dialog with a two-line notice and one OK button, all built and placed by
 * hand in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic
{
	/// <summary>
	/// Tells the user that the full version has to be purchased.
	/// </summary>
	public class frmPurchase : Form
	{
		Label lblText;
		Button btnOK;

		public frmPurchase()
		{
			this.lblText = new Label();
			this.btnOK = new Button();

			this.lblText.Location = new Point(12, 12);
			this.lblText.Size = new Size(236, 40);
			this.lblText.Text = "This feature is available in the full version.\nPlease purchase a license.";

			this.btnOK.Location = new Point(90, 60);
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.Text = "OK";
			// Clicking OK closes the form when it is shown with ShowDialog, which then returns
			// DialogResult.OK.
			this.btnOK.DialogResult = DialogResult.OK;

			this.AcceptButton = this.btnOK;
			// Enter and Escape both press the same button, so every way out of the dialog reports
			// OK.
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(260, 95);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Purchase";
		}
	}
}
