/*
 * Creates script-driven button controls and connects their Click and KeyPress events to script
 * subs. addButton evaluates a parent, name, position, size and text from the script, builds a
 * CEnhancedButton, stores it in CRunner.htControls under the lowercased name and adds it to its
 * parent. ShortAdd builds the same kind of button from a designer string, while Tzor writes
 * equivalent C# source into the global and init builders. The event handlers look up the sub named
 * after the button plus "_click" or "_keypress" in CRunner.htSubs and start it through
 * CRunner.StartSub.
 */
using System;
using System.Collections;
using Dbasic;
using System.Windows.Forms;
using System.Drawing;

using QuaneniaSoftware.SyntaxEditor;
using System.Text;

using System.Reflection.Emit;

using Dbasic.Other;

namespace Dbasic.Controls
{
	public class Cbutton : CControls, ITzorControl
	{
		public Cbutton(CRunner CRunner) : base(CRunner)
		{}

		/// <summary>
		/// Reads or assigns a property of the button registered under name; property names listed
		/// in htSharedProperties are handled by CRunner.SharedProperties.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			Dbasic.EnhancedControls.CEnhancedButton btn = (Dbasic.EnhancedControls.CEnhancedButton)((WrapControl)CRunner.htControls[name]).control;
			// Steps past the current word so that nextWord returns the property name.
			place.WordI++;
			string strProperty = CRunner.nextWord(true, ref place).Value;
			// For an assignment, one more word is skipped so the cursor lands on the start of the
			// value expression.
			if(assign)
				place.WordI++;

			if(CRunner.htSharedProperties.Contains(strProperty))
			{
				return CRunner.SharedProperties(btn, strProperty, ref place, assign, ref locals);
			}

			// A property name not in htSharedProperties produces a return that carries only the
			// advanced place and no value.
			return new MethodReturn(place);
		}

		/// <summary>
		/// Each argument is evaluated in a fixed order (parent, name, left, top, width, height,
		/// text), and each one is preceded by a WordI++ that steps over the separator.
		/// </summary>
		public MethodReturn addButton(Place place, ref Locals locals)
		{
			string name, parent;
			place.WordI++;
			Word word = CRunner.nextWord(false, ref place);
			// If the next word is an immediate token that already names a registered control, it
			// is taken literally as the parent; otherwise the parent name comes from evaluating an
			// expression as a string.
			if((word.KeyWord & Dbasic.Other.CConstants.Immediate) == Dbasic.Other.CConstants.Immediate && CRunner.htControls.Contains(word.Value.ToLower(Dbasic.CRunner.cul)))
			{
				parent = CRunner.nextWord(true, ref place).Value.ToLower(Dbasic.CRunner.cul);
			}
			else
			{
				RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
				place = rr.place;
				parent = rr.vString.ToLower(Dbasic.CRunner.cul);
			}

			place.WordI++;
			RunReturn rrr = CRunner.RunCode(place, true, true, ref locals);
			place = rrr.place;
			name = rrr.vString.ToLower(Dbasic.CRunner.cul);
				
			place.WordI++;
			rrr = CRunner.RunCode(place, false, true, ref locals);
			place = rrr.place;
			// The cast truncates toward zero, so a coordinate that evaluates to 10.7 becomes 10.
			int Left = (int)rrr.vDouble;
		
			place.WordI++;
			rrr = CRunner.RunCode(place, false, true, ref locals);
			place = rrr.place;
			int Top = (int)rrr.vDouble;

			place.WordI++;
			rrr = CRunner.RunCode(place, false, true, ref locals);
			place = rrr.place;
			int Width = (int)rrr.vDouble;

			place.WordI++;
			rrr = CRunner.RunCode(place, false, true, ref locals);
			place = rrr.place;
			int Height = (int)rrr.vDouble;

			place.WordI++;
			rrr = CRunner.RunCode(place, true, true, ref locals);
			place = rrr.place;
			string Text = rrr.vString;

			// Buttons added from script always start with this fixed back colour and black text,
			// and they are not given a font size.
			System.Drawing.Color BackColor = System.Drawing.Color.FromArgb(-2830136);
			System.Drawing.Color ForeColor = System.Drawing.Color.Black;

			place.WordI++;
			Dbasic.EnhancedControls.CEnhancedButton btn = new Dbasic.EnhancedControls.CEnhancedButton();


									
			// Hashtable.Add throws if the name is already registered, and this happens before the
			// parent is looked up.
			CRunner.htControls.Add(name,new WrapControl(btn, this));
					
			btn.name = name;
			btn.Left = Left;
			btn.Top = Top;
			btn.Height = Height;
			btn.Width = Width;
			btn.Text = Text;
			btn.BackColor = BackColor;
			btn.ForeColor = ForeColor;
			btn.Visible = true;
			// The parent must already be in htControls under its lowercased name, and its control
			// must be a Control.
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(btn);
			AddEvents(btn);
			return new MethodReturn(place);
		}

		/// <summary>
		/// A handler is attached only when a matching sub exists, so a button with no such sub does
		/// not run any script when it is clicked or receives a key.
		/// </summary>
		private void AddEvents(Dbasic.EnhancedControls.CEnhancedButton btn)
		{
			if(CRunner.htSubs.Contains(btn.name+"_click"))
				btn.Click += new EventHandler(Click);
			if(CRunner.htSubs.Contains(btn.name+"_keypress"))
				btn.KeyPress += new KeyPressEventHandler(KeyPress);
		}

		/// <summary>
		/// Attaches handlers on request without checking htSubs; event names other than "click" and
		/// "keypress" are ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			Dbasic.EnhancedControls.CEnhancedButton btn = (Dbasic.EnhancedControls.CEnhancedButton)sender;
			switch(eventName)
			{
				case "click":
					btn.Click += new EventHandler(Click);
					break;
				case "keypress":
					btn.KeyPress += new KeyPressEventHandler(KeyPress);
					break;
			}
		}

		private void Click(object sender, EventArgs e)
		{
			Dbasic.EnhancedControls.CEnhancedButton btn = (Dbasic.EnhancedControls.CEnhancedButton)sender;
			Place p = (Place)CRunner.htSubs[btn.name+"_click"];
			Hashtable ht = new Hashtable();
			// The script sub receives the button's name in its "sender" local.
			ht.Add("sender", btn.name);
			CRunner.StartSub(p, ht);
		}

		private void KeyPress(object sender, KeyPressEventArgs e)
		{
			Dbasic.EnhancedControls.CEnhancedButton btn = (Dbasic.EnhancedControls.CEnhancedButton)sender;
			Place p = (Place)CRunner.htSubs[btn.name+"_keypress"];
			Hashtable ht = new Hashtable();
			ht.Add("sender", btn.name);
			// The third word on the line where the sub starts is used as the local name for the
			// pressed character.
			ht.Add(((Word)((Line)CRunner.lines[p.LineI]).words[2]).Value, e.KeyChar.ToString(Dbasic.CRunner.cul));

			CRunner.StartSub(p, ht);
		}

		/// <summary>
		/// Unlike addButton, this also applies Enabled and the font size from the designer string.
		/// </summary>
		public void ShortAdd(string s)
		{
			Dbasic.EnhancedControls.CEnhancedButton btn = new Dbasic.EnhancedControls.CEnhancedButton();

			float fntSize;
			int left, top, width, height;
			string name, parent, text;
			Color bColor, fColor;
			bool enabled, visible;
			CBuildDesigner.ButtonGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out bColor, out fColor, out enabled, out visible, out fntSize);

			btn.name = name.ToLower(Dbasic.CRunner.cul);
			btn.Left = left;
			btn.Top = top;
			btn.Width = width;
			btn.Height = height;
			btn.Text = text;
			btn.BackColor = bColor;
			btn.ForeColor = fColor;
			btn.Enabled = enabled;
			btn.Visible = visible;

			// Only the font size changes; the name and style of the current font are kept.
			btn.Font = new Font(btn.Font.Name, fntSize, btn.Font.Style);

			CRunner.htControls.Add(btn.name, new WrapControl(btn, this));
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(btn);
			AddEvents(btn);
		}

		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			// Records once that CEnhancedButton.cs must be included with the generated code.
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedButton.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedButton.cs", null);

			float fntSize;
			int left, top, width, height;
			string parent, name, text;
			Color bColor, fColor;
			bool enabled, visible;
			CBuildDesigner.ButtonGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out bColor, out fColor, out enabled, out visible, out fntSize);
			// Generated identifiers are the lowercased name with an underscore prefix, so "OK"
			// becomes "_ok".
			name = "_"+name.ToLower(Dbasic.CRunner.cul);

			// Removing the name first keeps the following Add from throwing when the same control
			// is generated again; the entry holds no control.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null, this));

			global.Append("CEnhancedButton "+name+" = null;\r\n");

			init.Append(name+" = new CEnhancedButton(this);\r\n");
			init.Append(name+".name = \""+name+"\";\r\n");
			init.Append(name+".Left = "+left.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Top = "+top.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Width = "+width.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Height = "+height.ToString(Dbasic.CRunner.cul)+";\r\n");
			// The text is placed in a verbatim string literal with each double quote doubled.
			init.Append(name+".Text = @\""+EscapeVerbatim(text)+"\";\r\n");
			init.Append(name+".BackColor = Color.FromArgb("+bColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			init.Append(name+".ForeColor = Color.FromArgb("+fColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			// bool.ToString gives "True", which is lowercased to the C# literal true.
			init.Append(name+".Enabled = "+enabled.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Visible = "+visible.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Font = new Font("+name+".Font.Name,(float)"+fntSize.ToString(Dbasic.CRunner.cul)+","+name+".Font.Style);\r\n");
			init.Append(name+".AddEvents();\r\n");
			// The parent gets the same underscore prefix but is not lowercased here, so it has to
			// match the parent's generated identifier exactly.
			init.Append("_"+parent+".Controls.Add("+name+");\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		/// <summary>
		/// Works like Property, but it emits code through CMesharsher and throws for any property
		/// not listed in htSharedProperties.
		/// </summary>
		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			string strProperty = CRunner.nextWord(true, ref place).Value;
			if(assign)
				place.WordI++;
			if(CRunner.htSharedProperties.Contains(strProperty))
			{
				CRunner.CMesharsher.SharedProperties(strProperty, data, ref place, rString, name, assign);
			}
			else
				throw new Exception("Unknown property.");
		}
	}
}
