namespace bririlin.unity.math
{
	/// <summary>
	/// Float helpers.
	/// </summary>
	public class FastMath
	{
		private FastMath()
		{
		}

		public static float Sqrt(float v)
		{
			return (float)System.Math.Sqrt(v);
		}

		/// <summary>
		/// The IEEE bits of a float as an int (Java's Float.floatToIntBits): negative exactly
		/// when the sign bit is set.
		/// </summary>
		public static int FloatToInnerInt(float v)
		{
			return System.BitConverter.SingleToInt32Bits(v);
		}
	}
}
