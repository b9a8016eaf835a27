/*
 * Base design-surface placeholder for objects that have only a name and bounds. It paints a
 * bordered box labelled with its name and forwards mouse input to frmDesign for dragging.
 * controlType sets both the serialised keyword "add<type>(parent,name,left,top,width,height)@" and
 * the name prefix used when copying. FromString, which subclasses call with their type, reads the
 * fields with ArrayListGetProperties and attaches the control to the parent found in alControls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dbasic.DesignControls
{
	public class CDesignSimple : Panel,IDesignControl
	{
		static private string[] events=new string[]{"None"};
		private string controlType;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;

		/// <summary>
		/// Leaves name null; CopyControl assigns a name afterwards.
		/// </summary>
		protected CDesignSimple(frmDesign frmDesign, string controlType)
		
		: this(frmDesign,null,controlType)
		{
		}	
		/// <summary>
		/// Starts with empty Text, size 80x25 and a WhiteSmoke background.
		/// </summary>
		protected CDesignSimple(frmDesign frmDesign,string name,string controlType)
		{
			this.name=name;
			this.frmDesign=frmDesign;
			this.MouseDown +=new MouseEventHandler(CDesignButton_MouseDown);
			this.MouseMove +=new MouseEventHandler(CDesignButton_MouseMove);
			this.MouseUp +=new MouseEventHandler(CDesignButton_MouseUp);
			this.Resize +=new EventHandler(CDesignButton_Resize);
			Text="";
			font=frmDesign.font;
			this.Size=new System.Drawing.Size(80,25);
			this.BackColor=Color.WhiteSmoke;
			this.Tag=2;
			this.controlType=controlType;
		}
		#region Mouse Operations
		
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
		#endregion
			
		/// <summary>
		/// Width is the only value written after the bounds with a false second argument to Psik.
		/// The parent name is lowercased to match FromString's lookup.
		/// </summary>
		public override string ToString()
		{
			string s=
				"add"+controlType.ToLower(CRunner.cul)+"("
				+frmDesign.Psik(((IDesignControl)Parent).name.ToLower(CRunner.cul),true,false)
				+frmDesign.Psik(name,true,false)
				+frmDesign.Psik(Left,true)
				+frmDesign.Psik(Top,true)
				+frmDesign.Psik(Width,true)
				+frmDesign.Psik(Height,false)
				+")@";
			return s;
		}

		/// <summary>
		/// Font size is fixed at 9 rather than read from the text. If no control in alControls
		/// matches parentname, p is null and the Controls.Add call throws.
		/// </summary>
		protected static void FromString(frmDesign _frmDesign,string s, string controlType)
		{
			int left,top,width,height;
			string name,parentname;
			CBuildDesigner.ArrayListGetProperties(s, out parentname, out name, out left,out top, out width, out height);
			
			CDesignSimple panel=new CDesignSimple(_frmDesign,name,controlType);
			panel.Left=left;
			panel.Top=top;
			panel.Width=width;
			panel.Height=height;
			panel.font=new Font(_frmDesign.font.Name,9,_frmDesign.font.Style);
			IDesignControl p=null;
			foreach (IDesignControl dControl in _frmDesign.alControls)
			{
				if (dControl.name.ToLower(CRunner.cul)==parentname)
				{
					p=dControl;
					break;
				}
			}
			((System.Windows.Forms.Control)p).Controls.Add(panel);
			_frmDesign.alControls.Add(panel);
			panel.ChangeProperties();
		}

		#region Drawing

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		/// <summary>
		/// Update runs before Refresh to flush pending paints, then the control is redrawn with the
		/// new brush colours.
		/// </summary>
		public void ChangeProperties()
		{
			brush.Color=BackColor;
			textBrush.Color=ForeColor;
			Update();
			Refresh();
		}

		SolidBrush brush=new SolidBrush(Color.WhiteSmoke);
		SolidBrush textBrush=new SolidBrush(Color.Black);
		Pen pen=new Pen(Color.Black);
	

		/// <summary>
		/// The border is always drawn here, and the name, not Text, is drawn at (5,5).
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics=e.Graphics;
			
			graphics.FillRectangle(brush,0,0,Width,Height);

			graphics.DrawRectangle(pen,0,0,Width-1,Height-1);
			graphics.DrawString(name,font,textBrush,5,5);
			
			
			if(pen.Color==Color.Yellow)
				frmDesign.PaintYellowPen(e,this);
			if(pen.Color==Color.Red)
				frmDesign.PaintRedPen(e,this);
		}

		/// <summary>
		/// Keystrokes are swallowed here rather than forwarded to frmDesign.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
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
		public Color PenColor
		{
			set
			{
				pen.Color=value;
			}
		}
		private Font fontVal;
		public Font font
		{
			get { return fontVal; }
			set { fontVal = value; }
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
		/// The copy gets a fresh name from NextAvailableName(controlType) and is placed 10 pixels
		/// right and down. It goes into alControls right after its parent's index, which is 0 if
		/// the parent is not listed.
		/// </summary>
		public void CopyControl()
		{
			CDesignSimple p=new CDesignSimple(frmDesign,controlType);
			p.Left=this.Left+10;
			p.Top=this.Top+10;
			p.name= frmDesign.NextAvailableName(controlType);
			p.Width=this.Width;
			p.Height=this.Height;
			p.font=font;
			p.BackColor=BackColor;
			p.ForeColor=ForeColor;
			p.myEnabled=myEnabled;
			p.myVisible=myVisible;
			p.Parent=Parent;
			int i=frmDesign. alControls.IndexOf(p.Parent);
			frmDesign.alControls.Insert(i+1,p);
			p.BringToFront();
			p.ChangeProperties();

		}

		/// <summary>
		/// While the property panel is open (close false), the text, colour, font and
		/// enable/visible editors are disabled; they are re-enabled on close. The save argument is
		/// ignored.
		/// </summary>
		public void SpecialProperties(bool close, bool save)
		{
			frmDesign.txtText.Enabled=close;
			frmDesign.txtColor.Enabled=close;
			frmDesign.txtFontColor.Enabled=close;
			frmDesign.txtFontSize.Enabled=close;
			frmDesign.chkEnable.Enabled=close;
			frmDesign.chkVisible.Enabled=close;
			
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
