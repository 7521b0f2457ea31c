using System;

namespace java.io
{
	/// <summary>
	/// java.io.ByteArrayOutputStream: collects the bytes written in a growing array.
	/// </summary>
	public class ByteArrayOutputStream : OutputStream
	{
		protected byte[] buf_;

		protected int count_;

		public ByteArrayOutputStream()
		{
			buf_ = new byte[32];
		}

		private void Grow(int min)
		{
			if (min > buf_.Length)
			{
				Array.Resize(ref buf_, Math.Max(min, buf_.Length * 2));
			}
		}

		public override void Write(int b)
		{
			Grow(count_ + 1);
			buf_[count_++] = (byte)b;
		}

		public override void Write(byte[] b, int off, int len)
		{
			Grow(count_ + len);
			Array.Copy(b, off, buf_, count_, len);
			count_ += len;
		}

		/// <summary>
		/// A copy of the bytes written so far.
		/// </summary>
		public byte[] ToByteArray()
		{
			byte[] r = new byte[count_];
			Array.Copy(buf_, r, count_);
			return r;
		}
	}
}
