/*
 * Drives one character's battle behaviour for each frame. Control4Battle runs a fixed order of
 * gates (online filtering or offline culling, summon and flee states, death checks), then chooses
 * healing or status-cure skills, automatic items for the player character, and the attack-wait,
 * attack, skill, damage and dying steps, and ends with follow and target-search logic. It reads
 * and writes the character's own state_, frame_, kougeki_target_, kougekiWait_ and
 * kougeki_target_seize_, plus the battle-wide autoItemWait_ and escape_, so later steps see what
 * earlier steps set in the same call. GetNearNakamaList and GetNearTargetList build
 * distance-sorted lists of same-side and opposing characters for target choice.
 */
using System;
using bririlin.unity.util;
using bririlin.unity.math;
using bririlin.unity.graph;
using java.util;

using main;
using surface;
using cfg;
using network;
using data;

namespace game {
    /*
	 * キャラクターに関する機能を扱っているクラス.
	 */
	public partial class Human
	{
		/// <summary>
		/// Queues a guard animation at the drawn position: y_ plus the height z_ gives the
		/// on-screen y. Enemies get effect 54 and every other type gets 53; the rest of the
		/// arguments are identical.
		/// </summary>
		public void AddEffectGuard()
		{
			int ex = (int)x_;
			int ey = (int)y_ + (int)z_;
			if (type_ == TYPE_ENEMY) {
				apdat_.AddEffectBattleAnimation(map_.effect_, 54, ex, ey, 100, 0, -1, -1, -1);
			} else {
				apdat_.AddEffectBattleAnimation(map_.effect_, 53, ex, ey, 100, 0, -1, -1, -1);
			}
		}

		/* キャラクターを動作させる */
		public bool Control4Battle()
		{
			// Returns true on every path, so callers cannot use the result to tell which step
			// acted. Each early return ends the frame's work, so the order of the checks below
			// decides which behaviour wins.
			NetController net = NetController.GetInstance();
			Human my = apdat_.GetMyHuman();

			// Online, only characters this client computes (IsKeisanTaisyou) run the AI; offline,
			// enemies in state 5 are skipped while outside a screen-sized rectangle around the
			// player character.
			if (net.IsOnlineQuestPlaying()) {
				if (!IsKeisanTaisyou()) {
					return true;
				}
			} else {
				if (type_ == TYPE_ENEMY && state_ == 5) {
					int sub = 96;
					int sub2 = 96;
					// The rectangle is the game view grown by 96 in each axis and centred on the
					// player character. With a 320×480 view, it is 416×576 and its left edge sits
					// at my.x_ - 208.
					if (!BririlinMath.CheckHitPointRect(x_, y_, my.x_ - ((GameView.GetInstance().GetGameWidth() + sub) / 2), my.y_ - ((GameView.GetInstance().GetGameHeight() + sub2) / 2), GameView.GetInstance().GetGameWidth() + sub, GameView.GetInstance().GetGameHeight() + sub2)) {
						return true;
					}
				}
			}

			// A returning summon waits 12 frames before hiding. It sets
			// forceQuestHumanStateCommandBytes_ before ChangeState so the hide is still sent in
			// online quests.
			if (state_ == STATE_SYOUKAN_MODORU) {
				if (frame_ >= 12) {
					forceQuestHumanStateCommandBytes_ = true;
					ChangeState(STATE_HIDE, false);
				}
				return true;
			}
			if (state_ == STATE_TEKI_NIGERU) {
				// Fleeing enemies advance frame_ themselves, wrapping at 32767, and hide after 8
				// frames. Hidden characters stop here.
				frame_ = (frame_ + 1) % 32767;
				if (frame_ >= 8) {
					ChangeState(STATE_HIDE, false);
				}
			} else if (state_ == STATE_HIDE) {
				return true;
			}

			/* 死亡していたら動かない */
			if (!Visible()) return true;
			
			// The cell lookup must come after the hide checks. A character standing outside the
			// map data is moved straight to the dead state.
			int[] cellLoc = map_.GetCellLocation(x_, y_);
			
			/* マップの範囲外にいる場合は死亡扱いにする */
			if (!map_.CheckDataRange(cellLoc[0], cellLoc[1])) {
				ChangeState(STATE_SHIBOU, false);
				return true;
			}

			if (state_ == STATE_SHIBOU) {
				return true;
			}

			int f = GetFrame();		/* モーションフレーム */

			int motkougekiLenR = 0;									/* モーションの終了フレーム */		
			
			// Search radius used when the target is re-picked, limited by AppData.ClampMax to 72.
			int kougekiLenR = AppData.ClampMax(GetKougekiDistance(), 72);				/* 攻撃距離用 r */

			Human friendWorstHP = null;
			Human friendBestHP = null;
			Human enemyWorstSP = null;
			
			// HP percent at or below which allies count as needing healing: 40 by default, or the
			// player's auto-item setting slot 0 for the player character.
			int EnemyNoID = 40;									/* 回復対象とするHP(%)の閾値 */
			if (this == my) {
				EnemyNoID = apdat_.battle_.GetEnableAutoItemValue(0);
			}

			/* 仲間の中で、HPが少ない物/多い物を選ぶ、対象は仲間  */
			if (type_ == TYPE_RESIDENT || type_ == TYPE_PET) {
				// Only with two or more allies in battle are the lowest and highest HP allies
				// tracked. Ties keep the earlier entry, because the comparisons are strict.
				Vector<Human> fpl = apdat_.battle_.GetPlayerList(true);
				if (fpl.Size() > 1) {  //戦闘に出ているのが二人以上いたら
					for (int i = 0; i < fpl.Size(); i++) {
						Human h = fpl.ElementAt(i);
						if (friendWorstHP == null) {
							friendWorstHP = h;
							friendBestHP = h;
						} else {
							if (h.GetHpPercent() < friendWorstHP.GetHpPercent()) {
								friendWorstHP = h;
							}
							if (h.GetHpPercent() > friendBestHP.GetHpPercent()) {
								friendBestHP = h;
							}
						}
					}
				}
				/* HPが十分にある場合は対象外 */
				if (friendWorstHP == null || friendWorstHP.GetHpPercent() > EnemyNoID) {
					friendWorstHP = null;
					friendBestHP = null;
				}
			}

			/* 困っている時の吹き出し表示 */
			if (type_ != TYPE_ENEMY) {
				if (state_ == STATE_NORMAL || state_ == STATE_WAIT) {
					// The distress bubble is checked once every 120 draw counts, at phase 40. Low
					// HP (under 40%) takes priority over status ailments. Among ailments, the
					// first matching bonus in this chain sets the bubble, and no match passes -1.
					if ((apdat_.drawCounter_ % 120) == 40) {
					    if (GetHpPercent() < 40) {
					        SetFukidashi(55, 60);
					    } else if (IsJyoutaiIjyou()) {
					        /* 状態異常中 */
					        int pdtype = -1;
					        if (CheckBattleParamBonus(SCR_FLAG_ON)) {
					            pdtype = 99;
					        } else if (CheckBattleParamBonus(SCR_FLAG_OFF)) {
					            pdtype = 100;
					        } else if (CheckBattleParamBonus(SkillData.KOUKATYPE_OBIERU)) {
					            pdtype = 96;
					        } else if (CheckBattleParamBonus(SkillData.KOUKATYPE_YARUKI_DOWN)) {
					            pdtype = 97;
					        } else if (CheckBattleParamBonus(SkillData.KOUKATYPE_SYOUTEN)) {
					            pdtype = 98;
					        } else if (CheckBattleParamBonus(SkillData.KOUKATYPE_DOKU)) {
					            pdtype = 101;
					        } else if (CheckBattleParamBonus(SkillData.KOUKATYPE_KURAYAMI)) {
					            pdtype = 102;
					        } else if (CheckBattleParamBonus(SCR_SCRIPT_BIND)) {
					            pdtype = 104;
					        } else if (CheckBattleParamBonus(SCR_RETURN_EXIT)) {
					            pdtype = 103;
					        }
					        SetFukidashi(pdtype, 60);
					    }
					} else {
					    // Outside that tick, stale bubbles are cleared once their cause is gone.
					    // Bubble 55 clears at 40% HP or more, and 56 clears when no ailment is
					    // left.
					    if (fukidashiNo_ == 55 && GetHpPercent() >= 40) {
					        SetFukidashi(-1, 0);
					    }
					    if (fukidashiNo_ == 56 && !IsJyoutaiIjyou()) {
					        SetFukidashi(-1, 0);
					    }
					}
				}
			}


			// A dead target is dropped here so that every later step treats the character as
			// having no target.
			if (kougeki_target_ != null && kougeki_target_.state_ == STATE_SHIBOU) {
				kougeki_target_ = null;
			}

			// Summoning (and returning, already handled above) holds the character for 12 frames
			// before it returns to normal.
			if (state_ == STATE_SYOUKAN || state_ == STATE_SYOUKAN_MODORU) {
				if (frame_ >= 12) {
					ChangeState(STATE_NORMAL, false);
				}
				return true;
			}
			
			/* 体力がなくなった時に死亡状態に移行する */
			if (GetHp() <= 0) {
				// Zero HP starts the pre-death state once. Hidden, dying and dead characters are
				// left alone so the dying motion is not restarted.
				if (state_ != STATE_HIDE && state_ != STATE_SHIBOU_MAE && state_ != STATE_SHIBOU) {
					ChangeState(STATE_SHIBOU_MAE, false);
				}
			}
			
			/* 回復・補助スキルの有無確認 */
			Human kaminariCandidate = null;       /* 回復対象の候補 */
			Human syoucyuCandidate = null;        /* 状態異常回復対象の候補 */
			Human tougyoCandidate = null;         /* 回復技を使用中の他のキャラクター */
			Human makamiCandidate = null;         /* 状態異常回復技を使用中の他のキャラクター */
			Human firstFriendPlayer = null;       /* 主人公 (パラメータ効果が無い時) */
			Human firstMyDisMissal = null;        /* 主人公 (手下待機の効果が無い時) */

			// Support-skill choice runs only while no skill is queued and only for player-side
			// characters. A character with the KOUKATYPE_SYOUTEN bonus is skipped unless it is the
			// player character.
			if (useSkill_ == null) {
				if (type_ == TYPE_RESIDENT || type_ == TYPE_PET) {
					if (this == my || !CheckBattleParamBonus(SkillData.KOUKATYPE_SYOUTEN)) {
						// iki gates the decision to once every 24 frames while idle, or to the
						// attack-wait state once its wait has reached zero. The player character
						// is forced on, but zero HP or a cleared battle still turns it off,
						// because those checks come after.
						bool iki = true;
						if (kougeki_target_ != null) iki = false;
						if (frame_ % 24 != 0) iki = false;
						if (IsStateSkill()) iki = false;
						if (IsStateKougeki()) iki = false;
						if (!IsIdouOK()) iki = false;
						if (script_.Size() != 0 && !IsMoveScript()) {
							iki = false;
						}
						if (state_ == STATE_KOUGEKI || state_ == STATE_WAZA || state_ == STATE_MAHOU) iki = false;
						if (state_ == STATE_KOUGEKI_MACHI && frame_ > 1) {
							if (kougekiWait_ != 0) {
								iki = false;
							} else {
								iki = true;
							}
						}
						if (this == apdat_.GetMyHuman()) {
							iki = true;
						}
						if (GetHp() <= 0) {
							iki = false;
						}
						if (apdat_.battle_.IsClearBattle()) {
							iki = false;
						}
						if (iki) {
							// The player character records itself as needing a player item when
							// the KOUKATYPE_HYOUZIYOU_TIKARAUP bonus is absent, and as needing a dismissal item when
							// FLAG_DISMISSAL is absent. Both feed the auto-item choice below.
							if (this == my) {
								if (GetBattleParamBonus(SkillData.KOUKATYPE_HYOUZIYOU_TIKARAUP) == null) {
									firstFriendPlayer = this;
								}
								if (GetBattleParamBonus(FLAG_DISMISSAL) == null) {
									firstMyDisMissal = this;
								}
							}
							// One pass over the allies collects four things: the lowest-HP ally if
							// this character can heal, the first ailing ally if it can cure,
							// allies already casting heal or cure (not tracked for the player
							// character), and the ally with the lowest SP percent.
							Vector<Human> pl = apdat_.battle_.GetPlayerList(true);
							for (int i = 0; i < pl.Size(); i++) {
				                Human p = pl.ElementAt(i);
					            /* 回復スキルが使用可能か確認して反応 */
					            if (IsUseKaihukuSkill()) {
						            if (kaminariCandidate == null) {
							            kaminariCandidate = p;
						            }
						            else {
							            /* 比較対象より自分の方がHPが小さい */
							            if (p.GetHpPercent() < kaminariCandidate.GetHpPercent()) {
								            kaminariCandidate = p;
							            }
						            }
					            }

					            /* 状態異常回復スキルが使用可能か確認して反応 */
					            if (IsUseJyoutaiChiryouSkill() && p.IsJyoutaiIjyou()) {
						            if (null == syoucyuCandidate) {
							            syoucyuCandidate = p;
						            }
					            }

					            /* 他のキャラクターが回復・状態異常回復技を使用中 */
					            if (!ReferenceEquals(this, my) && p != this && p.useSkill_ != null) {
					                if (p.useSkill_.CheckKoukaType(p, SkillData.KOUKATYPE_HP_KAIHUKU)) {
						                tougyoCandidate = p;
							        }
					                if (p.useSkill_.CheckKoukaType(p, SkillData.KOUKATYPE_JYOUTAI_CHIRYOU)) {
					                    makamiCandidate = p;
					                }
					            }

					            if (enemyWorstSP == null || p.GetSpPercent() < enemyWorstSP.GetSpPercent()) {
						            enemyWorstSP = p;
					            }
							}

							/* HPが十分にある場合は回復対象外 */
							if (kaminariCandidate != null && kaminariCandidate.GetHpPercent() > EnemyNoID) {
								kaminariCandidate = null;
							}
							
							/* どのスキルを使用するかを判定する */
							SkillData useSkl = null;
							Human useSklTarget = null;
							// When both a heal and a cure candidate exist, Random(2) picks heal
							// half the time. A heal is skipped if another ally is already casting
							// one, and the player character never picks a skill here.
							if ((kaminariCandidate != null && syoucyuCandidate == null) ||
								(kaminariCandidate != null && syoucyuCandidate != null && AppData.Random(2) == 0)) {
								if (null == tougyoCandidate) {
									if (this != my) {
										useSkl = GetRandomUseSkill(SkillData.KOUKATYPE_HP_KAIHUKU);
										useSklTarget = kaminariCandidate;
									}
								}
							} else if (syoucyuCandidate != null && makamiCandidate == null) {
								if (this != my) {
									useSkl = GetRandomUseSkill(SkillData.KOUKATYPE_JYOUTAI_CHIRYOU);
									useSklTarget = syoucyuCandidate;
								}
							}
							
							/* 主人公以外は技を使用する */
							if (this != my) {
								if (useSkl != null && useSklTarget != null) {
									kougeki_target_seize_ = false;
									// Self-targeted support fires at once. Otherwise the skill is
									// used within 48 units with a clear line. If not, the
									// character walks toward a cast position and re-arms
									// kougekiWait_, unless it cannot move.
									if (this == useSklTarget) {
										UseSkill(useSkl);
										return true;
									} else {
										/* 回復対象との距離が十分に近づいていて、障害物がない場合は到達とみなして技を使う */
										if (!CheckKyoriHanareteru(useSklTarget, 48) && CheckSyougaibutsuNashi(useSklTarget, 48)) {
											UseSkill(useSkl);
											return true;
										} else {
											if (!IsUgokenai()) {
												int sklLen = GetMahouDistance(useSkl);
												// The approach distance is the skill's magic range
												// plus SCR_SCRIPT_BIND, and it is passed to both
												// GetKougekiPosition and TooikaraChikaduku.
												sklLen += SCR_SCRIPT_BIND;
												int[] next = GetKougekiPosition(useSklTarget, sklLen);
												TooikaraChikaduku(next[0], next[1], sklLen);
												kougekiWait_ = GetKougekiSpeedFrame() + AppData.Random2(16);
												UpdateAttackUniqueId();
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			/* 主人公のアイテム使用 */
			if (this == my) {
				/* タイミング抑制値 */
				if (apdat_.battle_.autoItemWait_ > 0) {
					apdat_.battle_.autoItemWait_--;
				}
				if (apdat_.battle_.autoItemWait_ == 0) {
					/* 使用するアイテムを決定する */
					ItemData iddata = null;
					// Priority order: HP heal, status cure, SP restore, player buff, dismissal.
					// Each later slot is tried only if the earlier ones gave no item. The heal and
					// cure items are skipped while an ally is already casting the matching skill.
					if (iddata == null) {
						/* 回復対象がいて */
						if (kaminariCandidate != null) {
							/* まだ他のヒトが回復中でないのなら */
							if (tougyoCandidate == null) {
								iddata = apdat_.battle_.GetAutoItem(Battle.AUTOITEM_KAIHUKU);
							}
						}
					}
					if (iddata == null) {
						/* 状態異常回復対象がいて、まだ他のヒトが使用中でないのなら */
						if (syoucyuCandidate != null) {
							if (makamiCandidate == null) {
								iddata = apdat_.battle_.GetAutoItem(Battle.AUTOITEM_CHIRYOU);
							}
						}
					}
					if (iddata == null) {
						/* SPが少ない者がいて */
						if (enemyWorstSP != null) {
							/* 設定値以下なら */
							if (enemyWorstSP.GetSp() <= apdat_.battle_.GetEnableAutoItemValue(1)) {
								iddata = apdat_.battle_.GetAutoItem(Battle.AUTOITEM_SP_KAIHUKU);
							}
						}
					}
					if (iddata == null) {
						if (firstFriendPlayer != null) {
							iddata = apdat_.battle_.GetAutoItem(Battle.AUTOITEM_PLAYER);
						}
					}
					if (iddata == null) {
						if (firstMyDisMissal != null) {
							iddata = apdat_.battle_.GetAutoItem(Battle.AUTOITEM_DISMISSAL);
						}
					}
					if (iddata != null) {
						if (state_ == STATE_NORMAL || state_ == STATE_WAIT) {
							apdat_.battle_.autoItemWait_ = 20;
						} else {
							apdat_.battle_.autoItemWait_ = 20;
						}
						// One unit of stock is removed before the item is applied, and the frame
						// ends so no attack starts on the same call.
						iddata.SubStock(1, false);
						apdat_.battle_.UseItem(this, iddata);
						return true;
					}
				}
			}

			if (state_ == STATE_KOUGEKI_MACHI) {
				// On the first frame of waiting, a wait of attack speed plus Random2(16) is armed,
				// unless one is already pending. Later frames re-pick the target if it is gone or
				// no longer attackable.
				if (frame_ == 1) {
					if (kougekiWait_ <= 0) {
						kougekiWait_ = GetKougekiSpeedFrame() + AppData.Random2(16);
						UpdateAttackUniqueId();
					}
				} else {
					if (kougeki_target_ == null || !kougeki_target_.IsAttackOK()) {
						kougeki_target_ = null;
						UpdateTarget(kougekiLenR);
					} else {
						if (kougekiWait_ == 0) {
							// Once the wait is zero, the reach is the attack distance plus
							// SCR_SCRIPT_BIND. Within reach and with a clear line, the character
							// attacks; otherwise it moves or waits.
							int lenRFx = GetKougekiDistance();
							lenRFx += SCR_SCRIPT_BIND;
							UpdateTarget(lenRFx);
							if (!CheckKyoriHanareteru(kougeki_target_, lenRFx) && CheckSyougaibutsuNashi(kougeki_target_, lenRFx)) {
								// The time to spend SP comes from the character's strongest trait.
								// The boss, and companions that are not the player character,
								// always use the liberal (GANGAN_TSUKAU) timing.
								TokutyouData tsyData = GetTsuyoiSeikaku();
								// Skill timing comes from the strongest trait, but the boss and
								// non-player residents always use GANGAN_TSUKAU.
								int procumTime = tsyData.skillTiming_;
								if (this == apdat_.battle_.GetBossHuman()) {
									procumTime = TokutyouData.SKILL_TIMING_GANGAN_TSUKAU;
								} else {
									/* 主人公以外の仲間は、SP消費タイミング固定 */
									if (this != my && type_ == TYPE_RESIDENT) {
										procumTime = TokutyouData.SKILL_TIMING_GANGAN_TSUKAU;
									}
								}
								
								bool spHaiki = false;
								// The player character's branch is empty, so spHaiki stays false
								// and the player character only uses normal attacks on this path.
								if (this == my) {
								} else if (procumTime == TokutyouData.SKILL_TIMING_OMAKASE) {
									// OMAKASE only considers skills at half SP or more: a
									// Random(3) roll of 0, or an eased chance between 25 and 50
									// based on current SP against max SP.
									if (GetSp() >= GetSpMax() / 2) {
										if (AppData.Random(3) == 0) {
											spHaiki = true;
										}
										int ep = Graph.Easing(25, 50, GetSpMax(), GetSp(), 0);
										if (AppData.Random(100) < ep) {
											spHaiki = true;
										}
									}
								} else if (procumTime == TokutyouData.SKILL_TIMING_GANGAN_TSUKAU) {
									int ep = Graph.Easing(50, 80, GetSpMax(), GetSp(), 0);
									if (AppData.Random(100) < ep) {
										spHaiki = true;
									}
								} else if (procumTime == TokutyouData.SKILL_TIMING_KYOUTEKI_TSUKAU) {
									// KYOUTEKI uses the higher eased chance (50 to 80) against
									// higher-level targets. Otherwise it uses 10 to 20, and only
									// at half SP or more. YAWAI below mirrors this for lower-level
									// targets.
									if (kougeki_target_.GetPetLevel() > GetPetLevel()) {
										int ep = Graph.Easing(50, 80, GetSpMax(), GetSp(), 0);
										if (AppData.Random(100) < ep) {
											spHaiki = true;
										}
									} else if (GetSp() >= GetSpMax() / 2) {
										int ep = Graph.Easing(10, 20, GetSpMax(), GetSp(), 0);
										if (AppData.Random(100) < ep) {
											spHaiki = true;
										}
									}
								} else if (procumTime == TokutyouData.SKILL_TIMING_YOWAI_TSUKAU) {
									if (kougeki_target_.GetPetLevel() < GetPetLevel()) {
										int ep = Graph.Easing(50, 80, GetSpMax(), GetSp(), 0);
										if (AppData.Random(100) < ep) {
											spHaiki = true;
										}
									} else if (GetSp() >= GetSpMax() / 2) {
										int ep = Graph.Easing(10, 20, GetSpMax(), GetSp(), 0);
										if (AppData.Random(100) < ep) {
											spHaiki = true;
										}
									}
								}
								// A counter-attack always uses a normal attack, and a character
								// with the KOUKATYPE_SYOUTEN bonus never uses a skill.
								if (hangeki_) {
									SetFukidashi(93, 30);
									spHaiki = false;
								}
								if (CheckBattleParamBonus(SkillData.KOUKATYPE_SYOUTEN)) {
									spHaiki = false;
								}
								SkillData usSkl = null;
								/* 技をこれから使う場合 */
								if (spHaiki && GetSkillNum() > 0) {
									// The random skill is filtered: heals are kept only when
									// Random(100) gives 0 to 2, cures are always dropped, and an
									// ailment skill that is the character's only skill is dropped
									// when Random(100) exceeds 30.
									usSkl = GetRandomUseSkill(-1);
									if (usSkl != null){
										if (usSkl.CheckKoukaType(this, SkillData.KOUKATYPE_HP_KAIHUKU)) {
											/* 回復系はめったに使わない */
											if (AppData.Random(100) >= 3) {
												usSkl = null;
											}
										} else if (usSkl.CheckKoukaType(this, SkillData.KOUKATYPE_JYOUTAI_CHIRYOU)) {
											/* 状態異常回復は使わない */
											usSkl = null;
										} else if (usSkl.IsJyoutaiIjyou(this, true)) {
											bool use = true;
											if (GetSkillNum() == 1) {
												/* 状態異常の技しか持っていない場合 */
												if (AppData.Random(100) > 30) {
													use = false;
												}
											}
											if (!use) usSkl = null;
										}
									}
								}
								// hangeki_ is cleared after each attack decision, so a counter
								// flag affects exactly one attack.
								hangeki_ = false;
								if (usSkl != null) {
									UseSkill(usSkl);
								} else {
									ChangeState(STATE_KOUGEKI, false);
									ClearMoveScript();
								}
							} else {
								// Out of reach and unable to move: the wait is reset to half the
								// attack speed and position lock is released so the next try
								// re-plans.
								if (IsUgokenai()) {
									kougekiWait_ = GetKougekiSpeedFrame() / 2;
									kougeki_target_seize_ = false;
								} else {
									/* 主人公がタッチし続けていて、攻撃対象から離れている場合は戦闘から離脱する */
									if (this == my 
										&& touchPressedCount_ >= 60 
										&& CheckKyoriHanareteru(kougeki_target_, GetKougekiDistance()))
									{	
										trace_ = 100;
										SetTarget(null, true, null);
										ChangeState(STATE_NORMAL, false);
										apdat_.battle_.escape_ = true;
									} else {
										kougekiWait_ = GetKougekiSpeedFrame() / 2;
										kougeki_target_seize_ = false;
									}
								}
							}
						} else {
							// Approach only runs with no script queued, or with a single dash move
							// script that may be replaced.
							if (script_.Size() == 0 || (bririlin.unity.util.BitUtil.Check(flag_, Human.FLAG_DASH) && script_.Size() == 1 && IsMoveScript())) {
								int yari_igv = GetKougekiDistance();
								// The stand-off distance is the attack distance plus 12 for the
								// player character and the weakest ally, and a fixed 36 for the
								// healthiest ally. For example, attack distance 24 gives 36 for
								// the player character.
								if (this == my || this == friendWorstHP) yari_igv += 12;
								else if (this != my && this == friendBestHP) yari_igv = 36;
								int plus_przd_igv = 6;
								if (IsKeisanTaisyou()) {
									if (!IsUgokenai()) {
										if (this != my || (this == my && (!touched_ || touchFrameCount_ == 0))){
											int nextCellX = (int)kougeki_target_.x_;
											int nextCellY = (int)kougeki_target_.y_;

											bool awn = false;
											if (kougeki_pos_index_ != -1) {
												// The previous attack slot is reused when the offset
												// cell along KOUGEKI_OFFSET2, scaled by the
												// stand-off distance, is walkable and has a clear
												// line to the target. Otherwise GetKougekiPosition
												// supplies a new x, y and slot index.
												nextCellX = (int)(kougeki_target_.x_ + KOUGEKI_OFFSET2[kougeki_pos_index_][0] * yari_igv);
												nextCellY = (int)(kougeki_target_.y_ + KOUGEKI_OFFSET2[kougeki_pos_index_][1] * yari_igv);
												if (IsWalk(nextCellX, nextCellY)) {
													awn = true;
												}
											}
											if (!CheckSyougaibutsuNashi(nextCellX, nextCellY, kougeki_target_.x_, kougeki_target_.y_, yari_igv)) {
												awn = false;
											}
											if (!awn) {
												int[] nextpos = GetKougekiPosition(kougeki_target_, yari_igv);
												nextCellX = nextpos[0];
												nextCellY = nextpos[1];
												kougeki_pos_index_ = nextpos[2];
											}
											// While not locked, the position is locked once the
											// character is within stand-off range, if the target
											// is script-moving, or this is an enemy or the player
											// character. Locking also clears the dash flag.
											// Otherwise the character walks toward the slot, and
											// it locks if TooikaraChikaduku returns false.
											if (!kougeki_target_seize_) {
												bool kotei = false;
												if (!CheckKyoriHanareteru(kougeki_target_, yari_igv)) {
													/* 攻撃距離内に入ったら位置を固定する */
													if (kougeki_target_.IsMoveScript() || type_ == TYPE_ENEMY || this == my) {
														kougeki_target_seize_ = true;
														flag_ = BitUtil.Off(flag_, FLAG_DASH);
														kotei = true;
													}
												}
												if (!kotei) {
													/* 移動先設定 */
													bool bb = TooikaraChikaduku(nextCellX, nextCellY, plus_przd_igv);
													if (!bb) {
														kougeki_target_seize_ = true;
														flag_ = BitUtil.Off(flag_, FLAG_DASH);
													}
												}
											} else {
												// A locked character stays while the camera is being
												// dragged, while the target is in range, or while it
												// is within 6 of its slot. If an obstacle blocks the
												// target, staying is cancelled and the character
												// re-approaches.
												bool todomaru = false;
												/* タッチでカメラ移動中は位置を固定したままにする */
												if (this == my && apdat_.frmBattle_.touchDragCamera_) {
													todomaru = true;
												} else if (!CheckKyoriHanareteru(kougeki_target_.x_, kougeki_target_.y_, yari_igv)) {
													todomaru = true;
												} else if (!CheckKyoriHanareteru(nextCellX, nextCellY, plus_przd_igv)) {
													todomaru = true;
												}
												if (todomaru && !CheckSyougaibutsuNashi(x_, y_, kougeki_target_.x_, kougeki_target_.y_, yari_igv)) {
													todomaru = false;
												}
												if (!todomaru) {
													kougeki_target_seize_ = false;
													TooikaraChikaduku(nextCellX, nextCellY, plus_przd_igv);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			} else if (state_ == STATE_KOUGEKI) {
				// The attack hits on the weapon's hit frame. The area comes from the character
				// (pets and enemies, with KOUKA_SYUUI_KOUGEKI turning single into forward) unless
				// a weapon overrides it. Area 0 is the current target, 1 the targets ahead, 2
				// nearby targets, and any other value all within 120.
				useSkill_ = null;
				motkougekiLenR = GetFrameLimitBuki();
				int kougekiFrame = GetKougekiHitFrame();
				if (f == GetKougekiSeFrame()) {
					int kse = Battle.GetKougekiSE(this);
					if (kse != -1) {
						apdat_.PlaySe(kse);
					}
				}
				if (f == kougekiFrame && kougeki_target_ != null) {
					int cl = GetKougekiDistance();
					int cl2 = cl;
					cl2 += SCR_SCRIPT_BIND;
					int ra_taisyou = 0;
					if (type_ == TYPE_PET || type_ == TYPE_ENEMY) {
						ra_taisyou = GetCharacter().kougekiTaisyou_;
						if (ra_taisyou == 0 && GetTokutyouKoukaValue(TokutyouData.KOUKA_SYUUI_KOUGEKI) > 0) {
							ra_taisyou = 1; //前方の相手を殴る
						}
					} 
					if (buki_ != null) {
						ra_taisyou = buki_.equipData_.kougekiTaisyou_;
					}
					Vector<Human> targets = null;
					if (ra_taisyou == 0) {
						targets = new Vector<Human>();
						targets.AddElement(kougeki_target_);
					} else if (ra_taisyou == 1) {
						targets = GeZenpouTargetList(cl2);
					} else if (ra_taisyou == 2) {
						targets = GetNearTargetList(cl2);
					} else {
						targets = GetZeninTargetList(120);
					}
					for (int i = 0; i < targets.Size(); i++) {
						Human targ = targets.ElementAt(i);
						bool krt = false;
						bool picrt = false;
						// A critical comes from the battle roll or from a KOUKA_CRITICAL_UP trait
						// roll. Both set krt and picrt together.
						if (apdat_.battle_.IsCritical(this, targ, null)) {
							krt = true;
							picrt = true;
						}
						if (GetTokutyouKoukaValue(TokutyouData.KOUKA_CRITICAL_UP) > 0 ){
							if (AppData.Random(100) < GetTokutyouKoukaValue(TokutyouData.KOUKA_CRITICAL_UP)) {
								krt = true;
								picrt = true;
							}
						}
						/* 障害物がなく、召喚中でない相手に攻撃する */
						if (CheckSyougaibutsuNashi(targ, cl2)) {
							if (targ.state_ != STATE_SYOUKAN && targ.state_ != STATE_SYOUKAN_MODORU) {
								int damg = apdat_.battle_.CalcDamage(this, targ, krt, null);
								// Weapons with a projectile, or trait 41, fire a bullet carrying
								// the damage. Melee hits send the damage when IsMeityuu succeeds
								// and no guard steps in; otherwise they send -1, and a guarding
								// character shows bubble 95.
								if (buki_ != null && buki_.equipData_.tamaSeb_ != -1) {
									apdat_.battle_.AddBallet(this, targ, buki_.equipData_, damg, krt, picrt, 0);
								} else {
									if (GetTokutyouKoukaValue(41) > 0) {
										apdat_.battle_.AddBallet(this, targ, damg, krt, picrt, 0);
									} else {
										Human guardHuman = IsNaitoGuard(targ);
										if (IsMeityuu(targ, false) && guardHuman == null) {
											trace2_ = 206;
											trace3_ = ra_taisyou;
											apdat_.battle_.AddCommandDamage(0, this.id_, targ.id_, damg, krt, picrt, -1, -1, -1, false);
										} else {
											trace2_ = 207;
											trace3_ = ra_taisyou;
											apdat_.battle_.AddCommandDamage(0, this.id_, targ.id_, -1, krt, picrt, -1, -1, -1, false);
											if (guardHuman != null) {
												guardHuman.SetFukidashi(95, 20);
											}
										}
									}
								}
							}
						}
					}
				}
				// At the end of the attack motion, the target is re-picked within the capped
				// radius.
				if (f >= motkougekiLenR) {
					UpdateTarget(kougekiLenR);
				}
			} else if (state_ == STATE_DAMAGE) {
				useSkill_ = null;
				motkougekiLenR = GetFrameLimitDamage();
				if (f >= motkougekiLenR) {
					// After a damage motion, job 0 characters have 33 chances in 100 to switch to
					// their last attacker, if that attacker is on the opposing side and not
					// already the target.
					UpdateTarget(-1);
					/* 反撃を検討 */
					if (JobData.IsJob(0, GetJobData(), GetJobSubData())) {
						if (AppData.Random(100) < 33) {
							if (kougeki_shitekitta_ != null) {
								if (kougeki_target_ != kougeki_shitekitta_) {
									bool hantei = false;
									if (type_ == TYPE_ENEMY) {
										/* プレイヤーサイドではない */
										if (kougeki_shitekitta_.type_ != TYPE_ENEMY) {
											hantei = true;
										}
									} else if (type_ == TYPE_RESIDENT || type_ == TYPE_PET) {
										/* プレイヤーサイドであったが前提 */
										if (kougeki_shitekitta_.type_ == TYPE_ENEMY) {
											hantei = true;
										}
									}
									if (hantei) {
										/* 反撃する場合はウェイトをなくしてすぐに攻撃対象を変える */
										kougekiWait_ = 0;
										trace_ = 101;
										SetTarget(kougeki_shitekitta_, true, null);
										// If the state is already waiting on frame 0, frame_ jumps
										// to 2 with hangeki_ set, so the counter attack is decided
										// without the first-frame wait.
										if (state_ == STATE_KOUGEKI_MACHI) {
											/* フレーム２で実行される目標策定をやり直させる */
											if (frame_ == 0) {
												hangeki_ = true;
												frame_ = 2;
											}
										}
									}
								}
							}
						}
					}
				}
			} else if (state_ == STATE_KNOCK_BACK) {
				useSkill_ = null;
				motkougekiLenR = GetFrameLimitKnockBack();
				if (f >= motkougekiLenR) {
					UpdateTarget(-1);
				}
			} else if (state_ == STATE_SHIBOU_MAE) {
				// Dying ends after its motion with effect 9. The resident-death event runs only
				// the first time, as recorded by CheckAlreadyEvent.
				motkougekiLenR = GetFrameLimitShibouMae();
				/* 死亡状態へ */
				if (f >= motkougekiLenR) {
					ChangeState(STATE_SHIBOU, false);
					apdat_.AddEffectBattleAnimation(map_.effect_, 9, (int)x_, (int)y_, 0);
					if (!apdat_.CheckAlreadyEvent(EventData.EVENT_ID_JYUMIN_SHIBOU_EVENT)) {
						/* 住民が死んだ際のイベント */
						apdat_.ExecEvent(EventData.EVENT_ID_JYUMIN_SHIBOU_EVENT, null, null);
					}
				}
			} else if (state_ == STATE_WAZA || state_ == STATE_MAHOU) {
				// Skills run twice in their motion: frame 1 plays the pre-effect and the hit frame
				// applies the skill. Magic range replaces attack range for residents but is only a
				// maximum for pets and enemies.
				int hit_frame = 0;
				if (state_ == STATE_WAZA) {
					motkougekiLenR = GetFrameLimitWaza();
					/* 技のヒットフレーム */
					hit_frame = GetWazaHitFrame();
					if (f == GetWazaSeFrame()) {
						apdat_.PlaySe(Battle.GetKougekiSE(this));
					}
				}
				if (state_ == STATE_MAHOU) {
					motkougekiLenR = GetFrameLimitMahou();
					/* 魔法のヒットフレーム */
					hit_frame = GetFrameMahou();
					if (f == hit_frame - 6) {
						apdat_.PlaySe(STATE_KNOCK_BACK);
					}
				}
				if (f == 1 || f == hit_frame) {
					if (useSkill_ != null) {
						int lenR = GetKougekiDistance();
						/* 魔法の時は魔法の距離も考慮する */
						if (state_ == STATE_MAHOU) {
							int mgL = GetMahouDistance(useSkill_);
							/* ペットか敵 */
							if ((type_ == TYPE_PET || type_ == TYPE_ENEMY)) {
								/* 魔法が遠ければ魔法のレンジを使う */
								if (mgL > lenR) {
									lenR = mgL;
								}
							} else {
								lenR = mgL;
							}
						}
						int lenRFx = lenR;
						lenRFx += SCR_SCRIPT_BIND;
						/* 攻撃対象 */
						int ra_taisyou = useSkill_.GetKougekiTaisyou(this, true);
						Vector<Human> targets = null;
						// Skill areas: 0 current target (empty if none), 1 ahead, 2 near, 3 all
						// within 120, 4 self, 5 all allies (enemies use allies within 48), 6
						// nearby allies, 7 self and own pets, 87 self, own pets and residents.
						if (ra_taisyou == 0) {
							targets = new Vector<Human>();
							if (kougeki_target_ != null) {
								targets.AddElement(kougeki_target_);
							}
						} else if (ra_taisyou == 1) {
							targets = GeZenpouTargetList(lenRFx);
						} else if (ra_taisyou == 2) {
							targets = GetNearTargetList(lenRFx);
						} else if (ra_taisyou == 3) {
							targets = GetZeninTargetList(120);
						/* 味方全員 */
						} else if (ra_taisyou == 5) {
							if (type_ == TYPE_ENEMY) {
								targets = GetNearNakamaList(48);
							} else {
								targets = apdat_.battle_.GetPlayerList(true);
							}
						} else if (ra_taisyou == 6) {
							if (state_ == STATE_MAHOU) {
								targets = GetNearNakamaList(lenR);
							} else {
								targets = GetNearNakamaList(48);
							}
						/* 使用者自身 */
						} else if (ra_taisyou == 4) {
							targets = new Vector<Human>();
							targets.AddElement(this);
						/* 自分と自分のペット */
						} else if (ra_taisyou == 7) {
							/* 仲間指定とはいえ、とりあえず全部ひとまず見る */
							if (type_ == TYPE_ENEMY) {
								targets = GetNearNakamaList(48);
							} else {
								targets = apdat_.battle_.GetPlayerList(false);
							}
							/* 自分と自分のペット以外を除外 */
							for (int i = targets.Size() - 1; i >= 0; i--) {
								Human hm = targets.ElementAt(i);
								if (hm != this && hm.owner_ != this) {
									targets.RemoveElementAt(i);
									continue;
								}
							}
						/* 自分と自分のペットと仲間 */
						} else if (ra_taisyou == 87) {
							/* 仲間指定とはいえ、とりあえず全部ひとまず見る */
							if (type_ == TYPE_ENEMY) {
								targets = GetNearNakamaList(48);
							} else {
								targets = apdat_.battle_.GetPlayerList(false);
							}
							/* 自分・自分のペット・仲間以外を除外 */
							for (int i = targets.Size() - 1; i >= 0; i--) {
								Human hm = targets.ElementAt(i);
								if (hm == this || hm.owner_ == this) {
									continue;
								}
								if (hm.type_ == TYPE_RESIDENT) {
									continue;
								}
								targets.RemoveElementAt(i);
							}
						}
						trace3_ = ra_taisyou;
						if (f == 1) {
							if (useSkill_.GetRefSkill(this).sebEffectPre_ != -1) {
								int ex = (int)x_;
								int ey = (int)y_;
								apdat_.AddEffectBattleAnimation(map_.effect_, useSkill_.GetRefSkill(this).sebEffectPre_, ex, ey, 100, 0, -1, -1, -1);
							}
						} else {
							apdat_.battle_.UseSkill(this, targets, useSkill_, useSkill_.GetSp(this, true), null, false, true, -1, -1);
						}
					}
				}
				// When the motion ends, a new wait is armed and the character returns to
				// attack-wait with its skill cleared.
				if (f >= motkougekiLenR) {
					kougekiWait_ = GetKougekiSpeedFrame() + AppData.Random2(16);
					ChangeState(STATE_KOUGEKI_MACHI, false);
					useSkill_ = null;
				}
			}

			if (my.GetHp() > 0 && Visible()) {
				// While the player character is moving as job 2, a 1 in 100 roll on frames with
				// frame_ % 6 == 3 spawns a treasure chest. Random(10) == 1 decides the side, and
				// bubble 94 is shown.
				if (this == my && GetJobData() != null && JobData.IsJob(2, GetJobData(), GetJobSubData()) && IsMoveScript()) {
					if (AppData.Random(100) == 0 && frame_ % 6 == 3 && state_ == STATE_NORMAL && !apdat_.battle_.IsClearBattle()) {
						bool hidari = AppData.Random(10) == 1 ? true : false;
						MakeTakarabako(true, hidari ? 1 : -1, hidari ? -1 : 1, true);
						SetFukidashi(94, 40);
					}
				}
				if (IsKeisanTaisyou()) {
					// Pets and offline residents follow the player character while idle or
					// escaping. They drop their target when escaping and move back to their
					// formation spot if they have no target or are more than 120 away.
					if (type_ == TYPE_PET || (type_ == TYPE_RESIDENT && GetOnlineFriendId() == -1)) {
						if (state_ == STATE_NORMAL || state_ == STATE_WAIT || apdat_.battle_.escape_) {
							if (kougeki_target_ == null || CheckKyoriHanareteru(my, 120)) {
								if (apdat_.battle_.escape_ && kougeki_target_ != null) {
									trace_ = 103;
									SetTarget(null, true, null);
									ChangeState(STATE_NORMAL, false);
								}
								// Re-planning is limited to an empty script, or a single move
								// script on even frames of the player character.
								if (script_.Size() == 0 || (script_.Size() == 1 && IsMoveScript() && (my.frame_ % 2) == 0)) {
									int[] pt = null;
									int ite = 0;
									if (type_ == TYPE_PET) {
										pt = GetPetPosition();
										offsetIndex_ = pt[2];
										ite = 24;
									}
									if (type_ == TYPE_RESIDENT) {
										pt = GetFriendPosition();
										offsetIndex_ = pt[2];
										ite = 24;
									}
									int addLen = 0;
									if (script_.Size() > 0) {
										addLen = 4;
									}
									// Moving followers get 4 extra units of tolerance. With ite
									// 24, a moving follower re-paths only beyond 28, which avoids
									// stop-start jitter near the spot.
									if (CheckKyoriHanareteru((float)pt[0], (float)pt[1], ite + addLen)) {
										TooikaraChikaduku(pt[0], pt[1], ite);
									} else {
										/* 近いので、主人公が戦闘中だったら主人公が戦っている対象を攻撃する */
										if (my.state_ != STATE_NORMAL && my.state_ != STATE_WAIT) {
											if (my.kougeki_target_ != null) {
												trace_ = 104;
												SetTarget(my.kougeki_target_, true, null);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			/* まだ攻撃対象がなければ対象を探す */
			if (state_ == STATE_NORMAL || state_ == STATE_WAIT) {
				if (kougeki_target_ == null) {
					// Search radius is 36, 52 for the player character, or 480 under AUTO_RUN.
					kougekiLenR = 36;
					if (this == my) {
						/* 主人公は索敵範囲を広くする */
						kougekiLenR = 52;
					}
					if (cfg.MyConfig.AUTO_RUN) {
						kougekiLenR = 480;
					}
					Human fd = UpdateTarget(kougekiLenR);

					/* 自分のターゲットがいない */
					if (fd == null) {
						// With no target of its own, the character borrows one every fifth frame
						// from the nearest ally within 72 that has a living, visible target.
						// Allies not computed locally must be closer than 48.
						if ((frame_ % 5) == 0) {
							int lenR = 72;
							Vector<Human> nearFriends = GetNearNakamaList(lenR);
							for (int i = 0; i < nearFriends.Size(); i++) {
								Human h = nearFriends.ElementAt(i);
								if (h == this) continue;
								if (!h.IsKeisanTaisyou()) {
									if (GetDistance(h) >= 48) {
										continue;
									}
								}
								if (h.kougeki_target_ != null && h.kougeki_target_.GetHp() > 0 && h.kougeki_target_.Visible()) {
									trace_ = 105;
									SetTarget(h.kougeki_target_, true, null);
									break;
								}
							}
						}
					}
				} else {
					/* ターゲットはまだ存在する */
					if (script_.Size() == 0) {
						// An existing target with no queued script moves the character into
						// attack-wait.
						ChangeState(STATE_KOUGEKI_MACHI, false);
					}
				}
			}

			return true;
		}
		/// <summary>
		/// Returns the same-side characters within distance, nearest first. The returned vector is
		/// a reused field that is cleared and refilled on each call, so its contents change when it
		/// is called again. It may include this character, which the target search above skips.
		/// </summary>
		public Vector<Human> GetNearNakamaList(int distance) {
			if (_near_nakama_list_ret == null) _near_nakama_list_ret = new Vector<Human>();
			_near_nakama_list_ret.RemoveAllElements();

			Vector<Human> hl = null;
			if (type_ == TYPE_ENEMY) {
				hl = apdat_.battle_.GetEnemyList(true);
			} else {
				hl = apdat_.battle_.GetPlayerList(true);
			}
			for (int k = hl.Size() - 1; k >= 0; k--) {
				Human h = hl.ElementAt(k);
				// Insertion keeps the list sorted by distance. Because the comparison is strict,
				// equal distances are appended after the entries already present.
				if (CheckKyoriHanareteru(h.x_, h.y_, distance)) continue;

				/* 距離の近い順に追加する */
				double newDisR = GetDistance(h);
				bool isInsert = false;
				for (int i = 0; i < _near_nakama_list_ret.Size(); i++) {
					Human o = _near_nakama_list_ret.ElementAt(i);
					double oldDisR = GetDistance(o);
					if (newDisR < oldDisR) {
						_near_nakama_list_ret.InsertElementAt(h, i);
						isInsert = true;
						break;
					}
				}
				if (!isInsert) {
					_near_nakama_list_ret.AddElement(h);
				}
			}
			return _near_nakama_list_ret;
		}
		/* 攻撃可能な相手を近い順で列挙 (障害物を考慮する) */
		public Vector<Human> GetNearTargetList(int distance) {
			// Returns attackable opposing characters within distance and with a clear line,
			// nearest first. It uses the same reused-vector and insertion rules as
			// GetNearNakamaList, so callers must finish with the result before the next call.
			if (_near_target_list_ret == null) _near_target_list_ret = new Vector<Human>();
			_near_target_list_ret.RemoveAllElements();

			Vector<Human> hl = null;
			if (type_ == TYPE_ENEMY) {
				hl = apdat_.battle_.GetPlayerList(true);
			} else {
				hl = apdat_.battle_.GetEnemyList(true);
			}
			for (int k = hl.Size() - 1; k >= 0; k--) {
				Human h = hl.ElementAt(k);
				// Filters run cheapest first: the attackable flag, then distance, then the
				// obstacle check, before any sorting work is done.
				if (!h.IsAttackOK()) continue;
				if (CheckKyoriHanareteru(h.x_, h.y_, distance)) continue;
				if (!CheckSyougaibutsuNashi(h, distance)) continue;

				/* 距離の近い順に追加する */
				double newDisR = GetDistance(h);
				bool isInsert = false;
				for (int i = 0; i < _near_target_list_ret.Size(); i++) {
					Human exTarg = _near_target_list_ret.ElementAt(i);
					double oldDisR = GetDistance(exTarg);
					if (newDisR < oldDisR) {
						_near_target_list_ret.InsertElementAt(h, i);
						isInsert = true;
						break;
					}
				}
				if (!isInsert) {
					_near_target_list_ret.AddElement(h);
				}
			}
			return _near_target_list_ret;
		}
    }
}
