namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using data;
	using game;
	using main;

	/// <summary>
	/// Screens of the characters (info, job change, equipment, outfits, jobs, residents) that the
	/// first commit has no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		// 服装を選ぶ画面と、その名前の MENU_STR
		private static readonly TYPE[] OUTFIT_TYPES = { TYPE.HUKUSOU_SENTAKU2, TYPE.HAIR_SENTAKU, TYPE.BOUSHI_SENTAKU, TYPE.SHIPPO_SENTAKU, TYPE.HEAD_SENTAKU };
		private static readonly int[] OUTFIT_MENUS = { 30, 31, 32, MENU_SHIPPO_HENKOU, 35 };

		/// <summary>
		/// Draws the character screens: the info and job-change screen, the lists of equipment,
		/// outfits, jobs and residents, and the equipment detail. False for any other screen.
		/// </summary>
		private bool _drawChara(Graphics g)
		{
			if (type_ == TYPE.RESIDENT_INFO || type_ == TYPE.SYOKUGYOU_HENKOU)
			{
				DrawCharaInfo(g);
				return true;
			}
			if (type_ == TYPE.SOUBI_DETAIL)
			{
				DrawSoubiDetail(g);
				return true;
			}
			string title;
			if (type_ == TYPE.SOUBI_HENKOU)
			{
				title = value1_ == 0 ? LT("武器") : LT("盾");
			}
			else if (System.Array.IndexOf(OUTFIT_TYPES, type_) >= 0)
			{
				// 服装, 髪, 帽子, しっぽ, 顔
				title = MENU_STR[OUTFIT_MENUS[System.Array.IndexOf(OUTFIT_TYPES, type_)]];
			}
			else if (type_ == TYPE.JOB_LIST || type_ == TYPE.JOB_SENTAKU_LIST)
			{
				title = LT("職業");
			}
			else if (type_ == TYPE.RESIDENT_LIST || type_ == TYPE.KOUNYUU_RESIDENT_LIST)
			{
				title = LT("キャラクタ");
			}
			else
			{
				return false;
			}
			string[] names = new string[numElements_];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = CharaRowName(ary1_.ElementAt(i));
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			int x = p[WNDRET_LEFT] + 10;
			int w = p[WNDRET_WIDTH] - 20;
			DrawScrollCells(g, names, x, p[WNDRET_BOX_TOP] + 2, w);
			if (type_ == TYPE.SOUBI_HENKOU && select_ >= 0 && select_ < numElements_)
			{
				// 選んだ装備と今の装備の差
				Human human = apdat_.GetMyHuman();
				DrawEquipDetail(g, x, p[WNDRET_BOX_TOP] + 4 + listViewH_, (Equip)ary1_.ElementAt(select_), human.buki_, human.tate_);
			}
			return true;
		}

		/// <summary>
		/// Name of a row of the character lists: an equipment (E when the character wears it), a
		/// character with its level (an empty slot for null), a job with its level, or an outfit.
		/// </summary>
		private string CharaRowName(object o)
		{
			Human human = apdat_.GetMyHuman();
			if (o is Equip)
			{
				return (o == human.buki_ || o == human.tate_ ? "E " : "") + ((Equip)o).GetName();
			}
			if (o is Human || o == null)
			{
				return o == null ? LT("空き") : ((Human)o).GetName() + " Lv" + ((Human)o).GetJobLevel();
			}
			if (o is JobData)
			{
				return ((JobData)o).name_ + " Lv" + human.GetJobLevel((JobData)o);
			}
			if (o is BodyData)
			{
				return ((BodyData)o).name_;
			}
			if (o is HairData)
			{
				return ((HairData)o).name_;
			}
			if (o is BoushiData)
			{
				return ((BoushiData)o).name_;
			}
			if (o is ShippoData)
			{
				return ((ShippoData)o).name_;
			}
			return ((HeadData)o).name_;
		}

		/// <summary>
		/// Draws the cells of a list that scrolls: numElements_ names, numMaxViewW_ to a line
		/// listBoxHeight_ high with space_ between, in listViewH_ from top; select_'s cell is
		/// marked. A drag scrolls it; a touch on cell i gives 0x20000 | i and SELECT.
		/// </summary>
		private void DrawScrollCells(Graphics g, string[] names, int x, int top, int w)
		{
			ScrollList(listBoxHeight_, space_, false, false);
			// ドラッグで一覧が動く(セルから始まっても)、セルのタップはセルのタッチ
			int step = listBoxHeight_ + space_;
			w -= 10;
			apdat_.DrawVerticalScroll00(g, x + w + 2, top, 8, listViewH_, -touchScroll_, GetLinesNum() * step - space_, listViewH_);
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, top, w + 10, listViewH_, 0, TouchOption.Drag(1, 1).Flag(1));
			int cellW = w / numMaxViewW_;
			g.ClipRect(x, top, w, listViewH_, true);
			g.PushFont(numMaxViewW_ > 1 ? 8 : 10);
			for (int i = 0; i < numElements_; i++)
			{
				int cx = x + i % numMaxViewW_ * cellW;
				int cy = top + i / numMaxViewW_ * step + touchScroll_;
				if (cy + step <= top || cy >= top + listViewH_)
				{
					continue;
				}
				g.SetColor(select_ == i ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
				g.DrawRect2(cx, cy, cellW - 2, listBoxHeight_);
				g.DrawString(names[i], cx + cellW / 2, cy + listBoxHeight_ / 2, 34);
				AddScrollListTouch(g, cx, cy, cellW - 2, listBoxHeight_, top, listViewH_, i, 5);
			}
			g.PopFont();
			g.PopClip();
		}

		/// <summary>
		/// Draws the equipment detail (SOUBI_DETAIL): the panel of page_'s equipment of ary1_, its
		/// stats and its added effects (ary3_); with more than one, &lt; and &gt; give LEFT and RIGHT,
		/// which the update reads to turn the page.
		/// </summary>
		private void DrawSoubiDetail(Graphics g)
		{
			Equip equip = (Equip)ary1_.ElementAt(page_);
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, equip.GetName());
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 4;
			int w = p[WNDRET_WIDTH] - 20;
			DrawEquipDetail(g, x, y, equip, null, null, -1);
			int[] values = new int[6];
			for (int i = 0; i < 6; i++)
			{
				values[i] = equip.GetParam(i);
			}
			g.PushFont(10);
			DrawParamStrings(g, values, x, y + 58, w);
			g.SetColor(AppData.COLOR_WHITE);
			for (int i = 0; i < ary3_.Size(); i++)
			{
				g.DrawString(LT("追加") + " : " + ((EquipData)ary3_.ElementAt(i)).name_, x + 4, y + 90 + i * 14);
			}
			g.PopFont();
			if (ary1_.Size() > 1)
			{
				int ay = p[WNDRET_BOX_TOP] + 150;
				AddCharaKey(g, "<", x, ay, MyFormEditor.Key.ID.LEFT);
				AddCharaKey(g, ">", x + w - 24, ay, MyFormEditor.Key.ID.RIGHT);
			}
		}

		/// <summary>
		/// A 24x24 key at x, y with its text; a touch on it presses key id.
		/// </summary>
		private void AddCharaKey(Graphics g, string text, int x, int y, MyFormEditor.Key.ID id)
		{
			g.SetColor(AppData.COLOR_WHITE);
			g.DrawString(text, x + 12, y + 12, 34);
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, y, 24, 24, 0, TouchOption.Create().Margin(0, 0, 0, 0).ExtendValues(MyFormEditor.Key.VALUE_KEY | (int)id));
		}

		/// <summary>
		/// The six stats (names and values) in three columns from x, y in w.
		/// </summary>
		private void DrawParamStrings(Graphics g, int[] values, int x, int y, int w)
		{
			g.SetColor(AppData.COLOR_WHITE);
			for (int i = 0; i < 6; i++)
			{
				g.DrawString(Character.PARAM_NAME[i] + " " + values[i], x + 4 + i % 3 * (w / 3), y + i / 3 * 14);
			}
		}

		/// <summary>
		/// Draws the character info (RESIDENT_INFO) and the job change (SYOKUGYOU_HENKOU): rows of
		/// name, job, sub job (and on the info weapon, shield, two pets), each giving 0x20000 | row
		/// and SELECT; then the six stats. The info also has the shortcut button (0xF0000 | 2) and
		/// the resident list button (0xF0000 | 200) that its update reads as value2_.
		/// </summary>
		private void DrawCharaInfo(Graphics g)
		{
			Human human = human_;
			JobData job = human.GetJobData();
			JobData jobSub = human.GetJobSubData();
			string none = LT("なし");
			java.util.Vector<string> rows = new java.util.Vector<string>();
			rows.AddElement(LT("なまえ") + " : " + human.GetName());
			rows.AddElement(LT("職業") + " : " + (job != null ? job.name_ + " Lv" + human.GetJobLevel() : none));
			rows.AddElement(LT("サブ職業") + " : " + (jobSub != null ? jobSub.name_ + " Lv" + human.GetJobSubLevel() : none));
			if (type_ == TYPE.RESIDENT_INFO)
			{
				rows.AddElement(LT("武器") + " : " + (human.buki_ != null ? human.buki_.GetName() : none));
				rows.AddElement(LT("盾") + " : " + (human.tate_ != null ? human.tate_.GetName() : none));
				for (int i = 0; i < 2; i++)
				{
					rows.AddElement(LT("ペット") + (i + 1) + " : " + (i < human.pets_.Size() ? human.pets_.ElementAt(i).GetName() : none));
				}
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, type_ == TYPE.RESIDENT_INFO ? LT("装備") : LT("職業の変更"));
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 2;
			int w = p[WNDRET_WIDTH] - 20;
			g.PushFont(10);
			for (int i = 0; i < rows.Size(); i++)
			{
				DrawRow(g, rows.ElementAt(i), i, x, y + i * 17, w, 17);
			}
			// 能力
			y += rows.Size() * 17 + 2;
			int[] values = new int[6];
			for (int i = 0; i < 6; i++)
			{
				values[i] = human.GetParam(i, true);
			}
			DrawParamStrings(g, values, x, y, w);
			g.PopFont();
			if (type_ == TYPE.RESIDENT_INFO)
			{
				DrawButton(g, LT("ショートカット"), x, y + 30, 0xF0000 | 2);
				DrawButton(g, LT("キャラ変更"), x + w - 100, y + 30, 0xF0000 | 200);
			}
		}
	}
}
