namespace bririlin.unity.util
{
	/// <summary>
	/// An int kept in save data and game state. The value is held plainly; the holder only keeps
	/// the type the code uses, and converts to and from int both ways.
	/// </summary>
	public struct SecureInt
	{
		private int value_;

		public SecureInt(int value)
		{
			value_ = value;
		}

		public int Get()
		{
			return value_;
		}

		public static implicit operator int(SecureInt v)
		{
			return v.value_;
		}

		public static implicit operator SecureInt(int v)
		{
			return new SecureInt(v);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureInt && ((SecureInt)obj).value_ == value_;
		}

		public override int GetHashCode()
		{
			return value_;
		}

		public override string ToString()
		{
			return value_.ToString();
		}
	}
}
