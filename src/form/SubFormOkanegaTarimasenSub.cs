namespace form
{
	/// <summary>
	/// お金が足りません のサブフォーム (編集可能)
	/// Any touch closes it, as in the generated form.
	/// </summary>
	public class SubFormOkanegaTarimasenSub : SubFormOkanegaTarimasen
	{
	}
} // namespace form
