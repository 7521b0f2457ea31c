using java.io;
using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.util
{
	/// <summary>
	/// Typed reads and writes on the Java streams, in one byte order throughout: big-endian, as
	/// Java's DataInputStream/DataOutputStream. A float is its IEEE bits as an int. A string is an
	/// int byte count then UTF-8 bytes; a byte block written with its length is an int count then
	/// the bytes. A count of -1 stands for null. Reading past the end throws EOFException.
	/// </summary>
	public class StreamUtil
	{
		private const int CHUNK = 64 * 1024;

		private StreamUtil()
		{
		}

		//---- read

		public static bool ReadBoolean(InputStream in_)
		{
			return Read1(in_) != 0;
		}

		public static sbyte ReadByte(InputStream in_)
		{
			return (sbyte)Read1(in_);
		}

		public static short ReadShort(InputStream in_)
		{
			int b0 = Read1(in_);
			int b1 = Read1(in_);
			return (short)((b0 << 8) | b1);
		}

		public static int ReadInt(InputStream in_)
		{
			int b0 = Read1(in_);
			int b1 = Read1(in_);
			int b2 = Read1(in_);
			int b3 = Read1(in_);
			return (b0 << 24) | (b1 << 16) | (b2 << 8) | b3;
		}

		public static long ReadLong(InputStream in_)
		{
			long hi = (uint)ReadInt(in_);
			long lo = (uint)ReadInt(in_);
			return (hi << 32) | lo;
		}

		public static float ReadFloat(InputStream in_)
		{
			return System.BitConverter.Int32BitsToSingle(ReadInt(in_));
		}

		public static string ReadString(InputStream in_)
		{
			byte[] bytes = Read(in_, true);
			if (bytes == null) {
				return null;
			}
			return System.Text.Encoding.UTF8.GetString(bytes);
		}

		public static Vector3D ReadVector3D(InputStream in_)
		{
			float x = ReadFloat(in_);
			float y = ReadFloat(in_);
			float z = ReadFloat(in_);
			return new Vector3D(x, y, z);
		}

		/// <summary>
		/// Every byte left in the stream.
		/// </summary>
		public static byte[] Read(InputStream in_)
		{
			return Read(in_, false);
		}

		/// <summary>
		/// With length, one block written by Write(os, data, true) (null for a -1 count);
		/// without, every byte left in the stream.
		/// </summary>
		public static byte[] Read(InputStream in_, bool length)
		{
			if (length) {
				int size = ReadInt(in_);
				if (size == -1) {
					return null;
				}
				if (size < 0) {
					throw new System.IO.IOException("bad block length " + size);
				}
				return ReadFully(in_, size);
			}
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			byte[] buf = new byte[CHUNK];
			int n;
			while ((n = in_.Read(buf, 0, buf.Length)) > 0) {
				ms.Write(buf, 0, n);
			}
			return ms.ToArray();
		}

		//---- write

		public static void WriteBoolean(OutputStream os, bool value)
		{
			os.Write(value ? 1 : 0);
		}

		public static void WriteByte(OutputStream os, int value)
		{
			os.Write(value & 0xff);
		}

		public static void WriteShort(OutputStream os, int value)
		{
			os.Write((value >> 8) & 0xff);
			os.Write(value & 0xff);
		}

		public static void WriteInt(OutputStream os, int value)
		{
			os.Write((value >> 24) & 0xff);
			os.Write((value >> 16) & 0xff);
			os.Write((value >> 8) & 0xff);
			os.Write(value & 0xff);
		}

		public static void WriteLong(OutputStream os, long value)
		{
			WriteInt(os, (int)(value >> 32));
			WriteInt(os, (int)value);
		}

		public static void WriteFloat(OutputStream os, float value)
		{
			WriteInt(os, System.BitConverter.SingleToInt32Bits(value));
		}

		public static void WriteString(OutputStream os, string value)
		{
			Write(os, value == null ? null : System.Text.Encoding.UTF8.GetBytes(value), true);
		}

		public static void WriteVector3D(OutputStream os, Vector3D value)
		{
			WriteFloat(os, value.x_);
			WriteFloat(os, value.y_);
			WriteFloat(os, value.z_);
		}

		/// <summary>
		/// Writes data, after its length when length is set (-1 for null).
		/// </summary>
		public static void Write(OutputStream os, byte[] data, bool length)
		{
			if (length) {
				WriteInt(os, data == null ? -1 : data.Length);
			}
			if (data != null && data.Length > 0) {
				os.Write(data, 0, data.Length);
			}
		}

		//---- helpers

		private static int Read1(InputStream in_)
		{
			int b = in_.Read();
			if (b < 0) {
				throw new EOFException("end of stream");
			}
			return b;
		}

		/// <summary>
		/// Exactly size bytes. A large count is read in chunks, so a corrupt count on a short
		/// stream ends in EOFException rather than in one huge allocation.
		/// </summary>
		private static byte[] ReadFully(InputStream in_, int size)
		{
			if (size <= CHUNK) {
				byte[] buf = new byte[size];
				int off = 0;
				while (off < size) {
					int n = in_.Read(buf, off, size - off);
					if (n <= 0) {
						throw new EOFException("end of stream");
					}
					off += n;
				}
				return buf;
			}
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			byte[] chunk = new byte[CHUNK];
			int left = size;
			while (left > 0) {
				int n = in_.Read(chunk, 0, System.Math.Min(left, CHUNK));
				if (n <= 0) {
					throw new EOFException("end of stream");
				}
				ms.Write(chunk, 0, n);
				left -= n;
			}
			return ms.ToArray();
		}
	}
}
