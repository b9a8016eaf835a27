using System.Windows.Forms;

namespace Dbasic.Other
{
	/// <summary>
	/// A TabControl whose tabs can be reordered by dragging a tab over another one with the left
	/// mouse button.
	/// </summary>
	public class DraggableTabControl : TabControl
	{
		private TabPage dragged = null;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragged = e.Button == MouseButtons.Left ? SelectedTab : null;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragged = null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragged == null || e.Button != MouseButtons.Left) return;
			for (int i = 0; i < TabCount; i++)
			{
				if (TabPages[i] != dragged && GetTabRect(i).Contains(e.X, e.Y))
				{
					TabPages.Remove(dragged);
					TabPages.Insert(i, dragged);
					SelectedTab = dragged;
					return;
				}
			}
		}
	}
}
