/*
 * Distance, line-of-sight and state predicates for a Human, which other code calls before moving,
 * attacking or tallying characters. The sight test reads map_ cells and their walkability. The
 * state tests compare state_ against named constants and raw numbers. IsIdouOK relies on
 * IsAttackOK, so any state that allows attacking also allows moving, unless a skill is running.
 * IsKeisanTaisyou decides from the online quest role which characters count.
 */
using System;
using bririlin.unity.m3d4.util3d;
using UnityEngine;
using game;
using main;
using network;

namespace game
{
	// ================================================================================
	// 人間処理.
	// ================================================================================
	public partial class Human
	{
		// 障害物ないか.
		public bool CheckSyougaibutsuNashi(float sx, float sy, float tx, float ty, int distance)
		{
			int[] cell = map_.GetCellLocation(sx, sy);
			int offx = cell[0];
			int offy = cell[1];
			int[] tc = map_.GetCellLocation(tx, ty);
			
			// The search box runs from (sx-distance, sy-distance) to (sx+distance, sy+distance),
			// converted to cells and clamped to the lot bounds.
			cell = map_.GetCellLocation(sx-distance, sy-distance);
			int sxx = AppData.Clamp(cell[0],map_.lotLeft_,map_.lotRight_);
			int syy = AppData.Clamp(cell[1],map_.lotTop_ ,map_.lotBottom_);

			cell = map_.GetCellLocation(sx+distance, sy+distance);
			int exx = AppData.Clamp(cell[0],map_.lotLeft_,map_.lotRight_);
			int eyy = AppData.Clamp(cell[1],map_.lotTop_ ,map_.lotBottom_);
			
			// 対象場所がすでに外なら見れない.
			if( (tc[0] < sxx) || (tc[0] > exx) || (tc[1] < syy) || (tc[1] > eyy) ){
				// A target cell outside the clamped box is treated as unseen even if nothing lies
				// between.
				return false;
			}
			
			Vector3D spos = new Vector3D(sx,0,sy);
			Vector3D epos = new Vector3D(tx,0,ty);
			for(int yy=syy; yy<=eyy; yy++){
				for(int xx=sxx; xx<=exx; xx++){
					MapChip mc = map_.mapchips_[yy][xx];
					// Each cell is tested as a 24x24 rectangle at drawX_, drawY_ against the
					// segment from start to target, with map y carried as the vector's z. Cells
					// the segment misses are skipped.
					if( AppData.CheckHitLineRect(spos, epos ,mc.drawX_,mc.drawY_ , 24f,24f) == false ){
						continue;
					}
					if( mc.IsWalk() == false ){
						// The first non-walkable chip the segment crosses blocks the view.
						return false;
					}
				}
			}
			// The view is clear when no crossed chip in the box blocks.
			return true;
		}
		// 距離が離れてるかどうか.
		public bool CheckKyoriHanareteru(Human check, int distance)
		{
			return this.CheckKyoriHanareteru(check.x_, check.y_, distance);
		}
		public bool CheckKyoriHanareteru(float x, float y, int distance)
		{
			float width  = Math.Abs(x - x_);
			float height = Math.Abs(y - y_);
			
			double kyori = java.lang.JMath.Sqrt(width*width + height*height);
			// A distance exactly equal to the limit counts as apart: dx 3 and dy 4 give 5, so a
			// limit of 5 returns true and a limit of 6 returns false.
			if( kyori < distance ){
				return false;
			}
			return true;
		}
		// 距離取得.
		public double GetDistance(Human check)
		{
			float width  = Math.Abs(check.x_ - x_);
			float height = Math.Abs(check.y_ - y_);
			// The squared sum is built in float before the square root is taken in double.
			float kyori = width*width + height*height;
			return java.lang.JMath.Sqrt(kyori);
		}
		public double GetDistance(float x, float y)
		{
			float width  = Math.Abs(x - x_);
			float height = Math.Abs(y - y_);
			
			float kyori = width*width + height*height;
			return java.lang.JMath.Sqrt(kyori);
		}
		
		// 攻撃可能な状態かどうか.
		public bool IsAttackOK()
		{
			// 攻撃可能状態かどうか.
			if( state_ == Human.STATE_SHIBOU		||	// 死亡中.
				state_ == 24						||
				hp_ <= 0							||
				state_ == 1							||
				state_ == Human.STATE_SYOUKAN		||	// 召喚=>死亡.
				state_ == Human.STATE_SYOUKAN_MODORU 	// 召喚モドル=>死亡.
			  ){
				return false;
			}
			return true;
		}

		// 移動していい状態かどうか.
		public bool IsIdouOK()
		{
			// 移動停止状態.
		 	if( state_ == Human.STATE_WAZA	|| state_ == Human.STATE_MAHOU ){	return false;	}
			
			// Skill states were rejected above, so IsAttackOK cannot let them through here.
			if( state_ == 0 || state_ == 5 || 
				state_ == 20 || state_ == 25 ||
				state_ == Human.STATE_KNOCK_BACK	||
				IsAttackOK()
			  ){	return true;	}
			  
			// 移動可能.
			if( state_ == 6 ||
				state_ == 8 ||
				state_ == 7 ||
				state_ == 12	){	
				return true;	
			}
			return false;
		}
		
		// スキル処理中かどうか.
		public bool IsStateSkill()
		{
			// スキル処理中.
			if( state_ == Human.STATE_WAZA	|| state_ == Human.STATE_MAHOU ){	return true;	}
			return false;
		}
		
		// 攻撃処理中かどうか.
		public bool IsStateKougeki()
		{
			if( state_ == 21 ){	return true;	}
			return false;
		}
		
		// 攻撃できないかどうか.
		public bool IsKougekiDekinai()
		{
			// Both this check and IsUgokenai delegate to CheckBattleParamBonus, differing only in
			// the flag passed.
			return CheckBattleParamBonus(SCR_FLAG_OFF);
		}
		// 移動できないかどうか.
		public bool IsUgokenai()
		{
			return CheckBattleParamBonus(SCR_FLAG_ON);
		}

		// ハイテンション
		public bool IsHighTension()
		{
			// Always false, so high tension never applies.
			return false;
		}

		// ステージクリア処理でキャラクタがいるかどうかチェックする場合はfalse.
		public bool IsKeisanTaisyou()
		{
			NetController netcon = NetController.GetInstance();
			// Offline, every character counts.
			if (!netcon.IsOnlineQuestPlaying()) {
				return true;
			}
			else {
				// 協力クエスト中.
				if (!netcon.IsQuestLeader()) {
					// ホストじゃない.
					if (this == apdat_.GetMyHuman()) {
						// 自分自身.
						return true;
					}
					else {
						// その他のプレイヤー.
						if (type_ == 0) {
							return false;
						} else if (type_ == 2 && owner_ == apdat_.GetMyHuman()) {
							// 自分の式神は計算に入れる.
							return true;
						}
						else if (type_ == 2) {
							return false;
						}
						// On a non-host client, other characters count only when they are
						// shikigami (type_ 2) owned by the local human.
						return false;
					}
				}
				else {
					// ホストの場合.
					if (this == apdat_.GetMyHuman()) {
						// 自分自身.
						return true;
					}
					else {
						// その他のプレイヤー.
						if (type_ == 0) {
							return false;
						} else if (type_ == 2 && owner_ == apdat_.GetMyHuman()) {
							// 自分の式神は計算に入れる.
							return true;
						}
						else if (type_ == 2) {
							// On the host, other characters of any type besides 0 and 2 fall
							// through and count.
							return false;
						}
					}
				}
			}
			return true;
		}

		
	}
}
