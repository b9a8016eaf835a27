/*
 * Exposes a grid control backed by a DataTable to the Dbasic interpreter in two modes. Property
 * evaluates a property or method call on a live table while the program runs, and TzorProperty
 * together with Tzor writes the equivalent C# source text for compiled output. Both read the same
 * token stream by moving a Place cursor through CRunner, so each branch must consume exactly the
 * tokens of its own arguments. The control's dataTable columns and the grid's TableStyles[0]
 * column styles are kept as parallel lists, matched by name and by position. CSV and XML files are
 * resolved under CRunner.b4pDir, and controls are registered and looked up by lowercase name in
 * CRunner.htControls.
 */
namespace Dbasic.Controls
{
	#region Using directives
	using System;
	using System.Collections;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using Dbasic.EnhancedControls;
	using Dbasic.Other;
	#endregion

	/// <summary>
	/// Holds no per-table state of its own; each table's data and styles live on the CEnhancedTable
	/// found in CRunner.htControls.
	/// </summary>
	public class CTable : CControls, ITzorControl
	{
		public CTable(CRunner CRunner) : base(CRunner)
		{}

		#region Property

		/// <summary>
		/// Reads the property name after the control, evaluates its arguments with CRunner.RunCode,
		/// and returns a MethodReturn carrying the advanced Place. Read results come back as a
		/// string, with 0.0 as the numeric part. RunCode's second argument chooses string (true) or
		/// numeric (false) evaluation, and each WordI++ after a RunCode call steps over the token
		/// that follows that argument.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl c;
			CEnhancedTable cmb;
			DataTable dt;
			RunReturn rt;
			// The control must already be registered under name, and the cast assumes it wraps a
			// CEnhancedTable.
			c = (WrapControl) CRunner.htControls[name];
			cmb = (CEnhancedTable)c.control;
			dt = cmb.dataTable;
			
			int i;
			string name1;
			Word w;

			place.WordI++;
			w = CRunner.nextWord(true, ref place);
			name1 = w.Value ;
			// In assign form one extra token is consumed here. Read branches that take arguments
			// make the matching WordI++ themselves, so both forms reach the first argument at the
			// same point.
			if (assign)
				place.WordI++;

			switch(name1)
			{

				#region "addcol"

				case "addcol":
					rt = CRunner.RunCode(place,false,true,ref locals);
					place = rt.place;
					place.WordI++;
					string systemType = null;
					// Type code 2 selects a double column and 1 a string column; any other value
					// leaves systemType null.
					switch((int)rt.vDouble)
					{
						case 2 :
							systemType ="System.Double";
							break;
						
						case 1 :
							systemType ="System.String";
							break;
					}
					rt = CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					string name22;
					name22 = rt.vString;
					
					DataGridTextBoxColumn col = NewColumnStyle(name22);
					rt = CRunner.RunCode(place, false,true,ref locals);
					place = rt.place;
					bool uni;
					uni = false;
					// The third argument is the display width of the new column style.
					col.Width = (int)rt.vDouble;
					w = CRunner.nextWord(true, ref place);
					// An optional fourth argument sets uniqueness. Only the strings false and 0
					// turn it off; any other text turns it on.
					if (w.Value==",")
					{
						rt = CRunner.RunCode(place, true,true,ref locals);
						place = rt.place;
						if (rt.vString=="false" || rt.vString=="0")
							uni = false;
						else
							uni = true;
						place.WordI++;
					}

					// The style is added before the column, so the new column lands at the end of
					// both lists at the same position.
					cmb.TableStyles[0].GridColumnStyles.Add(col);
					dt.Columns.Add(name22,Type.GetType(systemType));
					// Existing rows get 0.0 or an empty string in the new column, which keeps them
					// valid once AllowDBNull is turned off below.
					for (i=0 ; i<dt.Rows.Count; i++)					
					{
						if (systemType=="System.Double")
							dt.Rows[i][name22] = 0.0;
						else 
							dt.Rows[i][name22] = "";
					}

					dt.Columns[name22].AllowDBNull = false;
					dt.Columns[name22].Unique=uni;
					return new MethodReturn(place);

				#endregion

				#region "addrow"

				// Arguments fill columns from left to right, each evaluated as a number or as text
				// according to the column's type. Arguments beyond the column count stop the loop,
				// and missing ones are padded below. For example, with columns (string, double,
				// string), addrow("a") stores {"a", 0.0, ""}.
				case "addrow" :
					object[] data;
					int j;
					data = new object[dt.Columns .Count];
					j=0;
					// Peeks one token ahead without moving the cursor, to detect an empty argument
					// list.
					w = CRunner.GetWord(place.LineI, place.WordI + 1);
					if (w.Value != ")")
					{
						place.WordI--;
						while (true)
						{
							w = CRunner.nextWord(true, ref place);
							if (w.Value==")")
								break;
							
							if (j >= dt.Columns .Count)
								break;

							if (dt.Columns[j].DataType == Type.GetType("System.Double"))
							{
								rt = CRunner.RunCode(place,false,true,ref locals);
								place = rt.place;
								data[j] = rt.vDouble;
							}
							else
							{
								rt = CRunner.RunCode(place,true,true,ref locals);
								place = rt.place;
								data[j] = rt.vString;
							}
							
							j++;
						}
					}
					else
						place.WordI++;

					while (j < dt.Columns .Count)
					{
						if (dt.Columns[j].DataType == Type.GetType("System.Double"))
						{
							data[j]= 0.0;
						}
						else
						{		
							data[j]="";
						}
						
						j++;
					}
								
					dt.Rows.Add(data);
					return new MethodReturn(place);

				#endregion

				#region "filter"

				// The text is a DataView RowFilter expression; it changes which rows rowcount,
				// cell and removerow count and index.
				case "filter":
					rt = CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					dt.DefaultView.RowFilter = rt.vString;
					return new MethodReturn(place);

				#endregion

				#region "tablesort"

				// The text is a DataView Sort string, such as a column name followed by ASC or
				// DESC; it reorders the row positions used by cell and removerow.
				case "tablesort":
					rt = CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					dt.DefaultView.Sort = rt.vString;
					return new MethodReturn(place);

				#endregion

				#region "removerow"

				case "removerow":
					rt = CRunner.RunCode(place,false,true,ref locals);
					place = rt.place;
					place.WordI++;
					// The index is a position in the filtered and sorted view, not in dt.Rows.
					// AcceptChanges then removes the deleted row from the table for good.
					dt.DefaultView[(int)rt.vDouble].Delete();
					dt.AcceptChanges();
					return new MethodReturn(place);

				#endregion

				#region "removecol"

				case "removecol":
					dt.DefaultView.RowFilter = ""; //Remove any filter applied to the datatable as it will cause errors with removal
					rt=CRunner.RunCode(place, true,true,ref locals);
					place = rt.place;
					place.WordI++;
					//Create int to locate datatable column and int to locate corresponding 
					//grid style column as this is normally different then the datatable
					int j3;

					// The grid style is removed at the column's ordinal, so this relies on the
					// style list staying in the same order as dt.Columns.
					j3 = dt.Columns[rt.vString].Ordinal;
					dt.Columns.Remove(rt.vString);
					cmb.TableStyles[0].GridColumnStyles.RemoveAt(j3);
					dt.AcceptChanges();
					return new MethodReturn(place);

				#endregion

				#region "clear"

				// Clear empties the rows but keeps the columns and their grid styles.
				case "clear":
					dt.Clear();
					dt.AcceptChanges();
					return new MethodReturn(place);

				#endregion

				#region "cell"

				// The set form is cell(column, row) = value and the get form is cell(column, row).
				// The row is a position in DefaultView, so it follows the current filter and sort.
				case "cell":
					if (assign)
					{
						rt=CRunner.RunCode(place, true,true,ref locals);
						place = rt.place;
						name1 = rt.vString;
						place.WordI++;
						rt=CRunner.RunCode(place, false,true,ref locals);
						place = rt.place;
						// Two tokens are skipped here, between the row argument and the value
						// expression.
						place.WordI++;
						place.WordI++;
						int r;
						r = (int)rt.vDouble;
						// The value is evaluated as a number or as text depending on the column's
						// type, so a double column always receives a double.
						if (dt.Columns[name1].DataType == Type.GetType("System.Double"))
						{
							rt=CRunner.RunCode(place, false, true,ref locals);
							dt.DefaultView[r][name1] = rt.vDouble;
						}
						else
						{
							rt=CRunner.RunCode(place, true, true,ref locals);
							dt.DefaultView[r][name1] = rt.vString;
						}

						place=rt.place;
						dt.AcceptChanges();
						return new MethodReturn(place);
					}
					else
					{
						// The read form makes here the one-token step that the assign form took
						// right after the property name.
						place.WordI++;
						rt=CRunner.RunCode(place, true,true,ref locals);
						place = rt.place;
						name = rt.vString;
						place.WordI++;
						rt=CRunner.RunCode(place, false,true,ref locals);
						place = rt.place;
						place.WordI++;
						// Double cells are formatted with CRunner.cul, so the number text follows
						// the interpreter's culture.
						if (dt.Columns[name].DataType == Type.GetType("System.Double"))
							return new MethodReturn(place,
								((double)dt.DefaultView[(int)rt.vDouble][name]).ToString(CRunner.cul),0.0);
						else
							return new MethodReturn(place,
								dt.DefaultView[(int)rt.vDouble][name].ToString(),0.0);
					}

				#endregion

				#region "selectedrow"

				// Returns the grid's current row number as text.
				case "selectedrow":
					return new MethodReturn(place,
						cmb.CurrentCell.RowNumber.ToString(CRunner.cul),0.0);

				#endregion

				#region "selectedcol"

				// Maps the grid's current column number to that style's MappingName, so it returns
				// a column name rather than a number.
				case "selectedcol":
					return new MethodReturn(place,
						cmb.TableStyles[0].GridColumnStyles[cmb.CurrentCell.ColumnNumber].MappingName,0.0);

				#endregion

				#region "colname"

				// Takes a zero-based position in the grid style list and returns the MappingName
				// of that style.
				case "colname":
					place.WordI++;
					rt=CRunner.RunCode(place, false,true,ref locals);
					place = rt.place;
					place.WordI++;
					return new MethodReturn(place,
						cmb.TableStyles[0].GridColumnStyles[(int)rt.vDouble].MappingName,0.0);

				#endregion

				#region "colnumber"

				// Returns the DataTable ordinal of the named column, the inverse of colname while
				// the two lists stay in step.
				case "colnumber":
					place.WordI++;
					rt=CRunner.RunCode(place, true,true,ref locals);
					place = rt.place;
					place.WordI++;
					return new MethodReturn(place,
						dt.Columns[rt.vString].Ordinal.ToString(CRunner.cul),0.0);

				#endregion

				#region "colwidth"

				// Width is read and written through the grid style found by mapping name, so the
				// argument is a column name.
				case "colwidth":
					if (assign)
					{
						rt=CRunner.RunCode(place,true,true,ref locals);
						place = rt.place;
						place.WordI++;
						// In the assign form, the column-name argument is followed by two tokens
						// before the width expression.
						place.WordI++;
						string name4;
						name4 = rt.vString;
						rt=CRunner.RunCode(place,false,true,ref locals);
						place = rt.place;
						cmb.TableStyles[0].GridColumnStyles[name4].Width = (int)rt.vDouble;
						return new MethodReturn(place);
					}
					else
					{
						place.WordI++;
						rt=CRunner.RunCode(place,true,true,ref locals);
						place = rt.place;
						place.WordI++;
						return new MethodReturn(place,
							cmb.TableStyles[0].GridColumnStyles[rt.vString].Width.ToString(CRunner.cul),0.0);
					}

				#endregion

				#region "savexml"

				// Writes the table together with its schema, so column types survive a later
				// loadxml. A DataTable can belong to only one DataSet, so dt is attached to a
				// temporary DataSet for the write. It is detached again in finally, even when
				// writing fails, so the next savexml can attach it once more.
				case "savexml":
					string sort, filter;
					sort = dt.DefaultView .Sort;
					filter = dt.DefaultView .RowFilter;
					DataSet myDataSet;
					myDataSet = new DataSet("temp");
					myDataSet.Tables.Add(dt);
					XmlTextWriter xmlTextWriter = null;
					try
					{
						rt = CRunner.RunCode(place,true,true,ref locals);
						place = rt.place;
						place.WordI++;
						xmlTextWriter = new XmlTextWriter(Path.Combine(CRunner.b4pDir, rt.vString),Encoding .UTF8);
						myDataSet.WriteXml(xmlTextWriter,XmlWriteMode.WriteSchema);
					}
					finally
					{
						if (xmlTextWriter != null)
							xmlTextWriter.Close();
						myDataSet.Tables.Clear();
						// The view's sort and filter captured above are put back.
						dt.DefaultView.Sort = sort;
						dt.DefaultView.RowFilter = filter;
					}
					// Rebinding the grid to the view and accepting changes leave the table in a
					// committed state after the save.
					cmb.DataSource = dt.DefaultView;
					dt.AcceptChanges();
					return new MethodReturn(place);

				#endregion

				#region "loadxml"

				// Replaces the control's table with the one read from the file. The grid styles
				// are rebuilt, one for each loaded column, and cmb.dataTable is pointed at the new
				// table, so later calls see the loaded columns and types.
				case "loadxml":
					rt = CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					XmlTextReader xmlTextReader;
					xmlTextReader = new XmlTextReader(Path.Combine(CRunner.b4pDir, rt.vString));
					// A null XmlResolver keeps the reader from resolving external resources that
					// the file refers to.
					xmlTextReader.XmlResolver = null;
					cmb.TableStyles[0].GridColumnStyles.Clear();
					DataSet tempSource;
					tempSource = new DataSet("temp");
					// ReadSchema uses the schema written by savexml to restore column names and
					// types; the first table in the file becomes the new data.
					tempSource.ReadXml(xmlTextReader,XmlReadMode.ReadSchema);
					foreach (DataColumn tempDataColumn in tempSource.Tables[0].Columns)
					{
						cmb.TableStyles[0].GridColumnStyles.Add(NewColumnStyle(tempDataColumn.ColumnName));
					}
					cmb.DataSource = tempSource.Tables[0].DefaultView;						
					dt = tempSource.Tables[0];
					cmb.dataTable = dt;
					// DataTable.Locale governs string comparison and sorting inside the table, so
					// it is set to the interpreter's culture.
					dt.Locale = CRunner.cul;
					// Detaching the table from the temporary DataSet lets savexml later add it to
					// its own DataSet.
					tempSource.Tables.Clear();
					tempSource = null;
					xmlTextReader.Close();
					return new MethodReturn(place);

				#endregion

				#region "savecsv"

				// The arguments are the file name, the separator (only the first character of the
				// string is used) and a header flag, where false or 0 means no header line.
				case "savecsv":
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					string name0;
					name0 = rt.vString;
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					char sep2;
					sep2=rt.vString[0];
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					bool t2;
					if (rt.vString == "false" || rt.vString == "0")
						t2 = false;
					else
						t2 = true;
					SaveCSV(name0,sep2,t2,dt);
					return new MethodReturn(place);

				#endregion

				#region "loadcsv"

				// The arguments are the file name, the separator (first character only), whether
				// the file's first line is a header, and whether to rebuild the columns from the
				// file. For both flags, false and 0 mean no and any other text means yes.
				case "loadcsv":
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					string name3;
					name3 = rt.vString;
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					char sep;
					sep=rt.vString[0];
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					bool t;
					if (rt.vString == "false" || rt.vString == "0")
						t = false;
					else
						t = true;
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					bool t1;
					if (rt.vString == "false" || rt.vString == "0")
						t1 = false;
					else
						t1 = true;
					LoadCSV(name3,sep,t,t1,dt,cmb,place);
					return new MethodReturn(place);

				#endregion

				#region "colcount"

				// Counts all DataTable columns, independent of the grid styles.
				case "colcount":
					return new MethodReturn(place,
						dt.Columns.Count.ToString(),0.0);

				#endregion

				#region "rowcount"

				// Counts the rows visible through DefaultView, so a filter lowers the count.
				case "rowcount":
					return new MethodReturn(place,
						dt.DefaultView.Count.ToString(),0.0);

				#endregion

				#region "selectcell"

				// The arguments are column name, then row. DataGridCell takes the row first, so
				// the name is turned into its ordinal for the second position.
				case "selectcell":
					rt=CRunner.RunCode(place,true,true,ref locals);
					place = rt.place;
					place.WordI++;
					string name293;
					name293 = rt.vString;
					rt=CRunner.RunCode(place,false,true,ref locals);
					place = rt.place;
					place.WordI++;
					cmb.CurrentCell = new DataGridCell((int)rt.vDouble,dt.Columns[name293].Ordinal);
					return new MethodReturn(place);

				#endregion

				#region "casesensitive"

				// Assign accepts only true, 1, false or 0; any other text raises a syntax error.
				// Reading returns lowercase true or false.
				case "casesensitive":
					if (assign)
					{
						rt=CRunner.RunCode(place, true,true,ref locals);
						place = rt.place;
						if (rt.vString=="false" || rt.vString=="0")
						{
							dt.CaseSensitive = false;
							return new MethodReturn(place);
						}
						if (rt.vString=="true" || rt.vString=="1")
						{
							dt.CaseSensitive = true;
							return new MethodReturn(place);
						}
						CRunner.ThrowError("Syntax error.",place.LineI);
						break;
					}
					return new MethodReturn(place,
						dt.CaseSensitive.ToString(CRunner.cul).ToLower(CRunner.cul),0.0);

				#endregion

				#region "color"

				case "color":
					if (assign)
					{
						// GetColor reads the color arguments from the token stream and advances
						// place past them.
						cmb.propColor = CRunner.GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					// Colors are read back as their 32-bit ARGB integer, in text form.
					return new MethodReturn(place,
						cmb.propColor.ToArgb().ToString(CRunner.cul),0.0);

				#endregion

				#region "fontcolor"

				// Font, header and line colors are kept on TableStyles[0], the only style index
				// this class uses.
				case "fontcolor":
					if (assign)
					{
						cmb.TableStyles[0].ForeColor = CRunner.GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					return new MethodReturn(place,
						cmb.TableStyles[0].ForeColor.ToArgb().ToString(CRunner.cul),0.0);

				#endregion

				#region "headercolor"

				case "headercolor":
					if (assign)
					{
						cmb.TableStyles[0].HeaderBackColor = CRunner.GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					return new MethodReturn(place,
						cmb.TableStyles[0].HeaderBackColor.ToArgb().ToString(CRunner.cul),0.0);

				#endregion

				#region "linescolor"

				case "linescolor":
					if (assign)
					{
						cmb.TableStyles[0].GridLineColor = CRunner.GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					return new MethodReturn(place,
						cmb.TableStyles[0].GridLineColor.ToArgb().ToString(CRunner.cul),0.0);

				#endregion

				#region "headerfontcolor"

				case "headerfontcolor":
					if (assign)
					{
						cmb.TableStyles[0].HeaderForeColor = CRunner.GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					return new MethodReturn(place,
						cmb.TableStyles[0].HeaderForeColor.ToArgb().ToString(CRunner.cul),0.0);

				#endregion

				#region "headervisible"

				// Uses the same true, 1, false, 0 rule as casesensitive, applied to column header
				// visibility.
				case "headervisible":
					if (assign)
					{
						rt=CRunner.RunCode(place, true,true,ref locals);
						place = rt.place;
						if (rt.vString=="false" || rt.vString=="0")
						{
							cmb.TableStyles[0].ColumnHeadersVisible=false;
							return new MethodReturn(place);
						}
						if (rt.vString=="true" || rt.vString=="1")
						{
							cmb.TableStyles[0].ColumnHeadersVisible=true;
							return new MethodReturn(place);
						}
						CRunner.ThrowError("Syntax error",place.LineI);
						break;
					}
					return new MethodReturn(place,
						cmb.TableStyles[0].ColumnHeadersVisible.ToString(CRunner.cul).ToLower(CRunner.cul),0.0);

				#endregion
			}
			// Names not handled above go to CRunner.SharedProperties when listed in
			// htSharedProperties; otherwise the call returns without any effect.
			if (CRunner.htSharedProperties.Contains(name1))
				return CRunner.SharedProperties(cmb, name1, ref place, assign, ref locals);
			return new MethodReturn(place);
		}
		#endregion

		#region SaveCSV

		/// <summary>
		/// Writes every row of dt.Rows, ignoring the view's filter and sort, as UTF-8 CSV under
		/// b4pDir, overwriting any existing file. Double columns are formatted with CRunner.cul,
		/// and other columns are cast to string. Each field goes through Word, which appends the
		/// separator; the last separator on each line is replaced by CR and then LF is appended, so
		/// every line ends with CR LF.
		/// </summary>
		private void SaveCSV(string fileName, char sep, bool includeHeader, DataTable dt)
		{
			int rows, columns, i, j;
			rows = dt .Rows .Count;
			columns = dt .Columns .Count;
			
			bool[] isDouble;
			isDouble = new bool[columns];
			
			StringBuilder sb;
			char[] problemChars;
			// Any field containing a quote, CR, LF or the separator has to be quoted.
			problemChars = (String.Concat("\"\r\n", sep.ToString())).ToCharArray();
			
			sb = new StringBuilder();
			using (StreamWriter sw = new StreamWriter(Path.Combine(CRunner.b4pDir, fileName),false,Encoding.UTF8))
			{
				for (i = 0;i < columns;i++)
				{
					if (includeHeader)
						sb.Append(Word(dt.Columns[i].ColumnName,problemChars, sep));
					// Column types are cached once, so the row loop does not compare types for
					// every cell.
					if (dt.Columns [i].DataType ==  Type.GetType("System.Double"))
						isDouble[i] = true;
					else
						isDouble [i] = false;
				}
				
				if (includeHeader)
				{
					// Turns the header's trailing separator into CR.
					sb[sb.Length - 1] = '\r';
					sb.Append('\n');
				}
				foreach(DataRow dr in dt .Rows)
				{
					for (j=0; j<columns; j++)
					{
						if (isDouble[j])
							sb.Append(this.Word(((double)dr[j]).ToString(CRunner.cul),problemChars,sep));
						else
							sb.Append(this.Word((string)dr[j],problemChars,sep));
					}
					sb[sb.Length - 1] = '\r';
					sb.Append('\n');
				}
				sw.Write(sb);
			}
		}

		/// <summary>
		/// Returns the field followed by sep, wrapping it in quotes and doubling each inner quote
		/// when it contains a problem character. For a"b with sep ',', the wrapped text "a"b" has
		/// an inner quote at index 2. Inserting a quote there gives "a""b". The next search, from
		/// index 4, finds only the closing quote at the last index, so the result is "a""b",.
		/// </summary>
		private string Word(string word, char[] problemChars, char sep)
		{
			int q;
			if (word.IndexOfAny(problemChars) > -1)
			{
				word = "\"" + word + "\"";
				// The loop starts after the opening quote and stops at the closing one; after each
				// insert it jumps past both quotes of the pair.
				for(q = word.IndexOf('"', 1);(q > -1) && (q < (word.Length - 1));
					word = word.Insert(q, "\""), q = word.IndexOf("\"", q + 2));
			}
			return word + sep;
		}
		
		#endregion

		#region LoadCSV

		/// <summary>
		/// Reads the whole file as UTF-8, splits its first line into fields to decide the column
		/// layout, and then parses the remaining lines into rows appended to dt. Lines are expected
		/// to end with CR LF; a file that does not end with LF gets CR LF appended. The grid is
		/// detached at the start and rebound to dt.DefaultView in finally, even when parsing
		/// throws.
		/// </summary>
		private void LoadCSV(string fileName, char sep, bool headerExist, bool createColumns,
			DataTable dt,CEnhancedTable cmb, Place place)
		{
			try
			{
				using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, fileName),Encoding.UTF8))
				{
					cmb.DataSource = null;
					StringBuilder sb;
					sb = new StringBuilder();
					char[] cb;
					cb = new char[4096];
					
					int f;
					f=0;
					// When this loop ends, f holds 0, the last Read result, and the parser below
					// uses that as its start index.
					while ((f = sr.Read(cb,0,4096)) > 0)
					{
						sb.Append(cb,0,f);
					}

					int p;
					string data;
					if (sb[sb.Length - 1] != '\n')
						data = sb.ToString() + "\r\n";
					else
						data = sb.ToString();

					ArrayList al;
					al = new ArrayList();
					// Splits only the first line into al. For a,b CR LF c,d, the unquoted branch
					// finds the comma at 1 and CR at 3 and adds a. It then finds CR at 3 before
					// the next comma at 6, adds b and sets f to 5, the start of the second line.
					while (f < data.Length)
					{	
						if (data[f] == '"')
						{
							// Finds the closing quote by jumping over doubled quotes; the text
							// between the outer quotes is added as it is.
							p = data.IndexOf("\"",f + 1);
							while (p < data.Length && p > -1)
							{
								if (p == (data.Length - 1))
									break;
								if (data[p + 1] != '"')
									break;
								p = data.IndexOf("\"", p + 2);
							}
							al.Add(data.Substring(f + 1,p - f - 1));
							f = p + 2; //+1 for count one more char(the '"');
							if (data[p + 1] == '\r')
							{
								//f++ (one more need only for Dbasic EOL)
								f++;
								break;
							}
						}
						else
						{
							//else if not word started with <"> is start then this word
							//can start in some other various if the have <","> or <"\t"> etc. 
							p = data.IndexOf(sep, f);
							int p2;
							p2 = data.IndexOf((char)13,f);
							// The field ends at CR when no separator remains or when the CR comes
							// first; f then skips both CR and LF.
							if (p2 < p || p == -1)
							{
								al.Add(data.Substring(f, p2 - f));
								f = p2 + 2;
								break;
							}
							al.Add(data.Substring(f, p - f));
							f = p + 1;//+1 for count one more char(the <sep>);
						}
					}
					bool[] isDouble;
					isDouble = new bool[al.Count];
					int df;
					df = al.Count;
					object[] te;
					te = new object[df];
					// Rebuilding clears the filter, sort, columns, rows and styles, then creates
					// string columns named after the header fields, or Column1, Column2 and so on.
					// isDouble stays all false to match those string columns.
					if (createColumns)
					{
						dt.DefaultView.RowFilter="";
						dt.DefaultView.Sort="";
						dt.Columns.Clear();
						dt.Rows.Clear();
						cmb.TableStyles[0].GridColumnStyles.Clear();
						
						for(p = 0; p < df; p++)
						{
							//New columns added all as string
							if (!(headerExist))
							{
								cmb.TableStyles[0].GridColumnStyles.Add(NewColumnStyle("Column" + (p + 1).ToString()));
								dt.Columns.Add("Column" + (p+1).ToString(), Type.GetType("System.String"));
							}
							else
							{
								cmb.TableStyles[0].GridColumnStyles.Add(NewColumnStyle((string)al[p].ToString()));
								dt.Columns.Add(al[p].ToString(), Type.GetType("System.String"));
							}
						}

						// Without a header, the first line is data and becomes the first row.
						if (!headerExist)
						{
							for(p = 0; p < df; p++)
							{
								te[p] = al[p].ToString();
							}
							dt.Rows.Add(te);
						}
					}
					else
					{
						// Keeping the existing columns requires the field count to match. Each
						// column's type decides whether its fields are parsed with Double.Parse in
						// CRunner.cul.
						if (dt.Columns .Count!=al.Count)
							CRunner.ThrowError("Columns number and type do not match data file.",place.LineI);
						//if define same column (does not create one) should decide if is double or string for each one
						for(p = 0; p < df; p++)
						{
							if (dt.Columns[p].DataType == Type.GetType("System.Double"))
							{
								isDouble[p] = true;
								if (!headerExist)
									te[p] = Double.Parse((string)al[p],CRunner.cul);
							}
							else
							{
								isDouble[p] = false;
								if (!headerExist)
									te[p] = al[p].ToString();
							}
						}

						if (!headerExist)
							dt.Rows.Add(te);
					}
					// Each later line has df fields. The first df-1 end at the separator and the
					// last at CR, and the f++ below steps over LF to the start of the next line.
					while (f < (data.Length - 1))
					{
						for(p = 0; p < df - 1; p++)
						{
							if (isDouble[p])
								te[p] = Double.Parse(ReadWord(ref data,ref f,sep),CRunner.cul);
							else
								te[p] = ReadWord(ref data,ref f,sep);
						}

						if (isDouble[p])
							te[p] = Double.Parse(ReadWord(ref data,ref f,(char)13),CRunner.cul);
						else
							te[p] = ReadWord(ref data,ref f,(char)13);

						f++;
						dt.Rows.Add(te);
					}
				}
			}

			finally
			{
				cmb.DataSource = dt.DefaultView;
			}
		}
		
		#region ReadWord

		/// <summary>
		/// Reads one field starting at i and moves i past the field and its terminator. A quoted
		/// field ends at the first quote that is not doubled; each doubled quote inside is
		/// collapsed by removing one character from data itself, which is why data is passed by
		/// ref. For "x""y",z at i 0, the quote at 3 is removed, the closing quote is found at 4,
		/// the result is x"y and i becomes 6, the z.
		/// </summary>
		private string ReadWord(ref string data, ref int i, char sep)
		{
			int p;
			string result;
			if(data[i] == '"')
			{	//Search "
				p = data .IndexOf("\"", i + 1);//Force to find next ".
				while ((p < data .Length) && (p > -1))
				{
					if ((p == (data .Length - 1)))
						break;
					if(data[p+1]!='"')
						break;
					//Remove next "
					data = data .Remove(p + 1,1);
					p =  data .IndexOf("\"", p + 1);
				}
				result = data .Substring(i + 1, p - i - 1);
				i = p + 2;//+1 for count one more char(the '"');
			}
			else {
				//if we are not hit the word start by <"> 
				//so this word can start with different char so search char after word for the separator.
				p = data .IndexOf(sep,i);
				// An unquoted field ends at the next sep. For the last field sep is CR, which
				// leaves i on the LF.
				result = data .Substring(i, p - i);
				i = p + 1;//+1 for count one more char(the <sep>);
			}

			return result;
		}
		#endregion
		
		#endregion
		
		/// <summary>
		/// MappingName binds the style to the DataTable column of the same name, and the header
		/// shows that name as well.
		/// </summary>
		private DataGridTextBoxColumn NewColumnStyle(string name)
		{
			DataGridTextBoxColumn col = new DataGridTextBoxColumn();
			col.MappingName = name;
			col.HeaderText = name;
			return col;
		}

		#region "Events"

		/// <summary>
		/// Wires selection changes only when the program defines a sub named after the control
		/// followed by _selectionchanged.
		/// </summary>
		private void AddEvents(CEnhancedTable cmb)
		{
			if (this.CRunner.htSubs .Contains(cmb.name + "_selectionchanged"))
				cmb.CurrentCellChanged += new EventHandler(this.SelectionChanged);
		}

		//This is the event to address when a selectionchanged events occur.
		private void SelectionChanged(object sender, EventArgs e)
		{

			// Calls the control's _selectionchanged sub with sender set to the control name. The
			// third and fourth words of the sub's declaration line are used as the names that
			// receive the current column's mapping name and row number.
			CEnhancedTable cmb;
			cmb = (CEnhancedTable)sender;
			Place p = (Place)this.CRunner .htSubs[cmb.name + "_selectionchanged"];
			Hashtable h2 = new Hashtable();
			h2.Add("sender", cmb.name);
			h2.Add(((Word)((Line)CRunner .lines[p.LineI]).words[2]).Value, cmb.TableStyles[0].GridColumnStyles[cmb.CurrentCell.ColumnNumber].MappingName);
			h2.Add(((Word)((Line)CRunner .lines[p.LineI]).words[3]).Value, cmb.CurrentCell.RowNumber.ToString(CRunner .cul));

			CRunner .StartSub(p,h2);
		}
		#endregion

		#region "Events" Get Added at runtime

		/// <summary>
		/// Only selectionchanged is handled; other event names are ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string name)
		{
			CEnhancedTable cmb;
			cmb = (CEnhancedTable)sender;
			switch (name)
			{

				case "selectionchanged":
					cmb.CurrentCellChanged += new EventHandler(SelectionChanged);
					break;
			}
		}
		#endregion

		#region Add Control

		/// <summary>
		/// Builds a table from the designer description s, registers it under its lowercase name
		/// and adds it to its parent, which must already be in htControls. Hashtable.Add throws if
		/// the name is already taken. The second color becomes the font color of TableStyles[0].
		/// </summary>
		public void ShortAdd(string s)
		{
			string parent, vname;
			int left,top,width,height;
			string text;
			Color propColor1, propColor2;
			bool isEnable,isVisible;
			float fontSize;
			CBuildDesigner.TableGetProperties(s,out parent, out vname,
				out left,out top,out width,out height,out text,
				out propColor1,out propColor2,out isEnable,
				out isVisible,out fontSize);
			vname = vname.ToLower(CRunner.cul);
			CEnhancedTable tableControl = new CEnhancedTable(vname);
			tableControl.name = vname;
			tableControl.Left = left;
			tableControl.Top = top;
			tableControl.Width = width;
			tableControl.Height = height;
			tableControl.Text = text;
			tableControl.propColor = propColor1;
			tableControl.TableStyles[0].ForeColor = propColor2;
			tableControl.Enabled = isEnable;
			tableControl.Visible = isVisible;
			// Keeps the font family and style and changes only the size.
			tableControl.Font = new Font(tableControl.Font.Name, fontSize, tableControl.Font.Style);
			this.CRunner.htControls.Add(tableControl.name, new WrapControl(tableControl, this));
			Control cont;
			cont = (Control)(((WrapControl)(this.CRunner.htControls[parent])).control);
			cont.Controls.Add(tableControl);
			this.AddEvents(tableControl);
		}

		#endregion

		#region Add table RunTime (button.AddTable)

		/// <summary>
		/// Runtime AddTable. The arguments are parent, name, left, top, width and height, in that
		/// order. The table is registered before its parent is looked up, and the parent must
		/// already be in htControls.
		/// </summary>
		public MethodReturn addTable(Place place,ref Locals locals)
		{
			place.WordI++;
			CEnhancedTable tb;
			RunReturn rt;
			string name, name2;
			int x, y, width, height;
			Word w;
			w = this.CRunner.nextWord(false,ref place);
			// A bare word that names an existing control is taken as the parent's name; anything
			// else is evaluated as a string expression.
			if ((w.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(w.Value.ToLower(CRunner.cul)))
				name2 = this.CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);
			else
			{
				rt = this.CRunner.RunCode(place,true,true,ref locals);
				place = rt.place;
				name2 = rt.vString.ToLower(CRunner.cul);
			}
			place.WordI++;
			rt = this.CRunner.RunCode(place,true,true,ref locals);
			place = rt.place;
			name = rt.vString.ToLower(CRunner.cul);
			place.WordI++;
			rt = this.CRunner.RunCode(place,false,true,ref locals);
			place = rt.place;
			x = (int)rt.vDouble;
			place.WordI++;
			rt = this.CRunner.RunCode(place,false,true,ref locals);
			place = rt.place;
			y = (int)rt.vDouble;
			place.WordI++;
			rt = this.CRunner.RunCode(place,false,true,ref locals);
			place = rt.place;
			width = (int)rt.vDouble;
			place.WordI++;
			rt = this.CRunner.RunCode(place,false,true,ref locals);
			place = rt.place;
			height = (int)rt.vDouble;
			place.WordI++;
			tb = new CEnhancedTable(name);
			this.CRunner.htControls.Add(name, new WrapControl(tb, this));
			tb.name = name;
			tb.Left = x;
			tb.Top = y;
			tb.Height = height;
			tb.Width = width;
			tb.Visible = true;
			Control cont;
			cont = (Control)(((WrapControl)(this.CRunner.htControls[name2])).control);
			cont.Controls.Add(tb);
			AddEvents(tb);
			return new MethodReturn(place);
		}
		#endregion

		#region Add Control Compile Time

		/// <summary>
		/// Compile-time counterpart of ShortAdd. Instead of creating a control, it appends a field
		/// declaration to global and construction and setup statements to init, all using the name
		/// with a leading underscore.
		/// </summary>
		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			// The check keeps the file from being registered twice, since Hashtable.Add throws on
			// a duplicate key.
			if (!(this.CRunner.CMesharsher.htAddCode.Contains("CEnhancedTable.cs")))
				this.CRunner.CMesharsher.htAddCode .Add("CEnhancedTable.cs", null);
			string parent, vname;
			int left,top,width,height;
			string text;
			Color propColor1, propColor2;
			bool isEnable,isVisible;
			float fontSize;
			CBuildDesigner.TableGetProperties(s,out parent, out vname,
				out left,out top,out width,out height,out text,
				out propColor1,out propColor2,out isEnable,
				out isVisible,out fontSize);
			vname = "_" + vname.ToLower(CRunner.cul);

			// Removing before adding replaces any earlier entry for the name instead of throwing.
			CRunner.htControls.Remove(vname);
			CRunner.htControls.Add(vname, new WrapControl(null, this));
			
			global.Append("CEnhancedTable " + vname + " = null;" + "\r\n");
			init.Append(vname + " = new CEnhancedTable(this,\"" + vname + "\");" + "\r\n");
			init.Append( vname + ".name = \"" + vname + "\";" + "\r\n");
			init.Append(  vname + ".Left = " + left.ToString(CRunner.cul) + ";" + "\r\n");
			init.Append( vname + ".Top = " + top.ToString(CRunner.cul) + ";" + "\r\n");
			init.Append( vname + ".Width = " + width.ToString(CRunner.cul) + ";" + "\r\n");
			init.Append( vname + ".Height = " + height.ToString(CRunner.cul) + ";" + "\r\n");
			
			// The text is placed into a verbatim literal with each double quote doubled.
			init.Append( vname + ".Text = @\"" + EscapeVerbatim(text) + "\";" + "\r\n");
			
			init.Append( vname + ".propColor = Color.FromArgb(" + propColor1.ToArgb().ToString(CRunner.cul) + ");" + "\r\n");
			// In mahshev mode the font color goes on TableStyles[0], as it does at runtime;
			// otherwise it goes on the control's ForeColor.
			if (this.CRunner.CMesharsher.type == "mahshev")
				init.Append( vname + ".TableStyles[0].ForeColor = Color.FromArgb(" + 
					propColor2.ToArgb().ToString(CRunner.cul) + ");" + "\r\n");
			else
				init.Append( vname + ".ForeColor = Color.FromArgb(" + 
					propColor2.ToArgb().ToString(CRunner.cul) + ");" + "\r\n");
			
			// bool.ToString gives True or False, so lowering the text yields valid C# literals.
			init.Append( vname + ".Enabled = " + (string)isEnable.ToString(CRunner.cul).ToLower(CRunner.cul) + ";" + "\r\n");
			init.Append( vname + ".Visible = " + (string)isVisible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";" + "\r\n");
			
			init.Append( vname + ".Font = new Font(" +  vname +
				".Font.Name,(float)" + fontSize.ToString(CRunner.cul) +
				"," + vname + ".Font.Style);" + "\r\n");
			init.Append(vname + ".AddEvents();" + "\r\n");
			
			// The parent field carries the same underscore prefix.
			init.Append("_" + parent +".Controls.Add(" + vname + ");" + "\r\n");
			init.Append("htControls.Add(\"" + vname + "\"," + vname + ");" + "\r\n");
		}
		#endregion

		#region Property Complie Time

		/// <summary>
		/// Mirrors Property but appends C# text to data instead of acting on a control. rString
		/// says whether the surrounding expression needs a string or a number, and that decides the
		/// casts, ToString(cul) or double.Parse wrapped around each getter. Token consumption must
		/// match Property step for step.
		/// </summary>
		public void TzorProperty(StringBuilder data, ref Place place, bool rString,
			string name,bool assign)
		{
			place.WordI++;
			String name1;
			StringBuilder bDateType;
			Word w;

			w = this.CRunner.nextWord(true, ref place);
			name1 = w.Value ;
			if (assign)
				place.WordI++;

			switch(name1)
			{
				case "addcol":
					data.Append(name + ".AddCol(");
					w = this.CRunner.nextWord(true, ref place);
					// The type code is taken as a literal word: 2 means double and any other word
					// means string.
					if (w.Value=="2")
						data.Append("typeof(double),");
					else
						data.Append("typeof(string),");
					
					place.WordI++;
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					data.Append(",(int)(");
					this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
					data.Append("),");
					w = this.CRunner.nextWord(true, ref place);
					if (w.Value==",")
					{
						// The unique flag becomes bool.Parse of the lowercased text, so the
						// generated code accepts only text that parses as true or false; without
						// the argument it passes false.
						data.Append( "bool.Parse((");
						this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						data.Append( ").ToLower(cul)))");
						place.WordI++;
					}
					else
						data.Append("false)");
					return;
				case "addrow":
					// Each argument is generated as a string expression and followed by a comma;
					// the trailing comma is removed afterwards.
					data.Append(name + ".AddRow(new object[] {");
                    w = this.CRunner.GetWord(place.LineI, place.WordI + 1);
					if (w.Value != ")")
					{
						place.WordI--;
						while (true)
						{
							w = this.CRunner.nextWord(true, ref place);
							if (w.Value==")")
								break;
							this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
							data.Append(",");
						}
						data.Remove(data.Length-1,1);
					}
					else
						place.WordI++;
					data.Append("})");
					return;
				case "filter":
					data.Append(name + ".dataTable.DefaultView.RowFilter = ");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					return;
				case "tablesort":
					data.Append(name + ".dataTable.DefaultView.Sort = ");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					return;
				case "removerow":
					// The braces keep the delete and its AcceptChanges together as one statement
					// wherever the text is placed.
					data.Append("{" + name + ".dataTable.DefaultView[(int)(");
					this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
					place.WordI++;
					data.Append(")].Delete();\r\n");
					data.Append(name + ".dataTable.AcceptChanges();}");
					return;
				case "removecol":
					data.Append(name + ".RemoveCol(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append(");");
					place.WordI++;
					return;
				case "clear":
					data.Append("{" + name + ".dataTable.Clear();\r\n");
					data.Append(name + ".dataTable.AcceptChanges();}");
					return;
				case "cell":
					if (assign)
					{
						data.Append(name + ".SetCell(");
						this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						place.WordI++;
						data.Append(",(int)(");
						this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
						data.Append("),");
						place.WordI++;
						place.WordI++;
						this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						data.Append(")");
						return;
					}
					// GetCell also receives rString, and the cast in front matches the type
					// requested.
					if (rString)
						data.Append("(string)");
					else
						data.Append("(double)");
					
					place.WordI += 1;
					data.Append(name + ".GetCell(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					data.Append(",(int)(");
					this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
					data.Append("),"+ rString.ToString(CRunner.cul).ToLower(CRunner.cul) +")");
					place.WordI++;
					return;
				case "selectedrow":
					if (!(rString))
						data.Append("(double)");
					data.Append( name  + ".CurrentCell.RowNumber");
					if (rString)
						data.Append(".ToString(cul)");
					return;	
				case "selectedcol":
					// A number is produced by parsing the column's mapping name with double.Parse.
					if (!(rString))
						data.Append("double.Parse(");
					data.Append( name + ".TableStyles[0].GridColumnStyles[" + name +
						".CurrentCell.ColumnNumber].MappingName");
					if (!(rString))
						data.Append(",cul)");
					return;	
				case "colname":
					if (!(rString))
						data.Append("double.Parse(");
					place.WordI++;
					data.Append(name + ".TableStyles[0].GridColumnStyles[(int)(");
					this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
					data.Append(")].MappingName");
					place.WordI++;
					if (!(rString))
						data.Append(",cul)");
					return;
				case "colnumber":
					if (!(rString))
						data.Append("(double)");
					place.WordI++;
					data.Append( name + ".dataTable.Columns[");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					data.Append("].Ordinal");
					if (rString)
						data.Append(".ToString(cul)");
					return;
				case "colwidth":
					if (assign)
					{
						data.Append(name + ".TableStyles[0].GridColumnStyles[");
						this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						place.WordI++;
						place.WordI++;
						data.Append("].Width = (int)(");
						this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
						data.Append(")");
						return;
					}
					if (!(rString))
						data.Append("(double)");
					place.WordI++;
					data.Append(name + ".TableStyles[0].GridColumnStyles[");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append("].Width");
					if (rString)
						data.Append(".ToString(cul)");
					place.WordI++;
					return;
				case "colcount":
					if (!(rString))
						data.Append("(double)");
					data.Append( name + ".dataTable.Columns.Count");
					if (rString)
						data.Append(".ToString(cul)");
					return;
				case "rowcount":
					if (!(rString))
						data.Append("(double)");
					data.Append( name  + ".dataTable.DefaultView.Count");
					if (rString)
						data.Append(".ToString(cul)");
					return;
				case "selectcell":
					data.Append(name + ".CurrentCell = new DataGridCell((int)(");
					// The column expression is generated into a separate builder because it has to
					// appear after the row expression in the emitted DataGridCell call.
					bDateType = new StringBuilder();
					this.CRunner.CMesharsher.TzorCode(ref place,true,bDateType,true);
					place.WordI++;
					this.CRunner.CMesharsher.TzorCode(ref place,false,data,true);
					place.WordI++;
					//There is another type of varible for the second parameter -The Row- but we need just String types for Column Name so
					//no need to check -for different Types as we did with the first parameter.
					data.Append( "),"+name+".dataTable.Columns["+bDateType.ToString()+"].Ordinal)");
					return;
				case "casesensitive":
					if (assign)
					{
						// The generated code uses bool.Parse, which accepts only true or false
						// text.
						data.Append(name + ".dataTable.CaseSensitive = bool.Parse((");
						this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						data.Append(").ToLower(cul))");
						return;
					}
					data.Append(name + ".dataTable.CaseSensitive.ToString(cul).ToLower(cul)");
					return;
				case "savecsv":
					data.Append(name + ".SaveCSV(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					data.Append(",(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append( ")[0],bool.Parse((");
					place.WordI++;
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append(").ToLower(cul)))");
					place.WordI++;
					return;
				case "loadcsv":
					data.Append(name + ".LoadCSV(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					place.WordI++;
					data.Append(",(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append(")[0],bool.Parse((");
					place.WordI++;
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append(").ToLower(cul)),bool.Parse((");
					place.WordI++;
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append( ").ToLower(cul)))");
					place.WordI++;
					return;
				case "savexml":
					data.Append( name + ".SaveXML(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append( ")");
					place.WordI++;
					return;
				case "loadxml":
					data.Append( name + ".LoadXML(");
					this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
					data.Append( ")");
					place.WordI++;
					return;
				case "color":
					if (assign)
					{
						data.Append(name + ".propColor = ");
						this.CRunner.CMesharsher.GetColor(ref place,data);
						return;
					}
				
					if (rString)
						data.Append(name + ".propColor.ToArgb().ToString(cul)");
					else
						data.Append( name + ".propColor.ToArgb()");
					return;
				case "fontcolor":
					// In mahshev mode the color and header properties target TableStyles[0];
					// otherwise they target the control itself.
					if (this.CRunner.CMesharsher.type == "mahshev")
						name += ".TableStyles[0]";
					this.CRunner.CMesharsher.SharedProperties("fontcolor",data,ref place,rString,name,assign);
					return;
				case "headercolor":
					if (this.CRunner.CMesharsher.type == "mahshev")
						name += ".TableStyles[0]";
					if (assign)
					{
						data.Append(name + ".HeaderBackColor = ");
						this.CRunner.CMesharsher.GetColor(ref place,data);
						return;
					}
					if (rString)
						data.Append( name + ".HeaderBackColor.ToArgb().ToString(cul)");
					else
						data.Append( "(double)" + name + ".HeaderBackColor.ToArgb()");
					return;
				case "linescolor":
					if (this.CRunner.CMesharsher.type == "mahshev")
						name += ".TableStyles[0]";
					if (assign)
					{
						data.Append(name + ".GridLineColor = ");
						this.CRunner.CMesharsher.GetColor(ref place,data);
						return;
					}
					
					if (rString)
						data.Append( name + ".GridLineColor.ToArgb().ToString(cul)");
					else
						data.Append("(double)" + name + ".GridLineColor.ToArgb()");
					return;
				case "headerfontcolor":
					if (this.CRunner.CMesharsher.type == "mahshev")
						name += ".TableStyles[0]";
					if (assign)
					{
						data.Append(name + ".HeaderForeColor = ");
						this.CRunner.CMesharsher.GetColor(ref place,data);
						return;
					}
					
					if (rString)
						data.Append( name + ".HeaderForeColor.ToArgb().ToString(cul)");
					else
						data.Append( "(double)" + name + ".HeaderForeColor.ToArgb()");
					return;
				case "headervisible":
					if (this.CRunner.CMesharsher.type == "mahshev")
						name += ".TableStyles[0]";
					if (assign)
					{
						data.Append(name + ".ColumnHeadersVisible = bool.Parse((");
						this.CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						data.Append(").ToLower(cul))");
						return;
					}
					data.Append( name + ".ColumnHeadersVisible.ToString(cul).ToLower(cul)");
					return;
				// Unlike Property, a name that is neither handled here nor a shared property
				// throws.
				default :
					if (this.CRunner.htSharedProperties.Contains(name1))
					{
						this.CRunner.CMesharsher.SharedProperties(name1,data,
							ref place,rString,name,assign);
						return;
					}
					throw new Exception("Unknown property.");
			}
		}
		#endregion
	}
}
