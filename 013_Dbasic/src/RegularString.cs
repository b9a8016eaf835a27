/*
 * Scalar string script variable: empty text reads as 0 and numbers are stored as culture-formatted
 * text. The Tzor methods emit the matching C# text, and an assignment is simply the string
 * expression.
 */
using System;

namespace Dbasic
{
	public class RegularString : RegularVariable
	{
		// string

		string value;

		public RegularString(string value)
			: base(typeof(string))
		{
			this.value = value;
		}

		public override string ToStringValue()
		{
			return value;
		}

		public override double ToDoubleValue()
		{
			// Only exactly "" maps to 0; whitespace or non-numeric text makes double.Parse throw.
			if (value == "")
				return 0;
			return double.Parse(value, CRunner.cul);
		}

		public override void FromString(string val)
		{
			this.value = val;
		}

		public override void FromNumber(double val)
		{
			this.value = val.ToString(CRunner.cul);
		}

		public override string TzorDeclaration(string name)
		{
			return "string " + name + " = \"\";\r\n";
		}

		public override string TzorToDoubleValue(string name)
		{
			// A name containing a parenthesis is treated as an expression and parsed directly, so
			// its text appears only once. A plain name gets an inline test instead, such as "(s ==
			// ""?0:double.Parse(s,cul))".
			if (name.IndexOf("(") > -1)
				return "double.Parse(" + name + ",cul)";
			else
				return "(" + name + " == \"\"?0:double.Parse(" + name + ",cul))";
		}

		public override string TzorToStringValue(string name)
		{
			return name;
		}

		public override void TzorAssign(ref Place place, System.Text.StringBuilder data)
		{
			CMesharsher.INSTANCE.TzorCode(ref place, CMesharsher.INSTANCE.STRING, data, true);
		}

		public override void TzorDefaultValue(System.Text.StringBuilder data)
		{
			data.Append("\"\"");
		}
	}
}
