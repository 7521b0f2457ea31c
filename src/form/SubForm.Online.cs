namespace form
{
	using bririlin.unity.ui;
	using main;
	using network;

	/// <summary>
	/// Draw branches of the online screens the first commit draws nothing for: the plaza menu,
	/// logging in and out of the game server, the list of lobbies, the friend list of the
	/// plaza, the adventurers' guild (its friend ID search) and the partners of a co-op quest's clear.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws this screen when it is one of the online screens; false for any other.
		/// </summary>
		private bool DrawOnline(Graphics g)
		{
			if (type_ == TYPE.LOBBY_MENU)
			{
				// 0 通常の広場, 1 オンライン広場: the update takes select_ on SELECT
				string[] rows = new string[ary1_.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					rows[i] = (string)ary1_.ElementAt(i);
				}
				DrawOnlineRows(g, LT("広場"), rows, 30);
				return true;
			}
			if (type_ == TYPE.LOGIN_LOBBY || type_ == TYPE.LOGOUT_LOBBY)
			{
				// 通信中: the update waits for its thread, no key
				int[] p = DrawWindow(g, WINDOW_WIDTH, 60, 0, string.Empty);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(type_ == TYPE.LOGIN_LOBBY ? LT("ログイン中…") : LT("ログアウト中…"), p[WNDRET_LEFT] + p[WNDRET_WIDTH] / 2, p[WNDRET_BOX_TOP] + 20, 2);
				return true;
			}
			if (type_ == TYPE.LOBBY_LIST)
			{
				// 広場: name and players of each ({id, players}), the one the player is in marked
				string[] rows = new string[ary1_.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					int[] lobby = (int[])ary1_.ElementAt(i);
					string name = lobby[0] >= 0 && lobby[0] < NetController.LOBBY_NAME.Length ? NetController.LOBBY_NAME[lobby[0]].Replace("\n", " ") : lobby[0].ToString();
					rows[i] = (lobby[0] == NetController.GetInstance().GetLobbyId() ? "* " : string.Empty) + name + " " + lobby[1] + LT("人");
				}
				DrawOnlineRows(g, LT("オンライン広場"), rows, 16);
				return true;
			}
			if (type_ == TYPE.FRIEND_LIST_LOBBY)
			{
				// ﾌﾚﾝﾄﾞ一覧: each friend and the lobby it is in (-1 and -32768: not in the plaza)
				string[] rows = new string[ary1_.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					game.Human human = (game.Human)ary1_.ElementAt(i);
					short lobby = human.friend_.lobbyId_;
					string where = lobby >= 0 && lobby < NetController.LOBBY_NAME.Length ? NetController.LOBBY_NAME[lobby].Replace("\n", " ") : LT("オフライン");
					rows[i] = human.GetName() + " " + where;
				}
				DrawOnlineRows(g, LT("フレンド一覧"), rows, 16);
				return true;
			}
			if (type_ == TYPE.QUEST_CLEAR4 && page_ != 1)
			{
				// 一緒に戦った仲間 (a co-op quest's clear): for each, 申請する (select_ row) or
				// しない (100 + row) into list4_, then 決定 (select2_)
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, LT("一緒に戦った仲間"));
				java.util.Vector<game.Human> list = apdat_.GetBattleResidentList();
				for (int i = 0, row = 0; i < list.Size() && row < list4_.Length; i++)
				{
					game.Human human = list.ElementAt(i);
					if (human == apdat_.GetMyHuman() || human.friend_ == null)
					{
						continue;
					}
					int y = p[WNDRET_BOX_TOP] + 6 + row * 44;
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(human.GetName() + " " + (list4_[row] == 0 ? LT("フレンド申請する") : LT("フレンド申請しない")), p[WNDRET_LEFT] + 10, y);
					DrawButton(g, LT("申請する"), p[WNDRET_LEFT] + 10, y + 14, 0x20000 | row);
					DrawButton(g, LT("しない"), p[WNDRET_LEFT] + 120, y + 14, 0x20000 | 100 + row);
					row++;
				}
				DrawButton(g, LT("決定"), p[WNDRET_LEFT] + p[WNDRET_WIDTH] / 2 - 50, p[WNDRET_BOX_BOTTOM] - 30, 0xC0000 | 1);
				return true;
			}
			if (type_ == TYPE.SHOP_FRIEND_MENU)
			{
				// 冒険者ギルド: its menus (依頼, 転職, フレンドID検索) like the other shops
				DrawWindowFull(g, LT("冒険者ギルド"), 0, 0);
				DrawMenu3(g, menus_);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A window with title and rows (two columns when they would not fit in one), select_'s
		/// row marked; a touch on row i gives 0x20000 | i and SELECT.
		/// </summary>
		private void DrawOnlineRows(Graphics g, string title, string[] rows, int rowHeight)
		{
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			int columns = rows.Length > 8 ? 2 : 1;
			int w = (p[WNDRET_WIDTH] - 20) / columns;
			int perColumn = (rows.Length + columns - 1) / columns;
			g.PushFont(10);
			for (int i = 0; i < rows.Length; i++)
			{
				int x = p[WNDRET_LEFT] + 10 + i / perColumn * w;
				int y = p[WNDRET_BOX_TOP] + 6 + i % perColumn * rowHeight;
				DrawRow(g, rows[i], i, x, y, w - 4, rowHeight);
			}
			g.PopFont();
		}
	}
}
