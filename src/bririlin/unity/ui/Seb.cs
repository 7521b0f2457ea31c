namespace bririlin.unity.ui
{
	/// <summary>
	/// A sprite animation: a list of frames, each a list of sprite rows (layers) drawn in order.
	/// A row is eight ints: [0] flags, [1] image index into the image array it is drawn with (-1
	/// for an empty layer), [2],[3] source x and y, [4],[5] width and height, [6],[7] offset from
	/// the anchor point. The animation keeps a current frame that Frame() steps and wraps.
	/// </summary>
	public class Seb
	{
		private readonly ResourceManager manager_;
		private readonly int[][][] frames_;
		private int curFrame_;

		internal Seb(ResourceManager manager, int[][][] frames)
		{
			manager_ = manager;
			frames_ = frames;
		}

		public ResourceManager GetManager()
		{
			return manager_;
		}

		/// <summary>
		/// Steps to the next frame; after the last one it starts again at 0.
		/// </summary>
		public void Frame()
		{
			if (frames_.Length == 0) return;
			curFrame_ = (curFrame_ + 1) % frames_.Length;
		}

		public void SetCurFrame(int frame)
		{
			curFrame_ = frame;
		}

		public int GetMaxFrame()
		{
			return frames_.Length;
		}

		public int[][] GetSprites(int frame)
		{
			return frames_[frame];
		}

		public int[] GetSprite(int frame, int layer)
		{
			return frames_[frame][layer];
		}

		/// <summary>
		/// The largest number of layers any frame has.
		/// </summary>
		public int GetLayersNum()
		{
			int max = 0;
			foreach (int[][] frame in frames_)
			{
				if (frame.Length > max) max = frame.Length;
			}
			return max;
		}

		/// <summary>
		/// The bounding rectangle of the current frame.
		/// </summary>
		public int[] GetBoundingRect()
		{
			short[] r = GetBoundingRect(curFrame_);
			return new int[] { r[0], r[1], r[2], r[3] };
		}

		/// <summary>
		/// x, y, width and height of the union of the frame's layers, relative to the anchor
		/// point; empty layers count too, so a frame with no layers gives all zeros.
		/// </summary>
		public short[] GetBoundingRect(int frame)
		{
			int[][] rows = frames_[frame];
			if (rows.Length == 0) return new short[4];
			int l = int.MaxValue, t = int.MaxValue, r = int.MinValue, b = int.MinValue;
			foreach (int[] row in rows)
			{
				if (row[6] < l) l = row[6];
				if (row[7] < t) t = row[7];
				if (row[6] + row[4] > r) r = row[6] + row[4];
				if (row[7] + row[5] > b) b = row[7] + row[5];
			}
			return new short[] { (short)l, (short)t, (short)(r - l), (short)(b - t) };
		}

		public void Draw(Graphics g, float x, float y, Image[] images)
		{
			DrawFrame(g, x, y, images, curFrame_, -1);
		}

		public void Draw(Graphics g, float x, float y, Image[] images, int layer)
		{
			DrawFrame(g, x, y, images, curFrame_, layer);
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] images)
		{
			DrawFrame(g, x, y, images, 0, -1);
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame)
		{
			DrawFrame(g, x, y, images, frame, -1);
		}

		/// <summary>
		/// Draws one layer of the frame, or every layer when layer is -1.
		/// </summary>
		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame, int layer)
		{
			int[][] rows = frames_[frame];
			for (int i = 0; i < rows.Length; i++)
			{
				if (layer != -1 && layer != i) continue;
				DrawRow(g, x, y, images, rows[i], -1, 100);
			}
		}

		/// <summary>
		/// Draws one row; imageIndex other than -1 replaces the row's own image, and scale is a
		/// percentage applied to the offset and size.
		/// </summary>
		internal static void DrawRow(Graphics g, float x, float y, Image[] images, int[] row, int imageIndex, int scale)
		{
			int index = imageIndex != -1 ? imageIndex : row[1];
			if (index < 0 || images == null || index >= images.Length || images[index] == null) return;
			if (scale == 100)
			{
				g.DrawImage(images[index], x + row[6], y + row[7], row[2], row[3], row[4], row[5]);
			}
			else
			{
				g.DrawScaledImage(images[index], x + row[6] * scale / 100f, y + row[7] * scale / 100f, row[4] * scale / 100f, row[5] * scale / 100f, row[2], row[3], row[4], row[5]);
			}
		}
	}
}
