namespace bririlin.unity.ui
{
	/// <summary>
	/// A text style written as "size,border,offset", for example "10,," or "12,2,+1": the font
	/// size (empty for the size in force), the outline width and a vertical offset in pixels.
	/// Empty or unreadable fields keep their defaults (size -1, border 0, offset 0).
	/// </summary>
	public class TextFormat
	{
		private int font_ = -1;
		private int border_;
		private int offsetY_;

		private TextFormat()
		{
		}

		public static TextFormat Create(string format)
		{
			TextFormat tf = new TextFormat();
			if (format == null) return tf;
			string[] fields = format.Split(',');
			tf.font_ = Field(fields, 0, -1);
			tf.border_ = Field(fields, 1, 0);
			tf.offsetY_ = Field(fields, 2, 0);
			return tf;
		}

		private static int Field(string[] fields, int index, int def)
		{
			if (index >= fields.Length) return def;
			int v;
			if (!int.TryParse(fields[index].Trim(), out v)) return def;
			return v;
		}

		/// <summary>
		/// The font size, or -1 when the format leaves it to the font in force.
		/// </summary>
		public int GetFont()
		{
			return font_;
		}

		internal int GetOffsetY()
		{
			return offsetY_;
		}
	}
}
