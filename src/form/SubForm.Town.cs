namespace form
{
	using bririlin.unity.ui;

	/// <summary>
	/// Screens of the town, its shops and the bag that the first commit has no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the bag (ITEM_LIST): tabs of its pages (items, weapons, shields; a touch gives
		/// 0xE0000 | page) and the page's cells that scroll, items with their stock and equipment
		/// by name, select_'s marked; a touch on cell i gives 0x20000 | i and SELECT, which the
		/// update reads on the equipment pages. False for any other screen.
		/// </summary>
		private bool _drawTown(Graphics g)
		{
			if (type_ != TYPE.ITEM_LIST)
			{
				return false;
			}
			// ページ 0 アイテム, 1 武器, 2 盾
			string[] titles = new string[] { LT("アイテム"), LT("武器"), LT("盾") };
			java.util.Vector list = (java.util.Vector)((java.util.Vector)ary1_).ElementAt(page_);
			int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, 0, titles[page_]);
			int x = p[WNDRET_LEFT] + 10;
			int w = p[WNDRET_WIDTH] - 20;
			int top = p[WNDRET_BOX_TOP] + 2;
			// タブ: 0xE0000 | ページ
			g.PushFont(10);
			for (int i = 0; i < titles.Length; i++)
			{
				g.SetColor(page_ == i ? main.AppData.COLOR_SELECT : main.AppData.COLOR_WHITE);
				g.DrawString(titles[i] + " " + ((java.util.Vector)ary1_.ElementAt(i)).Size(), x + i * (w / 3) + w / 6, top + 10, 34);
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, x + i * (w / 3), top, w / 3 - 2, 20, 0xE0000 | i, bririlin.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
			}
			g.PopFont();
			numElements_ = list.Size();
			string[] names = new string[numElements_];
			for (int i = 0; i < names.Length; i++)
			{
				object o = list.ElementAt(i);
				names[i] = o is data.ItemData ? ((data.ItemData)o).name_ + " ×" + ((data.ItemData)o).GetStock() : ((game.Equip)o).GetName();
			}
			DrawScrollCells(g, names, x, top + 24, w);
			return true;
		}
	}
}
