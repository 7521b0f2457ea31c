namespace bririlin.unity.ui
{
	/// <summary>
	/// The device's own message box, used where the game's dialog cannot be drawn. Show writes
	/// the title and text as one line to standard output and returns at once, as the box is
	/// closed by its OK button without answering anything.
	/// </summary>
	public class Dialog
	{
		public const int OK = 0;

		private readonly int type_;
		private readonly string title_;
		private string text_ = string.Empty;

		public Dialog(int type, string title)
		{
			type_ = type;
			title_ = title;
		}

		public void SetText(string text)
		{
			text_ = text;
		}

		public void Show()
		{
			System.Console.WriteLine("[dialog] " + title_ + ": " + Font.Plain(text_).Replace("\n", " "));
		}
	}
}
