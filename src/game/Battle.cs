/*
 * Runs one quest's battle: which of the quest's maps is active, the enemies and chests spawned on
 * each map, a queue of delayed commands, damage and skill resolution, drops, and the end-of-quest
 * rank. Quest data goes in through StartBattle, which adds humans to the shared apdat_.humans_
 * list. UseItem and UseSkill then compute effects with CalcDamage and its multiplier helpers, and
 * either apply them at once, queue delayed damage with AddCommandDamage, or fire bullets with
 * AddBallet. Update must run every frame so that Script counts down queued commands and second_
 * gathers play time. Serialize and Deserialize must keep the same field order.
 */
namespace game {
    using bririlin.unity.util;
    
    public class Battle {
        
        /// <summary>
        /// Shared AppData instance, set lazily by either constructor. Every method reaches humans,
        /// maps, save slots and master tables through it, so a Battle must be constructed before
        /// any other member is used.
        /// </summary>
        private static main.AppData apdat_;
        
        /// <summary>
        /// Quest being played. Deserialize finds it by id in apdat_.questData_, so the id written
        /// by Serialize must still be a valid index when the battle is read back.
        /// </summary>
        public data.QuestData data_;
        
        /// <summary>
        /// Count of maps already entered. StartBattle increments it after each map, and
        /// GetNextMapData uses it as a cursor into data_.map_, falling back to the boss map once it
        /// reaches the array length. Enemy questHumanId_ values are also built from it.
        /// </summary>
        public int mapIndex_;
        
        public data.MapData currentMapData_;
        
        /// <summary>
        /// currentMapData_ and currentMap_ are set together by StartBattle. GetPlayerList,
        /// GetEnemyList, IsClearBattle and GetKougekiInterval all filter humans by comparing them
        /// against currentMap_.
        /// </summary>
        public Map currentMap_;
        
        /// <summary>
        /// Rewards owned by the battle. Serialize writes their count cast to a short, so more than
        /// 32767 entries would not survive a save and load.
        /// </summary>
        public java.util.Vector<Reward> rewards_;
        
        /// <summary>
        /// Position at which AddCommand inserts the next command; -1 means append. Each insert
        /// moves it one ahead so that a batch keeps its order, and _script resets it to -1 after
        /// every run.
        /// </summary>
        private int insertScriptIndex_;
        
        /// <summary>
        /// Queued delayed commands. Each int[] starts with its command id; for SCR_DAMAGE the
        /// remaining slots are laid out by AddCommandDamage and read back by _script.
        /// </summary>
        public java.util.Vector<int[]> script_;
        
        /// <summary>
        /// Command id 0, which _script matches and AddCommandDamage writes into slot 0.
        /// </summary>
        public const int SCR_DAMAGE = 0;
        
        public const int SCR_USE_ITEM = 1;
        
        /// <summary>
        /// Cleared by StartBattle on every map and saved with the battle.
        /// </summary>
        public bool escape_;
        
        /// <summary>
        /// Together with enemyNum_ this gives the kill percentage used by
        /// GetRankTaoshitaTekinoKazu.
        /// </summary>
        public int killNum_;
        
        /// <summary>
        /// Read by GetRankYararetaKazu: zero gives rank 7, one gives 6, and more gives 5.
        /// </summary>
        public int yararetaNum_;
        
        /// <summary>
        /// Incremented once for each enemy StartBattle spawns, over every map of the quest.
        /// </summary>
        public int enemyNum_;
        
        /// <summary>
        /// Saved and restored with the battle; no method here changes it after the constructor sets
        /// it to zero.
        /// </summary>
        public int itemUseNum_;
        
        /// <summary>
        /// Whole seconds of play time added by Update and compared against the map size in
        /// GetRankClearTime.
        /// </summary>
        public int second_;
        
        /// <summary>
        /// Sum of xnum_ times ynum_ over every map entered; GetRankClearTime turns it into a time
        /// budget.
        /// </summary>
        public int mapChipNum_;
        
        /// <summary>
        /// kikanX_ and kikanY_ form a stored point that SetKikanPoint writes and GetKikanPoint
        /// reads, and both are saved with the battle.
        /// </summary>
        public int kikanX_;
        
        public int kikanY_;
        
        /// <summary>
        /// Zokusei ids 0 to 5 index ZOKUSEI_TEXT, the per-id tables in data.MapData and
        /// data.SkillData, and the tokutyou offsets used in GetKougekiBairitsu and
        /// GetBougyoBairitsu.
        /// </summary>
        public const int ZOKUSEI_KAMINARI = 0;
        
        public const int ZOKUSEI_MIZU = 1;
        
        public const int ZOKUSEI_HI = 2;
        
        public const int ZOKUSEI_KAZE = 3;
        
        public const int ZOKUSEI_YAMI = 4;
        
        public const int ZOKUSEI_HIKARI = 5;
        
        /// <summary>
        /// Number of zokusei ids, one past the last valid index.
        /// </summary>
        public const int ZOKUSEI_END = 6;
        
        /// <summary>
        /// No zokusei. A defense zokusei equal to this value skips the resistance table lookup in
        /// UseSkill.
        /// </summary>
        public const int ZOKUSEI_NONE = -1;
        
        // 自動で使うアイテムの種類 (GetAutoItem, GetEnableAutoItemValue)
        public const int AUTOITEM_KAIHUKU = 0;      // HP回復
        
        public const int AUTOITEM_SP_KAIHUKU = 1;   // SP回復
        
        public const int AUTOITEM_CHIRYOU = 2;      // 状態異常の治療
        
        public const int AUTOITEM_PLAYER = 3;       // ちからアップ
        
        public const int AUTOITEM_DISMISSAL = 4;    // まもりアップ
        
        /// <summary>
        /// Tenki ids 0 to 3 index WEATHER_TEXT, and TENKI_END is their count.
        /// </summary>
        public const int TENKI_HUTSUU = 0;
        
        public const int TENKI_AME = 1;
        
        public const int TENKI_YUKI = 2;
        
        public const int TENKI_YOI = 3;
        
        public const int TENKI_END = 4;
        
        /// <summary>
        /// Display names indexed by zokusei id, localized through Language.LT once, when the class
        /// is initialized.
        /// </summary>
        public static readonly string[] ZOKUSEI_TEXT = new string[] {
                Language.LT("雷"),
                Language.LT("水"),
                Language.LT("火"),
                Language.LT("風"),
                Language.LT("闇"),
                Language.LT("光")};
        
        /// <summary>
        /// Display labels indexed by tenki id; each label carries its numeric id in parentheses.
        /// </summary>
        public static readonly string[] WEATHER_TEXT = new string[] {
                Language.LT("普通(0)"),
                Language.LT("雨(1)"),
                Language.LT("雪(2)"),
                Language.LT("良い(3)")};

        public int autoItemWait_;

        /// <summary>
        /// Set by UseSkill when an item with flag 256 takes effect, and cleared at the start of
        /// every map.
        /// </summary>
        public bool compus_;

        /// <summary>
        /// Starts at CONTINUE_MAX. GetRankContinueKaisuu gives rank 7 while it is still 2, 6 at 1,
        /// and 5 otherwise. Serialize does not save it.
        /// </summary>
        public int continueNum_ = 2;

        public const int CONTINUE_MAX = 2;

        /// <summary>
        /// Wall-clock reference in milliseconds for Update. Zero means not started yet, so the
        /// first Update only records the current time.
        /// </summary>
        private long millsecond_;

        /// <summary>
        /// Results of GetZokuseiAisyou. GOOD makes CalcDamage use 125 percent, BAD 75 percent, and
        /// NONE leaves it at 100.
        /// </summary>
        public const int ZOKUSEI_AISYOU_GOOD = 0;
        
        public const int ZOKUSEI_AISYOU_BAD = 1;
        
        public const int ZOKUSEI_AISYOU_NONE = 2;
        
        /// <summary>
        /// One array reused by every GetKikanPoint call and shared by all instances, so a result
        /// that is held on to changes on the next call.
        /// </summary>
        private static int[] _kikan_point;
        
        /// <summary>
        /// Shared result buffers for GetPlayerList and GetEnemyList. Each call clears and refills
        /// the same vector, so a caller must copy any result it still needs after the next call to
        /// the same method.
        /// </summary>
        private static java.util.Vector<Human> _player_list = null;

        private static java.util.Vector<Human> _enemy_list = null;

        /// <summary>
        /// Bare constructor for a battle that Deserialize will fill; it only makes sure the shared
        /// AppData reference is set.
        /// </summary>
        public Battle() : 
                base() {
            if ((apdat_ == null)) {
                apdat_ = main.AppData.GetInstance();
            }
        }
        
        /// <summary>
        /// Starts a fresh battle for a quest. It marks the quest as no longer new and resets the
        /// command queue, the rewards and every counter the rank methods read. mapIndex_ keeps its
        /// default of zero, so the first StartBattle moves it to 1.
        /// </summary>
        public Battle(data.QuestData quest) {
            if ((apdat_ == null)) {
                apdat_ = main.AppData.GetInstance();
            }
            data_ = quest;
            data_.new_ = false;
            script_ = new java.util.Vector<int[]>();
            insertScriptIndex_ = -1;
            rewards_ = new java.util.Vector<Reward>();
            killNum_ = 0;
            yararetaNum_ = 0;
            enemyNum_ = 0;
            itemUseNum_ = 0;
            second_ = 0;
            mapChipNum_ = 0;
        }
        
        /// <summary>
        /// Writes the battle in a fixed order that Deserialize reads back field by field. Changing
        /// one side without the other corrupts every field after the change.
        /// </summary>
        public virtual void Serialize(java.io.OutputStream os) {
            bririlin.unity.util.StreamUtil.WriteInt(os, data_.id_);
            bririlin.unity.util.StreamUtil.WriteInt(os, mapIndex_);
            bririlin.unity.util.StreamUtil.WriteInt(os, currentMapData_.id_);
            // The map is stored as its position in the scene's map list, so that list must be in
            // place, in the same order, before Deserialize runs.
            bririlin.unity.util.StreamUtil.WriteInt(os, apdat_.scene_.maps_.IndexOf(currentMap_));
            bririlin.unity.util.StreamUtil.WriteShort(os, ((short)(rewards_.Size())));
            for (int i = 0; (i < rewards_.Size()); i = (i + 1)) {
                Reward reward = rewards_.ElementAt(i);
                reward.Serialize(os);
            }
            // AppData owns the script encoding, and the same pair of helpers is used in both
            // directions.
            apdat_.SerializeScripts(os, script_);
            bririlin.unity.util.StreamUtil.WriteBoolean(os, escape_);
            bririlin.unity.util.StreamUtil.WriteInt(os, killNum_);
            bririlin.unity.util.StreamUtil.WriteInt(os, yararetaNum_);
            bririlin.unity.util.StreamUtil.WriteInt(os, enemyNum_);
            bririlin.unity.util.StreamUtil.WriteInt(os, itemUseNum_);
            bririlin.unity.util.StreamUtil.WriteInt(os, second_);
            bririlin.unity.util.StreamUtil.WriteInt(os, mapChipNum_);
            bririlin.unity.util.StreamUtil.WriteInt(os, kikanX_);
            bririlin.unity.util.StreamUtil.WriteInt(os, kikanY_);
        }
        
        /// <summary>
        /// Reverses Serialize in the same order, resolving quest and map ids through AppData's
        /// tables. Fields Serialize does not write, such as continueNum_, compus_, millsecond_ and
        /// insertScriptIndex_, keep whatever value this instance already held.
        /// </summary>
        public virtual void Deserialize(java.io.InputStream stream) {
            int id = bririlin.unity.util.StreamUtil.ReadInt(stream);
            data_ = apdat_.questData_[id];
            mapIndex_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            id = bririlin.unity.util.StreamUtil.ReadInt(stream);
            currentMapData_ = apdat_.mapData_[id];
            id = bririlin.unity.util.StreamUtil.ReadInt(stream);
            currentMap_ = apdat_.scene_.maps_.ElementAt(id);
            int sizereward = bririlin.unity.util.StreamUtil.ReadShort(stream);
            // The reward list is replaced rather than appended to, so calling Deserialize on a
            // used instance drops its old rewards.
            rewards_ = new java.util.Vector<Reward>();
            for (int i = 0; (i < sizereward); i = (i + 1)) {
                Reward reward = new Reward();
                reward.Deserialize(stream);
                rewards_.AddElement(reward);
            }
            script_ = apdat_.DeserializeScripts(stream);
            escape_ = bririlin.unity.util.StreamUtil.ReadBoolean(stream);
            killNum_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            yararetaNum_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            enemyNum_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            itemUseNum_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            second_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            mapChipNum_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            kikanX_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
            kikanY_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
        }
        
        /// <summary>
        /// Called once per frame. It advances queued commands first, then adds elapsed whole
        /// seconds to second_.
        /// </summary>
        public virtual void Update() {
            Script();
            // On the first call after construction or loading, the reference time is only
            // recorded, so no time is counted for that frame.
            if ((millsecond_ == 0)) {
                millsecond_ = java.lang.JSystem.CurrentTimeMillis();
            }
            long curmsec = java.lang.JSystem.CurrentTimeMillis();
            if (((curmsec - millsecond_) 
                        > 1000)) {
                // Whole seconds are added with integer division; for example, 2500 ms elapsed adds
                // 2 to second_.
                second_ = (second_ 
                            + ((int)(((curmsec - millsecond_) 
                                / (long)1000))));
                millsecond_ = (curmsec 
                            + ((curmsec - millsecond_) 
                            % 1000));
            }
        }
        
        /// <summary>
        /// Walks the queue from the last entry to the first, so _script can remove the entry it
        /// just ran without shifting any entry still to be visited. An exception from one command
        /// is logged with its id, and the loop carries on with the rest.
        /// </summary>
        public virtual void Script() {
            for (int i = (script_.Size() - 1); (i >= 0); i = (i - 1)) {
                int[] script = script_.ElementAt(i);
                int scrId = script[0];
                try {
                    // The returned value is not used here.
                    bool b = _script(script);
                }
                catch (System.Exception e) {
                    bririlin.unity.util.Log.Info(("scrId:" 
                                    + scrId), null);
                    bririlin.unity.util.Log.Info(e);
                }
                finally {
                }
            }
        }
        
        /// <summary>
        /// Runs one queued command. For SCR_DAMAGE, the wait in slot 1 is decremented on each call,
        /// and the damage is applied once the wait reaches zero or below. A wait of 8 fires on the
        /// eighth Script pass; a wait of 0 fires on the first. The entry is removed once it fires,
        /// whether or not the target still exists, and the method returns true in every case.
        /// </summary>
        public virtual bool _script(int[] script) {
            int scrId = script[0];
            int trace = 0;
            try {
                if ((scrId == 0)) {
                    script[1] = (script[1] - 1);
                    if ((script[1] <= 0)) {
                        // Attacker and target are looked up by id when the command fires, not when
                        // it was queued. A null or invisible target drops the hit with no effect.
                        Human dhuman = apdat_.GetHuman(script[2]);
                        Human kougeki_target = apdat_.GetHuman(script[3]);
                        int damage = script[4];
                        bool critical = !((script[5] == 0));
                        bool knockback = !((script[6] == 0));
                        int dir = script[7];
                        int skillId = script[8];
                        int sedir = script[9];
                        bool slip = !((script[10] == 0));
                        if (((kougeki_target != null) 
                                    && kougeki_target.Visible())) {
                            kougeki_target.Damage(dhuman, damage, critical, knockback, dir, skillId, sedir, slip, true);
                        }
                        script_.RemoveElement(script);
                    }
                }
            }
            catch (System.Exception e) {
                bririlin.unity.util.Log.Info(("Human scrId:" 
                                + (scrId 
                                + ("\ttrace:" + trace))), null);
                bririlin.unity.util.Log.Info(e);
            }
            finally {
                // Any insertion position set for this pass is dropped, so later AddCommand calls
                // append again.
                insertScriptIndex_ = -1;
            }
            return true;
        }
        
        /// <summary>
        /// Empties the queue. If an insertion position was active, it moves to 0, the only valid
        /// index in an empty queue, so inserts keep working.
        /// </summary>
        public virtual void ClearScript() {
            script_.RemoveAllElements();
            if ((insertScriptIndex_ != -1)) {
                insertScriptIndex_ = 0;
            }
        }
        
        /// <summary>
        /// Packs a delayed hit into the 11-slot layout _script reads: id 0, wait, attacker id,
        /// target id, damage, critical flag, knockback flag, direction, skill id, effect direction
        /// and slip flag, with booleans stored as 1 or 0. For example, a critical knockback hit of
        /// 40 after 4 passes, with the other parameters left at their defaults, becomes {0, 4,
        /// from, to, 40, 1, 1, -1, -1, -1, 0}.
        /// </summary>
        public virtual void AddCommandDamage(int wait, int fromHumanId, int toHumanId, int damage, bool critical, bool knockback, int dir = -1, int skillId = -1, int effect_dir = -1, bool slip = false) {
            this.AddCommand(new int[] {
                        0,
                        wait,
                        fromHumanId,
                        toHumanId,
                        damage,
                        (critical ? 1 : 0),
                        (knockback ? 1 : 0),
                        dir,
                        skillId,
                        effect_dir,
                        (slip ? 1 : 0)});
        }
        
        /// <summary>
        /// Appends when no insertion position is set. Otherwise it inserts there and advances the
        /// position, so several commands added in a row keep their call order.
        /// </summary>
        public virtual void AddCommand(int[] script) {
            if ((insertScriptIndex_ == -1)) {
                script_.AddElement(script);
            }
            else {
                script_.InsertElementAt(script, insertScriptIndex_);
                insertScriptIndex_ = (insertScriptIndex_ + 1);
            }
        }
        
        /// <summary>
        /// Returns null for an empty queue instead of throwing.
        /// </summary>
        public virtual int[] GetFirstScript() {
            if ((script_.Size() == 0)) {
                return null;
            }
            return script_.FirstElement();
        }
        
        /// <summary>
        /// Linear search by command id; returns the index of the first match, or -1.
        /// </summary>
        public virtual int SearchScript(int id) {
            for (int i = 0; (i < script_.Size()); i = (i + 1)) {
                if ((script_.ElementAt(i)[0] == id)) {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Uses mapIndex_ as a cursor into the quest's map list. For example, with three maps and
        /// mapIndex_ at 3, every entry has been used, so the boss map is returned.
        /// </summary>
        public virtual data.MapData GetNextMapData() {
            if ((mapIndex_ >= data_.map_.Length)) {
                return apdat_.mapData_[data_.mapBoss_];
            }
            return apdat_.mapData_[data_.map_[mapIndex_]];
        }
        
        /// <summary>
        /// Always the first entry of the quest's map list, whatever mapIndex_ holds.
        /// </summary>
        public virtual data.MapData GetFirstMapData() {
            return apdat_.mapData_[data_.map_[0]];
        }
        
        /// <summary>
        /// Prepares a map for play. On the first map it gives network ids to matched party members.
        /// On every map it decides save slot 44, spawns enemies and chests from the map's info
        /// chips, and updates mapChipNum_, mapIndex_ and enemyNum_. On the first map it also adds
        /// companions and places the party at start positions.
        /// </summary>
        public virtual void StartBattle(Map map, bool first_map, java.util.Vector friends, bool online = false) {
            bririlin.unity.util.Log.Info("###### StartBattle");
            compus_ = false;
            if (first_map) {
                // In an online match, party member i gets questHumanId_ (i+1)*100 and its pets get
                // (i+1)*100 + j+1; for example, the second member's pets get 201 and 202. The
                // local player is found through GetMyHuman, the others through the net controller.
                network.NetController nCON = network.NetController.GetInstance();
                if (nCON.IsMatchingComplete()) {
                    int max = nCON.GetQuestFriendIdsNum();
                    for (int i = 0; (i < max); i = (i + 1)) {
                        long socialid = nCON.GetQuestFriendIds(i);
                        Human human = null;
                        if ((socialid == system.friend.MyFriend.GetInstance().GetMyFriendID())) {
                            human = apdat_.GetMyHuman();
                        }
                        else {
                            human = nCON.GetHumanFriend(socialid);
                        }
                        // Members that cannot be found are skipped, but their block of ids is
                        // still used up.
                        if ((human == null)) {
                            continue;
                        }
                        human.questHumanId_ = ((i + 1) * 100);
                        if ((human.pets_ == null)) {
                            continue;
                        }
                        for (int j = 0; (j < human.pets_.Size()); j = (j + 1)) {
                            Human pet = human.pets_.ElementAt(j);
                            pet.questHumanId_ = ((((i + 1) * 100) 
                                        + (j + 1)));
                        }
                    }
                }
            }
            escape_ = false;
            currentMapData_ = map.data_;
            currentMap_ = map;
            // Chip count is added on every map, so the rank time budget covers every map entered.
            mapChipNum_ = (mapChipNum_ + (map.data_.xnum_ * map.data_.ynum_));
            // Incremented before enemies spawn, so enemies on the first map get questHumanId_ from
            // 1000 upward.
            mapIndex_ = (mapIndex_ + 1);
            // Save slot 44 is reset for each map and may then be set to 1, 2 or 3 below. Enemy
            // selection here and MakeTakarabako read it later.
            apdat_.save_.ints[44] = (bririlin.unity.util.SecureInt)(0);
            // Slot 44 is only rolled offline and off boss maps.
            if ((!online && (!IsBossMapData(currentMapData_) && !IsBossMapData(currentMapData_)))) {
                if ((apdat_.CheckAlreadyEvent(71) && apdat_.CheckAlreadyEvent(70))) {
                    // Base chance is 5. When save slot 41 holds 4, a value from the matching
                    // uranaiData_ entry, keyed by slots 42 and 43, is added.
                    int percent = 5;
                    if ((((int)(apdat_.save_.ints[41])) == 4)) {
                        percent = (percent + apdat_.uranaiData_[((int)(apdat_.save_.ints[41]))].GetKoukaValue(((int)(apdat_.save_.ints[42])), ((int)(apdat_.save_.ints[43]))));
                    }
                    // The roll succeeds when the value is at most percent, and a second roll then
                    // chooses between 3 and 1.
                    int rand = main.AppData.SRandom(100, -1);
                    if ((rand <= percent)) {
                        if ((main.AppData.SRandom(2, -1) == 0)) {
                            apdat_.save_.ints[44] = (bririlin.unity.util.SecureInt)(3);
                        }
                        else {
                            apdat_.save_.ints[44] = (bririlin.unity.util.SecureInt)(1);
                        }
                    }
                }
                // Two forced cases on the second map: without event 71, a quest of maptype 5 sets
                // 3; without event 70, a quest of maptype 7 sets 1. Both run after the random roll
                // and override it.
                if (((apdat_.CheckAlreadyEvent(71) == false) 
                            && ((mapIndex_ == 2) 
                            && (data_.maptype_ == 5)))) {
                    apdat_.save_.ints[44] = (bririlin.unity.util.SecureInt)(3);
                }
                if (((apdat_.CheckAlreadyEvent(70) == false) 
                            && ((mapIndex_ == 2) 
                            && (data_.maptype_ == 7)))) {
                    apdat_.save_.ints[44] = (bririlin.unity.util.SecureInt)(1);
                }
            }
            // For maptype 9 quests a value of 1 becomes 2. This can only happen when one of the
            // branches above set 1.
            if (((((int)(apdat_.save_.ints[44])) == 1) 
                        && (data_.maptype_ == 9))) {
                apdat_.save_.ints[44] = (bririlin.unity.util.SecureInt)(2);
            }
            // Info chips are walked from last to first. The loop index i is also used to build
            // enemy ids and to pick enemies on boss maps.
            java.util.Vector<int[]> vec = map.GetInfoChipModel();
            bool tenkichara = false;
            bool item_kikai_enemy = false;
            int nakamaNum = 0;
            for (int i = (vec.Size() - 1); (i >= 0); i = (i - 1)) {
                int[] infos = vec.ElementAt(i);
                data.ChipModel model = apdat_.chipModels_[infos[0]];
                int mapindex_x = infos[1];
                int mapindex_y = infos[2];
                MapChip mapChip = map.mapchips_[mapindex_y][mapindex_x];
                // Model types 11 and 13 spawn an enemy and type 12 spawns chest rewards; other
                // types are ignored.
                if (((model.type_ == 11) 
                            || (model.type_ == 13))) {
                    // Defaults are level 1, character id 300, the quest's enemy HP bonus and no
                    // rank override (-1). Type 13 replaces them with the quest boss, its level and
                    // its HP bonus.
                    int level = 1;
                    int bossId = 300;
                    int bonus_per = data_.enemyHPBonus_;
                    int rank = -1;
                    if ((model.type_ == 13)) {
                        bossId = data_.GetBoss().id_;
                        level = data_.levelBoss_;
                        bonus_per = data_.bossHPBonus_;
                    }
                    else if (IsBossMapData(currentMapData_)) {
                        if ((data_.GetBossEnemyList().Size() == 0)) {
                            continue;
                        }
                        if ((nakamaNum >= data_.GetBossEnemyList().Size())) {
                            continue;
                        }
                        int idx = (i % data_.GetBossEnemyList().Size());
                        data.Character character = data_.GetBossEnemyList().ElementAt(idx);
                        bossId = character.id_;
                        level = data_.levelEnemy_;
                        if (data_.GetQuestGroupData().IsBossStageRankUp()) {
                            // Rank comes from Graph.Easing over 1 to 6 for this level against the
                            // maximum level, and is raised to 2 when that gives 1 but the level is
                            // at least 5.
                            rank = bririlin.unity.graph.Graph.Easing(1, 6, data.Character.GetLevelMax(), level, 0);
                            if (((level >= 5) 
                                        && (rank == 1))) {
                                rank = 2;
                            }
                        }
                        // nakamaNum only counts characters with physique_ 2 or more in a normal
                        // quest group, so the size limit above only applies through those.
                        if (((character.physique_ >= 2) 
                                    && (data_.GetQuestGroupData().IsNormal() == true))) {
                            item_kikai_enemy = true;
                            nakamaNum++;
                        }
                    }
                    else {
                        // The random index is drawn first but is only used when GetRandomEnemy
                        // returns null.
                        int r = main.AppData.SRandom(data_.GetEnemyList().Size(), -1);
                        data.Character character = data_.GetRandomEnemy();
                        if ((character == null)) {
                            character = data_.GetEnemyList().ElementAt(r);
                        }
                        // When slot 44 is 1 or 2, the first ordinary enemy on this map is replaced
                        // by a random character from the tenki list. The tenkichara flag limits
                        // this to one per map.
                        if (((((int)(apdat_.save_.ints[44])) == 1) 
                                    || (((int)(apdat_.save_.ints[44])) == 2))) {
                            if ((tenkichara == false)) {
                                r = main.AppData.SRandom(data.Character.GetTenkiCharaList().Size(), -1);
                                character = data.Character.GetTenkiCharaList().ElementAt(r);
                                tenkichara = true;
                            }
                        }
                        bossId = character.id_;
                        level = data_.levelEnemy_;
                        rank = bririlin.unity.graph.Graph.Easing(1, 6, data.Character.GetLevelMax(), level, 0);
                        if (((level >= 5) 
                                    && (rank == 1))) {
                            rank = 2;
                        }
                        // Quest flag 4 forces rank 1 and adds 100 to the HP bonus percentage,
                        // overriding the eased rank.
                        if (data_.Check(4)) {
                            rank = 1;
                            bonus_per = (bonus_per + 100);
                        }
                    }
                    // Enemies are created with 3 as the first argument; GetEnemyList and
                    // IsClearBattle select humans whose type_ is 3. questHumanId_ is
                    // mapIndex_*1000 + i, for example 2007 for chip 7 on the second map.
                    Human human = new Human(3, bossId);
                    human.questHumanId_ = ((mapIndex_ * 1000) 
                                + i);
                    human.petLevel_ = (bririlin.unity.util.SecureInt)(level);
                    human.hpBonus_ = bonus_per;
                    if ((rank != -1)) {
                        // petRank_ is only set when a rank was chosen. Type 13 bosses, and
                        // boss-map enemies outside rank-up groups, keep whatever the constructor
                        // left.
                        human.petRank_ = (bririlin.unity.util.SecureInt)(rank);
                    }
                    human.SetMap(map, true);
                    human.ChangeState(5, false);
                    // The spawn point is the chip's draw position offset by 12 on both axes;
                    // chests and players use the same offset.
                    human.x_ = (mapChip.GetDrawX() + 12);
                    human.y_ = (mapChip.GetDrawY() + 12);
                    apdat_.humans_.AddElement(human);
                    enemyNum_ = (enemyNum_ + 1);
                }
                else if ((model.type_ == 12)) {
                    // Map chests pass no human and make_map true, so MakeTakarabako yields at most
                    // one reward, at the chip, with money multiplied by 10. Each reward starts
                    // with takarabakoFrame_ 6 and state 1 and is attached to the map.
                    java.util.Vector<Reward> drops = MakeTakarabako(null, (mapChip.GetDrawX() + 12), (mapChip.GetDrawY() + 12), true);
                    for (int j = 0; (j < drops.Size()); j = (j + 1)) {
                        Reward dropreward = drops.ElementAt(j);
                        dropreward.takarabakoFrame_ = 6;
                        map.rewards_.AddElement(dropreward);
                        dropreward.ChangeState(1);
                    }
                }
            }
            if (first_map) {
                // The local player is removed from the friends vector passed in. This changes the
                // caller's vector, and the loop below only sees companions.
                if ((friends != null)) {
                    for (int i = (friends.Size() - 1); (i >= 0); i = (i - 1)) {
                        Human f = ((Human)(friends.ElementAt(i)));
                        if ((f == apdat_.GetMyHuman())) {
                            friends.RemoveElementAt(i);
                        }
                    }
                }
                // At most two companions join. Before event 7, a single new human is built
                // instead, with job 0, that job's initial weapon and the first skill found for
                // that job, and the loop stops after it.
                for (int i = 0; (i < 2); i = (i + 1)) {
                    Human human = null;
                    if (apdat_.CheckAlreadyEvent(7) == false) {
                        human = new Human(0, 0);
                        human.job_ = apdat_.jobData_[0].id_;
                        Equip equip6 = new Equip(apdat_.equipData_[human.GetJobData().initBuki_], 2);
                        human.buki_ = equip6;
                        human.skill_ = new java.util.Vector<data.SkillData>();
                        data.SkillData skill = null;
                        // Takes the first non-null skillData_ entry whose job_ matches. If none
                        // matches, null is added to skill_.
                        for (int a3 = 0; (a3 < apdat_.skillData_.Length); a3 = (a3 + 1)) {
                            if ((apdat_.skillData_[a3] == null)) {
                                continue;
                            }
                            if ((apdat_.skillData_[a3].job_ != human.job_)) {
                                continue;
                            }
                            skill = apdat_.skillData_[a3];
                            break;
                        }
                        human.skill_.AddElement(skill);
                    }
                    else {
                        // After event 7, companions come from friends in order; a missing or
                        // too-short vector skips the slot.
                        if ((friends == null)) {
                            continue;
                        }
                        if ((i >= friends.Size())) {
                            continue;
                        }
                        human = ((Human)(friends.ElementAt(i)));
                    }
                    // Contains keeps a human that is already in the shared list from being added
                    // twice.
                    if ((apdat_.humans_.Contains(human) == false)) {
                        apdat_.humans_.AddElement(human);
                    }
                    human.owner_ = apdat_.GetMyHuman();
                    human.SetMap(map, true);
                    human.ChangeState(0, false);
                    human.InitBattle();
                    if ((human.pets_.Size() > 0)) {
                        for (int j = 0; (j < human.pets_.Size()); j = (j + 1)) {
                            Human pet = human.pets_.ElementAt(j);
                            pet.SetMap(map, true);
                            pet.ChangeState(1, false);
                            if ((apdat_.humans_.Contains(pet) == false)) {
                                apdat_.humans_.AddElement(pet);
                            }
                        }
                    }
                    // For a human that IsMyChara, skill_ is rebuilt from its shortcut grid. Only
                    // slots holding a skill rather than an item, and passing IsEquipSkillOK, are
                    // kept, in row-then-column order.
                    if (human.IsMyChara()) {
                        human.skill_.RemoveAllElements();
                        for (int j2 = 0; (j2 < human.shortcut_.Length); j2 = (j2 + 1)) {
                            for (int k = 0; (k < human.shortcut_[j2].Length); k = (k + 1)) {
                                if ((human.shortcut_[j2][k] == null)) {
                                    continue;
                                }
                                if ((human.shortcut_[j2][k].GetItemData() != null)) {
                                    continue;
                                }
                                if ((human.IsEquipSkillOK(human.shortcut_[j2][k].GetSkillData()) == false)) {
                                    continue;
                                }
                                human.skill_.AddElement(human.shortcut_[j2][k].GetSkillData());
                            }
                        }
                    }
                    // Before event 7 the loop stops after one pass. After event 7 it stops once
                    // friends has no entry at i+1, so a single friend gives one pass.
                    if ((apdat_.CheckAlreadyEvent(7) == false)) {
                        break;
                    }
                    if (((i + 1) 
                                >= friends.Size())) {
                        break;
                    }
                }
                // Players on this map, dead ones included, go to start positions from index 1 on,
                // clamped to the last index. With three positions, every player from the second on
                // shares index 2; with one position, all share index 0.
                java.util.Vector<Human> players = GetPlayerList(false);
                for (int i = 0; (i < players.Size()); i = (i + 1)) {
                    Human p = players.ElementAt(i);
                    java.util.Vector<MapChip> v = map.GetStartPos();
                    MapChip pos = v.ElementAt(main.AppData.ClampMax((i + 1), (v.Size() - 1)));
                    p.x_ = (pos.drawX_ 
                                + 12);
                    p.y_ = (pos.drawY_ 
                                + 12);
                }
            }
        }
        
        /// <summary>
        /// In quest groups of type 1 or 2, every map counts as a boss map; otherwise only the
        /// quest's mapBoss_ map does.
        /// </summary>
        public virtual bool IsBossMapData(data.MapData data) {
            if (((data_.GetQuestGroupData().type_ == 1) 
                        || (data_.GetQuestGroupData().type_ == 2))) {
                return true;
            }
            return (data.id_ == data_.mapBoss_);
        }
        
        /// <summary>
        /// The battle is clear only on a boss map, and only when no enemy on the current map is
        /// both visible and outside state 23. Invisible enemies do not block clearing.
        /// </summary>
        public virtual bool IsClearBattle() {
            if (IsBossMapData(currentMapData_) == false) {
                return false;
            }
            bool clearBattle = true;
            for (int i = 0; (i < apdat_.humans_.Size()); i = (i + 1)) {
                Human human = apdat_.humans_.ElementAt(i);
                if ((human.map_ != currentMap_)) {
                    continue;
                }
                if ((human.type_ != 3)) {
                    continue;
                }
                if (((human.state_ != 23) 
                            && human.Visible())) {
                    clearBattle = false;
                    break;
                }
            }
            return clearBattle;
        }
        
        /// <summary>
        /// Computes damage for one hit. Attack and defense come from battle params 2 and 3, or
        /// param 5 on both sides for a type 0 skill. The attack is scaled by zokusei affinity and
        /// critical, then combined with defense and level. The result is multiplied by the helper
        /// multipliers and the bure percentage, floored at 1, then raised by 1 plus Random(3), plus
        /// 3 more for any skill. A null attacker or target gives 0.
        /// </summary>
        public virtual int CalcDamage(Human from, Human to, bool critical, data.SkillData skill = null) {
            if (((from == null) 
                        || (to == null))) {
                return 0;
            }
            int kougeki = from.GetParamBattle(2);
            int bougyo = to.GetParamBattle(3);
            if (((skill != null) 
                        && (skill.type_ == 0))) {
                kougeki = from.GetParamBattle(5);
                bougyo = to.GetParamBattle(5);
            }
            int kougeki_zokusei = from.GetKougekiZokusei();
            if (((skill != null) 
                        && (skill.GetZokusei(from, true) != -1))) {
                kougeki_zokusei = skill.GetZokusei(from, true);
            }
            // Affinity sets a percentage: 125 when the target is weak, 75 when it resists. A
            // critical adds 30, so a critical on a weak target gives 155.
            int aisyou = GetZokuseiAisyou(kougeki_zokusei, to.GetJakutenZokusei(), to.GetBougyoZokusei());
            int per = 100;
            if ((aisyou == 0)) {
                per = (per + 25);
            }
            else if ((aisyou == 1)) {
                per = (per - 25);
            }
            if (critical) {
                per = (per + 30);
            }
            // Integer scaling: kougeki 100 at 155 percent becomes 155.
            kougeki = ((kougeki * per) 
                        / 100);
            // The level term uses the pet level, or the job level when the attacker's character
            // type_ is 0.
            int level = from.GetPetLevel();
            if ((from.GetCharacter().type_ == 0)) {
                level = from.GetJobLevel();
            }
            // Example with kougeki 155, bougyo 50 and level 9. 155/4 - 50/6 is about 30.42, kept
            // within 0 to 30000. 77.5 / 10 adds 7.75, and 9/3 adds 3 by integer division, giving
            // about 41.17 before the multipliers.
            float damage = (((main.AppData.Clamp(((kougeki / 4f) 
                                - (bougyo / 6f)), 0f, 30000f) + ((kougeki / 2f) 
                                / (bougyo / 5f))) + (level / 3)));
            if ((damage < 0)) {
                damage = 0;
            }
            float bairitu_atk = GetKougekiBairitsu(from, to, skill);
            float bairitu_df = GetBougyoBairitsu(from, to, skill);
            float st_damage = ((damage * bairitu_atk) 
                        * bairitu_df);
            if ((skill != null)) {
                bairitu_atk = (bairitu_atk 
                            * (skill.GetIryoku(from, true) / (float)100));
            }
            // Bure is a percentage added on top: 20 turns 50 into 60, and a negative value lowers
            // the damage.
            int dmgbure_b = GetDamageBureBairitsu(from, to, skill);
            if ((dmgbure_b != 0)) {
                st_damage = (st_damage + (st_damage * (dmgbure_b / (float)100)));
            }
            // Enemy attacks (type_ 3) are divided by 3 and kept between 1 and 3 while quest 0 has
            // not been cleared.
            if (((from.type_ == 3) 
                        && (apdat_.questData_[0].clear_ == false))) {
                st_damage = main.AppData.Clamp((st_damage = (st_damage / 3f)), 1f, 3f);
            }
            // Floor of 1, applied before the random and skill additions.
            if ((st_damage < 1)) {
                st_damage = 1;
            }
            st_damage = 
                            (st_damage 
                            + (1 
                            + (main.AppData.Random(3))));
            if ((skill != null)) {
                st_damage = (st_damage + 3);
            }
            // Logs every intermediate value, on every call.
            bririlin.unity.util.Log.Info(("#### " 
                            + ((from != null) ? from.GetName() : string.Empty) 
                            + " " 
                            + ((to != null) ? to.GetName() : string.Empty) 
                            + " damage:" + st_damage 
                            + " 中間計算:" + damage 
                            + " 攻撃倍率:" + bairitu_atk 
                            + " 防御倍率:" + bairitu_df 
                            + " ﾌﾞﾚ:" + dmgbure_b 
                            + " 攻撃力:" + kougeki 
                            + " 防御力:" + bougyo 
                            + " 属性倍率+ｸﾘﾃｨｶﾙ倍率:" + per 
                            + " 相性:" + aisyou), null);
            return ((int)(st_damage));
        }
        
        /// <summary>
        /// Attacker-side multiplier. It is a product of percentage factors, each 100 plus one of
        /// the attacker's tokutyou values, divided by 100. For example, tokutyou 0 of 20 on a weak
        /// target, plus tokutyou 25 of 10 against a target weak to id 0, gives 1.2 x 1.1 = 1.32
        /// when the other factors stay at 100.
        /// </summary>
        public virtual float GetKougekiBairitsu(Human from, Human to, data.SkillData skill) {
            int level_atk = 0;
            int level_df = 0;
            // Levels compared for tokutyou 6 and 7 are the pet level for types 2 and 3, and the
            // job level otherwise.
            if (((from.type_ == 2) 
                        || (from.type_ == 3))) {
                level_atk = from.GetPetLevel();
            }
            else {
                level_atk = from.GetJobLevel();
            }
            if (((to.type_ == 2) 
                        || (to.type_ == 3))) {
                level_df = to.GetPetLevel();
            }
            else {
                level_df = to.GetJobLevel();
            }
            int negate_aisyou2 = 100;
            int kougeki_zokusei = from.GetKougekiZokusei();
            if (((skill != null) 
                        && (skill.GetZokusei(from, true) != -1))) {
                kougeki_zokusei = skill.GetZokusei(from, true);
            }
            int aisyou = GetZokuseiAisyou(kougeki_zokusei, to.GetJakutenZokusei(), to.GetBougyoZokusei());
            // Tokutyou 0 only counts when the attack hits the target's weak zokusei.
            if ((aisyou == 0)) {
                negate_aisyou2 = (100 
                            + from.GetTokutyouKoukaValue(0));
            }
            int rate_item_kouka = (100 
                        + from.GetTokutyouKoukaValue(1));
            // Tokutyou 1 is ignored for plain attacks with no skill.
            if ((skill == null)) {
                rate_item_kouka = 100;
            }
            int rate_skill_voice = (100 
                        + from.GetTokutyouKoukaValue(2));
            // The ability 4 bonus (damage up at high HP) scales from 0 at 0 HP up to its full
            // value at full HP. The ability 5 bonus (damage up at low HP) scales the other way.
            int rate_from_hp_high = (100 
                        + bririlin.unity.graph.Graph.Easing(0, from.GetTokutyouKoukaValue(4), from.GetHpMax(), from.GetHp(), 0));
            int rate_from_hp_low = (100 
                        + bririlin.unity.graph.Graph.Easing(from.GetTokutyouKoukaValue(5), 0, from.GetHpMax(), from.GetHp(), 0));
            // Tokutyou 6 applies only when the attacker's level is below the target's, and
            // tokutyou 7 only when it is above; equal levels use neither.
            int rate_level_low = (100 
                        + ((level_atk < level_df) ? from.GetTokutyouKoukaValue(6) : 0));
            int rate_level_up = (100 
                        + ((level_atk > level_df) ? from.GetTokutyouKoukaValue(7) : 0));
            // Adds tokutyou 25 to 30 according to the target's weak zokusei, id 0 to 5, whatever
            // zokusei the attack has.
            int negate_aisyou = 100;
            if ((to.GetJakutenZokusei() == 0)) {
                negate_aisyou = (negate_aisyou 
                            + from.GetTokutyouKoukaValue(25));
            }
            if ((to.GetJakutenZokusei() == 1)) {
                negate_aisyou = (negate_aisyou 
                            + from.GetTokutyouKoukaValue(26));
            }
            if ((to.GetJakutenZokusei() == 2)) {
                negate_aisyou = (negate_aisyou 
                            + from.GetTokutyouKoukaValue(27));
            }
            if ((to.GetJakutenZokusei() == 3)) {
                negate_aisyou = (negate_aisyou 
                            + from.GetTokutyouKoukaValue(28));
            }
            if ((to.GetJakutenZokusei() == 4)) {
                negate_aisyou = (negate_aisyou 
                            + from.GetTokutyouKoukaValue(29));
            }
            if ((to.GetJakutenZokusei() == 5)) {
                negate_aisyou = (negate_aisyou 
                            + from.GetTokutyouKoukaValue(30));
            }
            float bairitu_atk = 
                (1f 
                        * (negate_aisyou2 / (float)100) 
                        * (rate_item_kouka / (float)100) 
                        * (rate_skill_voice / (float)100) 
                        * (rate_skill_voice / (float)100) 
                        * (rate_from_hp_high / (float)100) 
                        * (rate_from_hp_low / (float)100) 
                        * (rate_level_low / (float)100) 
                        * (rate_level_up / (float)100) 
                        * (negate_aisyou / (float)100));
            return bairitu_atk;
        }
        
        /// <summary>
        /// Defender-side multiplier. The target's tokutyou 3, and its tokutyou at 11 plus the
        /// attack zokusei, each cut damage by that percentage; for example, 10 and 20 give 0.9 x
        /// 0.8 = 0.72. An attack with no zokusei (-1) reads tokutyou 10.
        /// </summary>
        public virtual float GetBougyoBairitsu(Human from, Human to, data.SkillData skill) {
            int kougeki_zokusei = from.GetKougekiZokusei();
            if (((skill != null) 
                        && (skill.GetZokusei(from, true) != -1))) {
                kougeki_zokusei = skill.GetZokusei(from, true);
            }
            int aisyou = GetZokuseiAisyou(kougeki_zokusei, to.GetJakutenZokusei(), to.GetBougyoZokusei());
            int rate_df_hp = (100 
                        - to.GetTokutyouKoukaValue(3));
            int rate_df_kougeki_zokusei = (100 
                        - to.GetTokutyouKoukaValue((11 + kougeki_zokusei)));
            float bairitu_df = 
                (1f 
                        * ((rate_df_hp / (float)100) 
                        * (rate_df_kougeki_zokusei / (float)100)));
            return bairitu_df;
        }
        
        /// <summary>
        /// Returns the attacker's tokutyou 19 as a percentage that CalcDamage adds to the damage;
        /// the target and skill are not used.
        /// </summary>
        public virtual int GetDamageBureBairitsu(Human from, Human to, data.SkillData skill) {
            int bure_b = from.GetTokutyouKoukaValue(19);
            return bure_b;
        }
        
        /// <summary>
        /// Returns 0 when the attack zokusei matches the weak one, 1 when it matches the defense
        /// one, and 2 otherwise. The defense check runs last, so a zokusei equal to both gives 1.
        /// </summary>
        public virtual int GetZokuseiAisyou(int kougeki_zokusei, int jakuten_zokusei, int bougyo_zokusei) {
            int zokusei_aisyou = 2;
            if ((kougeki_zokusei == jakuten_zokusei)) {
                zokusei_aisyou = 0;
            }
            if ((kougeki_zokusei == bougyo_zokusei)) {
                zokusei_aisyou = 1;
            }
            return zokusei_aisyou;
        }
        
        /// <summary>
        /// Uses an item for a human. Items of type 3 are not used up: they toggle enable_ on every
        /// shortcut of this human that holds the item, then return. Other items run their linked
        /// skill through UseSkill with no SP cost.
        /// </summary>
        public virtual void UseItem(Human human, data.ItemData item) {
            if (cfg.MyConfig.DEBUG) {
                if (((human == null) 
                            || (item == null))) {
                    throw new System.Exception(bririlin.unity.util.Language.LT("debug アイテムを使うがおかしい"));
                }
            }
            if (((item != null) 
                        && (item.type_ == 3))) {
                for (int i = 0; (i < human.shortcut_.Length); i = (i + 1)) {
                    for (int j = 0; (j < human.shortcut_[i].Length); j = (j + 1)) {
                        if ((human.shortcut_[i][j] == null)) {
                            continue;
                        }
                        if ((human.shortcut_[i][j].GetItemData() == item)) {
                            if (human.shortcut_[i][j].enable_) {
                                human.shortcut_[i][j].enable_ = false;
                            }
                            else {
                                human.shortcut_[i][j].enable_ = true;
                            }
                        }
                    }
                }
                return;
            }
            data.SkillData skill = item.GetSkillData();
            if ((cfg.MyConfig.DEBUG 
                        && (skill == null))) {
                throw new System.Exception(bririlin.unity.util.Language.LT("debug アイテムを使うがおかしい スキルと紐づかない"));
            }
            java.util.Vector<Human> friends = null;
            // Items 14 and 15 target only the user and need pets. Outside job 6 they do nothing
            // while any pet is in state 28 or 29.
            if (((item.id_ == 14) 
                        || (item.id_ == 15))) {
                if ((human.pets_ == null)) {
                    return;
                }
                if ((data.JobData.IsJob(6, human.GetJobData(), human.GetJobSubData()) == false)) {
                    for (int i = 0; (i < human.pets_.Size()); i = (i + 1)) {
                        Human p = human.pets_.ElementAt(i);
                        if (((p.state_ == 28) 
                                    || (p.state_ == 29))) {
                            return;
                        }
                    }
                }
                friends = new java.util.Vector<Human>();
                friends.AddElement(human);
            }
            else if ((human.type_ == 0)) {
                friends = this.GetPlayerList(false);
            }
            else {
            }
            this.UseSkill(human, friends, skill, 0, item);
        }
        
        /// <summary>
        /// Single-target form: wraps target in a one-element vector and forwards it to the list
        /// form with senddata true.
        /// </summary>
        public virtual void UseSkill(Human human, Human target, data.SkillData skill, int sp, data.ItemData item = null, bool tama_kouka = false, bool senddata = true, int overwrite_iryoku = -1, int overwrite_koukaframe = -1) {
            java.util.Vector<Human> targets = new java.util.Vector<Human>();
            targets.AddElement(target);
            this.UseSkill(human, targets, skill, sp, item, tama_kouka, true, overwrite_iryoku, overwrite_koukaframe);
        }
        
        /// <summary>
        /// Applies a skill from human to each target. The order is: optional text history, SP
        /// handling that depends on the online role, then for each target the attack hits, status
        /// effects and the remaining effect types, and finally an online network push and the item
        /// sound. With an empty list the loop still runs once with a null target; only the attack
        /// part can act then, and the rest stops at the null check.
        /// </summary>
        public virtual void UseSkill(Human human, java.util.Vector<Human> target_list, data.SkillData skill, int sp, data.ItemData item = null, bool tama_kouka = false, bool senddata = true, int overwrite_iryoku = -1, int overwrite_koukaframe = -1) {
            if (cfg.MyConfig.DEBUG) {
                if (((human == null) 
                            || (skill == null))) {
                    throw new System.Exception(bririlin.unity.util.Language.LT("debug スキルを使うがおかしい"));
                }
            }
            // Skill flag 32 adds a text line with the skill name when save slot 10 is non-zero.
            if ((skill.Check(32) && (((int)(apdat_.save_.ints[10])) != 0))) {
                string str = bririlin.unity.util.StringUtil.Replace(bririlin.unity.util.Language.LT("<0>発動!!"), skill.name_);
                apdat_.scene_.AddTextHistory(currentMap_, str, human, -1, 0, -1, false, 0);
            }
            // Offline, the user pays SP. Online, only the quest leader subtracts it, for non-boss
            // users with a positive cost, recording state first and setting the state-bytes flag.
            // Other clients pay nothing here, except that skill 192 used by the local player
            // reduces the stock of the Miagawari item by 1.
            if ((network.NetController.GetInstance().IsOnlineQuestPlaying() == false)) {
                human.SubSp(sp);
            }
            else if (network.NetController.GetInstance().IsQuestLeader()) {
                if ((((sp > 0) 
                            && (human != null)) 
                            && (human != GetBossHuman()))) {
                    human.RecordState(-1);
                    human.SubSp(sp);
                    human.forceQuestHumanStateCommandBytes_ = true;
                }
            }
            else {
                if (((skill.id_ == 192) 
                            && (human == apdat_.GetMyHuman()))) {
                    data.ItemData.GetMiagawariItemData().SubStock(1, false);
                }
            }
            // refskill supplies the interval, bullet effect, skill id and flag 4 for attack hits;
            // skill supplies power, effect types and visuals.
            data.SkillData refskill = skill.GetRefSkill(human);
            bool any_tama_exist = false;
            bool SE_play_ok = true;
            // SE_play_ok is false for online non-leaders. It blocks status-effect rolls, type 4
            // revival and healing, and the HP and SP amounts of types 1 and 2, while their
            // animations still play.
            if (network.NetController.GetInstance().IsOnlineQuestPlaying()) {
                if ((network.NetController.GetInstance().IsQuestLeader() == false)) {
                    SE_play_ok = false;
                }
            }
            int se_playid = -1;
            for (int i = 0; ((i < target_list.Size()) 
                        || (i == 0)); i = (i + 1)) {
                Human target = null;
                if ((i < target_list.Size())) {
                    target = target_list.ElementAt(i);
                }
                int offset = 0;
                // Power and effect duration are read per target, then adjusted. An item used by
                // job 4 adds half, so 40 becomes 60, and the overwrite values apply only when no
                // item is involved.
                int iryoku = skill.GetIryoku(human, true);
                int kouka_frame = skill.GetKoukaFrame(human, true);
                if ((((item != null) 
                            && (human != null)) 
                            && data.JobData.IsJob(4, human.GetJobData(), human.GetJobSubData()))) {
                    iryoku = (iryoku 
                                + ((iryoku * 50) 
                                / 100));
                }
                if (((overwrite_iryoku != -1) 
                            && (item == null))) {
                    iryoku = overwrite_iryoku;
                }
                if (((overwrite_koukaframe != -1) 
                            && (item == null))) {
                    kouka_frame = overwrite_koukaframe;
                }
                // Attack part, skipped when this call is the landing of a bullet (tama_kouka).
                // Each of the GetKougekiKaisuu hits gets its own critical roll, its own computed
                // damage of at least 1, and a wait of j times the interval, which defaults to 4:
                // three hits get waits 0, 4 and 8.
                if ((skill.CheckKoukaType(human, 0) 
                            && (tama_kouka == false))) {
                    bririlin.unity.util.Log.Info(("#### 攻撃回数 " 
                                    + (skill.GetKougekiKaisuu(human, true) 
                                    + (" " + skill.name_))));
                    for (int j = 0; (j 
                                < skill.GetKougekiKaisuu(human, true)); j = (j + 1)) {
                        bool critical = false;
                        bool knockback = false;
                        if (((skill != null) 
                                    && this.IsCritical(human, target, skill))) {
                            critical = true;
                            knockback = true;
                        }
                        int interval = refskill.interval_;
                        if ((interval <= 0)) {
                            interval = 4;
                        }
                        int bullet_control_time = (j * interval);
                        int damage = this.CalcDamage(human, target, critical, skill);
                        if ((damage < 1)) {
                            damage = 1;
                        }
                        // Skill 106 replaces the computed damage with the user's max HP times the
                        // power percent, e.g. 300 x 20 / 100 = 60.
                        if (((skill != null) 
                                    && (skill.id_ == 106))) {
                            damage = ((human.GetHpMax() * iryoku) 
                                        / 100);
                        }
                        // When refskill has a bullet effect, the hit is sent as a bullet;
                        // otherwise it is queued as delayed damage.
                        if ((refskill.tamaSebEffect_ != -1)) {
                            any_tama_exist = true;
                            this.AddBallet(human, target, refskill, damage, critical, knockback, bullet_control_time);
                        }
                        else {
                            // Flag 4 on refskill stores the user's facing as the effect direction.
                            int order_dir = -1;
                            if (((human != null) 
                                        && refskill.Check(4))) {
                                order_dir = human.dir_;
                            }
                            if (((human != null) 
                                        && (target != null))) {
                                // Wand attacks are type 0 skills or weapons of bukiType 2 or 3.
                                // Only non-wand type 1 skills look for a guard through
                                // IsNaitoGuard.
                                bool wand = false;
                                if ((skill.type_ == 0)) {
                                    wand = true;
                                }
                                if ((human.buki_ != null)) {
                                    if (((human.buki_.equipData_.bukiType_ == 2) 
                                                || (human.buki_.equipData_.bukiType_ == 3))) {
                                        wand = true;
                                    }
                                }
                                Human kabaisya = null;
                                if (((human != null) 
                                            && ((wand == false) 
                                            && (skill.type_ == 1)))) {
                                    kabaisya = human.IsNaitoGuard(target);
                                }
                                Human.trace2_ = 205;
                                // A hit that IsMeityuu accepts and nobody guards queues the
                                // damage. Otherwise damage -1 is queued with the same wait, and
                                // the guarding human gets fukidashi 95 for 20.
                                if ((human.IsMeityuu(target, wand) 
                                            && (kabaisya == null))) {
                                    this.AddCommandDamage(bullet_control_time, human.id_, target.id_, damage, critical, knockback, -1, refskill.id_, order_dir, false);
                                }
                                else {
                                    this.AddCommandDamage(bullet_control_time, human.id_, target.id_, -1, critical, knockback, -1, refskill.id_, order_dir, false);
                                    if ((kabaisya != null)) {
                                        kabaisya.SetFukidashi(95, 20);
                                    }
                                }
                            }
                        }
                    }
                    // A skill with its own bullet effect skips the rest for this target once its
                    // hits are queued.
                    if ((skill.tamaSebEffect_ != -1)) {
                        continue;
                    }
                }
                // Bullet skills only apply the remaining effects when called with tama_kouka true.
                if (((skill.tamaSebEffect_ != -1) 
                            && (tama_kouka == false))) {
                    continue;
                }
                // Set for every target that reaches the effect part, so the network push below can
                // fire for bullet and non-bullet skills alike.
                any_tama_exist = true;
                // Status effect types 10 to 18 are rolled only on clients allowed to decide. The
                // base chance is halved for type 3 users, so 40 becomes 20, and a second roll
                // using the user's tokutyou 18 minus the target's tokutyou 17 can also succeed. It
                // is cancelled for a boss-map enemy with 4 or more prior status hits, by a
                // resistance match in ZOKUSEI_TAISEI_JYOUTAI_IJYOU for the target's defense
                // zokusei, or for a type 3 user before event 91. It only lands on a living target.
                if (((skill.CheckKoukaType(human, 10) 
                            || skill.CheckKoukaType(human, 11) 
                            || skill.CheckKoukaType(human, 12) 
                            || skill.CheckKoukaType(human, 13) 
                            || skill.CheckKoukaType(human, 14) 
                            || skill.CheckKoukaType(human, 15) 
                            || skill.CheckKoukaType(human, 16) 
                            || skill.CheckKoukaType(human, 17) 
                            || skill.CheckKoukaType(human, 18)) 
                            && SE_play_ok)) {
                    bool ok = false;
                    int kakuritsu = skill.GetJyoutaiIjyouKakuritsu(human, true);
                    if ((human.type_ == 3)) {
                        kakuritsu = (kakuritsu / 2);
                    }
                    if ((main.AppData.Random(100) < kakuritsu)) {
                        ok = true;
                    }
                    if (((target != null) 
                                && (main.AppData.Random(100) < (human.GetTokutyouKoukaValue(18) 
                                    - target.GetTokutyouKoukaValue(17))))) {
                        ok = true;
                    }
                    if (((target != null) 
                                && (((target.type_ == 3) 
                                && apdat_.battle_.IsBossMapData(target.map_.data_)) 
                                && (4 <= target.jyoutaiIjyouKaisuu_)))) {
                        ok = false;
                    }
                    if ((target != null)) {
                        int boug = target.GetBougyoZokusei();
                        if ((boug != -1)) {
                            int[] taisei_jyoutaiijyou = data.SkillData.ZOKUSEI_TAISEI_JYOUTAI_IJYOU[boug];
                            for (int a = 0; (a < taisei_jyoutaiijyou.Length); a = (a + 1)) {
                                if (skill.CheckKoukaType(human, taisei_jyoutaiijyou[a])) {
                                    ok = false;
                                    break;
                                }
                            }
                        }
                    }
                    if ((target != null)) {
                        if (((human.type_ == 3) 
                                    && (apdat_.CheckAlreadyEvent(91) == false))) {
                            ok = false;
                        }
                        if (((ok != false) 
                                    && (0 
                                    < target.GetHp()))) {
                            target.AddSkillKouka(skill, human, kouka_frame);
                        }
                    }
                }
                // Everything below needs a target.
                if ((target == null)) {
                    continue;
                }
                target.forceQuestHumanStateCommandBytes_ = true;
                // Effect type 4 revives a dead target with the power percent of its max HP and SP;
                // max HP 200 at 50 gives 100. Its status effects are cleared and its state is
                // reset according to type. A living target gains the same amounts instead.
                // Reviving the local player also clears frmBattle_.continueState_.
                if (skill.CheckKoukaType(human, 4)) {
                    if (((target.GetHp() <= 0) 
                                && SE_play_ok)) {
                        target.RecordState(-1);
                        target.SetHp(((target.GetHpMax() * iryoku) 
                                        / 100));
                        target.SetSp(((target.GetSpMax() * iryoku) 
                                        / 100));
                        target.ClearJyoutaiIjyou();
                        if ((target.type_ == 0)) {
                            target.ChangeState(0, false);
                        }
                        else if ((target.type_ == 2)) {
                            target.ChangeState(1, false);
                        }
                        if ((target == apdat_.GetMyHuman())) {
                            if (((apdat_.frmBattle_ != null) 
                                        && (apdat_.frmBattle_.continueState_ == true))) {
                                apdat_.frmBattle_.continueState_ = false;
                            }
                        }
                    }
                    else if (((0 
                                < target.GetHp()) 
                                && SE_play_ok)) {
                        target.RecordState(-1);
                        target.AddHp(((target.GetHpMax() * iryoku) 
                                        / 100));
                        target.AddSp(((target.GetSpMax() * iryoku) 
                                        / 100));
                        target.ClearJyoutaiIjyou();
                    }
                    if (target.Visible()) {
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)((target.y_ 
                                        + (target.headOffY_ / 2)))), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                    }
                }
                else {
                    // Effect type 1 heals the HP of a living target. For skill types 0 and 1, the
                    // amount is the user's param 5 times the power percent, e.g. 80 x 150 / 100 =
                    // 120; skill 107 uses the user's max HP instead. offset then grows by 10, so
                    // later effects on this target are staggered.
                    if ((skill.CheckKoukaType(human, 1) && (0 < target.GetHp()))) {
                        int hoji = iryoku;
                        if (((skill.type_ == 1) 
                                    || (skill.type_ == 0))) {
                            hoji = (((human.GetParam(5, true) * hoji) 
                                        / 100));
                        }
                        if ((skill.id_ == 107)) {
                            hoji = ((human.GetHpMax() * iryoku) 
                                        / 100);
                        }
                        if (SE_play_ok) {
                            target.AddBattleParamKaihuku(hoji, 0);
                        }
                        if (target.Visible()) {
                            if ((skill.sebEffect_ != -1)) {
                                apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)((target.y_ 
                                                + (target.headOffY_ / 2)))), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                            }
                            apdat_.AddEffectPlusMinusNum(currentMap_.effect_, target.headCenterX_, target.headTopY_, hoji, 47);
                        }
                        offset = (offset + 10);
                    }
                    // Effect type 2 restores SP by the power value, or by max SP times the power
                    // percent for skill 107. Its animation only plays when no earlier effect has
                    // raised offset.
                    if ((skill.CheckKoukaType(human, 2) && (0 < target.GetHp()))) {
                        int hoji = iryoku;
                        if ((skill.id_ == 107)) {
                            hoji = ((human.GetSpMax() * iryoku) 
                                        / 100);
                        }
                        if (SE_play_ok) {
                            target.AddBattleParamKaihukuSp(hoji, 0);
                        }
                        if (target.Visible()) {
                            if (((skill.sebEffect_ != -1) 
                                        && (offset == 0))) {
                                apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)((target.y_ 
                                                + (target.headOffY_ / 2)))), 100, offset, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                            }
                            apdat_.AddEffectPlusMinusNum(currentMap_.effect_, target.headCenterX_, target.headTopY_, hoji, 45, offset);
                        }
                    }
                    // Effect type 3 clears the status effects of a living target; the animation is
                    // skipped when effect type 1 is also present.
                    if ((skill.CheckKoukaType(human, 3) && (0 < target.GetHp()))) {
                        target.ClearJyoutaiIjyou();
                        if (((skill.CheckKoukaType(human, 1) == false) 
                                    && target.Visible())) {
                            apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)((target.y_ 
                                            + (target.headOffY_ / 2)))), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                        }
                    }
                    // Effect type 5 calls out or withdraws a pet, then leaves the target loop with
                    // break; a user that is not IsKeisanTaisyou only breaks. Item 14 acts on the
                    // first pet, and item 15 on the second when there is one.
                    if (skill.CheckKoukaType(human, 5)) {
                        if ((human.IsKeisanTaisyou() == false)) {
                            break;
                        }
                        if ((item.id_ == 14)) {
                            if ((0 
                                        < human.pets_.Size())) {
                                Human pet = human.pets_.ElementAt(0);
                                Human pet2 = null;
                                if ((1 
                                            < human.pets_.Size())) {
                                    pet2 = human.pets_.ElementAt(1);
                                }
                                // A visible pet is withdrawn into state 29, and every enemy
                                // targeting it loses that target, with its script cleared when it
                                // is alive, visible and in a move script. A hidden pet is put on
                                // the user's map, moved onto the user when its own spot is not
                                // walkable, and enters state 28.
                                if ((0 
                                            < pet.GetHp())) {
                                    if (pet.Visible()) {
                                        pet.forceQuestHumanStateCommandBytes_ = true;
                                        pet.SetTarget(null, true);
                                        pet.ClearScript();
                                        pet.ChangeState(29, false);
                                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(pet.x_)), ((int)(pet.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                                        java.util.Vector<Human> enemies = apdat_.battle_.GetEnemyList(true);
                                        for (int j = 0; (j < enemies.Size()); j = (j + 1)) {
                                            Human enemy = enemies.ElementAt(j);
                                            if ((enemy.kougeki_target_ == pet)) {
                                                enemy.SetTarget(null, true);
                                                if (((enemy.Visible() && (0 
                                                            < enemy.GetHp())) 
                                                            && enemy.IsMoveScript())) {
                                                    enemy.ClearScript();
                                                }
                                            }
                                        }
                                    }
                                    else {
                                        pet.forceQuestHumanStateCommandBytes_ = true;
                                        pet.SetMap(human.map_, false);
                                        if ((pet.IsWalk(pet.x_, pet.y_) == false)) {
                                            pet.x_ = human.x_;
                                            pet.y_ = human.y_;
                                        }
                                        pet.ChangeState(28, false);
                                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(pet.x_)), ((int)(pet.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                                        // Outside job 6, calling out one pet withdraws the other
                                        // if it is alive and either out or being called out, so
                                        // only one pet is active at a time.
                                        if ((((data.JobData.IsJob(6, human.GetJobData(), human.GetJobSubData()) == false) 
                                                    && (pet2 != null)) 
                                                    && (0 < pet2.GetHp()))) {
                                            if (((pet2.Visible() || (pet2.state_ == 28)) 
                                                        && (pet2.state_ != 29))) {
                                                pet2.forceQuestHumanStateCommandBytes_ = true;
                                                pet2.SetTarget(null, true);
                                                pet2.ClearScript();
                                                pet2.ChangeState(29, false);
                                                apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(pet2.x_)), ((int)(pet2.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                                                java.util.Vector<Human> enemies = apdat_.battle_.GetEnemyList(true);
                                                for (int j = 0; (j < enemies.Size()); j = (j + 1)) {
                                                    Human enemy = enemies.ElementAt(j);
                                                    if ((enemy.kougeki_target_ == pet2)) {
                                                        enemy.SetTarget(null, true);
                                                        if (((enemy.Visible() && (0 
                                                                    < enemy.GetHp())) 
                                                                    && enemy.IsMoveScript())) {
                                                            enemy.ClearScript();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (((item.id_ == 15) 
                                    && (1 
                                    < human.pets_.Size()))) {
                            Human pet = human.pets_.ElementAt(1);
                            if ((0 < pet.GetHp())) {
                                if (pet.Visible()) {
                                    pet.forceQuestHumanStateCommandBytes_ = true;
                                    pet.SetTarget(null, true);
                                    pet.ClearScript();
                                    pet.ChangeState(29, false);
                                    apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(pet.x_)), ((int)(pet.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                                    java.util.Vector<Human> enemies = apdat_.battle_.GetEnemyList(true);
                                    for (int j = 0; (j < enemies.Size()); j = (j + 1)) {
                                        Human enemy = enemies.ElementAt(j);
                                        if ((enemy.kougeki_target_ == pet)) {
                                            enemy.SetTarget(null, true);
                                            if ((enemy.Visible() && ((0 < enemy.GetHp()) && enemy.IsMoveScript()))) {
                                                enemy.ClearScript();
                                            }
                                        }
                                    }
                                }
                                else {
                                    pet.forceQuestHumanStateCommandBytes_ = true;
                                    pet.SetMap(human.map_, false);
                                    if ((pet.IsWalk(pet.x_, pet.y_) == false)) {
                                        pet.x_ = human.x_;
                                        pet.y_ = human.y_;
                                    }
                                    pet.ChangeState(28, false);
                                    apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(pet.x_)), ((int)(pet.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                                    if ((data.JobData.IsJob(6, human.GetJobData(), human.GetJobSubData()) == false)) {
                                        // For item 15 the other pet is the first one; this branch
                                        // already requires two pets, so index 0 exists.
                                        Human pet2 = human.pets_.ElementAt(0);
                                        if ((0 < pet2.GetHp())) {
                                            if (((pet2.Visible() || (pet2.state_ == 28)) 
                                                        && (pet2.state_ != 29))) {
                                                pet2.forceQuestHumanStateCommandBytes_ = true;
                                                pet2.SetTarget(null, true);
                                                pet2.ClearScript();
                                                pet2.ChangeState(29, false);
                                                apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(pet2.x_)), ((int)(pet2.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                                                java.util.Vector<Human> enemies = apdat_.battle_.GetEnemyList(true);
                                                for (int j = 0; (j < enemies.Size()); j = (j + 1)) {
                                                    Human enemy = enemies.ElementAt(j);
                                                    if ((enemy.kougeki_target_ == pet2)) {
                                                        enemy.SetTarget(null, true);
                                                        if ((enemy.Visible() && ((0 < enemy.GetHp()) && enemy.IsMoveScript()))) {
                                                            enemy.ClearScript();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                    // Effect types 6 to 9 add a timed effect to a living target, with their own
                    // marker animation (203 to 206), each staggered 10 after the previous one
                    // through offset.
                    if ((skill.CheckKoukaType(human, 6) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, offset, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                        apdat_.AddEffectComAnimation(currentMap_.effect_, 203, ((int)(target.x_)), ((int)(target.y_)), offset);
                        offset = (offset + 10);
                    }
                    if ((skill.CheckKoukaType(human, 7) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, offset, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                        apdat_.AddEffectComAnimation(currentMap_.effect_, 204, ((int)(target.x_)), ((int)(target.y_)), offset);
                        offset = (offset + 10);
                    }
                    if ((skill.CheckKoukaType(human, 8) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, offset, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                        apdat_.AddEffectComAnimation(currentMap_.effect_, 205, ((int)(target.x_)), ((int)(target.y_)), offset);
                        offset = (offset + 10);
                    }
                    if ((skill.CheckKoukaType(human, 9) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, offset, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                        apdat_.AddEffectComAnimation(currentMap_.effect_, 206, ((int)(target.x_)), ((int)(target.y_)), offset);
                        offset = (offset + 10);
                    }
                    // Types 19 to 22 add the timed effect with no marker and no offset.
                    if ((skill.CheckKoukaType(human, 19) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                    }
                    if ((skill.CheckKoukaType(human, 20) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                    }
                    if ((skill.CheckKoukaType(human, 21) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                    }
                    if ((skill.CheckKoukaType(human, 22) && (0 < target.GetHp()))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                    }
                    // Type 29 applies even to a dead target.
                    if (skill.CheckKoukaType(human, 29)) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                    }
                    // Type 28 applies to every visible, living player on the current map, with an
                    // animation only for players of type_ 2.
                    if (skill.CheckKoukaType(human, 28)) {
                        java.util.Vector<Human> players = GetPlayerList(true);
                        for (int j = 0; (j < players.Size()); j = (j + 1)) {
                            Human player = players.ElementAt(j);
                            if ((player.Visible() == false)) {
                                continue;
                            }
                            if ((0 >= player.GetHp())) {
                                continue;
                            }
                            if ((player.type_ != 2)) {
                                player.AddSkillKouka(skill, human, kouka_frame);
                            }
                            else {
                                player.AddSkillKouka(skill, human, kouka_frame);
                                apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(player.x_)), ((int)(player.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                            }
                        }
                    }
                    // An item with flag 256 applies its effect to the target with no other check
                    // and sets compus_.
                    if (((item != null) 
                                && item.Check(256))) {
                        target.AddSkillKouka(skill, human, kouka_frame);
                        apdat_.AddEffectBattleAnimation(currentMap_.effect_, skill.sebEffect_, ((int)(target.x_)), ((int)(target.y_)), 100, 0, skill.alphaOp_, skill.alphaSrc_, skill.alphaDst_);
                        compus_ = true;
                    }
                }
            }
            // Online, a user that IsKeisanTaisyou forwards the whole use to the net controller
            // unless senddata is false. The slot named useitem_id receives the effect frame count.
            if ((((network.NetController.GetInstance().IsOnlineQuestPlaying() 
                        && any_tama_exist) 
                        && senddata) 
                        && human.IsKeisanTaisyou())) {
                int useitem_id = 0;
                int skill_iryoku = 0;
                if ((skill != null)) {
                    useitem_id = skill.GetKoukaFrame(human, true);
                }
                if ((skill != null)) {
                    skill_iryoku = skill.GetIryoku(human, true);
                }
                network.NetController.GetInstance().PushSkillCommand(human, target_list, refskill, sp, item, tama_kouka, skill_iryoku, useitem_id);
            }
            // se_playid stays -1 in this method, so each call with an item plays sound 20.
            if ((item != null)) {
                if ((se_playid != -1)) {
                    apdat_.PlaySe(se_playid);
                }
                else {
                    apdat_.PlaySe(20);
                }
            }
        }
        
        /// <summary>
        /// Non-enemies on the current map. Humans of type 3 are left out, as are type 2 humans with
        /// no owner, and with ikiteru true also those at 0 HP or below. Unlike GetEnemyList,
        /// visibility is not checked.
        /// </summary>
        public virtual java.util.Vector<Human> GetPlayerList(bool ikiteru = true) {
            if ((_player_list == null)) {
                _player_list = new java.util.Vector<Human>();
            }
            else {
                _player_list.RemoveAllElements();
            }
            for (int i = 0; (i < apdat_.humans_.Size()); i = (i + 1)) {
                Human human = apdat_.humans_.ElementAt(i);
                if ((human.map_ != currentMap_)) {
                    continue;
                }
                if ((human.type_ == 3)) {
                    continue;
                }
                if (((human.type_ == 2) 
                            && (human.owner_ == null))) {
                    continue;
                }
                if ((ikiteru && (human.GetHp() <= 0))) {
                    continue;
                }
                _player_list.AddElement(human);
            }
            return _player_list;
        }
        
        /// <summary>
        /// Visible type 3 humans on the current map, limited to those above 0 HP when ikiteru is
        /// true.
        /// </summary>
        public virtual java.util.Vector<Human> GetEnemyList(bool ikiteru = true) {
            if ((_enemy_list == null)) {
                _enemy_list = new java.util.Vector<Human>();
            }
            else {
                _enemy_list.RemoveAllElements();
            }
            for (int i = 0; (i < apdat_.humans_.Size()); i = (i + 1)) {
                Human human = apdat_.humans_.ElementAt(i);
                if ((human.map_ != currentMap_)) {
                    continue;
                }
                if ((human.type_ != 3)) {
                    continue;
                }
                if ((human.Visible() == false)) {
                    continue;
                }
                if ((ikiteru && (human.GetHp() <= 0))) {
                    continue;
                }
                _enemy_list.AddElement(human);
            }
            return _enemy_list;
        }
        
        /// <summary>
        /// Builds drop rewards around sx, sy. Boss characters, and characters with flag 256,
        /// scatter several rewards in a ring. Everything else drops one reward, or more when a
        /// special item or slot 44 adds extras. Rewards whose roll fails are skipped, so the result
        /// can be shorter than planned or empty.
        /// </summary>
        public virtual java.util.Vector<Reward> MakeTakarabako(Human human, int sx, int sy, bool make_map = false) {
            java.util.Vector<Reward> rewards = new java.util.Vector<Reward>();
            if ((human != null)) {
                if (((human.GetCharacter() == data_.GetBoss()) 
                            || human.GetCharacter().Check(256))) {
                    // The boss drops 4 + Random(3) rewards; a flag 256 character that is still
                    // alive drops 2 + Random(2) instead.
                    int bossnum = (4 + main.AppData.Random(3));
                    if ((human.GetCharacter().Check(256) 
                                && (0 < human.GetHp()))) {
                        bossnum = (2 + main.AppData.Random(2));
                    }
                    int fewnum = 6;
                    // Rewards are spread evenly by angle, so 4 drops sit 90 degrees apart. Below 6
                    // drops, the start angle is Random(60) times 30 and each distance is 16 +
                    // Random(24); from 6 up, the distance is fixed at 24.
                    int idou = (360 / bossnum);
                    int init = 0;
                    if ((bossnum < fewnum)) {
                        init = (((int)(main.AppData.Random(60))) 
                                    * 30);
                    }
                    // Doubling happens after the angle step is fixed, so the extra drops continue
                    // past 360 degrees along the same directions.
                    if ((((int)(apdat_.save_.ints[44])) == 3)) {
                        bossnum = (bossnum * 2);
                    }
                    for (int i = 0; (i < bossnum); i = (i + 1)) {
                        int kakudo = (init 
                                    + (idou * i));
                        // Degrees to radians. The vertical offset is divided by 3, which flattens
                        // the ring.
                        double radian = (((kakudo / 180d) 
                                    * java.lang.JMath.PI));
                        int dis = 24;
                        if ((bossnum < fewnum)) {
                            dis = (16 + (main.AppData.Random(24)));
                        }
                        double sa_x = (dis * java.lang.JMath.Cos(radian));
                        double sa_y = (dis * java.lang.JMath.Sin(radian));
                        // make_takarabako checks each target point and falls back to the source
                        // point when the landing chip or the midpoint chip is not walkable.
                        Reward reward = make_takarabako(human, sx, sy, ((int)((sx 
                                                + sa_x))), ((int)((sy + (sa_y / 3)))), true);
                        if ((reward == null)) {
                            continue;
                        }
                        rewards.AddElement(reward);
                    }
                    return rewards;
                }
            }
            int num = 1;
            int specialid = -1;
            // Outside map chests, when Random(100) is below 20, a human adds a special item, id
            // 282 plus its attack zokusei, as one extra drop.
            if (((make_map == false) 
                        && ((human != null) 
                        && (main.AppData.Random(100) < 20)))) {
                specialid = (282 
                            + human.GetKougekiZokusei());
                num = (num + 1);
            }
            // Slot 44 equal to 3 adds Random(4) more drops outside map chests.
            if (((((int)(apdat_.save_.ints[44])) == 3) 
                        && (make_map == false))) {
                num = (num + main.AppData.Random(4));
            }
            // A single drop lands at the source point and is forced when make_map is true; map
            // chest money is multiplied by 10.
            if ((num == 1)) {
                Reward reward = make_takarabako(human, sx, sy, int.MaxValue, int.MaxValue, make_map, true);
                if ((reward != null)) {
                    if (((make_map == true) 
                                && (reward.type_ == 0))) {
                        reward.value_ = (reward.value_ * 10);
                    }
                    rewards.AddElement(reward);
                }
            }
            else {
                int fewnum = 6;
                int idou = (360 / num);
                int init = 0;
                if ((num < fewnum)) {
                    init = (((int)(main.AppData.Random(60))) 
                                * 30);
                }
                for (int i = 0; (i < num); i = (i + 1)) {
                    int kakudo = (init 
                                + (idou * i));
                    double radian = (((kakudo / 180d) 
                                * java.lang.JMath.PI));
                    int dis = 24;
                    if ((num < fewnum)) {
                        dis = (16 + (main.AppData.Random(24)));
                    }
                    double sa_x = (dis * java.lang.JMath.Cos(radian));
                    double sa_y = (dis * java.lang.JMath.Sin(radian));
                    Reward reward = null;
                    // The special item, if any, takes the first angle slot and is used only once.
                    if ((specialid != -1)) {
                        reward = new Reward(1, sx, sy, ((int)((sx + sa_x))), ((int)((sy + (sa_y / 3)))), apdat_.itemData_[specialid]);
                        specialid = -1;
                    }
                    else {
                        reward = make_takarabako(human, sx, sy, ((int)((sx + sa_x))), ((int)((sy + (sa_y / 3)))), make_map, true);
                    }
                    if ((reward == null)) {
                        continue;
                    }
                    if (((make_map == true) 
                                && (reward.type_ == 0))) {
                        reward.value_ = (reward.value_ * 10);
                    }
                    rewards.AddElement(reward);
                }
            }
            return rewards;
        }
        
        /// <summary>
        /// Rolls one reward. tx and ty default to int.MaxValue, meaning no offset from the source.
        /// The roll uses data_.takarabakoScript_, or the boss table when the defeated character is
        /// the boss. Each row holds a type id in [0] and a weight in [1], and the first row whose
        /// running weight sum exceeds Random(percent) is chosen.
        /// </summary>
        private Reward make_takarabako(Human human, int sx, int sy, int tx = int.MaxValue, int ty = int.MaxValue, bool kanarazu_dasu = false, bool chara_ok = true) {
            int tx2 = sx;
            int ty2 = sy;
            if ((tx != int.MaxValue)) {
                tx2 = tx;
            }
            if ((ty != int.MaxValue)) {
                ty2 = ty;
            }
            // Both the landing chip and the chip halfway to it must be walkable; otherwise the
            // reward drops at the source.
            MapChip map_chip_target2 = currentMap_.GetMapChip(tx2, ty2);
            MapChip tyusin2 = currentMap_.GetMapChip((sx 
                            + ((tx2 - sx) 
                            / 2)), (sy 
                            + ((ty2 - sy) 
                            / 2)));
            if (((map_chip_target2.IsWalk() == false) 
                        || (tyusin2.IsWalk() == false))) {
                tx2 = sx;
                ty2 = sy;
            }
            int[][] script = data_.takarabakoScript_;
            if (((human != null) 
                        && (human.GetCharacter() == data_.GetBoss()))) {
                script = data_.takarabakoBossScript_;
            }
            // With kanarazu_dasu, the range is the total weight, so a row is always hit when the
            // weights are positive. Otherwise the range is 100, and rolls beyond the total give
            // null. Example: weights 30 and 20 hit the first row below 30, the second below 50,
            // and nothing from 50 to 99.
            int percent = 100;
            if (kanarazu_dasu) {
                percent = 0;
                for (int i = 0; (i < script.Length); i = (i + 1)) {
                    percent = (percent + script[i][1]);
                }
            }
            int rand = main.AppData.Random(percent);
            int hi = 0;
            int[] hit = null;
            for (int i = 0; (i < script.Length); i = (i + 1)) {
                hi = (hi + script[i][1]);
                if ((rand < hi)) {
                    hit = script[i];
                    break;
                }
            }
            if ((hit == null)) {
                return null;
            }
            Reward reward = null;
            // Row type 20 gives a character reward when event 27 is done and save slot 35 is
            // non-zero. The reward is the defeated character if it IsNakamaOK and is not the boss;
            // otherwise it is the first IsNakamaOK character in the enemy list, searched from a
            // random index. When these conditions fail, the row falls through to the money branch.
            if (((((hit[0] == 20) 
                        && (human != null)) 
                        && apdat_.CheckAlreadyEvent(27)) 
                        && (((int)(apdat_.save_.ints[35])) != 0))) {
                if (((data_.GetBoss() != human.GetCharacter()) 
                            && human.GetCharacter().IsNakamaOK())) {
                    reward = new Reward(1, sx, sy, tx2, ty2, human.GetCharacter());
                }
                else {
                    java.util.Vector<data.Character> vec = data_.GetEnemyList();
                    int first = main.AppData.Random(vec.Size());
                    for (int i = 0; (i < vec.Size()); i = (i + 1)) {
                        int idx = ((i + first) % vec.Size());
                        data.Character character = vec.ElementAt(idx);
                        if (character.IsNakamaOK() == false) {
                            continue;
                        }
                        reward = new Reward(1, sx, sy, tx2, ty2, character);
                        break;
                    }
                }
            }
            else if ((hit[0] == 18)) {
                data.EquipData eqdata = null;
                data.JobData jobdata = null;
                if ((main.AppData.Random(100) < 30)) {
                    jobdata = apdat_.GetMyHuman().GetJobData();
                }
                eqdata = data_.GetQuestOtakaraSoubi(jobdata, (this.IsBossMapData(currentMapData_) && (human != null) && (human.GetCharacter() == data_.GetBoss())));
                if ((eqdata != null)) {
                    int zoku = -1;
                    if (data_.GetQuestGroupData().IsNormal()) {
                        int zrand = main.AppData.Random(2);
                        if (((zrand == 0) 
                                    && (data_.maptype_ != -1))) {
                            zoku = data.MapData.EQUIP_ZOKUSEI[data_.maptype_];
                        }
                        else if (((zrand == 1) 
                                    && (human != null))) {
                            zoku = data.MapData.EQUIP_ZOKUSEI[human.GetKougekiZokusei()];
                        }
                    }
                    else if (((human != null) 
                                && (human.GetCharacter() == data_.GetBoss()))) {
                        zoku = data.MapData.EQUIP_ZOKUSEI[main.AppData.Random(6)];
                    }
                    else if ((human != null)) {
                        zoku = data.MapData.EQUIP_ZOKUSEI[human.GetKougekiZokusei()];
                    }
                    reward = new Reward(1, sx, sy, tx2, ty2, eqdata, zoku);
                }
            }
            else if ((hit[0] == 21)) {
                reward = new Reward(1, sx, sy, tx2, ty2, apdat_.itemData_[hit[2]]);
            }
            else {
                // Any other row gives money: the quest's dropMoney_ times 100 + Random2(10)
                // percent, e.g. 50 at 105 gives 52.
                int r = (100 + main.AppData.Random2(10));
                int kazu = ((apdat_.battle_.data_.dropMoney_ * r) 
                            / 100);
                reward = new Reward(0, sx, sy, tx2, ty2, kazu);
            }
            return reward;
        }
        
        /// <summary>
        /// Returns the shared array filled with kikanX_ and kikanY_; its contents change on the
        /// next call from any instance.
        /// </summary>
        public virtual int[] GetKikanPoint() {
            if ((_kikan_point == null)) {
                _kikan_point = new int[2];
            }
            _kikan_point[0] = kikanX_;
            _kikan_point[1] = kikanY_;
            return _kikan_point;
        }
        
        public virtual void SetKikanPoint(int x, int y) {
            kikanX_ = x;
            kikanY_ = y;
        }
        
        /// <summary>
        /// First visible enemy on a boss map, alive or dead, whose character is the quest boss;
        /// null on other maps.
        /// </summary>
        public virtual Human GetBossHuman() {
            if ((IsBossMapData(currentMapData_) == false)) {
                return null;
            }
            java.util.Vector<Human> vec = GetEnemyList(false);
            for (int i = 0; (i < vec.Size()); i = (i + 1)) {
                Human human = vec.ElementAt(i);
                if ((human.GetCharacter() == data_.GetBoss())) {
                    return human;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Chooses the music id by precedence. After clearing, slot 9 values 31 or 30 come first,
        /// with 30 moving on to 31 once its sound reaches state 3. Next is 68 while it has not
        /// reached state 3, then the quest boss music on a boss map while the battle form exists,
        /// then a table by map type, and 28 by default.
        /// </summary>
        public virtual int GetBGM() {
            if (IsClearBattle()) {
                if ((((int)(apdat_.save_.ints[9])) == 31)) {
                    return 31;
                }
                if ((((int)(apdat_.save_.ints[9])) == 30)) {
                    if ((apdat_.resSound_.sound[30].GetState() == 3)) {
                        return 31;
                    }
                    return 30;
                }
            }
            if (((((int)(apdat_.save_.ints[9])) == 68) 
                        && (apdat_.resSound_.sound[68].GetState() != 3))) {
                return 68;
            }
            if ((IsBossMapData(currentMapData_) 
                        && apdat_.ExistForm(apdat_.frmBattle_))) {
                return data_.bossBGM_;
            }
            if ((data_.maptype_ == 5)) {
                return 50;
            }
            if ((data_.maptype_ == 6)) {
                return 58;
            }
            if ((data_.maptype_ == 7)) {
                return 48;
            }
            if ((data_.maptype_ == 8)) {
                return 49;
            }
            if ((data_.maptype_ == 9)) {
                return 51;
            }
            if ((data_.maptype_ == 10)) {
                return 57;
            }
            if ((data_.maptype_ == 11)) {
                return 57;
            }
            return 28;
        }
        
        /// <summary>
        /// Attack sound chosen by the weapon's bukiType_; no weapon, or an unlisted type, gives 43.
        /// </summary>
        public static int GetKougekiSE(Human human) {
            return Battle.GetKougekiSE(human.buki_);
        }
        
        public static int GetKougekiSE(Equip equip) {
            int basese = 43;
            if ((equip != null)) {
                if ((equip.equipData_.bukiType_ == 0)) {
                    basese = 65;
                }
                if ((equip.equipData_.bukiType_ == 1)) {
                    basese = 43;
                }
                if ((equip.equipData_.bukiType_ == 2)) {
                    basese = 47;
                }
                if ((equip.equipData_.bukiType_ == 3)) {
                    basese = 62;
                }
                if ((equip.equipData_.bukiType_ == 4)) {
                    basese = 43;
                }
                if ((equip.equipData_.bukiType_ == 5)) {
                    basese = 46;
                }
                if ((equip.equipData_.bukiType_ == 6)) {
                    basese = 43;
                }
            }
            return basese;
        }
        
        /// <summary>
        /// Critical chance in percent: 12 plus tokutyou 9, plus the power of the skill recorded in
        /// battle bonus 19 (skill index in [0], source human id in [2]), plus the using skill's
        /// positive critical bonus. Example: 12 + 5 + 10 = 27, which succeeds when Random(100) is
        /// below 27.
        /// </summary>
        public virtual bool IsCritical(Human from, Human to, data.SkillData use_skill = null) {
            int critical = (12 + from.GetTokutyouKoukaValue(9));
            int[] bonus = from.GetBattleParamBonus(19);
            if ((bonus != null)) {
                data.SkillData skill = apdat_.skillData_[bonus[0]];
                Human bonus_humane = apdat_.GetHuman(bonus[2]);
                critical = (critical 
                            + skill.GetIryoku(bonus_humane, true));
            }
            if (((use_skill != null) 
                        && (0 < use_skill.GetCriticalKakuritsuBonus(from, true)))) {
                critical = (critical 
                            + use_skill.GetCriticalKakuritsuBonus(from, true));
            }
            return (main.AppData.Random(100) < critical);
        }
        
        /// <summary>
        /// Attack interval scaled by speed. The fastest visible, living non-enemy on the map is
        /// found by param 4, and 20 is multiplied by its speed over this human's speed. Example:
        /// fastest 120 and this human 80 give 150 percent, so the interval is 30; the fastest human
        /// itself gets 20.
        /// </summary>
        public virtual int GetKougekiInterval(Human human) {
            int nomalinterval = 20;
            bool bosspeedup = false;
            if (data_.GetQuestGroupData().IsBossSpeedUp()) {
                bosspeedup = true;
            }
            Human mostspeed = null;
            for (int i = 0; (i < apdat_.humans_.Size()); i = (i + 1)) {
                Human h = apdat_.humans_.ElementAt(i);
                if ((h.map_ != currentMap_)) {
                    continue;
                }
                if ((h.type_ == 3)) {
                    continue;
                }
                if ((h.Visible() == false)) {
                    continue;
                }
                if ((0 >= h.GetHp())) {
                    continue;
                }
                if ((mostspeed == null)) {
                    mostspeed = h;
                }
                else {
                    int hour = h.GetParam(4, true);
                    int moster = mostspeed.GetParam(4, true);
                    // In boss speed-up groups, the boss's speed goes through Graph.Easing with
                    // bounds of 1.25 and 2 times its value and its pet level before the
                    // comparison.
                    if (bosspeedup) {
                        if ((h.GetCharacter() == data_.GetBoss())) {
                            hour = ((int)(bririlin.unity.graph.Graph.Easing((hour * 1.25f), (hour * 2f), data.Character.GetLevelMax(), h.GetPetLevel(), 0)));
                        }
                        if ((mostspeed.GetCharacter() == data_.GetBoss())) {
                            moster = ((int)(bririlin.unity.graph.Graph.Easing((moster * 1.25f), (moster * 2f), data.Character.GetLevelMax(), mostspeed.GetPetLevel(), 0)));
                        }
                    }
                    if ((hour > moster)) {
                        mostspeed = h;
                    }
                }
            }
            // With no qualifying human, the caller itself is the reference, giving 20.
            if ((mostspeed == null)) {
                mostspeed = human;
            }
            int your = human.GetParam(4, true);
            int mosteri = mostspeed.GetParam(4, true);
            if (bosspeedup) {
                if ((human.GetCharacter() == data_.GetBoss())) {
                    your = ((int)(bririlin.unity.graph.Graph.Easing((your * 1.25f), (your * 2f), data.Character.GetLevelMax(), human.GetPetLevel(), 0)));
                }
                if ((mostspeed.GetCharacter() == data_.GetBoss())) {
                    mosteri = ((int)(bririlin.unity.graph.Graph.Easing((mosteri * 1.25f), (mosteri * 2f), data.Character.GetLevelMax(), mostspeed.GetPetLevel(), 0)));
                }
            }
            float per = ((mosteri * 100f) 
                        / your);
            int interval = ((int)(((nomalinterval * per) 
                            / 100f)));
            return interval;
        }
        
        /// <summary>
        /// Sums the four sub-ranks, each 5 to 7, into a score of 20 to 28. A score of 27 or more
        /// gives 7, 23 or more gives 6, and anything lower gives 5. Example: 7 + 7 + 6 + 7 = 27
        /// gives 7.
        /// </summary>
        public virtual int GetRank() {
            int rank = 5;
            int taoshita = GetRankTaoshitaTekinoKazu();
            int taoshita_c = GetRankClearTime();
            int taoshita_d = GetRankYararetaKazu();
            int taoshita_s = GetRankContinueKaisuu();
            int score = ((taoshita + taoshita_c) 
                        + (taoshita_d + taoshita_s));
            if ((score >= 27)) {
                rank = 7;
            }
            else if ((score >= 23)) {
                rank = 6;
            }
            return rank;
        }
        
        /// <summary>
        /// Kill percentage with integer division: 8 kills of 10 is 80, rank 7, while 60 to 79 gives
        /// 6.
        /// </summary>
        public virtual int GetRankTaoshitaTekinoKazu() {
            int rank = 5;
            int per = ((killNum_ * 100) 
                        / enemyNum_);
            if ((per >= 80)) {
                rank = 7;
            }
            else if ((per >= 60)) {
                rank = 6;
            }
            return rank;
        }
        
        /// <summary>
        /// Time budget from map size, one unit per started 10 chips, so 35 chips give 4 units.
        /// Under 20 seconds per unit (80) gives 7, and under 30 per unit (120) gives 6.
        /// </summary>
        public virtual int GetRankClearTime() {
            int rank = 5;
            int mapnum = (mapChipNum_ / 10);
            if (((mapChipNum_ % 10) 
                        != 0)) {
                mapnum = (mapnum + 1);
            }
            if ((second_ < (mapnum * 20))) {
                rank = 7;
            }
            else if ((second_ < (mapnum * 30))) {
                rank = 6;
            }
            return rank;
        }
        
        public virtual int GetRankYararetaKazu() {
            int rank = 5;
            if ((yararetaNum_ <= 0)) {
                rank = 7;
            }
            else if ((yararetaNum_ <= 1)) {
                rank = 6;
            }
            return rank;
        }
        
        public virtual int GetRankContinueKaisuu() {
            int rank = 5;
            if ((continueNum_ == 2)) {
                rank = 7;
            }
            else if ((continueNum_ == 1)) {
                rank = 6;
            }
            return rank;
        }
        
        /// <summary>
        /// Three overloads create a bullet on the current map. Online, when the shooter
        /// IsKeisanTaisyou and both ends exist, the bullet is also pushed to the network with the
        /// equip id, the skill id, or neither, using -1 for whichever is missing.
        /// </summary>
        public virtual void AddBallet(Human from, Human to, data.EquipData bukidata, int damage, bool critical, bool knockback, int wait) {
            Ballet ballet = new Ballet(from, to, bukidata, damage, critical, knockback, wait);
            currentMap_.ballets_.AddElement(ballet);
            if (from != null && to != null){
                if (network.NetController.GetInstance().IsOnlineQuestPlaying()) {
                    if (from.IsKeisanTaisyou()) {
                        network.NetController.GetInstance().PushBalletCommand(from.questHumanId_, to.questHumanId_, bukidata.id_, -1, damage, critical, knockback, wait);
                    }
                }
            }
        }
        
        public virtual void AddBallet(Human from, Human to, data.SkillData skilldata, int damage, bool critical, bool knockback, int wait) {
            Ballet ballet = new Ballet(from, to, skilldata, damage, critical, knockback, wait);
            currentMap_.ballets_.AddElement(ballet);
            if (((from != null) 
                        && (to != null))) {
                if (network.NetController.GetInstance().IsOnlineQuestPlaying()) {
                    if (from.IsKeisanTaisyou()) {
                        network.NetController.GetInstance().PushBalletCommand(from.questHumanId_, to.questHumanId_, -1, skilldata.id_, damage, critical, knockback, wait);
                    }
                }
            }
        }
        
        public virtual void AddBallet(Human from, Human to, int damage, bool critical, bool knockback, int wait) {
            Ballet ballet = new Ballet(from, to, damage, critical, knockback, wait);
            currentMap_.ballets_.AddElement(ballet);
            if (((from != null) 
                        && (to != null))) {
                if (network.NetController.GetInstance().IsOnlineQuestPlaying()) {
                    if (from.IsKeisanTaisyou()) {
                        network.NetController.GetInstance().PushBalletCommand(from.questHumanId_, to.questHumanId_, -1, -1, damage, critical, knockback, wait);
                    }
                }
            }
        }
        
        /// <summary>
        /// Highest autoKouka_ value of the given kind among the local player's enabled type 1
        /// shortcuts; 0 when there is none.
        /// </summary>
        public virtual int GetEnableAutoItemValue(int koukatype) {
            int kouka = 0;
            Human human = apdat_.GetMyHuman();
            for (int i = 0; (i < human.shortcut_.Length); i = (i + 1)) {
                for (int j = 0; (j < human.shortcut_[i].Length); j = (j + 1)) {
                    if ((human.shortcut_[i][j] == null)) {
                        continue;
                    }
                    if ((human.shortcut_[i][j].type_ != 1)) {
                        continue;
                    }
                    if ((human.shortcut_[i][j].enable_ == false)) {
                        continue;
                    }
                    data.ItemData itemData = human.shortcut_[i][j].GetItemData();
                    if (((itemData.autoKouka_[koukatype] > 0) 
                                && (kouka < itemData.autoKouka_[koukatype]))) {
                        kouka = itemData.autoKouka_[koukatype];
                    }
                }
            }
            return kouka;
        }
        
        /// <summary>
        /// Returns null unless an enabled shortcut allows this kind. Otherwise it scans every
        /// in-stock item whose linked skill has the matching effect type (1, 2 or 3 for kinds 0 to
        /// 2, excluding type 4; 6 to 9 for kinds 3 to 6) and keeps the one with the smallest
        /// iryoku_, the earliest on ties.
        /// </summary>
        public virtual data.ItemData GetAutoItem(int koukatype) {
            if ((GetEnableAutoItemValue(koukatype) <= 0)) {
                return null;
            }
            data.ItemData select = null;
            Human human = apdat_.GetMyHuman();
            for (int i = 0; (i < apdat_.itemData_.Length); i = (i + 1)) {
                if ((apdat_.itemData_[i] == null)) {
                    continue;
                }
                data.ItemData item = apdat_.itemData_[i];
                if ((item.GetStock() <= 0)) {
                    continue;
                }
                data.SkillData skill = item.GetSkillData();
                if ((skill == null)) {
                    continue;
                }
                if ((koukatype == 0)) {
                    if ((skill.CheckKoukaType(null, 1) == false)) {
                        continue;
                    }
                    if (skill.CheckKoukaType(null, 4)) {
                        continue;
                    }
                }
                if ((koukatype == 1)) {
                    if ((skill.CheckKoukaType(null, 2) == false)) {
                        continue;
                    }
                    if (skill.CheckKoukaType(null, 4)) {
                        continue;
                    }
                }
                if ((koukatype == 2)) {
                    if ((skill.CheckKoukaType(null, 3) == false)) {
                        continue;
                    }
                    if (skill.CheckKoukaType(null, 4)) {
                        continue;
                    }
                }
                if (((koukatype == 3) 
                            && (skill.CheckKoukaType(null, 6) == false))) {
                    continue;
                }
                if (((koukatype == 4) 
                            && (skill.CheckKoukaType(null, 7) == false))) {
                    continue;
                }
                if (((koukatype == 5) 
                            && (skill.CheckKoukaType(null, 8) == false))) {
                    continue;
                }
                if (((koukatype == 6) 
                            && (skill.CheckKoukaType(null, 9) == false))) {
                    continue;
                }

                if (((select == null) 
                            || (select.GetSkillData().iryoku_ > skill.iryoku_))) {
                    select = item;
                }
            }
            return select;
        }
        
        /// <summary>
        /// Starts the quest. It bumps the map counter in save slot 36, wrapping to 0 at
        /// int.MaxValue, and adds the first map with it. It then runs StartBattle for that first
        /// map, puts the local player and pets on it, and stores the player position in slots 4 and
        /// 5.
        /// </summary>
        public virtual void Init(java.util.Vector friends) {
            bririlin.unity.util.Log.Info("###### Init");
            apdat_.save_.ints[36] = (bririlin.unity.util.SecureInt)((((int)(apdat_.save_.ints[36])) + 1) % int.MaxValue);
            Map start_map = apdat_.scene_.AddMap(apdat_.battle_.GetFirstMapData(), data_, ((int)(apdat_.save_.ints[36])));
            StartBattle(start_map, true, friends, false);
            java.util.Vector<MapChip> pos = start_map.GetStartPos();
            MapChip pPos = pos.FirstElement();
            Human myHuman = apdat_.GetMyHuman();
            myHuman.SetMap(start_map, true);
            for (int i = 0; (i < myHuman.pets_.Size()); i = (i + 1)) {
                Human pet = myHuman.pets_.ElementAt(i);
                pet.SetMap(start_map, true);
                pet.ChangeState(1, false);
            }
            apdat_.save_.ints[4] = (bririlin.unity.util.SecureInt)(((int)(myHuman.x_)));
            apdat_.save_.ints[5] = (bririlin.unity.util.SecureInt)(((int)(myHuman.y_)));
        }
    }
}
