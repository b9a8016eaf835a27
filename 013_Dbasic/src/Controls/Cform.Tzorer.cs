/*
 * Translates the same form members into C# source text instead of running them. Tzor appends a
 * form's field declaration and initialisation statements for a designer definition, and
 * TzorProperty appends the expression or call for one member access to data. Each helper walks the
 * script words with a ref Place, as the interpreter does, and writes each argument through
 * CRunner.CMesharsher.TzorCode, mostly inside (int)( ... ) casts. The generated drawing calls
 * target either graphics or foreGraphics of the generated form. Generated names are the lowercase
 * form name with a leading underscore, which is also its htControls key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public partial class Cform : CControls, ITzorControl
	{
		#region // TzorControls.
		/// <summary>
		/// Registers the name with a null control, first removing any earlier entry so repeated
		/// calls do not throw on Add. Text is emitted as a verbatim string with its quotes doubled,
		/// so Say "hi" becomes @"Say ""hi""", and BackColor is emitted as its ARGB integer.
		/// </summary>
		public void Tzor(StringBuilder global,StringBuilder init,string s)
		{
			string name,txt,pic;
			Color c;
			CBuildDesigner.FormGetProperties(s,out name,out txt,out pic,out c);
			name = "_" + name.ToLower(CRunner.cul);
			
			CRunner.htControls.Remove(name);
			CRunner.htControls.Add(name,new WrapControl(null,this));
			global.Append("CEnhancedForm " + name + " = null;\r\n");
			
			init.Append(name + " = new CEnhancedForm(this);\r\n");
			init.Append(name + ".name = \"" + name + "\";\r\n");
			init.Append(name + ".Text = @\"" + txt.Replace("\"","\"\"") + "\";\r\n");
			init.Append(name + ".BackColor = Color.FromArgb(" + c.ToArgb().ToString(CRunner.cul) + ");\r\n");
			// Every "form" in this template is replaced by the generated name, giving for example
			// _main.graphics.FillRectangle(new
			// SolidBrush(_main.BackColor),0,0,_main.Width,_main.Height).
			init.Append("form.graphics.FillRectangle(\r\nnew SolidBrush(form.BackColor),0,0,form.Width,form.Height);\r\n".Replace("form",name));

			if(pic.Length > 0)
			{
				// Each picture name is recorded once, in lowercase, in htEmbeddedImages, and the
				// generated code loads it from a resource named with the b4p. prefix.
				if(CRunner.CMesharsher.htEmbeddedImages.Contains(pic.ToLower(CRunner.cul)) == false)
					CRunner.CMesharsher.htEmbeddedImages.Add(pic.ToLower(CRunner.cul),null);
				init.Append(name + ".MyBitmap = Other.GetBitmapFromResource(@\"b4p." + pic + "\");\r\n");
			}
			init.Append(name + ".AddEvents();\r\n");
			init.Append("htControls.Add(\"" + name + "\"," + name + ");\r\n");
		}
		/// <summary>
		/// rString says whether the caller needs a string expression: numeric reads are emitted as
		/// double, string reads with ToString(cul). Unlike the interpreter, a member that is
		/// neither in this table nor shared throws.
		/// </summary>
		public void TzorProperty(StringBuilder data,ref Place place,bool rString,string name,bool assign)
		{
			if(ReflectionStatic.cformTzor == null)
			{
				Hashtable temp = new Hashtable(40,0.5F);
				temp.Add("show",0);
				temp.Add("close",1);
				temp.Add("width",2);
				temp.Add("height",3);
				temp.Add("circle",4);
				temp.Add("fcircle",5);
				temp.Add("line",6);
				temp.Add("fline",7);
				temp.Add("ferase",8);
				temp.Add("drawstring",9);
				temp.Add("fdrawstring",10);
				temp.Add("drawimage",11);
				temp.Add("fdrawimage",12);
				temp.Add("polygon",13);
				temp.Add("fpolygon",14);
				temp.Add("cancelclose",15);
				temp.Add("forelayer",16);
				temp.Add("getpixel",17);
				temp.Add("fgetpixel",18);
				ReflectionStatic.cformTzor = temp;
			}
			place.WordI ++;
			Word w = CRunner.nextWord(true,ref place);
			string member = w.Value;
			
			if(assign == true)
				place.WordI ++;
			
			if(member != null && ReflectionStatic.cformTzor[member] != null)
			switch((int)ReflectionStatic.cformTzor[member])
			{
				case 0: // show
					data.Append(name + ".show()");
					return;
				case 1: // close
					data.Append(name + ".close()");
					return;
				case 2: // width
					// The mahshev target uses the generated screenX and screenY fields. Other
					// targets use the primary screen bounds, with 52 subtracted from the height.
					if(CRunner.CMesharsher.type == "mahshev")
					{
						if(rString == false)
							data.Append("(double)screenX"); // Account for the customizable boundary.
						else
							data.Append("screenX.ToString(cul)");
					}
					else
					{
						if(rString == false)
							data.Append("(double)Screen.PrimaryScreen.Bounds.Width");
						else
							data.Append("Screen.PrimaryScreen.Bounds.Width.ToString(cul)");
					}
					return;
				case 3: // height
					if(CRunner.CMesharsher.type == "mahshev")
					{
						if(rString == false)
							data.Append("(double)screenY"); // Account for the customizable boundary.
						else
							data.Append("screenY.ToString(cul)");
					}
					else
					{
						if(rString == false)
							data.Append("(double)(Screen.PrimaryScreen.Bounds.Height-52)");
						else
							data.Append("(Screen.PrimaryScreen.Bounds.Height-52).ToString(cul)");
					}
					return;
				case 4: // circle
				case 5: // fcircle
					// A leading f selects the fore layer, as in fcircle, and ferase also goes
					// through TzorLine as an erase.
					TzorCircle(data,ref place,name,member[0] == 'f');
					return;
				case 6: // line
				case 7: // fline
				case 8: // ferase
					TzorLine(data,ref place,name,member[0] == 'f',member == "ferase");
					return;
				case 9: // drawstring
				case 10: // fdrawstring
					TzorDrawString(data,ref place,name,member[0] == 'f');
					return;
				case 11: // drawimage
				case 12: // fdrawimage
					TzorDrawImage(data,ref place,name,member[0] == 'f');
					return;
				case 13: // polygon
				case 14: // fpolygon
					TzorPolygon(data,ref place,name,member[0] == 'f');
					return;
				case 15: // cancelclose
					data.Append( name + ".cancelClose = true");
					return;
				case 16: // forelayer
					if(assign == true)
					{
						// The value expression is lowercased in the generated code before
						// bool.Parse.
						data.Append( name + ".ForeLayer = bool.Parse((");
						CRunner.CMesharsher.TzorCode(ref place,true,data,true);
						data.Append(").ToLower(cul))");
					}
					else
						data.Append(name + ".ForeLayer.ToString(cul).ToLower(cul)");
					return;
				case 17: // getpixel
				case 18: // fgetpixel
					// The cast prefix must come before the bitmap expression and ToString after
					// the GetPixel call, so the bitmap name is written between them.
					if(rString == false)
						data.Append("(double)");
					if(member == "fgetpixel")
						data.Append(name + ".foreBitmap");
					else
						data.Append(name + ".bitmap");
					TzorGetPixel(data,ref place);
					if(rString == true)
						data.Append(".ToString(cul)");
					return;
			}

// Shared Commands.
// (Finishes off by going through this list.)

			if(CRunner.htSharedProperties.Contains(member))
			{
				CRunner.CMesharsher.SharedProperties(member,data,ref place,rString,name,assign);
				return;
			}
			
			throw new Exception("Unknown property.");
		}
		/// <summary>
		/// Emits name.circle(target,(int)(x),(int)(y),(int)(r),color,fill). Any word after a comma
		/// sets fill to true; that word is skipped without being checked.
		/// </summary>
		private void TzorCircle(StringBuilder data,ref Place place,string name,bool foreLayer)
		{
			// .circle(form,x,y,r,color,Boolean) - Boolean is whether fill it or not.
			if(foreLayer == false)
				data.Append(name + ".circle(" + name + ".graphics,(int)(");
			else
				data.Append(name + ".circle(" + name + ".foreGraphics,(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),");
			CRunner.CMesharsher.GetColor(ref place,data);
			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				data.Append(",true)");
				place.WordI ++;
			}
			else
				data.Append(",false)");
			place.WordI ++;
		}
		/// <summary>
		/// Emits name.line with four int coordinates, a colour and two flags for rectangle and
		/// fill. The option bf gives true,true, any other option gives true,false, and no option
		/// gives false,false. An erase skips the colour and emits transColor with a filled
		/// rectangle.
		/// </summary>
		private void TzorLine(StringBuilder data,ref Place place,string name,bool foreLayer,bool erase)
		{
			// .line(form,x,y,x2,y2,color,Boolean,Boolean) - Booleans are whether it is a rectangle and whether to fill it.
			if(foreLayer == false)
				data.Append(name + ".line(" + name + ".graphics,(int)(");
			else
				data.Append(name + ".line(" + name + ".foreGraphics,(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),");
			if(erase == true)
			{
				data.Append("transColor,true,true)");
				place.WordI ++;
				return;
			}
			CRunner.CMesharsher.GetColor(ref place,data);
			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				if(CRunner.UnfixModuleNames(CRunner.nextWord(true,ref place).Value) == "bf")
					data.Append(",true,true)");
				else
					data.Append(",true,false)");
			}
			else
				data.Append(",false,false)");
			place.WordI ++;
		}
		/// <summary>
		/// Emits into name.drawString the text, the font size without an int cast, four int
		/// coordinates and the colour.
		/// </summary>
		private void TzorDrawString(StringBuilder data,ref Place place,string name,bool foreLayer)
		{
			// Run string s, fontsize, x, y, x2, y2
			// call by val.			
			if(foreLayer == false)
				data.Append(name + ".drawString(" + name + ".graphics,");
			else
				data.Append(name + ".drawString(" + name + ".foreGraphics,");
			CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			data.Append(",");
			place.WordI ++;
			
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append(",(int)(");				
			place.WordI ++;

			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("),(int)(");				
			place.WordI ++;
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("),(int)(");				
			place.WordI ++;
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("),(int)(");				
			place.WordI ++;
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("),");				
			place.WordI ++;
			CRunner.CMesharsher.GetColor(ref place,data);
			place.WordI ++;
			data.Append(")");
		}
		/// <summary>
		/// Appended right after a bitmap expression. It skips the word before x and emits
		/// .GetPixel((int)(x),(int)(y)).ToArgb().
		/// </summary>
		public void TzorGetPixel(StringBuilder data,ref Place place)
		{
			place.WordI ++;
			data.Append(".GetPixel((int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			// .ToArgb().
			data.Append(")).ToArgb()");
		}
		/// <summary>
		/// The image string is wrapped in Other.GetBitmapFromString(...). x2 and y2 are emitted
		/// only when a comma follows y, and the final "))" closes the last cast and the call.
		/// </summary>
		private void TzorDrawImage(StringBuilder data,ref Place place,string name,bool foreLayer)
		{
			if(foreLayer == false)
				data.Append(name + ".drawImage(" + name + ".graphics,Other.GetBitmapFromString(");
			else
				data.Append(name + ".drawImage(" + name + ".foreGraphics,Other.GetBitmapFromString(");
			using(new ForceObject())
			{
				// The BitmapFromString function can handle both an embedded image string or a file string.
				// ForceObject here is introduced as assistance because it would put a rString as String.Empty.
				CRunner.CMesharsher.TzorCode(ref place,true,data,true);
			}
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			place.WordI ++;
			data.Append("),(int)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);

			// Optional parameters.
			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				data.Append("),(int)(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				place.WordI ++;
				data.Append("),(int)(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			}

			data.Append("))"); // ) because of % double conversions.
			place.WordI ++;
		}
		/// <summary>
		/// Emits name.polygon for one of three shapes: a two-column array cast to string[,], two
		/// arrays referenced by var_ names, or two list controls from htControls converted to
		/// string[]. The first index is compiled into firstQueue because the array argument has to
		/// come before it, and the shape is known only after the second name has been examined.
		/// </summary>
		private void TzorPolygon(StringBuilder data,ref Place place,string name,bool foreLayer)
		{
			bool locked;
			bool LockMode = false;
			if(foreLayer == false)
				data.Append(name + ".polygon(" + name + ".graphics,");
			else
				data.Append(name + ".polygon(" + name + ".foreGraphics,");

			string firstName = CRunner.nextWord(true,ref place).Value;
			if(CRunner.nextWord(true,ref place).Value == "(")
			{
				locked = true;
				place.WordI += 2;
			}
			else
			{
				locked = false;
				LockMode = false;
			}

			string secondName;
			StringBuilder firstQueue = new StringBuilder();
			CRunner.CMesharsher.TzorCode(ref place,false,firstQueue,true);
			place.WordI ++;

			// Saved so that the two-column case can go back to it, because there the word read as
			// secondName is the start of the count expression.
			Place firstNameWord = place;
			secondName = CRunner.nextWord(true,ref place).Value;

			// A second name followed by empty parentheses marks two separate arrays. A first name
			// with parentheses but no such second name marks the two-column array.
			if(CRunner.nextWord(true,ref place).Value == "(" && CRunner.nextWord(true,ref place).Value == ")")
				LockMode = false;
			else
			{
				if(locked == true)
					LockMode = true;
			}
			if(LockMode == true) // single array of 2d.
			{
				data.Append("(string[,])var_" + firstName + ",(int)(");
				data.Append(firstQueue.ToString() + "),(int)(");
				place = firstNameWord;
			}
			else if(locked == true) // 2 arrays and 2 indexes.
			{
				data.Append("(string[])var_" + firstName + ",(int)(");
				data.Append(firstQueue.ToString() + "),");			
				// Second name.
				data.Append("(string[])var_" + secondName + ",(int)(");
				place.WordI ++;
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				data.Append("),(int)(");
				place.WordI ++;
			}
			else // 2 lists and 2 indexes. 
			{
				data.Append("(string[])((ArrayList)htControls[\"_" + firstName + "\"]).ToArray(typeof(string)),(int)(");
				data.Append(firstQueue.ToString() + "),");			
				// Second name.
				data.Append("(string[])((ArrayList)htControls[\"_" + secondName + "\"]).ToArray(typeof(string)),(int)(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				data.Append("),(int)(");
				place.WordI ++;
			}

			// Integer.
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("),");
			place.WordI ++;
			
			// Color.
			CRunner.CMesharsher.GetColor(ref place,data);
			// Optional "f" feature (that is, filled)
			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				// Only f sets fill, and the option word is skipped in every case.
				if(CRunner.UnfixModuleNames(CRunner.nextWord(true,ref place).Value) == "f")
					data.Append(",true)");
				else
					data.Append(",false)");
				place.WordI ++;				
			}
			else									
				data.Append(",false)");
		}
		#endregion
	}
}
