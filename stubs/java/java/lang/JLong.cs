using System;
using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// java.lang.Long
	/// </summary>
	public class JLong
	{
		public static long ParseLong(string s)
		{
			return Parse(s, long.MinValue, long.MaxValue);
		}

		/// <summary>
		/// Java's decimal parse: an optional sign, then decimal digits only (any script's, as
		/// Character.digit takes them), within min..max; anything else throws FormatException
		/// (Java's NumberFormatException).
		/// </summary>
		internal static long Parse(string s, long min, long max)
		{
			if (s == null)
			{
				throw new FormatException("null");
			}
			int i = 0;
			bool negative = false;
			if (s.Length > 0 && (s[0] == '-' || s[0] == '+'))
			{
				negative = s[0] == '-';
				i = 1;
			}
			if (i >= s.Length)
			{
				throw new FormatException("For input string: \"" + s + "\"");
			}
			// Summed as a negative number, so the minimum value fits.
			long result = 0;
			for (; i < s.Length; i++)
			{
				int digit = CharUnicodeInfo.GetDecimalDigitValue(s[i]);
				if (digit < 0 || result < (long.MinValue + digit) / 10)
				{
					throw new FormatException("For input string: \"" + s + "\"");
				}
				result = result * 10 - digit;
			}
			if (!negative)
			{
				if (result == long.MinValue)
				{
					throw new FormatException("For input string: \"" + s + "\"");
				}
				result = -result;
			}
			if (result < min || result > max)
			{
				throw new FormatException("Value out of range. Value:\"" + s + "\"");
			}
			return result;
		}
	}
}
