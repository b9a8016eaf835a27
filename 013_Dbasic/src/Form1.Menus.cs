/*
 * Menu, window and startup handlers for the main editor form: new, open and save of source files,
 * locating a sub in the current page, rebuilding a page's designer menu and control list,
 * prompting on close, laying out panels, saving settings and checking registration at load.
 * SaveChanges gates New, Open and closing, and returning true from it means the caller stops.
 * NewFile clears the shared module, tab, include and object tables before it creates the Main
 * module, and mnuNew_Click then calls MenuFormRefresh so the designer menu matches the fresh page.
 * RefreshControls reads a page's designer text to refill that page's control table, member list
 * and tree node. Form1_Load runs the registration check first, then starts the background GUI
 * thread and opens any command-line file.
 */
namespace Dbasic
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Relies on SubExist, which moves the caret itself when the sub is found; only a miss
		/// needs handling here.
		/// </summary>
		private void JumpToSub(String sub)
		{
			if (!SubExist(sub))
			{
				// The find window, if one is open, is closed before the message box is shown.
				if (this.frmFind != null) frmFind.Close();
				MessageBox.Show("Can't find sub: " + sub);
			}
			return;
		}
		public void MenuFormRefresh()
		{
			// Counts down so each RemoveAt index stays valid and the first item survives; with 4
			// items it removes indexes 3, 2 and 1, leaving index 0.
			for (int i = mnuDesigner.MenuItems.Count; i > 1; i--)
			{
				mnuDesigner.MenuItems.RemoveAt(i - 1);
			}

			// The page's own form menu items are appended after the kept first item; the array
			// cast requires every element to be an OwnerDrawMenuItem.
			if ((this.currentPage.alFormsMenuItems != null) && (this.currentPage.alFormsMenuItems.Count > 0))
			{
				mnuDesigner.MenuItems.AddRange((MenuItem[])this.currentPage.alFormsMenuItems.ToArray(typeof(QuaneniaSoftware.WinUICore.OwnerDrawMenuItem)));
			}
		}
		public void menuLoadForm_Click(object sender, System.EventArgs e)
		{
			try {
				// The clicked item's text names the form to open in the designer; a failed cast or
				// any error while opening it is shown through ShowSourceError.
				QuaneniaSoftware.WinUICore.OwnerDrawMenuItem mnu =  (QuaneniaSoftware.WinUICore.OwnerDrawMenuItem)sender;
				frmDesign frmDesign1 = new frmDesign(this, mnu.Text, this.currentPage);
				frmDesign1.ShowDialog();
			} catch(Exception ex) {
				Form1.ShowSourceError(ex.Message.ToString(CRunner.cul));
			}
		}
		private void mnuAddToThisModule_Click(object sender, System.EventArgs e)
		{
			new frmDesign(this, this.currentPage).ShowDialog();
		}
		private void mnuAddToNewModule_Click(object sender, System.EventArgs e)
		{
			// The new module becomes the current page; Cancel leaves the page as it was.
			CCodePage page = this.currentPage;
			mnuAddNewModule_Click(sender, e);
			if (this.currentPage != page)
				new frmDesign(this, this.currentPage).ShowDialog();
		}

		public String fileName
		{
			get
			{
				return fileNameVal;
			}
			// An empty name resets the window title; any other name adds only the file name
			// without folder or extension, so a path ending in game.sbp adds "game".
			set
			{
				fileNameVal = value;
				if (value == "")
				{
					this.Text = "Basic4ppc";
					return;
				}
				this.Text = "Basic4ppc - " + Path.GetFileNameWithoutExtension(value) ;

			}
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			// An empty file name means the source has never been saved, so Save routes to Save As
			// to get a path.
			if (fileName == "") {mnuSaveAs_Click(sender, e);}
			else {SaveFile(fileName);}

		}

		private void mnuOpenSource_Click(object sender, System.EventArgs e)
		{
			// A true result means the user cancelled or an attempted save did not happen, so
			// nothing is opened.
			if (this.SaveChanges()) return;
			this.openFileDialog1.Filter = "Basic4ppc Source|*.sbp";
			if (this.openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;
            OpenFile(this.openFileDialog1.FileName);
		}

		private void mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			// The file name is cleared so the dialog does not offer the previous name.
			this.saveFileDialog1.FileName = null;
			this.saveFileDialog1.Filter = "Basic4ppc Source|*.sbp";
			if (this.saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;
			fileName = this.saveFileDialog1.FileName;
			// b4pDir is set to the chosen folder; mnuComponents_Click refuses to run while it is
			// empty.
			CRunner.b4pDir = Path.GetDirectoryName(this.saveFileDialog1.FileName);
			SaveFile(fileName);
		}

		/// <summary>
		/// Case-insensitive search of the current page for "sub", any spaces, then the name, which
		/// must end the text or be followed by a space, newline, apostrophe, tab or "(". For
		/// "start", the text "sub start(x)" matches but "sub starter" does not, since 'e' is not a
		/// terminator.
		/// </summary>
		public bool SubExist(String subName)
		{
			subName = subName.ToLower(CRunner.cul);
			
			String source = currentPage.Text.ToLower(CRunner.cul);
			bool found = false;
			int pos = source.IndexOf("sub");
			while ((pos > -1) && (pos < (source.Length)))
			{
				// Skips the three letters of "sub" and then any spaces, leaving pos on the first
				// character of the candidate name.
				pos += 3;
				while ((pos < source.Length - 1) && (source[pos] == ' ')) pos++;
				// The name cannot fit in the remaining text, so no later match is possible either.
				if (pos + subName.Length > source.Length) break;
				if (source.Substring(pos, subName.Length) == subName)
				{
					if (source.Length == pos + subName.Length ||  " \n'\t(".IndexOf(source[pos + subName.Length]) > -1)
					{
						found = true;
						break;
					}
				}
				// Searching resumes one past the current position to find the next "sub".
				pos = source.IndexOf("sub", pos + 1);
			}
			if (found)
			{
				// pos still points at the start of the matched name, so the caret lands on the
				// name and the view scrolls to it.
				this.textBox1.Focus();;
				this.textBox1.Caret.Offset = pos;
				this.textBox1.SelectedView.ScrollLineToVisibleMiddle();
				this.textBox1.SelectedView.EnsureVisible(pos, true);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Resets every per-file table and setting so no module, object or library from the
		/// previous file remains.
		/// </summary>
		private void NewFile()
		{
			MainName = "Main";

			this.fileName = "";
			CRunner.b4pDir = "";
				tvSubs.Nodes.Clear();
                // Screen size goes back to 238 by 268.
                CRunner.screenX = 238;
                CRunner.screenY = 268;
				IconFile = "";

				// Remove all tabs
				this.tbc.TabPages.Clear();
				// Tabs and the code page table are emptied before CreateNewModule so Main ends up
				// as the only module.
				this.htCodePages.Clear();
				intellipromptModules.Clear();

				// Create the New "Main" Module
				this.CreateNewModule("Main", true, true);

				// Set up the code area
				this.textBox1.Text = "Sub Globals\r\n" +
									"	'Declare the global variables here.\r\n" +
									"\r\n" +
									"End Sub\r\n" +
									"\r\n" +
									"Sub App_Start\r\n" +
									"	Form1.Show\r\n" +
									"End Sub\r\n";
				// The editor text uses "\n" line ends; SubExist treats '\n' as a name terminator
				// and RefreshControls looks for entries starting with "\nadd".
				this.textBox1.Text = this.textBox1.Text.Replace("\r\n", "\n");
				// DLL adding
				frmInclude.alDesktop.Clear();
				frmInclude.alDevice.Clear();
				// The Object Stuff
				htObjectsDescs = new System.Collections.Hashtable();
				htObjectsFields = new System.Collections.Hashtable();
				// No component libraries remain, so both object menus are emptied and disabled.
				mnuAddObject.MenuItems.Clear();
				mnuRemoveObject.MenuItems.Clear();
				mnuAddObject.Enabled = false;
				mnuRemoveObject.Enabled = false;

				// A fresh file starts unmodified, so closing or opening right away does not ask to
				// save.
				needToSave = false;
				Status = "";
		}

		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			if (this.SaveChanges()) return;
			NewFile();
			MenuFormRefresh();
		}

		private void mnuW_Click(object sender, System.EventArgs e)
		{
            // With mnuOptimized checked the target goes through Compile, otherwise through
            // CMehader.HidurMaleh with the same target string; mnuD_Click and mnuS_Click follow
            // the same pattern.
            if (this.mnuOptimized.Checked)
            {
                this.Compile("mahshev");
            }
            else
            {
                this.CMehader.HidurMaleh("mahshev");
            }
		}

		private void mnuD_Click(object sender, System.EventArgs e)
		{
            if (this.mnuOptimized.Checked)
            {
                this.Compile("yad");
            }
            else
            {
                this.CMehader.HidurMaleh("yad");
            }
		}

		private void mnuDQ_Click(object sender, System.EventArgs e)
		{
			// Unlike the other targets, this one always goes through Compile whatever mnuOptimized
			// says.
			this.Compile("yad2");
		}

		private void mnuS_Click(object sender, System.EventArgs e)
		{
			if (this.mnuOptimized.Checked)
			{
				this.Compile("sp");
			}
			else
			{
				this.CMehader.HidurMaleh("sp");
			}
		}

        private void ShowPurchase()
        {
            frmPurchase p = new frmPurchase();
            p.ShowDialog();
            // The dialog is closed after ShowDialog returns so its resources are released.
            p.Close();
        }
        public void RefreshControls(CCodePage page)
		{
			// The page's control table is emptied before scanning so controls deleted from the
			// design text disappear.
			Hashtable dd1 = page.htIControls;
			dd1.Clear();

			int start = -1, end;
			string controlName="????";
			try
			{
				// The second tree node is swapped for a new empty "Controls" node, which the
				// sorted names are added under at the end.
				page.tree.Nodes[1].Remove();
				page.tree.Nodes.Insert(1, new TreeNode("Controls", 30, 30));
				page.intellipromptControls.Clear();
				alSubsTemp.Clear();

				while (true)
				{
					// Each control entry begins with a newline followed by "add"; the type is the
					// text between "add" and the next "(". For "\naddbutton(form1,btn1,..." the
					// type is "button".
					start = page.pageDesignText.IndexOf("\nadd", start+ 1);
					if (start == -1) break;

					end = page.pageDesignText.IndexOf("(", start + 1);
					String typeOfControl = page.pageDesignText.Substring(start+4, end - start - 4  );
					if (typeOfControl == "form")
					{
						// For a form the name is between "(" and the next comma.
						start = end;
						end = page.pageDesignText.IndexOf(",", start + 1);
						controlName = page.pageDesignText.Substring(start + 1, end - start - 1  );
						this.alSubsTemp.Add(controlName + " : Form");
						page.intellipromptControls.Add(new QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem(controlName, 30, "Form"));
						controlName = controlName.ToLower(CRunner.cul);
						// Hashtable.Add throws ArgumentException on a duplicate key; the catch
						// below reports the lowercased name, and entries after it are not read.
						dd1.Add(controlName, alForm); 
					}
					else
					{
						// For other controls the name is between the first and second commas after
						// "(", so "(form1,btn1," yields "btn1".
						start = page.pageDesignText.IndexOf(",", end + 1);
						end = page.pageDesignText.IndexOf(",", start + 1);
						controlName = page.pageDesignText.Substring(start+1, end - start - 1);
						string saveControlName = controlName;
						controlName = controlName.ToLower(CRunner.cul);
						switch (typeOfControl)
						{
							case "button": this.alSubsTemp.Add(saveControlName + " : Button"); dd1.Add(controlName, alButton); break;
							case "panel": this.alSubsTemp.Add(saveControlName + " : Panel"); dd1.Add(controlName, alButton); break;
							case "label": this.alSubsTemp.Add(saveControlName + " : Label"); dd1.Add(controlName, alButton); break;
							case "menuitem": this.alSubsTemp.Add(saveControlName + " : MenuItem"); dd1.Add(controlName, alMenu); break;
							case "combo": this.alSubsTemp.Add(saveControlName + " : ComboBox"); dd1.Add(controlName, alCombo); break;
							case "listbox": this.alSubsTemp.Add(saveControlName + " : ListBox"); dd1.Add(controlName, alCombo); break;
							case "textbox": this.alSubsTemp.Add(saveControlName + " : TextBox"); dd1.Add(controlName, alTextBox); break;
							case "radiobtn": this.alSubsTemp.Add(saveControlName + " : RadioBtn"); dd1.Add(controlName, alRadioBtn); break;
							case "checkbox": this.alSubsTemp.Add(saveControlName + " : CheckBox"); dd1.Add(controlName, alRadioBtn); break;
							case "image": this.alSubsTemp.Add(saveControlName + " : Image"); dd1.Add(controlName, alImage); break;
							case "timer": this.alSubsTemp.Add(saveControlName + " : Timer"); dd1.Add(controlName, alTimer); break;
							case "opendialog": this.alSubsTemp.Add(saveControlName + " : OpenDialog"); dd1.Add(controlName, alOpenDialog); break;
							case "savedialog": this.alSubsTemp.Add(saveControlName + " : SaveDialog"); dd1.Add(controlName, alOpenDialog); break;
							case "datetime": this.alSubsTemp.Add(saveControlName + " : Calendar"); dd1.Add(controlName, alDateTime); break;
							case "num": this.alSubsTemp.Add(saveControlName + " : NumUpDown"); dd1.Add(controlName, alNumUpDown); break;
							case "imagelist": this.alSubsTemp.Add(saveControlName + " : ImageList"); dd1.Add(controlName, alImageList); break;
							case "arraylist": this.alSubsTemp.Add(saveControlName + " : ArrayList"); dd1.Add(controlName, alArrayList); break;
							case "imagebutton": this.alSubsTemp.Add(saveControlName + " : ImageButton"); dd1.Add(controlName, alImageButton); break;
							case "table": this.alSubsTemp.Add(saveControlName + " : Table"); dd1.Add(controlName, alTable); break;
						}
						// The member list's description is taken from the last alSubsTemp entry,
						// skipping the name and the three characters " : ".
						page.intellipromptControls.Add(new QuaneniaSoftware.SyntaxEditor.IntelliPromptMemberListItem(saveControlName, 30, ((String)alSubsTemp[alSubsTemp.Count - 1]).Substring(saveControlName.Length + 3)));

					}
				}
				// Names are sorted with the form's comparer before being placed under the Controls
				// node.
				alSubsTemp.Sort(compare);
				int i = 30;
				foreach (String st in alSubsTemp)
				{
					page.tree.Nodes[1].Nodes.Add(new TreeNode(st, i,i));
				}
			}
			catch (System.ArgumentException)
			{
				ShowSourceError("Two controls are named with the same name: " + controlName + ".");
			}

		}
		public static void ShowSourceError(string s)
		{
			// Every error shown through this helper gets the same caption, icon and "An error
			// occurred." prefix.
			MessageBox.Show("An error occurred.\r\n" + s, "Basic4ppc", System.Windows.Forms.MessageBoxButtons.OK,MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// In debug mode the user is asked first, and No cancels the close before any save
			// prompt.
			if (this.DebugMode)
			{
				DialogResult res = MessageBox.Show("Do you want to stop debugging?.", "Basic4ppc", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Information);
				if (res == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
			}
			// The close is cancelled when the save prompt is cancelled or a requested save did not
			// produce a file name.
			if (this.SaveChanges()) e.Cancel = true;
		}

		private bool SaveChanges()
		{
			// Returns true to tell the caller to abort; No returns false, so the caller goes on
			// and the changes are dropped.
			if (needToSave)
			{
				DialogResult res = MessageBox.Show("Do you want to save changes?", "Basic4ppc", MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

				if (res == DialogResult.Yes)
				{
					this.mnuSave_Click(null, new System.EventArgs());
					// The file name is still empty only if Save As was cancelled, which counts as
					// aborting.
					if (this.fileName == "") return true;
				}
				else if (res == DialogResult.Cancel)
				{
					return true;
				}
			}
			return false;
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			Dbasic.Other.frmAbout frmAbout1 = new Dbasic.Other.frmAbout(version, CRunner.VERSION, this.girsaMeleah);
			frmAbout1.ShowDialog();
		}

		public void mnuHelp_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Path.Combine(Application.StartupPath, "Basic4ppc.chm"), HelpNavigator.TableOfContents);
		}

		private void mnuComponents_Click(object sender, System.EventArgs e)
		{
			// Component libraries are resolved against the source folder, so a saved file is
			// required first.
			if (CRunner.b4pDir == "")
			{
				ShowSourceError("Please save source code first.");
				return;
			}
			frmInclude f = new frmInclude(this);
			// The dialog is scaled by the DPI recorded in OnPaint; at 120 DPI a 400-pixel width
			// becomes 500.
			f.Width = (int)(f.Width * dpiX / 96);
			f.Height = (int)(f.Height * dpiY / 96);
			f.ShowDialog();
			this.mnuAddObject.Enabled = false;
			LoadAssembliesDescription();
			foreach (System.Collections.DictionaryEntry de in htCodePages)
			{
				CCodePage p = (CCodePage)de.Value;
				// Keys are copied to an array first because entries are replaced in the loop, and
				// changing a Hashtable while enumerating it breaks the enumerator.
				String[] keys = new String[p.htObjects.Count];
				System.Collections.ICollection valueColl = p.htObjects.Keys;
				valueColl.CopyTo(keys, 0);
				foreach(String key in keys)
				{
					// Each object keeps its class and UpperCaseName but gets fresh desc and fields
					// from the descriptions just reloaded.
					ObjectsUI objui = new ObjectsUI();
					ObjectsUI k = (ObjectsUI)p.htObjects[key];
					objui.className = k.className;
					objui.desc = (Hashtable)htObjectsDescs[objui.className];
					objui.fields = (ArrayList)htObjectsFields[objui.className];
					objui.UpperCaseName = k.UpperCaseName;
					p.htObjects[key] = objui;
				}
			}
		}

		private void Form1_Resize(object sender, System.EventArgs e)
		{
			_Resize();
		}

		private void splitter1_Resize(object sender, System.EventArgs e)
		{
			_Resize();
		}

		private void splitter2_Resize(object sender, System.EventArgs e)
		{
			_Resize();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The DPI captured here is used by mnuComponents_Click and SaveINI to scale sizes.
			dpiX = e.Graphics.DpiX;
			dpiY = e.Graphics.DpiY;
			base.OnPaint(e);
		}

		private void _Resize()
		{
			// The subs panel sits right of splitter2 and the tab control takes the remaining
			// width; the description box fills from splitter1 down to the status bar.
			this.pnlTvSub.Left = splitter2.Left + splitter2.Width;
			this.tbc.Width = this.ClientSize.Width - pnlTvSub.Width - this.splitter2.Width + 3;

			this.txtDesc.Top = splitter1.Top + splitter1.Height;
			this.txtDesc.Height = this.ClientSize.Height - this.txtDesc.Top - this.statusBar1.Height;
			this.tbc.Top = toolBar1.Top + toolBar1.Height;
			this.tbc.Height = this.ClientSize.Height - this.txtDesc.Height - toolBar1.Height - splitter1.Height - this.statusBar1.Height + 3;

			tvSubs.Width = this.pnlTvSub.Width - 2;
			statusBar1.Panels[0].Width = Math.Max(this.txtDesc.Width, 26);
			// The debug panel is laid over the description box, one pixel lower and one pixel
			// shorter.
			this.pnlDebug.Width = this.txtDesc.Width;
			this.pnlDebug.Height = this.txtDesc.Height - 1;
			this.pnlDebug.Left = this.txtDesc.Left;
			this.pnlDebug.Top = this.txtDesc.Top + 1;
		}
		private void Form1_Load(object sender, System.EventArgs e)
		{
			try
            {
				// The current directory is set to the application folder so the relative names
				// delete.txt and license.txt resolve there.
				if (!System.IO.Directory.Exists(Application.CommonAppDataPath)) System.IO.Directory.CreateDirectory(Application.CommonAppDataPath);
				if (!System.IO.Directory.Exists(Application.CommonAppDataPath + "\\Tzor")) System.IO.Directory.CreateDirectory(Application.CommonAppDataPath + "\\Tzor");
				System.IO.Directory.SetCurrentDirectory(CReturnPath.AppPath());


				//Registration
				Microsoft.Win32.RegistryKey delLocalMachine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
				Microsoft.Win32.RegistryKey del2 = delLocalMachine.OpenSubKey("Anywhere Software");
				// A delete.txt file forces registration even when a registry value is stored.
				if (System.IO.File.Exists("delete.txt")) del2 = null;
				if (del2 == null || del2.GetValue("Value") == null)
				{
					// A license file picked elsewhere is copied into the application folder and
					// the original is deleted, ignoring any delete failure.
					if (!System.IO.File.Exists("license.txt"))
					{
						MessageBox.Show("Please locate the license file.", "Registration", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Question);
						openFileDialog1.FileName = "license.txt";
						openFileDialog1.Filter = "License File|license.txt";
						if (openFileDialog1.ShowDialog(this) == DialogResult.Cancel)
						{
							Application.Exit();
							return;
						}
						System.IO.File.Copy(openFileDialog1.FileName, System.IO.Path.Combine(CReturnPath.AppPath(), "license.txt"), true);

						try {System.IO.File.Delete(openFileDialog1.FileName);}catch{}
						System.IO.Directory.SetCurrentDirectory(CReturnPath.AppPath());
					}
					MessageBox.Show(this, "Please enter the email address used when purchasing Basic4ppc.\nContact support@vendor.example if you require any assistance.", "Registration", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Question);
					int c = 0;
					Dbasic.Other.frmGridSize frmGridSize1 = new Dbasic.Other.frmGridSize("Registration", "", "Email address:");
					Dbasic.Other.Crypto c1 = new Dbasic.Other.Crypto();
					byte [] cw = null;
					byte [] bg = null;
					int chahatham = 0;
					bool registered = false;
					while (true)
					{
						chahatham = 0;
						frmGridSize1.ShowDialog(this);
						if (Dbasic.Other.frmGridSize.stringReturnValue != "")
						{
							// The entered address has spaces removed and is lowercased before it
							// is encrypted with the key from mafteah.
							Dbasic.Other.frmGridSize.stringReturnValue = Dbasic.Other.frmGridSize.stringReturnValue.Replace(" ", "").ToLower(CRunner.cul);
							cw = c1.Encrypt(mafteah().ToString(CRunner.cul),System.Text.Encoding.UTF8.GetBytes(Dbasic.Other.frmGridSize.stringReturnValue));
							// Results shorter than 15 bytes are replaced with a zero-filled
							// 15-byte buffer before the check.
							if (cw.Length < 15)
							{
								bg = new byte[15];
								for (int ad = 0; ad < 15; ad++)
									bg[ad] = (byte)((ad < cw.Length - 1)? cw[ad]: 0);
							} 
							else bg = cw;


							c++;
							// Scalars sets chahatham, and registration succeeds only when it comes
							// back as 17; the address is then stored in the registry.
							Scalars(bg, ref chahatham, ref this.mebalbel1);
							if (chahatham == 17)
							{
								try
								{
									if (System.IO.File.Exists("delete.txt")) System.IO.File.Delete("delete.txt");
								}catch{}
								MessageBox.Show("Basic4ppc is now registered.");
								delLocalMachine.CreateSubKey("Anywhere Software");
								del2 = delLocalMachine.OpenSubKey("Anywhere Software", true);
								del2.SetValue("Value", Dbasic.Other.frmGridSize.stringReturnValue);
								registered = true;
								break;
							}
							else
							{
								if (MessageBox.Show("Unknown email address.\nDo you want to enter another address?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == DialogResult.No)
								{
									Application.Exit();
									return;
								}
							}
							// After a failed attempt the wait cursor shows for two seconds and the
							// text is reselected for another try.
							System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
							System.Threading.Thread.Sleep(2000);
							System.Windows.Forms.Cursor.Current = Cursors.Default;
							frmGridSize1.SelectText();
							// Only three attempts are allowed; leaving the loop unregistered exits
							// the application.
							if (c == 3) break;
						}
					}
					if (!registered)
					{
						Application.Exit();
						return;
					}
				}
				else
				{
					// Already registered: the stored address goes through the same encrypt, pad
					// and Scalars steps at each start, and a mismatch or missing license file ends
					// up in the catch below, which exits.
					if (!System.IO.File.Exists("license.txt")) throw new Exception("License file is missing.");
					Dbasic.Other.Crypto c2 = new Dbasic.Other.Crypto();
					byte [] cc1 = null;
					byte [] bx = null;
					int muwtach = 0;
					cc1 = c2.Encrypt(mafteah().ToString(CRunner.cul),System.Text.Encoding.UTF8.GetBytes((string)del2.GetValue("Value")));
					if (cc1.Length < 15)
					{
						bx = new byte[15];
						for (int ad = 0; ad < 15; ad++)
							bx[ad] = (byte)((ad < cc1.Length - 1)? cc1[ad]: 0);
					} 
					else bx = cc1;

					Scalars(bx, ref muwtach, ref this.mebalbel1);
					if (muwtach != 17) throw new Exception("Invalid email address.");
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("An error has occurred during the registration process.\nError message: " + ex.Message + "\nPlease contact support@vendor.example", "", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
			// The GUI thread runs at lowest priority and as a background thread, so it does not
			// keep the process alive.
			this.tdGui = new System.Threading.Thread(new System.Threading.ThreadStart(this.tdGuiStart));
			this.tdGui.Name = "GUI";
			this.tdGui.Priority = System.Threading.ThreadPriority.Lowest;
			this.tdGui.IsBackground = true;
			this.tdGui.Start();
			this._Resize();
			// A command-line file is opened only when its extension is .sbp, compared
			// case-insensitively.
			if (commandLineFile.Length > 0)
			{
				if (Path.GetExtension(commandLineFile).ToLower(CRunner.cul) == ".sbp")
				{
					this.OpenFile(commandLineFile);
					textBox1.Focus();
				}
			}
			else
			{
				textBox1.Focus();
			}
		}
		private void SaveINI()
		{
			// Settings are written one per line in a fixed order, so whatever reads this file must
			// expect the same order.
			float dx = dpiX / 96;
			float dy = dpiY / 96;
			using (StreamWriter sw = new StreamWriter(Path.Combine(Application.StartupPath, "B4Pv6.ini"), false, System.Text.Encoding.UTF8))
			{
				sw.WriteLine(this.Left);
				sw.WriteLine(this.Top);
				
				// Sizes are stored at 96 DPI with a minimum of 300; at 144 DPI dx is 1.5, so a
				// client width of 900 is stored as 600.
				int width = (int)Math.Max(ClientSize.Width / dx, 300);
				int height = (int)Math.Max(ClientSize.Height / dy, 300);
				// When the window is maximized or minimized, the stored Form1Width and Form1Height
				// are written instead of the current client size.
				if (this.WindowState == FormWindowState.Normal)
				{
					sw.WriteLine(width.ToString(CRunner.cul)); //Width
					sw.WriteLine(height.ToString(CRunner.cul));
				}
				else
				{
					sw.WriteLine(this.Form1Width.ToString(CRunner.cul)); //Width
					sw.WriteLine(this.Form1Height.ToString(CRunner.cul));
				}
				sw.WriteLine(textBox1.Font.FontFamily.Name);
				sw.WriteLine(textBox1.Font.Size.ToString(CRunner.cul));
				sw.WriteLine(textBox1.Font.Bold);
				sw.WriteLine((this.WindowState == FormWindowState.Maximized).ToString(CRunner.cul));
				sw.WriteLine(this.doc.TabSize.ToString(CRunner.cul));
				sw.WriteLine(this.mnuWordWrap.Checked.ToString(CRunner.cul));
				sw.WriteLine(this.mnuAutoSave.Checked.ToString(CRunner.cul));
				sw.WriteLine(this.mnuCheckUnassigned.Checked.ToString(CRunner.cul));
				sw.WriteLine(this.mnuAutoCaseCorrect.Checked.ToString(CRunner.cul));
				sw.WriteLine(this.mnuRunAfter.Checked.ToString(CRunner.cul));
				sw.WriteLine(this.mnuOptimized.Checked.ToString(CRunner.cul));
				sw.WriteLine(frmInclude.blnCopyLibraries.ToString(CRunner.cul));
				sw.WriteLine(((int)(tvSubs.Width / dx)).ToString(CRunner.cul));
				sw.WriteLine(((int)(this.txtDesc.Height / dy)).ToString(CRunner.cul));
				// The recent files count comes before the names so they can be read back, and the
				// keyword autocomplete flag follows them as the last line.
				sw.WriteLine(this.recentFiles.Count);
				foreach (Object line in recentFiles)
				{
					sw.WriteLine((String) line);
				}
				sw.WriteLine(this.mnuIncludeKeywordsAutoComplete.Checked.ToString(CRunner.cul));
			}
		}

	} // End Class
} // End Namespace
