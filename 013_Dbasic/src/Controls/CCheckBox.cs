/*
 * Creates script-driven check box controls whose default property is checked, and runs a script
 * sub when a box is clicked. addCheckBox evaluates a parent, name, position, size and text from
 * the script, builds a CEnhancedCheckBox, registers it in CRunner.htControls and adds it to the
 * parent. ShortAdd builds a check box from a designer string, including its checked state, and
 * Tzor writes matching C# source into the global and init builders. Clicks are passed to the
 * "_click" sub only while the owning CEnhancedForm is active.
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
	public class CCheckBox : CControls, ITzorControl
	{
		public CCheckBox(CRunner CRunner) : base(CRunner)
		{}

		/// <summary>
		/// When the control name is not followed by a dot, or by anything at all, the property
		/// defaults to "checked", so the bare name reads or sets the check state.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			WrapControl wCtrl = (WrapControl)CRunner.htControls[name];
			Dbasic.EnhancedControls.CEnhancedCheckBox chk = (Dbasic.EnhancedControls.CEnhancedCheckBox)wCtrl.control;
			string strProperty;
			Word word;
			if(CRunner.CheckNextWord(place))
			{
				word = CRunner.nextWord(false, ref place);
				if(word.Value != ".")
				{
					// The word that was read is not consumed here, so place still points at it.
					strProperty = "checked";
				}
				else
				{
					// Steps over the dot to reach the property name.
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
						// Only the exact strings "false", "0", "true" and "1" are accepted, so
						// "False" or "yes" reach the syntax error branch.
						if(rr.vString == "false" || rr.vString == "0")
						{
							chk.Checked = false;
						}
						else if(rr.vString == "true" || rr.vString == "1")
						{
							chk.Checked = true;
						}
						else
						{
							CRunner.ThrowError("Syntax error.", place.LineI);
							break;
						}
						
						return new MethodReturn(place);
					}
					// Reads return "true" or "false" in lowercase as the string value.
					return new MethodReturn(place, 
						chk.Checked.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul), 
						0);
			}

			// This point is reached for any property other than "checked" and also after a
			// rejected assignment value.
			if(CRunner.htSharedProperties.Contains(strProperty))
			{
				return CRunner.SharedProperties(chk, strProperty, ref place, assign, ref locals);
			}
			
			return new MethodReturn(place);
		}

		/// <summary>
		/// Parses its arguments in the same order and with the same rules as the button version:
		/// the parent is taken as a literal control name or from an expression, and the numbers are
		/// truncated to int.
		/// </summary>
		public MethodReturn addCheckBox(Place place, ref Locals locals)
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
			rrr = CRunner.RunCode(place, true, true, ref locals);
			place = rrr.place;
			string Text = rrr.vString;

			// Check boxes added from script start with these fixed colours, with Visible on, and
			// their checked state is not set.
			System.Drawing.Color BackColor = System.Drawing.Color.FromArgb(-2830136);
			System.Drawing.Color ForeColor = System.Drawing.Color.Black;

			place.WordI++;
			Dbasic.EnhancedControls.CEnhancedCheckBox btn = new Dbasic.EnhancedControls.CEnhancedCheckBox();


									
			// Registration throws on a duplicate name, and the parent must already be registered
			// under its lowercased name.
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
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(btn);
			AddEvents(btn);
			return new MethodReturn(place);
		}

		/// <summary>
		/// A click handler is attached only when a sub named name + "_click" exists, and it is the
		/// only event wired for check boxes.
		/// </summary>
		private void AddEvents(Dbasic.EnhancedControls.CEnhancedCheckBox rdo)
		{
			if(CRunner.htSubs.Contains(rdo.name+"_click"))
				rdo.Click += new EventHandler(Click);
		}

		/// <summary>
		/// Any event name other than "click" is ignored.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			Dbasic.EnhancedControls.CEnhancedCheckBox rdo = (Dbasic.EnhancedControls.CEnhancedCheckBox)sender;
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
			Dbasic.EnhancedControls.CEnhancedCheckBox btn = (Dbasic.EnhancedControls.CEnhancedCheckBox)sender;

			// If the box sits directly on a CEnhancedForm whose activeState is false, the click is
			// dropped.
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
				// Otherwise the loop climbs from the box until it reaches the control whose Parent
				// is a Form, which allows for nested containers such as panels.
				parentForm = btn;
				while(!(parentForm.Parent is Form))
					parentForm = parentForm.Parent;
				// The same activeState check is then applied to that form.
				if(parentForm.Parent is Dbasic.EnhancedControls.CEnhancedForm)
				{
					if(!((Dbasic.EnhancedControls.CEnhancedForm)parentForm.Parent).activeState)
						return;
				}
			}

			Place p = (Place)CRunner.htSubs[btn.name+"_click"];
			Hashtable ht = new Hashtable();
			ht.Add("sender", btn.name);
			CRunner.StartSub(p, ht);
		}

		public void ShortAdd(string s)
		{
			Dbasic.EnhancedControls.CEnhancedCheckBox btn = new Dbasic.EnhancedControls.CEnhancedCheckBox();

			float fntSize;
			int left, top, width, height;
			string name, parent, text;
			Color bColor, fColor;
			bool enabled, visible, Checked;
			// Like the button parser, but it also returns the Checked state.
			CBuildDesigner.CheckBoxGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out bColor, out fColor, out enabled, out visible, out Checked, out fntSize);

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

			// Only the font size changes; the name and style of the current font are kept.
			btn.Font = new Font(btn.Font.Name, fntSize, btn.Font.Style);

			CRunner.htControls.Add(btn.name, new WrapControl(btn, this));
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(btn);
			AddEvents(btn);
		}

		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedCheckBox.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedCheckBox.cs", null);

			float fntSize;
			int left, top, width, height;
			string parent, name, text;
			Color bColor, fColor;
			bool enabled, visible, Checked;
			CBuildDesigner.CheckBoxGetProperties(s, out parent, out name, out left, out top, out width, out height, out text, out bColor, out fColor, out enabled, out visible, out Checked, out fntSize);
			// The generated identifier is "_" plus the lowercased name, and the placeholder entry
			// is removed and re-added so that generating again does not throw.
			name = "_"+name.ToLower(Dbasic.CRunner.cul);

			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null, this));

			global.Append("CEnhancedCheckBox "+name+" = null;\r\n");

			init.Append(name+" = new CEnhancedCheckBox(this);\r\n");
			init.Append(name+".name = \""+name+"\";\r\n");
			init.Append(name+".Left = "+left.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Top = "+top.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Width = "+width.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Height = "+height.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Text = @\""+EscapeVerbatim(text)+"\";\r\n");
			init.Append(name+".BackColor = Color.FromArgb("+bColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			init.Append(name+".ForeColor = Color.FromArgb("+fColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			init.Append(name+".Enabled = "+enabled.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Visible = "+visible.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			// The checked state is written as a lowercase C# bool literal, for example
			// "_chk.Checked = true;".
			init.Append(name+".Checked = "+Checked.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Font = new Font("+name+".Font.Name,(float)"+fntSize.ToString(Dbasic.CRunner.cul)+","+name+".Font.Style);\r\n");
			init.Append(name+".AddEvents();\r\n");
			// The parent gets the underscore prefix without lowercasing, so it has to match the
			// parent's generated identifier exactly.
			init.Append("_"+parent+".Controls.Add("+name+");\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		/// <summary>
		/// Emits code for properties listed in htSharedProperties only, and throws for any other
		/// name, including "checked".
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
