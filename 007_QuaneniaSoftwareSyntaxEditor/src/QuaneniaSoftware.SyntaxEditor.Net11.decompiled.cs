/*
 * Holds the state and the public events of the SyntaxEditor control, a UIControl that also acts as
 * an ICommandTarget. The private fields carry its document, views, caret, scroll bars, cursors,
 * fonts, collections and many option flags. None has an initializer, so each starts at its type's
 * default (false, 0, '\0' or null) until assigned. Each event keeps its handlers in a private
 * delegate field named after it in camel case. Its add and remove accessors are marked
 * Synchronized, so every subscription change runs under a lock on the control instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.Products;
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>Represents an enhanced windows text editing control.</summary>
	[Designer(typeof(SyntaxEditorDesigner))]
	[ToolboxBitmap(typeof(SyntaxEditor))]
	[ToolboxItem(true)]
	[LicenseProvider(typeof(SyntaxEditorLicenseProvider))]
	public partial class SyntaxEditor : UIControl, ICommandTarget
	{
		/// <summary>
		/// The bool fields option1 through option42 are numbered in declaration order, and each
		/// starts false. Find a field's uses before renaming, reordering or merging it.
		/// </summary>
		private bool option1;

		private bool option2;

		private bool option3;

		private bool option4;

		private bool option5;

		private bool option6;

		/// <summary>
		/// A byte holds 0 to 255 and starts at 0. C# arithmetic on it promotes to int, so storing a
		/// result back needs an explicit cast. In an unchecked context that cast wraps, so 255 + 1
		/// stored back becomes 0.
		/// </summary>
		private byte stateByte;

		/// <summary>
		/// Reference fields such as these collections start null, so any member access on them
		/// before assignment throws NullReferenceException.
		/// </summary>
		private ColumnGuideCollection columnGuides;

		private CommandLinkCollection commandLinks;

		private bool option7;

		private bool option8;

		/// <summary>
		/// cursor1 through cursor4 are System.Windows.Forms.Cursor references, and each is null
		/// until assigned.
		/// </summary>
		private Cursor cursor1;

		private bool option9;

		private bool option10;

		private bool option11;

		private bool option12;

		private bool option13;

		private bool option14;

		/// <summary>
		/// ArrayList stores every element as object. Any type can be added, value types are boxed
		/// on the way in, and each read needs a cast that throws InvalidCastException when the
		/// element is of another type.
		/// </summary>
		private ArrayList itemList;

		/// <summary>
		/// Typed as the same ICommandTarget interface the control itself implements, so it can
		/// refer to this control or to any other command target.
		/// </summary>
		private ICommandTarget commandTarget;

		private bool option15;

		private bool option16;

		/// <summary>
		/// An enum field starts as the value 0 of its enum type, whichever member has that value.
		/// The same holds for scrollBarType, selectionModes, wordWrapType and splitType.
		/// </summary>
		private IndentType indentType;

		private bool option17;

		/// <summary>
		/// intValue1 through intValue11 are also numbered in declaration order, and each starts at
		/// 0.
		/// </summary>
		private int intValue1;

		/// <summary>
		/// Strings start null, so calling a member on stringValue1 or stringValue2 before either is
		/// assigned throws.
		/// </summary>
		private string stringValue1;

		private Font font1;

		private bool option18;

		private int intValue2;

		private bool option19;

		private int intValue3;

		private bool option20;

		private bool option21;

		private Form form;

		private ScrollBarType scrollBarType;

		private bool option22;

		private bool option23;

		private bool option24;

		private bool option25;

		private int intValue4;

		private SelectionModes selectionModes;

		private bool option26;

		/// <summary>
		/// Typed object, so using the value as anything specific needs a cast or a type test first.
		/// </summary>
		private object objectValue;

		private bool option27;

		private bool option28;

		private Font font2;

		private bool option29;

		private int intValue5;

		private bool option30;

		private string stringValue2;

		private bool option31;

		private bool option32;

		private bool option33;

		/// <summary>
		/// char fields start at '\0' (U+0000), not at a space or a printable character.
		/// </summary>
		private char char1;

		private bool option34;

		private char char2;

		private bool option35;

		private bool option36;

		private WordWrapType wordWrapType;

		private int intValue6;

		private bool option37;

		private float floatValue1;

		private int intValue7;

		private int intValue8;

		private bool option38;

		/// <summary>
		/// Point is a value type, so this field holds its own X and Y, starting at (0, 0). A copy
		/// read out of it and then changed leaves the field untouched.
		/// </summary>
		private Point point;

		private int intValue9;

		private Range range;

		private bool option39;

		private bool option40;

		private SyntaxEditorSplitType splitType;

		private int intValue10;

		private float floatValue2;

		private int intValue11;

		private DisplayLineCollection displayLines1;

		private DisplayLineCollection displayLines2;

		/// <summary>
		/// view1 through view7 are seven EditorView references numbered in declaration order. view6
		/// and view7 are declared after editPositionRange and option41.
		/// </summary>
		private EditorView view1;

		private EditorView view2;

		private EditorView view3;

		private EditorView view4;

		private EditorView view5;

		private EditPositionRange editPositionRange;

		private EditorView view6;

		private bool option41;

		private EditPosition editPosition;

		private EditorView view7;

		private Cursor cursor2;

		private Cursor cursor3;

		private Bitmap bitmap;

		private Cursor cursor4;

		private AutoReplaceEntryCollection autoReplaceEntries;

		/// <summary>
		/// caret and document start null, as do the helper objects declared after them, down to
		/// state.
		/// </summary>
		private Caret caret;

		private Document document;

		private bool option42;

		private HighlightingStyleResolver highlightingStyleResolver;

		private IntelliPrompt intelliPrompt;

		private QuaneniaLicense license;

		private MacroRecording macroRecording;

		private PrintSettings printSettings;

		private ISyntaxEditorRenderer renderer;

		private EditorHelper helper;

		/// <summary>
		/// Four separate references of the same collection type, each null until assigned. They may
		/// point to four collections or share one, depending on what is stored in them.
		/// </summary>
		private EditorViewButtonCommandCollection buttonCommands1;

		private EditorViewButtonCommandCollection buttonCommands2;

		private EditorViewButtonCommandCollection buttonCommands3;

		private EditorViewButtonCommandCollection buttonCommands4;

		private EditorState state;

		/// <summary>
		/// Each scroll bar field spells out QuaneniaSoftware.WinUICore.ScrollBar.
		/// System.Windows.Forms is also imported and defines its own ScrollBar class, so the short
		/// name would be ambiguous and would not compile.
		/// </summary>
		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar1;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar2;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar3;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar4;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar5;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar6;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar7;

		private QuaneniaSoftware.WinUICore.ScrollBar scrollBar8;

		/// <summary>
		/// The delegate fields that follow back the events. Each stays null while no handler is
		/// attached, so code invoking one directly must check for null first. The += and -= in the
		/// accessors replace the field with a new delegate instead of changing the old one.
		/// </summary>
		private AutoReplaceEventHandler autoReplacePerformed;

		private CodeSnippetEventHandler codeSnippetActivating;

		private CodeSnippetEventHandler codeSnippetDeactivated;

		private CodeSnippetFieldEventHandler codeSnippetFieldActivated;

		private CodeSnippetFieldEventHandler codeSnippetFieldDeactivating;

		private CodeSnippetFieldEventHandler codeSnippetFieldModified;

		private ContextMenuRequestEventHandler contextMenuRequested;

		private CutCopyDragEventHandler cutCopyDrag;

		private DocumentModificationEventHandler documentAutomaticOutliningComplete;

		private EventHandler documentChanged;

		private IndicatorEventHandler documentIndicatorAdded;

		private IndicatorEventHandler documentIndicatorRemoved;

		private IndicatorEventHandler documentIndicatorResized;

		private EventHandler documentModifiedChanged;

		private OutliningNodeEventHandler documentOutliningNodeExpandedChanged;

		private DocumentModificationEventHandler documentPreTextChanging;

		private EventHandler documentSemanticParseDataChanged;

		private SyntaxLanguageEventHandler documentSyntaxLanguageLoaded;

		private SyntaxLanguageEventHandler documentSyntaxLanguageLoading;

		private DocumentModificationEventHandler documentTextChanged;

		private DocumentModificationEventHandler documentTextChanging;

		private UndoRedoStateChangedEventHandler documentUndoRedoStateChanged;

		private EditorViewButtonLinkEventHandler viewButtonLinkClicked;

		private IncrementalSearchEventHandler incrementalSearch;

		private CancelEventHandler intelliPromptMemberListClosed;

		private CancelEventHandler intelliPromptMemberListClosing;

		private EventHandler intelliPromptMemberListItemDescriptionRequested;

		private EventHandler intelliPromptMemberListSelectedItemChanged;

		private EventHandler intelliPromptParameterInfoParameterIndexChanged;

		private EventHandler intelliPromptParameterInfoSelectedIndexChanged;

		private EventHandler intelliPromptSmartTagClicked;

		private IntelliPromptTipImageRequestedEventHandler intelliPromptTipImageRequested;

		private IntelliPromptTipLinkClickEventHandler intelliPromptTipLinkClick;

		private KeyTypedEventHandler keyTyped;

		private KeyTypingEventHandler keyTyping;

		private EventHandler macroRecordingStateChanged;

		private EventHandler overwriteModeChanged;

		private PasteDragDropEventHandler pasteDragDrop;

		private EventHandler selectedViewChanged;

		private SelectionEventHandler selectionChanged;

		private SmartIndentEventHandler smartIndent;

		private EditorViewMouseEventHandler tokenMouseEnter;

		private EditorViewMouseEventHandler tokenMouseLeave;

		private TriggerEventHandler triggerActivated;

		/// <summary>
		/// eventHandler1 and eventHandler2 are plain EventHandler fields, so their handlers take
		/// (object sender, EventArgs e).
		/// </summary>
		private EventHandler eventHandler1;

		private UserMarginPaintEventHandler userMarginPaint;

		private EditorViewBracketHighlightingEventHandler viewBracketHighlighting;

		/// <summary>
		/// viewHandler1 and viewHandler2 share EditorViewEventHandler. viewMouseHandler1 and
		/// viewMouseHandler2 share the delegate type of TokenMouseEnter and TokenMouseLeave, so one
		/// method with that signature can be added to any of them.
		/// </summary>
		private EditorViewEventHandler viewHandler1;

		private EditorViewMouseEventHandler viewMouseHandler1;

		private EditorViewMouseEventHandler viewMouseHandler2;

		/// <summary>
		/// splitHandler1 through splitHandler3 share SyntaxEditorSplitEventHandler, so a handler
		/// written for one matches the others.
		/// </summary>
		private SyntaxEditorSplitEventHandler splitHandler1;

		private SyntaxEditorSplitEventHandler splitHandler2;

		private SyntaxEditorSplitEventHandler splitHandler3;

		private EditorViewEventHandler viewHandler2;

		private EventHandler eventHandler2;

		/// <summary>Occurs after an auto-replace is performed.</summary>
		[Category("Action")]
		[Description("Occurs after an auto-replace is performed.")]
		public event AutoReplaceEventHandler AutoReplacePerformed
		{
			// MethodImplOptions.Synchronized on an instance accessor makes the runtime lock the
			// control instance for the whole call, the same lock that lock(editor) takes. Two
			// threads adding or removing handlers at once therefore run one after the other, and
			// any code holding that lock delays every subscription change.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// += calls Delegate.Combine and stores a new multicast delegate, and handlers run
				// in the order they were added. Adding null leaves the field unchanged. Adding the
				// same method h twice gives the list h, h, so h runs twice.
				autoReplacePerformed += value;
			}
			// Takes the same instance lock as add, so an add and a remove from two threads never
			// interleave inside the field update.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// -= calls Delegate.Remove, which takes out only the last matching entry: with h,
				// g, h attached, removing h leaves h, g. Removing a handler that was never added
				// changes nothing, and removing the sole handler sets the field back to null.
				autoReplacePerformed -= value;
			}
		}

		/// <summary>Occurs before a code snippet is activated.</summary>
		[Category("Action")]
		[Description("Occurs before a code snippet is activated.")]
		public event CodeSnippetEventHandler CodeSnippetActivating
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// codeSnippetActivating has the same delegate type as codeSnippetDeactivated, so
				// one handler method fits both events.
				codeSnippetActivating += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				codeSnippetActivating -= value;
			}
		}

		/// <summary>Occurs after a code snippet is deactivated.</summary>
		[Category("Action")]
		[Description("Occurs after a code snippet is deactivated.")]
		public event CodeSnippetEventHandler CodeSnippetDeactivated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				codeSnippetDeactivated += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Delegates are immutable, so removing a handler here leaves unchanged any
				// delegate instance already read and being invoked at that moment.
				codeSnippetDeactivated -= value;
			}
		}

		/// <summary>Occurs after a code snippet field is activated.</summary>
		[Category("Action")]
		[Description("Occurs after a code snippet field is activated.")]
		public event CodeSnippetFieldEventHandler CodeSnippetFieldActivated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// CodeSnippetFieldActivated, CodeSnippetFieldDeactivating and
				// CodeSnippetFieldModified all use CodeSnippetFieldEventHandler, so a single
				// handler can be attached to all three.
				codeSnippetFieldActivated += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				codeSnippetFieldActivated -= value;
			}
		}

		/// <summary>Occurs before a code snippet field is deactivated.</summary>
		[Category("Action")]
		[Description("Occurs before a code snippet field is deactivated.")]
		public event CodeSnippetFieldEventHandler CodeSnippetFieldDeactivating
		{
			// Like every event here, the Description attribute repeats the summary text word for
			// word and is what the property grid shows. Changing one means changing the other to
			// keep them the same.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				codeSnippetFieldDeactivating += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				codeSnippetFieldDeactivating -= value;
			}
		}

		/// <summary>Occurs after a code snippet field is modified.</summary>
		[Category("Action")]
		[Description("Occurs after a code snippet field is modified.")]
		public event CodeSnippetFieldEventHandler CodeSnippetFieldModified
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				codeSnippetFieldModified += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				codeSnippetFieldModified -= value;
			}
		}

		/// <summary>Occurs when a context menu should be displayed.</summary>
		[Category("Action")]
		[Description("Occurs when a context menu should be displayed.")]
		public event ContextMenuRequestEventHandler ContextMenuRequested
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Category("Action") places this event, like the others, under the Action group in
				// the property grid's categorized view.
				contextMenuRequested += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				contextMenuRequested -= value;
			}
		}

		/// <summary>Occurs before text is cut or copied to the clipboard, and also before a drag occurs.</summary>
		[Category("Action")]
		[Description("Occurs before text is cut or copied to the clipboard, and also before a drag occurs.")]
		public event CutCopyDragEventHandler CutCopyDrag
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// A multicast delegate passes the same argument object to every handler. A handler
				// attached later therefore sees whatever an earlier handler set on that object.
				cutCopyDrag += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				cutCopyDrag -= value;
			}
		}

		/// <summary>Occurs after automatic outlining is performed on the current document.</summary>
		[Category("Action")]
		[Description("Occurs after automatic outlining is performed on the current document.")]
		public event DocumentModificationEventHandler DocumentAutomaticOutliningComplete
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// DocumentAutomaticOutliningComplete, DocumentPreTextChanging,
				// DocumentTextChanging and DocumentTextChanged share
				// DocumentModificationEventHandler, so one method can handle all four.
				documentAutomaticOutliningComplete += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentAutomaticOutliningComplete -= value;
			}
		}

		/// <summary>Occurs when the value of the Document property is changed.</summary>
		[Category("Action")]
		[Description("Occurs when the value of the Document property is changed.")]
		public event EventHandler DocumentChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// A plain EventHandler event, so handlers receive only a sender and an EventArgs.
				documentChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentChanged -= value;
			}
		}

		/// <summary>Occurs when an indicator is added to the current document.</summary>
		[Category("Action")]
		[Description("Occurs when an indicator is added to the current document.")]
		public event IndicatorEventHandler DocumentIndicatorAdded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// DocumentIndicatorAdded, DocumentIndicatorRemoved and DocumentIndicatorResized
				// share IndicatorEventHandler, so one method can track all indicator changes.
				documentIndicatorAdded += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentIndicatorAdded -= value;
			}
		}

		/// <summary>Occurs when an indicator is removed from the current document.</summary>
		[Category("Action")]
		[Description("Occurs when an indicator is removed from the current document.")]
		public event IndicatorEventHandler DocumentIndicatorRemoved
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				documentIndicatorRemoved += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentIndicatorRemoved -= value;
			}
		}

		/// <summary>Occurs when an indicator is resized.</summary>
		[Category("Action")]
		[Description("Occurs when an indicator is resized.")]
		public event IndicatorEventHandler DocumentIndicatorResized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Runs under the control instance lock, like every accessor here.
				documentIndicatorResized += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentIndicatorResized -= value;
			}
		}

		/// <summary>Occurs after the current document's Modified property value has changed.</summary>
		[Category("Action")]
		[Description("Occurs after the current document's Modified property value has changed.")]
		public event EventHandler DocumentModifiedChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Another plain EventHandler event, with no data beyond sender and EventArgs.
				documentModifiedChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentModifiedChanged -= value;
			}
		}

		/// <summary>Occurs after an outlining node's expanded state is changed.</summary>
		[Category("Action")]
		[Description("Occurs after an outlining node's expanded state is changed.")]
		public event OutliningNodeEventHandler DocumentOutliningNodeExpandedChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// OutliningNodeEventHandler is used by this event alone among those declared here.
				documentOutliningNodeExpandedChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentOutliningNodeExpandedChanged -= value;
			}
		}

		/// <summary>Occurs before the current document's text is changed, allowing for the change to be cancelled.</summary>
		[Category("Action")]
		[Description("Occurs before the current document's text is changed, allowing for the change to be cancelled.")]
		public event DocumentModificationEventHandler DocumentPreTextChanging
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Shares its delegate type with DocumentTextChanging and DocumentTextChanged. A
				// shared handler must rely on the event it was attached to, because the delegate
				// type does not tell the three apart.
				documentPreTextChanging += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentPreTextChanging -= value;
			}
		}

		/// <summary>Occurs after the current document's SemanticParseData property value has changed.</summary>
		[Category("Action")]
		[Description("Occurs after the current document's SemanticParseData property value has changed.")]
		public event EventHandler DocumentSemanticParseDataChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Plain EventHandler, so a handler that needs the new parse data must read it from
				// the control or the document itself.
				documentSemanticParseDataChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentSemanticParseDataChanged -= value;
			}
		}

		/// <summary>Occurs after a SyntaxLanguage is finished loading in the current document.</summary>
		[Category("Action")]
		[Description("Occurs after a SyntaxLanguage is finished loading in the current document.")]
		public event SyntaxLanguageEventHandler DocumentSyntaxLanguageLoaded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// DocumentSyntaxLanguageLoaded and DocumentSyntaxLanguageLoading share
				// SyntaxLanguageEventHandler.
				documentSyntaxLanguageLoaded += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentSyntaxLanguageLoaded -= value;
			}
		}

		/// <summary>Occurs before a SyntaxLanguage is about to load in the current document.</summary>
		[Category("Action")]
		[Description("Occurs before a SyntaxLanguage is about to load in the current document.")]
		public event SyntaxLanguageEventHandler DocumentSyntaxLanguageLoading
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stored in documentSyntaxLanguageLoading, which is separate from
				// documentSyntaxLanguageLoaded, so attaching a handler here does not attach it to
				// the Loaded event.
				documentSyntaxLanguageLoading += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentSyntaxLanguageLoading -= value;
			}
		}

		/// <summary>Occurs after the current document's text is changed.</summary>
		[Category("Action")]
		[Description("Occurs after the current document's text is changed.")]
		public event DocumentModificationEventHandler DocumentTextChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stored in documentTextChanged, which is separate from documentTextChanging even
				// though both have the same delegate type.
				documentTextChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentTextChanged -= value;
			}
		}

		/// <summary>Occurs before the current document's text is changed.</summary>
		[Category("Action")]
		[Description("Occurs before the current document's text is changed.")]
		public event DocumentModificationEventHandler DocumentTextChanging
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Handlers added here accumulate in subscription order in documentTextChanging.
				documentTextChanging += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentTextChanging -= value;
			}
		}

		/// <summary>Occurs after the undo or redo stack of the current document is changed so that application user interface enabled states, such as toolbar buttons, can be updated.</summary>
		[Category("Action")]
		[Description("Occurs after the undo or redo stack of the current document is changed so that application user interface enabled states, such as toolbar buttons, can be updated.")]
		public event UndoRedoStateChangedEventHandler DocumentUndoRedoStateChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// UndoRedoStateChangedEventHandler is used only by this event in this class.
				documentUndoRedoStateChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				documentUndoRedoStateChanged -= value;
			}
		}

		/// <summary>Occurs when the EditorViewButtonLink is clicked.</summary>
		[Category("Action")]
		[Description("Occurs when the EditorViewButtonLink is clicked.")]
		public event EditorViewButtonLinkEventHandler ViewButtonLinkClicked
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// The event is named ViewButtonLinkClicked, while its delegate type is
				// EditorViewButtonLinkEventHandler and its field is viewButtonLinkClicked.
				viewButtonLinkClicked += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				viewButtonLinkClicked -= value;
			}
		}

		/// <summary>Occurs when an incremental search event occurs.</summary>
		[Category("Action")]
		[Description("Occurs when an incremental search event occurs.")]
		public event IncrementalSearchEventHandler IncrementalSearch
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// The event shares its name with the IncrementalSearchEventHandler type's prefix,
				// and its field is incrementalSearch.
				incrementalSearch += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				incrementalSearch -= value;
			}
		}

		/// <summary>Occurs after the IntelliPrompt member list item is closed.</summary>
		[Category("Action")]
		[Description("Occurs after the IntelliPrompt member list item is closed.")]
		public event CancelEventHandler IntelliPromptMemberListClosed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Typed CancelEventHandler from System.ComponentModel, so handlers receive
				// CancelEventArgs, whose Cancel starts false.
				intelliPromptMemberListClosed += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptMemberListClosed -= value;
			}
		}

		/// <summary>Occurs when the IntelliPrompt member list item is closing, allowing it to be cancelled.</summary>
		[Category("Action")]
		[Description("Occurs when the IntelliPrompt member list item is closing, allowing it to be cancelled.")]
		public event CancelEventHandler IntelliPromptMemberListClosing
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// With several handlers, all of them see one CancelEventArgs. If A sets Cancel to
				// true and B then sets it to false, the value left is false, so the last writer
				// decides.
				intelliPromptMemberListClosing += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptMemberListClosing -= value;
			}
		}

		/// <summary>Occurs when a description tip is about to be displayed for the selected IntelliPrompt member list item, but the item has no description set.</summary>
		[Category("Action")]
		[Description("Occurs when a description tip is about to be displayed for the selected IntelliPrompt member list item, but the item has no description set.")]
		public event EventHandler IntelliPromptMemberListItemDescriptionRequested
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Plain EventHandler, so handlers receive no data about the item; they must read
				// it from the control.
				intelliPromptMemberListItemDescriptionRequested += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptMemberListItemDescriptionRequested -= value;
			}
		}

		/// <summary>Occurs after an IntelliPrompt member list item is selected.</summary>
		[Category("Action")]
		[Description("Occurs after an IntelliPrompt member list item is selected.")]
		public event EventHandler IntelliPromptMemberListSelectedItemChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stored in intelliPromptMemberListSelectedItemChanged, separate from the
				// description-requested field above.
				intelliPromptMemberListSelectedItemChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptMemberListSelectedItemChanged -= value;
			}
		}

		/// <summary>Occurs after the parameter index of the IntelliPrompt parameter info is changed while the parameter info is visible.</summary>
		[Category("Action")]
		[Description("Occurs after the parameter index of the IntelliPrompt parameter info is changed while the parameter info is visible.")]
		public event EventHandler IntelliPromptParameterInfoParameterIndexChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// The two parameter-info events both use EventHandler but keep separate fields, so
				// a handler attached to one never runs for the other.
				intelliPromptParameterInfoParameterIndexChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptParameterInfoParameterIndexChanged -= value;
			}
		}

		/// <summary>Occurs after the selected index of the IntelliPrompt parameter info is changed while the parameter info is visible.</summary>
		[Category("Action")]
		[Description("Occurs after the selected index of the IntelliPrompt parameter info is changed while the parameter info is visible.")]
		public event EventHandler IntelliPromptParameterInfoSelectedIndexChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Handlers run in the order they were added to
				// intelliPromptParameterInfoSelectedIndexChanged.
				intelliPromptParameterInfoSelectedIndexChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptParameterInfoSelectedIndexChanged -= value;
			}
		}

		/// <summary>Occurs when the currently active smart tag is clicked.</summary>
		[Category("Action")]
		[Description("Occurs when the currently active smart tag is clicked.")]
		public event EventHandler IntelliPromptSmartTagClicked
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Plain EventHandler, so handlers receive only the sender and an EventArgs.
				intelliPromptSmartTagClicked += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptSmartTagClicked -= value;
			}
		}

		/// <summary>Occurs when an IntelliPrompt popup requests an <c>Image</c> to display in a tooltip.</summary>
		[Category("Action")]
		[Description("Occurs when an IntelliPrompt popup requests an <c>Image</c> to display in a tooltip.")]
		public event IntelliPromptTipImageRequestedEventHandler IntelliPromptTipImageRequested
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// IntelliPromptTipImageRequestedEventHandler is specific to this event.
				intelliPromptTipImageRequested += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptTipImageRequested -= value;
			}
		}

		/// <summary>Occurs when a link on an IntelliPrompt popup tooltip is clicked.</summary>
		[Category("Action")]
		[Description("Occurs when a link on an IntelliPrompt popup tooltip is clicked.")]
		public event IntelliPromptTipLinkClickEventHandler IntelliPromptTipLinkClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Named TipLinkClick, without the "-ed" ending that most events here carry, and
				// backed by intelliPromptTipLinkClick.
				intelliPromptTipLinkClick += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				intelliPromptTipLinkClick -= value;
			}
		}

		/// <summary>Occurs after a key is typed.</summary>
		[Category("Action")]
		[Description("Occurs after a key is typed.")]
		public event KeyTypedEventHandler KeyTyped
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// KeyTyped and KeyTyping use different delegate types, so a method written for one
				// cannot be attached to the other.
				keyTyped += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				keyTyped -= value;
			}
		}

		/// <summary>Occurs before a key is typed.</summary>
		[Category("Action")]
		[Description("Occurs before a key is typed.")]
		public event KeyTypingEventHandler KeyTyping
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stored in keyTyping, separate from keyTyped.
				keyTyping += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				keyTyping -= value;
			}
		}

		/// <summary>Occurs when the macro recording state changes.</summary>
		[Category("Action")]
		[Description("Occurs when the macro recording state changes.")]
		public event EventHandler MacroRecordingStateChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Plain EventHandler, backed by macroRecordingStateChanged, which is a separate
				// field from macroRecording.
				macroRecordingStateChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				macroRecordingStateChanged -= value;
			}
		}

		/// <summary>Occurs when the value of the OverwriteMode property is changed.</summary>
		[Category("Action")]
		[Description("Occurs when the value of the OverwriteMode property is changed.")]
		public event EventHandler OverwriteModeChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Plain EventHandler, backed by overwriteModeChanged.
				overwriteModeChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				overwriteModeChanged -= value;
			}
		}

		/// <summary>Occurs when a paste or drag/drop operation occurs over the control, allowing for customization of the text to be inserted.</summary>
		[Category("Action")]
		[Description("Occurs when a paste or drag/drop operation occurs over the control, allowing for customization of the text to be inserted.")]
		public event PasteDragDropEventHandler PasteDragDrop
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Every handler receives the same argument object, so each handler sees the text
				// changes made by the handlers that ran before it.
				pasteDragDrop += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				pasteDragDrop -= value;
			}
		}

		/// <summary>Occurs when the selected view is changed.</summary>
		[Category("Action")]
		[Description("Occurs when the selected view is changed.")]
		public event EventHandler SelectedViewChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Plain EventHandler, backed by selectedViewChanged.
				selectedViewChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				selectedViewChanged -= value;
			}
		}

		/// <summary>Occurs after the selection has changed.</summary>
		[Category("Action")]
		[Description("Occurs after the selection has changed.")]
		public event SelectionEventHandler SelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// SelectionEventHandler is used only by this event in this class.
				selectionChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				selectionChanged -= value;
			}
		}

		/// <summary>Occurs when smart indent should be performed.</summary>
		[Category("Action")]
		[Description("Occurs when smart indent should be performed.")]
		public event SmartIndentEventHandler SmartIndent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stored in smartIndent, and handlers run in the order they were added.
				smartIndent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				smartIndent -= value;
			}
		}

		/// <summary>Occurs when the mouse is moved over an IToken.</summary>
		[Category("Action")]
		[Description("Occurs when the mouse is moved over an IToken.")]
		public event EditorViewMouseEventHandler TokenMouseEnter
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// TokenMouseEnter and TokenMouseLeave share EditorViewMouseEventHandler with
				// viewMouseHandler1 and viewMouseHandler2.
				tokenMouseEnter += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				tokenMouseEnter -= value;
			}
		}

		/// <summary>Occurs when the mouse is moved out of an IToken.</summary>
		[Category("Action")]
		[Description("Occurs when the mouse is moved out of an IToken.")]
		public event EditorViewMouseEventHandler TokenMouseLeave
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Stored in tokenMouseLeave, separate from tokenMouseEnter, so each must be
				// subscribed on its own.
				tokenMouseLeave += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				tokenMouseLeave -= value;
			}
		}

		/// <summary>Occurs after a trigger is activated.</summary>
		[Category("Action")]
		[Description("Occurs after a trigger is activated.")]
		public event TriggerEventHandler TriggerActivated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// TriggerEventHandler is used by this event alone, and its add and remove follow
				// the same lock-and-combine pattern as every event above.
				triggerActivated += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				triggerActivated -= value;
			}
		}
	}
}
