/// <summary>
/// Integer helpers: IsAny is true on the first match among the given values and IsNone is its
/// negation, so with no values IsAny is false and IsNone is true; Clamp tests min first and returns
/// a bound when the value lies outside.
/// </summary>
public static class IntExtension {
	public static bool IsAny(this int source, params int[] values) {
		for(int i = 0; i < values.Length; i++) {
			if(values[i] == source) {
				return true;
			}
		}

		return false;
	}

	public static bool IsNone(this int source, params int[] values) {
		for(int i = 0; i < values.Length; i++) {
			if(values[i] == source) {
				return false;
			}
		}

		return true;
	}

	public static int Clamp(this int source, int min, int max) {
		if(source < min) {
			return min;
		}

		if(source > max) {
			return max;
		}

		return source;
	}

	public static int ClampMax(this int source, int max) {
		if(source > max) {
			source = max;
		}

		return source;
	}

	public static int ClampMin(this int source, int min) {
		if(source < min) {
			source = min;
		}

		return source;
	}
}
