/*
 * Declares the shared contracts and plain data holders used across the program. Interfaces set
 * what designer controls, code savers, image sources and streams must provide, delegates type the
 * page and index-change callbacks, and structs bundle related fields. A class of static Hashtable
 * fields holds tables that any code in the assembly can reach.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Dbasic.Other;
using Dbasic.EnhancedControls;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using System.Data.OleDb;

namespace Dbasic
{
	public interface IDesignControl
	{
		int Top{ get; set;}
		int Left{ get; set;}
		string Text{ get; set; }
		string name { get; set; }
		Color BackColor { get; set; }
		Font Font { get; set; }
		int Width { get; set; }
		int Height { get; set; }
		Color ForeColor { get; set; }
		void ChangeProperties();
		void SpecialProperties(bool close, bool save);
		void Refresh();
		/// <summary>
		/// Distinct from Font above because C# member names are case-sensitive, so an implementer
		/// must supply both.
		/// </summary>
		Font font { get; set; }
		/// <summary>
		/// Set-only, so callers can assign a pen color through this interface but never read it
		/// back.
		/// </summary>
		Color PenColor { set; }
		string[] EventsName { get; }
		void CopyControl();
		bool myEnabled { get; set; }
		bool myVisible { get; set; }
		
	}
	public interface ICodeSave
	{
		void SaveCode(StringBuilder dataCode, int tabIndent);
	}

	public interface IImage
	{
		Image ReturnImage { get; }
	}
	public interface IStream{
		void Close();
		void Flush();
	}

	public delegate void MethodWithPage(CCodePage page);

	/// <summary>
	/// Values a design control keeps in its Tag; frmDesign lets a control tagged 2 be resized at
	/// its corners.
	/// </summary>
	public class ControlsID
	{
		public const int DesignButton = 2;
	}

	public interface IEnhancedControl
	{
		string propName { get; }
	}

	/// <summary>
	/// Being a struct, a copy still refers to the same Hashtable and ArrayList, so changes to those
	/// collections show through every copy.
	/// </summary>
	public struct ObjectsUI
	{
		public Hashtable desc;
		public ArrayList fields;
		public string className;
		public string UpperCaseName;
	};

	public struct Line{
		public ArrayList words;
		public int number;
		public string text;
		public int index;
		public int displayLine;
		public CCodePage page;
	}


	public struct NUMtype
	{
		public int pri;
		public double val;			
		public int owned;		
	}
}
namespace Dbasic.Other
{
	public delegate void ChangedEventHandler(object sender, int changedIndex);

	public struct SWrapObject
	{
		public Object Object;
		public CClassInfo ClassInfo;  
	}
}
namespace Dbasic.EnhancedControls
{
	public enum DateTimePickerFormat
	{
		Long = 0,
		Short = 1,
	}
}

/// <summary>
/// These static fields stay null until some code assigns them, and each is shared by the whole
/// program.
/// </summary>
internal class Definitions
{
	internal static Hashtable Table1; 
	internal static Hashtable Table2;
	internal static Hashtable Table3;
	internal static Hashtable Table4;
	internal static Hashtable Table5;
	internal static Hashtable Table6;
	internal static Hashtable Table7;
	internal static Hashtable Table8;
	internal static Hashtable Table9;
	internal static Hashtable Table10;
	internal static Hashtable Table11;
	internal static Hashtable Table12;
	internal static Hashtable Table13;
	internal static Hashtable Table14;
}
