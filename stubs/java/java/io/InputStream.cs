using System;

namespace java.io
{
	/// <summary>
	/// java.io.InputStream: a source of bytes. Subclasses give Read(); the rest is built on it.
	/// Dispose closes it (Java's Closeable).
	/// </summary>
	public abstract class InputStream : IDisposable
	{
		/// <summary>
		/// The next byte as 0..255, or -1 at the end of the stream.
		/// </summary>
		public abstract int Read();

		/// <summary>
		/// Reads up to len bytes into b from off; the count read, or -1 at the end of the stream
		/// (0 when len is 0).
		/// </summary>
		public virtual int Read(byte[] b, int off, int len)
		{
			if (len == 0)
			{
				return 0;
			}
			int c = Read();
			if (c == -1)
			{
				return -1;
			}
			b[off] = (byte)c;
			int i = 1;
			for (; i < len; i++)
			{
				c = Read();
				if (c == -1)
				{
					break;
				}
				b[off + i] = (byte)c;
			}
			return i;
		}

		/// <summary>
		/// Skips up to n bytes; the count skipped.
		/// </summary>
		public virtual long Skip(long n)
		{
			long i = 0;
			for (; i < n; i++)
			{
				if (Read() == -1)
				{
					break;
				}
			}
			return i;
		}

		/// <summary>
		/// Bytes that can be read without blocking.
		/// </summary>
		public virtual int Available()
		{
			return 0;
		}

		public virtual void Close()
		{
		}

		public void Dispose()
		{
			Close();
		}
	}
}
