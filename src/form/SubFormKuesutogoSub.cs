namespace form
{
	/// <summary>
	/// クエストへGO のサブフォーム (編集可能)
	/// The banner stops at the end of its move; a touch then closes it and the quest list goes on
	/// to start the quest.
	/// </summary>
	public class SubFormKuesutogoSub : SubFormKuesutogo
	{
	}
} // namespace form
