/*
 * Holds one decimal value, zero by default, and renders it as text with a fixed en-US culture that
 * ignores user overrides, so the separators stay the same on every machine.
 */
using System;
using System.Globalization;

namespace Decimal
{
	public class DecNumber
	{
		static CultureInfo cul = new CultureInfo( "en-US", false );
		public decimal Value = new decimal(0);

		public override string ToString()
		{
			return Value.ToString( cul );
		}

		public string ToString( string format )
		{
			return Value.ToString( format, cul );
		}

		public int ToInt()
		{
			// Truncates toward zero, so 2.9 becomes 2, and throws OverflowException outside the
			// int range.
			return (int)Value;
		}

		public double ToDouble()
		{
			return (double)Value;
		}
	}
}
