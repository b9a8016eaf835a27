using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
/// <summary>
/// Summary description for EnhancedTextBox.
/// </summary>
public class CEnhancedTextBox : System.Windows.Forms.TextBox, IEnhancedControl {
	public string name;

	/// <summary>
	/// Public flag with no reads or writes here; its meaning is set elsewhere.
	/// </summary>
	public bool handled;

	public CEnhancedTextBox() {
		// Return and Tab go into the text instead of moving focus or pressing the default button.
		this.AcceptsReturn = true;
		this.AcceptsTab = true;
		this.WordWrap = true;
	} // CEnhancedTextBox

	#region IEnhancedControl Members

	public string propName {
		get {
			return this.name;
		}
	} // propName

	#endregion
} // CEnhancedTextBox
} // Dbasic.EnhancedControls
