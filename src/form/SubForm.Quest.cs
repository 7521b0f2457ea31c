namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using game;
	using main;

	/// <summary>
	/// Screens of quests, battles, skills and pets that the first commit has no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the quest, battle, skill and pet screens: a window with the title and the rows of
		/// the data the update reads, and the touch values the update waits for. False for any
		/// other screen.
		/// </summary>
		private bool _drawQuest(Graphics g)
		{
			string title = null;
			java.util.Vector<string> rows = new java.util.Vector<string>();
			// 全画面のタッチで押す値(0 ならキーだけ)
			int touch = 0xC0000 | 1;
			if (type_ == TYPE.QUEST_CLEAR)
			{
				// 戦いの成績と報酬
				title = LT("クエストクリア!!");
				rows.AddElement(apdat_.battle_.data_.name_);
				rows.AddElement(LT("たおした敵") + " " + list1_[0]);
				rows.AddElement(LT("クリアタイム") + " " + list1_[1] + LT("秒"));
				rows.AddElement(LT("やられた数") + " " + list1_[2]);
				rows.AddElement(LT("コンティニュー") + " " + list1_[3]);
				rows.AddElement(LT("ランク") + " " + new string('★', apdat_.battle_.GetRank() - 4));
			}
			else if (type_ == TYPE.QUEST_CLEAR1 || type_ == TYPE.QUEST_CLEAR4 && page_ == 1)
			{
				// 経験値: 出撃した仲間のレベル
				title = LT("経験値") + " +" + value1_;
				for (int i = 0; i < ary2_.Size(); i++)
				{
					Human human = (Human)ary2_.ElementAt(i);
					int level = human.IsMyChara() ? human.GetJobLevel() : human.GetPetLevel();
					rows.AddElement(human.GetName() + " Lv" + level + (list2_[i] != 0 ? " " + LT("レベルアップ!!") : ""));
				}
			}
			else if (type_ == TYPE.QUEST_CLEAR2)
			{
				// 町で待つペットにも経験値
				title = LT("町のペットも経験値をもらいます");
				java.util.Vector<Human> pets = apdat_.GetPetList();
				for (int i = 0; i < pets.Size(); i++)
				{
					Human pet = pets.ElementAt(i);
					if (!apdat_.GetMyHuman().pets_.Contains(pet))
					{
						rows.AddElement(pet.GetName() + " Lv" + pet.GetPetLevel());
					}
				}
			}
			else if (type_ == TYPE.QUEST_CLEAR3)
			{
				// 手に入れたもの
				title = LT("手に入れたもの");
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Reward reward = (Reward)ary1_.ElementAt(i);
					if (reward.type_ == Reward.TYPE_COIN)
					{
						rows.AddElement(reward.value_ + LT("ゴールド"));
					}
					else if (reward.valueEquip_ != null)
					{
						rows.AddElement(reward.valueEquip_.equipData_.name_);
					}
					else if (reward.valueItem_ != null)
					{
						rows.AddElement(reward.valueItem_.name_);
					}
					else if (reward.valueChara_ != null)
					{
						rows.AddElement(reward.valueChara_.name_);
					}
				}
			}
			else if (type_ == TYPE.LEVEL_UP)
			{
				title = LT("レベルアップ!!");
				int level = human_.GetJobData() != null ? human_.GetJobLevel() : human_.GetPetLevel();
				rows.AddElement(human_.GetName() + " Lv" + value0_ + " → Lv" + level);
				touch = 0;
			}
			else if (type_ == TYPE.GAMEOVER)
			{
				title = LT("ゲームオーバー");
				touch = -1;
			}
			else
			{
				return false;
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, title);
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 6;
			g.SetColor(AppData.COLOR_WHITE);
			// 窓に入るだけの行
			for (int i = 0; i < rows.Size() && y + i * 16 + 16 <= p[WNDRET_BOX_BOTTOM]; i++)
			{
				g.DrawString(rows.ElementAt(i), x, y + i * 16);
			}
			if (touch > 0)
			{
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.GRADATION_BOX, touch, TouchOption.Create().Margin(0, 0, 0, 0));
			}
			else if (touch == 0)
			{
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			return true;
		}
	}
}
