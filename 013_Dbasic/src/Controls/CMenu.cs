/*
 * Gives scripts access to menu items. ShortAdd builds a CEnhancedMenu from a designer string and
 * hangs it under a form's main menu or another item. Property reads and sets its text, name,
 * enabled and checked state through the shared Place cursor, and Click runs the matching script
 * sub. Tzor emits C# that recreates the item, and TzorProperty translates only properties listed
 * in htSharedProperties.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public class CMenu : CControls, ITzorControl
	{
		
		public CMenu(CRunner CRunner): base(CRunner)
		{}
		/// <summary>
		/// Does not consult htSharedProperties. It handles text, name, enabled and checked, and
		/// returns a MethodReturn holding only the place for any other name.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedMenu cTemp;
			string sProperty;
			RunReturn rr;
			WrapControl wControl = (WrapControl) CRunner.htControls[name];
			cTemp = (CEnhancedMenu) wControl.control;
			place.WordI++;
			Word w;
			w = CRunner.nextWord(true, ref place);
			sProperty = w.Value;
			if(assign)
			{
				//assign word
				place.WordI++;
			}
			switch(sProperty)
			{
				case "text":
					if(assign)
					{
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						cTemp.Text = rr.vString;
						return new MethodReturn(place);
					}
					return new MethodReturn(place, cTemp.Text, 0.0);
				case "name":				
					return new MethodReturn(place, CRunner.UnfixModuleNames(cTemp.name), 0.0);
				case "enabled":
					if(assign)
					{
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						// Only the exact strings "false", "0", "true" and "1" are accepted; values
						// such as "False" or "yes" reach ThrowError.
						if(rr.vString == "false" || rr.vString == "0")
						{
							cTemp.Enabled = false;
							return new MethodReturn(place);
						}
						else if(rr.vString == "true" || rr.vString == "1")
						{
							cTemp.Enabled = true;
							return new MethodReturn(place);
						}
						else
						{
							CRunner.ThrowError("Syntax error.", place.LineI);
							break;
						}
					}
					return new MethodReturn(place, (cTemp.Enabled == false ? "false" : "true"), 0.0);
				case "checked":
					if(assign)
					{
						// This check runs before the value is evaluated: items sitting directly on
						// a MainMenu and items with children cannot be checked.
						if(cTemp.Parent is MainMenu || cTemp.MenuItems.Count > 0)
						{
							CRunner.ThrowError("Can't set checked property for main menu items or menus with child menus.", place.LineI);
						}
						rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						if(rr.vString == "false" || rr.vString == "0")
						{
							cTemp.Checked = false;
							return new MethodReturn(place);
						}
						else if(rr.vString == "true" || rr.vString == "1")
						{
							cTemp.Checked = true;
							return new MethodReturn(place);
						}
						else
						{
							CRunner.ThrowError("Syntax error.", place.LineI);
						}
					}
					else
					{
						return new MethodReturn(place, (cTemp.Checked == false ? "false" : "true"), 0.0);
					}
					break;
			}
			return new MethodReturn(place);
		}
		
		private void AddEvents(CEnhancedMenu mnu)
		{
			// The click handler is attached only when a sub named after the item plus _click
			// exists; AddRunTimeEvent can attach it later under the event name "click".
			if(CRunner.htSubs.Contains(mnu.name + "_click"))
			{
				mnu.Click += new EventHandler(Click);
			}
		}
		public override void AddRunTimeEvent(object sender, string eventName)
		{			
			CEnhancedMenu mnu =(CEnhancedMenu) sender;
			switch(eventName)
			{
				case "click":
					mnu.Click += new EventHandler(Click);
					break;
			}
		}
		
		/// <summary>
		/// Runs the item's click sub with sender, set to the item name, as the only argument.
		/// </summary>
		private void Click(object sender, EventArgs e)
		{
			CEnhancedMenu mnu = (CEnhancedMenu) sender;
			Place place = (Place) CRunner.htSubs[mnu.name + "_click"];
			Hashtable htArguements = new Hashtable();
			htArguements.Add("sender", mnu.name);
			CRunner.StartSub(place, htArguements);
			
		}

		/// <summary>
		/// Builds a designed menu item and hangs it on its parent: a form (under the form's main
		/// menu) or another menu item.
		/// </summary>
		public void ShortAdd(string s)
		{
			CEnhancedMenu mnu = new CEnhancedMenu();
			string parent, name, text;
			bool enabled, check;
			CBuildDesigner.MenuGetProperties(s, out parent, out name, out text, out enabled, out check);
			mnu.name = name.ToLower(CRunner.cul);
			mnu.Text = text;
			mnu.Enabled = enabled;
			mnu.Checked = check;
			CRunner.htControls.Add(mnu.name, new WrapControl(mnu, this));
			object owner = ((WrapControl) CRunner.htControls[parent]).control;
			// The first item hung on a form creates that form's MainMenu, and later items reuse
			// it.
			if (owner is Form)
			{
				if (((Form) owner).Menu == null)
					((Form) owner).Menu = new MainMenu();
				owner = ((Form) owner).Menu;
			}
			((Menu) owner).MenuItems.Add(mnu);
			AddEvents(mnu);
		}

		//TZOR
		
		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			#region Make sure needed code is added at the end of tzor.
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedMenu.cs"))
			{
				CRunner.CMesharsher.htAddCode.Add("CEnhancedMenu.cs",null);
			}
			#endregion

			#region Get designer properties into variables.
			string sName, sText, owner;
			bool fEnabled, fChecked;
			// The first out value is later passed to AddToObject as text. The second, prefixed and
			// lowercased, becomes the generated variable name and the htControls key.
			CBuildDesigner.MenuGetProperties(s, out sName, out owner, out sText, out fEnabled, out fChecked);
			sName ="_" + sName.ToLower(CRunner.cul);
			owner = "_" + owner.ToLower(CRunner.cul);
			#endregion

			#region other code
			CRunner.htControls.Remove(owner);
			CRunner.htControls.Add(owner, new WrapControl(null, this));
			global.Append("CEnhancedMenu " + owner + " = null;\r\n");
			init.Append(owner + " = new CEnhancedMenu(this);\r\n");
			init.Append(owner + ".name = \"" + owner + "\";\r\n");
			init.Append(owner + ".Text = @\"" + EscapeVerbatim(sText) + "\";\r\n");
			init.Append(owner + ".Enabled = " + fEnabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			init.Append(owner + ".Checked = " + fChecked.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			// The generated code passes the parent name to AddToObject as a verbatim string and
			// wires events before registering the item in htControls.
			init.Append(owner + ".AddToObject(@\"" + sName + "\");\r\n");
			init.Append(owner + ".AddEvents();\r\n");
			init.Append("htControls.Add(\"" + owner + "\"," + owner + ");\r\n");
			#endregion
		}
		
		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			string sProperty = CRunner.nextWord(true, ref place).Value;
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
			// Menu items have no translatable property of their own here, so any other name throws
			// a plain Exception.
			throw(new Exception("Unknown property."));
		}
	}
}
