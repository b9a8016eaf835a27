/*
 * Wraps a Windows Forms tab control in a panel placed on a host control, keeping the tab control
 * at a one-pixel offset inside it. Position and visibility act on the panel, size on both, and
 * Enabled, selection and page operations on the inner tab control. Selection changes are re-raised
 * as SelectionChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TabControl
{
	public class TabControl : IDisposable
	{
		public event EventHandler SelectionChanged;
		
		private Control frm;
		private System.Windows.Forms.TabControl tbc;
		
		private object[] eventObject;
		
		public TabControl(Control formName,int Left,int Top,int Width,int Height)
		{
			frm = formName;
			pnl = new Panel();
			tbc = new System.Windows.Forms.TabControl();
			pnl.Size = tbc.Size = new Size(Width,Height);
			pnl.Location = new Point(Left,Top);
			tbc.Left = 1;
			tbc.Top = 1;
			// Built once and used as the sender of every SelectionChanged: handlers get this
			// two-element array (wrapper, event name), not the wrapper itself.
			eventObject = new object[] {this,"SelectionChanged"};
			tbc.SelectedIndexChanged += new EventHandler(tbc_SelectedIndexChanged);
			pnl.Controls.Add(tbc);
			frm.Controls.Add(pnl);
		}
		
		void tbc_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Handlers receive null event args.
			if (SelectionChanged != null)
				SelectionChanged(eventObject,null);
		}
		
		public double DLLVersion {
			get {return 1.00;}
		}
		
		private Panel pnl = new Panel();
		
		public void AddControl(Control controlName,int PageIndex,int Left,int Top)
		{
			// Setting Parent moves the control out of any previous container; an out-of-range
			// PageIndex makes the TabPages indexer throw.
			controlName.Parent = (Control)tbc.TabPages[PageIndex];
			controlName.Location = new Point(Left,Top);
		}
		
		public void AddTabPage(string Text)
		{
			TabPage pg = new TabPage();
			pg.Text = Text;
			tbc.TabPages.Add(pg);
		}
		
		public void RemoveTabPage(int PageIndex)
		{
			tbc.TabPages.RemoveAt(PageIndex);
		}
		
		public int SelectedIndex
		{
			get { return tbc.SelectedIndex; }
			set { tbc.SelectedIndex = value; }
		}
		
		public void SetColor(int TabPage,int Color)
		{
			// The int is read as 32-bit ARGB with alpha in the high byte, so 0xFF0000 gives alpha
			// 0, while -65536 (0xFFFF0000) gives opaque red.
			tbc.TabPages[TabPage].BackColor = System.Drawing.Color.FromArgb(Color);
		}
		
		public void SetText(int TabPage,string Text)
		{
			tbc.TabPages[TabPage].Text = Text;
		}
		
		public int PageCount()
		{
			return tbc.TabPages.Count;
		}
		
		public System.Windows.Forms.TabControl control {
			get {return tbc;}
			set {tbc = value;}
		}
		
		public int Width {
			get {return pnl.Width;}
			set {pnl.Width = value;tbc.Width = value;}
		}
		
		public int Height {
			get {return pnl.Height;}
			set {pnl.Height = value;tbc.Height = value;}
		}
		
		public int Left {
			get {return pnl.Left;}
			// Only the panel moves; the tab control keeps its offset within it.
			set {pnl.Left = value;}
		}
		
		public int Top {
			get {return pnl.Top;}
			set {pnl.Top = value;}
		}
		
		public bool Visible {
			get {return pnl.Visible;}
			set {pnl.Visible = value;}
		}
		
		public bool Enabled {
			get {return tbc.Enabled;}
			set {tbc.Enabled = value;}
		}
		
		//IDisposable interface member
		public void Dispose()
		{
			//clear the events
			SelectionChanged = null;
			tbc.Dispose();
		}
	}
}
