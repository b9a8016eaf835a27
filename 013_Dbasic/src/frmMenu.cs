/*
 * Edits the designer's menu as a TreeView of CDesignMenu nodes filled by LoadItems from
 * frmDesign.menuText. The edit fields are not bound to a node: SaveItem copies them into current
 * when another node is selected or OK is pressed. OK writes the tree depth-first back into
 * menuText and marks the design changed, unless a name is rejected.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dbasic.DesignControls;

namespace Dbasic
{
	/// <summary>
	/// The designer's menu editor. The form's addmenuitem records (frmDesign.menuText) are shown
	/// as a tree of CDesignMenu nodes; OK writes the tree back, parents before their children.
	/// </summary>
	public class frmMenu : Form
	{
		private frmDesign frmDesign;
		/// <summary>
		/// The node whose values the edit fields show; null when none is selected or the selected
		/// one was removed.
		/// </summary>
		private CDesignMenu current;

		TreeView tvMenu;
		Label lblName;
		Label lblText;
		TextBox txtName;
		TextBox txtText;
		CheckBox chkEnabled;
		CheckBox chkChecked;
		Button btnAdd;
		Button btnAddSub;
		Button btnRemove;
		Button btnOK;
		Button btnCancel;

		public frmMenu(frmDesign frmDesign, Form1 form1)
		{
			this.frmDesign = frmDesign;
			InitializeComponent();
			LoadItems();
			tvMenu.ExpandAll();
		}

		private void InitializeComponent()
		{
			this.tvMenu = new TreeView();
			this.lblName = new Label();
			this.lblText = new Label();
			this.txtName = new TextBox();
			this.txtText = new TextBox();
			this.chkEnabled = new CheckBox();
			this.chkChecked = new CheckBox();
			this.btnAdd = new Button();
			this.btnAddSub = new Button();
			this.btnRemove = new Button();
			this.btnOK = new Button();
			this.btnCancel = new Button();

			this.tvMenu.Location = new Point(12, 12);
			this.tvMenu.Size = new Size(200, 240);
			this.tvMenu.HideSelection = false;
			this.tvMenu.AfterSelect += new TreeViewEventHandler(this.tvMenu_AfterSelect);

			this.lblName.Location = new Point(224, 15);
			this.lblName.Size = new Size(50, 20);
			this.lblName.Text = "Name:";
			this.txtName.Location = new Point(276, 12);
			this.txtName.Size = new Size(130, 20);

			this.lblText.Location = new Point(224, 45);
			this.lblText.Size = new Size(50, 20);
			this.lblText.Text = "Text:";
			this.txtText.Location = new Point(276, 42);
			this.txtText.Size = new Size(130, 20);

			this.chkEnabled.Location = new Point(224, 72);
			this.chkEnabled.Size = new Size(90, 20);
			this.chkEnabled.Text = "Enabled";
			this.chkChecked.Location = new Point(316, 72);
			this.chkChecked.Size = new Size(90, 20);
			this.chkChecked.Text = "Checked";

			this.btnAdd.Location = new Point(224, 104);
			this.btnAdd.Size = new Size(182, 24);
			this.btnAdd.Text = "Add Menu Item";
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnAddSub.Location = new Point(224, 134);
			this.btnAddSub.Size = new Size(182, 24);
			this.btnAddSub.Text = "Add Sub Item";
			this.btnAddSub.Click += new EventHandler(this.btnAddSub_Click);
			this.btnRemove.Location = new Point(224, 164);
			this.btnRemove.Size = new Size(182, 24);
			this.btnRemove.Text = "Remove Item";
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);

			this.btnOK.Location = new Point(224, 228);
			this.btnOK.Size = new Size(88, 24);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(318, 228);
			this.btnCancel.Size = new Size(88, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(420, 264);
			this.Controls.Add(this.tvMenu);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.chkChecked);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnAddSub);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Menu Editor";
		}

		/// <summary>
		/// Records are "addmenuitem(parent,name,"text",enabled,checked)@". A top-level item names
		/// the form as its parent; the parent of a sub item is read before it.
		/// </summary>
		private void LoadItems()
		{
			string s = frmDesign.menuText;
			int start = 0, fin;
			string parent, name, text;
			bool enabled, chk;
			while ((start = s.IndexOf("addmenuitem(", start)) != -1)
			{
				// fin is the end of this record; the 12 skipped characters are the length of
				// "addmenuitem(", so the substring is the argument list inside the parentheses.
				fin = s.IndexOf(")@", start);
				CBuildDesigner.MenuGetProperties(s.Substring(start + 12, fin - start - 12), out parent, out name, out text, out enabled, out chk);
				CDesignMenu m = new CDesignMenu(frmDesign);
				m.myName = name;
				m.Text = text;
				m.myEnabled = enabled;
				m.myChecked = chk;
				CDesignMenu p = FindItem(tvMenu.Nodes, parent);
				// A parent that matches no loaded item, such as the form's name, puts the item at
				// the top level.
				if (p == null)
					tvMenu.Nodes.Add(m);
				else
					p.Nodes.Add(m);
				start = fin;
			}
		}

		private CDesignMenu FindItem(TreeNodeCollection nodes, string name)
		{
			foreach (CDesignMenu m in nodes)
			{
				if (m.myName.ToLower(CRunner.cul) == name)
					return m;
				CDesignMenu found = FindItem(m.Nodes, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The fields are written into the item that was selected before.
		/// </summary>
		private void SaveItem()
		{
			if (current == null)
				return;
			current.myName = txtName.Text;
			current.Text = txtText.Text;
			current.myEnabled = chkEnabled.Checked;
			current.myChecked = chkChecked.Checked;
		}

		private void tvMenu_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SaveItem();
			current = (CDesignMenu)e.Node;
			txtName.Text = current.myName;
			txtText.Text = current.Text;
			chkEnabled.Checked = current.myEnabled;
			chkChecked.Checked = current.myChecked;
		}

		private void AddItem(TreeNodeCollection nodes)
		{
			CDesignMenu m = new CDesignMenu(frmDesign);
			string s;
			int i = 0;
			// The name must not be used by another item, nor by the other forms.
			do
			{
				i++;
				s = "menu" + i.ToString(CRunner.cul);
			}
			while (FindItem(tvMenu.Nodes, s) != null || frmDesign.htNames.Contains(s));
			// The test uses lower case, as FindItem compares; if Menu1 and Menu2 exist, i stops at
			// 3 and the item is named Menu3.
			m.myName = "Menu" + i.ToString(CRunner.cul);
			m.Text = m.myName;
			m.myEnabled = true;
			nodes.Add(m);
			tvMenu.SelectedNode = m;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			AddItem(tvMenu.Nodes);
		}

		private void btnAddSub_Click(object sender, EventArgs e)
		{
			if (current != null)
				AddItem(current.Nodes);
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (current == null)
				return;
			CDesignMenu m = current;
			// current is cleared before removal so the next AfterSelect's SaveItem does not write
			// the fields into the removed item.
			current = null;
			m.Remove();
		}

		private void WriteItems(TreeNodeCollection nodes, StringBuilder sb)
		{
			foreach (CDesignMenu m in nodes)
			{
				// An exception from CheckName stops the write; btnOK_Click catches it, shows it
				// and keeps the dialog open with menuText unchanged.
				frmDesign.CheckName(m.myName);
				sb.Append("\r\n" + m.ToString());
				WriteItems(m.Nodes, sb);
			}
		}

		/// <summary>
		/// menuText keeps a leading "\r\n", which frmDesign.Save strips.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// SaveItem runs first, so edits to the selected item are part of what is written.
			SaveItem();
			StringBuilder sb = new StringBuilder();
			try
			{
				WriteItems(tvMenu.Nodes, sb);
			}
			catch (Exception ex)
			{
				Form1.ShowSourceError(ex.Message);
				return;
			}
			frmDesign.menuText = sb.ToString();
			frmDesign.saveChanges = true;
			this.Close();
		}
	}
}
