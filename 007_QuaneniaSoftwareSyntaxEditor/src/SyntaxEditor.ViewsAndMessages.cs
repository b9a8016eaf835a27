/*
 * Exposes the editor's view, split, whitespace, word-wrap and virtual-space settings as designer
 * properties, and handles the context-menu window message. Most setters return early when the
 * value is unchanged, store a backing field, then call a(...) with an av flag. The
 * whitespace-character setters call a() instead, and the wrap setters call a(false, false).
 * VerticalSplitPosition adds or removes views through d and c with ba values, keeps the split
 * inside the client width, stores it also as a ratio, and raises split events. Word wrap and
 * line-end virtual space exclude each other, and turning wrap on also removes the vertical split.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;

namespace QuaneniaSoftware.SyntaxEditor
{
    public partial class SyntaxEditor : UIControl, ICommandTarget
    {
        /// <summary>
        /// Follows the designer's ShouldSerialize pattern: the font is written out only when it is
        /// not equal, by Font's value comparison, to a new 10-point font of the family named by
        /// Module.a.
        /// </summary>
        public bool ShouldSerializeUserMarginFont()
        {
            int x = 3;
            return !UserMarginFont.Equals(new Font(Module.a("", x), 10f));
        }

        /// <summary>
        /// Same pattern as UserMarginWidth: an unchanged value returns early, and a change is
        /// stored, then passed on as a(av.e).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Whether to show the user margin.")]
        public bool UserMarginVisible
        {
            get
            {
                return au;
            }
            set
            {
                if (au == value)
                {
                    return;
                }
                au = value;
                a(global::av.e);
            }
        }

        [DefaultValue(75)]
        [Category("Appearance")]
        [Description("The width of the user margin.")]
        public int UserMarginWidth
        {
            get
            {
                return this.av;
            }
            set
            {
                if (this.av == value)
                {
                    return;
                }
                this.av = value;
                a(global::av.e);
            }
        }

        /// <summary>
        /// Read-only and hidden from the designer, so it is never serialized; it just reports the
        /// aw field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VariableWidthFont
        {
            get
            {
                return aw;
            }
        }

        [Category("Behavior")]
        [DefaultValue("Line <b>{0}</b> of <b>{1}</b>")]
        [Description("The default text to display as a vertical scrollbar hint.")]
        public string VerticalScrollBarHintDefaultText
        {
            get
            {
                return ax;
            }
            // Stored with no change check and no a(...) call, unlike the layout setters; the same
            // holds for VerticalScrollBarHintEnabled.
            set
            {
                ax = value;
            }
        }

        [DefaultValue(false)]
        [Description("Whether to display a popup scrollbar hint when scrolling the vertical scrollbar.")]
        [Category("Behavior")]
        public bool VerticalScrollBarHintEnabled
        {
            get
            {
                return ay;
            }
            set
            {
                ay = value;
            }
        }

        [Description("The vertical split position.")]
        [Category("Appearance")]
        [DefaultValue(0)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int VerticalSplitPosition
        {
            get
            {
                return bl;
            }
            // Negative values are clamped to 0, and 0 means no vertical split. Setting is ignored
            // while there are no views. It throws when wrap is on and the value is positive, and
            // also when the split type is None or DualHorizontal. Otherwise it adds, moves or
            // removes the split, clamps it, records its ratio, refreshes, and raises exactly one
            // split event.
            set
            {
                bool splitAdded = false;
                bool splitMoved = false;
                bool splitRemoved = false;
                int x = 15;
                value = Math.Max(0, value);
                if (bl == value)
                {
                    return;
                }
                // Returns before bl is stored, so a position set with no views is lost rather than
                // kept for later.
                if (!HasViews)
                {
                    return;
                }
                if ((value > 0) && (a6 != WordWrapType.None))
                {
                    throw new ApplicationException(Module.a("", x));
                }
                if (value == 0)
                {
                    splitRemoved = true;
                    // When there are two views only ba.e is removed; with any other count ba.i
                    // goes first, then ba.e.
                    if (Views.Count != 2)
                    {
                        this.c(global::ba.i);
                        this.c(global::ba.e);
                    }
                    else
                    {
                        this.c(global::ba.e);
                    }
                    bl = value;
                }
                else
                {
                    if ((bi == SyntaxEditorSplitType.None) || (bi == SyntaxEditorSplitType.DualHorizontal))
                    {
                        throw new ApplicationException(Module.a("", x));
                    }
                    // A nonzero old position means the split already exists, so only the position
                    // changes and the view set stays as it is.
                    if (bl != 0)
                    {
                        splitMoved = true;
                    }
                    else
                    {
                        splitAdded = true;
                        // Mirrors the removal branch: with one view only ba.e is added; with any
                        // other count ba.e and then ba.i are added.
                        if (Views.Count != 1)
                        {
                            this.d(global::ba.e);
                            this.d(global::ba.i);
                        }
                        else
                        {
                            this.d(global::ba.e);
                        }
                    }
                    bl = value;
                    // Keeps the split at least bb short of the right edge. With a width of 500, bb
                    // of 20 and a value of 600, bl becomes 480; if the width is below bb, bl
                    // becomes 0.
                    if (bl > ClientRectangle.Width - bb)
                    {
                        bl = Math.Max(0, ClientRectangle.Width - bb);
                    }
                }

                // A zero width is treated as 1 so the ratio below cannot divide by zero.
                int width = ClientRectangle.Width;
                if (width == 0)
                {
                    width = 1;
                }
                // The ratio is the pixel position over the width, so 480 over 500 gives 0.96; a
                // removed split stores 0.
                bk = (float)bl / width;
                // With no wrap, a(av.b | av.d) is called; otherwise, which can only happen when
                // the split is being removed, a(av.e) is called.
                if (a6 == WordWrapType.None)
                {
                    a(global::av.b | global::av.d);
                }
                else
                {
                    a(global::av.e);
                }

                if (splitAdded)
                {
                    // New views take bs's first visible display line so the added panes open at
                    // the same scroll position. Two views set ba.e, four set ba.e and ba.i, and
                    // any other count sets none.
                    if ((bs != null) && (bs.FirstVisibleDisplayLineIndex != 0))
                    {
                        switch (Views.Count)
                        {
                            case 2:
                                b(global::ba.e).FirstVisibleDisplayLineIndex = bs.FirstVisibleDisplayLineIndex;
                                break;
                            case 4:
                                b(global::ba.e).FirstVisibleDisplayLineIndex = bs.FirstVisibleDisplayLineIndex;
                                b(global::ba.i).FirstVisibleDisplayLineIndex = bs.FirstVisibleDisplayLineIndex;
                                break;
                        }
                    }
                    OnViewSplitAdded(new SyntaxEditorSplitEventArgs(Orientation.Vertical));
                }
                else if (splitMoved)
                {
                    OnViewSplitMoved(new SyntaxEditorSplitEventArgs(Orientation.Vertical));
                }
                else if (splitRemoved)
                {
                    OnViewSplitRemoved(new SyntaxEditorSplitEventArgs(Orientation.Vertical));
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public EditorViewCollection Views
        {
            get
            {
                // The views are the control's logical-tree children, cast to EditorViewCollection.
                return (EditorViewCollection)((ILogicalTreeNode)this).Children;
            }
        }

        /// <summary>
        /// With no views, adds the ba.a view. Otherwise removes ba.c, ba.a and ba.i in that order,
        /// each only when a(...) reports it for that value. Both paths end with a(av.e).
        /// </summary>
        public void ResetViews()
        {
            if (!HasViews)
            {
                this.d(global::ba.a);
            }
            else
            {
                if (a(global::ba.c))
                {
                    this.c(global::ba.c);
                }
                if (a(global::ba.a))
                {
                    this.c(global::ba.a);
                }
                if (a(global::ba.i))
                {
                    this.c(global::ba.i);
                }
            }
            a(global::av.e);
        }

        [Category("Appearance")]
        [Description("Whether virtual space at the end of a Document is enabled.")]
        [DefaultValue(false)]
        public bool VirtualSpaceAtDocumentEndEnabled
        {
            get
            {
                return az;
            }
            set
            {
                if (az == value)
                {
                    return;
                }
                az = value;
                // Turning the option off collapses, in every view, any selection whose start or
                // end is virtual, by moving its start to its end offset. This way no selection
                // keeps a position that is no longer allowed.
                if (!az)
                {
                    foreach (EditorView editorView in Views)
                    {
                        if (editorView.IsEditPositionVirtual(editorView.Selection.EndEditPosition, false) ||
                            editorView.IsEditPositionVirtual(editorView.Selection.StartEditPosition, false))
                        {
                            editorView.Selection.StartOffset = editorView.Selection.EndOffset;
                        }
                    }
                }
                a(global::av.e);
            }
        }

        [Category("Appearance")]
        [Description("Whether virtual space at the end of lines is enabled.")]
        [DefaultValue(false)]
        public bool VirtualSpaceAtLineEndEnabled
        {
            get
            {
                return a0;
            }
            set
            {
                if (a0 != value)
                {
                    a0 = value;
                    // Any change to this setting while wrap is on turns wrap off through the
                    // WordWrap property, so that setter's a(false, false) and WordWrapChanged
                    // event run too.
                    if (a6 != WordWrapType.None)
                    {
                        WordWrap = WordWrapType.None;
                    }
                    if (!a0)
                    {
                        foreach (EditorView editorView in Views)
                        {
                            if (editorView.IsEditPositionVirtual(editorView.Selection.EndEditPosition, false) ||
                                editorView.IsEditPositionVirtual(editorView.Selection.StartEditPosition, false))
                            {
                                editorView.Selection.StartOffset = editorView.Selection.EndOffset;
                            }
                        }
                    }
                    a(global::av.e);
                }
            }
        }

        [DefaultValue('¶')]
        [Description("The character to use when drawing a hard end-of-line character in place of line feeds.")]
        [Category("Appearance")]
        public char WhitespaceHardLineEndCharacter
        {
            get
            {
                return a1;
            }
            set
            {
                if (a1 == value)
                {
                    return;
                }
                a1 = value;
                // A changed glyph character calls the argument-less a(); the visibility toggles
                // below call a(av.d).
                a();
            }
        }

        [Category("Appearance")]
        [Description("Whether to show an end-of-line character in place of line feeds.")]
        [DefaultValue(false)]
        public bool WhitespaceLineEndsVisible
        {
            get
            {
                return a2;
            }
            set
            {
                if (a2 == value)
                {
                    return;
                }
                a2 = value;
                a(global::av.d);
            }
        }

        [DefaultValue('¶')]
        [Category("Appearance")]
        [Description("The character to use when drawing a soft end-of-line character in place of line feeds.")]
        public char WhitespaceSoftLineEndCharacter
        {
            get
            {
                return a3;
            }
            set
            {
                if (a3 == value)
                {
                    return;
                }
                a3 = value;
                a();
            }
        }

        [Category("Appearance")]
        [Description("Whether to display a space glyph in place of spaces.")]
        [DefaultValue(false)]
        public bool WhitespaceSpacesVisible
        {
            get
            {
                return a4;
            }
            set
            {
                if (a4 == value)
                {
                    return;
                }
                a4 = value;
                a(global::av.d);
            }
        }

        [Description("Whether to display a tab glyph in place of tabs.")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool WhitespaceTabsVisible
        {
            get
            {
                return a5;
            }
            set
            {
                if (a5 == value)
                {
                    return;
                }
                a5 = value;
                a(global::av.d);
            }
        }

        /// <summary>
        /// The base handles the message first, so normal processing is unchanged. On WM_CONTEXTMENU
        /// the editor stays out when the mouse is over a visible child control, leaving the menu to
        /// that child.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_CONTEXTMENU = 0x7B;
            base.WndProc(ref m);
            if (m.Msg == WM_CONTEXTMENU)
            {
                Point point = PointToClient(Control.MousePosition);
                foreach (Control control in Controls)
                {
                    if (control.Bounds.Contains(point) && control.Visible)
                    {
                        return;
                    }
                }
                // Windows sets lParam to -1 when the menu key or Shift+F10 opens the menu, so b
                // receives true only when the message carries a screen point, such as a mouse
                // click.
                b((int)m.LParam.ToInt64() != -1);
            }
        }

        [Category("Appearance")]
        [DefaultValue(WordWrapType.None)]
        [Description("The type of word wrapping to perform.")]
        public WordWrapType WordWrap
        {
            get
            {
                return a6;
            }
            set
            {
                if (a6 == value)
                {
                    return;
                }
                // Enabling any wrap type clears the a0 field directly rather than through the
                // VirtualSpaceAtLineEndEnabled setter, so that setter's selection collapse and
                // refresh do not run. It also drops the split while a6 still holds the old type,
                // before the new type is stored.
                if (value != WordWrapType.None)
                {
                    a0 = false;
                    if (VerticalSplitPosition != 0)
                    {
                        VerticalSplitPosition = 0;
                    }
                }
                a6 = value;
                // Both wrap settings refresh with a(false, false) rather than an av flag; only the
                // wrap type raises WordWrapChanged.
                a(false, false);
                OnWordWrapChanged(EventArgs.Empty);
            }
        }

        [Description("The index of the column at which word wrapping should be performed.  A value of -1 indicates to wrap at the right side of the control.")]
        [Category("Appearance")]
        [DefaultValue(-1)]
        public int WordWrapColumnIndex
        {
            get
            {
                return a7;
            }
            set
            {
                if (a7 == value)
                {
                    return;
                }
                a7 = value;
                a(false, false);
            }
        }

        [Description("Whether to draw a word wrap glyph along the right side of lines with soft line breaks.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool WordWrapGlyphVisible
        {
            get
            {
                return a8;
            }
            set
            {
                if (a8 == value)
                {
                    return;
                }
                a8 = value;
                a(global::av.d);
            }
        }

        /// <summary>
        /// Holds six int constants from 0 to 5, an ec array g, an int h and a Windows Forms timer
        /// i.
        /// </summary>
        internal class eb
        {
            internal const int a = 0;
            internal const int b = 1;
            internal const int c = 2;
            internal const int d = 3;
            internal const int e = 4;
            internal const int f = 5;
            internal ec[] g;
            internal int h;
            internal System.Windows.Forms.Timer i;
        }

        /// <summary>
        /// Pairs an ed callback with two shorts and a DateTime.
        /// </summary>
        internal class ec
        {
            internal ed a;
            internal short b;
            internal short c;
            internal DateTime d;
        }

        private delegate void ee(TextRange textRange);

        private delegate void eg(global::av flags);

        private delegate void ef(EventArgs e);

        /// <summary>
        /// Takes the editor as its only argument; ec stores one of these in its field a.
        /// </summary>
        internal delegate void ed(SyntaxEditor editor);
    }
}
