/*
 * Lets a script create list boxes and read or change them, and also translates the same script
 * operations into C# source text. At run time, addCombo or ShortAdd builds a CEnhancedListBox,
 * registers it in CRunner.htControls under its lowercased name, adds it to its owner's Controls
 * and wires its handlers. Property later finds the list box by that name and advances the shared
 * Place cursor through the script words. Tzor and TzorProperty write matching C# declarations and
 * statements instead of acting on a live control. The selectionEvent flag on each list box is
 * turned off around script-driven removals and item replacements, so those changes do not start
 * the script's selectionchanged sub.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public class CListBox : CControls, ITzorControl
	{

		public CListBox(CRunner CRunner): base(CRunner)
		{}

		/// <summary>
		/// Reads the property word after the control name and skips the assignment word when
		/// assigning. Any name listed in htSharedProperties goes to CRunner.SharedProperties before
		/// the list-specific cases. Each case returns the Place just past the words it used, so the
		/// caller resumes there.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			Word w;
			string sProperty;
			RunReturn rr;
			int index;
			WrapControl wControl = (WrapControl) CRunner.htControls[name];
			CEnhancedListBox cTemp = (CEnhancedListBox) wControl.control;
			place.WordI++;
			w = CRunner.nextWord(true, ref place);
			sProperty = w.Value;
			if(assign)
			{
				//assign word
				place.WordI++;
			}
			if(CRunner.htSharedProperties.Contains(sProperty))
			{
				return CRunner.SharedProperties(cTemp, sProperty, ref place, assign, ref locals);
			}

			string propName = sProperty;
			switch(propName)
			{
					//Add accepts string
				case "add":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if(w.Value != "(")
					{
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					}
					// The second argument is true where the string result vString is read and
					// false where vDouble is read. After each expression, the next word (a closing
					// bracket or comma) is skipped.
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;
					cTemp.Items.Add(rr.vString);
					return new MethodReturn(place);
					//Insert accepts index, string
				case "insert":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if(w.Value != "(")
					{
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					}
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;
					// The number is truncated toward zero, so an index expression that gives 2.7
					// inserts at position 2.
					index = (int)rr.vDouble;
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;
					cTemp.Items.Insert(index, rr.vString);
					return new MethodReturn(place);
					//count readonly
				case "count":
					// The count comes back as text formatted with CRunner.cul, with 0.0 in the
					// numeric slot.
					return new MethodReturn(place, cTemp.Items.Count.ToString(CRunner.cul), 0.0);
					//removeat accepts index
				case "removeat":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if(w.Value != "(")
					{
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					}
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++;
					// Clearing the flag makes SelectedIndexChanged return at once, so removing the
					// selected entry does not run the script's selectionchanged sub; the flag is
					// set again right after.
					cTemp.selectionEvent = false;
					cTemp.Items.RemoveAt((int)rr.vDouble);
					cTemp.selectionEvent = true;
					return new MethodReturn(place);
					//remove accepts string
				case "remove":
					w = CRunner.GetWord(place.LineI, place.WordI);
					if(w.Value != "(")
					{
						CRunner.ThrowError("Missing \"(\".", place.LineI);
					}
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++;
					cTemp.selectionEvent = false;
					cTemp.Items.Remove(rr.vString);
					cTemp.selectionEvent = true;
					return new MethodReturn(place);
					//selectedindex
				case "selectedindex":
					// Assigning leaves selectionEvent on, so a change of index can start the
					// selectionchanged sub if one is wired. Reading with nothing selected yields
					// "-1".
					if(assign)
					{
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						cTemp.SelectedIndex = (int)rr.vDouble;
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place, cTemp.SelectedIndex.ToString(CRunner.cul), 0.0);
					}
					//clear all entries
				case "clear":
					cTemp.Items.Clear();
					return new MethodReturn(place);
					//one item at a time
					//Item (1)=
					//Item[1]=
				case "item":
					// In the assigning form, the index expression is evaluated first and then two
					// words are skipped before the value expression. The entry is replaced with
					// selectionEvent off, the same as removal.
					if(assign)
					{
						//next word is ( or [
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						index = (int)rr.vDouble;
						place.WordI++;
						//assign
						place.WordI++;
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						cTemp.selectionEvent = false;
						cTemp.Items[index] = rr.vString;
						cTemp.selectionEvent = true;
						return new MethodReturn(place);
					}
					else
					{
						// Reading skips the opening bracket itself, evaluates the index, skips the
						// closing bracket and returns the entry's ToString text.
						place.WordI++;
						rr = CRunner.RunCode(place, false, true, ref locals);
						place = rr.place;
						index = (int)rr.vDouble;
						place.WordI++;
						return new MethodReturn(place, cTemp.Items[index].ToString(), 0.0);
					}
			}
			// Names not handled above return a MethodReturn built with no arguments.
			return new MethodReturn();
		}

		/// <summary>
		/// Parses owner, name, x, y, width and height in that order, skipping one separator word
		/// between each. It then creates a visible black-on-white list box at that position and
		/// size.
		/// </summary>
		public MethodReturn addCombo(Place place, ref Locals locals)
		{
			CEnhancedListBox lbl;
			RunReturn rr;
			string sName, sOwner;
			int x, y, wide, high;
			Color clrFore = Color.Black;
			Color clrBack = Color.White;
			place.WordI++;
			Word w;
			w = CRunner.nextWord(false, ref place);
			// A word that is an Immediate keyword and already names a control is taken literally
			// as the owner. Anything else is evaluated as a string expression, so the owner name
			// can also be computed.
			if(((w.KeyWord & CConstants.Immediate) == CConstants.Immediate) && CRunner.htControls.Contains(w.Value.ToLower(CRunner.cul)))
			{
				sOwner = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			}
			else
			{
				rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				sOwner = rr.vString.ToLower(CRunner.cul);;
			}
			place.WordI++;			
			rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			sName = rr.vString.ToLower(CRunner.cul);
			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			x = (int)rr.vDouble;
			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			y = (int)rr.vDouble;
			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			wide = (int)rr.vDouble;
			place.WordI++;
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			high = (int)rr.vDouble;
			place.WordI++;
			lbl = new CEnhancedListBox();
			// Hashtable.Add throws if a control with this lowercased name already exists.
			// Registration happens before the owner lookup, and AddEvents comes last, so lbl.name
			// is set when the sub names are built.
			CRunner.htControls.Add(sName, new WrapControl(lbl, this));
			lbl.name = sName;
			lbl.Left = x;
			lbl.Top = y;
			lbl.Height = high;
			lbl.Width = wide;
			lbl.Text = "";
			lbl.BackColor = clrBack;
			lbl.ForeColor = clrFore; 
			lbl.Visible = true;
			Control c = (Control) ((WrapControl) CRunner.htControls[sOwner]).control;
			c.Controls.Add(lbl);
			AddEvents(lbl);
			return new MethodReturn(place);
		}

		/// <summary>
		/// Attaches a handler only when the script defines a sub named after the control plus
		/// _selectionchanged, _gotfocus or _lostfocus, so controls without such subs raise nothing
		/// into the script.
		/// </summary>
		private void AddEvents(CEnhancedListBox txt)
		{
			if(CRunner.htSubs.Contains(txt.name + "_selectionchanged"))
			{
				txt.SelectedIndexChanged+= new EventHandler(SelectedIndexChanged);
			}
			if(CRunner.htSubs.Contains(txt.name + "_gotfocus"))
			{
				txt.GotFocus+= new EventHandler(GotFocus);
			}
			if(CRunner.htSubs.Contains(txt.name + "_lostfocus"))
			{
				txt.LostFocus+= new EventHandler(LostFocus);
			}
		}
		
		/// <summary>
		/// Runs the control's selectionchanged sub with three arguments. sender holds the control
		/// name, and the parameter names read from the third and fourth words of the sub's starting
		/// line receive the selected index and the selected text.
		/// </summary>
		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			CEnhancedListBox c = (CEnhancedListBox) sender;
			if(!c.selectionEvent)
				return;
			Place place = (Place) CRunner.htSubs[c.name + "_selectionchanged"];
			Hashtable htArguements = new Hashtable();
			htArguements.Add("sender", c.name);
			htArguements.Add(((Word)((Line)CRunner.lines[place.LineI]).words[2]).Value, c.SelectedIndex.ToString(CRunner.cul));
			// With no selection, the index is -1 and the text is an empty string, because
			// SelectedItem is not read then.
			htArguements.Add(((Word)((Line)CRunner.lines[place.LineI]).words[3]).Value, (c.SelectedIndex >= 0 ? c.SelectedItem.ToString():""));
			CRunner.StartSub(place, htArguements);

		}
		private void GotFocus(object sender, EventArgs e)
		{
			CEnhancedListBox c = (CEnhancedListBox) sender;
			Place place = (Place) CRunner.htSubs[c.name + "_gotfocus"];
			Hashtable htArguements = new Hashtable();
			htArguements.Add("sender", c.name);
			CRunner.StartSub(place, htArguements);
		}
		private void LostFocus(object sender, EventArgs e)
		{
			CEnhancedListBox c = (CEnhancedListBox) sender;
			Place place = (Place) CRunner.htSubs[c.name + "_lostfocus"];
			Hashtable htArguements = new Hashtable();
			htArguements.Add("sender", c.name);
			CRunner.StartSub(place, htArguements);
		}
		//event that occurs during run time
		public override void AddRunTimeEvent(object sender, string eventName)
		{			
			CEnhancedListBox txt =(CEnhancedListBox) sender;
			// Wires a handler by event name after the control exists; names other than the three
			// listed are ignored.
			switch(eventName)
			{
				case "selectionchanged":
					txt.SelectedIndexChanged+= new EventHandler(SelectedIndexChanged);
					break;
				case "gotfocus":
					txt.GotFocus+= new EventHandler(GotFocus);
					break;
				case "lostfocus":
					txt.LostFocus+= new EventHandler(LostFocus);
					break;
			}
		}

		//TZOR

		public void ShortAdd(string s)
		{
			// Builds a list box from a designer description string, with every field coming from
			// CBuildDesigner.ListBoxGetProperties. The font keeps its face and style but takes the
			// designer size, and items are added in the order given.
			CEnhancedListBox lbl = new CEnhancedListBox();
			float iFontSize;
			int x, y, wide, high;
			string sName, sText;
			string[] items;
			bool enabled, visible;
			Color clrFore, clrBack;
			string owner;
			CBuildDesigner.ListBoxGetProperties(s, out owner, out sName, out x, out y, out wide, out high, out sText, out clrBack, out clrFore, out enabled, out visible, out items, out iFontSize);
			lbl.name = sName.ToLower(CRunner.cul);
			lbl.Left = x;
			lbl.Top = y;
			lbl.Width = wide;
			lbl.Height = high;
			lbl.Text = sText;
			lbl.BackColor = clrBack;
			lbl.ForeColor = clrFore; 
			lbl.Enabled = enabled;
			lbl.Visible = visible;
			lbl.Font = new Font(lbl.Font.Name, iFontSize, lbl.Font.Style);
			foreach(string s1 in items)
			{
				lbl.Items.Add(s1);
			}
			// Registered under the lowercased name before the owner is looked up and before
			// AddEvents runs.
			CRunner.htControls.Add(lbl.name, new WrapControl(lbl, this));
			Control c = (Control) ((WrapControl) CRunner.htControls[owner]).control;
			c.Controls.Add(lbl);
			AddEvents(lbl);
		}
		/// <summary>
		/// Appends a field declaration to global and construction statements to init, all as C#
		/// text. The generated variable name is sText, prefixed with an underscore and lowercased,
		/// and the control is added to the variable named by an underscore plus sName.
		/// </summary>
		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{//not all designer attributes are added

			#region Make sure needed code is added at the end of tzor.
			// htAddCode works as a set of source files to append once at the end of translation;
			// each entry's value stays null.
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedListBox.cs"))
			{
				CRunner.CMesharsher.htAddCode.Add("CEnhancedListBox.cs",null);
			}
			#endregion

			#region Get designer propeties in variables.
			float iFontSize;
			int x, y, wide, high;
			string sName, sText, sCaption;
			string[] items;
			bool enabled, visible;
			Color clrFore, clrBack;
			CBuildDesigner.ListBoxGetProperties(s, out sName, out sText, out x, out y, out wide, out high, out sCaption, out clrBack, out clrFore, out enabled, out visible, out items, out iFontSize);
			sText = "_" + sText.ToLower(CRunner.cul);
			#endregion

			#region other code
			// A placeholder with no control keeps the name resolvable while the script is
			// translated. Removing it first stops Hashtable.Add from throwing when the name is
			// already present.
			CRunner.htControls.Remove(sText);
			CRunner.htControls.Add(sText, new WrapControl(null, this));

			global.Append("CEnhancedListBox " + sText + " = null;\r\n");
			init.Append(sText + " = new CEnhancedListBox(this);\r\n");
			init.Append(sText + ".name = \"" + sText + "\";\r\n");
			init.Append(sText + ".Left = " + x.ToString(CRunner.cul) + ";\r\n");
			init.Append(sText + ".Top = " + y.ToString(CRunner.cul) + ";\r\n");
			init.Append(sText + ".Width = " + wide.ToString(CRunner.cul) + ";\r\n");
			init.Append(sText + ".Height = " + high.ToString(CRunner.cul) + ";\r\n");
			// Text and items are emitted as verbatim strings, so a double quote in them is doubled.
			init.Append(sText + ".Text = @\"" + EscapeVerbatim(sCaption) + "\";\r\n");
			// Colors are written as their packed ARGB integer and rebuilt with Color.FromArgb.
			init.Append(sText + ".BackColor = Color.FromArgb(" + clrBack.ToArgb().ToString(CRunner.cul) + ");\r\n");
			init.Append(sText + ".ForeColor = Color.FromArgb(" + clrFore.ToArgb().ToString(CRunner.cul) + ");\r\n");
			// bool.ToString gives True or False, so lowercasing turns it into the C# literals true
			// and false.
			init.Append(sText + ".Enabled = " + enabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			init.Append(sText + ".Visible = " + visible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			init.Append(sText + ".Font = new Font(" + sText + ".Font.Name,(float)" + iFontSize.ToString(CRunner.cul) + "," + sText + ".Font.Style);\r\n");
			foreach(string s2 in items)
			{
				init.Append(sText + ".Items.Add(@\"" + EscapeVerbatim(s2) + "\");\r\n");
			}
			init.Append("_" + sName + ".Controls.Add(" + sText + ");\r\n");
			init.Append("htControls.Add(\"" + sText + "\"," + sText + ");\r\n");
			// In the generated code, events are wired only after the control has been added to
			// htControls.
			init.Append(sText + ".AddEvents();\r\n");
			#endregion
		}
		/// <summary>
		/// Translates one property access into C# appended to data, following the same word layout
		/// as Property. rString says whether the surrounding expression needs a string, and no case
		/// appends a trailing semicolon, so the caller ends the statement.
		/// </summary>
		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			Word w;
			string sProperty;
			w = CRunner.nextWord(true, ref place);
			sProperty = w.Value;
			if(assign)
			{
				//assign word
				place.WordI++;
			}
			if(CRunner.htSharedProperties.Contains(sProperty))
			{
				CRunner.CMesharsher.SharedProperties(sProperty, data, ref place, rString, name, assign);
				return;
			}
			string propName = sProperty;
			switch(propName)
			{
				case "add":
					data.Append(name + ".Items.Add(");
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					data.Append(")");
					place.WordI++;
					break;
				case "insert":
					data.Append(name + ".Items.Insert((int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					data.Append("),");
					place.WordI++;
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					data.Append(")");
					place.WordI++;
					break;
				case "count":
					// In a numeric context the count is cast to double; in a string context it is
					// formatted with the generated program's cul.
					if(rString)
					{
						data.Append(name + ".Items.Count.ToString(cul)");
					}
					else
					{
						data.Append("(double)" + name + ".Items.Count");
					}
					break;
				case "removeat":
					// Three statements are emitted so the generated removal runs with
					// selectionEvent off, matching the run-time path.
					data.Append(name + ".selectionEvent = false;\r\n");
					data.Append(name + ".Items.RemoveAt((int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					place.WordI++;
					data.Append("));\r\n");
					data.Append(name + ".selectionEvent = true");
					break;
				case "remove":
					data.Append(name + ".selectionEvent = false;\r\n");
					data.Append(name + ".Items.Remove(");
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					place.WordI++;
					data.Append(");\r\n");
					data.Append(name + ".selectionEvent = true");
					break;
				case "clear":
					data.Append(name + ".Items.Clear()");
					break;
				case "item":
					if(assign)
					{
						data.Append(name + ".selectionEvent = false;\r\n");
						data.Append(name + ".Items[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")] = ");
						// Skips the two words between the index and the value, as Property does.
						place.WordI += 2;
						CRunner.CMesharsher.TzorCode(ref place, true, data, true);
						data.Append(";\r\n");
						data.Append(name + ".selectionEvent = true");
					}
					else
					{
						// In a numeric context the entry text is wrapped in Double.Parse with cul,
						// so an entry "3.5" yields 3.5 and non-numeric text throws FormatException
						// in the generated program.
						if(!rString)
							data.Append("Double.Parse(");
						place.WordI++;
						data.Append(name + ".Items[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")].ToString()");
						place.WordI++;
						if(!rString)
							data.Append(",cul)");
					}
					
					break;
				case "selectedindex":
					if(assign)
					{
						data.Append(name + ".SelectedIndex = (int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")");
					}
					else
					{
						if(!rString)
							data.Append("(double)");
						data.Append(name + ".SelectedIndex");
						if(rString)
							data.Append(".ToString(cul)");
					}
					break;
					
			}
		}
	}
}
