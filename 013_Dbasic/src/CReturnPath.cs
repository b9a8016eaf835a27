using System.IO;

namespace Dbasic
{
	public class CReturnPath
	{
		/// <summary>
		/// The folder of the program, where its data files are.
		/// </summary>
		public static string AppPath()
		{
			return Path.GetDirectoryName(typeof(CReturnPath).Assembly.Location);
		}
	}
}
