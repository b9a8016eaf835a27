/*
 * Base class for scalar script variables: the declared type is fixed at construction, and a null
 * type throws. Subclasses supply runtime conversions to and from string and double, and Tzor
 * methods that return or append C# text for declaring, reading, assigning and defaulting a
 * variable.
 */
using System;

namespace Dbasic
{
	public abstract class RegularVariable
	{
		protected Type varType;
		public bool SubParameter;

		public RegularVariable(Type varType)
		{
			if (varType == null)
				throw new Exception("Invalid type.");
			this.varType = varType;
		}

		/// <summary>
		/// ToString always throws, so values must be read through ToStringValue instead of default
		/// formatting.
		/// </summary>
		public override string ToString()
		{
			throw new Exception("error");
		}

		public Type VariableType
		{
			get
			{
				return this.varType;
			}
		}

		public abstract string ToStringValue();
		public abstract double ToDoubleValue();
		public abstract void FromString(string val);
		public abstract void FromNumber(double val);

		public abstract string TzorDeclaration(string name);

		public abstract string TzorToStringValue(string name);
		public abstract string TzorToDoubleValue(string name);
		public abstract void TzorAssign(ref Place place, System.Text.StringBuilder data);
		public abstract void TzorDefaultValue(System.Text.StringBuilder data);
	}
}
