/*
 * Builds a fixed-size About box in code: one label holds three lines, the IDE version, the runner
 * version and a line chosen by girsaMeleah, and a single OK button closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.Other
{
	/// <summary>
	/// Shows the IDE and runner versions and whether this is the full version.
	/// </summary>
	public class frmAbout : Form
	{
		Label lblVersion;
		Button btnOK;

		public frmAbout(string version, string runnerVersion, bool girsaMeleah)
		{
			this.lblVersion = new Label();
			this.btnOK = new Button();

			this.lblVersion.Location = new Point(12, 12);
			this.lblVersion.Size = new Size(236, 60);
			this.lblVersion.Text = "Version " + version + "\nRunner version " + runnerVersion + "\n" + (girsaMeleah ? "Full version" : "Trial version");

			this.btnOK.Location = new Point(90, 80);
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;

			// OK is both the accept and the cancel button, so Enter and Esc both close the dialog
			// with DialogResult.OK.
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(260, 115);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
		}
	}
}
