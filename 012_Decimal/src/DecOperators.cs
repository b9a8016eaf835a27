/*
 * Exposes decimal arithmetic, parsing, conversion from double and a three-way comparison as
 * instance methods, with parsing bound to the same fixed en-US culture.
 */
using System;
using System.Globalization;

namespace Decimal
{
	public class DecOperators
	{
		private static CultureInfo cul = new CultureInfo( "en-US", false );
		
		public double DLLVersion
		{
			get
			{
				return 1.0;
			}
		}

		public decimal AddD( decimal num1, decimal num2 )
		{
			return num1+num2;
		}

		public decimal SubD( decimal num1, decimal num2 )
		{
			return num1-num2;
		}

		public decimal MulD( decimal num1, decimal num2 )
		{
			return num1*num2;
		}

		public decimal DivD( decimal num1, decimal num2 )
		{
			// Throws DivideByZeroException when num2 is zero.
			return num1/num2;
		}

		public decimal ParseD( string s )
		{
			// With en-US, "1.5" always parses as one and a half.
			return decimal.Parse( s, cul );
		}

		public decimal FromDouble( double d )
		{
			// Throws OverflowException for NaN, infinity or magnitudes beyond the decimal range.
			return (decimal)d;
		}

		public int CompareD( decimal num1, decimal num2 )
		{
			if( num1 < num2 ) return -1;
			if( num1 == num2  ) return 0;
			return 1;
		}
	}
}
