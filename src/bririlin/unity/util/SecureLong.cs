namespace bririlin.unity.util
{
	/// <summary>
	/// A long kept in save data and game state. The value is held plainly; the holder converts to
	/// and from long both ways.
	/// </summary>
	public struct SecureLong
	{
		private long value_;

		public SecureLong(long value)
		{
			value_ = value;
		}

		public long Get()
		{
			return value_;
		}

		public static implicit operator long(SecureLong v)
		{
			return v.value_;
		}

		public static implicit operator SecureLong(long v)
		{
			return new SecureLong(v);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureLong && ((SecureLong)obj).value_ == value_;
		}

		public override int GetHashCode()
		{
			return value_.GetHashCode();
		}

		public override string ToString()
		{
			return value_.ToString();
		}
	}
}
