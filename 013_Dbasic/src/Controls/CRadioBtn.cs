/*
 * Creates and drives radio buttons for the script interpreter, and writes the C# that creates them
 * in a compiled program. It follows the panel handler's pattern: addRadioBtn and ShortAdd build a
 * CEnhancedRadioBtn, register it in CRunner.htControls, add it to its parent and hook its click
 * when a sub exists. Property adds a checked state read or set as text, and a bare reference to
 * the button means that state. Click runs the button's sub only if the button's form is active.
 * Tzor emits a field and setup statements, including the font size, for a compiled program.
 */
using System;
using System.Collections;
using Dbasic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

using Dbasic.Other;

namespace Dbasic.Controls
{
	/// <summary>
	/// Script-side handler for radio buttons; a bare reference with no property means the checked
	/// state.
	/// </summary>
	public class CRadioBtn : CControls, ITzorControl
	{
		public CRadioBtn(CRunner CRunner) : base(CRunner)
		{}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wCtrl = (WrapControl)CRunner.htControls[name];
			Dbasic.EnhancedControls.CEnhancedRadioBtn rdo = (Dbasic.EnhancedControls.CEnhancedRadioBtn)wCtrl.control;
			string strProperty;
			Word word;
			// A following "." introduces a property name; no next word, or any other next word,
			// means the checked state, so "rb1 = true" and "rb1.Text" are both handled.
			if(CRunner.CheckNextWord(place))
			{
				word = CRunner.nextWord(false, ref place);
				if(word.Value != ".")
				{
					strProperty = "checked";
				}
				else
				{
					place.WordI++;
					word = CRunner.nextWord(true, ref place);
					strProperty = word.Value;
				}
			}
			else
				strProperty = "checked";

			if(assign)
				place.WordI++;

			switch(strProperty)
			{
				case "checked":
					if(assign)
					{
						RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						// Only the exact texts "true", "false", "1" and "0" are accepted; anything
						// else, such as "TRUE", raises a syntax error.
						if(rr.vString == "false" || rr.vString == "0")
						{
							rdo.Checked = false;
						}
						else if(rr.vString == "true" || rr.vString == "1")
						{
							rdo.Checked = true;
						}
						else
						{
							CRunner.ThrowError("Syntax error.", place.LineI);
							break;
						}
						
						return new MethodReturn(place);
					}
					// Reading gives lowercase "true" or "false", matching what assignment accepts.
					return new MethodReturn(place, 
						rdo.Checked.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul), 
						0);
			}

			if(CRunner.htSharedProperties.Contains(strProperty))
			{
				return CRunner.SharedProperties(rdo, strProperty, ref place, assign, ref locals);
			}
			
			return new MethodReturn(place);
		}

		public MethodReturn addRadioBtn(Place place, ref Locals locals)
		{
			string name, parent;
			place.WordI++;
			Word word = CRunner.nextWord(false, ref place);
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
			// The seventh argument is the button's text, read as a string.
			rrr = CRunner.RunCode(place, true, true, ref locals);
			place = rrr.place;
			string Text = rrr.vString;

			// Unlike the other values, the colors are fixed here, not taken from the call's
			// arguments.
			System.Drawing.Color BackColor = System.Drawing.Color.FromArgb(-2830136);
			System.Drawing.Color ForeColor = System.Drawing.Color.Black;

			place.WordI++;
			Dbasic.EnhancedControls.CEnhancedRadioBtn btn = new Dbasic.EnhancedControls.CEnhancedRadioBtn();


									
			// Hashtable.Add throws ArgumentException on a duplicate name before the button is set
			// up.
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
			// The parent must already be registered; a missing name throws NullReferenceException
			// on reading its control.
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(btn);
			AddEvents(btn);
			return new MethodReturn(place);
		}

		private void AddEvents(Dbasic.EnhancedControls.CEnhancedRadioBtn rdo)
		{
			// The click is hooked only if a sub named like "rb1_click" exists at creation;
			// AddRunTimeEvent can hook it later.
			if(CRunner.htSubs.Contains(rdo.name+"_click"))
				rdo.Click += new EventHandler(Click);
		}

		public override void AddRunTimeEvent(object sender, string eventName)
		{
			Dbasic.EnhancedControls.CEnhancedRadioBtn rdo = (Dbasic.EnhancedControls.CEnhancedRadioBtn)sender;
			switch(eventName)
			{
				case "click":
					rdo.Click += new EventHandler(Click);
					break;
			}
		}

		private void Click(object sender, EventArgs e)
		{
			Control parentForm;
			Dbasic.EnhancedControls.CEnhancedRadioBtn btn = (Dbasic.EnhancedControls.CEnhancedRadioBtn)sender;

			// The sub runs only when the owning CEnhancedForm is active; a form of any other type
			// always lets it run.
			if(btn.Parent is Form)
			{
				if(btn.Parent is Dbasic.EnhancedControls.CEnhancedForm)
				{
					if(!((Dbasic.EnhancedControls.CEnhancedForm)btn.Parent).activeState)
						return;
				}
			}
			else
			{
				// For a button nested in panels, climb parents until reaching the control whose
				// Parent is the form, then check that form.
				parentForm = btn;
				while(!(parentForm.Parent is Form))
					parentForm = parentForm.Parent;
				if(parentForm.Parent is Dbasic.EnhancedControls.CEnhancedForm)
				{
					if(!((Dbasic.EnhancedControls.CEnhancedForm)parentForm.Parent).activeState)
						return;
				}
			}

			// The sub is looked up at click time under the same key AddEvents checked; "sender"
			// gets the button's name.
			Place p = (Place)CRunner.htSubs[btn.name+"_click"];
			Hashtable ht = new Hashtable();
			ht.Add("sender", btn.name);
			CRunner.StartSub(p, ht);
		}

		public void ShortAdd(string s)
		{
			Dbasic.EnhancedControls.CEnhancedRadioBtn btn = new Dbasic.EnhancedControls.CEnhancedRadioBtn();

			float fntSize;
			int left, top, width, height;
			string name, parent, text;
			Color bColor, fColor;
			bool enabled, visible, Checked;
			// Unlike addRadioBtn, colors, enabled, visible, checked state and font size all come
			// from the designer string.
			CBuildDesigner.RadioBtnGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out bColor, out fColor, out enabled, out visible, out Checked, out fntSize);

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
			btn.Checked = Checked;

			// Font is replaced keeping its name and style; only the size comes from the designer.
			btn.Font = new Font(btn.Font.Name, fntSize, btn.Font.Style);

			CRunner.htControls.Add(btn.name, new WrapControl(btn, this));
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(btn);
			AddEvents(btn);
		}

		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			// The source is recorded once however many radio buttons there are.
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedRadioBtn.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedRadioBtn.cs", null);

			float fntSize;
			int left, top, width, height;
			string parent, name, text;
			Color bColor, fColor;
			bool enabled, visible, Checked;
			CBuildDesigner.RadioBtnGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out bColor, out fColor, out enabled, out visible, out Checked, out fntSize);
			// Generated names are lowercase with a leading "_", e.g. "Radio1" becomes "_radio1".
			name = "_"+name.ToLower(Dbasic.CRunner.cul);

			// Remove before Add replaces an existing entry; the wrapper holds no control since the
			// button exists only in the generated program.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null, this));

			global.Append("CEnhancedRadioBtn "+name+" = null;\r\n");

			init.Append(name+" = new CEnhancedRadioBtn(this);\r\n");
			init.Append(name+".name = \""+name+"\";\r\n");
			init.Append(name+".Left = "+left.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Top = "+top.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Width = "+width.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Height = "+height.ToString(Dbasic.CRunner.cul)+";\r\n");
			// The text goes into a verbatim literal, @"...", after passing through EscapeVerbatim.
			init.Append(name+".Text = @\""+EscapeVerbatim(text)+"\";\r\n");
			init.Append(name+".BackColor = Color.FromArgb("+bColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			init.Append(name+".ForeColor = Color.FromArgb("+fColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			init.Append(name+".Enabled = "+enabled.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Visible = "+visible.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			// bool.ToString gives "True"; lowercasing makes the C# literal "true".
			init.Append(name+".Checked = "+Checked.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			// The size is emitted with a float cast, e.g. 9 becomes "(float)9".
			init.Append(name+".Font = new Font("+name+".Font.Name,(float)"+fntSize.ToString(Dbasic.CRunner.cul)+","+name+".Font.Style);\r\n");
			// The generated program hooks the events itself, then adds the button to the parent's
			// field and registers it under the prefixed name.
			init.Append(name+".AddEvents();\r\n");
			init.Append("_"+parent+".Controls.Add("+name+");\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		/// <summary>
		/// Only shared properties can be compiled; Checked and any other name throw here.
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
