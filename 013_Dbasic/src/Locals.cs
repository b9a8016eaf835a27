using System.Collections;

namespace Dbasic
{
	/// <summary>
	/// The variables of one sub (or the globals): Reg holds the values by name, Arrays the arrays.
	/// </summary>
	public struct Locals
	{
		public Hashtable Reg;
		public Hashtable Arrays;
	}
}
