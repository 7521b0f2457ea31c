/*
 * Imitates java.io.ByteArrayInputStream over an array that is not copied.
 */
using System;

namespace java.io
{
	/// <summary>
	/// java.io.ByteArrayInputStream: reads the bytes of an array (not copied).
	/// </summary>
	public class ByteArrayInputStream : InputStream
	{
		protected byte[] buf_;

		protected int pos_;

		protected int count_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
			pos_ = 0;
			count_ = buf.Length;
		}

		public override int Read()
		{
			return (pos_ < count_) ? (buf_[pos_++] & 0xff) : -1;
		}

		public override int Read(byte[] b, int off, int len)
		{
			if (pos_ >= count_)
			{
				return len == 0 ? 0 : -1;
			}
			// When off or len is out of range, Array.Copy throws an ArgumentException here, where
			// Java throws IndexOutOfBoundsException.
			int n = Math.Min(len, count_ - pos_);
			Array.Copy(buf_, pos_, b, off, n);
			pos_ += n;
			return n;
		}

		public override long Skip(long n)
		{
			long k = Math.Max(0, Math.Min(n, count_ - pos_));
			pos_ += (int)k;
			return k;
		}

		public override int Available()
		{
			return count_ - pos_;
		}
	}
}
