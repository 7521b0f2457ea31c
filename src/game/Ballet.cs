/*
 * Models one shot that travels from an attacking Human toward a target Human, built from weapon
 * data, skill data or neither. Update first counts down wait_, then advances frame_ until it
 * passes GetFrameLimit. At that point it sends a damage command to apdat_.battle_ and switches to
 * STATE_DISPOSE. GetSebId, GetSebFrame, GetAlpha and the GetDraw methods supply what is drawn each
 * frame. Serialize and Deserialize store Humans as indexes into apdat_.humans_ and data by id_.
 */
namespace game
{
  public class Ballet
  {
    /// <summary>
    /// Filled from AppData.GetInstance by whichever constructor runs first, then shared by every
    /// instance.
    /// </summary>
    private static main.AppData apdat_;

    public int frame_;
    public float fromX_;
    public float fromY_;
    public float fromZ_;
    public int dir_; // 呪文の方向
    public int state_;
    public Human human_; // 自分がbulletを打ち出したやつ
    public Human target_; // 打ち出す先,opponentのこと！
    public data.EquipData equipData_;
    public data.SkillData skillData_;
    public bool critical_;
    public bool knockback_;
    public int damage_;
    public int wait_; // 弾が飛んでくるまでのwait

    public const int STATE_FLY = 0;
    public const int STATE_DISPOSE = 1;

    /// <summary>
    /// A single array reused by every GetDrawPos call on every instance; the next call overwrites
    /// it, so a caller must read or copy the values first.
    /// </summary>
    private static float[] _appear_point = new float[3];

    public const int YAMANARI_HEIGHT = 60;

    public Ballet()
    {
      if (apdat_ == null)
      {
        apdat_ = main.AppData.GetInstance();
      }
      ChangeState(STATE_FLY);
    }

    public Ballet(Human from, Human to, data.EquipData bukidata,
      int damage, bool critical, bool knockback, int wait)
    {
      if (apdat_ == null)
      {
        apdat_ = main.AppData.GetInstance();
      }

      ChangeState(STATE_FLY);
      fromX_ = from.x_;
      fromY_ = from.y_;
      fromZ_ = from.z_;

      human_ = from;
      target_ = to;

      equipData_ = bukidata;
      skillData_ = null;

      damage_ = damage;
      critical_ = critical;
      knockback_ = knockback;

      dir_ = human_.dir_;
      // Must come after ChangeState, which resets frame_ to 0.
      frame_ = 1; // ボウガンや銃などの武器だと、0だと攻撃宣言の演出がおかしくなるので

      wait_ = wait;
    }

    public Ballet(Human from, Human to, data.SkillData skilldata,
      int damage, bool critical, bool knockback, int wait)
    {
      if (apdat_ == null)
      {
        apdat_ = main.AppData.GetInstance();
      }

      ChangeState(STATE_FLY);
      fromX_ = from.x_;
      fromY_ = from.y_;
      fromZ_ = from.z_;

      human_ = from;
      target_ = to;

      // ターゲットが有効な場合は、ターゲットの位置から再生
      if (skilldata.Check(8) && target_ != null)
      {
        fromX_ = target_.x_;
        fromY_ = target_.y_;
        fromZ_ = target_.z_;
      }

      equipData_ = null;
      skillData_ = skilldata;
      damage_ = damage;
      critical_ = critical;
      knockback_ = knockback;

      dir_ = human_.dir_;
      frame_ = 1; // ボウガンや銃などの武器だと、0だと攻撃宣言の演出がおかしくなるので

      wait_ = wait;
    }

    public Ballet(Human from, Human to, int damage, bool critical, bool knockback, int wait)
    {
      if (apdat_ == null)
      {
        apdat_ = main.AppData.GetInstance();
      }

      ChangeState(STATE_FLY);
      fromX_ = from.x_;
      fromY_ = from.y_;
      fromZ_ = from.z_;

      human_ = from;
      target_ = to;

      equipData_ = null;
      skillData_ = null;

      damage_ = damage;
      critical_ = critical;
      knockback_ = knockback;

      dir_ = human_.dir_;
      frame_ = 1; // ボウガンや銃などの武器だと、0だと攻撃宣言の演出がおかしくなるので

      wait_ = wait;
    }

    public void ChangeState(int state)
    {
      frame_ = 0;
      state_ = state;
    }

    //---------------------------------------------------
    // シリアライズ
    // 構造や内容を変更したら、Apdat.SERIAL_VERSIONを上げて互換性エラーにしてください
    //---------------------------------------------------

    public void Serialize(java.io.OutputStream os)
    {
      // Deserialize reads the fields in exactly this order and with these widths. Humans are
      // written as short indexes into apdat_.humans_ and data as id_, with -1 meaning none.
      bririlin.unity.util.StreamUtil.WriteInt(os, frame_);
      bririlin.unity.util.StreamUtil.WriteFloat(os, fromX_);
      bririlin.unity.util.StreamUtil.WriteFloat(os, fromY_);
      bririlin.unity.util.StreamUtil.WriteFloat(os, fromZ_);
      bririlin.unity.util.StreamUtil.WriteInt(os, dir_);
      bririlin.unity.util.StreamUtil.WriteInt(os, state_);
      bririlin.unity.util.StreamUtil.WriteShort(os, (short)apdat_.humans_.IndexOf(human_));
      int target_id = -1;
      if (target_ != null) target_id = apdat_.humans_.IndexOf(target_);
      bririlin.unity.util.StreamUtil.WriteShort(os, (short)target_id);
      target_id = -1;
      if (equipData_ != null) target_id = equipData_.id_;
      bririlin.unity.util.StreamUtil.WriteInt(os, target_id);
      target_id = -1;
      if (skillData_ != null) target_id = skillData_.id_;
      bririlin.unity.util.StreamUtil.WriteInt(os, target_id);
      bririlin.unity.util.StreamUtil.WriteBoolean(os, critical_);
      bririlin.unity.util.StreamUtil.WriteBoolean(os, knockback_);
      bririlin.unity.util.StreamUtil.WriteInt(os, damage_);
      bririlin.unity.util.StreamUtil.WriteInt(os, wait_);
    }

    public void Deserialize(java.io.InputStream stream)
    {
      frame_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
      fromX_ = bririlin.unity.util.StreamUtil.ReadFloat(stream);
      fromY_ = bririlin.unity.util.StreamUtil.ReadFloat(stream);
      fromZ_ = bririlin.unity.util.StreamUtil.ReadFloat(stream);
      dir_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
      state_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
      // A stored -1 leaves human_, target_, equipData_ or skillData_ as it was. Any other value is
      // looked up directly in apdat_.humans_, equipData_ or skillData_.
      int target_id = bririlin.unity.util.StreamUtil.ReadShort(stream);
      if (target_id != -1)
      {
        human_ = apdat_.humans_.ElementAt(target_id);
      }
      target_id = bririlin.unity.util.StreamUtil.ReadShort(stream);
      if (target_id != -1)
      {
        target_ = apdat_.humans_.ElementAt(target_id);
      }
      target_id = bririlin.unity.util.StreamUtil.ReadInt(stream);
      if (target_id != -1)
      {
        equipData_ = apdat_.equipData_[target_id];
      }
      target_id = bririlin.unity.util.StreamUtil.ReadInt(stream);
      if (target_id != -1)
      {
        skillData_ = apdat_.skillData_[target_id];
      }
      critical_ = bririlin.unity.util.StreamUtil.ReadBoolean(stream);
      knockback_ = bririlin.unity.util.StreamUtil.ReadBoolean(stream);
      damage_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
      wait_ = bririlin.unity.util.StreamUtil.ReadInt(stream);
    }

    public void Update()
    {
      // 弾が飛んでくるまで待つ
      if (wait_ > 0)
      {
        wait_--;
        return;
      }

      // 弾が飛んでくる
      frame_ = (frame_ + 1) % int.MaxValue;

      if (state_ == STATE_FLY)
      {
        // frame_ starts at 1 and rises by one per call once the wait is over, wrapping to 0 at
        // int.MaxValue. With a frame limit of 10, the command goes out on the tenth call, when
        // frame_ reaches 11.
        if (frame_ > GetFrameLimit())
        {
          if (target_ != null) // 有効なtargetのみ
          {
            if (human_.IsMeityuu(target_) == true)
            {
              Human.trace2_ = 203;
              // When human_.IsMeityuu(target_) is true, damage_ is sent along with the skill id or
              // -1, and a skill also runs UseSkill. Otherwise the same command goes out with -1 in
              // place of damage_.
              apdat_.battle_.AddCommandDamage(
                0, human_.id_, target_.id_, damage_, critical_, knockback_
                  , -1, (skillData_ != null) ? skillData_.id_ : -1, -1, false);

              if (skillData_ != null)
              {
                apdat_.battle_.UseSkill(human_, target_, skillData_, 0, null, true, true, -1, -1);
              }
            }
            else
            {
              Human.trace2_ = 204;
              apdat_.battle_.AddCommandDamage(
                0, human_.id_, target_.id_, -1, critical_, knockback_
                  , -1, (skillData_ != null) ? skillData_.id_ : -1, -1, false);
            }
          }
          // Reached whether or not there is a target, so a shot without a target ends without
          // sending any command.
          ChangeState(STATE_DISPOSE);
        }
      }
    }

    /// <summary>
    /// Frame count of the flight animation: the weapon's tamaSeb_ in resBuki_, else the skill's
    /// tamaSebEffect_ in resBattle_, else resBattle_ entry 70. The direction offsets from GetSebId
    /// are not added here.
    /// </summary>
    public int GetFrameLimit()
    {
      if (equipData_ != null)
      {
        return apdat_.resBuki_.seb[equipData_.tamaSeb_].GetMaxFrame();
      }
      else if (skillData_ != null)
      {
        return apdat_.resBattle_.seb[skillData_.tamaSebEffect_].GetMaxFrame();
      }

      return apdat_.resBattle_.seb[70].GetMaxFrame();
    }

    /// <summary>
    /// A weapon or a type 1 skill adds dir_ to its base id (base 40 with dir_ 2 gives 42). Other
    /// skills add dir_ * 10 (dir_ 3 gives base + 30), and no data gives 70 plus
    /// GetKougekiZokusei().
    /// </summary>
    public int GetSebId()
    {
      if (equipData_ != null)
      {
        return equipData_.tamaSeb_ + dir_;
      }
      else if (skillData_ != null && skillData_.type_ == 1)
      {
        return skillData_.tamaSebEffect_ + dir_;
      }
      else if (skillData_ != null)
      { // 普通にダメージ受ける系の特技
        return skillData_.tamaSebEffect_ + dir_ * 10;
      }

      return 70 + human_.GetKougekiZokusei();
    }

    public int GetSebFrame()
    {
      return frame_;
    }

    public int GetDrawX()
    {
      return (int)GetDrawPos()[0];
    }

    public int GetDrawY()
    {
      // Subtracting the height moves the sprite up the screen: y 300 with height 11 gives 289.
      return (int)(GetDrawPos()[1] - GetDrawPos()[2]); // yから上方向に移動する
    }

    /**
     * アルファとかかけるかも
     */
    public int GetAlpha()
    {
      int alpha = 255;
      if (skillData_ != null && skillData_.alphaDst_ != 0)
      {
        alpha = skillData_.alphaDst_;
      }

      return alpha;
    }

    /// <summary>
    /// Returns x, y and a height in the shared array. The base point is the target's position when
    /// there is one, otherwise the starting point.
    /// </summary>
    public float[] GetDrawPos()
    {
      if (target_ != null)
      {
        _appear_point[0] = target_.x_;
        _appear_point[1] = target_.y_;
      }
      else
      {
        _appear_point[0] = fromX_;
        _appear_point[1] = fromY_;
      }

      // 飛ばさない特技は固定値
      if (skillData_ != null && skillData_.Check(8) == true)
      {
        // Skills passing Check(8) stay at the base point with a fixed height.
        _appear_point[2] = 11f;
        return _appear_point;
      }


      if (skillData_ == null && equipData_ == null)
      {
        _appear_point[2] = 11f; // unarm
      }
      else if (skillData_ != null || equipData_.bukiType_ == 3)
      {
        _appear_point[2] = 11f;
      }
      else if (equipData_.bukiType_ == 4)
      {
        _appear_point[2] = 14f;
      }

      // 向いている方向に48ドットずらした位置
      float gunX_ = _appear_point[0];
      float gunY_ = _appear_point[1];
      // A point 48 units out along the attacker's facing: dir_ 0 subtracts from y, 1 adds to x, 2
      // adds to y, 3 subtracts from x. It is used as the end point only when there is no target.
      if (human_.dir_ == 0)
      {
        gunY_ -= 48;
      }
      else if (human_.dir_ == 1)
      {
        gunX_ += 48;
      }
      else if (human_.dir_ == 2)
      {
        gunY_ += 48;
      }
      else if (human_.dir_ == 3)
      {
        gunX_ -= 48;
      }

      if (state_ == STATE_FLY)
      {
        // Unarmed shots, the remaining skills and weapon type 2 move from the starting point
        // raised by fromZ_ to the target's y plus half its headOffY_.
        if ((skillData_ == null && equipData_ == null) ||
          skillData_ != null || equipData_.bukiType_ == 2)
        {
          _appear_point[2] = 11f;
          float srcX = fromX_;
          float srcY = (fromY_ - fromZ_);

          float dstX = fromX_;
          float dstY = (fromY_ - fromZ_);
          if (target_ != null)
          {
            dstX = target_.x_;
            dstY = target_.y_ + target_.headOffY_ / 2; // 顔の高さを攻撃する
          }
          else
          {
            dstX = gunX_;
            dstY = gunY_;
          }
          // The path is split into ten steps and frame_ selects the step: src x 100, dst x 200 and
          // frame_ 5 give 150. Frames past 10 continue beyond the destination along the same line.
          float ax = (dstX - srcX) / 10f;
          float ay = (dstY - srcY) / 10f;

          float aaxx = srcX + ax * frame_;
          float aayy = srcY + ay * frame_;

          // 生成位置からターゲットへの直線を何分割かして、そのポイントからどれだけ離すか
          int height = YAMANARI_HEIGHT;
          if (skillData_ == null && equipData_ == null)
          {
            height = 30;
          }
          // The height comes from AppData.GetParabolaValue(YAMANARI_HEIGHT, or 30 when unarmed,
          // 10, frame_).
          float zoffk = main.AppData.GetParabolaValue(height, 10, frame_);
          _appear_point[0] = aaxx;
          _appear_point[1] = aayy;
          _appear_point[2] = zoffk;
        }
        else if (equipData_.bukiType_ == 3)
        {
          // Weapon type 3 follows the same ten-step line between ground positions, at a fixed
          // height of 14 and with no arc.
          _appear_point[2] = 14f;
          // 槍の場合はどすっという感じで飛んでいく
          float srcX = fromX_;
          float srcY = fromY_;
          float dstX = fromX_;
          float dstY = fromY_;
          if (target_ != null)
          {
            dstX = target_.x_;
            dstY = target_.y_;
          }
          else
          {
            dstX = gunX_;
            dstY = gunY_;
          }
          float ax = (dstX - srcX) / 10f;
          float ay = (dstY - srcY) / 10f;
          float aaxx = srcX + ax * frame_;
          float aayy = srcY + ay * frame_;
          _appear_point[0] = aaxx;
          _appear_point[1] = aayy;
        }
      }

      // Other weapon types, and any shot outside STATE_FLY, keep the base point.
      return _appear_point;
    }
  }
}
