namespace bririlin.unity.util
{
	/// <summary>
	/// Java String methods on C# strings.
	/// </summary>
	public class StringEx
	{
		private StringEx()
		{
		}

		public static int Length(string s)
		{
			return s.Length;
		}

		public static char CharAt(string s, int index)
		{
			return s[index];
		}

		/// <summary>
		/// Java's substring(begin, end): the characters from begin up to, not including, end.
		/// </summary>
		public static string SubstringJ(string s, int begin, int end)
		{
			return s.Substring(begin, end - begin);
		}
	}
}
