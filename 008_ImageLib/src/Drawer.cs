/*
 * Draws lines, shapes, images and text onto a target, then asks the form to repaint the changed
 * areas. The target is either a form's drawing surface, read from the form by reflection, or an
 * in-memory image. Text uses the form's font name and style at a size the caller gives. The
 * transparent-image path uses a color key set earlier with SetTransparentColor1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ImageLib
{
	public class Drawer : IDisposable
	{
		System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();

		Form frm;
		System.Drawing.Graphics g;
		System.Drawing.Font fnt;

		/// <summary>
		/// ForeLayer picks which public field of the form's runtime type supplies the Graphics:
		/// "foreGraphics" when true and "graphics" when false. If that field is absent, GetField
		/// returns null and the GetValue call throws.
		/// </summary>
		public Drawer(Form FormName, bool ForeLayer)
		{
			frm=FormName;
			System.Reflection.FieldInfo fi;
			
			if (ForeLayer==false)
			{
				fi=frm.GetType().GetField("graphics");
				g=(System.Drawing.Graphics)fi.GetValue(frm);
			}
			else
			{
				fi=frm.GetType().GetField("foreGraphics");
				g=(System.Drawing.Graphics)fi.GetValue(frm);
			}

			fnt=frm.Font;
		}

		/// <summary>
		/// Draws into the image, but the object must still be a Form, because text takes its font
		/// and Refresh calls Invalidate on it.
		/// </summary>
		public Drawer(Image image,object b4pObject5)
		{
			frm=(Form)b4pObject5;
			g=System.Drawing.Graphics.FromImage(image);
			fnt=frm.Font;
		}

		public double DLLVersion
		{
			get
			{
				return 1.0;
			}
		}

		/// <summary>
		/// When transparent is set, pixels that match the color key from SetTransparentColor1 are
		/// skipped; until a key is set, both branches draw the same.
		/// </summary>
		public void DrawImage1(Image image,System.Drawing.Rectangle rectSrc,System.Drawing.Rectangle rectDest,bool transparent)
		{
			if (transparent)
				g.DrawImage(image,rectDest,rectSrc.X,rectSrc.Y,rectSrc.Width,rectSrc.Height,GraphicsUnit.Pixel,ia);
			else
				g.DrawImage(image,rectDest,rectSrc,GraphicsUnit.Pixel);
		}

		public void DrawLine(System.Drawing.Pen pen,int x1,int y1,int x2,int y2)
		{
			g.DrawLine(pen,x1,y1,x2,y2);
		}
		
		public void DrawRectangle(System.Drawing.Pen pen,System.Drawing.Rectangle rect)
		{
			g.DrawRectangle(pen,rect);
		}

		public void DrawRectangle(System.Drawing.Pen pen,int x,int y,int width,int height)
		{
			g.DrawRectangle(pen,x,y,width,height);
		}

		public void DrawEllipse(System.Drawing.Pen pen,System.Drawing.Rectangle rect)
		{
			g.DrawEllipse(pen,rect);
		}

		public void FillRectangle(SolidBrush brush,System.Drawing.Rectangle rect)
		{
			g.FillRectangle(brush,rect);
		}

		public void FillRectangle(SolidBrush brush,int x,int y,int width,int height)
		{
			g.FillRectangle(brush,x,y,width,height);
		}

		public void FillEllipse(SolidBrush brush,System.Drawing.Rectangle rect)
		{
			g.FillEllipse(brush,rect);
		}

		public void DrawString1(string String,float FontSize,SolidBrush brush,float x,float y)
		{
			g.DrawString(String,(new Font(frm.Font.Name,FontSize,frm.Font.Style)),brush,x,y);
		}

		public void DrawString2(string String,float FontSize,SolidBrush brush,System.Drawing.Rectangle rect)
		{
			g.DrawString(String,(new Font(frm.Font.Name,FontSize,frm.Font.Style)),brush,rect);
		}

		/// <summary>
		/// Equal low and high bounds make only this exact color transparent.
		/// </summary>
		public void SetTransparentColor1(Color color)
		{
			ia.SetColorKey(color,color);
		}

		public int StringWidth(string String,float FontSize)
		{
			// The measured float width is truncated, so 35.7 becomes 35.
			return (int)g.MeasureString(String,(new Font(frm.Font.Name,FontSize,frm.Font.Style))).Width;
		}

		public int StringHeight(string String,float FontSize)
		{
			return (int)g.MeasureString(String,(new Font(frm.Font.Name,FontSize,frm.Font.Style))).Height;
		}

		/// <summary>
		/// Width and height grow by one because a DrawRectangle outline covers width+1 by height+1
		/// pixels. For example, DrawRectangle(pen,10,10,20,20) touches x 10 to 30, and
		/// Refresh(10,10,20,20) invalidates a 21-wide area that covers it.
		/// </summary>
		public void Refresh(int x,int y,int width,int height)
		{
			frm.Invalidate(new System.Drawing.Rectangle(x,y,width+1,height+1));
		}

		public void Refresh(System.Drawing.Rectangle rect)
		{
			rect.Width+=1;
			rect.Height+=1;
			frm.Invalidate(rect);
		}

		public void Dispose()
		{
			frm=null;
			if (g!=null)
				g.Dispose();
		}
	}
}
