/*
 * Array helpers: element-wise equality for int arrays, picking a random element, filling a flat or
 * jagged array with new instances, and resetting slots to default. The fill and reset methods work
 * in place and return the same array.
 */
using System;
using bririlin.unity.math;

public static class ArrayExtension {
	public static bool EqualElements(this int[] source, int[] dist) {
		// The same reference counts as equal before any null check, so two nulls compare equal
		// while one null compares unequal.
		if(object.ReferenceEquals(source, dist) == true) {
			return true;
		}

		if(source == null || dist == null) {
			return false;
		}

		if(source.Length != dist.Length) {
			return false;
		}

		for(int i = 0, l = source.Length; i < l; i++) {
			if(source[i] != dist[i]) {
				return false;
			}
		}

		return true;
	}

	public static T Random<T>(this T[] array) {
		if(array == null) {
			throw new NullReferenceException("array is null.");
		}
		if(array.Length == 0) {
			throw new InvalidOperationException("array length is 0.");
		}

		return array[bririlin.unity.math.Random.Rand(array.Length)];
	}

	public static T[] Alloc1<T>(this T[] source, Action<int, T> predicate = null) where T : class, new() {
		if(source == null || source.Length == 0) {
			return source;
		}

		for(int i = 0, l = source.Length; i < l; i++) {
			// Each slot gets a new object even if it already holds one, and the callback then
			// receives the index and that new object.
			source[i] = new T();
			if(predicate != null) {
				predicate(i, source[i]);
			}
		}

		return source;
	}

	public static T[][] Alloc<T>(this T[][] source, Action<int, int, T> predicate = null) where T : class, new() {
		if(source == null || source.Length == 0) {
			return source;
		}

		for(int i = 0, l = source.Length; i < l; i++) {
			// Every row must already exist, and each row's own length is used.
			for(int j = 0, k = source[i].Length; j < k; j++) {
				source[i][j] = new T();
				if(predicate != null) {
					predicate(i, j, source[i][j]);
				}
			}
		}

		return source;
	}

	public static T[] Init<T>(this T[] source) {
		for(int i = 0; i < source.Length; i++) {
			source[i] = default(T);
		}

		return source;
	}
}
