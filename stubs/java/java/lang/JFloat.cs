using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// java.lang.Float
	/// </summary>
	public class JFloat
	{
		/// <summary>
		/// Java's float syntax: surrounding spaces ignored, optional sign, exponent, and a trailing
		/// f/F/d/D type suffix; anything else throws.
		/// </summary>
		public static float ParseFloat(string s)
		{
			string t = s.Trim();
			if (t.Length > 1 && "fFdD".IndexOf(t[t.Length - 1]) >= 0)
			{
				t = t.Substring(0, t.Length - 1);
			}
			return float.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
