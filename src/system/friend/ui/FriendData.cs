namespace system.friend.ui
{
	/// <summary>
	/// The player's own entry at the friend server: the friend name and whether the entry is
	/// registered. A name or looks changed since the last registration make changed_ set, and the
	/// next friend update registers again. Kept in MyFriend's block of the system save.
	/// </summary>
	public class FriendData
	{
		private static FriendData instance_;

		public string name_ = string.Empty;
		public bool regist_;
		public bool changed_;

		public static FriendData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new FriendData();
			}
			return instance_;
		}

		public bool CheckRegistFriend()
		{
			return regist_;
		}

		/// <summary>
		/// A name may hold neither control characters nor the characters the friend records and
		/// the text layout use as marks ('|', '&amp;', '#', '&lt;', '&gt;'), nor emoji (surrogate pairs).
		/// </summary>
		public static bool IsEffectiveRegistName(string name)
		{
			if (name == null)
			{
				return false;
			}
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (c < ' ' || c == '\u007f' || char.IsSurrogate(c) || "|&#<>".IndexOf(c) >= 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
