using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Resources;
using System.IO;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using Dbasic.Other;

namespace Dbasic
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs on the background thread started by button1_Click. It resets all interpreter state,
		/// then blocks in a message loop if the program has a main form.
		/// </summary>
		private void RunProgram()
		{
			stLocals = new Stack();

			CRunner.alFormsDisplayOrder = new ArrayList();
			if (frmFind != null)
				frmFind.Close();

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			CRunner.htSubs = new Hashtable();

			CRunner.htLabels = new Hashtable();
			CRunner.lines = new ArrayList();
			CRunner.alGotoWords = new ArrayList();

			// The null entry takes index 0, so goto words added later start at index 1.
			CRunner.alGotoWords.Add(null);
			CRunner.errorMessage = "";
			CRunner.objectsText = "";
			CRunner.htControls = new Hashtable();
			// Sized to the page count and filled in the same order as htCodePages is walked below.
			CRunner.modulesNames = new string [htCodePages.Count];

			try
			{
				// If splitting fails, restore the cursor and leave debug mode; nothing has been
				// started yet.
				lw.BreakToLines(htCodePages, false, false);
			}
			catch(Exception e)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				System.Windows.Forms.MessageBox.Show(e.Message, "Basic4ppc", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				this.DebugMode = false;
				
				return ;
			}
			CRunner.globals.Arrays = new Hashtable();
			CRunner.globals.Reg = new Hashtable();

			int i = 0;
			//build the gorand variable of all objects in the code
			CRunner.alDesignText.Clear();
			foreach(DictionaryEntry de in htCodePages)
			{
				CCodePage page = (CCodePage)de.Value;

				foreach(DictionaryEntry de2 in page.htObjects)
				{
					CRunner.objectsText += "_" + page.nameToLower + "_" + de2.Key.ToString() + ":" + ((ObjectsUI)de2.Value).className + "\r\n";
				}
				CRunner.alDesignText.Add(page.pageDesignText);

				CRunner.modulesNames[i] = page.nameToLower;
				i++;
			}
			// The argument array is registered under the main module's name before StartProgram,
			// so it exists when the program begins.
			CRunner.globals.Arrays.Add(CRunner.FixModuleNames("args", MainName.ToLower(CRunner.cul)), this.GetArguments());

			CRunner.StartProgram();

			if (CRunner.mainForm != null)
			{
				try
				{
					Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
					// Runs a message loop on this background thread until the program exits, on the
					// shown form as the compiled program does (under Mono, ExitThread from a loop with
					// no form ends the IDE's loop instead). An exception shows the stored error message
					// unless the quit flag was set.
					System.Windows.Forms.Application.Run(CRunner.shownForm);
				}
				catch
				{
					if (!CRunner.blnQuitFlag && CRunner.errorMessage != "")
					{
						MessageBox.Show(CRunner.errorMessage);
					}
					this.DebugMode = false;
				}
			}
			else
			{
                CRunner.CloseProgram();
				// With no main form there is no loop to wait on, so the end is marshalled to the
				// UI thread.
				textBox1.Invoke(doEndProgram);
			}
		}

		/// <summary>
		/// Splits on spaces, and a quoted part is one argument. For example, a "b c" d gives a, b
		/// c, d. Empty pieces are dropped.
		/// </summary>
		private string[] GetArguments()
		{
			if (this.commandLine.Length == 0)
				return new string[0];
			ArrayList ar = new ArrayList();
			int i = 0, begin = -1;
			while(i < commandLine.Length)
			{
				if (commandLine[i] == '"')
				{
					begin = i;
					i ++;
					while(i < commandLine.Length && commandLine[i] != '"')
					{
						i ++;
					}
					string t = commandLine.Substring(begin + 1, i - begin - 1);
					if (t.Length > 0)
						ar.Add(t);

					// begin points at the closing quote, so text after it up to the next space
					// becomes a separate argument.
					begin = i;
				}
				else if (commandLine[i] == ' ')
				{
					string t = commandLine.Substring(begin + 1, i - begin - 1);
					if (t.Length > 0)
						ar.Add(t);

					begin = i;
				}
				i ++;
			}
			// After an unterminated quote, i ends at Length + 1, so this tail step is skipped.
			if (i == commandLine.Length)
			{
				string t = commandLine.Substring(begin + 1, i - begin - 1);
				if (t.Length > 0)
					ar.Add(t);
			}
			return (string[])ar.ToArray(typeof(string));
		}

		public void EndProgram()
		{
			this.DebugMode = false;
		}

		#region Include
        /// <summary>
        /// Collects the included dll files into the assembly array and
        /// loads the text of the included txt files.
        /// </summary>
        /// <param name="type">mahshev or hanshev</param>
        public void LoadIncludeFiles(string type)
        {
            //search the default path for any dll files and add them to the assembly array
            CRunner.alAssembly.Clear();
            // DLLs are always taken from the desktop list, whatever the type.
            ArrayList alFiles = frmInclude.alDesktop;
            foreach (string s in alFiles)
            {
                if (Path.GetExtension(s).ToLower(CRunner.cul) == ".dll")
                    CRunner.alAssembly.Add(s);
            }
            //load other files
            if (type == "mahshev")
                alFiles = frmInclude.alDesktop;
            else
                alFiles = frmInclude.alDevice;
            includedText = "";
            foreach (string s in alFiles)
            {
                if (Path.GetExtension(s).ToLower(CRunner.cul) == ".txt")
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, s), Encoding.UTF8))
                        {
                            includedText += "\r\n" + sr.ReadToEnd();
                        }
                    }
                    catch
                    {
                        // The first unreadable file stops loading; text from earlier files stays
                        // in includedText.
                        ShowSourceError("Error loading file: \n" + s);
                        this.DebugMode = false;
                        return;
                    }
                }
            }
        }
        #endregion
        private void button1_Click(object sender, System.EventArgs e)
        {
            if (this.frmFind != null)
                frmFind.Close();

            // Pressing the button while running acts as stop, not as a new run.
            if (this.DebugMode)	//stop was pressed while in debug mode. disable break if it was enabled
            {
                BreakMode = false;
                mnuResume_Click();
                return;
            }
            if (this.mnuAutoSave.Checked)
                mnuSave_Click(null, null);
                
            this.DebugMode = true;
            LoadIncludeFiles("mahshev");
            if (!this.DebugMode)
                return;
            CRunner.TransColor = Color.Violet;

            stopAtNextLine = false;
            staySuspended = false;
            pause = false;

            tdB4P = new System.Threading.Thread(new System.Threading.ThreadStart(this.doStartProgram));
            tdB4P.Name = "B4P";
            tdB4P.IsBackground = true;
            // The interpreter thread runs a forms message loop, so it uses STA.
            tdB4P.ApartmentState = ApartmentState.STA;
            tdB4P.Start();
        }


	}
}
