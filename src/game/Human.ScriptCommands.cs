/*
 * Draws a human character with its tints and overlays, decides whether it is visible, switches its
 * state, and builds its queue of script commands. Each command is an int array whose first element
 * is an opcode. AddCommand either appends the array or inserts it at insertScriptIndex_, which
 * then advances. MoveStart turns a route map from the Map into waypoints, thins them with Smooth
 * and a dot-product pass, then queues one move command per waypoint. ChangeState resets frame_,
 * z_, overwriteSeb_ and seed_, and DrawHumanScale later reads seed_ to choose a visit animation.
 */
using System;
using java.lang;
using java.util;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.math;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using data;

namespace game
{
	public partial class Human {
		
		/// <summary>
		/// Drawing order matters because later draws land on top. The aura comes first, then the
		/// element effect, then the body with an optional pushed blend, then the battle overlays,
		/// the state-24 effect, the talk balloon, the target marker and the extra effects.
		/// </summary>
		public void DrawHumanScale(Graphics g, int x, int y, int seb, int frame, Vector effects, int scale, bool shadow=true){
			
			Character ch = GetCharacter();
			int height = ch.height_;
			
			EquipData bukiData = GetEquipDataBuki();
			EquipData tateData = GetEquipDataTate();
			
			// In state 9 the weapon slot is replaced with equipData_[208] and no shield is drawn.
			if(state_ == 9){
				bukiData = apdat_.equipData_[ 208 ];
				tateData = null;
			}
			
			
			int visitAnime = -1;
			VisitAnimeData vanime = null;
			// The visit animation is drawn only in state 2, with a visit target, from frame 20
			// onward. seed_ is re-rolled in ChangeState, so the pick stays fixed for one stay. For
			// example, seed_ 7 with 3 entries gives index 1.
			if(state_ == 2 && visit_ != null && frame_ >= 20){
				if(visit_.GetModel().visitAnime_.Length > 0){
					int vii = seed_ % visit_.GetModel().visitAnime_.Length;
					vanime = apdat_.visitAnimeData_[ visit_.GetModel().visitAnime_[ vii ] ];
					visitAnime = vanime.icon_;
				}
			}
			
			if(GetHp() > 0 && IsAura()){
				g.SetRenderMode( 1, FLAG_FRIEND, 127 );
				
				// The aura scale follows physique: 2 gives 200, 3 gives 300, and anything else
				// uses GetScale(). The frame index drawCounter_/4%3 cycles through three frames
				// and changes every 4 counts.
				int anibairitsu3 = GetCharacter().GetScale();
				if(GetCharacter().physique_ == 2){
					anibairitsu3 = 200;
				}else if(GetCharacter().physique_ == 3){
					anibairitsu3 = 300;
				}
				apdat_.DrawSebScale2( g, x,y, apdat_.resGame_.seb[ 81 ], apdat_.drawCounter_ / 4 % 3, 
					anibairitsu3, null, null, null );
				g.SetRenderMode(0, 0xff, 0 );
				
			}
			
			if(state_ == STATE_MAHOU){
				if(useSkill_ != null && useSkill_.GetZokusei(this,true) != -1){
					// The effect index is 20 plus the element, or 40 plus the element for physique
					// 2 or more or a scale above 100. For example, element 2 gives 22, or 42 for a
					// large character.
					int eozs = 20 + useSkill_.GetZokusei(this,true);
					if(GetCharacter().physique_ >= 2 || GetCharacter().GetScale() > 100){
						eozs = 40 + useSkill_.GetZokusei(this,true);
					}
					int oyaku_scale = 100;
					if((ch.physique_ == 2 || ch.physique_ == 3)){
						oyaku_scale = 200;
					}
					apdat_.DrawCharacterEffect00(g, characterIndex_, x, y, seb, frame, height, oyaku_scale, eozs, null, null);
				}
			}
			
			if(state_ == 24 && type_ == 3){
				// ボスは死亡演出
				int alpha = 0xff;
				
				// tagak_frame reaches 0 ten frames before GetFrameLimitShibouMae(). From then on,
				// Graph.Easing fades alpha from 0xff to 0 over 10 frames, and the render mode is
				// changed only during that fade.
				int tagak_frame = frame_ - ( GetFrameLimitShibouMae() - 10 );
				if(tagak_frame >= 0){
					alpha = Graph.Easing( 0xff,0,10,tagak_frame, 0 );
					g.SetRenderMode(1, alpha, 0xff-alpha);
				}
				
				// Once alpha is 0 the body is skipped. In this branch the shadow is drawn
				// separately and DrawCharacter gets false for it and is offset by z_.
				if(alpha > 0){
					if(shadow){
						apdat_.DrawShadow(g, characterIndex_, x, y, seb, frame, height, scale,null, null);
					}
					apdat_.DrawCharacter( g, characterIndex_, x, y-z_, seb, frame, height
					, body_, head_, hair_, boushi_, shippo_, bukiData, tateData, visitAnime, scale, false);
				}
				// The default render mode is restored only when the fade branch changed it.
				if(alpha != 0xff){
					g.SetRenderMode(0, 255, 0);
				}
				
				
			}else{
				
				// Only the first matching condition applies, and each one needs map flag 8. At
				// most one blend is pushed, and it is balanced by the single PopBlendMode after
				// the body is drawn.
				bool effectSetted = false;
				if(map_.data_.Check(8) &&
					(state_ == STATE_KNOCK_BACK || state_ == 25)){
					if(frame_ < 3 || frame > 5 || frame <= 7){
						effectSetted = true;
						g.PushBlendMode(1, 0xff, 0x00, 0x00, 0x80 );
					}
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(SCR_FLAG_ON)){
					// 煙
					effectSetted = true;
					g.PushBlendMode(1, 0x00, 0xD9, 0xFF, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(SCR_FLAG_OFF)){
					// 雪
					effectSetted = true;
					g.PushBlendMode(1, 0xFB, 0xFF, 0x00, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(10)){
					// 砂2
					effectSetted = true;
					g.PushBlendMode(1, 0xC1, 0xA5, 0xE0, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(11)){
					// 嵐
					effectSetted = true;
					g.PushBlendMode(1, 0x39, 0x8A, 0xFF, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(12)){
					// 華やか
					effectSetted = true;
					g.PushBlendMode(1, 0xFF, 0xE2, 0x24, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(15)){
					// 暗闇2
					effectSetted = true;
					g.PushBlendMode(1, 0xBF, 0x82, 0xE5, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(16)){
					// 暗闇
					effectSetted = true;
					g.PushBlendMode(1, 0x3d, 0x3d, 0x3d, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(SCR_SCRIPT_BIND)){
					// 溶岩
					effectSetted = true;
					g.PushBlendMode(1, 0xFF, 0x55, 0x00, 0x40 );
				}else if(map_.data_.Check(8) && CheckBattleParamBonus(SCR_RETURN_EXIT)){
					// 焼き付け
					effectSetted = true;
					g.PushBlendMode(1, 0xFF, 0x11, 0x00, 0x40 );
				}else if(map_.data_.Check(8) && GetHp() > 0 && GetHp() < GetHpMax() * 30 / 100 && type_ != 3 && effectFrame_ / 4 % 2 == 0){
					// 体力が危ないと赤くなる
					effectSetted = true;
					g.PushBlendMode( 1, 0xff, 0x00, 0x00, 0x40 );
				}
				
				// Here the shadow flag is passed straight to DrawCharacter, and y is not shifted
				// by z_.
				apdat_.DrawCharacter( g, characterIndex_, x, y, seb, frame, height
					, body_, head_, hair_, boushi_, shippo_, bukiData, tateData, visitAnime, scale, shadow);
				
				if(effectSetted){
					g.PopBlendMode();
				}
				
				if(map_.data_.Check(8)){
					int effectIkioi = 0;
					// effectIkioi is 1 for effectFrame_ % 20 in 0–3 or 8–11 and 0 otherwise. For
					// example, frame 9 gives 1 and frame 5 gives 0. This shifts the ailment icon
					// by one pixel.
					if( effectFrame_ % 20 < 4 || (effectFrame_ % 20 >= 8 && effectFrame_ % 20 < 12) ){
						effectIkioi = 1;
					}
					
					if(GetJyoutaiIjyouNum() > 0 && map_.data_.Check( 8 ) ){
						DrawJyoutaiIjyou(g, x+effectIkioi, y, 100);
					}
					// The overlays are tested in the same order as the blend chain, so the tint
					// and the overlay always match. Each overlay loops its frames with
					// effectFrame_ modulo its frame count.
					if(CheckBattleParamBonus(SCR_FLAG_ON)){
						apdat_.resBattle_.seb[ 126 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 126 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(SCR_FLAG_OFF)){
						apdat_.resBattle_.seb[ 127 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 127 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(10)){
						apdat_.resBattle_.seb[ 123 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 123 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(11)){
						apdat_.resBattle_.seb[ 124 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 124 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(12)){
						apdat_.resBattle_.seb[ 125 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 125 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(15)){
						apdat_.resBattle_.seb[ 128 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 128 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(16)){
						apdat_.resBattle_.seb[ 129 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 129 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(SCR_SCRIPT_BIND)){
						apdat_.resBattle_.seb[ 131 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 131 ].GetMaxFrame(), -1);
					}
					else if(CheckBattleParamBonus(SCR_RETURN_EXIT)){
						apdat_.resBattle_.seb[ 130 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 130 ].GetMaxFrame(), -1);
					}
					else if(GetHp() > 0 && GetHp() < GetHpMax() * 30 / 100 && type_ != 3){
						apdat_.resBattle_.seb[ 66 ].
							DrawFrame( g, x, y, apdat_.resBattle_.img, effectFrame_ % apdat_.resBattle_.seb[ 66 ].GetMaxFrame(), -1);
					}
				}
			}
			
			if(state_ == 24){
				// The same countdown as the fade starts this overlay 10 frames before the limit.
				// Sheet 20 is used by default and 21 for physique 2 or 3. The map boss overrides
				// both with 16.
				int tagfrm = frame_ - ( GetFrameLimitShibouMae() - 10 );
				if( tagfrm >= 0 ){
					int taguchi = 20;
					if(ch.physique_ == 2 || ch.physique_ == 3){
						taguchi = 21;
					}
					//ボス
					if(apdat_.battle_ != null && ch.id_ == apdat_.battle_.data_.mapBoss_){
						taguchi = 16;
					}
					apdat_.resBattle_.seb[ taguchi ].DrawFrame(g, x, y - z_ + headOffY_ / 2, apdat_.resBattle_.img, tagfrm, -1);
				}
			}
			
			if(state_ == 6){ // 話している時
				apdat_.resGame_.seb[ 14 ].DrawFrame(g, headCenterX_, headTopY_, apdat_.resGame_.img, frame_ % apdat_.resGame_.seb[ 14 ].GetMaxFrame(), -1);
			}
			// The marker is shown only on the human that the player's own human has as
			// kougeki_target_.
			if( map_ != null && this == apdat_.GetMyHuman().kougeki_target_){
				apdat_.resBattle_.seb[ 11 ].DrawFrame(g, headCenterX_, headTopY_, apdat_.resBattle_.img, 0, -1);
			}
			
			// DrawEffect receives the negated draw position as its offset.
			if(effects != null){
				apdat_.DrawEffect(g, -x, -y, effects, -1, -1, -1, -1, -1);
			}
			
		}
		
		/// <summary>
		/// This returns null when no weapon is held, and DrawCharacter is then given null for that
		/// slot.
		/// </summary>
		public EquipData GetEquipDataBuki(){
			EquipData bukiData = null;
			if(buki_ != null){ // 武器を持っていたら
				bukiData = buki_.equipData_;
			}
			return bukiData;
		}
		public EquipData GetEquipDataTate(){
			EquipData tateData = null;
			if(tate_ != null){
				tateData = tate_.equipData_;
			}
			return tateData;
		}
		
		/// <summary>
		/// In states 2 and 11 the visited model's flag 8 decides visibility, and the human is shown
		/// when no model exists. The checks after that run in order, and the first one that fails
		/// hides the human.
		/// </summary>
		public bool Visible(){
			if(state_ == 2 || state_ == 11){
				ChipModel cm = null;
				if(visit_ != null){
					cm = visit_.GetModel();
				}
				if(cm == null){
					return true;
				}
				return cm.Check( 8 );
			}
			
			if(state_ == 1 || state_ == 3){
				return false;
			}
			
			if(state_ == STATE_SHIBOU){
				if(type_ == 3 || type_ == 2){
					return false;
				}
			}
			
			// During summoning the human appears only from frame 6. During the return it
			// disappears from frame 10.
			if(state_ == STATE_SYOUKAN && frame_ < 6){
				return false;
			}
			if(state_ == STATE_SYOUKAN_MODORU && frame_ >= 10){
				return false;
			}
			
			// An online friend is hidden unless visibleFriend_ is set.
			if(GetOnlineFriendId() != -1 && !visibleFriend_){
				return false;
			}
			
			
			return true;
		}
		
		
		///////////////////////////////////////////////
		public void ChangeState(int state, bool force=false){

			// While summoning or returning, some transitions are logged and dropped. In that case
			// frame_ and the state are left as they were.
			if(state_ == STATE_SYOUKAN || state_ == STATE_SYOUKAN_MODORU){
				if(state == 20 || state_ == 25 || state_ == STATE_KNOCK_BACK){

					Log.Info("#####state####  " + GetName() + state_ +" " + state, null);

				
					return;
				}
			}
			
			// frame_ restarts only on a real change of state or when force is set, so setting the
			// same state again keeps the animation running.
			if(state_ != state || force){
				
				frame_ = 0;
			}

			if(state == 2 ){
				visitTime_ = 0;
			}else if(state == 4){
				visitTime_ = 0;
			}else if(state == 6 ){
				visitTime_ = 0;
			}else if(state == 7 ){
				visitTime_ = 0;
			}else if(state == 12 ){
				visitTime_ = 0;
			}
			
			state_ = state;
			z_ = 0;
			
			// State 3 drops the queue and detaches this human from its visit target's human list.
			if(state_ == 3){
				ClearQueue();
				if(visit_ != null){
					visit_.humans_.RemoveElement(this);
					visit_ = null;
				}
			}
			
			overwriteSeb_ = -1;
			
			// A new random seed is drawn on every call, even when the state does not change.
			seed_ = AppData.Random( int.MaxValue );
			
			// The dash flag survives only when the new state is 20.
			if(state_ != 20){
				flag_ = BitUtil.Off(flag_, FLAG_DASH);
			}
		}
		
		/// <summary>
		/// When insertion mode is active, the insert point moves back to the front of the now-empty
		/// list instead of being turned off.
		/// </summary>
		public void ClearScript(){
			script_.RemoveAllElements();
			if(insertScriptIndex_ != -1){
				insertScriptIndex_ = 0;
			}
		}
		
		public void AddCommandMove2(int fx, int fy, int tx, int ty, int limitframe, int rapid){
			// Layout: opcode 21, start point, end point, a 0 slot, frame limit, speed.
			int[] sc = {21,fx,fy,tx,ty,0,limitframe,rapid};
			AddCommand(sc);
		}
		public void AddCommandMove(int x, int y, int rapid){
			int[] sc = {0,x,y,rapid};
			AddCommand(sc);
		}
		public void AddCommandMove(int[] pos, int rapid){
			int[] sc = {0,pos[0],pos[1],rapid};
			AddCommand(sc);
		}
		public void AddCommandMoveStep(int x, int y, int rapid, bool side){
			// The side choice is stored as 1 or 0 so it fits the int command array.
			int[] sc = {1,x,y,rapid, side ? 1 : 0 };
			AddCommand(sc);
		}
		public void AddCommandMoveStep(int x, int y, int rapid){
			int[] sc = {1,x,y,rapid, -1 };  // -1は向き計算なし
			AddCommand(sc);
		}

		public void AddCommandMoveRoute(int x, int y, int rapid,int offset){
			int[] sc = {2,x,y,rapid, offset };
			AddCommand(sc);
		}
		
		public void AddCommandMoveRoute(int[] pos, int rapid,int offset){
			int[] sc = {2,pos[0],pos[1],rapid, offset };
			AddCommand(sc);
		}
		
		
		public void AddCommandState(int state){
			int[] sc = {4,state};
			AddCommand(sc);
		}
		
		public void AddCommandRemove(){
			int[] sc = {5};
			AddCommand(sc);
		}
		
		public void AddCommandWait(int wait, bool stopAnimation){
			int[] sc = {6,wait, stopAnimation?1:0 };
			AddCommand(sc);
		}
		
		public void AddCommandWait(int wait){
			AddCommandWait(wait, true);
		}
		public void AddCommandRotate(int dir){
			int[] sc = {3,dir};
			AddCommand(sc);
		}
		public void AddCommandAnimation(int seb,int frame, int count){
			int[] sc = {7,seb,frame, count };
			AddCommand(sc);
		}
		
		
		public void AddCommandFukidashi(int fukidashiNo, int time){
			int[] sc = {8,fukidashiNo, time };
			AddCommand(sc);
		}
		public void AddCommandQueue(int[] pos, int time){
			int[] sc = {9,pos[0],pos[1], time };
			AddCommand(sc);
		}
		public void AddCommandReturn(){
			int[] sc = {10};
			AddCommand(sc);
		}
		public void AddCommandEvent(int evtId){
			int[] sc = {11,evtId};
			AddCommand(sc);
		}
		
		
		
		public void AddCommandFlag(int flag){
			int[] sc = {12,flag};
			AddCommand(sc);
		}
		public void AddCommandFlagOn(int bits){
			int[] sc = {SCR_FLAG_ON,bits};
			AddCommand(sc);
		}
		public void AddCommandFlagOff(int bits){
			int[] sc = {SCR_FLAG_OFF,bits};
			AddCommand(sc);
		}
		public void AddCommandIdle(){
			int[] sc = {16};
			AddCommand(sc);
		}
		public void AddCommandReturnExit(){
			int[] sc = {SCR_RETURN_EXIT};
			AddCommand(sc);
		}
		
		public void AddCommandScriptBind(int[] script){
			// The given script is copied after the opcode. For example, {3,2} becomes
			// {SCR_SCRIPT_BIND,3,2}.
			int[] tmp = new int[script.Length+1];
			tmp[0] = SCR_SCRIPT_BIND;
			JSystem.Arraycopy(script, 0, tmp, 1, script.Length);
			AddCommand(tmp);
		}
		public void AddCommandAction(){
			
			int[] tmp = { SCR_ACTION};
			AddCommand(tmp);
		}
		
		public void AddCommandOverWriteSeb(int seb){
			int[] sc = { 20, seb };
			AddCommand(sc);
		}
		
		
		
		
		
		/// <summary>
		/// With insertScriptIndex_ at -1 the command goes to the end. Otherwise it goes in at that
		/// index, and the index moves forward so that later calls stay in call order. For example,
		/// with index 0, adding A and then B gives A, B, followed by the older entries.
		/// </summary>
		public void AddCommand(int[] script){
			if(insertScriptIndex_ == -1){
				script_.AddElement( script );
			}else{
				script_.InsertElementAt( script, insertScriptIndex_ );
				insertScriptIndex_++;
				
			}
		}
		
		
		public bool Move(int x, int y, float rapid){
			return Move((float)x, (float)y, z_, rapid);
		}
		
		/// <summary>
		/// This returns true when the human has arrived, and in that case it does not set vx_ or
		/// vy_. A speed in [0, 0.1) falls back to GetMoveSpeed(). A negative speed teleports the
		/// human.
		/// </summary>
		public bool Move(float x, float y, float h, float rapid){
			if(0 <= rapid && rapid < 0.1f){
				rapid = GetMoveSpeed();
			}
			
			float vecX = x - x_;
			float vecZ = y - y_;
			// rapid負は特殊な処理。いきなり移動
			if(rapid < 0)
			{
				x_ = x;
				y_ = y;
				return true;
			}

			float d = vecX * vecX + vecZ * vecZ;
			// A squared distance under 0.25 means it is within 0.5 units and counts as arrived.
			if( d < 0.25f ){
				return true;
			}

			// This clamps the speed to the remaining distance so the step does not overshoot. For
			// example, 3 units left at speed 5 gives d = 9, which is less than 25, so the speed
			// becomes 3.
			if(d < rapid * rapid && FastMath.FloatToInnerInt(d) >= 0){
				rapid = FastMath.Sqrt(d);
			}
			
			
			// 速度を求める
			_vec.Set(vecX, 0F, vecZ);
			// The zero check keeps Normalize from working on a zero-length vector.
			if(_vec.x_ != 0 || _vec.z_ != 0)
			{
				_vec.Normalize();
			}
			vx_ = _vec.GetX() * rapid;
			vy_ = _vec.GetZ() * rapid;
			
			return false;
		}
		
		
		/// <summary>
		/// The delta is rotated into isometric axes and the larger axis wins. For example, dx 4 and
		/// dy 1 give isoX 5 and isoY -3, so the result is 1. Ties, including zero movement, give 0.
		/// </summary>
		public int GetDirect(int x1, int y1, int x2, int y2){
			// 移動方向を計算
			int deltaX = x2-x1;
			int deltaY = y2-y1;
			
			int isoX = deltaX + deltaY*24/24;
			int isoY = deltaY - deltaX*24/24;
			float distX = isoX >= 0 ? isoX : -isoX;
			float distY = isoY >= 0 ? isoY : -isoY;
			
			if(distX > distY){
				if(isoX < 0){
					return 3;
				}
				return 1;
			}else if(distX < distY){
				if(isoY < 0){
					return 0;
				}
				return 2;
			}
			return 0;
		}
		
		
		/// <summary>
		/// The move goes through the cross point from GetCrossPoint. A leg is skipped when it would
		/// start and end at the same point.
		/// </summary>
		public void AddMoveCommand(int x1,int y1, int x2, int y2, int rapid, bool side){
			int[] iso = apdat_.GetCrossPoint(x1, y1, x2, y2,side);
			if(iso[0] != x1 || iso[1] != y1){
				AddCommandMove(iso[0], iso[1], rapid);
			}
			if(iso[0] != x2 || iso[1] != y2){
				AddCommandMove(x2, y2, rapid);
			}
		}
		
		
		/// <summary>
		/// This returns null on an empty queue rather than throwing.
		/// </summary>
		public int[] GetFirstScript(){
			if(script_.Size()==0){
				return null;
			}
			return (int[])script_.FirstElement();
		}
		
		/// <summary>
		/// Commands are matched by opcode only, and the index of the first match is returned.
		/// </summary>
		public int SearchScript(int id){
			for(int i=0;i<script_.Size();i++){
				int[] command = (int[])script_.ElementAt( i );
				if(command[0] == id){
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Both positions are clamped to map cell indices. Moves within one cell skip pathfinding.
		/// Otherwise the route nodes are walked from the destination back to the start through
		/// their parent fields ([4], [5]), and [5] = -1 ends the walk. The method always returns
		/// the moveStart_tmp field.
		/// </summary>
		public int[] MoveStart(int x, int y, int rapid, bool justStop, int offset){
			MOVE_START_COUNT++;
			Map map = map_;
			int[] st = map.GetCellLocation((int)x_, (int)y_);
			int stx = AppData.Clamp(st[0],0,map.GetWidthNum()-1);
			int sty = AppData.Clamp(st[1],0,map.GetHeightNum()-1);
			st = map.GetCellLocation(x, y);
			int edx = AppData.Clamp(st[0],0,map.GetWidthNum()-1);
			int edy = AppData.Clamp(st[1],0,map.GetHeightNum()-1);

			if(stx == edx && sty == edy){ // 現在位置と行き先が同じマス目だったら
				if(x_ != x && y_ != y){ // 目的地はマス目の中心ではないかもしれないので
					AddCommandMove(x, y, rapid);
				}
				return moveStart_tmp;
			}

			int currPos = map.mapchips_[sty][stx].GgetNearPos((int)x_, (int)y_);
			
			Building st_building = map.mapchips_[sty][stx].GetBuilding();
			Building ed_building = map.mapchips_[edy][edx].GetBuilding();
			ChipModel model = null;
			if(ed_building != null){
				model = ed_building.GetModel();
			}
			
			//ヒューリスティック探索で、移動ルートを取得
			map.c3PriorityIndoor_ = BitUtil.Check(flag_, 4);
			
			int annaix1 = -1;
			int annaiy1 = -1;
			int annaix2 = -1;
			int annaiy2 = -1;
			int startwayx;
			int endwayx;
			int startwayy;
			int endwayy;
			
			_way.RemoveAllElements();
			if(stx <= edx){
				startwayx = stx - 5;
				endwayx = edx + 5;
			}else{
				startwayx = edx - 5;
				endwayx = stx + 5;
			}
			if(sty <= edy){
				startwayy = sty - 5;
				endwayy = edy + 5;
			}else{
				startwayy = edy - 5;
				endwayy = sty + 5;
			}
			
			if(startwayx < 0){
				startwayx = 0;
			}
			if(endwayx >= map.mapchips_[0].Length){
				endwayx = map.mapchips_[0].Length-1;
			}
			if(startwayy < 0){
				startwayy = 0;
			}
			if(endwayy >= map.mapchips_.Length){
				endwayy = map.mapchips_.Length-1;
			}
			map.c3PriorityIndoor_ = BitUtil.Check(flag_, 4);
			
			int[][][] routeMap = null;
				routeMap = map.GetRouteMap(stx,sty,edx,edy, 2, true, queueType_, this,annaix1,annaiy1,annaix2,annaiy2);
			int[] next = routeMap[edy][edx];
			// int.MaxValue in a node's first field marks a cell that the search never reached. The
			// nearest reachable node is then used instead, and the destination node is appended
			// after it.
			bool noRoute = next[0] == int.MaxValue; // ルートにはまったくたどり着けなかったら
			if(noRoute){
				// 近似パスを探す
				next = apdat_.GetNearNeighborNode(routeMap, edx, edy);
			}

			// The target is shifted by the cell gap scaled by offset. For example, dif 1, dif2 0
			// and offset 3 move x by 6 and y by 3.
			if(next != null){
				int dif = edx - next[2];
				int dif2 = edy - next[3];
				x = x + ((dif - dif2) * 2) * offset;
				y = y + ((dif + dif2)) * offset;
			}
			while(next != null){
				// Inserting at the front turns the destination-to-start walk into
				// start-to-destination order.
				_way.InsertElementAt( next, 0 );
				if(next[ 5 ] == -1){
					break;
				}
				next = routeMap[ next[ 5 ] ][ next[ 4 ] ];
			}
			if(noRoute){
				_way.AddElement( routeMap[edy][edx] );
			}
			
			
			_lines.RemoveAllElements();
			int[] last = null;
			
			for(int i=0,n=_way.Size();i<n;i++){
				next = (int[])_way.ElementAt( i );
				MapChip mc = map_.mapchips_[ next[ 3 ] ][ next[ 2 ] ];
				Building mcb = mc.GetBuilding();
				ChipModel mcbm = mc.GetModel();
				ChipModel mcbmNext = null;
				
				int thisDir = -1;
				int nextDir = -1;
				
				// The travel direction comes from the cell change: xi up gives 1, xi down 3, yi up
				// 2, yi down 0. The first cell borrows the direction toward the next cell.
				if(last != null){
					// 進行方向求める
					MapChip lastMc = map_.mapchips_[ last[ 3 ] ][ last[ 2 ] ];
					
					if(mc.xi_ > lastMc.xi_){
						thisDir = 1;
					}else if(mc.xi_ < lastMc.xi_){
						thisDir = 3;
					}else if(mc.yi_ > lastMc.yi_){
						thisDir = 2;
					}else if(mc.yi_ < lastMc.yi_){
						thisDir = 0;
					}
				}

				if(i+1 < n){
					int[] nextnext = (int[])_way.ElementAt( i+1 );
					MapChip mcNext = map_.mapchips_[ nextnext[ 3 ] ][ nextnext[ 2 ] ];
					mcbmNext = mcNext.GetModel();
					if(mcNext.xi_ > mc.xi_){
						nextDir = 1;
					}else if(mcNext.xi_ < mc.xi_){
						nextDir = 3;
					}else if(mcNext.yi_ > mc.yi_){
						nextDir = 2;
					}else if(mcNext.yi_ < mc.yi_){
						nextDir = 0;
					}
					
					if(thisDir == -1){
						thisDir = nextDir;
					}
				}
				
				// The sub-position inside the cell is converted for the direction of entry before
				// GetCellPos turns it into a point.
				if (thisDir == 0)
				{
					currPos = MapChip.ConvPosBottom(currPos);
				}else if (thisDir == 2)
				{
					currPos = MapChip.ConvPosUp(currPos);
				}
				else if (thisDir == 1)
				{
					currPos = MapChip.ConvPosLeft(currPos);
				}else if (thisDir == 3)
				{
					currPos = MapChip.ConvPosRight(currPos);
				}

				int[] center = map_.mapchips_[ next[ 3 ] ][ next[ 2 ] ].GetCellPos( currPos );
				int[] tmp = new int[P_END];
				tmp[P_X] = center[0];
				tmp[P_Y] = center[1];
				tmp[P_MOVEDIR] = thisDir;

				// The first waypoint is the current position. The last one is the requested
				// target, or the cell center for queue types 2 and 4.
				if( i == 0 ){
					tmp[P_X] = (int)x_;
					tmp[P_Y] = (int)y_;
					tmp[P_MOVEDIR] = thisDir;
					
				}else if( i == n - 1 ){
					if(queueType_ == 2 || queueType_ == 4){
						tmp = new int[P_END];
						tmp[P_X] = center[0];
						tmp[P_Y] = center[1];
						tmp[P_MOVEDIR] = thisDir;
						_lines.AddElement(tmp);
						
					}else{
						
						tmp[P_X] = x;
						tmp[P_Y] = y;
						tmp[P_MOVEDIR] = thisDir;
						
					}
					
				}
				
				_lines.AddElement( tmp );
				
				last = next;
			}
			
			// After smoothing, a waypoint is dropped when the path doubles back there (negative
			// dot product) and it lies in the same cell as the previous kept point. The index is
			// stepped back so the new neighbor is checked against the same previous point.
			Smooth( _lines );
			
			int tt_lastx = (int)x_;
			int tt_lasty = (int)y_;
			for(int i=0;i<_lines.Size();i++){
				int[] first = (int[])_lines.ElementAt( i );
				if(i + 1 < _lines.Size()){
					int[] second = (int[])_lines.ElementAt( i + 1 );
					// 内積で判定
					int dp = BririlinMath.DotProduct( tt_lastx, tt_lasty, first[0], first[1], second[0], second[1]);
					if(dp < 0 && first[P_VEHICLE] == 0){
						int[] index = map.GetCellLocation(tt_lastx, tt_lasty);
						int nearx = index[0];
						int neary = index[1];
						index = map_.GetCellLocation(first[0], first[1]);
						if(nearx == index[0] && neary == index[1]){
							_lines.RemoveElementAt( i );
							i--;
							continue;
						}
					}
				}
				tt_lastx = first[0];
				tt_lasty = first[1];
			}

			if(_lines.Size() > 0){
				last = (int[])_lines.FirstElement();
				// The leading point is removed when it is exactly the current position, so no
				// zero-length move is queued.
				if(last[P_X] == (int)x_ && last[P_Y] == (int)y_ && last[P_VEHICLE] == 0){
					_lines.RemoveElementAt( 0 );
				}
			}
			
			// 移動するコマンドを積んでいく。
			int laste = script_.Size();
			int newInsertIndex = insertScriptIndex_;
			if(newInsertIndex == -1){
				newInsertIndex = 0;
			}
			tt_lastx = (int)x_;
			tt_lasty = (int)y_;
			int lastMoveFollowRate = -1;
			
			for(int i=0; i<_lines.Size(); i++){
				int[] p = (int[])_lines.ElementAt( i );
				int ddx = p[0] - tt_lastx;
				int ddy = p[1] - tt_lasty;
				int aoi = JMath.Abs( JMath.Abs(ddx/2) - JMath.Abs(ddy) );
				
				if(lastMoveFollowRate == -1){
					lastMoveFollowRate = p[2];
				}
				
				// Each point goes through AddCommand, so the moves are inserted at
				// insertScriptIndex_ when insertion mode is active.
				AddCommandMove(p[0], p[1], rapid);
				
				tt_lastx = p[0];
				tt_lasty = p[1];
				lastMoveFollowRate = p[2];
			}
			
			return moveStart_tmp;
		}
		///////////////////////////////////////////
		
		public void ReturnExit(){
			ReturnExit(true);
		}
		/// <summary>
		/// clearScript true drops queued commands and switches to state 0 at once. false queues the
		/// state change after the existing commands.
		/// </summary>
		public void ReturnExit(bool clearScript){
			
			if(clearScript){ // trueだと予約コマンドを削除して帰る
				ClearScript();
			}
			

			ClearQueue(); // クエリは完全に抹消
			
			//訪問アニメしてたら終わる
			if(visit_ != null){
				visit_.humans_.RemoveElement(this);
			}
			visit_ = null;

			// A type 1 human on a map with flag 2 only resets its search counters. It does not
			// change state and is not sent to an exit.
			if(type_ == 1 && map_.data_.Check( 2 )){
				searchCount_ = 0;
				searchLimit_ = int.MaxValue;
				return;
			}else{
				if(target_ != null){ // 戦闘メンバーを開放する
					// The partner's back-link is cleared before its own ReturnExit runs, so that
					// call does not reach back into this human.
					target_.target_ = null;
					target_.ReturnExit( true );
					target_ = null;
				}
				
				if(clearScript){
					ChangeState(0,false);
				}else{
					AddCommandState(0);
				}
				
				if(effects_ != null){
					effects_.RemoveAllElements();
				}
				
				if(type_ == 1){
					flag_ = BitUtil.On(flag_, 8);
				}
			}
			if(map_ == null){
				return;
			}
			int[] mapPos = map_.GetCellLocation((int)x_,(int)y_);
			int prevx = mapPos[0];
			int prevy = mapPos[1];
			
			MapChip prev_mc = map_.mapchips_[prevy][prevx];
			ChipModel prev_mcbm = prev_mc.GetModel();
			// Standing on an exit cell (model type 0) arrives there directly. Otherwise a random
			// gate is queued as the destination with queue type 2.
			if (prev_mcbm != null && prev_mcbm.type_ == 0)
			{ // 直接出口にいたら
				ArriveExit();
				
			}
			else
			{
				int[] g = map_.GetRandomGate();
				MapChip gatemc = map_.mapchips_[g[1]][g[0]];
				SetQueue(2, gatemc.GetModelId(), gatemc.xi_, gatemc.yi_, 0);
				
			}
			return;
			
		}
		/// <summary>
		/// Pass one removes the middle point of three evenly spaced points in a line. For example,
		/// (0,0), (2,1), (4,2) loses (2,1). Pass two removes a point within a squared distance of 2
		/// of the point before it, as (10,10) then (11,11) does. Points with P_VEHICLE set are kept
		/// in both passes.
		/// </summary>
		public void Smooth(Vector lines){
			int[] last = null;
			int[] last2 = null;
			for(int i=0;i<lines.Size();i++){
				int[] tmp = (int[])lines.ElementAt( i );
				if(last == null){
					last = tmp;
				}else if(last2 == null){
					last2 = tmp;
				}else{
					if(last[P_VEHICLE] == 0 && last2[P_VEHICLE] == 0 && tmp[P_VEHICLE] == 0
						&& last2[0] - last[0] == tmp[0] - last2[0]
						&& last2[1] - last[1] == tmp[1] - last2[1]
					){
					// 平らになっている部分を発見したら
						lines.RemoveElementAt( i-1 );
						// Stepping back keeps last in place, so the new middle point is tested
						// against the same anchor.
						i--;
					}else{
						last = last2;
					}
					last2 = tmp;
				}
			}
			
			for(int i=0;i<lines.Size()-1;i++){
				last = (int[])lines.ElementAt( i );
				last2 = (int[])lines.ElementAt( i+1 );
				if(last[P_VEHICLE] != 0 || last2[P_VEHICLE] != 0){
					continue;
				}
				int dx2 = last2[0] - last[0];
				int dy2 = last2[1] - last[1];
			    if(dx2 * dx2 + dy2 * dy2 <= 2){
			    	// 微妙な差の物は消す
					lines.RemoveElementAt( i+1 );
					// Stepping back rechecks the same pair after the removal. At i = 0 it becomes
					// -1 and the loop increment brings it back to 0.
					i--;
			   }
			  
			}
			
		}
		
		/// <summary>
		/// This overload passes -1 for the extra last argument.
		/// </summary>
		public void SetQueue(int type, int modelId, int xi, int yi, int offset){
			SetQueue(type, modelId, xi, yi, offset, -1);
		}
		
	}
	
}
