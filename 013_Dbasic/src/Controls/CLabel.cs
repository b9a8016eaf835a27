/*
 * Implements the label control for the Dbasic interpreter in three forms. addLabel creates a live
 * label by evaluating a script statement word by word. ShortAdd creates a live label from a
 * designer property string. Tzor emits C# source text that declares and builds the label. Each
 * form puts an entry under the label's name into CRunner.htControls. The two live forms also look
 * up the parent in that table and add the label to it, so the parent must already be registered.
 * Property and TzorProperty read the property word after a control name and pass it to the shared
 * property handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using Dbasic;
using Dbasic.EnhancedControls;
using Dbasic.Other;

namespace Dbasic.Controls
{
	/// <summary>
	/// Summary description for CLabel.
	/// </summary>
	public class CLabel : CControls, ITzorControl
	{
		public CLabel(CRunner CRunner) : base(CRunner)
		{
		}

		/// <summary>
		/// Steps past the control name to the property word, and when assigning also past the
		/// equals sign, so place ends on the value. A word that is not in htSharedProperties is
		/// ignored, and the place is returned as it is. The cast assumes that name maps to a
		/// WrapControl holding a CEnhancedLabel.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			CEnhancedLabel lbl = (CEnhancedLabel)((WrapControl)CRunner.htControls[name]).control;

			// Word on word of a property
			place.WordI++;
			string word = CRunner.nextWord(true, ref place).Value;
			if(assign) 
			{
				// We need to skip the equals character
				place.WordI++;
			}
			if(CRunner.htSharedProperties.Contains(word))
				return CRunner.SharedProperties(lbl, word, ref place, assign, ref locals);
			return new MethodReturn(place);
		}

		/// <summary>
		/// Reads, in order, parent, name, left, top, width and height, then text. The place.WordI++
		/// after each value skips the one separator word between arguments.
		/// </summary>
		public MethodReturn addLabel(Place place, ref Locals locals)
		{
			CEnhancedLabel lbl;
			RunReturn Ro;
			string name,text,parent;
			Color foreColor = Color.Black;
			Color backColor = Color.FromArgb(-2830136);
			int left,top,width,height;

			place.WordI++;
			Word word = CRunner.nextWord(false, ref place); //advance the place
			// If the next word is an immediate word that already names a control, it is taken as
			// the parent directly. Otherwise the parent is evaluated as a string expression.
			if((word.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul)))
				parent = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
			else
			{
				Ro = CRunner.RunCode(place, true, true, ref locals);
				place = Ro.place;
				parent = Ro.vString.ToLower(CRunner.cul);
			}
			place.WordI++;			
			
			Ro = CRunner.RunCode(place, true, true, ref locals);
			place = Ro.place;
			name = Ro.vString.ToLower(CRunner.cul);
			place.WordI++;

			//Left
			Ro = CRunner.RunCode(place, false, true, ref locals);
			place = Ro.place;
			// The cast truncates toward zero, so 12.7 becomes 12. The same happens for top, width
			// and height.
			left = (int)Ro.vDouble;
			place.WordI++;

			//Top
			Ro = CRunner.RunCode(place, false, true, ref locals);
			place = Ro.place;
			top = (int)Ro.vDouble;
			place.WordI++;			
			
			//Width
			Ro = CRunner.RunCode(place, false, true, ref locals);
			place = Ro.place;
			width = (int)Ro.vDouble;
			place.WordI++;			
			
			//Height
			Ro = CRunner.RunCode(place, false, true, ref locals);
			place = Ro.place;
			height = (int)Ro.vDouble;
			place.WordI++;			
			
			//Text
			Ro = CRunner.RunCode(place, true, true, ref locals);
			place = Ro.place;
			text = Ro.vString;
			place.WordI++;
			
			lbl = new CEnhancedLabel();
		
			// The label is registered before its properties are set. Hashtable.Add throws if the
			// lowercased name is already present.
			CRunner.htControls.Add(name, new WrapControl(lbl, this));

			lbl.name    = name;
			lbl.Left    = left;
			lbl.Top     = top;
			lbl.Height  = height;
			lbl.Width   = width;
			lbl.Text    = text;

			lbl.BackColor = backColor;
			lbl.ForeColor = foreColor;
			lbl.Visible   = true;
			
			//Now we add the control to tzor's main GUi handle
			Control gui = ((Control)((WrapControl)CRunner.htControls[parent]).control);
			gui.Controls.Add(lbl);

			return new MethodReturn(place);
		}
	
		private void AddEvents(CEnhancedLabel lbl)
		{
		}

		public override void AddRunTimeEvent(Object sender, string name)
		{
		}

		/// <summary>
		/// All values come from CBuildDesigner.LabelGetProperties. Unlike addLabel, the colors, the
		/// enabled and visible flags, and the font size also come from the string.
		/// </summary>
		public void ShortAdd(string s)
		{
			CEnhancedLabel lbl=new CEnhancedLabel();
			float size;
			int left,top,width,height;
			string name,text,parent;
			Color backcolor,forecolor;
			bool	visible,enabled;

			CBuildDesigner.LabelGetProperties(s,out parent,out name,out left,out top,out width,out height,out text,out backcolor,out forecolor,out enabled,out visible,out size);

			lbl.name    = name.ToLower(CRunner.cul);
			lbl.Left    = left;
			lbl.Top     = top;
			lbl.Width   = width;
			lbl.Height  = height;
			lbl.Text    = text;

			lbl.BackColor = backcolor;
			lbl.ForeColor = forecolor;
			lbl.Enabled   = enabled;
			lbl.Visible   = visible;
			// Only the font size changes; the font's name and style are kept.
			lbl.Font      = new Font(lbl.Font.Name,size,lbl.Font.Style);
			
			CRunner.htControls.Add(lbl.name,new WrapControl(lbl,this));

			//Now we add the control to tzor's main GUi handle
			Control gui = ((Control)((WrapControl)CRunner.htControls[parent]).control);
			gui.Controls.Add(lbl);
			
			//Now hook up any events...
			AddEvents(lbl);
		}

		/// <summary>
		/// Records CEnhancedLabel.cs in htAddCode once, so that the generated program includes that
		/// source. Then it emits one field declaration into global and the construction code into
		/// init.
		/// </summary>
		public void Tzor(StringBuilder global, StringBuilder init, string s)
		{
			if(!CRunner.CMesharsher.htAddCode.Contains("CEnhancedLabel.cs")) 
				CRunner.CMesharsher.htAddCode.Add("CEnhancedLabel.cs",null);

			float size;
			int left,top,width,height;
			string name,text,parent;
			Color backcolor,forecolor;
			bool	visible,enabled;

			CBuildDesigner.LabelGetProperties(s,out parent,out name,out left,out top,out width,out height,out text,out backcolor,out forecolor,out enabled,out visible,out size);

			// Generated names are lowercased and get an underscore prefix, so "Title" becomes
			// "_title". Remove before Add lets the same name be registered again without throwing.
			name = '_' + name.ToLower(CRunner.cul);
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null,this));

			global.Append("CEnhancedLabel " + name + " = null;\r\n");
			init.Append(name + " = new CEnhancedLabel(this);\r\n");
			init.Append(name + ".name = \"" + name + "\";\r\n");
			init.Append(name + ".Left = " + left.ToString(CRunner.cul) + ";\r\n");
			init.Append(name + ".Top = "  + top.ToString(CRunner.cul)  + ";\r\n");
			init.Append(name + ".Width = "  + width.ToString(CRunner.cul)  + ";\r\n");
			init.Append(name + ".Height = " + height.ToString(CRunner.cul) + ";\r\n");
			// The text is written as a verbatim literal, so quotes are doubled: He said "hi"
			// becomes @"He said ""hi""". A null text concatenates as empty, which gives @"".
			init.Append(name + ".Text = @\"" + (text == null ? text : text.Replace("\"", "\"\"")) + "\";\r\n");
			init.Append(name + ".BackColor = Color.FromArgb(" + backcolor.ToArgb().ToString(CRunner.cul) + ");\r\n");
			init.Append(name + ".ForeColor = Color.FromArgb(" + forecolor.ToArgb().ToString(CRunner.cul) + ");\r\n");
			// Booleans are lowercased so that True becomes the C# literal true.
			init.Append(name + ".Enabled = " + enabled.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			init.Append(name + ".Visible = " + visible.ToString(CRunner.cul).ToLower(CRunner.cul) + ";\r\n");
			init.Append(name + ".Font = new Font(" + name + ".Font.Name,(float)"+ size.ToString(CRunner.cul) + "," + name + ".Font.Style);\r\n");

			// The parent is referenced with the same underscore prefix, so the generated parent
			// field must follow that naming.
			init.Append("_" + parent + ".Controls.Add(" + name +  ");\r\n");
			init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");
		}

		/// <summary>
		/// Walks the words the same way as Property. Here a property not in htSharedProperties
		/// throws "Unknown property.", and a known one is written as code into data.
		/// </summary>
		public void TzorProperty(StringBuilder data, ref Place place, bool rString, string name, bool assign)
		{
			place.WordI++;
			string word = CRunner.nextWord(true, ref place).Value;
			if(assign) 
			{
				// We need to skip the equals character
				place.WordI++;
			}
			if(CRunner.htSharedProperties.Contains(word)) 			
				CRunner.CMesharsher.SharedProperties(word, data, ref place, rString, name, assign);
			else 
				throw new Exception("Unknown property.");
		}
	}
}
