using java.io;
using java.util;
using bririlin.unity.util;
using main;
using data;

namespace game
{
	/// <summary>
	/// A structure placed on a map. It stands on its anchor chip (xi_, yi_), the bottom-right cell
	/// of its model's structure_ grid; the other cells of the grid point back to the anchor.
	/// </summary>
	public class Building
	{
		private static AppData apdat_;

		// 完成した時に建設数と履歴に残すか(移設の時は切る)
		public static bool log_ = true;

		public Map map_;
		public int xi_, yi_;       // 親(右下)のグリッド座標

		private ChipModel model_;
		private int frame_;         // 向き

		public long buildWait_;     // 完成までの残りフレーム
		public long buildMaxWait_;

		public long second_;        // 収入用の経過秒数(1時間未満の端数)
		public int visitNum_;       // アイテム生産のゲージ
		public int kikonashiNokori_; // 着こなし(親しみ)の残り

		public Vector<Human> humans_ = new Vector<Human>(); // 訪問中の人
		public bool michiganai_;    // 道がつながっていない

		// 店番の状態 0:通常 2:接客中
		public int state_;
		private int stateFrame_;
		public int animFrame_;
		private const int STATE_FRAME = 40;

		public int fukidashiNo_ = -1;
		public int fukidashiTime_;

		public Building()
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
		}

		public Building(Map map, int xi, int yi)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			map_ = map;
			xi_ = xi;
			yi_ = yi;
		}

		/// <summary>
		/// The construction chip while the building is being built (callers ask GetModel(true) for
		/// the real one), so the town's update counts a house's construction down.
		/// </summary>
		public ChipModel GetModel()
		{
			return GetModel(false);
		}

		/// <summary>
		/// real false gives the construction chip while the building is still being built.
		/// </summary>
		public ChipModel GetModel(bool real)
		{
			if (!real && IsConstructing())
			{
				return apdat_.chipModels_[ChipModel.CHIP_KOUZI];
			}
			return model_;
		}

		public int GetModelId()
		{
			return model_ == null ? -1 : model_.id_;
		}

		public void SetModelId(int id, int frame)
		{
			model_ = id == -1 ? null : apdat_.chipModels_[id];
			frame_ = frame;
		}

		public int GetFrame()
		{
			return frame_;
		}

		public MapChip GetMapChip()
		{
			return map_.mapchips_[yi_][xi_];
		}

		public string GetName()
		{
			// 同じモデルの何軒目か
			int num = 0;
			for (int i = 0; i < map_.buildings_.Size(); i++)
			{
				Building b = map_.buildings_.ElementAt(i);
				if (b.GetModelId() == GetModelId())
				{
					num++;
				}
				if (b == this)
				{
					break;
				}
			}
			return StringUtil.Replace(Language.LT("<0>号店"), "" + num);
		}

		public int GetHeight()
		{
			return model_ == null ? 0 : model_.height_;
		}

		public bool Check(int flag)
		{
			return model_ != null && model_.Check(flag);
		}

		public int GetParam(int p)
		{
			return model_ == null ? 0 : model_.GetParam(p);
		}

		// 無人稼動の収入
		public int GetTotalEarnings()
		{
			return GetParam(ChipModel.PARAM_0);
		}

		public int GetDestructCost()
		{
			return model_ == null ? 0 : model_.removal_;
		}

		public bool IsConstructing()
		{
			return buildWait_ > 0;
		}

		/// <summary>
		/// Frame of the construction chip, advancing with the build progress over its frames.
		/// </summary>
		public int GetBuildFrame()
		{
			ChipModel kouzi = apdat_.chipModels_[ChipModel.CHIP_KOUZI];
			int max = kouzi.GetResourceManager().seb[kouzi.seb_].GetMaxFrame();
			if (buildMaxWait_ <= 0 || max <= 1)
			{
				return 0;
			}
			int frame = (int)((buildMaxWait_ - buildWait_) * max / buildMaxWait_);
			return frame < max ? frame : max - 1;
		}

		public void ChangeState(int state)
		{
			state_ = state;
			stateFrame_ = 0;
			animFrame_ = 0;
		}

		/// <summary>
		/// One frame: animation, balloon and construction. True when the building has just been
		/// finished, so the map's tables must be rebuilt.
		/// </summary>
		public bool Update()
		{
			animFrame_ = (animFrame_ + 1) % int.MaxValue;
			if (state_ != 0 && ++stateFrame_ >= STATE_FRAME)
			{
				ChangeState(0);
			}
			if (fukidashiNo_ != -1)
			{
				fukidashiTime_++;
			}
			if (buildWait_ > 0)
			{
				buildWait_--;
				if (buildWait_ == 0)
				{
					BuildEnd(false);
					return true;
				}
			}
			return false;
		}

		#region 建設終了
		public void BuildEnd(bool skip)
		{
			buildWait_ = 0;
			GetMapChip().BuildEnd(skip);
			if (log_ && !map_.loading_ && model_ != null)
			{
				model_.buildNum_++;
				apdat_.scene_.AddTextHistory(map_, StringUtil.Replace(Language.LT("<0>が完成しました。"), model_.name_), null);
			}
		}

		// 完成後に周りとの組み合わせ(コマ)を合わせ直す
		public void UpdateCombinations()
		{
			if (!IsConstructing())
			{
				GetMapChip().BuildEnd(true);
			}
		}
		#endregion

		#region 解体終了
		/// <summary>
		/// Clears every chip of the footprint that belongs to this building (the anchor, the cells
		/// pointing back to it and their own part buildings) and takes them off the map's list.
		/// </summary>
		public void DestructEnd(bool dust)
		{
			if (model_ != null)
			{
				for (int i = 0; i < model_.structure_.Length; i++)
				{
					for (int j = 0; j < model_.structure_[i].Length; j++)
					{
						int x = xi_ - (model_.structure_[i].Length - 1) + j;
						int y = yi_ - (model_.structure_.Length - 1) + i;
						if (!map_.CheckDataRange(x, y))
						{
							continue;
						}
						MapChip chip = map_.mapchips_[y][x];
						ModelObject obj = chip.modelObj_;
						if (obj == null || (obj.building_ != this && (obj.parentXi_ != xi_ || obj.parentYi_ != yi_)))
						{
							continue;
						}
						if (obj.building_ != null && obj.building_ != this)
						{
							map_.buildings_.RemoveElement(obj.building_);
						}
						chip.DestructEnd(dust);
					}
				}
			}
			map_.buildings_.RemoveElement(this);
		}
		#endregion

		#region シリアライズ
		/// <summary>
		/// Layout: model id, frame, anchor x and y as shorts; build waits, income seconds as longs;
		/// visit gauge and kikonashi as ints. Deserialize reads the same order.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteShort(os, (short)GetModelId());
			StreamUtil.WriteShort(os, (short)frame_);
			StreamUtil.WriteShort(os, (short)xi_);
			StreamUtil.WriteShort(os, (short)yi_);
			StreamUtil.WriteLong(os, buildWait_);
			StreamUtil.WriteLong(os, buildMaxWait_);
			StreamUtil.WriteLong(os, second_);
			StreamUtil.WriteInt(os, visitNum_);
			StreamUtil.WriteInt(os, kikonashiNokori_);
		}

		public void Deserialize(InputStream stream)
		{
			int model = StreamUtil.ReadShort(stream);
			int frame = StreamUtil.ReadShort(stream);
			SetModelId(model, frame);
			xi_ = StreamUtil.ReadShort(stream);
			yi_ = StreamUtil.ReadShort(stream);
			buildWait_ = StreamUtil.ReadLong(stream);
			buildMaxWait_ = StreamUtil.ReadLong(stream);
			second_ = StreamUtil.ReadLong(stream);
			visitNum_ = StreamUtil.ReadInt(stream);
			kikonashiNokori_ = StreamUtil.ReadInt(stream);
		}

		// 訪問中の人は保存しないので、読み込み済みの人から拾い直す
		public void DeserializeFinal()
		{
			humans_.RemoveAllElements();
			for (int i = 0; i < apdat_.humans_.Size(); i++)
			{
				Human human = apdat_.humans_.ElementAt(i);
				if (human.visit_ == this)
				{
					humans_.AddElement(human);
				}
			}
		}
		#endregion
	}
}
