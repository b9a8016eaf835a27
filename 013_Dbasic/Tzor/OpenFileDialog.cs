// Stand-in: the open dialog of a Smartphone build, which has none of its own. COpenDialog.Tzor lists this
// file with Environment.cs, FileListDialog.cs, FolderBrowserDialog.cs and FolderBrowserForm.cs; for this
// target the generated code uses this CEnhancedOpenDialog in place of the IDE's wrapper.
using System.IO;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// The members the generated code calls. Filter is "description|patterns|...", of which the first
	/// patterns are listed; the list starts in the folder of FileName, else in the documents folder.
	/// </summary>
	public class CEnhancedOpenDialog
	{
		public string Filter = "";
		public string FileName = "";

		public DialogResult ShowDialog()
		{
			string folder = FileName == "" ? "" : Path.GetDirectoryName(FileName);
			if (!Directory.Exists(folder))
				folder = DeviceEnvironment.Documents();
			FileListDialog dialog = new FileListDialog(folder, Filter);
			DialogResult dr = dialog.ShowDialog();
			if (dr == DialogResult.OK)
				FileName = dialog.file;
			dialog.Dispose();
			return dr;
		}
	}
}
