using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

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
		DataGridTextBoxColumn col = this.NewColumnStyle(colName);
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
		return CellText(o);
	}

	/// <summary>
	/// A cell as the program's text: numbers in the program's culture.
	/// </summary>
	private static string CellText(object o) {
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

	private DataGridTextBoxColumn NewColumnStyle(string colName) {
		DataGridTextBoxColumn col = new DataGridTextBoxColumn();
		col.MappingName = colName;
		col.HeaderText = colName;
		return col;
	}

	/// <summary>
	/// As the interpreter's CTable: every row of the table, UTF-8, lines end with CRLF; a field
	/// with a quote, CR, LF or the separator is quoted and its quotes doubled.
	/// </summary>
	public void SaveCSV(string fileName, char sep, bool includeHeader) {
		StringBuilder sb = new StringBuilder();
		if (includeHeader) {
			foreach (DataColumn column in this.dataTable.Columns)
				sb.Append(CSVWord(column.ColumnName, sep));
			sb[sb.Length - 1] = '\r';
			sb.Append('\n');
		}
		foreach (DataRow dr in this.dataTable.Rows) {
			for (int j = 0; j < this.dataTable.Columns.Count; j++)
				sb.Append(CSVWord(CellText(dr[j]), sep));
			sb[sb.Length - 1] = '\r';
			sb.Append('\n');
		}
		using (StreamWriter sw = new StreamWriter(Path.Combine(CRunner.b4pdir, fileName), false, Encoding.UTF8))
			sw.Write(sb);
	}

	private static string CSVWord(string word, char sep) {
		if (word.IndexOfAny(("\"\r\n" + sep).ToCharArray()) > -1)
			word = "\"" + word.Replace("\"", "\"\"") + "\"";
		return word + sep;
	}

	/// <summary>
	/// As the interpreter's CTable: the first line gives the columns (all strings) or, kept, must
	/// match their number; without a header it is the first row.
	/// </summary>
	public void LoadCSV(string fileName, char sep, bool headerExist, bool createColumns) {
		string data;
		using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pdir, fileName), Encoding.UTF8))
			data = sr.ReadToEnd();
		if (!data.EndsWith("\n"))
			data += "\r\n";
		ArrayList al = new ArrayList();
		int f = 0;
		do
			al.Add(CSVField(ref data, ref f, sep));
		while (data[f - 1] != '\r');
		f++;
		this.DataSource = null;
		try {
			if (createColumns) {
				this.dataTable.DefaultView.RowFilter = "";
				this.dataTable.DefaultView.Sort = "";
				this.dataTable.Columns.Clear();
				this.dataTable.Rows.Clear();
				this.TableStyles[0].GridColumnStyles.Clear();
				for (int p = 0; p < al.Count; p++) {
					string colName = headerExist ? (string)al[p] : "Column" + (p + 1).ToString();
					this.TableStyles[0].GridColumnStyles.Add(this.NewColumnStyle(colName));
					this.dataTable.Columns.Add(colName, typeof(string));
				}
			}
			else if (this.dataTable.Columns.Count != al.Count)
				throw new Exception("Columns number and type do not match data file.");
			if (!headerExist)
				f = 0;
			object[] te = new object[al.Count];
			while (f < data.Length - 1) {
				for (int p = 0; p < te.Length; p++)
					te[p] = this.ColumnValue(this.dataTable.Columns[p], CSVField(ref data, ref f, sep));
				f++;
				this.dataTable.Rows.Add(te);
			}
		}
		finally {
			this.DataSource = this.dataTable.DefaultView;
		}
	}

	/// <summary>
	/// Reads the field at i and moves i past the separator or CR that ends it.
	/// </summary>
	private static string CSVField(ref string data, ref int i, char sep) {
		string word;
		int p;
		if (data[i] == '"') {
			p = data.IndexOf('"', i + 1);
			while (p < data.Length - 1 && data[p + 1] == '"') {
				data = data.Remove(p + 1, 1);
				p = data.IndexOf('"', p + 1);
			}
			word = data.Substring(i + 1, p - i - 1);
			p++;
		}
		else {
			p = data.IndexOfAny(new char[] { sep, '\r' }, i);
			word = data.Substring(i, p - i);
		}
		i = p + 1;
		return word;
	}

	/// <summary>
	/// As the interpreter's CTable: the data with its schema, so LoadXML rebuilds the column types.
	/// </summary>
	public void SaveXML(string fileName) {
		string sort = this.dataTable.DefaultView.Sort;
		string filter = this.dataTable.DefaultView.RowFilter;
		DataSet ds = new DataSet("temp");
		ds.Tables.Add(this.dataTable);
		XmlTextWriter writer = null;
		try {
			writer = new XmlTextWriter(Path.Combine(CRunner.b4pdir, fileName), Encoding.UTF8);
			ds.WriteXml(writer, XmlWriteMode.WriteSchema);
		} finally {
			if (writer != null)
				writer.Close();
			ds.Tables.Clear();
			this.dataTable.DefaultView.Sort = sort;
			this.dataTable.DefaultView.RowFilter = filter;
		}
		this.DataSource = this.dataTable.DefaultView;
		this.dataTable.AcceptChanges();
	}

	public void LoadXML(string fileName) {
		XmlTextReader reader = new XmlTextReader(Path.Combine(CRunner.b4pdir, fileName));
		reader.XmlResolver = null;
		DataSet ds = new DataSet("temp");
		ds.ReadXml(reader, XmlReadMode.ReadSchema);
		reader.Close();
		this.TableStyles[0].GridColumnStyles.Clear();
		foreach (DataColumn column in ds.Tables[0].Columns)
			this.TableStyles[0].GridColumnStyles.Add(this.NewColumnStyle(column.ColumnName));
		this.dataTable = ds.Tables[0];
		ds.Tables.Clear();
		this.dataTable.Locale = CRunner.cul;
		this.DataSource = this.dataTable.DefaultView;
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
