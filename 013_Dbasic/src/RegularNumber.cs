/*
 * Scalar numeric script variable whose value is kept boxed in the declared numeric type, and every
 * write passes through a double. Runtime reads use Convert.ChangeType with the interpreter
 * culture, and the Tzor methods emit matching C# text that casts generated math expressions to the
 * declared type.
 */
using System;

namespace Dbasic
{
	public class RegularNumber : RegularVariable
	{
		object value;

		public RegularNumber(double value, Type numberType)
			: base(numberType)
		{
			// Going through FromNumber converts the initial value the same way as later writes.
			FromNumber(value);
		}

		public override string ToStringValue()
		{
			return (string)Convert.ChangeType(this.value, typeof(string), CRunner.cul);
		}

		public override double ToDoubleValue()
		{
			return (double)Convert.ChangeType(this.value, typeof(double), CRunner.cul);
		}

		public override void FromString(string val)
		{
			try
			{
				FromNumber(double.Parse(val, CRunner.cul));
			}
			catch (Exception)
			{
				// Any parse or conversion failure is rethrown as one message that carries the
				// offending text.
				throw new Exception("Error converting value to number: " + val);
			}
		}

		public override void FromNumber(double val)
		{
			// Int32, Int16 and Byte are truncated toward zero by the (int) cast, so 2.7 stores 2
			// and -2.7 stores -2, and 40000 in an Int16 makes ChangeType throw an
			// OverflowException. Other types go through ChangeType alone, which rounds: 2.5 into
			// an Int64 gives 2.
			if (VariableType == typeof(Int32) || VariableType == typeof(Int16) || VariableType == typeof(Byte))
				this.value = Convert.ChangeType((int)val, varType, CRunner.cul);
			else
				this.value = Convert.ChangeType(val, varType, CRunner.cul);
		}

		public override string TzorDeclaration(string name)
		{
			// Uses the full type name, giving for example "System.Int32 x = 0;".
			return varType.ToString() + " " + name + " = 0;\r\n";
		}

		public override string TzorToDoubleValue(string name)
		{
			if (VariableType == typeof(double))
				return name;
			return "((double)" + name + ")";
		}

		public override string TzorToStringValue(string name)
		{
			return name + ".ToString(cul)";
		}

		public override void TzorAssign(ref Place place, System.Text.StringBuilder data)
		{
			// For an Int32 this emits "(System.Int32)(" followed by the math expression and ")"; a
			// double gets no cast.
			if (VariableType != typeof(double))
				data.Append("(" + VariableType.ToString() + ")");
			data.Append("(");
			CMesharsher.INSTANCE.TzorCode(ref place, CMesharsher.INSTANCE.MATH, data, true);
			data.Append(")");
		}

		public override void TzorDefaultValue(System.Text.StringBuilder data)
		{
			data.Append("0");
		}
	}
}
