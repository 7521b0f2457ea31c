using System.Collections.Generic;

namespace bririlin.unity.util
{
	/// <summary>
	/// An unsynchronised growable list of objects with java.util.Vector's method names. Indexing
	/// past the end throws; FirstElement/LastElement of an empty list throw.
	/// </summary>
	public class FastVector
	{
		private List<object> list_ = new List<object>();

		public int Size()
		{
			return list_.Count;
		}

		public bool IsEmpty()
		{
			return list_.Count == 0;
		}

		public void AddElement(object obj)
		{
			list_.Add(obj);
		}

		public void InsertElementAt(object obj, int index)
		{
			list_.Insert(index, obj);
		}

		public object ElementAt(int index)
		{
			return list_[index];
		}

		public object FirstElement()
		{
			if (list_.Count == 0) {
				throw new System.InvalidOperationException("empty");
			}
			return list_[0];
		}

		public object LastElement()
		{
			if (list_.Count == 0) {
				throw new System.InvalidOperationException("empty");
			}
			return list_[list_.Count - 1];
		}

		public bool Contains(object obj)
		{
			return list_.Contains(obj);
		}

		public void RemoveElementAt(int index)
		{
			list_.RemoveAt(index);
		}

		public void RemoveAllElements()
		{
			list_.Clear();
		}
	}
}
