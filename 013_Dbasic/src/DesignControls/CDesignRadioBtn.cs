/*
 * Stands in for a radio button on the design surface: a Panel that draws its own circle, check dot
 * and text. Mouse and key input go to frmDesign, which handles selection and dragging using this
 * control's px, py, mouseMode and mouse flags. ToString writes the control as an
 * "addradiobtn(...)@" text holding parent name, name, bounds, text, colours, flags, checked state
 * and font size. FromString reads those fields back through CBuildDesigner.RadioBtnGetProperties
 * and attaches the control to its parent. The checked state lives only in checkedVal and is
 * exchanged with frmDesign.chkChecked through SpecialProperties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
	public class CDesignRadioBtn : Panel,IDesignControl
	{
		static protected string[] events=new string[]{"Click"};
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		private bool checkedVal;

		/// <summary>
		/// Used for newly placed controls: takes font and back colour from the form and starts at
		/// 75x25.
		/// </summary>
		public CDesignRadioBtn(frmDesign frmDesign)
		{
			this.font=frmDesign.font;
			this.Size=new System.Drawing.Size(75,25);
			this.BackColor=frmDesign.BackColor;
			brush.Color=this.BackColor;
			this.frmDesign=frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
    		this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);
			this.Tag=2;
		}

		/// <summary>
		/// Used by FromString, which sets font, bounds and colours itself afterwards. This
		/// constructor leaves them unset.
		/// </summary>
		public CDesignRadioBtn(frmDesign frmDesign,string name)
		{
			this.name=name;
			this.frmDesign=frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);
			this.Tag=2;
		}

		public void SetBackColorToParent()
		{
			this.BackColor=Parent.BackColor;
			brush.Color=this.BackColor;

		}

		/// <summary>
		/// Drag state passed by ref to frmDesign.mMouseDown and mMouseMove, which update it.
		/// MouseUp clears both flags.
		/// </summary>
		private bool mouseDown=false;
		private bool mouseMove=false;
		private int px;
		private int py;
		
		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
			this.Focus();
			frmDesign.ActiveControl=this;
			frmDesign.mMouseDown(this, ref px,ref py, e, ref mouseMode,  ref mouseDown);
		}

		private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
		{
			frmDesign.mMouseMove(this, ref px,ref py, e.X,e.Y, ref mouseMode,  ref mouseDown, ref mouseMove);
		}

		private void CDesignButton_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown=false;
			mouseMove=false;

		}

		public override string ToString()
		{
			// Parent must implement IDesignControl, or the cast throws. The parent name is written
			// lowercased so FromString can match it against lowercased names.
			string s=
				"addradiobtn("+frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul),true,false)+
				frmDesign.Psik(this.name,true,false)+
				frmDesign.Psik(this.Left,true)+
				frmDesign.Psik(this.Top,true)+
				frmDesign.Psik(this.Width,true)+
				frmDesign.Psik(this.Height,true)+
				frmDesign.Psik(this.Text,true,true)+
				frmDesign.Psik(BackColor.R,true)+
				frmDesign.Psik(BackColor.G,true)+
				frmDesign.Psik(BackColor.B,true)+
				frmDesign.Psik(ForeColor.R,true)+
				frmDesign.Psik(ForeColor.G,true)+
				frmDesign.Psik(ForeColor.B,true)+
				frmDesign.Psik(myEnabled.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(myVisible.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(checkedVal.ToString(CRunner.cul),true,false)+
				frmDesign.Psik(font.Size.ToString(CRunner.cul),false,false)+
				")@";
			return s;
		}

		/// <summary>
		/// Rebuilds a control from ToString output. Font name and style come from the form and the
		/// size from the text. The control is added to its parent and then appended to alControls.
		/// </summary>
		public static void FromString(frmDesign _frmDesign,string s)
		{
			int left,top,width,height;
			float fontSize;
			string name,text,parentname;
			Color backColor,foreColor;
			bool enabled,visible,btnChecked;
			CBuildDesigner.RadioBtnGetProperties(s,
				out parentname, out name, out left,out top, out width, out height,
				out text, out backColor, out foreColor, out enabled, out visible,out btnChecked,out fontSize);
			
			CDesignRadioBtn res=new CDesignRadioBtn(_frmDesign,name);
			res.Left=left;
			res.Top=top;
			res.Width=width;
			res.Height=height;
			res.Text=text;
			res.BackColor=backColor;
			res.ForeColor=foreColor;
			res.myEnabled=enabled;
			res.myVisible=visible;
			res.checkedVal=btnChecked;
			res.font=new Font(_frmDesign.font.Name,fontSize,_frmDesign.font.Style);
			IDesignControl p=null;
			foreach (IDesignControl dControl in _frmDesign.alControls)
			{
				// Parents are matched by lowercased name. If none matches, p stays null and the
				// Controls.Add below throws.
				if (dControl.name.ToLower(CRunner.cul)==parentname)
				{
					p=dControl;
					break;
				}
			}
			((System.Windows.Forms.Control)p).Controls.Add(res);
			_frmDesign.alControls.Add(res);
			res.ChangeProperties();
		}

		#region Drawing

		/// <summary>
		/// Left empty because OnPaint fills the whole client rectangle itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		public void ChangeProperties()
		{
			brush.Color=BackColor;
			textBrush.Color=ForeColor;
			Refresh();
		}

		SolidBrush brush=new SolidBrush(Color.White);
		SolidBrush textBrush=new SolidBrush(Color.Black);
		Pen pen=new Pen(Color.Black);

		Pen circlePen=new Pen(Color.Black);
		SolidBrush circleBrush=new SolidBrush(Color.Black); 
		SolidBrush innerCircleBrush=new SolidBrush(Color.White);

		/// <summary>
		/// Draws in layers: fill, then a border only when the pen is red or yellow (set through
		/// PenColor), then the circle and text, then the form's highlight. For Height 25 the 10x10
		/// circle starts at y = 25/2-5 = 7 and the 6x6 dot at y = 9. The text sits at x = 17,
		/// centred using its measured height.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics=e.Graphics;
			
			graphics.FillRectangle(brush,0,0,Width,Height);
			if(pen.Color==Color.Red || pen.Color==Color.Yellow)
				graphics.DrawRectangle(pen,0,0,Width-1,Height-1);

			SizeF r=graphics.MeasureString(Text,font);
			graphics.FillEllipse(innerCircleBrush,2,Height/2-5,10,10); //outer
			graphics.DrawEllipse(circlePen,2,Height/2-5,10,10);

			
			if(checkedVal)
				graphics.FillEllipse(circleBrush,4,Height/2-3,6,6); //inner

			graphics.DrawString(base.Text,font,textBrush,17,(Int32)(Height-r.Height)/2);
			if(pen.Color==Color.Yellow)
				frmDesign.PaintYellowPen(e,this);
			if(pen.Color==Color.Red)
				frmDesign.PaintRedPen(e,this);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			frmDesign.MyKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			frmDesign.MyKeyPress(e);
		}

		
		private void CDesignButton_Resize(object sender, EventArgs e)
		{
			Refresh();
		}

		#endregion

		private string nameVal;
		public string name
		{
			get { return nameVal; }
			set {nameVal = value; }
		}

		private Font fontVal;
		public Font font
		{
			get { return fontVal; }
			set { fontVal = value; }
		}

		public Color PenColor
		{
			set
			{
				pen.Color=value;
			}
		}
		public string [] EventsName
		{
			get{return events;}

		}
		private bool enabledVal=true;
		public bool myEnabled
		{
			get{return enabledVal;}
			set{enabledVal=value;}
		}
		private bool visibleVal=true;
		public bool myVisible
		{
			get{return visibleVal;}
			set{visibleVal=value;}
		}

		/// <summary>
		/// The copy is offset 10 pixels right and down, gets a fresh "RadioBtn" name and always
		/// starts unchecked. It is inserted in alControls just after its parent; if the parent is
		/// not listed, IndexOf gives -1 and the copy goes first.
		/// </summary>
		public void CopyControl()
		{
			CDesignRadioBtn b=new CDesignRadioBtn(this.frmDesign);
			b.Left=this.Left+10;
			b.Top=this.Top+10;
			b.Text=this.Text;
			b.name= frmDesign.NextAvailableName("RadioBtn");;
			b.Width=Width;
			b.Height=Height;
			b.font=this.font;
			b.BackColor=this.BackColor;
			b.ForeColor=ForeColor;
			b.myEnabled=myEnabled;
			b.myVisible=myVisible;
			b.checkedVal=false;
			b.Parent=Parent;
			int i=frmDesign. alControls.IndexOf(b.Parent);
			this.frmDesign.alControls.Insert(i+1,b);
			b.BringToFront();
			b.ChangeProperties();
		}
		/// <summary>
		/// Save runs before load, so saving while staying open writes the checkbox value and then
		/// shows it again. Closing disables the checkbox.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			frmDesign.chkChecked.Enabled=!close;
			if (save)
				checkedVal=frmDesign.chkChecked.Checked;
			if (!close)
				frmDesign.chkChecked.Checked=checkedVal;
			
		}
		#region IDesignControl Members

		int IDesignControl.Top
		{
			get
			{
				return Top;
			}
			set
			{
				Top =value;
			}
		}

		int IDesignControl.Left
		{
			get
			{
				return Left;
			}
			set
			{
				Left=value;
			}
		}

		int IDesignControl.Width
		{
			get
			{
				return Width;
			}
			set
			{
				Width=value;
			}
		}

		int IDesignControl.Height
		{
			get
			{
				return Height;
			}
			set
			{
				Height=value;
			}
		}

		#endregion
	}
}
