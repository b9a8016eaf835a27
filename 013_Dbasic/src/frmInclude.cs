/*
 * Keeps two static lists of included files, one for the desktop program and one for the device
 * program, which outlive the dialog and are copied into its two list boxes when it opens. The Add
 * and Remove buttons of each side call the shared AddFile and RemoveFile with that side's list and
 * box, which change both in step and set Form1.needToSave. The copy choice is likewise held in a
 * static field so it carries over to the next dialog.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dbasic
{
	/// <summary>
	/// The Components dialog: the .dll libraries and .txt code files included in the desktop and
	/// in the device programs. Entries are relative to the project folder (CRunner.b4pDir).
	/// </summary>
	public class frmInclude : Form
	{
		/// <summary>
		/// Each entry is either a bare file name, for a file in the project folder, or a full path;
		/// AddFile decides which.
		/// </summary>
		public static ArrayList alDesktop = new ArrayList();
		public static ArrayList alDevice = new ArrayList();
		/// <summary>
		/// A file chosen outside the project folder is copied into it; otherwise its full path is
		/// listed.
		/// </summary>
		public static bool blnCopyLibraries = true;

		Label lblDesktop;
		Label lblDevice;
		ListBox lstDesktop;
		ListBox lstDevice;
		Button btnAddDesktop;
		Button btnRemoveDesktop;
		Button btnAddDevice;
		Button btnRemoveDevice;
		CheckBox chkCopyLibraries;
		Button btnOK;
		OpenFileDialog openFileDialog1;

		public frmInclude(Form1 form1)
		{
			this.lblDesktop = new Label();
			this.lblDevice = new Label();
			this.lstDesktop = new ListBox();
			this.lstDevice = new ListBox();
			this.btnAddDesktop = new Button();
			this.btnRemoveDesktop = new Button();
			this.btnAddDevice = new Button();
			this.btnRemoveDevice = new Button();
			this.chkCopyLibraries = new CheckBox();
			this.btnOK = new Button();
			this.openFileDialog1 = new OpenFileDialog();

			this.lblDesktop.Location = new Point(12, 9);
			this.lblDesktop.Size = new Size(180, 18);
			this.lblDesktop.Text = "Desktop:";
			this.lstDesktop.Location = new Point(12, 30);
			this.lstDesktop.Size = new Size(180, 160);
			// The boxes show the lists as they stand when the dialog opens.
			this.lstDesktop.Items.AddRange(alDesktop.ToArray());
			this.btnAddDesktop.Location = new Point(12, 196);
			this.btnAddDesktop.Size = new Size(85, 24);
			this.btnAddDesktop.Text = "Add";
			this.btnAddDesktop.Click += new EventHandler(this.btnAddDesktop_Click);
			this.btnRemoveDesktop.Location = new Point(107, 196);
			this.btnRemoveDesktop.Size = new Size(85, 24);
			this.btnRemoveDesktop.Text = "Remove";
			this.btnRemoveDesktop.Click += new EventHandler(this.btnRemoveDesktop_Click);

			this.lblDevice.Location = new Point(208, 9);
			this.lblDevice.Size = new Size(180, 18);
			this.lblDevice.Text = "Device:";
			this.lstDevice.Location = new Point(208, 30);
			this.lstDevice.Size = new Size(180, 160);
			this.lstDevice.Items.AddRange(alDevice.ToArray());
			this.btnAddDevice.Location = new Point(208, 196);
			this.btnAddDevice.Size = new Size(85, 24);
			this.btnAddDevice.Text = "Add";
			this.btnAddDevice.Click += new EventHandler(this.btnAddDevice_Click);
			this.btnRemoveDevice.Location = new Point(303, 196);
			this.btnRemoveDevice.Size = new Size(85, 24);
			this.btnRemoveDevice.Text = "Remove";
			this.btnRemoveDevice.Click += new EventHandler(this.btnRemoveDevice_Click);

			this.chkCopyLibraries.Location = new Point(12, 230);
			this.chkCopyLibraries.Size = new Size(280, 20);
			this.chkCopyLibraries.Text = "Copy added files to the source folder";
			this.chkCopyLibraries.Checked = blnCopyLibraries;
			this.chkCopyLibraries.CheckedChanged += new EventHandler(this.chkCopyLibraries_CheckedChanged);

			this.btnOK.Location = new Point(303, 228);
			this.btnOK.Size = new Size(85, 24);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;

			this.openFileDialog1.Filter = "Components|*.dll;*.txt";
			// Add starts browsing in the Libraries folder under the folder CReturnPath.AppPath
			// returns.
			this.openFileDialog1.InitialDirectory = Path.Combine(CReturnPath.AppPath(), "Libraries");

			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(400, 264);
			this.Controls.Add(this.lblDesktop);
			this.Controls.Add(this.lstDesktop);
			this.Controls.Add(this.btnAddDesktop);
			this.Controls.Add(this.btnRemoveDesktop);
			this.Controls.Add(this.lblDevice);
			this.Controls.Add(this.lstDevice);
			this.Controls.Add(this.btnAddDevice);
			this.Controls.Add(this.btnRemoveDevice);
			this.Controls.Add(this.chkCopyLibraries);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Components";
		}

		/// <summary>
		/// Three cases follow. A file already in the project folder is listed by name alone; one
		/// outside it with copying on is copied in and then listed by name; one outside it with
		/// copying off keeps its full path. For example, with b4pDir C:\Proj, choosing C:\Lib\x.dll
		/// with copying on copies it to C:\Proj\x.dll and lists x.dll.
		/// </summary>
		private void AddFile(ArrayList al, ListBox lst)
		{
			if (openFileDialog1.ShowDialog() != DialogResult.OK)
				return;
			string file = openFileDialog1.FileName;
			// The folder test is an exact string comparison between the chosen file's folder and
			// CRunner.b4pDir.
			if (Path.GetDirectoryName(file) == CRunner.b4pDir || chkCopyLibraries.Checked)
			{
				if (Path.GetDirectoryName(file) != CRunner.b4pDir)
				{
					// The last argument is true, so a file of the same name already in the project
					// folder is replaced.
					File.Copy(file, Path.Combine(CRunner.b4pDir, Path.GetFileName(file)), true);
					// A library's native stand-in (lib*.so) is loaded from beside the DLL.
					foreach (string native in Directory.GetFiles(Path.GetDirectoryName(file), "lib*.so"))
						File.Copy(native, Path.Combine(CRunner.b4pDir, Path.GetFileName(native)), true);
				}
				file = Path.GetFileName(file);
			}
			// The duplicate test runs on the final form of the entry, so a file copied in is
			// matched by name; ArrayList.Contains compares strings exactly, case included.
			if (al.Contains(file))
				return;
			al.Add(file);
			lst.Items.Add(file);
			Form1.needToSave = true;
		}

		private void RemoveFile(ArrayList al, ListBox lst)
		{
			if (lst.SelectedIndex == -1)
				return;
			// The entry leaves the list before the row is removed, because SelectedItem no longer
			// points at it once RemoveAt has run.
			al.Remove(lst.SelectedItem);
			lst.Items.RemoveAt(lst.SelectedIndex);
			Form1.needToSave = true;
		}

		private void btnAddDesktop_Click(object sender, EventArgs e)
		{
			AddFile(alDesktop, lstDesktop);
		}

		private void btnRemoveDesktop_Click(object sender, EventArgs e)
		{
			RemoveFile(alDesktop, lstDesktop);
		}

		private void btnAddDevice_Click(object sender, EventArgs e)
		{
			AddFile(alDevice, lstDevice);
		}

		private void btnRemoveDevice_Click(object sender, EventArgs e)
		{
			RemoveFile(alDevice, lstDevice);
		}

		private void chkCopyLibraries_CheckedChanged(object sender, EventArgs e)
		{
			blnCopyLibraries = chkCopyLibraries.Checked;
		}
	}
}
