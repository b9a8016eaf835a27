/*
 * Orders values numerically by parsing each one's string form as a double using CRunner.cul.
 */
#region Using Directives

using System;
using System.Collections;

#endregion

namespace Dbasic.Other
{

	public class CCompareNumbers : IComparer
	{

		public CCompareNumbers()
		{}

		public int Compare(object x, object y)
		{return double.Parse(x.ToString(), CRunner.cul).CompareTo(double.Parse(y.ToString(), CRunner.cul));}
	}
}
