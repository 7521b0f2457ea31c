namespace form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using data;
	using game;
	using main;

	/// <summary>
	/// Screens of the skill shop (learn, modify) and the shortcut pages that the first commit has
	/// no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the skill shop's menu, its jobs, a job's skills (also SKILL_LIST), the modify screen
		/// with its two skill lists and result, the shortcut pages and the commands for a slot.
		/// Row or cell i gives 0x20000 | i and SELECT; the modify screen's slots 100 (the skill),
		/// 200 + i (materials) and its button 300; the shortcut slots 10 * page + i; the tabs of the
		/// command list 0xE0000 | page. False for any other screen.
		/// </summary>
		private bool _drawSkills(Graphics g)
		{
			Human human = apdat_.GetMyHuman();
			if (type_ == TYPE.SHOP_SKILL_MENU)
			{
				DrawWindowFull(g, LT("技屋"), 0, 0);
				DrawMenu3(g, menus_);
			}
			else if (type_ == TYPE.SKILL_OBOERU_JOB_SENTAKU)
			{
				// 職業ごとのレベルと残りのスキルポイント
				DrawWindowFull(g, LT("スキルをおぼえる"), 0, 0);
				string[] rows = new string[ary1_.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					JobData job = (JobData)ary1_.ElementAt(i);
					rows[i] = job.name_ + " Lv" + (int)human.jobLevel_[job.id_] + " " + LT("スキルポイント") + " " + human.GetSkillPoint(job);
				}
				DrawSkillCells(g, rows, null, SKILL_JOB_LIST_TOP, SKILL_JOB_LIST_W, SKILL_JOB_LIST_H, SKILL_JOB_LIST_STEP_X, SKILL_JOB_LIST_STEP_Y);
			}
			else if (type_ == TYPE.SKILL_OBOERU || type_ == TYPE.SKILL_LIST)
			{
				// value1_ の職業のスキル: 残りのポイントとハート、レベル/上限と必要なポイント、選んだスキルの説明
				JobData job = apdat_.jobData_[value1_];
				int[] p = DrawWindowFull(g, LT("スキル"), 0, 0);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(job.name_ + " " + LT("スキルポイント") + " " + human.GetSkillPoint(job) + " " + LT("ハート") + " " + apdat_.GetResearchPoint(), p[WNDRET_LEFT] + 12, 38);
				string[] rows = new string[ary1_.Size()];
				for (int i = 0; i < rows.Length; i++)
				{
					SkillData skill = (SkillData)ary1_.ElementAt(i);
					SkillInfo info = human.GetSkillInfo(skill);
					rows[i] = skill.name_ + " Lv" + (int)info.level_ + "/" + skill.bonusLevelMax_ + " " + LT("ポイント") + " " + skill.skillPoint_;
				}
				DrawSkillCells(g, rows, null, 54, SKILL_LIST_W, SKILL_LIST_H, SKILL_LIST_STEP_X, SKILL_LIST_STEP_Y);
				if (select_ >= 0 && select_ < rows.Length)
				{
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(((SkillData)ary1_.ElementAt(select_)).GetExplain(human, true), p[WNDRET_LEFT] + 12, 54 + listViewH_ + 6);
				}
			}
			else if (type_ == TYPE.SKILL_KAIZOU)
			{
				// 改造するスキル(100)、材料(200, 201)、費用と所持金とハート、改造ボタン(300)
				int[] p = DrawWindowFull(g, LT("スキル改造"), 0, 0);
				int x = p[WNDRET_LEFT] + 12;
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("改造するスキル"), x, 34);
				if (ary1_.Size() > 0)
				{
					SkillData skill = (SkillData)ary1_.ElementAt(0);
					g.DrawString(LT("威力") + " " + skill.GetIryoku(human) + "  SP " + skill.GetSp(human), x + 50, 60);
				}
				g.DrawString(LT("材料のスキル"), x, 100);
				g.DrawString(LT("費用") + " " + SkillData.KAIZOU_COST[ary2_.Size()] + LT("ゴールド"), 130, 100);
				g.DrawString(LT("所持金") + " " + apdat_.GetMoney() + LT("ゴールド"), 130, 146);
				g.DrawString(LT("ハート") + " " + apdat_.GetResearchPoint(), 130, 160);
				DrawSkillSlot(g, ary1_.Size() > 0 ? new ShortcutCommand((SkillData)ary1_.ElementAt(0)) : null, "-", x, 48, 100);
				for (int i = 0; i < SkillData.KAIZOU_COST.Length - 1; i++)
				{
					DrawSkillSlot(g, i < ary2_.Size() ? new ShortcutCommand((SkillData)ary2_.ElementAt(i)) : null, (i + 1) + ":-", x + i * SKILL_KAIZOU_LIST_STEP_X, 114, 200 + i);
				}
				DrawButton(g, LT("改造する"), 130, 118, 0x20000 | 300);
			}
			else if (type_ == TYPE.SKILL_KAIZOU_SKILL_LIST1 || type_ == TYPE.SKILL_KAIZOU_SKILL_LIST2)
			{
				DrawWindowFull(g, type_ == TYPE.SKILL_KAIZOU_SKILL_LIST1 ? LT("改造するスキル") : LT("材料のスキル"), 0, 0);
				DrawSkillCommands(g, (java.util.Vector)ary1_, 38, SKILL_KAIZOU_LIST_W, SKILL_KAIZOU_LIST_H, SKILL_KAIZOU_LIST_STEP_X, SKILL_KAIZOU_LIST_STEP_Y);
			}
			else if (type_ == TYPE.SKILL_KAIZOU_KEKKA)
			{
				// qlist1_: 威力と属性, SP, 攻撃回数, 攻撃対象, 状態異常と確率, 会心 の前と後
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, value1_ == 1 ? LT("大成功!!") : LT("改造完了!!"));
				string[] rows = new string[] {
					apdat_.skillData_[value0_].name_,
					LT("威力") + " " + qlist1_[0][0] + " → " + qlist1_[0][1],
					"SP " + qlist1_[1][0] + " → " + qlist1_[1][1],
					LT("攻撃回数") + " " + qlist1_[2][0] + " → " + qlist1_[2][1],
					LT("攻撃対象") + " " + SkillData.TAISYOU_NAME[qlist1_[3][0]] + " → " + SkillData.TAISYOU_NAME[qlist1_[3][1]],
					qlist1_[4][1] == -1 ? "" : SkillData.GetJyoutaiIjyouName(qlist1_[4][1]) + " " + qlist1_[4][2] + "%",
					qlist1_[5][1] == 0 ? "" : LT("会心") + " " + qlist1_[5][1] + "%"
				};
				g.SetColor(AppData.COLOR_WHITE);
				for (int i = 0; i < rows.Length; i++)
				{
					g.DrawString(rows[i], p[WNDRET_LEFT] + 10, p[WNDRET_BOX_TOP] + 6 + i * 16);
				}
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			else if (type_ == TYPE.SHORTCUT)
			{
				// 2ページ x 5つの枠: 枠 i は 10 * ページ + i
				DrawWindowFull(g, LT("ショートカット"), 0, 0);
				for (int page = 0; page < human.shortcut_.Length; page++)
				{
					for (int i = 0; i < human.shortcut_[page].Length; i++)
					{
						int x = (VIEW_W - SHORTCUT_LIST_STEP_X * SHORTCUT_LIST_NUM_X) / 2 + i * SHORTCUT_LIST_STEP_X;
						DrawSkillSlot(g, human.shortcut_[page][i], (page + 1) + "-" + (i + 1), x, 50 + page * 60, 10 * page + i);
					}
				}
			}
			else if (type_ == TYPE.SHORTCUT_LIST)
			{
				// タブ(全部、アイテム、スキル)と page_ のコマンド
				DrawWindowFull(g, LT("ショートカット"), 0, 0);
				string[] tabs = new string[] { LT("全部"), LT("アイテム"), LT("スキル") };
				for (int i = 0; i < tabs.Length; i++)
				{
					int[] r = AppData.FillRect(g, 10 + i * 74, 32, 72, 20, i == page_ ? AppData.COLOR_BLUE : AppData.COLOR_BLACK);
					AppData.DrawStringBold(g, tabs[i], r[0] + r[2] / 2, r[1] + r[3] / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34, 10);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, r[0], r[1], r[2], r[3], 0xE0000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				DrawSkillCommands(g, (java.util.Vector)((java.util.Vector)ary1_).ElementAt(page_), 58, SHORTCUT_LIST_W, SHORTCUT_LIST_H, SHORTCUT_LIST_STEP_X, SHORTCUT_LIST_STEP_Y);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The commands (skills, items) as cells of a list: each with its icon and name.
		/// </summary>
		private void DrawSkillCommands(Graphics g, java.util.Vector commands, int top, int w, int h, int stepX, int stepY)
		{
			string[] names = new string[commands.Size()];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = GetCommandName((ShortcutCommand)commands.ElementAt(i));
			}
			DrawSkillCells(g, names, commands, top, w, h, stepX, stepY);
		}

		/// <summary>
		/// A list from top (listViewH_ high, numMaxViewW_ cells to a row) of w x h cells on a step
		/// of stepX x stepY, scrolled by a drag: cell i shows the icon of commands' i-th (when
		/// commands is given) and texts[i], select_'s marked; a touch gives 0x20000 | i and SELECT.
		/// </summary>
		private void DrawSkillCells(Graphics g, string[] texts, java.util.Vector commands, int top, int w, int h, int stepX, int stepY)
		{
			numElements_ = texts.Length;
			ScrollList(h, stepY - h, false, false);
			int left = (VIEW_W - stepX * numMaxViewW_ + stepX - w) / 2;
			g.ClipRect(0, top, VIEW_W, listViewH_, true);
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, left, top, VIEW_W, listViewH_, 0, TouchOption.Drag(1, 1).Flag(1));
			g.PushFont(10);
			for (int i = 0; i < texts.Length; i++)
			{
				int x = left + i % numMaxViewW_ * stepX;
				int y = top + i / numMaxViewW_ * stepY + touchScroll_;
				DrawPanel(g, x, y, w, h);
				if (commands != null)
				{
					((ShortcutCommand)commands.ElementAt(i)).Draw(g, x + 1, y + 1);
				}
				g.SetColor(select_ == i ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
				g.DrawString(texts[i], x + 4, y + h / 2 - 5);
				AddScrollListTouch(g, x, y, w, h, top, listViewH_, i, 5);
			}
			g.PopFont();
			g.PopClip();
		}

		/// <summary>
		/// A 38x38 slot at x, y with the command's icon and name (empty when there is none), marked
		/// when it is select_; a touch on it gives 0x20000 | value and SELECT.
		/// </summary>
		private void DrawSkillSlot(Graphics g, ShortcutCommand command, string empty, int x, int y, int value)
		{
			DrawPanel(g, x, y, SHORTCUT_LIST_W, SHORTCUT_LIST_H);
			if (command != null)
			{
				command.Draw(g, x + 1, y + 1);
			}
			g.PushFont(10);
			g.SetColor(select_ == value ? AppData.COLOR_SELECT : AppData.COLOR_WHITE);
			g.DrawString(command == null ? empty : GetCommandName(command), x + 2, y + SHORTCUT_LIST_H + 2);
			g.PopFont();
			surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, y, SHORTCUT_LIST_W, SHORTCUT_LIST_H, 0x20000 | value, TouchOption.Create().Margin(0, 0, 0, 0));
		}

		// スキルかアイテムの名前
		private static string GetCommandName(ShortcutCommand command)
		{
			return command.GetSkillData() != null ? command.GetSkillData().name_ : command.GetItemData().name_;
		}
	}
}
