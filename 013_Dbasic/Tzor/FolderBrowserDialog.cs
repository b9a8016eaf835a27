// Stand-in: the folder browser dialog among the Smartphone open dialog's sources (OpenFileDialog.cs). The open
// dialog opens folders and goes up in its own list (FolderBrowserForm.cs) and calls nothing of a separate folder
// dialog, so this file holds no code.
