using QuaneniaSoftware.SyntaxEditor;

namespace Dbasic {
	/// <summary>
	/// Create a syntaxeditor with an overridable text property
	/// </summary>
	public class mySyntaxEditor : SyntaxEditor {
		public override string Text {
			// The text is always returned with CR LF line endings, whatever terminators the
			// document holds.
			get { return base.Document.GetText(LineTerminator.CarriageReturnNewline); }
			set { base.Text = value; }
		}
    }
}
