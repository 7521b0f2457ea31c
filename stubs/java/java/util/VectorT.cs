using System.Collections;
using System.Collections.Generic;

namespace java.util
{
	/// <summary>
	/// java.util.Vector&lt;T&gt;: the raw Vector with typed reads.
	/// </summary>
	public class Vector<T> : Vector, IEnumerable<T>
	{
		public Vector()
		{
		}

		public new T ElementAt(int index)
		{
			return (T)base.ElementAt(index);
		}

		public T Get(int index)
		{
			return (T)base.ElementAt(index);
		}

		public new T FirstElement()
		{
			return (T)base.FirstElement();
		}

		public new T LastElement()
		{
			return (T)base.LastElement();
		}

		/// <summary>
		/// Walks a copy taken when the walk starts.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			T[] copy;
			lock (items_)
			{
				copy = new T[items_.Count];
				for (int i = 0; i < copy.Length; i++)
				{
					copy[i] = (T)items_[i];
				}
			}
			return ((IEnumerable<T>)copy).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
