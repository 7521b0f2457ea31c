// Stand-in backend: the byte format of the game server's packets and commands, as the client's
// network.socket classes write them (Packet, Command, ByteBufferUtil): big-endian numbers, a
// string as an int length and its UTF-8 bytes.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace server
{
	/// <summary>
	/// Reads a command's data.
	/// </summary>
	public class Reader
	{
		private readonly byte[] data_;
		private readonly int end_;
		private int pos_;

		public Reader(byte[] data, int pos, int end)
		{
			data_ = data;
			pos_ = pos;
			end_ = end;
		}

		public int Remaining()
		{
			return end_ - pos_;
		}

		public byte[] Take(int n)
		{
			if (n < 0 || n > end_ - pos_)
			{
				throw new EndOfStreamException("command too short");
			}
			byte[] b = new byte[n];
			Array.Copy(data_, pos_, b, 0, n);
			pos_ += n;
			return b;
		}

		public byte Byte()
		{
			return Take(1)[0];
		}

		public short Short()
		{
			return BinaryPrimitives.ReadInt16BigEndian(Take(2));
		}

		public int Int()
		{
			return BinaryPrimitives.ReadInt32BigEndian(Take(4));
		}

		public long Long()
		{
			return BinaryPrimitives.ReadInt64BigEndian(Take(8));
		}

		public float Float()
		{
			return BitConverter.Int32BitsToSingle(Int());
		}

		public string String()
		{
			return Encoding.UTF8.GetString(Take(Int()));
		}
	}

	/// <summary>
	/// Writes a command's data.
	/// </summary>
	public class Writer
	{
		private readonly MemoryStream stream_ = new MemoryStream();

		public Writer Byte(int v)
		{
			stream_.WriteByte((byte)v);
			return this;
		}

		public Writer Short(int v)
		{
			byte[] b = new byte[2];
			BinaryPrimitives.WriteInt16BigEndian(b, (short)v);
			return Bytes(b);
		}

		public Writer Int(int v)
		{
			byte[] b = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(b, v);
			return Bytes(b);
		}

		public Writer Long(long v)
		{
			byte[] b = new byte[8];
			BinaryPrimitives.WriteInt64BigEndian(b, v);
			return Bytes(b);
		}

		public Writer Float(float v)
		{
			return Int(BitConverter.SingleToInt32Bits(v));
		}

		public Writer String(string v)
		{
			byte[] b = Encoding.UTF8.GetBytes(v);
			return Int(b.Length).Bytes(b);
		}

		public Writer Bytes(byte[] b)
		{
			stream_.Write(b, 0, b.Length);
			return this;
		}

		public Writer Bytes(byte[] b, int offset, int length)
		{
			stream_.Write(b, offset, length);
			return this;
		}

		public int Length()
		{
			return (int)stream_.Length;
		}

		public byte[] ToArray()
		{
			return stream_.ToArray();
		}
	}
}
