/*
 * Computes a character's stats and combat values, turns touch input into movement, and builds
 * network state updates for one Human. GetParam layers a stat: a job or character base, percentage
 * bonuses taken from that base, then flat weapon, shield and passive-skill amounts, and a final
 * clamp; GetHpMax and GetSpMax read their caps through it. Move keeps a direction memory and a
 * six-call repeat counter, so a held input queues a new move command on the first call and every
 * sixth call after. The two state senders compare against the oldRecord fields that RecordState
 * writes, and return null when nothing changed unless forced. SetMap places the human on a start
 * position, resets its scripts and state, and ends with RecordState, so later comparisons start
 * from the new map.
 */
namespace game {
public partial class Human {
/// <summary>
/// Builds stat p in layers: the main job's value plus a quarter of the sub-job's value, then
/// percentage bonuses scaled from that sum, then flat equipment and passive-skill additions, then a
/// clamp. For example, a main job giving 200 and a sub job giving 80 produce 200 + 80*25/100 = 220.
/// </summary>
public int GetParam(int p, int level, int sub_level, bool equip) {
        int base_param = 0;
        
        // The character's own table is used only when there is no job; it gets the pet rank and
        // whether this is a pet.
        if (GetJobData() == null) {
            base_param += GetCharacter ().GetParam(p, level, (int)this.petRank_, type_ == TYPE_PET);
        }	// ジョブ無し
        
        if (GetJobData () != null) {
            base_param += GetJobData ().GetParam (level, p);
        }	// 職設定有り
        
        if (GetJobSubData () != null) {
            // Integer math truncates the quarter, so a sub value of 81 adds 20, not 20.25.
            base_param += (GetJobSubData ().GetParam (sub_level, p) * 25 / 100);
        }	// 職設定有り
        
        // Later percentage bonuses all multiply this snapshot, not the running total, so they do
        // not compound with each other or with equipment added afterwards.
        int org_param = base_param;	// インフレ化防止

        
        // The fortune bonus applies only while a battle exists. Because && binds tighter than ||,
        // the test reads as (the player's own human and secret 2) or (any pet and secret 3).
        if (apdat_.battle_ != null) {
            if (this == apdat_.GetMyHuman () && (int)apdat_.save_.ints [main.AppData.INT_URANAI_SECRET] == 2 || type_ == TYPE_PET && (int)apdat_.save_.ints [main.AppData.INT_URANAI_SECRET] == 3) {
                // Stat indices 0 and 1 never get the fortune bonus; index 0 is the one hpBonus_
                // later scales as max HP.
                if (p != 0 && p != 1) {
                    {
                        int per = apdat_.uranaiData_ [(int)apdat_.save_.ints [main.AppData.INT_URANAI_SECRET]].GetKoukaValue ((int)apdat_.save_.ints [main.AppData.INT_URANAI_UNSEI], (int)apdat_.save_.ints [main.AppData.INT_URANAI_JOHO]);
                        // For example, org_param 220 with per 10 adds 22.
                        base_param += org_param * per / 100;
                    }
                }
            }
        } 

        // Personality traits add a percentage of org_param for pets and enemies. Traits whose
        // degree is 0 or less are skipped.
        if (type_ == TYPE_PET || type_ == TYPE_ENEMY) {
            int seikaku_sum = 0;
            for (int i = 0; i < seikaku_.Length; i++) {
                data.TokutyouData seikaku = seikaku_ [i];
                int percent = GetSeikakuPercent (i);	// 性格度
                
                if (percent <= 0) {
                    continue;
                }

                // An active trait that yields 0 or less is raised to 1, so every active trait
                // counts for at least one percent.
                int a = seikaku_ [i].GetParam (p, percent);
                if (a <= 0) {
                    a = 1;
                }
                seikaku_sum += a;
            }
            
            if (seikaku_sum > 0) {
                // For example, traits giving 3 and 0 become 3 + 1 = 4 percent, and 220 * 4 / 100
                // adds 8. A tiny base such as 10 gives 0, which is raised to 1.
                int a = org_param * seikaku_sum / 100;
                if (a <= 0) {
                    a = 1;
                }
                base_param += a;
            }
        }

        // Pets also get a flat bonus from the first trait whose bonusParam_ equals p; the break
        // stops later matching traits from adding more.
        if (type_ == TYPE_PET) {
            for (int i = 0; i < seikaku_.Length; i++) {
                data.TokutyouData seikaku = seikaku_ [i];
                if (seikaku.bonusParam_ != p) {
                    continue;
                }

                base_param += seikaku.bonusParamValue_;
                break;
            }
        }	// 性格


        // The levels default to 1 and are read only when the weapon or shield exists.
        int buki_level = 1;
        if (buki_ != null) {
            buki_level = buki_.GetLevel ();
        }
        
        int tate_level = 1;
        if (tate_ != null) {
            tate_level = tate_.GetLevel ();
        }

        // An offline friend (onlineFriendId_ == -1) is held to the player's own gear: its weapon
        // and shield levels are capped at the player's levels, or at 1 if the player has none. For
        // example, a friend weapon at level 8 with the player's at level 5 counts as level 5.
        if (friend_ != null && onlineFriendId_ == -1) {
            int buki_level_max = 1;
            if (apdat_.GetMyHuman ().buki_ != null) {
                buki_level_max = apdat_.GetMyHuman ().buki_.GetLevel ();
            }
            if (buki_ != null && buki_.GetLevel () > buki_level_max) {
                buki_level = buki_level_max;
            }
            
            // The same variable is reused to hold the shield cap.
            buki_level_max = 1;
            if (apdat_.GetMyHuman ().tate_ != null) {
                buki_level_max = apdat_.GetMyHuman ().tate_.GetLevel ();
            }
            if (tate_ != null && tate_.GetLevel () > buki_level_max) {
                tate_level = buki_level_max;
            }
        }

        if (buki_ != null) {
            base_param += buki_.GetParam(p, buki_level); 
        }	// 武器
        if (tate_ != null) {
            base_param += tate_.GetParam(p, tate_level); 
        }	// 盾
        
        // Only enabled passive skills that belong to a job, and to this human's main or sub job,
        // add to the stat.
        for(int i=0; i<skillInfo_.Size(); i++) {
            SkillInfo sk = skillInfo_.ElementAt(i);
            if(!sk.enable_) {
                continue;
            }
            if(sk.skillData_.job_ == -1) {
                continue;
            }
            if(sk.skillData_.type_ != data.SkillData.TYPE_PASSIVE) {
                continue;
            }
            if(sk.skillData_.job_ != job_ && sk.skillData_.job_ != jobSub_) {
                continue;
            }
            
            // For offline friends the skill level is limited to min(learned level, min(job level /
            // 5, bonusLevelMax_)). For example, learned 7, job level 23 (giving 4) and max 10 give
            // level 4. A skill whose job equals both job_ and jobSub_ takes the main-job branch.
            if (friend_ != null && onlineFriendId_ == -1) {
                if (sk.skillData_.job_ == job_) {
                    base_param += sk.skillData_.GetParam (p, main.AppData.ClampMax ((int)sk.level_, main.AppData.ClampMax (GetJobLevel () / 5 , sk.skillData_.bonusLevelMax_)));
                    
                } else {
                    base_param += sk.skillData_.GetParam (p, main.AppData.ClampMax ((int)sk.level_, main.AppData.ClampMax (GetJobSubLevel () / 5 , sk.skillData_.bonusLevelMax_)));
                    
                }
            } else {
                base_param += sk.skillData_.GetParam (p, (int)sk.level_); 
            }
        }

        // Non-enemies are clamped to 0..GetParamLimit(p). Enemies are not clamped, but their HP is
        // scaled by hpBonus_ as a whole percentage, so 150 turns 1000 into 1500 and a value below
        // 100 would lower it.
        if (type_ != TYPE_ENEMY) {
            base_param = main.AppData.Clamp (base_param, 0, GetParamLimit(p));
        } else {
            if (p == 0 && hpBonus_ > 0) {
                base_param = base_param * hpBonus_ / 100;	// hpの最大値増加
            }
        }

        return base_param;
    }
    
    /// <summary>
    /// Residents and pets are capped at 9999; every other type has no practical cap.
    /// </summary>
    public int GetParamLimit(int p) {
        if (type_ == TYPE_RESIDENT || type_ == TYPE_PET) {
            return 9999;
        }else {
            return int.MaxValue;
        }
    }
    
    /// <summary>
    /// Takes the attack interval from the battle and scales it by the active battle bonuses. Each
    /// bonus whose skill has effect type 11 multiplies the percentage by 1.5, and these compound:
    /// two such bonuses give 100 → 150 → 225.
    /// </summary>
    public int GetKougekiSpeedFrame() {
        int frame = 100;
        
        frame = apdat_.battle_.GetKougekiInterval (this);
        
        int percent = 100;
        for (int i = 0; i < battleParamBonus_.Size(); i++) {
            int[] bonus = battleParamBonus_.ElementAt(i);
            // Each bonus entry holds the skill id at index 0 and the id of the human who applied
            // it at index 2; the owner is passed to the type checks.
            data.SkillData skill = apdat_.skillData_ [bonus [0]];
            Human owner = apdat_.GetHuman (bonus [2]);
            
            if (skill.CheckKoukaType (owner, 10)) {
            }
            if (skill.CheckKoukaType (owner, 11)) {
                percent = percent * 150 / 100;	// 攻撃速度ダウン
            }
            if (skill.CheckKoukaType (owner, 12)) {
            }
            if (skill.CheckKoukaType (owner, SCR_FLAG_ON)) {
            }
            if (skill.CheckKoukaType (owner, SCR_FLAG_OFF)) {
            }
            
            if (skill.CheckKoukaType (owner, 15)) {
            }
            
            if (skill.CheckKoukaType (owner, 16)) {
            }
            
            if (skill.CheckKoukaType (owner, SCR_RETURN_EXIT)) {
            }
            
            if (skill.CheckKoukaType (owner, SCR_SCRIPT_BIND)) {
            }
        }

        
        // For example, an interval of 40 with one slowing bonus becomes 60. The result never drops
        // below 10 frames.
        frame = main.AppData.ClampMin (frame * percent / 100, 10);

        return frame;
    }
    
    /// <summary>
    /// Returns a knight player who intercepts an attack by this human on target, or null. Enemy
    /// targets are never guarded, and a Random(100) roll below 80 skips guarding.
    /// </summary>
    public Human IsNaitoGuard(Human target) {
        if (target.type_ == TYPE_ENEMY) {
            return null;
        }
        
        if (main.AppData.Random(100) < 80) {
            return null;
        }
        
        // Starts from the box that spans the attacker and the target.
        float x = x_ < target.x_ ? x_ : target.x_;
        float y = y_ < target.y_ ? y_ : target.y_;
        float x2 = x_ > target.x_ ? x_ : target.x_;
        float y2 = y_ > target.y_ ? y_ : target.y_;

        // The box is widened by 48 across the facing axis and by 12 along it. For example, an
        // attacker at (100,200) facing up at a target at (100,150) gives x 52..148 and y 138..212.
        if (dir_ == Human.DIR_UP || dir_ == Human.DIR_DOWN) {
            y -= 12;
            y2 += 12;

            x -= 48;
            x2 += 48;
        }
        
        if ( dir_ == Human.DIR_LEFT || dir_ == Human.DIR_RIGHT) {
            y -= 48;
            y2 += 48;

            x -= 12;
            x2 += 12;
        }
        
        float w = x2 - x;
        float h = y2 - y;
        
        // The first listed player other than the target who has job ID_3 as main or sub job and
        // stands inside the box is the guard.
        java.util.Vector<Human> playerList = apdat_.battle_.GetPlayerList(true);
        for (int i = 0; i < playerList.Size(); i++) {
            Human human = playerList.ElementAt(i);
            if (target == human) {	// 攻撃対象者は除外
                continue;
            }
            if (human.GetJobData() == null) {
                continue;
            }
            if (!data.JobData.IsJob(data.JobData.ID_3, human.GetJobData(), human.GetJobSubData())) {	// ナイトでない
                continue;
            }

            if (bririlin.unity.math.BririlinMath.CheckHitPointRect(human.x_, human.y_, x, y, w, h)) {
                bririlin.unity.util.Log.Info ("##### ガード"); 	// 攻撃対象のキャラクターが対象
                
                return human;
            }
        }

        return null;
    }

    /// <summary>
    /// Hit check on stat 4. When the attacker's value is at least the defender's, the attack always
    /// hits. Otherwise the hit chance is the ratio as a percentage, floored at 80: atk 60 against
    /// def 100 gives 60, which is raised to 80.
    /// </summary>
    public bool IsMeityuu(Human target, bool tobidougu = false){
        int atk = GetParamBattle (4); 
        int def = target.GetParamBattle (4); 
        
        int per = atk * 100 / def;
        
        if (per < 100) {
            per = main.AppData.ClampMin(per, 80);	// 80以下にならない
            bool atk_hit = main.AppData.Random (100) < per;
            
            // After a hit roll succeeds, several rolls can still turn it into a miss: the target's
            // trait 8 value as a percentage, the potency of the target's shibou-state bonus skill,
            // and SEIAKAKU_LEN when the attacker has bonus 16.
            if (atk_hit) {
                if (target.GetTokutyouKoukaValue (8) != 0 && main.AppData.Random (100) < target.GetTokutyouKoukaValue (8)) {
                    return false;
                }
                    
                int[] bonus = target.GetBattleParamBonus(STATE_SHIBOU);
                if (bonus != null) {
                    data.SkillData skill = apdat_.skillData_ [bonus [0]];
                    Human human = apdat_.GetHuman (bonus [2]);
                    int percent = skill.GetIryoku(human, true);
                    if (main.AppData.Random (100) < percent) {
                        return false;
                    }
                }
                    
                if (target.GetTokutyouKoukaValue (8) != 0 && main.AppData.Random (100) < target.GetTokutyouKoukaValue (8)) {
                    return false;
                }
                
                if (GetBattleParamBonus (16) != null && main.AppData.Random (100) < SEIAKAKU_LEN) {
                    return false;
                }
            } else {
                // After a miss, a ranged attack on a FLAG_FRIEND character, or any attack on a
                // target with bonus 16, can still hit with a SEIAKAKU_LEN percent roll.
                if (tobidougu && target != null && target.GetCharacter().Check(FLAG_FRIEND) && main.AppData.Random (100) < SEIAKAKU_LEN) {	// 飛び道具
                    return true;
                }
                if (target != null && target.GetBattleParamBonus (16) != null && main.AppData.Random (100) < SEIAKAKU_LEN) {
                    return true;
                }
            }
            
            return atk_hit;
        } else {
            return true;
        }
    }

    public int RandomKounyuusuu(Building building) {
        int num = 1;
        return num;
    }

    /// <summary>
    /// The search limit is 2 plus Random(2), doubled while FLAG_AURA is set in flag_.
    /// </summary>
    public int RandomSearchLimit () {
        int frame = 2 + main.AppData.Random (2);
        if (bririlin.unity.util.BitUtil.Check (flag_, FLAG_AURA)) {
            frame *= 2;
        }

        return frame;
    }

    /// <summary>
    /// Applies one call's input vector. It returns true when a move is issued, or while a held
    /// input is still waiting on the repeat counter, and false when nothing moves.
    /// </summary>
    public bool Move(float vx, float vy) {
        // touched_ records the raw input, before IsUgokenai can zero it.
        touched_ = false;
        
        if (vx != 0 || vy != 0) {
            this.touched_ = true;
        }
        
        // タッチチェック
        if (IsUgokenai ()) {
            vx = vy = 0;
        }

        if (vx == 0 && vy == 0) {
            // float.MaxValue means no previous direction, so any new input counts as a change.
            oldVx_ = float.MaxValue;
            oldVy_ = float.MaxValue;
        } else {
            // A change of direction resets the counter, so the new direction is issued on this
            // call rather than after the old countdown.
            if (oldVx_ != vx || oldVy_ != vy) {
                oldVx_ = float.MaxValue;
                oldVy_ = float.MaxValue;
                touchFrameCount_ = 0;
            }
        }
        
        // While the same input is held, the counter counts down from 6 and returns early. The call
        // that reaches 0 falls through, so a move is issued on the first call and then every sixth
        // call.
        if (touchFrameCount_ > 0) {
            touchFrameCount_--;
            if (touchFrameCount_ > 0) {
                return true;
            }
        }
        
        if (touchFrameCount_ <= 0) {
            oldVx_ = float.MaxValue;
            oldVy_ = float.MaxValue;
            touchFrameCount_ = 6;
        }

        oldVx_ = vx;
        oldVy_ = vy;
        

        // When movement is not allowed, the battle escape flag is cleared on battle maps, the
        // press count is reset, and the call reports no move.
        if (IsIdouOK() == false) {
            if (map_.data_.Check (data.MapData.FLAG_BATTLE)) {
                apdat_.battle_.escape_ = false;
            }
            touchPressedCount_ = 0;
            return false;
        }

        // touchPressedCount_ counts held-input calls during states 20, attack, 25 and knockback,
        // or while escaping. Releasing the input resets it, drops a lone move script so queued
        // walking stops, and clears the escape flag on battle maps.
        if (vx != 0 || vy != 0) {
            if (state_ == 20 || Human.STATE_KOUGEKI == state_ || state_ == 25 || STATE_KNOCK_BACK == state_ || (apdat_.battle_ != null && apdat_.battle_.escape_)) {
                touchPressedCount_++;
            }
        } else {
            if (script_.Size() == 1 && IsMoveScript()) {
                ClearScript();
            }
            if (map_.data_.Check (data.MapData.FLAG_BATTLE)) {
                apdat_.battle_.escape_ = false;
            }
            touchPressedCount_ = 0;
        }

        float s = GetMoveSpeed();
        
        float move_speed = GetMoveSpeed();

        bool up = false;
        bool buttom = false;
        bool left = false;
        bool right = false;

        if (vx < 0) {
            left = true;
        }
        if (vx > 0) {
            right = true;
        }
        if (vy < 0) {
            up = true;
        }
        if (vy > 0) {
            buttom = true;
        }

        // Diagonals use the full speed on both axes; they are not normalized. A diagonal keeps the
        // current facing when it matches one of its two parts; otherwise it faces vertically. For
        // example, right+up while facing left turns to face up. Facing changes only when there is
        // no attack target.
        float new_vx = 0;
        float new_vy = 0;
        if (right && up) {
            new_vx = (move_speed / 1f);	// フレーム補正
            new_vy = -(move_speed / 1f);
            if (kougeki_target_ == null) {
                switch(dir_) {
                case DIR_UP:
                    break;
                case DIR_RIGHT:
                    break;
                case DIR_LEFT:
                    dir_ = Human.DIR_UP;
                    break;
                case DIR_DOWN:
                    dir_ = Human.DIR_UP;
                    break;
                }
            }
        } else if (right && buttom) {
            new_vx = (move_speed / 1f);	// フレーム補正
            new_vy = (move_speed / 1f);
            if (kougeki_target_ == null) {
                switch(dir_) {
                    case Human.DIR_UP:
                        dir_ = DIR_DOWN;
                        break;
                    case DIR_RIGHT:
                        break;
                    case DIR_LEFT:
                        dir_ = DIR_DOWN;
                        break;
                    case DIR_DOWN:
                        break;
                }
            }
        } else if (left && up) {
            new_vx = -(move_speed / 1f);	// フレーム補正
            new_vy = -(move_speed / 1f);
            if (kougeki_target_ == null) {
                switch(dir_) {
                    case Human.DIR_UP:
                        break;
                    case DIR_RIGHT:
                        dir_ = DIR_UP;
                        break;
                    case DIR_LEFT:
                        break;
                    case DIR_DOWN:
                        dir_ = DIR_UP;
                        break;
                }
            }
        } else if (left && buttom) {
            new_vx = -(move_speed / 1f);	// フレーム補正
            new_vy = (move_speed / 1f);
            if (kougeki_target_ == null) {
                switch(dir_) {
                    case Human.DIR_UP:
                        dir_ = DIR_DOWN;
                        break;
                    case DIR_RIGHT:
                        dir_ = DIR_DOWN;
                        break;
                    case DIR_LEFT:
                        break;
                    case DIR_DOWN:
                        break;
                }
            }
        } else if (up) {
            new_vy = -(move_speed);
            if (kougeki_target_ == null) {
                dir_ = Human.DIR_UP;
            }
        } else if (buttom) {
            new_vy = move_speed;
            if (kougeki_target_ == null) {
                dir_ = Human.DIR_DOWN;
            }
        } else if (right) {
            new_vx = move_speed;
            if (kougeki_target_ == null) {
                dir_ = Human.DIR_RIGHT;
            }
        } else if (left) {
            new_vx = -(move_speed);
            if (kougeki_target_ == null) {
                dir_ = Human.DIR_LEFT;
            }
        }

        // Each axis is probed one pixel past its step. A blocked axis is dropped so the human
        // slides along walls. After that, the combined destination is checked, and if it is
        // blocked all movement stops.
        if (up && (IsWalk (x_, y_ + new_vy - 1) == false)) {
            up = false;
            new_vy = 0;
        }
        if (buttom   && (IsWalk (x_, y_ + new_vy + 1) == false)) {
            buttom = false;
            new_vy = 0;
        }
        if (right && (IsWalk (x_ + new_vx + 1, y_) == false)) {
            right = false;
            new_vx = 0;
        }
        if (left && (IsWalk (x_ +new_vx - 1, y_) == false)) {
            left = false;
            new_vx = 0;
        }

        float check_x = x_ + new_vx;
        float check_y = y_ + new_vy;
        if (!IsWalk (check_x, check_y)) {
            new_vx = 0;
            new_vy = 0;
        }
        
        if (new_vx != 0 || new_vy != 0) {
            if (kougeki_target_ == null) {
                ChangeState(0, false);
            }
            
            // The script is cleared first so the new move replaces any queued script instead of
            // following it.
            ClearScript();

            // The queued target is six steps ahead, the same count the repeat counter waits.
            // kougeki_pos_index_ is reset to -1.
            AddCommandMove ((int)(x_ + new_vx * 6), (int)(y_ + new_vy * 6), 0);
            kougeki_pos_index_ = -1;

            // Each accepted move adds one to the saved footstep counter.
            apdat_.save_.ints [main.AppData.INT_ASIATO_LOCAL] = (bririlin.unity.util.SecureInt)(main.AppData.ClampMax((int)apdat_.save_.ints [main.AppData.INT_ASIATO_LOCAL] + 1, int.MaxValue));	// 足跡型

            return true;
        }

        return false;
    }
    
    public long GetOnlineFriendId() {
        return onlineFriendId_;
    }
    
    /// <summary>
    /// Builds command 501 with this human's shown state. When force is false, it returns null if
    /// state, map, target position, facing and balloon all match the last RecordState. The position
    /// sent is the move target from GetMoveToPosition, not the current position.
    /// </summary>
    public network.socket.Command GetMyStateCommand(bool force = true, int overwrite_state = -1) {
        int drawState = state_;
        if (overwrite_state != -1) {
            drawState = overwrite_state;	// 状態を強制的に書き換える
        }
        
        float[] moveTo = GetMoveToPosition();
        float x = moveTo[0];
        float y = moveTo[1];
        
        if (!force) {
            if (state_ == oldRecordState_ && map_.data_.id_ == oldRecordMapId_ && x == oldRecordX_ && y == oldRecordY_ && dir_ == oldRecordDir_ && fukidashiNo_ == oldRecordFukidashiNo_) {
                return null;
            }
        }
        
        network.socket.Command command = network.socket.Command.MakeCommand((short)501);
        
        // The map id is sent only for maps with flag 16; otherwise -1 is sent.
        if (map_.data_.Check(16)) {
            command.AddShort((short)map_.data_.id_);
        }else {
            command.AddShort(-1);
        }
        
        // The field order is map short, state byte, frame short, x and y floats, facing byte,
        // balloon short, skill short; a reader must use the same order. The casts drop high bits,
        // so a state above 255 wraps.
        command.AddByte((byte)drawState);
        command.AddShort((short)frame_);
        command.AddFloat(x);
        command.AddFloat(y);
        command.AddByte((byte)dir_);
        command.AddShort((short)fukidashiNo_);
        
        int skillId = -1;
        if (useSkill_ != null) {
            skillId = useSkill_.id_;
        }
        command.AddShort((short)skillId);
        
        command.Commit();
        
        // Recording after a build lets the next unforced call skip an unchanged state.
        RecordState(drawState);
        
        oldRecordTouchFrameCount_ = touchFrameCount_;
        // Clearing the flag lets the quest sender go back to comparing against the record.
        forceQuestHumanStateCommandBytes_ = false;

        return command;
    }
    
    /// <summary>
    /// Returns the body of a quest state update, or null when it can be skipped. An unforced call
    /// compares state, position, facing, hp, sp and effect flags for humans that are calculation
    /// targets, and only hp, sp and flags for others. It does not resend an unchanged state 24 or
    /// knockback.
    /// </summary>
    public byte[] GeQuestHumanStateCommandBytes(bool force = true, int overwrite_state = -1) {
        int drawState = state_;
        if (overwrite_state != -1) {
            drawState = overwrite_state;	// 状態を強制的に書き換える
        }
        
        float[] moveTo = GetMoveToPosition();
        float x = moveTo[0];
        float y = moveTo[1];

        if (!force && !forceQuestHumanStateCommandBytes_) {
            if (IsKeisanTaisyou()) {
                if (state_ == oldRecordState_ && x == oldRecordX_ && y == oldRecordY_ && dir_ == oldRecordDir_ && hp_ == oldRecordHp_ && sp_ == oldRecordSp_ && koukaTypeFlag_ == oldRecordKoukaTypeFlag_) {
                    return null;
                }
            } else {
                if (hp_ == oldRecordHp_ && sp_ == oldRecordSp_ && koukaTypeFlag_ == oldRecordKoukaTypeFlag_) {
                    return null;
                }
            }
            
            if (oldRecordState_ == drawState) {

                if (drawState == 24 || drawState == Human.STATE_KNOCK_BACK) {
                    return null;
                }
            }
            
            // When only the position changed, the first call is skipped and sets send_frame_, and
            // the next one sends. Position-only updates therefore go out every second call.
            if (send_frame_ == 0 && state_ == oldRecordState_ && hp_ == oldRecordHp_ && sp_ == oldRecordSp_ && koukaTypeFlag_ == oldRecordKoukaTypeFlag_) {
                send_frame_++;
                return null;
            }
        }
        
        send_frame_ = 0;

        network.socket.Command command2 = GetQuestHumanStateCommand(drawState);
        RecordState(drawState);
        
        // Reads past the leading short, int and byte so that only the remaining bytes are kept,
        // stored in the field and returned.
        command2.BeginRead();
        short code = command2.ReadShort();
        int playerId = command2.ReadInt();
        int sendType = command2.ReadByte();

        sendQuestHumanStateCommandBytes = command2.ReadRemainingBytes();
        
        forceQuestHumanStateCommandBytes_ = false;
        
        return sendQuestHumanStateCommandBytes;
    }
    
    /// <summary>
    /// Builds command 531: matching id, a 1 byte, quest human id, state, frame, current x and y,
    /// facing, skill, hp, sp and an effect bitmask. hp and sp are written as shorts, so the 9999
    /// cap for residents and pets fits the field.
    /// </summary>
    public network.socket.Command GetQuestHumanStateCommand(int overwrite_state = -1) {
        int drawState = state_;
        if (overwrite_state != -1) {
            drawState = overwrite_state;	// 状態を強制的に書き換える
        }
        
        network.socket.Command command = network.socket.Command.MakeCommand((short)531);
        
        command.AddInt(network.NetController.GetInstance().MatchingId);
        
        command.AddByte(1);
        command.AddShort((short)questHumanId_);
        
        command.AddByte((byte)drawState);
        command.AddShort((short)frame_);
        command.AddFloat(x_);
        command.AddFloat(y_);
        command.AddByte((byte)dir_);
        
        int skillId = -1;
        if (useSkill_ != null) {
            // The skill id sent is the one GetRefSkill returns for this human, not useSkill_'s own
            // id as in command 501.
            data.SkillData rs = useSkill_.GetRefSkill(this);
            skillId = rs.id_;
        }
        command.AddShort((short)skillId);
        
        int hp = 0;
        int sp = 0;
        
        hp = hp_;
        sp = sp_;
        
        command.AddShort((short)hp);
        command.AddShort((short)sp);
        
        int koukaTypeFlag = 0;
        
        // The effect bitmask is filled only when this client is the online quest leader. Each
        // active bonus sets bit 1 << type for each of its skill's effect types: types 2 and 5 give
        // 36. C# masks an int shift count to 5 bits, so types must stay below 32 to keep distinct
        // bits.
        if (network.NetController.GetInstance().IsOnlineQuestPlaying() && network.NetController.GetInstance().IsQuestLeader()) {
            for(int i=0; i<battleParamBonus_.Size(); i++) {
                int[] bonus = battleParamBonus_.ElementAt(i);
                data.SkillData bas = apdat_.skillData_ [bonus [0]];
                
                for (int j=0; j<bas.koukaType_.Length; j++) {
                    koukaTypeFlag |= (1 << bas.koukaType_[j]);
                }
            }
        }

        command.AddInt(koukaTypeFlag);

        command.Commit();
        
        return command;
    }
    
    /// <summary>
    /// Saves the snapshot both senders compare against, using the move target as the position. A
    /// given overwrite_state replaces the saved state.
    /// </summary>
    public void RecordState(int overwrite_state = -1) {
        float[] moveTo = GetMoveToPosition();
        float x = moveTo[0];
        float y = moveTo[1];
        
        oldRecordState_ = state_;
        if (overwrite_state != -1) {
            oldRecordState_ = overwrite_state;	// 状態を強制的に書き換える
        }
        oldRecordMapId_ = map_.data_.id_;
        oldRecordFrame_ = frame_;
        oldRecordX_ = x;
        oldRecordY_ = y;
        oldRecordDir_ = dir_;
        oldRecordFukidashiNo_ = fukidashiNo_;
        oldRecordHp_ = hp_;
        oldRecordSp_ = sp_;
        oldRecordKoukaTypeFlag_ = koukaTypeFlag_;
    }

    /// <summary>
    /// When the first script entry is kind 0 or SCR_MOVE_ROUTE, it returns that entry's integer
    /// target; otherwise it returns the current position.
    /// </summary>
    public float[] GetMoveToPosition() {
        int[] first = GetFirstScript();
        float x = x_;
        float y = y_;
        if (first != null) {
            // Script kinds 0 and SCR_MOVE_ROUTE carry a target position.
            if (first[0] == 0 || first[0] == SCR_MOVE_ROUTE) {
                x = first[SCRIPT_X];
                y = first[SCRIPT_Y];
            }
        }
        
        return new float[]{x, y};
    }
    
    /// <summary>
    /// Script kinds 0, 1 and SCR_MOVE_ROUTE count as movement, one more kind than GetMoveToPosition
    /// reads a target from.
    /// </summary>
    public bool IsMoveScript() {
        int[] first = GetFirstScript();
        if (first != null) {
            if (first[0] == 0 || first[0] == 1 || first[0] == SCR_MOVE_ROUTE) {
                return true;
            }
        }
        return false;
    }
    
    public bool IsOnlineMap() {
        if (map_.data_.Check(data.MapData.FLAG_LOBBY_ONLINE)) {
            return true;
        }

        return false;
    }

    public int GetFrameLimitDamage () {
        return 5;
    }

    public int GetFrameLimitShibouMae () {
        return 16;
    }

    public int GetFrameLimitKnockBack () {
        return 5;
    }
    
    /// <summary>
    /// Both branches use 100, so the limit equals the maximum frame of the weapon attack animation.
    /// </summary>
    public int GetFrameLimitBuki () {
        int per = 100;	// 攻撃速度
        if (type_ != TYPE_RESIDENT) {
            per = 100;	// 攻撃速度 # ボツ
        }
        int frame = apdat_.resBody_.seb [GetKougekiSeb()].GetMaxFrame() * per / 100;
        return frame;
    }
    
    public int GetFrameLimitWaza () {
        int per = 100;	// 攻撃速度
        int frame = apdat_.resBody_.seb [GetWazaSeb()].GetMaxFrame() * per / 100;
        return frame;
    }
    
    public int GetFrameLimitMahou () {
        int per = 100;	// 攻撃速度
        int frame = apdat_.resBody_.seb [GetMahouSeb()].GetMaxFrame() * per / 100;
        return frame;
    }
    
    public int GetFrameMahou () {
        return STATE_KNOCK_BACK;
    }

    /// <summary>
    /// For non-residents, frame_ is scaled to 60% only in states WAIT, 5 and 20; for example, 10
    /// becomes 6. Every other state returns frame_ unchanged.
    /// </summary>
    public int GetFrame () {
        int per = 100;	// 攻撃速度
        if (type_ != TYPE_RESIDENT) {
            per = 60;	// 攻撃速度 # ボツ
        }
        int frame = frame_ * per / 100;
        if (state_ == STATE_WAIT) {
            return frame;
        }
        if (state_ == STATE_NORMAL) {
            return frame_;
        }
        if (state_ == 5) {
            return frame;
        }
        if (state_ == STATE_KOUGEKI) {
            return frame_;
        }
        if (state_ == 20) {
            return frame;
        }
        if (state_ == STATE_SHIBOU) {
            return frame_;
        }
        if (state_ == 24) {
            return frame_;
        }
        if (state_ == 25) {
            return frame_;
        }
        return frame_;
    }

    public int GetKougekiInterval () {
        int frame = 60;

        return frame;
    }
    
    /// <summary>
    /// Uses the weapon's element by default. Pet characters and enemies always use the character's
    /// element instead, even with a weapon.
    /// </summary>
    public int GetKougekiZokusei () {
        int zokusei = Battle.ZOKUSEI_NONE;
        if (buki_ != null) {
            zokusei = (int)buki_.zokusei_;
        }
        if (GetCharacter().type_ == data.Character.TYPE_PET || type_ == TYPE_ENEMY) {
            zokusei = GetCharacter().zokusei_;
        }

        return zokusei;
    }
    
    /// <summary>
    /// Only pet characters and enemies have a weakness; everyone else reports ZOKUSEI_NONE.
    /// </summary>
    public int GetJakutenZokusei () {
        int zokusei = Battle.ZOKUSEI_NONE;
        if (GetCharacter().type_ == data.Character.TYPE_PET || type_ == TYPE_ENEMY) {
            zokusei = GetCharacter().jyakuten_;
        }
        return zokusei;
    }
    
    /// <summary>
    /// Uses the shield's element by default, overridden by the character's element for pet
    /// characters and enemies, as in GetKougekiZokusei.
    /// </summary>
    public int GetBougyoZokusei () {
        int zokusei = Battle.ZOKUSEI_NONE;
        if (tate_ != null) {
            zokusei = (int)tate_.zokusei_;
        }
        if (GetCharacter().type_ == data.Character.TYPE_PET || type_ == TYPE_ENEMY) {
            zokusei = GetCharacter().zokusei_;
        }

        return zokusei;
    }
    
    public int GetHp() {
        return hp_;
    }

    public int GetHpMax() {
        return GetParam(data.SkillData.BONUS_TYPE_PARA0, true);
    }

    /// <summary>
    /// Integer division floors the value, so a living human is shown as at least 1%: 1 of 1000 HP
    /// gives 0, which becomes 1.
    /// </summary>
    public int GetHpPercent() {
        int per = GetHp() * 100 / GetHpMax();
        if (per == 0 && GetHp() > 0) {
            per = 1;	// 最低1%
        }
        if (per == 100 && GetHp() < GetHpMax()) {
            per = 99;	// 最大99%
        }
        return per;
    }

    public int GetSpPercent() {
        int per = GetSp() * 100 / GetSpMax();
        if (per == 0 && GetSp() > 0) {
            per = 1;	// 最低1%
        }
        if (per == 100 && GetSp() < GetSpMax()) {
            per = 99;	// 最大99%
        }
        return per;
    }

    /// <summary>
    /// While hpEffFrame_ is above 0, the shown HP eases from oldHp_ toward the current HP, with
    /// progress 16 - hpEffFrame_ over 16 frames.
    /// </summary>
    public int GetDrawHp() {
        if (hpEffFrame_ <= 0) {
            return GetHp();
        }

        return bririlin.unity.graph.Graph.Easing(oldHp_, GetHp(), 16, 16 - hpEffFrame_, 0);
    }

    /// <summary>
    /// Saves the old HP and starts the 16-frame bar easing before the value changes. The new HP is
    /// capped at GetHpMax.
    /// </summary>
    public void AddHp(int add) {
        oldHp_ = hp_;
        hpEffFrame_ = 16;
        hp_ = main.AppData.ClampMax(hp_  + add, GetHpMax());
    }

    /// <summary>
    /// Floors HP at 0. A boss that crosses below half max HP in one hit uses its half-HP skill: max
    /// 1000 going from 600 to 450 crosses 500. A hit that reaches 0 HP, while not already in state
    /// 24 or shibou, runs the death skills.
    /// </summary>
    public void SubHp(int sub) {
        oldHp_ = hp_;
        hpEffFrame_ = 16;
        hp_ = main.AppData.ClampMin(hp_  - sub, 0);

        if (apdat_.battle_ != null) {
            if (apdat_.battle_.data_.GetBoss () == GetCharacter () && GetCharacter ().skillHPHanbun_ != -1 && IsKeisanTaisyou()) {
                if (oldHp_ >= GetHpMax () / 2 && hp_ < GetHpMax () / 2) {
                    UseSkill (apdat_.skillData_ [GetCharacter ().skillHPHanbun_]);
                } else if (oldHp_ >= GetHpMax () / 4 && hp_ < GetHpMax () / 4) {
                }
            }
            if (GetHp () <= 0 && state_ != 24 && state_ != STATE_SHIBOU) {
                ShindatokiniTsukauSkill ();
            }
        }
    }
    
    // 死亡時に使うスキル
    public void ShindatokiniTsukauSkill () {
        // Acts only in battle, only for the player's own pet, and only when its owner has job ID_6
        // as main or sub job. The early return keeps it from firing for living or already dying
        // humans when it is called directly.
        if (apdat_.battle_ != null) {
            if (GetHp () > 0 || state_ == 24 || state_ == STATE_SHIBOU) {
                return;
            }

            if (type_ == TYPE_PET && owner_ == apdat_.GetMyHuman () && data.JobData.IsJob (data.JobData.ID_6, owner_.GetJobData (), owner_.GetJobSubData ())) {
                for(int i=0; i<owner_.skillInfo_.Size(); i++) {
                    SkillInfo sk = owner_.skillInfo_.ElementAt(i);
                    // Owner skill 106 hits the targets from GetZeninTargetList(120), skill 107
                    // hits the player list, and both take their potency from the owner.
                    if (sk.skillData_.id_ == 106) {
                        java.util.Vector<Human> humans = new java.util.Vector<Human> ();
                        humans =  GetZeninTargetList (120);
                        apdat_.battle_.UseSkill (this, humans, sk.skillData_, 0, null, false, true, sk.skillData_.GetIryoku(owner_, true));	// スキル発動
                    }
                    if (sk.skillData_.id_ == 107) {
                        java.util.Vector<Human> humans = new java.util.Vector<Human> ();
                        humans =  apdat_.battle_.GetPlayerList(true);
                        apdat_.battle_.UseSkill (this, humans, sk.skillData_, 0, null, false, true, sk.skillData_.GetIryoku(owner_, true));	// スキル発動
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike AddHp, this sets HP at once with no easing, capped only at the maximum.
    /// </summary>
    public void SetHp(int hp) {
        hp_ = main.AppData.ClampMax(hp, GetHpMax());
    }

    public int GetSp() {
        return sp_;
    }

    public int GetSpMax() {
        return GetParam(data.SkillData.BONUS_TYPE_PARA1, true);
    }

    public int GetDrawSp() {
        return GetSp();
    }

    /// <summary>
    /// Same pattern as AddHp: saves the old SP, starts a 16-frame counter and caps at GetSpMax.
    /// </summary>
    public void AddSp(int add) {
        oldSp_ = sp_;
        spEffFrame_ = 16;
        sp_ = main.AppData.ClampMax(sp_ + add, GetSpMax());
    }

    public void SubSp(int sub) {
        oldSp_ = sp_;
        spEffFrame_ = 16;
        sp_ = main.AppData.ClampMin(sp_ - sub, 0);
    }

    public void SetSp(int sp) {
        sp_ = main.AppData.ClampMax(sp, GetSpMax());
    }

    /// <summary>
    /// Starts at a random index and wraps, so each skill is tried once and the first usable one is
    /// returned. With 5 skills and a start of 3, the order is 3, 4, 0, 1, 2. It returns null when
    /// none pass.
    /// </summary>
    public data.SkillData GetRandomUseSkill(int koukatype = -1) {
        int idx = main.AppData.Random (GetSkillNum());
        for(int i=0; i<GetSkillNum(); i++) {
            int _idx = (i + idx) % GetSkillNum();
            if(!IsEnableSkill(_idx)) {
                continue;
            }
            data.SkillData sk = GetSkill(_idx);
            if(GetSp() < sk.GetSp (this, true)) {
                continue;
            }
            if (type_ == TYPE_RESIDENT) {
                if (!IsEquipSkillOK (sk)) {
                    continue;
                }
                if (sk.Check (FLAG_FRIEND)) {
                    continue;
                }
            }
            // Without an effect-type filter, skills with flag 16 are skipped while the aura is
            // active.
            if (koukatype == -1 && sk.Check (16) && IsAura()) {
                continue;
            }
            if (koukatype != -1 && !sk.CheckKoukaType(this, koukatype)) {
                continue;
            }
            return sk;
        }

        return null;
    }
    
    /// <summary>
    /// True when any listed bonus kind is active; the else-if order does not change the result.
    /// </summary>
    public bool IsJyoutaiIjyou() {
        bool seishin_ijyou = false;
        if (CheckBattleParamBonus(SCR_FLAG_ON)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus(SCR_FLAG_OFF)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus(10)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus(11)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus(12)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus(15)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus (16)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus (SCR_SCRIPT_BIND)) {
            seishin_ijyou = true;
        } else if (CheckBattleParamBonus (SCR_RETURN_EXIT)) {
            seishin_ijyou = true;
        }
        
        return seishin_ijyou;
    }
    
    /// <summary>
    /// The player's own human always counts as able to heal. Others count only if an enabled skill
    /// has effect type 1.
    /// </summary>
    public bool IsUseKaihukuSkill() {
        if (this == apdat_.GetMyHuman()) {
            return true;
        }

        for(int i=0; i<GetSkillNum(); i++) {
            if(!IsEnableSkill(i)) {
                continue;
            }
            data.SkillData sk = GetSkill(i);
            if (sk.CheckKoukaType (this, 1)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same rule as IsUseKaihukuSkill, using effect type 3.
    /// </summary>
    public bool IsUseJyoutaiChiryouSkill() {
        if (this == apdat_.GetMyHuman()) {
            return true;
        }
        
        for(int i=0; i<GetSkillNum(); i++) {
            if(!IsEnableSkill(i)) {
                continue;
            }
            data.SkillData sk = GetSkill(i);
            if (sk.CheckKoukaType (this, 3)) {
                return true;
            }
        }
        
        return false;
    }

    public int GetSkillNum() {
        return skill_.Size();
    }
    
    public data.SkillData GetSkill(int index)
    {
        return skill_.ElementAt(index);
    }
    
    /// <summary>
    /// Indices past the character's own skill table have no level and return -1.
    /// </summary>
    public int GetSkillLevel(int index) {
        data.Character character = GetCharacter();
        if (index < character.skill_.Length) {
            return character.GetSkillLevel(index);
        }
        return -1;	// 無し
    }
    
    /// <summary>
    /// Indices past the character's table are always enabled. Those inside it depend on the pet
    /// level.
    /// </summary>
    public bool IsEnableSkill(int index) {
        data.Character character = GetCharacter();
        if (index < character.skill_.Length) {
            return character.IsEnableSkill(index, (int)petLevel_);	// 有り
        }
        return true;	// 無し
    }
    
    public void SetMapHome(Map map) {
        mapHome_ = map;
    }

    /// <summary>
    /// Moves the human to map and places it. The player's own human uses the first start position.
    /// An offline resident on a battle map takes a slot by its order in humans_. Pets stand near
    /// their owner in battle. Other residents and pets get a random start position. Online friends
    /// and enemies keep their coordinates.
    /// </summary>
    public void SetMap(Map map, bool battle_start = false) {
        Human myhuman = apdat_.GetMyHuman();

        SetFukidashi(-1, -1);	// ふきだし消し

        map_ = map;
        // Clearing the press count keeps a held input from carrying over to the new map.
        touchPressedCount_ = 0;
        
        if (this == myhuman) {
            java.util.Vector<MapChip> mc = map.GetStartPos ();	// スタート位置
            
            MapChip mcp = mc.FirstElement ();
            
            // Positions are the start chip's draw position offset by 12 on each axis.
            x_ = mcp.drawX_ + 12;
            y_ = mcp.drawY_ + 12;
        } else if (type_ == TYPE_RESIDENT && onlineFriendId_ == -1) {	// プレイヤー
            if (map.data_.Check(data.MapData.FLAG_BATTLE)) {
                int count = 0;
                
                // Counts the offline residents listed before this one that are already on the new
                // map, not counting the player's own human. Slot (count + 1) mod size leaves slot
                // 0 for the player: with 3 starts and count 1, index 2 is used.
                for(int i=0; i<apdat_.humans_.Size(); i++) {
                    Human h = apdat_.humans_.ElementAt(i);
                    if (h == this) {
                        break;
                    }
                    if (h == myhuman) {
                        continue;
                    }
                    if (h.map_ != map_) {
                        continue;
                    }
                    if (h.onlineFriendId_ != -1) {
                        continue;
                    }
                    if (h.type_ != TYPE_RESIDENT) {
                        continue;
                    }
                    count++;
                }
                
                java.util.Vector<MapChip> mc = map.GetStartPos ();	// スタート位置
                
                MapChip mcp = mc.ElementAt((count + 1) % mc.Size());
                
                x_ = mcp.drawX_ + 12;
                y_ = mcp.drawY_ + 12;
            } else {
                java.util.Vector<MapChip> mc = map.GetStartPos();	// スタート位置
                MapChip mcp = mc.ElementAt(main.AppData.Random (mc.Size()));
                x_ = mcp.drawX_ + 12;
                y_ = mcp.drawY_ + 12;
            }
        } else if (type_ == TYPE_PET) {	// ペット
            if (map.data_.Check(data.MapData.FLAG_BATTLE)) {
                // The owner's position is copied in first, then replaced by the result of
                // GetPetPosition.
                x_ = owner_.x_;
                y_ = owner_.y_;

                int[] pos = GetPetPosition ();
                
                x_ = pos[0];
                y_ = pos[1];
            } else {
                java.util.Vector<MapChip> mc = map.GetStartPos();	// スタート位置
    
                MapChip mcp = mc.ElementAt(main.AppData.Random (mc.Size()));
                
                x_ = mcp.drawX_ + 12;
                y_ = mcp.drawY_ + 12;
            }
        }

        // Enemies face down and everyone else faces up.
        if (type_ == TYPE_ENEMY) {
            dir_ = Human.DIR_DOWN;
        } else {
            dir_ = Human.DIR_UP;
        }

        // Visits, queue and scripts are cleared before InitBattle, so a battle starts with no
        // leftover commands.
        ClearVisit();
        ClearQueue();
        ClearScript();
        if (battle_start && map.data_.Check (data.MapData.FLAG_BATTLE)) {
            InitBattle();
        }

        // On battle maps a human with 0 HP keeps its current state instead of being set to wait.
        // Pets in the online lobby start in the normal state.
        if (map.data_.Check (data.MapData.FLAG_BATTLE)) {
            if (GetHp() > 0) {
                ChangeState(STATE_WAIT, true);
            }
        } else if (map.data_.Check(data.MapData.FLAG_LOBBY_ONLINE)) {
            if (type_ == TYPE_PET) {
                ChangeState(STATE_NORMAL, false);
            }else {
                ChangeState(STATE_WAIT, true);
            }
        } else {
            ChangeState(STATE_WAIT, true);
        }

        // Recording here makes the next unforced state command compare against the new map and
        // position.
        RecordState ();
    }
    
    /// <summary>
    /// Skills of job ID_5 without effect type 0 reach 120 when this human has job ID_5 as main or
    /// sub job; every other case reaches 48.
    /// </summary>
    public int GetMahouDistance(data.SkillData skill) {
        if (skill != null && skill.job_ == data.JobData.ID_5 && !skill.CheckKoukaType (this, 0) && data.JobData.IsJob (data.JobData.ID_5, GetJobData (), GetJobSubData ())) {
            return 120;
        }
        return 48;
    }
    
    /// <summary>
    /// Trait 41 sets the reach to 80 regardless of weapon. Without a weapon the reach is 40;
    /// otherwise it is the weapon's own distance.
    /// </summary>
    public int GetKougekiDistance() {
        if (GetTokutyouKoukaValue (41) > 0) {
            return 80;
        }
        if (buki_ == null) {
            return 40;
        }

        return buki_.GetKougekiDistance ();
    }
}
}
