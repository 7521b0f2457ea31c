namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using main;

	/// <summary>
	/// Menus, event pictures, scroll lists and the touch values of the sub forms.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		// メニュー(AddMenu で項目を持つ画面)か
		public bool IsMenu()
		{
			return menus_ != null;
		}

		/// <summary>
		/// One frame of a menu: advances the opening count, and once an item is chosen the count
		/// of its press animation (frame2_). Returns {menu id, index} on the frame an item is
		/// confirmed, else null; the caller keeps the id in selectMenu_ and acts on it when
		/// frame2_ reaches 10.
		/// </summary>
		public int[] FrameMenu()
		{
			frame_ = (frame_ + 1) % int.MaxValue;
			if (selectMenu_ != -1)
			{
				frame2_ = (frame2_ + 1) % int.MaxValue;
				return null;
			}
			if (menus_ == null || !canvas_.CheckKeyPulse(Canvas.IN_PUSH))
			{
				return null;
			}
			if (select_ < 0 || select_ >= menus_.Length || menus_[select_][1] == 0)
			{
				return null;
			}
			frame2_ = 0;
			return new int[] { menus_[select_][0], select_ };
		}

		/// <summary>
		/// Readies page page of the event (the caller sets page_): its picture pack (storage 3,
		/// "event&lt;id&gt;.dat") is read the first time, and the text starts over.
		/// </summary>
		public void SetEvent(int page)
		{
			frame_ = 0;
			int eventId = eventIds_[page];
			if (resEvents_[eventId] == null)
			{
				ResourceManager res = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
				res.Load("event" + eventId + ".dat", 3);
				resEvents_[eventId] = res;
			}
		}

		// 一覧の行数
		public int GetLinesNum()
		{
			if (numMaxViewW_ <= 1)
			{
				return numElements_;
			}
			return (numElements_ + numMaxViewW_ - 1) / numMaxViewW_;
		}

		/// <summary>
		/// One frame of a vertical list of rows lineHeight high with space between them: after the
		/// finger leaves, the list keeps sliding and slows down, and it stays within its rows.
		/// Every caller gives loop and page false: the list neither wraps nor stops on pages.
		/// </summary>
		public void ScrollList(int lineHeight, int space, bool loop, bool page)
		{
			listBoxHeight_ = lineHeight;
			space_ = space;
			if (listViewH_ < 0)
			{
				listViewH_ = lineHeight * numMaxViewH_ + space * (numMaxViewH_ - 1);
			}
			if (!touchDragCamera_ && touchScrollSpeed_ != 0f)
			{
				touchScrollDecimal_ += touchScrollSpeed_;
				int move = (int)touchScrollDecimal_;
				touchScrollDecimal_ -= move;
				touchScroll_ += move;
				// 慣性は毎フレーム1割ずつ弱まる
				touchScrollSpeed_ = touchScrollSpeed_ * 9f / 10f;
				if (touchScrollSpeed_ > -0.5f && touchScrollSpeed_ < 0.5f)
				{
					touchScrollSpeed_ = 0f;
				}
			}
			int lines = GetLinesNum();
			int minus = lineHeight * lines + space * (lines - 1) - (lineHeight * numMaxViewH_ + space * (numMaxViewH_ - 1));
			if (lines < numMaxViewH_ || minus < 0)
			{
				minus = 0;
			}
			touchScroll_ = AppData.Clamp(touchScroll_, -minus, 0);
		}

		/// <summary>
		/// Width of the columns (columnWidth, with space between them) of a list that scrolls
		/// up and down; the flags are as for ScrollList.
		/// </summary>
		public void ScrollListH(int columnWidth, int space, bool loop, bool page)
		{
			listBoxWidth_ = columnWidth;
			listViewW_ = columnWidth * numMaxViewW_ + space * (numMaxViewW_ - 1);
		}

		/// <summary>
		/// Touch for row index of a list: only the part of the row inside the list area (from
		/// listTop, listH high) can be touched, and none while the list is being dragged. The
		/// touch gives valueType | index.
		/// </summary>
		public void AddScrollListTouch(Graphics g, int x, int y, int w, int h, int listTop, int listH, int index, int flag, int valueType = 0x20000, MyFormEditor.Key.STATE state = MyFormEditor.Key.STATE.GRADATION_BOX)
		{
			int top = y < listTop ? listTop : y;
			int bottom = y + h > listTop + listH ? listTop + listH : y + h;
			// 一覧をドラッグで動かしている間は押せない
			if (touchDragCamera_ && !listTouchComponentEnable_)
			{
				return;
			}
			if (bottom <= top)
			{
				return;
			}
			surface.GameView.AddTouch(g, state, x, top, w, bottom - top, valueType | index, TouchOption.Create(flag));
		}

		/// <summary>
		/// Notes (the # key) of this screen: {title, text, object}. No screen of this game has
		/// notes, so it is null.
		/// </summary>
		public object[] GetNotes()
		{
			return null;
		}

		// 注釈を出すダイアログ
		public static SubForm MakeNotes(string title, string text)
		{
			return MakeDialog(title + "\n" + text);
		}

		// メインメニューは画面の大きさに合わせて並べ直す
		public void UpdateMenuLayout()
		{
			VIEW_X = 0;
			VIEW_W = view_.GetGameWidth();
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			x_ = VIEW_X;
			y_ = VIEW_Y;
		}

		/// <summary>
		/// Last of the draw routines (_draw, _draw2, _draw3). A talk shows its box with the text
		/// being typed; any other screen left is drawn as a plain window. A touch anywhere gives
		/// the key press the screen's update waits for.
		/// </summary>
		private void _draw3(Graphics g)
		{
			if (DrawOnline(g)) return;
			if (_drawTown(g)) return;
			if (_drawFriends(g)) return;
			if (_drawChara(g)) return;
			if (_drawSkills(g)) return;
			if (_drawEquip(g)) return;
			if (_drawMachi(g)) return;
			if (_drawPets(g)) return;
			if (type_ == TYPE.TALK)
			{
				Seb box = apdat_.resInterface_.seb[40];
				int[] boxRect = box.GetBoundingRect();
				int[] textRect = box.GetSprite(0, 1);
				int x = VIEW_W / 2;
				int y = VIEW_H - boxRect[3] + boxRect[1];
				box.DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
				if (textLay_ != null)
				{
					textLay_.Draw(g, x + textRect[6], y + textRect[7]);
					if (textLay_.IsEnd())
					{
						apdat_.resCom_.seb[8].Draw(g, x + textRect[6] + textRect[4] - 8, y + textRect[7] + textRect[5] - 5, apdat_.resCom_.img, -1);
					}
				}
			}
			else if (type_ == TYPE.NEW_GAME || type_ == TYPE.CHARA_TSUIKA)
			{
				// キャラ作成: 体と髪は左右で選び、名前は入力、決定で開始
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, type_ == TYPE.NEW_GAME ? LT("はじめから") : LT("キャラクタ追加"));
				int x = p[WNDRET_LEFT] + 10;
				int y = p[WNDRET_BOX_TOP] + 6;
				int w = p[WNDRET_WIDTH] - 20;
				string[] rows = new string[] {
					LT("からだ") + " : " + ((data.BodyData)ary1_.ElementAt(value0_)).name_,
					LT("かみ") + " : " + ((data.HairData)ary2_.ElementAt(value1_)).name_,
					LT("なまえ") + " : " + human_.GetName()
				};
				int[] values = new int[] { 0, 1, 100 };
				for (int i = 0; i < rows.Length; i++)
				{
					int ry = y + i * 28;
					g.SetColor(select_ == values[i] ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
					g.DrawString(rows[i], x + 20, ry + 6);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x + 20, ry, w - 40, 24, 131072 | values[i], TouchOption.Create().Margin(0, 0, 0, 0));
					if (i < 2)
					{
						g.DrawString("<", x, ry + 6);
						g.DrawString(">", x + w - 12, ry + 6);
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, ry, 18, 24, 131072 | values[i], TouchOption.Create().Margin(0, 0, 0, 0).ExtendValues(MyFormEditor.Key.VALUE_KEY | (int)MyFormEditor.Key.ID.LEFT));
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x + w - 18, ry, 18, 24, 131072 | values[i], TouchOption.Create().Margin(0, 0, 0, 0).ExtendValues(MyFormEditor.Key.VALUE_KEY | (int)MyFormEditor.Key.ID.RIGHT));
					}
				}
				DrawButton(g, LT("決定"), x + (w - 100) / 2, y + 3 * 28 + 8, 786432 | 100);
				return;
			}
			else if (_drawQuest(g))
			{
				return;
			}
			else if (type_ == TYPE.WINDOW_FORM_EDITOR)
			{
				// フォームエディタ製のフォームは自分で描く
				return;
			}
			else
			{
				DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, text_);
			}
			surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
		}

		/// <summary>
		/// A 100x24 button at x, y with its text; a touch on it gives value and SELECT.
		/// </summary>
		private void DrawButton(Graphics g, string text, int x, int y, int value)
		{
			int[] r = AppData.FillRect(g, x, y, 100, 24, AppData.COLOR_BLUE);
			AppData.DrawStringBold(g, text, r[0] + r[2] / 2, r[1] + r[3] / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34, 10);
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, r[0], r[1], r[2], r[3], value, TouchOption.Create().Margin(0, 0, 0, 0));
		}

		/// <summary>
		/// Row i of a list at x, y (h high), marked when it is select_; a touch on it (touchWidth
		/// wide) gives 0x20000 | i and SELECT.
		/// </summary>
		private void DrawRow(Graphics g, string text, int i, int x, int y, int touchWidth, int h)
		{
			g.SetColor(select_ == i ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
			g.DrawString(text, x + 4, y + h / 2 - 5);
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, y, touchWidth, h - 2, 0x20000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
		}

		public override int GetTouchValue(int type, int index)
		{
			// 上位16ビットが値の種類
			switch (type & -65536)
			{
			case 0x20000:
				return select_;
			case 0xC0000:
				return select2_;
			case 0xE0000:
				return page_;
			case 0xF0000:
				return value2_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			switch (type & -65536)
			{
			case 0x20000:
				select_ = value;
				break;
			case 0xC0000:
				select2_ = value;
				break;
			case 0xE0000:
				// ページ(タブ): 一覧はそのページの行数で先頭から
				page_ = value;
				numElements_ = ((java.util.Vector)ary1_.ElementAt(value)).Size();
				touchScroll_ = 0;
				break;
			case 0xF0000:
				value2_ = value;
				break;
			case 0x50000:
				// 建築の分類(タブ): その分類の一覧の先頭から
				buildCategory_ = value;
				numElements_ = buildList_[value].Length;
				select_ = 0;
				touchScroll_ = 0;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}
	}
}
