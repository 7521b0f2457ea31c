/*
 * Restores a Human from a binary stream and then links it to live objects, and also handles job
 * and pet leveling, personality percentages, smoothed draw positions, fresh initialization, a
 * shallow clone and the script loop. Deserialize reads every field in one fixed order and parks
 * cross-references (maps, building, other humans, pets) as integer ids or indices in the
 * deserialize* fields. Deserialize2 must run afterwards, once the scene's map list and
 * apdat_.humans_ are filled, to turn those numbers into object references. The job and pet level
 * methods share one lookup over apdat_.levelUpData_, and the add-experience loops carry overflow
 * across level-ups. RecordPosition fills a ring buffer that GetDrawX and GetDrawY average.
 */
using System;
using java.io;
using java.util;
using bririlin.unity;
using bririlin.unity.util;
using data;
using main;
using system.friend;

using Stream = java.io.InputStream;

namespace game{
	
	public partial class Human{
		
		/// <summary>
		/// The read order must match the writer field for field, because one extra or missing read
		/// shifts every later value. Lists are prefixed by a byte count. The value -1 marks an
		/// absent reference.
		/// </summary>
		public void Deserialize(Stream stream)
		{
			// apdat_ is fetched lazily because every table lookup below depends on it.
			if(apdat_ == null) apdat_ = AppData.GetInstance();
			id_ = StreamUtil.ReadInt(stream);
			characterIndex_ = StreamUtil.ReadShort(stream);
			type_ = StreamUtil.ReadByte(stream);
			name_ = StreamUtil.ReadString(stream);
			eye_ = StreamUtil.ReadShort(stream);
			x_ = StreamUtil.ReadFloat(stream);
			y_ = StreamUtil.ReadFloat(stream);
			z_ = StreamUtil.ReadFloat(stream);
			vx_ = StreamUtil.ReadFloat(stream);
			vy_ = StreamUtil.ReadFloat(stream);
			dir_ = StreamUtil.ReadByte(stream);
			frame_ = StreamUtil.ReadInt(stream);
			flag_ = StreamUtil.ReadInt(stream);
			// Map and building references are kept as raw numbers here because Deserialize2
			// resolves them once the Map objects exist.
			deserializeMap_		= StreamUtil.ReadInt(stream);
			deserializeMapHome_	= StreamUtil.ReadInt(stream);
			deserializeVisit_	= StreamUtil.ReadShort(stream);
			visitTime_ = StreamUtil.ReadShort(stream);
			
			// Layout is a byte giving the number of arrays, then for each array a byte length
			// followed by that many shorts. For example, count 2, then 1 and short 7, then 2 and
			// shorts 3 and 4, gives [[7],[3,4]].
			int n = StreamUtil.ReadByte(stream);
			battleParams_ = new Vector<int[]>();
			for(int i = 0 ; i < n ; i ++){
				int num = StreamUtil.ReadByte(stream);
				int[] array = new int[num];
				for(int j = 0 ; j < num ; j ++){
					array[j] = StreamUtil.ReadShort(stream);
				}
				battleParams_.AddElement(array);
			}
			state_ = StreamUtil.ReadByte(stream);
			queueModelId_ = StreamUtil.ReadShort(stream);
			queueType_		= StreamUtil.ReadByte(stream);
			queueXi_		= StreamUtil.ReadByte(stream);
			queueYi_		= StreamUtil.ReadByte(stream);
			queueDirection_	= StreamUtil.ReadByte(stream);
			queueIndex_		= StreamUtil.ReadByte(stream);
			queueVisitPos_	= StreamUtil.ReadByte(stream);
			
			// AppData reads the script block itself, so it consumes its own share of the stream
			// before the next field.
			script_ = (Vector)apdat_.DeserializeScripts(stream);
			searchCount_ = StreamUtil.ReadShort(stream);
			searchLimit_ = StreamUtil.ReadShort(stream);
			
			n = StreamUtil.ReadByte(stream);
			effects_ = new Vector();
			for(int i = 0 ; i < n ; i ++){
				int num = StreamUtil.ReadByte(stream);
				int[] array = new int[num];
				for(int j = 0 ; j < num ; j ++){
					array[j] = StreamUtil.ReadShort(stream);
				}
				effects_.AddElement(array);
			}
			seed_ = StreamUtil.ReadInt(stream);
			satisfaction_ = StreamUtil.ReadShort(stream);
			satisfactionNum_ = StreamUtil.ReadShort(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			deserializeTarget_		= StreamUtil.ReadShort(stream);
			deserializeOwner_		= StreamUtil.ReadShort(stream);
			
			job_ = StreamUtil.ReadShort(stream);
			jobSub_ = StreamUtil.ReadShort(stream);
			// One byte count sizes all three job arrays. Each job then stores level, exp and skill
			// point interleaved.
			n = StreamUtil.ReadByte(stream);
			jobLevel_ = new SecureInt[n];
			jobExp_ = new SecureInt[n];
			jobSkillPoint_ = new SecureInt[n];
			for(int i = 0 ; i < jobLevel_.Length ; i ++){
				jobLevel_[i] = StreamUtil.ReadInt(stream);
				jobExp_[i] = StreamUtil.ReadInt(stream);
				jobSkillPoint_[i] = StreamUtil.ReadInt(stream);
			}
			petRank_ = StreamUtil.ReadInt(stream);
			petLevel_ = StreamUtil.ReadInt(stream);
			petExp_ = StreamUtil.ReadInt(stream);
			n = StreamUtil.ReadByte(stream);
			skill_ = new Vector<SkillData>();
			for(int i = 0 ; i < n ; i ++){
				// Skill ids are read as ints and looked up in apdat_.skillData_, so the list holds
				// the shared table entries rather than copies.
				int id = StreamUtil.ReadInt(stream);
				skill_.AddElement(apdat_.skillData_[id]);
			}
			n = StreamUtil.ReadShort(stream);
			skillInfo_ = new Vector<SkillInfo>();
			for(int i = 0 ; i < n ; i ++){
				SkillInfo info = new SkillInfo();
				info.Deserialize(stream);
				skillInfo_.AddElement(info);
			}
			// Each slot carries a presence byte, where 0 means an empty slot and anything else
			// means a serialized ShortcutCommand follows. n is reused inside the loops, but the
			// loop bounds use the array lengths, so the reassignment is harmless.
			n = StreamUtil.ReadByte(stream);
			shortcut_ = new ShortcutCommand[n][];
			for(int i = 0 ; i < shortcut_.Length ; i ++){
				n = StreamUtil.ReadByte(stream);
				shortcut_[i] = new ShortcutCommand[n];
				for(int j = 0 ; j < shortcut_[i].Length ; j ++){
					n = StreamUtil.ReadByte(stream);
					if(n == 0){
						shortcut_[i][j] = null;
					}else{
						shortcut_[i][j] = new ShortcutCommand();
						shortcut_[i][j].Deserialize(stream);
					}
				}
			}
			n = StreamUtil.ReadByte(stream);
			battleParamBonus_ = new Vector<int[]>();
			for(int i = 0 ; i < n ; i ++){
				int num = StreamUtil.ReadByte(stream);
				int[] array = new int[num];
				for(int j = 0 ; j < num ; j ++){
					array[j] = StreamUtil.ReadShort(stream);
				}
				battleParamBonus_.AddElement(array);
			}
			n = StreamUtil.ReadByte(stream);
			seikaku_ = new TokutyouData[n];
			for(int i = 0 ; i < n ; i ++){
				int id = StreamUtil.ReadShort(stream);
				seikaku_[i] = apdat_.tokutyouData_[id];
			}
			seikakuX_ = StreamUtil.ReadInt(stream);
			seikakuY_ = StreamUtil.ReadInt(stream);
			visitWait_ = StreamUtil.ReadInt(stream);
			
			// For each appearance part, -1 leaves the field as it was instead of setting it to
			// null.
			int index = StreamUtil.ReadShort(stream);
			if(index != -1){
				body_ = apdat_.bodyData_[index];
			}
			index = StreamUtil.ReadShort(stream);
			if(index != -1){
				head_ = apdat_.headData_[index];
			}
			index = StreamUtil.ReadShort(stream);
			if(index != -1){
				hair_ = apdat_.hairData_[index];
			}
			index = StreamUtil.ReadShort(stream);
			if(index != -1){
				boushi_ = apdat_.boushiData_[index];
			}
			index = StreamUtil.ReadShort(stream);
			if(index != -1){
				shippo_ = apdat_.shippoData_[index];
			}
			
			// The state byte selects the equipment source. 0 means the indices point into the
			// shared apdat_.equips_ list. Otherwise a new Equip is built from the equipData_
			// template with -1 as its second argument.
			int state = StreamUtil.ReadByte(stream);
			if(state == 0){
				index = StreamUtil.ReadShort(stream);
				if(index != -1){
					buki_ = apdat_.equips_.ElementAt(index);
				}
				index = StreamUtil.ReadShort(stream);
				if(index != -1){
					tate_ = apdat_.equips_.ElementAt(index);
				}
			}else{
				index = StreamUtil.ReadShort(stream);
				if(index != -1){
					buki_ = new Equip(apdat_.equipData_[index], -1);
				}
				index = StreamUtil.ReadShort(stream);
				if(index != -1){
					tate_ = new Equip(apdat_.equipData_[index], -1);
				}
			}
			
			// Pet indices wait in deserializePets_ until Deserialize2 maps them to Humans. pets_
			// starts empty here.
			n = StreamUtil.ReadByte(stream);
			if(n >= 0){
				pets_ = new Vector<Human>();
				deserializePets_ = new int[n];
				for(int i = 0 ; i < n ; i ++){
					deserializePets_[i] = StreamUtil.ReadShort(stream);
				}
			}
			
			offsetIndex_ = StreamUtil.ReadInt(stream);
			hp_ = StreamUtil.ReadInt(stream);
			sp_ = StreamUtil.ReadInt(stream);
			
			hpBonus_ = StreamUtil.ReadInt(stream);
			deserializeKougekiTarget_		= StreamUtil.ReadShort(stream);
			kougeki_target_seize_ = StreamUtil.ReadBoolean(stream);
			kougeki_pos_index_ = StreamUtil.ReadShort(stream);
			kougekiWait_ = StreamUtil.ReadShort(stream);
			index = StreamUtil.ReadShort(stream);
			if(index != -1){
				useSkill_ = apdat_.skillData_[index];
			}
			oldHp_ = StreamUtil.ReadInt(stream);
			hpEffFrame_ = StreamUtil.ReadInt(stream);
			oldSp_ = StreamUtil.ReadInt(stream);
			spEffFrame_ = StreamUtil.ReadInt(stream);
			damageEffFrame_ = StreamUtil.ReadInt(stream);
			damageDir_ = StreamUtil.ReadInt(stream);
			attackUniqueIdOld_ = StreamUtil.ReadInt(stream);
			attackUniqueId_ = StreamUtil.ReadInt(stream);
			attackUniqueIdSeed_ = StreamUtil.ReadInt(stream);

			// A friend id of -1 means the human is not backed by a friend. Otherwise the friend
			// entry comes from the MyFriend singleton.
			long friendId = StreamUtil.ReadLong(stream);
			if(friendId != -1){
				friend_ = MyFriend.GetInstance().GetFriend(friendId);
			}
			onlineFriendId_ = StreamUtil.ReadLong(stream);

			stamina_ = StreamUtil.ReadInt(stream);
			staminaSecond_ = StreamUtil.ReadInt(stream);
		}
		
		/// <summary>
		/// Every Human must already be deserialized before this runs, because target, owner,
		/// attack-target and pet indices point into apdat_.humans_. map_ is matched by id with a
		/// linear scan of the scene's maps and stays null if no map matches.
		/// </summary>
		public void Deserialize2()
		{
			map_ = null;
			if(deserializeMap_ != -1){
				Vector<Map> v = apdat_.scene_.GetMapList();
				for(int p = 0 ; p < v.Size() ; p ++){
					Map map = v.ElementAt(p);
					if(map.id_ == deserializeMap_){
						map_ = map;
						break;
					}
				}
			}
			
			// The home map is resolved by the same id scan.
			if(deserializeMapHome_ != -1){
				Vector<Map> v = apdat_.scene_.GetMapList();
				for(int p = 0 ; p < v.Size() ; p ++){
					Map map = v.ElementAt(p);
					if(map.id_ == deserializeMapHome_){
						mapHome_ = map;
						break;
					}
				}
			}
			
			
			visit_ = null;
			// The building index refers to map_.buildings_, so map_ must have resolved for this
			// lookup to work.
			if(deserializeVisit_ != -1){
				visit_ = map_.buildings_.ElementAt(deserializeVisit_);
			}
			
			target_ = null;
			if(deserializeTarget_ != -1){
				target_ = apdat_.humans_.ElementAt(deserializeTarget_);
			}
			
			owner_ = null;
			if(deserializeOwner_ != -1){
				owner_ = apdat_.humans_.ElementAt(deserializeOwner_);
			}
			
			kougeki_target_ = null;
			if(deserializeKougekiTarget_ != -1){
				kougeki_target_ = apdat_.humans_.ElementAt(deserializeKougekiTarget_);
			}
			
			// pets_ is rebuilt from scratch, so calling this again does not duplicate entries.
			if(deserializePets_ != null){
				pets_ = new Vector<Human>();
				for(int i = 0 ; i < deserializePets_.Length ; i ++){
					pets_.AddElement(apdat_.humans_.ElementAt(deserializePets_[i]));
				}
			}
		}
		
		public JobData GetJobData()
		{
			if(job_ == -1) return null;
			return apdat_.jobData_[job_];
		}
		
		public JobData GetJobSubData()
		{
			if(jobSub_ == -1) return null;
			return apdat_.jobData_[jobSub_];
		}
		
		/// <summary>
		/// For a friend-backed human, an online friend reports its own main job level. An offline
		/// friend is clamped between 1 and the player's main job level. For example, friend level
		/// 30 with player level 12 gives 12.
		/// </summary>
		public int GetJobLevel()
		{
			if(job_ == -1) return 0;
			if(friend_ != null){
				if(onlineFriendId_ != -1){
					return (int)friend_.job0_level_;
				}else{
					return AppData.Clamp((int)friend_.job0_level_, 1, apdat_.GetMyHuman().GetJobLevel());
				}
			}
			return GetJobLevel(job_);
		}

		/// <summary>
		/// lv falls back to 1 when the player's sub-job level is 0, so an offline friend's sub
		/// level then clamps to exactly 1.
		/// </summary>
		public int GetJobSubLevel()
		{
			if(jobSub_ == -1) return 0;
			if(friend_ != null){
				if(onlineFriendId_ != -1){
					return (int)friend_.job1_level_;
				}else{
					int lv = 1;
					if(apdat_.GetMyHuman().GetJobSubLevel() > 0){
						lv = apdat_.GetMyHuman().GetJobSubLevel();
					}
					return AppData.Clamp((int)friend_.job1_level_, 1, lv);
				}
			}
			return GetJobLevel(jobSub_);
		}

		public int GetJobLevel(JobData job)
		{
			return GetJobLevel(job.id_);
		}

		/// <summary>
		/// Job ids past the array end give 0. Humans of any type other than 0 get zero-length
		/// arrays in Init, so they report 0 for every job.
		/// </summary>
		public int GetJobLevel(int jobid)
		{
			if(jobid >= jobLevel_.Length) return 0;
			return jobLevel_[jobid];
		}

		// ペットのレベルを返します
		public int GetPetLevel()
		{
			return petLevel_;
		}

		// ペットの経験値を返します
		public int GetPetExp()
		{
			return petExp_;
		}

		// ペットの次のレベルまでの残り経験値を返します
		public int GetPetExpAto()
		{
			return GetPetExpAto(petLevel_);
		}

		// 引数のレベルの次のレベルへの残り経験値を返します
		public int GetPetExpAto(int level)
		{
			// The result can be negative or odd when GetPetNextExp returns -1 at max level.
			return GetPetNextExp(level) - petExp_;
		}

		// ペットの次のレベルに必要な経験値を返します
		public int GetPetNextExp()
		{
			return GetPetNextExp(petLevel_);
		}

		// 引数で指定されたレベルに必要な経験値を返します
		public int GetPetNextExp(int level)
		{
			// Returns -1 when level + 1 exceeds the cap. Otherwise it takes exp_ from the
			// levelUpData_ row in the character's lvTableIndex_ group whose level_ equals the
			// current pet level. It returns -1 if no row matches.
			Character ch = GetCharacter();
			int nextLv = level + 1;
			if(nextLv > GetPetLevelMax()){
				return -1;
			}
			for(int i = 0 ; i < apdat_.levelUpData_.Length ; i ++){
				if(apdat_.levelUpData_[i] == null) continue;
				if(apdat_.levelUpData_[i].group_ != ch.lvTableIndex_) continue;

				if(apdat_.levelUpData_[i].level_ == GetPetLevel()){
					return apdat_.levelUpData_[i].exp_;
				}
			}
			return -1;
		}

		// ペットの経験値を加算します
		// 最大レベルの場合は動作しません
		public void AddPetExp(int exp)
		{
			// 最大レベルで無い場合は動作させる
			while (exp > 0 && GetPetLevel() < GetPetLevelMax()) {
				// Overflow carries into the next level. For example, petExp_ 40 with a threshold
				// of 100 and an add of 150 gives inc 60, a level-up, 90 left and petExp_ 0. The
				// loop then continues against the next threshold. Any experience left at max level
				// is dropped.
				int nextValue = GetPetNextExp(GetPetLevel());
				int inc = nextValue - petExp_;

				// 上限を超えなければ経験値を足すだけ
				if(exp >= inc) {
					// 超える場合はレベルＵＰ
					AddPetLv(1);
					exp -= inc;
					petExp_ = 0;

				} else {
					// 超えない
					petExp_ += exp;
					exp = 0;
				}
			}
		}

		// ペットの最大レベルを返します
		public int GetPetLevelMax()
		{
			return Character.GetLevelMax();
		}

		public int AddPetLv(int add)
		{
			// The level is clamped to the range 0 to the max, so large or negative adds cannot
			// leave it.
			petLevel_ = AppData.Clamp(GetPetLevel() + add, 0, GetPetLevelMax());
			return petLevel_;
		}

		public int GetExp(JobData job)
		{
			return jobExp_[job.id_];
		}
		
		public int GetExpAto(JobData job)
		{
			return GetExpAto(job, GetJobLevel(job));
		}
		
		public int GetExpAto(JobData job, int level)
		{
			return GetNextExp(job, level) - GetExp(job);
		}
		
		public int GetNextExp(JobData job)
		{
			return GetNextExp(job, GetJobLevel(job));
		}
		
		/// <summary>
		/// Searches levelUpData_ rows in the job's lvTableIndex_ group for the row whose level_ is
		/// level. It returns -1 at the max level or when no row is found.
		/// </summary>
		public int GetNextExp(JobData job, int level)
		{
			int nextLv = level + 1;
			if(nextLv > JobData.GetLevelMax()) return -1;
			for(int i = 0 ; i < apdat_.levelUpData_.Length ; i ++){
				if(apdat_.levelUpData_[i] == null) continue;
				if(apdat_.levelUpData_[i].group_ != job.lvTableIndex_) continue;
				
				if(apdat_.levelUpData_[i].level_ == level){
					return apdat_.levelUpData_[i].exp_;
				}
			}
			return -1;
		}
		
		public void AddExp(JobData job, int exp)
		{
			// This uses the same carry logic as AddPetExp. Experience resets to 0 on each
			// level-up, and the remainder feeds the next threshold.
			while(exp > 0 && GetJobLevel(job) < JobData.GetLevelMax()){
				int nextValue = GetNextExp(job);
				int inc = nextValue - jobExp_[job.id_];
				if(exp >= inc){
					AddLv(job, 1);
					exp -= inc;
					jobExp_[job.id_] = 0;
				}else{
					jobExp_[job.id_] += exp;
					exp = 0;
				}
			}
		}
		public int AddLv(JobData job, int add)
		{
			// The skill points grow by the full add even when the level clamp below absorbs part
			// of it at the cap.
			jobSkillPoint_[job.id_] += add;
			jobLevel_[job.id_] = AppData.Clamp(jobLevel_[job.id_] + add, 0, JobData.GetLevelMax());
			return jobLevel_[job.id_];
		}
		
		//-----------------------------------------------------
		// スキルポイント
		public int GetSkillPoint(JobData job)
		{
			return jobSkillPoint_[job.id_];
		}
		
		public int AddSkillPoint(JobData job, int add)
		{
			return jobSkillPoint_[job.id_] += add;
		}
		public int  SubSkillPoint(JobData job , int sub){
			// Skill points are floored at 0, so over-subtracting leaves 0 rather than a negative
			// value.
			jobSkillPoint_[job.id_] = AppData.ClampMin(jobSkillPoint_[job.id_] - sub , 0);
			return jobSkillPoint_[job.id_];
		}
		
		//////////////////////////////////////////////////////////////
		// 戦闘
		public void InitBattle()
		{
			// HP and SP refill to GetParam indices 0 and 1, and per-battle buffs and effect timers
			// are cleared.
			hp_ = GetParam(0, true);
			sp_ = GetParam(1, true);

			kougeki_target_ = null;
			hpEffFrame_ = 0;
			spEffFrame_ = 0;
			battleParams_.RemoveAllElements();

			battleParamBonus_.RemoveAllElements();
			koukaTypeFlag_ = 0;
			touchPressedCount_ = 0;
			// The first attack wait is randomized within the attack-speed frame count, so the
			// start timing varies per unit.
			kougekiWait_ = AppData.Random(GetKougekiSpeedFrame());
			forceQuestHumanStateCommandBytes_ = false;
		}
		
		/// <summary>
		/// Builds four weights (hp, mp, atk, def) from how far the personality point
		/// seikakuX_/seikakuY_ lies from each of four positions, each floored at 0. These weights
		/// become integer percentages. For example, at (0,0) all four weights equal len +
		/// SEIAKAKU_MIN, giving 25 each.
		/// </summary>
		public int GetSeikakuPercent(int index)
		{
			int pcount = 0;
			int ax = seikakuX_ < 0 ? -seikakuX_ : seikakuX_;
			int ay = seikakuY_ < 0 ? -seikakuY_ : seikakuY_;

			const int len = SEIAKAKU_LEN;
			int hp = AppData.ClampMin(len - (ax + (-SEIAKAKU_MIN + seikakuY_)), 0);
			int mp = AppData.ClampMin(len - ((-SEIAKAKU_MIN - seikakuX_) + ay), 0);
			int atk = AppData.ClampMin(len - (ax + (-SEIAKAKU_MIN - seikakuY_)), 0);
			int def = AppData.ClampMin(len - ((-SEIAKAKU_MIN + seikakuX_) + ay), 0);
			
			if(hp > 0) pcount += hp;
			if(mp > 0) pcount += mp;
			if(atk > 0) pcount += atk;
			if(def > 0) pcount += def;
			
			int php = 100 * hp / pcount;
			int pmp = 100 * mp / pcount;
			int patk = 100 * atk / pcount;
			int pdef = 100 * def / pcount;
			
			// Integer division can lose up to 3 points, and the remainder goes to the largest
			// share, with ties kept by the earliest. For example, weights 1,1,1,0 give 33,33,33,0,
			// which becomes 34,33,33,0.
			if(php + pmp + patk + pdef != 100){
				int add = 100 - (php + pmp + patk + pdef);
				int maxi = 0;
				int maxv = php;
				for(int i = 1 ; i < 4 ; i ++){
					if(i == 1 && maxv < pmp){
						maxi = i;
						maxv = pmp;
					}
					if(i == 2 && maxv < patk){
						maxi = i;
						maxv = patk;
					}
					if(i == 3 && maxv < pdef){
						maxi = i;
						maxv = pdef;
					}
				}
				if(maxi == 0){
					php += add;
				}
				if(maxi == 1){
					pmp += add;
				}
				if(maxi == 2){
					patk += add;
				}
				if(maxi == 3){
					pdef += add;
				}
			}
			
			// index 0 to 3 selects hp, mp, atk or def. Any other index returns 0.
			int ret = 0;
			if(index == 0){
				ret = php;
			}
			if(index == 1){
				ret = pmp;
			}
			if(index == 2){
				ret = patk;
			}
			if(index == 3){
				ret = pdef;
			}
			ret = AppData.Clamp(ret, 0, 100);
			
			return ret;
		}

		public void RecordPosition()
		{
			// positionIndex_ is the next slot to write. positionListNum_ counts the filled slots
			// and saturates at capacity.
			positionList_[positionIndex_][0] = x_;
			positionList_[positionIndex_][1] = y_;
			positionListNum_ ++;
			if (positionListNum_ > positionList_.Length) {
				positionListNum_ = positionList_.Length;
			}
			positionIndex_ = (positionIndex_ + 1) % positionList_.Length;
		}

		public int GetDrawX()
		{
			float px = 0;
			// Walks backward from the newest sample. Adding positionList_.Length keeps the modulo
			// operand non-negative.
			for (int i = 0; i < positionListNum_; i ++) {
				px += positionList_[(positionIndex_ + positionList_.Length - i - 1) % positionList_.Length][0];
			}
			if (positionListNum_ > 0) {
				px /= positionListNum_;
			}

			float dx = px - x_;
			// If the average strays more than 5 from the true x_, it snaps to x_, so a jump in
			// position is not smeared.
			if (dx < -5 || 5 < dx) {
				px = x_;
			}

			// Rounds half away from zero. For example, 3.6 becomes 4 and -3.6 becomes -4, whereas
			// the plain cast would give 3 and -3.
			dx = px - (int)px;
			if (0.5f <= dx)	{px ++;}
			if (dx <= -0.5f){px --;}

			return (int)px;
		}
		public int GetDrawY()
		{
			float py = 0;
			for (int i = 0; i < positionListNum_; i ++) {
				py += positionList_[(positionIndex_ + positionList_.Length - i - 1) % positionList_.Length][1];
			}
			if (positionListNum_ > 0) {
				py /= positionListNum_;
			}

			// The raw y_ samples are compared with y_ - z_, so the height z_ lifts the reference
			// point used for snapping.
			float dy = py - (y_ - z_);
			if (dy < -5 || 5 < dy) {
				py = y_ - z_;
			}
			
			dy = py - (int)py;

			if (0.5f <= dy){py ++;}
			if (dy <= -0.5f){py --;}

			return (int)py;
		}
		
		//////////////////////////////////////////////////////////////
		// 初期化
		internal void Init(int type, int charaIndex)
		{
			// The id is taken from a counter stored in the save ints. The counter then advances
			// until it reaches a value no existing human holds, so the next Init also gets a free
			// id. The modulo wraps int.MaxValue - 1 + 1 back to 0 instead of letting it go
			// negative.
			if(apdat_.save_ != null){
				id_ = apdat_.save_.ints[SCR_FLAG_OFF];
				while(true){
					apdat_.save_.ints[SCR_FLAG_OFF] = (apdat_.save_.ints[SCR_FLAG_OFF] + 1) % int.MaxValue;
					bool ok = true;
					for(int i = 0 ; i < apdat_.humans_.Size() &&  ok ; i ++){
						Human human = apdat_.humans_.ElementAt(i);
						if(human.id_ == apdat_.save_.ints[SCR_FLAG_OFF]){
							ok = false;
							break;
						}
					}
					if(ok) break;
				}
			}
			
			characterIndex_ = charaIndex;
			type_ = type;
			Character chara = apdat_.characters_[characterIndex_];
			name_ = chara.name_;
			eye_ = -1;
			fukidashiNo_ = -1;
			overwriteSeb_ = -1;
			
			dir_ = 2;
			
			insertScriptIndex_ = -1;
			
			ClearQueue();
			ChangeState(3, false);
			
			script_ = new Vector();
			effects_ = new Vector();
			battleParams_ = new Vector<int[]>();


			petLevel_ = 1;
			petExp_ = 0;
			int rndjob = AppData.Random(apdat_.jobData_.Length);
			job_ = rndjob;
			jobSub_ = -1;
			petRank_ = 1;
			
			// Types 2 and 3 get no job, four personality slots defaulting to table entry 0 (only
			// the first can come from the character's fixed list), and a start at (0,
			// SEIAKAKU_MIN). Other types get one slot at the origin.
			if(type_ == 2 || type_ == 3){
				job_ = -1;
				seikaku_ = new TokutyouData[4];
				for(int i = 0 ; i < seikaku_.Length ; i ++){
					seikaku_[i] = apdat_.tokutyouData_[0];
					if(i == 0 && i < chara.koteiSeikaku_.Length && chara.koteiSeikaku_[i] != -1){
						seikaku_[i] = apdat_.tokutyouData_[chara.koteiSeikaku_[i]];
					}
				}
				seikakuX_ = 0;
				seikakuY_ = (int)SEIAKAKU_MIN;
			}else{
				seikaku_ = new TokutyouData[1];
				seikaku_[0] = apdat_.tokutyouData_[0];
				seikakuX_ = 0;
				seikakuY_ = 0;
			}

			shortcut_ = new ShortcutCommand[0][];

			// Only type 0 gets per-job arrays, with every job starting at level 1, exp 0 and one
			// skill point.
			if(type_ == 0){
				jobLevel_ = new SecureInt[apdat_.jobData_.Length];
				jobExp_ = new SecureInt[apdat_.jobData_.Length];
				jobSkillPoint_ = new SecureInt[apdat_.jobData_.Length];
				
				for(int i = 0 ; i < jobLevel_.Length ; i ++){
					jobLevel_[i] = 1;
					jobExp_[i] = 0;
					jobSkillPoint_[i] = 1;
				}
			}else{
				jobLevel_ = new SecureInt[0];
				jobExp_ = new SecureInt[0];
				jobSkillPoint_ = new SecureInt[0];
			}
			skill_ = new Vector<SkillData>();
			if(type_ == 2 || type_ == 3){
				for(int i = 0 ; i < chara.skill_.Length ; i ++){
					// Each row of chara.skill_ holds the skill id at index 1.
					skill_.AddElement(apdat_.skillData_[chara.skill_[i][1]]);
				}
			}
			skillInfo_ = new Vector<SkillInfo>();
			
			battleParamBonus_ = new Vector<int[]>();

			head_ = null;
			shippo_ = null;
			// A character of type 0 gets a random body (one of the first four), hair and hat, and
			// any field not -1 on the character overrides the random pick. Head and tail follow
			// the chosen body unless overridden.
			if(chara.type_ == 0){
				body_ = apdat_.bodyData_[AppData.Random(4)];
				if(chara.body_ != -1){
					body_ = apdat_.bodyData_[chara.body_];
				}
				hair_ = apdat_.hairData_[AppData.Random(4)];
				if(chara.hair_ != -1){
					hair_ = apdat_.hairData_[chara.hair_];
				}
				boushi_ = apdat_.boushiData_[AppData.Random(3)];
				if(chara.boushi_ != -1){
					boushi_ = apdat_.boushiData_[chara.boushi_];
				}
				
				head_ = body_.GetHeadData();
				if(chara.head_ != -1){
					head_ = apdat_.headData_[chara.head_];
				}
				shippo_ = body_.GetShippoData();
				if(chara.shippo_ != -1){
					shippo_ = apdat_.shippoData_[chara.shippo_];
				}
			}
			
			// For type 0 the weapon and shield are not cleared here, so they keep any earlier
			// value when the character defines none.
			if(type_ != 0){
				buki_ = null;
				tate_ = null;
			}else{
				pets_ = new Vector<Human>();
			}
			
			if(chara.buki_ != -1){
				if(chara.Check(2048)
				&& apdat_.battle_ != null && chara.job_ != -1){
					EquipData ed = apdat_.battle_.data_.GetQuestHyouziOtakaraSoubi(apdat_.jobData_[chara.job_], 0);
					buki_ = new Equip(apdat_.equipData_[chara.buki_], chara.zokusei_);
				}
				if(buki_ == null){
					buki_ = new Equip(apdat_.equipData_[chara.buki_], chara.zokusei_);
				}
			}
			if(chara.tate_ != -1){
				if(chara.Check(2048)
				&& apdat_.battle_ != null && chara.job_ != -1){
					EquipData ed = apdat_.battle_.data_.GetQuestHyouziOtakaraSoubi(null, 0);
					tate_ = new Equip(apdat_.equipData_[chara.tate_], chara.zokusei_);
				}
				if(tate_ == null){
					tate_ = new Equip(apdat_.equipData_[chara.tate_], chara.zokusei_);
				}
			}
			
			// Stamina starts full, with its seconds counter at zero.
			stamina_ = apdat_.GetStaminaMax();
			staminaSecond_ = 0;
			
			new_ = true;
			searchLimit_ = 3;
		}
		
		//////////////////////////////////////////////////////////////
		// クローン
		public Human Clone()
		{
			// Copies identity, appearance, equipment and maps by reference, so the clone shares
			// the same Equip and Map objects. Everything else is left as the constructor sets it.
			Human human = new Human(type_, characterIndex_);
			human.characterIndex_ = characterIndex_;
			human.type_ = type_;
			Character chara = apdat_.characters_[characterIndex_];
			human.eye_ = eye_;
			human.name_ = name_;
			human.body_ = body_;
			human.head_ = head_;
			human.hair_ = hair_;
			human.buki_ = buki_;
			human.tate_ = tate_;
			human.map_ = map_;
			human.mapHome_ = mapHome_;
			return human;
		}
		
		//////////////////////////////////////////////////////////////
		// スクリプト
		public void Script()
		{
			// Runs _script repeatedly while scripts remain and stops once it returns true. An
			// exception is logged with the first script's id and the loop keeps going. The finally
			// block always restores insertScriptIndex_ to -1.
			while(script_.Size() > 0){
				insertScriptIndex_ = 1;
				int[] first = GetFirstScript();
				int scrId = first[0];
				try{
					bool ret = _script();
					if(ret){
						break;
					}
				}catch(Exception e){
					Log.Info("scrId:" + scrId);
					Log.Info(e);
				}finally{
					insertScriptIndex_ = -1;
				}
			}
		}
	}
}
