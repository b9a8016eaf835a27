// Stand-in: the head of the compiled program's class; CMesharsher.Start appends the program to it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic
{
	/// <summary>
	/// The compiled program: the run-time counterpart of the IDE's CRunner, so the shared
	/// EnhancedControls find CRunner.cul and CRunner.screenX here too. Each sub becomes a method
	/// returning its value as a string; subs with up to three parameters are listed in htSubs for
	/// events and CallSub.
	/// </summary>
	public class CRunner
	{
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a, string b);
		public delegate string del3(string a, string b, string c);

		public static CultureInfo cul = new CultureInfo("en-US", false);
		public static int screenX = 238;
		public static int screenY = 268;
		public static double scaleX = 1;
		public static double scaleY = 1;
		/// <summary>
		/// The icon file's name, embedded as a resource of that name (desktop).
		/// </summary>
		public static string icon = "";
#if DEVICE
		public static string b4pdir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
		public static string cPPC = "true";
#else
		public static string b4pdir = Application.StartupPath;
		public static string cPPC = "false";
#endif
#if SIP
		public Microsoft.WindowsCE.Forms.InputPanel inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
#endif
		public static Hashtable htControls = new Hashtable();
		public static Hashtable htSubs = new Hashtable();
		public static Hashtable htStreams = new Hashtable();
		/// <summary>
		/// The name of the control whose event runs ("_" + its field name).
		/// </summary>
		public static string sender = "";
		public static CEnhancedForm mainForm = null;
		public static CEnhancedForm shownForm = null;
		public static ArrayList alFormsDisplayOrder = new ArrayList();
		public static bool blnQuitFlag = false;
		public static string dateFormat = "MM/dd/yyyy";
		public static string timeFormat = "HH:mm";
		public static Random rnd = new Random();
		public static Color transColor = Color.Violet;
		public static SolidBrush foreBrush = new SolidBrush(Color.Violet);
		public Exception lastError = null;
		public string[] localVars = null;

		[STAThread]
		static void Main(string[] args)
		{
			new CRunner().Start(args);
		}

		public static bool CompareEqual(string l, string r)
		{
			return l == r || (l == "" && r == "0") || (l == "0" && r == "");
		}

		/// <summary>
		/// = with a variable on the left: an unassigned variable ("") equals "0".
		/// </summary>
		public static bool LCompareEqual(string l, string r)
		{
			return l == r || (l == "" && r == "0");
		}

		public static bool RCompareEqual(string l, string r)
		{
			return l == r || (l == "0" && r == "");
		}

		public void ShowError(Exception ex, string subName)
		{
			if (blnQuitFlag)
				return;
			if (MessageBox.Show("An error occurred on sub " + Other.ReturnFullName(subName.Substring(1)) + ".\r\n\r\n" + ex.Message + "\r\nContinue?",
				"Error", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1) == DialogResult.No)
				CloseProgram();
		}

		public static void CloseProgram()
		{
			blnQuitFlag = true;
			foreach (DictionaryEntry de in htStreams)
				((IStream)de.Value).Close();
			htStreams.Clear();
			foreach (DictionaryEntry de in htControls)
			{
				if (de.Value is CEnhancedForm && de.Value != mainForm)
					((CEnhancedForm)de.Value).Close();
				else if (de.Value is CEnhancedTimer)
					((CEnhancedTimer)de.Value).Enabled = false;
			}
			if (mainForm != null)
				mainForm.Close();
			mainForm = null;
			shownForm = null;
			Application.Exit();
		}

		/// <summary>
		/// Shows a form on top of the others, as the interpreter's Form.Show: the first form shown is
		/// the main form.
		/// </summary>
		public static void ShowForm(CEnhancedForm form)
		{
			if (mainForm == null)
				mainForm = form;
			form.MinimizeBox = false;
			if (form.hideEventAdded == false)
			{
				form.Closing += new CancelEventHandler(HideForm);
				form.hideEventAdded = true;
#if DESKTOP
				if (icon != "")
					form.Icon = new Icon(typeof(CRunner).Assembly.GetManifestResourceStream(icon));
#endif
			}
			if (htSubs.Contains(form.name + "_show"))
				RunSub(form.name, "_show");
			if (alFormsDisplayOrder.Count > 0 && alFormsDisplayOrder[alFormsDisplayOrder.Count - 1] == form)
				return;
			form.Show();
			if (alFormsDisplayOrder.Count > 0)
				((Form)alFormsDisplayOrder[alFormsDisplayOrder.Count - 1]).Hide();
			if (form == mainForm)
				alFormsDisplayOrder.Clear();
			else
				alFormsDisplayOrder.Remove(form);
			alFormsDisplayOrder.Add(form);
			shownForm = form;
		}

		/// <summary>
		/// Closing the main form ends the program unless its close sub cancels; any other form is
		/// hidden and the one below it shown again.
		/// </summary>
		private static void HideForm(object o, CancelEventArgs e)
		{
			CEnhancedForm form = (CEnhancedForm)o;
			if (blnQuitFlag)
				return;
			form.cancelClose = false;
			if (htSubs.Contains(form.name + "_close"))
				RunSub(form.name, "_close");
			if (form.cancelClose)
			{
				e.Cancel = true;
				return;
			}
			if (form == mainForm)
			{
				mainForm = null;
				CloseProgram();
				return;
			}
			e.Cancel = true;
			form.Hide();
			alFormsDisplayOrder.Remove(form);
			((Form)alFormsDisplayOrder[alFormsDisplayOrder.Count - 1]).Show();
		}

		/// <summary>
		/// Hooks each of the control's events that has a sub (control name + "_" + event).
		/// </summary>
		public static void AddEvents(object control, params string[] events)
		{
			foreach (string e in events)
				if (htSubs.Contains(((IEnhancedControl)control).propName + "_" + e))
					AddEvent(control, e);
		}

		/// <summary>
		/// AddEvent: the control's event runs the sub; an event already hooked only changes its sub.
		/// </summary>
		public void AddRuntimeEvent(string control, string e, string sub)
		{
			if (htSubs.Contains(control + "_" + e))
			{
				htSubs[control + "_" + e] = htSubs[sub];
				return;
			}
			htSubs.Add(control + "_" + e, htSubs[sub]);
			AddEvent(htControls[control], e);
		}

		private static void AddEvent(object control, string e)
		{
			switch (e)
			{
				case "click":
					if (control is MenuItem)
						((MenuItem)control).Click += new EventHandler(OnClick);
					else
						((Control)control).Click += new EventHandler(OnClick);
					break;
				case "gotfocus":
					((Control)control).GotFocus += new EventHandler(OnGotFocus);
					break;
				case "lostfocus":
					((Control)control).LostFocus += new EventHandler(OnLostFocus);
					break;
				case "keypress":
					if (control is Form)
						((Control)control).KeyDown += new KeyEventHandler(OnKeyDown);
					else
						((Control)control).KeyPress += new KeyPressEventHandler(OnKeyPress);
					break;
				case "mousedown":
				case "buttondown":
					((Control)control).MouseDown += new MouseEventHandler(OnMouseDown);
					break;
				case "mousemove":
					((Control)control).MouseMove += new MouseEventHandler(OnMouseMove);
					break;
				case "mouseup":
				case "buttonup":
					((Control)control).MouseUp += new MouseEventHandler(OnMouseUp);
					break;
				case "selectionchanged":
					if (control is ListBox)
						((ListBox)control).SelectedIndexChanged += new EventHandler(OnSelectionChanged);
					else
						((ComboBox)control).SelectedIndexChanged += new EventHandler(OnSelectionChanged);
					break;
				case "valuechanged":
					if (control is NumericUpDown)
						((NumericUpDown)control).ValueChanged += new EventHandler(OnValueChanged);
					break;
				case "tick":
					((Timer)control).Tick += new EventHandler(OnTick);
					break;
			}
		}

		private static void OnClick(object o, EventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_click");
		}

		private static void OnGotFocus(object o, EventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_gotfocus");
		}

		private static void OnLostFocus(object o, EventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_lostfocus");
		}

		private static void OnSelectionChanged(object o, EventArgs e)
		{
			ListControl list = (ListControl)o;
			RunSub(((IEnhancedControl)o).propName, "_selectionchanged", list.SelectedIndex.ToString(cul), list.SelectedIndex >= 0 ? list.Text : "");
		}

		private static void OnValueChanged(object o, EventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_valuechanged");
		}

		private static void OnTick(object o, EventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_tick");
		}

		private static void OnKeyPress(object o, KeyPressEventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_keypress", e.KeyChar.ToString());
		}

		/// <summary>
		/// A form's keypress sub gets the key code.
		/// </summary>
		private static void OnKeyDown(object o, KeyEventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_keypress", ((int)e.KeyCode).ToString(cul));
		}

		private static void OnMouseDown(object o, MouseEventArgs e)
		{
			string name = ((IEnhancedControl)o).propName;
			if (htSubs.Contains(name + "_buttondown"))
				RunSub(name, "_buttondown");
			else
				RunSub(name, "_mousedown", e.X.ToString(cul), e.Y.ToString(cul));
		}

		private static void OnMouseMove(object o, MouseEventArgs e)
		{
			RunSub(((IEnhancedControl)o).propName, "_mousemove", e.X.ToString(cul), e.Y.ToString(cul));
		}

		private static void OnMouseUp(object o, MouseEventArgs e)
		{
			string name = ((IEnhancedControl)o).propName;
			if (htSubs.Contains(name + "_buttonup"))
				RunSub(name, "_buttonup");
			else
				RunSub(name, "_mouseup", e.X.ToString(cul), e.Y.ToString(cul));
		}

		/// <summary>
		/// Runs the event sub of control name with Sender set to it; a sub takes as many of the
		/// event's values as it has parameters.
		/// </summary>
		public static void RunSub(string name, string e, params string[] args)
		{
			Delegate d = (Delegate)htSubs[name + e];
			sender = name;
			if (d is del0)
				((del0)d)();
			else if (d is del1)
				((del1)d)(args[0]);
			else if (d is del2)
				((del2)d)(args[0], args[1]);
		}

		private void Start(string[] args)
		{
			try
			{
