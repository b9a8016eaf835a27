/*
 * A find-and-replace dialog that searches the text of form1.currentPage and selects each match in
 * form1.textBox1. Find Next and Replace Next share one search that starts at the current selection
 * and wraps to the beginning of the text. Replace All walks every match in the whole text, or in
 * the selection only. A search ignoring case lowers both the text and the pattern with
 * CRunner.cul. Each Find run copies the pattern into the shared options object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;



namespace Dbasic.Other
{
	/// <summary>
	/// Find dialog box.
	/// </summary>
	public class FindReplaceForm : Form
	{
		TextBox txtFind;
		Label label1;
		Button btnFindNext;
		Label label2;
		CheckBox chkCase;
		TextBox txtReplace;
		Button btnReplace;
		Button btnReplaceAll;
		CheckBox chkSelection;
		Form1 form1;
		QuaneniaSoftware.SyntaxEditor.FindReplaceOptions options;
		System.ComponentModel.Container components = null;

		
		/// <summary>
		/// The search always runs on form1.textBox1, the editor of the current page.
		/// </summary>
		public FindReplaceForm(QuaneniaSoftware.SyntaxEditor.SyntaxEditor editor,QuaneniaSoftware.SyntaxEditor.FindReplaceOptions options,Form1 form1)
		{
			InitializeComponent();
			this.options=options;
			this.form1=form1;
		}

		/// <summary>
		/// FindText follows the search box, so F3 in the editor can repeat the search.
		/// </summary>
		public QuaneniaSoftware.SyntaxEditor.FindReplaceOptions Options
		{
			set
			{
				options=value;
				// Empty or multi-line find text is not copied into the box, but FindText is then
				// set to the box's content either way.
				if (options.FindText.Length>0 && options.FindText.IndexOf("\n")==-1)
				{
					txtFind.Text=options.FindText;
				}
				options.FindText=txtFind.Text;
			}
		}

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.txtFind = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.txtReplace = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnReplace = new System.Windows.Forms.Button();
			this.chkCase = new System.Windows.Forms.CheckBox();
			this.btnReplaceAll = new System.Windows.Forms.Button();
			this.chkSelection = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// txtFind
			// 
			this.txtFind.Location = new System.Drawing.Point(88, 16);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(184, 20);
			this.txtFind.TabIndex = 0;
			this.txtFind.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "Find:";
			// 
			// btnFindNext
			// 
			this.btnFindNext.Location = new System.Drawing.Point(312, 16);
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size(88, 24);
			this.btnFindNext.TabIndex = 2;
			this.btnFindNext.Text = "Find Next (F3)";
			this.btnFindNext.Click += new System.EventHandler(this.findButton_Click);
			// 
			// txtReplace
			// 
			this.txtReplace.Location = new System.Drawing.Point(88, 48);
			this.txtReplace.Name = "txtReplace";
			this.txtReplace.Size = new System.Drawing.Size(184, 20);
			this.txtReplace.TabIndex = 1;
			this.txtReplace.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 24);
			this.label2.TabIndex = 4;
			this.label2.Text = "Replace:";
			// 
			// btnReplace
			// 
			this.btnReplace.Location = new System.Drawing.Point(312, 48);
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Size = new System.Drawing.Size(88, 24);
			this.btnReplace.TabIndex = 3;
			this.btnReplace.Text = "Replace Next";
			this.btnReplace.Click += new System.EventHandler(this.btnReplaceNext_Click);
			// 
			// chkCase
			// 
			this.chkCase.Location = new System.Drawing.Point(24, 80);
			this.chkCase.Name = "chkCase";
			this.chkCase.Size = new System.Drawing.Size(96, 24);
			this.chkCase.TabIndex = 6;
			this.chkCase.TabStop = false;
			this.chkCase.Text = "Match Case";
			// 
			// btnReplaceAll
			// 
			this.btnReplaceAll.Location = new System.Drawing.Point(312, 80);
			this.btnReplaceAll.Name = "btnReplaceAll";
			this.btnReplaceAll.Size = new System.Drawing.Size(88, 24);
			this.btnReplaceAll.TabIndex = 4;
			this.btnReplaceAll.Text = "Replace All";
			this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
			// 
			// chkSelection
			// 
			this.chkSelection.Location = new System.Drawing.Point(120, 80);
			this.chkSelection.Name = "chkSelection";
			this.chkSelection.Size = new System.Drawing.Size(168, 24);
			this.chkSelection.TabIndex = 8;
			this.chkSelection.TabStop = false;
			this.chkSelection.Text = "Replace in selection only";
			// 
			// frmFind
			// 
			this.AcceptButton = this.btnFindNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 118);
			this.Controls.Add(this.chkSelection);
			this.Controls.Add(this.btnReplaceAll);
			this.Controls.Add(this.chkCase);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtReplace);
			this.Controls.Add(this.txtFind);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.label1);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFind";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Find";
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFind_KeyDown);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Click for find next button.
		/// </summary>
		public void findButton_Click(object sender,EventArgs e)
		{
			Find(false);
		}
		private void btnReplaceNext_Click(object sender, System.EventArgs e)
		{
			Find(true);
		}
		private void Find(bool replace)
		{
			QuaneniaSoftware.SyntaxEditor.Selection sel= form1.textBox1.SelectedView.Selection;
			string text=form1.currentPage.Text;
			string word=txtFind.Text;
			options.FindText=word;
			if (replace)
			{
				// Replace Next with an empty replacement returns without searching.
				if (txtReplace.Text.Length<1)
				{
					return;
				}
			}
			if (word.Length==0)
			{
				return;
			}
			if (chkCase.Checked==false)
			{
				text=text.ToLower(CRunner.cul);
				word=this.txtFind.Text.ToLower(CRunner.cul);
			}
			int pos=-1;
			// Find Next searches from one past a selected match; Replace Next, and a search with
			// nothing selected, from the selection start, so a match there is found.
			int start=sel.StartOffset;
			if (!replace && sel.Length>0)
			{
				start+=1;
			}
			// A start past the last character skips the forward search and goes straight to the
			// wrap-around search.
			if (start<=text.Length-1)
			{
				pos=text.IndexOf(word,start,form1.currentPage.Text.Length-start);
			}
			if (pos==-1)
			{
				// Wrap-around search over the first start+word.Length characters, which finds
				// matches beginning at or before start. Example: length 10, start 8, word "ab"
				// searches characters 0 to 9.
				pos=text.IndexOf(word,0,Math.Min(form1.currentPage.Text.Length,start+word.Length));
			}						
			if (pos>-1)
			{
				sel.StartOffset=pos;
				form1.textBox1.SelectedView.Selection.StartOffset=pos;
				form1.textBox1.SelectedView.Selection.EndOffset=pos+word.Length;
				if (replace)
				{
					// A replace overwrites the match just selected with the replacement text.
					form1.textBox1.SelectedView.SelectedText=this.txtReplace.Text;
				}
				form1.textBox1.Focus();
				form1.textBox1.SelectedView.EnsureVisible(sel.StartOffset,true);
			}
		}

		private void btnReplaceAll_Click(object sender, System.EventArgs e)
		{
			QuaneniaSoftware.SyntaxEditor.Selection sel= form1.textBox1.SelectedView.Selection;
			if (txtReplace.Text.Length<1)
			{
				return;
			}
			if (txtFind.Text.Length==0)
			{
				return;
			}
			int pos;
			int selOffset=0;
			string text;
			string replaceWhat=this.txtFind.Text;
			if (chkSelection.Checked)
			{
				if (form1.textBox1.SelectedView.Selection.Length<1)
				{
					return;
				}
				// Only the selected span is searched, and selOffset maps positions in it back to
				// the document.
				text=form1.currentPage.Text.Substring(sel.StartOffset,form1.textBox1.SelectedView.Selection.Length);
				selOffset=sel.StartOffset;
			}
			else
			{
				if (MessageBox.Show("This action will replace: \""+this.txtFind.Text+"\" in the entire text.\nDo you want to continue?","Replace All",MessageBoxButtons.YesNo)==System.Windows.Forms.DialogResult.No)
				{
					return;
				}
				text=form1.currentPage.Text;
			}
			if (this.chkCase.Checked==false)
			{
				text=text.ToLower(CRunner.cul);
				replaceWhat=this.txtFind.Text.ToLower(CRunner.cul);
			}
			// Matches come from an unchanging copy while the editor text shifts with each
			// replacement, so selOffset adds up the length changes. Example: "ab" replaced by
			// "xyz" at copy positions 0 and 5 edits document positions 0 and then 6.
			pos=text.IndexOf(replaceWhat,0);
			int counter=0;
			while (pos!=-1)
			{
				counter++;
				sel.StartOffset=pos+selOffset;
				sel.EndOffset=replaceWhat.Length+sel.StartOffset;
				form1.textBox1.SelectedView.SelectedText=this.txtReplace.Text;
				selOffset+=txtReplace.Text.Length-replaceWhat.Length;
				form1.textBox1.Focus();
				// The next search begins after the matched pattern in the copy, so overlapping
				// matches are skipped.
				pos=text.IndexOf(replaceWhat,pos+replaceWhat.Length);
			}
			// TopMost is cleared so the count message is not hidden behind this dialog.
			this.TopMost=false;
			MessageBox.Show("Number of strings replaced: "+counter,"Basic4ppc",MessageBoxButtons.OK,MessageBoxIcon.Information);
			this.TopMost=true;
		}

		private void frmFind_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// With KeyPreview on, F3 repeats Find Next even while a text box has focus.
			if (e.KeyCode==System.Windows.Forms.Keys.F3)
			{
				findButton_Click(null,null);
			}
		}
	}
}
