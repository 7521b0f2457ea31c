namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using bririlin.unity.util;
	using main;

	/// <summary>
	/// Screens of the town's information that the first commit has no draw code for: the town as a
	/// whole, its buildings, features and developments, the list of towns, the warehouse, a
	/// request's equipment rewards, a comment and the start of a quest.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the town information screens: a window with the title and the rows the update
		/// reads. Rows taken by select_ give 0x20000 | row and SELECT (DrawRow); the town's buttons
		/// 0xF0000 | 1-6 (value2_); the building list's tabs 0x50000 | category and, for one town,
		/// その町へ select2_ 0; the warehouse's 受け取る SELECT; a comment and the start of a
		/// development a touch anywhere. False for any other screen.
		/// </summary>
		private bool _drawMachi(Graphics g)
		{
			string title;
			java.util.Vector<string> rows = new java.util.Vector<string>();
			// 0: rows only, 1: rows give select_, 2: a touch anywhere
			int touch = 1;
			if (type_ == TYPE.MACHI_ZENTAI)
			{
				// 町の数字と、各画面へのボタン (value2_)
				game.Scene scene = apdat_.scene_;
				title = (string)apdat_.save_.strs[0];
				rows.AddElement(LT("建物") + " " + scene.GetBuildingNum() + "  " + LT("住人") + " " + apdat_.GetResidentNum());
				rows.AddElement(LT("ペット") + " " + scene.GetPetNum() + "/" + scene.GetPetNumMax() + "  " + LT("フレンド") + " " + scene.GetFriendNum() + "/" + scene.GetFriendNumMax());
				rows.AddElement(LT("町の特徴") + " " + scene.GetMachiTokutyouNumEnable() + "/" + scene.GetMachiTokutyouNum() + "  " + LT("町") + " " + scene.GetEnableTownMapCount() + "/" + scene.GetTownMapList().Size());
				rows.AddElement(LT("お金") + " " + apdat_.GetMoney() + "  " + LT("ﾌﾚﾝﾄﾞPt") + " " + apdat_.GetFriendPoint());
				touch = 0;
			}
			else if (type_ == TYPE.BUILDING_LIST)
			{
				title = LT("建物一覧") + " " + data.ChipModel.CATEGORY_NAME[buildCategory_];
				foreach (int[] entry in buildList_[buildCategory_])
				{
					rows.AddElement(apdat_.chipModels_[entry[1]].name_ + " ×" + entry[0]);
				}
			}
			else if (type_ == TYPE.MACHI_TOKUTYOU)
			{
				// 条件を満たした特徴は ON/OFF を切り替える
				title = LT("町の特徴");
				for (int i = 0; i < ary2_.Size(); i++)
				{
					data.MachiTokutyouData d = (data.MachiTokutyouData)ary2_.ElementAt(i);
					rows.AddElement(d.name_ + " " + (d.term_ok_ ? (d.enable_ ? "ON" : "OFF") : d.explainTerm_));
				}
			}
			else if (type_ == TYPE.MACHI_OKOSHI_LIST)
			{
				title = LT("町おこし") + " " + LT("ﾌﾚﾝﾄﾞPt") + " " + apdat_.GetFriendPoint();
				for (int i = 0; i < ary1_.Size(); i++)
				{
					data.MachiOkoshiData d = (data.MachiOkoshiData)ary1_.ElementAt(i);
					bool running = false;
					for (int j = 0; j < apdat_.machiokoshi_.Size(); j++)
					{
						running |= apdat_.machiokoshi_.ElementAt(j).data_ == d;
					}
					rows.AddElement(d.name_ + " " + d.cost_ + "pt " + d.minute_ + LT("分") + (running ? " " + LT("開催中") : ""));
				}
			}
			else if (type_ == TYPE.MACHI_OKOSHI_START)
			{
				// 町の仲間がお祝い
				title = StringUtil.Replace(LT("<0>スタート!!"), apdat_.machiOkoshiData_[value0_].name_);
				for (int i = 0; i < ary1_.Size(); i++)
				{
					rows.AddElement(((game.Human)ary1_.ElementAt(i)).GetName());
				}
				touch = 2;
			}
			else if (type_ == TYPE.MACHI_LIST2 || type_ == TYPE.KOUNYUU_MACHI_LIST2)
			{
				title = LT("町の一覧");
				for (int i = 0; i < ary1_.Size(); i++)
				{
					game.Map map = (game.Map)ary1_.ElementAt(i);
					rows.AddElement(map.GetName() + (map.enable_ ? "" : " " + LT("未開放")));
				}
			}
			else if (type_ == TYPE.SOUKO)
			{
				// 倉庫にたまったお金と品物
				title = LT("倉庫");
				rows.AddElement(LT("お金") + " " + (long)apdat_.save_.lngs[2]);
				for (int i = 0; i < ary1_.Size(); i++)
				{
					data.ItemData item = (data.ItemData)ary1_.ElementAt(i);
					rows.AddElement(item.name_ + " ×" + item.tmpCount_);
				}
				touch = 0;
			}
			else if (type_ == TYPE.IRAI_HOUSYUU_UKETORI_KAKUNIN)
			{
				title = LT("報酬を選んでください");
				for (int i = 0; i < ary2_.Size(); i++)
				{
					rows.AddElement(((data.EquipData)ary2_.ElementAt(i)).name_);
				}
			}
			else if (type_ == TYPE.COMMENT_WINDOW || type_ == TYPE.QUEST_START)
			{
				title = type_ == TYPE.QUEST_START ? LT("クエスト開始!!") : string.Empty;
				foreach (string line in (text_ ?? string.Empty).Split('\n'))
				{
					rows.AddElement(line);
				}
				touch = type_ == TYPE.QUEST_START ? 0 : 2;
			}
			else
			{
				return false;
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 6;
			int w = p[WNDRET_WIDTH] - 20;
			if (type_ == TYPE.BUILDING_LIST)
			{
				// 分類のタブの下から
				for (int i = 0; i < data.ChipModel.CATEGORY_NAME.Length; i++)
				{
					int tx = x + i * (w / 3);
					g.SetColor(i == buildCategory_ ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
					g.DrawString(data.ChipModel.CATEGORY_NAME[i], tx + 4, y + 6);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, tx, y, w / 3 - 2, 24, 0x50000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				y += 28;
			}
			g.PushFont(10);
			for (int i = 0; i < rows.Size(); i++)
			{
				if (touch == 1)
				{
					DrawRow(g, rows.ElementAt(i), i, x, y + i * 20, w, 20);
				}
				else
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(rows.ElementAt(i), x + 4, y + i * 16);
				}
			}
			g.PopFont();
			int bottom = p[WNDRET_BOX_BOTTOM] - 28;
			if (type_ == TYPE.MACHI_ZENTAI)
			{
				string[] buttons = new string[] { LT("建物一覧"), LT("ペット"), LT("フレンド"), LT("町の一覧"), LT("町の特徴"), LT("町おこし") };
				for (int i = 0; i < buttons.Length; i++)
				{
					DrawButton(g, buttons[i], x + (i % 2) * (w - 100), bottom - (2 - i / 2) * 28, 0xF0000 | (i + 1));
				}
			}
			else if (type_ == TYPE.BUILDING_LIST && map_ != null)
			{
				// 1つの町の一覧: その町へ行く
				DrawButton(g, LT("その町へ"), x + (w - 100) / 2, bottom, 0xC0000);
			}
			else if (type_ == TYPE.SOUKO)
			{
				DrawButton(g, LT("受け取る"), x + (w - 100) / 2, bottom, 0xC0000 | 100);
			}
			else if (touch == 2)
			{
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			return true;
		}
	}
}
