/*
 * Copies a sequence, in enumeration order, into a java.util Vector or a Queue; a null source gives
 * an empty Vector but a null Queue.
 */
using System.Collections;
using System.Collections.Generic;
using java.util;

public static class IEnumerableExtension {
	public static Vector ToVector<T>(this IEnumerable<T> source) {
		Vector collection = new Vector();

		if(source == null) {
			return collection;
		}

		foreach(var item in source) {
			collection.Add(item);
		}

		return collection;
	}

	public static Queue<T> ToQueue<T>(this IEnumerable<T> source) {
		if(source == null) {
			return null;
		}

		Queue<T> queue = new Queue<T>();
		foreach(var item in source) {
			queue.Enqueue(item);
		}
		
		return queue;
	}
}
