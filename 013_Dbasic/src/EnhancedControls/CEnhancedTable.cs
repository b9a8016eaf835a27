using System;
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

	public CEnhancedTable(CRunner runner, string myName) : this(myName) {
	}
#if DESKTOP || DEVICE

	public void AddEvents() {
		if (CRunner.htSubs.Contains(this.name + "_selectionchanged"))
			this.CurrentCellChanged += delegate {
				CRunner.RunSub(this.name, "_selectionchanged", this.TableStyles[0].GridColumnStyles[this.CurrentCell.ColumnNumber].MappingName, this.CurrentCell.RowNumber.ToString(CRunner.cul));
			};
	}

	/// <summary>
	/// As the interpreter's CTable: the rows there get 0 or "", then no cell may be empty.
	/// </summary>
	public void AddCol(Type type, string colName, int width, bool unique) {
		DataGridTextBoxColumn col = new DataGridTextBoxColumn();
		col.MappingName = colName;
		col.HeaderText = colName;
		col.Width = width;
		this.TableStyles[0].GridColumnStyles.Add(col);
		this.dataTable.Columns.Add(colName, type);
		for (int i = 0; i < this.dataTable.Rows.Count; i++)
			this.dataTable.Rows[i][colName] = this.ColumnValue(this.dataTable.Columns[colName], null);
		this.dataTable.Columns[colName].AllowDBNull = false;
		this.dataTable.Columns[colName].Unique = unique;
	}

	/// <summary>
	/// Values past the columns are ignored; columns past the values get 0 or "".
	/// </summary>
	public void AddRow(object[] values) {
		object[] data = new object[this.dataTable.Columns.Count];
		for (int j = 0; j < data.Length; j++)
			data[j] = this.ColumnValue(this.dataTable.Columns[j], j < values.Length ? (string)values[j] : null);
		this.dataTable.Rows.Add(data);
	}

	public void RemoveCol(string colName) {
		this.dataTable.DefaultView.RowFilter = "";
		this.TableStyles[0].GridColumnStyles.RemoveAt(this.dataTable.Columns[colName].Ordinal);
		this.dataTable.Columns.Remove(colName);
		this.dataTable.AcceptChanges();
	}

	/// <summary>
	/// The row is counted in the filtered and sorted view.
	/// </summary>
	public void SetCell(string colName, int row, string value) {
		this.dataTable.DefaultView[row][colName] = this.ColumnValue(this.dataTable.Columns[colName], value);
		this.dataTable.AcceptChanges();
	}

	public object GetCell(string colName, int row, bool rString) {
		object o = this.dataTable.DefaultView[row][colName];
		if (!rString)
			return Convert.ToDouble(o, CRunner.cul);
		return o is double ? ((double)o).ToString(CRunner.cul) : o.ToString();
	}

	/// <summary>
	/// The program's text as the column's type; null gives 0 or "".
	/// </summary>
	private object ColumnValue(DataColumn column, string s) {
		if (column.DataType == typeof(double))
			return s == null ? 0.0 : double.Parse(s, CRunner.cul);
		return s == null ? "" : s;
	}
#endif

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
