/*
 * Scalar boolean script variable: it reads back as lowercase text, parses with bool.Parse and
 * rejects every number conversion. Its Tzor methods emit C# text for the same behaviour: a
 * declaration defaulting to false, a lowercased ToString using cul, and an assignment that wraps a
 * string expression in bool.Parse.
 */
using System;

namespace Dbasic
{
	public class RegularBool : RegularVariable
	{
		bool value;

		public RegularBool(bool value)
			: base(typeof(bool))
		{
			this.value = value;
		}

		public override string ToStringValue()
		{
			// bool.ToString yields "True" or "False", so lowercasing gives "true" or "false".
			return this.value.ToString().ToLower(CRunner.cul);
		}

		public override double ToDoubleValue()
		{
			throw new Exception("Cannot cast boolean to number.");
		}

		public override void FromString(string val)
		{
			// bool.Parse accepts "true" or "false" in any case, with surrounding whitespace; any
			// other text throws a FormatException.
			this.value = bool.Parse(val);
		}

		public override void FromNumber(double val)
		{
			throw new Exception("Cannot convert number to boolean.");
		}

		public override string TzorDeclaration(string name)
		{
			return "bool " + name + " = false;\r\n";
		}

		public override string TzorToDoubleValue(string name)
		{
			throw new Exception("Cannot cast boolean to number.");
		}

		public override string TzorToStringValue(string name)
		{
			return name + ".ToString().ToLower(cul)";
		}

		public override void TzorAssign(ref Place place, System.Text.StringBuilder data)
		{
			data.Append("bool.Parse(");
			CMesharsher.INSTANCE.TzorCode(ref place, CMesharsher.INSTANCE.STRING, data, true);
			data.Append(")");
		}

		public override void TzorDefaultValue(System.Text.StringBuilder data)
		{
			data.Append("false");
		}
	}
}
