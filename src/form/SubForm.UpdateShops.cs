/*
 * Advances one update of a SubForm for whichever sub-screen type_ names, in a single if-else
 * chain. The chain covers shops, skill learning and customisation, friend search and requests,
 * quests and their clear screens, pets and fusion, equipment enhancement, requests, town screens
 * and character creation. Most branches follow the same order: pop once a fade-out has finished,
 * then handle a child form that has returned through dialog_, friendForm_ or bform_, then react to
 * key 1048576 or a soft label. A parent hands data to a child it pushes through fields such as
 * value0_, value1_, ary1_ to ary3_ and human_, and reads the child's result_, select_, page_ and
 * lists back on a later update. Server lookups run on a JThread that reports through threadState_,
 * which the owning branch polls on each update before it takes any input.
 */
using System;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.graph;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using kfw.panel;
using main;
using network;
using network.socket;
using system;
using system.billing;
using system.billing.ui;
using system.form;
using system.friend;
using system.friend.ui;
using system.panel;
using game;
using data;
namespace form {
public partial class SubForm : MyFormBase {
  /// <summary>
  /// Per-frame update for every sub-screen, chosen by type_. It returns the result of Push or Pop
  /// when the form stack changes, and true otherwise.
  /// </summary>
  private bool Update2() {
  // Both equipment shops share this branch and differ only in which one-time event, 15 or 16, they
  // run. ary1_ holds their EquipData rows, select_ is the highlighted row, and value2_ records
  // whether a purchase result is showing.
  if (type_ == TYPE.SHOP_BUKI || type_ == TYPE.SHOP_BOUGU) {
    // Once the fade-out has finished, every listed item loses its new_ mark before the pop, so the
    // mark does not show again on the next visit.
    if (IsFeedOutFinish()) {
      // ary1_ is read as EquipData here, while the item and special shops read the same field as
      // ItemData, so each shop type's list must hold that kind of row.
      for (int i = 0;i < ary1_.Size ();i ++) {
        EquipData data = (EquipData) ary1_.ElementAt (i);
        data.new_ = false;
      }
      // Pop is returned straight away, so no input is handled on the update in which the fade-out
      // ends.
      return base.Pop ();
    }
    // Each event starts only while CheckAlreadyEvent reports it as not yet run, and input handling
    // below still goes on in the same update.
    if (type_ == TYPE.SHOP_BUKI && !apdat_.CheckAlreadyEvent (15)) {
      apdat_.ExecEvent (15, null, null);
    }
    if (type_ == TYPE.SHOP_BOUGU && !apdat_.CheckAlreadyEvent (16)) {
      apdat_.ExecEvent (16, null, null);
    }
    // Taking the value modulo int.MaxValue keeps frame_ non-negative; it wraps to 0 instead of
    // overflowing.
    frame_ = (frame_ + 1) % int.MaxValue;
    // seb [8] gets one Frame call per update, whether or not a key is pressed, as in the other
    // animated screens of this method.
    apdat_.resCom_.seb [8].Frame ();
    // Purchases use CheckKeyPulse, while the item shop's quantity changes use CheckKeyRepeat. Only
    // the first matching input in this else-if chain is handled per update.
    if (canvas_.CheckKeyPulse (1048576)) {
      // value2_ acts as a toggle. At 0 a press buys; at 1 the purchase result is showing and the
      // next press only clears it.
      if (value2_ == 0) {
        // The highlighted row supplies both the price and the EquipData that the new Equip is
        // built from.
        EquipData data = (EquipData) ary1_.ElementAt (select_);
        int price = data.GetPrice ();
        // An item priced at zero or below is never bought, and no money is taken.
        if (price <= 0) {
          // Returning without touching value2_ leaves the shop in its buy state, so a later press
          // simply tries again.
          return true;
        }
        // The money check comes before SubMoney, so a purchase cannot take the balance below zero.
        if (apdat_.GetMoney () < price) {
          // The shortage form is pushed before any state changes, so money, inventory and value2_
          // stay as they were and the next press tries again.
          return base.Push (new SubFormOkanegaTarimasenSub ());
        }
        // The second argument is 0 for every payment in this method; its meaning lies in SubMoney.
        apdat_.SubMoney (price, 0);
        apdat_.PlaySe (8);
        // The bought equipment takes the shop's current attribute from GetShopZokusei.
        Equip equip = new Equip (data, apdat_.GetShopZokusei ());
        // A new Equip is built for each purchase, so buying the same row twice adds two separate
        // pieces to the inventory.
        apdat_.AddEquip (equip);
        // Resetting frame_ restarts the post-purchase animation from its first frame.
        frame_ = 0;
        value2_ = 1;
      } else {
        value2_ = 0;
      }
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.URU)) {
      // The URU soft label pushes a fresh SHOP_KAITORI_ITEM_LIST form. The shop's select_, value2_
      // and pending state are not touched by the push.
      SubForm subForm = new SubForm (TYPE.SHOP_KAITORI_ITEM_LIST);
      return base.Push (subForm);
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.MODORU)) {
      // StartFeedOutFull only begins the fade. The pop and the clearing of the new_ marks happen
      // at the top of this branch on the update in which IsFeedOutFinish reports true.
      StartFeedOutFull ();
      return true;
    }
  } else if (type_ == TYPE.SHOP_ITEM) {
    // The item shop buys in bulk: list1_ holds a pending count for each row of ary1_, and one
    // checkout pays for every row whose count is above 0.
    if (IsFeedOutFinish ()) {
      for (int i = 0;i < ary1_.Size ();i ++) {
        ItemData data = (ItemData) ary1_.ElementAt (i);
        data.new_ = false;
      }
      return base.Pop ();
    }
    // Event 14 plays in the item shop the same way events 15 and 16 do in the equipment shops.
    if (!apdat_.CheckAlreadyEvent (14)) {
      apdat_.ExecEvent (14, null, null);
    }
    frame_ = (frame_ + 1) % int.MaxValue;
    apdat_.resCom_.seb [8].Frame ();
    // The highlighted row is read on every update because both quantity keys need its haveMax_ and
    // its stock.
    ItemData item = (ItemData) ary1_.ElementAt (select_);
    // Key 65536 lowers and key 262144 raises the highlighted row's count, and each key wraps at
    // its own end of the range.
    if (canvas_.CheckKeyRepeat (65536)) {
      // Decreasing from a count of 0 wraps to the largest amount that still fits: haveMax_ minus
      // the current stock. For example, haveMax_ 99 and stock 90 give 9. If nothing fits, the
      // count stays at 0.
      if (list1_ [select_] == 0) {
        // zero always holds 0 here, because this branch only runs when the count is 0.
        int zero = list1_ [select_];
        int max = item.haveMax_ - zero - item.GetStock ();
        // When the stock already reaches haveMax_, max is 0 or less and the count simply stays at
        // 0.
        if (max > 0) {
          list1_ [select_] = max;
        }
      } else {
        // ClampMin keeps the count at 0 or above.
        list1_ [select_] = AppData.ClampMin (list1_ [select_] - 1, 0);
      }
    } else if (canvas_.CheckKeyRepeat (262144)) {
      // n is the pending count before this press, so max is the room that would still be left
      // after it.
      int n = list1_ [select_];
      // max is the room left after the stock and the pending count. For example, haveMax_ 99,
      // stock 90 and count 9 give 0, so the next increase wraps the count back to 0.
      int max = item.haveMax_ - n - item.GetStock ();
      // With room left the count rises by 1. For example, haveMax_ 99, stock 90 and count 3 leave
      // room 6, so the count becomes 4.
      if (max > 0) {
        // The count is also clamped to haveMax_ on its own.
        list1_ [select_] = AppData.Clamp (list1_ [select_] + 1, 0, item.haveMax_);
      } else {
        list1_ [select_] = 0;
      }
    }
    // Key 1048576 either checks out, when select2_ is non-zero, or dismisses a showing purchase
    // result.
    if (canvas_.CheckKeyPulse (1048576)) {
      if (select2_ != 0) {
        // select2_ is cleared before any check, so a refused checkout needs the control to be hit
        // again before another attempt.
        select2_ = 0;
        // total adds price times count over every row. For example, 3 items at 50 plus 2 at 20
        // give 190.
        int total = 0;
        // The loop covers list1_.Length rows and reads ary1_ only for rows that have a count, so
        // every such row must also exist in ary1_.
        for (int i = 0;i < list1_.Length;i ++) {
          if (list1_ [i] > 0) {
            ItemData data = (ItemData) ary1_.ElementAt (i);
            total += data.GetPrice () * list1_ [i];
          }
        }
        // A zero total means nothing was chosen, so no money is taken and no sound plays.
        if (total <= 0) {
          return true;
        }
        // The whole total is checked at once: if money falls short, nothing is bought and every
        // pending count is kept for the player to reduce.
        if (apdat_.GetMoney () < total) {
          return base.Push (new SubFormOkanegaTarimasenSub ());
        }
        // Payment comes before any stock is added, and stock is added only for rows that had a
        // count.
        apdat_.SubMoney (total, 0);
        apdat_.PlaySe (8);
        // omise_tachiyotta_ makes the party screen skip its "not restocked" warning.
        apdat_.omise_tachiyotta_ = true;
        for (int i = 0;i < list1_.Length;i ++) {
          if (list1_ [i] > 0) {
            ItemData data = (ItemData) ary1_.ElementAt (i);
            // AddStock receives the pending count, so a count of 3 adds 3 to that item's stock.
            data.AddStock (list1_ [i]);
          }
          // Every row's count is cleared after the purchase, including rows that bought nothing.
          list1_ [i] = 0;
        }
        // frame_ and value2_ are set as in the equipment shop, so the same post-purchase state
        // follows a bulk checkout.
        frame_ = 0;
        value2_ = 1;
      } else {
        // With no checkout requested, a press only dismisses a result that is showing.
        if (value2_ != 0) {
          value2_ = 0;
        }
      }
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.URU)) {
      // The URU and MODORU soft labels act here exactly as in the equipment shops.
      SubForm subForm = new SubForm (TYPE.SHOP_KAITORI_ITEM_LIST);
      return base.Push (subForm);
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.MODORU)) {
      StartFeedOutFull ();
      return true;
    }
  } else if (type_ == TYPE.SHOP_SPECIAL) {
    // The special shop charges tickets (GetMedal) and hearts (GetResearchPoint) instead of money,
    // buys kounyuuKosuu_ units at a time and saves after every purchase.
    if (IsFeedOutFinish ()) {
      for (int i = 0;i < ary1_.Size ();i ++) {
        ItemData data = (ItemData) ary1_.ElementAt (i);
        data.new_ = false;
      }
      return base.Pop ();
    }
    // dialog_ here can only be the ticket-shortage prompt. Result 0, the first button, opens the
    // ticket purchase form.
    if (dialog_ != null) {
      // dialog_ is cleared on both answers, so the prompt's answer is handled only once.
      if (dialog_.result_ == 0) {
        dialog_ = null;
        // BillingForm(2) is the same form that is pushed when medals run short in the stamina
        // recovery and item box screens.
        return base.Push (new BillingForm (2));
      } else {
        // Any other answer simply drops the prompt and lets the update go on.
        dialog_ = null;
      }
    }
    // frame_ is reset on every purchase, while frame2_ is never reset in this branch, so it can
    // serve as the first-update check below.
    frame_ = (frame_ + 1) % int.MaxValue;
    frame2_ = (frame2_ + 1) % int.MaxValue;
    apdat_.resCom_.seb [8].Frame ();
    // frame2_ equals 1 on the first update only. The intro event runs once, or a different event
    // runs if the intro was already seen, and that frame does nothing else.
    if (frame2_ == 1) {
      if (!apdat_.CheckAlreadyEvent (164)) {
        apdat_.ExecEvent (164, null, null);
      } else {
        apdat_.ExecEvent (SOUBI_LIST3_W, null, null);
      }
      return true;
    }
    // The highlighted row's ItemData is read before input, so every purchase check below works on
    // the same item.
    ItemData item = (ItemData) ary1_.ElementAt (select_);
    if (canvas_.CheckKeyPulse (1048576)) {
      // select2_ set to 1000 marks the offerwall button, which takes priority over buying.
      if (select2_ == 1000) {
        // select2_ is cleared before the offerwall opens, so the next press goes back to buying.
        select2_ = 0;
        TapjoyForm.ShowOfferwall ();
        return true;
      }
      // A showing result is dismissed by the press, and nothing is bought.
      if (value2_ != 0) {
        value2_ = 0;
      } else {
        // The purchase quantity is 1 unless the item sets kounyuuKosuu_ to a positive value.
        int kosu = 1;
        // For example, kounyuuKosuu_ 5 buys 5 units for one ticket or heart price.
        if (item.kounyuuKosuu_ > 0) {
          kosu = item.kounyuuKosuu_;
        }
        // Items of type 2 are exempt from the holding limit, because they convert into research
        // points rather than stock.
        if (item.type_ != 2 && item.GetStock () + kosu > item.haveMax_) {
          // With stock 95, kosu 5 and haveMax_ 99, 95 + 5 exceeds 99, so the purchase is refused
          // before any currency is taken. The message is a plain dialog, not stored in dialog_.
          return base.Push (MakeDialog (MyFormBase.LT ("これ以上購入できません。")));
        }
        if (item.GetPriceTicket () > 0) {
          if (apdat_.GetMedal () < item.GetPriceTicket ()) {
            // The prompt is stored in dialog_ so that its answer reaches the check at the top of
            // this branch on a later update.
            dialog_ = MakeDialog (MyFormBase.LT ("チケットが足りません。\nチケットを購入しますか？"), BUTTONSTR_HAI_IIE, 1);
            return base.Push (dialog_);
          } else {
            apdat_.SubMedal (item.GetPriceTicket ());
          }
        }
        // Both ticket and heart prices may apply to one item; each one is checked and deducted
        // separately.
        if (item.GetPriceResearchPoint () > 0) {
          if (apdat_.GetResearchPoint () < item.GetPriceResearchPoint ()) {
            return base.Push (MakeDialog (MyFormBase.LT ("ハートが足りません。")));
          } else {
            apdat_.SubResearchPoint (item.GetPriceResearchPoint ());
          }
        }
        // A type 2 item adds kosu research points instead of stock; for example, kounyuuKosuu_ 10
        // adds 10.
        if (item.type_ == 2) {
          apdat_.AddResearchPoint (kosu);
        } else {
          // Items with flag 512 enlarge the item box by 5 instead of adding stock. bui carries the
          // old and new maximum separated by a tab for the event text.
          if (item.Check (512)) {
            string bui = apdat_.GetItemBoxNumMax () + "\t" + (apdat_.GetItemBoxNumMax () + 5);
            apdat_.AddItemBoxNumMax (5);
            // For a box of 30, bui is 30, a tab, then 35.
            apdat_.ExecEvent (165, bui, null);
          } else {
            // Ordinary items gain kosu units of stock, which the holding-limit check above kept
            // within haveMax_.
            item.AddStock (kosu);
            // Buying item id 9 while connected re-registers the user info with the server.
            if (item.id_ == 9 && NetController.GetInstance ().IsConnectionActive ()) {
              NetController.GetInstance ().ConnectRegistUserInfo ();
            }
          }
        }
        // The sound, result state and save follow every purchase that got this far, whichever of
        // the three outcomes it had.
        apdat_.PlaySe (8);
        frame_ = 0;
        value2_ = 1;
        // The game is saved straight after every successful special-shop purchase.
        apdat_.SaveGame (false, true);
      }
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.URU)) {
      SubForm subForm = new SubForm (TYPE.SHOP_KAITORI_ITEM_LIST);
      return base.Push (subForm);
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.MODORU)) {
      StartFeedOutFull ();
      return true;
    }
  } else if (type_ == TYPE.SHOP_SKILL_MENU) {
    // SHOP_SKILL_MENU has no purchase state. It only pops after a fade-out, fades out on MODORU,
    // and routes menu picks to SKILL_OBOERU_JOB_SENTAKU or SKILL_KAIZOU.
    if (IsFeedOutFinish ()) {
      return base.Pop ();
    }
    if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.MODORU)) {
      // StartFeedOut is used here and StartFeedOutFull in the shops; either way, the pop comes
      // through the IsFeedOutFinish check above.
      StartFeedOut ();
      return true;
    }
    // FrameMenu is called on every update. When it returns an array, the array's first element
    // becomes selectMenu_.
    int[] ret_skillmenu = FrameMenu ();
    // A chosen menu entry is acted on only once frame2_ reaches 10, so its selection animation can
    // play out first.
    if (selectMenu_ != -1 && frame2_ >= 10) {
      if (selectMenu_ == 37) {
        // Menu ids 37 and 28 push their screens without returning, so the reset below still runs
        // in the same update.
        base.Push (new SubForm (TYPE.SKILL_OBOERU_JOB_SENTAKU));
      } else if (selectMenu_ == 28) {
        base.Push (new SubForm (TYPE.SKILL_KAIZOU));
      }
      // The pick is cleared even for ids with no action, so each pick is handled only once.
      selectMenu_ = -1;
      frame2_ = 0;
    }
    if (ret_skillmenu != null) {
      int c = ret_skillmenu [0];
      int s = ret_skillmenu [1];
      // A new pick is stored after the old one has been handled, so it waits for frame2_ to reach
      // 10 again.
      selectMenu_ = c;
    }
  } else if (type_ == TYPE.SOUBI_SEINOU_KYOUKA_KANSEI) {
    // The completion screen only animates and plays sound 7. A press pops it, and
    // SOUBI_SEINOU_KYOUKA then rebuilds its material lists from the equipment, since this type is
    // neither of its two list types.
    frame_ = (frame_ + 1) % int.MaxValue;
    apdat_.resCom_.seb [8].Frame ();
    // The sound plays only when the animation frame computed from frame_ is 1.
    int frame2 = GetAnimationFrame (frame_, 10, 6);
    if (frame2 == 1) {
      apdat_.PlaySe (7);
    }
    if (canvas_.CheckKeyPulse (1048576)) {
      return base.Pop ();
    }
  } else if (type_ == TYPE.SKILL_OBOERU_JOB_SENTAKU) {
    // The job list has no fade-out or back handling of its own, so MODORU reaches the fallback
    // after the chain, which pops at once without a fade.
    if (canvas_.CheckKeyPulse (1048576)) {
      JobData jobData = (JobData) ary1_.ElementAt (select_);
      dialog_ = new SubForm (TYPE.SKILL_OBOERU);
      // The chosen job's id travels in value1_, where SKILL_OBOERU uses it to index
      // apdat_.jobData_ for both reset and level-up.
      dialog_.value1_ = jobData.id_;
      return base.Push (dialog_);
    }
  } else if (type_ == TYPE.SKILL_OBOERU) {
    if (IsFeedOutFinish ()) {
      return base.Pop ();
    }
    if (dialog_ != null) {
      // dialogId_ 100 marks the skill reset prompt. Any other dialog is the level-up confirmation.
      if (dialog_.dialogId_ == 100) {
        // Only answer 0 acts; the shared clear further down also drops a declined prompt.
        if (dialog_.result_ == 0) {
          dialog_ = null;
          // A reset costs 50 hearts, which are checked before they are taken.
          if (apdat_.GetResearchPoint () < 50) {
            return base.Push (MakeDialog (MyFormBase.LT ("ハートが足りません。")));
          }
          apdat_.SubResearchPoint (50);
          // The reset works on the player's own character and on the job chosen in the previous
          // screen.
          Human human = apdat_.GetMyHuman ();
          JobData jobData = apdat_.jobData_ [value1_];
          int point = 0;
          // Only skills whose job_ matches this job are reset, so skills of other jobs keep their
          // levels and their shortcuts.
          for (int i = 0;i < human.skillInfo_.Size ();i ++) {
            SkillInfo skillInfo = human.skillInfo_.ElementAt (i);
            if (skillInfo.skillData_.job_ == jobData.id_) {
              if (skillInfo.custmized_) {
                // For customised skills, the bonus for the current level is removed from the
                // power, but the power never drops below the skill's base power.
                skillInfo.custmizedIryoku_ -= skillInfo.skillData_.GetIryokuBonusGoukei ((int) skillInfo.level_);
                if (skillInfo.custmizedIryoku_ < skillInfo.skillData_.GetIryoku (null, false)) {
                  skillInfo.custmizedIryoku_ = skillInfo.skillData_.GetIryoku (null, false);
                }
              }
              // Spent levels are refunded as points. Skills with flag 2 keep level 1, so they
              // refund one level less; all others are disabled.
              point += (int) skillInfo.level_;
              skillInfo.level_ = (SecureInt) 0;
              if (skillInfo.skillData_.Check (2)) {
                point -= 1;
                skillInfo.level_ = (SecureInt) 1;
              } else {
                skillInfo.enable_ = false;
                // A disabled skill is also removed from every shortcut slot of both shortcut rows.
                for (int j = 0;j < human.shortcut_.Length;j ++) {
                  for (int k = 0;k < human.shortcut_[j].Length;k ++) {
                    if (human.shortcut_[j][k] == null) {
                      continue;
                    }
                    // Slots are matched by SkillData reference, so every slot holding this skill
                    // is cleared.
                    if (human.shortcut_[j][k].GetSkillData () == skillInfo.skillData_) {
                      human.shortcut_[j][k] = null;
                    }
                  }
                }
              }
            }
          }
          // The total skill points are set to jobLevel plus jobLevel / 5. For example, level 12
          // gives 12 + 2 = 14.
          int skillSouPoint = (int) human.jobLevel_[jobData.id_] + ((int) human.jobLevel_[jobData.id_] / 5);
          // The points are overwritten rather than added to, so points left unspent before the
          // reset are not stacked on top.
          human.jobSkillPoint_[jobData.id_] = (SecureInt) skillSouPoint;
        }
      } else {
        // Any dialog other than the reset prompt is the level-up confirmation opened by the press
        // below.
        if (dialog_.result_ == 0) {
          dialog_ = null;
          Human human = apdat_.GetMyHuman ();
          // The skill is taken from the row highlighted now, and the job from value1_.
          SkillData skillData = (SkillData) ary1_.ElementAt (select_);
          SkillInfo skillInfo = human.GetSkillInfo (skillData);
          JobData jobData = apdat_.jobData_ [value1_];
          // Points are checked before anything is changed, so a shortage leaves the skill
          // untouched.
          if (human.GetSkillPoint (jobData) < skillData.skillPoint_) {
            return base.Push (MakeDialog (MyFormBase.LT ("スキルポイントが足りません。")));
          }
          // Skills of type 2 use MENU_SHOP as their one-time event id; all other skills use event
          // 50.
          if (skillData.type_ == 2) {
            if (!apdat_.CheckAlreadyEvent (MENU_SHOP)) {
              apdat_.ExecEvent (MENU_SHOP, null, null);
            }
          } else {
            if (!apdat_.CheckAlreadyEvent (50)) {
              apdat_.ExecEvent (50, null, null);
            }
          }
          // The cost is skillData.skillPoint_ for every level, whatever the current level is; for
          // example, a cost of 3 takes 3 points at each level-up.
          human.SubSkillPoint (jobData, skillData.skillPoint_);
          if (skillInfo.custmized_) {
            skillInfo.custmizedIryoku_ -= skillInfo.skillData_.GetIryokuBonusGoukei ((int) skillInfo.level_);
            // For customised skills, the bonus for the old level is replaced by the bonus for the
            // new level, capped at bonusLevelMax_.
            skillInfo.custmizedIryoku_ += skillInfo.skillData_.GetIryokuBonusGoukei (AppData.ClampMax ((int) skillInfo.level_ + 1, skillData.bonusLevelMax_));
          }
          // enable_ turns a skill back on, including one that the reset disabled.
          skillInfo.enable_ = true;
          // For example, level 2 with bonusLevelMax_ 5 becomes 3, and the clamp keeps the level at
          // 5 at most.
          skillInfo.level_ = (SecureInt) AppData.ClampMax ((int) skillInfo.level_ + 1, skillData.bonusLevelMax_);
          apdat_.PlaySe (6);
        }
      }
      // Both dialog paths end here, so a declined dialog is dropped as well.
      dialog_ = null;
    }
    if (canvas_.CheckKeyPulse (1048576)) {
      Human human = apdat_.GetMyHuman ();
      SkillData skillData = (SkillData) ary1_.ElementAt (select_);
      // The press reads the highlighted skill's current level to decide whether a confirmation
      // opens and what it says.
      SkillInfo skillInfo = human.GetSkillInfo (skillData);
      // The level-up dialog opens only while the skill is below bonusLevelMax_. At the cap, a
      // press does nothing.
      if ((int) skillInfo.level_ < skillData.bonusLevelMax_) {
        // GetLevelUpExplain is given the current level.
        string explain = skillData.GetLevelUpExplain ((int) skillInfo.level_);
        if ((int) skillInfo.level_ != 0) {
          // Only skills already at level 1 or more get the question appended; level 0 shows the
          // explanation alone, with the same two buttons.
          explain += MyFormBase.LT ("\nレベルアップしますか？？");
        }
        // The confirmation is stored in dialog_ without dialogId_ 100, so its answer goes to the
        // level-up path.
        dialog_ = MakeDialog (explain, BUTTONSTR_HAI_IIE);
        return base.Push (dialog_);
      }
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.SYOKIKA)) {
      // The reset prompt's text names the same 50-heart cost that is checked and taken when it is
      // accepted.
      dialog_ = MakeDialog (MyFormBase.LT ("スキルを初期化しますか？\n<co=25,85,255>ハート50コ</co>"), BUTTONSTR_HAI_IIE);
      dialog_.dialogId_ = 100;
      return base.Push (dialog_);
    } else if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.MODORU)) {
      StartFeedOut ();
      return true;
    }
  } else if (type_ == TYPE.SHOP_FRIEND_MENU) {
    // The friend menu combines a menu, an ID search run on a worker thread, and a request form.
    // The search result comes back through ary1_ and threadState_.
    if (IsFeedOutFinish ()) {
      return base.Pop ();
    }
    // friendForm_ is set only after a FriendForm was pushed from this branch. Its result is
    // handled once, and then the field is cleared.
    if (friendForm_ != null) {
      if (friendForm_.result_ == 1) {
        // A result of 1 with a non-empty list marks the first friend with state 3 and confirms
        // that the request was sent.
        if (friendForm_.friendList_.Size () > 0) {
          // Only the first friend in the form's list is updated, which is the one the search
          // found.
          Friend friend = friendForm_.friendList_.FirstElement ();
          friend.friend_state_ = (SecureInt) 3;
          // StringUtil.Replace puts the friend's name into the <0> marker of the message.
          string text = StringUtil.Replace (MyFormBase.LT ("<co=25,85,255><0>さん</co>に\nフレンド申請しました。"), (string) friend.name_);
          base.Push (MakeDialog (MyFormBase.LT (text)));
        }
      } else {
        // Any result other than 1 shows the failure dialog.
        base.Push (MakeDialog (MyFormBase.LT ("フレンド申請に失敗しました。")));
      }
      friendForm_ = null;
    }
    // threadState_ values: 1 means the lookup thread is running, 2 means it finished, 3 means it
    // failed. While the value is 1, the screen accepts no input.
    if (threadState_ == 1) {
      return true;
    }
    // State 2 is reset to 0 first, so the result is handled on one update only.
    if (threadState_ == 2) {
      threadState_ = 0;
      // The soft labels are restored from this type's configData_ before any dialog is shown.
      MyFormEditor.SoftLabel.SOFT a = configData_ [type_].softLeft_;
      MyFormEditor.SoftLabel.SOFT b = configData_ [type_].softRight_;
      base.SetSoftLabel (MyFormEditor.SoftLabel.softLabels_ [a], MyFormEditor.SoftLabel.softLabels_ [b], null, null);
      // A null or empty result means no friend was found for that ID.
      if (ary1_ == null || ary1_.Size () == 0) {
        return base.Push (MakeDialog (MyFormBase.LT ("指定したIDのフレンドが\n見つかりませんでした。")));
      }
      // Only the first result is used, since the lookup asked for a single ID.
      Friend friend = (Friend) ary1_.FirstElement ();
      // The found friend is added to the local friend list only if it is not already there.
      if (!MyFriend.GetInstance ().friends_.Contains (friend)) {
        MyFriend.GetInstance ().friends_.AddElement (friend);
      }
      // The request form gets a one-element list holding the found friend, and its answer returns
      // through friendForm_ at the top of this branch.
      Vector<Friend> list = new Vector<Friend> ();
      list.AddElement (friend);
      friendForm_ = new FriendForm (18);
      friendForm_.friendList_ = list;
      return base.Push (friendForm_);
    } else if (threadState_ == 3) {
      // A failed lookup resets page_ and pops; the worker has pushed its own error dialog.
      threadState_ = 0;
      page_ = 0;
      return base.Pop ();
    }
    if (apdat_.IsPushSoftLabel (MyFormEditor.SoftLabel.SOFT.MODORU)) {
      StartFeedOut ();
      return true;
    }
    // The friend menu picks entries the same way as the skill menu: the pick is stored in
    // selectMenu_ and acted on once frame2_ reaches 10.
    int[] ret_skillmenu = FrameMenu ();
    if (selectMenu_ != -1 && frame2_ >= 10) {
      // Menu id 39 starts the friend ID search.
      if (selectMenu_ == 39) {
        // text_ is emptied so the panel starts blank, and ReadyInputText is called only while the
        // connection is active.
        canvas_.UpdateSoftLabel ();
        text_ = string.Empty;
        NetController netCtrl = NetController.GetInstance ();
        if (netCtrl.IsConnectionActive ()) {
          netCtrl.ReadyInputText ();
        }
        // The panel shows text_ as its start value, and 9 and 0 are passed to InputPanel as given.
        InputPanel inputPanel = new InputPanel (BririlinText.LT ("フレンドのID"), text_, 9, 0, BririlinText.LT ("フレンドのID ").Trim ());
        // Show takes a callback for the entered text. The method returns true at once, and the
        // lookup starts only when the callback runs.
        inputPanel.Show (canvas_, delegate(string ret) {
        try {
          // Entering your own friend ID is rejected before any lookup.
          if (ret != null && ret.Equals (MyFriend.GetInstance ().GetFriendID ())) {
            base.Push (MakeDialog (MyFormBase.LT ("あなたのﾌﾚﾝﾄﾞIDです。")));
            return;
          }
          // A null or empty entry keeps text_, which is empty here because it was cleared before
          // the panel opened.
          if (ret != null && ret.Length > 0) {
            text_ = ret;
          }
          // A blank entry ends the callback without a lookup, though the finally block still
          // resets the menu.
          if (text_ != null && text_.Trim().Length > 0) {
            // GetFriend looks the ID up in the local friend list; an ID that is not there skips
            // the state checks.
            Friend x = MyFriend.GetInstance().GetFriend(text_);
            if (x != null) {
              string error = null;
              // Only state 0, or an ID not yet known locally, goes on to the lookup. States 3, 2
              // and 1 each stop with their own message.
              if ((int) x.friend_state_ == 0) {
              } else if ((int) x.friend_state_ == 3) {
                error = MyFormBase.LT("申請済のフレンドです");
              } else if ((int) x.friend_state_ == 2) {
                error = MyFormBase.LT("すでに申請されています");
              } else if ((int) x.friend_state_ == 1) {
                error = MyFormBase.LT("フレンド登録済です");
              }
              if (error != null) {
                // The state message is shown and no lookup starts.
                base.Push(MakeDialog(error));
                return;
              }
            }
            // ary1_ is cleared first, so a result left from an earlier lookup cannot be read as
            // this one.
            ary1_ = null;
            // The server lookup runs on a JThread, so the update loop keeps running while it
            // waits.
            th_ = new JThread(delegate {
              try {
                Vector<string> ids = new Vector<string>();
                // The list sent to CgiGetFriendDataList holds only the entered ID, and false is
                // passed as its second argument.
                ids.AddElement(text_);
                // The worker thread fills ary1_ and then sets threadState_ to 2. The frame loop
                // handles the result on its next update.
                ary1_ = (Vector) MyFriend.GetInstance().CgiGetFriendDataList(ids, false);
                threadState_ = 2;
                return;
              } catch (System.Exception retT) {
                // The exception is logged only when Config.PRINT is set.
                if (Config.PRINT) {
                  Log.Info(retT);
                }
                threadState_ = 3;
                // Besides setting state 3, the worker pops a form and pushes an error dialog with
                // the text from Http.PopErrorText.
                base.Pop();
                base.Push(MakeErrorDialog(Http.PopErrorText(), (string) null));
                return;
              } finally {
                // th_ is cleared on success and on failure alike.
                th_ = null;
              }
            });
            th_.Start();
            // The callback returns right after starting the worker, and the finally block below
            // still restores the labels and the menu state.
            threadState_ = 1;
            return;
          }
          return;
        } catch (System.Exception retT) {
          // Exceptions are rethrown unchanged, after the finally block has run.
          throw retT;
        } finally {
          // This finally block runs on every exit from the callback, including the early returns.
          // It resumes a suspended connection, restores the soft labels and resets the menu
          // selection.
          if (netCtrl.IsConnectionActive() && netCtrl.Suspend) {
            netCtrl.ConnectRequestResume();
          }
          MyFormEditor.SoftLabel.SOFT a = configData_[type_].softLeft_;
          MyFormEditor.SoftLabel.SOFT b = configData_[type_].softRight_;
          base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[a], MyFormEditor.SoftLabel.softLabels_[b], null, null);
          selectMenu_ = -1;
          frame2_ = 0;
        }});
        // Menu id 47 opens job change for the player's own character, and MENU_IRAI opens the
        // request list. The equipment menu maps ids 41, 42 and MENU_ZOKUSEI_HENKOU to their
        // screens and clears the pick before pushing. The quest menu and group list hand a
        // returned choice up through result_ and ary2_. A quest returned to the group list costs
        // 50 hearts when its group type is 1, nothing for type 2 and one stamina otherwise.
        // select_ 100 uses a stamina item if one is held, or opens CONFIRM_STAMINA_KAIHUKU.
        // AUTO_RUN sets select_ and clicks by itself.
        return true;
      } else if (selectMenu_ == 47) {SubForm subForm=new SubForm(TYPE.SYOKUGYOU_HENKOU);subForm.human_=apdat_.GetMyHuman();base.Push(subForm);}else if(selectMenu_==MENU_IRAI){SubForm subForm=new SubForm(TYPE.IRAI_LIST);base.Push(subForm);}selectMenu_=-1;frame2_=0;}if(ret_skillmenu!=null){int c=ret_skillmenu[0];int s=ret_skillmenu[1];selectMenu_=c;}}else if(type_==TYPE.SOUBI_KYOUKA_MENU){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}int[] ret_skillmenu=FrameMenu();if(selectMenu_!=-1&&frame2_>=10){if(selectMenu_==41){selectMenu_=-1;frame2_=0;return base.Push(new SubForm(TYPE.SOUBI_KYOUKA));} else if(selectMenu_==42){selectMenu_=-1;frame2_=0;return base.Push(new SubForm(TYPE.SOUBI_SEINOU_KYOUKA));} else if(selectMenu_==MENU_ZOKUSEI_HENKOU){selectMenu_=-1;frame2_=0;return base.Push(new SubForm(TYPE.SOUBI_ZOKUSEI_HENKOU1));}}if(ret_skillmenu!=null){int c=ret_skillmenu[0];int s=ret_skillmenu[1];selectMenu_=c;}}else if(type_==TYPE.QUEST_MENU){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(0)){apdat_.ExecEvent(0,null,null);}if(dialog_!=null){if(dialog_.result_!=-1){result_ = dialog_.result_;ary2_ = dialog_.ary2_;return base.Pop ();}dialog_=null;}if (cfg.MyConfig.AUTO_RUN) {select_ = cfg.MyConfig.AUTO_RUN_QUEST_TOP;canvas_.KeyClick(1048576);}frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(select_==100){if(ItemData.GetStaminaKaihukuItemData().GetStock()<=0){return base.Push(new SubForm(TYPE.CONFIRM_STAMINA_KAIHUKU));}ItemData.GetStaminaKaihukuItemData().SubStock(1,false);apdat_.SetStamina(apdat_.GetMyHuman(),apdat_.GetStaminaMax());apdat_.ExecEvent(92,apdat_.GetMyHuman().GetName(),null);apdat_.AutoSave(); } else {dialog_=new SubForm(TYPE.QUEST_GROUP_LIST);dialog_.value1_=select_;return base.Push(dialog_);}} else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true; }} else if(type_ == TYPE.QUEST_GROUP_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.result_!=-1){QuestData questData=apdat_.questData_[dialog_.result_];if(questData.GetQuestGroupData().type_==1){apdat_.SubResearchPoint(50);}else if(questData.GetQuestGroupData().type_==2){}else {apdat_.SubStamina(apdat_.GetMyHuman(), 1);}result_ = dialog_.result_; ary2_ = dialog_.ary2_; return base.Pop();}dialog_=null;}if(cfg.MyConfig.AUTO_RUN){select_ = cfg.MyConfig.AUTO_RUN_QUEST_GROUP;canvas_.KeyClick(1048576);}if(value1_==1){if(apdat_.CheckAlreadyEvent(148)&&!apdat_.CheckAlreadyEvent(149)){apdat_.ExecEvent(149,null,null);}}frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(select_==100){if(ItemData.GetStaminaKaihukuItemData().GetStock()<=0){return base.Push(new SubForm(TYPE.CONFIRM_STAMINA_KAIHUKU));}ItemData.GetStaminaKaihukuItemData().SubStock(1,false);apdat_.SetStamina(apdat_.GetMyHuman(),apdat_.GetStaminaMax());apdat_.ExecEvent(92,apdat_.GetMyHuman().GetName(),null);apdat_.AutoSave();} else {QuestGroupData questGroupData=(QuestGroupData)ary1_.ElementAt(select_);dialog_=new SubForm(TYPE.QUEST_LIST);dialog_.value1_=questGroupData.id_;return base.Push(dialog_);}} else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true; }} else if(type_ == TYPE.QUEST_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.type_==TYPE.WINDOW_FORM_EDITOR){return base.Pop();} else if(dialog_.type_==TYPE.FRIEND_SENTAKU_LIST){if(dialog_.result_!=-1){QuestData questData=(QuestData)ary1_.ElementAt(select_);result_=questData.id_;ary2_ = dialog_.ary2_;dialog_=new SubFormKuesutogoSub();return base.Push(dialog_); }} else if(dialog_.type_==TYPE.QUEST_MATCHING){if(NetController.GetInstance().IsMatchingComplete()){QuestData questData=(QuestData)ary1_.ElementAt(select_);result_=questData.id_;ary2_ = dialog_.ary2_;dialog_=new SubFormKuesutogoSub();return base.Push(dialog_);}} dialog_=null;}if(cfg.MyConfig.AUTO_RUN){select_ = 4;select2_=100;canvas_.KeyClick(1048576);}if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;QuestData questData=(QuestData)ary1_.ElementAt(select_);if(questData.GetQuestGroupData().type_==
1){if(apdat_.GetResearchPoint()<50){return base.Push(MakeDialog(MyFormBase.LT("ハートが足りません。")));}} else if(questData.GetQuestGroupData().type_==2){} else if(apdat_.GetStamina(apdat_.GetMyHuman())<=0){return base.Push(new SubForm(TYPE.CONFIRM_STAMINA_KAIHUKU));}if(questData.GetQuestGroupData().type_==2){long timeMillis=AppData.GetTimeMillis();if(questData.GetQuestGroupData().GetTermHour(timeMillis)!=QuestGroupData.GetHourJP()){if(!cfg.MyConfig.AUTO_RUN
&&!cfg.MyConfig.DEBUG){return base.Push(MakeDialog(MyFormBase.LT("指定の時間にオンライン広場で受けてください")));}}if(apdat_.GetMyHuman().GetJobLevel()<questData.levelEnemy_-5
&&apdat_.GetMyHuman().GetJobSubLevel()<questData.levelEnemy_-5){return base.Push(MakeDialog(StringUtil.Replace(MyFormBase.LT("メインまたはサブの職業のレベルが<co=255,0,0><0>以上</co>ないと受けれません。"),JString.ValueOf(questData.levelEnemy_-5))));} if(NetController.GetInstance().IsConnectionActive()){dialog_=new SubForm(TYPE.QUEST_MATCHING);dialog_.value0_=questData.id_;return base.Push(dialog_);}else{return base.Push(MakeDialog(MyFormBase.LT("オンライン広場で受けてください")));}}else{if(apdat_.CheckAlreadyEvent(7)){dialog_=new SubForm(TYPE.FRIEND_SENTAKU_LIST);return base.Push(dialog_);}result_=questData.id_;dialog_=new SubFormKuesutogoSub();return base.Push(dialog_); } } else { QuestData questData=(QuestData)ary1_.ElementAt(select_);questData.UpdateEnemyList();ary3_=(Vector)questData.GetOtakaraList();numElements_=ary3_.Size();numMaxElements_=numElements_;scrollValue_=0;touchScrollSpeed_=0;touchScrollDecimal_=0;touchDragDistance_=0;touchScroll_=0;}} else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.OTAKARA)||apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KIRIKAE)){page_=(page_+1)%2;} else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true; }} else if(type_ == TYPE.QUEST_START){frame_=(frame_+1)%int.MaxValue;if(frame_>=20){return base.Pop();}} else if(type_ == TYPE.QUEST_FRIEND_POINT_GET){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){return base.Pop();}} else if(type_==TYPE.LOBBY_MENU){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(146)){apdat_.ExecEvent(146,null,null);}if(threadState_==1){return true;}if(threadState_==2){threadState_=0;Vector lobbyList=(Vector)NetController.GetInstance().lobbyList_;if(lobbyList!=null&&lobbyList.Size()>0){dialog_=new SubForm(TYPE.LOBBY_LIST);dialog_.ary1_=new Vector();for(int i=0;i<lobbyList.Size();i++){dialog_.ary1_.AddElement(lobbyList.ElementAt(i));}return base.Push(dialog_);}else {return base.Pop();}}else if(threadState_==3){threadState_=0;return base.Pop();}if(dialog_!=null){if(dialog_.type_==TYPE.LOGIN_LOBBY){if(dialog_.result_!=-1){th_=new JThread(delegate{try {NetController netCtrl=NetController.GetInstance();Vector list=(Vector)netCtrl.ConnectLobbyGetLobbyList();if(list!=null&&list.Size()>0){threadState_=2;}else {threadState_=3;}return;}catch (System.Exception retT){if(Config.PRINT){Log.Info(retT);}threadState_=3;Push(retT.ToString());return;}finally { th_=null;}});threadState_=1;th_.Start();dialog_=null;}else { return base.Pop(); }}else if(dialog_.type_==TYPE.LOBBY_LIST){if(dialog_.result_!=-1){result_=dialog_.result_;    return base.Pop();}return base.Pop(); }else if(dialog_.result_!=-1){result_=dialog_.result_;    return base.Pop(); }dialog_=null;}frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(select_==0){result_=1;StartFeedOut();return true;	}if(!cfg.MyConfig.PTW&&BririlinService.GetInstance().IsIllegalCountry()){return base.Push(MakeDialog(MyFormBase.LT("お使いの端末ではご利用なれません。")));}if(NetController.GetInstance().GetSaisetuzokuKanouMadeAtoNannByou()>0){return base.Push(MakeDialog(MyFormBase.LT("もうしばらくお待ちください")));}dialog_=new SubForm(TYPE.LOGIN_LOBBY);return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}} else if(type_==TYPE.LOBBY_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(threadState_==1){return true;}if(threadState_==2){result_=1;return base.Pop();}else if(threadState_==3){result_=-1;return base.Pop();}if(dialog_!=null){if(dialog_.type_==TYPE.LOGOUT_LOBBY){dialog_=null;return base.Pop();}dialog_=null;}if(canvas_.CheckKeyPulse(1048576)){int[] data=(int[])ary1_.ElementAt(select_);if(NetController.GetInstance().GetLobbyId()!=data[0]){th_=new JThread(delegate{try {NetController netCtrl=NetController.GetInstance();netCtrl.ConnectLobbyChange((short)data[0]);threadState_=2;return;}catch (System.Exception retT){if(Config.PRINT){Log.Info(retT);}threadState_=3;Push(retT.ToString());return;}finally {
 // On leaving while online, list1_ slots 0 to 10 hold the body, head, hair, hat, tail, weapon,
 // shield, two pet indexes, main job and sub job as they were on entry. Any difference from the
 // current state, or a changed friend name, re-registers the user info once.
 th_=null;}});threadState_=1;th_.Start();return true;}result_=1;return base.Pop();} else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){ary1_.RemoveAllElements();numElements_=0;numMaxElements_=numElements_;scrollValue_=0;touchScrollSpeed_=0;touchScrollDecimal_=0;touchDragDistance_=0;touchScroll_=0;dialog_=new SubForm(TYPE.LOGOUT_LOBBY);return base.Push(dialog_);}} else if(type_==TYPE.RESIDENT_INFO||type_==TYPE.SYOKUGYOU_HENKOU){if (IsFeedOutFinish ()){if(NetController.GetInstance().IsConnectionActive()){Human humanMy=apdat_.GetMyHuman();bool change=false;if(text2_.CompareTo(MyFriend.GetInstance().GetFriendName())!=0){change=true;}if(humanMy.body_!=null&&list1_[0]!=humanMy.body_.id_){change=true;}if(humanMy.head_!=null&&list1_[1]!=humanMy.head_.id_){change=true;}if(humanMy.hair_!=null&&list1_[2]!=humanMy.hair_.id_){change=true;}if(humanMy.boushi_!=null&&list1_[3]!=humanMy.boushi_.id_){change=true;}if(humanMy.shippo_!=null&&list1_[4]!=humanMy.shippo_.id_){change=true;}if(humanMy.buki_!=null&&list1_[5]!=humanMy.buki_.equipData_.id_){change=true;}if(humanMy.tate_!=null&&list1_[6]!=humanMy.tate_.equipData_.id_){change=true;}if(humanMy.pets_.Size()>0&&list1_[7]!=apdat_.humans_.IndexOf(humanMy.pets_.ElementAt(0))){change=true;}if(humanMy.pets_.Size()>1&&list1_[8]!=apdat_.humans_.IndexOf(humanMy.pets_.ElementAt(1))){change=true;}if(humanMy.GetJobData()!=null&&list1_[9]!=humanMy.GetJobData().id_){change=true;}if(humanMy.GetJobSubData()!=null&&list1_[10]!=humanMy.GetJobSubData().id_){change=true;}if(change){NetController.GetInstance().ConnectRegistUserInfo();}}return base.Pop();}
// In RESIDENT_INFO and SYOKUGYOU_HENKOU, event MENU_SHOP_GATYA follows once event 26 has run, and
// the next check does the same for MENU_ZOKUSEI5 after MENU_ZOKUSEI4.
if(apdat_.CheckAlreadyEvent(26)&&!apdat_.CheckAlreadyEvent(MENU_SHOP_GATYA)){apdat_.ExecEvent(MENU_SHOP_GATYA,null,null);}
// A returned form makes RESIDENT_INFO show the player's current character again. SYOKUGYOU_HENKOU
// runs event 139 once, then event 140 once event 39 has run, and applies a job choice returned
// from JOB_SENTAKU_LIST.
if(apdat_.CheckAlreadyEvent(MENU_ZOKUSEI4)&&!apdat_.CheckAlreadyEvent(MENU_ZOKUSEI5)){apdat_.ExecEvent(MENU_ZOKUSEI5,null,null);} if(type_==TYPE.RESIDENT_INFO){if(dialog_!=null){human_=apdat_.GetMyHuman();dialog_=null;}}else if(type_==TYPE.SYOKUGYOU_HENKOU){if(!apdat_.CheckAlreadyEvent(139)){apdat_.ExecEvent(139,null,null);}if(apdat_.CheckAlreadyEvent(39)&&!apdat_.CheckAlreadyEvent(140)){apdat_.ExecEvent(140,null,null);} if(dialog_!=null){human_=apdat_.GetMyHuman();if(dialog_.type_==TYPE.JOB_SENTAKU_LIST){if(dialog_.result_!=-1){
// The jobs before the change are kept so the right event can be chosen afterwards.
int job1Save=apdat_.GetMyHuman().job_;
int job2Save=apdat_.GetMyHuman().jobSub_;
// value1_ 0 sets the main job; picking the current sub job swaps the two. value1_ 1 sets the sub
// job; picking the main job swaps them, or is refused when there is no sub job yet. Afterwards, a
// weapon the new jobs cannot use is unequipped.
if(dialog_.value1_==0){if(apdat_.GetMyHuman().jobSub_!=-1&&apdat_.GetMyHuman().jobSub_==dialog_.result_){apdat_.GetMyHuman().jobSub_=apdat_.GetMyHuman().job_;apdat_.GetMyHuman().job_=dialog_.result_;}else {apdat_.GetMyHuman().job_=dialog_.result_;}}if(dialog_.value1_==1){if(apdat_.GetMyHuman().jobSub_==-1&&apdat_.GetMyHuman().job_==dialog_.result_){dialog_=null;return base.Push(MakeDialog(MyFormBase.LT("メインの職業と同じ職業は選択できません。")));}if(apdat_.GetMyHuman().jobSub_!=-1&&apdat_.GetMyHuman().job_==dialog_.result_){apdat_.GetMyHuman().job_=apdat_.GetMyHuman().jobSub_;apdat_.GetMyHuman().jobSub_=dialog_.result_;}else {apdat_.GetMyHuman().jobSub_=dialog_.result_;}}if(!apdat_.GetMyHuman().IsEquipOK(apdat_.GetMyHuman().buki_)){apdat_.GetMyHuman().buki_=null;}
// A changed sub job runs event 141 the first time and 166 after that. A change of the main job
// alone runs 166.
if(job2Save!=apdat_.GetMyHuman().jobSub_){if(!apdat_.CheckAlreadyEvent(141)){apdat_.ExecEvent(141,null,null);}else {apdat_.ExecEvent(166,null,null);}}
else if(job1Save!=apdat_.GetMyHuman().job_||job2Save!=apdat_.GetMyHuman().jobSub_){apdat_.ExecEvent(166,null,null);}}}
// dialog_ is cleared for every returned form that gets this far, whether or not a job was chosen.
dialog_=null;}}
// Adding Size before the modulo keeps the page between 0 and Size-1. For example, with size 4,
// going back from page 0 gives 3.
frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyRepeat(65536)){if(ary1_.Size()>0){page_=(page_-1+ary1_.Size())%ary1_.Size();human_=(Human)ary1_.ElementAt(page_);}}else if(canvas_.CheckKeyRepeat(262144)){if(ary1_.Size()>0){page_=(page_+1+ary1_.Size())%ary1_.Size();human_=(Human)ary1_.ElementAt(page_);}}
else if(canvas_.CheckKeyPulse(1048576)){if(value2_==1){value2_=0;return base.Push(MakeDialog(MyFormBase.LT("まだ")));}
else if(value2_==2){value2_=0;return base.Push(new SubForm(TYPE.SHORTCUT));}
else if(value2_==200){value2_=0;dialog_=new SubForm(TYPE.RESIDENT_LIST);return base.Push(dialog_);}
else if(type_==TYPE.SYOKUGYOU_HENKOU&&select_!=0&&select_<3){int value1=select_-1;if(value1==1 && !apdat_.CheckAlreadyEvent(39)){return base.Push(MakeDialog(MyFormBase.LT("もう少し頑張ると設定できるようになります。")));}dialog_=new SubForm(TYPE.JOB_SENTAKU_LIST);dialog_.value1_=value1;return base.Push(dialog_);}
else if(select_==0){InputPanel inputPanel;
// The name cannot be changed while connected online.
if(NetController.GetInstance().IsConnectionActive()){return base.Push(MakeDialog(MyFormBase.LT("オンライン広場にいる時は、変更できません")));}text_=human_.GetName(); inputPanel = new InputPanel(BririlinText.LT("名前(全角7文字)"), text_, 14, 2, null);inputPanel.SetItemName(BririlinText.LT("名前(全角7文字)").Trim() );inputPanel.Show(canvas_,delegate(string ret){
// The name callback checks the entered text before storing it; an empty entry keeps the current
// name that was loaded into text_.
try{if(ret != null && ret.Length >0) {
// The new name goes to both the character and MyFriend, which keeps the friend name in step.
text_ = ret;}if(text_.Trim().Length==0){base.Push(MakeDialog(BririlinText.LT("空白以外で入力してください")));return;}if(!FriendData.IsEffectiveRegistName(text_)){base.Push(MakeDialog(BririlinText.LT("利用できない文字があります")));return;}human_.name_=text_;MyFriend.GetInstance().SetFriendName(text_);
// Rejected names return early, leaving both names unchanged.
return ;}catch(System.Exception ret2){throw ret2;}finally {
// The soft labels are restored whatever the outcome, and the method returns true without waiting
// for the panel.
MyFormEditor.SoftLabel.SOFT softLeft = configData_[type_].softLeft_;MyFormEditor.SoftLabel.SOFT softRight = configData_[type_].softRight_;base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softLeft], MyFormEditor.SoftLabel.softLabels_[softRight], null, null); }});return true;}
else if(select_<3){int value1=select_-1;select_=0;if(value1==1&&apdat_.GetMyHuman().GetJobSubData()==null){
// Choosing the sub-job skill list requires a sub job to be set.
return base.Push(MakeDialog(MyFormBase.LT("冒険者ギルドで設定できます。")));}dialog_=new SubForm(TYPE.JOB_LIST);dialog_.value1_=value1;return base.Push(dialog_);}
else if(select_==3){select_=0;SubForm subForm=new SubForm(TYPE.SOUBI_HENKOU);subForm.value1_=0;return base.Push(subForm);}else if(select_==4){select_=0;SubForm subForm=new SubForm(TYPE.SOUBI_HENKOU);subForm.value1_=1;return base.Push(subForm);}
else if(select_==5){select_=0;SubForm subForm=new SubForm(TYPE.PET_HENKOU);if(0<apdat_.GetMyHuman().pets_.Size()){subForm.human_=apdat_.GetMyHuman().pets_.ElementAt(0);}subForm.value1_=0;return base.Push(subForm);}
else if(select_==6){select_=0;SubForm subForm=new SubForm(TYPE.PET_HENKOU);if(1<apdat_.GetMyHuman().pets_.Size()){subForm.human_=apdat_.GetMyHuman().pets_.ElementAt(1);}subForm.value1_=1;return base.Push(subForm);}}
else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HUKUSOU)){
// The HUKUSOU soft label pushes HUKUSOU_MENU without a character, whereas the menu command below
// also hands it human_.
return base.Push(new SubForm(TYPE.HUKUSOU_MENU));}
else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.CHARA_HENKOU)){
// CHARA_HENKOU opens RESIDENT_LIST through dialog_, so its return refreshes human_ at the top of
// this branch.
dialog_=new SubForm(TYPE.RESIDENT_LIST);return base.Push(dialog_);}
else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}
// menuCommand_ is consumed once per frame; resetting it to MAX stops it from firing again.
MyFormEditor.SoftLabel.SOFT oldMenu=menuCommand_;menuCommand_=MyFormEditor.SoftLabel.SOFT.MAX;if(oldMenu==MyFormEditor.SoftLabel.SOFT.HUKUSOU){
// SOUBI_HENKOU equips from ary1_ into the weapon slot when value1_ is 0 and into the shield slot
// when it is 1. A press with value2_ set opens the detail view instead of equipping.
SubForm subForm=new SubForm(TYPE.HUKUSOU_MENU);subForm.human_=human_;return base.Push(subForm);}}else if(type_==TYPE.SOUBI_HENKOU){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){value2_=0;
SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=ary1_;subForm.page_=select_;return base.Push(subForm);
}else if(select2_==select_){Human humanMy=apdat_.GetMyHuman();if(value1_==0){if(!humanMy.IsEquipOK((Equip)ary1_.ElementAt(select_))){return Push(MyFormBase.LT("現在の職業では\n装備できません。"));}Equip equip=(Equip)ary1_.ElementAt(select_);Human humanCheck=apdat_.CheckEquipSoubi(equip);if(humanCheck!=null&&humanCheck!=humanMy){return Push(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>が装備しているので、変更できません。"),humanCheck.GetName()));}
// Both slots require that the current jobs allow the piece and that no other character holds it. A
// first press on a new row only moves select2_ there, so equipping takes two presses on the same
// row, after which the screen fades out.
humanMy.buki_=(Equip)ary1_.ElementAt(select_);} if(value1_==1){if(!humanMy.IsEquipOK((Equip)ary1_.ElementAt(select_))){return Push(MyFormBase.LT("現在の職業では\n装備できません。"));}Equip equip=(Equip)ary1_.ElementAt(select_);Human humanCheck=apdat_.CheckEquipSoubi(equip);if(humanCheck!=null&&humanCheck!=humanMy){return Push(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>が装備しているので、変更できません。"),humanCheck.GetName()));}
// Equipping a shield for the first time runs event MENU_ZOKUSEI2 and pops at once, skipping the
// fade-out.
humanMy.tate_=(Equip)ary1_.ElementAt(select_);if(!apdat_.CheckAlreadyEvent(MENU_ZOKUSEI2)){apdat_.ExecEvent(MENU_ZOKUSEI2,null,null);return base.Pop();}} StartFeedOut();return true;}select2_=select_;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI)){if(select_>=0&&select_<ary1_.Size()){
// Pet slot value1_: an empty pet list gets an append. A new pet replaces the slot when value1_ is
// within the list, and is appended otherwise. A pet already in the list is never added twice.
SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=ary1_;subForm.page_=select_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.PET_HENKOU) {if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){value2_=0;SubForm subForm=new SubForm(TYPE.PET_INFO);subForm.human_=(Human)ary1_.ElementAt(select_);subForm.ary1_=ary1_;return base.Push(subForm);}else if(select_>=0&&select_<ary1_.Size()){Human humanMy=apdat_.GetMyHuman();Human pet=(Human)ary1_.ElementAt(select_);Human humanCheck=apdat_.CheckEquipPet(pet);if(humanCheck!=null&&humanCheck!=humanMy){return Push(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>が装備しているので、選択できません。"),humanCheck.GetName()));}if(humanMy.pets_.Size()==0){humanMy.pets_.AddElement(pet);}else if(!humanMy.pets_.Contains(pet)&&value1_<humanMy.pets_.Size()){humanMy.pets_.SetElementAt(pet,value1_);}else if(!humanMy.pets_.Contains(pet)){humanMy.pets_.AddElement(pet);}pet.owner_=humanMy;
// Pet fusion list: a pet already chosen in ary2_ is ignored; otherwise it is added and the list
// closes with result 1.
StartFeedOut();return true;}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.PET_GOUSEI_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){value2_=0;SubForm subForm=new SubForm(TYPE.PET_INFO);subForm.human_=(Human)ary1_.ElementAt(select_);subForm.ary1_=ary1_;return base.Push(subForm);}else if(select2_!=0){result_=1;StartFeedOut();return true;}Human pet=(Human)ary1_.ElementAt(select_);if(ary2_.Contains(pet)){}else {ary2_.AddElement(pet);result_=1;StartFeedOut();return true;}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.PET_OWAKARE_LIST){if(dialog_!=null){if(dialog_.dialogId_==100){Human pet=(Human)ary1_.ElementAt(select_);apdat_.RemoveHuman(pet);dialog_=null;return base.Pop();}else {
// Farewell: after the confirmation, a random event from 109 to 120 plays with dialogId_ 100. Only
// when that event returns is the pet removed, and an item drop may be pushed on top of it.
if(dialog_.result_==0){Human pet=(Human)ary1_.ElementAt(select_); dialog_=apdat_.ExecEvent(109+AppData.Random(12),null,new int[]{pet.id_});dialog_.dialogId_=100;Vector<ItemData> list=ItemData.GetOwakaraItemList(pet.GetKougekiZokusei(),pet.GetPetLevel());if(list.Size()>0){apdat_.ExecEvent(153,null,null);ItemData data=list.ElementAt(AppData.Random(list.Size())); SubForm subForm=new SubForm(TYPE.GET_ITEM);subForm.value1_=data.id_;subForm.value2_=1;base.Push(subForm);} return true;} dialog_=null;}}
// Without a returned dialog, the farewell list asks for confirmation on the highlighted row, and
// the stored dialog_ routes the answer to the branch above. PET_LIST opens PET_INFO for the chosen
// pet together with the whole list. PET_INFO pages through that list with wrap-around and sets
// select2_ from GetTsuyoiSeikakuIndex on each page; value2_ 1 toggles mode_ between 0 and 1.
// NEW_PET pops as soon as a dialog it stored returns.
if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){value2_=0;SubForm subForm=new SubForm(TYPE.PET_INFO);subForm.human_=(Human)ary1_.ElementAt(select_);subForm.ary1_=ary1_;return base.Push(subForm);}else if(select_>=0&&select_<ary1_.Size()){dialog_=MakeDialog(MyFormBase.LT("本当にお別れしますか？"),BUTTONSTR_HAI_IIE);return base.Push(dialog_);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.PET_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(select_>=0&&select_<ary1_.Size()){SubForm subForm=new SubForm(TYPE.PET_INFO);subForm.human_=(Human)ary1_.ElementAt(select_);subForm.ary1_=ary1_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.PET_INFO){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyRepeat(65536)){page_=(page_-1+ary1_.Size())%ary1_.Size();human_=(Human)ary1_.ElementAt(page_);select2_=human_.GetTsuyoiSeikakuIndex();}else if(canvas_.CheckKeyRepeat(262144)){page_=(page_+1+ary1_.Size())%ary1_.Size();human_=(Human)ary1_.ElementAt(page_);select2_=human_.GetTsuyoiSeikakuIndex();}else if(canvas_.CheckKeyPulse(1048576)){if(value2_==1){value2_=0;mode_=(mode_+1)%2;select2_=human_.GetTsuyoiSeikakuIndex();}if(select_==2){select_=0;return base.Push(MakeDialog(MyFormBase.LT("☆マークをドラッグして移動すると、特徴の強さを変更できます。狙う敵や、スキルは一番強い特徴の行動をとります。特徴の効果は４つ全て発揮します。")));}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.NEW_PET){if(dialog_!=null){dialog_=null;return base.Pop();}if(canvas_.CheckKeyPulse(1048576)){
// select2_ 101 parts with the new pet: it is removed at once, a random event from 109 to 120 is
// pushed carrying the pet in human_, and an item form may be pushed on top. select2_ 100 keeps it:
// nakamanishita_ is set, result_ becomes 1 and a random event from 121 to 132 is pushed with the
// pet's id.
if(value2_==1){value2_=0;mode_=(mode_+1)%2;select2_=human_.GetTsuyoiSeikakuIndex();} if(select2_==101){apdat_.RemoveHuman(human_);dialog_=apdat_.ExecEvent(109+AppData.Random(12),null,null);dialog_.human_=human_;base.Push(dialog_);Vector<ItemData> list=ItemData.GetOwakaraItemList(human_.GetKougekiZokusei(),human_.GetPetLevel());if(list.Size()>0){apdat_.ExecEvent(153,null,null);ItemData data=list.ElementAt(AppData.Random(list.Size())); SubForm subForm=new SubForm(TYPE.GET_ITEM);subForm.value1_=data.id_;subForm.value2_=1;base.Push(subForm);} return true;}
else if(select2_==100){human_.GetCharacter().nakamanishita_=true;result_=1;dialog_=   apdat_.ExecEvent(121+AppData.Random(12),null,new int[]{human_.id_} );return base.Push(dialog_);}}}
else if(type_==TYPE.MONSTER_ZITEN_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){SubForm subForm=new SubForm(TYPE.MONSTER_ZITEN);subForm.chara_=(global::data.Character)ary1_.ElementAt(select_);subForm.ary1_=ary1_;return base.Push(subForm);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.MONSTER_ZITEN){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyRepeat(65536)){page_=(page_-1+ary1_.Size())%ary1_.Size();chara_=(global::data.Character)ary1_.ElementAt(page_);}else if(canvas_.CheckKeyRepeat(262144)){page_=(page_+1+ary1_.Size())%ary1_.Size();chara_=(global::data.Character)ary1_.ElementAt(page_);}else if(canvas_.CheckKeyPulse(1048576)){}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SOUBI_ZITEN_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.PET_GOUSEI1){
// If the pick list is cancelled, ary1_ goes back to the ary3_ copy taken before the selected pet
// was removed from it.
if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.type_==TYPE.PET_GOUSEI_LIST){if(dialog_.result_!=-1){ary1_=dialog_.ary2_;}else {ary1_=ary3_;}}
else if(dialog_.type_==TYPE.PET_GOUSEI2 && dialog_.result_ != -1){ary1_ = new Vector ();ary3_ = new Vector ();
}dialog_ = null;}if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;if(ary1_.Size()<2){return Push(MyFormBase.LT("モンスターを2体選択してください。"));}
// At least two monsters are needed before PET_GOUSEI2 opens.
dialog_=new SubForm(TYPE.PET_GOUSEI2);
// PET_GOUSEI2 receives ary1_ itself as ary2_, not a copy.
dialog_.ary2_=ary1_;return base.Push(dialog_);}
// ary3_ is copied before the selected pet is removed, so cancelling can restore the list.
dialog_=new SubForm(TYPE.PET_GOUSEI_LIST);dialog_.ary2_=ary1_;ary3_=new Vector();for(int i=0;i<ary1_.Size();i++){ary3_.AddElement(ary1_.ElementAt(i));}
// The pet at select_ leaves ary1_ while the pick list is open and travels in human_; a select_
// past the end removes nothing.
if(select_<ary1_.Size()){dialog_.human_=(Human)ary1_.ElementAt(select_);ary1_.RemoveElement(dialog_.human_);}
return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
StartFeedOut();return true;}}else if(type_==TYPE.PET_GOUSEI2){
// A returned child with a result passes that result up and closes this step. frame2_ counts
// updates while CheckTouch(40) is false and select2_ is not -1; at 40, select2_ becomes -1. A
// press with value2_ set shows trait value2_ minus 100, so 101 shows seikaku_[1]. Otherwise, the
// first press on a row only records it in value1_, and a second press opens PET_GOUSEI3 with the
// remaining trait candidates for that row.
if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.result_!=-1){result_=dialog_.result_;    return base.Pop();}dialog_=null;
}if(!view_.CheckTouch(40)&&select2_!=-1){frame2_=(frame2_+1)%int.MaxValue;}if(frame2_>=40){select2_=-1;frame2_=0;}if(ary1_.IndexOf(human_)!=select_){human_=(Human)ary1_.ElementAt(select_);}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){TokutyouData tokutyou=human_.seikaku_[value2_-100];value2_=0;return base.Push(MakeDialog(MyFormBase.LT("<0>\nの説明",tokutyou.name_)));}if(value1_!=select_){value1_=select_;return true;}dialog_=new SubForm(TYPE.PET_GOUSEI3);dialog_.human_=(Human)ary1_.ElementAt(select_);dialog_.ary2_=ary2_;dialog_.ary1_=(Vector)GouseiCharacterData.GetNokoriSeikakuKouho(select_);return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
StartFeedOut();return true;}}else if(type_==TYPE.PET_GOUSEI3){
// nextWindow and omamori live for one update only. The charm prompt, answered either way, leads to
// the result window, and only answer 0 uses up a charm.
if (IsFeedOutFinish ()){return base.Pop ();}bool nextWindow=false;bool omamori=false;if(dialog_!=null){if(dialog_.type_==TYPE.PET_GOUSEI4) {if(dialog_.result_!=-1){result_=dialog_.result_;    return base.Pop();
}}else {if(dialog_.result_==0){omamori=true;ItemData.GetOmamoriItemData().SubStock(1,false);}nextWindow=true;}dialog_=null;
}
// num counts the selected traits. At most 3 may be selected; deselecting is always allowed.
if(canvas_.CheckKeyPulse(1048576)){int num=0;for(int i=0;i<list1_.Length;i++){if(list1_[i]!=0){num+=1;}}if(select2_!=0){int hiyou=human_.GetCharacter().GetGouseiHiyou(list1_,human_.GetRank());if(apdat_.GetMoney()<hiyou){return base.Push(new SubFormOkanegaTarimasenSub());}if(ItemData.GetOmamoriItemData().GetStock()>0){dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("お守りを使いますか？\n<co=25,85,255>(<0>個保有)\n継承が必ず成功します。</co>"),JString.ValueOf(ItemData.GetOmamoriItemData().GetStock())),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}else {nextWindow=true;}
}
else {if(list1_[select_]==0&&num>=3){return base.Push(MakeDialog(MyFormBase.LT("これ以上は選択できません。")));}list1_[select_]=list1_[select_]==0?1:0;}
// After each toggle, the success rates for every candidate trait are recomputed with the new
// selection count.
num=0;for(int i=0;i<list1_.Length;i++){if(list1_[i]!=0){num+=1;}}for(int i=0;i<list2_.Length;i++){TokutyouData tokutyou = (TokutyouData) ary1_.ElementAt (i);
// Entry i of list2_ belongs to candidate i of ary1_. The rates are recomputed after every handled
// press, before the result window check below.
list2_[i]  = GouseiCharacterData.GetGouseiSeikouritsu(human_, ary2_, tokutyou, num);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
// Money is taken only when the result window actually opens, after any charm prompt.
StartFeedOut();return true;}if(nextWindow){int hiyou=human_.GetCharacter().GetGouseiHiyou(list1_,human_.GetRank());apdat_.SubMoney(hiyou,0);
// dialog_.list1_ is the same array as list2_, so setting the rates to 100 for a charm after the
// assignment still reaches the result window.
select2_=0;dialog_=new SubForm(TYPE.PET_GOUSEI4);dialog_.human_ = human_;dialog_.ary1_ = new Vector ();for(int i=0;i<list1_.Length;i++){if(list1_[i]!=0){dialog_.ary1_.AddElement(ary1_.ElementAt(i));}}dialog_.ary2_ = ary2_;dialog_.list1_ = list2_;if(omamori){for(int i=0;i<list2_.Length;i++){list2_[i]=100;}}return base.Push(dialog_);}}else if(type_==TYPE.PET_GOUSEI4){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(page_==0){
// The jingle plays on the first update of page 0 only, and textLay_ starts advancing once 60
// updates have passed.
if(frame_==1){apdat_.PlayJingle(3);}
// Page 1 moves to page 2 after 10 frames, or straight to page 3 when there are no fusion effects.
if(frame_>=60){textLay_.Frame();}}if(page_==1){if(frame_>=10){ page_ = 2; frame_ = 0;if(SkillData.sEffGousei.Size()==0){page_=3;} } }if(page_==2){
// Each effect waits until its delay eff[3] reaches 0, then eff[2] counts up to 40. Page 3 starts
// once all effects have reached 40.
bool go  = true; for (int i = SkillData.sEffGousei.Size () - 1;i >= 0; i--) {int[] eff =SkillData.sEffGousei.ElementAt(i);if (eff[3] > 0) {go = false;eff[3]--;
}else {eff[2]++;if (eff[2] < 40) {go = false;
}} }if(go){page_  = 3;frame_ = 0;}}if(canvas_.CheckKeyPulse(1048576)){bool nextWindow  = false;
// On page 0 a press first finishes the text at once, and only a press after the text has ended
// moves to page 1 with frame_ reset. On page 1 a press closes only when ary1_ is empty and more
// than 5 updates have passed; page 2 ignores presses; page 3 closes with result_ 1.
if(page_==0) {if (!textLay_.IsEnd()) {textLay_.Flush();}else {frame_ = 0;page_ = 1;}
}else if(page_==1){if(ary1_.Size()==0&&frame_>5){nextWindow=true;}
}else if(page_==2){
}else if(page_==3){nextWindow=true;}
// After a sub-dialog returns, the list is rebuilt from the player's own characters and padded with
// nulls to 10 slots, then the screen closes.
if(nextWindow){result_ = 1;return base.Pop();}}}else if(type_==TYPE.RESIDENT_LIST||type_==TYPE.KOUNYUU_RESIDENT_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(bform_!=null){bform_=null;}if(dialog_!=null){dialog_=null;ary1_.RemoveAllElements();for(int i=0;i<apdat_.humans_.Size();i++){Human human=apdat_.humans_.ElementAt(i);if(!human.IsMyChara()){continue;}ary1_.AddElement(human);}for(int i=ary1_.Size();i<10;i++){ary1_.AddElement(null);}scrollValue_=0;select_=0;touchScrollSpeed_=0;touchScrollDecimal_=0;touchDragDistance_=0;touchScroll_=0;MyFriend.GetInstance().SetFriendName(apdat_.GetMyHuman().name_);return base.Pop();}if(canvas_.CheckKeyPulse(1048576)){Human humanMy=apdat_.GetMyHuman();Human pet=(Human)ary1_.ElementAt(select_);if(pet==null){
// An empty slot opens character creation if its save flag at ints[74 + select_ - 1] is set.
// Otherwise it opens the purchase form for the next character item.
if((int)apdat_.save_.ints[74+select_-1]!=0){dialog_=new SubForm(TYPE.CHARA_TSUIKA);return base.Push(dialog_);}BillingItem billingItem=MyBilling.GetInstance().GetNextBillingItemChara();bform_=new BillingForm(3);bform_.item_=billingItem;bform_.skipUpdateSales_=true;return base.Push(bform_);}
// The chosen character moves to the front of humans_. On maps with flag 2, it also trades maps and
// positions with the previous lead character.
if(type_==TYPE.RESIDENT_LIST){if(apdat_.GetMyHuman()!=pet){apdat_.humans_.RemoveElement(pet);apdat_.humans_.InsertElementAt(pet,0);if(humanMy.map_.data_.Check(2)){game.Map map=pet.map_;pet.ClearVisit();pet.ClearQueue();pet.SetMap(humanMy.map_,false);pet.x_=humanMy.x_;pet.y_=humanMy.y_;humanMy.SetMap(map,false);}MyFriend.GetInstance().SetFriendName(apdat_.GetMyHuman().name_);
}StartFeedOut();return true;}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.FRIEND_SENTAKU_LIST){if(threadState_==1){return true;}if(threadState_==2){threadState_=0;}else if(threadState_==3){threadState_=0;return base.Pop();} if (IsFeedOutFinish ()){return base.Pop ();}if(friendForm_!=null){Vector<Human> list=(Vector<Human>)ary1_.ElementAt(1);friendForm_=null;MyFriend myFriend=MyFriend.GetInstance();for(int i=myFriend.friends_.Size()-1;i>=0;i--){Friend friend=(Friend)myFriend.friends_.ElementAt(i);if((int)friend.friend_state_==1){continue;}if(BitUtil.Check((int)friend.flag_,2)){continue;}list.AddElement(friend.GetHuman(false));if(list.Size()>=15){break;}}if(list.Size()<3){for(int i=0;i<myFriend.friends_.Size();i++){Friend friend=(Friend)myFriend.friends_.ElementAt(i);if((int)friend.friend_state_==1){continue;}if(!BitUtil.Check((int)friend.flag_,2)){continue;}list.AddElement(friend.GetHuman(false));if(list.Size()>=15){break;}}}if(((Vector<Human>)ary1_.FirstElement()).Size()==0){page_=1;numElements_=list.Size();numMaxElements_=numElements_;}}if(dialog_!=null){if(dialog_.result_==0){result_=1;return base.Pop();}}
// On the first update, value1_ is 0: the friend form opens once and value1_ is set so it does not
// reopen.
if(value1_==0){value1_=1;friendForm_=new FriendForm(17);return base.Push(friendForm_);}
else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KIRIKAE)){mode_=(mode_+1)%2;}else if(canvas_.CheckKeyPulse(1048576)){Vector<Human> list=(Vector<Human>)ary1_.ElementAt(page_);if(select2_==100){select2_=0;if(ary2_.Size()<=1){dialog_=MakeDialog(MyFormBase.LT("一人で出発しますか？"),BUTTONSTR_HAI_IIE);return base.Push(dialog_);}if(!apdat_.questData_[4].clear_&&!apdat_.omise_tachiyotta_){apdat_.omise_tachiyotta_ = true;dialog_=MakeDialog(MyFormBase.LT("アイテムの補充をしていません。このまま出発しますか？"),BUTTONSTR_HAI_IIE);return base.Push(dialog_);} result_=1;return base.Pop();}else if(select2_>=200){int index=select2_-200;select2_=0;if(index==0){SubForm subForm=new SubForm(TYPE.RESIDENT_INFO);subForm.human_=apdat_.GetMyHuman();return base.Push(subForm);}else if(index<3){ary2_.RemoveElementAt(index);}else {int index2=index-3;SubForm subForm=new SubForm(TYPE.PET_HENKOU);if(index2<apdat_.GetMyHuman().pets_.Size()){subForm.human_=apdat_.GetMyHuman().pets_.ElementAt(index2);}subForm.value1_=index2;return base.Push(subForm);}}else {Human human=(Human)list.ElementAt(select_);if(human==apdat_.GetMyHuman()){
}else if(ary2_.Contains(human)){ary2_.RemoveElement(human);}else {
// A friend still recasting cannot join. Times under 60 show in seconds, longer ones in whole
// minutes; for example, 150 shows as 2. The party holds at most 3 members.
if(human.friend_!=null&&(int)human.friend_.friend_state_==1&&apdat_.GetFriendRecastTime(human.friend_)>-1){long recast=apdat_.GetFriendRecastTime(human.friend_);string text;if(recast<60){text=StringUtil.Replace(MyFormBase.LT("あと<0>秒は使用できません。"),JString.ValueOf(recast));}else {text=StringUtil.Replace(MyFormBase.LT("あと<0>分は使用できません。"),JString.ValueOf(recast/60));}return base.Push(MakeDialog(text));}if(ary2_.Size()>=3){return base.Push(MakeDialog(MyFormBase.LT("これ以上\n選択できません。")));}ary2_.AddElement(human);}}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
// When a returned FRIEND_INFO changed the list size, its list replaces ary1_ and scrolling resets,
// and an emptied list closes this screen. FRIEND_INFO receives a copy of ary1_, so removals made
// there show up only through this size comparison. FRIEND_OWAKARE_LIST does the same, but opens
// FRIEND_INFO with mode_ 1.
StartFeedOut();return true;}}else if(type_==TYPE.FRIEND_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null&&dialog_.ary1_.Size()!=ary1_.Size()){if(dialog_.ary1_.Size()==0){return base.Pop();}ary1_=dialog_.ary1_;scrollValue_=0;select_=0;touchScrollSpeed_=0;touchScrollDecimal_=0;touchDragDistance_=0;touchScroll_=0;numElements_=ary1_.Size();numMaxElements_=numElements_;
}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KIRIKAE)){mode_=(mode_+1)%2;}else if(canvas_.CheckKeyPulse(1048576)){Vector list3=new Vector();for(int i=0;i<ary1_.Size();i++){list3.AddElement(ary1_.ElementAt(i));}dialog_=new SubForm(TYPE.FRIEND_INFO);dialog_.human_=(Human)ary1_.ElementAt(select_);dialog_.ary1_=list3;return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.FRIEND_OWAKARE_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null&&dialog_.ary1_.Size()!=ary1_.Size()){if(dialog_.ary1_.Size()==0){return base.Pop();}ary1_=dialog_.ary1_;scrollValue_=0;select_=0;touchScrollSpeed_=0;touchScrollDecimal_=0;touchDragDistance_=0;touchScroll_=0;numElements_=ary1_.Size();numMaxElements_=numElements_;
}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KIRIKAE)){mode_=(mode_+1)%2;}if(canvas_.CheckKeyPulse(1048576)){Vector list3=new Vector();for(int i=0;i<ary1_.Size();i++){list3.AddElement(ary1_.ElementAt(i));}dialog_=new SubForm(TYPE.FRIEND_INFO);dialog_.human_=(Human)ary1_.ElementAt(select_);dialog_.ary1_=list3;dialog_.mode_=1;return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KIRIKAE)){mode_=(mode_+1)%2;}else if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){
// The registration form takes over the same list and starts on its first human, and this list pops
// itself right after the push.
SubForm subForm=new SubForm(TYPE.FRIEND_TOUROKU_SHIMASUKA);subForm.ary1_=ary1_;subForm.human_=(Human)ary1_.FirstElement();subForm.mode_=mode_;base.Push(subForm);return base.Pop();}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.FRIEND_RIREKI){if (IsFeedOutFinish ()){return base.Pop ();}if(friendForm_!=null){if(friendForm_.result_!=-1){
// A returned request form sends command 503 with the friend's id only while connected, and the
// history screen pops whatever the answer was.
if(NetController.GetInstance().IsConnectionActive()){Friend friend=(Friend)friendForm_.friendList_.FirstElement();Command command=Command.MakeCommand((short)503,new long[]{friend.GetFriendId()});NetController.GetInstance().SendReliableCommand(new Command[]{command});
}}return base.Pop();
}if(dialog_!=null){if(dialog_.result_==0){dialog_=null;FriendHistory focalHuman=(FriendHistory)ary1_.ElementAt(select_);Friend friend=MyFriend.GetInstance().GetFriend(focalHuman.friendid_);if(friend==null){friend=new Friend(
JString.ValueOf(focalHuman.friendid_),focalHuman.name_,focalHuman.body_,focalHuman.head_,focalHuman.hair_,focalHuman.boushi_,focalHuman.shippo_,focalHuman.job_,focalHuman.jobLevel_,"",focalHuman.jobSub_,focalHuman.jobSubLevel_,"",focalHuman.buki_,
1,focalHuman.buki_!=-1?0:-1,-1,-1,-1,focalHuman.tate_,1,focalHuman.tate_!=-1?0:-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,0L,0,0L,0L,-1,-1);
// A friend built from history uses -1 for unknown slots and 0 for counters before it is added to
// the list, and the game is saved before the request.
MyFriend.GetInstance().friends_.AddElement(friend);}apdat_.SaveGame(false,true);friendForm_=new FriendForm(18);friendForm_.friendList_=new Vector<Friend>();friendForm_.friendList_.AddElement(friend);return base.Push(friendForm_);}dialog_=null;}
// A known friend is asked about only when its state is 0, and other states ignore the press. An ID
// missing from the local list always gets the prompt, and that friend is built from the history
// entry after the answer.
if(canvas_.CheckKeyPulse(1048576)){FriendHistory focalHuman=(FriendHistory)ary1_.ElementAt(select_);Friend friend=MyFriend.GetInstance().GetFriend(focalHuman.friendid_);if(friend!=null){if((int)friend.friend_state_==0){dialog_=MakeDialog(MyFormBase.LT("フレンド申請しますか？"),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}}else {
// FRIEND_LIST_LOBBY re-sorts ary1_ on every update by lobbyId, lowest first, treating -1 and
// -32768 as no lobby and keeping those at the end in list order. For example, lobby ids 5, -1 and
// 2 come out as 2, 5, -1. ary2_ is reused as the scratch list.
dialog_=MakeDialog(MyFormBase.LT("フレンド申請しますか？"),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.FRIEND_LIST_LOBBY){if (IsFeedOutFinish ()){return base.Pop ();}if(ary2_ == null){ary2_ = new Vector();}ary2_.RemoveAllElements();for(int i=0;i<ary1_.Size();i++){Human human=(Human)ary1_.ElementAt(i);bool add=false;if(human.friend_.lobbyId_!=-1&&human.friend_.lobbyId_!=-32768){for(int k=0;k<ary2_.Size();k++){Human humanF=(Human)ary2_.ElementAt(k);if(humanF.friend_.lobbyId_==-1||humanF.friend_.lobbyId_==-32768||human.friend_.lobbyId_<humanF.friend_.lobbyId_){ary2_.InsertElementAt(human,k);add=true;break;}}}if(!add){ary2_.AddElement(human);}}ary1_.RemoveAllElements();for(int i=0;i<ary2_.Size();i++){ary1_.AddElement(ary2_.ElementAt(i));}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.FRIEND_INFO){if (IsFeedOutFinish ()){return base.Pop ();}if(friendForm_!=null){if(friendForm_.type_==20){if(friendForm_.result_!=-1){if(NetController.GetInstance().IsConnectionActive()){Friend friend=MyFriend.GetInstance().GetFriend(human_.friend_.GetFriendId());Human humanFriend=friend.GetHuman(false);humanFriend.ClearVisit();humanFriend.ClearQueue();humanFriend.type_=1;humanFriend.friend_=null;humanFriend.SetMapHome(null);humanFriend.ReturnExit();friend.DeleteHuman();}else {MyFriend.GetInstance().RemoveFriend(human_.friend_);human_.friend_.DeleteHuman();human_.ClearVisit();human_.ClearQueue();human_.type_=1;human_.friend_=null;human_.SetMapHome(null);human_.ReturnExit();}
// After a friend is removed, page_ goes back to 0 if it points past the end; an empty list closes
// the screen.
ary1_.RemoveElement(human_);if(ary1_.Size()==0){return base.Pop();}if(page_>=ary1_.Size()){page_=0;}human_=(Human)ary1_.ElementAt(page_);return base.Pop();}}else if(friendForm_.type_==18){if(friendForm_.result_!=-1){if(NetController.GetInstance().IsConnectionActive()){Friend friend=(Friend)friendForm_.friendList_.FirstElement();Command command=Command.MakeCommand((short)503,new long[]{friend.GetFriendId()});NetController.GetInstance().SendReliableCommand(new Command[]{command});}return base.Pop();}}friendForm_=null;}if(canvas_.CheckKeyRepeat(65536)){page_=(page_-1+ary1_.Size())%ary1_.Size();human_=(Human)ary1_.ElementAt(page_);}else if(canvas_.CheckKeyRepeat(262144)){page_=(page_+1+ary1_.Size())%ary1_.Size();human_=(Human)ary1_.ElementAt(page_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}
// A non-zero value2_ acts on the shown friend by state: 1 opens FriendForm(20), whose result
// removes the friend above; 0 opens a request with FriendForm(18); 2 and 3 do nothing; and any
// other state fades out. This check runs on every update, outside the key chain.
if(value2_!=0){value2_=0;if((int)human_.friend_.friend_state_==1){Vector<Friend> list=new Vector<Friend>();list.AddElement(human_.friend_);friendForm_=new FriendForm(20);friendForm_.friendList_=list;return base.Push(friendForm_);}else if((int)human_.friend_.friend_state_==0){
// FRIEND_TOUROKU_SHIMASUKA walks ary1_ one human per page. value2_ 200 accepts, unless the friend
// count plus those already accepted would pass GetFriendNumMax; ZISSEKI_LIST_STEP_X declines.
// After the last page, the accepted humans go to FriendForm(19).
value2_=0;Vector<Friend> list=new Vector<Friend>();list.AddElement(human_.friend_);friendForm_=new FriendForm(18);friendForm_.friendList_=list;return base.Push(friendForm_);}else if((int)human_.friend_.friend_state_==3||(int)human_.friend_.friend_state_==2){}else {StartFeedOut();return true;}}}else if(type_==TYPE.FRIEND_TOUROKU_SHIMASUKA){if (IsFeedOutFinish ()){return base.Pop ();}if(friendForm_!=null){if(friendForm_.result_==-1){friendForm_=null;}else {
// Each accepted friend gives 50 friend points; for example, 3 friends give 150.
friendForm_=null;MyFriend.GetInstance().UpdateFriendShinseiSaremashitaList();Vector<game.Map> list2=apdat_.scene_.GetTownMapList();apdat_.scene_.AddFriendHuman(ary2_,true);if(ary2_.Size()<=0){return base.Pop();}dialog_=new SubForm(TYPE.GET_FRIEND_POINT);dialog_.value0_=ary2_.Size()*50;apdat_.AddFriendPoint(dialog_.value0_);return base.Push(dialog_);}}if(dialog_!=null&&dialog_.type_==TYPE.GET_FRIEND_POINT){return base.Pop();}if(canvas_.CheckKeyPulse(1048576)){if(value2_==200){int sum=0;for(int i=0;i<ary1_.Size();i++){Human human=(Human)ary1_.ElementAt(i);if(human.friend_.friend_touroku_){sum++;}}int num=MyFriend.GetInstance().GetFriendNum()+sum;if(num>apdat_.scene_.GetFriendNumMax()){return base.Push(new SubForm(TYPE.FRIEND_OWAKARE_LIST));}human_.friend_.friend_touroku_=true;human_.friend_.friend_kotowaru_=false;page_++;}else if(value2_==ZISSEKI_LIST_STEP_X){human_.friend_.friend_touroku_=false;human_.friend_.friend_kotowaru_=true;page_++;}if(page_>=ary1_.Size()){ary2_=new Vector();for(int i=0;i<ary1_.Size();i++){Human human=(Human)ary1_.ElementAt(i);if(human.friend_.friend_touroku_){ary2_.AddElement(human);}}friendForm_=new FriendForm(19);return base.Push(friendForm_);}human_=(Human)ary1_.ElementAt(page_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.BUILDING_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.KIRIKAE)){
// 切替 turns to the next of the three categories, as its tab does.
SetTouchValue(0x50000,(buildCategory_+1)%3);}else if(canvas_.CheckKeyPulse(1048576)){
// Any select2_ other than -1 jumps to this screen's map and closes every sub form.
if(select2_!=-1){apdat_.frmGame_.map_=map_;apdat_.scene_.currentTownMap_=apdat_.frmGame_.map_;apdat_.frmGame_.ResetOffscreen();apdat_.RemoveAllSubForms();return true;}
// Entries with a negative id are skipped. The detail screen starts on the chosen building, or on
// the first entry if the building is not found.
int[] build=buildList_[buildCategory_][select_];Vector list22=new Vector();for(int i=0;i<buildList_[buildCategory_].Length;i++){int[] buildL=buildList_[buildCategory_][i];if (buildL[0]<0){continue;}list22.AddElement(apdat_.chipModels_[buildL[1]]);}
// SHORTCUT slots 0 to 9 address row 0, and 10 upward address row 1 at select_ minus 10, so select_
// 12 is row 1, slot 2. A returned list writes its chosen command into that slot. An empty slot
// opens the list on the first press, while a filled slot needs a second press on the same slot.
SubForm subForm=new SubForm(TYPE.BUILD_INFO);subForm.ary1_=list22;subForm.select_=list22.IndexOf(apdat_.chipModels_[build[1]]);subForm.chipModel_=apdat_.chipModels_[build[1]];if(subForm.select_<0){subForm.select_=0;}return base.Push(subForm);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SHORTCUT){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(BUILD_H)){apdat_.ExecEvent(BUILD_H,null,null);}Human human=apdat_.GetMyHuman();if(dialog_!=null){if(dialog_.result_!=-1){int selData=select_;if(select_>=10){selData=select_-10;}Vector v1=(Vector)dialog_.ary1_.ElementAt(dialog_.page_);ShortcutCommand cmd=(ShortcutCommand)v1.ElementAt(dialog_.select_);int no=0;if(select_>=10){no=1;}ShortcutCommand[] scs=human.shortcut_[no];scs[selData]=cmd;}dialog_=null;}if(canvas_.CheckKeyPulse(1048576)){int selData=select_;int no=0;if(select_>=10){selData=select_-10;no=1;}ShortcutCommand[] scs=human.shortcut_[no];if(scs[selData]==null){select2_=select_;dialog_=new SubForm(TYPE.SHORTCUT_LIST);return base.Push(dialog_);}else {if(select2_!=select_){select2_=select_;}else {dialog_=new SubForm(TYPE.SHORTCUT_LIST);return base.Push(dialog_);}}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.SHORTCUT_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(67)){apdat_.ExecEvent(67,null,null);}if(canvas_.CheckKeyPulse(1048576)){result_=1;StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
// A press in SHORTCUT_LIST sets result_ 1 and fades out, and SHORTCUT then reads the list's page_
// and select_.
StartFeedOut();return true;}}
else if(type_ == TYPE.GET_TICKET||type_==TYPE.QUEST_CLEAR_BONUS){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){return base.Pop ();}}
else if(type_==TYPE.GET_FRIEND_POINT){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){return base.Pop ();}}
else if(type_ == TYPE.GET_RESEARCH_POINT||type_==TYPE.GET_RESEARCH_POINT2){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){return base.Pop ();}}else if(type_ == TYPE.GET_SOUKO||type_==TYPE.HOUCHI_SOUKO_TAMATTA){if (IsFeedOutFinish ()){return base.Pop ();}frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){StartFeedOut();return true;}}else if(type_==TYPE.MATOMETE_URU){bool repeat=false;ItemData item=apdat_.itemData_[value1_];if(canvas_.CheckKeyRepeat(65536)){repeat=true;frame2_=(frame2_+1)%int.MaxValue;int reptime=Graph.Easing(1,10,40,frame2_,-50);value2_=(value2_-reptime+item.GetStock()+1)%(item.GetStock()+1);}else if(canvas_.CheckKeyRepeat(262144)){repeat=true;frame2_=(frame2_+1)%int.MaxValue;int reptime=Graph.Easing(1,10,40,frame2_,-50);value2_=(value2_+reptime+item.GetStock()+1)%(item.GetStock()+1);}if(canvas_.CheckKeyPulse(1048576)){result_=value2_;return base.Pop();}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
// Back pops without setting result_. While a quantity key is held, frame2_ grows and Graph.Easing,
// given 1, 10 and 40, turns it into a step size. Releasing resets frame2_, so the step starts
// small again. value2_ wraps within 0 to the stock; with stock 5, going down from 0 gives 5.
return base.Pop();}if(!repeat){frame2_=0;
}}
else if(type_==TYPE.TOCHI_HIROGERU){
// In TOCHI_HIROGERU only select_ 0 buys, at chipModel_.kounyuuHiyou_; any other press fades out
// with no charge.
if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(select_==0){
// Money is checked before SubMoney; result_ becomes 1 only after the payment succeeds.
if(apdat_.GetMoney()<chipModel_.kounyuuHiyou_){return base.Push(new SubFormOkanegaTarimasenSub());}apdat_.SubMoney(chipModel_.kounyuuHiyou_,0);result_=1;
apdat_.PlaySe(12);
}StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
// ZISSEKI runs event 35 once and passes the highlighted select_ to ZISSEKI_LIST in value0_.
StartFeedOut();return true;}}else if(type_==TYPE.ZISSEKI){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(35)){apdat_.ExecEvent(35,null,null);}if(canvas_.CheckKeyPulse(1048576)){SubForm subForm=new SubForm(TYPE.ZISSEKI_LIST);subForm.value0_=select_;return base.Push(subForm);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){
// ZISSEKI_LIST handles only back. GET_ITEM and GET_HUKUSOU pop when a stored dialog returns or on
// a press. NEW_MACHI_TOKUTYOU plays sound 17 on its first update and runs event 86 once when it
// closes.
StartFeedOut();return true;}}else if(type_==TYPE.ZISSEKI_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_ == TYPE.GET_ITEM){if(dialog_!=null){dialog_ = null;return base.Pop();}apdat_.resCom_.seb[8].Frame();frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){return base.Pop ();}}else if(type_ == TYPE.GET_HUKUSOU){if(dialog_!=null){dialog_ = null;return base.Pop();}apdat_.resCom_.seb[8].Frame();frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){return base.Pop ();}}else if(type_==TYPE.NEW_MACHI_TOKUTYOU){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(frame_==1){apdat_.PlaySe(17);}if(canvas_.CheckKeyPulse(1048576)){if(!apdat_.CheckAlreadyEvent(86)){apdat_.ExecEvent(86,null,null);}return base.Pop ();}}
else if(type_==TYPE.CONFIRM_STAMINA_KAIHUKU){if(canvas_.CheckKeyPulse(1048576)){if(select_==0){if(apdat_.GetMedal()<200){base.Push(new BillingForm(2));}else {apdat_.SetStamina(apdat_.GetMyHuman(),apdat_.GetStaminaMax());apdat_.SubMedal(200);apdat_.ExecEvent(92,apdat_.GetMyHuman().GetName(),null);apdat_.AutoSave();}}
else if(select_==2){if(ItemData.GetStaminaKaihukuItemData().GetStock()<=0){return base.Push(MakeDialog(MyFormBase.LT("アイテムを持っていません。")));}ItemData.GetStaminaKaihukuItemData().SubStock(1,false);apdat_.SetStamina(apdat_.GetMyHuman(),apdat_.GetStaminaMax());apdat_.ExecEvent(92,apdat_.GetMyHuman().GetName(),null);apdat_.AutoSave();}return base.Pop ();}}else if(type_ == TYPE.IRAI_LIST){if (IsFeedOutFinish ()){for(int i=0;i<ary1_.Size();i++){Vector v2=(Vector)ary1_.ElementAt(i);for(int k=0;k<v2.Size();k++){IraiData iraiData=(IraiData)v2.ElementAt(k);iraiData.new_=false;}}return base.Pop();}if(!apdat_.CheckAlreadyEvent(93)){apdat_.ExecEvent(93,null,null);}
// A press opens IRAI_DETAIL on the chosen page. There, a press with value2_ set accepts a request
// not yet taken, within the GetIraiJutyuuKensuuMax cap, or pays a cleared one. Items needed by
// clear terms of kind MENU_ZOKUSEI4 are taken, the request is discarded, and housyuu_[0][0] picks
// the reward: 0 is an item (10 of ids 17 to 19, otherwise 1), 1 is equipment (several open a
// choice form), 2 is an outfit set, 3 is tickets and 4 is hearts. An accepted request that is not
// cleared offers discarding instead.
if(canvas_.CheckKeyPulse(1048576)){Vector v2=(Vector)ary1_.ElementAt(page_);SubForm subForm=new SubForm(TYPE.IRAI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HOME)){for(int i=0;i<ary1_.Size();i++){Vector v2=(Vector)ary1_.ElementAt(i);for(int k=0;k<v2.Size();k++){IraiData iraiData=(IraiData)v2.ElementAt(k);iraiData.new_=false;}}apdat_.RemoveAllMenuForms();apdat_.RemoveAllSubForms();return true;}}else if(type_==TYPE.IRAI_DETAIL){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.type_==TYPE.DIALOG){if(dialog_.result_==0){IraiData iraiData=(IraiData)ary1_.ElementAt(page_);iraiData.Haki();}}else {return base.Pop();}dialog_=null;
}int p =page_;if(canvas_.CheckKeyRepeat(65536)){page_=(page_-1+ary1_.Size())%ary1_.Size();}else if(canvas_.CheckKeyRepeat(262144)){page_=(page_+1+ary1_.Size())%ary1_.Size();}if(p!=page_){IraiData iraiData=(IraiData)ary1_.ElementAt(page_);numElements_=iraiData.housyuu_.Length;numMaxElements_=numElements_;scrollValue_=0;touchScrollSpeed_=0;touchScrollDecimal_=0;touchDragDistance_=0;touchScroll_=0;}if(canvas_.CheckKeyPulse(1048576)){IraiData iraiData=(IraiData)ary1_.ElementAt(page_);if(value2_!=0){value2_=0;if(iraiData.state_==2){return base.Push(MakeDialog(MyFormBase.LT("この依頼は1度だけしか受注できません。")));}if(!iraiData.jutaku_){if(IraiData.GetIraiJutyuuKensuu()>=IraiData.GetIraiJutyuuKensuuMax()){return base.Push(MakeDialog(StringUtil.Replace(MyFormBase.LT("依頼は同時に<0>件までしか受けれません。"),JString.ValueOf(IraiData.GetIraiJutyuuKensuuMax()))));}iraiData.Jutaku();apdat_.ExecEvent(94,null,null);return true;}if(iraiData.CheckTermScript((int[])null)){for(int i=0;i<iraiData.clearTermScript_.Length;i++){int[] termScript=iraiData.clearTermScript_[i];if(termScript[1]==MENU_ZOKUSEI4){ItemData item=apdat_.itemData_[termScript[2]];item.SubStock(termScript[3],false);}}iraiData.tasseisumi_=true;iraiData.Haki();if(iraiData.Check(2)){iraiData.ChangeState(2);}apdat_.ExecEvent(BUILD_W,null,null);if(iraiData.housyuu_[0][0]==0){ItemData item=apdat_.itemData_[iraiData.housyuu_[0][1]];dialog_=new SubForm(TYPE.GET_ITEM);dialog_.value1_=item.id_;if(item.id_==17||item.id_==18||item.id_==19){item.AddStock(10);}else {item.AddStock(1);}return base.Push(dialog_);}else if(iraiData.housyuu_[0][0]==1){if(iraiData.housyuu_.Length>1){dialog_ = new SubForm(TYPE.IRAI_HOUSYUU_UKETORI_KAKUNIN);dialog_.value0_ = iraiData.id_;return base.Push(dialog_);}EquipData equipData=apdat_.equipData_[iraiData.housyuu_[0][1]];Equip equip=new Equip(equipData,-1);apdat_.AddEquip(equip);dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>\nを受け取りました!!"),equipData.name_));return base.Push(dialog_);}else if(iraiData.housyuu_[0][0]==2){dialog_=new SubForm(TYPE.GET_HUKUSOU);dialog_.value1_=iraiData.housyuu_[0][1];base.Push(dialog_);if(apdat_.gatyaData_[iraiData.housyuu_[0][1]].body_!=-1){apdat_.bodyData_[apdat_.gatyaData_[iraiData.housyuu_[0][1]].body_].ChangeState(1);}if(apdat_.gatyaData_[iraiData.housyuu_[0][1]].head_!=-1){apdat_.headData_[apdat_.gatyaData_[iraiData.housyuu_[0][1]].head_].ChangeState(1);}if(apdat_.gatyaData_[iraiData.housyuu_[0][1]].boushi_!=-1){apdat_.boushiData_[apdat_.gatyaData_[iraiData.housyuu_[0][1]].boushi_].ChangeState(1);}if(apdat_.gatyaData_[iraiData.housyuu_[0][1]].shippo_!=-1){apdat_.shippoData_[apdat_.gatyaData_[iraiData.housyuu_[0][1]].shippo_].ChangeState(1);}if(apdat_.gatyaData_[iraiData.housyuu_[0][1]].hair_!=-1){apdat_.hairData_[apdat_.gatyaData_[iraiData.housyuu_[0][1]].hair_].ChangeState(1);}}else if(iraiData.housyuu_[0][0]==3){dialog_=new SubForm(TYPE.GET_TICKET);dialog_.value0_=iraiData.housyuu_[0][1];apdat_.AddMedal(iraiData.housyuu_[0][1], 0);return base.Push(dialog_);}else if(iraiData.housyuu_[0][0]==4){dialog_=new SubForm(TYPE.GET_RESEARCH_POINT2);dialog_.value0_=iraiData.housyuu_[0][1];apdat_.AddResearchPoint(iraiData.housyuu_[0][1]);return base.Push(dialog_);}}else {dialog_=MakeDialog(MyFormBase.LT("依頼を破棄しますか？"),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}}else {
// With value2_ 0, a press on a reward row of type 1 previews that equipment in SOUBI_DETAIL, built
// with its own zokusei_; other reward types ignore the press.
if(iraiData.housyuu_[select_][0]==1){EquipData equipData=apdat_.equipData_[iraiData.housyuu_[select_][1]];Equip equip=new Equip(equipData,equipData.zokusei_);SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=new Vector();subForm.ary1_.AddElement(equip);return base.Push(subForm);}
}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HOME)){for(int i=0;i<ary1_.Size();i++){IraiData iraiData=(IraiData)ary1_.ElementAt(i);iraiData.new_=false;}apdat_.RemoveAllMenuForms();apdat_.RemoveAllSubForms();return true;}}else if(type_ == TYPE.IRAI_HOUSYUU_UKETORI_KAKUNIN){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_ != null){return base.Pop();}
// Each press here takes one equipment reward and shows a confirmation; the dialog closing pops
// this form.
if(canvas_.CheckKeyPulse(1048576)){IraiData iraiData=apdat_.iraiData_[value0_];EquipData equipData=apdat_.equipData_[iraiData.housyuu_[select_][1]];Equip equip=new Equip(equipData,-1);apdat_.AddEquip(equip);dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>\nを受け取りました!!"),equipData.name_));return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_ == TYPE.ITEM_LIST){if (IsFeedOutFinish ()){Vector v2=(Vector)ary1_.FirstElement();for(int i=0;i<v2.Size();i++){ItemData item=(ItemData)v2.ElementAt(i);item.new_=false;}return base.Pop();}if(dialog_!=null){if(dialog_.result_==0){if(apdat_.GetMedal()<100){dialog_=null;return base.Push(new BillingForm(2));}
// Answer 0 to the expansion prompt costs 100 medals, and with fewer medals BillingForm(2) opens
// and nothing changes. The prompt fills its markers from tab-separated text, so a box of 30 gives
// 100, 30 and 35. The fade-out clears new_ marks on the first page only.
string bui=apdat_.GetItemBoxNumMax()+"\t"+(apdat_.GetItemBoxNumMax()+5);apdat_.AddItemBoxNumMax(5);apdat_.ExecEvent(165,bui,null);apdat_.SubMedal(100);apdat_.SaveGame(false, true);}dialog_=null;
}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){value2_=0;dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("<co=25,85,255>ﾁｹｯﾄ<0>枚</co>を使って\nアイテムボックスを拡張しますか？\n最大所持数 <co=25,85,255><1>個</co> → <co=25,85,255><2>個</co>"), 100+"\t"+apdat_.GetItemBoxNumMax()+"\t"+(apdat_.GetItemBoxNumMax()+5)),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}if(page_!=0){Vector v2=(Vector)ary1_.ElementAt(page_);SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}	}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_ == TYPE.SHOP_KAITORI_ITEM_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.type_==TYPE.MATOMETE_URU){if(dialog_.result_>0){Vector v2=(Vector)ary1_.ElementAt(page_);ItemData item=(ItemData)v2.ElementAt(select_);apdat_.PlaySe(8);item.SubStock(dialog_.result_,false);apdat_.AddMoney(item.GetKaitoriKakaku()*dialog_.result_,0);apdat_.PlaySe(8);frame2_=1;}}else if(dialog_.result_==0){Vector v2=(Vector)ary1_.ElementAt(page_);Equip equip=(Equip)v2.ElementAt(select_);apdat_.RemoveEquip(equip);apdat_.AddMoney(equip.equipData_.GetKaitoriKakaku(), 0);apdat_.PlaySe(8);frame2_=1;}dialog_=null;}if(frame2_>0){frame2_++;}
// Items flagged MENU_ZOKUSEI4 cannot be sold. A stock above 1 opens the quantity form, while a
// stock of exactly 1 sells at once.
if(canvas_.CheckKeyPulse(1048576)){Vector a=(Vector)ary1_.ElementAt(page_);if(page_==0){ItemData item=(ItemData)a.ElementAt(select_);if(item.Check(MENU_ZOKUSEI4)){
// A single item sells at once for GetKaitoriKakaku. Equipment cannot be sold while anyone equips
// it or once it has left apdat_.equips_; otherwise a confirmation opens, and answer 0 is handled
// at the top of this branch. NEW_BUILDING and GET_MONEY count frame_ up to NEW_BUILDING_END_FRAME,
// a press jumps straight there, and only then does closing work. GET_MONEY adds value1_ money,
// with 2 as the second argument, on close.
return base.Push(MakeDialog(MyFormBase.LT("選択したアイテムは\n買取ができません。")));}if(item.GetStock()<=0){return base.Push(MakeDialog(MyFormBase.LT("アイテムの在庫がありません。")));}if(item.GetStock()>1){dialog_=new SubForm(TYPE.MATOMETE_URU);dialog_.value1_=item.id_;return base.Push(dialog_);}item.SubStock(1,false);apdat_.AddMoney(item.GetKaitoriKakaku(), 0);apdat_.PlaySe(8);frame2_=1;}else {Equip equip=(Equip)a.ElementAt(select_);Human equipMy=apdat_.CheckEquipSoubi(equip);if(equipMy!=null){return base.Push(MakeDialog(MyFormBase.LT("装備中のため\n買取ができません。")));}if(!apdat_.equips_.Contains(equip)){return base.Push(MakeDialog(MyFormBase.LT("買取済です。")));}dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0>ランク\n<1></co>を\n売りますか？"),AppData.GRADE_NAME[equip.equipData_.rank_]+"\t"+equip.GetName()),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_ == TYPE.NEW_BUILDING){if(dialog_!=null){return base.Pop();}frame_ = (frame_ + 1) % int.MaxValue;if(frame_>=NEW_BUILDING_END_FRAME){apdat_.resCom_.seb[8].Frame();if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU,1048576)){return base.Pop ();}}else if(canvas_.CheckKeyPulse(1048576)){frame_=NEW_BUILDING_END_FRAME;}}else if(type_ == TYPE.GET_MONEY){frame_ = (frame_ + 1) % int.MaxValue;if(frame_>=NEW_BUILDING_END_FRAME){apdat_.resCom_.seb[8].Frame();if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU,1048576)){apdat_.AddMoney(value1_,2);return base.Pop();}}else if(canvas_.CheckKeyPulse(1048576)){frame_=NEW_BUILDING_END_FRAME;}
}else if(type_==TYPE.MACHI_ZENTAI){
// value2_ holds the tapped entry. It is cleared before a sub form opens, so one tap opens one
// form.
if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){if(value2_!=0){int select=value2_;value2_=0;if(select==1){SubForm subForm=new SubForm(TYPE.BUILDING_LIST);return base.Push(subForm);}else if(select==2){SubForm subForm=new SubForm(TYPE.PET_LIST);return base.Push(subForm);}else if(select==3){SubForm subForm=new SubForm(TYPE.FRIEND_LIST);return base.Push(subForm);}else if(select==4){SubForm subForm=new SubForm(TYPE.MACHI_LIST2);return base.Push(subForm);}else if(select==5){SubForm subForm=new SubForm(TYPE.MACHI_TOKUTYOU);return base.Push(subForm);}else if(select==6){SubForm subForm=new SubForm(TYPE.MACHI_OKOSHI_LIST);return base.Push(subForm);}else if(select==300){SubForm subForm=new SubForm(TYPE.MACHI_LIST2);return base.Push(subForm);}
}}else {if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.RENAME)){InputPanel inputPanel;if(NetController.GetInstance().IsConnectionActive()){return base.Push(MakeDialog(MyFormBase.LT("オンライン広場にいる時は、変更できません")));}text_=(string)apdat_.save_.strs[0]; inputPanel = new InputPanel(BririlinText.LT("名前(全角7文字)"), text_, 14, 2, null);inputPanel.SetItemName(BririlinText.LT("名前(全角7文字)").Trim() );inputPanel.Show(canvas_,delegate(string ret){
// An empty entry keeps the old name that was loaded into text_ before the panel opened, and it is
// then checked like a new one.
try{if(ret != null && ret.Length >0) {
// The town name is stored in save strs[0].
text_ = ret;}if(text_.Trim().Length==0){base.Push(MakeDialog(BririlinText.LT("空白以外で入力してください")));return;}if(!FriendData.IsEffectiveRegistName(text_)){base.Push(MakeDialog(BririlinText.LT("利用できない文字があります")));return;}apdat_.save_.strs[0] = (SecureString)text_;
// Rejected names return early and leave strs[0] unchanged.
return ;}catch(System.Exception ret2){throw ret2;}finally {
// The soft labels come back from configData_ whatever the outcome. MACHI_TOKUTYOU toggles enable_
// only on entries whose term_ok_ is set. MACHI_LIST2 opens BUILDING_LIST for enabled maps; a
// disabled one unlocks through a save flag at ints[83 + select_ - 1], through an installed app for
// the last entry, or otherwise through BillingForm(3).
MyFormEditor.SoftLabel.SOFT softLeft = configData_[type_].softLeft_;MyFormEditor.SoftLabel.SOFT softRight = configData_[type_].softRight_;base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softLeft], MyFormEditor.SoftLabel.softLabels_[softRight], null, null); }});return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
}else if(type_==TYPE.MACHI_TOKUTYOU){if (IsFeedOutFinish ()){for(int i=0;i<ary2_.Size();i++){MachiTokutyouData data=(MachiTokutyouData)ary2_.ElementAt(i);if(data.term_ok_&&data.new_){data.new_=false;}}return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){MachiTokutyouData data=(MachiTokutyouData)ary2_.ElementAt(select_);if(data.term_ok_){if(data.enable_){data.enable_=false;}else {data.enable_=true;}}else {return base.Push(MakeDialog(MyFormBase.LT("条件を満たしていません。")));}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HOME)){for(int i=0;i<ary2_.Size();i++){MachiTokutyouData data=(MachiTokutyouData)ary2_.ElementAt(i);if(data.term_ok_&&data.new_){data.new_=false;}}apdat_.RemoveAllMenuForms();apdat_.RemoveAllSubForms();return true;}}else if(type_==TYPE.MACHI_LIST2 || type_==TYPE.KOUNYUU_MACHI_LIST2){if (IsFeedOutFinish ()){return base.Pop ();}if(bform_!=null){bform_=null;}if(canvas_.CheckKeyPulse(1048576)){game.Map map = (game.Map) ary1_.ElementAt (select_);if( map.enable_) {if( type_==TYPE.MACHI_LIST2) {SubForm subForm=new SubForm(TYPE.BUILDING_LIST);subForm.map_=map;return base.Push(subForm);} }else {if(select_== ary1_.Size() - 1){bool img=AppData.CheckInstallAppli("net.welmelia.android.kairoland");if(img){map.enable_=true;apdat_.ExecEvent(78,null,null);}else {	Canvas.OpenBrowser("market://details?id=net.welmelia.android.kairoland");}}else if((int)apdat_.save_.ints[83+select_-1]!=0){map.enable_=true;apdat_.ExecEvent(78,null,null);}else {BillingItem billingItem=MyBilling.GetInstance().GetNextBillingItemTochi();bform_=new BillingForm(3);bform_.item_=billingItem;bform_.skipUpdateSales_=true;return base.Push(bform_);}} }else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.MACHI_OKOSHI_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.CheckAlreadyEvent(137)&&!apdat_.CheckAlreadyEvent(138)){apdat_.ExecEvent(138,null,null);}if(dialog_!=null){MachiOkoshiData machiOkoshiData=(MachiOkoshiData)ary1_.ElementAt(select_);game.Map map=apdat_.scene_.GetTownMapList().FirstElement();int lmTime=machiOkoshiData.minute_+apdat_.scene_.GetFriendNum();MachiOkoshi machiOkoshi=new MachiOkoshi(machiOkoshiData,map,(long)(lmTime*60));apdat_.machiokoshi_.AddElement(machiOkoshi);result_ = 1;apdat_.SubFriendPoint(machiOkoshiData.cost_);apdat_.scene_.AddTextHistory(apdat_.GetMyHuman().map_,StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>スタート!!"),machiOkoshiData.name_),null,-1,0,-1,false,0);return base.Pop();}if(canvas_.CheckKeyPulse(1048576)){MachiOkoshiData machiOkoshiData=(MachiOkoshiData)ary1_.ElementAt(select_);bool can=true;for(int i=0;i<apdat_.machiokoshi_.Size();i++){MachiOkoshi machiOkoshi=apdat_.machiokoshi_.ElementAt(i);if(machiOkoshi.data_==machiOkoshiData){can=false;break;}}if(!can){return base.Push(MakeDialog(MyFormBase.LT("すでに開催しています。")));}if(apdat_.GetFriendPoint()<machiOkoshiData.cost_){return base.Push(MakeDialog(MyFormBase.LT("フレンドポイントが足りません。")));}
// Starting is refused while the same event is running or the friend points are short. The points
// are taken only once the start form returns.
dialog_ = new SubForm(TYPE.MACHI_OKOSHI_START);dialog_.value0_=machiOkoshiData.id_;dialog_.value1_=0;
// The start form opens with value0_ set to the event id and value1_ 0. When it returns, any result
// starts the event with a length of minute_ plus the current friend count, times 60, so minute_ 30
// with 4 friends gives 2040.
return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}
}else if(type_==TYPE.MACHI_OKOSHI_START){frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){return base.Pop ();}
}else if(type_==TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA){
// After the last page, every listed friend is set to state 1 in both the online copy and the local
// copy, if these differ. The form pops first, then pushes the farewell list if the friend cap is
// now exceeded.
frame_=(frame_+1)%int.MaxValue;apdat_.resCom_.seb[8].Frame();if(page_==0&&frame_==1){apdat_.PlaySe(17);}if(canvas_.CheckKeyPulse(1048576)){page_+=1;if(page_<ary1_.Size()){frame_=0;}else {for(int i=0;i<ary1_.Size();i++){Human humanFriend=(Human)ary1_.ElementAt(i);humanFriend.friend_.friend_touroku_saremashita_=false;if(NetController.GetInstance().IsConnectionActive()){Human friend=NetController.GetInstance().GetHumanFriend(humanFriend.friend_.GetFriendId());if(friend!=null&&friend.friend_!=humanFriend.friend_){friend.friend_.friend_state_=(SecureInt)1;}}Friend friend2=MyFriend.GetInstance().GetFriend(humanFriend.friend_.GetFriendId());if(friend2!=null&&humanFriend.friend_!=friend2){friend2.friend_state_=(SecureInt)1;}}MyFriend.GetInstance().UpdateFriendTourokuSaremashitaList();base.Pop();if( MyFriend.GetInstance().GetFriendNum()>apdat_.scene_.GetFriendNumMax()) {base.Push( new SubForm(TYPE.FRIEND_OWAKARE_LIST));}return true;}}}else if(type_==TYPE.FRIEND_BONUS){if(dialog_!=null){return base.Pop();}frame_=(frame_+1)%int.MaxValue;if( frame_==1){apdat_.PlaySe(17);}apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){apdat_.AddFriendPoint(ary1_.Size()*5);for(int i=0;i<ary1_.Size();i++){Human human=(Human)ary1_.ElementAt(i);if(human.friend_==null){continue;}Friend friend=human.friend_;         if(BitUtil.Check(friend.flag_.Get(),8)){friend.FlagOff(8);}}dialog_=new SubForm(TYPE.FRIEND_BONUS_LIST);dialog_.ary1_ = ary1_;return base.Push(dialog_);}	}else if(type_ == TYPE.FRIEND_BONUS_LIST){bool kettei = false;if(friendForm_!=null){if(friendForm_.result_!=-1){    friendForm_=null;
}else {friendForm_=null;}return base.Pop();}if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_ = 0;kettei  = true;}else if(select_>1000){list4_[select_%1000]=1;}else {list4_[select_%1000]=0;}}if(kettei){Vector<Friend> list=new Vector<Friend>();for(int i=0;i<list4_.Length&&i<ary1_.Size();i++){if(list4_[i]==0){Human humanOld=(Human)ary1_.ElementAt(i);if(humanOld.friend_==null){continue;}if((int)humanOld.friend_.friend_state_!=0){continue;}list.AddElement(humanOld.friend_);}}if(list.Size()>0){friendForm_=new FriendForm(18);friendForm_.friendList_=list;return base.Push(friendForm_);}else {return base.Pop();}}}else if(type_==TYPE.SOUBI_ZOKUSEI_HENKOU2){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.result_ == 0) {Equip equip = apdat_.equips_.ElementAt (value0_);equip.zokusei_ = (SecureInt)value1_;
// An attribute change costs 125 hearts, taken only after the dialog confirms.
apdat_.SubResearchPoint(125);
// Event 169 receives the equipment's name. value0_ indexes apdat_.equips_, and value1_ holds the
// attribute picked in the menu below, stored when the dialog opens.
apdat_.ExecEvent(169,equip.GetName(),null);}dialog_=null;}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}
// Menu ids map to attributes 0 to 5. Choosing the current attribute, or having fewer than 125
// hearts, only shows a message.
int[] ret_skillmenu=FrameMenu();if(selectMenu_!=-1&&frame2_>=10){int zok=-1;if(selectMenu_==60){zok = 0;} else if(selectMenu_==61){zok = 1;} else if(selectMenu_==MENU_ZOKUSEI2){zok = 2;} else if(selectMenu_==MENU_ZOKUSEI3){zok = 3;} else if(selectMenu_==MENU_ZOKUSEI4){zok = 4;} else if(selectMenu_==MENU_ZOKUSEI5){zok = 5;}if(zok!=-1){Equip equip=apdat_.equips_.ElementAt(value0_);if(zok==(int)equip.zokusei_){base.Push(MakeDialog(MyFormBase.LT("元の属性と同じです。")));}else if(apdat_.GetResearchPoint()<125){base.Push(MakeDialog(MyFormBase.LT("ハートが足りません。")));}else {dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>\nの属性を<co=25,85,255><1></co>に変更しますか？\n<co=25,85,255>費用 ハート <2>コ</co>"),equip.GetName()+"\t"+Battle.ZOKUSEI_TEXT[zok]+"\t"+125),MyFormBase.LT("変更する"));base.Push(dialog_);value1_ = zok;}}selectMenu_=-1;frame2_=0;}if(ret_skillmenu!=null){int c=ret_skillmenu[0];int s=ret_skillmenu[1];selectMenu_=c;
}}else if(type_==TYPE.SOUBI_ZOKUSEI_HENKOU1){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(167)){apdat_.ExecEvent(167,null,null);}if(canvas_.CheckKeyPulse(1048576)){Vector v2=(Vector)ary1_.ElementAt(page_);Equip equip=(Equip)v2.ElementAt(select_);if(select2_!=0){select2_=0;SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);
}dialog_=new SubForm(TYPE.SOUBI_ZOKUSEI_HENKOU2);dialog_.value0_ = apdat_.equips_.IndexOf (equip);return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI)){Vector v2=(Vector)ary1_.ElementAt(page_);if(select_<v2.Size()){SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SOUBI_KYOUKA){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.type_==TYPE.SOUBI_KYOUKA_LIST1){if(dialog_.result_!=-1){Vector v2 = (Vector)dialog_.ary1_.ElementAt(dialog_.page_);Equip equip=(Equip)v2.ElementAt(dialog_.select_);ary1_.RemoveAllElements();ary1_.AddElement(equip);}}else if(dialog_.type_==TYPE.SOUBI_KYOUKA_LIST2){}else if(dialog_.type_==TYPE.SOUBI_KYOUKA_KEKKA){ary2_.RemoveAllElements();if(NetController.GetInstance().IsConnectionActive()){NetController.GetInstance().ConnectRegistUserInfo();}}
// After an enhancement, gear that has reached its release level without being released replaces
// this screen with the release screen.
if(ary1_.Size()>0){Equip equip=(Equip)ary1_.FirstElement();if(!equip.jyougenkihou_&&equip.GetLevel()>=equip.GetJyougenKaihouLevel()){ClearFeedInOut();base.Pop();SubForm subForm=new SubForm(TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU);subForm.ary1_=ary1_;return base.Push(subForm);}}dialog_=null;}if(canvas_.CheckKeyPulse(1048576)){if(select_==100){dialog_=new SubForm(TYPE.SOUBI_KYOUKA_LIST1);dialog_.ary3_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}else if(select_==300){if(ary1_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("強化するモノが\n選択されていません。")));}if(ary2_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("材料が\n選択されていません。")));}Equip equip=(Equip)ary1_.FirstElement();if(apdat_.GetMoney()<equip.GetKyoukaHiyou(ary2_.Size())){return base.Push(new SubFormOkanegaTarimasenSub());}
// Item stock is checked before anything is taken. The save counter at ints[61] is clamped so it
// cannot overflow.
if(apdat_.itemData_[equip.equipData_.kyoukaHiyouItem_].GetStock()<equip.GetKyoukaHiyouItemNum(ary2_.Size())){string text=StringUtil.Replace(MyFormBase.LT("アイテム<co=25,85,255><0></co>が\n足りません"),apdat_.itemData_[equip.equipData_.kyoukaHiyouItem_].name_);return base.Push(MakeDialog(text));}apdat_.save_.ints[61]=(SecureInt)AppData.ClampMax((int)apdat_.save_.ints[61]+1,int.MaxValue);apdat_.SubMoney(equip.GetKyoukaHiyou(ary2_.Size()),0);apdat_.itemData_[equip.equipData_.kyoukaHiyouItem_].SubStock(equip.GetKyoukaHiyouItemNum(ary2_.Size()),false);dialog_=new SubForm(TYPE.SOUBI_KYOUKA_KEKKA);dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}else if(select_ == 400){SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=new Vector();subForm.ary1_.AddElement(ary1_.FirstElement());subForm.page_=0;return base.Push(subForm);}if(ary1_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("強化するモノを\n先に選んでください。")));}dialog_=new SubForm(TYPE.SOUBI_KYOUKA_LIST2);dialog_.ary3_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.RESET)){ary2_.RemoveAllElements();}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.SOUBI_KYOUKA_LIST1){if (IsFeedOutFinish ()){return base.Pop ();}if (!apdat_.CheckAlreadyEvent (MENU_SHOP_BUILD)) {apdat_.ExecEvent (MENU_SHOP_BUILD, null, null);return true;}if(canvas_.CheckKeyPulse(1048576)){Vector v2 = (Vector)ary1_.ElementAt(page_);Equip equip=(Equip)v2.ElementAt(select_);if(select2_!=0){select2_=0;SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}if(ary2_.Contains(equip)){return base.Push(MakeDialog(MyFormBase.LT("材料に選択しているため\n選択できません。")));}result_=1;StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI)){Vector v2=(Vector)ary1_.ElementAt(page_);if(select_<v2.Size()){SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SOUBI_KYOUKA_LIST2){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){Vector v2 = (Vector)ary1_.ElementAt(page_);Equip equip=(Equip)v2.ElementAt(select_);if(select2_!=0){select2_=0;SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}Human humanMy=apdat_.GetMyHuman();Human humanCheck=apdat_.CheckEquipSoubi(equip);if(humanMy.buki_==equip||humanMy.tate_==equip){return base.Push(MakeDialog(MyFormBase.LT("装備中の装備は\n選択できません。")));}if(humanCheck!=null&&humanCheck!=humanMy){return Push(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>が装備しているので、選択できません。"),humanCheck.GetName()));}if(ary3_.Contains(equip)){return base.Push(MakeDialog(MyFormBase.LT("強化する装備は\n選択できません。")));}if(ary2_.Contains(equip)){ary2_.RemoveElement(equip);}else {if(ary2_.Size()>=4){return base.Push(MakeDialog(MyFormBase.LT("これ以上選択できません。")));}ary2_.AddElement(equip);}
}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI)){Vector v2=(Vector)ary1_.ElementAt(page_);if(select_<v2.Size()){SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SOUBI_KYOUKA_KEKKA){
// While frame2_ is above 0 the level-up effect runs, and the branch returns early on each update.
// Each effect waits out its delay eff[4], then eff[3] counts up. A press after MAX updates sets
// frame2_ to 0 and hands control back to the experience pages.
if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){return base.Pop();}if(frame2_>0){apdat_.resCom_.seb[8].Frame();frame2_ = (frame2_ + 1) % int.MaxValue;
// The level-up animation runs for 30 + 16 × the number of stats that rose; for example, 3 stats
// give 78 frames. A press before that ends every effect at once.
for(int i=0;i<Equip.sEffLevelup.Size();i++){int[] eff=Equip.sEffLevelup.ElementAt(i);if(eff[4]>0){eff[4]--;}else {eff[3]++;	}}int MAX=30+16*Equip.sEffLevelupCount;if(frame2_>=MAX){if(canvas_.CheckKeyPulse(1048576)){frame2_=0;}}else {if(canvas_.CheckKeyPulse(1048576)){for(int i=0;i<Equip.sEffLevelup.Size();i++){int[] eff=Equip.sEffLevelup.ElementAt(i);if(eff[4]>0){eff[4]=0;}else {eff[3]=1000;	}}frame2_=MAX;}}return true;}frame_ = (frame_ + 1) % int.MaxValue;Equip equip=(Equip)ary1_.FirstElement();if(page_==0){if(frame_>30){frame_ = 0; page_=1;}if(canvas_.CheckKeyPulse(1048576)){frame_ = 0;page_=1;}}else 	if(page_==1){
// A press applies all remaining experience at once and clears the queued effects.
if(canvas_.CheckKeyPulse(1048576)){for(int i=Equip.sEffKyouka.Size()-1;i>=0;i--){int[] eff=Equip.sEffKyouka.ElementAt(i);equip.AddExp(eff[1]);}Equip.sEffKyouka.RemoveAllElements();}
// Effects are walked from the end, so RemoveElementAt(i) does not skip entries. Each effect waits
// out eff[3], then eff[2] counts up: sound 8 plays at 10, and at 40 sound 7 plays and eff[1]
// experience is applied.
for(int i=Equip.sEffKyouka.Size()-1;i>=0;i--){int[] eff=Equip.sEffKyouka.ElementAt(i);if(eff[3]>0){eff[3]--;}else {eff[2]++;if(eff[2]==10){apdat_.PlaySe(8);	}if(eff[2]>=40){
// When the level changes, six stat differences are recorded. Each stat that rose gets its own
// delay of 30 + 16 × its order.
apdat_.PlaySe(7);Equip.sEffKyouka.RemoveElementAt(i);int level=equip.GetLevel();equip.AddExp(eff[1]);if(equip.GetLevel()!=level){frame2_=1;Equip.sEffLevelup = new Vector<int[]>();Equip.sEffLevelupCount=0;for(int k=0;k<6;k++){int id=equip.GetParam(k,equip.GetLevel())-equip.GetParam(k,level);Equip.sEffLevelup.AddElement(new int[]{k,id, equip.GetParam(k,level),0,30+Equip.sEffLevelupCount*16});if(id>0){Equip.sEffLevelupCount++;}}}}}}if(Equip.sEffKyouka.Size()==0){page_=2;frame_=0;}}
else {
// The material gear is removed only on the final press, after the results have been shown.
if(canvas_.CheckKeyPulse(1048576)){for(int i=0;i<ary2_.Size();i++){Equip equipYou=(Equip)ary2_.ElementAt (i);apdat_.RemoveEquip(equipYou);}
// The release-level message takes priority over the max-level one. Both show a COMMENT_WINDOW
// whose return pops this result screen, and without either message the screen fades out.
if(!equip.jyougenkihou_&&equip.GetLevel()>=equip.GetJyougenKaihouLevel()){dialog_=new SubForm(TYPE.COMMENT_WINDOW);dialog_.text_=StringUtil.Replace(MyFormBase.LT("<0>の\nレベル上限を\n解放できるようになりました!!"),equip.GetName());return base.Push(dialog_);}else if(equip.GetLevel()>=equip.GetLevelMax()){dialog_=new SubForm(TYPE.COMMENT_WINDOW);dialog_.text_=StringUtil.Replace(MyFormBase.LT("<0>のレベルが\n最大になりました!!"),equip.GetName());return base.Push(dialog_);}StartFeedOut();return true;}}}else if(type_==TYPE.COMMENT_WINDOW){
// The release screen returns to a fresh enhancement screen both on completion and on back.
if (IsFeedOutFinish ()){return base.Pop ();}apdat_.resCom_.seb[8].Frame();frame_ = (frame_ + 1) % int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){StartFeedOut();return true;}}else if(type_==TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU){if(!apdat_.CheckAlreadyEvent(142)){apdat_.ExecEvent(142,null,null);return true;}bool go=false;if(dialog_!=null){Equip equip=(Equip)ary1_.FirstElement();equip.jyougenkihou_=true;go=true;dialog_=null;}if(canvas_.CheckKeyPulse(1048576)){Equip equip=(Equip)ary1_.FirstElement();bool enable=true;int size=equip.equipData_.jyougenKaihouItem_.Length;for(int i=0;i<size;i++){int itemId=equip.equipData_.jyougenKaihouItem_[i][0];int itemNum=equip.equipData_.jyougenKaihouItem_[i][1];ItemData item=apdat_.itemData_[itemId];if(item.GetStock()<itemNum){enable=false;break;}}if(!enable){return base.Push(MakeDialog(MyFormBase.LT("上限の解放に\n必要なアイテムが\n足りません。")));}for(int i=0;i<size;i++){int itemId=equip.equipData_.jyougenKaihouItem_[i][0];int itemNum=equip.equipData_.jyougenKaihouItem_[i][1];ItemData item=apdat_.itemData_[itemId];item.SubStock(itemNum,false);}dialog_=new SubForm(TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU);dialog_.ary1_=ary1_;return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){go=true;}if(go){base.Pop();SubForm subForm=new SubForm(TYPE.SOUBI_KYOUKA);return base.Push(subForm);}}else if(type_==TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU){apdat_.resCom_.seb[8].Frame();int animeFrm=GetAnimationFrame(frame_,10,3);frame_ = (frame_ + 1) % int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(animeFrm==0){frame_ = 31;}else {result_ = 1; return base.Pop();}}}
else if(type_==TYPE.SOUBI_DETAIL){if (IsFeedOutFinish ()){return base.Pop ();}int p = page_;if(canvas_.CheckKeyRepeat(65536)){page_=(page_-1+ary1_.Size())%ary1_.Size();}else if(canvas_.CheckKeyRepeat(262144)){page_=(page_+1+ary1_.Size())%ary1_.Size();}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}if(p!=page_){ary2_.RemoveAllElements();ary3_.RemoveAllElements();Equip equip=(Equip)ary1_.ElementAt(page_);for(int i=0;i<equip.tsuikaSeinou_.Size();i++){EquipData data=equip.tsuikaSeinou_.ElementAt(i);Equip d2=new Equip(data,-1);ary2_.AddElement(d2);ary3_.AddElement(data);}}}else if(type_==TYPE.SOUBI_SEINOU_KYOUKA){if (IsFeedOutFinish ()){return base.Pop ();}if(dialog_!=null){if(dialog_.type_==TYPE.SOUBI_SEINOU_KYOUKA_LIST1){if(dialog_.result_!=-1){for(int i=0;i<ary3_.Size();i++){EquipData data=(EquipData)ary3_.ElementAt(i);Equip d = (Equip)ary2_.ElementAt(i);apdat_.RemoveEquip(d);}Vector v2 = (Vector)dialog_.ary1_.ElementAt(dialog_.page_);Equip equip=(Equip)v2.ElementAt(dialog_.select_);ary1_.RemoveAllElements();ary1_.AddElement(equip);ary2_.RemoveAllElements();ary3_.RemoveAllElements();for(int i=0;i<equip.tsuikaSeinou_.Size();i++){EquipData data=equip.tsuikaSeinou_.ElementAt(i);Equip d2=new Equip(data,-1);ary2_.AddElement(d2);ary3_.AddElement(data);}dialog_=null;if(!apdat_.CheckAlreadyEvent(143)){apdat_.ExecEvent(143,null,null);return true;}}else {return base.Pop();}}else if(dialog_.type_==TYPE.SOUBI_SEINOU_KYOUKA_LIST2){if(dialog_.result_!=-1){ary2_=dialog_.ary2_;ary3_=new Vector();for(int i=0;i<ary2_.Size();i++){Equip d=(Equip)ary2_.ElementAt(i);ary3_.AddElement(d.equipData_);}}}else {ary2_.RemoveAllElements();ary3_.RemoveAllElements();if(ary1_.Size()>0){Equip equip=(Equip)ary1_.FirstElement();for(int i=0;i<equip.tsuikaSeinou_.Size();i++){EquipData data=equip.tsuikaSeinou_.ElementAt(i);Equip d2=new Equip(data,-1);ary2_.AddElement(d2);ary3_.AddElement(data);}}}dialog_=null;}if(canvas_.CheckKeyPulse(1048576)){if(select_==100){dialog_=new SubForm(TYPE.SOUBI_SEINOU_KYOUKA_LIST1);dialog_.ary3_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}else if(select_==300){if(ary1_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("強化するモノが\n選択されていません。")));}if(ary2_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("材料が\n選択されていません。")));}Equip equip=(Equip)ary1_.FirstElement();int count=equip.GetSeinouKyoukaHiyouItemNum(ary2_.Size());int item=equip.GetSeinouKyoukaHiyouItem();if(apdat_.GetMoney()<equip.GetSeinouKyoukaHiyou(ary2_.Size())){return base.Push(new SubFormOkanegaTarimasenSub());}if(apdat_.itemData_[item].GetStock()<count){return base.Push(MakeDialog(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>が足りません。"),apdat_.itemData_[item].name_)));}apdat_.SubMoney(equip.GetSeinouKyoukaHiyou(ary2_.Size()),0);apdat_.itemData_[item].SubStock(count,false);equip.tsuikaSeinou_.RemoveAllElements();for(int i=0;i<ary3_.Size();i++){EquipData data=(EquipData)ary3_.ElementAt(i);Equip d2 = (Equip)ary2_.ElementAt(i);apdat_.RemoveEquip(d2);equip.tsuikaSeinou_.AddElement(data);}if(NetController.GetInstance().IsConnectionActive()){NetController.GetInstance().ConnectRegistUserInfo();}apdat_.save_.ints[MENU_ZOKUSEI2]=(SecureInt)AppData.ClampMax((int)apdat_.save_.ints[MENU_ZOKUSEI2]+1,int.MaxValue);dialog_=new SubForm(TYPE.SOUBI_SEINOU_KYOUKA_KANSEI);dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}dialog_=new SubForm(TYPE.SOUBI_SEINOU_KYOUKA_LIST2);dialog_.ary3_=ary1_;dialog_.ary2_=ary2_;dialog_.value0_=select_;return base.Push(dialog_);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.RESET)){ary2_.RemoveAllElements();ary3_.RemoveAllElements();Equip equip=(Equip)ary1_.FirstElement();for(int i=0;i<ary3_.Size();i++){EquipData data=(EquipData)ary3_.ElementAt(i);Equip d = (Equip)ary2_.ElementAt(i);apdat_.RemoveEquip(d);}for(int i=0;i<equip.tsuikaSeinou_.Size();i++){EquipData data=equip.tsuikaSeinou_.ElementAt(i);Equip d2=new Equip(data,-1);ary2_.AddElement(d2);ary3_.AddElement(data);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.SOUBI_SEINOU_KYOUKA_LIST1){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(55)){apdat_.ExecEvent(55,null,null);return true;}
// Gear already chosen as a material cannot become the base.
if(canvas_.CheckKeyPulse(1048576)){Vector v2=(Vector)ary1_.ElementAt(page_);Equip equip=(Equip)v2.ElementAt(select_);if(value2_!=0){value2_=0;SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}if(ary2_.Contains(equip)){return base.Push(MakeDialog(MyFormBase.LT("材料に選択しているため\n選択できません。")));}result_=1;StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI)){Vector v2 = (Vector)ary1_.ElementAt(page_);if(select_<v2.Size()){SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SOUBI_SEINOU_KYOUKA_LIST2){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){Vector v2 = (Vector)ary1_.ElementAt(page_);Equip equip=(Equip)v2.ElementAt(select_);if(value2_!=0){value2_=0;SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}if(select2_!=0){result_ = 1;StartFeedOut();return true;}Human humanMy=apdat_.GetMyHuman();Human humanCheck=apdat_.CheckEquipSoubi(equip);if(ary3_.Contains(equip)){return base.Push(MakeDialog(MyFormBase.LT("強化する装備は\n選択できません。")));}if(humanMy.buki_==equip||humanMy.tate_==equip){return base.Push(MakeDialog(MyFormBase.LT("装備中の装備は\n選択できません。")));}if(humanCheck!=null&&humanCheck!=humanMy){   return Push(StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>が装備しているので、選択できません。"),humanCheck.GetName()));}bool same=false;if(!same){for(int i=0;i<ary2_.Size();i++){Equip d=(Equip)ary2_.ElementAt(i);if(d.equipData_.GetTokutyouData()==equip.equipData_.GetTokutyouData()){same=true;break;}}}if(!same){for(int i=0;i<ary3_.Size();i++){Equip d=(Equip)ary3_.ElementAt(i);if(d.equipData_.GetTokutyouData()==equip.equipData_.GetTokutyouData()){same=true;break;}}}if(same){return base.Push(MakeDialog(MyFormBase.LT("同じ性能の装備は\n選択できません。")));}if(ary2_.Contains(equip)){StartFeedOut();return true;}else {if(value0_<ary2_.Size()){ary2_.RemoveElementAt(value0_);}ary2_.AddElement(equip);result_=ary2_.IndexOf(equip);StartFeedOut();return true;}
}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOUSAI)){Vector v2=(Vector)ary1_.ElementAt(page_);if(select_<v2.Size()){SubForm subForm=new SubForm(TYPE.SOUBI_DETAIL);subForm.ary1_=v2;subForm.page_=select_;return base.Push(subForm);}}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SKILL_KAIZOU){if (IsFeedOutFinish ()){return base.Pop ();}if(!apdat_.CheckAlreadyEvent(56)){apdat_.ExecEvent(56,null,null);return true;}bool kaizou = false;bool omamori = false;if(dialog_!=null){if(dialog_.dialogId_ == 100 && dialog_.result_ == 0){if(apdat_.GetResearchPoint()<50){return base.Push(MakeDialog(MyFormBase.LT("ハートが足りません。")));}apdat_.SubResearchPoint(50);SkillData skillData=(SkillData)ary1_.ElementAt(0);SkillInfo skillInfo=apdat_.GetMyHuman().GetSkillInfo(skillData);skillInfo.KaizouReset();} else if(dialog_.type_==TYPE.SKILL_KAIZOU_SKILL_LIST1){if(dialog_.result_!=-1){ShortcutCommand cmd=(ShortcutCommand)dialog_.ary1_.ElementAt(dialog_.select_);SkillData skillData=cmd.GetSkillData();ary2_.RemoveAllElements();ary1_.RemoveAllElements();ary1_.AddElement(skillData);dialog_=null;if(!apdat_.CheckAlreadyEvent(144)){apdat_.ExecEvent(144,null,null);return true;}}} else if(dialog_.type_==TYPE.SKILL_KAIZOU_SKILL_LIST2){if(dialog_.result_!=-1){ShortcutCommand cmd=(ShortcutCommand)dialog_.ary1_.ElementAt(dialog_.select_);SkillData skillData=cmd.GetSkillData();int index=select_-200;if(index<ary2_.Size()){ary2_.RemoveElementAt(index); ary2_.InsertElementAt(skillData,index);}else{ary2_.AddElement(skillData);}}}else {if(dialog_.type_==TYPE.SKILL_KAIZOU_KEKKA){return base.Pop();}else if(dialog_.result_==0){omamori=true;kaizou = true;ItemData.GetOmamoriItemData().SubStock(1,false);}}dialog_=null;}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.RESET)){ary2_.RemoveAllElements();ary1_.RemoveAllElements();}else if(canvas_.CheckKeyPulse(1048576)){if(select_==100){
// The base skill list and the material list both receive ary1_ in ary3_ and ary2_ in ary2_ by
// reference.
dialog_=new SubForm(TYPE.SKILL_KAIZOU_SKILL_LIST1);
// Money is only checked here; it is taken once the customisation runs below, after any charm
// prompt.
dialog_.ary3_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}else if(select_==300){if(ary1_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("改造するスキルが\n選択されていません。")));}if(ary2_.Size()<1){return base.Push(MakeDialog(MyFormBase.LT("材料のスキルが\n選択されていません。")));}if(apdat_.GetMoney()<SkillData.KAIZOU_COST[ary2_.Size()]){return base.Push(new SubFormOkanegaTarimasenSub());}
// With charms in stock the player is asked first, and at the top of this branch only answer 0
// continues, using up one charm.
if(ItemData.GetOmamoriItemData().GetStock()>0){dialog_=MakeDialog(StringUtil.Replace(MyFormBase.LT("お守りを使いますか？\n<co=25,85,255>(<0>個保有)</co>"),JString.ValueOf(ItemData.GetOmamoriItemData().GetStock())),BUTTONSTR_HAI_IIE,1);return base.Push(dialog_);}else {	kaizou = true;}}
else {
// On return, select_ minus 200 gives the slot to fill, so select_ 201 replaces the second
// material, and a slot past the end appends.
dialog_=new SubForm(TYPE.SKILL_KAIZOU_SKILL_LIST2);
dialog_.ary3_=ary1_;dialog_.ary2_=ary2_;return base.Push(dialog_);}
}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SYOKIKA)){if(ary1_.Size()>0){SkillData skillData=(SkillData)ary1_.ElementAt(0);SkillInfo skillInfo=apdat_.GetMyHuman().GetSkillInfo(skillData);if(!skillInfo.custmized_){return base.Push(MakeDialog(MyFormBase.LT("改造していないので初期化できません。")));}dialog_=MakeDialog(MyFormBase.LT("改造前の状態に戻しますか？\n<co=25,85,255>ハート50コ</co>"),BUTTONSTR_HAI_IIE);dialog_.dialogId_ = 100;return base.Push(dialog_);}return base.Push(MakeDialog(MyFormBase.LT("スキルが選択されていません。")));}if(kaizou){
// The cost is indexed by the material count, so KAIZOU_COST needs an entry for every possible
// count.
apdat_.SubMoney(SkillData.KAIZOU_COST[ary2_.Size()],0);apdat_.save_.ints[MENU_ZOKUSEI3]=(SecureInt)AppData.ClampMax((int)apdat_.save_.ints[MENU_ZOKUSEI3]+1,int.MaxValue);SkillData skillData=(SkillData)ary1_.ElementAt(0);dialog_=new SubForm(TYPE.SKILL_KAIZOU_KEKKA);dialog_.value0_ = skillData.id_;
// qlist1_ rows: 0 holds power and attribute before and after, 1 SP, 2 hit count, 3 targets, 4
// status effect and chance, 5 critical. Entries set to -1 mean none.
dialog_.qlist1_=new int[6][];for(int i=0;i<dialog_.qlist1_.Length;i++){dialog_.qlist1_[i]=new int[2];}dialog_.qlist1_[0]=new int[4];dialog_.qlist1_[0][2]=-1;dialog_.qlist1_[0][3]=-1;
// Column 0 of each row holds the values from the getters called with true; column 1 is filled
// below from the false variants plus the material rolls.
dialog_.qlist1_[0][0]=skillData.GetIryoku(apdat_.GetMyHuman(),true);
// [0][2] and [0][3] start at -1 and receive the attribute before and after.
dialog_.qlist1_[0][2]=skillData.GetZokusei(apdat_.GetMyHuman(),true);
dialog_.qlist1_[1][0]=skillData.GetSp(apdat_.GetMyHuman(),true);
dialog_.qlist1_[2][0]=skillData.GetKougekiKaisuu(apdat_.GetMyHuman(),true);
dialog_.qlist1_[3][0]=skillData.GetKougekiTaisyou(apdat_.GetMyHuman(),true);
// Row 4 starts with no status effect in either column and with the skill's own kakuritsu_ as the
// chance that materials add to.
dialog_.qlist1_[4]=new int[3];dialog_.qlist1_[4][0]=-1;dialog_.qlist1_[4][1]=-1;dialog_.qlist1_[4][2]=skillData.kakuritsu_;
// Fever has a 10% chance, and is forced when the counter equals 2 or a charm was used.
bool fever=AppData.Random(100)<10;if((int)apdat_.save_.ints[MENU_ZOKUSEI3]==2){fever=true;}if(omamori){fever=true;}
// te is the midpoint of the min–max range. Fever rolls between te and max, otherwise between min
// and te. For example, min 10 and max 30 give te 20.
int n =skillData.GetIryoku(apdat_.GetMyHuman(),false);int zok=skillData.zokusei_;for(int i=0;i<ary2_.Size();i++){SkillData skillD=(SkillData)ary2_.ElementAt(i);float te=skillD.kaizouIryokuMin_+(skillD.kaizouIryokuMax_-skillD.kaizouIryokuMin_)/2f;if(fever){n+=(int)Graph.Easing(te,(float)skillD.kaizouIryokuMax_,100f,(float)AppData.Random(100),0f);}else {n+=(int)Graph.Easing((float)skillD.kaizouIryokuMin_,te,100f,(float)AppData.Random(100),0f);}if(zok==-1&&skillD.GetKaizouZokuseiHyouziyou()!=-1){zok = skillD.GetKaizouZokuseiHyouziyou();} } dialog_.qlist1_[0][1]=n;
// For SP the range runs from max toward min, so fever favours the max end.
dialog_.qlist1_[0][3]=zok;n=skillData.GetSp(apdat_.GetMyHuman(),false);for(int i=0;i<ary2_.Size();i++){SkillData skillD=(SkillData)ary2_.ElementAt(i);float te=skillD.kaizouSpMax_+(skillD.kaizouSpMin_-skillD.kaizouSpMax_)/2f;if(fever){n+=(int)Graph.Easing((float)skillD.kaizouSpMax_,te,100f,(float)AppData.Random(100),0f);}else {n+=(int)Graph.Easing(te,(float)skillD.kaizouSpMin_,100f,(float)AppData.Random(100),0f);}}dialog_.qlist1_[1][1]=n; n=skillData.GetKougekiKaisuu(apdat_.GetMyHuman(),false);for(int i=0;i<ary2_.Size();i++){SkillData skillD=(SkillData)ary2_.ElementAt(i);n+=skillD.GetKaizouKougekiKaisuuHyouziyou();}dialog_.qlist1_[2][1]=n; n=skillData.GetKougekiTaisyou(apdat_.GetMyHuman(),false);for(int i=0;i<ary2_.Size();i++){SkillData skillD=(SkillData)ary2_.ElementAt(i);if(n<skillD.GetKaizouKougekiTaisyouHyouziyou()){n=skillD.GetKaizouKougekiTaisyouHyouziyou();}}dialog_.qlist1_[3][1]=n; for(int i=0;i<ary2_.Size();i++){SkillData skillD=(SkillData)ary2_.ElementAt(i);if(skillD.GetKaizouJyoutaiIjyouHyouziyou()!=-1){float te=skillD.kaizouKakuritsuMin_+(skillD.kaizouKakuritsuMax_-skillD.kaizouKakuritsuMin_)/2f;if(skillData.IsJyoutaiIjyou(apdat_.GetMyHuman(),false)){}else {dialog_.qlist1_[4][1]=skillD.GetKaizouJyoutaiIjyouHyouziyou();}if(fever){dialog_.qlist1_[4][2]+=(int)Graph.Easing(te,(float)skillD.kaizouKakuritsuMax_,100f,(float)AppData.Random(100),0f);}else {dialog_.qlist1_[4][2]+=(int)Graph.Easing((float)skillD.kaizouKakuritsuMin_,te,100f,(float)AppData.Random(100),0f);}}} Log.Info("###### "+dialog_.qlist1_[4][2]+" "+skillData.kakuritsu_,(System.Exception)null);int kaisinritsu0=skillData.GetCriticalKakuritsuBonus(null,false);int kaisinritsu1=skillData.GetCriticalKakuritsuBonus(null,false);for(int i=0;i<ary2_.Size();i++){SkillData skillD=(SkillData)ary2_.ElementAt(i);
// Only materials of type 4 add to the critical range.
if(skillD.kaizouType_==4){kaisinritsu0+=skillD.kaizouKakuritsuMin_;kaisinritsu1+=skillD.kaizouKakuritsuMax_;	}
}if(kaisinritsu0>0){if(kaisinritsu0==kaisinritsu1){dialog_.qlist1_[5][1]=kaisinritsu0;}else {
// Row 5 column 1 starts at 0, so the rolled value is the whole critical chance, and equal bounds
// skip the roll. For example, bounds 5 and 15 give te 10.
float te=kaisinritsu0+(kaisinritsu1-kaisinritsu0)/2f;if(fever){dialog_.qlist1_[5][1]+=(int)Graph.Easing(te,(float)kaisinritsu1,100f,(float)AppData.Random(100),0f);}else {dialog_.qlist1_[5][1]+=(int)Graph.Easing((float)kaisinritsu0,te,100f,(float)AppData.Random(100),0f);}}}
// The critical chance is clamped to 0–100 before it is stored.
dialog_.qlist1_[5][1]=AppData.Clamp(dialog_.qlist1_[5][1],0,100);dialog_.value1_=fever?1:0;SkillInfo skillInfo=apdat_.GetMyHuman().GetSkillInfo(skillData);skillInfo.Kaizou(dialog_.qlist1_[0][1],dialog_.qlist1_[1][1],dialog_.qlist1_[2][1],dialog_.qlist1_[3][1],dialog_.qlist1_[4][1],dialog_.qlist1_[4][2],dialog_.qlist1_[0][3],dialog_.qlist1_[5][1],ary2_);apdat_.AutoSave();return base.Push(dialog_);}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.SKILL_KAIZOU_KEKKA){frame_ = (frame_ + 1) % int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){result_=1;return base.Pop();}}else if(type_==TYPE.SKILL_KAIZOU_SKILL_LIST1){if (IsFeedOutFinish ()){return base.Pop ();}
if(canvas_.CheckKeyPulse(1048576)){result_ = 1;StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.SKILL_KAIZOU_SKILL_LIST2){if (IsFeedOutFinish ()){return base.Pop ();}
if(canvas_.CheckKeyPulse(1048576)){result_ = 1;StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.SOUKO){if(IsFeedOutFinish()){return base.Pop();}frame_=frame_+1 & int.MaxValue;if(frame_==1&&apdat_.CheckAlreadyEvent(MENU_SHIPPO_HENKOU)&&!apdat_.CheckAlreadyEvent(MENU_ZISSEKI)){
// Collecting takes the stored money and item counts. Items of type 2 become research points.
apdat_.ExecEvent(MENU_ZISSEKI,null,null);}if(canvas_.CheckKeyPulse(1048576)){apdat_.AddMoney((long)apdat_.save_.lngs[2],0);
// SOUKO advances frame_ with & int.MaxValue, which clears the sign bit: int.MaxValue + 1 overflows
// to int.MinValue and masks to 0. The money comes from save lngs[2], and each listed item's
// tmpCount_ is added and then reset to 0.
for(int i=0;i<ary1_.Size();i++){ItemData item=(ItemData)ary1_.ElementAt(i);if(item.type_==2){apdat_.AddResearchPoint(item.tmpCount_);}else {item.AddStock(item.tmpCount_);}item.tmpCount_=0;}
// The stored money and counter are zeroed after collection, so the same goods cannot be claimed
// twice.
apdat_.save_.lngs[2]=(SecureLong)0;apdat_.save_.ints[MENU_RITAIYA]=(SecureInt)0;
// The result form is pushed before this form pops itself.
apdat_.itemSouko_.RemoveAllElements();base.Push(new SubForm(TYPE.GET_SOUKO));apdat_.PlaySe(8);return base.Pop();
}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_==TYPE.QUEST_CLEAR){bool kettei=false;if(friendForm_!=null){if(friendForm_.result_==-1){friendForm_=null;}else {apdat_.StopBGM();friendForm_=null;return base.Pop();}}if(dialog_!=null){if(dialog_.type_==TYPE.QUEST_CLEAR1){apdat_.StopBGM();return base.Pop();}kettei=true;dialog_=null;}frame_=(frame_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;if(frame_<50){frame_=50;}else {if(apdat_.battle_.data_.clearRank_!=7&&apdat_.battle_.GetRank()==7){dialog_ =new SubForm(TYPE.QUEST_CLEAR_BONUS);dialog_.value0_=50;apdat_.AddMedal(dialog_.value0_, 0);return base.Push(dialog_);}kettei=true;}}}if(kettei){dialog_=new SubForm(TYPE.QUEST_CLEAR1);dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;dialog_.ary3_=ary3_;dialog_.ary4_=ary4_;dialog_.list1_=list1_;dialog_.list2_=list2_;dialog_.list3_=list3_;dialog_.list4_=list4_;dialog_.list5_=list5_;dialog_.value1_=value1_;dialog_.value2_=value2_;return base.Push(dialog_);}}else if(type_==TYPE.QUEST_CLEAR1){if(dialog_!=null){if(dialog_.type_==TYPE.LEVEL_UP){ary3_.RemoveElementAt(0);ary4_.RemoveElementAt(0);if(ary3_.Size()>0){dialog_=new SubForm(TYPE.LEVEL_UP);dialog_.human_=(Human)ary3_.FirstElement();JInteger level=(JInteger)ary4_.FirstElement();dialog_.value0_=level.IntValue();return base.Push(dialog_);}bool petYou=apdat_.GetPetList().Size()-apdat_.GetMyHuman().pets_.Size()<=0;if(!petYou){dialog_ = new SubForm(TYPE.QUEST_CLEAR2);}else {dialog_=new SubForm(TYPE.QUEST_CLEAR3);}dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;dialog_.ary3_=ary3_;dialog_.ary4_=ary4_;dialog_.list1_=list1_;dialog_.list2_=list2_;dialog_.list3_=list3_;dialog_.list4_=list4_;dialog_.list5_=list5_;dialog_.value1_=value1_;dialog_.value2_=value2_;return base.Push(dialog_);}else if(dialog_.type_==TYPE.QUEST_CLEAR2 || dialog_.type_==TYPE.QUEST_CLEAR3){return base.Pop();}dialog_=null;}frame_=(frame_+1)%int.MaxValue;for(int i=0;i<list3_.Length;i++){if(list3_[i]>0){list3_[i]--;}}if(value2_>0){int add0=Graph.Easing(0,value1_,60,frame_-1,0);int add1=Graph.Easing(0,value1_,60,frame_,0);
// Experience is added per frame as the difference of an easing over 60 frames. When step_ is 1,
// everything left is added at once.
int add=add1-add0;if(step_==1){add=value2_;}for(int i=0;i<ary2_.Size();i++){Human humanOld=(Human)ary2_.ElementAt(i);if(humanOld.IsMyChara()){int level0=humanOld.GetJobLevel();humanOld.AddExp(humanOld.GetJobData(),add);if(level0!=humanOld.GetJobLevel()){if(list2_[i]==0){list2_[i]=level0;}list3_[i]=20;if(!ary3_.Contains(humanOld)){ary3_.AddElement(humanOld);ary4_.AddElement(new JInteger(level0));}}}else {int level0=humanOld.GetPetLevel();humanOld.AddPetExp(add);if(level0!=humanOld.GetPetLevel()){if(list2_[i]==0){list2_[i]=level0;}list3_[i]=20;if(!ary3_.Contains(humanOld)){ary3_.AddElement(humanOld);ary4_.AddElement(new JInteger(level0));}}}}value2_-=add;}if(value2_==0){step_=10;}
// ary3_ and ary4_ hold each levelled character and its old level in step, and each returned
// LEVEL_UP drops the head of both before the next one opens. A press while experience remains sets
// step_ 1, so the rest is added on the next update. Once value2_ is 0, a press opens the
// level-ups, then QUEST_CLEAR2 if more pets exist than are in the party, or QUEST_CLEAR3
// otherwise.
if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;if(value2_==0){if(ary3_.Size()>0){dialog_=new SubForm(TYPE.LEVEL_UP);dialog_.human_=(Human)ary3_.FirstElement();JInteger level=(JInteger)ary4_.FirstElement();dialog_.value0_=level.IntValue();return base.Push(dialog_);}Vector<Human> pets=apdat_.GetPetList();bool petYou=apdat_.GetPetList().Size()-apdat_.GetMyHuman().pets_.Size()<=0;if(!petYou){dialog_ = new SubForm(TYPE.QUEST_CLEAR2);}else {dialog_=new SubForm(TYPE.QUEST_CLEAR3);}dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;dialog_.ary3_=ary3_;dialog_.ary4_=ary4_;dialog_.list1_=list1_;dialog_.list2_=list2_;dialog_.list3_=list3_;dialog_.list4_=list4_;dialog_.list5_=list5_;dialog_.value1_=value1_;dialog_.value2_=value2_;return base.Push(dialog_);}step_=1;}}
}else if(type_==TYPE.QUEST_CLEAR2){if(dialog_!=null){if(dialog_.type_==TYPE.QUEST_CLEAR3){return base.Pop();}dialog_=null;	}frame_=(frame_+1)%int.MaxValue;frame2_=(frame2_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;if(frame_<20){frame_=20;frame2_=20;}else {Vector<Human> pets=apdat_.GetPetList();for(int i=0;i<pets.Size();i++){Human  pet=pets.ElementAt(i);if(pet.map_.data_.Check(8)){continue;}if(pet.mapHome_==null){continue;}if(apdat_.GetMyHuman().pets_.Contains(pet)){continue;}int add=apdat_.scene_.GetBuildParamAll(3);if(apdat_.scene_.IsEnableMachiOkoshi(3)){add+=add/2;}pet.AddPetExp(add);}dialog_ =new SubForm(TYPE.QUEST_CLEAR3);dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;dialog_.ary3_=ary3_;dialog_.ary4_=ary4_;dialog_.list1_=list1_;dialog_.list2_=list2_;dialog_.list3_=list3_;dialog_.list4_=list4_;dialog_.list5_=list5_;dialog_.value1_=value1_;dialog_.value2_=value2_;return base.Push(dialog_);}}}}else if(type_==TYPE.QUEST_CLEAR3){if(dialog_!=null){if(dialog_.type_==TYPE.QUEST_CLEAR4){return base.Pop();}dialog_=null;	}frame_=(frame_+1)%int.MaxValue;frame2_=(frame2_+1)%int.MaxValue;if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;bool ooiShown=false;for(int i=0;i<apdat_.battle_.rewards_.Size();i++){Reward reward=apdat_.battle_.rewards_.ElementAt(i);reward.Apply();if(reward.GetRewardHuman()!=null){
// The first new pet also pushes the greeting form, once only.
if(!ooiShown){ooiShown=true;SubFormOooiSub subFormOoi=new SubFormOooiSub();subFormOoi.SetCharaImgId(reward.GetRewardHuman().GetCharacter().enemyImgId_);base.Push(subFormOoi);}SubForm subForm=new SubForm(TYPE.NEW_PET);subForm.ary1_=new Vector();subForm.human_=reward.GetRewardHuman();subForm.ary1_.AddElement(subForm.human_);base.Push(subForm);} } bool friend=false;	for(int i=0;i<apdat_.humans_.Size();i++){Human human=apdat_.humans_.ElementAt(i);if(!human.map_.data_.Check(8)){	continue;	}if(human.type_!=0){continue;}if(human.characterIndex_ ==0){break;	}if(human.friend_ ==null){	continue;	}if(!human.IsMyChara()){friend=true;break;	}			}	if(!friend){	return base.Pop(); }dialog_ =new SubForm(TYPE.QUEST_CLEAR4);dialog_.ary1_=ary1_;dialog_.ary2_=ary2_;dialog_.ary3_=ary3_;dialog_.ary4_=ary4_;dialog_.list1_=list1_;dialog_.list2_=list2_;dialog_.list3_=list3_;dialog_.list4_=list4_;dialog_.list5_=list5_;dialog_.value1_=value1_;dialog_.value2_=value2_;return base.Push(dialog_);}}}else if(type_ == TYPE.QUEST_CLEAR4){bool kettei = false;if(friendForm_!=null){if(friendForm_.result_==-1){friendForm_=null;}else {	try {if(NetController.GetInstance().IsConnectionActive()){for(int i=0;i<friendForm_.friendList_.Size();i++){Friend friend=friendForm_.friendList_.ElementAt(i);Command command=Command.MakeCommand((short)503,new long[]{friend.GetFriendId()});NetController.GetInstance().SendReliableCommand(new Command[]{command});}}}catch (System.Exception){	}	friendForm_=null;	}int p=5*value5_;
// Each friend gives 5 friend points; for example, 4 friends give 20.
apdat_.AddFriendPoint(p);dialog_=new SubForm(TYPE.QUEST_FRIEND_POINT_GET);dialog_.value1_=p;return base.Push(dialog_);}if(dialog_!=null){if(dialog_.type_==TYPE.QUEST_FRIEND_POINT_GET){return base.Pop();}dialog_=null;}frame_=(frame_+1)%int.MaxValue;if(page_>=2){frame2_=(frame2_+1)%int.MaxValue;}if(page_==1){for(int i=0;i<list3_.Length;i++){if(list3_[i]>0){list3_[i]--;}}if(value2_>0){int add0=Graph.Easing(0,value1_,60,frame_-1,0);int add1=Graph.Easing(0,value1_,60,frame_,0);int add=add1-add0;if(step_==1){add=value2_;}for(int i=0;i<ary2_.Size();i++){Human humanOld=(Human)ary2_.ElementAt(i);if(humanOld.IsMyChara()){int level0=humanOld.GetJobLevel();humanOld.AddExp(humanOld.GetJobData(),add);if(level0!=humanOld.GetJobLevel()){if(list2_[i]==0){list2_[i]=level0;}list3_[i]=20;if(!ary3_.Contains(humanOld)){ary3_.AddElement(humanOld);ary4_.AddElement(new JInteger(level0));}}}else {int level0=humanOld.GetPetLevel();humanOld.AddPetExp(add);if(level0!=humanOld.GetPetLevel()){if(list2_[i]==0){list2_[i]=level0;}list3_[i]=20;if(!ary3_.Contains(humanOld)){ary3_.AddElement(humanOld);ary4_.AddElement(new JInteger(level0));}}}}value2_-=add;}if(value2_==0){step_=10;}}
// Counted residents are those on maps with flag 8, of type_ 0 and with a friend_. Each one gets
// friend flag 2 and, while connected, a history entry: new entries raise two save counters, and
// known entries move to the front with a fresh time. select_ 0, 100, 1 and 101 set list4_ rows 0
// and 1 to 0 or 1.
if(canvas_.CheckKeyPulse(1048576)){if(select2_!=0){select2_=0;
// The scan stops at the first character whose characterIndex_ is 0.
int value5=0;for(int i=0;i<apdat_.humans_.Size();i++){Human human=apdat_.humans_.ElementAt(i);if(!human.map_.data_.Check(8)){continue;}if(human.type_!=0){continue;}if(human.characterIndex_ == 0){kettei=true;break;}if(human.friend_ == null){continue;}value5++;int skip=human.friend_.flag_.Get();human.friend_.FlagOn(2);if(NetController.GetInstance().IsConnectionActive()){FriendHistory history=FriendHistory.CheckSurechigai(human,1);if(history==null){FriendHistory.AddHistory(human,1);apdat_.save_.ints[MENU_SHOP_HUKU]=(SecureInt)AppData.ClampMax((int)apdat_.save_.ints[MENU_SHOP_HUKU]+1,int.MaxValue);apdat_.save_.ints[72]=(SecureInt)AppData.ClampMax((int)apdat_.save_.ints[72]+1,int.MaxValue);}else {history.millisecond_=AppData.GetTimeMillis();apdat_.friendHistory_.RemoveElement(history);apdat_.friendHistory_.InsertElementAt(history,0);}}}if(value5>0){value5_=value5;kettei=true;}else {kettei=true;	}}else if(select_==0){list4_[0]=0;
}else if(select_==100){list4_[0]=1;
}else if(select_==1){list4_[1]=0;
}else if(select_==101){list4_[1]=1;}}
// Friends who fought together get a 3600-second recast. Only rows still marked 0, and only friends
// with state 0, are sent requests.
if(kettei){Vector<Friend> list=new Vector<Friend>();Vector<Human> list2=new Vector<Human>();Vector<Human> battleResidentList=apdat_.GetBattleResidentList();for(int i=0;i<battleResidentList.Size();i++){Human human=battleResidentList.ElementAt(i);if(human==apdat_.GetMyHuman()){continue;}if(human.friend_==null){continue;}list2.AddElement(human);if(human.friend_!=null&&(int)human.friend_.friend_state_==1){AppData.FriendRecastTime recast=new AppData.FriendRecastTime(human.friend_,3600L);apdat_.friendRecastTime_.AddElement(recast);}}for(int i=0;i<list4_.Length&&i<list2.Size();i++){if(list4_[i]==0){Human humanOld=list2.ElementAt(i);if((int)humanOld.friend_.friend_state_!=0){continue;}list.AddElement(humanOld.friend_);}}if(list.Size()>0){friendForm_=new FriendForm(18);friendForm_.friendList_=list;return base.Push(friendForm_);}else {int p=5*value5_;apdat_.AddFriendPoint(p);dialog_=new SubForm(TYPE.QUEST_FRIEND_POINT_GET);dialog_.value1_=p;return base.Push(dialog_);}}}else if(type_ == TYPE.GAMEOVER){frame_ = (frame_ + 1) % int.MaxValue;if (frame_ >= 32) {return base.Pop();}
} else if (type_ == TYPE.LEVEL_UP) {int lvb=value0_;int lva;if(human_.GetJobData()!=null){lva=human_.GetJobLevel();}else {lva=human_.GetPetLevel();}int lv=lva-lvb;if(dialog_!=null){if(dialog_.dialogId_==11||dialog_.dialogId_==12){return base.Pop();}else if(dialog_.dialogId_ == 10){int a0=lvb/5;int a1=lva/5;if(a0!=a1){int lv2=a1-a0;int id=154+human_.job_;dialog_=apdat_.ExecEvent(id,JString.ValueOf(lv2),null);dialog_.dialogId_ = 11;human_.jobSkillPoint_[human_.job_]=(SecureInt)((int)human_.jobSkillPoint_[human_.job_]+lv2);return true;}else {return base.Pop();}}else {
// The first time, the level-up event with name and level gap plays as dialogId_ 10. Closing it may
// grant skill points for each multiple of 5 crossed.
value2_=1;dialog_=apdat_.ExecEvent(90, human_.GetName()+"\t"+lv, null);dialog_.dialogId_ = 10;return true;}}frame_=(frame_+1)%int.MaxValue;if(mode_!=0){frame2_=(frame2_+1)%int.MaxValue;}
// Stamina rises by the number of levels gained, once frame2_ is past 10.
apdat_.resCom_.seb[8].Frame();if(canvas_.CheckKeyPulse(1048576)){if(human_.IsMyChara()){if(frame2_>10){apdat_.AddStamina(human_,lv);if( human_.GetJobLevel()>3 && !apdat_.CheckAlreadyEvent(MENU_MACHI)){dialog_=apdat_.ExecEvent(MENU_MACHI,null,null);return true;}if(value2_==0){dialog_=apdat_.ExecEvent(90, human_.GetName()+"\t"+lv, null);dialog_.dialogId_ = 10;value2_=1;return true;}return base.Pop();}if(mode_==0){mode_=1;}}else{Vector<ItemData> list=ItemData.GetOwakaraItemList(human_.GetKougekiZokusei(),human_.GetPetLevel());
// Pets may drop one random item when they level up.
if(list.Size()>0){apdat_.ExecEvent(161,null,null);ItemData data=list.ElementAt(AppData.Random(list.Size()));dialog_=new SubForm(TYPE.GET_ITEM);dialog_.value1_=data.id_;dialog_.value2_=1;dialog_.dialogId_=12;base.Push(dialog_);return true;}else {return base.Pop();}}}}else if(type_== TYPE.HAIR_SENTAKU||type_== TYPE.HUKUSOU_SENTAKU2||type_== TYPE.BOUSHI_SENTAKU||type_== TYPE.SHIPPO_SENTAKU||type_== TYPE.HEAD_SENTAKU){if (IsFeedOutFinish ()){return base.Pop ();}if (!apdat_.CheckAlreadyEvent (147)) {apdat_.ExecEvent (147, null, null);
}
// value0_ wraps within 0–3. Right steps backward and left steps forward.
if(canvas_.CheckKeyRepeat(65536)){value0_=(value0_+1+4)%4;}else if(canvas_.CheckKeyRepeat(262144)){value0_=(value0_-1+4)%4;}else if(canvas_.CheckKeyPulse(1048576) || apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){if(type_== TYPE.HAIR_SENTAKU){for(int i=0;i<ary1_.Size();i++){HairData hairData=(HairData)ary1_.ElementAt(i);hairData.new_=false;}HairData hairSel=(HairData)ary1_.ElementAt(select_);result_=hairSel.id_;}else if(type_== TYPE.HUKUSOU_SENTAKU2){for(int i=0;i<ary1_.Size();i++){BodyData bodyData=(BodyData)ary1_.ElementAt(i);bodyData.new_=false;}BodyData bodySel=(BodyData)ary1_.ElementAt(select_);result_=bodySel.id_;
}else if(type_== TYPE.BOUSHI_SENTAKU){for(int i=0;i<ary1_.Size();i++){BoushiData boushiData=(BoushiData)ary1_.ElementAt(i);boushiData.new_=false;}BoushiData boushiSel=(BoushiData)ary1_.ElementAt(select_);result_=boushiSel.id_;}else if(type_== TYPE.SHIPPO_SENTAKU){for(int i=0;i<ary1_.Size();i++){ShippoData shippoData=(ShippoData)ary1_.ElementAt(i);shippoData.new_=false;}ShippoData shippoSel=(ShippoData)ary1_.ElementAt(select_);result_=shippoSel.id_;}else if(type_== TYPE.HEAD_SENTAKU){for(int i=0;i<ary1_.Size();i++){HeadData headData=(HeadData)ary1_.ElementAt(i);headData.new_=false;}HeadData headSel=(HeadData)ary1_.ElementAt(select_);result_=headSel.id_;}StartFeedOut();return true;}}else if(type_== TYPE.JOB_SENTAKU_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){JobData data=(JobData)ary1_.ElementAt(select_);result_=data.id_;StartFeedOut();return true;}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_== TYPE.JOB_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(canvas_.CheckKeyPulse(1048576)){JobData data=(JobData)ary1_.ElementAt(select_);SubForm subForm=new SubForm(TYPE.SKILL_LIST);subForm.value1_=data.id_;return base.Push(subForm);}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}else if(type_== TYPE.SKILL_LIST){if (IsFeedOutFinish ()){return base.Pop ();}if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){StartFeedOut();return true;}}
else if(type_==TYPE.LOGIN_LOBBY){if(threadState_==1){return true;}if(threadState_==2){result_=1;return base.Pop();}else if(threadState_==3){result_=-1;return base.Pop();}}
else if(type_==TYPE.LOGOUT_LOBBY){if(threadState_==1){return true;}if(threadState_==2){result_=1;	return base.Pop();}else if(threadState_==3){return base.Pop();}}
else if(type_==TYPE.NEW_GAME||type_==TYPE.CHARA_TSUIKA){if(threadState_==1){return true;}if(threadState_==2){threadState_=0;friendForm_=new FriendForm(16);	return base.Push(friendForm_);}else if(threadState_==3){threadState_=0;}if(friendForm_!=null) {if(friendForm_.result_!=-1){	result_=0;	return base.Pop();	}
// frame2_ counts from 1 to 60 after creation. At 60, the server refresh starts on a worker thread.
friendForm_=new FriendForm(16);	return base.Push(friendForm_);}if(dialog_!=null){if(dialog_.type_==TYPE.JOB_SENTAKU_LIST && dialog_.result_!=-1){human_.job_=dialog_.result_;value2_=dialog_.result_;	}dialog_ = null;}frame_=(frame_+1)%int.MaxValue;if(frame2_>0&&frame2_<60){frame2_=(frame2_+1)%int.MaxValue;if(frame2_==60){th_ = new JThread(delegate {try {apdat_.RefreshServerInfo();threadState_=2;return;}catch(System.Exception retT){if(Config.PRINT){Log.Info(retT);}	threadState_=3;base.Push(MakeErrorDialog(Http.PopErrorText(),(string)null));return;}finally {th_=null;}});threadState_=1;th_.Start();return true;}}int nextSelect=-1;if(canvas_.CheckKeyRepeat(65536)){if(select_==0){value0_=(value0_-1+ary1_.Size())%ary1_.Size();nextSelect=0;}else if(select_==1){value1_=(value1_-1+ary2_.Size())%ary2_.Size();nextSelect=1;		}}else if(canvas_.CheckKeyRepeat(262144)){if(select_==0){value0_=(value0_+1+ary1_.Size())%ary1_.Size();nextSelect=0;		}else if(select_==1){value1_=(value1_+1+ary2_.Size())%ary2_.Size();nextSelect=1;}}BodyData bodyData=(BodyData)ary1_.ElementAt(value0_);if(type_==TYPE.NEW_GAME && bodyData.Check(2)){value1_=0;}HairData hairCurrent=(HairData)ary2_.ElementAt(value1_);JobData jobData=apdat_.jobData_[value2_];human_.body_=bodyData;human_.hair_=hairCurrent;human_.job_=jobData.id_;if(nextSelect==0){
// A body with refHead_ set to a non-zero value forces its head and clears the hair. The head's
// refShippo_ then sets or clears the tail.
if(human_.body_.refHead_!=0){human_.head_=apdat_.headData_[human_.body_.refHead_];human_.hair_=null;value1_=0;}else {human_.head_=apdat_.headData_[human_.body_.refHead_];}
if(human_.head_.refShippo_!=-1){human_.shippo_=apdat_.shippoData_[human_.head_.refShippo_];}else {human_.shippo_=null;}}
// select2_ 100 starts the game or adds the character, after refusing an empty name.
if(canvas_.CheckKeyPulse(1048576)){if(select2_==100){select2_=0;if(human_.name_.Length==0){return base.Push(MakeDialog(MyFormBase.LT("フレンド名を入力してください。")));}if(type_== TYPE.NEW_GAME){
// If the new game fails to start, save_ is cleared and a message is shown.
try{apdat_.NewGame(0,MyFormBase.LT("すこやかタウン"),human_);
// Once the new game is created, sysSave ints[6] is set to 0, the service starts its own new game,
// and everything is saved through BririlinService.
apdat_.sysSave_.ints[6]=0;BririlinService.GetInstance().NewGame(false);MyFriend.GetInstance().SetFriendName(human_.name_);BririlinService.GetInstance().SaveAll();}catch(System.Exception ret){apdat_.save_=null;
// frame2_ 1 starts the 60-update wait before the server refresh. In CHARA_TSUIKA, the character is
// added through AddNewHuman, moved to the front, and given the leader's map when that map has flag
// 2, and a message is pushed before the pop.
if(Config.PRINT){Log.Info(ret);}	apdat_.save_=null;	return base.Push(MakeDialog(MyFormBase.LT("ゲーム開始に失敗しました")));}frame2_=1;}else {Human humanMy=apdat_.GetMyHuman();Human humanYou=apdat_.AddNewHuman(human_);apdat_.humans_.RemoveElement(humanYou);apdat_.humans_.InsertElementAt(humanYou,0);if(humanMy.map_.data_.Check(2)){game.Map map=humanYou.map_;humanYou.ClearVisit();humanYou.ClearQueue();humanYou.SetMap(humanMy.map_,false);humanYou.x_=humanMy.x_;humanYou.y_=humanMy.y_;humanMy.SetMap(map,false);}base.Push(MakeDialog(MyFormBase.LT("新しいキャラクタを\n追加しました!!")));return base.Pop();}}else {if(select_==0){}else if(select_==1){}else if(select_==100){text_=human_.GetName(); InputPanel inputPanel = new InputPanel(BririlinText.LT("名前(全角7文字)"), text_, 14, 2, null);inputPanel.SetItemName(BririlinText.LT("名前(全角7文字)").Trim() );inputPanel.Show(canvas_,delegate(string ret){
// In English, names longer than 15 characters are rejected.
try{if(ret != null && ret.Length >0) {text_ = ret;}if(text_.Trim().Length==0){base.Push(MakeDialog(BririlinText.LT("空白以外で入力してください")));		return;}if(Language.English()&&text_.Length>15){base.Push(MakeDialog(BririlinText.LT("内容を短くして下さい")));		return;	}			if(!FriendData.IsEffectiveRegistName(text_)) {base.Push(MakeDialog(BririlinText.LT("利用できない文字があります")));		return;	}			human_.name_=text_;
// Rejected names leave human_.name_ as it was.
return ;}catch(System.Exception ret2){throw ret2;}finally {
// select_ 200 opens the job list with human_, and its result sets human_.job_ and value2_ at the
// top of this branch.
MyFormEditor.SoftLabel.SOFT softLeft = configData_[type_].softLeft_;MyFormEditor.SoftLabel.SOFT softRight = configData_[type_].softRight_;base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softLeft], MyFormEditor.SoftLabel.softLabels_[softRight], null, null); }});return true;}else if(select_==200){dialog_=new SubForm(TYPE.JOB_SENTAKU_LIST);dialog_.human_=human_;return base.Push(dialog_);}}}}
// If no branch returned earlier, back pops the form and home clears all menu and sub forms.
if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU)){return base.Pop ();}else if(apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.HOME)){apdat_.RemoveAllMenuForms();apdat_.RemoveAllSubForms();return true;}return true;}
}}
