using System;

namespace java.io
{
	/// <summary>
	/// java.io.OutputStream: a sink of bytes. Subclasses give Write(int); the rest is built on it.
	/// Dispose closes it (Java's Closeable).
	/// </summary>
	public abstract class OutputStream : IDisposable
	{
		/// <summary>
		/// Writes the low 8 bits of b.
		/// </summary>
		public abstract void Write(int b);

		public virtual void Write(byte[] b, int off, int len)
		{
			for (int i = 0; i < len; i++)
			{
				Write(b[off + i]);
			}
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
