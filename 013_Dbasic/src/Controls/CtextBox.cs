/*
 * Gives scripts text boxes, either interpreted at run time or emitted as C# source. addTextBox
 * reads its arguments from the script and ShortAdd reads them from a designer string; both
 * register a CEnhancedTextBox in CRunner.htControls, add it to its parent and wire only the events
 * whose sub exists. Property resolves control.property, treating a bare control name as its text.
 * KeyPress, GotFocus and LostFocus run the matching subs, and the key handler works with the
 * ignorekey property through the handled flag. Tzor and TzorProperty append the equivalent C# code
 * instead.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	/// <summary>
	/// Summary description for TextBox.
	/// </summary>
	public class CtextBox : CControls, ITzorControl
	{
		public CtextBox(CRunner CRunner)
			: base(CRunner)
		{
		}
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
			CEnhancedTextBox txtBox;
			string prop;

			WrapControl wctrl = (WrapControl)CRunner.htControls[name];
            txtBox = (CEnhancedTextBox)wctrl.control;

			// The next word is examined without being consumed; if it is not a dot, the bare name
			// stands for the text property, both when read and when assigned.
			if (CRunner.CheckNextWord(place))
			{
				Word word = CRunner.nextWord(false,ref place);
				if (word.Value != ".")
					prop = "text";
				else
				{
					place.WordI++;
					word = CRunner.nextWord(true,ref place);
					prop = word.Value;
				}
			}
			else
				prop = "text";
			
			// On assignment one more word is skipped so RunCode starts on the value expression.
			if (assign)
				place.WordI++;

			// Shared properties are checked first, so a name found there never reaches the switch
			// below.
			if (CRunner.htSharedProperties.Contains(prop))
				return CRunner.SharedProperties(txtBox,prop,ref place,assign,ref locals);

			switch (prop)
			{
				case "multiline":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
						place = rr.place;
                        txtBox.Multiline = bool.Parse(rr.vString);
						// ScrollBars follows the new value: vertical for multiline, none
						// otherwise.
						if (txtBox.Multiline)
							txtBox.ScrollBars = ScrollBars.Vertical;
						else
							txtBox.ScrollBars = ScrollBars.None;
						return new MethodReturn(place);
					}
					else
                        return new MethodReturn(place, txtBox.Multiline.ToString(CRunner.cul).ToLower(CRunner.cul));
				// scrolltocaret and ignorekey are actions: they read no value, whether or not
				// assign is set.
				case "scrolltocaret":
                    txtBox.ScrollToCaret();
					return new MethodReturn(place);
				case "selectionstart":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,false,true,ref locals);
						place = rr.place;
						// The cast truncates toward zero, so 3.7 starts the selection at index 3.
						txtBox.SelectionStart = (int)rr.vDouble;
						return new MethodReturn(place);
					}
					else
                        return new MethodReturn(place,txtBox.SelectionStart.ToString(CRunner.cul));
				case "selectionlength":
					if (assign)
					{
						RunReturn rr = CRunner.RunCode(place,false,true,ref locals);
						place = rr.place;
						txtBox.SelectionLength = (int)rr.vDouble;
						return new MethodReturn(place);
					}
					else
                        return new MethodReturn(place, txtBox.SelectionLength.ToString(CRunner.cul));
				case "ignorekey":
					// Only sets the flag; KeyPress reads it after the key sub returns to decide
					// whether to swallow the key.
					txtBox.handled = true;
					return new MethodReturn(place);
			}

			// Unmatched names return a MethodReturn built without the place.
			return new MethodReturn();
		}
		public MethodReturn addTextBox(Place place, ref Locals locals)
		{
			CEnhancedTextBox txtBox;
			Color c1 = Color.Black;
			place.WordI++;
			Word word = CRunner.nextWord(false, ref place);
			string frm;
			string name,text;
			int left,top,height,width;

			// A first argument flagged Immediate that already names a control is taken as the
			// parent name directly; anything else is evaluated as a string expression.
			if ((word.KeyWord & Other.CConstants.Immediate) == Other.CConstants.Immediate && CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul)))
				frm = CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);
			else
			{
				RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
				place = rr.place;
				frm = rr.vString.ToLower(CRunner.cul);
			}

			// Each later argument is preceded by one skipped word; the order is name, left, top,
			// width, height, text.
			place.WordI++;
			RunReturn rrName = CRunner.RunCode(place,true,true,ref locals);
			place = rrName.place;
            name = rrName.vString.ToLower(CRunner.cul);

			place.WordI++;
			RunReturn rrLeft = CRunner.RunCode(place,false,true,ref locals);
			place = rrLeft.place;
			// Numeric arguments are cast to int, so 10.9 becomes 10.
			left = (int)rrLeft.vDouble;

			place.WordI++;
			RunReturn rrTop = CRunner.RunCode(place,false,true,ref locals);
			place = rrTop.place;
			top = (int)rrTop.vDouble;
			
			place.WordI++;
			RunReturn rrWidth = CRunner.RunCode(place,false,true,ref locals);
			place = rrWidth.place;
			width = (int)rrWidth.vDouble;

			place.WordI++;
			RunReturn rrHeight = CRunner.RunCode(place,false,true,ref locals);
			place = rrHeight.place;
			height = (int)rrHeight.vDouble;

			place.WordI++;
			RunReturn rrText = CRunner.RunCode(place,true,true,ref locals);
			place = rrText.place;
			text = rrText.vString;

			Color c2 = Color.FromArgb(255,255,255);
			place.WordI++;

			txtBox = new CEnhancedTextBox();
			// Registration precedes the parent lookup, so a duplicate name throws before any
			// property is set, while an unregistered parent name fails only after the box is
			// already in htControls.
			CRunner.htControls.Add(name,new WrapControl(txtBox,this));
			txtBox.name = name;
			txtBox.Left = left;
			txtBox.Top = top;
			txtBox.Height = height;
			txtBox.Width = width;
			txtBox.Text = text;
			txtBox.BackColor = c2;
			txtBox.ForeColor = c1;
			txtBox.Visible = true;
			
			Control parent = (Control)((WrapControl)CRunner.htControls[frm]).control;
			parent.Controls.Add(txtBox);
			AddEvents(txtBox);

			return new MethodReturn(place);
		}

		private void AddEvents(CEnhancedTextBox txt)
		{
			// Each handler is attached only when its sub exists, named after the box's lowercased
			// name plus the event suffix.
			if (CRunner.htSubs.Contains(txt.name+"_keypress"))
				txt.KeyPress += new KeyPressEventHandler(KeyPress);
			if (CRunner.htSubs.Contains(txt.name+"_gotfocus"))
				txt.GotFocus += new EventHandler(GotFocus);
			if (CRunner.htSubs.Contains(txt.name+"_lostfocus"))
				txt.LostFocus += new EventHandler(LostFocus);
		}
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedTextBox img = (CEnhancedTextBox)sender;

			switch (eventName)
			{
				case "keypress":
					img.KeyPress += new KeyPressEventHandler(KeyPress);
					break;
				case "gotfocus":
					img.GotFocus += new EventHandler(GotFocus);
					break;
				case "lostfocus":
					img.LostFocus += new EventHandler(LostFocus);
					break;
			}
		}
		private void KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;
            // Cleared before each key so an ignorekey from an earlier key does not carry over.
            txt.handled = false;

			Place sub = (Place)CRunner.htSubs[txt.name+"_keypress"];

			Hashtable htSub = new Hashtable();
			htSub.Add("sender",txt.name);
            // The parameter's variable name is the word at index 2 of the line the sub starts on;
            // it receives the typed character as a one-character string.
            htSub.Add(((Word)((Line)CRunner.lines[sub.LineI]).words[2]).Value, e.KeyChar.ToString(CRunner.cul));
			CRunner.StartSub(sub,htSub);

			// handled is read after StartSub returns, so only an ignorekey run before this point
			// suppresses the key.
			if (txt.handled)
				e.Handled = true;
		}
		private void GotFocus(object sender, System.EventArgs e)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;

			Place sub = (Place)CRunner.htSubs[txt.name+"_gotfocus"];

			Hashtable htSub = new Hashtable();
			htSub.Add("sender",txt.name);
			CRunner.StartSub(sub,htSub);
		}
		private void LostFocus(object sender, System.EventArgs e)
		{
			CEnhancedTextBox txt = (CEnhancedTextBox)sender;

			Place sub = (Place)CRunner.htSubs[txt.name+"_lostfocus"];

			Hashtable htSub = new Hashtable();
			htSub.Add("sender",txt.name);
			CRunner.StartSub(sub,htSub);
		}
		public void ShortAdd(string s)
		{
			CEnhancedTextBox txtBox = new CEnhancedTextBox();

			string parentName,name,text;
			int left,top,width,height;
			Color fore,back;
			bool enabled,visible,multiline;
			float size;

			// parentName is used for the lookup below as returned, without the lowercasing applied
			// to name.
			CBuildDesigner.TextBoxGetProperties(s,out parentName, out name,out left,out top,
				out width, out height, out text, out back, out fore, out enabled, out visible, out multiline, out size);
			
			txtBox.name = name.ToLower(CRunner.cul);
			txtBox.Left = left;
			txtBox.Top = top;
			txtBox.Width = width;
			txtBox.Height = height;
			txtBox.Text = text;
			txtBox.BackColor = back;
			txtBox.ForeColor = fore;
			txtBox.Enabled = enabled;
			txtBox.Visible = visible;
			txtBox.Multiline = multiline;
			if (multiline)
				txtBox.ScrollBars = ScrollBars.Vertical;
			// Only the size changes; the font's name and style are kept.
			txtBox.Font = new Font(txtBox.Font.Name,size,txtBox.Font.Style);

			CRunner.htControls.Add(txtBox.name,new WrapControl(txtBox,this));

			Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
			parent.Controls.Add(txtBox);
			AddEvents(txtBox);
		}

		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			// Records the source file in htAddCode once; the Contains check keeps Hashtable.Add
			// from throwing for later boxes.
			if (!CRunner.CMesharsher.htAddCode.Contains("CEnhancedTextBox.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedTextBox.cs",null);

			string parentName,name,text;
			int left,top,width,height;
			Color fore,back;
			bool enabled,visible,multiline;
			float size;

			CBuildDesigner.TextBoxGetProperties(s,out parentName, out name,out left,out top,
				out width, out height, out text, out back, out fore, out enabled, out visible, out multiline, out size);
			
			name = "_"+name.ToLower(CRunner.cul);

			// Generated names get a leading underscore; removing first lets the null placeholder
			// replace an existing entry.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null,this));
			
			global.Append("CEnhancedTextBox "+name+" = null;\r\n");
			init.Append(name+" = new CEnhancedTextBox(this);\r\n");
			init.Append(name+".name = \""+name+"\";\r\n");
			init.Append(name+".Left = "+left.ToString(CRunner.cul)+";\r\n");
			init.Append(name+".Top = "+top.ToString(CRunner.cul)+";\r\n");
			init.Append(name+".Width = "+width.ToString(CRunner.cul)+";\r\n");
			init.Append(name+".Height = "+height.ToString(CRunner.cul)+";\r\n");
			// Text becomes a verbatim literal with each quote doubled, so say "hi" is written as
			// @"say ""hi"""; a null text leaves the literal empty.
			init.Append(name+".Text = @\""+(text == null ? text : text.Replace("\"","\"\""))+"\";\r\n");
			init.Append(name+".BackColor = Color.FromArgb("+back.ToArgb().ToString(CRunner.cul)+");\r\n");
			init.Append(name+".ForeColor = Color.FromArgb("+fore.ToArgb().ToString(CRunner.cul)+");\r\n");
			// bool.ToString gives True or False, so it is lowercased into C# literals.
			init.Append(name+".Enabled = "+enabled.ToString(CRunner.cul).ToLower(CRunner.cul)+";\r\n");
			init.Append(name+".Visible = "+visible.ToString(CRunner.cul).ToLower(CRunner.cul)+";\r\n");
			init.Append(name+".Font = new Font("+name+".Font.Name,(float)"+size.ToString(CRunner.cul)+","+name+".Font.Style);\r\n");
			init.Append(name+".multiline = "+multiline.ToString(CRunner.cul).ToLower(CRunner.cul)+";\r\n");
			init.Append(name+".AddEvents();\r\n");
			init.Append("_"+parentName+".Controls.Add("+name+");\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			string prop = CRunner.nextWord(true,ref place).Value;
			if (assign) place.WordI++;
			// Generated code supports only shared properties; any other name throws.
			if (CRunner.htSharedProperties.Contains(prop))
				CRunner.CMesharsher.SharedProperties(prop,data,ref place,rString,name,assign);
			else
				throw new Exception("Unknown property.");

		}
	}
}
