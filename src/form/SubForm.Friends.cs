namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using bririlin.unity.util;
	using game;
	using main;

	/// <summary>
	/// Screens of the friends that the first commit has no draw code for: the friend list, a
	/// friend's page, the applications received and their answer, the friends who accepted, the
	/// friend history, parting when there are too many, the friend bonus and the friend points of
	/// a quest.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the friend screens: the lists give 0x20000 | row and SELECT on a row (the bonus
		/// list row i or 2000 + i to mark or unmark it, its 決定 select2_ 1); the applications and
		/// a friend's page give value2_ through 0xF0000 (返事する 1, 登録する 200, 断る 201,
		/// お別れする or フレンド申請 1) and ← → on a friend's page; the notices are one touch.
		/// False for any other screen.
		/// </summary>
		private bool _drawFriends(Graphics g)
		{
			if (type_ == TYPE.FRIEND_LIST || type_ == TYPE.FRIEND_OWAKARE_LIST || type_ == TYPE.FRIEND_RIREKI)
			{
				string title = type_ == TYPE.FRIEND_RIREKI ? LT("フレンド履歴") : type_ == TYPE.FRIEND_LIST ? LT("フレンド") : LT("お別れするフレンドを選んでください");
				if (type_ != TYPE.FRIEND_RIREKI)
				{
					title += " " + system.friend.MyFriend.GetInstance().GetFriendNum() + "/" + apdat_.scene_.GetFriendNumMax();
				}
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
				DrawFriendRows(g, p[WNDRET_BOX_LEFT] + 6, p[WNDRET_BOX_TOP] + 3, type_ == TYPE.FRIEND_RIREKI ? 31 : 41, -1);
				return true;
			}
			if (type_ == TYPE.FRIEND_BONUS_LIST)
			{
				// 印の付いた(list4_ が 0 の)相手にフレンド申請する
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, LT("フレンド申請しますか？"));
				DrawFriendRows(g, p[WNDRET_BOX_LEFT] + 6, p[WNDRET_BOX_TOP] + 3, 55, 41);
				DrawButton(g, LT("決定"), VIEW_W / 2 - 50, p[WNDRET_BOX_BOTTOM] - 28, 0xC0000 | 1);
				return true;
			}
			if (type_ == TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST)
			{
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, LT("フレンド申請が届いています") + " " + ary1_.Size());
				for (int i = 0; i < ary1_.Size() && i < 3; i++)
				{
					DrawFriendListRow(g, p[WNDRET_BOX_LEFT] + 6, p[WNDRET_BOX_TOP] + 3 + i * 42, (Human)ary1_.ElementAt(i), 199, 41);
				}
				DrawButton(g, LT("返事する"), VIEW_W / 2 - 50, p[WNDRET_BOX_BOTTOM] - 28, 0xF0000 | 1);
				return true;
			}
			if (type_ == TYPE.FRIEND_TOUROKU_SHIMASUKA || type_ == TYPE.FRIEND_INFO)
			{
				// 申請の返事(一人ずつ)とフレンドの情報
				bool info = type_ == TYPE.FRIEND_INFO;
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, info ? LT("フレンド情報") : LT("フレンド登録しますか？") + " " + (page_ + 1) + "/" + ary1_.Size());
				int x = p[WNDRET_BOX_LEFT] + 6;
				int y = p[WNDRET_BOX_TOP] + 3;
				DrawFriendListRow(g, x + 10, y, human_, 199, 41);
				int state = (int)human_.friend_.friend_state_;
				string[] states = new string[] { LT("フレンドではありません"), LT("フレンド登録済です"), LT("すでに申請されています"), LT("申請済のフレンドです") };
				g.PushFont(10);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(human_.GetName() + " " + LT("ﾌﾚﾝﾄﾞID") + " " + human_.friend_.GetFriendId(), x + 10, y + 50);
				g.DrawString(states[state], x + 10, y + 66);
				g.PopFont();
				int by = p[WNDRET_BOX_BOTTOM] - 28;
				if (!info)
				{
					DrawButton(g, LT("登録する"), x + 4, by, 0xF0000 | 200);
					DrawButton(g, LT("断る"), x + 114, by, 0xF0000 | ZISSEKI_LIST_STEP_X);
					return true;
				}
				if (state <= 1)
				{
					DrawButton(g, state == 1 ? LT("お別れする") : LT("フレンド申請"), VIEW_W / 2 - 50, by, 0xF0000 | 1);
				}
				if (ary1_.Size() > 1)
				{
					// 前後のフレンド
					DrawButton(g, "←", x - 4, y + 90, MyFormEditor.Key.VALUE_KEY | (int)MyFormEditor.Key.ID.LEFT);
					DrawButton(g, "→", x + 124, y + 90, MyFormEditor.Key.VALUE_KEY | (int)MyFormEditor.Key.ID.RIGHT);
				}
				return true;
			}
			string text;
			java.util.Vector humans = null;
			if (type_ == TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA)
			{
				// 申請した相手がフレンドになった(一人ずつ; デバッグメニューから開くと空)
				text = ary1_.Size() == 0 ? string.Empty : StringUtil.Replace(LT("<0>さんとフレンドになりました"), ((Human)ary1_.ElementAt(System.Math.Min(page_, ary1_.Size() - 1))).GetName());
			}
			else if (type_ == TYPE.FRIEND_BONUS)
			{
				// 一緒に戦ってくれたフレンドの分だけポイント
				text = LT("フレンドボーナス") + " " + LT("ﾌﾚﾝﾄﾞPt") + " +" + ary1_.Size() * 5;
				humans = ary1_;
			}
			else if (type_ == TYPE.QUEST_FRIEND_POINT_GET)
			{
				text = LT("ﾌﾚﾝﾄﾞPt") + " +" + value1_;
			}
			else
			{
				return false;
			}
			int[] w = DrawWindow(g, WINDOW_WIDTH, 120, 0, text);
			g.PushFont(10);
			g.SetColor(AppData.COLOR_WHITE);
			for (int i = 0; humans != null && i < humans.Size() && i < 5; i++)
			{
				g.DrawString(((Human)humans.ElementAt(i)).GetName(), w[WNDRET_BOX_LEFT] + 10, w[WNDRET_BOX_TOP] + 6 + i * 14);
			}
			g.PopFont();
			surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			return true;
		}

		/// <summary>
		/// The rows of ary1_ (friends, or the history's entries) from x, y down to listViewH_, one
		/// every h + 1, scrolled by a drag; a touch on row i gives 0x20000 | i and SELECT. mark
		/// (the row's own height) draws the bonus list's marks under the rows of non-friends (only
		/// they can be applied to) and their touch values.
		/// </summary>
		private void DrawFriendRows(Graphics g, int x, int y, int h, int mark)
		{
			ScrollList(h, 1, false, false);
			apdat_.DrawVerticalScroll00(g, x + 201, y, 8, listViewH_, -touchScroll_, GetLinesNum() * (h + 1) - 1, listViewH_);
			g.ClipRect(0, y, VIEW_W, listViewH_, true);
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, y, 199, listViewH_, 0, TouchOption.Drag(1, 1).Flag(1));
			for (int i = 0; i < numElements_; i++)
			{
				int ry = y + i * (h + 1) + touchScroll_;
				object row = ary1_.ElementAt(i);
				if (row is FriendHistory)
				{
					DrawFriendListRow2(g, x, ry, (FriendHistory)row, 199, h);
				}
				else
				{
					DrawFriendListRow(g, x, ry, (Human)row, 199, mark > 0 ? mark : h);
				}
				int value = i;
				if (mark > 0 && ((Human)row).friend_ != null && (int)((Human)row).friend_.friend_state_ == 0)
				{
					g.PushFont(10);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(list4_[i] == 0 ? "☑ " + LT("フレンド申請") : "☐ " + LT("フレンド申請"), x + 4, ry + mark + 2);
					g.PopFont();
					value = list4_[i] == 0 ? 2000 + i : i;
				}
				AddScrollListTouch(g, x, ry, 199, h, y, listViewH_, value, 5);
			}
			g.PopClip();
		}
	}
}
