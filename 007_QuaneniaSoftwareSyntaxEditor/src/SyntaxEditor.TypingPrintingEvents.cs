using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.Products.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Commands;
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;

namespace QuaneniaSoftware.SyntaxEditor;


/// <summary>
/// Represents a syntax-highlighting text editor.
/// </summary>
public partial class SyntaxEditor : global::QuaneniaSoftware.WinUICore.UIControl, ICommandTarget
{

	/// <summary>
	/// Indicates if the keys that make up the specified key combination are processed.
	/// </summary>
	/// <param name="view">The <see cref="EditorView"/> making the request.</param>
	/// <param name="keyData">The key combination to process.</param>
	/// <param name="keyChar">The char of the key combination to process.</param>
	/// <param name="overwrite">Whether overwrite mode is active.</param>
	internal bool OnKeyTyping(EditorView view, Keys keyData, char keyChar, bool overwrite)
	{
		// Create event args
		KeyTypingEventArgs e = new KeyTypingEventArgs(keyData, keyChar, overwrite);

		if (e.KeyData == Keys.None)
		{
			// Create a typing command
			e.Command = new TypingCommand(e.KeyChar, e.Overwrite);
		}
		else
		{
			// Check if the key is an actual editor command
			CommandLink[] linksForKeyData = je.GetApplicableCommandLinks(e.KeyData);
			if (linksForKeyData.Length > 0)
			{
				// The key maps to a command
				e.Command = linksForKeyData[0].Command as EditCommand;
			}
		}

		// Fire semantic language before view event
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorKeyTyping(this, e);
		if (e.Cancel) return false;

		// Raise the event
		OnKeyTyping(e);
		if (e.Cancel) return false;

		// Allow plug-ins to handle notification
		for (int i = jo.Count - 1; i >= 0; i--)
		{
			if (i < jo.Count)
			{
				((PlugIn)jo[i]).OnKeyTyping(e);
				if (e.Cancel) return false;
			}
		}

		// Remember the selection start and the typed character
		int offset = view.Selection.FirstOffset;
		keyChar = e.KeyChar;

		switch (e.KeyData)
		{
			case Keys.None:
				ProcessAutoReplace(keyChar);
				break;
			case Keys.Tab:
				keyChar = '\t';
				ProcessAutoReplace(keyChar);
				break;
			case Keys.Return:
				keyChar = '\r';
				ProcessAutoReplace(keyChar);
				break;
		}

		// Execute command
		if (e.Command != null) view.ExecuteCommand(e.Command, true);

		// Activate any key press triggers for the typed character
		if ((keyChar != 0) && ad)
		{
			IToken currentToken = b4.Tokens[b4.Tokens.IndexOf(offset)];
			ILexicalState lexicalState = currentToken.LexicalState;
			foreach (Trigger trigger in syntaxLanguage.Triggers)
			{
				if (trigger is KeyPressTrigger)
				{
					if (trigger.AllowInReadOnlyMode || !b4.IsTextRangeReadOnly(new TextRange(offset)))
					{
						KeyPressTrigger keyPressTrigger = (KeyPressTrigger)trigger;
						if (keyPressTrigger.Character != keyChar)
						{
							continue;
						}
						else if (!keyPressTrigger.ValidLexicalStates.Contains(lexicalState))
						{
							continue;
						}
						else
						{
							RaiseTriggerActivated(new TriggerEventArgs(keyPressTrigger));
						}
					}
				}
			}
		}

		// Create key typed event args
		KeyTypedEventArgs eTyped = new KeyTypedEventArgs(e.KeyData, e.KeyChar, e.Overwrite, e.Command);

		syntaxLanguage.OnSyntaxEditorKeyTyped(this, eTyped);

		OnKeyTyped(eTyped);

		// Return whether the command was executed
		return (e.Command != null);
	}

	/// <summary>
	/// Prints the document.
	/// </summary>
	/// <param name="showDialog">Whether to show a Print dialog.</param>
	public void Print(bool showDialog)
	{
		// Show print dialog
		if (showDialog)
		{
			// Create the dialog
			PrintDialog pd = new PrintDialog();

			// Assign the document
			pd.Document = ca.PrintDocument;

			// Turn on some dialog settings
			pd.AllowSomePages = true;
			pd.AllowSelection = true;
			pd.PrinterSettings.ToPage = ca.TotalPageCount;

			// Exit if the user cancels
			if (pd.ShowDialog() == DialogResult.Cancel)
				return;
		}

		// Print the document
		ca.PrintDocument.Print();
	}

	/// <summary>
	/// Shows the user a print preview dialog for printing the document.
	/// </summary>
	public void PrintPreview()
	{
		// Create the dialog
		PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();

		// Assign the document
		printPreviewDialog.Document = ca.PrintDocument;

		// Show the print preview dialog
		printPreviewDialog.ShowDialog();
	}


	/// <summary>
	/// Gets the settings used when printing the document
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Category("Behavior")]
	[Description("Provides settings for controlling printer output.")]
	public PrintSettings PrintSettings
	{
		get => ca;
	}


	/// <summary>
	/// Indicates whether the <see cref="PrintSettings"/> property should be persisted.
	/// </summary>
	/// <returns>
	/// <b>True</b> if the <see cref="PrintSettings"/> property should be persisted; otherwise, <b>false</b>.
	/// </returns>
	public virtual bool ShouldSerializePrintSettings()
	{
		return !this.PrintSettings.Equals(new PrintSettings(this));
	}


	private void RaiseDocumentSemanticParseDataChanged(System.EventArgs e)
	{
		this.OnDocumentSemanticParseDataChanged(e);

		if (b4.Language.UserInterfaceUpdateDelay <= 0)
		{
			UpdateUserInterface(this);
		}
		else
		{
			if (z != b4.Guid)
			{
				UpdateUserInterface(this);
			}
			else
			{
				// Update user interface after a delay
				UpdateUserInterfaceDelayed(VisualComponentPart.Content, b4.Language.UserInterfaceUpdateDelay);
			}
		}

		z = b4.Guid;
	}
	internal void RaiseIntelliPromptMemberListClosed(System.ComponentModel.CancelEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptMemberListClosed(this, e);
		OnIntelliPromptMemberListClosed(e);
	}

	internal void RaiseIntelliPromptMemberListClosing(System.ComponentModel.CancelEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptMemberListClosing(this, e);
		OnIntelliPromptMemberListClosing(e);
	}

	internal void RaiseIntelliPromptMemberListItemDescriptionRequested(System.EventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptMemberListItemDescriptionRequested(this, e);
		OnIntelliPromptMemberListItemDescriptionRequested(e);
	}

	internal void RaiseIntelliPromptParameterInfoParameterIndexChanged(System.EventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(this, e);
		OnIntelliPromptParameterInfoParameterIndexChanged(e);
	}



	internal void RaiseIntelliPromptParameterInfoSelectedIndexChanged(System.EventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(this, e);
		OnIntelliPromptParameterInfoSelectedIndexChanged(e);
	}

	internal void RaiseIntelliPromptTipImageRequested(IntelliPromptTipImageRequestedEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptTipImageRequested(this, e);
		OnIntelliPromptTipImageRequested(e);
	}

	internal void RaiseIntelliPromptTipLinkClick(IntelliPromptTipLinkClickEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorIntelliPromptTipLinkClick(this, e);
		OnIntelliPromptTipLinkClick(e);
	}



	internal void RaiseSelectionChanged(SelectionEventArgs e)
	{
		// Notify plug-ins first
		for (int i = jo.Count - 1; i >= 0; i--)
		{
			if (i < jo.Count)
				((PlugIn)jo[i]).OnSelectionChanged(e);
		}

		// Notify the current semantic language's user code first
		SyntaxLanguage syntaxLanguage = e.Selection.View.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorSelectionChanged(this, e);
		OnSelectionChanged(e);

		if (e.Selection.View.HasFocus)
			b7.UpdateWindowsLocations();
	}

	internal void RaiseSmartIndent(SmartIndentEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorSmartIndent(this, e);
		OnSmartIndent(e);
	}

	internal void RaiseTriggerActivated(TriggerEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorTriggerActivated(this, e);
		OnTriggerActivated(e);
	}

	internal void RaiseViewBracketHighlightingUpdate(EditorViewBracketHighlightingEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = e.View.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorViewBracketHighlightingUpdate(this, e);
		OnViewBracketHighlightingUpdate(e);
	}

	internal void RaiseViewHorizontalScroll(EditorViewEventArgs e)
	{
		OnViewHorizontalScroll(e);
		if (e.View.HasFocus)
			b7.UpdateWindowsLocations();
	}

	internal void RaiseViewMouseDown(EditorViewMouseEventArgs e)
	{
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorViewMouseDown(this, e);
		OnViewMouseDown(e);
	}

	internal void RaiseViewMouseHover(EditorViewMouseEventArgs e)
	{
		// Notify plug-ins first
		for (int i = jo.Count - 1; i >= 0; --i)
		{
			if (i < jo.Count)
			{
				if (((PlugIn)jo[i]).OnViewMouseHover(e)) return;
			}
		}

		// Notify the current semantic language's user code next
		SyntaxLanguage syntaxLanguage = this.SelectedView.GetCurrentLanguageForContext();
		syntaxLanguage.OnSyntaxEditorViewMouseHover(this, e);
		this.OnViewMouseHover(e);
	}

	internal void RaiseViewVerticalScroll(EditorViewEventArgs e)
	{
		OnViewVerticalScroll(e);
		if (e.View.HasFocus)
			b7.UpdateWindowsLocations();
	}

	internal RenderingCache RenderingCache
	{
		get => cc;
	}
	internal Cursor ReverseArrowCursor
	{
		get
		{
			if (b1 == null)
				b1 = global::QuaneniaSoftware.Products.WinUICore.AssemblyInfo.Instance.Resources.GetCursor(global::QuaneniaSoftware.Products.WinUICore.CursorResource.ReverseArrow);
			return b1;
		}
	}

	/// <summary>
	/// Sets the value of the <see cref="Document"/> property.
	/// </summary>
	/// <param name="value">A <see cref="Document"/> that contains the new value.</param>
	private void SetDocument(Document value)
	{
		if (b4 != value)
		{
			// Unattach from the old document
			if (b4 != null)
			{
				b4.AutomaticOutliningComplete -= new DocumentModificationEventHandler(this.OnDocumentAutomaticOutliningComplete);
				b4.IndicatorAdded -= new IndicatorEventHandler(this.OnDocumentIndicatorAdded);
				b4.IndicatorRemoved -= new IndicatorEventHandler(this.OnDocumentIndicatorRemoved);
				b4.IndicatorResized -= new IndicatorEventHandler(this.OnDocumentIndicatorResized);
				b4.ModifiedChanged -= new System.EventHandler(this.OnDocumentModifiedChanged);
				b4.MultilineChanged -= new System.EventHandler(this.OnDocumentMultilineChanged);
				b4.OutliningModeChanged -= new System.EventHandler(this.OnDocumentOutliningModeChanged);
				b4.OutliningNodeExpandedChanged -= new OutliningNodeEventHandler(this.OnDocumentOutliningNodeExpandedChanged);
				b4.PreTextChanged -= new DocumentModificationEventHandler(this.OnDocumentPreTextChanged);
				b4.PreTextChanging -= new DocumentModificationEventHandler(this.OnDocumentPreTextChanging);
				b4.SemanticParseDataChanged -= new System.EventHandler(this.OnDocumentSemanticParseDataChanged);
				b4.SyntaxLanguageChanged -= new SyntaxLanguageEventHandler(this.OnDocumentSyntaxLanguageChanged);
				b4.SyntaxLanguageLoaded -= new SyntaxLanguageEventHandler(this.OnDocumentSyntaxLanguageLoaded);
				b4.SyntaxLanguageLoading -= new SyntaxLanguageEventHandler(this.OnDocumentSyntaxLanguageLoading);
				b4.TextChanged -= new DocumentModificationEventHandler(this.OnDocumentTextChanged);
				b4.TextChanging -= new DocumentModificationEventHandler(this.OnDocumentTextChanging);
				b4.UndoRedoStateChanged -= new UndoRedoStateChangedEventHandler(this.OnDocumentUndoRedoStateChanged);
				b4.UserInterfaceCommand -= new UserInterfaceCommandEventHandler(this.OnDocumentUserInterfaceCommand);
			}

			// Assign the new document
			b4 = value;

			// Attach to the new document
			if (b4 != null)
			{
				b4.AutomaticOutliningComplete += new DocumentModificationEventHandler(this.OnDocumentAutomaticOutliningComplete);
				b4.IndicatorAdded += new IndicatorEventHandler(this.OnDocumentIndicatorAdded);
				b4.IndicatorRemoved += new IndicatorEventHandler(this.OnDocumentIndicatorRemoved);
				b4.IndicatorResized += new IndicatorEventHandler(this.OnDocumentIndicatorResized);
				b4.ModifiedChanged += new System.EventHandler(this.OnDocumentModifiedChanged);
				b4.MultilineChanged += new System.EventHandler(this.OnDocumentMultilineChanged);
				b4.OutliningModeChanged += new System.EventHandler(this.OnDocumentOutliningModeChanged);
				b4.OutliningNodeExpandedChanged += new OutliningNodeEventHandler(this.OnDocumentOutliningNodeExpandedChanged);
				b4.PreTextChanged += new DocumentModificationEventHandler(this.OnDocumentPreTextChanged);
				b4.PreTextChanging += new DocumentModificationEventHandler(this.OnDocumentPreTextChanging);
				b4.SemanticParseDataChanged += new System.EventHandler(this.OnDocumentSemanticParseDataChanged);
				b4.SyntaxLanguageChanged += new SyntaxLanguageEventHandler(this.OnDocumentSyntaxLanguageChanged);
				b4.SyntaxLanguageLoaded += new SyntaxLanguageEventHandler(this.OnDocumentSyntaxLanguageLoaded);
				b4.SyntaxLanguageLoading += new SyntaxLanguageEventHandler(this.OnDocumentSyntaxLanguageLoading);
				b4.TextChanged += new DocumentModificationEventHandler(this.OnDocumentTextChanged);
				b4.TextChanging += new DocumentModificationEventHandler(this.OnDocumentTextChanging);
				b4.UndoRedoStateChanged += new UndoRedoStateChangedEventHandler(this.OnDocumentUndoRedoStateChanged);
				b4.UserInterfaceCommand += new UserInterfaceCommandEventHandler(this.OnDocumentUserInterfaceCommand);

				// Mark rendering cache as stale
				cc.MarkCacheAsStale(true);

				// Mark both the document and user interface as stale
				MarkPartAsStale(VisualComponentPart.Layout | VisualComponentPart.Content);
				MarkPartAsStale(VisualComponentPart.Rendering | VisualComponentPart.Appearance);
			}

			// Notify anything connected to the OnDocumentChanged event
			if (b4 != null)
				OnDocumentChanged(System.EventArgs.Empty);
		}
	}

	internal void UpdateSplitControls()
	{
		// Resize the views if they are not null
		if (null != this.bo)
			this.bo.UpdateUI();
		if (null != this.bp)
			this.bp.UpdateUI();
		if (null != this.bq)
			this.bq.UpdateUI();
		if (null != this.br)
			this.br.UpdateUI();
	}

	#region Non-Browsable Public Properties
	/// <summary>
	/// Gets the object that should be synchronized for access.
	/// </summary>
	/// <value>A <see cref="object"/> representing the object that should be synchronized for each for access.</value>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	internal object SyncRoot
	{
		get => aq;
	}
	#endregion

	internal void UpdateCursor()
	{
		// Is mouse in editor bounds?
		Point mousePosition = this.PointToClient(Control.MousePosition);
		if (ClientRectangle.Contains(mousePosition))
		{
			// Find the element nested under the mouse
			PointHitTestResult hitTestResult = ((IUIElement)this).HitTest(new PointHitTestParameters(mousePosition));
			if (hitTestResult.Element is EditorView)
			{
				// Use EditorView's cursor
				Cursor newCursor = ((EditorView)hitTestResult.Element).GetCursor(mousePosition);

				// Keep an explicitly assigned cursor
				if (jh != null)
					return;

				// Update if the cursor has changed
				if (base.Cursor != newCursor)
					base.Cursor = newCursor;
			}
		}
	}

	/// <summary>
	/// Arranges and sizes the <see cref="SyntaxEditor"/> and its children.
	/// </summary>
	protected override void ArrangeCore()
	{
		if (this.HasViews)
		{
			// Calculate the runtime layout dimensions
			ba = (int)Math.Max(0, Math.Min(a9 * ClientRectangle.Height, ClientRectangle.Height - bb));
			bl = (int)Math.Max(0, Math.Min(bk * ClientRectangle.Width, ClientRectangle.Width - bb));

			// See if the split bar needs to work on an axis
			if (ba > 0)
			{
				// See if the split bar works on both axes; i.e. fully-split
				if (bl > 0)
				{
					if (null != this.br)
						this.br.Arrange(new Rectangle(ClientRectangle.Left, ClientRectangle.Top, bl - (bj / 2), ba - (bj / 2)));
					if (null != this.bq)
						this.bq.Arrange(new Rectangle(ClientRectangle.Left, ClientRectangle.Top + ba + (bj / 2), bl - (bj / 2), ClientRectangle.Height - ba - (bj / 2)));

					// Arrange the right side
					if (null != this.bp)
						this.bp.Arrange(new Rectangle(ClientRectangle.Left + bl + (bj / 2), ClientRectangle.Top, ClientRectangle.Width - bl - (bj / 2), ba - (bj / 2)));
					if (null != this.bo)
						this.bo.Arrange(new Rectangle(ClientRectangle.Left + bl + (bj / 2), ClientRectangle.Top + ba + (bj / 2), ClientRectangle.Width - bl - (bj / 2), ClientRectangle.Height - ba - (bj / 2)));
				}
				else
				{
					// Just one vertical axis; i.e. horizontal-split
					if (null != this.bp)
						this.bp.Arrange(new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ba - (bj / 2)));
					if (null != this.bo)
						this.bo.Arrange(new Rectangle(ClientRectangle.Left, ClientRectangle.Top + ba + (bj / 2), ClientRectangle.Width, ClientRectangle.Height - ba - (bj / 2)));
				}
			}
			else
			{
				// Just one horizontal axis; i.e. vertical-split
				if (bl > 0)
				{
					if (null != this.bq)
						this.bq.Arrange(new Rectangle(ClientRectangle.Left, ClientRectangle.Top, bl - (bj / 2), ClientRectangle.Height));
					if (null != this.bo)
						this.bo.Arrange(new Rectangle(ClientRectangle.Left + bl + (bj / 2), ClientRectangle.Top, ClientRectangle.Width - bl - (bj / 2), ClientRectangle.Height));
				}
				else
				{
					// No split bar
					if (null != this.bo)
						this.bo.Arrange(ClientRectangle);
				}
			}
		}
	}
	/// <summary>
	/// Gets or sets a value indicating whether the editor will accept tab characters as input.
	/// </summary>
	/// <value><b>True</b> if tab characters are accepted as input; otherwise, <b>false</b>.</value>
	[Description("Indicates if tab characters are accepted as input.")]
	[Category("Behavior")]
	[DefaultValue(true)]
	public bool AcceptsTab { get => iw; set => iw = value; }
	/// <summary>
	/// Gets or sets whether text is allowed to be dragged to start a drag/drop operation.
	/// </summary>
	/// <value><b>True</b> if text can be dragged; otherwise, <b>false</b>.</value>
	[DefaultValue(true)]
	[Category("Behavior")]
	[Description("Whether to allow text to be dragged to start a drag/drop operation.")]
	public bool AllowDrag { get => ix; set => ix = value; }

	/// <summary>
	/// Gets/Sets the collection of auto-replace entries for this editor.
	/// </summary>
	/// <value>
	/// A <see cref="AutoReplaceEntryCollection"/> that contains the editor's auto-replace entry collection.
	/// </value>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public AutoReplaceEntryCollection AutoReplace
	{
		get => b2;
		set 
		{	
			if (value == null) throw new System.NullReferenceException(Module.Get(6));
			b2 = value;
		}
	}


	/// <summary>
	/// Gets or sets whether auto-replace triggers are enabled.
	/// </summary>
	/// <value><b>True</b> if auto-replace triggers are enabled; otherwise, <b>false</b>.</value>
	[Category("Behavior")]
	[Description("Whether auto-replace triggers are enabled.")]
	[DefaultValue(true)]
	public bool AutoReplaceTriggersEnabled
	{
		get => iz; set => iz = value;
	}


	/// <summary>
	/// Gets or sets the background color for the control.
	/// </summary>
	/// <value>
	/// A <see cref="Color"/> that represents the background color of the control.
	/// </value>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public override System.Drawing.Color BackColor
	{
		get => base.BackColor;
		set => base.BackColor = value;
	}


	/// <summary>
	/// Gets or sets the background image for the control.
	/// </summary>
	/// <value>
	/// An <see cref="Image"/> that represents the image to use as the background of the control.
	/// </value>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public override System.Drawing.Image BackgroundImage
	{
		get => base.BackgroundImage;
		set => base.BackgroundImage = value;
	}


	/// <summary>
	/// Gets or sets if brackets are highlighted whenever the caret is anywhere on a bracket or to either side of a bracket.
	/// </summary>
	/// <value>
	/// <list type="table">
	///		<listheader>
	///			<term>Value</term>
	///			<description>Description</description>
	///		</listheader>
	///		<item>
	///			<term><b>True</b></term>
	///			<description>Highlight brackets whenever the caret is located immediately to either side of a bracket.</description>
	///		</item>
	///		<item>
	///			<term><b>False</b></term>
	///			<description>Highlight brackets whenever the caret is located immediately to the left of a bracket.</description>
	///		</item>
	/// </list>
	/// </value>
	[DefaultValue(false)]
	[Description("Whether to highlight brackets whenever the caret is anywhere next to a bracket.")]
	[Category("Appearance")]
	public bool BracketHighlightingInclusive
	{
		get => ja;
		set 
		{
			// Abort if no change
			if (ja == value)
				return;

			// Update the value
			ja = value;
  
			// Mark the editor as stale
			MarkPartAsStale(VisualComponentPart.Appearance);
		}
	}


	/// <summary>
	/// Gets or sets whether to highlight brackets.
	/// </summary>
	/// <value><b>True</b> if brackets in the editor are highlighted; otherwise, <b>false</b>.</value>
	[Description("Whether to highlight brackets.")]
	[Category("Appearance")]
	[DefaultValue(false)]
	public bool BracketHighlightingVisible
	{
		get => jb;
		set 
		{
			// Abort if no change
			if (jb == value)
				return;

			// Update the value
			jb = value;
  
			// Update the bracket highlighting in all views
			foreach (EditorView view in this.Views)
			{
				if (jb)
				{
					view.BracketHighlighting.Update();
				}
				else
				{
					view.BracketHighlighting.Reset();
				}
			}
		}
	}


	/// <summary>
	/// Gets a value indicating whether the mouse is captured when a button is pressed.
	/// </summary>
	/// <returns>
	/// Always <b>true</b>.
	/// </returns>
	protected override bool CaptureMouseWhenPressed
	{
		get => true;
	}


	/// <summary>
	/// Gets a reference to the <see cref="Caret"/> object used in the editor.
	/// </summary>
	/// <value>A reference to the <see cref="Caret"/> object used in the editor.</value>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[Description("The caret used in the editor.")]
	[Category("Behavior")]
	public Caret Caret
	{
		get => b3;
	}


	/// <summary>
	/// Indicates whether the <see cref="Caret"/> should be persisted.
	/// </summary>
	/// <returns>
	/// <b>True</b> if the <see cref="Caret"/> should be persisted; otherwise, <b>false</b>.
	/// </returns>
	public virtual bool ShouldSerializeCaret()
	{
		return !this.Caret.Equals(new Caret(this));
	}


	/// <summary>
	/// Gets the width of each character.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public byte CharacterWidth
	{
		get => jc;
	}


	/// <summary>
	/// Gets the image list for editor code snippets.
	/// </summary>
	/// <value>The image list for editor code snippets.</value>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public static ImageList CodeSnippetImageList
	{
		get
		{
			ImageList imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth16Bit;

			System.Drawing.Icon codeSnippetFolderIcon = QuaneniaSoftware.Products.SyntaxEditor.AssemblyInfo.Instance.Resources.GetIcon(global::QuaneniaSoftware.Products.SyntaxEditor.IconResource.Folder);
			imageList.Images.Add(codeSnippetFolderIcon);
			codeSnippetFolderIcon.Dispose();

			codeSnippetFolderIcon = QuaneniaSoftware.Products.SyntaxEditor.AssemblyInfo.Instance.Resources.GetIcon(global::QuaneniaSoftware.Products.SyntaxEditor.IconResource.CodeSnippet);
			imageList.Images.Add(codeSnippetFolderIcon);
			codeSnippetFolderIcon.Dispose();

			return imageList;
		}
	}


	/// <summary>
	/// Gets a reference to the command bindings collection for this editor.
	/// </summary>
	/// <value>A <see cref="CommandLinkCollection"/> representing command bindings.</value>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public CommandLinkCollection CommandLinks
	{
		get => je;
	}
}
