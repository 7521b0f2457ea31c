using System;
using System.Collections.Generic;

namespace java.util
{
	/// <summary>
	/// java.util.Vector: a growable array of objects whose methods are synchronized, as in Java.
	/// Vector&lt;T&gt; derives from it, so a typed vector is also a raw one (Java's erasure).
	/// </summary>
	public class Vector
	{
		protected readonly List<object> items_;

		public Vector()
		{
			items_ = new List<object>();
		}

		public int Size()
		{
			lock (items_) { return items_.Count; }
		}

		public void AddElement(object obj)
		{
			lock (items_) { items_.Add(obj); }
		}

		public bool Add(object obj)
		{
			AddElement(obj);
			return true;
		}

		public void InsertElementAt(object obj, int index)
		{
			lock (items_) { items_.Insert(index, obj); }
		}

		public void SetElementAt(object obj, int index)
		{
			lock (items_) { items_[index] = obj; }
		}

		public object ElementAt(int index)
		{
			lock (items_) { return items_[index]; }
		}

		/// <summary>
		/// Throws when the vector is empty (Java's NoSuchElementException).
		/// </summary>
		public object FirstElement()
		{
			lock (items_)
			{
				if (items_.Count == 0)
				{
					throw new InvalidOperationException("Vector is empty");
				}
				return items_[0];
			}
		}

		public object LastElement()
		{
			lock (items_)
			{
				if (items_.Count == 0)
				{
					throw new InvalidOperationException("Vector is empty");
				}
				return items_[items_.Count - 1];
			}
		}

		/// <summary>
		/// Index of the first element that equals obj (null matches null), or -1.
		/// </summary>
		public int IndexOf(object obj)
		{
			lock (items_)
			{
				for (int i = 0; i < items_.Count; i++)
				{
					if (object.Equals(obj, items_[i]))
					{
						return i;
					}
				}
				return -1;
			}
		}

		public bool Contains(object obj)
		{
			return IndexOf(obj) >= 0;
		}

		public void RemoveElementAt(int index)
		{
			lock (items_) { items_.RemoveAt(index); }
		}

		/// <summary>
		/// Removes the first element that equals obj; false when there is none.
		/// </summary>
		public bool RemoveElement(object obj)
		{
			lock (items_)
			{
				int index = IndexOf(obj);
				if (index < 0)
				{
					return false;
				}
				items_.RemoveAt(index);
				return true;
			}
		}

		public void RemoveAllElements()
		{
			lock (items_) { items_.Clear(); }
		}

		public void Clear()
		{
			RemoveAllElements();
		}
	}
}
