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
			if (DrawQuestChoice(g))
			{
				return true;
			}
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
			else if (type_ == TYPE.NEW_PET)
			{
				// 仲間にする (select2_ 100) か、お別れする (101)
				title = LT("仲間になりたそうにこちらを見ている");
				rows.AddElement(human_.GetName() + " Lv" + human_.GetPetLevel());
				int[] wp = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, title);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(rows.ElementAt(0), wp[WNDRET_LEFT] + 10, wp[WNDRET_BOX_TOP] + 6);
				string[] buttons = new string[] { LT("仲間にする"), LT("お別れする") };
				for (int i = 0; i < buttons.Length; i++)
				{
					DrawButton(g, buttons[i], wp[WNDRET_LEFT] + 10 + i * 110, wp[WNDRET_BOX_BOTTOM] - 30, 0xC0000 | 100 + i);
				}
				return true;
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
			int bottom = p[WNDRET_BOX_BOTTOM];
			int barX = p[WNDRET_LEFT] + p[WNDRET_WIDTH] - 18;
			g.SetColor(AppData.COLOR_WHITE);
			if (type_ == TYPE.QUEST_CLEAR3)
			{
				// Init の一覧(16 の行)を窓の高さに並べ、行や右のバーのドラッグで動かす
				numMaxViewH_ = (bottom - y) / listBoxHeight_;
				listViewH_ = numMaxViewH_ * listBoxHeight_;
				ScrollList(listBoxHeight_, space_, false, false);
				apdat_.DrawVerticalScroll00(g, barX, y, 8, listViewH_, -touchScroll_, GetLinesNum() * listBoxHeight_, listViewH_);
				g.ClipRect(x, y, barX - x, listViewH_, true);
				y += touchScroll_;
				bottom = int.MaxValue;
			}
			// 窓に入るだけの行
			for (int i = 0; i < rows.Size() && y + i * 16 + 16 <= bottom; i++)
			{
				g.DrawString(rows.ElementAt(i), x, y + i * 16);
			}
			if (type_ == TYPE.QUEST_CLEAR3)
			{
				g.PopClip();
			}
			if (touch > 0)
			{
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.GRADATION_BOX, touch, TouchOption.Create().Margin(0, 0, 0, 0));
			}
			else if (touch == 0)
			{
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			if (type_ == TYPE.QUEST_CLEAR3)
			{
				// 行のタップは次へ、行やバーからのドラッグは一覧を動かす
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, p[WNDRET_BOX_TOP] + 6, barX - 6 - x, listViewH_, touch, TouchOption.Create(1));
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, p[WNDRET_BOX_TOP] + 6, barX + 14 - x, listViewH_, 0, TouchOption.Drag(1, 1).Flag(1));
			}
			return true;
		}
		/// <summary>
		/// The screens a quest is chosen on: the kinds of quest, the quest groups of a kind and the
		/// quests of a group, the party for it. A touch on row i sets select_ and presses SELECT; on
		/// the quest list and the party the start button sets select2_ 100, on the kinds and the
		/// groups the stamina button select_ 100, as their updates wait for. False for any other
		/// screen.
		/// </summary>
		private bool DrawQuestChoice(Graphics g)
		{
			string title;
			java.util.Vector<string> rows = new java.util.Vector<string>();
			if (type_ == TYPE.QUEST_MENU)
			{
				// 通常・ボーナス・オンライン広場: select_ is the kind
				title = LT("クエスト") + " " + LT("スタミナ") + " " + apdat_.GetStamina(apdat_.GetMyHuman()) + "/" + apdat_.GetStaminaMax();
				for (int i = 0; i < ary1_.Size(); i++)
				{
					rows.AddElement((string)ary1_.ElementAt(i));
				}
			}
			else if (type_ == TYPE.QUEST_GROUP_LIST)
			{
				title = data.QuestGroupData.TYPE_NAME[value1_];
				for (int i = 0; i < ary1_.Size(); i++)
				{
					rows.AddElement(((data.QuestGroupData)ary1_.ElementAt(i)).GetName());
				}
			}
			else if (type_ == TYPE.QUEST_LIST)
			{
				// 見つけていないクエストは名前を伏せる
				title = apdat_.questGroupData_[value1_].GetName();
				for (int i = 0; i < ary1_.Size(); i++)
				{
					data.QuestData quest = (data.QuestData)ary1_.ElementAt(i);
					string name = quest.state_ == data.QuestData.STATE_FINDED ? quest.name_ : LT("？？？");
					rows.AddElement(name + (quest.clear_ ? " " + LT("クリア") : ""));
				}
			}
			else if (type_ == TYPE.PET_LIST)
			{
				// 仲間のペット: select_ opens its info
				title = LT("ペット") + " " + ary1_.Size();
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Human pet = (Human)ary1_.ElementAt(i);
					rows.AddElement(pet.GetName() + " Lv" + pet.GetPetLevel());
				}
			}
			else if (type_ == TYPE.FRIEND_SENTAKU_LIST)
			{
				// 一緒に行く仲間: the list of page_, the party (ary2_) marked
				title = LT("一緒に行く仲間") + " " + ary2_.Size() + "/3";
				java.util.Vector<Human> list = (java.util.Vector<Human>)ary1_.ElementAt(page_);
				for (int i = 0; i < list.Size(); i++)
				{
					Human human = list.ElementAt(i);
					rows.AddElement((ary2_.Contains(human) ? "* " : "") + human.GetName());
				}
			}
			else
			{
				return false;
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 6;
			int w = p[WNDRET_WIDTH] - 20;
			// 行は出発ボタン・スタミナ回復ボタン(select_ 100)の上に収める
			bool start = type_ == TYPE.QUEST_LIST || type_ == TYPE.FRIEND_SENTAKU_LIST;
			bool stamina = type_ == TYPE.QUEST_MENU || type_ == TYPE.QUEST_GROUP_LIST;
			int bottom = start || stamina ? p[WNDRET_BOX_BOTTOM] - 34 : p[WNDRET_BOX_BOTTOM];
			int rowHeight = rows.Size() > 0 ? System.Math.Min(20, (bottom - y) / rows.Size()) : 20;
			for (int i = 0; i < rows.Size(); i++)
			{
				DrawRow(g, rows.ElementAt(i), i, x, y + i * rowHeight, w, rowHeight);
			}
			if (start)
			{
				DrawButton(g, LT("出発"), x + (w - 100) / 2, p[WNDRET_BOX_BOTTOM] - 30, 0xC0000 | 100);
			}
			else if (stamina)
			{
				DrawButton(g, LT("スタミナ回復"), x + (w - 100) / 2, p[WNDRET_BOX_BOTTOM] - 30, 0x20000 | 100);
			}
			return true;
		}
	}
}
