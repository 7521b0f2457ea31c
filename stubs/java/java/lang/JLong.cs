using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// java.lang.Long
	/// </summary>
	public class JLong
	{
		/// <summary>
		/// Decimal digits with an optional sign, nothing else; anything else throws.
		/// </summary>
		public static long ParseLong(string s)
		{
			return long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}
}
