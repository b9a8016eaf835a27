using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
/// <summary>
/// Summary description for EnhancedTable.
/// </summary>
public class CEnhancedTable : DataGrid, IEnhancedControl {
	private DataGridTableStyle dgts = new DataGridTableStyle();

	public string name;
	public DataTable dataTable;

	public CEnhancedTable(string myName) {
		// Initialize grid
		this.name = myName;
		// The table takes the control's name so the style below can map to it by the same string.
		this.dataTable = new DataTable(this.name);
		this.dataTable.Locale = CRunner.cul;

		// Initialize table styles
		this.dgts.MappingName = this.name;
		this.dgts.AllowSorting = false;
		this.dgts.RowHeadersVisible = false;
		this.TableStyles.Add(this.dgts);

		// Set some DataGrid defaults
		this.DataSource = this.dataTable.DefaultView;
		this.AllowSorting = false;
		this.CaptionVisible = false;
		this.ReadOnly = true;
		this.RowHeadersVisible = false;
	} // CEnhancedTable

	#region IEnhancedControl Members

	public string propName {
		get {
			return this.name;
		}
	} // propName

	public System.Drawing.Color propColor {
		get {
			// Reads the first style, which the constructor always adds, so index 0 exists.
			return this.TableStyles[0].BackColor;
		}
		set {
			// Set color of rows
			this.TableStyles[0].BackColor = value;
			// Both set alike so every row shows the one color.
			this.TableStyles[0].AlternatingBackColor = value;
		}
	} // propColor

	#endregion
} // CEnhancedTable
} // Dbasic.EnhancedControls
