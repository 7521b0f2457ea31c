/*
 * Models one dropped reward (coin, treasure chest or experience) that lies on the map, animates
 * through a small state machine and grants its contents when Apply is called. Constructors fix the
 * start and end positions and the payload. Update advances frame_ and moves the state toward
 * STATE_DISPOSE, while GetDrawPos, GetDrawX/Y and the GetSeb methods turn state and frame into a
 * position and a sprite frame. Serialize and Deserialize write and read the same fixed sequence of
 * ints, so the two must change together. One static AppData, cached by whichever constructor runs
 * first, is shared by all instances.
 */
using System;
using UnityEngine;

using bririlin.unity.util;
using bririlin.unity.graph;
using main;

namespace game
{
	public class Reward
	{
		public const int TYPE_COIN = 0;
		public const int TYPE_TAKARABAKO = 1;
		public const int TYPE_EXP = 2;
		public const int TYPE_END = 3;
		
		public const int STATE_APPEAR = 0;
		public const int STATE_WAIT = 1;
		public const int STATE_OPEN = 2;
		public const int STATE_DISPOSE = 3;
		public const int STATE_DISPOSE_WAIT = 4;
		public const int STATE_GETTED = 5;

		// 宝箱のフレーム
		public const int TAKARABAKO_FRAME_LOW = 6;
		public const int TAKARABAKO_FRAME_MIDDLE = 7;
		public const int TAKARABAKO_FRAME_HIGH = 8;

		public const int END_FRAME_APPEAR = 20;
		
		/// <summary>
		/// Shared by all rewards and filled lazily by the constructors; Deserialize and Apply read
		/// it without a null check, so some constructor must have run first.
		/// </summary>
		private static AppData apdat_ = null;
	
		public int id_ = 0;
				
		public int frame_ = 0;
		public int type_ = -1;
		public int value_ = -1;
		public Equip valueEquip_ = null;
		public data.ItemData valueItem_ = null;		// item
		public data.Character valueChara_ = null;		// character
		public int state_ = -1;
		public int sx_ = 0;
		public int sy_ = 0;
		public int ex_ = 0;
		public int ey_ = 0;

		public int zokusei_ = -1;

		// 適当な宝箱
		public int takarabakoFrame_ = -1;

		/// <summary>
		/// Countdown in Update calls; -1 means no countdown is running.
		/// </summary>
		public int disposeWait_ = -1;

		/// <summary>
		/// Used before Deserialize; it starts in STATE_WAIT, whereas every other constructor goes
		/// through init and starts in STATE_APPEAR.
		/// </summary>
		public Reward()
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			ChangeState(STATE_WAIT);
		}
		/// <summary>
		/// The single-point overloads pass the same point as start and end, so the appear arc stays
		/// in place instead of travelling.
		/// </summary>
		public Reward(int type, int x, int y, int value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, x, y, x, y);
			this.value_ = value;
		}
		public Reward(int type, int sx, int sy, int ex, int ey, int value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, sx, sy, ex, ey);
			this.value_ = value;
		}
		public Reward(int type, int x, int y, data.EquipData value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, x, y, x, y);
			valueEquip_ = new Equip(value, AppData.Random(6));
		}
		public Reward(int type, int sx, int sy, int ex, int ey, data.EquipData value, int zokusei = -1)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, sx, sy, ex, ey);
			// With no element given, one is drawn with AppData.Random(6), as in the single-point
			// equipment overload.
			if(zokusei == -1)
			{
				zokusei = AppData.Random(6);
			}
			valueEquip_ = new Equip(value, zokusei);
			int rand = AppData.Random(100);
			// Values of rand below 85 draw from half the range. For example, if
			// GetJyougenKaihouLevel returns 9, this branch passes 4 to Random and the else branch
			// passes 8, so high levels come only from the else branch.
			if(rand < 85)
			{
				valueEquip_.level_ = 1 + AppData.Random((value.GetJyougenKaihouLevel() - 1) / 2);
			}
			else
			{
				valueEquip_.level_ = 1 + AppData.Random(value.GetJyougenKaihouLevel() - 1);
			}
		}
		public Reward(int type, int x, int y, data.ItemData value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, x, y, x, y);
			this.valueItem_ = value;
		}
		public Reward(int type, int sx, int sy, int ex, int ey, data.ItemData value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, sx, sy, ex, ey);
			this.valueItem_ = value;
		}
		public Reward(int type, int x, int y, data.Character value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, x, y, x, y);
			this.valueChara_ = value;
		}
		public Reward(int type, int sx, int sy, int ex, int ey, data.Character value)
		{
			if(apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			init(type, sx, sy, ex, ey);
			this.valueChara_ = value;
		}		
		
		/// <summary>
		/// Every constructor except the parameterless one funnels through here, so the state and
		/// frame reset always happen after the positions are set.
		/// </summary>
		void init(int type, int sx, int sy, int ex, int ey)
		{
			this.type_ = type;
			this.sx_ = sx;
			this.sy_ = sy;
			this.ex_ = ex;
			this.ey_ = ey;
			ChangeState(STATE_APPEAR);
		}

		public void Serialize(java.io.OutputStream os )
		{
			bririlin.unity.util.StreamUtil.WriteInt( os , id_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , frame_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , type_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , value_ );
			// A flag of -1 or 1 comes before the equipment, because an Equip is written as a full
			// structure rather than an id.
			if(valueEquip_ == null)
			{
				bririlin.unity.util.StreamUtil.WriteInt( os , -1 );
			}
			else
			{
				bririlin.unity.util.StreamUtil.WriteInt( os , 1 );
				valueEquip_.Serialize( os );
			}
			// Items and characters are stored by id and resolved again from AppData tables on
			// load; -1 marks an absent one.
			int itemId = -1;
			if(valueItem_ != null)
			{
				itemId = valueItem_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteInt( os , itemId );

			itemId = -1;
			if(valueChara_ != null)
			{
				itemId = valueChara_.id_;
			}
			bririlin.unity.util.StreamUtil.WriteInt( os , itemId );
			bririlin.unity.util.StreamUtil.WriteInt( os , zokusei_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , state_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , sx_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , sy_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , ex_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , ey_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , takarabakoFrame_ );
			bririlin.unity.util.StreamUtil.WriteInt( os , disposeWait_ );
		}
		public void Deserialize(java.io.InputStream stream)
		{
			id_ = StreamUtil.ReadInt(stream);
			frame_ = StreamUtil.ReadInt(stream);
			type_ = StreamUtil.ReadInt(stream);
			value_ = StreamUtil.ReadInt(stream);
			// Any flag other than -1 is read as "equipment follows". The reads must match
			// Serialize's order exactly.
			int valueEquipExist = StreamUtil.ReadInt(stream);
			if(valueEquipExist != -1)
			{
				valueEquip_ = new Equip();
				valueEquip_.Deserialize(stream);
			}
			int itemId = StreamUtil.ReadInt( stream );
			if( itemId != -1 )
			{
				valueItem_ = apdat_.itemData_[ itemId ];
			}

			itemId = StreamUtil.ReadInt( stream );
			if( itemId != -1 )
			{
				valueChara_ = apdat_.characters_[ itemId ];
			}
			zokusei_ = StreamUtil.ReadInt(stream);
			state_ = StreamUtil.ReadInt(stream);
			sx_ = StreamUtil.ReadInt(stream);
			sy_ = StreamUtil.ReadInt(stream);
			ex_ = StreamUtil.ReadInt(stream);
			ey_ = StreamUtil.ReadInt(stream);
			takarabakoFrame_ = StreamUtil.ReadInt(stream);
			disposeWait_ = StreamUtil.ReadInt(stream);
		}
		
		public void ChangeState(int state)
		{
			// Every transition restarts frame_, so per-state timings such as the 30-frame open
			// count from zero.
			this.frame_ = 0;
			this.state_ = state;
			// An opened coin drops its chest frame so that GetSebId and GetSebFrame fall through
			// to the coin sprite.
			if(this.state_ == STATE_OPEN
			&& this.type_ == TYPE_COIN
			&& this.takarabakoFrame_ != -1)
			{
				this.takarabakoFrame_ = -1;
			}			
		}
		
		public void Update()
		{
			// The countdown runs only while appearing or waiting. For example, after
			// SetDisposeWait(3), the third Update in those states switches to STATE_DISPOSE.
			if(state_ == STATE_APPEAR || state_ == STATE_WAIT)
			{
				if(this.disposeWait_ != -1)
				{
					this.disposeWait_--;
					if(this.disposeWait_ == 0)
					{
						ChangeState(STATE_DISPOSE);
					}
				}
			}

			if(state_ == STATE_OPEN)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
				
				// Opening lasts 30 updates and then hands over to STATE_DISPOSE.
				if(frame_ >= 30)
				{
					ChangeState(STATE_DISPOSE);
				}
				
			}else if(state_ == STATE_APPEAR)
			{
				frame_ = (frame_ + 1) % int.MaxValue;

			}else if(state_ == STATE_WAIT)
			{
				frame_ = (frame_ + 1) % int.MaxValue;
			}
		}
		
		public int GetDrawX()
		{
			if(state_ == STATE_APPEAR)
			{
				return (int)GetDrawPos()[0];
			}else
			{
				return ex_;
			}
		}
		public int GetDrawY()
		{
			if(state_ == STATE_APPEAR)
			{
				// Subtracting the height component lifts the sprite upward on screen. GetDrawPos
				// fills a shared buffer, so each call refreshes it before it is read.
				return (int)(GetDrawPos()[1] - GetDrawPos()[2]);
			}else
			{
				return ey_;
			}
		}

		/// <summary>
		/// Static scratch array returned by GetDrawPos and reused by every instance; callers must
		/// read it before the next call to GetDrawPos on any reward.
		/// </summary>
		static float[] _appear_point = new float[3];
		public float[] GetDrawPos()
		{
			_appear_point[0] = (float)ex_;
			_appear_point[1] = (float)ey_;
			_appear_point[2] = 0.0f;
			
			if(state_ == STATE_APPEAR)
			{
				int t = frame_;
				
				int sx = sx_;
				int sy = sy_;
				int ex = ex_;
				int ey = ey_;
				
				// The horizontal travel is spread over 30 frames. For example, sx=0 and ex=60
				// gives 2 per frame, so x is 20 at t=10.
				float moveXPerFrame = (float)(ex - sx) / 30;
				float moveYPerFrame = (float)(ey - sy) / 30;

				float x = (float)(sx + moveXPerFrame * t);
				float y = (float)(sy + moveYPerFrame * t);
				
				// The first END_FRAME_APPEAR frames use the larger arc (40, END_FRAME_APPEAR).
				// After that, a smaller one (8, 10) is timed from frame 20.
				if(frame_ < END_FRAME_APPEAR)
				{
					float z = AppData.GetParabolaValue(40, END_FRAME_APPEAR, t);
					_appear_point[0] = x;
					_appear_point[1] = y;
					_appear_point[2] = z;
					
				}else
				{
					_appear_point[0] = x;
					_appear_point[1] = y;
					_appear_point[2] = AppData.GetParabolaValue(8, 10, frame_ - END_FRAME_APPEAR);
				}
			}else if(state_ == STATE_OPEN)
			{
				// Only opened coins and exp without a chest frame get a height; other cases keep
				// the resting point with zero height.
				if(type_ != TYPE_TAKARABAKO && takarabakoFrame_ == -1)
				{
					if(type_ == TYPE_COIN)
					{
						_appear_point[0] = ex_;
						_appear_point[1] = ey_;
						_appear_point[2] = Graph.Easing(0, 32, END_FRAME_APPEAR, frame_, 80);
					}else if(type_ == TYPE_EXP)
					{
						_appear_point[0] = ex_;
						_appear_point[1] = ey_;
						_appear_point[2] = 32;
					}
				}
			}
			
			return _appear_point;
		}

		public int GetSebId()
		{
			// A chest frame overrides the type, so such a reward draws with the chest sprite
			// whatever its type is.
			if(takarabakoFrame_ != -1)
			{
				return 208;
			}
			if(type_ == TYPE_COIN)
			{
				if(state_ == STATE_OPEN)
				{
					return 232;
				}else
				{
					return 233;
				}
			}else if(type_ == TYPE_TAKARABAKO)
			{
				return 208;
			}else if(type_ == TYPE_EXP)
			{
				return 32;
			}
			return 208;
		}

		public int GetSebFrame()
		{
			if(takarabakoFrame_ != -1)
			{
				if(state_ == STATE_OPEN)
				{
					// Open chest frames sit 10 above their closed counterparts in the sprite.
					return takarabakoFrame_ + 10;
				}else
				{
					return takarabakoFrame_;
				}
			}
			if(type_ == TYPE_TAKARABAKO)
			{
				if(state_ == STATE_OPEN)
				{
					return 10;
				}
			}else if(type_ == TYPE_COIN)
			{
				if(state_ == STATE_OPEN)
				{
					// An opening coin steps through frames 10 to 17 and then holds at 10.
					if(frame_ < 8)
					{
						return 10 + frame_;
					}else
					{
						return 10;
					}
				}else
				{
					// A closed coin loops its animation. For example, with a sprite of 4 frames,
					// frame_ 6 shows frame 2.
					return frame_ % apdat_.resCom_.seb[GetSebId()].GetMaxFrame();
				}
			}else if(type_ == TYPE_EXP)
			{
				return 2;
			}
			return 0;
		}

		public void Apply()
		{
			if(type_ == TYPE_EXP)
			{
			}else if(type_ == TYPE_COIN)
			{
				apdat_.AddMoney(value_, 0);
			}else if(type_ == TYPE_TAKARABAKO)
			{
				// A chest holds at most one payload in effect: equipment wins over an item, and an
				// item wins over a character.
				if(valueEquip_ != null)
				{
					apdat_.AddEquip(valueEquip_);
				}
				else if(valueItem_ != null)
				{
					valueItem_.AddStock( 1 );
				}
				else if(valueChara_ != null)
				{
					Human human = new Human(2, valueChara_.id_);
					human.owner_ = apdat_.GetMyHuman();
					human.map_ = apdat_.GetMyHuman().mapHome_;
					human.mapHome_ = apdat_.GetMyHuman().mapHome_;
					
					// The nakamaRank_ entries act as weights for a rank draw. For example, with
					// weights [5,3,2] and petRandom 6, the running total passes 6 at index 1, so
					// petRank_ is 2. If no total exceeds the draw, the rank stays 1.
					int totalEnemyRank = 0;
					for(int i=0; i<apdat_.battle_.data_.nakamaRank_.Length; i++)
					{
						totalEnemyRank += apdat_.battle_.data_.nakamaRank_[i];
					}
					int petRandom = AppData.Random(totalEnemyRank);
					human.petRank_ = 1;
					int total = 0;
					for(int i=0; i<apdat_.battle_.data_.nakamaRank_.Length; i++)
					{
						total += apdat_.battle_.data_.nakamaRank_[i];
						if(petRandom < total)
						{
							human.petRank_ = 1 + i;
							break;
						}						
					}
					
					java.util.Vector<MapChip> positions = human.map_.GetStartPos();
					MapChip mapChip = positions.FirstElement();
					// The recruit is placed at the first start position of the player's home map,
					// offset by 12 on each axis.
					human.x_ = mapChip.drawX_ + 12;
					human.y_ = mapChip.drawY_ + 12;
					// The level follows the battle's enemy level, clamped between 1 and the
					// player's job level.
					human.petLevel_ = AppData.Clamp(apdat_.battle_.data_.levelEnemy_, 1,
					                                apdat_.GetMyHuman().GetJobLevel());
					human.ChangeState(0, false);
					apdat_.humans_.AddElement(human);
					_hunman = human;
				}
			}
		}
		
		/// <summary>
		/// Null until a character reward has been applied; GetRewardHuman returns it so callers can
		/// reach the recruited Human.
		/// </summary>
		private Human _hunman = null;
		public Human GetRewardHuman()
		{
			return _hunman;
		}

		public void SetDisposeWait(int wait)
		{
			disposeWait_ = wait;
		}
	}
}
