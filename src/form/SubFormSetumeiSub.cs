namespace form
{
	/// <summary>
	/// 説明のサブフォーム (編集可能)
	/// </summary>
	public class SubFormSetumeiSub : SubFormSetumei
	{
		// 説明文を設定する
		public void SetText(string text)
		{
			this.text7_ = text;
		}
	}
} // namespace form
