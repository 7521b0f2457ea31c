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
		/// A name may hold neither control characters (tabs and line breaks split the texts it is
		/// put into) nor the marks of the text layout ('|' a line break, '&lt;' '&gt;' a tag), nor
		/// emoji (surrogate pairs, which the game's fonts lack).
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
				if (c < ' ' || c == '\u007f' || char.IsSurrogate(c) || "|<>".IndexOf(c) >= 0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
