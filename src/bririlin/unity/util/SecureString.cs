namespace bririlin.unity.util
{
	/// <summary>
	/// A string kept in save data and friend records. The text is held plainly; the holder
	/// converts to and from string both ways, and a null holder gives a null string.
	/// </summary>
	public class SecureString
	{
		private string value_;

		public SecureString() : this(string.Empty)
		{
		}

		public SecureString(string value)
		{
			value_ = value;
		}

		public static SecureString ValueOf(string value)
		{
			return new SecureString(value);
		}

		/// <summary>
		/// The text of s, or null when s is null.
		/// </summary>
		public static string ToString(SecureString s)
		{
			return s == null ? null : s.value_;
		}

		public string Get()
		{
			return value_;
		}

		public bool EndsWith(string suffix)
		{
			return value_ != null && value_.EndsWith(suffix, System.StringComparison.Ordinal);
		}

		public static implicit operator string(SecureString s)
		{
			return ToString(s);
		}

		public static implicit operator SecureString(string s)
		{
			return s == null ? null : new SecureString(s);
		}

		public override string ToString()
		{
			return value_;
		}
	}
}
