/*
 * A menu entry in the designer's menu tree, held as a tree node with its own name and checked and
 * enabled flags. ToString writes it as an addmenuitem(...)@ command that names its owner: the
 * parent menu item for a nested item, or the form's name for a top-level one.
 */
using System;
using System.Windows.Forms;

namespace Dbasic.DesignControls
{
	public class CDesignMenu : TreeNode
	{
		private frmDesign frmDesign;
		private string _name;
		private bool _checked = false;
		/// <summary>
		/// Starts false, so a new item is written as disabled until myEnabled is set.
		/// </summary>
		private bool _enabled = false;
		public CDesignMenu(frmDesign frmDesign)
		{
			this.frmDesign = frmDesign;
		}
		public override string ToString()
		{
			string s;
			if (Parent is CDesignMenu)
			{
				s = ((CDesignMenu)Parent).myName.ToLower(CRunner.cul);
			}
			else
			{
				s = this.frmDesign.name.ToLower(CRunner.cul);
			}
			s = "addmenuitem(" + frmDesign.Psik (s, true, false) + frmDesign.Psik (myName, true, false) + frmDesign.Psik (Text, true, true) + frmDesign.Psik (myEnabled.ToString(CRunner.cul), true, false) + frmDesign.Psik (myChecked.ToString(CRunner.cul), false, false) + ")@";
			return s;
		}
		public string myName
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		public bool myChecked
		{
			get
			{
				return _checked;
			}
			set
			{
				_checked = value;
			}
		}
		public bool myEnabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}
	}
}
