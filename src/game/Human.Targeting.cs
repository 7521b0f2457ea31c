/*
 * Chooses where a unit should stand around another unit, sets and reacts to attack targets, picks
 * town destinations, and prepares drawing data. GetPetPosition and GetKougekiPosition use the same
 * scan. They build a route map from the unit's own cell and try each KOUGEKI_OFFSET2 direction
 * scaled by a radius. They reject cells that are off the map, unwalkable, unreachable or beside a
 * slot another unit holds, and keep the candidate nearest the unit. Both return {x, y, slot},
 * where slot -1 means the reference unit's own position. UpdatePaintInfo writes the animation
 * index, frame and draw position into paintInfo_[0], which GetBoundingRect reads, and sets
 * headOffY_, which SetTarget uses when placing its effect.
 */
namespace game{
public partial class Human{
	/// <summary>
	/// A unit without an owner gets its own position with slot 0.
	/// </summary>
	public int[] GetPetPosition(){
		if(owner_ == null){
			return new int[]{(int)x_, (int)y_, 0};
		}
		
		// The pet's index in its owner's pets_ list spreads pets onto rings: PETCOUNT = 24 +
		// petCount*4, so the pet at index 2 stands 32 units out from the reference unit.
		int petCount = owner_.pets_.IndexOf(this);
		
		
		// The reference unit defaults to the player's own human; type 2 units use their owner
		// instead.
		Human defTarget = (Human)apdat_.GetMyHuman();
		if(type_ == 2){
			defTarget = owner_;
		}
		
		int targetPetIndex = -1;
		int gx = int.MaxValue;
		int gy = int.MaxValue;
		
		int[] nc = map_.GetCellLocation(x_, y_);
		
		// When the unit's cell is outside the map data, only x and y are returned, with no slot
		// element.
		if(!map_.CheckDataRange(nc[0], nc[1])) return new int[]{(int)x_, (int)y_};
		
		java.util.Vector<game.Human> players = apdat_.battle_.GetPlayerList(true);
	
		int[][][] routeMap = map_.GetRouteMapDFS(nc[0], nc[1], true);
	
		int PETCOUNT = 24 + petCount*4;
		// Repeats the scan up to four times and stops at the first pass that yields a slot.
		for(int loop = 0; loop < 4; loop++){
			
		int dir = GetDir(x_, y_, defTarget.x_, defTarget.y_, (defTarget.dir_+2)%4);

		
		for(int i = 0; i < KOUGEKI_OFFSET2.Length;i++){
			int tx = (int)(defTarget.x_ + KOUGEKI_OFFSET2[i][0] * PETCOUNT);
			int ty = (int)(defTarget.y_ + KOUGEKI_OFFSET2[i][1] * PETCOUNT);
			dir = (dir+1) % main.AppData.DIRECT1_DIR.Length;
			
			int[] bc = map_.GetCellLocation(tx, ty);
			if(!map_.CheckDataRange(bc[0], bc[1])) continue;
			
			bc = map_.GetCellLocation(tx, ty);
			if(!IsWalk(tx, ty)){
				continue;
			}
			
			// routeMap is indexed [y][x], and int.MaxValue in element 0 marks a cell with no route
			// from the unit.
			if(routeMap[bc[1]][bc[0]][0] == int.MaxValue){
				continue;
			}
			
			
			
			// Slot i is blocked when any other visible living player holds offsetIndex_ i or a
			// neighbouring index, wrapping around. With eight offsets, a holder at 0 blocks 7, 0
			// and 1.
			bool valid = true;
			for(int j = 0;j <players.Size();j++){
				Human target = players.ElementAt(j);
				if(target == this) continue;
				if(target == defTarget) continue;
				
				// For type 2, a player that has an owner but is not in that owner's pets_ list
				// does not block slots.
				if(type_ == 2){
					if(target.owner_ != null && !target.owner_.pets_.Contains(target)){
						continue;
					}
				}
			
				
				if(!target.Visible()) continue;
				if(target.GetHp() <= 0) continue;
				if(target.offsetIndex_ == i){
					valid = false;
					break;
				}else if((target.offsetIndex_+1)%KOUGEKI_OFFSET2.Length == i){
					valid = false;
					break;
				}else if((target.offsetIndex_-1+KOUGEKI_OFFSET2.Length)%KOUGEKI_OFFSET2.Length == i){
					valid = false;
					break;
				}
			}
			if(!valid) continue;

			
			// The first valid slot is taken, and a later one replaces it only when its squared
			// distance to the unit is strictly smaller, so ties keep the lower index.
			if(targetPetIndex == -1){
				targetPetIndex = i;
				gx = tx;
				gy = ty;
			}else{
				float old_d = (gx-x_)*(gx-x_)+(gy-y_)*(gy-y_);
				float new_d = (tx-x_)*(tx-x_)+(ty-y_)*(ty-y_);
				if(new_d < old_d){
					targetPetIndex = i;
					gx = tx;
					gy = ty;
				}
			}
			
		}
		
		if(targetPetIndex != -1) break;
		}//loop
		
		// With no free slot, the unit heads straight for the reference unit and reports slot -1.
		if(targetPetIndex == -1){
			return new int[]{(int)defTarget.x_, (int)defTarget.y_, -1};
		}
		
		return new int[]{gx, gy, targetPetIndex};
	}
	/// <summary>
	/// Gives exactly the result of GetPetPosition.
	/// </summary>
	public int[] GetFriendPosition(){
		return GetPetPosition();
	}
	/// <summary>
	/// Searches rings around target, starting at distance and shrinking by 8 until a slot is found:
	/// distance 20 tries 20, 12 and 4. If distance is zero or less, no ring is tried and the
	/// target's position is returned with -1.
	/// </summary>
	public int[] GetKougekiPosition(Human target, int distance){
		int dir = GetDir(x_, y_, target.x_, target.y_, dir_);
		int targetPetIndex = -1;
		int gx = int.MaxValue;
		int gy = int.MaxValue;
		if(type_ == 0 || type_ == 2){
			if(this != apdat_.GetMyHuman()){
				if(dir == ((apdat_.GetMyHuman().dir_+2)%4)){
					dir = apdat_.GetMyHuman().dir_;
				}
			}
		}
		
		int[] nc = map_.GetCellLocation(x_, y_);
		int[][][] routeMap = map_.GetRouteMapDFS(nc[0], nc[1], true);
		java.util.Vector<game.Human> enemys;
		// Type 3 units take their opponents from the player list; all other types use the enemy
		// list.
		if(type_ == 3){
			enemys = apdat_.battle_.GetPlayerList(true);
		}else{
			enemys = apdat_.battle_.GetEnemyList(true);
		}
		
		for(;distance > 0; distance -= 8){
		for(int i = 0; i < KOUGEKI_OFFSET2.Length;i++){
			int tx = (int)(target.x_ + KOUGEKI_OFFSET2[i][0] * distance);
			int ty = (int)(target.y_ + KOUGEKI_OFFSET2[i][1] * distance);
			dir = (dir+1) % main.AppData.DIRECT1_DIR.Length;
			
			int[] gc = map_.GetCellLocation(tx, ty);
			if(!map_.CheckDataRange(gc[0], gc[1])) continue;
			
			gc = map_.GetCellLocation(tx, ty);
			if(!IsWalk(tx, ty)){
				continue;
			}
			
			if(routeMap[gc[1]][gc[0]][0] == int.MaxValue){
				continue;
			}
			
			
			
			// Each candidate cell must also pass CheckSyougaibutsuNashi toward the target at the
			// current ring distance.
			bool kistance_ok = CheckSyougaibutsuNashi(tx, ty, target.x_, target.y_, distance);
			if(!kistance_ok) continue;
			
			
			bool valid = true;
			// Only units on the same map that are attacking the same target block slots, judged by
			// their kougeki_pos_index_ and its two neighbours.
			for(int j = 0;j <enemys.Size();j++){
				Human enemy = enemys.ElementAt(j);
				if(enemy == this) continue;
				if(enemy.map_ != map_) continue;
				if(enemy.kougeki_target_ != target) continue;
			
				
				if(!enemy.Visible()) continue;
				if(enemy.GetHp() <= 0) continue;
				if(enemy.kougeki_pos_index_ == i){
					valid = false;
					break;
				}else if((enemy.kougeki_pos_index_+1)%KOUGEKI_OFFSET2.Length == i){
					valid = false;
					break;
				}else if((enemy.kougeki_pos_index_-1+KOUGEKI_OFFSET2.Length)%KOUGEKI_OFFSET2.Length == i){
					valid = false;
					break;
				}
			}
			if(!valid) continue;

			
			if(targetPetIndex == -1){
				targetPetIndex = i;
				gx = tx;
				gy = ty;
			}else{
				float old_d = (gx-x_)*(gx-x_)+(gy-y_)*(gy-y_);
				float new_d = (tx-x_)*(tx-x_)+(ty-y_)*(ty-y_);
				if(new_d < old_d){
					targetPetIndex = i;
					gx = tx;
					gy = ty;
				}
			}
			
		}
		if(targetPetIndex != -1){
			break;
		}
		}//distance

		
		if(targetPetIndex == -1){
			
			return new int[]{(int)target.x_, (int)target.y_, -1};
		}
		
		return new int[]{gx, gy, targetPetIndex};
	}
	/// <summary>
	/// Steps run in order: the escape guard, the debug checks, the skip for targets that cannot be
	/// attacked, the online report, storing the target, and then the state change. Passing null
	/// clears the target, and the escape guard does not stop that.
	/// </summary>
	public void SetTarget(Human target, bool send_data = true, data.SkillData skill = null){
	if(type_ != 3 && apdat_.battle_.escape_ && target != null){
		//Army(味方)が逃走中の場合
		return;
	}
		
		// In debug builds, a target on the same side (type 3 against type 3, or any other type
		// against type 0 or 2) shows a dialog and throws with the trace fields, so the mistake
		// stops play.
		if(cfg.MyConfig.DEBUG && target != null){
			
			if(type_ == 3){
				if(target.type_ == 3){
					form.FormManager.GetInstance().Push(
						form.SubForm.MakeDialog(bririlin.unity.util.Language.LT("SP送信!!", "")));
					throw new System.Exception(bririlin.unity.util.Language.LT("敵→敵<0> <1> <2>", trace_+"\t"+trace2_+"\t"+trace3_));
				}
			} else {
				if(target.type_ == 2 || target.type_ == 0){
					form.FormManager.GetInstance().Push(
						form.SubForm.MakeDialog(bririlin.unity.util.Language.LT("SP送信!!", "")));
					throw new System.Exception(bririlin.unity.util.Language.LT("味方→味方<0> <1> <2> <3> <4> <5> <6> <7>",
						trace_+"\t"+trace2_+"\t"+trace3_
						+"\t"+questHumanId_
						+"\t"+target.questHumanId_
						+"\t"+type_
						+"\t"+target.type_
						+"\t"+(skill == null ? bririlin.unity.util.Language.LT("なし", "") : skill.name_)
					));
				}
			}
		}
		
		
		if(target != null && !target.IsAttackOK()){
			//無敵状態のターゲットは無視
			return;
		}
		// The network command is sent only when the target actually changes during an online quest
		// and send_data is set. A null target is sent as id -1.
		if(kougeki_target_ != target
		&& network.NetController.GetInstance().IsOnlineQuestPlaying()
		&& send_data){
			int target_id = -1;
			if(target != null){
				target_id = target.questHumanId_;
			}
			network.NetController.GetInstance().PushTargetCommand(questHumanId_, target_id);
		}
		
		// The previous target is kept so that the acquisition effect, sound and wait fire only
		// when a unit goes from having no target to having one.
		Human old_target = kougeki_target_;
		
			kougeki_target_ = target;
			
			// While a skill state runs, the new target is stored but the state is left alone.
			if(IsStateSkill()){
				return;
			}

		// Clearing the target puts the unit in state 5. A unit already in state 20 keeps its state
		// and only records the new target.
		if(target == null){
			ChangeState(5, false);
		}else if(state_ != 20){
			if(state_ == 0 || state_ == 5){
					if(old_target == null){
						apdat_.AddEffectComAnimation(effects_, 61, 0, headOffY_, 0);
						apdat_.PlaySe(69);
						if(type_ == 3){
							// A type 3 unit waits its attack-speed frames plus Random2(16) before
							// its first attack on a fresh target.
							kougekiWait_ = GetKougekiSpeedFrame() + main.AppData.Random2(16);
						}
					}
					// Events 2, 3 and 85 run only if they have not run already. Event 3 also needs
					// event 4 to have run, and event 85 needs a type 3 target whose character has
					// FLAG_FRIEND.
					if(!apdat_.CheckAlreadyEvent(2)){
						apdat_.ExecEvent(2, null, null);
					}
					if(apdat_.CheckAlreadyEvent(4)){
						if(!apdat_.CheckAlreadyEvent(3)){
							apdat_.ExecEvent(3, null, null);
						}
					}
					if(!apdat_.CheckAlreadyEvent(85)){
						if(kougeki_target_ != null && kougeki_target_.type_ == 3){
							if(kougeki_target_.GetCharacter().Check(game.Human.FLAG_FRIEND)){
								apdat_.ExecEvent(85, null, null);
							}
						}
					}
			}

			// The queue, visit and script are cleared before entering state 20, so town routines
			// stop driving the unit during combat.
			ClearQueue();
			ClearVisit();
			ClearScript();
						ChangeState(20, false);
				UpdateDir(target);
				
				if(this != apdat_.GetMyHuman()){
					if(type_ == 2 || type_ == 0){
						// For allies other than the player's own human, a Random(100) roll is
						// compared with Graph.Easing over 25..100 driven by max and current HP. On
						// success, the unit dashes if the target is farther than its attack
						// distance plus 12.
						if(main.AppData.Random(100) < bririlin.unity.graph.Graph.Easing(25, 100,
						GetHpMax(), GetHp(), 0
						)){
							int distance = GetKougekiDistance() + 12;
							if(CheckKyoriHanareteru(kougeki_target_, distance)){
								flag_ = bririlin.unity.util.BitUtil.On(flag_, FLAG_DASH);
							}
						}
					}
				}
		}
	}
	public void UpdateDir(Human target){
		this.dir_ = GetDir(this.x_, this.y_, target.x_, target.y_, this.dir_);
	}
	
	/// <summary>
	/// Returns the dominant axis of the step from start to end: negative x gives 3, positive x
	/// gives 1, negative z gives 0, positive z gives 2. Equal magnitudes, including a zero vector,
	/// keep def_dir. For example, (0,0) to (10,-3) gives 1. Normalizing does not change which axis
	/// is larger. It uses the shared _vec scratch vector.
	/// </summary>
	public int GetDir(float sx, float sy, float ex, float ey, int def_dir){
		int dir = def_dir;
		
		_vec.Set(ex-sx, 0, ey-sy);
		if(_vec.x_ != 0 || _vec.z_ != 0){
			_vec.Normalize();
		}
		
		float absx = _vec.x_ >= 0 ? _vec.x_ : -_vec.x_;
		float absz = _vec.z_ >= 0 ? _vec.z_ : -_vec.z_;
		if(absx > absz){
			if(_vec.x_ < 0){
				dir = 3;
			}
			if(_vec.x_ > 0){
				dir = 1;
			}
		}else if(absx < absz){
			if(_vec.z_ < 0){
				dir = 0;
			}
			if(_vec.z_ > 0){
				dir = 2;
			}
		}

		return dir;
	}
	
	/// <summary>
	/// Every path returns true.
	/// </summary>
	public bool Action4Battle(){
		if(type_ == 0){
			if(this == apdat_.GetMyHuman()){
				return true;
			}
		}else if(type_ == 2){
			return true;
		}

		return true;
	}
	/// <summary>
	/// On maps with data flag 8, the battle branch handles the turn. Otherwise the unit picks a
	/// building or a random cell, queues it, and returns whether anything was queued.
	/// </summary>
	public bool Action(){
		if(map_ != null && map_.data_.Check(8)){
			return Action4Battle();
		}
		
		ClearQueue();
		ClearVisit();

		int visitModelId = -1;
		
		// A unit flagged with FLAG_DISMISSAL queues nothing.
		if(bririlin.unity.util.BitUtil.Check(flag_,FLAG_DISMISSAL)){
			return false;
		}
		
		//待受が空いてしまったらクリア
		if(visit_!=null && visit_.humans_.Contains(this)){
			visit_.humans_.RemoveElement(this);
			visit_ = null;
		}
		
		_blist.RemoveAllElements();
		
		//特定の建物を目指す。

		
		int[] temp = map_.GetCellLocation((int)x_, (int)y_);
		int sx = temp[0];
		int sy = temp[1];

		MapChip currChip = map_.mapchips_[sy][sx];

		
		
		
		Building currBuilding = currChip.GetBuilding();
		
		
		MapChip targetChip = null;
		Building nextBuilding = null;
		int visitType = 0;
		int[][][] amap = null;

		// The start cell is clamped into the lot bounds before the route map is built. currChip
		// was already read from the unclamped cell.
		sx = main.AppData.Clamp(sx, 0, map_.lotRight_);
		sy = main.AppData.Clamp(sy, 0, map_.lotBottom_);
		amap = map_.GetRouteMapDFS(sx, sy, true);
		
		//探索がループ二回以上やってるはずなので一旦クリア
		_arround_building.RemoveAllElements();

		//患者の目的地は
		//診療所→ランダムの順に決めていく
		if(type_ == 1 && map_.data_.Check(2)){
		}else if(searchCount_ >= searchLimit_ && targetChip == null){
			// Once searchCount_ reaches searchLimit_, a type 1 unit stops. Types 0 and 2 pick a
			// random exit-type building: model type 16 for type 0, SCR_RETURN_EXIT for type 2.
			if(type_ == 1){
				//患者は上限まで建物を訪問したら帰る
				return false;
			}else if(type_ == 0 || type_ == 2){
				_blist.RemoveAllElements();
				
				java.util.Vector<Building> buildingCandidate = _blist;
				
				java.util.Vector<Building> buildings = map_.buildings_;
				for(int i = 0; i < buildings.Size(); i++){
					Building b = (Building)buildings.ElementAt(i);
					data.ChipModel model = b.GetModel();
					
					if(b.IsConstructing()) continue;

					if(model == null) continue;
					if(b.michiganai_) continue;
					if(b == currBuilding) continue;
					if(!model.Check(32768)) continue;
					if(type_ == 0){
						if(model.type_ != 16) continue;
					}else{
						if(model.type_ != SCR_RETURN_EXIT) continue;
					}
					
					bool sentiniku_ok = false;
					// A building counts as reachable if any cell of its structure, counted back
					// from its xi_,yi_ anchor, has a near neighbour node on the route map.
					for(int nc1 = 0; nc1 < model.structure_.Length; nc1++){
						for(int nc0 = 0; nc0 < model.structure_[nc1].Length;nc0++){
							int newrx = (b.xi_ - (nc0));
							int newry = (b.yi_ - (nc1));
							int[] no = apdat_.GetNearNeighborNode(amap, newrx, newry);
							if(no != null){
								sentiniku_ok = true;
								break;
							}
						}
					}
					if(!sentiniku_ok){
						continue;
					}
					
					buildingCandidate.AddElement(b);
				}
				

				//実際の訪問先は建物から選ぶ
				if(buildingCandidate.Size() > 0){
					//候補が複数ある場合はランダム
					
					Building randBuilding = (Building)buildingCandidate.ElementAt(main.AppData.Random(buildingCandidate.Size()));
					targetChip = randBuilding.GetMapChip();
					nextBuilding = randBuilding;
				}else{
					//迷子: その場をうろうろする
amap = map_.GetRouteMapDFS(sx, sy, true);
				// With no exit candidate, the unit wanders to a random reachable chip, which
				// visitType 3 marks.
				targetChip = GetRandomChip(amap);
				visitType = 3;
				}
			}
		}
		
		if(type_ == 1 && map_.data_.Check(2)){
		}else if(targetChip == null){
			_blist.RemoveAllElements();

			java.util.Vector<Building> buildings = map_.buildings_;

			data.Character hero_chara = GetCharacter();
			
			if(_blist.Size() == 0){
			for(int i = 0; i < buildings.Size(); i++){
				Building b = (Building)buildings.ElementAt(i);
				data.ChipModel model = b.GetModel();
				
				if(b.IsConstructing()) continue;
				
				if(model == null) continue;
				if(b.michiganai_) continue;
				if(!model.Check(32768)) continue;
				if(b == currBuilding) continue;
				
				
				bool sentiniku_ok = false;
				for(int nc1 = 0; nc1 < model.structure_.Length; nc1++){
					for(int nc0 = 0; nc0 < model.structure_[nc1].Length;nc0++){
						int newrx = (b.xi_ - (nc0));
						int newry = (b.yi_ - (nc1));
						int[] no = apdat_.GetNearNeighborNode(amap, newrx, newry);
						if(no != null){
							sentiniku_ok = true;
							break;
						}
					}
				}
				if(!sentiniku_ok){
					continue;
				}
								
				_blist.AddElement(b);
			}
			}
			
			
			// The chance of visiting a building is 60 plus a town value, index 0 for type 2 and 1
			// for the others. With a value of 10, rolls below 70 send the unit to a building.
			int temp2 = main.AppData.Random(100);
			
			int rand = 75;
			if(type_ == 2){
				rand = 60 + apdat_.scene_.GetMachiTokutyouValue(0);
			}else{
				rand = 60 + apdat_.scene_.GetMachiTokutyouValue(1);
			}
			if(temp2 < rand
			&& _blist.Size() > 0
			&& targetChip == null
			){
				//複数候補がある場合はランダムに
				temp2 = main.AppData.Random(_blist.Size());
				for(int i = 0 ; i < _blist.Size(); i++){
					// Starting from a random index r, the walk adds i each step modulo the list
					// size. For size 5 and r = 2, it visits 2, 3, 0, 3 and 2.
					temp2 = (temp2 + i + _blist.Size()) % _blist.Size();
				Building b = (Building)_blist.ElementAt(temp2);
				if(b == null) continue;
				if(b.IsConstructing()) continue;
				if(b.michiganai_) continue;
				
				
				MapChip mc = map_.mapchips_[b.yi_][b.xi_];			
				data.ChipModel model = b.GetModel();
				
				if(model == null){
					continue;
				}
				if(!model.Check(32768)){
					continue;
				}
				
				// Type 2 units skip models with FLAG_MY_CHARA, and the others skip models with
				// FLAG_SURECHIGAI. Either way, the walk moves on to the next building.
				if(type_ == 2){
					//専用施設はNGだったらランダムの移動先でやり直し
					if(model.Check(FLAG_MY_CHARA)){
						continue;
					}
				}else if(type_ != 2){
					if(model.Check(FLAG_SURECHIGAI)){
						continue;
					}
				}
				targetChip = mc;
				nextBuilding = b;
				break;
				}
			}
		
		}
		
		//どの建物にも行けない場合はランダムに移動
		if(targetChip == null && type_ == 1 && map_.data_.Check(2)){
amap = map_.GetRouteMapDFS(sx, sy, true);
			targetChip = GetRandomChip(amap);
			visitType = 3;
		}
		
		// Each type falls back to a random reachable chip with visitType 3 when no building was
		// chosen.
		if(targetChip == null && type_ == 0){
			amap = map_.GetRouteMapDFS(sx, sy, true);
			targetChip = GetRandomChip(amap);
			visitType = 3;
		}

		if(targetChip == null && type_==2){
			amap = map_.GetRouteMapDFS(sx, sy, true);
			targetChip = GetRandomChip(amap);
			visitType = 3;
		}

		if(targetChip == null && type_ == 1){
			amap = map_.GetRouteMapDFS(sx, sy, true);
			targetChip = GetRandomChip(amap);
			visitType = 3;
		
		if(type_ == 1 && targetChip == null){
			amap = map_.GetRouteMapDFS(sx, sy, true);
			targetChip = GetRandomChip(amap);
			visitType = 3;
		}
		}

		// A building visit queues visitType 0 with the building's model id. A wander queues
		// visitModelId, which is -1. searchCount_ grows on each success, which eventually triggers
		// the searchLimit_ branch.
		if(targetChip != null){
			ChangeState(0,false);
			
			ClearQueue();
			visit_ = nextBuilding;
			SetQueue(visitType,
				visit_!= null ? visit_.GetModelId() : visitModelId,
				targetChip.xi_, targetChip.yi_, 0);
			searchCount_++;
			return true;
		}
				
		return false;
	}
	
	/// <summary>
	/// Reads the animation index, frame and draw position that UpdatePaintInfo stored in
	/// paintInfo_[0], scaled by the character scale. The call inside try only logs those fields if
	/// it throws; the call after it produces the returned bounds.
	/// </summary>
	public int[] GetBoundingRect(){
		data.Character chara = GetCharacter();
		bririlin.unity.ui.ResourceManager resBody = apdat_.GetBodyResource(characterIndex_);
		
		try{
int[] checkBounds = apdat_.GetBRectSebScale(
			resBody.seb[paintInfo_[0][3]], 
			paintInfo_[0][5],
			paintInfo_[0][6],
			paintInfo_[0][4],
			chara.GetScale()
			);
		}catch(System.Exception){
			bririlin.unity.util.Log.Info("### seb "+paintInfo_[0][3]+"  "+paintInfo_[0][4]+" "+paintInfo_[0][4] + " " + state_ + " "+type_, null);
		}

		int[] bounds = apdat_.GetBRectSebScale(
			resBody.seb[paintInfo_[0][3]], 
			paintInfo_[0][5],
			paintInfo_[0][6],
			paintInfo_[0][4],
			chara.GetScale()
			);
		return bounds;
	}
	
	/// <summary>
	/// paintInfo_[0] holds: [0] = 1, [1] = -1, [2] = sort key y_ + z_, [3] = animation index or -1
	/// for hidden, [4] = frame, [5] and [6] = screen position including the offsets.
	/// </summary>
	public void UpdatePaintInfo(int offsetX, int offsetY){
		eye_ = -1;
		data.Character chara = GetCharacter();
		bririlin.unity.ui.ResourceManager resBody = apdat_.GetBodyResource(characterIndex_);
		int lr = 1;//向き
		int drawX = (int)GetDrawX();
		int drawY = (int)GetDrawY();
		int s = 100;//拡大率
		int dy = chara.offY_;
		int frm = GetFrame();
		int dir = this.dir_;
		int state = this.state_;
		Building bd = this.visit_;
		MapChip mc = map_.GetMapChip(x_, y_);
		if(mc == null) mc = map_.GetMapChip(x_, y_);
		data.ChipModel model = null;
		if(mc != null){
			model = mc.GetModel();
		}
		int[] newInfo = paintInfo_[0];
		newInfo[1] = -1;
		newInfo[0] = 1;
		newInfo[5] = drawX + offsetX;
		newInfo[6] = drawY + offsetY;
		newInfo[2] = (int)(y_ + z_);
		newInfo[4] = frm;
		// A unit entering a type 2 building in state 2 sorts at the door line, 26 below the chip's
		// drawY_.
		if(state == 2 && bd != null && bd.GetModel().type_ == 2){
			int doorY = bd.GetMapChip().drawY_ + 24;
			newInfo[2] = doorY + 2;
		}
		newInfo[3] = dir;
		// overwriteSeb_ overrides every state-based animation choice.
		if(overwriteSeb_ != -1){
			newInfo[3] = overwriteSeb_;
		}else if(state == 2 && bd != null){
			model = bd.GetModel(true);
			if(model != null && model.dir_ != -1){
				dir = model.dir_;
			}
			// Visiting uses animation 8 + dir, or hides the unit when the building model lacks
			// flag 8.
			newInfo[3] = 8 + dir;
			if(model != null && !model.Check(8)){
				newInfo[3] = -1;
			}
			if(model != null && model.id_ == SCR_ACTION){
				// seed_ modulo the animation count keeps one unit's choice stable from frame to
				// frame.
				int rnd = seed_ % model.visitAnime_.Length;
				data.VisitAnimeData vad = apdat_.visitAnimeData_[model.visitAnime_[rnd]];
				newInfo[3] = vad.sebHuman_ + dir;
				newInfo[4] = frm;
				// Centers the unit on the building footprint. A width of 3 gives drawX_ - 48 + 36,
				// which is 12 left of the chip.
				newInfo[5] = bd.GetMapChip().drawX_ - (model.GetWidthNum() - 1) * 24 + model.GetWidthNum() * 24 / 2 + offsetX;
				newInfo[6] = bd.GetMapChip().drawY_ - (model.GetHeightNum() - 1) * 24 + model.GetHeightNum() * 24 / 2 + offsetY;
			}else if(model != null && model.visitAnime_.Length > 0 && frm > 20){
				int rnd = seed_ % model.visitAnime_.Length;
				data.VisitAnimeData vad = apdat_.visitAnimeData_[model.visitAnime_[rnd]];
				newInfo[3] = vad.sebHuman_ + dir;
				newInfo[4] = frm - 20;
				if(model.id_ == STATE_KNOCK_BACK){
					newInfo[5] += 60;
					newInfo[6] -= 16;
				}
			}
		}else if(state == 0){
			// In state 0, type 0 units on maps without flag 4 use animation 44 + dir. Other types
			// use 136 + dir when _state_normal_wait_frame is non-negative.
			if(type_ == 0
				&& !map_.data_.Check(4)
			){
				newInfo[3] = 44 + dir;
			}else if(_state_normal_wait_frame >= 0 && type_ != 0){
				newInfo[3] = 136 + dir;
				newInfo[4] = _state_normal_wait_frame;
			}
		}else if(state == 3){
			newInfo[3] = -1;
		}else if(state == 4){
			data.VisitAnimeData vad = apdat_.visitAnimeData_[3];
			newInfo[3] = vad.sebHuman_ + dir;
			// The value set here replaces the one from visitAnimeData_[3].
			newInfo[3] = 136 + dir;
		}else if(state == 6){
			data.VisitAnimeData vad = apdat_.visitAnimeData_[1];
			newInfo[3] = vad.sebHuman_ + dir;
			
			// Holds the last frame so one-shot animations freeze at their end instead of wrapping
			// at the modulo below.
			if(newInfo[4] >= apdat_.resBody_.seb[newInfo[3]].GetMaxFrame()){
				newInfo[4] = apdat_.resBody_.seb[newInfo[3]].GetMaxFrame() - 1;
			}
		}else if(state == 12){
			data.VisitAnimeData vad = apdat_.visitAnimeData_[SCR_FLAG_ON];
			newInfo[3] = vad.sebHuman_ + dir;
		}else if(state == 7){
			data.VisitAnimeData vad = apdat_.visitAnimeData_[6];
			newInfo[3] = vad.sebHuman_ + dir;
		}else if(state == 8){
			data.VisitAnimeData vad = apdat_.visitAnimeData_[7];
			newInfo[3] = vad.sebHuman_ + dir;
		}else if(state == 9){
			data.VisitAnimeData vad = apdat_.visitAnimeData_[10];
			newInfo[3] = vad.sebHuman_ + dir;
		}else if(state == 5){
			newInfo[3] = 136 + dir;
		}else if(state == 20){
			// A unit with zero current and previous velocity uses the standing animation.
			// Otherwise it uses the dash animation when FLAG_DASH is set, else the walk animation.
			if(tmpvx_ == 0 && tmpvy_ == 0 && tmpvxOld_ == 0 && tmpvyOld_ == 0){
				newInfo[3] = 48 + dir;
			}else if(bririlin.unity.util.BitUtil.Check(flag_, FLAG_DASH)){
				newInfo[3] = 16 + dir;
			}else{
				newInfo[3] = 4 + dir;
			}
		}else if(state == 21){
			newInfo[3] = GetKougekiSeb() + dir;
			if(newInfo[4] >= resBody.seb[newInfo[3]].GetMaxFrame()){
				newInfo[4] = resBody.seb[newInfo[3]].GetMaxFrame() - 1;
			}
		}else if(state == 25){
			newInfo[3] = GetKougekiSeb() + dir;
			newInfo[4] = 0;
			// While damageEffFrame_ runs, the sprite shifts 4 pixels toward damageDir_, using the
			// same direction codes as GetDir.
			if(damageEffFrame_ > 0){
			if(damageDir_ == 0){
				newInfo[6] -= 4;
			}
			if(damageDir_ == 2){
				newInfo[6] += 4;
			}
			if(damageDir_ == 3){
				newInfo[5] -= 4;
			}
			if(damageDir_ == 1){
				newInfo[5] += 4;
			}
				
			}
		}else if(state == STATE_KNOCK_BACK){
			newInfo[3] = GetKougekiSeb() + dir;
			newInfo[4] = 0;
		}else if(state == STATE_SHIBOU){
			newInfo[3] = 20 + dir;
			if(newInfo[4] >= resBody.seb[newInfo[3]].GetMaxFrame()){
				newInfo[4] = resBody.seb[newInfo[3]].GetMaxFrame() - 1;
			}
		}else if(state == STATE_WAZA){
			newInfo[3] = GetWazaSeb() + dir;
			if(newInfo[4] >= resBody.seb[newInfo[3]].GetMaxFrame()){
				newInfo[4] = resBody.seb[newInfo[3]].GetMaxFrame() - 1;
			}
		}else if(state == STATE_MAHOU){
			newInfo[3] = GetMahouSeb() + dir;
			if(newInfo[4] >= resBody.seb[newInfo[3]].GetMaxFrame()){
				newInfo[4] = resBody.seb[newInfo[3]].GetMaxFrame() - 1;
			}
		}else if(state == STATE_SYOUKAN || state == STATE_SYOUKAN_MODORU){
			newInfo[3] = 10 + dir;
		}
		// If the animation slot is null, the facing animation is used instead, and the frame wraps
		// modulo its frame count. The last sprite's fields 6 and 7 give the head anchor. With
		// info[7] = -40 and offY_ = 5, headOffY_ is -35.
		if(newInfo[3] != -1 && newInfo[3] < resBody.seb.Length){
			if(resBody.seb[newInfo[3]] == null){
				newInfo[3] = dir;
			}
			
			newInfo[4] = newInfo[4] % resBody.seb[newInfo[3]].GetMaxFrame();
			
			int[][] sprites = resBody.seb[newInfo[3]].GetSprites(newInfo[4]);
			int[] info = sprites[sprites.Length-1];
			headCenterX_ = newInfo[5] + info[6] - offsetX;
			headTopY_ = newInfo[6] + (info[7] + dy)*s/100 - offsetY;
			headOffY_ = (info[7] + dy)*s/100;
		}else{
			int[][] sprites = resBody.seb[dir].GetSprites(0);
			int[] info = sprites[sprites.Length-1];
			headCenterX_ = newInfo[5] + info[6] - offsetX;
			headTopY_ = newInfo[6] + (info[7] + dy)*s/100 - offsetY;
			headOffY_ = (info[7] + dy)*s/100;
		}
		// Always 1.
		paintNum_ = lr;
	}
	
	/// <summary>
	/// Draws at scale 100 with a shadow. effects_ are not drawn here.
	/// </summary>
	public void Draw(bririlin.unity.ui.Graphics g, float x, float y, int seb, int frame, int[] clip_area=null){
		DrawHuman(g, x, y, seb, frame, 100, true, clip_area);
	}
	
	/// <summary>
	/// Draws the character, then its effects_ at the same point.
	/// </summary>
	public void DrawHuman(bririlin.unity.ui.Graphics g, float x, float y, int seb, int frame){
		DrawHuman(g, x, y, seb, frame, 100, true, 
		null
		);

		if(effects_ != null){
			apdat_.DrawEffect(g, (int)x, (int)y, effects_, -1, -1, -1, -1, -1);
		}
	}
	
	/// <summary>
	/// Uses the unit's own equipped weapon and shield data.
	/// </summary>
	public void DrawHuman(bririlin.unity.ui.Graphics g, float x, float y, int seb, int frame, int scale, bool shadow=true, int[] clip_area=null){
		data.Character c = GetCharacter();
		int h = c.height_;//$身長.			
		data.EquipData bukidata = GetEquipDataBuki();
		data.EquipData tatedata = GetEquipDataTate();
		
		apdat_.DrawCharacter(g, this.characterIndex_, x,y, seb, frame, h, body_, head_, hair_, boushi_, shippo_, bukidata, tatedata, -1, scale, shadow, null, clip_area);
	}
	
	/// <summary>
	/// Uses the given Equip objects; null means that slot is drawn without equipment.
	/// </summary>
	public void DrawHuman(bririlin.unity.ui.Graphics g, float x, float y, int seb, int frame, Equip buki, Equip tate, int scale, int[] clip_area=null){
		data.Character c = GetCharacter();
		int h = c.height_;//$身長.			
		data.EquipData bukidata = buki == null ? null : buki.equipData_;
		data.EquipData tatedata = tate == null ? null : tate.equipData_;
		
		apdat_.DrawCharacter(g, this.characterIndex_, x,y, seb, frame, h, body_, head_, hair_, boushi_, shippo_, bukidata, tatedata, -1, scale, true, null, clip_area);
	}
	
	public void DrawHuman(bririlin.unity.ui.Graphics g, float x, float y, int seb, int frame, data.EquipData bukidata, data.EquipData tatedata, int scale, int[] clip_area=null){
		data.Character c = GetCharacter();
		int h = c.height_;//$身長.
		
		apdat_.DrawCharacter(g, this.characterIndex_, x,y, seb, frame, h, body_, head_, hair_, boushi_, shippo_, bukidata, tatedata, -1, scale, true, null, clip_area);
	}

	/// <summary>
	/// Draws with replacement appearance parts but the unit's current buki_ and tate_.
	/// </summary>
	public void DrawHuman(bririlin.unity.ui.Graphics g, float x, float y, int seb, int frame, data.BodyData bodydata, data.HeadData headdata, data.HairData hairdata, data.BoushiData boushidata, data.ShippoData shippodata){
		data.Character c = GetCharacter();
		int h = c.height_;//$身長.
		data.EquipData buki = null;
		if(buki_ != null){
			buki = buki_.equipData_;
		}
		data.EquipData tate = null;
		if(tate_ != null){
			tate = tate_.equipData_;
		}
		apdat_.DrawCharacter(g, this.characterIndex_, x,y, seb, frame, h, bodydata, headdata, hairdata, boushidata, shippodata, buki, tate, 100, true, null);
	}
	
	public void DrawHumanScale(bririlin.unity.ui.Graphics g, int x,int y, int seb, int frame, bool shadow=true){
		DrawHumanScale(g, x,y,seb, frame, effects_, shadow);
	}
	
	/// <summary>
	/// The scale comes from the character and overrides the initial 100.
	/// </summary>
	public void DrawHumanScale(bririlin.unity.ui.Graphics g, int x,int y, int seb, int frame, java.util.Vector effects, bool shadow=true){
		int scale = 100;
		scale = GetCharacter().GetScale();
		DrawHumanScale(g, x,y,seb, frame, effects, scale, shadow);
	}
	
	
}
}
