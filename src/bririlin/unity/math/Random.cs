namespace bririlin.unity.math
{
	/// <summary>
	/// The framework's shared random source.
	/// </summary>
	public class Random
	{
		private static readonly System.Random random_ = new System.Random();

		private Random()
		{
		}

		/// <summary>
		/// A number from 0 to n - 1 (0 when n is 0 or less).
		/// </summary>
		public static int Rand(int n)
		{
			if (n <= 0) {
				return 0;
			}
			lock (random_) {
				return random_.Next(n);
			}
		}
	}
}
