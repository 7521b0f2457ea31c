namespace bririlin.unity.graph
{
	/// <summary>
	/// Curves from a start value to an end value over a number of frames.
	/// </summary>
	public class Graph
	{
		private Graph()
		{
		}

		/// <summary>
		/// The value at frame of max frames going from start to end. At frame 0 or before it is
		/// start, at max or after it is end. ease runs from -100 to 100: 0 is a straight line,
		/// above 0 eases out (fast first, slowing towards end; 100 is the full quadratic curve),
		/// below 0 eases in (slow first); between, the curve is that share of the quadratic one.
		/// Whole numbers are rounded towards start's side by truncation: Easing(0, 10, 4, 1, 0) is 2.
		/// </summary>
		public static int Easing(int start, int end, int max, int frame, int ease)
		{
			if (frame >= max) {
				return end;
			}
			if (frame <= 0) {
				return start;
			}
			if (ease == 0) {
				return start + (int)((long)(end - start) * frame / max);
			}
			return start + (int)((end - start) * Rate((double)frame / max, ease));
		}

		public static int Easing(int start, int end, int max, int frame)
		{
			return Easing(start, end, max, frame, 0);
		}

		public static long Easing(long start, long end, long max, long frame, int ease)
		{
			if (frame >= max) {
				return end;
			}
			if (frame <= 0) {
				return start;
			}
			if (ease == 0) {
				return start + (end - start) * frame / max;
			}
			return start + (long)((end - start) * Rate((double)frame / max, ease));
		}

		public static float Easing(float start, float end, float max, float frame, float ease)
		{
			if (frame >= max) {
				return end;
			}
			if (frame <= 0f) {
				return start;
			}
			return start + (float)((end - start) * Rate((double)frame / max, ease));
		}

		/// <summary>
		/// Share of the way at t (0..1) for the given ease.
		/// </summary>
		private static double Rate(double t, double ease)
		{
			if (ease > 100) {
				ease = 100;
			} else if (ease < -100) {
				ease = -100;
			}
			double curve = ease > 0 ? 1 - (1 - t) * (1 - t) : t * t;
			return t + (curve - t) * System.Math.Abs(ease) / 100;
		}
	}
}
