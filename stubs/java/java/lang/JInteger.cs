using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// java.lang.Integer: a boxed int, equal to another JInteger of the same value, unboxed
	/// implicitly as Java does.
	/// </summary>
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}

		public int IntValue()
		{
			return value_;
		}

		/// <summary>
		/// Decimal digits with an optional sign, nothing else (no spaces); anything else throws.
		/// </summary>
		public static int ParseInt(string s)
		{
			return (int)JLong.Parse(s, int.MinValue, int.MaxValue);
		}

		public static JInteger ValueOf(string s)
		{
			return new JInteger(ParseInt(s));
		}

		public static implicit operator int(JInteger i)
		{
			return i.value_;
		}

		public override bool Equals(object obj)
		{
			return obj is JInteger && ((JInteger)obj).value_ == value_;
		}

		public override int GetHashCode()
		{
			return value_;
		}

		public override string ToString()
		{
			return value_.ToString(CultureInfo.InvariantCulture);
		}
	}
}
