namespace bririlin.unity.surface
{
	/// <summary>
	/// How a touch component takes a touch: its margins (how far past its edges a touch still
	/// hits it), a drag option (moves are reported as GRID_DRAG in grid steps, and a drag is not
	/// a click), or a value grid (the area is cut into cells and the cell under the finger is
	/// reported as GRID), further values delivered with its own, and flags (kept with the option;
	/// of them only flag 1 changes how a touch is taken here: IsList).
	/// </summary>
	public class TouchOption
	{
		private int flag_;
		private int[] margin_;
		private int stepX_;
		private int stepY_;
		private int[] grid_;
		private int[] extendValues_ = new int[0];

		private TouchOption()
		{
		}

		public static TouchOption Create()
		{
			return new TouchOption();
		}

		public static TouchOption Create(int flag)
		{
			TouchOption o = new TouchOption();
			o.flag_ = flag;
			return o;
		}

		/// <summary>
		/// Moves are reported in steps of stepX by stepY pixels.
		/// </summary>
		public static TouchOption Drag(int stepX, int stepY)
		{
			TouchOption o = new TouchOption();
			o.stepX_ = stepX < 1 ? 1 : stepX;
			o.stepY_ = stepY < 1 ? 1 : stepY;
			return o;
		}

		/// <summary>
		/// The area x, y, width, height (screen coordinates) cut into columns by rows cells; 0
		/// columns or rows means the area is not cut that way.
		/// </summary>
		public static TouchOption Drag(int x, int y, int width, int height, int columns, int rows)
		{
			TouchOption o = new TouchOption();
			o.grid_ = new int[] { x, y, width, height, columns, rows };
			return o;
		}

		public TouchOption Flag(int flag)
		{
			flag_ |= flag;
			return this;
		}

		public TouchOption Margin(int left, int right, int top, int bottom)
		{
			margin_ = new int[] { left, right, top, bottom };
			return this;
		}

		/// <summary>
		/// Values delivered together with the component's own, in this order after it.
		/// </summary>
		public TouchOption ExtendValues(params int[] values)
		{
			extendValues_ = values;
			return this;
		}

		/// <summary>
		/// Left, right, top and bottom margins, or null when none was given.
		/// </summary>
		internal int[] GetMargin()
		{
			return margin_;
		}

		/// <summary>
		/// Flag 1: a part of a list that scrolls (its rows and its drag area).
		/// </summary>
		internal bool IsList()
		{
			return (flag_ & 1) != 0;
		}

		internal bool IsDrag()
		{
			return stepX_ > 0;
		}

		internal int GetStepX()
		{
			return stepX_;
		}

		internal int GetStepY()
		{
			return stepY_;
		}

		internal bool IsGrid()
		{
			return grid_ != null;
		}

		/// <summary>
		/// The cell under x, y (row * columns + column), the edge cells taking what lies past them.
		/// </summary>
		internal int GetCell(int x, int y)
		{
			int col = Cut(x - grid_[0], grid_[2], grid_[4]);
			int row = Cut(y - grid_[1], grid_[3], grid_[5]);
			return row * (grid_[4] > 0 ? grid_[4] : 1) + col;
		}

		private static int Cut(int offset, int length, int count)
		{
			if (count <= 0 || length <= 0) return 0;
			int i = offset * count / length;
			if (offset < 0) i = 0;
			return i >= count ? count - 1 : i;
		}

		internal int[] GetExtendValues()
		{
			return extendValues_;
		}
	}
}
