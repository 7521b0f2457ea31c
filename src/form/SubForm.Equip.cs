namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using game;
	using main;

	/// <summary>
	/// Screens of the smith (equipment upgrades, the upper limit, the performance upgrade, the
	/// element change) and the sale list that the first commit has no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the smith's and the sale list's screens with the touches their updates read:
		/// the smith's menu and the element menu through DrawMenu2/3; the equipment lists and the
		/// sale list with their tabs (0xE0000 | page) and rows (0x20000 | row); the upgrade
		/// screens with the item (select_ 100), the material slots (0x20000 | slot) and the
		/// upgrade button (select_ 300); the result screens with a touch anywhere for SELECT.
		/// False for any other screen.
		/// </summary>
		private bool _drawEquip(Graphics g)
		{
			if (type_ == TYPE.SOUBI_KYOUKA_MENU)
			{
				// 強化・性能強化・属性変更
				DrawWindowFull(g, LT("鍛冶屋さん"), 0, 0);
				DrawMenu3(g, menus_);
				return true;
			}
			if (type_ == TYPE.SOUBI_ZOKUSEI_HENKOU2)
			{
				// 属性: the menu of the six elements, the equipment's own and the hearts held
				Equip equip = apdat_.equips_.ElementAt(value0_);
				DrawWindowFull(g, equip.GetName() + " " + Battle.ZOKUSEI_TEXT[(int)equip.zokusei_] + " " + LT("ハート") + " " + apdat_.GetResearchPoint(), 0, 0);
				DrawMenu2(g, menus_);
				return true;
			}
			if (type_ == TYPE.SOUBI_KYOUKA_LIST1 || type_ == TYPE.SOUBI_KYOUKA_LIST2 || type_ == TYPE.SOUBI_ZOKUSEI_HENKOU1 || type_ == TYPE.SOUBI_SEINOU_KYOUKA_LIST1 || type_ == TYPE.SOUBI_SEINOU_KYOUKA_LIST2)
			{
				// 装備の一覧: * the item being upgraded (ary3_), + a material (ary2_)
				java.util.Vector list = (java.util.Vector)ary1_.ElementAt(page_);
				string[] rows = new string[list.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					Equip equip = (Equip)list.ElementAt(i);
					string mark = ary3_ != null && ary3_.Contains(equip) ? "* " : ary2_ != null && ary2_.Contains(equip) ? "+ " : "";
					rows[i] = mark + EquipRow(equip);
				}
				string title = type_ == TYPE.SOUBI_KYOUKA_LIST2 ? LT("材料") + " " + ary2_.Size() + "/4" : type_ == TYPE.SOUBI_SEINOU_KYOUKA_LIST2 ? LT("追加する性能") : type_ == TYPE.SOUBI_ZOKUSEI_HENKOU1 ? LT("属性を変更する装備") : LT("強化する装備");
				DrawEquipRows(g, title, ary1_.Size() > 1 ? new string[] { LT("すべて"), LT("武器"), LT("盾") } : null, rows);
				return true;
			}
			if (type_ == TYPE.SHOP_KAITORI_ITEM_LIST)
			{
				// 売る: items with their stock, equipment (sold ones stay listed), each with its price
				java.util.Vector list = (java.util.Vector)ary1_.ElementAt(page_);
				string[] rows = new string[list.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					object o = list.ElementAt(i);
					data.ItemData item = o as data.ItemData;
					Equip equip = o as Equip;
					rows[i] = item != null ? item.name_ + " ×" + item.GetStock() + " " + item.GetKaitoriKakaku() + "G" : EquipRow(equip) + " " + (apdat_.equips_.Contains(equip) ? equip.equipData_.GetKaitoriKakaku() + "G" : LT("買取済"));
				}
				DrawEquipRows(g, LT("所持金") + " " + AppData.CommaSeparate(apdat_.GetMoney()) + "G", new string[] { LT("アイテム"), LT("武器"), LT("盾") }, rows);
				return true;
			}
			if (type_ == TYPE.SOUBI_KYOUKA || type_ == TYPE.SOUBI_SEINOU_KYOUKA)
			{
				DrawKyouka(g);
				return true;
			}
			return DrawKyoukaResult(g);
		}

		/// <summary>
		/// One row of an equipment list: its name, element and level.
		/// </summary>
		private static string EquipRow(Equip equip)
		{
			return equip.GetName() + " " + Battle.ZOKUSEI_TEXT[(int)equip.zokusei_] + " Lv" + equip.GetLevel();
		}

		/// <summary>
		/// The row of the item being upgraded: its level over the level it stops at (the upper
		/// limit until that is raised).
		/// </summary>
		private static string EquipLimitRow(Equip equip)
		{
			return EquipRow(equip) + "/" + (equip.jyougenkihou_ ? equip.GetLevelMax() : equip.GetJyougenKaihouLevel());
		}

		/// <summary>
		/// A window with title, the tabs (null: none; a touch on tab p gives 0xE0000 | p) and the
		/// rows, select_'s marked; a touch on row i gives 0x20000 | i and SELECT. Rows that would
		/// not fit are made lower.
		/// </summary>
		private int[] DrawEquipRows(Graphics g, string title, string[] tabs, string[] rows)
		{
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 4;
			int w = p[WNDRET_WIDTH] - 20;
			g.PushFont(10);
			if (tabs != null)
			{
				for (int i = 0; i < tabs.Length; i++)
				{
					int tx = x + i * w / tabs.Length;
					g.SetColor(page_ == i ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
					g.DrawString(tabs[i], tx + w / tabs.Length / 2, y + 4, 2);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, tx, y, w / tabs.Length - 2, 18, 0xE0000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				y += 22;
			}
			int rowHeight = rows.Length > 0 ? System.Math.Min(18, (p[WNDRET_BOX_BOTTOM] - y) / rows.Length) : 18;
			for (int i = 0; i < rows.Length; i++)
			{
				DrawRow(g, rows[i], i, x, y + i * rowHeight, w, rowHeight);
			}
			g.PopFont();
			return p;
		}

		/// <summary>
		/// The upgrade (SOUBI_KYOUKA) and the performance upgrade (SOUBI_SEINOU_KYOUKA): the item
		/// with its level and stats (a touch gives select_ 100: choose it), the material slots
		/// (0x20000 | slot: choose the materials), the cost and the money, and the button that
		/// gives select_ 300 (upgrade). The upgrade shows the level its materials reach.
		/// </summary>
		private void DrawKyouka(Graphics g)
		{
			bool seinou = type_ == TYPE.SOUBI_SEINOU_KYOUKA;
			Equip equip = ary1_.Size() > 0 ? (Equip)ary1_.FirstElement() : null;
			int slots = seinou ? Equip.GetTuikaSeinouLimit() : 4;
			string[] rows = new string[slots + 2];
			int money = 0;
			int itemNum = 0;
			if (equip == null)
			{
				rows[0] = LT("強化する装備を選ぶ");
				rows[1] = string.Empty;
			}
			else
			{
				int exp = 0;
				for (int i = 0; i < ary2_.Size(); i++)
				{
					exp += ((Equip)ary2_.ElementAt(i)).GetKyoukaExp();
				}
				rows[0] = EquipLimitRow(equip) + (seinou || exp == 0 ? "" : " → Lv" + equip.CalcLv(exp));
				rows[1] = string.Empty;
				for (int i = 0; i < 6; i++)
				{
					rows[1] += data.Character.PARAM_NAME[i] + equip.GetParam(i) + " ";
				}
				money = seinou ? equip.GetSeinouKyoukaHiyou(ary2_.Size()) : equip.GetKyoukaHiyou(ary2_.Size());
				itemNum = seinou ? equip.GetSeinouKyoukaHiyouItemNum(ary2_.Size()) : equip.GetKyoukaHiyouItemNum(ary2_.Size());
			}
			for (int i = 0; i < slots; i++)
			{
				// 性能強化の材料は性能の名前
				Equip material = i < ary2_.Size() ? (Equip)ary2_.ElementAt(i) : null;
				rows[2 + i] = LT("材料") + (i + 1) + " " + (material == null ? "-" : seinou ? material.GetName() + " " + material.equipData_.GetTokutyouData().name_ : EquipRow(material));
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, seinou ? LT("性能強化") : LT("強化"));
			int x = p[WNDRET_LEFT] + 10;
			int y = p[WNDRET_BOX_TOP] + 4;
			int w = p[WNDRET_WIDTH] - 20;
			g.PushFont(10);
			DrawRow(g, rows[0], 100, x, y, w, 18);
			g.DrawString(rows[1], x + 4, y + 18);
			for (int i = 0; i < slots; i++)
			{
				DrawRow(g, rows[2 + i], i, x, y + 34 + i * 18, w, 18);
			}
			g.SetColor(AppData.COLOR_WHITE);
			if (equip != null)
			{
				data.ItemData item = apdat_.itemData_[equip.equipData_.kyoukaHiyouItem_];
				g.DrawString(LT("費用") + " " + money + "G " + item.name_ + " " + itemNum + " (" + item.GetStock() + ")", x + 4, y + 38 + slots * 18);
			}
			g.DrawString(LT("所持金") + " " + AppData.CommaSeparate(apdat_.GetMoney()) + "G", x + 4, y + 52 + slots * 18);
			g.PopFont();
			DrawButton(g, LT("強化する"), x + (w - 100) / 2, p[WNDRET_BOX_BOTTOM] - 28, 0x20000 | 300);
		}

		/// <summary>
		/// The result screens: the upgrade's result (level, exp to the next, stats), the upper
		/// limit (the items it takes and a button for SELECT), the limit raised, the performance
		/// upgrade done. A touch anywhere gives SELECT, except on the upper limit. False for any
		/// other screen.
		/// </summary>
		private bool DrawKyoukaResult(Graphics g)
		{
			if (type_ != TYPE.SOUBI_KYOUKA_KEKKA && type_ != TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU && type_ != TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU && type_ != TYPE.SOUBI_SEINOU_KYOUKA_KANSEI)
			{
				return false;
			}
			Equip equip = (Equip)ary1_.FirstElement();
			java.util.Vector<string> rows = new java.util.Vector<string>();
			// 解放した: the limit goes once this screen closes
			rows.AddElement(type_ == TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU ? EquipRow(equip) + "/" + equip.GetLevelMax() : EquipLimitRow(equip));
			string title;
			if (type_ == TYPE.SOUBI_KYOUKA_KEKKA)
			{
				// frame2_: the level went up
				title = frame2_ > 0 ? LT("レベルアップ!!") : LT("強化結果");
				rows.AddElement(LT("次のレベルまで") + " " + equip.GetExpAto());
			}
			else if (type_ == TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU)
			{
				title = LT("レベル上限の解放");
				rows.AddElement(LT("上限") + " Lv" + equip.GetJyougenKaihouLevel() + " → Lv" + equip.GetLevelMax());
				int[][] items = equip.equipData_.jyougenKaihouItem_;
				for (int i = 0; i < items.Length; i++)
				{
					data.ItemData item = apdat_.itemData_[items[i][0]];
					rows.AddElement(item.name_ + " " + items[i][1] + " (" + item.GetStock() + ")");
				}
			}
			else if (type_ == TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU)
			{
				title = LT("レベル上限を解放しました");
			}
			else
			{
				title = LT("性能強化完了");
				for (int i = 0; i < equip.tsuikaSeinou_.Size(); i++)
				{
					rows.AddElement(LT("性能") + " " + equip.tsuikaSeinou_.ElementAt(i).GetTokutyouData().name_);
				}
			}
			for (int i = 0; i < 6; i++)
			{
				rows.AddElement(data.Character.PARAM_NAME[i] + " " + equip.GetParam(i));
			}
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, title);
			g.PushFont(10);
			g.SetColor(AppData.COLOR_WHITE);
			for (int i = 0; i < rows.Size(); i++)
			{
				g.DrawString(rows.ElementAt(i), p[WNDRET_LEFT] + 14, p[WNDRET_BOX_TOP] + 6 + i * 14);
			}
			g.PopFont();
			if (type_ == TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU)
			{
				DrawButton(g, LT("解放する"), p[WNDRET_LEFT] + (p[WNDRET_WIDTH] - 100) / 2, p[WNDRET_BOX_BOTTOM] - 28, (int)MyFormEditor.Key.ID.SELECT);
			}
			else
			{
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			return true;
		}
	}
}
