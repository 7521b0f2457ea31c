namespace surface
{
	/// <summary>
	/// Keys a sub form defines for itself. A touch value of kind 0x150000 clicks the key as bit 29
	/// with the id in the lower 29 bits; MAX (all 29 bits) stands for no key.
	/// </summary>
	public enum CUSTOM_KEY_ID
	{
		MAX = 0x1FFFFFFF,
	}
}
