namespace java.lang
{
	/// <summary>
	/// java.lang.Short
	/// </summary>
	public class JShort
	{
		/// <summary>
		/// Decimal digits with an optional sign, in short range; anything else throws.
		/// </summary>
		public static short ParseShort(string s)
		{
			return (short)JLong.Parse(s, short.MinValue, short.MaxValue);
		}
	}
}
