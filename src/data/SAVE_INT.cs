namespace data
{
	// save_.ints の番号
	public enum SAVE_INT
	{
		RESEARCH_POINT = 17,
		ZISSEKI_RANK = 39,
	}
}
