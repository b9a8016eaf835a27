// Stand-in: the form of the Smartphone open dialog (OpenFileDialog.cs): the folder list of
// FolderBrowserForm.cs with the folder's files that match the filter; choosing one ends it with OK.
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	public class FileListDialog : FolderBrowserForm
	{
		public string file = "";
		private string[] patterns;

		public FileListDialog(string folder, string filter) : base(folder)
		{
			string[] parts = filter.Split('|');
			patterns = (parts.Length > 1 ? parts[1] : "*").Split(';');
			Text = "Open";
			Fill();
		}

		protected override void Fill()
		{
			base.Fill();
			ArrayList files = new ArrayList();
			foreach (string pattern in patterns)
				files.AddRange(Directory.GetFiles(folder, pattern.Trim()));
			files.Sort();
			foreach (string f in files)
				list.Items.Add(new ListViewItem(Path.GetFileName(f)));
		}

		protected override void Choose(string path)
		{
			file = path;
			DialogResult = DialogResult.OK;
		}
	}
}
