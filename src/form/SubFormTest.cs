namespace form
{
	/// <summary>
	/// Test dialog of the form editor, opened from DebugForm: the report dialog's layout with its
	/// own title and message.
	/// </summary>
	public class SubFormTest : SubFormOkanegaTarimasen
	{
		public SubFormTest() : base()
		{
			// PROPERTY INITIALIZE
			this.text18_ = "テスト";
			this.text7_ = "フォームエディタのテストです。";
		}
	}
} // namespace form
