/*
 * Holds one friend's profile: appearance, jobs, equipment, skill cards, pets, call dates and
 * flags, each stored in Secure wrapper fields. The profile is filled from a pipe-separated string,
 * a byte array, a stream or the long parameter list of Set. Set finishes by calling GetHuman,
 * which finds or creates a Human bound to this friend, and UpdateStatus then copies the stored ids
 * into that Human as game data objects looked up in AppData. Serialize and Deserialize must keep
 * the same field order. The cached _human is shared by GetHuman, UpdateStatus, DeleteHuman and
 * ClearHuman, and UpdateStatus needs it to be non-null.
 */
using data;
using game;
using java.io;
using java.lang;
using java.net;
using java.util;
using bririlin.unity.util;
using main;

namespace system.friend.ui
{

	public class Friend
	{

		/// <summary>
		/// Numeric id text; GetFriendId parses it and GetHuman compares it with the ids of other
		/// Humans' friends. It stays null after the parameterless constructor until a parsing
		/// constructor, Set or Deserialize fills it.
		/// </summary>
		public SecureString friendId_;

		public SecureInt state_ = new SecureInt(); // 狀態

		public SecureInt minute_ = new SecureInt(); // 分鐘數

		public SecureInt updated_ = new SecureInt(); // 時刻更新

		/// <summary>
		/// The constructors and Set append a trailing "\b" if it is missing, so "Tom" is stored as
		/// "Tom\b"; Deserialize stores the read text as is.
		/// </summary>
		public SecureString name_;

		/// <summary>
		/// Appearance ids default to -1, which UpdateStatus treats as "no part" and leaves the
		/// matching Human field null.
		/// </summary>
		public SecureInt body_ = new SecureInt(-1); // 體
		public SecureInt head_ = new SecureInt(-1); // 頭

		public SecureInt hair_ = new SecureInt(-1); // 髪
		public SecureInt boushi_ = new SecureInt(-1); // 帽子

		public SecureInt shippo_ = new SecureInt(-1); // 尻尾

		public SecureInt job0_ = new SecureInt(-1); // 現在の職業
		public SecureInt job0_level_ = new SecureInt(-1); // 現在の職業Lv
		/// <summary>
		/// UpdateStatus splits this on '#' and each piece on '&amp;': "12&amp;3#40&amp;0" gives
		/// skill 12 at level 3, and skill 40 is skipped because its level is 0.
		/// </summary>
		public SecureString job0_skill_ = new SecureString(); // 現在の職業スキル(id&レベル#id&レベルと続く)

		public SecureInt job1_ = new SecureInt(-1); // サブ職業
		public SecureInt job1_level_ = new SecureInt(-1); // サブ職業Lv
		public SecureString job1_skill_ = new SecureString(); // サブ職業スキル(id&レベル#id&レベルと続く)

		// 装備
		public SecureInt buki_ = new SecureInt(-1); // 武器装備
		/// <summary>
		/// Clamped only when applied in UpdateStatus, to 1..the equipment's level max; Set stores
		/// it raw.
		/// </summary>
		public SecureInt buki_level_ = new SecureInt(-1); // ブキLV
		/// <summary>
		/// Clamped to 0..5 by UpdateStatus, so a stored 7 becomes 5 on the Human.
		/// </summary>
		public SecureInt buki_zokusei_ = new SecureInt(-1);
		/// <summary>
		/// Each seinou value is an index into appData.equipData_; UpdateStatus adds it as an extra
		/// property only when it lies inside that array.
		/// </summary>
		public SecureInt buki_seinou0_ = new SecureInt(-1);
		public SecureInt buki_seinou1_ = new SecureInt(-1);
		public SecureInt buki_seinou2_ = new SecureInt(-1);

		public SecureInt tate_ = new SecureInt(-1); // 盾装備
		public SecureInt tate_level_ = new SecureInt(-1); // 盾LV
		public SecureInt tate_zokusei_ = new SecureInt(-1); // 盾属性
		public SecureInt tate_seinou0_ = new SecureInt(-1); // 盾性能
		public SecureInt tate_seinou1_ = new SecureInt(-1); // 盾性能
		public SecureInt tate_seinou2_ = new SecureInt(-1); // 盾性能

		// スキルカード(10000は何も無し)
		public SecureInt sc00_ = new SecureInt(-1); // スキルカード0
		/// <summary>
		/// UpdateStatus ignores any card that is -1, 10000 or more, outside skillData_, or rejected
		/// by IsEquipSkillOK, and adds the rest in the order sc00..sc04 then sc10..sc14.
		/// </summary>
		public SecureInt sc01_ = new SecureInt(-1); // スキルカード1
		public SecureInt sc02_ = new SecureInt(-1); // スキルカード2
		public SecureInt sc03_ = new SecureInt(-1); // スキルカード3
		public SecureInt sc04_ = new SecureInt(-1); // スキルカード4
		public SecureInt sc10_ = new SecureInt(-1); // スキルカード0
		public SecureInt sc11_ = new SecureInt(-1); // スキルカード1
		public SecureInt sc12_ = new SecureInt(-1); // スキルカード2
		public SecureInt sc13_ = new SecureInt(-1); // スキルカード3
		public SecureInt sc14_ = new SecureInt(-1); // スキルカード4

		/// <summary>
		/// Written and read as a long; Set takes it from its login argument, defaulting to 0.
		/// </summary>
		public SecureLong login_ = new SecureLong();

		/// <summary>
		/// Set compares the old value with the incoming one and raises friend_touroku_saremashita_
		/// when it moves into FRIENDSTATE_FRIEND.
		/// </summary>
		public SecureInt friend_state_ = new SecureInt(0); // フレンドとしての状態をもつ

		public const int FRIENDSTATE_NONE = 0;

		public const int FRIENDSTATE_FRIEND = 1;

		public const int FRIENDSTATE_SHINSEI_SARETA = 2; // 申請されました
		public const int FRIENDSTATE_HENZI_MACHI = 3; // 返事待ち

		/// <summary>
		/// Not written by Serialize, so it does not survive a stream round trip.
		/// </summary>
		public bool ban_;

		public SecureLong be_join_date_ = new SecureLong(); // 参加の呼びかけを受けた日時

		public SecureLong be_battle_date_ = new SecureLong(); // バトルの呼びかけを受けた日時

		/// <summary>
		/// The parameterless constructor sets -1 here; Set raises FLAG_BONUS_JOIN only when the
		/// incoming value is 0.
		/// </summary>
		public SecureInt get_be_join_date_ = new SecureInt(); // 参加の呼びかけを受けた日時を取得したかどうか(0:普通、1:ゲット済み)

		public SecureInt get_be_battle_date_ = new SecureInt(); // バトルの呼びかけを受けた日時を取得したかどうか(0:普通、1:ゲット済み)

		public bool friend_kotowaru_;

		public bool friend_touroku_;

		/// <summary>
		/// Set only ever turns this on; nothing in this class turns it off.
		/// </summary>
		public bool friend_touroku_saremashita_;

		/// <summary>
		/// Bit values meant to be combined in flag_; FlagOn and FlagOff set and clear them, and Set
		/// can add the two bonus bits.
		/// </summary>
		public const int FLAG_SEND_JOIN = 0x01;
		public const int FLAG_SEND_BATTLE = 0x02;

		public const int FLAG_BONUS_JOIN = 0x04;
		public const int FLAG_BONUS_BATTLE = 0x08;

		/// <summary>
		/// Set replaces this wholesale with its flag argument plus any bonus bits, so bits set
		/// earlier with FlagOn are lost unless the caller passes them back in.
		/// </summary>
		public SecureInt flag_ = new SecureInt(); // 最強の仲間通信でのフラグ

		/// <summary>
		/// Stamped with the current time by the parameterless constructor, FlagOn and FlagOff; Set
		/// leaves it unchanged.
		/// </summary>
		public SecureLong lastModifiedMillsecond_ = new SecureLong();

		/// <summary>
		/// Starts at short.MinValue and is not serialized.
		/// </summary>
		public short lobbyId_ = short.MinValue;

		/// <summary>
		/// These STATE_ values overlap numerically with the FRIENDSTATE_ values (STATE_APPLY and
		/// FRIENDSTATE_FRIEND are both 1), so check which field a value is compared with.
		/// </summary>
		public const int STATE_APPLY = 1;

		public const int STATE_APPLY_WAIT = 2;

		public const int STATE_FRIEND = 3;

		/// <summary>
		/// Aliases of the FRIENDSTATE_ values rather than new numbers.
		/// </summary>
		public const int STATE_NEW = FRIENDSTATE_NONE; // 新規(未使用)のフレンド
		public const int STATE_USE = FRIENDSTATE_FRIEND; // 使用中のフレンド

		/// <summary>
		/// Pet fields are not filled by Set and not serialized; when pet0_ is not -1, UpdateStatus
		/// builds a Human(2, pet0_) from them.
		/// </summary>
		public SecureInt pet0_ = new SecureInt(-1);
		public SecureInt pet0_level_ = new SecureInt(-1);
		public SecureInt pet0_seikaku0_ = new SecureInt(-1);
		public SecureInt pet0_seikaku1_ = new SecureInt(-1);
		public SecureInt pet0_seikaku2_ = new SecureInt(-1);
		public SecureInt pet0_seikaku3_ = new SecureInt(-1);
		public SecureInt pet0_seikaku_x_ = new SecureInt(-1);
		public SecureInt pet0_seikaku_y_ = new SecureInt(-1);

		public SecureInt pet1_ = new SecureInt(-1);
		public SecureInt pet1_level_ = new SecureInt(-1);
		public SecureInt pet1_seikaku0_ = new SecureInt(-1);
		public SecureInt pet1_seikaku1_ = new SecureInt(-1);
		public SecureInt pet1_seikaku2_ = new SecureInt(-1);
		public SecureInt pet1_seikaku3_ = new SecureInt(-1);
		public SecureInt pet1_seikaku_x_ = new SecureInt(-1);
		public SecureInt pet1_seikaku_y_ = new SecureInt(-1);

		/// <summary>
		/// Returned by GetParam for indexes 0 to 5.
		/// </summary>
		public SecureInt p0_ = new SecureInt();
		public SecureInt p1_ = new SecureInt();
		public SecureInt p2_ = new SecureInt();
		public SecureInt p3_ = new SecureInt();
		public SecureInt p4_ = new SecureInt();
		public SecureInt p5_ = new SecureInt();

		/// <summary>
		/// Rebuilds every field with its default even though the initializers already ran: state
		/// STATE_APPLY, counters 0, ids -1, empty name, both get-date markers -1, and the
		/// modification time set to now.
		/// </summary>
		public Friend()
		{
			friendId_ = null;
			name_ = SecureString.ValueOf(string.Empty);
			state_ = new SecureInt(STATE_APPLY);
			minute_ = new SecureInt(0);
			updated_ = new SecureInt(0);
			body_ = new SecureInt(-1);
			head_ = new SecureInt(-1);
			hair_ = new SecureInt(-1);
			boushi_ = new SecureInt(-1);
			shippo_ = new SecureInt(-1);
			job0_ = new SecureInt(-1);
			job0_level_ = new SecureInt(-1);
			job0_skill_ = new SecureString();
			job1_ = new SecureInt(-1);
			job1_level_ = new SecureInt(-1);
			job1_skill_ = new SecureString();
			// 装備
			buki_ = new SecureInt(-1);
			buki_level_ = new SecureInt(-1);
			buki_zokusei_ = new SecureInt(-1);
			buki_seinou0_ = new SecureInt(-1);
			buki_seinou1_ = new SecureInt(-1);
			buki_seinou2_ = new SecureInt(-1);
			tate_ = new SecureInt(-1);
			tate_level_ = new SecureInt(-1);
			tate_zokusei_ = new SecureInt(-1);
			tate_seinou0_ = new SecureInt(-1);
			tate_seinou1_ = new SecureInt(-1);
			tate_seinou2_ = new SecureInt(-1);
			// スキルカード
			sc00_ = new SecureInt(-1);
			sc01_ = new SecureInt(-1);
			sc02_ = new SecureInt(-1);
			sc03_ = new SecureInt(-1);
			sc04_ = new SecureInt(-1);
			sc10_ = new SecureInt(-1);
			sc11_ = new SecureInt(-1);
			sc12_ = new SecureInt(-1);
			sc13_ = new SecureInt(-1);
			sc14_ = new SecureInt(-1);
			login_ = new SecureLong(0);
			friend_state_ = new SecureInt(FRIENDSTATE_NONE);
			be_join_date_ = new SecureLong(0);
			be_battle_date_ = new SecureLong(0);
			get_be_join_date_ = new SecureInt(-1);
			get_be_battle_date_ = new SecureInt(-1);
			flag_ = new SecureInt(0);
			pet0_ = new SecureInt(-1);
			pet0_level_ = new SecureInt(-1);
			pet0_seikaku0_ = new SecureInt(-1);
			pet0_seikaku1_ = new SecureInt(-1);
			pet0_seikaku2_ = new SecureInt(-1);
			pet0_seikaku3_ = new SecureInt(-1);
			pet0_seikaku_x_ = new SecureInt(-1);
			pet0_seikaku_y_ = new SecureInt(-1);
			pet1_ = new SecureInt(-1);
			pet1_level_ = new SecureInt(-1);
			pet1_seikaku0_ = new SecureInt(-1);
			pet1_seikaku1_ = new SecureInt(-1);
			pet1_seikaku2_ = new SecureInt(-1);
			pet1_seikaku3_ = new SecureInt(-1);
			pet1_seikaku_x_ = new SecureInt(-1);
			pet1_seikaku_y_ = new SecureInt(-1);
			lastModifiedMillsecond_ = new SecureLong(JSystem.CurrentTimeMillis());
		}

		/// <summary>
		/// Sets only id, name, state, minute and updated; the other fields keep their initializer
		/// values, including a modification time of 0. Unlike the string constructor, it does not
		/// URL-decode the name.
		/// </summary>
		public Friend(string friendId, string name, int state, int minute, int updated)
		{
			friendId_ = SecureString.ValueOf(friendId);
			name_ = SecureString.ValueOf(name);
			state_ = new SecureInt(state);
			minute_ = new SecureInt(minute);
			updated_ = new SecureInt(updated);
			if (!name_.EndsWith("\b"))
			{
				name_ = SecureString.ValueOf(name_.ToString() + "\b");
			}
		}

		/// <summary>
		/// Converts the bytes to text with JString.New and parses it through the string
		/// constructor.
		/// </summary>
		public Friend(byte[] src)
			: this(JString.New(src))
		{
		}

		/// <summary>
		/// Parses "id|name|state|minute|updated" on top of the defaults: "123|A%20B|1|30|5" gives
		/// id "123", name "A B\b", state 1, minute 30 and updated 5. Missing trailing parts keep
		/// their default values.
		/// </summary>
		public Friend(string src)
			: this()
		{
			string[] s = StringUtil.Split(src, "|");
			if (0 < s.Length)
			{
				friendId_ = new SecureString(s[0]);
			}
			if (1 < s.Length)
			{
				name_ = new SecureString(URLDecoder.Decode(s[1]));
			}
			if (2 < s.Length)
			{
				state_ = new SecureInt(JInteger.ValueOf(s[2]));
			}
			if (3 < s.Length)
			{
				minute_ = new SecureInt(JInteger.ValueOf(s[3]));
			}
			if (4 < s.Length)
			{
				updated_ = new SecureInt(JInteger.ValueOf(s[4]));
			}
			// The name gets the "\b" suffix whether or not the source held a name part.
			if (!name_.EndsWith("\b"))
			{
				name_ = new SecureString(name_.ToString() + "\b");
			}
		}

		/// <summary>
		/// Delegates to Set, so building a friend this way also binds a Human through GetHuman and
		/// reads AppData. This constructor cannot pass a flag, so flag_ starts at 0 plus any bonus
		/// bits Set raises.
		/// </summary>
		public Friend(
			string friendId, string name,
			int body, int head, int hair, int boushi, int shippo,
			int job0, int job0_level, string job0_skill,
			int job1, int job1_level, string job1_skill,
			int buki, int buki_level, int buki_zokusei, int buki_seinou0, int buki_seinou1, int buki_seinou2,
			int tate, int tate_level, int tate_zokusei, int tate_seinou0, int tate_seinou1, int tate_seinou2,
			int sc00, int sc01, int sc02, int sc03, int sc04,
			int sc10, int sc11, int sc12, int sc13, int sc14,
			long login = 0,
			int friend_state = FRIENDSTATE_NONE,
			long be_join_date = 0, long be_battle_date = 0,
			int get_be_join_date = -1, int get_be_battle_date = -1)
		{
			Set(friendId, name, body, head, hair, boushi, shippo,
				job0, job0_level, job0_skill, job1, job1_level, job1_skill,
				buki, buki_level, buki_zokusei, buki_seinou0, buki_seinou1, buki_seinou2,
				tate, tate_level, tate_zokusei, tate_seinou0, tate_seinou1, tate_seinou2,
				sc00, sc01, sc02, sc03, sc04,
				sc10, sc11, sc12, sc13, sc14,
				login, friend_state, be_join_date, be_battle_date,
				get_be_join_date, get_be_battle_date);
		}

		/// <summary>
		/// Writes the fields as strings, ints and longs in a fixed order that Deserialize reads
		/// back exactly. Pets, p0_..p5_, lobbyId_ and the bool fields are not written.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteString(os, SecureString.ToString(friendId_));
			StreamUtil.WriteInt(os, state_.Get());
			StreamUtil.WriteInt(os, minute_.Get());
			StreamUtil.WriteInt(os, updated_.Get());
			StreamUtil.WriteString(os, SecureString.ToString(name_));
			StreamUtil.WriteInt(os, (int)body_);
			StreamUtil.WriteInt(os, (int)head_);
			StreamUtil.WriteInt(os, (int)hair_);
			StreamUtil.WriteInt(os, (int)boushi_);
			StreamUtil.WriteInt(os, (int)shippo_);
			StreamUtil.WriteInt(os, (int)job0_);
			StreamUtil.WriteInt(os, (int)job0_level_);
			StreamUtil.WriteString(os, SecureString.ToString(job0_skill_));
			StreamUtil.WriteInt(os, (int)job1_);
			StreamUtil.WriteInt(os, (int)job1_level_);
			StreamUtil.WriteString(os, SecureString.ToString(job1_skill_));

			StreamUtil.WriteInt(os, (int)buki_);
			StreamUtil.WriteInt(os, (int)buki_level_);
			StreamUtil.WriteInt(os, (int)buki_zokusei_);
			StreamUtil.WriteInt(os, (int)buki_seinou0_);
			StreamUtil.WriteInt(os, (int)buki_seinou1_);
			StreamUtil.WriteInt(os, (int)buki_seinou2_);
			StreamUtil.WriteInt(os, (int)tate_);
			StreamUtil.WriteInt(os, (int)tate_level_);
			StreamUtil.WriteInt(os, (int)tate_zokusei_);
			StreamUtil.WriteInt(os, (int)tate_seinou0_);
			StreamUtil.WriteInt(os, (int)tate_seinou1_);
			StreamUtil.WriteInt(os, (int)tate_seinou2_);
			StreamUtil.WriteInt(os, (int)sc00_);
			StreamUtil.WriteInt(os, (int)sc01_);
			StreamUtil.WriteInt(os, (int)sc02_);
			StreamUtil.WriteInt(os, (int)sc03_);
			StreamUtil.WriteInt(os, (int)sc04_);
			StreamUtil.WriteInt(os, (int)sc10_);
			StreamUtil.WriteInt(os, (int)sc11_);
			StreamUtil.WriteInt(os, (int)sc12_);
			StreamUtil.WriteInt(os, (int)sc13_);
			StreamUtil.WriteInt(os, (int)sc14_);
			StreamUtil.WriteLong(os, login_.Get());
			StreamUtil.WriteInt(os, friend_state_.Get());
			StreamUtil.WriteLong(os, be_join_date_.Get());
			StreamUtil.WriteLong(os, be_battle_date_.Get());
			StreamUtil.WriteInt(os, get_be_join_date_.Get());
			StreamUtil.WriteInt(os, get_be_battle_date_.Get());
			StreamUtil.WriteInt(os, flag_.Get());
			StreamUtil.WriteLong(os, lastModifiedMillsecond_.Get());
		}

		/// <summary>
		/// Reads in the same order Serialize writes; any change to one method must be mirrored in
		/// the other. It does not append "\b" to the name or rebuild the Human, so call GetHuman
		/// afterwards if one is needed.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			friendId_ = new SecureString(StreamUtil.ReadString(stream));
			state_ = new SecureInt(StreamUtil.ReadInt(stream));
			minute_ = new SecureInt(StreamUtil.ReadInt(stream));
			updated_ = new SecureInt(StreamUtil.ReadInt(stream));
			name_ = new SecureString(StreamUtil.ReadString(stream));
			body_ = new SecureInt(StreamUtil.ReadInt(stream));
			head_ = new SecureInt(StreamUtil.ReadInt(stream));
			hair_ = new SecureInt(StreamUtil.ReadInt(stream));
			boushi_ = new SecureInt(StreamUtil.ReadInt(stream));
			shippo_ = new SecureInt(StreamUtil.ReadInt(stream));
			job0_ = new SecureInt(StreamUtil.ReadInt(stream));
			job0_level_ = new SecureInt(StreamUtil.ReadInt(stream));
			job0_skill_ = new SecureString(StreamUtil.ReadString(stream));
			job1_ = new SecureInt(StreamUtil.ReadInt(stream));
			job1_level_ = new SecureInt(StreamUtil.ReadInt(stream));
			job1_skill_ = new SecureString(StreamUtil.ReadString(stream));
			buki_ = new SecureInt(StreamUtil.ReadInt(stream));
			buki_level_ = new SecureInt(StreamUtil.ReadInt(stream));
			buki_zokusei_ = new SecureInt(StreamUtil.ReadInt(stream));
			buki_seinou0_ = new SecureInt(StreamUtil.ReadInt(stream));
			buki_seinou1_ = new SecureInt(StreamUtil.ReadInt(stream));
			buki_seinou2_ = new SecureInt(StreamUtil.ReadInt(stream));
			tate_ = new SecureInt(StreamUtil.ReadInt(stream));
			tate_level_ = new SecureInt(StreamUtil.ReadInt(stream));
			tate_zokusei_ = new SecureInt(StreamUtil.ReadInt(stream));
			tate_seinou0_ = new SecureInt(StreamUtil.ReadInt(stream));
			tate_seinou1_ = new SecureInt(StreamUtil.ReadInt(stream));
			tate_seinou2_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc00_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc01_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc02_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc03_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc04_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc10_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc11_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc12_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc13_ = new SecureInt(StreamUtil.ReadInt(stream));
			sc14_ = new SecureInt(StreamUtil.ReadInt(stream));
			login_ = new SecureLong(StreamUtil.ReadLong(stream));
			friend_state_ = new SecureInt(StreamUtil.ReadInt(stream));
			be_join_date_ = new SecureLong(StreamUtil.ReadLong(stream));
			be_battle_date_ = new SecureLong(StreamUtil.ReadLong(stream));
			get_be_join_date_ = new SecureInt(StreamUtil.ReadInt(stream));
			get_be_battle_date_ = new SecureInt(StreamUtil.ReadInt(stream));
			flag_ = new SecureInt(StreamUtil.ReadInt(stream));

			lastModifiedMillsecond_ = new SecureLong(StreamUtil.ReadLong(stream));
		}

		public void Set(
			string friendId, string name,
			int body, int head, int hair, int boushi, int shippo,
			int job0, int job0_level, string job0_skill,
			int job1, int job1_level, string job1_skill,
			int buki, int buki_level, int buki_zokusei, int buki_seinou0, int buki_seinou1, int buki_seinou2,
			int tate, int tate_level, int tate_zokusei, int tate_seinou0, int tate_seinou1, int tate_seinou2,
			int sc00, int sc01, int sc02, int sc03, int sc04,
			int sc10, int sc11, int sc12, int sc13, int sc14,
			long login = 0,
			int friend_state = FRIENDSTATE_NONE,
			long be_join_date = 0, long be_battle_date = 0,
			int get_be_join_date = -1, int get_be_battle_date = -1,
			int flag = 0)
		{
			// Replaces the profile from server-style values and then rebuilds the bound Human.
			friendId_ = SecureString.ValueOf(friendId);
			// The name arrives URL-encoded and is decoded before the "\b" suffix check.
			name_ = new SecureString(URLDecoder.Decode(name));
			if (!name_.EndsWith("\b"))
			{
				name_ = SecureString.ValueOf(name_.ToString() + "\b");
			}
			body_ = new SecureInt(body);
			head_ = new SecureInt(head);
			hair_ = new SecureInt(hair);
			boushi_ = new SecureInt(boushi);
			shippo_ = new SecureInt(shippo);
			job0_ = new SecureInt(job0);
			// The main job level is always clamped, so 0 becomes 1 and anything above JobData's
			// maximum becomes that maximum.
			job0_level_ = new SecureInt(AppData.Clamp(job0_level, 1, JobData.GetLevelMax()));
			job0_skill_ = new SecureString(URLDecoder.Decode(job0_skill));
			job1_ = new SecureInt(job1);
			// A sub job of -1 or below means none, and its level is stored unclamped (for example
			// -1); otherwise it is clamped like the main job level.
			if (job1_ <= -1)
			{
				job1_level_ = new SecureInt(job1_level);
			}
			else
			{
				job1_level_ = new SecureInt(AppData.Clamp(job1_level, 1, JobData.GetLevelMax()));
			}
			job1_skill_ = new SecureString(URLDecoder.Decode(job1_skill));
			// 装備
			buki_ = new SecureInt(buki);
			buki_level_ = new SecureInt(buki_level);
			buki_zokusei_ = new SecureInt(buki_zokusei);
			buki_seinou0_ = new SecureInt(buki_seinou0);
			buki_seinou1_ = new SecureInt(buki_seinou1);
			buki_seinou2_ = new SecureInt(buki_seinou2);
			tate_ = new SecureInt(tate);
			tate_level_ = new SecureInt(tate_level);
			tate_zokusei_ = new SecureInt(tate_zokusei);
			tate_seinou0_ = new SecureInt(tate_seinou0);
			tate_seinou1_ = new SecureInt(tate_seinou1);
			tate_seinou2_ = new SecureInt(tate_seinou2);
			// スキルカード
			sc00_ = new SecureInt(sc00);
			sc01_ = new SecureInt(sc01);
			sc02_ = new SecureInt(sc02);
			sc03_ = new SecureInt(sc03);
			sc04_ = new SecureInt(sc04);
			sc10_ = new SecureInt(sc10);
			sc11_ = new SecureInt(sc11);
			sc12_ = new SecureInt(sc12);
			sc13_ = new SecureInt(sc13);
			sc14_ = new SecureInt(sc14);
			login_ = new SecureLong(login);
			// Must run before friend_state_ is overwritten below, because it compares the stored
			// value with the incoming one.
			if (friend_state_ != FRIENDSTATE_FRIEND && friend_state == FRIENDSTATE_FRIEND)
			{
				// 友達に登録されました
				friend_touroku_saremashita_ = true;
			}
			friend_state_ = new SecureInt(friend_state);
			get_be_join_date_ = new SecureInt(get_be_join_date);
			get_be_battle_date_ = new SecureInt(get_be_battle_date);
			// A nonzero date is stored, and the bonus bit is raised only if the get marker is 0
			// and the date differs from the stored one. For example, with 1000 stored, 2000
			// arriving and a marker of 0, FLAG_BONUS_JOIN is turned on. A date of 0 clears the
			// stored date.
			if (be_join_date != 0)
			{
				// 参加の呼びかけを受けた日時を指定
				if (get_be_join_date == 0 && be_join_date != be_join_date_.Get())
				{
					// 参加の呼びかけ受信フラグをオン
					flag = BitUtil.On(flag, FLAG_BONUS_JOIN);
				}
				be_join_date_ = new SecureLong(be_join_date);
			}
			else
			{
				be_join_date_ = new SecureLong(0);
			}
			if (be_battle_date != 0)
			{
				// バトルの呼びかけを受けた日時を指定
				if (get_be_battle_date == 0 && be_battle_date != be_battle_date_.Get())
				{
					// バトルの呼びかけ受信フラグをオン
					flag = BitUtil.On(flag, FLAG_BONUS_BATTLE);
				}
				be_battle_date_ = new SecureLong(be_battle_date);
			}
			else
			{
				be_battle_date_ = new SecureLong(0);
			}
			// Stored only after both bonus checks have had the chance to add their bits.
			flag_ = new SecureInt(flag);
			// Dropping the cache makes GetHuman always search and rebuild here rather than return
			// the old Human.
			if (_human != null)
			{
				_human = null;
			}
			_human = GetHuman(false);
		}

		public void DeleteHuman()
		{
			_human = null;
		}

		/// <summary>
		/// Returns the cached Human unless force is true or that Human's online friend id is not
		/// -1. Otherwise it searches AppData.humans_ for a Human whose friend has the same id,
		/// creates one if none is found, binds it and refreshes its status.
		/// </summary>
		public Human GetHuman(bool force = false)
		{
			if (!force && _human != null && _human.GetOnlineFriendId() == -1)
			{
				return _human;
			}
			AppData appData = AppData.GetInstance();
			Human human = null;
			for (int i = 0; i < appData.humans_.Size(); i++)
			{
				Human tryHuman = appData.humans_.ElementAt(i);
				// Humans on a map whose online friend id is not -1 are skipped, so this friend
				// never takes over one in use for multiplayer.
				if (tryHuman.map_ != null && tryHuman.GetOnlineFriendId() != -1)
				{
					// マルチ通信中のはダメ
					continue;
				}
				if (tryHuman.friend_ == null)
				{
					continue;
				}
				// Ids are compared as strings, so "012" and "12" do not match.
				if (tryHuman.friend_.friendId_.Get().CompareTo(friendId_.Get()) == 0)
				{
					human = tryHuman;
					break;
				}
			}
			// Fallback Human built with arguments 0 and 100 and switched to state 1.
			if (human == null)
			{
				human = new Human(0, 100);
				human.ChangeState(1, false);
			}
			// Binding friend_ lets later searches, from this friend or another, find this Human
			// again.
			human.friend_ = this;
			_human = human;
			UpdateStatus();
			return _human;
		}

		/// <summary>
		/// Copies every stored id onto _human. Each part is reset to null or to a new container
		/// first, so a -1 or out-of-range id clears whatever the Human held before.
		/// </summary>
		public void UpdateStatus()
		{
			AppData appData = AppData.GetInstance();
			// 素体
			_human.body_ = null;
			if (body_ != -1)
			{
				_human.body_ = ElementOrNull(appData.bodyData_, (int)body_);
			}
			_human.head_ = null;
			if (head_ != -1)
			{
				_human.head_ = ElementOrNull(appData.headData_, (int)head_);
			}
			_human.hair_ = null;
			if (hair_ != -1)
			{
				_human.hair_ = ElementOrNull(appData.hairData_, (int)hair_);
			}
			_human.boushi_ = null;
			if (boushi_ != -1)
			{
				_human.boushi_ = ElementOrNull(appData.boushiData_, (int)boushi_);
			}
			_human.shippo_ = null;
			if (shippo_ != -1)
			{
				_human.shippo_ = ElementOrNull(appData.shippoData_, (int)shippo_);
			}
			// 主職
			_human.job_ = job0_;
			// 副職
			_human.jobSub_ = job1_;
			// スキル
			try
			{
				// Any parse failure, such as a piece without "&level" or a skill number outside
				// skillData_, is caught and logged. The skills already added before the failure
				// stay on the Human.
				_human.skillInfo_.RemoveAllElements();
				string[] skills = StringUtil.Split(job0_skill_, "#", false, true, false);
				for (int i = 0; i < skills.Length; i++)
				{
					string[] skill = StringUtil.Split(skills[i], "&");
					int no = JInteger.ParseInt(skill[0]);
					int Lv = JInteger.ParseInt(skill[1]);
					if (Lv > 0)
					{
						SkillInfo si = new SkillInfo(appData.skillData_[no]);
						si.level_ = Lv;
						si.enable_ = true;
						_human.skillInfo_.AddElement(si);
					}
				}
				skills = StringUtil.Split(job1_skill_, "#", false, true, false);
				for (int i = 0; i < skills.Length; i++)
				{
					string[] skill = StringUtil.Split(skills[i], "&");
					int no = JInteger.ParseInt(skill[0]);
					int Lv = JInteger.ParseInt(skill[1]);
					if (Lv > 0)
					{
						SkillInfo si = new SkillInfo(appData.skillData_[no]);
						si.level_ = Lv;
						si.enable_ = true;
						_human.skillInfo_.AddElement(si);
					}
				}
			}
			catch (System.Exception e)
			{
				Log.Info(e);
			}
			// 装備
			// 武器
			_human.buki_ = null;
			// The weapon is built only when its id indexes a non-null equipData_ entry; with a max
			// of 50, a stored level of 0 becomes 1 and 99 becomes 50.
			if (buki_ >= 0 && buki_ < appData.equipData_.Length && appData.equipData_[(int)buki_] != null)
			{
				_human.buki_ = new Equip(appData.equipData_[(int)buki_], -1);
				_human.buki_.level_ = AppData.Clamp((int)buki_level_, 1, appData.equipData_[(int)buki_].GetLevelMax());
				_human.buki_.zokusei_ = AppData.Clamp((int)buki_zokusei_, 0, 5);
				_human.buki_.tsuikaSeinou_ = new Vector<EquipData>();
				if (buki_seinou0_ != -1 && buki_seinou0_ >= 0 && buki_seinou0_ < appData.equipData_.Length)
				{
					_human.buki_.tsuikaSeinou_.AddElement(appData.equipData_[(int)buki_seinou0_]);
				}
				if (buki_seinou1_ != -1 && buki_seinou1_ >= 0 && buki_seinou1_ < appData.equipData_.Length)
				{
					_human.buki_.tsuikaSeinou_.AddElement(appData.equipData_[(int)buki_seinou1_]);
				}
				if (buki_seinou2_ != -1 && buki_seinou2_ >= 0 && buki_seinou2_ < appData.equipData_.Length)
				{
					_human.buki_.tsuikaSeinou_.AddElement(appData.equipData_[(int)buki_seinou2_]);
				}
			}
			// 盾
			_human.tate_ = null;
			// The shield follows the same rules as the weapon, and the applied values are also
			// logged.
			if (tate_ >= 0 && tate_ < appData.equipData_.Length && appData.equipData_[(int)tate_] != null)
			{
				Log.Info("#### " + name_ + " " + tate_ + " " + tate_level_ + " " + tate_zokusei_);
				_human.tate_ = new Equip(appData.equipData_[(int)tate_], -1);
				_human.tate_.level_ = AppData.Clamp((int)tate_level_, 1, appData.equipData_[(int)tate_].GetLevelMax());
				_human.tate_.zokusei_ = AppData.Clamp((int)tate_zokusei_, 0, 5);
				_human.tate_.tsuikaSeinou_ = new Vector<EquipData>();
				if (tate_seinou0_ != -1 && tate_seinou0_ >= 0 && tate_seinou0_ < appData.equipData_.Length)
				{
					_human.tate_.tsuikaSeinou_.AddElement(appData.equipData_[(int)tate_seinou0_]);
				}
				if (tate_seinou1_ != -1 && tate_seinou1_ >= 0 && tate_seinou1_ < appData.equipData_.Length)
				{
					_human.tate_.tsuikaSeinou_.AddElement(appData.equipData_[(int)tate_seinou1_]);
				}
				if (tate_seinou2_ != -1 && tate_seinou2_ >= 0 && tate_seinou2_ < appData.equipData_.Length)
				{
					_human.tate_.tsuikaSeinou_.AddElement(appData.equipData_[(int)tate_seinou2_]);
				}
			}
			// スキルカード
			_human.skill_ = new Vector<SkillData>();
			if (sc00_ != -1 && sc00_ < 10000 && sc00_ >= 0 && sc00_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc00_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc00_]);
			}
			if (sc01_ != -1 && sc01_ < 10000 && sc01_ >= 0 && sc01_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc01_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc01_]);
			}
			if (sc02_ != -1 && sc02_ < 10000 && sc02_ >= 0 && sc02_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc02_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc02_]);
			}
			if (sc03_ != -1 && sc03_ < 10000 && sc03_ >= 0 && sc03_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc03_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc03_]);
			}
			if (sc04_ != -1 && sc04_ < 10000 && sc04_ >= 0 && sc04_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc04_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc04_]);
			}
			if (sc10_ != -1 && sc10_ < 10000 && sc10_ >= 0 && sc10_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc10_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc10_]);
			}
			if (sc11_ != -1 && sc11_ < 10000 && sc11_ >= 0 && sc11_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc11_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc11_]);
			}
			if (sc12_ != -1 && sc12_ < 10000 && sc12_ >= 0 && sc12_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc12_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc12_]);
			}
			if (sc13_ != -1 && sc13_ < 10000 && sc13_ >= 0 && sc13_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc13_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc13_]);
			}
			if (sc14_ != -1 && sc14_ < 10000 && sc14_ >= 0 && sc14_ < appData.skillData_.Length && _human.IsEquipSkillOK(appData.skillData_[(int)sc14_]))
			{
				_human.skill_.AddElement(appData.skillData_[(int)sc14_]);
			}
			// モンスター
			_human.pets_ = new Vector<Human>();
			if (pet0_ != -1)
			{
				Human pet = new Human(2, (int)pet0_);
				_human.pets_.AddElement(pet);
				pet.owner_ = _human;
				pet.petLevel_ = pet0_level_;
				pet.seikaku_[0] = ElementOrNull(appData.tokutyouData_, (int)pet0_seikaku0_);
				pet.seikaku_[1] = ElementOrNull(appData.tokutyouData_, (int)pet0_seikaku1_);
				pet.seikaku_[2] = ElementOrNull(appData.tokutyouData_, (int)pet0_seikaku2_);
				pet.seikaku_[3] = ElementOrNull(appData.tokutyouData_, (int)pet0_seikaku3_);
				pet.seikakuX_ = (int)pet0_seikaku_x_;
				pet.seikakuY_ = (int)pet0_seikaku_y_;
			}
			if (pet1_ != -1)
			{
				Human pet = new Human(2, (int)pet1_);
				_human.pets_.AddElement(pet);
				pet.owner_ = _human;
				pet.petLevel_ = pet1_level_;
				pet.seikaku_[0] = ElementOrNull(appData.tokutyouData_, (int)pet1_seikaku0_);
				pet.seikaku_[1] = ElementOrNull(appData.tokutyouData_, (int)pet1_seikaku1_);
				pet.seikaku_[2] = ElementOrNull(appData.tokutyouData_, (int)pet1_seikaku2_);
				pet.seikaku_[3] = ElementOrNull(appData.tokutyouData_, (int)pet1_seikaku3_);
				pet.seikakuX_ = (int)pet1_seikaku_x_;
				pet.seikakuY_ = (int)pet1_seikaku_y_;
			}
		}

		/// <summary>
		/// Returns null instead of throwing when the array is null or the index is out of range, so
		/// an index of -1 gives null.
		/// </summary>
		private static T ElementOrNull<T>(T[] data, int index) where T : class
		{
			return (data != null && index >= 0 && index < data.Length) ? data[index] : null;
		}

		/// <summary>
		/// Has the same effect as DeleteHuman; the next GetHuman call searches again.
		/// </summary>
		public void ClearHuman()
		{
			_human = null;
		}

		/// <summary>
		/// Looks up the MyFriend singleton and ignores this instance's fields.
		/// </summary>
		public Friend GetFriend(string friendid)
		{
			return MyFriend.GetInstance().GetFriend(friendid);
		}

		public Friend GetFriend(long friendid)
		{
			return MyFriend.GetInstance().GetFriend(friendid);
		}

		/// <summary>
		/// Converts the stored SecureInt to int on return.
		/// </summary>
		public int GetJobLevel()
		{
			return job0_level_;
		}

		public int GetJobSubLevel()
		{
			return job1_level_;
		}

		/// <summary>
		/// Maps 0..5 to p0_..p5_; any other value returns 0.
		/// </summary>
		public int GetParam(int p)
		{
			int ret = 0;
			switch (p)
			{
				case 0:
					{
						ret = p0_;
						break;
					}
				case 1:
					{
						ret = p1_;
						break;
					}
				case 2:
					{
						ret = p2_;
						break;
					}
				case 3:
					{
						ret = p3_;
						break;
					}
				case 4:
					{
						ret = p4_;
						break;
					}
				case 5:
					{
						ret = p5_;
						break;
					}
			}
			return ret;
		}

		/// <summary>
		/// Cache for GetFriendId; -1 means not parsed yet.
		/// </summary>
		long _nfriendid = -1;

		/// <summary>
		/// Parses friendId_ once and caches the number, so "12345" is parsed on the first call and
		/// 12345 is returned from the cache after that.
		/// </summary>
		public long GetFriendId()
		{
			if (_nfriendid != -1)
			{
				return _nfriendid;
			}
			_nfriendid = JLong.ParseLong(friendId_.ToString());
			return _nfriendid;
		}

		/// <summary>
		/// Turns the given bits on through BitUtil.On and restamps the modification time, for
		/// example FlagOn(FLAG_SEND_JOIN).
		/// </summary>
		public void FlagOn(int flag)
		{
			flag_ = BitUtil.On(flag_, flag);
			lastModifiedMillsecond_ = JSystem.CurrentTimeMillis();
		}

		/// <summary>
		/// Turns the given bits off and restamps the modification time.
		/// </summary>
		public void FlagOff(int flag)
		{
			flag_ = BitUtil.Off(flag_, flag);
			lastModifiedMillsecond_ = JSystem.CurrentTimeMillis();
		}



		/// <summary>
		/// The Human this friend drives; it is set by GetHuman and read by UpdateStatus, which
		/// needs it to be non-null.
		/// </summary>
		private Human _human;

	}
}
