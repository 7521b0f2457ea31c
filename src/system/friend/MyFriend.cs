using bririlin.unity.io;
using bririlin.unity.util;
using game;
using java.io;
using java.lang;
using java.util;
using main;
using system.friend.ui;

namespace system.friend
{
	/// <summary>
	/// The player's friends and the friend server's CGIs. The friend list (friends_) is this
	/// game's block of the game save; the player's own entry (FriendData) is the block of the
	/// system save.
	/// A CGI is a POST to API_URL + name of "friendid=...&amp;key=value..." (values URL-encoded);
	/// the reply is UTF-8 text, a record a line, fields split by '|'. A friend record has the 42
	/// fields of Friend.Set in its order (name and skills URL-encoded, friend_state as the player
	/// sees the friend: 0 none, 1 friend, 2 applied to the player, 3 applied to by the player).
	/// friend/host_udp, friend/host_tcp (debug=0|1): "host|port|maintenance".
	/// friend/regist (data=the player's record): stores it. friend/list: the records of those
	/// related to the player. friend/data (ids=id,id...): their records.
	/// friend/apply, friend/remove (target=id), friend/answer (target=id&amp;accept=1|0).
	/// </summary>
	public class MyFriend
	{
		internal const string API_URL = "http://game-api.example/";
		private static MyFriend instance_;

		public Vector<Friend> friends_ = new Vector<Friend>();
		public bool shinseisaremashita_;
		public bool tourokusaremashita_;

		private MyFriend()
		{
		}

		public static MyFriend GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyFriend();
			}
			return instance_;
		}

		public void Init()
		{
			friends_ = new Vector<Friend>();
			shinseisaremashita_ = false;
			tourokusaremashita_ = false;
		}

		//-------------------------------------------------------------
		//  自分
		//-------------------------------------------------------------
		public string GetFriendName()
		{
			return FriendData.GetInstance().name_;
		}

		/// <summary>
		/// A new name is registered at the next friend update.
		/// </summary>
		public void SetFriendName(string name)
		{
			FriendData data = FriendData.GetInstance();
			if (name != null && !name.Equals(data.name_))
			{
				data.name_ = name;
				data.changed_ = true;
			}
		}

		public string GetFriendID()
		{
			return BririlinService.GetInstance().GetFriendId();
		}

		/// <summary>
		/// -1 while the player has no friend id.
		/// </summary>
		public long GetMyFriendID()
		{
			string id = GetFriendID();
			if (id == null || id.Length == 0)
			{
				return -1;
			}
			return JLong.ParseLong(id);
		}

		//-------------------------------------------------------------
		//  フレンド
		//-------------------------------------------------------------
		public Friend GetFriend(string friendId)
		{
			for (int i = 0; i < friends_.Size(); i++)
			{
				Friend friend = friends_.ElementAt(i);
				if (friend.friendId_ != null && SecureString.ToString(friend.friendId_).Equals(friendId))
				{
					return friend;
				}
			}
			return null;
		}

		public Friend GetFriend(long friendId)
		{
			return GetFriend(friendId.ToString());
		}

		public void RemoveFriend(Friend friend)
		{
			friends_.RemoveElement(friend);
		}

		public int GetFriendNum()
		{
			return CountState(Friend.FRIENDSTATE_FRIEND);
		}

		public Vector<Human> GetFriendList()
		{
			return GetHumans(Friend.FRIENDSTATE_FRIEND, false, 0);
		}

		/// <summary>
		/// Friends who applied to the player and wait for an answer.
		/// </summary>
		public Vector<Human> GetFriendShinseiSaremashitaList()
		{
			return GetHumans(Friend.FRIENDSTATE_SHINSEI_SARETA, false, 0);
		}

		public int GetFrienShinseiSaremashitaNum()
		{
			return CountState(Friend.FRIENDSTATE_SHINSEI_SARETA);
		}

		/// <summary>
		/// Applies the player's answers: an accepted applicant becomes a friend, a refused one
		/// goes back to no relation.
		/// </summary>
		public void UpdateFriendShinseiSaremashitaList()
		{
			for (int i = 0; i < friends_.Size(); i++)
			{
				Friend friend = friends_.ElementAt(i);
				if (friend.friend_state_.Get() != Friend.FRIENDSTATE_SHINSEI_SARETA)
				{
					continue;
				}
				if (friend.friend_touroku_)
				{
					friend.friend_state_ = new SecureInt(Friend.FRIENDSTATE_FRIEND);
				}
				else if (friend.friend_kotowaru_)
				{
					friend.friend_state_ = new SecureInt(Friend.FRIENDSTATE_NONE);
				}
				friend.friend_touroku_ = false;
				friend.friend_kotowaru_ = false;
			}
			shinseisaremashita_ = false;
		}

		/// <summary>
		/// Friends who accepted the player's application since it was last shown.
		/// </summary>
		public Vector<Human> GetFriendTourokuSaremashitaList()
		{
			return GetHumans(-1, true, 0);
		}

		public int GetFrienTourokuSaremashitaNum()
		{
			return GetFriendTourokuSaremashitaList().Size();
		}

		public void UpdateFriendTourokuSaremashitaList()
		{
			tourokusaremashita_ = false;
		}

		/// <summary>
		/// Friends who took the player into a battle since it was last shown.
		/// </summary>
		public Vector<Human> GetFriendRiyouSaremashitaList()
		{
			return GetHumans(-1, false, Friend.FLAG_BONUS_BATTLE);
		}

		public bool ExistFriendRiyouSaremashita()
		{
			for (int i = 0; i < friends_.Size(); i++)
			{
				if (BitUtil.Check(friends_.ElementAt(i).flag_.Get(), Friend.FLAG_BONUS_BATTLE))
				{
					return true;
				}
			}
			return false;
		}

		private int CountState(int state)
		{
			int n = 0;
			for (int i = 0; i < friends_.Size(); i++)
			{
				if (friends_.ElementAt(i).friend_state_.Get() == state)
				{
					n++;
				}
			}
			return n;
		}

		/// <summary>
		/// The characters of the friends in state (any state for -1), only those registered since
		/// last shown when touroku is set, only those with flag when it is not 0.
		/// </summary>
		private Vector<Human> GetHumans(int state, bool touroku, int flag)
		{
			Vector<Human> list = new Vector<Human>();
			for (int i = 0; i < friends_.Size(); i++)
			{
				Friend friend = friends_.ElementAt(i);
				if (state != -1 && friend.friend_state_.Get() != state)
				{
					continue;
				}
				if (touroku && !friend.friend_touroku_saremashita_)
				{
					continue;
				}
				if (flag != 0 && !BitUtil.Check(friend.flag_.Get(), flag))
				{
					continue;
				}
				list.AddElement(friend.GetHuman(false));
			}
			return list;
		}

		//-------------------------------------------------------------
		//  保存
		//-------------------------------------------------------------
		public void Load(byte[] data)
		{
			FriendData fd = FriendData.GetInstance();
			fd.name_ = string.Empty;
			fd.regist_ = false;
			fd.changed_ = false;
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			fd.regist_ = StreamUtil.ReadBoolean(stream);
			fd.changed_ = StreamUtil.ReadBoolean(stream);
			fd.name_ = StreamUtil.ReadString(stream);
		}

		public byte[] Write()
		{
			FriendData fd = FriendData.GetInstance();
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteBoolean(os, fd.regist_);
			StreamUtil.WriteBoolean(os, fd.changed_);
			StreamUtil.WriteString(os, fd.name_);
			return os.ToByteArray();
		}

		/// <summary>
		/// A new game starts without friends unless take is set; the next friend update brings
		/// them back from the server.
		/// </summary>
		public void NewGame(bool take)
		{
			if (!take)
			{
				friends_ = new Vector<Friend>();
			}
			FriendData.GetInstance().changed_ = true;
		}

		public void LoadGame(byte[] data)
		{
			friends_ = new Vector<Friend>();
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int n = StreamUtil.ReadInt(stream);
			for (int i = 0; i < n; i++)
			{
				Friend friend = new Friend();
				friend.Deserialize(stream);
				friends_.AddElement(friend);
			}
		}

		public byte[] WriteGame()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteInt(os, friends_.Size());
			for (int i = 0; i < friends_.Size(); i++)
			{
				friends_.ElementAt(i).Serialize(os);
			}
			return os.ToByteArray();
		}

		//-------------------------------------------------------------
		//  CGI
		//-------------------------------------------------------------
		/// <summary>
		/// {host, port, maintenance ("0" when open)} of the UDP game server.
		/// </summary>
		public string[] CgiGetHostUDP(bool debug)
		{
			return ReadLines(CallCgi("friend/host_udp", "debug=" + (debug ? 1 : 0)))[0].Split('|');
		}

		public string[] CgiGetHostTCP(bool debug)
		{
			return ReadLines(CallCgi("friend/host_tcp", "debug=" + (debug ? 1 : 0)))[0].Split('|');
		}

		/// <summary>
		/// Registers the player's entry: the name and the looks of the player's character, as a
		/// friend record.
		/// </summary>
		public void CgiRegistFriend()
		{
			FriendData fd = FriendData.GetInstance();
			CallCgi("friend/regist", "data=" + System.Uri.EscapeDataString(MakeMyRecord()));
			fd.regist_ = true;
			fd.changed_ = false;
		}

		/// <summary>
		/// Takes the friend list from the server: friends, applications both ways. A local friend
		/// the server no longer relates to the player goes back to no relation; the one who became
		/// a friend since is marked registered.
		/// </summary>
		public void CgiGetFriendList()
		{
			string[] lines = ReadLines(CallCgi("friend/list", string.Empty));
			Vector<Friend> listed = new Vector<Friend>();
			for (int i = 0; i < lines.Length; i++)
			{
				Friend friend = ParseFriend(lines[i], true);
				listed.AddElement(friend);
				if (friend.friend_touroku_saremashita_)
				{
					tourokusaremashita_ = true;
				}
				if (friend.friend_state_.Get() == Friend.FRIENDSTATE_SHINSEI_SARETA)
				{
					shinseisaremashita_ = true;
				}
			}
			for (int i = 0; i < friends_.Size(); i++)
			{
				Friend friend = friends_.ElementAt(i);
				if (!listed.Contains(friend))
				{
					friend.friend_state_ = new SecureInt(Friend.FRIENDSTATE_NONE);
				}
			}
		}

		/// <summary>
		/// The records of the friends with the given ids. A friend already known is updated and
		/// returned as is; a new one is added to friends_ only when add is set.
		/// </summary>
		public Vector<Friend> CgiGetFriendDataList(Vector<string> ids, bool add)
		{
			string query = string.Empty;
			for (int i = 0; i < ids.Size(); i++)
			{
				query += (i > 0 ? "," : string.Empty) + ids.ElementAt(i);
			}
			string[] lines = ReadLines(CallCgi("friend/data", "ids=" + System.Uri.EscapeDataString(query)));
			Vector<Friend> list = new Vector<Friend>();
			for (int i = 0; i < lines.Length; i++)
			{
				list.AddElement(ParseFriend(lines[i], add));
			}
			return list;
		}

		/// <summary>
		/// Applies to become friend's friend; the friend waits for the answer.
		/// </summary>
		public void CgiApplyFriend(Friend friend)
		{
			CallCgi("friend/apply", "target=" + SecureString.ToString(friend.friendId_));
			friend.friend_state_ = new SecureInt(Friend.FRIENDSTATE_HENZI_MACHI);
		}

		/// <summary>
		/// Answers friend's application.
		/// </summary>
		public void CgiAnswerFriend(Friend friend, bool accept)
		{
			CallCgi("friend/answer", "target=" + SecureString.ToString(friend.friendId_) + "&accept=" + (accept ? 1 : 0));
		}

		public void CgiRemoveFriend(Friend friend)
		{
			CallCgi("friend/remove", "target=" + SecureString.ToString(friend.friendId_));
		}

		/// <summary>
		/// Posts query and the player's friend id to the CGI; throws (with Http's error text)
		/// when the server cannot be reached.
		/// </summary>
		internal static byte[] CallCgi(string cgi, string query)
		{
			string id = BririlinService.GetInstance().GetFriendId();
			string post = "friendid=" + (id != null ? id : string.Empty) + (query.Length > 0 ? "&" + query : string.Empty);
			return Http.Connect(API_URL + cgi, System.Text.Encoding.UTF8.GetBytes(post), false);
		}

		internal static string[] ReadLines(byte[] data)
		{
			if (data == null)
			{
				return new string[0];
			}
			return System.Text.Encoding.UTF8.GetString(data).Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// The friend of a record: the known one updated, or a new one (added when add is set).
		/// Local flag bits are kept.
		/// </summary>
		private Friend ParseFriend(string line, bool add)
		{
			string[] s = line.Split('|');
			int[] v = new int[s.Length];
			for (int i = 0; i < s.Length; i++)
			{
				if (i != 0 && i != 1 && i != 9 && i != 12 && i != 35 && i != 37 && i != 38)
				{
					v[i] = JInteger.ParseInt(s[i]);
				}
			}
			Friend friend = GetFriend(s[0]);
			bool known = friend != null;
			if (!known)
			{
				friend = new Friend();
			}
			friend.Set(s[0], s[1], v[2], v[3], v[4], v[5], v[6],
				v[7], v[8], s[9], v[10], v[11], s[12],
				v[13], v[14], v[15], v[16], v[17], v[18],
				v[19], v[20], v[21], v[22], v[23], v[24],
				v[25], v[26], v[27], v[28], v[29],
				v[30], v[31], v[32], v[33], v[34],
				JLong.ParseLong(s[35]), v[36], JLong.ParseLong(s[37]), JLong.ParseLong(s[38]),
				v[39], v[40], v[41] | (known ? friend.flag_.Get() : 0));
			if (!known)
			{
				// A friend new to this game is not news even when the server counts it a friend.
				friend.friend_touroku_saremashita_ = false;
				if (add)
				{
					friends_.AddElement(friend);
				}
			}
			return friend;
		}

		/// <summary>
		/// The player's own friend record, from the player's character.
		/// </summary>
		private string MakeMyRecord()
		{
			Human human = AppData.GetInstance().GetMyHuman();
			string[] s = new string[42];
			for (int i = 0; i < s.Length; i++)
			{
				s[i] = "-1";
			}
			s[0] = GetFriendID();
			s[1] = System.Uri.EscapeDataString(GetFriendName());
			s[9] = s[12] = string.Empty;
			if (human != null)
			{
				if (human.body_ != null) s[2] = JString.ValueOf(human.body_.id_);
				if (human.head_ != null) s[3] = JString.ValueOf(human.head_.id_);
				if (human.hair_ != null) s[4] = JString.ValueOf(human.hair_.id_);
				if (human.boushi_ != null) s[5] = JString.ValueOf(human.boushi_.id_);
				if (human.shippo_ != null) s[6] = JString.ValueOf(human.shippo_.id_);
				if (human.GetJobData() != null)
				{
					s[7] = JString.ValueOf(human.GetJobData().id_);
					s[8] = JString.ValueOf(human.GetJobLevel());
				}
				if (human.GetJobSubData() != null)
				{
					s[10] = JString.ValueOf(human.GetJobSubData().id_);
					s[11] = JString.ValueOf(human.GetJobSubLevel());
				}
				if (human.buki_ != null)
				{
					s[13] = JString.ValueOf(human.buki_.equipData_.id_);
					s[14] = JString.ValueOf(human.buki_.level_);
					s[15] = JString.ValueOf(human.buki_.zokusei_);
				}
				if (human.tate_ != null)
				{
					s[19] = JString.ValueOf(human.tate_.equipData_.id_);
					s[20] = JString.ValueOf(human.tate_.level_);
					s[21] = JString.ValueOf(human.tate_.zokusei_);
				}
				// 職業と副職のスキル: 番号&レベルを # でつなぐ
				int job = JInteger.ParseInt(s[7]);
				int jobSub = JInteger.ParseInt(s[10]);
				for (int i = 0; i < human.skillInfo_.Size(); i++)
				{
					SkillInfo si = human.skillInfo_.ElementAt(i);
					int k = si.skillData_.job_ == job ? 9 : si.skillData_.job_ == jobSub ? 12 : 0;
					if (k > 0) s[k] += (s[k].Length > 0 ? "#" : "") + si.skillData_.id_ + "&" + (int)si.level_;
				}
				// 名前と同じく URL エンコードして送る
				s[9] = System.Uri.EscapeDataString(s[9]);
				s[12] = System.Uri.EscapeDataString(s[12]);
			}
			// 最終ログインは秒
			s[35] = (JSystem.CurrentTimeMillis() / 1000L).ToString();
			s[36] = s[37] = s[38] = s[41] = "0";
			return string.Join("|", s);
		}
	}
}
