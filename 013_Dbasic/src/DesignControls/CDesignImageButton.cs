/*
 * Draws a designer-surface image button from a double-buffered image of background, bitmap and
 * selection outline, with the caption centred on top in a bold font. The background is one of
 * three things: the button's own colour, the parent's colour, or the matching piece of the form's
 * background image when the button is transparent on a form in picture mode. When transparent is
 * set, a colour key taken from the bitmap's top-left pixel lets the background show through that
 * colour. FromString and ToString convert to and from an addimagebutton line, and CopyControl
 * clones the button. SpecialProperties exchanges image, mode and transparency with the designer's
 * editor, while mouse and key input go to frmDesign.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;

namespace Dbasic.DesignControls
{
	
	public class CDesignImageButton : Panel, IDesignControl
	{	
		private Font fontVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private bool mouseDown=false, mouseMove=false;
		private int px=0, py=0;
		private string imageMode;
		/// <summary>
		/// Graphics over the off-screen button bitmap; OnPaint rebuilds both whenever the control
		/// size changes.
		/// </summary>
		private Graphics g;
		private Bitmap button;
		private string picFile="", nameVal;
		private bool enabledVal=true;
		private bool visibleVal=true;
		private Bitmap bitmap;
		/// <summary>
		/// When true, the background comes from the parent or the form image, and imageAttr keys
		/// out the bitmap's top-left colour.
		/// </summary>
		private bool transparent=true;
		/// <summary>
		/// Holds the colour key used by every DrawImage call for the bitmap; it is set or cleared
		/// wherever transparent or the bitmap changes.
		/// </summary>
		private ImageAttributes imageAttr=new ImageAttributes();
		private SolidBrush brush=new SolidBrush(Color.FromArgb(-2830136));
		private SolidBrush textBrush=new SolidBrush(Color.Black);
		private Pen pen=new Pen(Color.Black);
	
		/// <summary>
		/// Used for new and copied buttons: sets a bold font from the designer's font name and the
		/// form's font size, an 85 by 30 size, the default background and the centred image mode.
		/// </summary>
		public CDesignImageButton(frmDesign frmDesign)
		{

			font=new Font(frmDesign.font.Name,((Form)frmDesign).Font.Size, FontStyle.Bold);
			this.Size=new Size(85,30);
			this.BackColor=Color.FromArgb (-2830136);
			
			this.frmDesign=frmDesign;

			this.MouseDown+=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove+=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp+=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize+=new EventHandler(CDesignButton_Resize);

			this.imageMode="cCenterImage";
			#region Update D1.3.3
			this.Tag=2;
			#endregion
		}
		
		/// <summary>
		/// Used when loading: size, colours, font and image mode are left for FromString to set.
		/// The font must be set before the first paint, since OnPaint measures the caption with it.
		/// </summary>
		public CDesignImageButton(frmDesign frmDesign, string name)
		{

			this.name=name;
			this.frmDesign=frmDesign;

			this.MouseDown+=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove+=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp+=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize+=new EventHandler(CDesignButton_Resize);

			#region Update D1.3.3
			this.Tag=2;
			#endregion
		}
			
		
		/// <summary>
		/// Focus and ActiveControl are set first so the designer treats this button as current. The
		/// ref arguments let frmDesign update this button's drag state.
		/// </summary>
		private void CDesignButton_MouseDown(System.Object sender, MouseEventArgs e)
		{
			((Control)this).Focus();
			this.frmDesign.ActiveControl = this;
			this.frmDesign.mMouseDown(this,ref px, ref py, e, ref mouseMode, ref mouseDown);
		}
				
		private void CDesignButton_MouseMove(System.Object sender, MouseEventArgs e)
		{
			this.frmDesign.mMouseMove(this,ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
		}
		
		/// <summary>
		/// Ends a drag by clearing the flags shared with frmDesign.
		/// </summary>
		private void CDesignButton_MouseUp(System.Object sender, MouseEventArgs e)
		{
			mouseDown=false;
			mouseMove=false;
		}
		
		/// <summary>
		/// The fields follow the out-parameter order of ImageButtonGetProperties. The parent name
		/// is lowercased for the match in FromString, and the font size comes last.
		/// </summary>
		public  override string ToString()
		{
			string val_result;
			val_result="addimagebutton("+this.frmDesign.Psik(((IDesignControl)(object)this.Parent).name.ToLower(CRunner.cul), true, false)
						+this.frmDesign.Psik(this.name, true, false)
						+this.frmDesign.Psik(this.Left, true)
						+this.frmDesign.Psik(this.Top, true)
						+this.frmDesign.Psik(this.Width, true)
						+this.frmDesign.Psik(this.Height, true)
						+this.frmDesign.Psik(this.Text,  true, true)
						+this.frmDesign.Psik(this.BackColor.R,  true)
						+this.frmDesign.Psik(this.BackColor.G,  true)
						+this.frmDesign.Psik(this.BackColor.B,  true)
						+this.frmDesign.Psik(this.ForeColor.R,  true)
						+this.frmDesign.Psik(this.ForeColor.G,  true)
						+this.frmDesign.Psik(this.ForeColor.B,  true)
						+this.frmDesign.Psik(this.imageMode,  true, true)
						+this.frmDesign.Psik(this.picFile,  true, true) 
						+this.frmDesign.Psik(this.transparent.ToString(CRunner.cul),  true, false)
						+this.frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false)
						+this.frmDesign.Psik(this.myVisible.ToString(CRunner.cul), true, false)
						+this.frmDesign.Psik(font.Size.ToString(CRunner.cul),  false, false)+")@";
			return val_result;
		}
		
		public static void FromString(frmDesign _frmDesign, string s)
		{
			float fontsize;
			int left, top,width,height;
			string name, caption, parent;
			CDesignImageButton mybutton;
			string imageMode, picname;
			Color backcolor, forecolor;
			bool transparent, enabled, visible;
			

			CBuildDesigner.ImageButtonGetProperties(s, out parent, out name, out left,out top,out width,out height,out caption, out backcolor, out forecolor, out imageMode, out picname, out transparent, out enabled, out visible,out fontsize);

			mybutton=new CDesignImageButton(_frmDesign, name);
			
			mybutton.Left=left;
			mybutton.Top=top;
			mybutton.Width=width;
			mybutton.Height=height;
			mybutton.Text=caption;
			mybutton.BackColor=backcolor;
			mybutton.ForeColor=forecolor;
			mybutton.myEnabled=enabled;
			mybutton.myVisible=visible;
			mybutton.font=new Font(_frmDesign.font.Name, fontsize,FontStyle.Bold);
			// The mode is stored as read; OnPaint compares it case-insensitively and draws any
			// unknown value at the top-left.
			mybutton.imageMode=imageMode;
			mybutton.picFile =picname;
				
			if (picname.Length>0)
				mybutton.LoadPicture();
	
			// The key is set after LoadPicture because it samples the loaded bitmap's pixel (0,0)
			// as both the low and high bound, so only that exact colour becomes see-through.
			mybutton.transparent=transparent;
			if (mybutton.transparent && mybutton.bitmap!=null)
				mybutton.imageAttr.SetColorKey(mybutton.bitmap.GetPixel(0,0),mybutton.bitmap.GetPixel(0,0));
			
			//add the created control to the parent
		
			IDesignControl parentOBJ=null;
			// The parent must already be listed in alControls under a name whose lowercase form
			// equals the saved parent name.
			foreach (IDesignControl c in _frmDesign.alControls)
			{
				if (c.name.ToLower(CRunner.cul)==parent){
					parentOBJ=c;
					break;
				}
			}
			
			((Control)(object)parentOBJ).Controls.Add(mybutton);
			
			_frmDesign.alControls.Add(mybutton);
			
			mybutton.ChangeProperties();
			
		}
		
			
		/// <summary>
		/// Left empty so the base class does not erase the background; OnPaint covers the whole
		/// area through the buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
	
		}
		
		/// <summary>
		/// The path is resolved against CRunner.b4pDir. A failure is reported and swallowed,
		/// leaving bitmap unchanged.
		/// </summary>
		private void LoadPicture()
		{
			try
			{
				bitmap=new Bitmap(Path.Combine(CRunner.b4pDir,this.picFile));
			}
			catch 
			{
				Form1.ShowSourceError("Can't load image: "+picFile); 
			}
		}	
		
			
		/// <summary>
		/// Only the brush colours are refreshed here; the colour key and the bitmap are handled
		/// where they change.
		/// </summary>
		public void ChangeProperties()
		{
			brush.Color=BackColor;
			textBrush.Color=ForeColor;
			this.Refresh();
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			//create the double buffer bitmap and graphics
			if (button==null || button.Size!=this.Size)
			{
				// The buffer is rebuilt when it is missing or no longer matches the control's
				// size, so it always covers the client area.
				button = new Bitmap(this.Width, this.Height);
				g = Graphics.FromImage(button);
			}

			//paint the backgound of the control
			if (!transparent)
			{
				//draw the background color
				g.FillRectangle(brush, 0, 0, this.Width, this.Height);
			}
			else if (this.Parent is Panel ||  !frmDesign.picMode)
			{
				//draw the color of the parent if its a panel
				g.FillRectangle(new SolidBrush(Parent.BackColor), 0, 0, this.Width, this.Height);
			}
			else
			{
				//draw a piece of the form picture
				double _w,_h;
				// Maps control coordinates onto the background image. With CRunner.screenX 240 and
				// an image 480 pixels wide, _w is 0.5, so Left 20 and Width 85 read source x 40
				// and width 170 from the image.
				_w=(double)CRunner.screenX/this.frmDesign.bgdImage.Width;
				_h=(double)CRunner.screenY/this.frmDesign.bgdImage.Height;
			
				g.DrawImage(frmDesign.bgdImage,new Rectangle(0,0,this.Width,this.Height),new Rectangle((int)(this.Left/_w),(int)(this.Top/_h),(int)(this.Width/_w),(int)(this.Height/_h)),GraphicsUnit.Pixel);
			}
				
			// Every mode draws through imageAttr so the colour key applies. Centring uses integer
			// division: width 85 and a bitmap 45 pixels wide give x = 42 - 22 = 20.
			if (bitmap!=null)
			{
				switch (imageMode.ToLower(CRunner.cul))
				{
					case "ccenterimage":
						g.DrawImage(bitmap,new Rectangle(this.Width/2-bitmap.Width/2,this.Height/2-bitmap.Height/2,bitmap.Width,bitmap.Height),0,0,bitmap.Width,bitmap.Height,GraphicsUnit.Pixel, imageAttr);
						break;
					case "cstretchimage":
						g.DrawImage(bitmap,new Rectangle(0,0,this.Width,this.Height),0,0,bitmap.Width,bitmap.Height,GraphicsUnit.Pixel, imageAttr);
						break;
					default:
						g.DrawImage(bitmap, new Rectangle(0,0, bitmap.Width,bitmap.Height), 0,0,bitmap.Width,bitmap.Height,GraphicsUnit.Pixel,imageAttr);
						break;
				}
			}
			
			//draw the rectangle
			if(pen.Color==Color.Red || pen.Color==Color.Yellow){
				// Drawn into the buffer so the outline is part of the copied image.
				g.DrawRectangle(pen,0,0,this.Width-1,this.Height-1);
			}
			
			//copy to the control from the double buffer
			e.Graphics.DrawImage(button,0,0);
			
			//write the text
			SizeF stringSize=e.Graphics.MeasureString(this.Text, font);
			// The caption is drawn straight onto the screen after the buffer copy, centred by its
			// measured size: width 85 and a text 45 wide put it at x = 20.
			e.Graphics.DrawString(base.Text, font, textBrush, (this.Width-stringSize.Width)/2, (this.Height-stringSize.Height)/2);

			// The frmDesign pen painting comes last, so it lies over the caption.
			if (pen.Color==Color.Red)
				this.frmDesign.PaintRedPen(e,this);
			if(pen.Color==Color.Yellow)
				this.frmDesign.PaintYellowPen(e,this);
		}
		
		/// <summary>
		/// Key input is forwarded to the designer while this button has focus, and the base handler
		/// is not called.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			this.frmDesign.MyKeyDown(e);
		}
		
		
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			this.frmDesign.MyKeyPress(e);
		}
	
		
		private void CDesignButton_Resize(System.Object sender, EventArgs e)
		{
			this.Refresh();
		}
		
		/// <summary>
		/// The loaded bitmap is released before the base panel.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			
			if (bitmap!=null) bitmap.Dispose() ;
			
			base.Dispose(disposing);
		}
		
		public string name
		{
			get
			{
				return nameVal;
			}
			set
			{
				nameVal=value;
			}
		}
			
		public Font font
		{
			get
			{
				return fontVal;
			}
			set
			{
				fontVal=value;
			}
		}
		
		public Color PenColor
		{
			set
			{
				pen.Color=value;
			}
		}
		
		/// <summary>
		/// Returns the shared static array, so every image button reports the same instance.
		/// </summary>
		public string[] EventsName
		{
			get
			{
				return events;
			}
		}
		
		
		/// <summary>
		/// Stored only for ToString, separately from the Control's own Enabled and Visible.
		/// </summary>
		public bool myEnabled
		{
			get
			{
				return enabledVal;
			}
			set
			{
				enabledVal=value;
			}
		}
		
		public bool myVisible
		{
			get
			{
				return visibleVal;
			}
			set
			{
				visibleVal=value;
			}
		}
		
		
		/// <summary>
		/// The copy is offset 10 pixels, takes the next free "ImageButton" name and shares this
		/// button's Font object. Its picture is loaded again from the same file.
		/// </summary>
		public void CopyControl()
		{
			CDesignImageButton button;
			
			button=new CDesignImageButton(this.frmDesign);
			
			button.Left=this.Left+10;
			button.Top=this.Top+10;
			button.Text=this.Text;
			button.name=this.frmDesign.NextAvailableName("ImageButton");	
			button.Width=this.Width;
			button.Height=this.Height;
			button.font=this.font;
			button.BackColor=this.BackColor;
			button.ForeColor=this.ForeColor;
			button.myEnabled=this.myEnabled;
			button.myVisible=this.myVisible;
			button.transparent=this.transparent;
			button.imageMode=imageMode;
			button.picFile=this.picFile;
			if (button.picFile!="") button.LoadPicture();
			// The key is taken from this control's transparency and from the copy's own bitmap,
			// when it has one.
			if (!transparent) 
				button.imageAttr.ClearColorKey();
			else 
				if (button.bitmap !=null)
				button.imageAttr.SetColorKey(button.bitmap.GetPixel(0,0),button.bitmap.GetPixel(0,0));
			
			// Inserted right after the parent's entry; if the parent is not listed, IndexOf gives
			// -1 and the copy goes to index 0.
			button.Parent=this.Parent;
			int cindex=this.frmDesign.alControls.IndexOf(button.Parent);
			this.frmDesign.alControls.Insert(cindex+1,button);
			button.BringToFront();
			button.ChangeProperties();
			
		}
		
		/// <summary>
		/// chkChecked doubles as the Transparent box while this button is edited, and its text goes
		/// back to Checked on close. When save is true, cmbImageMode must have a selected item.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			
			if (save)
			{
				this.transparent=this.frmDesign.chkChecked.Checked;
				this.imageMode=this.frmDesign.cmbImageMode.SelectedItem.ToString();
								
				if (this.frmDesign.txtImage.Text.Length>0)
				{
					// The image is reloaded only when the name changed and CRunner.b4pDir is set.
					if (this.frmDesign.txtImage.Text!=picFile )
					{
						try
						{
							if (CRunner.b4pDir=="")
							{
								Form1.ShowSourceError("Unknown application directory. Please save the source code first.");
							}
							else
							{
								this.picFile=this.frmDesign.txtImage.Text;
								LoadPicture();
							}
						}
						catch
						{
							picFile="";
							Form1.ShowSourceError("Error loading image file.");
						}
					}
				}
				else
				{
					// An empty image box removes the picture.
					picFile="";
					bitmap=null;
				}		
				
				// The key is recomputed after any picture change so it samples the current bitmap,
				// and ClearColorKey drops it when transparency is off.
				if (!transparent) 
					this.imageAttr.ClearColorKey();
				else 
					if (bitmap!=null)
					this.imageAttr.SetColorKey(bitmap.GetPixel(0,0),bitmap.GetPixel(0,0));
			}
			
			this.frmDesign.txtImage.Enabled=!close;
			this.frmDesign.chkChecked.Enabled=!close;
			this.frmDesign.cmbImageMode.Enabled=!close;
			
			
			if (!close)
			{
				this.frmDesign.chkChecked.Text="Transparent";
				this.frmDesign.chkChecked.Checked=this.transparent;
				this.frmDesign.txtImage.Text=this.picFile;
				this.frmDesign.cmbImageMode.SelectedItem=imageMode;
			}
			else
			{
				this.frmDesign.chkChecked.Text="Checked";
				this.frmDesign.chkChecked.Checked=false;
				this.frmDesign.txtImage.Text="";
				this.frmDesign.cmbImageMode.SelectedIndex=-1;
			}

		}
		
		/// <summary>
		/// Shared by all image buttons and returned by EventsName.
		/// </summary>
		protected static string[] events={"ButtonDown", "ButtonUp", "Click"};

		#region Implementation of IDesignControl

		/// <summary>
		/// These interface members forward to the Panel's own position and size.
		/// </summary>
		int IDesignControl.Top
		{

			get
			{
				return base.Top;
			}

			set
			{
				base.Top = value;
			}
		}

		int IDesignControl.Left
		{

			get
			{
				return base.Left;
			}

			set
			{
				base.Left = value;
			}
		}

		int IDesignControl.Width
		{

			get
			{
				return base.Width;
			}

			set
			{
				base.Width = value;
			}
		}

		int IDesignControl.Height
		{

			get
			{
				return base.Height;
			}

			set
			{
				base.Height = value;
			}
		}
		#endregion
	}
}
