using System;
using System.Buffers.Binary;

namespace bririlin.unity.util
{
	/// <summary>
	/// Turns numbers into bytes and back. With bigEndian the most significant byte comes first
	/// (network order, as Java's ByteBuffer and DataOutputStream write); otherwise the least
	/// significant. Floats and doubles go through their IEEE 754 bits.
	/// </summary>
	public class EncodeUtil
	{
		/// <summary>
		/// Writes value into the first 2 bytes of dst and returns dst.
		/// </summary>
		public static byte[] ShortToByteAry(short value, byte[] dst, bool bigEndian)
		{
			if (bigEndian)
			{
				BinaryPrimitives.WriteInt16BigEndian(dst, value);
			}
			else
			{
				BinaryPrimitives.WriteInt16LittleEndian(dst, value);
			}
			return dst;
		}

		/// <summary>
		/// Writes value into the first 4 bytes of dst and returns dst.
		/// </summary>
		public static byte[] IntToByteAry(int value, byte[] dst, bool bigEndian)
		{
			if (bigEndian)
			{
				BinaryPrimitives.WriteInt32BigEndian(dst, value);
			}
			else
			{
				BinaryPrimitives.WriteInt32LittleEndian(dst, value);
			}
			return dst;
		}

		/// <summary>
		/// Writes value into the first 8 bytes of dst and returns dst.
		/// </summary>
		public static byte[] LongToByteAry(long value, byte[] dst, bool bigEndian)
		{
			if (bigEndian)
			{
				BinaryPrimitives.WriteInt64BigEndian(dst, value);
			}
			else
			{
				BinaryPrimitives.WriteInt64LittleEndian(dst, value);
			}
			return dst;
		}

		public static byte[] FloatToByteAry(float value, bool bigEndian)
		{
			return IntToByteAry(BitConverter.SingleToInt32Bits(value), new byte[4], bigEndian);
		}

		public static byte[] DoubleToByteAry(double value, bool bigEndian)
		{
			return LongToByteAry(BitConverter.DoubleToInt64Bits(value), new byte[8], bigEndian);
		}

		public static short ByteAryToShort(byte[] src, bool bigEndian)
		{
			return bigEndian ? BinaryPrimitives.ReadInt16BigEndian(src) : BinaryPrimitives.ReadInt16LittleEndian(src);
		}

		public static int ByteAryToInt(byte[] src, bool bigEndian)
		{
			return bigEndian ? BinaryPrimitives.ReadInt32BigEndian(src) : BinaryPrimitives.ReadInt32LittleEndian(src);
		}

		public static long ByteAryToLong(byte[] src, bool bigEndian)
		{
			return bigEndian ? BinaryPrimitives.ReadInt64BigEndian(src) : BinaryPrimitives.ReadInt64LittleEndian(src);
		}

		public static float ByteAryToFloat(byte[] src, bool bigEndian)
		{
			return BitConverter.Int32BitsToSingle(ByteAryToInt(src, bigEndian));
		}

		public static double ByteAryToDouble(byte[] src, bool bigEndian)
		{
			return BitConverter.Int64BitsToDouble(ByteAryToLong(src, bigEndian));
		}
	}
}
