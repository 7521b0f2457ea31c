namespace form
{
	// サブフォームの窓の種類 (SubForm.ConfigData.windowId_)
	public enum WINDOW
	{
		NONE,					// 窓なし
		NORMAL,					// 普通の窓
		NOT_DRAW_ON_TOP,		// 上に重なった時は描かない
		ALL,					// 全画面
		ALL_WITHOUT_TOP_BAR,	// 上のバーを除いた全画面
	}
}
