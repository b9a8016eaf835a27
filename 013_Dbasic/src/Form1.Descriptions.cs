/*
 * Fills the form's lookup data for the Dbasic editor: a keyed table of help text for statements
 * and built-in functions, and one list of member entries per control or object kind. LoadDesc only
 * appends, so everything else reads these collections after it has run; nothing here clears them
 * first, so a second call would add a second copy of every list entry. Each help value is one
 * string whose first line is the call signature in upper case, followed by optional notes and an
 * example, separated by "\r\n". Each list entry pairs a display label with a lower-case key, which
 * is the form the help table is keyed by.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using QuaneniaSoftware.SyntaxEditor;
using System.IO.IsolatedStorage;

namespace Dbasic
{
	public partial class Form1 : System.Windows.Forms.Form
	{

		/// <summary>
		/// Runs straight through with no branching: first the help text is added to htDesc, then
		/// the member lists are filled in a fixed order. Every htDesc key added here is distinct,
		/// and no key is added twice.
		/// </summary>
		void LoadDesc ()

		{

			// The statement keywords ( for, if, do, select, dim) are keyed with a leading space
			// and the function names are not. A lookup has to supply the key text exactly, leading
			// space included.
			htDesc.Add (" for", "FOR variable = double TO double [STEP double]");

			// Long help texts are split across source lines with +, but the result is still a
			// single value. "\r\n" inside the literal is what breaks the text into lines when it
			// is shown, so the first line, the signature, stays apart from the multiline form that
			// follows.
			htDesc.Add (" if", "One line: IF condition THEN Do something ELSE Do something else\r\n" +
				"Multiline: IF condition THEN\r\nDo something\r\nELSE IF condition THEN...\r\nELSE ...\r\nEND IF");
			// The | inside the signature lists alternatives (UNTIL or WHILE), and the two lines
			// cover the test-first and test-last loop forms. The description is plain text and
			// none of it is parsed.
			htDesc.Add (" do", "DO UNTIL | WHILE ... LOOP\r\nDO ... LOOP UNTIL | WHILE");
			htDesc.Add (" select", "SELECT Value... CASE Value[,Value]... CASE ELSE... END SELECT");
			// From here on the keys are bare lower-case function names. Square brackets in a
			// signature mark optional arguments, so ROUND takes one or two values.
			htDesc.Add ("round","ROUND (double[,Number of digits])\r\nExample: Round(32.467,2) = 32.47");
			htDesc.Add ("abs","ABS (Double)");
			htDesc.Add ("sin","SIN (Radian)");
			htDesc.Add ("cos","COS (Radian)");
			htDesc.Add ("tan","TAN (Radian)");
			// The inverse trig functions note that they return radians. This matches SIN, COS and
			// TAN above, which are documented as taking radians, so the two groups round-trip in
			// the same unit.
			htDesc.Add ("asin","ASIN (Double)\r\nReturns angle in radians");
			htDesc.Add ("acos","ACOS (Double)\r\nReturns angle in radians");
			htDesc.Add ("atan","ATAN (Double)\r\nReturns angle in radians");
			// LOG and LN are kept as separate keys because they differ only in base (10 versus e).
			// The second line of each value is the only place that difference is stated.
			htDesc.Add ("log","LOG (Double)\r\nReturns the base 10 logarithm");
			htDesc.Add ("ln","LN (Double)\r\nReturns the base e logarithm");
			htDesc.Add ("max","MAX (Double, Double)");
			htDesc.Add ("min","MIN (Double, Double)");
			// The note gives the exact range: the lower bound is included and the upper one is
			// not. For example, RND(1, 7) can yield 1 through 6 but never 7.
			htDesc.Add ("rnd","RND (MinValue, MaxValue)\r\nReturns an integer greater or equal to MinValue and smaller than MaxValue.");
			htDesc.Add ("int","INT (Double)");
			// Embedded double quotes are escaped with \" so the example shows literal string
			// arguments. The nested brackets show that Title, Buttons and Icons are optional only
			// from the right: Icons cannot be given without Buttons.
			htDesc.Add ("msgbox","MSGBOX (String[, Title[, Buttons[, Icons]]])\r\n" +
				"Example: Msgbox(\"Hello World!!!\",\"My First Program\",cMsgboxYesNo,cMsgboxHand)");
			// The example declares three arrays and one scalar in a single DIM. The note fixes the
			// index range, so d(10) runs from 0 to 9.
			htDesc.Add (" dim","DIM Variable | Array [,Variable...]\r\n" +
				"Example: Dim a(20,5,10),b,d(10)\r\nNote: Array index starts from 0 to length-1");
			// The control-creation keys that follow mostly share one argument order: parent (Form
			// or Panel), Name, Left, Top, Width, Height, then Text where the control shows text. A
			// maintainer adding a new Add... entry should keep that order so the help stays
			// consistent.
			htDesc.Add ("addform","ADDFORM (Form name, Text)\r\nExample: AddForm (\"Form1\",\"Form1\")");
			htDesc.Add ("addbutton","ADDBUTTON (Form | Panel, Name, Left, Top, Width, Height, Text)\r\n" +
				"Example: AddButton (\"Form1\",\"Button1\",20,30,60,30,\"ClickMe\")");
			htDesc.Add ("addlabel","ADDLABEL (Form | Panel, Name, Left, Top, Width, Height, Text)\r\n" +
				"Example: AddLabel (\"Form1\",\"Label1\",20,30,60,30,\"Label\")");
			htDesc.Add ("addtextbox","ADDTEXTBOX (Form | Panel, Name, Left, Top, Width, Height, Text)\r\n" +
				"Example: AddTextBox (\"Form1\", \"TextBox1\",40,20,100,25,\"\")");
			// Unlike the button, label and text box entries, the combo box, list box, panel and
			// image signatures have no trailing Text argument.
			htDesc.Add ("addcombobox","ADDCOMBOBOX (Form | Panel, Name, Left, Top, Width, Height)" +
				"\r\nExample: AddComboBox (\"Form1\", \"Combo1\", 60, 20, 100, 20)");
			htDesc.Add ("addlistbox","ADDLISTBOX (Form | Panel, Name, Left, Top, Width, Height)\r\n" +
				"Example: AddListBox (\"Form1\", \"ListBox1\",60, 20, 100, 60)");
			// ADDPANEL is the one creator whose parent is documented as Form only. The other
			// visual creators accept Form | Panel, which is how nesting inside a panel is
			// described.
			htDesc.Add ("addpanel","ADDPANEL (Form, Name, Left, Top, Width, Height)\r\n" +
				"Example: AddPanel (\"Form1\",\"Panel1\",20,20,100,100)");
			htDesc.Add ("addradiobtn","ADDRADIOBTN (Form | Panel, Name, Left, Top, Width, Height,Text)\r\n" +
				"Example: AddRadioBtn (\"Form1\", \"RadioBtn1\",120,120,40,40,\"Option1\")");
			htDesc.Add ("addcheckbox","ADDCHECKBOX (Form | Panel, Name, Left, Top, Width, Height,Text)\r\n" +
				"Example: AddCheckBox (\"Form1\", \"CheckBox1\",120,120,40,40,\"Option1\")");
			htDesc.Add ("addimage","ADDIMAGE (Form | Panel, Name, Left, Top, Width, Height)\r\n" +
				"Example: AddImage (\"Form1\", \"Image1\", 20, 20, 100, 100)");
			// ADDTIMER takes only a name, with no parent or geometry. That fits the timer member
			// list further down, which has just Enabled and Interval.
			htDesc.Add ("addtimer","ADDTIMER (Name)\r\nExample: AddTimer (\"Timer1\")");
			// The event name in the example (Click) is unquoted, while the control and sub names
			// are quoted strings.
			htDesc.Add ("addevent","ADDEVENT (Control Name, Event, Sub Name)\r\n" +
				"Example: AddEvent (\"Button1\",Click, \"DoSomeThing\")");
			// The example chains a member call (.Show) onto the lookup result, passing the
			// optional control type as a bare word.
			htDesc.Add ("control","CONTROL (Control Name[,Control Type])\r\nExample: Control (\"Form1\",Form).Show");
			// The drawing signatures list the colour as either an (R,G,B) triple or a colour
			// constant. The trailing optional flag (BF or F) is the only difference between
			// outlined and filled forms.
			htDesc.Add ("line","LINE (X1,Y1,X2,Y2,(R,G,B | Color Constant)[,BF])");
			htDesc.Add ("circle","CIRCLE (X,Y,Radius,(R,G,B | Color Constant)[,F])");
			htDesc.Add ("getpixel","GETPIXEL (X,Y)");
			htDesc.Add ("drawstring","DRAWSTRING (String, FontSize,X1,Y1,X2,Y2,(R,G,B | Color Constant))");
			htDesc.Add ("drawimage","DRAWIMAGE (Image | File,X1,Y1[,X2,Y2])");
			// The short collection-member keys (add, remove, removeat, item, insert) are shared.
			// Each is keyed once, and the combo, array list and image list member lists below all
			// point at these same keys.
			htDesc.Add ("add","ADD (Value)");
			htDesc.Add ("remove","REMOVE (Value)");
			htDesc.Add ("removeat","REMOVEAT (Index)");
			htDesc.Add ("item","ITEM (Index)");
			htDesc.Add ("insert","INSERT (Index, Value)");
			// The note ties LoadPicture to saved source code, and the concatenated third line
			// lists the accepted image formats.
			htDesc.Add ("loadpicture","LOADPICTURE (Image File)\r\nSource code must be saved before using LoadPicture." +
				"\r\nImage Files can be: BMP, GIF, JPEG, PNG or TIFF");
			// The file keys take a connection name opened by FILEOPEN (keyed further down), not a
			// file name. Only fileexist, filedel, filecopy, filename, filedirname and filesize
			// take a file name directly.
			htDesc.Add ("fileput","FILEPUT (ConnectionName, Position, Text - True | False, String | Number)\r\n" +
				"Example: FilePut (con1, 16, False, 13.25)");
			// The optional String Length goes with the Text flag in FILEPUT: it is needed to read
			// back a string written at that position.
			htDesc.Add ("fileget","FILEGET (ConnectionName, Position [,String Length])\r\nex: FileGet (con1, 16)");
			htDesc.Add ("filewrite","FILEWRITE (ConnectionName, Value)");
			htDesc.Add ("fileread","FILEREAD (ConnectionName)");
			htDesc.Add ("filereadtoend","FILEREADTOEND (ConnectionName)");
			htDesc.Add ("fileclose","FILECLOSE (ConnectionName)");
			htDesc.Add ("fileexist","FILEEXIST (FileName)");
			htDesc.Add ("filedel","FILEDEL (FileName)");
			// The default is stated in the text, so FILECOPY without a third argument replaces an
			// existing target.
			htDesc.Add ("filecopy","FILECOPY (Source File, Target File [,OverWrite])\r\nDefault: OverWrite = True.");
			htDesc.Add ("filename","FILENAME (FileName)\r\nReturns only the name of the file without the path.\r\n" +
				"Example: name = FileName (openDialog1.File)");
			htDesc.Add ("filedirname","FILEDIRNAME (FileName)\r\nReturns only the path without the file name.");
			htDesc.Add ("filesize","FILESIZE (FileName)\r\nReturns the length (bytes) of the the file.");
			// The string helpers all use zero-based indices, repeated in each entry. For example,
			// STRINDEXOF("abc","c",0) returns 2 under that convention.
			htDesc.Add ("strindexof","STRINDEXOF (String, Value, StartIndex)\r\nStartIndex starts from 0.");
			// Several string entries say they return a new string, which means the input string is
			// left as it was.
			htDesc.Add ("strinsert","STRINSERT (String, StartIndex, Value)\r\nStartIndex starts from 0." +
				"\r\nReturns a new string.");
			htDesc.Add ("strlength","STRLENGTH (String)\r\nReturns the length of the string.");
			htDesc.Add ("strreplace","STRREPLACE (String, Old Value, New Value)\r\n" +
				"Returns a new string after replacing Old Value with New Value.");
			htDesc.Add ("strremove","STRREMOVE (String, StartIndex, Count)\r\nStartIndex starts from 0.\r\n" +
				"Returns a new string.");
            htDesc.Add("strat", "STRAT (String, Index)\r\nReturns the character at a specific index");
			htDesc.Add ("strtolower","STRTOLOWER (String)\r\nReturns a new string.");
			htDesc.Add ("strtoupper","STRTOUPPER (String)\r\nReturns a new string.");
			// SUBSTRING uses StartIndex plus Count, like STRREMOVE, not a start and end pair. For
			// example, SUBSTRING("abcdef",1,3) gives "bcd".
			htDesc.Add ("substring","SUBSTRING (String, StartIndex, Count)\r\n" +
				"Returns a new string that is part of the original string.");
			// The ASC example's figure, 113 for "q", is the ASCII code, which matches CHR being
			// its inverse.
			htDesc.Add ("chr","CHR (Int)\r\nReturns the character identified by Int from the ASCII table.");
			htDesc.Add ("asc","ASC (String)\r\nReturns the ASCII number of the first character in String.\r\n" +
				"Example: Asc (\"q\") returns 113.");
			htDesc.Add ("sound","SOUND (Wave File)");
			htDesc.Add ("waitcursor","WAITCURSOR (True | False)");
			// Every date and time helper works on a Ticks number. The parse and add functions
			// return Ticks, and the component and string functions consume it, so values flow
			// through these keys as numbers, not date objects.
			htDesc.Add ("date","DATE (Ticks)\r\nReturns a date string from the Ticks.");
			// In the example, DateAdd(now,0,0,1) adds zero years, zero months and one day.
			htDesc.Add ("dateadd","DATEADD (Ticks, Years, Months, Days)\r\n" +
				"Returns the Ticks value of the Ticks + Years + Months + Days.\r\nExample: x = DateAdd (now,0,0,1)");
			htDesc.Add ("time","TIME (Ticks)\r\nReturns a time string from the Ticks.");
			htDesc.Add ("timeadd","TIMEADD (Ticks, Hours, Minutes, Seconds)\r\n" +
				"Returns the Ticks value of the Ticks + Hours + Minutes + Seconds." +
				"\r\nExample: x = TimeAdd (now,1,0,50)");
			// The DATEFORMAT setting affects both showing and parsing, which is why DATEPARSE
			// below says its input must follow the date format. The example string "04/25/2006"
			// fits the "mm/dd/yyyy" pattern shown here.
			htDesc.Add ("dateformat","DATEFORMAT (Format)\r\nChanges the date format for showing and parsing dates." +
				"\r\nExample: DateFormat (\"mm/dd/yyyy\")");
			// TIMEFORMAT plays the same role for TIMEPARSE that DATEFORMAT plays for DATEPARSE.
			htDesc.Add ("timeformat","TIMEFORMAT (Format)\r\nChanges the time format for showing and parsing time strings." +
				"\r\nExample: TimeFormat (\"hh:mm:ss tt\")");
			htDesc.Add ("dateparse","DATEPARSE (String)\r\n" +
				"Returns the Ticks value of the date represented by the string.\r\n" +
				"The string must be formatted like the date format.\r\n" +
				"Example: x = DateParse (\"04/25/2006\")");
			htDesc.Add ("timeparse","TIMEPARSE (String)\r\nReturns the Ticks value of the time represented by the string.\r\n" +
				"The string must be formatted like the time format.\r\n" +
				"Example: x = TimeParse (\"05:30\")");
			htDesc.Add ("timehour","TIMEHOUR (Ticks)\r\nReturns the hours component.");
			htDesc.Add ("timeminute","TIMEMINUTE (Ticks)\r\nReturns the minutes component.");
			htDesc.Add ("timesecond","TIMESECOND (Ticks)\r\nReturns the seconds component.");
			htDesc.Add ("dateyear","DATEYEAR (Ticks)\r\nReturns the years component.");
			htDesc.Add ("datemonth","DATEMONTH (Ticks)\r\nReturns the months component.");
			htDesc.Add ("dateday","DATEDAY (Ticks)\r\nReturns the days (in month) component.");
			htDesc.Add ("datedayofyear","DATEDAYOFYEAR (Ticks)\r\nReturns the days (in year) component.");
			htDesc.Add ("datedayofweek","DATEDAYOFWEEK (Ticks)\r\nReturns the name of the day (in week) component.");
			// The example wraps FORMAT in MSGBOX. 1423/7 is about 203.2857, and with the "n2"
			// pattern it appears with two decimals.
			htDesc.Add ("format","FORMAT (Number, Format String)\r\nReturns a string formatted by the format string pattern.\r\n" +
				"Example: Msgbox(Format(1423/7,\"n2\"))");
			// ISNUMBER returns a boolean, so the example compares it with True inside an If.
			htDesc.Add ("isnumber","ISNUMBER (String)\r\nReturns True if the String can be parsed to a number." +
				"\r\nExample: If IsNumber(TextBox1.Text) = True Then ...");
			htDesc.Add ("isdigit","ISDIGIT (Char)");
			htDesc.Add ("isletter","ISLETTER (Char)");
			htDesc.Add ("ispunctuation","ISPUNCTUATION (Char)");
			htDesc.Add ("not","NOT (Value)\r\nExample: Menu1.Checked = Not(Menu1.Checked)");
			htDesc.Add ("shell","SHELL (File, Args)");
			// Each f-prefixed key mirrors an unprefixed drawing key with the same signature. The
			// extra line says it targets the fore layer instead.
			htDesc.Add ("fline","FLINE (X1,Y1,X2,Y2,(R,G,B | Color Constant)[,BF])\r\nDraws a line on the fore layer.");
			htDesc.Add ("fcircle","FCIRCLE (X,Y,Radius,(R,G,B | Color Constant)[,F])\r\n" +
				"Draws a circle on the fore layer.");
			htDesc.Add ("fgetpixel","FGETPIXEL (X,Y)\r\nReturns the color of the fore layer pixel.");
			htDesc.Add ("fdrawstring","FDRAWSTRING (String, FontSize,X1,Y1,X2,Y2,(R,G,B | Color Constant))" +
				"\r\nDraws a string on the fore layer.");
			htDesc.Add ("fdrawimage","FDRAWIMAGE (Image | File,X1,Y1[,X2,Y2])\r\nDraws an image on the fore layer.");
			htDesc.Add ("ferase","FERASE (X1,Y1,X2,Y2)\r\nErases part of the fore layer.");
			// The order rule is part of the help text: the transparent colour is set before
			// ForeLayer is switched on. ForeLayer appears as a member in the form list below.
			htDesc.Add ("settransparentcolor","SETTRANSPARENTCOLOR (R,G,B | Color Constant)\r\nMust be used" +
				" before Form.ForeLayer = True.");
			htDesc.Add ("sip","SIP (True | False)\r\nShows or hides the Soft Input Panel.\r\nExample: SIP (True)");
			// The keys pixel, width and height are generic and shared. The image list member
			// entries below point at them, each taking an index argument.
			htDesc.Add ("pixel","PIXEL (Index,X,Y)\r\nReturns the color of the specified point.");
			htDesc.Add ("width","WIDTH (Index)");
			htDesc.Add ("height","HEIGHT (Index)");
			// INDEXOF returns -1 when the value is absent. Start and Count are optional, but only
			// as a pair.
			htDesc.Add ("indexof","INDEXOF (Value [,Start, Count])\r\nReturns the index of Value.\r\nReturns -1 if it was not found.");
			// The third line of the SORT text lists the compare constants. cCaseSensitive and
			// cCaseInsensitive are reused by STRCOMPARE further down.
			htDesc.Add ("sort","SORT (Compare Constant)\r\nExample: ArrayList1.Sort (cNumbers)" +
				"\r\nConstants: cNumbers, cCaseSensitive, cCaseInsensitive");
			// The example passes the label as a bare name, not a string.
			htDesc.Add ("errorlabel","ERRORLABEL (Label)\r\nWhen an error occurs in this sub the program " +
				"will jump to the specified label.\r\nExample: ErrorLabel (ErrHandler)");
			// One key carries two overloads, one per line: separate X and Y arrays each with its
			// own start index, or a single points structure with one start.
			htDesc.Add ("polygon","POLYGON (XArray,XStart,YArray,YStart,Count,(R,G,B | Color Constant)[,F])" +
				"\r\nPOLYGON (Points Structure, Start, Count,(R,G,B | Color Constant)[,F])");
			htDesc.Add ("fpolygon","FPOLYGON (XArray,XStart,YArray,YStart,Count,(R,G,B | Color Constant)[,F])" +
				"\r\nFPOLYGON (Points Structure, Start, Count,(R,G,B | Color Constant)[,F])");
			htDesc.Add ("sqrt","SQRT (Number)\r\nCalculates the square root of the given number.");
			// The table keys from here on (selectcell, filter, tablesort, addcol, addrow, cell,
			// colname, colwidth, removerow, removecol, loadxml, savexml, loadcsv, savecsv) are
			// referenced by entries in the table member list. Cells are addressed by column name
			// and row number.
			htDesc.Add ("selectcell","SELECTCELL (ColName, RowNumber)\r\nSelects the specified cell.");
			// The filter example uses single quotes inside the double-quoted string for the
			// compared value, so no escaping is needed there.
			htDesc.Add ("filter","FILTER (Filter String)\r\nSets the expression used to determine which rows shall be viewed.\r\n" +
				"Example: Table1.Filter(\"Col1 = 'Data1'\")");
			htDesc.Add ("tablesort","TABLESORT (Sort String)\r\nSorts the table using one or more columns.\r\n" +
				"Example: Table1.TableSort(\"Col1 ASC\")");
			htDesc.Add ("addcol","ADDCOL (Column Type, Name, Width [,Unique])\r\nAdds a new column.\r\n" +
				"Example: Table1.AddCol(cString, \"Column1\",50, True)");
			htDesc.Add ("addrow","ADDROW ([Value1, Value2,...])\r\nAdds a new row.\r\n" +
				"Example: Table1.AddRow()");
			htDesc.Add ("cell","CELL (ColName, RowNumber)\r\nGets or sets the cell's value.\r\n" +
				"Example: Table1.Cell(\"Col1\",2) = \"Data1\"");
			htDesc.Add ("colname","COLNAME (Column Number)\r\nReturns the name of the specified column.");
			htDesc.Add ("colwidth","COLWIDTH (ColName)\r\nExample: Table1.ColWidth(\"Col1\") = 40");
			htDesc.Add ("removerow","REMOVEROW (RowIndex)");
			htDesc.Add ("removecol","REMOVECOL (ColName)\r\nExample: Table1.RemoveCol(\"Col1\")");
			htDesc.Add ("loadxml","LOADXML (FileName)\r\nLoads XML data to the table.");
			htDesc.Add ("savexml","SAVEXML (FileName)\r\nSaves the table data as XML.");
			// LOADCSV takes two booleans: whether the file has a header line, and whether to
			// create the columns. The example sets both to True.
			htDesc.Add ("loadcsv","LOADCSV (FileName, Separator, HeaderExist, Create Columns)\r\n" +
				"Loads CSV data to the table.\r\nExample: Table1.LoadCSV (\"file.csv\" , \",\" , True, True)");
			htDesc.Add ("savecsv","SAVECSV (FileName, Separator, IncludeHeader)\r\n" +
				"Saves the table data as CSV.\r\nExample: Table1.SaveCSV (\"file.csv\", \",\" , False)");
			// The byte helpers state a 0-255 range and use the same connection-plus-position
			// addressing as FILEGET and FILEPUT.
			htDesc.Add ("filegetbyte","FILEGETBYTE (Connection Name, Position)\r\n" +
				"Returns the byte stored (0-255) at the specified position.");
			htDesc.Add ("fileputbyte","FILEPUTBYTE (Connection Name, Position, Byte)\r\n" +
				"Saves a byte (0-255) in the specified position.");
			// The doubled backslash in the example path is C# escaping, so the displayed help
			// shows a single backslash.
			htDesc.Add ("filesearch","FILESEARCH (ArrayList, Path [,Search Pattern])\r\n" +
				"Adds the files names in the specified path to the ArrayList and returns the number of files found.\r\n" +
				"Example: n = FileSearch(alFiles, \"\\My Documents\",\"*.txt\")");
			// DIRSEARCH mirrors FILESEARCH. It fills the given list and returns the count, and its
			// example leaves out the optional pattern.
			htDesc.Add ("dirsearch","DIRSEARCH (ArrayList, Path [,Search Pattern])\r\n" +
				"Adds the subdirectories names in the specified path to the ArrayList and returns the number of folders found.\r\n" +
				"Example: n = DirSearch(alDir,\"\\My Documents\")");
			// STRCOMPARE's optional third argument takes the same case constants as SORT.
			htDesc.Add ("strcompare","STRCOMPARE (String A, String B [,Compare Constant])\r\n" +
				"Compares two strings.\r\nExample: StrCompare (TextBox1.Text,TextBox2.Text,cCaseSensitive)" +
				"\r\nConstants: cCaseSensitive, cCaseInsensitive");
			// COLNUMBER is the inverse of COLNAME, and both use a zero-based column index.
			htDesc.Add ("colnumber","COLNUMBER (Column Name)\r\nReturns the 0 based index of the specified column.");
			htDesc.Add ("addarraylist","ADDARRAYLIST (Name)\r\nExample: AddArrayList (\"al1\")");
			htDesc.Add ("addimagelist","ADDIMAGELIST (Name)\r\nExample: AddImageList (\"il1\")");
			htDesc.Add ("direxist","DIREXIST (Path)\r\nReturns true if the folder exists and false otherwise.\r\n" +
				"Example: If DirExist (\"Images\") = True Then ...");
			htDesc.Add ("dircreate","DIRCREATE (Path)\r\nCreates a new directory. Does nothing if the folder already exists." +
				"\r\nExample: DirCreate (\"Images\")");
			// DIRDEL with the flag omitted or False removes only empty folders.
			htDesc.Add ("dirdel","DIRDEL (Path [,Including Files])\r\nDeletes the specified folder. If Including Files is omitted " +
				"or False, FileDel will delete only empty folders.\r\nExample: DirDel (\"Images\", False)");
			htDesc.Add ("addobject","ADDOBJECT (Object Name, Type) \r\nExample: AddObject(\"object1\", \"ImagePackage\")");
			// FILEOPEN's second example leaves the cAppend slot empty (two commas) so cASCII can
			// still be passed. This shows that the optional arguments are positional.
			htDesc.Add ("fileopen","FILEOPEN (ConnectionName, FileName, cRead | cWrite | cRandom [,cAppend [,cASCII]])\r\n" +
				"Example: FileOpen (con1,\"Hello.txt\",cWrite,cAppend)\r\nExample: FileOpen (con1,\"Hello.txt\",cRead,,cASCII)");
			htDesc.Add ("rgb","RGB (R, G, B)\r\nReturns the color value from the three components.");
			// The array is passed with empty parentheses, data(), and the optional Dimension picks
			// which dimension's length is returned.
			htDesc.Add ("arraylen","ARRAYLEN (Array [,Dimension])\r\nExample: ArrayLen (data())");
			htDesc.Add ("arraycopy","ARRAYCOPY (Source Array, Source Start, Count, Target Array, Target Start)\r\n" +
				"Copies part of the source array to the target array.\r\nExample: ArrayCopy (start(), 0, 100, target(), 0)");
			// ISNULL is described for values coming from external components, not for ordinary
			// variables.
			htDesc.Add ("isnull","ISNULL (Object)\r\nChecks whether the value returned from an " +
				"external component is null.\r\nExample: If IsNull (Node.Parent) = true Then ...");
			htDesc.Add ("sleep","SLEEP (Milliseconds)\r\nCauses the current thread to wait for the specified time.");
			// STRSPLIT's result is assigned to an array written with (), which is the same
			// notation ARRAYLEN and GETCONTROLS use.
			htDesc.Add ("strsplit","STRSPLIT (String, Separators)\r\nReturns the substrings as an array." +
				"\r\nExample: strs() = StrSplit (\"abc,def,ghf\",\",\")");
			htDesc.Add ("addtable","ADDTABLE (Form | Panel, Name, Left, Top, Width, Height)" +
				"\r\nExample: AddTable (\"Form1\",\"Table1\",20,30,100,100)");
			htDesc.Add ("controltype","CONTROLTYPE (Control Name)\r\nReturns the type of the specified control.");
			// GETCONTROLS returns an array of names. The example shows it receiving the children
			// of a form.
			htDesc.Add ("getcontrols","GETCONTROLS (Control Name)\r\nReturns the controls which belong to the specified " +
				"control.\r\nExample: names() = GetControls(\"Form1\")");
			htDesc.Add ("addimagebutton","ADDIMAGEBUTTON (Form | Panel, Name, Left, Top, Width, Height, Text)" +
				"\r\nExample: AddTable (\"Form1\",\"IB1\",20,30,100,30,\"Click!\")");
			htDesc.Add ("addnumupdown","ADDNUMUPDOWN (Form | Panel, Name, Left, Top, Width)" +
				"\r\nExample: AddTable (\"Form1\",\"Num1\",20,30,100)");
			// The sub name can be an expression built at run time. In the example, & appends i to
			// "SomeSub", so i = 2 calls SomeSub2.
			htDesc.Add ("callsub","CALLSUB(Sub Name [, Arguments])\r\n" +
				"Example: CallSub(\"SomeSub\" & i, arg1, arg2)");
			htDesc.Add ("getrgb","GETRGB (Color)\r\nExample: clr() = GetRGB(Form1.Color)");
			// ARRAY's two examples show that nesting parentheses creates a second dimension. Each
			// inner pair is one row, so points() gets three rows of two values.
			htDesc.Add ("array","ARRAY (Array Elements)\r\nExample(single dimension): list() = Array(10,20,33,21,32,23)" +
				"\r\nExample(two dimensions): points() = Array((10,20),(32,21),(12,80))");

			// Each member entry pairs a display label with a lower-case key. The label carries a
			// bracketed tag ([M], [I/O] or [O]) and, where the member takes arguments, "()". Every
			// entry whose label has "()" uses a key that is also present in htDesc.
			alButton.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alButton.Add (new SProperties ("Color [I/O]","color"));
			alButton.Add (new SProperties ("Dispose [M]","dispose"));
			alButton.Add (new SProperties ("Enabled [I/O]","enabled"));
			alButton.Add (new SProperties ("Focus [M]","focus"));
			alButton.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alButton.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alButton.Add (new SProperties ("Height [I/O]","height"));
			alButton.Add (new SProperties ("Left [I/O]","left"));
			alButton.Add (new SProperties ("Name [O]","name"));
			alButton.Add (new SProperties ("Refresh [M]","refresh"));
			alButton.Add (new SProperties ("Text [I/O]","text"));
			alButton.Add (new SProperties ("Top [I/O]","top"));
			alButton.Add (new SProperties ("Visible [I/O]","visible"));
			alButton.Add (new SProperties ("Width [I/O]","width"));

			// The numeric up-down list repeats most of the shared control members and adds
			// Increment, Maximum, Minimum and Value. It has no Text, FontColor, FontSize or Height
			// entry.
			alNumUpDown.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alNumUpDown.Add (new SProperties ("Color [I/O]","color"));
			alNumUpDown.Add (new SProperties ("Dispose [M]","dispose"));
			alNumUpDown.Add (new SProperties ("Enabled [I/O]","enabled"));
			alNumUpDown.Add (new SProperties ("Focus [M]","focus"));
			alNumUpDown.Add (new SProperties ("Increment [I/O]","increment"));
			alNumUpDown.Add (new SProperties ("Left [I/O]","left"));
			alNumUpDown.Add (new SProperties ("Maximum [I/O]","maximum"));
			alNumUpDown.Add (new SProperties ("Minimum [I/O]","minimum"));
			alNumUpDown.Add (new SProperties ("Name [O]","name"));
			alNumUpDown.Add (new SProperties ("Refresh [M]","refresh"));
			alNumUpDown.Add (new SProperties ("Top [I/O]","top"));
			alNumUpDown.Add (new SProperties ("Value [I/O]","value"));
			alNumUpDown.Add (new SProperties ("Visible [I/O]","visible"));
			alNumUpDown.Add (new SProperties ("Width [I/O]","width"));

			// The date-time list, alDateTime, has no matching add... key in htDesc within this
			// method, but it is filled here like the others.
			alDateTime.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alDateTime.Add (new SProperties ("Color [I/O]","color"));
			alDateTime.Add (new SProperties ("DaysString [I/O]","daysstring"));
			alDateTime.Add (new SProperties ("Dispose [M]","dispose"));
			alDateTime.Add (new SProperties ("Enabled [I/O]","enabled"));
			alDateTime.Add (new SProperties ("FirstDay [I/O]","firstday"));
			alDateTime.Add (new SProperties ("Focus [M]","focus"));
			alDateTime.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alDateTime.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alDateTime.Add (new SProperties ("Format [I/O]","format"));
			alDateTime.Add (new SProperties ("Height [I/O]","height"));
			alDateTime.Add (new SProperties ("Left [I/O]","left"));
			alDateTime.Add (new SProperties ("Name [O]","name"));
			alDateTime.Add (new SProperties ("Refresh [M]","refresh"));
			alDateTime.Add (new SProperties ("TodayString [I/O]","todaystring"));
			alDateTime.Add (new SProperties ("Top [I/O]","top"));
			alDateTime.Add (new SProperties ("Value [I/O]","value"));
			alDateTime.Add (new SProperties ("Visible [I/O]","visible"));
			alDateTime.Add (new SProperties ("Width [I/O]","width"));

			// The menu list holds only four members (Checked, Enabled, Name, Text). There are no
			// geometry or method entries.
			alMenu.Add (new SProperties ("Checked [I/O]","checked"));
			alMenu.Add (new SProperties ("Enabled [I/O]","enabled"));
			alMenu.Add (new SProperties ("Name [O]","name"));
			alMenu.Add (new SProperties ("Text [I/O]","text"));

			// The text box list adds the caret and selection members (ScrollToCaret,
			// SelectionStart, SelectionLength) and MultiLine to the common control set. Unlike
			// most lists, it is not kept in strict alphabetical order.
			alTextBox.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alTextBox.Add (new SProperties ("Color [I/O]","color"));
			alTextBox.Add (new SProperties ("Dispose [M]","dispose"));
			alTextBox.Add (new SProperties ("Enabled [I/O]","enabled"));
			alTextBox.Add (new SProperties ("Focus [M]","focus"));
			alTextBox.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alTextBox.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alTextBox.Add (new SProperties ("IgnoreKey [M]","ignorekey"));
			alTextBox.Add (new SProperties ("Height [I/O]","height"));
			alTextBox.Add (new SProperties ("Left [I/O]","left"));
			alTextBox.Add (new SProperties ("MultiLine [I/O]","multiline"));
			alTextBox.Add (new SProperties ("Name [O]","name"));
			alTextBox.Add (new SProperties ("Refresh [M]","refresh"));
			alTextBox.Add (new SProperties ("ScrollToCaret [M]","scrolltocaret"));
			alTextBox.Add (new SProperties ("SelectionStart [I/O]","selectionstart"));
			alTextBox.Add (new SProperties ("SelectionLength [I/O]","selectionlength"));
			alTextBox.Add (new SProperties ("Text [I/O]","text"));
			alTextBox.Add (new SProperties ("Top [I/O]","top"));
			alTextBox.Add (new SProperties ("Visible [I/O]","visible"));
			alTextBox.Add (new SProperties ("Width [I/O]","width"));

			// The combo list adds the item-collection members (Add, Clear, Count, Insert, Item,
			// Remove, RemoveAt, SelectedIndex). Their keys are the shared ones added to htDesc
			// earlier.
			alCombo.Add (new SProperties ("Add() [M]","add"));
			alCombo.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alCombo.Add (new SProperties ("Clear [M]","clear"));
			alCombo.Add (new SProperties ("Color [I/O]","color"));
			alCombo.Add (new SProperties ("Count [O]","count"));
			alCombo.Add (new SProperties ("Dispose [M]","dispose"));
			alCombo.Add (new SProperties ("Enabled [I/O]","enabled"));
			alCombo.Add (new SProperties ("Focus [M]","focus"));
			alCombo.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alCombo.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alCombo.Add (new SProperties ("Height [I/O]","height"));
			alCombo.Add (new SProperties ("Insert() [M]","insert"));
			alCombo.Add (new SProperties ("Item() [I/O]","item"));
			alCombo.Add (new SProperties ("Left [I/O]","left"));
			alCombo.Add (new SProperties ("Name [O]","name"));
			alCombo.Add (new SProperties ("Refresh [M]","refresh"));
			alCombo.Add (new SProperties ("Remove() [M]","remove"));
			alCombo.Add (new SProperties ("RemoveAt() [M]","removeat"));
			alCombo.Add (new SProperties ("SelectedIndex [I/O]","selectedindex"));
			alCombo.Add (new SProperties ("Top [I/O]","top"));
			alCombo.Add (new SProperties ("Visible [I/O]","visible"));
			alCombo.Add (new SProperties ("Width [I/O]","width"));

			// The form list holds the drawing methods, both the normal and the fore-layer
			// variants. Height and Width are tagged [O] here, while the control lists tag them
			// [I/O].
			alForm.Add (new SProperties ("CancelClose [M]","cancelclose"));
			alForm.Add (new SProperties ("Circle() [M]","circle"));
			alForm.Add (new SProperties ("Color [I/O]","color"));
			alForm.Add (new SProperties ("Close [M]","close"));
			alForm.Add (new SProperties ("DrawImage() [M]","drawimage"));
			alForm.Add (new SProperties ("DrawString() [M]","drawstring"));
			alForm.Add (new SProperties ("Enabled [I/O]","enabled"));
			alForm.Add (new SProperties ("FCircle() [M]","fcircle"));
			alForm.Add (new SProperties ("FDrawImage() [M]","fdrawimage"));
			alForm.Add (new SProperties ("FDrawString() [M]","fdrawstring"));
			alForm.Add (new SProperties ("FErase() [M]","ferase"));
			alForm.Add (new SProperties ("FGetPixel() [M]","fgetpixel"));
			alForm.Add (new SProperties ("FLine() [M]","fline"));
			alForm.Add (new SProperties ("Focus [M]","focus"));
			alForm.Add (new SProperties ("ForeLayer [I/O]","forelayer"));
			alForm.Add (new SProperties ("FPolygon() [M]","fpolygon"));
			alForm.Add (new SProperties ("GetPixel() [M]","getpixel"));
			alForm.Add (new SProperties ("Height [O]","height"));
			alForm.Add (new SProperties ("Image [I/O]","image"));
			alForm.Add (new SProperties ("Line() [M]","line"));
			alForm.Add (new SProperties ("LoadPicture() [M]","loadpicture"));
			alForm.Add (new SProperties ("Name [O]","name"));
			alForm.Add (new SProperties ("Polygon() [M]","polygon"));
			alForm.Add (new SProperties ("Refresh [M]","refresh"));
			alForm.Add (new SProperties ("Show [M]","show"));
			alForm.Add (new SProperties ("Text [I/O]","text"));
			alForm.Add (new SProperties ("Width [O]","width"));

			// The radio button list adds Checked to the common control set. Refresh appears before
			// Left, so the order is not alphabetical here.
			alRadioBtn.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alRadioBtn.Add (new SProperties ("Checked [I/O]","checked"));
			alRadioBtn.Add (new SProperties ("Color [I/O]","color"));
			alRadioBtn.Add (new SProperties ("Dispose [M]","dispose"));
			alRadioBtn.Add (new SProperties ("Enabled [I/O]","enabled"));
			alRadioBtn.Add (new SProperties ("Focus [M]","focus"));
			alRadioBtn.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alRadioBtn.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alRadioBtn.Add (new SProperties ("Height [I/O]","height"));
			alRadioBtn.Add (new SProperties ("Refresh [M]","refresh"));
			alRadioBtn.Add (new SProperties ("Left [I/O]","left"));
			alRadioBtn.Add (new SProperties ("Name [O]","name"));
			alRadioBtn.Add (new SProperties ("Text [I/O]","text"));
			alRadioBtn.Add (new SProperties ("Top [I/O]","top"));
			alRadioBtn.Add (new SProperties ("Visible [I/O]","visible"));
			alRadioBtn.Add (new SProperties ("Width [I/O]","width"));

			// The image list, alImage, adds Image, Mode and LoadPicture to the common control set.
			alImage.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alImage.Add (new SProperties ("Color [I/O]","color"));
			alImage.Add (new SProperties ("Dispose [M]","dispose"));
			alImage.Add (new SProperties ("Enabled [I/O]","enabled"));
			alImage.Add (new SProperties ("Focus [M]","focus"));
			alImage.Add (new SProperties ("Height [I/O]","height"));
			alImage.Add (new SProperties ("Image [I/O]","image"));
			alImage.Add (new SProperties ("Left [I/O]","left"));
			alImage.Add (new SProperties ("LoadPicture() [M]","loadpicture"));
			alImage.Add (new SProperties ("Mode [I/O]","mode"));
			alImage.Add (new SProperties ("Name [O]","name"));
			alImage.Add (new SProperties ("Refresh [M]","refresh"));
			alImage.Add (new SProperties ("Top [I/O]","top"));
			alImage.Add (new SProperties ("Visible [I/O]","visible"));
			alImage.Add (new SProperties ("Width [I/O]","width"));

			// The timer list has only two entries, matching the name-only ADDTIMER signature.
			alTimer.Add (new SProperties ("Enabled [I/O]","enabled"));
			alTimer.Add (new SProperties ("Interval [I/O]","interval"));

			// The open-dialog list has three entries. File is what FILENAME's help example reads
			// from.
			alOpenDialog.Add (new SProperties ("File [I/O]","file"));
			alOpenDialog.Add (new SProperties ("Filter [I/O]","filter"));
			alOpenDialog.Add (new SProperties ("Show [M]","show"));

			// The array-list members have no geometry entries. Remove carries no "()" in its
			// label, yet its key remove is still an htDesc key.
			alArrayList.Add (new SProperties ("Add() [M]","add"));
			alArrayList.Add (new SProperties ("Clear [M]","clear"));
			alArrayList.Add (new SProperties ("Count [O]","count"));
			alArrayList.Add (new SProperties ("IndexOf() [M]","indexof"));
			alArrayList.Add (new SProperties ("Insert() [M]","insert"));
			alArrayList.Add (new SProperties ("Item() [I/O]","item"));
			alArrayList.Add (new SProperties ("Remove [M]","remove"));
			alArrayList.Add (new SProperties ("RemoveAt() [M]","removeat"));
			alArrayList.Add (new SProperties ("Reverse [M]","reverse"));
			alArrayList.Add (new SProperties ("Sort() [M]","sort"));

			// The image button list combines the button members with Image, Mode and Transparent.
			alImageButton.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alImageButton.Add (new SProperties ("Color [I/O]","color"));
			alImageButton.Add (new SProperties ("Dispose [M]","dispose"));
			alImageButton.Add (new SProperties ("Enabled [I/O]","enabled"));
			alImageButton.Add (new SProperties ("Focus [M]","focus"));
			alImageButton.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alImageButton.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alImageButton.Add (new SProperties ("Height [I/O]","height"));
			alImageButton.Add (new SProperties ("Image [I/O]","image"));
			alImageButton.Add (new SProperties ("Left [I/O]","left"));
			alImageButton.Add (new SProperties ("Mode [I/O]","mode"));
			alImageButton.Add (new SProperties ("Name [O]","name"));
			alImageButton.Add (new SProperties ("Refresh [M]","refresh"));
			alImageButton.Add (new SProperties ("Text [I/O]","text"));
			alImageButton.Add (new SProperties ("Top [I/O]","top"));
			alImageButton.Add (new SProperties ("Transparent [I/O]","transparent"));
			alImageButton.Add (new SProperties ("Visible [I/O]","visible"));
			alImageButton.Add (new SProperties ("Width [I/O]","width"));

			// The image-list members use index-taking keys (item, pixel-style, width, height) that
			// match the generic htDesc entries. Height() and Width() carry "()" because they take
			// an index.
			alImageList.Add (new SProperties ("Add() [M]","add"));
			alImageList.Add (new SProperties ("Clear [M]","clear"));
			alImageList.Add (new SProperties ("Count [O]","count"));
			alImageList.Add (new SProperties ("Height() [O]","height"));
			alImageList.Add (new SProperties ("Insert() [M]","insert"));
			alImageList.Add (new SProperties ("Item() [I/O]","item"));
			alImageList.Add (new SProperties ("Pixel() [M]","width"));
			alImageList.Add (new SProperties ("RemoveAt() [M]","removeat"));
			alImageList.Add (new SProperties ("Width() [O]","width"));

			// The table list is the longest. Its method entries point at the table keys added to
			// htDesc above, and RowCount, ColCount, SelectedRow and SelectedCol are tagged [O].
			alTable.Add (new SProperties ("AddCol() [M]","addcol"));
			alTable.Add (new SProperties ("AddRow() [M]","addrow"));
			alTable.Add (new SProperties ("BringToFront [M]","bringtofront"));
			alTable.Add (new SProperties ("CaseSensitive [I/O]","casesensitive"));
			alTable.Add (new SProperties ("Cell() [I/O]","cell"));
			alTable.Add (new SProperties ("Clear [M]","clear"));
			alTable.Add (new SProperties ("ColCount [O]","colcount"));
			alTable.Add (new SProperties ("ColName() [O]","colname"));
			alTable.Add (new SProperties ("ColNumber() [O]","colnumber"));
			alTable.Add (new SProperties ("Color [I/O]","color"));
			alTable.Add (new SProperties ("ColWidth() [I/O]","colwidth"));
			alTable.Add (new SProperties ("Dispose [M]","dispose"));
			alTable.Add (new SProperties ("Enabled [I/O]","enabled"));
			alTable.Add (new SProperties ("Filter() [M]","filter"));
			alTable.Add (new SProperties ("Focus [M]","focus"));
			alTable.Add (new SProperties ("FontColor [I/O]","fontcolor"));
			alTable.Add (new SProperties ("FontSize [I/O]","fontsize"));
			alTable.Add (new SProperties ("HeaderColor [I/O]","headercolor"));
			alTable.Add (new SProperties ("HeaderFontColor [I/O]","headerfontcolor"));
			alTable.Add (new SProperties ("HeaderVisible [I/O]","headervisible"));
			alTable.Add (new SProperties ("Height [I/O]","height"));
			alTable.Add (new SProperties ("Left [I/O]","left"));
			alTable.Add (new SProperties ("LinesColor [I/O]","linescolor"));
			alTable.Add (new SProperties ("LoadCSV() [M]","loadcsv"));
			alTable.Add (new SProperties ("LoadXML() [M]","loadxml"));
			alTable.Add (new SProperties ("Name [O]","name"));
			alTable.Add (new SProperties ("Refresh [M]","refresh"));
			alTable.Add (new SProperties ("RemoveCol() [M]","removecol"));
			alTable.Add (new SProperties ("RemoveRow() [M]","removerow"));
			alTable.Add (new SProperties ("RowCount [O]","rowcount"));
			alTable.Add (new SProperties ("SaveCSV() [M]","savecsv"));
			alTable.Add (new SProperties ("SaveXML() [M]","savexml"));
			alTable.Add (new SProperties ("SelectCell() [M]","selectcell"));
			alTable.Add (new SProperties ("SelectedCol [O]","selectedcol"));
			alTable.Add (new SProperties ("SelectedRow [O]","selectedrow"));
			alTable.Add (new SProperties ("TableSort() [M]","tablesort"));
			alTable.Add (new SProperties ("Top [I/O]","top"));
			alTable.Add (new SProperties ("Visible [I/O]","visible"));
			alTable.Add (new SProperties ("Width [I/O]","width"));

		}
	}
}
