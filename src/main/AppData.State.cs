using java.util;
using bririlin.unity.util;
using data;
using form;
using game;

namespace main
{
	public partial class AppData
	{
		//================================
		// ゲームの状態 (セーブされる)
		//================================

		/// <summary>the town and every map the game holds</summary>
		public Scene scene_;
		/// <summary>every human; the player's own characters come first</summary>
		public Vector<Human> humans_ = new Vector<Human>();
		/// <summary>the player's equipment</summary>
		public Vector<Equip> equips_ = new Vector<Equip>();
		/// <summary>the quest being played, null in town</summary>
		public Battle battle_;
		/// <summary>items waiting in the storehouse</summary>
		public Vector<ItemData> itemSouko_ = new Vector<ItemData>();
		/// <summary>chips in stock, by chip model id</summary>
		public int[] haveChipModels_ = new int[0];
		/// <summary>how many times each event ran, by event id</summary>
		public int[] eventNum_ = new int[0];
		public Vector<FriendHistory> friendHistory_ = new Vector<FriendHistory>();
		/// <summary>friends that cannot join a quest yet</summary>
		public Vector<FriendRecastTime> friendRecastTime_ = new Vector<FriendRecastTime>();
		/// <summary>town promotions running</summary>
		public Vector<MachiOkoshi> machiokoshi_ = new Vector<MachiOkoshi>();
		/// <summary>
		/// Income and spending, [period: 0 day, 1 week, 2 month][0 income, 1 spending][category].
		/// </summary>
		public long[][][] recordReports_ = NewRecordReports();

		//================================
		// ゲームの状態 (セーブされない)
		//================================

		/// <summary>events waiting for their hour or wait</summary>
		public Vector<DelayEvent> delayEvents_ = new Vector<DelayEvent>();
		/// <summary>dialogs waiting to be shown over the game form</summary>
		public Vector<SubForm> delayForms_ = new Vector<SubForm>();
		/// <summary>the town's residents, rebuilt by the game form each step</summary>
		public Vector<Human> residents_ = new Vector<Human>();
		/// <summary>the storehouse has something to announce</summary>
		public bool oshiraseSouko_;
		/// <summary>the first login of the day was seen and not yet announced</summary>
		public bool loginToday_;
		/// <summary>the party dropped in at the shop before the quest</summary>
		public bool omise_tachiyotta_;
		/// <summary>research points spent but not committed yet</summary>
		public int _research_point_sub_temp;

		//================================
		// 時間
		//================================

		/// <summary>when the play time started counting, -1 before</summary>
		public long gameStartMillSecond_ = -1;
		public long currentSecond_;
		public long oldSecond_;
		/// <summary>day and hour of the last login the game form saw, -1 before</summary>
		public int _previousDay_ = -1;
		public int _previousHour_ = -1;
		public int _week_of_year = int.MinValue;
		public int _tmp_year = int.MinValue;
		public int _tmp_month = int.MinValue;
		public int _tmp_day = int.MinValue;
		public int _tmp_week_of_year = int.MinValue;
		public int _tmp_youbi = int.MinValue;
		public int _tmp_hour = int.MinValue;
		private static int[] getTimeElements_result = new int[5];

		//================================
		// 計算用 (int.MinValue は未計算)
		//================================

		public int _tmp_resident_num = int.MinValue;
		public int _tmp_find_chip_num = int.MinValue;
		public int _tmp_find_item_num = int.MinValue;
		public int _tmp_find_customer_num = int.MinValue;
		public int _tmp_find_building_num = int.MinValue;
		public int _tmp_chipmodel_param0 = int.MinValue;
		public int _tmp_chipmodel_param1 = int.MinValue;
		public int _tmp_chipmodel_param2 = int.MinValue;
		public int _tmp_chipmodel_param3 = int.MinValue;
		private Vector<Human> _battle_residents = new Vector<Human>();
		private Vector<Building> _around_building_check = new Vector<Building>();
		private Vector<ChipModel> _building_syurui_list = new Vector<ChipModel>();
		private int[] getOrderPosition_tmp = new int[3];

		/// <summary>
		/// A friend that has just been on a quest and rests for second_ seconds.
		/// </summary>
		public class FriendRecastTime
		{
			public long friendId_;
			public long second_;

			public FriendRecastTime()
			{
			}

			public FriendRecastTime(system.friend.ui.Friend friend, long second)
			{
				friendId_ = friend.GetFriendId();
				second_ = second;
			}

			/// <summary>
			/// The rest ends when second_ goes below 0.
			/// </summary>
			public void AddSecond(long add)
			{
				second_ -= add;
			}
		}

		private static long[][][] NewRecordReports()
		{
			long[][][] reports = new long[3][][];
			for (int i = 0; i < reports.Length; i++)
			{
				reports[i] = new long[][]{ new long[17], new long[17] };
			}
			return reports;
		}

		//================================
		// 人
		//================================

		/// <summary>
		/// The player's current character: the first human, null before a game.
		/// </summary>
		public Human GetMyHuman()
		{
			if (humans_ == null || humans_.Size() == 0)
			{
				return null;
			}
			return humans_.ElementAt(0);
		}

		public Human GetHuman(int id)
		{
			for (int i = 0; i < humans_.Size(); i++)
			{
				Human human = humans_.ElementAt(i);
				if (human.id_ == id)
				{
					return human;
				}
			}
			return null;
		}

		/// <summary>
		/// Makes a character of the player from the one made on the character screen: a new id,
		/// the looks and job chosen there, its equipment in the player's list, at home in the
		/// current town. It goes to the end of humans_.
		/// </summary>
		public Human AddNewHuman(Human human)
		{
			Human h = human.Clone();
			h.boushi_ = human.boushi_;
			h.shippo_ = human.shippo_;
			h.job_ = human.job_;
			h.jobSub_ = human.jobSub_;
			h.flag_ = BitUtil.On(h.flag_, Human.FLAG_MY_CHARA);
			// The player's own character gets its empty shortcut pages (GetShortutCommand).
			h.shortcut_ = new ShortcutCommand[ShortcutCommand.PAGE_MAX][];
			for (int i = 0; i < h.shortcut_.Length; i++) h.shortcut_[i] = new ShortcutCommand[ShortcutCommand.NUM];
			// and a state for each skill of the table (the skill screens and the battle look each one up)
			for (int i = 0; i < skillData_.Length; i++) if (skillData_[i] != null) h.skillInfo_.AddElement(new SkillInfo(skillData_[i]));
			if (h.buki_ != null && !equips_.Contains(h.buki_))
			{
				AddEquip(h.buki_);
			}
			if (h.tate_ != null && !equips_.Contains(h.tate_))
			{
				AddEquip(h.tate_);
			}
			humans_.AddElement(h);
			Map home = scene_.GetCurrentTownMap();
			h.SetMapHome(home);
			h.SetMap(home, false);
			return h;
		}

		/// <summary>
		/// Takes the human out of the game: out of humans_, the residents and every pet list.
		/// </summary>
		public void RemoveHuman(Human human)
		{
			humans_.RemoveElement(human);
			residents_.RemoveElement(human);
			for (int i = 0; i < humans_.Size(); i++)
			{
				Human h = humans_.ElementAt(i);
				if (h.pets_ != null)
				{
					h.pets_.RemoveElement(human);
				}
			}
		}

		public Vector<Human> GetResidentList()
		{
			return residents_;
		}

		/// <summary>
		/// The player's pets: pets with no owner or owned by a character of the player.
		/// </summary>
		public Vector<Human> GetPetList()
		{
			Vector<Human> list = new Vector<Human>();
			for (int i = 0; i < humans_.Size(); i++)
			{
				Human human = humans_.ElementAt(i);
				if (human.type_ != Human.TYPE_PET)
				{
					continue;
				}
				if (human.owner_ != null && !human.owner_.IsMyChara())
				{
					continue;
				}
				list.AddElement(human);
			}
			return list;
		}

		/// <summary>
		/// The player's equipment of one type (EquipData.TYPE_BUKI, TYPE_TATE), and of one weapon
		/// type unless bukiType is -1.
		/// </summary>
		public Vector<Equip> GetSoubiList(int type, int bukiType)
		{
			Vector<Equip> list = new Vector<Equip>();
			for (int i = 0; i < equips_.Size(); i++)
			{
				Equip equip = equips_.ElementAt(i);
				if (equip.equipData_.type_ != type)
				{
					continue;
				}
				if (bukiType != -1 && equip.equipData_.bukiType_ != bukiType)
				{
					continue;
				}
				list.AddElement(equip);
			}
			return list;
		}

		/// <summary>
		/// The hair styles found, of one gender unless gender is -1.
		/// </summary>
		public Vector<HairData> GetFindHairList(int gender)
		{
			Vector<HairData> list = new Vector<HairData>();
			for (int i = 0; i < hairData_.Length; i++)
			{
				HairData hair = hairData_[i];
				if (hair == null || hair.state_ != HairData.STATE_FINDED)
				{
					continue;
				}
				if (gender != -1 && hair.gender_ != gender)
				{
					continue;
				}
				list.AddElement(hair);
			}
			return list;
		}

		/// <summary>
		/// Residents of the towns: type 0 humans without flag 8. Cached until ResetCacheNum.
		/// </summary>
		public int GetResidentNum()
		{
			if (_tmp_resident_num == int.MinValue)
			{
				int num = 0;
				for (int i = 0; i < humans_.Size(); i++)
				{
					Human human = humans_.ElementAt(i);
					if (human.type_ == Human.TYPE_RESIDENT && !BitUtil.Check(human.flag_, 8))
					{
						num++;
					}
				}
				_tmp_resident_num = num;
			}
			return _tmp_resident_num;
		}

		/// <summary>
		/// Chip models found. Cached until ResetCacheNum.
		/// </summary>
		public int GetFindChipNum()
		{
			if (_tmp_find_chip_num == int.MinValue)
			{
				int num = 0;
				for (int i = 0; i < chipModels_.Length; i++)
				{
					if (chipModels_[i] != null && chipModels_[i].state_ != ChipModel.STATE_UNFINDED)
					{
						num++;
					}
				}
				_tmp_find_chip_num = num;
			}
			return _tmp_find_chip_num;
		}

		/// <summary>
		/// Items found. Cached until ResetCacheNum.
		/// </summary>
		public int GetFindItemNum()
		{
			if (_tmp_find_item_num == int.MinValue)
			{
				int num = 0;
				for (int i = 0; i < itemData_.Length; i++)
				{
					if (itemData_[i] != null && itemData_[i].state_ != ItemData.STATE_UNFINDED)
					{
						num++;
					}
				}
				_tmp_find_item_num = num;
			}
			return _tmp_find_item_num;
		}

		//================================
		// 時計
		//================================

		/// <summary>
		/// The game clock: seconds since midnight of the game day (save_.ints[3]).
		/// </summary>
		public int GetTime()
		{
			return GetTime((int)save_.ints[3]);
		}

		/// <summary>
		/// The clock for a count of game seconds.
		/// </summary>
		public int GetTime(int time)
		{
			int day = 24 * 60 * 60;
			return (time % day + day) % day;
		}

		/// <summary>
		/// Night is from 18:00 to 6:00 on the game clock.
		/// </summary>
		public bool CheckNightTime()
		{
			return CheckTimeZone(GetTime() / 3600, 18, 6);
		}
	}
}
