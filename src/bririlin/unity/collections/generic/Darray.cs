/*
 * A growable IList<T> over a backing array: size_ items are used from the front of array_. When an
 * Add would exceed capacity_, the array is replaced by one whose length is the next power of two.
 * Insert and RemoveAt shift the tail with Array.Copy. Each GetEnumerator call pushes its
 * enumerator on a stack and each enumerator's Dispose pops one, so the stack counts open
 * enumerators.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace bririlin.unity.collections.generic {
	/// <summary>
	/// A list that grows by powers of two.
	/// </summary>
	public class Darray<T> : IList<T> {

		private int capacity_;
		private int size_;
		private T[] array_;

		Stack<DarrayEnumerator<T>> enumerators_;

		public Darray() {
			this.capacity_ = 0;
			this.size_ = 0;
			this.array_ = new T[capacity_];
			this.enumerators_ = new Stack<DarrayEnumerator<T>>();
		}

		public int Count {
			get {
				return this.size_;
			}
		}

		public int Length {
			get {
				return this.size_;
			}
		}

		public bool IsReadOnly {
			get {
				return false;
			}
		}

		public T this[int index] {
			get {
				return this.array_[index];
			}
			set {
				this.array_[index] = value;
			}
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public IEnumerator<T> GetEnumerator() {
			DarrayEnumerator<T> enumerator = new DarrayEnumerator<T>(this);
			enumerators_.Push(enumerator);

			return enumerator;
		}

		public void Add(T item) {
			// The array grows only when full, to a length of 2 raised to ceil(log2(size_+1)): 0
			// becomes 1, then 2 and 4, and a full array of 4 gives ceil(log2 5) = 3, so a length
			// of 8.
			if(size_ + 1 > capacity_) {
				// 要素数をベースとして2の何乗か
				int log = (int)Math.Ceiling(Math.Log(size_ + 1, 2));
				// 最小
				capacity_ = (int)Math.Pow(2, log);

				// 新しく配列を作る
				T[] new_arr = new T[capacity_];
				Array.Copy(array_, new_arr, size_);
				array_ = null;
				array_ = new_arr;
				new_arr = null;
			}

			array_[size_] = item;
			size_++;
		}

		public void Clear() {
			for(int i = 0; i < size_; i++) {
				array_[i] = default(T);
			}
			size_ = 0;
		}

		public bool Contains(T item) {
			for(int i = 0; i < size_; i++) {
				if(array_[i].Equals(item) == true) {
					return true;
				}
			}

			return false;
		}

		public void CopyTo(T[] array, int arrayIndex) {
			Array.Copy(array_, 0, array, arrayIndex, size_);
		}

		public bool Remove(T item) {
			int index = IndexOf(item);
			if(index < 0) {
				return false;
			}
			RemoveAt(index);
			return true;
		}

		public int IndexOf(T item) {
			for(int i = 0; i < size_; i++) {
				if(array_[i].Equals(item) == true) {
					return i;
				}
			}

			return -1;
		}

		public void Insert(int index, T item) {
			if(index < 0 || index > size_) {
				throw new ArgumentOutOfRangeException("index");
			}
			// Add grows the array; the tail then moves up one place.
			Add(item);
			// For [a,b,c] and Insert(1,x): Add makes [a,b,c,x], this copy shifts b and c up to
			// give [a,b,b,c], and slot 1 then becomes x, giving [a,x,b,c].
			Array.Copy(array_, index, array_, index + 1, size_ - 1 - index);
			array_[index] = item;
		}

		public void RemoveAt(int index) {
			if(index < 0 || index >= size_) {
				throw new ArgumentOutOfRangeException("index");
			}
			size_--;
			// Removing index 1 from [a,b,c,d] copies c and d down to give [a,c,d,d], and the now
			// unused last slot is cleared to default.
			Array.Copy(array_, index + 1, array_, index, size_ - index);
			array_[size_] = default(T);
		}

		public void OnDisposeEnumerator() {
			enumerators_.Pop();
		}
	}

	public class DarrayEnumerator<T> : IEnumerator<T> {
		int index_;

		Darray<T> myList_;

		public DarrayEnumerator(Darray<T> myList) {
			this.index_ = -1;
			this.myList_ = myList;
		}

		object System.Collections.IEnumerator.Current {
			get {
				return Current;
			}
		}

		public T Current {
			get {
				return myList_[index_];
			}
		}

		public void Dispose() {
			myList_.OnDisposeEnumerator();

			myList_ = null;
		}

		public bool MoveNext() {
			// Compares against the live Count after stepping, so an empty list ends at once and
			// items added during a loop are reached.
			return ++index_ < myList_.Count;
		}

		public void MovePrev() {
			--index_;
		}

		public void Reset() {
			index_ = -1;
		}
	}
}
