/*
 * Exposes the editor control's outlining refresh, renderer selection, scrollbar button collections
 * and a set of appearance and behavior settings. Most setters store a private field and, only when
 * the value actually changes, follow up with one of the a overloads or a pass over every view in
 * Views; the plain flags are stored with no follow-up call at all. Renderer and RendererResolved
 * work as a pair: the first holds an explicitly assigned renderer and pushes the resolved renderer
 * to eight scrollbar fields, while the second falls back, under a lock, to the renderer that
 * UIRendererManager holds for ISyntaxEditorRenderer. RefreshOutlining hands a text range to bm and
 * bn, then adjusts each view's selection before invalidating the control once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.SyntaxEditor {
    public partial class SyntaxEditor : QuaneniaSoftware.WinUICore.UIControl, QuaneniaSoftware.WinUICore.Commands.ICommandTarget {
        /// <summary>
        /// Static property: every read builds a brand-new ImageList, so each access yields a
        /// separate instance that the caller is responsible for disposing.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static System.Windows.Forms.ImageList ReflectionImageList {
            get {
                // Image indices follow this array's order exactly, so inserting or reordering an
                // entry shifts every later index. The constant, event, field and method groups of
                // four fill indices 0 to 15, which puts PublicMethod at 15, and the last entry,
                // PublicStandardModule, lands at 56.
                QuaneniaSoftware.Products.SyntaxEditor.IconResource[] iconResources = new QuaneniaSoftware.Products.SyntaxEditor.IconResource[] {
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateConstant,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalConstant,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedConstant,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicConstant,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateEvent,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalEvent,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedEvent,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicEvent,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateField,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalField,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedField,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicField,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateMethod,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalMethod,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedMethod,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicMethod,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateProperty,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalProperty,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedProperty,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicProperty,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.Operator,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.Assembly,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.Namespace,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateClass,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalClass,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedClass,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicClass,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateStructure,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalStructure,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedStructure,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicStructure,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateInterface,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalInterface,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedInterface,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicInterface,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateEnumeration,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalEnumeration,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedEnumeration,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicEnumeration,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PrivateDelegate,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalDelegate,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.ProtectedDelegate,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicDelegate,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.XmlTag,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.XmlAttribute,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.XmlComment,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.XmlDeclaration,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.XmlProcessingInstruction,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.XmlCDataSection,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.Warning,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.EnumerationItem,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.Keyword,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.CodeSnippet,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.Folder,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.GenericArgument,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.InternalStandardModule,
                    QuaneniaSoftware.Products.SyntaxEditor.IconResource.PublicStandardModule
                };
                ImageList imageList = new ImageList();
                foreach (QuaneniaSoftware.Products.SyntaxEditor.IconResource iconResource in iconResources) {
                    // Each icon is fetched from the resource helper and disposed within the same
                    // iteration, right after it has been passed to Images.Add.
                    Icon icon = QuaneniaSoftware.Products.SyntaxEditor.AssemblyInfo.Instance.Resources.GetIcon(iconResource);
                    imageList.Images.Add(icon);
                    icon.Dispose();
                }
                return imageList;
            }
        }
        /// <summary>
        /// Refreshes the whole range, from offset 0 up to b4.Length, by delegating to the range
        /// overload.
        /// </summary>
        public void RefreshOutlining() {
            this.RefreshOutlining(new TextRange(0, this.b4.Length));
        }
        /// <summary>
        /// The order matters here: bm and bn each receive the range first, and either one is
        /// skipped when it is null. Every view is then updated, and the control is invalidated only
        /// once, after the loop has finished.
        /// </summary>
        public void RefreshOutlining(TextRange textRange) {
            if (this.bm != null) {
                this.bm.a(textRange);
            }
            if (this.bn != null) {
                this.bn.a(textRange);
            }
            // The views are enumerated by hand, and a finally block disposes the enumerator when
            // it implements IDisposable, matching what foreach would do.
            System.Collections.IEnumerator enumerator = Views.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    EditorView editorView = (EditorView)enumerator.Current;
                    editorView.a(true, true);
                    // The node is looked up from the outlining root at the selection's end offset;
                    // a null result leaves the selection untouched.
                    OutliningNode outliningNode = this.b4.Outlining.RootNode.FindNodeRecursive(editorView.Selection.EndOffset);
                    // When the end offset lies inside a collapsed node, the selection start is
                    // pulled back to the node's start. For example, a collapsed node spanning 100
                    // to 200 with a selection at 150 to 150 ends up with StartOffset 100, while
                    // EndOffset stays at 150.
                    if ((outliningNode != null) && !outliningNode.Expanded && outliningNode.Contains(editorView.Selection.EndOffset)) {
                        editorView.Selection.StartOffset = outliningNode.StartOffset;
                    }
                    // j is called for every view, whether or not its selection was moved.
                    editorView.j();
                }
            } finally {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null) {
                    disposable.Dispose();
                }
            }
            base.Invalidate();
        }
        [DefaultValue((string)null), Category("Appearance"), Description("The control-specific ISyntaxEditorRenderer used to render the control.")]
        public ISyntaxEditorRenderer Renderer {
            get {
                return this.cb;
            }
            // Assigning the same reference is a no-op. Otherwise the PropertyChanged handler i is
            // detached from the old renderer and attached to the new one, so only the current
            // renderer's change notifications reach this control.
            set {
                if (this.cb != value) {
                    if (this.cb != null) {
                        ((QuaneniaSoftware.WinUICore.IUIRenderer)this.cb).PropertyChanged -= new System.EventHandler(this.i);
                    }
                    this.cb = value;
                    if (this.cb != null) {
                        // a(false) runs before the handler is attached, and only for a non-null
                        // renderer; assigning null skips it.
                        this.a(false);
                        ((QuaneniaSoftware.WinUICore.IUIRenderer)this.cb).PropertyChanged += new System.EventHandler(this.i);
                    }
                    // This is read after cb has been updated, so assigning null yields the
                    // fallback renderer from RendererResolved. Whichever renderer results must
                    // implement IScrollBarRenderer, because each cast below is explicit and throws
                    // InvalidCastException for any scrollbar field that is not null.
                    ISyntaxEditorRenderer rendererResolved = this.RendererResolved;
                    if (this.ci != null) {
                        this.ci.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.cj != null) {
                        this.cj.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.ck != null) {
                        this.ck.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.cl != null) {
                        this.cl.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.cm != null) {
                        this.cm.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.cn != null) {
                        this.cn.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.co != null) {
                        this.co.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    if (this.cp != null) {
                        this.cp.Renderer = (QuaneniaSoftware.WinUICore.IScrollBarRenderer)rendererResolved;
                    }
                    // A single repaint request, at View level with the SyntaxPainting type, is
                    // issued per actual change, after all eight scrollbar fields have been
                    // updated.
                    base.Invalidate(QuaneniaSoftware.WinUICore.InvalidationLevels.View, QuaneniaSoftware.WinUICore.InvalidationTypes.SyntaxPainting);
                }
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISyntaxEditorRenderer RendererResolved {
            get {
                // Returns cb whenever it is set. Otherwise the getter locks on this control, so
                // the b5 check and the a(true) call happen together for concurrent readers. It
                // then returns the renderer UIRendererManager holds for ISyntaxEditorRenderer, and
                // the lock is released in the finally block even if the lookup throws.
                if (this.cb == null) {
                    System.Threading.Monitor.Enter(this);
                    try {
                        if (!this.b5) {
                            this.a(true);
                        }
                        return (ISyntaxEditorRenderer)QuaneniaSoftware.WinUICore.UIRendererManager.GetRendererData(typeof(ISyntaxEditorRenderer)).Renderer;
                    } finally {
                        System.Threading.Monitor.Exit(this);
                    }
                }
                return this.cb;
            }
        }
        /// <summary>
        /// Returns the same cd instance on every read and has no setter; the Content visibility
        /// makes the designer serialize the collection's items rather than replace the collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The collection of EditorViewButtonCommand objects whose links will appear below the vertical scrollbar in each EditorView."), Category("Appearance")]
        public EditorViewButtonCommandCollection ScrollBarBottomButtons {
            get {
                return this.cd;
            }
        }
        /// <summary>
        /// The WinForms designer finds ShouldSerialize methods by naming convention. Returning true
        /// only when the collection holds at least one item keeps empty button collections out of
        /// generated code, and the Left, Right and Top variants below follow the same rule.
        /// </summary>
        public virtual bool ShouldSerializeScrollBarBottomButtons() {
            return (this.ScrollBarBottomButtons.Count > 0);
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"), Description("The collection of EditorViewButtonCommand objects whose links will appear left of the horizontal scrollbar in each EditorView.")]
        public EditorViewButtonCommandCollection ScrollBarLeftButtons {
            get {
                return this.ce;
            }
        }
        public virtual bool ShouldSerializeScrollBarLeftButtons() {
            return (this.ScrollBarLeftButtons.Count > 0);
        }
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The collection of EditorViewButtonCommand objects whose links will appear right of the horizontal scrollbar in each EditorView.")]
        public EditorViewButtonCommandCollection ScrollBarRightButtons {
            get {
                return this.cf;
            }
        }
        public virtual bool ShouldSerializeScrollBarRightButtons() {
            return (this.ScrollBarRightButtons.Count > 0);
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"), Description("The collection of EditorViewButtonCommand objects whose links will appear above the vertical scrollbar in each EditorView.")]
        public EditorViewButtonCommandCollection ScrollBarTopButtons {
            get {
                return this.cg;
            }
        }
        public virtual bool ShouldSerializeScrollBarTopButtons() {
            return (this.ScrollBarTopButtons.Count > 0);
        }
        [Category("Appearance"), DefaultValue(ScrollBarType.ForcedBoth), Description("The type of scrollbars to display.")]
        public ScrollBarType ScrollBarType {
            get {
                return this.ai;
            }
            set {
                // Only a real change stores the new type and calls a(false, false); the designer
                // default is ForcedBoth.
                if (this.ai != value) {
                    this.ai = value;
                    this.a(false, false);
                }
            }
        }
        [Description("Whether to scroll to the caret when selecting all text in a view."), DefaultValue(true), Category("Behavior")]
        public bool ScrollToCaretOnSelectAll {
            get {
                return this.ak;
            }
            set {
                // The flag is stored with no refresh call, so the new value takes effect only when
                // the field is next read.
                this.ak = value;
            }
        }
        [Description("Whether scrolling past the end of the document is enabled."), DefaultValue(false), Category("Behavior")]
        public bool ScrollPastDocumentEnd {
            get {
                return this.aj;
            }
            set {
                // On a change, every view receives a(false, true), whereas RefreshOutlining passes
                // true for the first argument as well.
                if (this.aj != value) {
                    this.aj = value;
                    System.Collections.IEnumerator enumerator = Views.GetEnumerator();
                    try {
                        while (enumerator.MoveNext()) {
                            EditorView editorView = (EditorView)enumerator.Current;
                            editorView.a(false, true);
                        }
                    } finally {
                        System.IDisposable disposable = enumerator as System.IDisposable;
                        if (disposable != null) {
                            disposable.Dispose();
                        }
                    }
                }
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EditorView SelectedView {
            get {
                // Lazily picks the first view the first time this is read while bs is null. With
                // no views it returns null and tries again on the next read. Once bs is set, this
                // getter never replaces it, even if Views changes later.
                if (this.bs == null) {
                    if (Views.Count > 0) {
                        this.bs = Views[0];
                    }
                }
                return this.bs;
            }
        }
        [Description("Whether the selection collapses when a copy operation occurs."), Category("Behavior"), DefaultValue(false)]
        public bool SelectionCollapsesOnCopy {
            get {
                return this.al;
            }
            set {
                // Like the other plain behavior flags in this file, this setter stores the value
                // without comparing it first and without any follow-up call.
                this.al = value;
            }
        }
        [DefaultValue(false), Description("Whether the selection collapses to the anchor of the selection."), Category("Behavior")]
        public bool SelectionCollapsesToAnchor {
            get {
                return this.am;
            }
            set {
                this.am = value;
            }
        }
        [DefaultValue(14), Description("The width of the selection margin."), Category("Appearance")]
        public int SelectionMarginWidth {
            get {
                return this.an;
            }
            set {
                // The value is stored as given, with no range check, so zero or negative widths
                // reach the a(global::av.e) call unchanged.
                if (this.an != value) {
                    this.an = value;
                    this.a(global::av.e);
                }
            }
        }
        [DefaultValue(SelectionModes.ContinuousStream | SelectionModes.Block), Description("The width of the selection margin."), Category("Behavior")]
        public SelectionModes SelectionModesEnabled {
            get {
                return this.ao;
            }
            set {
                // On a change, any view with a non-empty selection whose Mode fails
                // IsSelectionModeEnabled under the new flags is collapsed; zero-length selections
                // are left alone. For example, going from ContinuousStream | Block to
                // ContinuousStream alone collapses a non-empty Block selection but keeps a
                // ContinuousStream one.
                if (this.ao != value) {
                    this.ao = value;
                    System.Collections.IEnumerator enumerator = Views.GetEnumerator();
                    try {
                        while (enumerator.MoveNext()) {
                            EditorView editorView = (EditorView)enumerator.Current;
                            if (!editorView.Selection.IsZeroLength && !this.IsSelectionModeEnabled(editorView.Selection.Mode)) {
                                editorView.Selection.Collapse();
                            }
                        }
                    } finally {
                        System.IDisposable disposable = enumerator as System.IDisposable;
                        if (disposable != null) {
                            disposable.Dispose();
                        }
                    }
                }
            }
        }
        [DefaultValue(true), Description("Whether the selection moves when a right-click occurs."), Category("Behavior")]
        public bool SelectionMovesOnRightClick {
            get {
                return this.ap;
            }
            set {
                this.ap = value;
            }
        }
        public void ShowAboutForm() {
            // b8 is passed as the single argument to ShowLicenseForm on the shared AssemblyInfo
            // instance.
            QuaneniaSoftware.Products.SyntaxEditor.AssemblyInfo.Instance.ShowLicenseForm(this.b8);
        }
        public void ShowGoToLineForm(System.Windows.Forms.IWin32Window owner) {
            // Shown modally with the given owner. The form is disposed explicitly once ShowDialog
            // returns, because a form shown with ShowDialog is hidden rather than disposed when it
            // closes.
            GoToLineForm goToLineForm = new GoToLineForm(this);
            goToLineForm.ShowDialog(owner);
            goToLineForm.Dispose();
        }
        public DialogResult ShowPageSetupForm(System.Windows.Forms.IWin32Window owner) {
            // The dialog is bound to ca.PrintDocument, so the page settings chosen there apply to
            // that print document. The dialog's DialogResult is returned unchanged to the caller.
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.Document = this.ca.PrintDocument;
            return pageSetupDialog.ShowDialog(owner);
        }
        [Category("Behavior"), Description("The type of splitting that is permitted (none, dual, or four-way)."), DefaultValue(SyntaxEditorSplitType.FourWay)]
        public SyntaxEditorSplitType SplitType {
            get {
                return this.bi;
            }
            set {
                if (this.bi != value) {
                    // Split positions that the new type does not allow are reset to 0 before bi
                    // changes, so those position setters run while the old split type is still
                    // current. None clears both splits, DualVertical clears only the horizontal
                    // one, and DualHorizontal clears only the vertical one.
                    switch (value)
                    {
                        case SyntaxEditorSplitType.None:
                            if (this.HasHorizontalSplit) {
                                this.HorizontalSplitPosition = 0;
                            }
                            if (this.HasVerticalSplit) {
                                this.VerticalSplitPosition = 0;
                            }
                            break;

                        case SyntaxEditorSplitType.DualVertical:
                            if (this.HasHorizontalSplit) {
                                this.HorizontalSplitPosition = 0;
                            }
                            break;

                        case SyntaxEditorSplitType.DualHorizontal:
                            if (this.HasVerticalSplit) {
                                this.VerticalSplitPosition = 0;
                            }
                            break;

                        // FourWay, and any other value, falls through here and leaves the existing
                        // split positions as they are.
                        default:
                            break;
                    }
                    this.bi = value;
                    // The same a(global::av.e) call is used by the SelectionMarginWidth and
                    // UserMarginFont setters.
                    this.a(global::av.e);
                }
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text {
            get {
                // The getter asks b4 for its text with CarriageReturnNewline as the line
                // terminator, while the setter passes the value straight to b4.Text.
                return this.b4.GetText(LineTerminator.CarriageReturnNewline);
            }
            set {
                this.b4.Text = value;
            }
        }
        [Category("Appearance"), DefaultValue(true), Description("Whether Unicode character processing is enabled.  When false, it will increase document loading/rendering speed but should only be set to false if ASCII characters will be used in the editor (characters 0-255).")]
        public bool UnicodeEnabled {
            get {
                return this.ar;
            }
            set {
                // A real change calls the parameterless a overload; setting the current value does
                // nothing.
                if (this.ar != value) {
                    this.ar = value;
                    this.a();
                }
            }
        }
        [Category("Appearance"), DefaultValue(false), Description("Whether to render the control using the disabled background fills when the document is in read-only mode.")]
        public bool UseDisabledRenderingForReadOnlyMode {
            get {
                return this.@as;
            }
            set {
                if (this.@as != value) {
                    this.@as = value;
                    // A real change calls a(global::av.d), whereas the margin, split and font
                    // setters in this file pass global::av.e.
                    this.a(global::av.d);
                }
            }
        }
        [Description("The default font used to draw text in the user margin."), Category("Appearance")]
        public System.Drawing.Font UserMarginFont {
            get {
                return this.at;
            }
            set {
                // Fonts are compared by reference here, so a different Font instance with
                // identical settings still counts as a change and triggers a(global::av.e).
                if (this.at != value) {
                    this.at = value;
                    this.a(global::av.e);
                }
            }
        }
        /// <summary>
        /// Builds a new 10-point font, with its family name taken from Module.a called with n set
        /// to 13, and assigns it through UserMarginFont. Because a freshly created Font is always a
        /// different reference, the setter's change check always passes.
        /// </summary>
        public void ResetUserMarginFont() {
            int n = 13;
            this.UserMarginFont = new System.Drawing.Font(Module.a("", n), 10f);
        }
    }
}
