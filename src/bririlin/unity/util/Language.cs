namespace bririlin.unity.util
{
	/// <summary>
	/// The language of the texts. The translation tables are not part of the game's files, so
	/// every lookup gives its text back as written (with the &lt;0&gt; fields filled where an
	/// argument is passed). Japanese() and English() follow MyConfig.LANGUAGE: 0 Japanese, 1
	/// English.
	/// </summary>
	public class Language
	{
		private Language()
		{
		}

		public static bool Japanese()
		{
			return global::cfg.MyConfig.LANGUAGE == 0;
		}

		public static bool English()
		{
			return global::cfg.MyConfig.LANGUAGE == 1;
		}

		public static string LT(string text)
		{
			return TranslateText(text, true);
		}

		public static string LT(string text, string args)
		{
			return StringUtil.Replace(LT(text), args);
		}

		public static string LT(string text, long arg)
		{
			return LT(text, arg.ToString());
		}

		/// <summary>
		/// The text in the current language; with no table, the text itself. lineBreaks: the text
		/// may hold line breaks, which a table would key as &lt;br&gt;.
		/// </summary>
		public static string TranslateText(string text, bool lineBreaks)
		{
			return text;
		}

		public static string TranslateSoftLabel(string label)
		{
			return TranslateText(label, true);
		}
	}
}
