/*
 * Runs one game frame for a human on a map and decides its next activity. Update runs the battle
 * update on battle maps, then Script(), whose commands (interpreted by _script from the head of
 * script_) may set vx_/vy_. It then advances per-state animation counters, derives facing, adds
 * the velocity to x_/y_ and zeroes it, so velocity must be set again every frame. Control chooses
 * what to do once script_ is empty, timing building visits that fill item gauges and pay earnings
 * through PayEarnings. UpdateParameter and UpdateBattleParameter tick speech-bubble timers and
 * delayed HP/SP recovery, and GetNearTarget picks the closest attackable opponent.
 */
using bririlin.unity.graph;
using bririlin.unity.util;
using System;
using java.lang;
using java.util;
using data;
using main;

namespace game
{

    public partial class Human
    {

        /// <summary>
        /// Executes one step of the command at the head of script_, taken from GetFirstScript,
        /// where element 0 is the command code and the rest are arguments. Commands that finish at
        /// once remove the head entry and mostly return false. Multi-frame commands write their
        /// counters back into the array and fall through to return true while pending. A few
        /// commands return true even after removing themselves. The finally block resets
        /// insertScriptIndex_ to -1 on every exit, including every early return. An exception is
        /// logged with the command code and the method then returns true.
        /// </summary>
        public bool _script()
        {
            int[] array = GetFirstScript();
            int num = array[0];
            // num2 is only written into the log line in the catch block.
            int num2 = 0;
            bool result;
            try
            {
                // Code 2: MoveStart with arguments 1 to 4. A null result clears the whole script
                // and returns true for type 0 humans without flag bit 32 and for type 1 humans
                // without flag bit 8. In every other case the command is dropped and false is
                // returned.
                if (num == 2)
                {
                    int[] array2 = MoveStart(array[1], array[2], array[3], false, array[4]);
                    if (array2 == null && type_ == 0 && !BitUtil.Check(this.flag_, 32))
                    {
                        ClearScript();
                        result = true;
                        return result;
                    }
                    if (array2 == null && type_ == 1 && !BitUtil.Check(this.flag_, 8))
                    {
                        ClearScript();
                        result = true;
                        return result;
                    }
                    // For type 2 humans in queue type 3, bubble 53 is shown for 100 frames. This
                    // happens whenever save int 10 is nonzero, and otherwise only when
                    // AppData.Random(2) returns 0.
                    if (type_ == 2 && queueType_ == 3 && ((int)apdat_.save_.ints[10] != 0 || AppData.Random(2) == 0))
                    {
                        this.SetFukidashi(53, 100);
                    }
                    this.script_.RemoveElementAt(0);
                    result = false;
                    return result;
                }
                else
                {
                    if (num == 0)
                    {
                        // Code 0: Move toward array[1], array[2], with array[3] passed as a float;
                        // the velocity this leaves in vx_/vy_ is checked below.
                        bool flag = this.Move(array[1], array[2], (float)array[3]);
                        // Unless map flag 4 is set, a step onto an unwalkable position stops the
                        // human: velocity is zeroed and the command is dropped. Without this,
                        // Update would add the velocity and move the human onto that position.
                        if (map_ != null && !map_.data_.Check(4) && !IsWalk(this.x_ + this.vx_, this.y_ + this.vy_))
                        {
                            this.vx_ = 0f;
                            this.vy_ = 0f;
                            this.script_.RemoveElementAt(0);
                            result = false;
                            return result;
                        }
                        // When Move reports arrival, moveAfterFrame_ = 1 keeps Update advancing
                        // the walk animation for this frame; Update then decrements it back to 0.
                        // While Move reports not arrived, the entry stays and the method returns
                        // true at the end.
                        if (flag)
                        {
                            this.moveAfterFrame_ = 1;
                            this.script_.RemoveElementAt(0);
                            result = false;
                            return result;
                        }
                    }
                    else if (num == 21)
                    {
                        // Code 21, eased move: array[1..2] hold the start, array[3..4] the end,
                        // array[5] the elapsed step (incremented on every call) and array[6] the
                        // step count.
                        float num3 = (float)array[1];
                        float num4 = (float)array[2];
                        float num5 = (float)array[3];
                        float num6 = (float)array[4];
                        int num7 = array[6];
                        array[5]++;
                        float num9 = Graph.Easing(num3, num5, (float)num7, (float)array[5], 0f);
                        float num10 = Graph.Easing(num4, num6, (float)num7, (float)array[5], 0f);
                        // Velocity is the gap between the eased point and the current position, so
                        // Update's x_ += vx_ lands exactly on the eased point this frame.
                        this.vx_ = num9 - this.x_;
                        this.vy_ = num10 - this.y_;
                        // On the last step the facing comes from the final velocity's dominant
                        // axis: x dominant gives 3 for negative and 1 for positive, y dominant
                        // gives 0 for negative and 2 for positive. Equal magnitudes keep dir_; for
                        // example vx=-3, vy=2 gives 3. The position then snaps to the end point
                        // and the velocity is cleared.
                        if (array[5] >= num7)
                        {
                            if (this.vx_ != 0f || this.vy_ != 0f)
                            {
                                float num11 = (this.vx_ >= 0f) ? this.vx_ : (-this.vx_);
                                float num12 = (this.vy_ >= 0f) ? this.vy_ : (-this.vy_);
                                if (num11 > num12)
                                {
                                    if (this.vx_ < 0f)
                                    {
                                        this.dir_ = 3;
                                    }
                                    if (this.vx_ > 0f)
                                    {
                                        this.dir_ = 1;
                                    }
                                }
                                else if (num11 < num12)
                                {
                                    if (this.vy_ < 0f)
                                    {
                                        this.dir_ = 0;
                                    }
                                    if (this.vy_ > 0f)
                                    {
                                        this.dir_ = 2;
                                    }
                                }
                            }
                            this.vx_ = 0f;
                            this.vy_ = 0f;
                            this.x_ = num5;
                            this.y_ = num6;
                            this.script_.RemoveElementAt(0);
                            result = false;
                            return result;
                        }
                    }
                    else if (num == 1)
                    {
                        // Code 1 queues a move from the current integer position to array[1],
                        // array[2] with array[3]. array[4] picks the flag: 1 means true, -1 means
                        // true when facing 3 or 1 (the x-axis directions above), and any other
                        // value means false.
                        bool flag2 = array[4] == 1;
                        if (array[4] == -1)
                        {
                            flag2 = (this.dir_ == 3 || this.dir_ == 1);
                        }
                        AddMoveCommand((int)this.x_, (int)this.y_, array[1], array[2], array[3], flag2);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 4)
                    {
                        // Code 4 switches state to array[1] and completes immediately.
                        this.ChangeState(array[1], false);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 5)
                    {
                        // Code 5 drops the entry first, then removes this human from apdat_, and
                        // returns true.
                        this.script_.RemoveElementAt(0);
                        apdat_.RemoveHuman(this);
                        result = true;
                        return result;
                    }
                    else if (num == 6)
                    {
                        // Code 6 waits array[1] calls; when array[2] is 1, frame_ is also held at
                        // 0 each call. For example array[1]=3 removes the entry on the third call.
                        if (array[2] == 1)
                        {
                            this.frame_ = 0;
                        }
                        array[1]--;
                        if (array[1] <= 0)
                        {
                            this.script_.RemoveElementAt(0);
                            result = false;
                            return result;
                        }
                    }
                    else if (num == 3)
                    {
                        // Code 3 sets the facing directly from array[1].
                        this.dir_ = array[1];
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 7)
                    {
                        // Code 7 overrides overwriteSeb_ and drives frame_ from array[2]: each
                        // call writes array[2]+1 to both, so frame_ counts up from the stored
                        // start. array[3] is the number of calls remaining, and the method returns
                        // true while the command is still pending.
                        this.overwriteSeb_ = array[1];
                        array[2] = (this.frame_ = array[2] + 1);
                        array[3]--;
                        if (array[3] <= 0)
                        {
                            this.script_.RemoveElementAt(0);
                            result = false;
                            return result;
                        }
                        result = true;
                        return result;
                    }
                    else if (num == 8)
                    {
                        // Code 8 starts bubble array[1] for array[2] frames; UpdateParameter
                        // counts fukidashiTime_ up to that maximum.
                        this.fukidashiNo_ = array[1];
                        this.fukidashiTimeMax_ = array[2];
                        this.fukidashiTime_ = 0;
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 9)
                    {
                        // Code 9: wait in the queue of the lot at queueXi_, queueYi_. Queue types
                        // 2 and 4, or a chip model whose own queueType_ is 2, skip the walk: the
                        // human takes index 0 and is treated as already arrived.
                        ChipModel chipModel = null;
                        if (this.queueModelId_ != -1)
                        {
                            chipModel = apdat_.chipModels_[this.queueModelId_];
                        }
                        bool flag3 = false;
                        bool flag4 = true;
                        if (queueType_ == 2)
                        {
                            queueIndex_ = 0;
                            flag4 = false;
                            flag3 = true;
                        }
                        else if (queueType_ == 4)
                        {
                            queueIndex_ = 0;
                            flag4 = false;
                            flag3 = true;
                        }
                        else if (chipModel != null && chipModel.queueType_ == 2)
                        {
                            queueIndex_ = 0;
                            flag4 = false;
                            flag3 = true;
                        }
                        // A walking human without an index (-1) joins at one past the last index
                        // that GetLastQueueIndex reports for this lot.
                        if (flag4 && queueIndex_ == -1)
                        {
                            int lastQueueIndex = GetLastQueueIndex(map_, queueXi_, queueYi_, type_, queueVisitPos_);
                            queueIndex_ = lastQueueIndex + 1;
                        }
                        // If the lot check fails, the script is cleared and Action picks a new
                        // activity instead.
                        if (!map_.CheckLot(queueXi_, queueYi_))
                        {
                            ClearScript();
                            Action();
                            result = false;
                            return result;
                        }
                        if (flag4)
                        {
                            int num17 = -1;
                            int num18 = -1;
                            // GetOrderPosition gives the standing point for this queue index.
                            // While Move has not reached it, a move command is added with
                            // insertScriptIndex_ set to 0 for that call, and the finally block
                            // restores -1.
                            int[] orderPosition = apdat_.GetOrderPosition(map_, queueXi_, queueYi_, queueDirection_, queueIndex_, this, queueModelId_, queueVisitPos_, queueType_);
                            num17 = orderPosition[0];
                            num18 = orderPosition[1];
                            int num19 = 0;
                            flag3 = Move((float)num17, (float)num18, (float)num19, 0f);
                            if (!flag3)
                            {
                                insertScriptIndex_ = 0;
                                AddCommandMove(num17, num18, 0);
                                result = true;
                                return result;
                            }
                        }
                        if (flag3)
                        {
                            // On arrival the human faces opposite the queue direction, (d+2)%4, so
                            // direction 1 gives 3; queue type 4 keeps its facing.
                            if (queueType_ != 4)
                            {
                                dir_ = (queueDirection_ + 2) % 4;
                            }
                            frame_ = 0;
                            // num20 is the number of service slots: the model's placement count,
                            // or 1 when there is no model or the queue type is 3.
                            int num20 = 1;
                            if (chipModel != null)
                            {
                                num20 = chipModel.placements_.Length;
                            }
                            if (queueType_ == 3)
                            {
                                num20 = 1;
                            }
                            // Inside the slots the human is served: ArriveQueue runs, and the
                            // entry is removed when it returns true and the script still has one.
                            // Queue type 3 then returns false; the others return true.
                            if (queueIndex_ < num20)
                            {
                                bool flag5 = ArriveQueue();
                                if (flag5 && script_.Size() > 0)
                                {
                                    script_.RemoveElementAt(0);
                                }
                                if (queueType_ == 3)
                                {
                                    result = false;
                                    return result;
                                }
                                result = true;
                                return result;
                            }
                            else
                            {
                                // Beyond the slots the human tries to move up. The scans below
                                // only count other humans on this map that are queued at the same
                                // building object or the same lot.
                                Building building = map_.mapchips_[queueYi_][queueXi_].GetBuilding();
                                int num21 = -1;
                                // First in line after the slots: take the lowest slot no one else
                                // holds. For example, with 2 slots and another human on slot 0,
                                // num21 becomes 1.
                                if (queueIndex_ == num20)
                                {
                                    for (int i = 0; i < num20; i++)
                                    {
                                        bool flag6 = true;
                                        for (int j = 0; j < apdat_.humans_.Size(); j++)
                                        {
                                            Human human = apdat_.humans_.ElementAt(j);
                                            if (human.map_ == map_)
                                            {
                                                if (!object.ReferenceEquals(human, this))
                                                {
                                                    if (human.queueXi_ != -1)
                                                    {
                                                        Building building2 = map_.mapchips_[human.queueYi_][human.queueXi_].GetBuilding();
                                                        if (object.ReferenceEquals(building, building2) || (human.queueXi_ == queueXi_ && human.queueYi_ == queueYi_))
                                                        {
                                                            if (human.queueIndex_ == i)
                                                            {
                                                                flag6 = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (flag6)
                                        {
                                            num21 = i;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Further back: advance one place only if no other human holds
                                    // queueIndex_-1; otherwise num21 stays -1.
                                    num21 = queueIndex_ - 1;
                                    for (int k = 0; k < apdat_.humans_.Size(); k++)
                                    {
                                        Human human2 = apdat_.humans_.ElementAt(k);
                                        if (human2.map_ == map_)
                                        {
                                            if (!object.ReferenceEquals(human2, this))
                                            {
                                                if (human2.queueXi_ != -1)
                                                {
                                                    Building building3 = map_.mapchips_[human2.queueYi_][human2.queueXi_].GetBuilding();
                                                    if (object.ReferenceEquals(building, building3) || (human2.queueXi_ == queueXi_ && human2.queueYi_ == queueYi_))
                                                    {
                                                        if (human2.queueIndex_ == queueIndex_ - 1)
                                                        {
                                                            num21 = -1;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (num21 == 0 && num21 == queueIndex_)
                                {
                                    num21 = -1;
                                }
                                // After a successful advance, every other human in the same queue
                                // with a higher index moves down by one to close the gap. Example:
                                // this human moves from 3 to 2, and a human at 4 becomes 3.
                                if (num21 != -1)
                                {
                                    for (int l = 0; l < apdat_.humans_.Size(); l++)
                                    {
                                        Human human3 = apdat_.humans_.ElementAt(l);
                                        if (human3.map_ == map_)
                                        {
                                            if (!object.ReferenceEquals(human3, this))
                                            {
                                                if (human3.queueXi_ != -1)
                                                {
                                                    Building building4 = null;
                                                    building4 = map_.mapchips_[human3.queueYi_][human3.queueXi_].GetBuilding();
                                                    if (object.ReferenceEquals(building, building4) || (human3.queueXi_ == queueXi_ && human3.queueYi_ == queueYi_))
                                                    {
                                                        if (human3.queueIndex_ > queueIndex_)
                                                        {
                                                            human3.queueIndex_--;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    queueIndex_ = num21;
                                }
                                else if (array[3] != -1)
                                {
                                    array[3]--;
                                    if (array[3] <= 0)
                                    {
                                        ReturnQueue(true);
                                    }
                                }
                            }
                        }
                    }
                    else if (num == 10)
                    {
                        // Code 10 calls ReturnExit and returns false; unlike code 17, this branch
                        // does not remove the head entry itself.
                        ReturnExit();
                        result = false;
                        return result;
                    }
                    else if (num == 11)
                    {
                        // Code 11 runs event array[1] with save string 0 and the character's name
                        // joined by a tab.
                        apdat_.ExecEvent(array[1], apdat_.save_.strs[0] + "\t" + GetCharacter().GetName(), null);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 12)
                    {
                        // Codes 12, 13 and 14 edit flag_: code 12 replaces it whole, code 13 sets
                        // the bits in array[1] and code 14 clears them.
                        this.flag_ = array[1];
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 13)
                    {
                        this.flag_ = BitUtil.On(this.flag_, array[1]);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 14)
                    {
                        this.flag_ = BitUtil.Off(this.flag_, array[1]);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 16)
                    {
                        // Code 16 leaves the queue and returns to state 0.
                        ClearQueue();
                        this.ChangeState(0, false);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 17)
                    {
                        // Code 17 removes its entry before calling ReturnExit(true), so ReturnExit
                        // sees the script without it.
                        this.script_.RemoveElementAt(0);
                        ReturnExit(true);
                        result = false;
                        return result;
                    }
                    else if (num == 18)
                    {
                        // Code 18 forwards the arguments without the command code to
                        // apdat_.ExecuteScript; for example {18, a, b} becomes {a, b}.
                        int[] array8 = new int[array.Length - 1];
                        JSystem.Arraycopy(array, 1, array8, 0, array8.Length);
                        apdat_.ExecuteScript(array8, false, null, null);
                        this.script_.RemoveElementAt(0);
                        result = false;
                        return result;
                    }
                    else if (num == 19)
                    {
                        // Code 19 asks Action for a new activity and exits the human if none is
                        // found. The size check guards the removal in case script_ is empty after
                        // those calls.
                        bool flag7 = Action();
                        if (!flag7)
                        {
                            ReturnExit();
                        }
                        if (this.script_.Size() > 0)
                        {
                            this.script_.RemoveElementAt(0);
                        }
                        result = false;
                        return result;
                    }
                    else if (num == 20)
                    {
                        // Code 20 sets overwriteSeb_, then removes itself and returns true.
                        this.overwriteSeb_ = array[1];
                        this.script_.RemoveElementAt(0);
                        result = true;
                        return result;
                    }
                }
                // Pending commands (codes 0, 21, 6 and 9) and any unrecognised code reach this
                // line and keep their entry at the head.
                return true;
            }
            catch (System.Exception ex)
            {
                Log.Info("Human scrId:" + num + "\ttrace:" + num2, null);
                Log.Info(ex);
            }
            finally
            {
                this.insertScriptIndex_ = -1;
            }
            return true;
        }

        /// <summary>
        /// Order matters here: Script() must run before the position is integrated, so that
        /// velocity set by commands this frame is applied this frame. Velocity is copied into
        /// tmpvx_/tmpvy_ and then zeroed, so anything that wants movement must set vx_/vy_ again on
        /// the next frame.
        /// </summary>
        public void Update()
        {
            // On maps with data flag 8 the battle update runs first; normal script processing
            // still follows it.
            if (map_ != null && map_.data_.Check(8))
            {
                bool flag = this.Update4Battle();
            }
            Script();
            // The modulo keeps effectFrame_ non-negative by wrapping at int.MaxValue.
            this.effectFrame_ = (this.effectFrame_ + 1) % 2147483647;
            if (this.damageEffFrame_ > 0)
            {
                this.damageEffFrame_--;
            }
            // num is the walk-animation step: 2 at move speed 5 or more, or with flag bit 8192 or
            // 65536; otherwise 1.
            int num = 1;
            if (GetMoveSpeed() >= 5f || BitUtil.Check(this.flag_, 8192) || BitUtil.Check(this.flag_, 65536))
            {
                num = 2;
            }
            // A walking human in state 0, including during moveAfterFrame_, advances frame_ by the
            // step modulo 32767 and resets the idle counter to -1. An idle non-type-0 human on a
            // battle map counts _state_normal_wait_frame instead and leaves frame_ unchanged.
            if (this.state_ == 0 && (this.vx_ != 0f || this.vy_ != 0f || this.moveAfterFrame_ > 0))
            {
                this.frame_ = (this.frame_ + num) % 32767;
                this._state_normal_wait_frame = -1;
            }
            else if (this.state_ == 0 && map_.data_.Check(8) && type_ != 0)
            {
                this._state_normal_wait_frame = (this._state_normal_wait_frame + 1) % 2147483647;
            }
            else
            {
                // State 2 animates only while visit_ is set. The listed states advance frame_ by
                // 1, and any state not handled below resets frame_ to 0.
                if (this.state_ == 2 && this.visit_ != null)
                {
                    this.frame_ = (this.frame_ + 1) % 32767;
                }
                else if (this.state_ == 4 || this.state_ == 5 || this.state_ == 7 || this.state_ == 8 || this.state_ == 6 || this.state_ == 12 || this.state_ == 9 || this.state_ == 11 || this.state_ == 20 || this.state_ == 21 || this.state_ == 22 || this.state_ == 27 || this.state_ == 23 || this.state_ == 25)
                {
                    this.frame_ = (this.frame_ + 1) % 32767;
                }
                else if (this.state_ == 28)
                {
                    // State 28 lifts z_ to 10 for frames 1 to 9 after the increment, then drops it
                    // to 0. State 29 below is the reverse: 0 on frame 1, then 10 from frame 2 on.
                    this.frame_ = (this.frame_ + 1) % 32767;
                    if (this.frame_ < 10)
                    {
                        this.z_ = 10f;
                    }
                    else
                    {
                        this.z_ = 0f;
                    }
                }
                else if (this.state_ == 29)
                {
                    this.frame_ = (this.frame_ + 1) % 32767;
                    if (this.frame_ >= 2)
                    {
                        this.z_ = 10f;
                    }
                    else
                    {
                        this.z_ = 0f;
                    }
                }
                else if (this.state_ == 30)
                {
                    this.frame_ = (this.frame_ + 1) % 32767;
                }
                else if (this.state_ == 26)
                {
                    this.frame_ = (this.frame_ + 1) % 32767;
                    // State 26, knockback: each frame pushes GetFrameLimitKnockBack() - frame_
                    // units, so the push shrinks by one per frame; a limit of 10 at frame 3 pushes
                    // 7. The push runs against the facing, using the same axes as the facing rule
                    // below (facing 0 means negative y, so the push is +y).
                    float num2 = (float)(this.GetFrameLimitKnockBack() - this.frame_);
                    float num3 = 0f;
                    float num4 = 0f;
                    if (this.dir_ == 0)
                    {
                        num4 += num2;
                    }
                    if (this.dir_ == 2)
                    {
                        num4 -= num2;
                    }
                    if (this.dir_ == 3)
                    {
                        num3 += num2;
                    }
                    if (this.dir_ == 1)
                    {
                        num3 -= num2;
                    }
                    // A push onto an unwalkable spot is cancelled. Velocity is zeroed so the
                    // integration step later adds nothing on top.
                    if (!IsWalk(this.x_ + num3, this.y_ + num4))
                    {
                        num3 = 0f;
                        num4 = 0f;
                    }
                    this.x_ += num3;
                    this.y_ += num4;
                    this.vx_ = 0f;
                    this.vy_ = 0f;
                }
                else if (this.state_ == 24)
                {
                    this.frame_ = (this.frame_ + 1) % 32767;
                    float num5 = 0f;
                    float num6 = 0f;
                    // State 24 sets height from AppData.QuadraticFunction of frame_ and pushes 3
                    // units per frame against the facing.
                    this.z_ = AppData.QuadraticFunction(-0.5f, (float)this.frame_, 8f, 32f);
                    if (this.dir_ == 0)
                    {
                        num6 += 3f;
                    }
                    if (this.dir_ == 2)
                    {
                        num6 -= 3f;
                    }
                    if (this.dir_ == 3)
                    {
                        num5 += 3f;
                    }
                    if (this.dir_ == 1)
                    {
                        num5 -= 3f;
                    }
                    // From GetFrameLimitShibouMae() on, both the push and the height stop. Type 3
                    // humans skip the walkability check.
                    if (this.frame_ >= this.GetFrameLimitShibouMae())
                    {
                        num5 = 0f;
                        num6 = 0f;
                        this.z_ = 0f;
                    }
                    if (type_ != 3 && !IsWalk(this.x_ + num5, this.y_ + num6))
                    {
                        num5 = 0f;
                        num6 = 0f;
                    }
                    this.x_ += num5;
                    this.y_ += num6;
                    this.vx_ = 0f;
                    this.vy_ = 0f;
                }
                else
                {
                    this.frame_ = 0;
                }
            }
            // Only states 28, 29 and 24 keep a height; every other state is put back on the
            // ground.
            if (this.state_ != 28 && this.state_ != 29 && this.state_ != 24)
            {
                this.z_ = 0f;
            }
            // Facing follows velocity for humans without a map, for non-type-0 humans, for type 0
            // humans whose GetOnlineFriendId() is -1, and on maps with flag 4. The same
            // dominant-axis rule as code 21 applies, and ties keep the current facing.
            if (map_ == null || type_ != 0 || (type_ == 0 && GetOnlineFriendId() == -1L) || map_.data_.Check(4))
            {
                if (this.vx_ != 0f || this.vy_ != 0f)
                {
                    float num7 = (this.vx_ >= 0f) ? this.vx_ : (-this.vx_);
                    float num8 = (this.vy_ >= 0f) ? this.vy_ : (-this.vy_);
                    if (num7 > num8)
                    {
                        if (this.vx_ < 0f)
                        {
                            this.dir_ = 3;
                        }
                        if (this.vx_ > 0f)
                        {
                            this.dir_ = 1;
                        }
                    }
                    else if (num7 < num8)
                    {
                        if (this.vy_ < 0f)
                        {
                            this.dir_ = 0;
                        }
                        if (this.vy_ > 0f)
                        {
                            this.dir_ = 2;
                        }
                    }
                }
            }
            // Outside skill states, an attack target overrides the velocity facing, because
            // UpdateDir runs after it.
            if (!IsStateSkill() && kougeki_target_ != null)
            {
                UpdateDir(kougeki_target_);
            }
            this.x_ += this.vx_;
            this.y_ += this.vy_;
            int num9 = 0;
            if (map_ != null)
            {
                MapChip mapChip = this.map_.GetMapChip(this.x_, this.y_);
                if (mapChip != null)
                {
                    num9 = mapChip.GetHeight();
                }
            }
            // Two frames of velocity history are kept in tmpvx_/tmpvy_ and tmpvxOld_/tmpvyOld_
            // before the live velocity is cleared.
            this.tmpvxOld_ = this.tmpvx_;
            this.tmpvyOld_ = this.tmpvy_;
            this.tmpvx_ = this.vx_;
            this.tmpvy_ = this.vy_;
            this.vx_ = 0f;
            this.vy_ = 0f;
            UpdateParameter();
            // The decrement comes after the animation step, so moveAfterFrame_ = 1 set by code 0
            // during this frame's Script() animates this frame and then expires.
            if (this.moveAfterFrame_ > 0)
            {
                this.moveAfterFrame_--;
            }
            if (this.effects_ != null)
            {
                int dstDepth = 2147483647;
                apdat_.UpdateEffect(dstDepth, this.effects_);
            }
        }

        /// <summary>
        /// The bubble timer only runs while addParameterFrame_ is 0 or less, and fukidashiNo_ -1
        /// means no bubble. With a maximum of 30, the bubble clears on the 30th counted call.
        /// addParameterWait_ counts down and stops at -1. Once it is 0 or less, a positive
        /// addParameterFrame_ counts up; a wait of 2 lets the frame advance on the second call.
        /// </summary>
        public void UpdateParameter()
        {
            if (this.addParameterFrame_ <= 0 && this.fukidashiNo_ != -1)
            {
                this.fukidashiTime_ += 1;
                if (this.fukidashiTime_ >= this.fukidashiTimeMax_)
                {
                    this.fukidashiNo_ = -1;
                }
            }
            if (this.addParameterWait_ >= 0)
            {
                this.addParameterWait_--;
            }
            if (this.addParameterWait_ <= 0 && this.addParameterFrame_ > 0)
            {
                this.addParameterFrame_++;
            }
        }

        /// <summary>
        /// Each entry is {kind, elapsed, wait, value}. Iterating backwards keeps RemoveElementAt(i)
        /// from skipping the next entry. The wait counts down first, so a wait of 2 is applied on
        /// the third call. Kind 0 adds HP and kind 1 adds SP, and both are then removed; any other
        /// kind stays and only counts elapsed up.
        /// </summary>
        public void UpdateBattleParameter()
        {
            for (int i = this.battleParams_.Size() - 1; i >= 0; i--)
            {
                int[] array = this.battleParams_.ElementAt(i);
                if (array[2] > 0)
                {
                    array[2]--;
                }
                else
                {
                    array[1]++;
                    if (array[0] == 0)
                    {
                        AddHp(array[3]);
                        this.battleParams_.RemoveElementAt(i);
                    }
                    if (array[0] == 1)
                    {
                        AddSp(array[3]);
                        this.battleParams_.RemoveElementAt(i);
                    }
                }
            }
        }

        public void AddBattleParamKaihuku(int value, int wait)
        {
            // Kind 0 is the HP recovery that UpdateBattleParameter applies after wait calls.
            this.battleParams_.AddElement(new int[]
            {
                0,
                0,
                wait,
                value
            });
        }

        public void AddBattleParamKaihukuSp(int value, int wait)
        {
            // Kind 1 is the SP counterpart of the entry above.
            this.battleParams_.AddElement(new int[]
            {
                1,
                0,
                wait,
                value
            });
        }

        /// <summary>
        /// Runs only when script_ is empty and picks or times the next activity. Battle maps
        /// delegate to Control4Battle, and type 0 humans on maps with data flag 2 are not driven
        /// here. Each visit state counts visitTime_ up once per call and, when time is up, hands
        /// over to Action, or to ReturnExit when Action finds nothing.
        /// </summary>
        public void Control()
        {
            if (map_ != null && map_.data_.Check(8))
            {
                bool flag = this.Control4Battle();
                return;
            }
            Human myHuman = apdat_.GetMyHuman();
            if (type_ == 0 && map_.data_.Check(2))
            {
                if (object.ReferenceEquals(this, myHuman))
                {
                    return;
                }
                return;
            }
            int num = 0;
            Character character = GetCharacter();
            if (this.script_.Size() > 0)
            {
                return;
            }
            // In state 0 a new activity is chosen; non-type-0 humans with nothing to do leave.
            if (this.state_ == 0)
            {
                bool flag2 = Action();
                if (!flag2 && type_ != 0)
                {
                    ReturnExit();
                }
            }
            else if (this.state_ == 2 || this.state_ == 9 || this.state_ == 11)
            {
                // A visit state without a building leaves the queue, resets the timer and picks a
                // new activity.
                if (this.visit_ == null)
                {
                    ReturnQueue(false);
                    this.visitTime_ = 0;
                    bool flag3 = Action();
                    if (!flag3)
                    {
                        ReturnExit();
                    }
                }
                else
                {
                    // The structure found at the visit coordinates is preferred, with visit_
                    // itself as the fallback. A building under construction ends the visit.
                    Building building = map_.GetStructBuilding(this.visit_.xi_, this.visit_.yi_);
                    if (building == null)
                    {
                        building = this.visit_;
                    }
                    if (building.IsConstructing())
                    {
                        ClearVisit();
                        bool flag4 = Action();
                        if (!flag4)
                        {
                            ReturnExit();
                        }
                    }
                    else
                    {
                        ChipModel model = building.GetModel(true);
                        num = this.visitTime_;
                        this.visitTime_ = num + 1;
                        // Visit timeline: num2 is the total length (useTime_, or 60 by default),
                        // num3 = num2-20 is the payment moment and num4 = num3-40 is the gauge
                        // moment. With useTime_ 100: gauge at 40, payment at 80, end at 100 plus
                        // visitWait_. With 60, num4 is 0, which a timer incremented from 0 does
                        // not reach, so the gauge step needs a useTime_ above 60.
                        int num2 = 60;
                        if (model.useTime_ > 0)
                        {
                            num2 = model.useTime_;
                        }
                        int num3 = num2 - 20;
                        int num4 = num3 - 40;
                        VisitAnimeData visitAnimeData = null;
                        if (model.visitAnime_.Length > 0)
                        {
                            // Taking seed_ modulo the animation count gives each human a fixed
                            // animation for a model.
                            int num5 = this.seed_ % model.visitAnime_.Length;
                            visitAnimeData = apdat_.visitAnimeData_[(int)model.visitAnime_[num5]];
                        }
                        // Bubble moment: 5% of the duration, 30% in state 11, and otherwise frame
                        // 22 for models without flag 8. With 60 frames that gives 3, or 18 in
                        // state 11.
                        int num6 = num2 * 5 / 100;
                        if (this.state_ == 11)
                        {
                            num6 = num2 * 30 / 100;
                        }
                        else if (!model.Check(8))
                        {
                            num6 = 22;
                        }
                        // The model's bubble list takes priority over the animation's list; either
                        // bubble lasts 30 frames.
                        if (visitAnimeData != null && this.visitTime_ == num6 && ((int)apdat_.save_.ints[10] != 0 || AppData.Random(2) == 0))
                        {
                            if (model.fukidashi_.Length > 0)
                            {
                                int num7 = AppData.Random(model.fukidashi_.Length);
                                if (!model.Check(8))
                                {
                                    this.SetFukidashi(model.fukidashi_[num7], 30);
                                }
                                else
                                {
                                    this.SetFukidashi(model.fukidashi_[num7], 30);
                                }
                            }
                            else if (visitAnimeData.fukidashi_.Length > 0)
                            {
                                int num8 = AppData.Random(visitAnimeData.fukidashi_.Length);
                                if (!model.Check(8))
                                {
                                    this.SetFukidashi(visitAnimeData.fukidashi_[num8], 30);
                                }
                                else
                                {
                                    this.SetFukidashi(visitAnimeData.fukidashi_[num8], 30);
                                }
                            }
                        }
                        int num9 = this.headCenterX_;
                        int num10 = this.headTopY_ - 12;
                        if (this.visitTime_ == num4 && model.item_ != -1)
                        {
                            // Each visit adds 1200 to the building's gauge plus a percentage bonus
                            // from GetMachiTokutyouValue(3), with 50 more when
                            // IsEnableMachiOkoshi(2) is on. For example, 25 adds 300 for 1500 in
                            // total, and a positive percentage adds at least 1.
                            int num11 = 1200;
                            int num12 = 0;
                            int machiTokutyouValue = apdat_.scene_.GetMachiTokutyouValue(3);
                            if (apdat_.scene_.IsEnableMachiOkoshi(2))
                            {
                                machiTokutyouValue += 50;
                            }
                            if (machiTokutyouValue > 0)
                            {
                                num12 = num11 * machiTokutyouValue / 100;
                                if (num12 < 1)
                                {
                                    num12 = 1;
                                }
                            }
                            num11 += num12;
                            // The gauge only grows while visitNum_ is below itemCount_ and
                            // ZissekiRankData.IsSoukoItemMantan() is false.
                            if (building.visitNum_ < model.itemCount_ && !ZissekiRankData.IsSoukoItemMantan())
                            {
                                apdat_.AddEffectGaugeUp(map_.effect_, num9, num10, 115, building.visitNum_, building.visitNum_ + num11, model.itemCount_, model.item_, 0);
                                building.visitNum_ += num11;
                            }
                        }
                        if (this.visitTime_ == num3)
                        {
                            // At the payment moment a full gauge grants the model's item and
                            // restarts visitNum_ at 0. Otherwise non-type-2 humans pay: type 1
                            // buys RandomKounyuusuu(visit_) times, the others once.
                            if (model.item_ != -1 && building.visitNum_ >= model.itemCount_ && !ZissekiRankData.IsSoukoItemMantan())
                            {
                                ItemData item = model.GetItem();
                                apdat_.AddEffectGetResearchPoint(map_.effect_, num9, num10, item.icon_, 1, 0);
                                building.visitNum_ = 0;
                                ZissekiRankData.AddItem(item, true);
                            }
                            else if (type_ != 2)
                            {
                                int num13 = 1;
                                if (type_ == 1)
                                {
                                    num13 = RandomKounyuusuu(visit_);
                                }
                                int num14 = 0;
                                num14 = PayEarnings(building, model, num13);
                                // PayEarnings returns 12 frames per payment. Effects that run past
                                // the end extend the visit: with num2 60, timer 40 and 3 payments
                                // (36 frames), visitWait_ becomes 16.
                                if (this.visitTime_ + num14 > num2)
                                {
                                    this.visitWait_ = this.visitTime_ + num14 - num2;
                                }
                            }
                        }
                        if (this.visitTime_ >= num2 + this.visitWait_)
                        {
                            // Model 25 ends by stepping 18 units down and queueing a new action.
                            // The other models go through state 11's exit, which resets
                            // searchCount_ when it is over searchLimit_, or through Action.
                            if (model != null && model.id_ == 25)
                            {
                                ClearVisit();
                                ChangeState(0, false);
                                AddCommandMove((int)this.x_, (int)this.y_ + 18, 0);
                                AddCommandAction();
                            }
                            else
                            {
                                ClearVisit();
                                if (this.state_ == 11)
                                {
                                    if (this.searchCount_ > this.searchLimit_)
                                    {
                                        this.searchCount_ = 0;
                                    }
                                    ReturnExit();
                                }
                                else
                                {
                                    bool flag5 = Action();
                                    if (!flag5)
                                    {
                                        ReturnExit();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (this.state_ == 4)
            {
                // State 4 lasts 60 calls plus visitWait_ with a bubble from animation data 3 at
                // call 10. The strict > ends it on call 61 when the timer starts at 0 and there is
                // no wait. Afterwards the human leaves the building's list and chooses anew.
                num = this.visitTime_;
                this.visitTime_ = num + 1;
                int num15 = 60;
                VisitAnimeData visitAnimeData2 = apdat_.visitAnimeData_[3];
                if (this.visitTime_ == 10 && ((int)apdat_.save_.ints[10] != 0 || AppData.Random(2) == 0))
                {
                    int num16 = AppData.Random(visitAnimeData2.fukidashi_.Length);
                    this.SetFukidashi(visitAnimeData2.fukidashi_[num16], 30);
                }
                if (this.visitTime_ > num15 + this.visitWait_)
                {
                    if (this.visit_ != null)
                    {
                        this.visit_.humans_.RemoveElement(this);
                    }
                    this.visit_ = null;
                    this.visitTime_ = 0;
                    bool flag6 = Action();
                    if (!flag6)
                    {
                        ReturnExit();
                    }
                }
            }
            else if (this.state_ == 12)
            {
                // State 12 follows the same timeline as state 4 with animation data 13.
                num = this.visitTime_;
                this.visitTime_ = num + 1;
                int num17 = 60;
                VisitAnimeData visitAnimeData3 = apdat_.visitAnimeData_[13];
                if (this.visitTime_ == 10 && ((int)apdat_.save_.ints[10] != 0 || AppData.Random(2) == 0))
                {
                    int num18 = AppData.Random(visitAnimeData3.fukidashi_.Length);
                    this.SetFukidashi(visitAnimeData3.fukidashi_[num18], 30);
                }
                if (this.visitTime_ > num17 + this.visitWait_)
                {
                    if (this.visit_ != null)
                    {
                        this.visit_.humans_.RemoveElement(this);
                    }
                    this.visit_ = null;
                    this.visitTime_ = 0;
                    bool flag7 = Action();
                    if (!flag7)
                    {
                        ReturnExit();
                    }
                }
            }
            else if (this.state_ == 6)
            {
                // State 6 follows the same timeline with animation data 1; afterwards types 0 and
                // 2 exit, and other types choose a new activity.
                num = this.visitTime_;
                this.visitTime_ = num + 1;
                int num19 = 60;
                VisitAnimeData visitAnimeData4 = apdat_.visitAnimeData_[1];
                if (this.visitTime_ == 10 && ((int)apdat_.save_.ints[10] != 0 || AppData.Random(2) == 0))
                {
                    int num20 = AppData.Random(visitAnimeData4.fukidashi_.Length);
                    this.SetFukidashi(visitAnimeData4.fukidashi_[num20], 30);
                }
                if (this.visitTime_ > num19 + this.visitWait_)
                {
                    if (this.visit_ != null)
                    {
                        this.visit_.humans_.RemoveElement(this);
                    }
                    this.visit_ = null;
                    this.visitTime_ = 0;
                    if (type_ == 0 || type_ == 2)
                    {
                        if (this.searchCount_ > this.searchLimit_)
                        {
                            this.searchCount_ = 0;
                        }
                        ReturnExit();
                    }
                    else
                    {
                        bool flag8 = Action();
                        if (!flag8)
                        {
                            ReturnExit();
                        }
                    }
                }
            }
            else if (this.state_ == 7 || this.state_ == 8)
            {
                num = this.visitTime_;
                this.visitTime_ = num + 1;
                // States 7 and 8 last a fixed 80 calls, ignore visitWait_ and show a 40-frame
                // bubble from animation data 6 or 7.
                int num21 = 80;
                VisitAnimeData visitAnimeData5 = apdat_.visitAnimeData_[1];
                if (this.state_ == 7)
                {
                    visitAnimeData5 = apdat_.visitAnimeData_[6];
                }
                if (this.state_ == 8)
                {
                    visitAnimeData5 = apdat_.visitAnimeData_[7];
                }
                if (this.visitTime_ == 10 && ((int)apdat_.save_.ints[10] != 0 || AppData.Random(2) == 0))
                {
                    int num22 = AppData.Random(visitAnimeData5.fukidashi_.Length);
                    this.SetFukidashi(visitAnimeData5.fukidashi_[num22], 40);
                }
                if (this.visitTime_ > num21)
                {
                    if (this.visit_ != null)
                    {
                        this.visit_.humans_.RemoveElement(this);
                    }
                    this.visit_ = null;
                    this.visitTime_ = 0;
                    ClearQueue();
                    ClearVisit();
                    MapChip mapChip = GetMapChip();
                    // Afterwards the human steps one chip in its facing: DIRECT4_DIR maps dir_ to
                    // an index into the DIRECT1 offsets, and the move targets cell position 4 of
                    // that chip.
                    int num23 = AppData.DIRECT4_DIR[this.dir_];
                    int xi_ = mapChip.xi_ + AppData.DIRECT1[num23][0];
                    int yi_ = mapChip.yi_ + AppData.DIRECT1[num23][1];
                    MapChip mapChip2 = mapChip.map_.mapchips_[yi_][xi_];
                    int[] cellPos = mapChip2.GetCellPos(4);
                    ChangeState(0, false);
                    AddCommandMove(cellPos[0], cellPos[1], 0);
                }
            }
        }

        /// <summary>
        /// Pays the building's param 0 once per purchase (num times) and spawns floating money
        /// effects. It returns the frame span they need, 12 per payment, or 0 when param 0 is not
        /// positive.
        /// </summary>
        private int PayEarnings(Building visit, ChipModel model, int num = 1)
        {
            int num2 = 0;
            int num3 = 0;
            int num4 = this.headCenterX_;
            int num5 = this.headTopY_ - 12;
            int num6 = -1;
            int num7 = -1;
            // Effects sit 12 above the head unless the model lacks flag 8. In that case they go on
            // a random cell (Random(9)) of a chip chosen by the building frame: frame 0 uses the
            // chip above, frame 3 the chip to the left, frames 1 and 2 the chip itself, and only
            // when CheckLot accepts it.
            if (model != null && !model.Check(8))
            {
                MapChip mapChip = GetMapChip();
                int[] visitPos = mapChip.GetVisitPos(-1);
                int[] cellLocation = map_.GetCellLocation(visitPos[0], visitPos[1]);
                if (visit_.GetFrame() == 0)
                {
                    num6 = cellLocation[0];
                    num7 = cellLocation[1] - 1;
                }
                else if (visit_.GetFrame() == 3)
                {
                    num6 = cellLocation[0] - 1;
                    num7 = cellLocation[1];
                }
                else if (visit_.GetFrame() == 1)
                {
                    num6 = cellLocation[0];
                    num7 = cellLocation[1];
                }
                else if (visit_.GetFrame() == 2)
                {
                    num6 = cellLocation[0];
                    num7 = cellLocation[1];
                }
                if (map_.CheckLot(num6, num7))
                {
                    int[] cellPos = map_.mapchips_[num7][num6].GetCellPos(AppData.Random(9));
                    num4 = cellPos[0];
                    num5 = cellPos[1] + this.headOffY_;
                }
            }
            MapChip mapChip2 = visit.GetMapChip();
            int param = visit.GetParam(0);
            if (param > 0)
            {
                // IsEnableMachiOkoshi(1) adds half in integer math (7 becomes 10), and
                // IsEnableMachiOkoshi(0) halves with a floor of 1. With both on, 7 becomes 10 and
                // then 5.
                if (apdat_.scene_.IsEnableMachiOkoshi(1))
                {
                    param += param / 2;
                }
                if (apdat_.scene_.IsEnableMachiOkoshi(0))
                {
                    param /= 2;
                    if (param < 1)
                    {
                        param = 1;
                    }
                }
                // Each effect shows the running total, with param as the increment after the
                // first, and starts num2 frames later. With 3 payments of 100 the effects are
                // (100, -1, 12 frames, delay 0), (200, 100, 12, 12) and (300, 100, 30, 24); the
                // last one lasts 30 frames, and the method returns 36.
                int i = 0;
                while (i < num)
                {
                    PayMoney(param);
                    if (i == num - 1)
                    {
                        if (num3 == 0)
                        {
                            apdat_.AddEffectSurplus(map_.effect_, num4, num5, param, -1, 30, 0);
                        }
                        else
                        {
                            apdat_.AddEffectSurplus(map_.effect_, num4, num5, num3 + param, param, 30, num2);
                        }
                    }
                    else if (num3 == 0)
                    {
                        apdat_.AddEffectSurplus(map_.effect_, num4, num5, param, -1, 12, num2);
                    }
                    else
                    {
                        apdat_.AddEffectSurplus(map_.effect_, num4, num5, num3 + param, param, 12, num2);
                    }
                    num3 += param;
                    num2 += 12;
                    i++;
                }
            }
            return num2;
        }

        /// <summary>
        /// Returns the closest other human on this map that is visible and attackable, or null.
        /// Non-type-3 searchers get null while the battle's escape_ is set. Type 1 humans are never
        /// targets; type 3 skips type 3, and other types skip types 0 and 2. A positive distance
        /// also requires that CheckKyoriHanareteru is false and the obstacle check passes; 0 or
        /// less disables both checks. On equal distances, the earlier human in humans_ wins because
        /// the comparison is strict.
        /// </summary>
        public Human GetNearTarget(int distance)
        {
            if (type_ != 3)
            {
                if (apdat_.battle_.escape_)
                {
                    return null;
                }
            }
            Human result = null;
            double num = 0.0;
            for (int i = 0; i < apdat_.humans_.Size(); i++)
            {
                Human human = apdat_.humans_.ElementAt(i);
                if (!object.ReferenceEquals(human, this))
                {
                    if (human.Visible())
                    {
                        if (human.IsAttackOK())
                        {
                            if (human.map_ == map_)
                            {
                                if (human.type_ != 1)
                                {
                                    if (type_ == 3)
                                    {
                                        if (human.type_ == 3)
                                        {
                                            continue;
                                        }
                                    }
                                    else if (human.type_ == 0 || human.type_ == 2)
                                    {
                                        continue;
                                    }
                                    if (human.IsAttackOK())
                                    {
                                        float num2 = System.Math.Abs(human.x_ - this.x_);
                                        float num3 = System.Math.Abs(human.y_ - this.y_);
                                        if (distance <= 0 || !this.CheckKyoriHanareteru(human, distance))
                                        {
                                            if (distance <= 0 || this.CheckSyougaibutsuNashi(human, distance))
                                            {
                                                double distance2 = GetDistance(human);
                                                if (result == null || distance2 < num)
                                                {
                                                    result = human;
                                                    num = distance2;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public bool CheckSyougaibutsuNashi(Human check, int distance)
        {
            // Delegates to the coordinate overload with this human's position and the checked
            // human's position.
            return CheckSyougaibutsuNashi(this.x_, this.y_, check.x_, check.y_, distance);
        }
    }
}
