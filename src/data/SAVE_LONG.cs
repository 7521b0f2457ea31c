namespace data
{
	// save_.lngs の番号
	public enum SAVE_LONG
	{
		MONEY = 5,	// 倉庫のお金
	}
}
