namespace form
{
	/// <summary>
	/// Explanation dialog: the report dialog's layout (dimming image, window, close button and a
	/// centred text) with the title 説明 and an empty text that SubFormSetumeiSub fills in.
	/// </summary>
	public class SubFormSetumei : SubFormOkanegaTarimasen
	{
		public SubFormSetumei() : base()
		{
			// PROPERTY INITIALIZE
			this.text18_ = "説明";
			this.text7_ = string.Empty;
		}
	}
} // namespace form
