namespace form
{
	// フォームの番号 (FormBase.GetId)
	public enum FORMID
	{
		BOOT = 0,
		TITLE = 1,
		GAME = 2,	// GameForm, LobbyForm, BattleForm
		RANK = 3,
		SUB = 4,	// SubForm
		DEBUG = 5,
	}
}
