namespace bririlin.unity.util
{
	/// <summary>
	/// Flag bits in an int.
	/// </summary>
	public class BitUtil
	{
		private BitUtil()
		{
		}

		/// <summary>
		/// True when any bit of bits is set in value.
		/// </summary>
		public static bool Check(int value, int bits)
		{
			return (value & bits) != 0;
		}

		public static int On(int value, int bits)
		{
			return value | bits;
		}

		public static int Off(int value, int bits)
		{
			return value & ~bits;
		}
	}
}
