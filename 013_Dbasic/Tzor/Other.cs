// Stand-in: the compiled program's helpers that its generated code calls.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dbasic
{
	public interface IEnhancedControl
	{
		string propName { get; }
	}

	public interface IImage
	{
		Image ReturnImage { get; }
	}

	public interface IStream
	{
		void Close();
		void Flush();
	}

	/// <summary>
	/// Control("name").Text, Sender.Text and the like, for controls of any type.
	/// </summary>
	public interface IText
	{
		string Text { get; set; }
	}

	public interface IEnabled
	{
		bool Enabled { get; set; }
	}

	public interface IChecked
	{
		bool Checked { get; set; }
	}

	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding) : base(path, encoding)
		{
		}

		public void Flush()
		{
		}
	}

	public class CStreamWriter : StreamWriter, IStream
	{
		public CStreamWriter(string path, bool append, Encoding encoding) : base(path, append, encoding)
		{
		}
	}

	public class CStreamRandom : FileStream, IStream
	{
		public CStreamRandom(string path, FileMode mode, FileAccess access) : base(path, mode, access)
		{
		}
	}

	/// <summary>
	/// The power operator: a ^ b is written a*new DDouble(b).
	/// </summary>
	public class DDouble
	{
		private double d;

		public DDouble(double d)
		{
			this.d = d;
		}

		public static double operator *(double a, DDouble b)
		{
			return Math.Pow(a, b.d);
		}
	}

	/// <summary>
	/// Orders numeric text by value (ArrayList.Sort(2)).
	/// </summary>
	public class CCompareNumbers : IComparer
	{
		public int Compare(object x, object y)
		{
			return double.Parse(x.ToString(), CRunner.cul).CompareTo(double.Parse(y.ToString(), CRunner.cul));
		}
	}

	public class Other
	{
		/// <summary>
		/// "_main_start" becomes "start".
		/// </summary>
		public static string UnfixModuleName(string name)
		{
			return name.Substring(name.IndexOf("_", 1) + 1);
		}

		/// <summary>
		/// "_main_start" becomes "main.start".
		/// </summary>
		public static string ReturnFullName(string name)
		{
			int i = name.IndexOf("_", 1) - 1;
			return name.Substring(1, i) + "." + name.Substring(i + 2);
		}

		/// <summary>
		/// "other.btn" becomes "_other_btn"; any other name gets the module: "_main_btn".
		/// </summary>
		public static string FixRuntimeControlName(string name, string module)
		{
			if (name.IndexOf(".") > -1)
				return "_" + name.Replace(".", "_");
			return "_" + module + "_" + name;
		}

		/// <summary>
		/// An image itself, or an image the program embeds, or a file in the program's folder.
		/// </summary>
		public static Bitmap GetBitmapFromString(object o)
		{
			if (o is Image)
				return new Bitmap((Image)o);
			Stream s = typeof(Other).Assembly.GetManifestResourceStream("b4p." + ((string)o).ToLower(CRunner.cul).Replace(" ", "~"));
			if (s != null)
				return new Bitmap(s);
			return new Bitmap(Path.Combine(CRunner.b4pdir, (string)o));
		}

		public static Bitmap GetBitmapFromResource(string name)
		{
			return new Bitmap(typeof(Other).Assembly.GetManifestResourceStream(name.ToLower(CRunner.cul).Replace(" ", "~")));
		}

		/// <summary>
		/// Past the end the text is padded with spaces.
		/// </summary>
		public static string SubString(string s, int index, int length)
		{
			if (index + length > s.Length)
				s += new string(' ', index + length - s.Length);
			return s.Substring(index, length);
		}

		public static string IsNumber(string s)
		{
			try
			{
				double.Parse(s, CRunner.cul);
				return "true";
			}
			catch
			{
				return "false";
			}
		}

		public static void Shell(string file, string args)
		{
			if (File.Exists(Path.Combine(CRunner.b4pdir, file)))
				file = Path.Combine(CRunner.b4pdir, file);
			System.Diagnostics.Process.Start(file, args);
		}

		public static void Sound(string file)
		{
#if DESKTOP
			System.Media.SoundPlayer player = new System.Media.SoundPlayer(file);
			player.Load();
			player.Play();
#endif
		}

		public static void Put(FileStream fs, long position, string s)
		{
			byte[] data = Encoding.ASCII.GetBytes(s);
			fs.Seek(position, SeekOrigin.Begin);
			fs.Write(data, 0, data.Length);
		}

		public static void Put(FileStream fs, long position, double d)
		{
			byte[] data = BitConverter.GetBytes(d);
			fs.Seek(position, SeekOrigin.Begin);
			fs.Write(data, 0, data.Length);
		}

		public static string GetString(FileStream fs, long position, int length)
		{
			byte[] data = new byte[length];
			fs.Seek(position, SeekOrigin.Begin);
			length = fs.Read(data, 0, length);
			return Encoding.ASCII.GetString(data, 0, length);
		}

		public static double GetDouble(FileStream fs, long position)
		{
			byte[] data = new byte[8];
			fs.Seek(position, SeekOrigin.Begin);
			fs.Read(data, 0, 8);
			return BitConverter.ToDouble(data, 0);
		}

		public static int GetByte(FileStream fs, long position)
		{
			fs.Seek(position, SeekOrigin.Begin);
			return fs.ReadByte();
		}

		public static string[] GetRGB(Color color)
		{
			return new string[] { color.R.ToString(), color.G.ToString(), color.B.ToString() };
		}

		public static string GetStringFromObject(object o)
		{
			if (o is bool)
				return o.ToString().ToLower(CRunner.cul);
			if (o is IFormattable)
				return ((IFormattable)o).ToString(null, CRunner.cul);
			return o == null ? "" : o.ToString();
		}

		public static double GetDoubleFromObject(object o)
		{
			return Convert.ToDouble(o, CRunner.cul);
		}

		/// <summary>
		/// The names (module.name) of a form's or panel's controls, or of all controls for "".
		/// </summary>
		public static string[] GetControls(string module, string name)
		{
			ArrayList names = new ArrayList();
			if (name == "")
			{
				foreach (DictionaryEntry de in CRunner.htControls)
					names.Add(ReturnFullName(((string)de.Key).Substring(1)));
			}
			else
			{
				object o = CRunner.htControls["_" + FixRuntimeControlName(name.ToLower(CRunner.cul), module)];
				IEnumerable children = o is Menu ? (IEnumerable)((Menu)o).MenuItems : ((Control)o).Controls;
				foreach (object child in children)
					if (child is IEnhancedControl)
						names.Add(ReturnFullName(((IEnhancedControl)child).propName.Substring(1)));
			}
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// The control's type as the interpreter names it: "Button", "ComboBox", "Calendar"...
		/// </summary>
		public static string ControlType(string module, string name)
		{
			string type = CRunner.htControls["_" + FixRuntimeControlName(name.ToLower(CRunner.cul), module)].GetType().ToString();
			int i = type.IndexOf("Enhanced", 10);
			if (i == -1)
				return type;
			type = type.Substring(i + 8);
			if (type == "Combo")
				return "ComboBox";
			if (type == "DateTime")
				return "Calendar";
			if (type == "Menu")
				return "MenuItem";
			return type;
		}

		/// <summary>
		/// Adds the files of a folder (in the program's folder) to the ArrayList named list.
		/// </summary>
		public static int FileSearch(string list, string folder, string pattern)
		{
			string[] files = Directory.GetFiles(Path.Combine(CRunner.b4pdir, folder), pattern);
			((ArrayList)CRunner.htControls[list]).AddRange(files);
			return files.Length;
		}

		public static int DirSearch(string list, string folder, string pattern)
		{
			string[] dirs = Directory.GetDirectories(Path.Combine(CRunner.b4pdir, folder), pattern);
			((ArrayList)CRunner.htControls[list]).AddRange(dirs);
			return dirs.Length;
		}

		/// <summary>
		/// The ticks of the date or time in the given format; 0 if it does not parse.
		/// </summary>
		public static long DateTimeParse(string s, string format)
		{
			try
			{
				return DateTime.ParseExact(s, format, CRunner.cul).Ticks;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// 0: case sensitive, 1: case insensitive, 2: numbers.
		/// </summary>
		public static IComparer GetComparar(int mode)
		{
			if (mode == 1)
				return new CaseInsensitiveComparer(CRunner.cul);
			if (mode == 2)
				return new CCompareNumbers();
			return new Comparer(CRunner.cul);
		}
	}
}
