using System.Text;

namespace bririlin.unity.util
{
	/// <summary>
	/// String helpers for the tables and messages: splitting, placeholder filling, padding, and
	/// reading a text table out of a jar.
	/// </summary>
	public class StringUtil
	{
		private StringUtil()
		{
		}

		/// <summary>
		/// Every field between the delimiters, empty ones and a last empty one included:
		/// Split("a\t\tb\t", "\t") is {"a", "", "b", ""}. An empty source is one empty field.
		/// </summary>
		public static string[] Split(string src, string delim)
		{
			return Split(src, delim, false, false, false);
		}

		/// <summary>
		/// Split with options: trim blanks around each field, drop the fields left empty, and
		/// split at the first delimiter only (at most two fields).
		/// </summary>
		public static string[] Split(string src, string delim, bool trim, bool removeEmpty, bool first)
		{
			string[] parts = first ? src.Split(delim, 2, System.StringSplitOptions.None) : src.Split(delim);
			if (!trim && !removeEmpty) {
				return parts;
			}
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			foreach (string p in parts) {
				string s = trim ? p.Trim() : p;
				if (removeEmpty && s.Length == 0) {
					continue;
				}
				list.Add(s);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Every from in text replaced by to (a null to removes it).
		/// </summary>
		public static string Replace(string text, string from, string to)
		{
			if (text == null || string.IsNullOrEmpty(from)) {
				return text;
			}
			return text.Replace(from, to ?? string.Empty);
		}

		/// <summary>
		/// Fills the placeholders &lt;0&gt;, &lt;1&gt;... of text with the tab-separated fields of
		/// args: Replace("Lv&lt;0&gt; x&lt;1&gt;", "5\t2") is "Lv5 x2". One pass, so a field holding
		/// "&lt;1&gt;" is not filled again. A placeholder with no field stays; null args leave the
		/// text as it is.
		/// </summary>
		public static string Replace(string text, string args)
		{
			if (text == null || args == null) {
				return text;
			}
			string[] fields = Split(args, "\t");
			StringBuilder sb = new StringBuilder(text.Length + args.Length);
			int i = 0;
			while (i < text.Length) {
				char c = text[i];
				if (c == '<') {
					int j = i + 1;
					while (j < text.Length && text[j] >= '0' && text[j] <= '9') {
						j++;
					}
					if (j > i + 1 && j < text.Length && text[j] == '>' && j - i <= 6) {
						int n = int.Parse(text.Substring(i + 1, j - i - 1));
						if (n < fields.Length) {
							sb.Append(fields[n]);
							i = j + 1;
							continue;
						}
					}
				}
				sb.Append(c);
				i++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// str padded on the left with spaces to len characters; a longer str is kept whole.
		/// </summary>
		public static string FormatString(string str, int len)
		{
			return FormatString(str, len, ' ');
		}

		/// <summary>
		/// str padded on the left with padding to len characters: FormatString("7", 2, '0') is
		/// "07". A longer str is kept whole.
		/// </summary>
		public static string FormatString(string str, int len, char padding)
		{
			return str.PadLeft(len, padding);
		}

		/// <summary>
		/// UTF-8 bytes as a string.
		/// </summary>
		public static string GetString(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// The rows of the text table name in jar (UTF-8, a byte-order mark skipped): one entry per line, a trailing '\r'
		/// dropped, blank lines skipped. A missing entry throws.
		/// </summary>
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			string text = GetString(jar.GetData(name));
			if (text.StartsWith("\uFEFF", System.StringComparison.Ordinal)) {
				text = text.Substring(1);
			}
			string[] lines = Split(text, "\n");
			System.Collections.Generic.List<string> rows = new System.Collections.Generic.List<string>();
			foreach (string line in lines) {
				string row = line.EndsWith("\r") ? line.Substring(0, line.Length - 1) : line;
				if (row.Trim().Length == 0) {
					continue;
				}
				rows.Add(row);
			}
			return rows.ToArray();
		}
	}
}
