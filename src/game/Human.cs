/*
 * Holds one character's state as public fields and writes it to a byte stream that is sent to a
 * server. Both constructors store the shared AppData singleton in a static field and set three
 * fields to -1 before anything else; the two-argument form then calls Init. Serialize writes the
 * fields one after another through StreamUtil in a fixed order and width, so any reader has to
 * consume them in the same sequence. Object references are written as ids, as indexes into AppData
 * lists (humans_, equips_) or into the current map's buildings_, with -1 standing for null. The
 * deserialize* fields start at the same -1.
 */
using System;
using bririlin.unity.m3d4.util3d;
using java.util;

namespace game
{
	public partial class Human {
		/// <summary>
		/// Static, so every Human shares one reference; each constructor assigns it again and
		/// Serialize fills it in if it is still null.
		/// </summary>
		static main.AppData apdat_;
		
		//=========================================================================================
		// Initialize.
		//=========================================================================================

		public Human(){
			// -1 marks "none" for these three fields, and the same resets run in both
			// constructors.
			apdat_ = main.AppData.GetInstance();
			overwriteSeb_ = -1;
			fukidashiNo_ = -1;
			this.insertScriptIndex_ = -1;
		}


		/// <summary>
		/// The same -1 resets happen before Init(type, charaIndex) runs.
		/// </summary>
		public Human(int type, int charaIndex){
			apdat_ = main.AppData.GetInstance();
			overwriteSeb_ = -1;
			fukidashiNo_ = -1;
			this.insertScriptIndex_ = -1;
			Init(type, charaIndex);
		}

		
		// サーバーへ送る用のシリアライズ
		public void Serialize(java.io.OutputStream os){
			// Serialize reads apdat_.humans_ and apdat_.equips_ later on, so the singleton is
			// fetched here if the static field is still empty.
			if(apdat_ == null){
				apdat_ = main.AppData.GetInstance();
			}
			
			// Fields are narrowed as they are written: characterIndex_ and eye_ to 16 bits, type_
			// to 8 bits, id_ kept as 32 bits. A reader has to use the same widths in the same
			// order.
			bririlin.unity.util.StreamUtil.WriteInt(os, this.id_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.characterIndex_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.type_);
			bririlin.unity.util.StreamUtil.WriteString(os, this.name_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.eye_);

			bririlin.unity.util.StreamUtil.WriteFloat(os, this.x_);
			bririlin.unity.util.StreamUtil.WriteFloat(os, this.y_);
			bririlin.unity.util.StreamUtil.WriteFloat(os, this.z_);
			bririlin.unity.util.StreamUtil.WriteFloat(os, this.vx_);
			bririlin.unity.util.StreamUtil.WriteFloat(os, this.vy_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.dir_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.frame_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.flag_);

			// map_ is dereferenced with no null check, so it must be set before Serialize is
			// called; its buildings_ list is used again for visit_.
			int id = this.map_.id_;
			bririlin.unity.util.StreamUtil.WriteInt(os, id);
			
			// mapHome_ is optional and is written as -1 when absent.
			id = -1;
			if( this.mapHome_ != null ){ 
				id = this.mapHome_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteInt(os, id);
			// visit_ is written as its position in the current map's buildings_ list, not as an
			// id, so it can only be resolved against that same list.
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.map_.buildings_.IndexOf( this.visit_ ));
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.visitTime_);

			// Each battleParams_ entry is a byte count followed by that many shorts. For example,
			// {0, 12, 3, 50} becomes byte 4 and then four shorts.
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.battleParams_.Size());
			for(int i=0; i<this.battleParams_.Size(); ++i){
				int[] bp = this.battleParams_.ElementAt(i);
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)bp.Length);
				for(int j=0; j<bp.Length; ++j){
					bririlin.unity.util.StreamUtil.WriteShort(os, (short)bp[j]);
				}
			}
			
			// state_ holds one of the STATE_* values, all of which fit in one byte.
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.state_);
			
			// queueModelId_ gets 16 bits and the other queue fields one byte each.
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.queueModelId_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.queueType_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.queueXi_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.queueYi_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.queueDirection_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.queueIndex_);
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.queueVisitPos_);
			
			// The script list format belongs to AppData.SerializeScripts.
			apdat_.SerializeScripts(os, this.script_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.searchCount_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.searchLimit_);

			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.effects_.Size());
			for(int i=0; i<this.effects_.Size(); ++i){
				// effects_ is an untyped Vector, so each element is cast to int[]; an element of
				// any other type throws InvalidCastException here.
				int[] bp = (int[])this.effects_.ElementAt(i);
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)bp.Length);
				for(int j=0; j<bp.Length; ++j){
					bririlin.unity.util.StreamUtil.WriteShort(os, (short)bp[j]);
				}
			}
			
			bririlin.unity.util.StreamUtil.WriteInt(os, this.seed_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.satisfaction_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.satisfactionNum_);
			bririlin.unity.util.StreamUtil.WriteBoolean(os, this.new_);
			
			// target_ and owner_ are written as their position in apdat_.humans_, so a reader
			// needs that list in the same order, with -1 for a null reference.
			id = -1;
			if(this.target_ != null){
				id = apdat_.humans_.IndexOf(this.target_);
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			id = -1;
			if(this.owner_ != null){
				id = apdat_.humans_.IndexOf(this.owner_);
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.job_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.jobSub_);
			// One count covers three parallel arrays: for each index the level, exp and skill
			// point are written as ints, so jobExp_ and jobSkillPoint_ must be at least as long as
			// jobLevel_.
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.jobLevel_.Length);
			for(int i = 0; i < this.jobLevel_.Length; i++){
				bririlin.unity.util.StreamUtil.WriteInt(os, (int)this.jobLevel_[i]);
				bririlin.unity.util.StreamUtil.WriteInt(os, (int)this.jobExp_[i]);
				bririlin.unity.util.StreamUtil.WriteInt(os, (int)this.jobSkillPoint_[i]);
			}
			
			// The pet values are SecureInt and are converted to int before writing.
			bririlin.unity.util.StreamUtil.WriteInt(os, (int)petRank_);
			bririlin.unity.util.StreamUtil.WriteInt(os, (int)petLevel_);
			bririlin.unity.util.StreamUtil.WriteInt(os, (int)petExp_);
			
			// Only each skill's id is written, after a one-byte count.
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.skill_.Size());
			for(int i = 0; i < skill_.Size(); i++){
				data.SkillData sd = skill_.ElementAt(i);
				bririlin.unity.util.StreamUtil.WriteInt(os, sd.id_);
			}
			
			// The skillInfo_ count is written as a short, unlike skill_'s byte count, and each
			// SkillInfo writes its own fields.
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.skillInfo_.Size());
			for(int i = 0; i < skillInfo_.Size(); i++){
				SkillInfo si = skillInfo_.ElementAt(i);
				si.Serialize(os);
			}
			
			//ショートカット
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.shortcut_.Length);
			// shortcut_ is jagged: an outer count, then each row's length, then one presence byte
			// per slot (0 for null, 1 followed by the command's own data). Two rows of three slots
			// with one filled write 2, 3, six presence bytes and one command.
			for(int i = 0; i < this.shortcut_.Length; i++){
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.shortcut_[i].Length);
				for(int j = 0; j < this.shortcut_[i].Length; j++){
					if(this.shortcut_[i][j] == null){
						bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)0);
					}else{
						bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)1);
						this.shortcut_[i][j].Serialize(os);
					}
				}
			}
			
			// battleParamBonus_
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.battleParamBonus_.Size());
			// Written with the same count-then-shorts layout as battleParams_; each entry is
			// indexed by the BATTLE_PARAM_BONUS_* constants.
			for(int i = 0; i < this.battleParamBonus_.Size (); i++){
				int[] bp = this.battleParamBonus_.ElementAt(i);
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)bp.Length);
				for(int j=0; j<bp.Length; ++j){
					bririlin.unity.util.StreamUtil.WriteShort(os, (short)bp[j]);
				}
			}
			
			//性格
			bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.seikaku_.Length);
			// Only each TokutyouData id is written, as a short, after a byte count.
			for(int i = 0; i < this.seikaku_.Length; i++){
				bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.seikaku_[i].id_);
			}
			bririlin.unity.util.StreamUtil.WriteInt(os, this.seikakuX_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.seikakuY_);
			
			bririlin.unity.util.StreamUtil.WriteInt(os, this.visitWait_);

			// 外装品チョイス
			id = -1;
			// The cosmetic choices are written as data ids in a fixed order (body, head, hair,
			// boushi, shippo), with -1 for an empty slot.
			if(this.body_ != null){
				id = this.body_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			id = -1;
			if(this.head_ != null){
				id = this.head_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			id = -1;
			if(this.hair_ != null){
				id = this.hair_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			id = -1;
			if(this.boushi_ != null){
				id = this.boushi_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			id = -1;
			if(this.shippo_ != null){
				id = this.shippo_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			
			// 装備品
			if(this.IsMyChara()){
				// Marker byte 0: for the player's own character, buki_ and tate_ are written as
				// positions in apdat_.equips_. A reader must branch on this byte.
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)0);
				
				id = -1;
				if(this.buki_ != null){
					id = apdat_.equips_.IndexOf(this.buki_);
				}
				bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
				id = -1;
				if(this.tate_ != null){
					id = apdat_.equips_.IndexOf(this.tate_);
				}
				bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			}else{
				// Marker byte 1: for any other character, the equipment definition id from
				// equipData_ is written instead of a list position.
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)1);
				
				id = -1;
				if(this.buki_ != null){
					id = this.buki_.equipData_.id_;
				}
				bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
				id = -1;
				if(this.tate_ != null){
					id = this.tate_.equipData_.id_;
				}
				bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			}
			
			// A null pets_ is written as count -1, which keeps it apart from an empty list (0).
			// Each pet is written as its position in apdat_.humans_.
			if( pets_ == null ){
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)-1);
			}else{
				bririlin.unity.util.StreamUtil.WriteByte(os, (sbyte)this.pets_.Size());
				for(int i=0; i<pets_.Size(); ++i){
					Human h = pets_.ElementAt(i);
					bririlin.unity.util.StreamUtil.WriteShort(os, (short)apdat_.humans_.IndexOf(h));
				}
			}

			bririlin.unity.util.StreamUtil.WriteInt(os, this.offsetIndex_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.hp_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.sp_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.hpBonus_);

			id = -1;
			// kougeki_target_ uses the same humans_ index convention as target_ and owner_.
			if(this.kougeki_target_ != null){
				id = apdat_.humans_.IndexOf(this.kougeki_target_);
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);
			bririlin.unity.util.StreamUtil.WriteBoolean(os, this.kougeki_target_seize_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.kougeki_pos_index_);
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)this.kougekiWait_);

			id = -1;
			// useSkill_ is written as the skill id, or -1 when no skill is set.
			if(this.useSkill_ != null){
				id = this.useSkill_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteShort(os, (short)id);

			bririlin.unity.util.StreamUtil.WriteInt(os, this.oldHp_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.hpEffFrame_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.oldSp_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.spEffFrame_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.damageEffFrame_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.damageDir_);

			bririlin.unity.util.StreamUtil.WriteInt(os, this.attackUniqueIdOld_);
			bririlin.unity.util.StreamUtil.WriteInt(os, this.attackUniqueId_);
			// The static seed is shared by all humans, so the same value is repeated in every
			// serialized Human.
			bririlin.unity.util.StreamUtil.WriteInt(os, Human.attackUniqueIdSeed_);

			// With no friend_ set, -1 is written as a long; onlineFriendId_ follows and also
			// defaults to -1.
			long lid = -1;
			if(this.friend_ != null){
				lid = this.friend_.GetFriendId();
			}
			bririlin.unity.util.StreamUtil.WriteLong(os, lid);
			bririlin.unity.util.StreamUtil.WriteLong(os, this.onlineFriendId_);

			// The stamina values are the last fields written, so a reader stops here.
			bririlin.unity.util.StreamUtil.WriteInt(os, (int)this.stamina_);
			bririlin.unity.util.StreamUtil.WriteInt(os, (int)this.staminaSecond_);
		}

		
		//=========================================================================================
		// Data.
		//=========================================================================================
		public int addParameterWait_ = -1;
		/// <summary>
		/// id_ is written as a full int, while characterIndex_ is cut to 16 bits by Serialize.
		/// </summary>
		public int id_;
		public int characterIndex_;
		/// <summary>
		/// type_ is one of the TYPE_* values and is serialized in a single byte.
		/// </summary>
		public int type_; // TYPE_RESIDENT TYPE_CUSTOMER
		public string name_;
		
		public const int TYPE_RESIDENT = 0;
		public const int TYPE_CUSTOMER = 1;
		public const int TYPE_PET = 2;
		public const int TYPE_ENEMY = 3;
		public const int TYPE_NPC = 4; // 広場の店番など

		public int eye_;
		public float x_;
		public float y_;
		public float z_;
		public float vx_;
		public float vy_;
		public int dir_;
		public int frame_;
		/// <summary>
		/// A bit set that combines FLAG_* values; for example, FLAG_THROUGH | FLAG_EXIT is 2 | 8 =
		/// 10. Test a flag with (flag_ &amp; FLAG_X) != 0.
		/// </summary>
		public int flag_;
		
		/// <summary>
		/// Each flag is a single bit, so flags combine with | and clear with &amp; ~FLAG_X without
		/// affecting the others.
		/// </summary>
		public const int FLAG_THROUGH = 1<<1;
		public const int FLAG_SLIPPERS = 1<<2;
		public const int FLAG_EXIT = 1<<3;
		public const int FLAG_NEW_RESIDENT = 1<<4; // 新入りキャラ
		public const int FLAG_DISMISSAL = 1<<5;
		public const int FLAG_FRIEND = 1<<7;
		public const int FLAG_DASH = 1<<13; // 敵が出すダッシュフラグ
		public const int FLAG_SKY = 1<<14; // 空を飛んでるっぽい状態でアニメ
		public const int FLAG_AURA = 1<<16; // オーラ描画
		public const int FLAG_ALPHA1 = 1<<17; // 薄くする
		public const int FLAG_ALPHA2 = 1<<18; // 薄くする
		public const int FLAG_NYUUJYOU = 1<<21; // 入城している(ペットに対応)
		public const int FLAG_SURECHIGAI = 1<<23; // 通り抜け判定をしないフラグ(ソーシャルスクリーンを考慮する時に使用する)
		public const int FLAG_MY_CHARA = 1<<24;
		
		/// <summary>
		/// map_ must be non-null for Serialize, mapHome_ may be null, and visit_ is looked up in
		/// map_.buildings_.
		/// </summary>
		public Map map_;
		public Map mapHome_;
		public Building visit_;
		public bool draw_;
		
		public int visitTime_;
		
		public int addParameterType_;
		public int addParameterValue_;
		public int addParameterFrame_;
		public int addParameterFromX_;
		public int addParameterFromY_;
		public int addParameterValue2_;
		public const int PARAM_END = 0;

		/// <summary>
		/// Each entry is an int[] indexed by the BATTLEPARAMS_* positions, with the type taken from
		/// BATTLEPARAM_TYPE_*.
		/// </summary>
		public java.util.Vector<int[]> battleParams_;
		public const int BATTLEPARAMS_TYPE = 0;
		public const int BATTLEPARAMS_FRAME = 1;
		public const int BATTLEPARAMS_WAIT = 2;
		public const int BATTLEPARAMS_VALUE = 3;
		public const int BATTLEPARAM_TYPE_KAIHUKU = 0;
		public const int BATTLEPARAM_TYPE_KAIHUKU_SP = 1;
		
		public const int STATE_NORMAL = 0;
		public const int STATE_HIDE = 1;
		public const int STATE_VISIT = 2;
		public const int STATE_OUTSIDE = 3;
		public const int STATE_KYOROKYORO = 4;
		public const int STATE_WAIT = 5;
		public const int STATE_SLEEP = 6;
		public const int STATE_ODOROKU = 7;
		public const int STATE_YOROKOBU = 8;
		public const int STATE_HATAKE = 9;
		public const int STATE_HOME = 10; // 自宅に帰る
		public const int STATE_TAIRYOKU_KAIHUKU = 11; // スタンド、体力回復
		public const int STATE_TEWOHURU = 12;
		public const int STATE_KOUGEKI_MACHI = 20;
		public const int STATE_KOUGEKI = 21;
		public const int STATE_WAZA = 22; // 技発動(単体攻撃)
		public const int STATE_SHIBOU = 23;
		public const int STATE_SHIBOU_MAE = 24;
		public const int STATE_DAMAGE = 25;
		public const int STATE_KNOCK_BACK = 26;
		public const int STATE_MAHOU = 27; // 魔法技発動
		public const int STATE_SYOUKAN = 28;
		public const int STATE_SYOUKAN_MODORU = 29;
		public const int STATE_TEKI_NIGERU = 30; // 逃げる

		// 攻撃待ちの残りフレームがこれ以下になると攻撃に入れる
		public const int ATTACK_READY_POINT = 30;
		// マップのエフェクト種類(ダメージ数字: AppData.AddEffectDamage, AddEffectDamageCritical)
		public const int EFFECT_DAMAGE_DAMAGE = 8;
		public const int EFFECT_DAMAGE_ADD = 7;
		// フレンドの状態:登録済み
		public const int FRIEND_JOIN = 1;
		/// <summary>
		/// Holds one STATE_* value, and Serialize writes it as a byte.
		/// </summary>
		public int state_;
		
		public int fukidashiTime_;
		public int fukidashiTimeMax_;
		public int fukidashiNo_;
		
		/// <summary>
		/// This array is allocated as 3 by 11 through JTool.MakeArray.
		/// </summary>
		public int[][] paintInfo_ = JTool.MakeArray<int[][]>( 3, 11 );
		public int paintNum_;

		public const int DIR_UP = 0;
		public const int DIR_RIGHT = 1;
		public const int DIR_DOWN = 2;
		public const int DIR_LEFT = 3;

		/// <summary>
		/// A private 2 by 2 array allocated up front.
		/// </summary>
		private float[][] positionList_ = JTool.MakeArray<float[][]>( 2, 2 );
		private int positionIndex_;
		private int positionListNum_;
		
		public int queueModelId_;
		public int queueType_;
		public int queueXi_;
		public int queueYi_;
		public int queueDirection_;
		public int queueIndex_; // 順番
		public int queueVisitPos_;
		
		public const int QUEUETYPE_VISIT = 0; //店を訪れる
		public const int QUEUETYPE_RETURN_EXIT = 2; // 戻って退出
		public const int QUEUETYPE_KYOROKYORO = 3; // 店のモデルの周りを歩く
		public const int QUEUETYPE_THROUGH = 4;
		
		public int headCenterX_;
		public int headTopY_;
		public int headOffY_;
		
		public const int SCR_MOVE = 0;
		public const int SCR_MOVE_STEP = 1;
		public const int SCR_MOVE_ROUTE = 2;
		public const int SCR_ROTATE = 3;
		public const int SCR_STATE = 4;
		public const int SCR_REMOVE = 5;
		public const int SCR_WAIT = 6;
		public const int SCR_ANIMATION = 7;
		public const int SCR_FUKIDASHI = 8;
		public const int SCR_QUEUE = 9;
	    public const int SCR_RETURN = 10;
		public const int SCR_EVENT = 11;
		public const int SCR_FLAG = 12;
		public const int SCR_FLAG_ON = 13;
		public const int SCR_FLAG_OFF = 14;
		public const int SCR_IDLE = 16;
		public const int SCR_RETURN_EXIT = 17;
		public const int SCR_SCRIPT_BIND = 18;
		public const int SCR_ACTION = 19; 
		public const int SCR_OVERWRITE_SEB = 20; // スクリプトの代わりに本来使用されるseb
		public const int SCR_MOVE2 = 21;
		// 移動スクリプトの目的地の位置
		public const int SCRIPT_X = 1;
		public const int SCRIPT_Y = 2;

		/// <summary>
		/// Set to -1 by both constructors.
		/// </summary>
		int overwriteSeb_;
		
		/// <summary>
		/// An untyped Vector whose wire format comes from AppData.SerializeScripts;
		/// insertScriptIndex_ starts at -1 from the constructors.
		/// </summary>
		public java.util.Vector script_;
		public int insertScriptIndex_;
		
		public int searchCount_;
		public int searchLimit_;
		
		public java.util.Vector effects_;
		
		public int seed_;
		public int satisfaction_;
		public int satisfactionNum_;
		public bool new_;
		
		public Human target_;
		public Human owner_;
		
		public int job_;
		public int jobSub_;
		/// <summary>
		/// Parallel arrays that share one index, as Serialize writes them in lockstep using
		/// jobLevel_.Length.
		/// </summary>
		public bririlin.unity.util.SecureInt[] jobLevel_;
		public bririlin.unity.util.SecureInt[] jobExp_;
		public bririlin.unity.util.SecureInt[] jobSkillPoint_;
		public bririlin.unity.util.SecureInt petRank_;
		public bririlin.unity.util.SecureInt petLevel_;
		public bririlin.unity.util.SecureInt petExp_;
		
		public java.util.Vector<data.SkillData> skill_;
		public java.util.Vector<SkillInfo> skillInfo_;
		public ShortcutCommand[][] shortcut_; // ショートカットコマンド
		
		public bool questHaveMigawari_; // クエストの奥義発動分の身代わり発動情報(秘伝投与用)

		
		/// <summary>
		/// Entries are int[] indexed by the BATTLE_PARAM_BONUS_* positions and serialized like
		/// battleParams_.
		/// </summary>
		public java.util.Vector<int[]> battleParamBonus_;
		public const int BATTLE_PARAM_BONUS_SKILLID = 0;
		public const int BATTLE_PARAM_BONUS_FRAME = 1;
		public const int BATTLE_PARAM_BONUS_FROM_HUMAN = 2; // 主人側で +>0 -=0
		
		/// <summary>
		/// Derived range: LEN 50 gives HARF 25, so MIN is -25 and MAX is 25.
		/// </summary>
		public const int SEIAKAKU_LEN = 50;
		public const int SEIAKAKU_LEN_HARF = SEIAKAKU_LEN/2;
		public const int SEIAKAKU_MIN = -SEIAKAKU_LEN_HARF;
		public const int SEIAKAKU_MAX = SEIAKAKU_LEN_HARF;
		/// <summary>
		/// Serialized as ids only, with seikakuX_ and seikakuY_ following as ints.
		/// </summary>
		public data.TokutyouData[] seikaku_;
		public int seikakuX_;
		public int seikakuY_;
		public int visitWait_;
		
		// choice items
		public data.BodyData body_;
		/// <summary>
		/// Each of these five may be null, and Serialize then writes -1 for it.
		/// </summary>
		public data.HeadData head_;
		public data.HairData hair_;
		public data.BoushiData boushi_;
		public data.ShippoData shippo_;

		// equip
		public Equip buki_;
		/// <summary>
		/// The encoding of buki_ and tate_ depends on IsMyChara; see the marker byte in Serialize.
		/// </summary>
		public Equip tate_;

		// pets
		public java.util.Vector<Human> pets_;
		/// <summary>
		/// A private int array holding the pets' indexes.
		/// </summary>
		private int[] deserializePets_;
		public const int PETS_LIMIT = 2;
		
		/// <summary>
		/// These start at -1, the same value Serialize writes for an absent reference.
		/// </summary>
		public int deserializeMap_ = -1;
		public int deserializeMapHome_ = -1;
		int deserializeVisit_ = -1;
		public int offsetIndex_;
		public int hp_;
		public int sp_;
		public int hpBonus_;
		public Human kougeki_target_;
		int deserializeTarget_ = -1;
		int deserializeKougekiTarget_ = -1;
		int deserializeOwner_ = -1;

		public bool kougeki_target_seize_;
		/// <summary>
		/// -1 is the starting value of this position index and is written as a short.
		/// </summary>
		public int kougeki_pos_index_ = -1;
		public int kougekiWait_;
		public data.SkillData useSkill_;
		public int oldHp_;
		public int hpEffFrame_;
		public int oldSp_;
		public int spEffFrame_;
		public int damageEffFrame_;
		/// <summary>
		/// Starts at -1 rather than 0.
		/// </summary>
		public int damageDir_ = -1;
		public const int DAMAGE_EFFECT_FRAME = 3;
		public const int HP_EFFECT_FRAME = 16;
		public const int KOUGEKI_OFFSET_ASOBIBUN = 12; //ふたつの人影の間の距離
		public const int PET_IDOU_DISTANCE = 24;
		public const int MAX_PARAM = 999;
		public int attackUniqueIdOld_;
		public int attackUniqueId_;
		/// <summary>
		/// Static, so every Human shares one counter, and Serialize writes it with each instance.
		/// </summary>
		public static int attackUniqueIdSeed_;

		public system.friend.ui.Friend friend_;
		public bool receiveQuestFriendInfo_;
		public bririlin.unity.util.SecureInt stamina_;
		public bririlin.unity.util.SecureInt staminaSecond_;

		public byte transition_;
		public bool visibleFriend_;
		public bool requestFriendInfo_;

		public float tmpvx_,tmpvy_,tmpvxOld_,tmpvyOld_;
		public bool touched_;
		public int touchFrameCount_;
		public int touchPressedCount_;
		public const int TOUCH_FRAME_LIMIT = 6;
		public int moveAfterFrame_;
		/// <summary>
		/// Starts at -1, the same value Serialize uses for a missing friend_.
		/// </summary>
		public long onlineFriendId_ = -1;
		/// <summary>
		/// Starts at -1.
		/// </summary>
		public int sequence_ = -1; 	//同期用
		public int effectFrame_;
		public Human kougeki_shitekitta_;

		public bool hangeki_;
		public int kougekiSaretaKaisuu_;
		public int jyoutaiIjyouKaisuu_;
		public const int LIMIT_JYOUTAI_IJYOU_KAISUU = 4;
		
		/// <summary>
		/// Static, so these positions are shared by all humans rather than kept per instance.
		/// </summary>
		public static float lastX_;
		public static float lastY_;

		/// <summary>
		/// Allocated once per instance and kept in private fields.
		/// </summary>
		private Vector3D _p1 = new Vector3D(0f,0f,0f);
		private Vector3D _p2 = new Vector3D(0f,0f,0f);
		private int _state_normal_wait_frame = -1;
		private java.util.Vector<Human> _near_nakama_list_ret;
		private java.util.Vector<Human> _near_target_list_ret;
		private java.util.Vector<Human> _zenpou_target_list_ret;
		private java.util.Vector<Human> _zenin_target_list_ret;
		private int _damagePosIndex;
		public static int trace_;
		public static int trace2_;
		public static int trace3_;
		
		/// <summary>
		/// Index constants for an int array: positions 0 to 3, with P_END (4) as the length. They
		/// are instance fields, not const.
		/// </summary>
		internal int P_X = 0;
		internal int P_Y = 1;
		internal int P_MOVEDIR = 2;
		internal int P_VEHICLE = 3;
		internal int P_END = 4;

		int[] moveStart_tmp = new int[2];

		/// <summary>
		/// Start at float.MaxValue rather than zero.
		/// </summary>
		private float oldVx_ = float.MaxValue;
		private float oldVy_ = float.MaxValue;

		// サーバーへ送る用
		public int oldRecordState_;
		/// <summary>
		/// Kept separate from the live fields (state_, map_, frame_, x_, y_, dir_, hp_, sp_) so
		/// both values are available side by side.
		/// </summary>
		public int oldRecordMapId_;
		public int oldRecordFrame_;
		public float oldRecordX_;
		public float oldRecordY_;
		public int oldRecordDir_;
		public int oldRecordFukidashiNo_;
		public int oldRecordTouchFrameCount_;
		public int oldRecordHp_;
		public int oldRecordSp_;
		public int oldRecordKoukaTypeFlag_;
		public int koukaTypeFlag_;
		public byte[] sendQuestHumanStateCommandBytes;
		public int send_frame_;
		public bool forceQuestHumanStateCommandBytes_;

		public int questHumanId_ = -1; // 対応するクエストの人物ID
		
	}
}
