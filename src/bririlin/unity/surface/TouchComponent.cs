using bririlin.unity.form;

namespace bririlin.unity.surface
{
	/// <summary>
	/// A touchable area registered on a surface while a form draws: the area (screen
	/// coordinates), its id and value, its option, the form that registered it, and the point an
	/// effect on it is painted from (int.MaxValue until set).
	/// </summary>
	public class TouchComponent
	{
		public int id;
		public int value;
		public int x;
		public int y;
		public int width;
		public int height;
		public int paintX = int.MaxValue;
		public int paintY = int.MaxValue;
		public TouchOption option;
		public FormBase form;

		public TouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			this.id = id;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.value = value;
			this.option = option ?? TouchOption.Create();
		}

		public void SetPaint(int x, int y)
		{
			paintX = x;
			paintY = y;
		}

		/// <summary>
		/// 0 when x, y is inside the area, the distance to the area when it is only inside the
		/// margins, -1 when it misses.
		/// </summary>
		internal int Hit(int px, int py)
		{
			int[] m = option.GetMargin() ?? new int[4];
			if (px < x - m[0] || px >= x + width + m[1] || py < y - m[2] || py >= y + height + m[3]) return -1;
			int dx = px < x ? x - px : (px >= x + width ? px - (x + width - 1) : 0);
			int dy = py < y ? y - py : (py >= y + height ? py - (y + height - 1) : 0);
			return dx + dy;
		}

		internal bool Same(TouchComponent c)
		{
			return c != null && c.id == id && c.value == value;
		}
	}
}
