/*
 * Wraps a bool array as a script array variable: elements read back as lowercase "true" or
 * "false", text is accepted only as those two words in any case, and every number conversion in
 * either direction throws.
 */
using System;
using Dbasic;

namespace Dbasic
{
	public class ArrayBool : ArrayVariable
	{
		public ArrayBool(System.Array array)
			: base(true, typeof(bool))
		{
			this.array = array;
		}

		public override string ToStringValue(params int[] index)
		{
			return ((bool)array.GetValue(index)).ToString(CRunner.cul).ToLower(CRunner.cul);
		}

		public override double ToDoubleValue(params int[] index)
		{
			throw new Exception("Cannot convert from boolean to number.");
		}

		public override void FromString(string val, params int[] index)
		{
			bool b;
			// The match ignores case, so "TRUE" stores true; any other text, including "1", throws
			// before the element is touched.
			string lower = val.ToLower(CRunner.cul);
			if (lower == "true")
				b = true;
			else if (lower == "false")
				b = false;
			else
				throw new Exception("Not a boolean value: " + val);
			array.SetValue(b, index);
		}

		public override void FromNumber(double val, params int[] index)
		{
			throw new Exception("Cannot convert from number to boolean.");
		}
	}
}
