using System;
using System.IO;
using System.Text;

namespace java.net
{
	/// <summary>
	/// java.net.URLDecoder
	/// </summary>
	public class URLDecoder
	{
		/// <summary>
		/// Decodes application/x-www-form-urlencoded text: '+' is a space, %XX a byte, and the bytes
		/// are read as UTF-8 (the platform charset). A bad % sequence throws, as in Java.
		/// </summary>
		public static string Decode(string s)
		{
			StringBuilder sb = new StringBuilder();
			MemoryStream bytes = new MemoryStream();
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				if (c == '%')
				{
					bytes.SetLength(0);
					while (i < s.Length && s[i] == '%')
					{
						if (i + 2 >= s.Length)
						{
							throw new ArgumentException("URLDecoder: incomplete trailing escape (%) pattern");
						}
						bytes.WriteByte(Convert.ToByte(s.Substring(i + 1, 2), 16));
						i += 3;
					}
					sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
					continue;
				}
				sb.Append(c == '+' ? ' ' : c);
				i++;
			}
			return sb.ToString();
		}
	}
}
