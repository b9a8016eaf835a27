/*
 * Base class for script array variables: it holds the underlying System.Array, its element type
 * and a string flag, and leaves per-element conversion to subclasses, which take one int index per
 * dimension. Rank is read from the array's type on first use and cached.
 */
using System;

namespace Dbasic
{
	public abstract class ArrayVariable
	{
		protected System.Array array;
		protected Type varType;

		public readonly bool IsString;

		int rank = 0;


		public ArrayVariable(bool isString, Type varType)
		{
			this.IsString = isString;
			this.varType = varType;
		}

		public System.Array GetAll()
		{
			return this.array;
		}

		public void SetAll(System.Array arr)
		{
			// The replacement must match both element type and rank, but lengths may differ, so a
			// 3-element array can be swapped for a 10-element one.
			if (this.array.GetType().GetElementType() != arr.GetType().GetElementType()
				|| this.array.GetType().GetArrayRank() != arr.GetType().GetArrayRank())
				throw new System.Exception("Array types do not match.");
			this.array = arr;
		}

		public int Rank
		{
			get
			{
				// Zero means not yet computed; a value given through the setter is returned
				// without being checked against the array.
				if (this.rank > 0)
					return rank;
				this.rank = this.array.GetType().GetArrayRank();
				return this.rank;
			}
			set
			{
				this.rank = value;
			}
		}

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

		public abstract string ToStringValue(params int[] index);
		public abstract double ToDoubleValue(params int[] index);
		public abstract void FromString(string val, params int[] index);
		public abstract void FromNumber(double val, params int[] index);

		public string WriteType()
		{
			// An Int32 array of rank 2 writes "Int32[,]", and one of rank 1 writes "Int32[]".
			return VariableType.Name + "[" + (Rank > 1 ? new String(',', Rank - 1) : "") + "]";
		}
	}
}
