/*
 * List helpers for emptiness tests, random picks, linear search, adding without duplicates and
 * reordering. The Move family computes a target index, and Move removes the item and reinserts it
 * there, doing nothing for a target outside 0..Count-1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using bririlin.unity.math;

public static class IListExtension {
	public static bool IsNullOrEmpty<T>(this IList<T> source) {
		return source == null || source.Count == 0;
	}

	/// <summary>
	/// リスト内からランダムで値を引っ張ってくる
	/// </summary>
	/// <param name="source">Source.</param>
	public static T Random<T>(this IList<T> source) {
		if(source == null) {
			throw new NullReferenceException("source is null.");
		}
		if(source.Count == 0) {
			throw new InvalidOperationException("source length is 0.");
		}

		return source[bririlin.unity.math.Random.Rand(source.Count)];
	}

	/// <summary>
	/// Returns defaultValue instead of throwing when there is nothing to pick.
	/// </summary>
	public static T RandomOrDefault<T>(this IList<T> source, T defaultValue = default(T)) {
		if(source == null || source.Count == 0) {
			return defaultValue;
		}
		return source[bririlin.unity.math.Random.Rand(source.Count)];
	}

	public static bool IsEmpty<T>(this IList<T> source) {
		return source.Count == 0;
	}

	public static int IndexOf<T>(this IList<T> source, T element) {
		for(int i = 0, l = source.Count; i < l; i++) {
			// Equals is called on the stored element, so a null element reached before a match
			// throws.
			if(source[i].Equals(element) == true) {
				return i;
			}
		}

		return -1;
	}

	public static void AddIfNotContains<T>(this IList<T> source, T item) {
		if(source.Contains(item) == false) {
			source.Add(item);
		}
	}

	public static void MoveForward<T>(this IList<T> source, T item) {
		Move<T>(source, source.IndexOf(item) - 1, item);
	}
	
	public static void MoveBackward<T>(this IList<T> source, T item) {
		Move<T>(source, source.IndexOf(item) + 1, item);
	}
	
	public static void MoveFirst<T>(this IList<T> source, T item) {
		Move<T>(source, 0, item);
	}
	
	public static void MoveLast<T>(this IList<T> source, T item) {
		Move<T>(source, source.Count - 1, item);
	}
	
	/// <summary>
	/// The index is checked against Count before the removal but used after it. In [a,b,c,d],
	/// moving c to index 1 gives [a,b,d] and then [a,c,b,d]; MoveLast(a) on [a,b,c] uses index 2
	/// and gives [b,c,a].
	/// </summary>
	public static void Move<T>(this IList<T> source, int index, T item) {
		if(index < 0 || index >= source.Count) {
			return;
		}

		source.Remove(item);
		source.Insert(index, item);
	}
}
