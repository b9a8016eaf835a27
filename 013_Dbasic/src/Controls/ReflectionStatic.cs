using System.Collections;

namespace Dbasic.Controls
{
	/// <summary>
	/// Member-name tables built once and shared: cform for running form members, cformTzor for
	/// compiling them.
	/// </summary>
	public class ReflectionStatic
	{
		public static Hashtable cform;
		public static Hashtable cformTzor;
	}
}
