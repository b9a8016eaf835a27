/*
 * Draws a designer-surface image control. It fills its area with the background colour, then
 * paints a loaded bitmap centred, stretched or at the top-left, according to imageMode. FromString
 * rebuilds the control from a saved addimage line, ToString writes it back in the same field
 * order, and CopyControl clones it next to the original. Mouse input is handed to the owning
 * frmDesign, which updates the drag state in px, py, mouseMode and mouseDown through the ref
 * arguments. After a new bitmap is loaded, ChangeProperties has to run so that srcRect covers it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Dbasic.DesignControls
{
	
	public partial class CDesignImage : Panel, IDesignControl
	{	
		private Font fontVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private bool mouseDown=false, mouseMove=false;
		private int px=0, py=0;
		private string imageMode;
		/// <summary>
		/// Fill colour for the whole client area; ChangeProperties resets it to BackColor.
		/// </summary>
		private SolidBrush brush=new SolidBrush(Color.FromArgb(-2830136));
		/// <summary>
		/// Its colour decides the selection outline: OnPaint draws an outline only when the colour
		/// is Red or Yellow.
		/// </summary>
		private Pen pen=new Pen(Color.Black);
		private string picFile="", nameVal;
		private Bitmap bitmap;
		/// <summary>
		/// srcRect is sized only in ChangeProperties and its X and Y stay 0, so it spans the whole
		/// bitmap only once that method has run after a load.
		/// </summary>
		private Rectangle srcRect, destRect;
		
		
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
		/// The path is resolved against CRunner.b4pDir. A failed load is reported and swallowed, so
		/// bitmap keeps its previous value and callers see no exception.
		/// </summary>
		private void LoadPicture()
		{
			try
			{
				bitmap=new Bitmap(Path.Combine(CRunner.b4pDir,picFile));
			}
			catch 
			{
				Form1.ShowSourceError("Can't load image: "+picFile); 
			}
		}	
			
		
		/// <summary>
		/// Focus and ActiveControl are set before delegating, so the designer treats this control
		/// as the current one during the drag.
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
		/// Clears the drag flags and repaints so that the final position is drawn.
		/// </summary>
		private void CDesignButton_MouseUp(System.Object sender, MouseEventArgs e)
		{
			mouseDown=false;
			mouseMove=false;
			this.Refresh();
		}
					
		private void CDesignButton_Resize(System.Object sender, EventArgs e)
		{
			this.Refresh();
		}
		
		/// <summary>
		/// Builds one addimage(...) line ending in '@'. The parent name is lowercased, which is
		/// what FromString matches against, and the fields follow the out-parameter order of
		/// ImageGetProperties.
		/// </summary>
		public  override string ToString()
		{
			string val_result;
			val_result="addimage("+this.frmDesign.Psik(((IDesignControl)(object)this.Parent).name.ToLower(CRunner.cul), true, false)
						+this.frmDesign.Psik(this.name, true, false)
						+this.frmDesign.Psik(this.Left, true)
						+this.frmDesign.Psik(this.Top, true)
						+this.frmDesign.Psik(this.Width, true)
						+this.frmDesign.Psik(this.Height, true)
						+this.frmDesign.Psik(this.imageMode,  true, true)
						+this.frmDesign.Psik(this.picFile,  true, true)
						+this.frmDesign.Psik(this.BackColor.R,  true)
						+this.frmDesign.Psik(this.BackColor.G,  true)
						+this.frmDesign.Psik(this.BackColor.B,  true)
						+this.frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false)
						+this.frmDesign.Psik(this.myVisible.ToString(CRunner.cul), false, false)+")@";
			return val_result;
		}
		
		public static void FromString(frmDesign _frmDesign, string s)
		{
			int left, top,width,height;
			string name, parentname;
			CDesignImage mypanel;
			string imageMode, picname;
			Color color;
			bool enabled, visible;
			
			CBuildDesigner.ImageGetProperties(s, out parentname, out name, out left,out top,out width,out height,out imageMode, out picname, out color,out enabled, out visible);

			mypanel=new CDesignImage(_frmDesign, name);

		
			mypanel.Left=left;
			mypanel.Top=top;
			mypanel.Width=width;
			mypanel.Height=height;
			mypanel.BackColor=color;
			
			// Normalises the case of the mode, and any unrecognised value becomes cNormalImage;
			// for example, "CSTRETCHIMAGE" is stored as "cStretchImage".
			switch (imageMode .ToLower(CRunner.cul)){
				case "ccenterimage":
					mypanel.imageMode="cCenterImage";
					break;
				case "cstretchimage":
					mypanel.imageMode="cStretchImage";
					break;
				default:
					mypanel.imageMode="cNormalImage";
					break;
			}
									
			mypanel.picFile=picname;
			if (picname.Length>0)
				mypanel.LoadPicture();
	
						
			mypanel.myEnabled=enabled;
			mypanel.myVisible=visible;
				
			
			//add the created control to the parent
			IDesignControl parent=null;
			// The parent must already be in alControls, with a lowercased name equal to
			// parentname; the first match wins.
			foreach (IDesignControl c in _frmDesign.alControls)
			{
				if (c.name.ToLower(CRunner.cul)==parentname){
					parent=c;
					break;
				}
			}
			((Control)(object)parent).Controls.Add(mypanel);
			
			// The control is appended after its parent was found in the list, which keeps the
			// parent ahead of the child.
			_frmDesign.alControls.Add(mypanel);
			
			// Called last so that srcRect and the brush reflect the loaded bitmap and BackColor.
			mypanel.ChangeProperties();
		}
					
		protected static string[] events={"Click"};
	
		/// <summary>
		/// Left empty so the base class does not erase the background; OnPaint fills the whole area
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
	
		}
	
		public void ChangeProperties()
		{
			brush.Color=this.BackColor;
			// Setting the pen to BackColor removes a Red or Yellow outline unless BackColor is
			// exactly one of those colours.
			pen.Color=this.BackColor;
			if (bitmap!=null)
			{
				srcRect.Height=bitmap.Height;
				srcRect.Width=bitmap.Width;
			}			
			this.Refresh();
		}
		
		
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(brush, 0, 0, this.Width, this.Height);
			if (bitmap!=null)
			{
				switch (imageMode.ToLower(CRunner.cul))
				{	
					case "ccenterimage":
						// Centring uses integer division: a control 100 pixels wide and a bitmap
						// 40 pixels wide give x = 50 - 20 = 30. A bitmap larger than the control
						// gets a negative offset.
						g.DrawImage(bitmap,new Rectangle(this.Width/2-bitmap.Width/2,this.Height/2-bitmap.Height/2,bitmap.Width,bitmap.Height),srcRect,GraphicsUnit.Pixel);
						break;
					case "cstretchimage":
						g.DrawImage(bitmap,new Rectangle(0,0,this.Width,this.Height),srcRect,GraphicsUnit.Pixel);	
						break;
					default: 
						g.DrawImage(bitmap, new Rectangle(0,0, bitmap.Width,bitmap.Height),srcRect,GraphicsUnit.Pixel);
						break;
				}
			}
		
			//draw the rectangle
			if(pen.Color==Color.Red || pen.Color==Color.Yellow){
				// The outline sits one pixel inside the edge so that the right and bottom sides
				// stay visible.
				g.DrawRectangle(pen,0,0,this.Width-1,this.Height-1);}
			if(pen.Color==Color.Yellow)
				this.frmDesign.PaintYellowPen(e,this);
			if(pen.Color==Color.Red){
				this.frmDesign.PaintRedPen(e,this);}
			
		}
				
		protected override void Dispose(bool disposing)
		{
			
			// The loaded bitmap is released before the base panel.
			if (bitmap!=null) bitmap.Dispose() ;
			
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Stored only for ToString; it is kept apart from the Control's own Enabled and Visible,
		/// which stay untouched.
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
		
		public string[] EventsName
		{
			get
			{
				return events;
			}
		}
		
		private bool enabledVal=true;
		private bool visibleVal=true;
		
		
		/// <summary>
		/// The copy is offset 10 pixels right and down, gets the next free "Image" name and shares
		/// this control's Font object.
		/// </summary>
		public void CopyControl()
		{
			CDesignImage panel;
			
			panel=new CDesignImage(frmDesign);
			
			panel.Left=this.Left+10;
			panel.Top=this.Top+10;
			panel.imageMode=imageMode;
			panel.name=this.frmDesign.NextAvailableName("Image");	
			panel.Width=this.Width;
			panel.Height=this.Height;
			panel.font=this.font;
			panel.BackColor=this.BackColor;
			panel.ForeColor=this.ForeColor;
			panel.picFile=this.picFile;
			if (this.picFile.Length>0)
				panel.LoadPicture();
				
			panel.myEnabled=myEnabled;
			panel.myVisible=myVisible;
			
			panel.Parent=this.Parent;
			// Inserting right after the parent's entry keeps the parent ahead of the copy; if the
			// parent is not listed, IndexOf gives -1 and the copy goes to index 0.
			int cindex=this.frmDesign.alControls.IndexOf(panel.Parent);
			this.frmDesign.alControls.Insert(cindex+1,panel);
			panel.BringToFront();
			panel.ChangeProperties();
			
		}
		
		
		/// <summary>
		/// close true means the editor is leaving this control: the text and font fields are
		/// re-enabled and the image fields are cleared. save true first copies the editor values
		/// into the control, and cmbImageMode must then have a selected item.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			this.frmDesign.txtFontColor.Enabled=close;
			this.frmDesign.txtFontSize.Enabled=close;
			this.frmDesign.txtImage.Enabled=!close;
			this.frmDesign.cmbImageMode.Enabled=!close;
			this.frmDesign.txtText.Enabled=close;
			
			if (save)
			{
				this.imageMode=this.frmDesign.cmbImageMode.SelectedItem.ToString();
								
				if (this.frmDesign.txtImage.Text.Length>0)
				{
					// The image is reloaded only when the file name changed, and only if
					// CRunner.b4pDir is set, since LoadPicture resolves paths against it.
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
								this.picFile=(string)this.frmDesign.txtImage.Text;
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
			}
			
			
			if (!close)
			{
				this.frmDesign.txtText.Text="";
				this.frmDesign.txtImage.Text=picFile;
				this.frmDesign.cmbImageMode.SelectedItem=imageMode;
			}
			else
			{
				this.frmDesign.txtImage.Text="";
				this.frmDesign.cmbImageMode.SelectedIndex=-1;
			}

		}
		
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
