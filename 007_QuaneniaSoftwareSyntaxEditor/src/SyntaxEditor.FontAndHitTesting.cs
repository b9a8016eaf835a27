/*
 * Supplies the editor control's designer-facing behaviour flags, font defaults, teardown, default
 * context menu, horizontal split handling and point hit testing. Hit testing first asks the
 * element tree which EditorView lies under a point. It then checks child scroll bars, the view's
 * own elements and its margins in a fixed priority order, and falls back to splitter regions when
 * no view is hit. The horizontal split is kept both as a pixel position and as a ratio of client
 * height: HasHorizontalSplit reads the ratio, while HorizontalSplitPosition writes both and adds
 * or removes the bottom views. Dispose releases extensions, views, document, scroll bars, timers
 * and drawing objects before calling the base, and detaches the renderer, license and hooks after
 * it.
 */
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace QuaneniaSoftware.SyntaxEditor
{
	public partial class SyntaxEditor : UIControl, ICommandTarget
	{
		/// <summary>
		/// The DefaultValue attribute only tells the designer which value to treat as the default
		/// for reset and code serialization; it does not initialise the backing field.
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("Whether the cutting and copying of text to the clipboard or dragging text also copies the text in HTML format, which retains syntax highlighting.")]
		public bool CutCopyDragWithHtml
		{
			get
			{
				return this.cutCopyDragWithHtml;
			}
			set
			{
				this.cutCopyDragWithHtml = value;
			}
		}
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("Whether the cutting and copying of text to the clipboard or dragging text also copies the text in RTF format, which retains syntax highlighting.")]
		public bool CutCopyDragWithRtf
		{
			get
			{
				return this.cutCopyDragWithRtf;
			}
			set
			{
				this.cutCopyDragWithRtf = value;
			}
		}
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("Whether a default context menu should be enabled.")]
		public bool DefaultContextMenuEnabled
		{
			get
			{
				return this.defaultContextMenuEnabled;
			}
			set
			{
				this.defaultContextMenuEnabled = value;
			}
		}
		/// <summary>
		/// The base Control uses DefaultSize as the initial size when no explicit size is given, so
		/// a new editor starts at 300 by 300 pixels.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(300, 300);
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Set before any teardown step, so the flag is already true while the steps below
				// run.
				this.isDisposing = true;
				this.CancelPendingOperations();
				if (this.extensions != null)
				{
					// Walks backwards so that removing an extension does not shift the indexes
					// still to be visited.
					for (int index = this.extensions.Count - 1; index >= 0; index--)
					{
						// Re-checks the bound because one removal may shrink the list by more than
						// one entry, leaving the current index past the end.
						if (index < this.extensions.Count)
						{
							this.RemoveExtension((EditorExtension)this.extensions[index]);
						}
					}
				}
				// Each view is removed only if present, because RemoveView is reached here only
				// behind a HasView check.
				if (this.HasView(ViewPosition.BottomRight))
				{
					this.RemoveView(ViewPosition.BottomRight);
				}
				if (this.HasView(ViewPosition.TopRight))
				{
					this.RemoveView(ViewPosition.TopRight);
				}
				if (this.HasView(ViewPosition.BottomLeft))
				{
					this.RemoveView(ViewPosition.BottomLeft);
				}
				if (this.HasView(ViewPosition.TopLeft))
				{
					this.RemoveView(ViewPosition.TopLeft);
				}
				if (this.intelliPrompt != null)
				{
					this.intelliPrompt.Dispose();
					this.intelliPrompt = null;
				}
				// Detaches the current document. The Document setter swaps null for a new
				// Document, so in the code shown only teardown passes null here.
				this.AttachDocument(null);
				// Each scroll bar is taken out of Controls before it is disposed, and its field is
				// nulled, so a second Dispose call skips it.
				if (this.topLeftHorizontalScrollBar != null)
				{
					base.Controls.Remove(this.topLeftHorizontalScrollBar);
					this.topLeftHorizontalScrollBar.Dispose();
					this.topLeftHorizontalScrollBar = null;
				}
				if (this.topLeftVerticalScrollBar != null)
				{
					base.Controls.Remove(this.topLeftVerticalScrollBar);
					this.topLeftVerticalScrollBar.Dispose();
					this.topLeftVerticalScrollBar = null;
				}
				if (this.topRightHorizontalScrollBar != null)
				{
					base.Controls.Remove(this.topRightHorizontalScrollBar);
					this.topRightHorizontalScrollBar.Dispose();
					this.topRightHorizontalScrollBar = null;
				}
				if (this.topRightVerticalScrollBar != null)
				{
					base.Controls.Remove(this.topRightVerticalScrollBar);
					this.topRightVerticalScrollBar.Dispose();
					this.topRightVerticalScrollBar = null;
				}
				if (this.bottomLeftHorizontalScrollBar != null)
				{
					base.Controls.Remove(this.bottomLeftHorizontalScrollBar);
					this.bottomLeftHorizontalScrollBar.Dispose();
					this.bottomLeftHorizontalScrollBar = null;
				}
				if (this.bottomLeftVerticalScrollBar != null)
				{
					base.Controls.Remove(this.bottomLeftVerticalScrollBar);
					this.bottomLeftVerticalScrollBar.Dispose();
					this.bottomLeftVerticalScrollBar = null;
				}
				if (this.bottomRightHorizontalScrollBar != null)
				{
					base.Controls.Remove(this.bottomRightHorizontalScrollBar);
					this.bottomRightHorizontalScrollBar.Dispose();
					this.bottomRightHorizontalScrollBar = null;
				}
				if (this.bottomRightVerticalScrollBar != null)
				{
					base.Controls.Remove(this.bottomRightVerticalScrollBar);
					this.bottomRightVerticalScrollBar.Dispose();
					this.bottomRightVerticalScrollBar = null;
				}
				if (this.delayTimer != null)
				{
					this.delayTimer.Dispose();
					this.delayTimer = null;
				}
				// Only the reference is dropped; the target is not disposed here.
				this.delayTimerTarget = null;
				if (this.caretBlinkTimer != null)
				{
					this.caretBlinkTimer.Dispose();
					this.caretBlinkTimer = null;
				}
				if (this.toolTip != null)
				{
					this.toolTip.Dispose();
					this.toolTip = null;
				}
				// Brushes, pens, cursors and the cursor image are disposed and nulled one by one,
				// and each null check lets Dispose run more than once without error.
				if (this.backgroundBrush != null)
				{
					this.backgroundBrush.Dispose();
					this.backgroundBrush = null;
				}
				if (this.selectionBrush != null)
				{
					this.selectionBrush.Dispose();
					this.selectionBrush = null;
				}
				if (this.inactiveSelectionBrush != null)
				{
					this.inactiveSelectionBrush.Dispose();
					this.inactiveSelectionBrush = null;
				}
				if (this.indentationGuidePen != null)
				{
					this.indentationGuidePen.Dispose();
					this.indentationGuidePen = null;
				}
				if (this.splitterBrush != null)
				{
					this.splitterBrush.Dispose();
					this.splitterBrush = null;
				}
				if (this.reverseArrowCursor != null)
				{
					this.reverseArrowCursor.Dispose();
					this.reverseArrowCursor = null;
				}
				if (this.dragCopyCursor != null)
				{
					this.dragCopyCursor.Dispose();
					this.dragCopyCursor = null;
				}
				if (this.reverseArrowCursorImage != null)
				{
					this.reverseArrowCursorImage.Dispose();
					this.reverseArrowCursorImage = null;
				}
				if (this.dragMoveCursor != null)
				{
					this.dragMoveCursor.Dispose();
					this.dragMoveCursor = null;
				}
			}
			// The renderer handler, license and hooks are released only after base.Dispose
			// returns.
			base.Dispose(disposing);
			if (disposing)
			{
				// Unsubscribes OnRendererPropertyChanged before dropping the renderer reference.
				if (this.renderer != null)
				{
					((IUIRenderer)this.RendererResolved).PropertyChanged -= new EventHandler(this.OnRendererPropertyChanged);
					this.renderer = null;
				}
				if (this.license != null)
				{
					this.license.Dispose();
					this.license = null;
				}
				this.SetHooksEnabled(false);
			}
		}
		/// <summary>
		/// After any assignment the control holds a document, because null is replaced by a new
		/// empty Document. Views are then refreshed against it.
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.Description("The Document being edited by the control.")]
		public Document Document
		{
			get
			{
				return this.document;
			}
			set
			{
				if (value == null)
				{
					value = new Document();
				}
				this.AttachDocument(value);
				this.RefreshViews(true, true);
			}
		}
		[System.ComponentModel.DefaultValue(true), System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("Whether to reselect text that is dragged and dropped into the control.")]
		public bool DragDropTextReselectEnabled
		{
			get
			{
				return this.dragDropTextReselectEnabled;
			}
			set
			{
				this.dragDropTextReselectEnabled = value;
			}
		}
		/// <summary>
		/// Overridden only to change the designer attributes; get and set pass straight through to
		/// the base.
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.EditorBrowsable(EditorBrowsableState.Always)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		/// <summary>
		/// ResetFont and ShouldSerializeFont follow the designer's Reset and ShouldSerialize naming
		/// pattern, using Verdana 10 as the default. Because Font.Equals compares name, size, style
		/// and unit, only a font that differs from Verdana 10 is written to designer code.
		/// </summary>
		public override void ResetFont()
		{
			this.Font = new System.Drawing.Font("Verdana", 10f);
		}
		public bool ShouldSerializeFont()
		{
			return !this.Font.Equals(new System.Drawing.Font("Verdana", 10f));
		}
		/// <summary>
		/// Hidden from the property grid and never written by the designer; reading and writing
		/// still go to the base.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		/// <summary>
		/// Only stored here; it is not shown in the property grid or serialized.
		/// </summary>
		[System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICommandTarget ForwardCommandsTo
		{
			get
			{
				return this.forwardCommandsTo;
			}
			set
			{
				this.forwardCommandsTo = value;
			}
		}
		/// <summary>
		/// The crossing of both splitters is tested first, because a point there also lies in each
		/// single splitter and would otherwise get a one-way cursor. A point on no splitter returns
		/// null.
		/// </summary>
		public override Cursor GetCursor(System.Drawing.Point point)
		{
			if (this.HasHorizontalSplit && this.HasVerticalSplit && this.HorizontalSplitterBounds.Contains(point) && this.VerticalSplitterBounds.Contains(point))
			{
				return System.Windows.Forms.Cursors.SizeAll;
			}
			if (this.HasHorizontalSplit && this.HorizontalSplitterBounds.Contains(point))
			{
				return System.Windows.Forms.Cursors.HSplit;
			}
			if (this.HasVerticalSplit && this.VerticalSplitterBounds.Contains(point))
			{
				return System.Windows.Forms.Cursors.VSplit;
			}
			return null;
		}
		/// <summary>
		/// Builds a new menu on each call, so the Enabled states reflect the document and selection
		/// at the moment of the call and do not update while the menu is open.
		/// </summary>
		public ContextMenu GetDefaultContextMenu()
		{
			ContextMenu result = new ContextMenu();
			MenuItem menuItem = new MenuItem("Undo", new EventHandler(this.OnUndoMenuItemClick));
			// Undo and Redo are both disabled on a read-only document, even when history exists.
			menuItem.Enabled = (!this.Document.ReadOnly && this.Document.UndoRedo.CanUndo);
			result.MenuItems.Add(menuItem);
			menuItem = new MenuItem("Redo", new EventHandler(this.OnRedoMenuItemClick));
			menuItem.Enabled = (!this.Document.ReadOnly && this.Document.UndoRedo.CanRedo);
			result.MenuItems.Add(menuItem);
			result.MenuItems.Add(new MenuItem("-"));
			menuItem = new MenuItem("Cut", new EventHandler(this.OnCutMenuItemClick));
			// Cut needs a writable selection and a non-empty document. Copy, below, needs only a
			// non-empty document.
			menuItem.Enabled = (!this.SelectedView.Selection.IsReadOnly && this.Document.Length > 0);
			result.MenuItems.Add(menuItem);
			menuItem = new MenuItem("Copy", new EventHandler(this.OnCopyMenuItemClick));
			menuItem.Enabled = (this.Document.Length > 0);
			result.MenuItems.Add(menuItem);
			menuItem = new MenuItem("Paste", new EventHandler(this.OnPasteMenuItemClick));
			menuItem.Enabled = (!this.SelectedView.Selection.IsReadOnly && this.SelectedView.CanPaste);
			result.MenuItems.Add(menuItem);
			menuItem = new MenuItem("Delete", new EventHandler(this.OnDeleteMenuItemClick));
			menuItem.Enabled = (!this.SelectedView.Selection.IsReadOnly && this.SelectedView.CanDelete);
			result.MenuItems.Add(menuItem);
			result.MenuItems.Add(new MenuItem("-"));
			menuItem = new MenuItem("Select All", new EventHandler(this.OnSelectAllMenuItemClick));
			// Select All also requires the ContinuousStream selection mode to be fully enabled.
			menuItem.Enabled = (this.Document.Length > 0 && this.IsSelectionModeEnabled(SelectionModes.ContinuousStream));
			result.MenuItems.Add(menuItem);
			return result;
		}
		/// <summary>
		/// The split exists whenever the stored ratio is non-zero. Setting true places the splitter
		/// at half the client height, for example 200 for a height of 400, and setting false passes
		/// 0, which removes the split. With a client height of 1, height / 2 is 0, so setting true
		/// creates no split.
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(false), System.ComponentModel.RefreshProperties(RefreshProperties.Repaint), System.ComponentModel.Description("Whether there currently is a horizontal split.")]
		public bool HasHorizontalSplit
		{
			get
			{
				return this.horizontalSplitRatio != 0f;
			}
			set
			{
				if (this.HasHorizontalSplit != value)
				{
					this.HorizontalSplitPosition = (value ? (base.ClientRectangle.Height / 2) : 0);
				}
			}
		}
		/// <summary>
		/// Mirrors HasHorizontalSplit using the vertical ratio and half the client width.
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(false), System.ComponentModel.RefreshProperties(RefreshProperties.Repaint), System.ComponentModel.Description("Whether there currently is a vertical split.")]
		public bool HasVerticalSplit
		{
			get
			{
				return this.verticalSplitRatio != 0f;
			}
			set
			{
				if (this.HasVerticalSplit != value)
				{
					this.VerticalSplitPosition = (value ? (base.ClientRectangle.Width / 2) : 0);
				}
			}
		}
		/// <summary>
		/// Display rows are redrawn only when the value actually changes.
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("Whether to hide the selection when the control loses focus.")]
		public bool HideSelection
		{
			get
			{
				return this.hideSelection;
			}
			set
			{
				if (this.hideSelection != value)
				{
					this.hideSelection = value;
					this.InvalidateEditor(EditorInvalidation.DisplayRows);
				}
			}
		}
		public SyntaxEditorHitTestResult HitTest(System.Drawing.Point point)
		{
			// Asks the control's element tree for the element under the point; the cast yields
			// null when that element is not an EditorView.
			EditorView editorView = ((HitTestResult)((IUIElement)this).HitTest(new PointHitTestParameters(point))).Element as EditorView;
			if (editorView != null)
			{
				// Scroll bars are child Controls rather than elements, so they are matched by
				// bounds. The first visible one containing the point wins, and its orientation
				// picks the target.
				foreach (System.Windows.Forms.Control control in base.Controls)
				{
					QuaneniaSoftware.WinUICore.ScrollBar scrollBar = control as QuaneniaSoftware.WinUICore.ScrollBar;
					if (scrollBar != null && scrollBar.Visible && scrollBar.Bounds.Contains(point))
					{
						return new SyntaxEditorHitTestResult(scrollBar.Orientation == System.Windows.Forms.Orientation.Horizontal ? SyntaxEditorHitTestTarget.HorizontalScrollBar : SyntaxEditorHitTestTarget.VerticalScrollBar, editorView, scrollBar, point);
					}
				}
				// A second hit test, this time inside the view, finds button links, split buttons
				// and the scroll bar block.
				IUIElement iUIElement = ((HitTestResult)((IUIElement)editorView).HitTest(new PointHitTestParameters(point))).Element;
				if (iUIElement is EditorViewButtonLink)
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.EditorViewButtonLink, editorView, iUIElement, point);
				}
				SplitButton splitButton = iUIElement as SplitButton;
				if (splitButton != null)
				{
					return new SyntaxEditorHitTestResult(splitButton.GetOrientation() == System.Windows.Forms.Orientation.Horizontal ? SyntaxEditorHitTestTarget.HorizontalSplitButton : SyntaxEditorHitTestTarget.VerticalSplitButton, editorView, iUIElement, point);
				}
				if (iUIElement is ScrollBarBlock)
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.ScrollBarBlock, editorView, iUIElement, point);
				}
				// Margins are tested in a fixed order, so where bounds overlap the earlier one
				// wins. Indicator, line number and user margins count only when visible, while the
				// selection margin and text area are always tested.
				if (this.indicatorMarginVisible && editorView.IndicatorMarginBounds.Contains(point))
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.IndicatorMargin, editorView, editorView, point);
				}
				if (this.lineNumberMarginVisible && editorView.LineNumberMarginBounds.Contains(point))
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.LineNumberMargin, editorView, editorView, point);
				}
				if (this.userMarginVisible && editorView.UserMarginBounds.Contains(point))
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.UserMargin, editorView, editorView, point);
				}
				if (editorView.SelectionMarginBounds.Contains(point))
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.SelectionMargin, editorView, editorView, point);
				}
				if (editorView.TextAreaBounds.Contains(point))
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.TextArea, editorView, editorView, point);
				}
				// The word wrap margin is considered only when its width is not -1.
				if (this.wordWrapMarginWidth != -1 && editorView.WordWrapMarginBounds.Contains(point))
				{
					return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.WordWrapMargin, editorView, editorView, point);
				}
				// The point is inside a view but matched none of its regions, so the view is still
				// reported.
				return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.Unknown, editorView, editorView, point);
			}
			// With no view under the point, only splitters remain; the four-way crossing is
			// checked before either single splitter.
			if (this.HasHorizontalSplit && this.HasVerticalSplit && this.HorizontalSplitterBounds.Contains(point) && this.VerticalSplitterBounds.Contains(point))
			{
				return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.FourWaySplitter, point);
			}
			if (this.HasHorizontalSplit && this.HorizontalSplitterBounds.Contains(point))
			{
				return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.HorizontalSplitter, point);
			}
			if (this.HasVerticalSplit && this.VerticalSplitterBounds.Contains(point))
			{
				return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.VerticalSplitter, point);
			}
			// editorView is null on this path, so the Unknown result carries no view.
			return new SyntaxEditorHitTestResult(SyntaxEditorHitTestTarget.Unknown, editorView, editorView, point);
		}
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(0), System.ComponentModel.RefreshProperties(RefreshProperties.Repaint), System.ComponentModel.Description("The horizontal split position.")]
		public int HorizontalSplitPosition
		{
			get
			{
				return this.horizontalSplitPosition;
			}
			set
			{
				bool flag = false;
				bool flag2 = false;
				bool flag3 = false;
				// Negative positions are clamped to 0, which means "no split".
				value = Math.Max(0, value);
				// An unchanged position returns before any view change or event.
				if (this.horizontalSplitPosition == value)
				{
					return;
				}
				// Without views the request is ignored and the position is not stored.
				if (!this.HasViews)
				{
					return;
				}
				if (value == 0)
				{
					flag3 = true;
					// With two views only BottomLeft exists below the splitter; otherwise
					// BottomRight is removed as well.
					if (this.Views.Count == 2)
					{
						this.RemoveView(ViewPosition.BottomLeft);
					}
					else
					{
						this.RemoveView(ViewPosition.BottomRight);
						this.RemoveView(ViewPosition.BottomLeft);
					}
					this.horizontalSplitPosition = value;
				}
				else
				{
					// Both checks throw before any view is added, leaving the layout untouched.
					if (this.splitType == SyntaxEditorSplitType.None)
					{
						throw new ApplicationException("The view splitter size cannot be zero.");
					}
					if (this.splitType == SyntaxEditorSplitType.DualVertical)
					{
						throw new ApplicationException("Cannot have a horizontal split in a vertical dual view layout.");
					}
					// A split that already exists is only moved. Otherwise the bottom views are
					// created: one view gains BottomLeft, and a side-by-side pair gains BottomLeft
					// and BottomRight to form four.
					if (this.horizontalSplitPosition != 0)
					{
						flag2 = true;
					}
					else
					{
						flag = true;
						if (this.Views.Count == 1)
						{
							this.AddView(ViewPosition.BottomLeft);
						}
						else
						{
							this.AddView(ViewPosition.BottomLeft);
							this.AddView(ViewPosition.BottomRight);
						}
					}
					this.horizontalSplitPosition = value;
					// Keeps the splitter inside the client area. For example, with height 300,
					// splitter size 4 and a request of 500, the position becomes 296. Math.Max
					// stops a client shorter than the splitter from producing a negative position.
					if (this.horizontalSplitPosition > base.ClientRectangle.Height - this.splitterSize)
					{
						this.horizontalSplitPosition = Math.Max(0, base.ClientRectangle.Height - this.splitterSize);
					}
				}
				int height = base.ClientRectangle.Height;
				// A height of 0 is replaced by 1 to avoid dividing by zero. For example, position
				// 150 in a height of 300 gives a ratio of 0.5. The ratio is stored before
				// invalidation and events, so handlers already see the new HasHorizontalSplit.
				this.horizontalSplitRatio = (float)this.horizontalSplitPosition / (height == 0 ? 1 : height);
				this.InvalidateEditor(EditorInvalidation.ViewBounds | EditorInvalidation.DisplayRows);
				// At most one of the Added, Moved or Removed events is raised for each effective
				// change.
				if (flag)
				{
					// New bottom views start at the selected view's first visible display line, so
					// a fresh split does not jump back to the top. Only view counts of 2 and 4 are
					// handled.
					if (this.selectedEditorView != null && this.selectedEditorView.FirstVisibleDisplayLineIndex != 0)
					{
						switch (this.Views.Count)
						{
						case 2:
							this.GetView(ViewPosition.BottomLeft).FirstVisibleDisplayLineIndex = this.selectedEditorView.FirstVisibleDisplayLineIndex;
							break;
						case 4:
							this.GetView(ViewPosition.BottomLeft).FirstVisibleDisplayLineIndex = this.selectedEditorView.FirstVisibleDisplayLineIndex;
							this.GetView(ViewPosition.BottomRight).FirstVisibleDisplayLineIndex = this.selectedEditorView.FirstVisibleDisplayLineIndex;
							break;
						}
					}
					this.OnViewSplitAdded(new SyntaxEditorSplitEventArgs(System.Windows.Forms.Orientation.Horizontal));
				}
				else if (flag2)
				{
					this.OnViewSplitMoved(new SyntaxEditorSplitEventArgs(System.Windows.Forms.Orientation.Horizontal));
				}
				else if (flag3)
				{
					this.OnViewSplitRemoved(new SyntaxEditorSplitEventArgs(System.Windows.Forms.Orientation.Horizontal));
				}
			}
		}
		/// <summary>
		/// Display rows are redrawn only when visibility actually changes.
		/// </summary>
		[System.ComponentModel.DefaultValue(true), System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Whether to show indentation guides.")]
		public bool IndentationGuidesVisible
		{
			get
			{
				return this.indentationGuidesVisible;
			}
			set
			{
				if (this.indentationGuidesVisible != value)
				{
					this.indentationGuidesVisible = value;
					this.InvalidateEditor(EditorInvalidation.DisplayRows);
				}
			}
		}
		/// <summary>
		/// Only stored; changing it triggers no redraw.
		/// </summary>
		[System.ComponentModel.DefaultValue(IndentType.Smart), System.ComponentModel.Description("The type of indentation to perform when the ENTER key is pressed."), System.ComponentModel.Category("Behavior")]
		public IndentType IndentType
		{
			get
			{
				return this.indentType;
			}
			set
			{
				this.indentType = value;
			}
		}
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("Whether to show the indicator margin.")]
		public bool IndicatorMarginVisible
		{
			get
			{
				return this.indicatorMarginVisible;
			}
			set
			{
				if (this.indicatorMarginVisible != value)
				{
					this.indicatorMarginVisible = value;
					this.InvalidateEditor(EditorInvalidation.Margins);
				}
			}
		}
		/// <summary>
		/// Any integer, including a negative one, is stored as given; only a change invalidates the
		/// margins.
		/// </summary>
		[System.ComponentModel.DefaultValue(18), System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("The width of the indicator margin.")]
		public int IndicatorMarginWidth
		{
			get
			{
				return this.indicatorMarginWidth;
			}
			set
			{
				if (this.indicatorMarginWidth != value)
				{
					this.indicatorMarginWidth = value;
					this.InvalidateEditor(EditorInvalidation.Margins);
				}
			}
		}
		/// <summary>
		/// Read-only. Content visibility makes the designer serialize the object's properties
		/// rather than replace the object. The property returns null after Dispose.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content), System.ComponentModel.Description("The object that provides access to all IntelliPrompt features."), System.ComponentModel.Category("Behavior")]
		public IntelliPrompt IntelliPrompt
		{
			get
			{
				return this.intelliPrompt;
			}
		}
		/// <summary>
		/// Returning true for every character delivers each one to the control instead of letting
		/// dialog processing, such as mnemonics, consume it.
		/// </summary>
		protected override bool IsInputChar(char charCode)
		{
			return true;
		}
		protected override bool IsInputKey(Keys keyData)
		{
			// Masking with KeyCode strips modifiers, so Shift+Tab is judged as Tab and Ctrl+Home
			// as Home.
			Keys keys = keyData & Keys.KeyCode;
			if (keys == Keys.Tab)
			{
				return this.acceptsTab;
			}
			if (keys == Keys.Return)
			{
				return this.AcceptsReturn;
			}
			// Page, Home, End, arrow and Escape keys are always claimed, so a containing form does
			// not use them for focus movement or cancel buttons. All other keys fall back to the
			// base rule.
			switch (keys)
			{
			case Keys.Prior:
			case Keys.Next:
			case Keys.End:
			case Keys.Home:
			case Keys.Left:
			case Keys.Up:
			case Keys.Right:
			case Keys.Down:
			case Keys.Escape:
				return true;
			}
			return base.IsInputKey(keyData);
		}
		/// <summary>
		/// All bits of mode must be set. A combined mode therefore needs every part enabled, and a
		/// mode of 0 always returns true.
		/// </summary>
		public bool IsSelectionModeEnabled(SelectionModes mode)
		{
			return (this.selectionModes & mode) == mode;
		}
		[System.ComponentModel.DefaultValue(true), System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("Whether keypress triggers are enabled.")]
		public bool KeyPressTriggersEnabled
		{
			get
			{
				return this.keyPressTriggersEnabled;
			}
			set
			{
				this.keyPressTriggersEnabled = value;
			}
		}
		/// <summary>
		/// Margins are invalidated only when the assigned font differs from the current one.
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("The font used to draw text in the line number margin.")]
		public System.Drawing.Font LineNumberMarginFont
		{
			get
			{
				return this.lineNumberMarginFont;
			}
			set
			{
				if (this.lineNumberMarginFont != value)
				{
					this.lineNumberMarginFont = value;
					this.InvalidateEditor(EditorInvalidation.Margins);
				}
			}
		}
		/// <summary>
		/// Uses the same Verdana 10 default as the main Font, so the designer writes the margin
		/// font only when it differs from that.
		/// </summary>
		public void ResetLineNumberMarginFont()
		{
			this.LineNumberMarginFont = new System.Drawing.Font("Verdana", 10f);
		}
		public bool ShouldSerializeLineNumberMarginFont()
		{
			return !this.LineNumberMarginFont.Equals(new System.Drawing.Font("Verdana", 10f));
		}
	}
}
