using System.Globalization;
using System.Text;

namespace java.lang
{
	/// <summary>
	/// java.lang.String's static members: String.valueOf and new String(byte[]).
	/// </summary>
	public class JString
	{
		/// <summary>
		/// new String(bytes): decodes with the platform charset, UTF-8.
		/// </summary>
		public static string New(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		public static string ValueOf(int i)
		{
			return i.ToString(CultureInfo.InvariantCulture);
		}

		public static string ValueOf(long l)
		{
			return l.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "null" for null, as Java prints it.
		/// </summary>
		public static string ValueOf(object obj)
		{
			return obj == null ? "null" : obj.ToString();
		}
	}
}
