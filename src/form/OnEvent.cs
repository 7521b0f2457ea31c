namespace form
{
	// サブフォーム(フォームエディタ製)の開始・開き終わり・終了の通知。trueで処理済み
	public delegate bool OnEvent(string name, SubFormEx form, SubFormEx.EVENT_ID id);
}
