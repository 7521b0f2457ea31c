using bririlin.unity.ui;

namespace main
{
	/// <summary>
	/// A speech balloon: a white box fitted to the text, framed and written in one colour, with
	/// its tail under the left part. (x, y) is the top left of the box.
	/// </summary>
	public class Balloon
	{
		private const int MARGIN_X = 6;
		private const int MARGIN_Y = 4;
		private const int TAIL = 5;

		private string text_;
		private int color_;

		public Balloon(string text, int color)
		{
			text_ = text;
			color_ = color;
		}

		public void Draw(Graphics g, float x, float y)
		{
			Font font = g.GetFont(null);
			int w = g.StringWidth(text_) + MARGIN_X * 2;
			int h = font.GetHeight() + MARGIN_Y * 2;
			// 枠
			g.SetColor(color_);
			g.FillRect(x - 1, y - 1, w + 2, h + 2);
			g.FillTriangle(x + TAIL, y + h, x + TAIL * 3, y + h, x + TAIL, y + h + TAIL + 1);
			// 中
			g.SetColor(255, 255, 255);
			g.FillRect(x, y, w, h);
			g.FillTriangle(x + TAIL + 1, y + h - 1, x + TAIL * 3 - 2, y + h - 1, x + TAIL + 1, y + h + TAIL - 1);
			// 文字
			g.SetColor(color_);
			g.DrawString(text_, x + w / 2, y + h / 2, 34);
		}
	}
}
