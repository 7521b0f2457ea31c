namespace system.panel
{
	/// <summary>
	/// The game's text input panel: a prompt, the text to start from, the longest answer, the
	/// input mode (0 digits, 1 letters and digits, 2 any text) and the name of the field. The
	/// answer comes through kfw.panel.MainPanel's Show. The field name is the hint of the phone's
	/// input box; the host's text input shows none, so it is only kept.
	/// </summary>
	public class InputPanel : kfw.panel.MainPanel
	{
		private string itemName_;

		public InputPanel(string title, string text, int maxLength, int mode, string itemName) : base(title, text, maxLength, mode)
		{
			itemName_ = itemName;
		}

		public void SetItemName(string itemName)
		{
			itemName_ = itemName;
		}
	}
}
