/*
 * Part of the SyntaxEditor control that sets up the default keyboard command table and several
 * designer-visible properties for appearance and behavior. ResetCommandLinks fills the
 * command-link list held in je, pairing each editor command object with a key combination. The
 * ContentDividersVisible and CurrentLineHighlightingVisible setters store their flag and then call
 * a with an av value, but only when the value actually changes. The remaining members are the
 * column guide collection, the child view collection, a cursor override and a clipboard behavior
 * flag, each backed by its own field.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using QuaneniaSoftware.SyntaxEditor.Commands;
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;
using QuaneniaSoftware.WinUICore.Input;

namespace QuaneniaSoftware.SyntaxEditor
{
    public partial class SyntaxEditor : UIControl, ICommandTarget
    {
        /// <summary>
        /// Rebuilds the whole key binding table from scratch, so any custom links added earlier are
        /// lost. The method is virtual, so a derived editor can replace or extend the defaults.
        /// </summary>
        public virtual void ResetCommandLinks()
        {
            // Clearing first means repeated calls leave one copy of each default link rather than
            // appending duplicates.
            je.Clear();
            // Several commands get more than one link, each with its own command instance: copy
            // (Ctrl+C and Ctrl+Insert), cut (Ctrl+X and Shift+Delete), paste (Ctrl+V and
            // Shift+Insert) and redo (Ctrl+Y and Ctrl+Shift+Z). Line break and backspace use the
            // combined flags None | Shift. Related commands differ only by modifier: Ctrl+L cuts
            // the line and Ctrl+Shift+L deletes it. Shift+Alt with an arrow key selects a block,
            // and Ctrl+Shift+Alt+T transposes lines. Escape collapses the selection.
            je.AddRange(new CommandLink[] {new CommandLink(new InsertLineBreakCommand(), new KeyBinding(ModifierKeys.None | ModifierKeys.Shift, Keys.Return)), new CommandLink(new OpenLineAboveCommand(), new KeyBinding(ModifierKeys.Control, Keys.Return)), new CommandLink(new OpenLineBelowCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.Return)), new CommandLink(new DeleteCommand(), new KeyBinding(ModifierKeys.None, Keys.Delete)), new CommandLink(new DeleteLineCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.L)), new CommandLink(new DeleteToNextWordCommand(), new KeyBinding(ModifierKeys.Control, Keys.Delete)), new CommandLink(new BackspaceCommand(), new KeyBinding(ModifierKeys.None | ModifierKeys.Shift, Keys.Back)), new CommandLink(new BackspaceToPreviousWordCommand(), new KeyBinding(ModifierKeys.Control, Keys.Back)), new CommandLink(new CopyToClipboardCommand(), new KeyBinding(ModifierKeys.Control, Keys.C)), new CommandLink(new CopyToClipboardCommand(), new KeyBinding(ModifierKeys.Control, Keys.Insert)), new CommandLink(new CutLineToClipboardCommand(), new KeyBinding(ModifierKeys.Control, Keys.L)), new CommandLink(new CutToClipboardCommand(), new KeyBinding(ModifierKeys.Control, Keys.X)), new CommandLink(new CutToClipboardCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Delete)), new CommandLink(new PasteFromClipboardCommand(), new KeyBinding(ModifierKeys.Control, Keys.V)), new CommandLink(new PasteFromClipboardCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Insert)), new CommandLink(new UndoCommand(), new KeyBinding(ModifierKeys.Control, Keys.Z)), new CommandLink(new RedoCommand(), new KeyBinding(ModifierKeys.Control, Keys.Y)), new CommandLink(new RedoCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.Z)), new CommandLink(new MoveDownCommand(), new KeyBinding(ModifierKeys.None, Keys.Down)), new CommandLink(new MoveUpCommand(), new KeyBinding(ModifierKeys.None, Keys.Up)), new CommandLink(new MoveLeftCommand(), new KeyBinding(ModifierKeys.None, Keys.Left)), new CommandLink(new MoveRightCommand(), new KeyBinding(ModifierKeys.None, Keys.Right)), new CommandLink(new MoveToPreviousWordCommand(), new KeyBinding(ModifierKeys.Control, Keys.Left)), new CommandLink(new MoveToNextWordCommand(), new KeyBinding(ModifierKeys.Control, Keys.Right)), new CommandLink(new MoveToLineStartCommand(), new KeyBinding(ModifierKeys.None, Keys.Home)), new CommandLink(new MoveToLineEndCommand(), new KeyBinding(ModifierKeys.None, Keys.End)), new CommandLink(new MoveToDocumentStartCommand(), new KeyBinding(ModifierKeys.Control, Keys.Home)), new CommandLink(new MoveToDocumentEndCommand(), new KeyBinding(ModifierKeys.Control, Keys.End)), new CommandLink(new MovePageUpCommand(), new KeyBinding(ModifierKeys.None, Keys.PageUp)), new CommandLink(new MovePageDownCommand(), new KeyBinding(ModifierKeys.None, Keys.PageDown)), new CommandLink(new MoveToVisibleTopCommand(), new KeyBinding(ModifierKeys.Control, Keys.PageUp)), new CommandLink(new MoveToVisibleBottomCommand(), new KeyBinding(ModifierKeys.Control, Keys.PageDown)), new CommandLink(new MoveToMatchingBracketCommand(), new KeyBinding(ModifierKeys.Control, Keys.OemCloseBrackets)), new CommandLink(new ScrollDownCommand(), new KeyBinding(ModifierKeys.Control, Keys.Down)), new CommandLink(new ScrollUpCommand(), new KeyBinding(ModifierKeys.Control, Keys.Up)), new CommandLink(new IndentCommand(true), new KeyBinding(ModifierKeys.None, Keys.Tab)), new CommandLink(new OutdentCommand(true), new KeyBinding(ModifierKeys.Shift, Keys.Tab)), new CommandLink(new SelectDownCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Down)), new CommandLink(new SelectUpCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Up)), new CommandLink(new SelectLeftCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Left)), new CommandLink(new SelectRightCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Right)), new CommandLink(new SelectToPreviousWordCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.Left)), new CommandLink(new SelectToNextWordCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.Right)), new CommandLink(new SelectToLineStartCommand(), new KeyBinding(ModifierKeys.Shift, Keys.Home)), new CommandLink(new SelectToLineEndCommand(), new KeyBinding(ModifierKeys.Shift, Keys.End)), new CommandLink(new SelectToDocumentStartCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.Home)), new CommandLink(new SelectToDocumentEndCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.End)), new CommandLink(new SelectPageUpCommand(), new KeyBinding(ModifierKeys.Shift, Keys.PageUp)), new CommandLink(new SelectPageDownCommand(), new KeyBinding(ModifierKeys.Shift, Keys.PageDown)), new CommandLink(new SelectToVisibleTopCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.PageUp)), new CommandLink(new SelectToVisibleBottomCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.PageDown)), new CommandLink(new SelectAllCommand(), new KeyBinding(ModifierKeys.Control, Keys.A)), new CommandLink(new SelectWordCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.W)), new CommandLink(new SelectToMatchingBracketCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.OemCloseBrackets)), new CommandLink(new SelectBlockDownCommand(), new KeyBinding(ModifierKeys.ShiftAlt, Keys.Down)), new CommandLink(new SelectBlockUpCommand(), new KeyBinding(ModifierKeys.ShiftAlt, Keys.Up)), new CommandLink(new SelectBlockLeftCommand(), new KeyBinding(ModifierKeys.ShiftAlt, Keys.Left)), new CommandLink(new SelectBlockRightCommand(), new KeyBinding(ModifierKeys.ShiftAlt, Keys.Right)), new CommandLink(new SelectBlockToPreviousWordCommand(), new KeyBinding(ModifierKeys.ControlShiftAlt, Keys.Left)), new CommandLink(new SelectBlockToNextWordCommand(), new KeyBinding(ModifierKeys.ControlShiftAlt, Keys.Right)), new CommandLink(new IntelliPromptCompleteWordCommand(), new KeyBinding(ModifierKeys.Control, Keys.Space)), new CommandLink(new ShowIntelliPromptParameterInfoCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.Space)), new CommandLink(new ChangeCharacterCasingCommand(CharacterCasing.Upper), new KeyBinding(ModifierKeys.ControlShift, Keys.U)), new CommandLink(new ChangeCharacterCasingCommand(CharacterCasing.Lower), new KeyBinding(ModifierKeys.Control, Keys.U)), new CommandLink(new CodeBlockSelectionContractCommand(), new KeyBinding(ModifierKeys.Control, Keys.Subtract)), new CommandLink(new CodeBlockSelectionExpandCommand(), new KeyBinding(ModifierKeys.Control, Keys.Add)), new CommandLink(new CollapseSelectionCommand(), new KeyBinding(ModifierKeys.None, Keys.Escape)), new CommandLink(new IncrementalSearchCommand(), new KeyBinding(ModifierKeys.Control, Keys.I)), new CommandLink(new ReverseIncrementalSearchCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.I)), new CommandLink(new ToggleOverwriteModeCommand(), new KeyBinding(ModifierKeys.None, Keys.Insert)), new CommandLink(new TransposeCharactersCommand(), new KeyBinding(ModifierKeys.Control, Keys.T)), new CommandLink(new TransposeWordsCommand(), new KeyBinding(ModifierKeys.ControlShift, Keys.T)), new CommandLink(new TransposeLinesCommand(), new KeyBinding(ModifierKeys.ControlShiftAlt, Keys.T))});
        }

        [DefaultValue(false)]
        [Category("Appearance")]
        [Description("Whether to show content dividers.")]
        public bool ContentDividersVisible
        {
            get
            {
                return jf;
            }

            // The early return on an unchanged value keeps the call to a from running when nothing
            // changed, for example when the designer assigns the current value again.
            set
            {
                if (jf == value) return;
                jf = value;
                a(global::av.e);
            }
        }

        /// <summary>
        /// Supplies an EditorViewCollection tied to this editor as the base class's child list, in
        /// place of a plain list.
        /// </summary>
        protected override System.Collections.IList CreateChildren()
        {
            return new EditorViewCollection(this);
        }

        /// <summary>
        /// The property is read-only and always returns the collection in jd. Content serialization
        /// makes the designer write out the guides inside it instead of assigning a new collection.
        /// </summary>
        [Category("Appearance")]
        [Description("The collection of column guides for the editor.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColumnGuideCollection ColumnGuides
        {
            get
            {
                return jd;
            }
        }

        /// <summary>
        /// Follows the WinForms ShouldSerialize naming pattern, so the designer writes ColumnGuides
        /// only when the collection holds at least one guide. With zero guides the property is left
        /// out.
        /// </summary>
        public virtual bool ShouldSerializeColumnGuides()
        {
            return ColumnGuides.Count > 0;
        }

        [Description("Whether to apply background highlighting to the line that the caret is on.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool CurrentLineHighlightingVisible
        {
            get
            {
                return jg;
            }

            // Works like ContentDividersVisible, but passes av.d to a. Setting the current value
            // again does nothing.
            set
            {
                if (jg == value) return;
                jg = value;
                a(global::av.d);
            }
        }

        /// <summary>
        /// Hidden from the property grid and never serialized, so a cursor set at design time is
        /// not saved.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            get
            {
                // A cursor set through this property takes priority. While jh is null, the getter
                // falls back to whatever the base control reports.
                if (jh != null) return jh;
                return base.Cursor;
            }

            // The value is stored both in jh and on the base control. Assigning null clears jh, so
            // later reads go back to base.Cursor.
            set
            {
                jh = value;
                base.Cursor = value;
            }
        }

        /// <summary>
        /// The DefaultValue attribute only tells the designer which value need not be serialized.
        /// It does not set ji, whose starting value comes from its own initialization.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Whether cut/copy operations on a blank line with no selection overwrites the clipboard with the blank line.")]
        public bool CutCopyBlankLineWhenNoSelection
        {
            get
            {
                return ji;
            }

            // The setter only stores the flag. Nothing is redrawn or notified, because the value
            // is read only when a cut or copy runs on a blank line with no selection.
            set
            {
                ji = value;
            }
        }
    }
}
