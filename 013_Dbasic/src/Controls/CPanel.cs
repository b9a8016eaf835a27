/*
 * Creates and drives panels for the script interpreter, and writes the C# that creates them in a
 * compiled program. At run time, addPanel (a script call) and ShortAdd (a designer string) each
 * build a CEnhancedPanel, register it in CRunner.htControls under its lowercase name wrapped with
 * this handler, and add it to its parent's controls. They also hook the mouse events whose sub
 * exists; each handler passes X and Y to the sub through RunMouseSub. Property and TzorProperty
 * pass property access to the shared properties. Tzor appends a field to global and setup
 * statements to init instead of creating anything.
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
	/// Script-side handler for panels: a container for other controls with mouse down, move and up
	/// events that pass the mouse position.
	/// </summary>
	public class CPanel : CControls, ITzorControl
	{
		public CPanel(CRunner CRunner) : base(CRunner)
		{}

		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			// The cast assumes name is registered and wraps a panel; any other control type throws
			// InvalidCastException.
			Dbasic.EnhancedControls.CEnhancedPanel pnl = (Dbasic.EnhancedControls.CEnhancedPanel)((WrapControl)CRunner.htControls[name]).control;
			// Steps to the word that holds the property name; when assigning, one more step moves
			// past the word between the property and its value.
			place.WordI++;
			string strProperty = CRunner.nextWord(true, ref place).Value;
			if(assign)
				place.WordI++;

			// Panels support only the shared properties; for any other name this returns just the
			// updated place, so nothing is read or set.
			if(CRunner.htSharedProperties.Contains(strProperty))
			{
				return CRunner.SharedProperties(pnl, strProperty, ref place, assign, ref locals);
			}

			return new MethodReturn(place);
		}

		/// <summary>
		/// Argument order is form, name, left, top, width, height; the panel starts white.
		/// </summary>
		public MethodReturn addPanel(Place place, ref Locals locals)
		{
			string name, parent;
			place.WordI++;
			Word word = CRunner.nextWord(false, ref place);
			// If the first argument is an immediate word that already names a registered control,
			// that word is the parent; otherwise it is evaluated as an expression and its text
			// names the parent.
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
			// Each later argument is reached by stepping one word and evaluating; calls passing
			// true read the text result (vString), calls passing false read the number (vDouble).
			RunReturn rrr = CRunner.RunCode(place, true, true, ref locals);
			place = rrr.place;
			name = rrr.vString.ToLower(Dbasic.CRunner.cul);
				
			place.WordI++;
			rrr = CRunner.RunCode(place, false, true, ref locals);
			place = rrr.place;
			// The int cast truncates toward zero, so 10.7 becomes 10 and -2.5 becomes -2.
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
			Dbasic.EnhancedControls.CEnhancedPanel pnl = new Dbasic.EnhancedControls.CEnhancedPanel();

			// Hashtable.Add throws ArgumentException on a name already registered, so a duplicate
			// name fails before the panel is placed anywhere.
			CRunner.htControls.Add(name,new WrapControl(pnl, this));
					
			pnl.name = name;
			pnl.Left = Left;
			pnl.Top = Top;
			pnl.Height = Height;
			pnl.Width = Width;
			pnl.BackColor = Color.White;
			pnl.Visible = true;
			// The parent must already be registered; a missing name yields null and reading its
			// control throws NullReferenceException.
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(pnl);
			// Only events whose sub exists now are hooked; AddRunTimeEvent can hook one later.
			AddEvents(pnl);
			return new MethodReturn(place);
		}

		private void AddEvents(Dbasic.EnhancedControls.CEnhancedPanel pnl)
		{
			// Sub keys are the control name, "_" and the event in lowercase, e.g.
			// "pnl1_mousedown".
			if(CRunner.htSubs.Contains(pnl.name+"_mousedown"))
				pnl.MouseDown += new MouseEventHandler(MouseDown);
			if(CRunner.htSubs.Contains(pnl.name+"_mousemove"))
				pnl.MouseMove += new MouseEventHandler(MouseMove);
			if(CRunner.htSubs.Contains(pnl.name+"_mouseup"))
				pnl.MouseUp += new MouseEventHandler(MouseUp);
		}

		/// <summary>
		/// eventName must be lowercase as in the cases below; any other name does nothing.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			Dbasic.EnhancedControls.CEnhancedPanel pnl = (Dbasic.EnhancedControls.CEnhancedPanel)sender;
			switch(eventName)
			{
				case "mousedown":
					pnl.MouseDown += new MouseEventHandler(MouseDown);
					break;
				case "mousemove":
					pnl.MouseMove += new MouseEventHandler(MouseMove);
					break;
				case "mouseup":
					pnl.MouseUp += new MouseEventHandler(MouseUp);
					break;
			}
		}

		/// <summary>
		/// The three handlers differ only in the suffix passed on, which completes the htSubs key.
		/// </summary>
		private void MouseDown(object sender, MouseEventArgs e)
		{
			RunMouseSub((Dbasic.EnhancedControls.CEnhancedPanel)sender, "_mousedown", e);
		}

		private void MouseMove(object sender, MouseEventArgs e)
		{
			RunMouseSub((Dbasic.EnhancedControls.CEnhancedPanel)sender, "_mousemove", e);
		}

		private void MouseUp(object sender, MouseEventArgs e)
		{
			RunMouseSub((Dbasic.EnhancedControls.CEnhancedPanel)sender, "_mouseup", e);
		}

		/// <summary>
		/// Words 2 and 3 of the sub's declaration line name the parameters that receive X and Y.
		/// </summary>
		private void RunMouseSub(Dbasic.EnhancedControls.CEnhancedPanel pnl, string eventName, MouseEventArgs e)
		{
			// The stored Place points at the sub's declaration line, which is why its words can be
			// read for the parameter names.
			Place p = (Place)CRunner.htSubs[pnl.name+eventName];
			Hashtable ht = new Hashtable();
			ht.Add("sender", pnl.name);
			// Coordinates are passed as text formatted with CRunner.cul, e.g. X = 15 gives "15";
			// "sender" gets the panel's name.
			ht.Add(((Word)((Line)CRunner.lines[p.LineI]).words[2]).Value, e.X.ToString(Dbasic.CRunner.cul));
			ht.Add(((Word)((Line)CRunner.lines[p.LineI]).words[3]).Value, e.Y.ToString(Dbasic.CRunner.cul));
			CRunner.StartSub(p, ht);
		}

		public void ShortAdd(string s)
		{
			Dbasic.EnhancedControls.CEnhancedPanel pnl = new Dbasic.EnhancedControls.CEnhancedPanel();

			int left, top, width, height;
			string name, parent;
			Color bColor;
			bool enabled, visible;
			// Unlike addPanel, this also takes the back color, enabled and visible state from the
			// designer string.
			CBuildDesigner.PanelGetProperties(s, out parent, out name, out left, out top, out width, out height, out bColor, out enabled, out visible);

			// Lowercasing the name keeps it matching the lowercase keys built in AddEvents and
			// RunMouseSub.
			pnl.name = name.ToLower(Dbasic.CRunner.cul);
			pnl.Left = left;
			pnl.Top = top;
			pnl.Width = width;
			pnl.Height = height;
			pnl.BackColor = bColor;
			pnl.Enabled = enabled;
			pnl.Visible = visible;

			CRunner.htControls.Add(pnl.name, new WrapControl(pnl, this));
			Control c = (Control)((WrapControl)CRunner.htControls[parent]).control;
			c.Controls.Add(pnl);
			AddEvents(pnl);
		}

		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			// htAddCode is used as a set (null values) of sources to include, so each file is
			// added once however many panels there are.
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedPanel.cs"))
				CRunner.CMesharsher.htAddCode.Add("CEnhancedPanel.cs", null);

			int left, top, width, height;
			string parent, name;
			Color bColor;
			bool enabled, visible;
			CBuildDesigner.PanelGetProperties(s, out parent, out name, out left, out top, out width, out height, out bColor, out enabled, out visible);
			// Generated names are lowercase with a leading "_", e.g. "Panel1" becomes "_panel1".
			name = "_"+name.ToLower(Dbasic.CRunner.cul);

			// Remove before Add replaces an existing entry instead of throwing on a duplicate key;
			// the wrapper holds no control because the panel exists only in the generated program.
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null, this));

			global.Append("CEnhancedPanel "+name+" = null;\r\n");

			init.Append(name+" = new CEnhancedPanel(this);\r\n");
			init.Append(name+".name = \""+name+"\";\r\n");
			init.Append(name+".Left = "+left.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Top = "+top.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Width = "+width.ToString(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Height = "+height.ToString(Dbasic.CRunner.cul)+";\r\n");
			// The color is written as its ARGB integer, e.g. Color.White becomes
			// Color.FromArgb(-1).
			init.Append(name+".BackColor = Color.FromArgb("+bColor.ToArgb().ToString(Dbasic.CRunner.cul)+");\r\n");
			// bool.ToString gives "True"; lowercasing makes the C# literal "true".
			init.Append(name+".Enabled = "+enabled.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			init.Append(name+".Visible = "+visible.ToString(Dbasic.CRunner.cul).ToLower(Dbasic.CRunner.cul)+";\r\n");
			// The generated program hooks the events itself, then adds the panel to the parent's
			// field and registers it under the prefixed name.
			init.Append(name+".AddEvents();\r\n");
			init.Append("_"+parent+".Controls.Add("+name+");\r\n");
			init.Append("htControls.Add(\""+name+"\","+name+");\r\n");
		}

		/// <summary>
		/// Unlike Property, a name outside the shared properties is an error here.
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
