/*
 * Looks up a key with TryGetValue, returning default(TValue) when it is missing, and tests a
 * dictionary for zero entries.
 */
using System.Collections.Generic;

public static class IDictionaryExtension {
	public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key) {
		TValue value;
		if(source.TryGetValue(key, out value) == true) {
			return value;
		}

		return default(TValue);
	}

	public static bool IsEmpty<TKey, TValue>(this IDictionary<TKey, TValue> source) {
		return source.Count == 0;
	}
}
