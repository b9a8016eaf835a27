/*
 * Wraps an array of some numeric element type as a script array variable. Each element is
 * converted to and from double and text with Convert.ChangeType under the interpreter's shared
 * culture.
 */
using System;

namespace Dbasic
{
	public class ArrayNumber : ArrayVariable
	{
		Type numberType;

		public ArrayNumber(System.Array array, Type numberType)
			: base(false, numberType)
		{
			this.array = array;
			this.numberType = numberType;
		}

		public override string ToStringValue(params int[] index)
		{
			return (string)Convert.ChangeType(array.GetValue(index), typeof(string), CRunner.cul);
		}

		public override double ToDoubleValue(params int[] index)
		{
			return (double)Convert.ChangeType(array.GetValue(index), typeof(double), CRunner.cul);
		}

		public override void FromString(string val, params int[] index)
		{
			// Text is parsed as a double first and then converted to the element type, which
			// rounds to even for integer types: "2.5" stores 2 and "3.5" stores 4 in an Int32
			// array.
			object obj = Convert.ChangeType(double.Parse(val, CRunner.cul), numberType, CRunner.cul);
			array.SetValue(obj, index);
		}

		public override void FromNumber(double val, params int[] index)
		{
			object obj = Convert.ChangeType(val, numberType, CRunner.cul);
			array.SetValue(obj, index);
		}
	}
}
