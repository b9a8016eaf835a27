using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
/// <summary>
/// Summary description for EnhancedTextBox.
/// </summary>
public partial class CEnhancedTextBox : System.Windows.Forms.TextBox, IEnhancedControl {
	public string name;

	/// <summary>
	/// IgnoreKey in a keypress sub sets it: the key is not typed.
	/// </summary>
	public bool handled;

	public CEnhancedTextBox() {
		// Return and Tab go into the text instead of moving focus or pressing the default button.
		this.AcceptsReturn = true;
		this.AcceptsTab = true;
		this.WordWrap = true;
	} // CEnhancedTextBox

	public CEnhancedTextBox(CRunner runner) : this()
	{
	}

	public bool multiline {
		get {
			return this.Multiline;
		}
		set {
			this.Multiline = value;
		}
	} // multiline

	#region IEnhancedControl Members

	public string propName {
		get {
			return this.name;
		}
	} // propName

	#endregion
} // CEnhancedTextBox
#if DESKTOP || DEVICE
	public partial class CEnhancedTextBox : IText, IEnabled
	{
		public void AddEvents()
		{
			CRunner.AddEvents(this, "keypress", "gotfocus", "lostfocus");
		}

		/// <summary>
		/// IgnoreKey in the keypress sub sets handled: the key is not typed.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			handled = false;
			base.OnKeyPress(e);
			if (handled)
				e.Handled = true;
		}
	}
#endif
} // Dbasic.EnhancedControls
