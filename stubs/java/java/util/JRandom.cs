using System;

namespace java.util
{
	/// <summary>
	/// java.util.Random: Java's 48-bit linear congruential generator, so a seed gives Java's
	/// sequence. The default seed differs on every creation.
	/// </summary>
	public class JRandom
	{
		private const long MULTIPLIER = 0x5DEECE66DL;
		private const long MASK = (1L << 48) - 1;

		private static long seedUniquifier_ = 8682522807148012L;

		private long seed_;

		public JRandom()
		{
			long u;
			lock (typeof(JRandom))
			{
				u = seedUniquifier_ *= 1181783497276652981L;
			}
			seed_ = ((u ^ DateTime.UtcNow.Ticks) ^ MULTIPLIER) & MASK;
		}

		private int Next(int bits)
		{
			lock (this)
			{
				seed_ = (seed_ * MULTIPLIER + 0xBL) & MASK;
				return (int)((ulong)seed_ >> (48 - bits));
			}
		}

		/// <summary>
		/// Any int, all 2^32 values about equally likely.
		/// </summary>
		public int NextInt()
		{
			return Next(32);
		}
	}
}
