using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;
using ScrollBar = QuaneniaSoftware.WinUICore.ScrollBar;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// Represents an intelligent editor with customizable syntax highlighting.
	/// </summary>
	public partial class SyntaxEditor : UIControl, ICommandTarget
	{
		/// <summary>
		/// Removes the view at the specified position.
		/// </summary>
		/// <param name="position">The position of the view to remove.</param>
		private void RemoveView(ba position)
		{
			// Removing a position that holds no view does nothing, so callers may call this for
			// any position.
			if (!HasView(position)) return;

			EditorView view = GetView(position);

			switch (position)
			{
				case global::ba.e :
					bq = null;
					break;
				case global::ba.i :
					br = null;
					break;
				case global::ba.c :
					bp = null;
					break;
				case global::ba.a :
					bo = null;
					break;
				default : break;
			}

			// If the removed view was first in Views the stored view reference is cleared;
			// otherwise the first view is passed to b before the removal.
			if (Views.IndexOf(view) == 0) bs = null;
			else b(Views[0]);

			// The view is taken out of Views before it is disposed, so no later pass over Views
			// reaches a disposed view.
			Views.a(view);
			view.Dispose();

			// Release the display lines of views that are gone
			if ((bm != null) && (bq == null) && (br == null)) bm = null;
			// bn is shared by the views at positions a and c, and bm by those at e and i; each is
			// dropped only when both of its views are gone.
			if ((bn != null) && (bo == null) && (bp == null)) bn = null;
		}

		/// <summary>
		/// Gets a boolean indicating if the editor has any views.
		/// </summary>
		private bool HasViews
		{
			get
			{
				// True when at least one of the four fixed position fields holds a view.
				return ((bp != null) || (bo != null) || (bq != null) || (br != null));
			}
		}

		#region HorizontalSplitterBounds

		/// <summary>
		/// Gets a <see cref="Rectangle"/> indicating the horizontal splitter bounds.
		/// </summary>
		private Rectangle HorizontalSplitterBounds
		{
			get
			{
				// The splitter band is bj pixels tall and centred on the split line ba; with ba
				// 100 and bj 6 it covers rows 97 to 102 from the client top.
				if (HasHorizontalSplit) return new Rectangle(base.ClientRectangle.Left, base.ClientRectangle.Top + ba - (bj / 2), base.ClientRectangle.Width, bj);
				return Rectangle.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Starts a splitter resize operation.
		/// </summary>
		/// <param name="horizontal">Indicates if the horizontal split is being resized.</param>
		/// <param name="vertical">Indicates if the vertical split is being resized.</param>
		/// <param name="x">The x-coordinate client coordinate of the mouse starting point.</param>
		/// <param name="y">The y-coordinate client coordinate of the mouse starting point.</param>
		internal bool StartSplitterResize(bool horizontal, bool vertical, int x, int y)
		{
			// The drag state is kept in fields because UpdateSplitterResize and StopSplitterResize
			// read it on later mouse events.
			bc = horizontal;
			bg = vertical;
			bd = base.PointToScreen(new Point(x, y));
			// The drag offset starts at zero, so a drag with no movement leaves the split where it
			// was.
			be = 0;
			Rectangle screenBounds = base.RectangleToScreen(base.ClientRectangle);
			if (bc) {
				// The allowed offset range is relative to the start point: from half a splitter
				// width below the top edge up to bb pixels short of the bottom edge. With a screen
				// top of 200, a start Y of 300, bj 5 and bottom 600, bb 40, the range is -97 to
				// 260.
				bf = new Range(screenBounds.Top - bd.Y + (int)Math.Ceiling((double)bj / 2), screenBounds.Bottom - bd.Y - bb);
			}
			if (bg) {
				// The vertical case builds the same range along X. If both flags are set, this
				// range replaces the horizontal one.
				bf = new Range(screenBounds.Left - bd.X + (int)Math.Ceiling((double)bj / 2), screenBounds.Right - bd.X - bb);
			}

			// Update flag to indicate that the splitter is being dragged
			if (bf.Min < bf.Max) bh = true;
			// Dragging starts only when the range is non-empty; a control too small to hold both
			// panes returns false and later updates and stops do nothing.
			return bh;
		}

		/// <summary>
		/// Performs a splitter resize update.
		/// </summary>
		internal void UpdateSplitterResize(int x, int y)
		{
			// Mouse moves that come without a started drag are ignored.
			if (!bh) return;

			// Painting is suspended while the split position changes and resumed in finally, so an
			// exception cannot leave painting off.
			base.SuspendPainting();
			try {
				// Calculate delta
				if (bc) {
					// The offset is clamped to the range worked out at the start, so the split
					// never moves past the limits, however far the mouse goes.
					be = Math.Max(bf.Min, Math.Min(bf.Max, y - bd.Y));

					// Set the position
					HorizontalSplitPosition = PointToClient(new Point(0, bd.Y)).Y + be;
				}
				if (bg)
				{
					be = Math.Max(bf.Min, Math.Min(bf.Max, x - bd.X));

					// Set the position
					VerticalSplitPosition = PointToClient(new Point(bd.X, 0)).X + be;
				}
			}
			finally {
				base.ResumePainting();
			}

			// Refresh to ensure correct display
			base.Update();
			// Each scroll bar that exists is repainted at once, so bars move together with the
			// split during the drag.
			if (ci != null) ci.Update();
			if (ck != null) ck.Update();
			if (cm != null) cm.Update();
			if (co != null) co.Update();
			if (cj != null) cj.Update();
			if (cl != null) cl.Update();
			if (cn != null) cn.Update();
			if (cp != null) cp.Update();
		}
		#region StopSplitterResize

		/// <summary>
		/// Stops a splitter resize operation.
		/// </summary>
		internal void StopSplitterResize(bool cancel)
		{
			if (!bh) return;

			// The flag is cleared first, so updates that arrive after the stop are ignored. The
			// cancel argument is not read.
			bh = false;

			// Move the split to the end if the user dragged it close to the edge
			if (bc) {
				// A split dragged into the top sixth of bb is closed fully; with bb 60, any
				// position under 10 becomes 0.
				if (HorizontalSplitPosition < bb/6) HorizontalSplitPosition = 0;
			}
			if (bg) {
				if (VerticalSplitPosition < bb/6) VerticalSplitPosition = 0;
			}
		}
		#endregion

		/// <summary>
		/// Gets a boolean indicating if the splitter is being resized.
		/// </summary>
		internal bool SplitterResizing
		{
			get { return bh; }
		}

		#region VerticalSplitterBounds

		/// <summary>
		/// Gets a <see cref="Rectangle"/> indicating the vertical splitter bounds.
		/// </summary>
		private Rectangle VerticalSplitterBounds
		{
			get
			{
				if (HasVerticalSplit) return new Rectangle(base.ClientRectangle.Left + bl - (bj / 2), base.ClientRectangle.Top, bj, base.ClientRectangle.Height);
				return Rectangle.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Determines if the view exists.
		/// </summary>
		/// <param name="position">The fixed position to check.</param>
		/// <returns>A boolean indicating the result.</returns>
		private bool HasView(ba position)
		{
			return (GetView(position) != null);
		}

		/// <summary>
		/// Gets a boolean indicating if ENTER keypresses are accepted as input.
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates if ENTER keypresses are accepted as input.")]
		internal bool AcceptsReturn
		{
			// Enter is accepted only when the document is multiline.
			get { return b4.Multiline; }
		}

		/// <summary>
		/// Performs auto replacing as necessary.
		/// </summary>
		private void PerformAutoReplace(char character)
		{
			// Nothing is replaced when auto replace is turned off or the document is read-only.
			if (!iz) return;
			if (b4.ReadOnly) return;

			int offset = SelectedView.Selection.FirstOffset;
			// The token holding the first selection offset decides the language and lexical state
			// the triggers are checked against.
			int tokenIndex = b4.Tokens.IndexOf(offset);
			IToken token = b4.Tokens[tokenIndex];
			// A read-only text range around the token stops replacement, even in an editable
			// document.
			if (b4.IsTextRangeReadOnly(b4.Tokens.GetTokenTextRange(tokenIndex))) return;

			// A token with no language of its own falls back to the document language.
			SyntaxLanguage language = (token.Language != null ? token.Language : b4.Language);
			ILexicalState lexicalState = token.LexicalState;
			AutoReplaceTrigger autoReplaceTrigger;
			AutoReplaceEventArgs eventArgs;
			Selection selection;
			foreach(Trigger trigger in language.Triggers) {
				if (!(trigger is AutoReplaceTrigger)) continue;
				autoReplaceTrigger = (AutoReplaceTrigger)trigger;
				if (!autoReplaceTrigger.Characters.Contains(character)) continue;
				if (!autoReplaceTrigger.ValidLexicalStates.Contains(lexicalState)) continue;
				// The language's own entries are looked up first; the global lookup is used only
				// when the trigger allows it and the language found nothing.
				eventArgs = language.AutoReplace.a(b4, offset, character);
				if ((autoReplaceTrigger.AllowGlobalLookup) && (eventArgs == null)) eventArgs = b2.a(b4, offset, character);
				if (eventArgs == null) continue;

				a(new TriggerEventArgs(autoReplaceTrigger));

				// Selection events are suspended while the replaced range is selected and swapped,
				// so handlers see only the final state; finally resumes them even if the
				// replacement throws.
				selection = SelectedView.Selection;
				try {
					selection.SuspendEvents();
					SelectedView.Selection.SelectRange(eventArgs.Offset, eventArgs.Length);
					SelectedView.ReplaceSelectedText(DocumentModificationType.AutoReplace, eventArgs.AutoReplaceEntry.ReplaceText, DocumentModificationOptions.CheckReadOnly);
				}
				finally {
					selection.ResumeEvents();
				}
				// The loop does not stop after one match, so several matching triggers can each
				// replace text for the same character.
				OnAutoReplacePerformed(eventArgs);
			}
		}

		/// <summary>
		/// Turns the silent renderer usage on or off.
		/// </summary>
		/// <param name="silent">A value indicating whether the silent renderer should be used.</param>
		private void SetSilentRenderer(bool silent)
		{
			// Locking on this instance keeps the b5 flag and the usage count in step when calls
			// overlap.
			lock(this) {
				if (silent) {
					// Only register the silent renderer if it is not already in use
					if (!b5) {
						b5 = true;
						QuaneniaSoftware.WinUICore.UIRendererManager.IncrementUsageCount(typeof(ISyntaxEditorRenderer), new bb());

						// Handle change in the actual renderer
						UIRendererManager.RendererData rendererData = UIRendererManager.GetRendererData(typeof(ISyntaxEditorRenderer));
						if (rendererData != null) rendererData.RendererPropertyChanged += new EventHandler(i);
					}
				}
				else {
					// Only change back if the silent renderer has previously been registered
					if (b5) {
						b5 = false;

						// Stop handling change in the actual renderer
						UIRendererManager.RendererData rendererData = UIRendererManager.GetRendererData(typeof(ISyntaxEditorRenderer));
						// The handler is removed before the usage count is lowered, undoing the
						// order used when it was added.
						if (rendererData != null) rendererData.RendererPropertyChanged -= new EventHandler(i);

						QuaneniaSoftware.WinUICore.UIRendererManager.DecrementUsageCount(typeof(ISyntaxEditorRenderer));
					}
				}
			}
		}

		/// <summary>
		/// Initiates a drag operation.
		/// </summary>
		internal void StartDrag(EditorView view)
		{
			bu = view;

			// The dragged range is held in bt for the whole drag and cleared to empty after
			// DoDragDrop returns.
			bt = bu.Selection.EditPositionRange.NormalizedEditPositionRange;

			// Create data object
			IDataObject dataObject = new DataObject();

			if (bu.Selection.Mode == SelectionModes.Block) {
				// Block selections carry a c9 marker so a drop target can tell them from a normal
				// stream.
				dataObject.SetData(typeof(c9).FullName, false, new c9(false, true));
			}
			else {
				if (jj) dataObject.SetData(DataFormats.Html, true, b4.GetSubstringAsHtml(HtmlExportType.InlineFragment, bu.Selection.FirstOffset, bu.Selection.Length, LineTerminator.CarriageReturnNewline));
				if (jk) dataObject.SetData(DataFormats.Rtf, true, b4.GetSubstringAsRtf(Font, bu.Selection.FirstOffset, bu.Selection.Length, LineTerminator.CarriageReturnNewline));
			}

			// Plain text is always added in Unicode and ANSI form, whatever the selection mode.
			dataObject.SetData(DataFormats.UnicodeText, true, bu.SelectedText);
			dataObject.SetData(DataFormats.Text, true, bu.SelectedText);

			// Raise CutCopyDrag
			CutCopyDragEventArgs eventArgs = new CutCopyDragEventArgs(CutCopyDragSource.Drag, dataObject);
			// Handlers of CutCopyDrag may change or replace the data object; the drag uses
			// eventArgs.DataObject, not the local one.
			OnCutCopyDrag(eventArgs);

			// The document Guid and ranges are added after the event, so handlers cannot remove
			// this entry.
			ar dragInfo = new ar(b4.Guid, bt, bu.Selection.TextRange.NormalizedTextRange);
			eventArgs.DataObject.SetData(typeof(ar).FullName, false, dragInfo);

			// Painting is resumed before the blocking DoDragDrop call so the control can still
			// repaint during the drag.
			base.ResumePainting();

			// Initiate standard drag and drop
			DragDropEffects effects = base.DoDragDrop(eventArgs.DataObject, (bu.Selection.IsReadOnly ? DragDropEffects.Copy : DragDropEffects.Move | DragDropEffects.Copy));
			switch (effects)
			{
				case DragDropEffects.None:
					bu.ScrollToCaret();
					break;
				case DragDropEffects.Move:
					// On a move the source text is deleted here, after the drop has finished.
					bu.DeleteSelectedText(DocumentModificationType.DragAndDrop);
					break;
				default : break;
			}

			bu = null;

			bt = EditPositionRange.Empty;
		}

		/// <summary>
		/// Adds the specified control to the list of exterior splitters.
		/// </summary>
		/// <param name="splitter">The splitter to add.</param>
		internal void AddExternalSplitter(ak splitter)
		{
			// Check if the splitter is already added
			if (jo.Contains(splitter)) return;

			// Add the splitter to the internal list
			jo.Add(splitter);

			// The Deactivate handler is hooked at most once, and only for splitters whose b
			// returns true.
			if (iy) return;
			if (!splitter.b()) return;

			// Get the containing form
			ah = FindForm();

			// Up the hierarchy until the top-level form is found
			while ((ah != null) && (!ah.TopLevel) && (ah.Parent != null)) ah = ah.Parent.FindForm();

			// A control not yet placed on a form keeps iy false, so a later splitter will try to
			// hook again.
			if (ah == null) return;

			// Check MDI parent
			if (ah.IsMdiChild && (ah.MdiParent != null)) ah = ah.MdiParent;

			// Add special deactivate handler for container form
			ah.Deactivate += new EventHandler(this.j);
			iy = true;
		}
		#region RemoveExternalSplitterControl

		/// <summary>
		/// Removes the specified control from the list of exterior splitters an outer control is responsible for resizing.
		/// </summary>
		/// <param name="splitter">The splitter to remove.</param>
		internal void RemoveExternalSplitter(ak splitter)
		{
			// Remove the splitter from the internal list
			if (jo.Contains(splitter)) jo.Remove(splitter);

			// The form handler is removed only after the last splitter is gone.
			if (jo.Count != 0) return;
			if (!iy) return;

			iy = false;

			try {
				// Remove special deactivate handler for container form
				if (ah != null) ah.Deactivate -= new EventHandler(this.j);
			}
			catch
			{
			}

			ah = null;
		}
		#endregion

		/// <summary>
		/// Sets the height of the control based on the resolved font.
		/// </summary>
		private bool UpdateSingleLineHeight()
		{
			// Only single-line editors set their own height, to the font height plus 6; it returns
			// false when it changed the height.
			if (b4 == null || b4.Multiline) return true;

			int height = Font.Height + 6;
			if (Height != height) {
				Height = height;
				return false;
			}

			return true;
		}

		#region PerformViewDisplayOperation

		/// <summary>
		/// Performs an operation affecting view display.
		/// </summary>
		/// <param name="operation">A value indicating the operation type.</param>
		internal void PerformViewOperation(av operation)
		{
			switch (operation) {
				case (global::av.f):
					base.SuspendPainting();
					return;
				case (global::av.g):
					base.ResumePainting();
					return;
				case (global::av.h):
					foreach(EditorView view in Views) view.Selection.SuspendEvents();
					return;
				case (global::av.i):
					foreach(EditorView view in Views) view.Selection.ResumeEvents();
					return;
				case (global::av.j):
					foreach(EditorView view in Views) view.Selection.b(true);
					return;
				default :
					// Check for reset scroll infos operation
					if ((operation & global::av.a) == global::av.a) {
						cc.h();
					}

					// Check for recalc visible line range
					if ((operation & global::av.b) == global::av.b) {
						base.Invalidate(InvalidationLevels.Layout, InvalidationTypes.All);
					}

					// Check for word wrap column calculation
					if ((operation & global::av.c) == global::av.c) {
						if (bo != null) {
							// With a fixed wrap column the width is columns times jc plus one;
							// otherwise the text area width is used. With column 80 and jc 8 this
							// gives 641.
							int wrapWidth = ((a6 == WordWrapType.NoWordWrap) ? int.MaxValue : (bn.WordWrapColumnIndex > 0 ? (bn.WordWrapColumnIndex * jc) + 1 : bo.TextAreaBounds.Width));

							// At least five character widths are kept, and one width is taken off,
							// so the wrap width passed to c is never below 4 times jc.
							bn.c(Math.Max(wrapWidth, jc * 5) - jc);
						}

						if (bq != null) {
							int bannerWrapWidth = ((a6 == WordWrapType.NoWordWrap) ? int.MaxValue : (bm.WordWrapColumnIndex > 0 ? (bm.WordWrapColumnIndex * jc) + 1 : bq.TextAreaBounds.Width));

							bm.c(Math.Max(bannerWrapWidth, jc * 5) - jc);
						}

						if ((bm != null) && (!bm.b())) bm.c();
						if ((bn != null) && (!bn.b())) bn.c();
					}

					// Check for invalidate document areas
					if ((operation & global::av.d) == global::av.d) {
						foreach(EditorView view in Views) view.a(view.Bounds);
					}

					return;
			}
		}
		#endregion

		/// <summary>
		/// Gets the resolver of highlighting styles for the current font and back color.
		/// </summary>
		internal HighlightingStyleResolver HighlightingStyleResolver
		{
			get
			{
				// The resolver is built lazily; UpdateFontMetrics clears it so the next read uses
				// the new font.
				if (b6 == null) b6 = new HighlightingStyleResolver(Font, RendererResolved.TextAreaBackColor);
				return b6;
			}
		}

		#region GetHorizontalScrollBar, GetVerticalScrollBar

		/// <summary>
		/// Gets the scroll bar with the given orientation for a specific view.
		/// </summary>
		internal ScrollBar GetScrollBar(ba position, System.Windows.Forms.Orientation orientation)
		{
			if (orientation == System.Windows.Forms.Orientation.Horizontal) {
				switch (position) {
					case (global::ba.c):
						if (ck == null) {
							ck = new ScrollBar();
							ck.Orientation = System.Windows.Forms.Orientation.Horizontal;
							ck.Renderer = RendererResolved;
							Controls.Add(ck);
						}
						return ck;
					case (global::ba.i):
						if (co == null) {
							co = new ScrollBar();
							co.Orientation = System.Windows.Forms.Orientation.Horizontal;
							co.Renderer = RendererResolved;
							Controls.Add(co);
						}
						return co;
					case (global::ba.e):
						if (cm == null) {
							cm = new ScrollBar();
							cm.Orientation = System.Windows.Forms.Orientation.Horizontal;
							cm.Renderer = RendererResolved;
							Controls.Add(cm);
						}
						return cm;
					case (global::ba.a):
						if (ci == null) {
							ci = new ScrollBar();
							ci.Orientation = System.Windows.Forms.Orientation.Horizontal;
							ci.Renderer = RendererResolved;
							Controls.Add(ci);
						}
						return ci;
				}
			}
			else {
				switch (position)
				{
					case (global::ba.c):
						if (cl == null) {
							cl = new ScrollBar();
							cl.Orientation = System.Windows.Forms.Orientation.Vertical;
							cl.Renderer = RendererResolved;
							Controls.Add(cl);
						}
						return cl;
					case (global::ba.i):
						if (cp == null) {
							cp = new ScrollBar();
							cp.Orientation = System.Windows.Forms.Orientation.Vertical;
							cp.Renderer = RendererResolved;
							Controls.Add(cp);
						}
						return cp;
					case (global::ba.e):
						if (cn == null) {
							cn = new ScrollBar();
							cn.Orientation = System.Windows.Forms.Orientation.Vertical;
							cn.Renderer = RendererResolved;
							Controls.Add(cn);
						}
						return cn;
					case (global::ba.a):
						if (cj == null) {
							cj = new ScrollBar();
							cj.Orientation = System.Windows.Forms.Orientation.Vertical;
							cj.Renderer = RendererResolved;
							Controls.Add(cj);
						}
						return cj;
				}
			}

			return null;
		}
		#endregion

		internal System.Windows.Forms.Cursor IncrementalSearchBackwardCursor
		{
			get
			{
				// The cursor is loaded on first use and kept for later calls.
				if (by == null) by = QuaneniaSoftware.Products.SyntaxEditor.AssemblyInfo.Instance.Resources.GetCursor(QuaneniaSoftware.Products.SyntaxEditor.CursorResource.IncrementalSearchBackward);
				return by;
			}
		}

		internal System.Windows.Forms.Cursor IncrementalSearchForwardCursor
		{
			get
			{
				if (bz == null) bz = QuaneniaSoftware.Products.SyntaxEditor.AssemblyInfo.Instance.Resources.GetCursor(QuaneniaSoftware.Products.SyntaxEditor.CursorResource.IncrementalSearchForward);
				return bz;
			}
		}

		#region ResetViews

		/// <summary>
		/// Resets the display of all views.
		/// </summary>
		/// <param name="resetScrollInfos">A value indicating whether to reset the scroll infos.</param>
		/// <param name="raiseModification">A value indicating whether the selections are notified of a text replacement.</param>
		private void ResetViews(bool resetScrollInfos, bool raiseModification)
		{
			// Go through all views
			foreach(EditorView view in Views) view.g();

			// Layout and wrap are always recalculated; scroll infos are reset only on request.
			av operation = global::av.b | global::av.c;
			if (resetScrollInfos) operation |= global::av.a;
			PerformViewOperation(operation);

			foreach(EditorView view in Views) {
				// A selection whose mode is no longer enabled is collapsed.
				if ((!view.Selection.IsZeroLength) && (!IsSelectionModeEnabled(view.Selection.Mode))) view.Selection.Collapse();
				view.a(true, true);

				if (raiseModification) {
					view.Selection.a(new DocumentModificationEventArgs(b4, new DocumentModification(b4, DocumentModificationType.Typing, 0, string.Empty, string.Empty, DocumentModificationFlags.TextReplacement | DocumentModificationFlags.ProgrammaticTextReplacement)));
				}
			}

			// The document areas are invalidated only after every view has been updated.
			PerformViewOperation(global::av.d);
			UpdateSingleLineHeight();
		}
		#endregion

		#region UpdateFontMetrics

		/// <summary>
		/// Updates the font metrics and the layout depending on them.
		/// </summary>
		private void UpdateFontMetrics()
		{
			cc.a(true);
			// jc is read again after the metrics refresh, since the wrap widths in
			// PerformViewOperation multiply by it.
			jc = cc.ry().b;

			b6 = null;

			PerformViewOperation(global::av.e);
			UpdateSingleLineHeight();

			global::ah.a(base.Handle, Font);

			if (bs != null) bs.ScrollToCaret();
		}
		#endregion

		#region UnregisterTextRange

		/// <summary>
		/// Removes all entries from the list of simple text ranges that need to be adjusted when replacing a range of text
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> whose entry to remove.</param>
		internal void UnregisterTextRange(TextRange textRange)
		{
			cc.a(textRange);

			if (bm != null) bm.a(textRange);
			if (bn != null) bn.a(textRange);
		}
		#endregion

		#region GetPanVerticalImage
		/// <summary>
		/// Gets an image used to signify vertical panning.
		/// </summary>
		internal Bitmap PanVerticalImage
		{
			get { 
				// Cache vertical scroll image for panning
				if (b0 == null) {
					// Get graphics object
					Graphics graphics = base.CreateGraphics();
					// A window graphics object is used only to size the bitmap for the screen; the
					// image is drawn through a second graphics on the bitmap.
					b0 = new Bitmap(Cursors.NoMoveVert.Size.Width, Cursors.NoMoveVert.Size.Height, graphics);
					graphics.Dispose();

					// Draw image
					graphics = Graphics.FromImage(b0);
					graphics.Clear(Color.Transparent);
					Cursors.NoMoveVert.Draw(graphics, new Rectangle(0, 0, b0.Width, b0.Height));
					graphics.Dispose();
				}
				
				return b0;
			}
		}
		#endregion
		#region GetView

		/// <summary>
		/// Gets the view at the specific fixed position.
		/// </summary>
		/// <param name="position">The fixed position to use.</param>
		/// <returns>The view.</returns>
		private EditorView GetView(ba position)
		{
			switch (position)
			{
				case (global::ba.e) : return bq;
				case (global::ba.c) : return bp;
				case (global::ba.i) : return br;
				case (global::ba.a) : return bo;
				default : break;
			}

			return null;
		}
		#endregion
	}
}
