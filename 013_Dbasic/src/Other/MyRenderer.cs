/*
 * Extends the syntax editor renderer. On a vertical scrollbar, once the base background is drawn,
 * it adds a 4-pixel tick for each line indicator and for every span in the breakpoint, mark and
 * "Current statement" layers. Each tick is placed in proportion to its display line.
 */
using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.WinUICore;
using System.Windows.Forms;
using System.Drawing;


namespace Dbasic.Other
{
	/// <summary>
	/// A customized renderer that marks line indicators, breakpoints,
	/// marked words and the current statement on the vertical scrollbar.
	/// </summary>
	internal class MyRenderer : VisualStudio2005SyntaxEditorRenderer
	{
		public MyRenderer(Form1 form1)
		{
			this.form1=form1;
		}

		private Form1 form1;
		SolidBrush wordsBrush=new SolidBrush(Color.Turquoise);
		SolidBrush breakPointBrush=new SolidBrush(Color.Red);
		public override void DrawScrollBarBackground(System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle bounds, QuaneniaSoftware.WinUICore.ScrollBar scrollBar)
		{
			base.DrawScrollBarBackground (e, bounds, scrollBar);
			if((scrollBar.Orientation==Orientation.Vertical))
			{
				if(form1.textBox1!=null)
				{
					Rectangle r=scrollBar.BarrelBeforeThumbBounds;
			
					// Ticks are drawn only when the barrel has height on either side of the thumb.
					if(r.Height!=0 || scrollBar.BarrelAfterThumbBounds.Height!=0)
					{
						
						
						foreach (LineIndicator li in form1.currentPage.textBox1.Document.LineIndicators)
						{
							
							drawSpan(li.DocumentLineIndex,Brushes.Olive,e.Graphics, scrollBar);
						}

						foreach (SpanIndicator si in form1.textBox1.Document.SpanIndicatorLayers[CCodePage.BP_KEY])
						{
							drawSpan(si,breakPointBrush,e.Graphics, scrollBar);
						}
						foreach (SpanIndicator  si in form1.textBox1.Document.SpanIndicatorLayers[CCodePage.MARK_KEY])
						{
							drawSpan(si,wordsBrush,e.Graphics, scrollBar);
						}
						foreach (SpanIndicator  si in form1.textBox1.Document.SpanIndicatorLayers["Current statement"])
						{
							drawSpan(si,Brushes.Yellow,e.Graphics, scrollBar);
						}
					}
				}
			}
		}
		

		/// <summary>
		/// Converts the span's first offset to a display line in the current view, then draws that
		/// line.
		/// </summary>
		private	void drawSpan(SpanIndicator si, Brush brush, Graphics g,QuaneniaSoftware.WinUICore.ScrollBar scrollBar)
		{
			int siLine=form1.currentPage.textBox1.SelectedView.OffsetToPosition(si.TextRange.FirstOffset).Line;
			
			drawSpan(siLine,brush,g,scrollBar);
		}
		private	void drawSpan(int siLine, Brush brush, Graphics g,QuaneniaSoftware.WinUICore.ScrollBar scrollBar)
		{
			int count=form1.currentPage.textBox1.SelectedView.DisplayLines.Count;
			Single loc=(Single)siLine/(count-1);
			g.FillRectangle(brush,2,scrollBar.Width+loc*(scrollBar.Height-2*scrollBar.Width-4),
				scrollBar.Width-4, 4);
			
		}



	}

}
