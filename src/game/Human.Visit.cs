/*
 * Drives a Human's visits and the timed skill effects on it. SetQueue picks a target cell, visit
 * position and facing, stores them in the queue_ fields, and then either arrives at once through
 * ArriveQueue or scripts a walk ending in a queue command. ClearQueue resets those fields to -1,
 * and ArriveQueue reads them, so they must be filled first. ArriveExit moves players and pets to a
 * random town map and removes others. The battleParamBonus_ list of timed effects is scaled into
 * parameters by GetParamBattle and counted down by UpdateParamBonus.
 */
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using java.util;
using surface;
using System.Linq;
using network;

/// <summary>
/// 人間
/// </summary>

namespace game {
	public partial class Human {
		
		////////////////////////////////////
		// メソッド
		
		/**
		 * キューをセットする
		 */
		public void SetQueue(int type, int modelId, int xi, int yi, int offset, int waitTime) {
			// A caller's zero wait becomes -1 before any queue command is built. The type 2 path
			// with a successful move ignores waitTime and passes 0.
			if (waitTime == 0) {
				waitTime = -1;
			}
			
			ClearQueue();
			
			// csLoc is the cell the human stands on now. It decides below whether a walk is
			// needed, and it is the cell handed to AddCommandQueue.
			int[] csLoc = map_.GetCellLocation((int) x_, (int) y_);
			int[][][] nodes = null;
			
			// The map-wide indoor priority is taken from bit 2 of this human's flag_, so it
			// reflects whichever human called SetQueue last.
			map_.c3PriorityIndoor_ = BitUtil.Check(flag_, 1 << 2);
			
			MapChip mc1 = map_.mapchips_[yi][xi];
			data.ChipModel cm1 = mc1.GetModel();
			
			int visitPos = 0;
			// For types 0 and 4, the target moves from the chip to one of its visit positions.
			// Without a model, visitPos stays 0.
			if (type == 0 || type == 4) { // 建物へ入る
				// 訪問ポジションを取得する
				if (cm1 != null) {
					visitPos = AppData.Random(cm1.usePos_[mc1.GetFrame()].Length);
				}
				// GetVisitPos yields pixel coordinates, which are turned back into a cell, so xi
				// and yi now name the visit cell.
				int[] ps2 = map_.mapchips_[yi][xi].GetVisitPos(visitPos);
				int[] p2 = map_.GetCellLocation(ps2[0], ps2[1]);
				xi = p2[0];
				yi = p2[1];
			}
			
			// Type 4 replaces the random choice with the usePos_ entry nearest the human. Each
			// offset is added to the building's base chip draw position, and squared distances are
			// compared; on a tie the earlier index is kept. Example: human at (10,0) with
			// candidates at (12,0) and (0,0) gives d1=4 and d2=100, so index 0 stays.
			if (type == 4 && cm1 != null && mc1.GetBuilding() != null) {
				 // 集約
				int finalPos = -1;
				MapChip mbc = mc1.GetBuilding().GetMapChip();
				for (int i = 0; i < cm1.usePos_[mc1.GetFrame()].Length; i++) {
					if (finalPos == -1) {
						finalPos = i;
					} else {
						int[] cp1 = cm1.usePos_[mc1.GetFrame()][finalPos];
						int[] cp2 = cm1.usePos_[mc1.GetFrame()][i];
						int cpx1 = mbc.drawX_ + cp1[0];
						int cpy1 = mbc.drawY_ + cp1[1];
						int cpx2 = mbc.drawX_ + cp2[0];
						int cpy2 = mbc.drawY_ + cp2[1];
						float d1 = (cpx1 - x_) * (cpx1 - x_) + (cpy1 - y_) * (cpy1 - y_);
						float d2 = (cpx2 - x_) * (cpx2 - x_) + (cpy2 - y_) * (cpy2 - y_);
						if (d2 < d1) {
							finalPos = i;
						}
					}
				}
				if (finalPos != -1) {
					visitPos = finalPos;
					int[] ps2 = map_.mapchips_[yi][xi].GetVisitPos(visitPos);
					int[] p2 = map_.GetCellLocation(ps2[0], ps2[1]);
					xi = p2[0];
					yi = p2[1];
				}
			}

			// 方向
			queueDirection_ = 0;
			// Default facing is opposite the chip frame; for example, frame 1 gives (1+2)%4 = 3.
			if (cm1 != null && cm1.Check(8)) {
				queueDirection_ = (mc1.GetFrame() + 2) % 4;
			} else {
				queueDirection_ = (mc1.GetFrame() + 2) % 4;
			}
			
			if (type == 0) { // 建物へ入る
				// For building entry on a model with flag 8, facing is the third element of the
				// chosen usePos_ entry, turned by two.
				if (cm1 != null && cm1.Check(8)) {
					queueDirection_ = (cm1.usePos_[mc1.GetFrame()][visitPos][2] + 2) % 4;
				} else {
					queueDirection_ = (mc1.GetFrame() + 2) % 4;
				}
			}
			
			if (type == 3) { // ランダム
				queueDirection_ = AppData.Random(4);
			}
			
			queueType_ = type;
			queueModelId_ = modelId;
			queueXi_ = xi;
			queueYi_ = yi;
			// A queueIndex_ of -1 means not yet in line. It becomes 0 only on the
			// immediate-arrival path below.
			queueIndex_ = -1;
			queueVisitPos_ = visitPos;
			
			// Arrival is immediate only when the human already stands on the target cell, nobody
			// is queued there (GetLastQueueIndex below 0), and the type is not building entry.
			// Type 0 always scripts a walk, even from the target cell.
			if (csLoc[0] == xi && csLoc[1] == yi && GetLastQueueIndex(map_, xi, yi, type, visitPos) < 0 && type != 0) {
				// 他のチップへの移動を伴わないキュー設定
				
				ClearScript();
				
				// ArriveQueue reads the queue fields stored just above, so they must be assigned
				// before this call.
				queueIndex_ = 0;
				ChangeState(0, false);
				
				ArriveQueue();
				
			// 他のチップへの移動を伴うキュー設定
			} else {
				// Types 4 and 3 walk to the target chip's centre, type 0 walks to the chosen visit
				// position, and the remaining types use GetVisitPos(-1). Each then queues with the
				// starting cell csLoc and waitTime.
				if (type == 4) { // 集約
					AddCommandState(0); // 歩く
					
					AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCenter(), 0, offset);
					
					AddCommandQueue(csLoc, waitTime);
					
				} else if (type == 3) {
					AddCommandState(0); // 歩く
					
					AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCenter(), 0, offset);
					
					AddCommandQueue(csLoc, waitTime);
					
				} else if (type == 0) { // 建物
					AddCommandState(0); // 歩く
					
					AddCommandMoveRoute(map_.mapchips_[yi][xi].GetVisitPos(queueVisitPos_), 0, offset);

					AddCommandQueue(csLoc, waitTime);
					
				} else if (type == 2) { // 出入口
					// The exit type starts moving directly. A null result means no move began, so
					// a queue command at the current pixel position with -1 is added instead of
					// walking.
					int[] r = MoveStart(mc1.GetCenter()[0], mc1.GetCenter()[1], 0, false, 0);
					if (r == null) {
						AddCommandQueue(new int[] { (int) x_, (int) y_ }, -1);
					} else {
						ChangeState(0, false); // 歩く
						AddCommandQueue(mc1.GetCenter(), 0);
					}
					
				} else {
					AddCommandState(0); // 歩く
					
					AddCommandMoveRoute(map_.mapchips_[yi][xi].GetVisitPos(-1), 0, offset);
					
					AddCommandQueue(csLoc, waitTime);
				}
			}
		}
		
		/**
		 * 訪問を解除する
		 */
		public void ClearVisit() {
			// Clearing is mutual. The partner's target_ is nulled before its ClearVisit runs, so
			// that nested call finds no target and does not come back to this human.
			if (target_ != null) {
				target_.target_ = null;
				target_.ClearVisit();
				target_.ClearQueue();
				target_.ClearScript();
				target_ = null;
			}
			
			if (visit_ != null) {
				// This undoes the AddElement that ArriveQueue performs on building arrival.
				visit_.humans_.RemoveElement(this);
			}
			
			visit_ = null;
			visitTime_ = 0;
			visitWait_ = 0;
		}
		
		/**
		 * キューをクリアする
		 */
		public void ClearQueue() {
			queueType_ = -1;
			queueModelId_ = -1;
			queueXi_ = -1;
			queueYi_ = -1;
			queueDirection_ = -1;
			queueIndex_ = -1;
			queueVisitPos_ = -1;
		}
		
		/**
		 * キューをクリアして退出する
		 */
		public void ReturnQueue(bool timeout) {
			// type_ is read before the clears, and only type 1 humans then leave through
			// ReturnExit.
			bool exit = type_ == 1;
			
			ClearScript();
			ClearQueue();
			ClearVisit();
			ChangeState(0, false);
			
			if (exit) {
				ReturnExit();
			}
		}
		
		/**
		 * キュー終了時の処理をする
		 */
		private bool ArriveQueue() {
			// queueXi_ and queueYi_ must name a valid cell, so this needs SetQueue to have filled
			// them.
			MapChip mc = map_.mapchips_[queueYi_][queueXi_];
			Building building = null;
			data.ChipModel cm = null;
			if (queueModelId_ >= 0) {
				cm = apdat_.chipModels_[queueModelId_];
			}
			building = mc.GetBuilding();
			// A chip that belongs to a building is swapped for the building's base chip, so the
			// frame checks below use the building's orientation.
			if (building != null) {
				mc = map_.mapchips_[building.yi_][building.xi_];
			}
			
			int[] cen = map_.GetCellCenter(queueXi_, queueYi_);
			
			// Facing is set for every type except 4. It uses the stored visit position's usePos_
			// direction, else the model's fixed dir_, else the building frame.
			if (cm != null && queueType_ != 4) {
				if (queueVisitPos_ != -1) {
					// An out-of-range frame or visit position is logged with the model name,
					// frame, position, id, name and map index, and the human leaves through
					// ReturnExit instead of rotating.
					if (mc.GetFrame() >= cm.usePos_.Length || queueVisitPos_ >= cm.usePos_[mc.GetFrame()].Length) {
						Log.Info(mc.GetModel().name_ + " " + mc.GetFrame() + " " + queueVisitPos_ + " " + id_ + " " + GetName() + " " + apdat_.scene_.GetMapList().IndexOf(map_), null);
						ReturnExit();
					} else {
						AddCommandRotate(cm.usePos_[mc.GetFrame()][queueVisitPos_][2]);
					}
				} else if (cm.dir_ != -1) {
					AddCommandRotate(cm.dir_);
				} else if (building != null) {
					AddCommandRotate(mc.GetFrame());
				}
			}

			if (queueType_ == 2) { // 出入り口
				ArriveExit();
			} else if (queueType_ == 0) { // 建物
				if (visit_ != null) {
					// A building under construction sends the human walking into Action, and the
					// human leaves if Action fails. In every other case the human joins
					// visit_.humans_ and gets a state that depends on its type and the model type.
					if (visit_.IsConstructing()) {
						AddCommandState(0); // 歩く
						
						bool f = Action();
						if (!f) {
							ReturnExit();
						}
					} else if ((type_ == 0 && visit_.GetModel().type_ == 16)
							|| (type_ == 2 && visit_.GetModel().type_ == SCR_RETURN_EXIT)) {
						 // 入るモーション
						visit_.humans_.AddElement(this);
						AddCommandState(11); // 建物に入る
					} else if (type_ != 2 && visit_.GetModel() != null && visit_.GetModel().type_ == 4) {
						 // かじる動作
						visit_.humans_.AddElement(this);
						AddCommandState(9); // かじる動作
					} else { // 普通に立ち止まる
						visit_.humans_.AddElement(this);
						
						if (visit_.GetModel().id_ == 25) { // ゴミ箱
							// Moves the human 18 pixels up before it stands still.
							AddCommandMove((int) x_, (int) y_ - 18, 0);
						}
						
						AddCommandState(2); // 立ち止まる
					}
				}
				
			// 寄り道
			} else if (queueType_ == 3) {
				// A type 1 human on a map with data flag 2 gets state 5, then waits 20 times (10
				// plus a random value bounded by STATE_TEKI_NIGERU), then walks.
				if (type_ == 1 && map_.data_.Check(2)) {
					// 追い払う
					AddCommandState(5); // 追い払う
					AddCommandWait(20 * (10 + AppData.Random(STATE_TEKI_NIGERU)), false); // 逃げている
					AddCommandState(0); // 歩く
				} else {
					bool last = false;
					
					// With last fixed at false, this is entered when searchCount_ exceeds
					// searchLimit_ or on a random draw of 0 out of 2. State 6 needs a lot cell
					// whose under-stack top model has flag 4 and an id other than 2.
					if (searchCount_ > searchLimit_ || (!last && AppData.Random(2) == 0)) {
						if (map_.CheckLot(mc.xi_, mc.yi_)) {
							data.ChipModel cmm = mc.GetUnderStackTopModel();
							if (cmm.Check(4) && cmm.id_ != 2) {
								AddCommandState(6);
								// Returning here keeps state 4 from being added as well.
								return true;
							}
						}
					}
					 // 立ち止まる
					AddCommandState(4);
				}
			} else if (queueType_ == 4) { // 集約
				// Only with save int 10 set: rnd values 0 and 1 choose balloon 8 or 16 for 100,
				// and any other value shows none.
				if (type_ == 1 && (int) apdat_.save_.ints[10] != 0) {
					// フキダシ
					int rnd = AppData.Random(10);
					int date = -1;
					if (rnd == 0) {
						date = 8;
					} else if (rnd == 1) {
						date = 16;
					}
					if (date != -1) {
						SetFukidashi(date, 100);
					}
				}
				
				if (type_ == 1) { // モブ
					flag_ = BitUtil.On(flag_, FLAG_NYUUJYOU); // 乳飲みフラグを立てる
				}
			}

			// Every path returns true, so a ReturnExit inside this method cannot be seen from the
			// result.
			return true;
		}

		/**
		 * 出口キュー終了時の処理をする
		 */
		private void ArriveExit() {
			ClearScript();
			
			// Players and pets with a home map take a random enabled town map as both home and
			// current map, then get state 1, two waits of 100, and walking. Everyone else is
			// removed from the app data.
			if ((type_ == 0 || type_ == 2) && mapHome_ != null) {
				// プレイヤー、ペットはマップを移動する
				Vector<Map> homeMaps = apdat_.scene_.GetEnableTownMapList();
				Map ne_home = homeMaps.ElementAt(AppData.Random(homeMaps.Size()));
				SetMapHome(ne_home);
				map_ = ne_home;
				ChangeState(1, false);
				AddCommandWait(100);
				AddCommandWait(100);
				AddCommandState(0);
			} else {
				ChangeState(1, false);
				apdat_.RemoveHuman(this);
			}
		}
		
		/**
		 * 移動速度
		 */
		public float GetMoveSpeed() {
			data.Character character = GetCharacter();
			float speed = character.moveSpeed_;
			
			// Only the first matching rule applies, in this order: dismissal ×2, dash ×5, aura ×2,
			// then the map rules. Example: a moveSpeed_ of 1.5 with FLAG_DASH gives 7.5.
			if (BitUtil.Check(flag_, FLAG_DISMISSAL)) {
				speed *= 2.0f;
			} else if (BitUtil.Check(flag_, FLAG_DASH)) {
				speed *= 5.0f;
			} else if (BitUtil.Check(flag_, FLAG_AURA)) {
				speed *= 2.0f;
			} else if (map_ != null && map_.data_.Check(2) && type_ == 1) { // 他娘のマップ
				speed /= 2.0f;
			} else if (map_ != null && !map_.data_.Check(4)) { // 町
				// On maps without flag 4, state 0 gives ×4. Maps with flag 8 restart from the base
				// speed at ×4, or ×5 if this human, or the owner of the player's pet, has job 1.
				// Other states give ×2.
				if (state_ == 0) {
					speed *= 4.0f; // 地面の時は4倍
					
					if (map_.data_.Check(8)) {
						speed = character.moveSpeed_ * 4.0f;
						if (data.JobData.IsJob(1, GetJobData(), GetJobSubData())) { // 自分が山師だったら
							speed = character.moveSpeed_ * 5.0f;
						} else if (owner_ == apdat_.GetMyHuman() && data.JobData.IsJob(1, apdat_.GetMyHuman().GetJobData(), apdat_.GetMyHuman().GetJobSubData())) { // ペットのマスターが山師だったら
							speed = character.moveSpeed_ * 5.0f;
						}
					}
				} else {
					speed *= 2.0f; // それ以外の時は2倍
				}

			} else if (map_ != null && map_.data_.Check(4)) {
				// 地面でない
				
				MapChip mapChip = GetMapChip();
				// With no lot chip underfoot, visit, queue and script are cleared, the human is
				// put at the centre of a random gate, and the unscaled speed is returned.
				if (mapChip == null) { // 建物外周にぶち当たるような形で移動した場合
				
					// ゲートへ戻す
					int[] cell_location = map_.GetCellLocation(x_, y_);
					ClearVisit();
					ClearQueue();
					ClearScript();
					int[] xy2 = map_.GetRandomGate();
					int[] p2 = map_.GetCellCenter(xy2[0], xy2[1]);
					x_ = p2[0];
					y_ = p2[1];
					ChangeState(0, false);
				} else if (mapChip.GetBuilding() == null && mapChip.GetUnderStackTopModel().id_ != 2) {
					speed /= 4.0f;
				}
			}
			
			return speed;
		}
		
		/**
		 * ふきだしをセットする
		 */
		public void SetFukidashi(int id, int time) {
			fukidashiNo_ = id;
			fukidashiTimeMax_ = time;
			// Resetting the elapsed time restarts the balloon even if one is already showing.
			fukidashiTime_ = 0;
		}
		
		/**
		 * 建物の収入を取得する（無人稼動）
		 */
		public int GetCharge(Building building) {
			if (building == null) {
				return 0;
			}
			
			// A struct building found at the same base cell replaces the given one for the
			// earnings lookup.
			Building b = map_.GetStructBuilding(building.xi_, building.yi_);
			if (b != null) {
				building = b;
			}
			
			int charge = 0;
			
			charge = building.GetTotalEarnings();
			
			return charge;
		}
		
		/**
		 * 対価を支払わせる（無人稼動）
		 */
		public int PayMoney(int money) {
			// Adds the amount to the ranking record and returns it unchanged.
			data.ZissekiRankData.AddMoney(money, true);
			return money;
		}
		
		/**
		 * 訪問したキューのインデックスを取得する
		 * @param	map
		 * @param	xi
		 * @param	yi
		 * @param	type
		 * @param	visitPos 建物内の位置番号
		 * @return	キューのインデックス
		 */
		public int GetLastQueueIndex(Map map, int xi, int yi, int type, int visitPos) {
			// SetQueue treats a negative result as nobody queued at that cell for that type and
			// position.
			int result = apdat_.GetLastQueueIndex(map, xi, yi, type, this, visitPos);
			return result;
		}
		
		/**
		 * キャラクターを出現させる
		 */
		public bool Appear(int txi, int tyi) {
			// Clears bit 3 of flag_ before placing the human at the chip centre.
			flag_ = BitUtil.Off(flag_, 1 << 3);
			
			ChangeState(0, false);
			
			MapChip mapChip = map_.mapchips_[tyi][txi];
			int xi = mapChip.xi_;
			int yi = mapChip.yi_;
			int[] cen = map_.GetCellCenter(xi, yi);
			x_ = cen[0];
			y_ = cen[1];
			// Last column faces 3 and last row faces 0, with the row winning when both apply.
			// These only matter during Action, because dir_ is then replaced by the chip frame.
			if (xi == map_.mapchips_[0].Length - 1) {
				dir_ = 3;
			}
			if (yi == map_.mapchips_.Length - 1) {
				dir_ = 0;
			}
			
			Action();
			
			dir_ = mapChip.GetFrame();
			
			return true;
		}
		
		/**
		 * キャラクターを出現させる
		 */
		public bool AppearDirect(int x, int y) {
			int xi = 0;
			int yi = 0;
			
			flag_ = BitUtil.Off(flag_, 1 << 3);
			
			int[] cell_xy = map_.GetCellLocation(x, y);
			// An off-lot point falls back to the lot cell whose chip draw position is nearest the
			// origin (smallest drawX²+drawY², first in row-major order on ties). If the map has no
			// lot cell at all, xi and yi stay -1.
			if (map_.CheckLot(cell_xy[0], cell_xy[1])) {
				xi = cell_xy[0];
				yi = cell_xy[1];
				
			// 地面以外
			} else {
				int maxCxi = -1;
				int maxCyi = -1;
				for (int i = 0; i < map_.mapchips_.Length; i++) {
					for (int j = 0; j < map_.mapchips_[i].Length; j++) {
						if (!map_.CheckLot(j, i)) {
							continue;
						}
						if (maxCxi == -1) {
							maxCxi = j;
							maxCyi = i;
						} else {
							MapChip comp = map_.mapchips_[i][j];
							MapChip store = map_.mapchips_[maxCyi][maxCxi];
							int cl = comp.drawX_ * comp.drawX_ + comp.drawY_ * comp.drawY_;
							int stl = store.drawX_ * store.drawX_ + store.drawY_ * store.drawY_;
							if (cl < stl) {
								maxCxi = j;
								maxCyi = i;
							}
						}
					}
				}
				xi = maxCxi;
				yi = maxCyi;
			}
			
			ChangeState(0, false);
			int[] cen = map_.GetCellCenter(xi, yi);
			x_ = cen[0];
			y_ = cen[1];
			
			// Same edge facing as Appear, but dir_ keeps this value after Action. The method
			// returns true whatever Action reports.
			if (xi == map_.mapchips_[0].Length - 1) {
				dir_ = 3;
			}
			if (yi == map_.mapchips_.Length - 1) {
				dir_ = 0;
			}
			
			bool result = Action();
			
			return true;
		}

		/**
		 * 移動範囲内でホームでない場所を返す
		 */
		private MapChip GetRandomChip(int[][][] nodes) {
			int range = GetWalkRange();
			// The radius is 10 while searchCount_ is positive and 20 otherwise; type 1 on a flag-2
			// map uses 3.
			if (searchCount_ > 0) { // 足で探している途中は範囲を大きくする
				range = 10;
			} else {
				range = 20;
			}
			if (type_ == 1 && map_.data_.Check(2)) { // 他娘のマップ
				range = 3;
			}
			
			MapChip resultChip = GetRandomChip(range, nodes);
			
			return resultChip;
		}
		
		/**
		 * 指定した範囲で、行き先のまだ決まっていない場所をランダムで返す
		 */
		private MapChip GetRandomChip(int range, int[][][] nodes) {
			int[] csLoc = null;
			csLoc = map_.GetCellLocation((int) x_, (int) y_);
			int[] around = apdat_.GetAroundRect(map_, csLoc[0], csLoc[1], range);
			// around holds inclusive [left, top, right, bottom] bounds, clamped to the searchable
			// lot area.
			around[0] = AppData.ClampMin(around[0], map_.lotLeft_);
			around[1] = AppData.ClampMin(around[1], map_.lotTop_);
			around[2] = AppData.ClampMax(around[2], map_.data_.xSearchLot_);
			around[3] = AppData.ClampMax(around[3], map_.data_.ySearchLot_);

			int aroundWidth = (around[2] - around[0] + 1);
			int aroundHeight = (around[3] - around[1] + 1);
			// The scan starts at a random offset and runs forward or backward on each axis,
			// wrapping modulo the size, so each cell is tried once. Example: width 5, randomMx 3
			// and revMx -1 visit offsets 3, 2, 1, 0, 4.
			int randomMx = AppData.Random(aroundWidth);
			int randomMy = AppData.Random(aroundHeight);
			int revMx = AppData.Random(2) == 0 ? 1 : -1;
			int revMy = AppData.Random(2) == 0 ? 1 : -1;

			for (int i = 0; i < aroundHeight; i ++) {
				int bMy = around[1] + (randomMy + i * revMy + aroundHeight) % aroundHeight;
				for (int j = 0; j < aroundWidth; j ++) {
					int bMx = around[0] + (randomMx + j * revMx + aroundWidth) % aroundWidth;

					if (!map_.CheckSearchLot(bMx, bMy)) {
						continue;
					}
					
					// Type 1 skips any cell in its current row or column.
					if (type_ == 1 && (bMx == csLoc[0] || bMy == csLoc[1])) {
						continue;
					}
					
					// 未走査のマスでなければならない
					if (nodes[bMy][bMx][0] == int.MaxValue) {
						continue;
					}

					MapChip mapChip = map_.mapchips_[bMy][bMx];
					
					// 茂みを除外する
					data.ChipModel cm = mapChip.GetModel();
					if (cm != null && cm.type_ == 0) {
						continue;
					}

					// 草刈りを除外
					if (cm != null && cm.type_ == 9) {
						continue;
					}
					
					// 建設中の建物を除外する
					if (mapChip.GetBuilding() != null && mapChip.GetBuilding().IsConstructing()) {
						continue;
					}
					
					if (cm != null && cm.Check(1 << 15)) { // 停止制限
						continue;
					}
					
					data.ChipModel underModel = mapChip.GetUnderStackTopModel();
					// The first cell whose under-stack top has flag 4 is returned. null means no
					// cell in range passed every filter.
					if (underModel != null && underModel.Check(4)) {
						return mapChip;
					}
				}
			}
			return null;
		}
		
		/**
		 * 顔上半身修正版
		 */
		public void DrawHumanBustUp(Graphics g, int x, int y, int dir) {
			data.Character character = GetCharacter();
			
			int useMapChipBgType = 8 + dir;
			int opt3 = 0;
			
			// Drawing is clipped to rows above y across the full game width. PushImageClip and
			// PopImageClip must stay paired.
			g.PushImageClip(0, 0, GameView.GetInstance().GetGameWidth(), y);

			data.EquipData bukiData = GetEquipDataBuki();
			data.EquipData tateData = GetEquipDataTate();
			
			// The figure is drawn 7 plus the character height below y. DrawHumanHead uses 12, so
			// less of the body shows above the clip.
			apdat_.DrawCharacter(g, characterIndex_, x, y + 7 + GetCharacter().height_ + opt3, useMapChipBgType
						, 0, 0, body_, head_, hair_, boushi_, shippo_, bukiData, tateData, -1, 100, true, null, null);
			
			g.PopImageClip();
		}
		
		/**
		 * 顔修正版
		 */
		public void DrawHumanHead(Graphics g, int x, int y, int dir) {
			int useMapChipBgType = 8 + dir;
			
			g.PushImageClip(0, 0, GameView.GetInstance().GetGameWidth(), y);
			
			data.EquipData bukiData = GetEquipDataBuki();
			data.EquipData tateData = GetEquipDataTate();

			apdat_.DrawCharacter(g, characterIndex_, x, y + 12 + GetCharacter().height_, useMapChipBgType
							, 0, 0, body_, head_, hair_, boushi_, shippo_, bukiData, tateData, -1, 100, true, null, null);
			
			g.PopImageClip();
		}
		
		/**
		 * キャラクターデータの取得
		 */
		public data.Character GetCharacter() {
			// -1 means no character and yields null.
			if (characterIndex_ == -1) {
				return null;
			}
			
			return apdat_.characters_[characterIndex_];
		}
		
		/**
		 * 名前取得
		 */
		public string GetName() {
			// A linked friend's name takes precedence over name_.
			if (friend_ != null) {
				return friend_.name_;
			}
			
			return name_;
		}
		
		/**
		 * 移動範囲
		 */
		public int GetWalkRange() {
			return 99;
		}
		
		/**
		 * マップチップの取得
		 */
		public MapChip GetMapChip() {
			int[] cell_location = map_.GetCellLocation(x_, y_);
			// Returns null off the lot, and GetMoveSpeed uses that null to send the human back to
			// a gate.
			if (map_.CheckLot(cell_location[0], cell_location[1])) {
				return map_.mapchips_[cell_location[1]][cell_location[0]];
			}
			return null;
		}
		
		/**
		 * セルロケーションを取得する
		 */
		public int[] GetCellLocation() {
			return map_.GetCellLocation(x_, y_);
		}

		/**
		 * 戦闘で使うパラメータ
		 * @param	p
		 * @return
		 */
		public int GetParamBattle(int p) {
			// kezuri is a percentage starting at 100. Each matching effect multiplies it with
			// integer division, in list order. Example: a type 6 skill with power 20 for p 2 gives
			// 120; adding type 10 gives 120*75/100 = 90.
			int kezuri = 100; // 補正率(%)
			
			// スキルによる効果
			for (int i = 0; i < battleParamBonus_.Size(); i++) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData sd = apdat_.skillData_[paramBonus[0]];
				Human from = null; // 与えた人物
				
				if (sd.CheckKoukaType(from, 0)) {
				}
				if (sd.CheckKoukaType(from, 1)) {
				}
				if (sd.CheckKoukaType(from, 2)) {
				}
				if (sd.CheckKoukaType(from, 3)) {
				}
				if (sd.CheckKoukaType(from, 4)) {
				}
				if (sd.CheckKoukaType(from, 5)) {
				}
				if (sd.CheckKoukaType(from, 6) && p == 2) {
					kezuri = (kezuri * (100 + sd.GetIryoku(from, true))) / 100;
				}
				if (sd.CheckKoukaType(from, 7) && p == 3) {
					kezuri = (kezuri * (100 + sd.GetIryoku(from, true))) / 100;
				}
				if (sd.CheckKoukaType(from, 8) && p == 4) {
					kezuri = (kezuri * (100 + sd.GetIryoku(from, true))) / 100;
				}
				if (sd.CheckKoukaType(from, 9) && p == 5) {
					kezuri = (kezuri * (100 + sd.GetIryoku(from, true))) / 100;
				}
				if (sd.CheckKoukaType(from, 10)) { // おびえ
					if (p == 2 || p == 5) {
						kezuri = (kezuri * 75) / 100;
					}
				}
				if (sd.CheckKoukaType(from, 11)) { // やる気ダウン
				}
				if (sd.CheckKoukaType(from, 12)) { // 昇天
				}
				if (sd.CheckKoukaType(from, 13)) { // 凍結
				}
				if (sd.CheckKoukaType(from, 14)) { // 麻痺
				}
				if (sd.CheckKoukaType(from, 15)) { // 毒
				}
				if (sd.CheckKoukaType(from, 16) && p == 5) { // 暗闇
					kezuri = (kezuri * SEIAKAKU_LEN) / 100;
				}
				if (sd.CheckKoukaType(from, 17)) { // 怒り
					if (p == 2 || p == 5) {
						kezuri = (kezuri * 125) / 100;
					}
					if (p == 3 || p == 4) {
						kezuri = (kezuri * 75) / 100;
					}
				}
				if (sd.CheckKoukaType(from, 18) && p == 2) { // やけど
					kezuri = (kezuri * 75) / 100;
				}
			}
			
			// 自分がペットである場合，自分の飼い主の効果があれば
			if (p == 2 || p == 3 || p == 4 || p == 5) {
				// A pet whose owner is alive and carries a STATE_SYOUKAN bonus is also scaled by
				// that skill's power.
				if (type_ == 2 && owner_ != null
						&& owner_.GetHp() > 0 && owner_.GetBattleParamBonus(STATE_SYOUKAN) != null) {
					int[] paramBonus = owner_.GetBattleParamBonus(STATE_SYOUKAN);
					data.SkillData sd = apdat_.skillData_[paramBonus[0]];
					Human from = null; // 与えた人物
					kezuri = (kezuri * (100 + sd.GetIryoku(from, true))) / 100;
				}
			}
			
			// The result is clamped to between 1 and GetParamLimit(p). Example: base 50 at 90
			// percent gives 45.
			int result = AppData.Clamp((GetParam(p, true) * kezuri) / 100, 1, GetParamLimit(p));
			
			return result;
		}
		
		/**
		 * 一時的なスキルの適用
		 * @param	skill パラメータボーナス値
		 * @param	from 与えた人物
		 * @param	kouka_frame 効果が切れるまでのフレーム
		 */
		public void AddSkillKouka(data.SkillData skill, Human from, int kouka_frame) {
			for (int i = 0; i < skill.koukaType_.Length; i++) {
				// Sets one bit in koukaTypeFlag_ per effect type, even when the skill is already
				// active.
				koukaTypeFlag_ |= (1 << skill.koukaType_[i]);
			}
			
			for (int i = 0; i < battleParamBonus_.Size(); i ++) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData psk = apdat_.skillData_[paramBonus[0]];
				// If the same skill is already listed, only its remaining frames are raised, never
				// lowered, and the method returns before the event, messages and counters below.
				if (psk == skill) {
					if (kouka_frame > paramBonus[1]) {
						paramBonus[1] = kouka_frame;
					}
					
					return;
				}
			}
			
			int fromHumanId = -1;
			if (from != null) {
				fromHumanId = from.id_;
			}
			
			// Entry layout is [skill id, remaining frames, giver id or -1]. The other methods here
			// read these indexes.
			battleParamBonus_.AddElement(new int[] { skill.id_, kouka_frame, fromHumanId });
			
			// Event 59 fires at most once, for a player or pet that now has a status ailment.
			if (!apdat_.CheckAlreadyEvent(59)) {
				if (type_ == 0 || type_ == 2) {
					if (IsJyoutaiIjyou()) {
						apdat_.ExecEvent(59, null, null);
					}
				}
			}
			
			// 状態異常をメッセージログに出す 敵全般は出さない
			if (type_ == 0 || type_ == 2) {
				string msg = null;
				// Later matches overwrite msg, so only the last matching ailment is logged.
				if ((int) apdat_.save_.ints[10] != 0) {
					if (skill.CheckKoukaType(this, 10)) { // おびえ
						msg = Language.LT("<co=255,0,0>おびえ状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 11)) { // やる気ダウン
						msg = Language.LT("<co=255,0,0>やる気ダウンになってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 12)) { // 昇天
						msg = Language.LT("<co=255,0,0>昇天状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 13)) { // 凍結
						msg = Language.LT("<co=255,0,0>凍結状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 14)) { // 麻痺
						msg = Language.LT("<co=255,0,0>麻痺状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 15)) { // 毒
						msg = Language.LT("<co=255,0,0>毒状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 16)) { // 暗闇
						msg = Language.LT("<co=255,0,0>暗闇状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 17)) { // 怒り
						msg = Language.LT("<co=255,0,0>怒り状態になってしまった!!</co>", string.Empty);
					}
					if (skill.CheckKoukaType(this, 18)) { // やけど
						msg = Language.LT("<co=255,0,0>やけど状態になってしまった!!</co>", string.Empty);
					}
				}
				if (msg != null) {
					apdat_.scene_.AddTextHistory(map_, msg, this, -1, 0, -1, false, 0);
				}
			
			// 敵系への加算
			} else if (type_ == 3 && apdat_.battle_.IsBossMapData(map_.data_)) {
				// On boss maps each new effect on an enemy adds 1, and poison and burn add 1 more
				// each.
				jyoutaiIjyouKaisuu_++;
				if (skill.CheckKoukaType(this, 15)) { // 毒
					jyoutaiIjyouKaisuu_++;
				}
				if (skill.CheckKoukaType(this, 18)) { // やけど
					jyoutaiIjyouKaisuu_++;
				}
			}
		}
		
		/**
		 * パラメータボーナスの処理
		 */
		public void UpdateParamBonus() {
			int ind = _damagePosIndex;
			int x = (int) x_ + DAMAGE_POS[ind][0];
			int y = headTopY_ + 4 + (int) z_;
			// The damage position index cycles through DAMAGE_POS by one on every call.
			_damagePosIndex = (_damagePosIndex + 1) % DAMAGE_POS.Length;
			
			// Iterating backward keeps RemoveElementAt from skipping the next entry.
			for (int i = battleParamBonus_.Size() - 1; i >= 0; i --) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData sd = apdat_.skillData_[paramBonus[0]];
				Human from = apdat_.GetHuman(paramBonus[2]); // 与えた人物

				// Frames tick down once per call. Poison and burn deal damage whenever the
				// remaining count is a multiple of 60.
				paramBonus[1] --;
				
				// 効果中
				if (IsAttackOK()) {
					if (sd.CheckKoukaType(from, 15) && paramBonus[1] % 60 == 0) { // 毒
						// PT演算を行わない時は処理しない
						bool calc = true;
						// During an online quest, only the leader computes this damage.
						if (NetController.GetInstance().IsOnlineQuestPlaying() && !NetController.GetInstance().IsQuestLeader()) {
							calc = false;
						}
						if (calc) {
							// Example: a max HP of 200 gives 10 + AppData.Random(3) + 1. Burn
							// below uses 3 percent instead of 5.
							int damage = GetHpMax() * 5 / 100 + AppData.Random(3) + 1;
							trace2_ = 208;
							apdat_.battle_.AddCommandDamage(0, -1, id_, damage, false, false, -1, -1, -1, true);
						}
					}
					if (sd.CheckKoukaType(from, 18) && paramBonus[1] % 60 == 0) { // やけど
						// PT演算を行わない時は処理しない
						bool calc = true;
						if (NetController.GetInstance().IsOnlineQuestPlaying() && !NetController.GetInstance().IsQuestLeader()) {
							calc = false;
						}
						if (calc) {
							int damage = GetHpMax() * 3 / 100 + AppData.Random(3) + 1;
							trace2_ = 209;
							apdat_.battle_.AddCommandDamage(0, -1, id_, damage, false, false, -1, -1, -1, true);
						}
					}
				}
				
				// 効果終了
				if (paramBonus[1] <= 0) {
					// An expired entry also clears the bits of all its effect types from
					// koukaTypeFlag_.
					battleParamBonus_.RemoveElementAt(i);
					for (int j = 0; j < sd.koukaType_.Length; j++) {
						koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << sd.koukaType_[j]);
					}
				}
			}
		}
		
		/**
		 * ペットがオーラ状態かどうかを返す
		 */
		public bool IsAura() {
			for (int i = 0; i < battleParamBonus_.Size(); i ++) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData sd = apdat_.skillData_[paramBonus[0]];

				// Players ignore STATE_SYOUKAN skills. Any other listed skill with flag bit 4
				// means aura, and a pet is also in aura while its owner has STATE_SYOUKAN.
				if (type_ == 0 && sd.CheckKoukaType(this, STATE_SYOUKAN)) {
					continue;
				}
				
				if (sd.Check(1 << 4)) {
					return true;
				}
			}
			
			if (type_ == 2 && owner_ != null && owner_.CheckBattleParamBonus(STATE_SYOUKAN)) {
				return true;
			}
			
			return false;
		}
		
		/**
		 * ペットのランクを取得する
		 */
		public int GetRank() {
			return (int) petRank_;
		}
		
		/**
		 * スキルによる戦闘パラメータボーナスを返す
		 */
		public int[] GetBattleParamBonus(int kouka_type) {
			int[] result = null;
			for (int i = 0; i < battleParamBonus_.Size(); i ++) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData sd = apdat_.skillData_[paramBonus[0]];
				Human from = apdat_.GetHuman(paramBonus[2]); // 与えた人物

				// Returns the first entry whose skill matches, or null if none does.
				if (sd.CheckKoukaType(from, kouka_type)) {
					result = paramBonus;
					break;
				}
			}
			return result;
		}
		
		/**
		 * スキルによる戦闘パラメータボーナスが反映されているか？
		 */
		public bool CheckBattleParamBonus(int kouka_type) {
			for (int i = 0; i < battleParamBonus_.Size(); i ++) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData sd = apdat_.skillData_[paramBonus[0]];
				Human from = apdat_.GetHuman(paramBonus[2]); // 与えた人物

				if (sd.CheckKoukaType(from, kouka_type)) {
					return true;
				}
			}
			// The flag bits count too, so this can be true with no matching list entry.
			if (BitUtil.Check(koukaTypeFlag_, 1 << kouka_type)) {
				return true;
			}
			return false;
		}
		
		/**
		 * 状態異常をなくす
		 */
		public void ClearJyoutaiIjyou() {
			for (int i = battleParamBonus_.Size() - 1; i >= 0; i --) {
				int[] paramBonus = battleParamBonus_.ElementAt(i);
				data.SkillData sd = apdat_.skillData_[paramBonus[0]];

				// Removes the listed entries that count as ailments, then clears bits 10 to 18
				// directly.
				if (sd.IsJyoutaiIjyou(null, false)) {
					battleParamBonus_.RemoveElementAt(i);
				}
			}
			
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 10); // おびえ
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 11); // やる気ダウン
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 12); // 昇天
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 13); // 凍結
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 14); // 麻痺
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 15); // 毒
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 16); // 暗闇
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 17); // 怒り
			koukaTypeFlag_ = BitUtil.Off(koukaTypeFlag_, 1 << 18); // やけど
		}
		
		/**
		 * 素のパラメータを返す
		 * @param equip データ作成時は子孫に装備を付けない
		 */
		public int GetParam(int p, bool equip = true) {
			int baseLevel = 0;
			int subLevel = 0;
			// Monsters, and humans with no job, use petLevel_. Others use their job level plus
			// their sub-job level when they have a sub-job.
			if (GetJobData() == null || type_ == 3) { // モンスター
				baseLevel = (int) petLevel_;
			} else {
				baseLevel = GetJobLevel();
				subLevel = GetJobSubData() != null ? GetJobSubLevel() : 0;
			}

			if (friend_ != null) {
				// A friend's parameter overrides this human's only when it is positive; zero or
				// less falls back to the level-based value.
				if (friend_.GetParam(p) > 0) {
					return friend_.GetParam(p);
				}
			}
			
			return GetParam(p, baseLevel, subLevel, equip);
		}

	}
}
