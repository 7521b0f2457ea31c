/*
 * Holds one quest's definition, parsed from a tab-separated row, together with its saved progress:
 * found state, new mark, cleared flag and clear rank. Load fills the definition fields and NewGame
 * resets progress. Serialize and Deserialize store only the progress fields, in a fixed order. The
 * other methods read the shared AppData in apdat_ to find the quest's group, list rewards from the
 * chest scripts, roll equipment drops and build the enemy and boss rosters, which are cached on
 * the instance.
 */
using UnityEngine;
using java.lang;
using java.util;
using main;
using bririlin;
using bririlin.unity.util;

namespace data
{
    public class QuestData : BaseData
    {
        /// <summary>
        /// Shared by every QuestData instance. Load sets it from AppData.GetInstance only while it
        /// is still null, and every lookup below reads the data tables through it.
        /// </summary>
        public static AppData apdat_;//vm複数で使うときに分けます

		public string name_;
		public int questGroup_;
		public int bossBGM_;

        public int maptype_;
        public int[] map_;
        public int mapBoss_;

        public int levelEnemy_;
        public int levelBoss_;
        public int enemyHPBonus_;
        public int bossHPBonus_;
        public int dropMoney_;
        public int dropExp_;
		/// <summary>
		/// Parallel to enemyDeyasusa_: GetRandomEnemy uses the weight at position i to pick the
		/// character index enemy_[i], so both arrays need the same length.
		/// </summary>
		private int[] enemy_;
		private int[] enemyDeyasusa_;

		private int boss_;
		private int[] mapBossEnemy_;

        /// <summary>
        /// Script tables come from EventData.ReadScript as rows of ints. The methods below branch
        /// on row[0] (kinds 21 and 18 are read here) and take a reference id from row[2].
        /// </summary>
        public int[][] takarabakoScript_;
        public int[][] takarabakoBossScript_;
        public int[] nakamaRank_;
        public int[][] preBossScript_;
		public int[][] clearScript_;

		public int[][] findTermScript_;
        public int[][] findExecScript_;
        /// <summary>
        /// Bit flags for the flag_ word that Load reads from the row's last field; NewGame tests
        /// FLAG_INIT_FIND through Check.
        /// </summary>
        public const int FLAG_INIT_FIND = 1 << 0;
        public const int FLAG_TOKUSYU_HYOUZI = 1 << 1;
        public const int FLAG_SAIGO_ZAKO_TSUYOKUSURU = 1 << 2;

///////////////////////////// status define
        // 状態
        public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		
        public int state_;
		public bool new_;
        public bool clear_;
		/// <summary>
		/// NewGame sets this to -1. It is saved as a short, so values must fit in 16 bits.
		/// </summary>
		public int clearRank_;

        // クエスト名
        public const int BONUS_QUEST_COST = 50;
        public const int QUEST_1_1 = 0;//スライムの森
        public const int QUEST_1_2 = 1;//ゴブリンの森
        public const int QUEST_1_3 = 2;//コボルトの沼
        public const int QUEST_1_4 = 3;//オークの砦
        public const int QUEST_1_5 = 4;//流行り病蔓延中！
        public const int QUEST_2_4 = 8;//兵隊戦士キャンペーン

        // その他
        public const int HYOUZI_TYPE_ITEM = 0;
        public const int HYOUZI_TYPE_SOUBI = 1;
        public const int HYOUZI_TYPE_MONSTER = 2;

        /// <summary>
        /// Lazily built caches. GetEnemyList(true) rebuilds _enemyList; _bossEnemyList and _boss,
        /// once built, are kept for the life of the instance.
        /// </summary>
        Vector<Character> _enemyList;
        Vector<Character> _bossEnemyList;
        Character _boss;

        public QuestData()
        {

        }
        /// <summary>
        /// The id passed here is overwritten by Load, which takes id_ from the row's first field.
        /// </summary>
        public QuestData(int id, string src)
        {
            id_ = id;

            ///////////////////////////// status

            Load(src);
        }
        /// <summary>
        /// Resets progress to unfound, marked new, not cleared and rank -1. Quests flagged
        /// FLAG_INIT_FIND start already found and without the new mark.
        /// </summary>
        public void NewGame()
        {
			new_ = true;
            clear_ = false;
			clearRank_ = -1;

            ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT_FIND)){
				ChangeState(STATE_FINDED);
			    new_ = false;
			}
        }
        /// <summary>
        /// Reads 25 tab-separated fields in a fixed order that must match the data rows. A row with
        /// fewer fields throws an index error part-way through, leaving earlier fields already
        /// overwritten.
        /// </summary>
        public void Load(string src)
        {
        if(apdat_ == null){
				apdat_ = AppData.GetInstance();
			}
            int dp = 0;
            string[] item = StringUtil.Split(src, "\t");
            id_ = JInteger.ParseInt(item[dp++]);
		    name_ = item[dp++];
			questGroup_ = JInteger.ParseInt(item[dp++]);
		    bossBGM_ = JInteger.ParseInt(item[dp++]);
            maptype_ = JInteger.ParseInt(item[dp++]);
			map_ = AppData.GetIntArray(item[dp++]);
		    mapBoss_ = JInteger.ParseInt(item[dp++]);
            levelEnemy_ = JInteger.ParseInt(item[dp++]);
            levelBoss_ = JInteger.ParseInt(item[dp++]);
            enemyHPBonus_ = JInteger.ParseInt(item[dp++]);
            bossHPBonus_ = JInteger.ParseInt(item[dp++]);
            dropMoney_ = JInteger.ParseInt(item[dp++]);
            dropExp_ = JInteger.ParseInt(item[dp++]);
			enemy_ = AppData.GetIntArray(item[dp++]);
			enemyDeyasusa_ = AppData.GetIntArray(item[dp++]);
			boss_ = JInteger.ParseInt(item[dp++]);
			mapBossEnemy_ = AppData.GetIntArray(item[dp++]);
	        takarabakoScript_ = EventData.ReadScript(item[dp++]);
	        takarabakoBossScript_ = EventData.ReadScript(item[dp++]);
            nakamaRank_ = AppData.GetIntArray(item[dp++]);
	        preBossScript_ = EventData.ReadScript(item[dp++]);
			clearScript_ = EventData.ReadScript(item[dp++]);
	        findTermScript_ = EventData.ReadScript(item[dp++]);
            findExecScript_ = EventData.ReadScript(item[dp++]);
            flag_ = JInteger.ParseInt(item[dp++]);
        }
        public void ChangeState(int state)
        {
            state_ = state;
        }
        /// <summary>
        /// Writes only progress: state_ and clearRank_ as shorts, new_ and clear_ as booleans.
        /// Deserialize must read them in exactly this order, or every later value shifts.
        /// </summary>
        public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteShort(os, (short)state_);
            StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteBoolean(os, clear_);
		    StreamUtil.WriteShort(os, (short)clearRank_);
		}
        public void Deserialize(java.io.InputStream stream)
		{
			state_      = StreamUtil.ReadShort(stream);
            new_        = StreamUtil.ReadBoolean(stream);
			clear_      = StreamUtil.ReadBoolean(stream);
			clearRank_  = StreamUtil.ReadShort(stream);
		}
///////////////////////////// status define
		public QuestGroupData GetQuestGroupData()
		{
			// questGroup_ is used directly as an index, so each group must sit at its id position
			// in the group table.
			return apdat_.questGroupData_[questGroup_];
		}
		/// <summary>
		/// Returns the item named by the first boss-chest row of kind 21 (item id in row[2]), or
		/// null when there is none. Regular chest rows are not consulted.
		/// </summary>
		public ItemData GetQuestHyouziOtakaraITem()
		{
		    for(int i = 0; i < takarabakoBossScript_.Length; i++)
			{
				if(takarabakoBossScript_[i][0] == 21)
				{
				    int itemNo = takarabakoBossScript_[i][2];
                    ItemData itemData = apdat_.itemData_[itemNo];
					return itemData;
				}
			}
			return null;
		}
		/// <summary>
		/// Collects equipment from every boss-chest row of kind 18, scanning rows and chest tables
		/// backwards, and returns the entry at index. With a job, gear is kept only when its weapon
		/// type equals the job's first weapon type; without one, only gear of type_ 1 is kept.
		/// Duplicates are not removed.
		/// </summary>
		public EquipData GetQuestHyouziOtakaraSoubi(JobData job = null, int index = 0)
		{
			Vector<EquipData> equips = new Vector<EquipData>();
		    for(int i = takarabakoBossScript_.Length -1; i >= 0; i--)
			{
				if(takarabakoBossScript_[i][0] == 18)
				{
					int takarabakoGroupId = takarabakoBossScript_[i][2];
					for(int j = apdat_.takarabakoEquipData_.Length -1; j >= 0; j--)
					{
						if(apdat_.takarabakoEquipData_[j] == null){
							continue;
						}
						if(apdat_.takarabakoEquipData_[j].group_ != takarabakoGroupId){
							continue;
						}
						for(int k = 0; k < apdat_.takarabakoEquipData_[j].equip_.Length; k++)
						{
							EquipData eq = apdat_.equipData_[apdat_.takarabakoEquipData_[j].equip_[k]];

							// Gear with check 8 set, or without check 2, is left out of this
							// display list.
							if(eq.Check(8)){
								continue;
							}
							if(!eq.Check(2)){
								continue;
							}

							if(job != null && eq.bukiType_ == job.bukiType_[0]){
								equips.AddElement(eq);
							}
							if(job == null && eq.type_ == 1){
								equips.AddElement(eq);
							}
						}
					}
				}
			}
			// With 3 matches, index 2 returns the third entry and index 3 returns null.
			if(index >= equips.Size()){
				return null;
			}
			return equips.ElementAt(index % equips.Size());
		}
        /// <summary>
        /// Rolls one equipment drop from the regular chest script, or from the boss chest script
        /// when boss is set. For the first kind-18 row, weights row[3], row[4] and row[5] choose
        /// between the group's table at j and the next two table entries.
        /// </summary>
        public EquipData GetQuestOtakaraSoubi(JobData job = null, bool boss = false)
		{
			int [][]script = boss ? takarabakoBossScript_ : takarabakoScript_;
			for(int i = 0; i < script.Length; i++)
			{
				if(script[i][0] == 18)
				{
		            int dropRateA  = script[i][3];
		            int dropRateB  = script[i][4];
		            int dropRateC  = script[i][5];
		            int dropRateMax = dropRateA + dropRateB + dropRateC;

		            // Example: weights 60, 30 and 10 give a total of 100. A roll of 75 is not
		            // below 60 but is below 90, so the table at j+1 is used.
		            int drop = AppData.Random(dropRateMax);

					int takarabakoGroupId = script[i][2];

					for(int j = 0; j < apdat_.takarabakoEquipData_.Length; j++)
					{
						if(apdat_.takarabakoEquipData_[j] == null){
							continue;
						}
						if(apdat_.takarabakoEquipData_[j].group_ != takarabakoGroupId){
							continue;
						}

						TakarabakoEquipData dropData = null;
						if(drop < dropRateA)
						{
							dropData = apdat_.takarabakoEquipData_[j];
						}else if(drop < dropRateA + dropRateB){
							dropData = apdat_.takarabakoEquipData_[j+1];
						}else{
							dropData = apdat_.takarabakoEquipData_[j+2];
						}
						// If the chosen neighbour belongs to another group, the scan moves to the
						// next table entry and reuses the same roll.
						if(dropData.group_ != takarabakoGroupId){
							continue;
						}

						// The first gear whose weapon type matches the job's first weapon type
						// wins. If none matches, the random pick below applies.
						if(job != null)
						{
							for(int k = 0; k < dropData.equip_.Length; k++)
							{
								if(apdat_.equipData_[dropData.equip_[k]].bukiType_ == job.bukiType_[0]){
									return apdat_.equipData_[dropData.equip_[k]];
								}
							}
						}

						int idx = AppData.Random(dropData.equip_.Length);
						return apdat_.equipData_[dropData.equip_[idx]];
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Returns {2, first, last}, with 2 being HYOUZI_TYPE_MONSTER and first and last the
		/// 1-based positions of the first and last positive entries, or null if none is positive.
		/// Example: {0, 5, 0, 3} gives {2, 2, 4}.
		/// </summary>
		public int[] GetQuestHyouziMonsterRank()
		{
			int[] info = null;
		    for(int i = 0; i < nakamaRank_.Length; i++)
			{
				if(nakamaRank_[i] <= 0){
					continue;
				}
				if(info == null){
					info = new int[]{2,i+1,i+1};
				}else{
					info[2] = i+1;
				}
			}
			return info;
		}
        /// <summary>
        /// Builds the reward display list as int arrays led by a display type. The monster rank
        /// entry comes first if there is one. Next come the items from kind-21 rows, regular script
        /// before boss. Last come all equipment ids in every table of the groups named by kind-18
        /// rows. Each item or equipment id is added once.
        /// </summary>
        public Vector<int[]> GetOtakaraList()
		{
			Vector<int[]> list = new Vector<int[]>();
			int []rank = GetQuestHyouziMonsterRank();
			if(rank != null)
			{
				list.AddElement(rank);
			}

		    for(int i = 0; i < takarabakoScript_.Length; i++)
		   	{
				int[] item = takarabakoScript_[i];
				if(item[0] == 21){
					bool exsit = false;
					for(int j = 0; j < list.Size(); j++){
						int []info = (int[])list.ElementAt(j);
						// Only item entries (type 0) are compared, so the rank entry never blocks
						// an item with the same second value.
						if(info[0] != 0){
							continue;
						}
						if(info[1] == item[2]){
							exsit = true;
							break;
						}
					}
					if(!exsit){
						list.AddElement(new int[]{0, item[2]});
					}
				}
			}

		    for(int i = 0; i < takarabakoBossScript_.Length; i++)
		   	{
				int[] item = takarabakoBossScript_[i];
				if(item[0] == 21){
					bool exsit = false;
					for(int j = 0; j < list.Size(); j++){
						int []info = (int[])list.ElementAt(j);
						if(info[0] != 0){
							continue;
						}
						if(info[1] == item[2]){
							exsit = true;
							break;
						}
					}
					if(!exsit){
						list.AddElement(new int[]{0, item[2]});
					}
				}
			}

            for (int i = 0; i < takarabakoScript_.Length; i++)
            {
                int[] item = takarabakoScript_[i];
                if (item[0] == 18)
                {
                    int takarabakoGroupId = item[2];
                    // Every table of the group is listed here, not just the one a roll would pick.
                    for (int j = 0; j < apdat_.takarabakoEquipData_.Length; j++)
                    {
                        if (apdat_.takarabakoEquipData_[j] == null)
                        {
                            continue;
                        }
                        if (apdat_.takarabakoEquipData_[j].group_ != takarabakoGroupId)
                        {
                            continue;
                        }
                        TakarabakoEquipData dropData = apdat_.takarabakoEquipData_[j];

                        for (int k = 0; k < dropData.equip_.Length; k++)
                        {
                            bool exsit = false;
                            for (int l = 0; l < list.Size(); l++)
                            {
                                int[] info = (int[])list.ElementAt(l);
                                if (info[0] != HYOUZI_TYPE_SOUBI)
                                {
                                    continue;
                                }
                                if (info[1] == dropData.equip_[k])
                                {
                                    exsit = true;
                                    break;
                                }
                            }
                            if (!exsit)
                            {
                                list.AddElement(new int[] { HYOUZI_TYPE_SOUBI, dropData.equip_[k] });
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < takarabakoBossScript_.Length; i++)
            {
                int[] item = takarabakoBossScript_[i];
                if (item[0] == 18)
                {
                    int takarabakoGroupId = item[2];
                    for (int j = 0; j < apdat_.takarabakoEquipData_.Length; j++)
                    {
                        if (apdat_.takarabakoEquipData_[j] == null)
                        {
                            continue;
                        }
                        if (apdat_.takarabakoEquipData_[j].group_ != takarabakoGroupId)
                        {
                            continue;
                        }
                        TakarabakoEquipData dropData = apdat_.takarabakoEquipData_[j];

                        for(int k = 0; k < dropData.equip_.Length; k++)
                        {
                            bool exsit = false;
					        for(int l = 0; l < list.Size(); l++){
						        int []info = (int[])list.ElementAt(l);
						        if(info[0] != HYOUZI_TYPE_SOUBI){
							        continue;
						        }
						        if(info[1] == dropData.equip_[k]){
							        exsit = true;
							        break;
						        }
					        }
                            if (!exsit)
				            {
                            list.AddElement(new int[] { HYOUZI_TYPE_SOUBI, dropData.equip_[k] });
                        }
			            }
                    }
		        }
            }

            return list;
		}

		// エネミーのリストを更新する
        public void UpdateEnemyList()
        {
            // Forces a rebuild; for bonus groups this re-reads the current day's element filter.
            GetEnemyList(true);
        }
        public Vector<Character> GetEnemyList()
        {
            return GetEnemyList(false);
        }
        /// <summary>
        /// Without reset, any earlier list is returned as is. With reset, the same Vector is
        /// cleared and refilled, so holders of the old reference see the new contents.
        /// </summary>
        private Vector<Character> GetEnemyList(bool reset)
        {
            if (!reset && _enemyList != (Vector)null)
            {
                return _enemyList;
            }
            if (_enemyList == (Vector)null)
            {
                _enemyList = new Vector<Character>();
            }
            _enemyList.Clear();
            // Bonus groups ignore enemy_ and take every type-1 character that passes IsNakamaOK
            // and matches today's element. An element of -1 lets all of them through.
            if (GetQuestGroupData().type_ == QuestGroupData.TYPE_1)
            {
                int zokusei = GetBonusQuestZokusei();
				for(int i = 0; i < apdat_.characters_.Length; i++)
				{
						if(apdat_.characters_[i] == null){
							continue;
						}
						if(apdat_.characters_[i].type_ != 1){
							continue;
						}
						if(!apdat_.characters_[i].IsNakamaOK()){
							continue;
						}
						if(zokusei != -1 && apdat_.characters_[i].zokusei_ != zokusei){
							continue;
						}
					_enemyList.AddElement(apdat_.characters_[i]);
				}
            }
            else
            {
				for(int i = 0; i < enemy_.Length; i++)
				{
					_enemyList.AddElement(apdat_.characters_[enemy_[i]]);
				}
			}

            return _enemyList;
        }
        /// <summary>
        /// Built once with no reset path, so for bonus groups the element filter is the one from
        /// the day of the first call. Type-2 groups use enemy_, and other non-bonus groups use
        /// mapBossEnemy_.
        /// </summary>
        public Vector<Character> GetBossEnemyList()
        {
            if (_bossEnemyList != (Vector)null)
            {
                return _bossEnemyList;
            }
            if (_bossEnemyList == (Vector)null)
            {
                _bossEnemyList = new Vector<Character>();
            }
            _bossEnemyList.Clear();
            if (GetQuestGroupData().type_ == QuestGroupData.TYPE_1)
            {
                int zokusei = GetBonusQuestZokusei();
				for(int i = 0; i < apdat_.characters_.Length; i++)
				{
						if(apdat_.characters_[i] == null){
							continue;
						}
						if(apdat_.characters_[i].type_ != 1){
							continue;
						}
						if(!apdat_.characters_[i].IsNakamaOK()){
							continue;
						}
						if(zokusei != -1 && apdat_.characters_[i].zokusei_ != zokusei){
							continue;
						}
					_bossEnemyList.AddElement(apdat_.characters_[i]);
				}
            }
            else if(GetQuestGroupData().type_ == QuestGroupData.TYPE_1
                 || GetQuestGroupData().type_ == QuestGroupData.TYPE_2)
            {
				for(int i = 0; i < enemy_.Length; i++)
				{
					_bossEnemyList.AddElement(apdat_.characters_[enemy_[i]]);
				}
            }
            else
            {
				for(int i = 0; i < mapBossEnemy_.Length; i++)
				{
					_bossEnemyList.AddElement(apdat_.characters_[mapBossEnemy_[i]]);
				}
			}

            return _bossEnemyList;
        }
		public Character GetBoss()
		{
			if(_boss != (Character)null){
				return _boss;
			}
			// A null table slot is not cached, so the lookup repeats on the next call.
			_boss = apdat_.characters_[boss_];
			return _boss;
		}

		// 本日のボーナスクエストのゾクセイを返す
        private int GetBonusQuestZokusei()
        {
			// Returns -1, meaning no filter, for normal groups; otherwise it returns the
			// day-of-week value minus one. Example: a day value of 3 gives 2, and 7 or more gives
			// -1.
			if(GetQuestGroupData().type_ == QuestGroupData.TYPE_0){
	            return -1;
			}
            int dayW = AppData.GetDayOfWeek(AppData.GetTimeMillis());

            int zokusei =  dayW - 1;
            if (zokusei >= 6)
            {
                zokusei = -1;
            }

            return zokusei;
        }
		/// <summary>
		/// Weighted pick where enemy_[i] has weight enemyDeyasusa_[i]. With weights {3, 1} the
		/// total is 4: a draw of 2 is below the running sum 3 at i = 0 and returns enemy_[0], while
		/// a draw of 3 goes on to i = 1, where the sum is 4.
		/// </summary>
		public Character GetRandomEnemy()
		{
			int max = 0;
		    for(int i = 0; i < enemyDeyasusa_.Length; i++)
			{
				max += enemyDeyasusa_[i];
			}
			int w = AppData.SRandom(max);
			int v = 0;
		    for(int i = 0; i < enemyDeyasusa_.Length; i++)
			{
				v += enemyDeyasusa_[i];
				if(w < v)
				{
                    //ここがエネミーの取得
					return apdat_.characters_[enemy_[i]];
				}
			}
			// Reached when no running sum exceeds the draw, for example with an empty weight
			// array.
			return (Character)null;
		}
    }
}
