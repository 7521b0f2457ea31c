// Stand-in for the engine's font renderer. It keeps a size and measures strings by a fixed-width
// rule: a half-width character (ASCII, half-width katakana) is size/2 wide, any other character
// is size wide. Markup the renderer lays out itself (<co=...>, </co>) has no width, and "\n" or
// "<br>" starts a new line; the widest line gives the width.
using System.Text;

namespace bririlin.unity.ui
{
	public class Font
	{
		internal const int DEFAULT_SIZE = 12;

		private int size_ = DEFAULT_SIZE;

		public Font()
		{
		}

		internal Font(int size)
		{
			size_ = size;
		}

		/// <summary>
		/// The second argument (pixel size or points on the device) makes no difference here.
		/// </summary>
		public void SetSize(int size, bool pixel)
		{
			size_ = size;
		}

		public int GetHeight()
		{
			return size_;
		}

		public int StringWidth(string text)
		{
			return Width(text, size_);
		}

		public int StringWidth(TextFormat format, string text)
		{
			int size = size_;
			if (format != null && format.GetFont() != -1) size = format.GetFont();
			return Width(text, size);
		}

		public float StringWidthF(string text)
		{
			return StringWidth(text);
		}

		internal static bool IsHalfWidth(char c)
		{
			return c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F);
		}

		internal static int CharWidth(char c, int size)
		{
			return IsHalfWidth(c) ? size / 2 : size;
		}

		internal static int Width(string text, int size)
		{
			if (text == null) return 0;
			int max = 0;
			foreach (string line in Plain(text).Split('\n'))
			{
				int w = 0;
				foreach (char c in line) w += CharWidth(c, size);
				if (w > max) max = w;
			}
			return max;
		}

		/// <summary>
		/// The text without colour markup, with "&lt;br&gt;" turned into "\n".
		/// </summary>
		internal static string Plain(string text)
		{
			if (text == null) return string.Empty;
			if (text.IndexOf('<') < 0) return text;
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				if (text[i] == '<')
				{
					int end = text.IndexOf('>', i);
					if (end > i)
					{
						string tag = text.Substring(i + 1, end - i - 1);
						if (tag == "br")
						{
							sb.Append('\n');
							i = end + 1;
							continue;
						}
						if (tag.StartsWith("co=") || tag == "/co")
						{
							i = end + 1;
							continue;
						}
					}
				}
				sb.Append(text[i]);
				i++;
			}
			return sb.ToString();
		}
	}
}
