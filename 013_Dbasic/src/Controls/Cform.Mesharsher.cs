/*
 * Runs a script's form commands in the interpreter. Property resolves the member name that follows
 * a form reference and assigns, reads or executes it against a CEnhancedForm; anything it does not
 * know goes to the runner's shared properties. The drawing members parse comma-separated arguments
 * by advancing a Place cursor through the words of the line. They paint onto either the form's
 * base graphics or its optional fore layer, then invalidate only the rectangle they touched.
 * addForm and ShortAdd create hidden forms, register them in CRunner.htControls and wire mouse and
 * key handlers that start the user's subs named after the form. HideForm turns window closing into
 * hiding and keeps CRunner.alFormsDisplayOrder as a stack whose top is the visible form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
	public partial class Cform : CControls, ITzorControl
	{
		public Cform(CRunner CRunner) : base(CRunner)
		{
		}
		/// <summary>
		/// Entered with place on the form's name; on return place sits past everything the member
		/// consumed, and reads carry their value as a string in the MethodReturn. The member table
		/// is built on the first call and cached in ReflectionStatic.cform, so later calls only do
		/// a hash lookup.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
		{
			if(ReflectionStatic.cform == null)
			{
				// Maps lowercase member names to switch cases, so adding a member needs both an
				// entry here and a matching case below.
				Hashtable temp = new Hashtable(48,0.5F);
				temp.Add("show",0);
				temp.Add("color",1);
				temp.Add("image",2);
				temp.Add("visible",3);
				temp.Add("dispose",4);
				temp.Add("close",5);
				temp.Add("width",6);
				temp.Add("height",7);
				temp.Add("cancelclose",8);
				temp.Add("loadpicture",9);
				temp.Add("forelayer",10);
				temp.Add("line",11);
				temp.Add("polygon",12);
				temp.Add("circle",13);
				temp.Add("drawstring",14);
				temp.Add("drawimage",15);
				temp.Add("getpixel",16);
				temp.Add("fcircle",17);
				temp.Add("fdrawstring",18);
				temp.Add("fdrawimage",19);
				temp.Add("fline",20);
				temp.Add("fpolygon",21);
				temp.Add("ferase",22);
				temp.Add("fgetpixel",23);
				ReflectionStatic.cform = temp;
			}
			// The name must already be registered by addForm or ShortAdd, and the wrapped control
			// is cast straight to CEnhancedForm.
			CEnhancedForm form = (CEnhancedForm)((WrapControl)CRunner.htControls[name]).control;
			place.WordI++;
			Word w = CRunner.nextWord(true,ref place);
			string member = w.Value;
			RunReturn r;
			// On assignment the word after the member is skipped, so the value expression is
			// evaluated from the word after it.
			if(assign == true)
				place.WordI++;
					
			// Members missing from the table skip the switch and go on to the shared property
			// list.
			if(member != null && ReflectionStatic.cform[member] != null)
			switch((int)ReflectionStatic.cform[member])
			{
				case 0: // show
					if(CRunner.mainForm == null) // This is always the main form because it is the first to get shown.
						CRunner.mainForm = form; // Forms can be closed properly now.
					form.MinimizeBox = false;
					// hideEventAdded stops repeated show calls from attaching HideForm again,
					// which would otherwise run the close sub once per attached handler.
					if(form.hideEventAdded == false)
					{
						form.Closing += new CancelEventHandler(HideForm);
						form.hideEventAdded = true;
					}
					// Show happens at the start so that if user does first(){CForm1.show} then first() won't take precedence.
					if(CRunner.htSubs.Contains(form.name + "_show"))
						Show(form);
					// Showing the form that is already on top of the display stack does nothing
					// more, but the show sub above has still run.
					if(CRunner.alFormsDisplayOrder.Count > 0 && CRunner.alFormsDisplayOrder[CRunner.alFormsDisplayOrder.Count - 1] == form)
						return new MethodReturn(place); // The form is already the one on top.
					// The new form is shown before the previous top is hidden, and that previous
					// top is read from the list before the list changes.
					form.Show();					
					if(CRunner.alFormsDisplayOrder.Count > 0)
						((Form)CRunner.alFormsDisplayOrder[CRunner.alFormsDisplayOrder.Count - 1]).Hide();
					// Showing the main form resets the stack to just the main form. Any other form
					// is moved to the top, so a form appears in the list at most once.
					if(form == CRunner.mainForm)
						CRunner.alFormsDisplayOrder.Clear();
					else
						CRunner.alFormsDisplayOrder.Remove(form);
					CRunner.alFormsDisplayOrder.Add(form);					
					CRunner.shownForm = form;
					form.activeState = true;
					return new MethodReturn(place);				
				case 1: // color
					if(assign == true)
					{
						form.BackColor = CRunner.GetColor(ref place,ref locals);
						// Setting BackColor does not repaint the backing image, so the whole
						// surface is flooded with the new colour, which erases anything drawn on
						// it.
						form.graphics.FillRectangle(new SolidBrush(form.BackColor),0,0,form.Width,form.Height);
						form.Refresh();
						return new MethodReturn(place);
					}
					// Reads give the ARGB value as a signed integer string; for example, opaque
					// white is -1.
					return new MethodReturn(place,form.BackColor.ToArgb().ToString(CRunner.cul),0);
				case 2: // image
					if(assign == true)
					{
						r = CRunner.RunCode(place,true,true,ref locals);
						place = r.place;
						// An empty string clears the picture to the back colour. Anything else
						// goes through CRunner.BitmapFromString and is stretched over the form.
						if(r.vString.Length == 0)
						{
							form.graphics.FillRectangle(new SolidBrush(form.BackColor),0,0,form.Width,form.Height);
						}
						else
						{
							LoadPicture(form,CRunner.BitmapFromString(r.vString));
						}													
						form.Refresh();
						return new MethodReturn(place);
					}
					// The image itself is handed over in CRunner.returnObject. The returned value
					// is only a string made of '~', the form name and '.'.
					CRunner.returnObject = form.ReturnImage;
					return new MethodReturn(place,"~" + form.name + ".",0);
				case 3: // visible
					CRunner.ThrowError("Use Hide / Show with forms instead of visible.",place.LineI);
					break;
				case 4: // dispose
					CRunner.ThrowError("Forms do not support Dispose method.",place.LineI);
					break;
				case 5: // Close()
					// Close is ignored for a form that is neither the main form nor in the display
					// stack. For those forms it raises Closing, which HideForm handles.
					if(form == CRunner.mainForm || CRunner.alFormsDisplayOrder.Contains(form))
						form.Close();
					return new MethodReturn(place);
				case 6: // SCREEN.WIDTH
					// WIDTH and HEIGHT return the runner's screen size, not the size of the form.
					return new MethodReturn(place,CRunner.screenX.ToString(CRunner.cul),0);
				case 7: // SCREEN.HEIGHT
					return new MethodReturn(place,CRunner.screenY.ToString(CRunner.cul),0);
				case 8: // CANCELCLOSE
					// This only has an effect inside a close sub: Close resets the flag before
					// running the sub, and HideForm checks it afterwards.
					form.cancelClose = true;
					return new MethodReturn(place);
				case 9: // LOADPICTURE
					// The opening parenthesis is checked here but not skipped, so evaluation
					// starts at that same word; the closing one is skipped after the picture is
					// drawn.
					w = CRunner.GetWord(place.LineI,place.WordI);
					if(w.Value != "(")
						CRunner.ThrowError("Missing \"(\"",place.LineI);
					r = CRunner.RunCode(place,true,true,ref locals);
					place = r.place;
					// Unlike image, the string here is a file name, which LoadPicture resolves
					// against CRunner.b4pDir.
					if(r.vString.Length == 0)
					{
						form.graphics.FillRectangle(new SolidBrush(form.BackColor),0,0,form.Width,form.Height);
					}
					else
					{
						LoadPicture(form,r.vString);
					}													
					form.Refresh();		
					place.WordI++; // Skip ")"
					return new MethodReturn(place);
				case 10: // ForeLayer
					if(assign == true)
					{
						// Because it is second layer, it uses KeyColor for transparency.
						// When assigning ForeLayer true, it creates the bitmap and graphics of the layer.   
						r = CRunner.RunCode(place,true,true,ref locals);
						place = r.place;
						// bool.Parse accepts only true or false, in any letter case, and throws on
						// anything else.
						form.foreLayer = bool.Parse(r.vString);
						if(form.foreLayer == true)
						{
							// If the foreBitmap is null, create a new one.
							if(form.foreBitmap == null)
							{
								form.foreBitmap = new Bitmap(form.ClientSize.Width,form.ClientSize.Height);
								form.foreGraphics = Graphics.FromImage(form.foreBitmap);
								form.foreGraphics.FillRectangle(CRunner.foreBrush,form.destRect);
								form.imageAttr.SetColorKey(CRunner.TransColor,CRunner.TransColor);
							}
						}
						// I'm leaving out the cleanup from the other way around. If it's just dimmed out, no need for cleanup.
						return new MethodReturn(place);
					}
					bool tempCFormFore = form.foreLayer;
					// Reads return lowercase true or false.
					return new MethodReturn(place,tempCFormFore.ToString(CRunner.cul).ToLower(CRunner.cul),0);
				case 11: // LINE
					// Each drawing helper returns the advanced Place, which is wrapped without a
					// value.
					return new MethodReturn(Line(form,form.graphics,place,ref locals));
				case 12: // POLYGON
					return new MethodReturn(Polygon(form,form.graphics,place,ref locals));
				case 13: // CIRCLE
					return new MethodReturn(Circle(form,form.graphics,place,ref locals));
				case 14: // DRAWSTRING
					return new MethodReturn(DrawString(form,form.graphics,place,ref locals));
				case 15: // DRAWIMAGE
					return new MethodReturn(DrawImage(form,form.graphics,place,ref locals));
				case 16: // GETPIXEL
					return GetPixel(form.bitmap,place,ref locals);
				// Same commands, except with the ForeLayer's Bitmap.
				case 17: // FCIRCLE
					// Fore-layer commands need ForeLayer to have been set to true, because
					// foreGraphics and foreBitmap are created only by that assignment.
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					return new MethodReturn(Circle(form,form.foreGraphics,place,ref locals));
				case 18: // FDRAWSTRING
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					return new MethodReturn(DrawString(form,form.foreGraphics,place,ref locals));
				case 19: // FDRAWIMAGE
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					return new MethodReturn(DrawImage(form,form.foreGraphics,place,ref locals));
				case 20: // FLINE
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					return new MethodReturn(Line(form,form.foreGraphics,place,ref locals));
				case 21: // FPOLYGON
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					return new MethodReturn(Polygon(form,form.foreGraphics,place,ref locals));
				case 22: // FERASE
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					// FERASE has no base-layer form, and Erase always works on the fore layer.
					return new MethodReturn(Erase(form,place,ref locals));
				case 23: // FGETPIXEL
					if(form.foreLayer == false)
						CRunner.ThrowError("ForeLayer property must be true.",place.LineI);
					return GetPixel(form.foreBitmap,place,ref locals);
			}

// Shared Commands.
// (Finishes off by going through this list.)

			if(CRunner.htSharedProperties.Contains(member))
			{
				return CRunner.SharedProperties(form,member,ref place,assign,ref locals);
			}

			// A member found in neither table returns place unchanged, with no value.
			return new MethodReturn(place);
		}
		/// <summary>
		/// Evaluates x and y as numbers and truncates them to int, so 3.9 becomes 3. One word is
		/// skipped before each coordinate and one after y, and the pixel's ARGB is returned as a
		/// string. Coordinates outside bmp make Bitmap.GetPixel throw.
		/// </summary>
		public MethodReturn GetPixel(Bitmap bmp,Place place,ref Locals locals)
		{
			// call by val.
			
			place.WordI ++;
			RunReturn r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x = (int)r.vDouble;
			place.WordI ++;

			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y = (int)r.vDouble;
			place.WordI ++;
						
			return new MethodReturn(place,bmp.GetPixel(x,y).ToArgb().ToString(CRunner.cul),0);
		}
		/// <summary>
		/// Parses x, y, x2, y2 and a colour, then draws a line or, with a trailing b or bf option,
		/// an outlined or filled rectangle. Only the normalised bounding rectangle is invalidated:
		/// (10,20)-(4,5) gives Rectangle(4,5,6,15), widened to 7 by 16 so the end pixels are
		/// repainted too.
		/// </summary>
		private Place Line(CEnhancedForm form,Graphics g,Place place,ref Locals locals)
		{
			// Run x, y, x2, y2
			// call by val.
			RunReturn r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x2 = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y2 = (int)r.vDouble;
			place.WordI ++;
			
			// Run Color.
			Color c = CRunner.GetColor(ref place,ref locals);

			// Optional "b" or "bf" feature.
			Rectangle rec = new Rectangle(Math.Min(x,x2),Math.Min(y,y2),Math.Abs(x2-x),Math.Abs(y2-y));
			// An option word other than b or bf after the comma draws nothing at all.
			if(CRunner.nextWord(false,ref place).Value == ",")
			{
				place.WordI ++;
				switch(CRunner.UnfixModuleNames(CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul)))
				{
					case "b": // b.
						g.DrawRectangle(new Pen(c),rec);
						break;
					case "bf": // bf.
						g.FillRectangle(new SolidBrush(c),rec);
						break;
				}
			}
			else
				g.DrawLine(new Pen(c),x,y,x2,y2);				
			rec.Height += 1;
			rec.Width += 1;
			form.Invalidate(rec); // Invalidate to show.
			
			// Skips the word that ends the command.
			place.WordI ++;
			return place;
		}
		/// <summary>
		/// Reads points from script data: either one two-column array, or separate X and Y sources,
		/// each with its own start index. These are followed by a point count and a colour. Point i
		/// is taken from start index plus i, parsed as a culture-specific double and truncated to
		/// int.
		/// </summary>
		private Place Polygon(CEnhancedForm form,Graphics g,Place place,ref Locals locals)
		{
			// Parameters.
			string namex = CRunner.nextWord(true,ref place).Value;
			int ix = 0; // Start index.
			string namey = "";
			int iy = 0;
			int polnum;
			bool existsx;
			bool rectangular = false;
			RunReturn r;

			// Potential indexes. (2 if rectangular, else 1).
			Word w = CRunner.nextWord(true,ref place);
			// For a name written with parentheses, such as arr(), both parenthesis words are
			// skipped.
			if(w.Value == "(")
				place.WordI += 2;
			// A name not found among the global arrays is looked up as a list control in
			// htControls instead. A string[,] array selects the single two-column form.
			object ob = CRunner.globals.Arrays[namex];
			if(ob == null)
				existsx = false;
			else
			{
				existsx = true;
				if(ob is string[,])
					rectangular = true;
			}

			// Get values.
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;

			ix = (int)r.vDouble;
			// Only the separate-sources form has a second name and index; the two-column form goes
			// straight on to the count.
			if(rectangular == false)
			{
				place.WordI ++;
				w = CRunner.nextWord(true,ref place);
				namey = w.Value;
				w = CRunner.nextWord(true,ref place);
				if(w.Value == "(")
					place.WordI += 2;
				r = CRunner.RunCode(place,false,true,ref locals);
				place = r.place;
				iy = (int)r.vDouble;
			}
			place.WordI ++;

			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			polnum = (int)r.vDouble;
			place.WordI ++;

			Color c = CRunner.GetColor(ref place,ref locals);

			// Point 0 seeds the bounds before the loop, so the count must be at least one.
			Point[] p = new Point[polnum];

			// Rectangle.
			int minx,miny,maxx,maxy;
			
			// Column 0 holds X and column 1 holds Y, read from rows ix to ix+polnum-1.
			if(rectangular == true) // One array, multi dimension.
			{
				string[,] array = (string[,])ob;
				minx = maxx = p[0].X = (int)double.Parse(array[ix,0],CRunner.cul);
				miny = maxy = p[0].Y = (int)double.Parse(array[ix,1],CRunner.cul);
				for(int i=1;i < polnum;i ++)
				{
					minx = Math.Min(minx,p[i].X = (int)double.Parse(array[ix + i,0],CRunner.cul));
					maxx = Math.Max(maxx,p[i].X);
					miny = Math.Min(miny,p[i].Y = (int)double.Parse(array[ix + i,1],CRunner.cul));
					maxy = Math.Max(maxy,p[i].Y);
				}
			}
			else // Two arrays, 2 indexes.
			{
				// existsx decides the source kind for both X and Y, so the Y name must be the same
				// kind of source as the X name.
				if(existsx == false)
				{
					ArrayList auraX = (ArrayList)((WrapControl)CRunner.htControls[namex]).control;
					minx = maxx = p[0].X = (int)double.Parse((string)auraX[ix],CRunner.cul);
					for(int i=1;i < polnum;i ++)
					{
						minx = Math.Min(minx,p[i].X = (int)double.Parse((string)auraX[ix + i],CRunner.cul));
						maxx = Math.Max(maxx,p[i].X);
					}
				}
				else
				{
					string[] auraX = (string[])ob;
					minx = maxx = p[0].X = (int)double.Parse(auraX[ix],CRunner.cul);
					for(int i=1;i < polnum;i ++)
					{
						minx = Math.Min(minx,p[i].X = (int)double.Parse(auraX[ix + i],CRunner.cul));
						maxx = Math.Max(maxx,p[i].X);
					}
				}
				if(existsx == false)
				{
					ArrayList auraY = (ArrayList)((WrapControl)CRunner.htControls[namey]).control;
					miny = maxy = p[0].Y = (int)double.Parse((string)auraY[iy],CRunner.cul);
					for(int i=1;i < polnum;i ++)
					{
						miny = Math.Min(miny,p[i].Y = (int)double.Parse((string)auraY[iy + i],CRunner.cul));
						maxy = Math.Max(maxy,p[i].Y);
					}
				}
				else
				{
					string[] auraY = (string[])CRunner.globals.Arrays[namey];
					miny = maxy = p[0].Y = (int)double.Parse(auraY[iy],CRunner.cul);
					for(int i=1;i < polnum;i ++)
					{
						miny = Math.Min(miny,p[i].Y = (int)double.Parse(auraY[iy + i],CRunner.cul));
						maxy = Math.Max(maxy,p[i].Y);
					}
				}
			}
			// The bounds are inclusive: points (2,3), (8,1) and (5,9) give Rectangle(2,1,7,9).
			Rectangle rec = new Rectangle(minx,miny,maxx - minx + 1,maxy - miny + 1);
		
			// Determine the fill status.
			bool filled = false;
			// Only an f option fills. Any other word after the comma leaves the outline and is not
			// skipped.
			w = CRunner.nextWord(true,ref place);
			if(w.Value == ",")
			{
				w = CRunner.nextWord(true,ref place);
				if(CRunner.UnfixModuleNames(w.Value.ToLower(CRunner.cul)) == "f")
				{
					SolidBrush sb = new SolidBrush(c);
					g.FillPolygon(sb,p);
					sb.Dispose();
					place.WordI ++;
					filled = true;
				}
			}
			if(filled == false)
			{
				Pen p2 = new Pen(c);
				g.DrawPolygon(p2,p);
				p2.Dispose();
			}
			form.Invalidate(rec); // Invalidate to show.
			return place;
		}
		/// <summary>
		/// Fills the normalised rectangle on the fore layer with CRunner.foreBrush, the same brush
		/// the layer was filled with when created. Both corners are inclusive, so (5,5)-(2,8) fills
		/// Rectangle(2,5,4,4) and invalidates 5 by 5.
		/// </summary>
		private Place Erase(CEnhancedForm form,Place place,ref Locals locals)
		{
			// Erases section of the form with transparent color.
			// Run x, y, x2, y2
			// call by val.
			RunReturn r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x2 = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y2 = (int)r.vDouble;

			// Don't bother with options.
			Rectangle rec = new Rectangle(Math.Min(x,x2),Math.Min(y,y2),Math.Abs(x2-x)+1,Math.Abs(y2-y)+1);
			form.foreGraphics.FillRectangle(CRunner.foreBrush,rec);
			rec.Height += 1;
			rec.Width += 1;
			form.Invalidate(rec); // Invalidate to show.
			
			place.WordI ++;
			return place;
		}
		/// <summary>
		/// Parses centre x, y, the radius and a colour, and draws in the square of side 2*rad
		/// around the centre. For example, centre (50,40) with radius 10 gives
		/// Rectangle(40,30,20,20), invalidated as 21 by 21.
		/// </summary>
		private Place Circle(CEnhancedForm form,Graphics g,Place place,ref Locals locals)
		{
			// Run x, y, r
			// call by val.
			RunReturn r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int rad = (int)r.vDouble;
			place.WordI ++;
			
			// Run Color.
			Color c = CRunner.GetColor(ref place,ref locals);

			// Optional "f" feature.
			Rectangle rec = new Rectangle(x-rad,y-rad,2*rad,2*rad);
			string s;
			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				s = CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);
				// Only f fills. Any other option after the comma draws nothing, but the option
				// word is skipped either way.
				if(CRunner.UnfixModuleNames(s) == "f")
					g.FillEllipse(new SolidBrush(c),x-rad,y-rad,2*rad,2*rad);
				place.WordI ++;				
			}
			else
				g.DrawEllipse(new Pen(c),x-rad,y-rad,2*rad,2*rad);				
			rec.Height += 1;
			rec.Width += 1;
			form.Invalidate(rec); // Invalidate to show.
			return place;
		}
		/// <summary>
		/// Parses the text, font size, two corners and a colour, then lays the text out inside the
		/// normalised rectangle. The font uses the form's family and style at the given size, and a
		/// size of zero or less makes the Font constructor throw.
		/// </summary>
		private Place DrawString(CEnhancedForm form,Graphics g,Place place,ref Locals locals)
		{
			// Run string s, fontsize, x, y, x2, y2
			// call by val.			
			RunReturn r = CRunner.RunCode(place,true,true,ref locals);
			place = r.place;
			string s = r.vString;
			place.WordI ++;
			
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			double f = r.vDouble;
			place.WordI ++;

			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x2 = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y2 = (int)r.vDouble;
			place.WordI ++;
			
			// Run Color.
			Color color = CRunner.GetColor(ref place,ref locals);

			Rectangle rec = new Rectangle(Math.Min(x,x2),Math.Min(y,y2),Math.Abs(x2-x),Math.Abs(y2-y));
			g.DrawString(s,new Font(form.Font.Name,(float)f,form.Font.Style),new SolidBrush(color),rec);
			
			rec.Height += 1;
			rec.Width += 1;
			form.Invalidate(rec); // Invalidate to show.
			place.WordI ++;
			return place;
		}
		/// <summary>
		/// Loads the image through CRunner.BitmapFromString. With two more coordinates it is
		/// stretched into their rectangle; otherwise it is drawn at its own size with its top-left
		/// corner at x, y.
		/// </summary>
		private Place DrawImage(CEnhancedForm form,Graphics g,Place place,ref Locals locals)
		{
			// Run string s, x, y, x2, y2
			// call by val.
			RunReturn r = CRunner.RunCode(place,true,true,ref locals);
			place = r.place;
			string s = r.vString;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int x = (int)r.vDouble;
			place.WordI ++;
			r = CRunner.RunCode(place,false,true,ref locals);
			place = r.place;
			int y = (int)r.vDouble;
			Bitmap bmp = CRunner.BitmapFromString(s);

			// Optional parameters.
			Rectangle rec;
			if(CRunner.nextWord(true,ref place).Value == ",")
			{
				r = CRunner.RunCode(place,false,true,ref locals);
				place = r.place;
				int x2 = (int)r.vDouble;
				place.WordI ++;
				r = CRunner.RunCode(place,false,true,ref locals);
				place = r.place;
				int y2 = (int)r.vDouble;
				rec = new Rectangle(Math.Min(x,x2),Math.Min(y,y2),Math.Abs(x2-x),Math.Abs(y2-y));
				g.DrawImage(bmp,rec,new Rectangle(0,0,bmp.Width,bmp.Height),GraphicsUnit.Pixel);
				place.WordI ++;
			}
			else
			{
				rec = new Rectangle(x,y,bmp.Width,bmp.Height);
				g.DrawImage(bmp,x,y,new Rectangle(0,0,bmp.Width,bmp.Height),GraphicsUnit.Pixel);
			}
			rec.Height += 1;
			rec.Width += 1;
			form.Invalidate(rec); // Invalidate to show.
			return place;
			
		}
		/// <summary>
		/// Evaluates the form name, lowercased, and its title, then creates a hidden form with an
		/// opaque white background (ARGB -1) and registers it under that name. A name already in
		/// htControls makes Hashtable.Add throw.
		/// </summary>
		public MethodReturn addForm(Place place,ref Locals locals)
		{
			// Overall, addForm is very similar to addControl.
			place.WordI ++;
			RunReturn r = CRunner.RunCode(place ,true,true,ref locals);
			place = r.place;
			string name = r.vString.ToLower(CRunner.cul);		
			place.WordI ++;
			r = CRunner.RunCode(place,true,true,ref locals);
			place = r.place;
			string txt = r.vString;
			Color c = Color.FromArgb(-1);
			// Skip comma.
			place.WordI ++;

			CEnhancedForm cform = new CEnhancedForm();
			cform.Visible = false;			
			CRunner.htControls.Add(name,new WrapControl(cform,this));
			cform.name = name;			
			cform.Text = txt;
			cform.BackColor = c;
			// Add a default picture for old style forms.
			cform.graphics.FillRectangle(new SolidBrush(cform.BackColor),0,0,cform.Width,cform.Height);
			cform.Refresh();

			AddEvents(cform);

			return new MethodReturn(place);
		}
		/// <summary>
		/// Starts the form's mousedown sub with sender set to the form name. X and Y are bound to
		/// the names found at words 2 and 3 of the sub's header line, so the sub must declare two
		/// parameters there.
		/// </summary>
		private void MouseDown(object sender,MouseEventArgs e)
		{		
			CEnhancedForm cform = (CEnhancedForm)sender;
			Place mousep = (Place)CRunner.htSubs[cform.name + "_mousedown"];
			Hashtable ht = new Hashtable();
			ht.Add("sender",cform.name);
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[2]).Value,e.X.ToString(CRunner.cul));
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[3]).Value,e.Y.ToString(CRunner.cul));
			CRunner.StartSub(mousep,ht);
		}
		/// <summary>
		/// Same as MouseDown, but for the mousemove sub.
		/// </summary>
		private void MouseMove(object sender,MouseEventArgs e)
		{		
			CEnhancedForm cform = (CEnhancedForm)sender;
			Place mousep = (Place)CRunner.htSubs[cform.name + "_mousemove"];
			Hashtable ht = new Hashtable();
			ht.Add("sender",cform.name);
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[2]).Value,e.X.ToString(CRunner.cul));
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[3]).Value,e.Y.ToString(CRunner.cul));
			CRunner.StartSub(mousep,ht);
		}
		/// <summary>
		/// Same as MouseDown, but for the mouseup sub.
		/// </summary>
		private void MouseUp(object sender,MouseEventArgs e)
		{
			CEnhancedForm cform = (CEnhancedForm)sender;
			Place mousep = (Place)CRunner.htSubs[cform.name + "_mouseup"];
			Hashtable ht = new Hashtable();
			ht.Add("sender",cform.name);
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[2]).Value,e.X.ToString(CRunner.cul));
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[3]).Value,e.Y.ToString(CRunner.cul));
			CRunner.StartSub(mousep,ht);
		}
		/// <summary>
		/// Runs the form's show sub with only sender; Property calls this only when the sub exists.
		/// </summary>
		private void Show(CEnhancedForm form)
		{
			Place mousep = (Place)CRunner.htSubs[form.name + "_show"];
			Hashtable ht = new Hashtable();
			ht.Add("sender",form.name);
			CRunner.StartSub(mousep,ht);			
		}
		/// <summary>
		/// cancelClose is cleared before the sub runs, so only a cancelclose executed during this
		/// close sub keeps the form open.
		/// </summary>
		private void Close(CEnhancedForm form)
		{
			form.cancelClose = false; // Comes back true if it's true.
			Place mousep = (Place)CRunner.htSubs[form.name + "_close"];
			Hashtable ht = new Hashtable();
			ht.Add("sender",form.name);
			CRunner.StartSub(mousep,ht);			
		}
		/// <summary>
		/// The parameter at word 2 of the keypress sub receives the numeric Keys code, for example
		/// 65 for the A key.
		/// </summary>
		private void KeyDown(object sender,KeyEventArgs e)
		{
			CEnhancedForm f = (CEnhancedForm)sender;
			Place mousep = (Place)CRunner.htSubs[f.name + "_keypress"];
			Hashtable ht = new Hashtable();
			ht.Add("sender",f.name);
			ht.Add(((Word)((Line)CRunner.lines[mousep.LineI]).words[2]).Value,((int)e.KeyCode).ToString(CRunner.cul));
			CRunner.StartSub(mousep,ht);		
		}
		/// <summary>
		/// Attaches a handler only when its sub exists, so the htSubs lookup in that handler finds
		/// an entry.
		/// </summary>
		private void AddEvents(CEnhancedForm form)
		{
			if(CRunner.htSubs.Contains(form.name + "_mousedown"))
				form.MouseDown += new MouseEventHandler(MouseDown);
			if(CRunner.htSubs.Contains(form.name + "_mousemove"))
				form.MouseMove += new MouseEventHandler(MouseMove);
			if(CRunner.htSubs.Contains(form.name + "_mouseup"))
				form.MouseUp += new MouseEventHandler(MouseUp);
			if(CRunner.htSubs.Contains(form.name + "_keypress"))
				form.KeyDown += new KeyEventHandler(KeyDown);
		}
		/// <summary>
		/// Attaches one handler by lowercase event name. Unknown names are ignored, and nothing
		/// here checks that the sub exists.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName)
		{
			CEnhancedForm form = (CEnhancedForm)sender;
			switch(eventName)
			{
				case "mousedown":
					form.MouseDown += new MouseEventHandler(MouseDown);
					break;
				case "mousemove":
					form.MouseMove += new MouseEventHandler(MouseMove);
					break;
				case "mouseup":
					form.MouseUp += new MouseEventHandler(MouseUp);
					break;
				case "keypress":
					form.KeyDown += new KeyEventHandler(KeyDown);
					break;
			}		
		}
			#region // Interfaces.
		/// <summary>
		/// Builds a form from a designer definition string through
		/// CBuildDesigner.FormGetProperties. Unlike addForm, the colour comes from the definition,
		/// and a non-empty picture name is drawn over the background.
		/// </summary>
		public void ShortAdd(string s)
		{
			CEnhancedForm form = new CEnhancedForm();
			string name,txt,pic;
			Color c;
			CBuildDesigner.FormGetProperties(s,out name,out txt,out pic,out c);
			form.name = name.ToLower(CRunner.cul);			
			form.Text = txt;
			form.BackColor = c;
			form.Visible = false;			
			CRunner.htControls.Add(form.name,new WrapControl(form,this));
			// Add a default picture for old style forms.
			form.graphics.FillRectangle(new SolidBrush(form.BackColor),0,0,form.Width,form.Height);
			if(pic.Length > 0)
				LoadPicture(form,pic);
			form.Refresh();

			AddEvents(form);			
		}
		/// <summary>
		/// Closing handler, attached on the first show. For the main form it runs the close sub
		/// unless the program is quitting, cancels the close if cancelclose was set, and otherwise
		/// ends the program. Other forms are not really closed: after their close sub, the close is
		/// cancelled, the form is hidden and dropped from the display stack, and the new top form
		/// is shown.
		/// </summary>
		public void HideForm(object sender, CancelEventArgs e)
		{
			if(sender == CRunner.mainForm) // Shortcut for closing the form.
			{				
				// CRunner.blnQuitFlag must be checked every time because then there is no switching between main windows.
				if(CRunner.blnQuitFlag == false)
				{
					// Run a close event for main forms. (It can be hidden with flag).
					if(CRunner.htSubs.Contains(CRunner.mainForm.name + "_close"))
						Close(CRunner.mainForm);
					if(CRunner.blnQuitFlag == false && CRunner.mainForm.cancelClose == true)
					{
						e.Cancel = true;
						return;
					}
				}
				if(CRunner.mainForm != null)
					CRunner.CloseProgram();
			}
			// While quitting, the close goes ahead without running the sub of a form that is not
			// the main form.
			if(CRunner.blnQuitFlag == true)
				return;
			CEnhancedForm form = ((CEnhancedForm)((Form)sender));
			// Run a close event for every form.
			if(CRunner.htSubs.Contains(form.name + "_close"))
				Close(form);			
			if(form.cancelClose == true)
			{
				e.Cancel = true;
				return;
			}
			// The form object stays alive so it can be shown again later.
			e.Cancel = true; // Cancel the closing.
			form.Hide();
			CRunner.alFormsDisplayOrder.Remove(form);			
			((Form)CRunner.alFormsDisplayOrder[CRunner.alFormsDisplayOrder.Count - 1]).Show();
		}
		/// <summary>
		/// The file name is combined with CRunner.b4pDir, and Path.Combine keeps an absolute path
		/// unchanged. Any load failure is caught and leaves the current picture in place.
		/// </summary>
		private void LoadPicture(CEnhancedForm frm,string file)
		{			
			try
			{
				Bitmap bmp = new Bitmap(Path.Combine(CRunner.b4pDir,file));
				Rectangle r = new Rectangle(0,0,bmp.Width,bmp.Height);
				frm.graphics.DrawImage(bmp,frm.destRect,r,GraphicsUnit.Pixel); // stretch
				bmp.Dispose();				
			}
			catch{}
		}
		/// <summary>
		/// Stretches the whole bitmap over destRect. The caller keeps ownership, and the bitmap is
		/// not disposed here.
		/// </summary>
		private void LoadPicture(CEnhancedForm frm,Bitmap bitmap)
		{			
			Rectangle r = new Rectangle(0,0,bitmap.Width,bitmap.Height);
			frm.graphics.DrawImage(bitmap,frm.destRect,r,GraphicsUnit.Pixel); // stretch			
		}
		#endregion
	}
}
