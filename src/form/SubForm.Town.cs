namespace form
{
	using bririlin.unity.ui;

	/// <summary>
	/// Screens of the town, its shops and the bag that the first commit has no draw code for.
	/// </summary>
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the bag (ITEM_LIST): a window with the page's rows, items with their stock and
		/// equipment by name, select_'s row marked; a touch on row i gives 0x20000 | i and SELECT,
		/// which the update reads on the equipment pages. False for any other screen.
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
			int rowHeight = 20;
			int x = p[WNDRET_LEFT] + 10;
			int w = p[WNDRET_WIDTH] - 20;
			g.PushFont(10);
			for (int i = 0; i < list.Size(); i++)
			{
				object o = list.ElementAt(i);
				string row = o is data.ItemData ? ((data.ItemData)o).name_ + " ×" + ((data.ItemData)o).GetStock() : ((game.Equip)o).GetName();
				DrawRow(g, row, i, x, p[WNDRET_BOX_TOP] + 6 + i * rowHeight, w, rowHeight);
			}
			g.PopFont();
			return true;
		}
	}
}
