/// <summary>
/// Bounds a float to a range or to one side of it; NaN fails every comparison and is returned as
/// is.
/// </summary>
public static class FloatExtension {
	public static float Clamp(this float source, float min, float max) {
		if(source < min) {
			return min;
		}

		if(source > max) {
			return max;
		}

		return source;
	}

	public static float ClampMax(this float source, float max) {
		if(source > max) {
			source = max;
		}

		return source;
	}

	public static float ClampMin(this float source, float min) {
		if(source < min) {
			source = min;
		}

		return source;
	}
}
