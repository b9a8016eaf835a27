/*
 * Wraps a string array as a script array variable: unassigned (null) elements read as "" or as 0,
 * and numbers are stored as their culture-formatted text.
 */
using System;
using Dbasic;

namespace Dbasic
{
	public class ArrayString : ArrayVariable
	{
		public ArrayString(System.Array array)
			: base(true, typeof(string))
		{
			this.array = array;
		}

		public override string ToStringValue(params int[] index)
		{
			object val = array.GetValue(index);
			if (val == null)
				return "";
			return (string)val;
		}

		public override double ToDoubleValue(params int[] index)
		{
			object val = array.GetValue(index);
			if (val == null)
				return 0;
			// Text that is not a number makes double.Parse throw here.
			return double.Parse((string)val, CRunner.cul);
		}

		public override void FromString(string val, params int[] index)
		{
			array.SetValue(val, index);
		}

		public override void FromNumber(double val, params int[] index)
		{
			string s = val.ToString(CRunner.cul);
			array.SetValue(s, index);
		}
	}
}
