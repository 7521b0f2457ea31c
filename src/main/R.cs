using bririlin.unity.ui;

namespace main
{
	/// <summary>
	/// Parts of the maker's shared library (Kairolib) that the game draws: its images, made here
	/// as plain boxes, and the data migration button of the title.
	/// </summary>
	public class R
	{
		public class Library
		{
			public class Kairolib
			{
				// 8: ホームインジケータの下地 (240x34 の黒)
				public static readonly Image[] img = MakeImages();

				// タイトルの「データ引き継ぎ」ボタン
				public static readonly Button ButtonMigration = new Button("引き継ぎ", 60, 60);

				private static Image[] MakeImages()
				{
					Image[] images = new Image[9];
					images[8] = new Image(new int[] { 0, 0, 0 }, 240, 240 / 7, (Image.Format)(-1), (Image.Filter)(-1));
					return images;
				}
			}
		}

		public class Button
		{
			private string label_;
			private int width_;
			private int height_;

			public Button(string label, int width, int height)
			{
				label_ = label;
				width_ = width;
				height_ = height;
			}

			// 左上を (x, y) にして描く (行列はそこを中心に効く)
			public void Draw(Graphics g, int x, int y)
			{
				g.PushOrigin(x, y, true);
				g.SetColor(255, 255, 255);
				g.FillRect(0, 0, width_, height_);
				g.SetColor(0, 0, 0);
				g.DrawString(label_, width_ / 2, height_ / 2, 34);
				g.PopOrigin();
			}
		}
	}
}
