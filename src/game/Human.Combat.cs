/*
 * Combat logic for a Human: choosing attack targets, approaching them, taking damage, dying and
 * dropping rewards. UpdateTarget and UpdateNearTarget pick a foe from opposing-side lists and call
 * SetTarget on both sides. Damage is the central path: it records the attacker, subtracts HP,
 * draws effects and sounds, picks the next state, and ends in KillHuman, which in turn calls
 * MakeTakarabako for defeated type_ 3 humans. In an online quest only the quest leader changes HP
 * and state, while other clients forward the hit and show its visuals.
 */
using System;
using bririlin;
using bririlin.unity;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.util;
using UnityEngine;
using java.lang;
using java.util;
using main;
using data;

namespace game {
	public partial class Human {
		/// <summary>
		/// Collects living, attackable opponents within distance, with a clear path, that are not
		/// behind the facing direction, sorted nearest first. A type_ 3 human searches the player
		/// list; every other type searches the enemy list. The same Vector is returned on every
		/// call and emptied at the start of the next, so a caller that keeps it must copy it.
		/// </summary>
		public Vector<Human> GeZenpouTargetList(int distance) {
			if (_zenpou_target_list_ret == null) {
				_zenpou_target_list_ret = new Vector<Human>();
			}
			_zenpou_target_list_ret.RemoveAllElements();
			Vector<Human> humans = null;
			if (type_ == 3) {
				humans = apdat_.battle_.GetPlayerList(true);
			} else {
				humans = apdat_.battle_.GetEnemyList(true);
			}
			for (int i = humans.Size() - 1; i >= 0; i--) {
				Human t = humans.ElementAt(i);
				if (!t.IsAttackOK()) {
					continue;
				}
				if (CheckKyoriHanareteru(t.x_, t.y_, distance)) {
					continue;
				}
				if (!CheckSyougaibutsuNashi(t, distance)) {
					continue;
				}
				// Facing filter: dir_ 0 drops targets with larger y, 1 drops smaller x, 2 drops
				// smaller y, 3 drops larger x. Targets level with this human on that axis are
				// kept, and any other dir_ value filters nothing.
				if (dir_ == 0) {
					if (t.y_ > y_) {
						continue;
					}
				} else if (dir_ == 1) {
					if (t.x_ < x_) {
						continue;
					}
				} else if (dir_ == 2) {
					if (t.y_ < y_) {
						continue;
					}
				} else if (dir_ == 3) {
					if (t.x_ > x_) {
						continue;
					}
				}
				double dist = GetDistance(t);
				bool insert = false;
				// Insertion sort by distance: the new target goes before the first entry strictly
				// farther away, so equal distances keep arrival order. Distances 5, 3, 5 give the
				// order 3, 5, 5.
				for (int j = 0; j < _zenpou_target_list_ret.Size(); j++) {
					Human th = _zenpou_target_list_ret.ElementAt(j);
					double rdist = GetDistance(th);
					if (dist < rdist) {
						_zenpou_target_list_ret.InsertElementAt(t, j);
						insert = true;
						break;
					}
				}
				if (!insert) {
					_zenpou_target_list_ret.AddElement(t);
				}
			}
			return _zenpou_target_list_ret;
		}

		/// <summary>
		/// Same search and nearest-first ordering as GeZenpouTargetList, but with no obstacle check
		/// and no facing filter, so targets on every side count. The returned Vector is likewise
		/// shared and cleared on the next call.
		/// </summary>
		public Vector<Human> GetZeninTargetList(int distance) {
			if (_zenin_target_list_ret == null) {
				_zenin_target_list_ret = new Vector<Human>();
			}
			_zenin_target_list_ret.RemoveAllElements();
			Vector<Human> humans = null;
			if (type_ == 3) {
				humans = apdat_.battle_.GetPlayerList(true);
			} else {
				humans = apdat_.battle_.GetEnemyList(true);
			}
			for (int i = humans.Size() - 1; i >= 0; i--) {
				Human t = humans.ElementAt(i);
				if (!t.IsAttackOK()) {
					continue;
				}
				if (CheckKyoriHanareteru(t.x_, t.y_, distance)) {
					continue;
				}
				double dist = GetDistance(t);
				bool insert = false;
				for (int j = 0; j < _zenin_target_list_ret.Size(); j++) {
					Human th = _zenin_target_list_ret.ElementAt(j);
					double rdist = GetDistance(th);
					if (dist < rdist) {
						_zenin_target_list_ret.InsertElementAt(t, j);
						insert = true;
						break;
					}
				}
				if (!insert) {
					_zenin_target_list_ret.AddElement(t);
				}
			}
			return _zenin_target_list_ret;
		}

		public int GetKougekiHitFrame() {
			// Without a weapon the hit lands on frame 16; with one, the per-weapon-type table
			// decides.
			int hit_frame = 16;
			if (buki_ != null) {
				hit_frame = EquipData.BUKI_HIT_FRAME[buki_.equipData_.bukiType_];
			}
			return hit_frame;
		}

		public int GetKougekiSeFrame() {
			// The sound plays 6 frames before the hit, so an unarmed attack hitting on frame 16
			// plays it on frame 10.
			return GetKougekiHitFrame() - 6;
		}

		int GetKougekiSeb() {
			int seb = 36;
			if (buki_ != null) {
				seb = EquipData.BUKI_BODY_SEB[buki_.equipData_.bukiType_];
			}
			return seb;
		}

		/// <summary>
		/// Reads the hit frame from the skill in useSkill_ as resolved for this human, so useSkill_
		/// must be set before this is called.
		/// </summary>
		int GetWazaHitFrame() {
			return useSkill_.GetRefSkill(this).hitFrame_;
		}

		public int GetWazaSeFrame() {
			return GetWazaHitFrame() - 6;
		}

		int GetWazaSeb() {
			return useSkill_.GetRefSkill(this).seb_;
		}

		int GetMahouSeb() {
			int seb = 40;
			if (buki_ != null) {
				seb = EquipData.MAHOU_BODY_SEB[buki_.equipData_.bukiType_];
			}
			return seb;
		}

		/// <summary>
		/// Returns false and does nothing when the target point is already within distance.
		/// Otherwise it clears the current script, issues movement toward the point and returns
		/// true. It uses a short straight step when the way is open and falls back to MoveStart
		/// when it is not.
		/// </summary>
		public bool TooikaraChikaduku(float tx, float ty, int distance) {
			if (CheckKyoriHanareteru(tx, ty, distance)) {
				// Map y is carried in the vector's z component. Normalizing is skipped for a zero
				// vector, which leaves vx and vy at 0.
				_vec.Set(tx - this.x_, 0, ty - this.y_);
				if (_vec.x_ != 0 || _vec.z_ != 0) {
					_vec.Normalize();
				}
				float vx = _vec.x_;
				float vy = _vec.z_;
				int px = (int)(this.x_ + vx);
				int py = (int)(this.y_ + vy);
				ClearScript();
				// The cell one unit ahead is blocked, so the move is handed to MoveStart with the
				// full target point.
				if (!IsWalk(px, py)) {
					MoveStart((int)tx, (int)ty, 0, false, 0);
				} else if (!IsWalk(this.x_ + vx * 8, this.y_ + vy * 8) || !CheckSyougaibutsuNashi(this.x_, this.y_, this.x_ + vx * 8, this.y_ + vy * 8, 8)) {
					MoveStart((int)tx, (int)ty, 0, false, 0);
				} else {
					// The 8-unit step ahead is walkable and unobstructed, so a direct 8-unit move
					// command is queued instead of a full move.
					AddCommandMove((int)(this.x_ + vx * 8), (int)(this.y_ + vy * 8), 0);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tests whether the segment from pos1 to pos1 + vec1 enters the circle of radius r around
		/// pos2 on the XZ plane. It solves qa·t² + qb·t + qc = 0 and keeps the smaller root, the
		/// entry point. Example: pos1 (0,0), vec1 (10,0), pos2 (5,0), r 1 give qa 100, qb -100, qc
		/// 24, disc 400, t = (100 - 20) / 200 = 0.4, so cross becomes (4,0). A segment that starts
		/// inside the circle has a negative smaller root and reports no hit.
		/// </summary>
		public static bool CheckHitLineCircle(Vector3D pos1, Vector3D vec1, Vector3D pos2, float r, Vector3D cross) {
			// A zero-length direction would make qa zero and the root a division by zero.
			if (vec1.GetX() == 0 && vec1.GetZ() == 0) {
				return false;
			}
			Vector3D rel = new Vector3D(pos1.GetX() - pos2.GetX(), 0, pos1.GetZ() - pos2.GetZ());
			float qa = vec1.GetX() * vec1.GetX() + vec1.GetZ() * vec1.GetZ();
			float qb = 2 * (rel.GetX() * vec1.GetX() + rel.GetZ() * vec1.GetZ());
			float qc = rel.GetX() * rel.GetX() + rel.GetZ() * rel.GetZ() - r * r;
			float disc = qb * qb - 4 * qa * qc;
			if (disc < 0) {
				return false;
			}
			// Overflowing inputs can make disc NaN or infinite; these report no hit rather than a
			// meaningless t.
			if (float.IsNaN(disc) || disc == float.PositiveInfinity || disc == float.NegativeInfinity) {
				return false;
			}
			float t = (-qb - bririlin.unity.math.FastMath.Sqrt(disc)) / (2 * qa);
			if (t < 0 || 1 < t) {
				return false;
			}
			// cross is optional; when given, it receives the entry point.
			if (cross != null) {
				cross.Set(pos1.GetX() + vec1.GetX() * t, 0, pos1.GetZ() + vec1.GetZ() * t);
			}
			return true;
		}

		/// <summary>
		/// World coordinates are converted to a cell. Out-of-range cells are not walkable. A cell
		/// with no model of its own falls back to the top model under its stack, and a cell with
		/// neither is not walkable.
		/// </summary>
		public bool IsWalk(float x, float y) {
			int[] has = map_.GetCellLocation(x, y);
			if (!map_.CheckDataRange(has[0], has[1])) {
				return false;
			}
			ChipModel mapChipM = map_.mapchips_[has[1]][has[0]].GetModel();
			if (mapChipM == null) {
				mapChipM = map_.mapchips_[has[1]][has[0]].GetUnderStackTopModel();
			}
			if (mapChipM == null) {
				return false;
			}
			return mapChipM.Check(4);
		}

		/// <summary>
		/// Returns the seikaku_ entry with the highest percent. Ties keep the earlier index because
		/// the comparison is strict. seikaku_ must hold at least one entry.
		/// </summary>
		public TokutyouData GetTsuyoiSeikaku() {
			int n = 0;
			for (int i = 1; i < seikaku_.Length; i++) {
				if (GetSeikakuPercent(n) < GetSeikakuPercent(i)) {
					n = i;
				}
			}
			return seikaku_[n];
		}

		public int GetTsuyoiSeikakuIndex() {
			int n = 0;
			for (int i = 1; i < seikaku_.Length; i++) {
				if (GetSeikakuPercent(n) < GetSeikakuPercent(i)) {
					n = i;
				}
			}
			return n;
		}

		/// <summary>
		/// Picks a new attack target and returns it, or returns null when none is set. When nothing
		/// is found, the current target is returned if one exists. The nerauteki mode chooses the
		/// rule: 1 highest petLevel_, 2 lowest petLevel_, 3 follow the player's human, 4 the
		/// nearest foe already attacking this one, 5 the nearest foe with affinity 0. Any other
		/// mode leaves the choice to the fallback below.
		/// </summary>
		Human UpdateTarget(int distance = -1) {
			if (type_ != 3 && apdat_.battle_.escape_) {
				return null;
			}
			Human myh = apdat_.GetMyHuman();
			if (this == myh && target_ != null) {
				return null;
			}
			if (!IsKeisanTaisyou()) {
				return null;
			}
			int nerauteki = 0;
			if (type_ == 2 || type_ == 3) {
				nerauteki = GetTsuyoiSeikaku().nerauteki_;
				// A type_ 3 human ignores its personality with a probability of SEIAKAKU_LEN out
				// of 100.
				if (type_ == 3 && AppData.Random(100) < SEIAKAKU_LEN) {
					nerauteki = 0;
				}
			}
			if (type_ == 0) {
				if (this == myh) {	// プレイヤー
					nerauteki = 3;
				} else if (AppData.Random(100) < 33) {
					nerauteki = 4;
				}
			}
			Human ret = null;
			Vector<Human> targetList = null;
			if (distance == -1) {
				// By default the search reaches 12 units beyond the attack distance.
				distance = GetKougekiDistance() + 12;
			}
			targetList = GetNearTargetList(distance);
			int ln = int.MinValue;
			int mp = int.MaxValue;
			for (int i = 0; i < targetList.Size(); i++) {
				Human h = targetList.ElementAt(i);
				if (h.GetBattleParamBonus(STATE_WAZA) != null) {
					continue;
				}
				// A candidate carrying bonus 21 is taken at once with 70% chance, ending the
				// search before any mode rule runs.
				if (h.GetBattleParamBonus(21) != null && AppData.Random(100) < 70) {
					ret = h;
					break;
				}
				if (nerauteki == 1) {
					// ln starts at int.MinValue, so the first candidate is always taken. Later
					// ones replace it only with a higher level, or with the same level and a
					// shorter distance.
					if (h.petLevel_ > ln) {
						ret = h;
					} else if (h.petLevel_ == ln && GetDistance(h) < GetDistance(ret)) {
						ret = h;
					}
					if (ret == h) {
						ln = h.petLevel_;
					}
				} else if (nerauteki == 2) {
					if (h.petLevel_ < mp) {
						ret = h;
					} else if (h.petLevel_ == mp && GetDistance(h) < GetDistance(ret)) {
						ret = h;
					}
					if (ret == h) {
						mp = h.petLevel_;
					}
				} else if (nerauteki == 3) {
					// Mode 3 stops at the first candidate that is not skipped. A type_ 3 human
					// targets the player's human itself, and others copy the player's current
					// target, but only while the player has one.
					if (type_ == 3) {
						if (myh.kougeki_target_ != null) {
							ret = myh;
						}
					} else {
						if (myh.kougeki_target_ != null) {
							ret = myh.kougeki_target_;
						}
					}
					break;
				} else if (nerauteki == 4) {
					if (h.kougeki_target_ == this) {
						if (ret == null || GetDistance(h) < GetDistance(ret)) {
							ret = h;
						}
					}
				} else if (nerauteki == 5) {
					int self_kougekiZokusei = -1;
					int target_jakutenZokusei = -1;
					int target_tate_kougekiZokusei = -1;
					if (buki_ != null) {
						self_kougekiZokusei = buki_.zokusei_;
					}
					// For a character of type_ 1 the built-in attribute replaces the weapon's
					// attribute. The target's shield attribute and weakness are likewise replaced
					// by its own values when it is type_ 1.
					if (GetCharacter().type_ == 1) {
						self_kougekiZokusei = GetKougekiZokusei();
					}
					if (h.tate_ != null) {
						target_tate_kougekiZokusei = h.tate_.zokusei_;
					}
					if (h.GetCharacter().type_ == 1) {
						target_jakutenZokusei = h.GetJakutenZokusei();
						target_tate_kougekiZokusei = h.GetKougekiZokusei();
					}
					if (apdat_.battle_.GetZokuseiAisyou(self_kougekiZokusei, target_jakutenZokusei, target_tate_kougekiZokusei) != 0) {
						continue;
					}
					if (ret == null || GetDistance(h) < GetDistance(ret)) {
						ret = h;
					}
				}
			}
			// Fallback when no rule chose anyone: a type_ 3 human picks a random candidate, others
			// take the nearest target within distance.
			if (ret == null) {
				if (type_ == 3) {
					if (targetList.Size() > 0) {
						ret = targetList.ElementAt(AppData.Random(targetList.Size()));
					}
				} else {
					ret = GetNearTarget(distance);
				}
			}
			if (ret != null) {
				trace_ = 106;
				SetTarget(ret, true, null);
				// SetTarget may refuse the target. In that case null is returned without changing
				// state.
				if (kougeki_target_ == null) {
					return null;
				}
				// A target with no target of its own is made to fight back against this human.
				if (kougeki_target_.kougeki_target_ == null) {
					trace_ = 107;
					kougeki_target_.SetTarget(this, true, null);
				}
				return ret;
			} else {
				if (kougeki_target_ == null) {
					ChangeState(0, false);
					return null;
				} else {
					ChangeState(20, false);
					return kougeki_target_;
				}
			}
		}

		/// <summary>
		/// Keeps the current target while it can still be attacked. Otherwise it drops the seize
		/// flag and switches to the nearest foe within attack distance, or changes to state 0 when
		/// there is none.
		/// </summary>
		void UpdateNearTarget() {
			if (kougeki_target_ == null || !kougeki_target_.IsAttackOK()) {
				kougeki_target_seize_ = false;
				Human near_target = GetNearTarget(GetKougekiDistance());
				if (near_target != null) {
					trace_ = 108;
					SetTarget(near_target, true, null);
					if (kougeki_target_.kougeki_target_ == null && kougeki_target_.IsKeisanTaisyou()) {
						trace_ = 109;
						kougeki_target_.SetTarget(this, true, null);
					}
				} else {
					ChangeState(0, false);
				}
			} else {
				ChangeState(20, false);
			}
		}

		/// <summary>
		/// Applies one hit and returns HP afterward. damage -1 means a guarded hit with no HP
		/// change. slip marks a hit that shows the slip number and skips the attribute check and
		/// the status rolls. Online, a hit is forwarded when senddata is set, and a client that is
		/// not the quest leader stops after the visuals and sounds. HP, state, heal-assist and
		/// death are left to the leader there.
		/// </summary>
		public int Damage(Human human, int damage, bool critical, bool knockback, int dir, int skillId, int effect_dir, bool slip = false, bool senddata = true) {
			SkillData skillData = null;
			if (skillId != -1) {
				skillData = apdat_.skillData_[skillId];
			}
			// Humans in either summon state take no damage at all.
			if (state_ == STATE_SYOUKAN || state_ == STATE_SYOUKAN_MODORU) {
				return GetHp();
			}
			bool server_request = true;

			if (network.NetController.GetInstance().IsOnlineQuestPlaying()) {
				if (senddata) {
					int attackq_id = -1;
					if (human != null) {
						attackq_id = human.questHumanId_;
					}
					network.NetController.GetInstance().PushDamageCommand(attackq_id, questHumanId_, damage, critical, knockback, dir, skillId, effect_dir, slip);
					if (!network.NetController.GetInstance().IsQuestLeader()) {
						server_request = false;
					}
				}
			}


			// First damage from the opposing side makes an idle human target its attacker. The
			// guard value -1 never triggers this because damage must be positive.
			// kougeki_shitekitta_ records the attacker only for plain attacks.
			if (IsKeisanTaisyou() && kougeki_target_ == null && human != null && damage > 0) {
				if (type_ == 3) {
					if (human.type_ != 3) {
						kougeki_shitekitta_ = human;
						if (skillId != -1) {
							kougeki_shitekitta_ = null;
						}
						trace_ = 110;
						SetTarget(human, true, skillData);
					}
				} else {
					if (human.type_ == 3) {
						kougeki_shitekitta_ = human;
						if (skillId != -1) {
							kougeki_shitekitta_ = null;
						}
						trace_ = 111;
						SetTarget(human, true, skillData);
					}
				}
			}
			if (damage == -1) {
				AddEffectGuard();
				apdat_.PlaySe(44);
				return GetHp();
			}
			int oldHp = GetHp();

			// Online, only the leader subtracts HP; it records the prior state first and flags
			// that the state must be sent.
			if (network.NetController.GetInstance().IsOnlineQuestPlaying()) {
				if (network.NetController.GetInstance().IsQuestLeader()) {
					RecordState();
					SubHp(damage);
					forceQuestHumanStateCommandBytes_ = true;
					bririlin.unity.util.Log.Info("###### Damage " + (skillData != null ? skillData.name_ : "通常") + " " + GetName() + " " + questHumanId_ + " " + damage);
				}
			} else {
				SubHp(damage);
			}
			// Each plain attack that lands on a counted human gives the attacker 1 SP.
			if (skillData == null && human != null && IsKeisanTaisyou()) {
				human.AddSp(1);
			}
			if (this == apdat_.GetMyHuman()) {
				// Save slot 67 totals damage taken by the player's human and slot 66 totals damage
				// dealt by it; both are clamped to int.MaxValue.
				apdat_.save_.ints[67] = AppData.ClampMax(apdat_.save_.ints[67] + damage, int.MaxValue);
			} else if (human != null && human == apdat_.GetMyHuman()) {
				apdat_.save_.ints[66] = AppData.ClampMax(apdat_.save_.ints[66] + damage, int.MaxValue);
			}
			if (human != null && skillData == null) {
				int[] heal_assi = human.GetBattleParamBonus(20);
				if (heal_assi != null) {
					SkillData heal_assist_skill = apdat_.skillData_[heal_assi[Human.BATTLE_PARAM_BONUS_SKILLID]];
					int baitai = heal_assist_skill.GetIryoku(human, true);
					// The attacker heals a percentage of the damage, with a floor of 3. Damage 40
					// at baitai 25 gives 10; damage 10 at baitai 5 gives 0, which becomes 3.
					int heal_value = damage * baitai / 100;
					if (heal_value < 1) {
						heal_value = 3;
					}
					if (server_request) {
						human.AddHp(heal_value);
					}
					apdat_.AddEffectBattleAnimation(human.map_.effect_, heal_assist_skill.sebEffect_, (int)human.x_, (int)(human.y_ + human.headOffY_ / 2), 100, 0, heal_assist_skill.alphaOp_, heal_assist_skill.alphaSrc_, heal_assist_skill.alphaDst_);
					apdat_.AddEffectPlusMinusNum(human.map_.effect_, human.headCenterX_, human.headTopY_, heal_value, 47);
				}
			}
			if (dir != -1) {
				dir_ = dir;
			}
			damageEffFrame_ = 3;
			// damageDir_ is the opposite of the facing, so dir_ 1 gives 3 and dir_ 2 gives 0.
			damageDir_ = (dir_ + 2) % 4;
			int ex = headTopY_ + 4 + (int)z_;
			int damageRand = 1;
			int tx = (int)x_;
			int ty = ex;
			// The popup offset advances on every hit and wraps at the length of DAMAGE_POS, so
			// consecutive hits use different offsets.
			_damagePosIndex++;
			_damagePosIndex %= DAMAGE_POS.Length;
			int sx = (int)x_ + DAMAGE_POS[_damagePosIndex][0] * damageRand;
			int sy = (int)(y_ + z_) + DAMAGE_POS[_damagePosIndex][1] * damageRand;
			bool damageIsPlayer = type_ != 3;
			bool damageGood = false;
			if (human != null && !slip) {
				int znum1 = human.GetKougekiZokusei();
				// A skill's own attribute overrides the attacker's when it is not -1; affinity 0
				// marks the hit as good for the number display.
				if (skillData != null && skillData.GetZokusei(human, true) != -1) {
					znum1 = skillData.GetZokusei(human, true);
				}
				int znum2 = this.GetJakutenZokusei();
				int znum3 = this.GetBougyoZokusei();
				int aisho = apdat_.battle_.GetZokuseiAisyou(znum1, znum2, znum3);
				if (aisho == 0) {
					damageGood = true;
				}
			}
			if (slip) {
				apdat_.AddEffectDamageSlip(map_.effect_, tx, ty - 10, damage, type_ == 3 ? STATE_KNOCK_BACK : SCR_RETURN_EXIT);
			} else {
				if (skillData != null && skillData.sebEffectPre_ != -1) {
				} else if (skillData != null && skillData.sebEffect_ != -1) {
					if (effect_dir == -1) {
						apdat_.AddEffectBattleAnimation(map_.effect_, skillData.sebEffect_, sx, sy, 100, 0, skillData.alphaOp_, skillData.alphaSrc_, skillData.alphaDst_);
					} else {
						// With an effect direction, the effect id is sebEffect_ offset by
						// effect_dir.
						apdat_.AddEffectBattleAnimation(map_.effect_, skillData.sebEffect_ + effect_dir, sx, sy, 100, 0, skillData.alphaOp_, skillData.alphaSrc_, skillData.alphaDst_);
					}
				} else if (critical) {
					apdat_.AddEffectBattleAnimation(map_.effect_, 55, tx, ty, SEIAKAKU_LEN);
				} else {
					apdat_.AddEffectBattleAnimation(map_.effect_, 10, tx, ty, SEIAKAKU_LEN);
				}
			}
			int[] damageEff = map_.GetDamageEffectData(this);
			if (slip) {
			} else if (damageEff == null) {
				int hassei = 6;
				if (skillData != null && skillData.type_ == 1) {
					hassei = 0;
				}
				if (critical) {
					apdat_.AddEffectDamageCritical(map_.effect_, tx, ty - 20, damage, damage, 43, id_, damageIsPlayer, damageGood, hassei);
				} else {
					apdat_.AddEffectDamage(map_.effect_, tx, ty - 10, damage, damage, type_ == 3 ? 42 : 41, id_, damageIsPlayer, damageGood, hassei);
				}
			} else {
				// When a damage number for this human is still on screen, it is replaced by one
				// showing the running total (previous value plus this hit) and switched to its
				// moving state.
				map_.RemoveDamageEffectData(this);
				if (critical) {
					damageEff = apdat_.AddEffectDamageCritical(map_.effect_, tx, ty - 20, damageEff[(int)EffectManager.NumberEffectIndex.P0_VALUE] + damage, damage, type_ == 3 ? 42 : 41, id_, damageIsPlayer, damageGood, 0);
					damageEff[(int)EffectManager.NumberEffectIndex.STATE] = (int)EffectManager.State.MOVE;
				} else {
					damageEff = apdat_.AddEffectDamage(map_.effect_, tx, ty - 10, damageEff[(int)EffectManager.NumberEffectIndex.P0_VALUE] + damage, damage, type_ == 3 ? 42 : 41, id_, damageIsPlayer, damageGood, 0);
					damageEff[(int)EffectManager.NumberEffectIndex.STATE] = (int)EffectManager.State.MOVE;
				}
			}
			// Each of these events runs once, on the first hit against a type_ 3 human whose
			// attribute affinity is 0 for event 57 or 1 for event 58.
			if (!apdat_.CheckAlreadyEvent(EventData.FLAG_57_SINSAKU) && human != null && type_ == 3 && damageGood) {
				apdat_.ExecEvent(EventData.FLAG_57_SINSAKU);
			}
			if (!apdat_.CheckAlreadyEvent(EventData.FLAG_58_SINSAKU) && human != null && type_ == 3) {
				int aisho = apdat_.battle_.GetZokuseiAisyou(human.GetKougekiZokusei(), GetJakutenZokusei(), GetBougyoZokusei());
				if (aisho == 1) {
					apdat_.ExecEvent(EventData.FLAG_58_SINSAKU);
				}
			}
			int newType = 25;
			// A human already at 0 HP and in state 24, knock-back or summon-return keeps that
			// state. Otherwise falling to 0 HP gives 24, a critical or knockback hit gives
			// knock-back, and any other hit gives 25. A living human using a skill keeps its
			// current state.
			if (oldHp <= 0 && (state_ == 24 || state_ == STATE_KNOCK_BACK || state_ == STATE_SYOUKAN_MODORU)) {
				newType = state_;
			} else {
				if (GetHp() <= 0) {
					newType = 24;
				} else if (critical || knockback) {
					newType = STATE_KNOCK_BACK;
				}
			}
			if (IsStateSkill() && GetHp() > 0) {
				newType = state_;
			}

			int oldStateType = state_;
			int seId = -1;
			if (newType == 25) {
				seId = 0;
			} else {
				// The sound for a non-25 result is overridden by 60 on a critical and by 59 when
				// HP is exactly 0.
				if (newType != oldStateType || GetHp() > 0) {
					seId = 24;
				}
				if (critical) {
					seId = 60;
				} else if (GetHp() == 0) {
					seId = 59;
				}
			}
			if (seId != -1) {
				apdat_.PlaySe(seId);
			}

			if (!server_request) {
				return GetHp();
			}

			if (state_ != newType) {
				ChangeState(newType, false);
			}
			if (GetHp() > 0) {
				if (skillData == null && human != null && IsKeisanTaisyou()) {
					if (type_ == 3 && !apdat_.CheckAlreadyEvent(91)) {
					} else {
						int num = 9;
						// Status rolls go through effect ids 31 to 39 starting at a random offset,
						// so with st 4 the order is 35…39, 31…34. Each roll uses the attacker's
						// value as a percent, halved against type_ 3, and the first success with
						// skill data is applied before the loop stops. On a boss map, a type_ 3
						// human with jyoutaiIjyouKaisuu_ of 4 or more gets no rolls.
						int st = AppData.Random(num);
						for (int i = 0; i < num; i++) {
							if (type_ == 3 && apdat_.battle_.IsBossMapData(map_.data_) && jyoutaiIjyouKaisuu_ >= 4) {
								break;
							}
							int d = 31 + (i + st) % num;
							int val = human.GetTokutyouKoukaValue(d);
							if (type_ == 3) {
								val /= 2;
							}
							if (AppData.Random(100) < val) {
								SkillData skillData1 = GetTokutyouSkillData(d);
								if (skillData1 != null) {
									apdat_.battle_.UseSkill(human, this, skillData1, 0);
									break;
								}
							}
						}
					}
				}
				if (type_ == 3) {
					bool hit = false;
					// Characters with flag 512 or 1024 drop rewards on every hit that leaves them
					// alive.
					if (GetCharacter().Check(512)) {
						MakeTakarabako(true, -1, 1);
						hit = true;
					} else if (GetCharacter().Check(1024)) {
						MakeTakarabako(true, 1, -1, true);
						hit = true;
					}
					if (IsKeisanTaisyou()) {
						kougekiSaretaKaisuu_++;
						// Once such a human has been hit 20 times while counted, it flees. Every
						// human targeting it loses its target.
						if (kougekiSaretaKaisuu_ >= 20 && hit) {
							apdat_.AddEffectBattleAnimation(map_.effect_, 9, (int)x_, (int)y_, 0);
							ChangeState(STATE_TEKI_NIGERU, false);
							apdat_.PlaySe(SCR_SCRIPT_BIND);
							string dispText = StringUtil.Replace(Language.LT("<co=255,0,0><0>に逃げられた…</co>"), GetName());
							apdat_.scene_.AddTextHistory(map_, dispText, this, -1, 0, -1, false, 2);
							for (int i = 0; i < apdat_.humans_.Size(); i++) {
								Human h = apdat_.humans_.ElementAt(i);
								if (h.kougeki_target_ == this) {
									trace_ = 112;
									h.SetTarget(null, true, null);
								}
							}
						}
					}
				}
			}

			if (oldHp > 0 && GetHp() <= 0) {
				// A substitute item revives the human with HP equal to the item skill's iryoku_
				// instead of killing it. Stock is used up only for the player's own human.
				if (HaveMigawari() && server_request) {
					ChangeState(0, false);
					AddHp(ItemData.GetMiagawariItemData().GetSkillData().iryoku_);
					apdat_.PlaySe(20);
					apdat_.battle_.UseSkill(this, this, ItemData.GetMiagawariItemData().GetSkillData(), 0, ItemData.GetMiagawariItemData());
					questHaveMigawari_ = false;
					if (this == apdat_.GetMyHuman()) {
						ItemData.GetMiagawariItemData().SubStock(1);
					}
				} else {
					KillHuman(oldStateType, newType);
				}
			}
			return GetHp();
		}

		/// <summary>
		/// Removes a dead human from combat: bonuses, scripts and every other human's target on it
		/// are cleared. Messages appear only when popup is set and save slot 10 is non-zero.
		/// Counters and drops apply only when the state actually changed.
		/// </summary>
		public void KillHuman(int oldState, int state, bool popup = true) {
			battleParamBonus_.RemoveAllElements();
			koukaTypeFlag_ = 0;
			ClearScript();
			for (int i = 0; i < apdat_.humans_.Size(); i++) {
				Human h = apdat_.humans_.ElementAt(i);
				if (h.kougeki_target_ == this) {
					h.kougeki_target_ = null;
					// Only visible, living attackers that are running a move script have that
					// script cleared.
					if (h.Visible() && h.GetHp() > 0 && h.IsMoveScript()) {
						h.ClearScript();
					}
				}
			}
			kougeki_target_ = null;
			string dispText = null;
			int txtType = 0;
			if (popup && apdat_.save_.ints[10] != 0) {
				if (type_ == 3) {
					dispText = StringUtil.Replace(Language.LT("<0>を倒した!!"), GetName());
				} else {
					dispText = StringUtil.Replace(Language.LT("<co=255,0,0><0>が倒れた…</co>"), GetName());
					txtType = 2;
				}
			}
			if (dispText != null) {
				apdat_.scene_.AddTextHistory(map_, dispText, this, -1, 0, -1, false, txtType);
			}

			if (oldState != state && type_ != 3) {
				apdat_.battle_.yararetaNum_++;
			}
			if (oldState != state && type_ == 3) {
				GetCharacter().taoshita_ = AppData.ClampMax(GetCharacter().taoshita_ + 1, int.MaxValue);
				apdat_.save_.ints[38] = AppData.ClampMax(apdat_.save_.ints[38] + 1, int.MaxValue);
				apdat_.battle_.killNum_++;
				// Each accepted request (jutaku_) updates its kill count for this enemy.
				for (int i = 0; i < apdat_.iraiData_.Length; i++) {
					if (apdat_.iraiData_[i] == null) {
						continue;
					}
					if (!apdat_.iraiData_[i].jutaku_) {
						continue;
					}
					apdat_.iraiData_[i].UpdateIraiEnemyKillNum(this);
				}
				MakeTakarabako();
			}
			// In a normal quest, defeating the boss also kills every other enemy, with no
			// messages.
			if (apdat_.battle_.data_.GetQuestGroupData().IsNormal() && this == apdat_.battle_.GetBossHuman()) {
				Vector<Human> enemies = apdat_.battle_.GetEnemyList(true);
				for (int i = 0; i < enemies.Size(); i++) {
					Human e = enemies.ElementAt(i);
					if (e == this) {
						continue;
					}
					e.SubHp(e.GetHp());
					int e_oldState = e.state_;
					e.ChangeState(24, false);
					// The boss is also in the enemy list, so it is skipped above; it is already
					// being handled by this call.
					e.KillHuman(e_oldState, e.state_, false);
				}
			}
		}

		/// <summary>
		/// Places item drops, coins and an experience reward at this human's position. Items are
		/// made for type_ 3 humans, or whenever takaranum is not -1. zidou_hirou puts each item and
		/// coin reward into state 1 right away. The sound plays only when an item or coin was
		/// placed.
		/// </summary>
		public void MakeTakarabako(bool exclude_exp = false, int takaranum = -1, int coinnum = -1, bool zidou_hirou = false) {
			int x = (int)x_;
			int y = (int)y_;
			bool made = false;
			bririlin.unity.util.Log.Info("###### " + GetName() + " " + (GetCharacter() == apdat_.battle_.data_.GetBoss()));
			if (type_ == 3 || takaranum != -1) {
				Vector<Reward> drops = apdat_.battle_.MakeTakarabako(this, x, y, false);
				for (int i = 0; i < drops.Size(); i++) {
					Reward r = drops.ElementAt(i);
					r.SetDisposeWait(160);
					map_.rewards_.AddElement(r);
					made = true;
					if (zidou_hirou) {
						r.ChangeState(1);
					}
				}
			}
			// Normally 0 or 1 coin, 1 to 4 when save slot 44 is 3, and exactly coinnum when it is
			// given.
			int coinNum = AppData.Random(2);
			if (apdat_.save_.ints[44] == 3) {
				coinNum = 1 + AppData.Random(4);
			}
			if (coinnum != -1) {
				coinNum = coinnum;
			}
			for (int i = 0; i < coinNum; i++) {
				// Coins 0 to 3 go to the four diagonal points 12 units away, in the order (+,+),
				// (−,+), (+,−), (−,−). A point off the lot or on an unwalkable chip falls back to
				// the centre.
				int x2 = x + 12 * (i % 2 == 0 ? 1 : -1);
				int y2 = y + 12 * (i < 2 ? 1 : -1);
				int[] has = map_.GetCellLocation(x2, y2);
				if (!map_.CheckLot(has[0], has[1])) {
					x2 = x;
					y2 = y;
				} else {
					MapChip mapChip = map_.mapchips_[has[1]][has[0]];
					if (!mapChip.IsWalk()) {
						x2 = x;
						y2 = y;
					}
				}
				int coinRate = 100 + AppData.Random2(SEIAKAKU_LEN);
				int dispCoinNum = apdat_.battle_.data_.dropMoney_ * coinRate / 100;
				if (apdat_.save_.ints[41] == 1) {
					int kouka = apdat_.uranaiData_[apdat_.save_.ints[41]].GetKoukaValue(
						apdat_.save_.ints[42], apdat_.save_.ints[43]);
					dispCoinNum += dispCoinNum * kouka / 100;
				}
				if (GetCharacter().Check(512)) {
					// Flagged 512 characters multiply the coin value by 10 plus half their pet
					// level, so pet level 6 gives ×13.
					dispCoinNum *= (10 + GetPetLevel() / 2);
				}
				Reward r = new Reward(0, x, y, x2, y2, dispCoinNum);
				r.SetDisposeWait(160);
				map_.rewards_.AddElement(r);
				made = true;
				if (zidou_hirou) {
					r.ChangeState(1);
				}
			}
			if (!exclude_exp) {
				int exp = apdat_.battle_.data_.dropExp_;
				// A boss gives triple experience; the fortune bonus applies to experience when
				// save slot 41 is 0 and to coins when it is 1.
				if (GetCharacter() == apdat_.battle_.data_.GetBoss()) {
					exp *= 3;
				}
				if (apdat_.save_.ints[41] == 0) {
					int kouka = apdat_.uranaiData_[apdat_.save_.ints[41]].GetKoukaValue(
						apdat_.save_.ints[42], apdat_.save_.ints[43]);
					exp += exp * kouka / 100;
				}

				{
					// The experience reward starts in state 2 and is added to both the battle's
					// list and the map's list.
					Reward r = new Reward(2, x, y + 4, exp);
					r.ChangeState(2);
					apdat_.battle_.rewards_.AddElement(r);
					map_.rewards_.AddElement(r);
				}
			}
			if (made) {
				apdat_.PlaySe(66);
			}
		}

		/// <summary>
		/// Starts a skill unless the human cannot attack or is knocked back, finding a target first
		/// if it has none. Type 0 skills enter the magic state and type 1 the technique state. Any
		/// other type only sets useSkill_ and clears the script.
		/// </summary>
		public void UseSkill(SkillData skill) {
			if (!IsAttackOK() || state_ == STATE_KNOCK_BACK) {
				return;
			}
			if (kougeki_target_ == null) {
				UpdateNearTarget();
			}
			ClearScript();
			useSkill_ = skill;
			if (skill.type_ == 0) {
				ChangeState(STATE_MAHOU, false);
				apdat_.PlaySe(63);
			}
			if (skill.type_ == 1) {
				ChangeState(STATE_WAZA, false);
				if (GetCharacter().type_ == 1) {
					apdat_.AddEffectBattleAnimation(effects_, 12, 0, headOffY_ / 2, 0);
				}
				apdat_.PlaySe(6);
			}
		}

		/// <summary>
		/// Per-frame battle upkeep: the HP and SP effect timers count down to 0, then the battle
		/// parameters and bonuses are updated. It always returns true.
		/// </summary>
		public bool Update4Battle() {
			if (hpEffFrame_ > 0) {
				hpEffFrame_--;
			}
			if (spEffFrame_ > 0) {
				spEffFrame_--;
			}
			UpdateBattleParameter();
			UpdateParamBonus();
			return true;
		}
	}
}
