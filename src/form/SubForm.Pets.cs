/*
 * Builds each pet or encyclopedia screen as a title and a list of text rows inside one window.
 * Every type_ branch fills the title, the row texts, a matching list of touch values and any foot
 * buttons, arrows or tabs. The shared code after the branches then lays these out and registers
 * their touches. A row whose value is 0 is drawn but gets no touch. AddTraitRows is the one
 * helper, used by the info and candidate screens to add trait rows.
 */
namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using game;
	using main;

	/// <summary>
	/// Screens of the pets (info, choice, fusion, parting) and the encyclopedias that the first
	/// commit has no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the pet and encyclopedia screens: a window with the title and a row for each thing
		/// the update reads, each row with the touch value the update compares (0x20000 | i gives
		/// select_ and SELECT, 0xF0000 value2_); on the pet lists an 情報 box at a row's right end
		/// gives value2_ 1 with that row; the buttons at the foot give their values, ＜ ＞ the LEFT
		/// and RIGHT keys, the encyclopedia's tabs page_ (0xE0000). False for any other screen.
		/// </summary>
		private bool _drawPets(Graphics g)
		{
			string title;
			// rows and values run in parallel, so entry i of values belongs to row i. The drawing
			// loop reads a missing value as 0, so a branch can add rows without values, as the
			// equipment list does, and those rows are shown but cannot be pressed.
			java.util.Vector<string> rows = new java.util.Vector<string>();
			// 行ごとのタッチの値 (0 なら押せない)
			java.util.Vector<int> values = new java.util.Vector<int>();
			// 窓の下のボタン {文字, 値}
			java.util.Vector<object[]> buttons = new java.util.Vector<object[]>();
			// info adds the 情報 box and shortens each row's touch area by 40 pixels to make room
			// for it; only the three pet list screens set it.
			bool info = false;
			bool arrows = false;
			string[] tabs = null;
			if (type_ == TYPE.PET_HENKOU || type_ == TYPE.PET_GOUSEI_LIST || type_ == TYPE.PET_OWAKARE_LIST)
			{
				// 連れていく・合成する・お別れするモンスター: 選んだものに * 印
				title = type_ == TYPE.PET_HENKOU ? LT("連れていくモンスター") : type_ == TYPE.PET_GOUSEI_LIST ? LT("合成するモンスター") : LT("お別れするモンスター");
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Human pet = (Human)ary1_.ElementAt(i);
					// On PET_HENKOU the mark means the pet is already in the player's party, and
					// on the fusion list that it is already in ary2_; the farewell list never
					// marks a row.
					bool mark = type_ == TYPE.PET_HENKOU ? apdat_.GetMyHuman().pets_.Contains(pet) : type_ == TYPE.PET_GOUSEI_LIST && ary2_.Contains(pet);
					rows.AddElement((mark ? "* " : "") + pet.GetName() + " Lv" + pet.GetPetLevel());
					values.AddElement(0x20000 | i);
				}
				info = true;
				// The remove button appears only when PET_GOUSEI1 opened this list from a filled
				// slot, because it then passes the pet taken out of that slot as human_.
				if (type_ == TYPE.PET_GOUSEI_LIST && human_ != null)
				{
					buttons.AddElement(new object[] { LT("はずす"), 0xC0000 | 1 });
				}
			}
			else if (type_ == TYPE.PET_INFO)
			{
				// mode_ 0 能力, 1 特徴 (☆ が一番強い特徴)
				title = human_.GetName() + " Lv" + human_.GetPetLevel();
				if (mode_ == 0)
				{
					for (int p = 0; p < data.Character.PARAM_NAME.Length; p++)
					{
						rows.AddElement(data.Character.PARAM_NAME[p] + " " + human_.GetParam(p));
						// Value 0 keeps the parameter rows display-only.
						values.AddElement(0);
					}
				}
				else
				{
					// valueBase 0 makes the trait rows on the info screen display-only.
					AddTraitRows(rows, values, human_, 0);
				}
				rows.AddElement(human_.GetCharacter().explain_);
				values.AddElement(0);
				// The arrows are drawn only when there is more than one pet to page through.
				arrows = ary1_.Size() > 1;
				buttons.AddElement(new object[] { mode_ == 0 ? LT("特徴") : LT("能力"), 0xF0000 | 1 });
				// The 説明 button uses select value 2, which the PET_INFO update answers with the
				// trait help dialog.
				buttons.AddElement(new object[] { LT("説明"), 0x20000 | 2 });
			}
			else if (type_ == TYPE.PET_GOUSEI1)
			{
				// 合成する2体: 枠を押すと選び直す
				title = LT("モンスター合成");
				for (int i = 0; i < 2; i++)
				{
					// A slot beyond ary1_ shows the placeholder text but still gets a touch value,
					// so an empty slot can be pressed to pick a pet.
					rows.AddElement((i + 1) + ": " + (i < ary1_.Size() ? ((Human)ary1_.ElementAt(i)).GetName() + " Lv" + ((Human)ary1_.ElementAt(i)).GetPetLevel() : LT("モンスターを選ぶ")));
					values.AddElement(0x20000 | i);
				}
				buttons.AddElement(new object[] { LT("合成する"), 0xC0000 | 1 });
			}
			else if (type_ == TYPE.PET_GOUSEI2)
			{
				// 生まれるモンスターの候補: 選んだ候補をもう一度押すと次へ。その特徴を押すと説明
				title = LT("生まれるモンスター");
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Human human = (Human)ary1_.ElementAt(i);
					rows.AddElement(human.GetName() + " Lv" + human.GetPetLevel());
					values.AddElement(0x20000 | i);
				}
				// Trait values start at 0xF0000 | 100, so the update finds the trait slot as
				// value2_ minus 100.
				AddTraitRows(rows, values, human_, 0xF0000 | 100);
				// The decision button carries the selected row's own value, so it acts like
				// pressing that candidate again, which the update treats as the go-ahead.
				buttons.AddElement(new object[] { LT("決定"), 0x20000 | select_ });
			}
			else if (type_ == TYPE.PET_GOUSEI3)
			{
				// 引き継ぐ特徴 (3つまで) と成功率、費用
				title = LT("引き継ぐ特徴") + " " + human_.GetCharacter().GetGouseiHiyou(list1_, human_.GetRank()) + LT("ゴールド");
				for (int i = 0; i < ary1_.Size(); i++)
				{
					// A non-zero list1_[i] marks a chosen trait, and list2_[i] is that trait's
					// success rate in percent.
					rows.AddElement((list1_[i] != 0 ? "* " : "") + ((data.TokutyouData)ary1_.ElementAt(i)).name_ + " " + list2_[i] + "%");
					values.AddElement(0x20000 | i);
				}
				buttons.AddElement(new object[] { LT("合成する"), 0xC0000 | 1 });
			}
			else if (type_ == TYPE.PET_GOUSEI4)
			{
				// 誕生の知らせ、続いて特徴ごとの成否
				title = LT("モンスター合成");
				rows.AddElement(human_.GetName() + " Lv" + human_.GetPetLevel());
				values.AddElement(0);
				// Result rows start only at page_ 2, and an effect still counting down its delay
				// eff[3] is skipped, so each row appears when its delay runs out; eff[0] indexes
				// ary1_ and eff[1] 1 means success.
				for (int i = 0; i < data.SkillData.sEffGousei.Size() && page_ >= 2; i++)
				{
					int[] eff = data.SkillData.sEffGousei.ElementAt(i);
					if (eff[3] <= 0)
					{
						rows.AddElement(((data.TokutyouData)ary1_.ElementAt(eff[0])).name_ + " " + (eff[1] == 1 ? LT("成功") : LT("失敗")));
						values.AddElement(0);
					}
				}
			}
			else if (type_ == TYPE.MONSTER_ZITEN_LIST)
			{
				// 出会ったモンスターだけ名前を出す
				int known = 0;
				for (int i = 0; i < ary1_.Size(); i++)
				{
					data.Character chara = (data.Character)ary1_.ElementAt(i);
					// A monster counts as met once it has been defeated or recruited; unmet rows
					// still get a touch value, so their page can be opened.
					bool met = chara.taoshita_ > 0 || chara.nakamanishita_;
					known += met ? 1 : 0;
					rows.AddElement(met ? chara.name_ + " " + LT("倒した数") + " " + chara.taoshita_ : LT("？？？"));
					values.AddElement(0x20000 | i);
				}
				title = LT("モンスター図鑑") + " " + known + "/" + ary1_.Size();
			}
			else if (type_ == TYPE.MONSTER_ZITEN)
			{
				bool met = chara_.taoshita_ > 0 || chara_.nakamanishita_;
				title = (page_ + 1) + ". " + (met ? chara_.name_ : LT("？？？"));
				if (met)
				{
					rows.AddElement(chara_.explain_);
					rows.AddElement(LT("倒した数") + " " + chara_.taoshita_);
					rows.AddElement(chara_.nakamanishita_ ? LT("仲間にした") : LT("仲間にしていない"));
				}
				arrows = ary1_.Size() > 1;
			}
			else if (type_ == TYPE.SOUBI_ZITEN_LIST)
			{
				// 武器の種類ごとと盾の一覧: 持ったことのある装備だけ名前を出す
				tabs = new string[data.EquipData.BUKITYPE_NAME.Length + 1];
				// tabs holds one entry per weapon type plus a last shield tab, and ary1_ holds one
				// Vector per tab, chosen by page_.
				data.EquipData.BUKITYPE_NAME.CopyTo(tabs, 0);
				tabs[tabs.Length - 1] = LT("盾");
				java.util.Vector list = (java.util.Vector)ary1_.ElementAt(page_);
				for (int i = 0; i < list.Size(); i++)
				{
					data.EquipData equip = (data.EquipData)list.ElementAt(i);
					rows.AddElement(equip.state_ == data.EquipData.STATE_FINDED ? equip.name_ : LT("？？？"));
				}
				title = LT("装備図鑑") + " " + tabs[page_];
			}
			else
			{
				return false;
			}
			int[] wp = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			int x = wp[WNDRET_LEFT] + 10;
			int y = wp[WNDRET_BOX_TOP] + 6;
			int w = wp[WNDRET_WIDTH] - 20;
			// 34 pixels are kept free at the bottom of the box when there are foot buttons.
			int bottom = buttons.Size() > 0 ? wp[WNDRET_BOX_BOTTOM] - 34 : wp[WNDRET_BOX_BOTTOM];
			g.PushFont(10);
			for (int i = 0; tabs != null && i < tabs.Length; i++)
			{
				// 種類のタブ (page_)
				int tw = w / tabs.Length;
				int[] r = AppData.FillRect(g, x + i * tw, y, tw - 2, 18, i == page_ ? AppData.COLOR_SELECT : AppData.COLOR_BLUE);
				AppData.DrawStringBold(g, tabs[i], r[0] + r[2] / 2, r[1] + r[3] / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34, 10);
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, r[0], r[1], r[2], r[3], 0xE0000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
				if (i == tabs.Length - 1)
				{
					// After the last tab, y moves down 22 so the rows start below the tab strip.
					y += 22;
				}
			}
			if (arrows)
			{
				// ＜ ＞ は前後のページ (LEFT, RIGHT)
				string[] arrowTexts = new string[] { "＜", "＞" };
				for (int i = 0; i < 2; i++)
				{
					int ax = i == 0 ? wp[WNDRET_LEFT] : wp[WNDRET_LEFT] + wp[WNDRET_WIDTH] - 24;
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(arrowTexts[i], ax + 6, wp[WNDRET_TOP] + 4);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, ax, wp[WNDRET_TOP], 24, 24, MyFormEditor.Key.VALUE_KEY | (int)(i == 0 ? MyFormEditor.Key.ID.LEFT : MyFormEditor.Key.ID.RIGHT), TouchOption.Create().Margin(0, 0, 0, 0));
				}
			}
			// Rows are 20 high at most and shrink to fit; for example, 150 pixels for 10 rows
			// gives 15.
			int rowHeight = rows.Size() > 0 ? System.Math.Min(20, (bottom - y) / rows.Size()) : 20;
			for (int i = 0; i < rows.Size(); i++)
			{
				int ry = y + i * rowHeight;
				int value = i < values.Size() ? values.ElementAt(i) : 0;
				// Only a row whose value equals 0x20000 | select_ is highlighted, and a value-0
				// row never is.
				g.SetColor(value != 0 && value == (0x20000 | select_) ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
				g.DrawString(rows.ElementAt(i), x + 4, ry + rowHeight / 2 - 5);
				if (value == 0)
				{
					continue;
				}
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, ry, info ? w - 40 : w, rowHeight - 2, value, TouchOption.Create().Margin(0, 0, 0, 0));
				if (info)
				{
					// 情報: value2_ 1 とその行
					int[] r = AppData.FillRect(g, x + w - 36, ry, 36, rowHeight - 2, AppData.COLOR_BLUE);
					AppData.DrawStringBold(g, LT("情報"), r[0] + r[2] / 2, r[1] + r[3] / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34, 10);
					// ExtendValues attaches the row's own value, so the update knows which row's
					// info box was pressed.
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, r[0], r[1], r[2], r[3], 0xF0000 | 1, TouchOption.Create().Margin(0, 0, 0, 0).ExtendValues(value));
				}
			}
			g.PopFont();
			for (int i = 0; i < buttons.Size(); i++)
			{
				// Buttons are placed 110 pixels apart from the left edge of the rows.
				DrawButton(g, (string)buttons.ElementAt(i)[0], x + i * 110, wp[WNDRET_BOX_BOTTOM] - 30, (int)buttons.ElementAt(i)[1]);
			}
			if (type_ == TYPE.PET_GOUSEI4)
			{
				// 知らせの文は送りながら出る; どこを押しても次へ
				textLay_.Draw(g, x, wp[WNDRET_BOX_BOTTOM] - 60);
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			return true;
		}

		/// <summary>
		/// A row for each trait of human (☆ before its strongest, select2_), with the touch value
		/// valueBase + its slot (0 for none).
		/// </summary>
		private void AddTraitRows(java.util.Vector<string> rows, java.util.Vector<int> values, Human human, int valueBase)
		{
			for (int k = 0; k < human.seikaku_.Length; k++)
			{
				if (human.seikaku_[k] != null)
				{
					// Null trait slots are skipped, so a row's position can differ from its slot
					// number k.
					rows.AddElement((k == human.GetTsuyoiSeikakuIndex() ? "☆" : "") + LT("特徴") + " " + human.seikaku_[k].name_);
					// With valueBase 0 every trait row gets 0; otherwise slot k gets valueBase +
					// k.
					values.AddElement(valueBase == 0 ? 0 : valueBase + k);
				}
			}
		}
	}
}
