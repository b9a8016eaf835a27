/*
 * An ArrayList that raises Changed after Add, AddRange, RemoveAt, Clear and indexer sets. Handlers
 * receive the affected index, or -1 when many elements may have changed.
 */
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Dbasic.Other
{
	//  -----  ArrayListWithEventsصنف آرایه ای که بعدا می شود از  -----
	public class ArrayListWithEvents : ArrayList
	{
		private ChangedEventHandler f = null;
		public event ChangedEventHandler Changed{ 
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add{
				f += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove{
				f -= value;
			}
		}
		protected virtual void OnChanged(int e)
		{
			if ( f != null )
				f(this, e);
		}
		public override int  Add(object value)
		{
			int i = base.Add(value);
			// Count - 1 is the index of the element just appended.
			OnChanged(Count - 1);
			return i;
		}
		public override void AddRange(ICollection c)
		{
			base.AddRange(c);
			OnChanged(-1);
		}
		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			OnChanged(index);
		}
		public override void Clear()
		{
			base.Clear();
			OnChanged(-1);
		}
		public override object this[int index]
		{
			set
			{
				base[index] = value;
				OnChanged(index);
			}
		}
	}
}
