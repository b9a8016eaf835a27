// Stand-in: the folder list of the Smartphone open dialog (OpenFileDialog.cs), which FileListDialog.cs
// fills with the files too: the user opens a folder or goes up ("..").
using System;
using System.IO;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// A list over the whole form, with Open and Cancel on the soft keys (the Smartphone has no
	/// buttons). Open, or the action key, on ".." goes up, on a folder (shown with a trailing
	/// separator) opens it, and on any other item calls Choose.
	/// </summary>
	public abstract class FolderBrowserForm : Form
	{
		public string folder;
		protected ListView list = new ListView();

		public FolderBrowserForm(string folder)
		{
			this.folder = folder;
			list.View = View.List;
			list.Dock = DockStyle.Fill;
			list.ItemActivate += new EventHandler(Open);
			Controls.Add(list);
			MenuItem open = new MenuItem();
			open.Text = "Open";
			open.Click += new EventHandler(Open);
			MenuItem cancel = new MenuItem();
			cancel.Text = "Cancel";
			cancel.Click += new EventHandler(Cancel);
			Menu = new MainMenu();
			Menu.MenuItems.Add(open);
			Menu.MenuItems.Add(cancel);
		}

		protected virtual void Fill()
		{
			list.Items.Clear();
			if (Path.GetDirectoryName(folder) != null)
				list.Items.Add(new ListViewItem(".."));
			string[] folders = Directory.GetDirectories(folder);
			Array.Sort(folders);
			foreach (string f in folders)
				list.Items.Add(new ListViewItem(Path.GetFileName(f) + Path.DirectorySeparatorChar));
		}

		protected abstract void Choose(string path);

		private void Open(object sender, EventArgs e)
		{
			if (list.SelectedIndices.Count == 0)
				return;
			string name = list.Items[list.SelectedIndices[0]].Text;
			if (name == "..")
				folder = Path.GetDirectoryName(folder);
			else if (name[name.Length - 1] == Path.DirectorySeparatorChar)
				folder = Path.Combine(folder, name.Substring(0, name.Length - 1));
			else
			{
				Choose(Path.Combine(folder, name));
				return;
			}
			Fill();
		}

		private void Cancel(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
