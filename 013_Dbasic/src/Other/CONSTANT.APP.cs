/*
 * Single-bit int values from bit 31 (Immediate) down to bit 24, held as static readonly fields.
 */
using System;

namespace Dbasic.Other
{
	public class CConstants
	{
		/// <summary>
		/// The sign bit, so this value is negative.
		/// </summary>
		public static readonly int Immediate = -2147483648;   //BUG03
		public static readonly int Assign = 1073741824;
		public static readonly int Global = 536870912;
		public static readonly int Array = 268435456;
		public static readonly int GlobalParameter = 134217728;
		public static readonly int Condition = 67108864;
		public static readonly int ConditionOpener = 33554432;
		public static readonly int TzorNotVirginArray = 16777216;   //Auxiliary	
		
		
		public CConstants()
		{
		}
	}
}
