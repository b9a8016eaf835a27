/*
 * Implements the script language's combo box in two modes: running statements directly against a
 * live CEnhancedCombo, and writing equivalent C# source text. In the interpreted path, addCombo or
 * ShortAdd create the control, register it in CRunner.htControls under its lowercased name, attach
 * it to a parent already in that table, and hook events only for subs found in CRunner.htSubs.
 * Property then looks the control up by name to read or change its items and selection. Tzor and
 * TzorProperty instead append declarations, initialisation code and property expressions to
 * StringBuilders. Every method advances the shared Place cursor word by word, so each must consume
 * exactly the words of its syntax.
 */
namespace Dbasic.Controls
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;
	using Dbasic;
	using Dbasic.EnhancedControls;
	using Dbasic.Other;

	#endregion

	/// <summary>
	/// Script-facing combo box handler; the CRunner given to the constructor supplies the control
	/// table, subs, parser and culture used by every member.
	/// </summary>
	public class CCombo : global::Dbasic.Controls.CControls, global::Dbasic.Controls.ITzorControl
	{
		#region ShortMode
		public CCombo(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Steps the cursor to read the member name, and when assigning skips one more word before
		/// the value. Names in htSharedProperties are handed to CRunner.SharedProperties; the rest
		/// are matched below.
		/// </summary>
		protected override MethodReturn Property( string name, global::Dbasic.Place place, bool assign, ref Locals locals )
		{
			#region Locals
			// The name must already be registered with a CEnhancedCombo, otherwise the lookup or
			// the cast throws.
			CEnhancedCombo ctr = (CEnhancedCombo)((WrapControl)CRunner.htControls[name]).control;
			RunReturn rRuturn;
			string variable;
			#endregion

			place.WordI++;
			Word word = CRunner.nextWord(true, ref place); variable = word.Value;
			if (assign)
			{place.WordI++;}
			if (CRunner.htSharedProperties.Contains(variable))
			{return CRunner.SharedProperties(ctr, variable, ref place, assign, ref locals);}

			#region Properties
			switch (variable)
			{
				case "add":
					word = CRunner.GetWord(place.LineI, place.WordI);
					if (word.Value != "(")
					{CRunner.ThrowError("Missing \"(\".", place.LineI);}
					// RunCode with true is read back through vString and with false through
					// vDouble; taking back rRuturn.place leaves the cursor after the expression,
					// and the next increment steps over the following word.
					rRuturn = CRunner.RunCode(place, true, true, ref locals); place = rRuturn.place;
					place.WordI++;
					ctr.Items.Add(rRuturn.vString);
					return new MethodReturn(place);
				case "insert":
					word = CRunner.GetWord(place.LineI, place.WordI);
					if (word.Value != "(")
					{CRunner.ThrowError("Missing \"(\".", place.LineI);}
					rRuturn = CRunner.RunCode(place, false, true, ref locals); place = rRuturn.place;
					place.WordI++;
					// The index is truncated toward zero, e.g. 2.7 becomes 2; it is read before
					// the text, so the call form is insert(index, text).
					int index = (int)rRuturn.vDouble;
					rRuturn = CRunner.RunCode(place, true, true, ref locals); place = rRuturn.place;
					place.WordI++;
					ctr.Items.Insert(index, rRuturn.vString);
					return new MethodReturn(place);
				case "count":
					// Count comes back as text formatted with CRunner.cul.
					return new MethodReturn(place, ctr.Items.Count.ToString(CRunner.cul), 0);
				case "removeat":
					word = CRunner.GetWord(place.LineI, place.WordI);
					if (word.Value != "(")
					{CRunner.ThrowError("Missing \"(\".", place.LineI);}
					rRuturn = CRunner.RunCode(place, false, true, ref locals); place = rRuturn.place;
					place.WordI++;
					// An index outside 0..Count-1 makes RemoveAt throw
					// ArgumentOutOfRangeException.
					ctr.Items.RemoveAt((int)rRuturn.vDouble);
					return new MethodReturn(place);
				case "remove":
					word = CRunner.GetWord(place.LineI, place.WordI);
					if (word.Value != "(")
					{CRunner.ThrowError("Missing \"(\".", place.LineI);}
					rRuturn = CRunner.RunCode(place, true, true, ref locals); place = rRuturn.place;
					place.WordI++;
					// Items are matched by value, so the string must equal a stored item.
					ctr.Items.Remove(rRuturn.vString);
					return new MethodReturn(place);
				case "selectedindex":
					if (assign)
					{rRuturn = CRunner.RunCode(place, false, true, ref locals);place = rRuturn.place;ctr.SelectedIndex = (int)rRuturn.vDouble;return new MethodReturn(place);}
					return new MethodReturn(place, ctr.SelectedIndex.ToString(CRunner.cul), 0);
				case "clear":
					ctr.Items.Clear();
					return new MethodReturn(place);
				case "item":
					// The assign form relies on the skip done at the top and steps two words
					// between index and value; the read form steps one word before the index and
					// one after it.
					if (assign)
					{rRuturn = CRunner.RunCode(place, false, true, ref locals);place = rRuturn.place;int thisIndex = (int)rRuturn.vDouble;
					place.WordI++;place.WordI++;rRuturn = CRunner.RunCode(place, true, true, ref locals);place = rRuturn.place;
					ctr.Items[thisIndex] = rRuturn.vString;return new MethodReturn(place);}
					place.WordI++;
					rRuturn = CRunner.RunCode(place, false, true, ref locals); place = rRuturn.place;
					int thisIndex2 = (int)rRuturn.vDouble;
					place.WordI++;
					return new MethodReturn(place, ctr.Items[thisIndex2].ToString(), 0);
			}
			#endregion
			// Unknown member names return an empty MethodReturn without consuming any arguments.
			return new MethodReturn();
		}

		/// <summary>
		/// Syntax: ShortType Var Combo = VarParent.addCombo(PosX, PosY, Width, Height);
		/// </summary>
		public MethodReturn addCombo(global::Dbasic.Place place, ref Locals locals)
		{
			// Locals
			CEnhancedCombo txt;
			// Fore colour is fixed at black and back colour at white below; this syntax carries no
			// colours.
			RunReturn rRuturn; string variable;System.Drawing.Color color = System.Drawing.Color.Black;
			place.WordI++;
			string parent;
			Word word =	 CRunner.nextWord(false, ref place);
			// An immediate word that names a registered control is taken as the parent directly;
			// anything else is evaluated and its string result becomes the parent name. Both are
			// lowercased to match the stored keys.
			if ((word.KeyWord & Dbasic.Other.CConstants.Immediate) == Dbasic.Other.CConstants.Immediate && CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul)))
			{parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);}
			else
			{rRuturn = CRunner.RunCode( place, true, true, ref locals ); place = rRuturn.place; parent = rRuturn.vString.ToLower(CRunner.cul);}
			place.WordI++;
		
			// The order read is parent, variable name, left, top, width, height, with one word
			// skipped between each; the numbers are truncated to int.
			rRuturn = CRunner.RunCode( place, true, true, ref locals ); place = rRuturn.place; variable = rRuturn.vString.ToLower(CRunner.cul);
			place.WordI++;
			rRuturn = CRunner.RunCode( place, false, true, ref locals ); place = rRuturn.place;
			int Left = (int)rRuturn.vDouble;
			place.WordI++;
			rRuturn = CRunner.RunCode( place, false, true, ref locals ); place = rRuturn.place;
			int Top = (int)rRuturn.vDouble;
			place.WordI++;
			rRuturn = CRunner.RunCode( place, false, true, ref locals ); place = rRuturn.place;
			int Width = (int)rRuturn.vDouble;
			place.WordI++;
			rRuturn = CRunner.RunCode( place, false, true, ref locals ); place = rRuturn.place;
			int Height = (int)rRuturn.vDouble;
			System.Drawing.Color backColor = System.Drawing.Color.White;
			// Code
			place.WordI++;
			txt = new CEnhancedCombo();
			// Hashtable.Add throws ArgumentException when the name is already registered, so
			// control names must be unique.
			CRunner.htControls.Add(variable, new WrapControl(txt, this));
			txt.name = variable;
			txt.Left = Left;
			txt.Top = Top;
			txt.Height = Height;
			txt.Width = Width;
			txt.Text =	"";
			txt.BackColor = backColor;
			txt.ForeColor = color;
			txt.Visible = true;
			// The parent must already be in htControls and hold a Control.
			Control parent_c = (Control)((WrapControl)CRunner.htControls[parent]).control; 
			parent_c.Controls.Add(txt);
			// Events are wired after the name is set, because AddEvents builds the sub names from
			// txt.name.
			AddEvents(txt);
			return new MethodReturn(place);
		}

		/// <summary>
		/// Adds events to the control if a sub for it was made in the program.
		/// </summary>
		/// <param name="txt">The control.</param>
		private void AddEvents(CEnhancedCombo txt)
		{
			// A sub name is the control name plus a fixed suffix, e.g. a combo named list1 gets a
			// selection handler only if a sub list1_selectionchanged exists.
			if (CRunner.htSubs.Contains(txt.name + "_selectionchanged"))
			{txt.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);}
			if (CRunner.htSubs.Contains(txt.name + "_gotfocus"))
			{txt.GotFocus += new EventHandler(GotFocus);}
			if (CRunner.htSubs.Contains(txt.name + "_lostfocus"))
			{txt.LostFocus += new EventHandler(LostFocus);}
		}

		/// <summary>
		/// Adds events while running the program, called only if the sub was defined after the main
		/// sub is called.
		/// </summary>
		public override void AddRunTimeEvent( object sender, string eventName )
		{
			CEnhancedCombo txt = (CEnhancedCombo)sender;
			// Event names other than the three below are ignored.
			switch (eventName)
			{
				case "selectionchanged":
					txt.SelectedIndexChanged += new EventHandler(SelectedIndexChanged); break;
				case "gotfocus":
					txt.GotFocus += new EventHandler(GotFocus); break;
				case "lostfocus":
					txt.LostFocus += new EventHandler(LostFocus); break;
			}
		}

		/// <summary>
		/// Starts the control's 'SelectedIndexChanged' sub.
		/// </summary>
		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			CEnhancedCombo txt	= (CEnhancedCombo)sender;
			// The sub's Place points at its declaration line; words 2 and 3 of that line are used
			// as the names of its two parameters, which receive the index and the selected text.
			Place p = (Place)CRunner.htSubs[txt.name + "_selectionchanged"];
			Hashtable par = new Hashtable();
			par.Add("sender", txt.name);
			par.Add(((Word)((Line)CRunner.lines[p.LineI]).words[2]).Value,txt.SelectedIndex.ToString( CRunner.cul ));
			// With no selection (index -1) the text is an empty string, so the null SelectedItem
			// is never read.
			par.Add(((Word)((Line)CRunner.lines[p.LineI]).words[3]).Value,txt.SelectedIndex>=0 ? txt.SelectedItem.ToString() : "");
			CRunner.StartSub(p, par);
		}

		/// <summary>
		/// Starts the control's 'GotFocus' sub.
		/// </summary>
		private void GotFocus(object sender, EventArgs e)
		{
			CEnhancedCombo txt	= (CEnhancedCombo)sender;
			// The handler is attached only when this sub exists, so the lookup finds it; only the
			// sender name is passed.
			Place p = (Place)CRunner.htSubs[txt.name + "_gotfocus"];
			Hashtable par = new Hashtable();
			par.Add("sender", txt.name);
			CRunner.StartSub(p, par);
		}

		/// <summary>
		/// Starts the control's 'LostFocus' sub.
		/// </summary>
		private void LostFocus(object sender, EventArgs e)
		{
			CEnhancedCombo txt	= (CEnhancedCombo)sender;
			Place p = (Place)CRunner.htSubs[txt.name + "_lostfocus"];
			Hashtable par = new Hashtable();
			par.Add("sender", txt.name);
			CRunner.StartSub(p, par);
		}
		#endregion

		#region LongMode
		/// <summary>
		/// Called by the designer. Reads the properties defined in the CBuildDesigner,
		/// and creates the control.
		/// </summary>
		public void ShortAdd(string data)
		{
			#region Locals
			CEnhancedCombo txt = new CEnhancedCombo();
			string Parent;
			string name;
			string text;
			int top;
			int left;
			int width;
			int height;
			System.Drawing.Color fore;
			System.Drawing.Color back;
			float Font;
			bool bool_; bool bool_1;
			string[] items;
			//
			CBuildDesigner.ComboGetProperties(data, out Parent, out name, out left, out top, out width, out height, out text, out back, out fore, out bool_, out bool_1, out items, out Font);
			//
			txt.name = name.ToLower(CRunner.cul);
			txt.Left = left;
			txt.Top = top;
			txt.Width = width;
			txt.Height = height;
			txt.Text = text;
			txt.BackColor = back;
			txt.ForeColor = fore;
			txt.Enabled = bool_;
			txt.Visible = bool_1;
			// Keeps the default font family and style and replaces only the size.
			txt.Font = new Font(txt.Font.Name, Font, txt.Font.Style);
			foreach (string s in items)
			{txt.Items.Add(s);}

			//
			CRunner.htControls.Add(txt.name, new WrapControl(txt, this));

			Control parntCtr = (Control)((WrapControl)CRunner.htControls[Parent]).control;
			parntCtr.Controls.Add(txt);
			AddEvents(txt);
			#endregion
		}

		/// <summary>
		/// Called by tzorqode.
		/// </summary>
		/// <param name="global"> receives the declaration of the control.</param>
		/// <param name="init"> receives the code that creates the control.</param>
		/// <param name="data"> the properties defined in the designer.</param>
		public void Tzor(System.Text.StringBuilder global, System.Text.StringBuilder init,
			string data)
		{
			#region Locals

			// Records once that CEnhancedCombo.cs must join the generated code; the Contains check
			// stops Add from throwing on a second combo.
			if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedCombo.cs"))
			{CRunner.CMesharsher.htAddCode.Add("CEnhancedCombo.cs", null);}

			string Parent;
			string name;
			string text;
			int top;
			int left;
			int width;
			int height;
			System.Drawing.Color fore;
			System.Drawing.Color back;
			float Font;
			bool bool_; bool bool_1;
			string[] items;
			//
			CBuildDesigner.ComboGetProperties(data, out Parent, out name, out left, out top, out width, out height, out text, out back, out fore, out bool_, out bool_1, out items, out Font);
			//
			name = "_" + name.ToLower(CRunner.cul);
			// Removing first lets the name be registered again without Add throwing; the
			// WrapControl holds no control because none exists in this mode.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name, new WrapControl( null, this )); 

			//
			global.Append("CEnhancedCombo " + name.ToLower(CRunner.cul) + " = null;\r\n");

			init.Append(name + " = new CEnhancedCombo(this);\r\n");
			init.Append(name + ".name = \"" + name + "\";\r\n");
			init.Append(name + ".Left = " + left.ToString(CRunner.cul) + ";\r\n");
			init.Append(name + ".Top = " + top.ToString(CRunner.cul) + ";\r\n");
			init.Append(name + ".Width = " + width.ToString(CRunner.cul) + ";\r\n");
			init.Append(name + ".Height = " + height.ToString(CRunner.cul) + ";\r\n");
			// Text and items are written as verbatim literals after passing through
			// EscapeVerbatim.
			init.Append(name + ".Text = @\"" + EscapeVerbatim(text) + "\";\r\n");
			// Colours are written as ARGB integers, e.g. opaque white becomes Color.FromArgb(-1).
			init.Append(name + ".BackColor = Color.FromArgb(" + back.ToArgb().ToString(CRunner.cul) + ");\r\n");
			init.Append(name + ".ForeColor = Color.FromArgb(" + fore.ToArgb().ToString(CRunner.cul) + ");\r\n");
			// bool.ToString gives True or False, lowercased here into the C# literals true or
			// false.
			init.Append(name + ".Enabled = " + bool_.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			init.Append(name + ".Visible = " + bool_1.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			// The size is formatted with CRunner.cul and cast to float in the generated code.
			init.Append(name + ".Font = new Font(" + name + ".Font.Name,(float)" + Font.ToString(CRunner.cul) + "," + name + ".Font.Style);\r\n");
			foreach (string s in items)
			{
				init.Append(name + ".Items.Add(@\"" + EscapeVerbatim(s) + "\");\r\n");
			}

			// The parent name is prefixed but not lowercased here.
			init.Append("_" + Parent + ".Controls.Add(" + name + ");\r\n");
			init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");
			// The generated control wires its own events when that code runs.
			init.Append(name + ".AddEvents();\r\n");
			#endregion
		}

		/// <summary>
		/// Called by tzorqode.
		/// </summary>
		/// <param name="rString"> defines if the acutal property is a string or not</param>
		/// <param name="assign"> defined if the value of the property is being assigned.</param>
		public void TzorProperty( System.Text.StringBuilder data, ref Dbasic.Place place, bool rString, string name, bool assign )
		{
			// Mirrors Property but writes C# into data instead of acting; it must skip the same
			// words so the cursor stays in step with the script.
			place.WordI++;
			string variable;
			Word word = CRunner.nextWord( true, ref place ); variable = word.Value;
			if (assign)
			{place.WordI++;}
			if (CRunner.htSharedProperties.Contains(variable))
			{CRunner.CMesharsher.SharedProperties(variable, data, ref place, rString, name, assign);return;}

			#region Properties
			switch (variable)
			{
				case "add":
					data.Append(name + ".Items.Add(");
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					data.Append(")");
					place.WordI++;
					return;
				case "insert":
					data.Append(name + ".Items.Insert((int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					data.Append("),");
					place.WordI++;
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					data.Append(")");
					place.WordI++;
					return;
				case "count":
					// rString selects the type the surrounding expression expects: text formatted
					// with cul, or a double.
					if (rString)
					{data.Append(name + ".Items.Count.ToString(cul)");}
					else
					{data.Append("(double)" + name + ".Items.Count");}
					return;
				case "removeat":
					// removeat and remove append their own statement terminator, while add, insert
					// and clear leave that to the caller.
					data.Append(name + ".Items.RemoveAt((int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					place.WordI++;
					data.Append("));\r\n");
					return;
				case "remove":
					data.Append(name + ".Items.Remove(");
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					place.WordI++;
					data.Append(");\r\n");
					return;
				case "clear":
					data.Append(name + ".Items.Clear()");
					return;
				case "item":
					if (assign)
					{
						data.Append(name + ".Items[(int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")] = ");
						place.WordI++;place.WordI++;
						CRunner.CMesharsher.TzorCode(ref place, true, data, true);
						data.Append(";\r\n");
						return;
					}
					// A numeric read wraps the item text in a parse, e.g.
					// Double.Parse(_c.Items[(int)(i)].ToString(),cul).
					if (!rString)
					{data.Append("Double.Parse(");}
					place.WordI++;
					data.Append(name + ".Items[(int)(");
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					data.Append(")].ToString()");
					place.WordI++;
					if (rString)
					{return;}
					data.Append(",cul)");
					return;
				case "selectedindex":
					if (assign)
					{
						data.Append(name + ".SelectedIndex = (int)(");
						CRunner.CMesharsher.TzorCode(ref place, false, data, true);
						data.Append(")");
						return;
					}
					if (!rString)
					{data.Append("(double)");}
					data.Append(name + ".SelectedIndex");
					if (rString)
					{data.Append(".ToString(cul)");}
					return;
			}

			// Unknown member names write nothing.
			return;
			#endregion
		}
		#endregion
	}
}
