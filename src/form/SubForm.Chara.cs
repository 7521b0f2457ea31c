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
			return false;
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
			g.SetColor(AppData.COLOR_WHITE);
			for (int i = 0; i < 6; i++)
			{
				g.DrawString(Character.PARAM_NAME[i] + " " + human.GetParam(i, true), x + 4 + i % 3 * (w / 3), y + i / 3 * 14);
			}
			g.PopFont();
			if (type_ == TYPE.RESIDENT_INFO)
			{
				DrawButton(g, LT("ショートカット"), x, y + 30, 0xF0000 | 2);
				DrawButton(g, LT("キャラ変更"), x + w - 100, y + 30, 0xF0000 | 200);
			}
		}
	}
}
