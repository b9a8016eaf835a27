/*
 * Reads a designer text and builds its controls, and parses single control argument strings.
 * BuildDesigner finds each "\nadd<type>(" marker and maps the type word to a number through a
 * local table. It then passes the text between "(" and ")@" to the matching ShortAdd handler on
 * the CRunner given to the constructor. Each static ...GetProperties method splits one
 * comma-separated argument string into out values in a fixed field order. Names get
 * CRunner.currentModule prepended, numbers are parsed with CRunner.cul, and quoted fields are cut
 * between double quotes. Each color is a three-part slice handed whole to
 * CRunner.getColorFromString, and the parsers keep no state of their own.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Dbasic
{
	public class CBuildDesigner
	{
		/// <summary>
		/// Runner whose per-type handlers BuildDesigner calls. The static parsers cannot use this
		/// field, so CRunner.currentModule, CRunner.cul and CRunner.getColorFromString there
		/// resolve to static members of the CRunner type.
		/// </summary>
		private CRunner CRunner;
		/// <summary>
		/// The type-word table of frmDesign.BuildDesigner, built once on its first use.
		/// </summary>
		public static Hashtable htConType;
		public CBuildDesigner(CRunner CRunner)
		{
			this.CRunner = CRunner;
		}
		
		/// <summary>
		/// Scans s for lines of the form "add&lt;type&gt;(&lt;args&gt;)@" and forwards &lt;args&gt;
		/// to the handler for &lt;type&gt;. Only the marker positions and the offsets in the switch
		/// decide what is cut out; the arguments themselves are not inspected here.
		/// </summary>
		public void BuildDesigner(string s)
		{
			// The table is rebuilt on every call. Keys are lowercase and Hashtable lookup is
			// case-sensitive, so "addButton(" would not match "button" and would be skipped.
			Hashtable formControlType = new Hashtable(40, 0.5f);
			formControlType.Add("form", 0);
			formControlType.Add("panel", 1);
			formControlType.Add("menuitem", 2);
			formControlType.Add("button", 3);
			formControlType.Add("textbox", 4);
			formControlType.Add("combo", 5);
			formControlType.Add("listbox", 6);
			formControlType.Add("radiobtn", 7);
			formControlType.Add("checkbox", 8);
			formControlType.Add("image", 9);
			formControlType.Add("label", 10);
			formControlType.Add("timer", 11);
			
			formControlType.Add("opendialog", 12);
			formControlType.Add("savedialog", 13);
			formControlType.Add("datetime", 14);
			formControlType.Add("num", 15);
			formControlType.Add("imagelist", 16);
			formControlType.Add("arraylist", 17);
			formControlType.Add("imagebutton", 18);
			formControlType.Add("table", 19);
			
			
			// n is the position of the current "\nadd"; n1 is first reused for the "(" position
			// and then for the ")@" position.
			int n = 0, n1;
			// Each search starts 12 characters past the previous match, and the first search
			// starts at index 12. A marker therefore only counts if it lies at least that far from
			// the start or from the previous marker.
			while ((n = s.IndexOf("\nadd", n + 12)) != -1)
			{
				n1 = s.IndexOf("(", n + 1);
				// The type word sits between "\nadd" and the first "(". For
				// "\naddbutton(F,B,...)@", n+4 is the "b", n1 is the "(", and type is "button".
				string type = s.Substring(n + 4, n1 - n - 4);
				// The argument text ends at the first ")@" found 12 or more characters after the
				// marker, so a ")" inside the arguments does not end them unless "@" follows it.
				n1 = s.IndexOf(")@", n + 12);
				object controlType = formControlType[type];
				// An unknown type word is skipped. continue re-evaluates the while condition, so
				// scanning resumes after this marker.
				if (controlType == null)
					continue;
				// Each case starts its substring at n + 5 + the length of its type word: 4 for
				// "\nadd" and 1 for "(". For example, "form" gives 9 and "imagebutton" gives 16.
				// Renaming a key means changing its offset too, or the arguments will gain or lose
				// leading characters.
				switch ((int) controlType)
				{
					case 0:
						CRunner.Cform.ShortAdd(s.Substring(n + 9, n1 - n - 9));
						break;
					case 1:
						CRunner.CPanel.ShortAdd(s.Substring(n + 10, n1 - n - 10));
						break;
					case 2:
						CRunner.CMenu.ShortAdd(s.Substring(n + 13, n1 - n - 13));
						break;
					case 3:
						CRunner.Cbutton.ShortAdd(s.Substring(n + 11, n1 - n - 11));
						break;
					case 4:
						CRunner.CtextBox.ShortAdd(s.Substring(n + 12, n1 - n - 12));
						break;
					case 5:
						CRunner.CCombo.ShortAdd(s.Substring(n + 10, n1 - n - 10));
						break;
					case 6:
						CRunner.CListBox.ShortAdd(s.Substring(n + 12, n1 - n - 12));
						break;
					case 7:
						CRunner.CRadioBtn.ShortAdd(s.Substring(n + 13, n1 - n - 13));
						break;
					case 8:
						CRunner.CCheckBox.ShortAdd(s.Substring(n + 13, n1 - n - 13));
						break;
					case 9:
						CRunner.CImage.ShortAdd(s.Substring(n + 10, n1 - n - 10));
						break;
					case 10:
						CRunner.CLabel.ShortAdd(s.Substring(n + 10, n1 - n - 10));
						break;
					case 11:
						CRunner.CTimer.ShortAdd(s.Substring(n + 10, n1 - n - 10));
						break;
					case 12:
						CRunner.COpenDialog.ShortAdd(s.Substring(n + 15, n1 - n - 15));
						break;
					case 13:
						CRunner.CSaveDialog.ShortAdd(s.Substring(n + 15, n1 - n - 15));
						break;
					case 14:
						CRunner.CDateTime.ShortAdd(s.Substring(n + 13, n1 - n - 13));
						break;
					case 15:
						// "num" is three letters, hence the offset of 8: 4 for "\nadd", 3 for the
						// word and 1 for "(".
						CRunner.CNumUpDown.ShortAdd(s.Substring(n + 8, n1 - n - 8));
						break;
					case 16:
						CRunner.CImageList.ShortAdd(s.Substring(n + 14, n1 - n - 14));
						break;
					case 17:
						CRunner.CArrayList.ShortAdd(s.Substring(n + 14, n1 - n - 14));
						break;
					case 18:
						CRunner.CImageButton.ShortAdd(s.Substring(n + 16, n1 - n - 16));
						break;
					case 19:
						CRunner.CTable.ShortAdd(s.Substring(n + 10, n1 - n - 10));
						break;
				}
			}
		}
		
		/// <summary>
		/// Parses "Frm,Name,Left,Top,Width,Height". A missing comma makes IndexOf return -1 and
		/// Substring throw, and a non-numeric field makes int.Parse throw, so nothing is returned
		/// partly filled.
		/// </summary>
		public static void ArrayListGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height)
		{
			int i;
			
			// n and i leapfrog: each holds the comma that ends one field, and the other is then
			// searched from just past it. Both FrmName and Name get the module prefix concatenated
			// with no separator.
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1), CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			// The last field has no trailing comma, so it runs to the end of the string.
			Height = int.Parse(s.Substring(n + 1, s.Length - 1 - n), CRunner.cul);
		}
		
		/// <summary>
		/// Layout: Frm,Name,Left,Top,Width,Height,"Text",back color (3 parts),fore color (3
		/// parts),Enabled,Visible,FontSize. For example,
		/// F,B,10,20,80,25,"OK",1,2,3,4,5,6,True,False,9 yields Text OK, the colors from "1,2,3"
		/// and "4,5,6", Enabled true, Visible false and FontSize 9.
		/// </summary>
		public static void ButtonGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			// The text starts at i+2, skipping the comma and the opening quote, and ends at the
			// next quote. There is no escaping, so the text itself cannot contain a double quote.
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			// Starting at n+2, past the closing quote and its comma, the third comma found closes
			// the back color. The slice handed to getColorFromString therefore keeps its two inner
			// commas.
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			// bool.Parse accepts only True or False, ignoring case and surrounding white space;
			// anything else throws.
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			// FontSize goes through the same format provider as the integers, so its decimal
			// separator follows CRunner.cul.
			FontSize = float.Parse(s.Substring(n + 1, s.Length - 1 - n), CRunner.cul);
		}

		/// <summary>
		/// Same layout as ButtonGetProperties, with a Checked flag between Visible and FontSize.
		/// </summary>
		public static void CheckBoxGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out bool myChecked, out float FontSize)
		{
			int i;

			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n + 2, i - n - 2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n - i - 1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n + 1, i - n - 1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			i = s.IndexOf(",", n + 1);
			// Checked has to come before FontSize, because FontSize takes everything after this
			// comma.
			myChecked = bool.Parse(s.Substring(n + 1, i - n - 1));
			FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);
		}
		
		/// <summary>
		/// Same layout as ButtonGetProperties, but an item count followed by that many quoted items
		/// sits between Visible and FontSize, as in ...,True,True,2,"a","b",9.
		/// </summary>
		public static void ComboGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out string[] items, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			
			// The count field decides how many quoted items are read. Fewer items than counted
			// makes the quote search fail and Substring throw.
			i = s.IndexOf(",", n + 1);
			int x = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			items = new string[x];
			if (x > 0)
			{
				// Each item is the text between the next pair of quotes. The commas between items
				// are skipped by the quote search, and an item cannot contain a quote.
				for(int j = 0; j <= x - 1; j++)
				{
					n = s.IndexOf("\"", i + 1);
					i = s.IndexOf("\"", n + 1);
					items[j] = s.Substring(n + 1, i - n - 1);
				}
			}
			else
                i--;

			// After items, i is the last closing quote, so i+2 skips the quote and comma. With a
			// count of 0, the earlier i-- moves i back one from the count's comma, so i+2 lands
			// just after that comma. In both cases FontSize runs to the end of the string.
			FontSize = float.Parse(s.Substring(i + 2, s.Length - 2 - i), CRunner.cul);
		}

		/// <summary>
		/// Same field order and parsing as ButtonGetProperties. Text is returned as the raw quoted
		/// string, not parsed as a date.
		/// </summary>
		public static void DateTimeGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			FontSize = float.Parse(s.Substring(n + 1, s.Length - 1 - n), CRunner.cul);
		}
		
		/// <summary>
		/// Layout: Name,"Text","PicFile",back color. The form has no parent name, and only Name
		/// gets the module prefix.
		/// </summary>
		public static void FormGetProperties(string s, out string Name, out string Text, out string PicFile, out Color BackColor)
		{
			int i = s.IndexOf(",");
			Name = CRunner.currentModule + s.Substring(0, i);
			int n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			// n+3 skips the closing quote, the comma and the next opening quote, as in
			// "Title","pic",..., so PicFile is the text between the second pair of quotes.
			i = s.IndexOf("\"", n + 3);
			PicFile = s.Substring(n + 3, i - n - 3);
			// The color is everything after the quote and comma that follow PicFile; all three of
			// its parts run to the end of the string.
			BackColor = CRunner.getColorFromString(s.Substring(i + 2, s.Length - i - 2));
		}

		/// <summary>
		/// Layout: Frm,Name,Left,Top,Width,Height,"mode","pic",back color (3
		/// parts),Enabled,Visible. There is no text, fore color or font size.
		/// </summary>
		public static void ImageGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string imageMode, out string picFile,
			out Color BackColor, out bool myEnabled, out bool myVisible)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			imageMode = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf("\"", n + 3);
			picFile = s.Substring(n + 3, i - n - 3);
			// i is the quote closing the picture file, so the color starts at i+2, after that
			// quote and its comma, and ends at the third comma.
			n = s.IndexOf(",", i + 2);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			BackColor = CRunner.getColorFromString(s.Substring(i+2, n-i-2));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			myVisible = bool.Parse(s.Substring(i + 1, s.Length - 1 - i));
		}

		/// <summary>
		/// Layout: Frm,Name,Left,Top,Width,Height,"Text",back color (3 parts),fore color (3
		/// parts),"mode","pic",Transparent,Enabled,Visible,FontSize.
		/// </summary>
		public static void ImageButtonGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out string ImageMode, out string picFile, out bool transparent, out bool myEnabled, out bool myVisible,
			out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			// n is the comma after the fore color, so n+1 is the opening quote of the mode and the
			// mode text starts at n+2.
			i = s.IndexOf("\"", n + 2);
			ImageMode = s.Substring(n + 2, i - n - 2);
			n = s.IndexOf("\"", i + 3);
			picFile = s.Substring(i + 3, n - i - 3);
			// n is the quote closing the picture file, so Transparent starts at n+2, after the
			// quote and comma.
			i = s.IndexOf(",", n + 2);
			transparent = bool.Parse(s.Substring(n + 2, i - n - 2));
			n = s.IndexOf(",", i + 1);
			myEnabled = bool.Parse(s.Substring(i+1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myVisible = bool.Parse(s.Substring(n + 1, i - n - 1));
			FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);
		}

		/// <summary>
		/// Layout: Frm,Name,Left,Top,Width,Height, optionally followed by a count and that many
		/// quoted image names with no spaces, as in ...,40,2,"a","b".
		/// </summary>
		public static void ImageListGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string[] Images)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			// With no comma after Width's successor, Height is the last field and the list is
			// empty.
			if (i == -1)
			{
				Height = int.Parse(s.Substring(n + 1, s.Length - 1 - n), CRunner.cul);
				Images = new string[0];
			}
			else
			{
				Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
				n = s.IndexOf(",", i + 1);
				int x = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
				Images = new string[x];
				// n moves from the comma after the count onto the opening quote of the first name.
				n++;
				for(int j = 0; j < x; j++)
				{
					// n is always on an opening quote, so the next quote after n+1 closes the
					// name.
					i = s.IndexOf("\"", n + 1);
					Images[j] = s.Substring(n + 1, i - n - 1);
					// i+2 skips the closing quote and the comma, landing on the next opening
					// quote. A space after a comma would shift every later name by one character.
					n = i + 2;
				}
			}
		}

		/// <summary>
		/// Same field order and parsing as ButtonGetProperties.
		/// </summary>
		public static void LabelGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			FontSize = float.Parse(s.Substring(n + 1, s.Length - 1 - n), CRunner.cul);
		}

		/// <summary>
		/// Same layout and item-count handling as ComboGetProperties.
		/// </summary>
		public static void ListBoxGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out string[] items, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			
			i = s.IndexOf(",", n + 1);
			int x = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			items = new string[x];
			if (x > 0)
			{
				for(int j = 0; j <= x - 1; j++)
				{
					n = s.IndexOf("\"", i + 1);
					i = s.IndexOf("\"", n + 1);
					items[j] = s.Substring(n + 1, i - n - 1);
				}
			}
			else
                i--;

			FontSize = float.Parse(s.Substring(i + 2, s.Length - 2 - i), CRunner.cul);
		}

		/// <summary>
		/// Layout: Parent,Name,"Text",Enabled,Checked. The first field names the parent and gets
		/// the module prefix like Name, and there is no position or size.
		/// </summary>
		public static void MenuGetProperties(string s, out string parent, out string Name, out string Text, out bool myEnabled, out bool myChecked)
		{
			int i;

			int n = s.IndexOf(",");
			parent = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			// n is the closing quote of the text, so Enabled starts at n+2, after the quote and
			// comma.
			myEnabled = bool.Parse(s.Substring(n + 2, i - n - 2));
			myChecked = bool.Parse(s.Substring(i + 1, s.Length - 1 - i));
		}
		
		/// <summary>
		/// Layout: Frm,Name,Left,Top,Width,Value,Maximum,back color (3 parts),Enabled,Visible.
		/// There is no Height, so the field after Width is Value.
		/// </summary>
		public static void NumUpDownGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Value, out int Maximum, out Color BackColor, out bool myEnabled, out bool myVisible)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i+1, n-i-1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i-n-1), CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i+1, n-i-1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Value = int.Parse(s.Substring(n+1, i-n-1), CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Maximum = int.Parse(s.Substring(i+1, n-i-1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			// n is the comma after Maximum; the color runs from the next character to the third
			// comma after it.
			BackColor = CRunner.getColorFromString(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myEnabled = bool.Parse(s.Substring(i+1, n-i-1));
			myVisible = bool.Parse(s.Substring(n + 1, s.Length - 1 - n));
		}

		/// <summary>
		/// Layout: Frm,Name,Left,Top,Filter.
		/// </summary>
		public static void OpenDialogGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out string Filter)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			// Filter is everything after Top's comma, taken raw, so it may contain commas or
			// quotes that are kept as they are.
			Filter = s.Substring(i + 1, s.Length - i - 1);
		}

		/// <summary>
		/// Layout: Frm,Name,Left,Top,Width,Height,back color (3 parts),Enabled,Visible, with no
		/// text, fore color or font size.
		/// </summary>
		public static void PanelGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out Color BackColor, out bool myEnabled, out bool myVisible)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			// i is the comma after Height, so the color is the next three comma-separated parts.
			BackColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			myVisible = bool.Parse(s.Substring(i + 1, s.Length - 1 - i));
		}

		/// <summary>
		/// Same layout as CheckBoxGetProperties: a Checked flag between Visible and FontSize.
		/// </summary>
		public static void RadioBtnGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out bool myChecked, out float FontSize)
		{
			int i;

			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n + 2, i - n - 2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n - i - 1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n + 1, i - n - 1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			i = s.IndexOf(",", n + 1);
			myChecked = bool.Parse(s.Substring(n + 1, i - n - 1));
			FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);
		}

		/// <summary>
		/// Same layout as OpenDialogGetProperties; Filter is the raw rest of the string.
		/// </summary>
		public static void SaveDialogGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out string Filter)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			Filter = s.Substring(i + 1, s.Length - i - 1);
		}
		
		/// <summary>
		/// Same layout as ButtonGetProperties, with a MultiLine flag between Visible and FontSize.
		/// </summary>
		public static void TextBoxGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out bool MultiLine, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			
			i = s.IndexOf(",", n + 1);
			// MultiLine must precede FontSize, which takes everything after the following comma.
			MultiLine = bool.Parse(s.Substring(n + 1, i - n - 1));
			FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);
		}

		/// <summary>
		/// Same field order and parsing as ButtonGetProperties.
		/// </summary>
		public static void TableGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out int Width, out int Height, out string Text,
			out Color BackColor, out Color ForeColor, out bool myEnabled, out bool myVisible, out float FontSize)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n+1, i - n - 1),CRunner.cul);
			n = s.IndexOf(",", i + 1);
			Width = int.Parse(s.Substring(i + 1, n - i - 1),CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Height = int.Parse(s.Substring(n + 1, i - n - 1),CRunner.cul);
			n = s.IndexOf("\"", i + 2);
			Text = s.Substring(i + 2, n - i - 2);
			i = s.IndexOf(",", n + 2);
			i = s.IndexOf(",", i + 1);
			i = s.IndexOf(",", i + 1);
			BackColor = CRunner.getColorFromString(s.Substring(n+2, i-n-2));
			n = s.IndexOf(",", i + 1);
			n = s.IndexOf(",", n + 1);
			n = s.IndexOf(",", n + 1);
			ForeColor = CRunner.getColorFromString(s.Substring(i + 1, n-i-1));
			i = s.IndexOf(",", n + 1);
			myEnabled = bool.Parse(s.Substring(n+1, i-n-1));
			n = s.IndexOf(",", i + 1);
			myVisible = bool.Parse(s.Substring(i + 1, n - i - 1));
			FontSize = float.Parse(s.Substring(n + 1, s.Length - 1 - n), CRunner.cul);
		}

		/// <summary>
		/// Layout: Frm,Name,Left,Top,Interval.
		/// </summary>
		public static void TimerGetProperties(string s, out string FrmName, out string Name,
			out int Left, out int Top, out string Interval)
		{
			int i;
			
			int n = s.IndexOf(",");
			FrmName = CRunner.currentModule + s.Substring(0, n);
			i = s.IndexOf(",", n + 1);
			Name = CRunner.currentModule + s.Substring(n + 1, i - n - 1);
			n = s.IndexOf(",", i + 1);
			Left = int.Parse(s.Substring(i + 1, n - i - 1), CRunner.cul);
			i = s.IndexOf(",", n + 1);
			Top = int.Parse(s.Substring(n + 1, i - n - 1), CRunner.cul);
			// Interval is returned as the raw remainder of the string, not parsed as a number, so
			// any conversion and its failure happen wherever the caller uses it.
			Interval = s.Substring(i + 1, s.Length - i - 1);
		}
	}
}
