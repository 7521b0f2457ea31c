using System.Collections.Generic;

namespace bririlin.unity.ui
{
	/// <summary>
	/// Text laid out in a box: "\n" and "&lt;br&gt;" break lines, and a line that would pass the
	/// box width wraps at the character that does not fit (widths as Font measures them). Colour
	/// markup is not shown. The text types out: each Frame() shows speed/1000 more characters,
	/// Flush() shows all of it, and IsEnd() tells when all of it is shown. When the lines pass
	/// the box height the layout pages: Draw shows the page that holds the last character shown.
	/// </summary>
	public class TextLayout
	{
		private string text_ = string.Empty;
		private readonly List<string> lines_ = new List<string>();
		private int length_;
		private float width_;
		private float height_;
		private int speed_ = 1000;
		private int color_ = Graphics.GetColorOfRGB(0, 0, 0);
		private int lineSpace_;
		private int anchor_ = Graphics.LEFT | Graphics.TOP;
		private int fontSize_ = -1;
		private int textCheckSize_;
		// Characters shown, in thousandths.
		private long shown_;
		private readonly bool typing_;
		private readonly bool paging_;

		public TextLayout() : this(true, true)
		{
		}

		/// <summary>
		/// typing: the text types out at the speed (otherwise it is shown whole at once); paging:
		/// Draw shows one box-high page at a time (otherwise every line, from the top).
		/// </summary>
		public TextLayout(bool typing, bool paging)
		{
			typing_ = typing;
			paging_ = paging;
		}

		public void SetSize(float width, float height)
		{
			width_ = width;
			height_ = height;
			Layout();
		}

		/// <summary>
		/// Thousandths of a character shown per Frame(); 1000 is one character a frame.
		/// </summary>
		public void SetSpeed(int speed)
		{
			speed_ = speed;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetLineSpace(int space)
		{
			lineSpace_ = space;
			Layout();
		}

		public void SetAnchor(int anchor)
		{
			anchor_ = anchor;
		}

		public void SetFontSize(int size)
		{
			fontSize_ = size;
			Layout();
		}

		/// <summary>
		/// A debug setting of the size check; -1 switches it off. Nothing is checked here.
		/// </summary>
		public void SetTextCheckSize(int size)
		{
			textCheckSize_ = size;
		}

		/// <summary>
		/// Replaces the text and starts typing it from the first character.
		/// </summary>
		public void SetText(string text)
		{
			text_ = text ?? string.Empty;
			Layout();
			shown_ = typing_ ? 0 : (long)length_ * 1000;
		}

		public string GetText()
		{
			return text_;
		}

		public int GetRenderingWidth()
		{
			return (int)width_;
		}

		public int GetRenderingHeight()
		{
			return (int)height_;
		}

		public int GetLineSpace()
		{
			return lineSpace_;
		}

		public int GetColor()
		{
			return color_;
		}

		public int GetAnchor()
		{
			return anchor_;
		}

		public void Frame()
		{
			if (!IsEnd()) shown_ += speed_;
		}

		public void Flush()
		{
			shown_ = (long)length_ * 1000;
		}

		public bool IsEnd()
		{
			return shown_ >= (long)length_ * 1000;
		}

		/// <summary>
		/// The height of every line of the text, without the space after the last one.
		/// </summary>
		public int GetHeight()
		{
			if (lines_.Count == 0) return 0;
			return lines_.Count * GetPitch() - lineSpace_;
		}

		public void Draw(Graphics g, float x, float y)
		{
			int shown = (int)(shown_ / 1000);
			int first = 0, count = lines_.Count;
			int perPage = LinesPerPage();
			if (paging_ && perPage < lines_.Count)
			{
				// The page of the line holding the last shown character.
				int line = 0, n = shown;
				while (line < lines_.Count - 1 && n > lines_[line].Length)
				{
					n -= lines_[line].Length;
					line++;
				}
				first = line / perPage * perPage;
				count = System.Math.Min(perPage, lines_.Count - first);
			}
			DrawLines(g, x, y, first, count, shown);
		}

		/// <summary>
		/// Draws every shown line moved up by scrollY, clipped to the box.
		/// </summary>
		public void Draw(Graphics g, float x, float y, int scrollY)
		{
			g.ClipRect(x, y, width_, height_, true);
			DrawLines(g, x, y - scrollY, 0, lines_.Count, (int)(shown_ / 1000));
			g.PopClip();
		}

		public static void Draw(Graphics g, string text, float x, float y, int color, int anchor)
		{
			Draw(g, text, x, y, 0f, 0f, color, 0, anchor);
		}

		/// <summary>
		/// Draws the whole text at once in a box, in the font in force; the anchor places the lines
		/// in the box (with no box, around x, y).
		/// </summary>
		public static void Draw(Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor)
		{
			TextLayout t = new TextLayout(false, false);
			t.fontSize_ = g.GetFont(null).GetHeight();
			t.width_ = width;
			t.height_ = height;
			t.lineSpace_ = lineSpace;
			t.anchor_ = anchor;
			t.color_ = color;
			t.SetText(text);
			t.Draw(g, x, y);
		}

		public static void Draw(TextFormat format, Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor)
		{
			if (format == null)
			{
				Draw(g, text, x, y, width, height, color, lineSpace, anchor);
				return;
			}
			if (format.GetFont() != -1) g.PushFont(format.GetFont());
			Draw(g, text, x, y + format.GetOffsetY(), width, height, color, lineSpace, anchor);
			if (format.GetFont() != -1) g.PopFont();
		}

		private void DrawLines(Graphics g, float x, float y, int first, int count, int shown)
		{
			int old = g.GetColor();
			g.SetColor(color_);
			float blockH = count * GetPitch() - lineSpace_;
			float ly = y;
			if ((anchor_ & Graphics.VCENTER) != 0) ly = y + (height_ - blockH) / 2;
			else if ((anchor_ & Graphics.BOTTOM) != 0) ly = y + height_ - blockH;
			float lx = x;
			int h = Graphics.LEFT;
			if ((anchor_ & Graphics.HCENTER) != 0)
			{
				lx = x + width_ / 2;
				h = Graphics.HCENTER;
			}
			else if ((anchor_ & Graphics.RIGHT) != 0)
			{
				lx = x + width_;
				h = Graphics.RIGHT;
			}
			// Characters of the lines before the first one drawn are shown already.
			for (int i = 0; i < first; i++) shown -= lines_[i].Length;
			g.PushFont(GetFontSize());
			for (int i = first; i < first + count && shown > 0; i++)
			{
				string line = lines_[i];
				if (shown < line.Length) line = line.Substring(0, shown);
				shown -= lines_[i].Length;
				g.DrawString(line, lx, ly, h | Graphics.TOP);
				ly += GetPitch();
			}
			g.PopFont();
			g.SetColor(old);
		}

		private int GetFontSize()
		{
			return fontSize_ != -1 ? fontSize_ : Font.DEFAULT_SIZE;
		}

		private int GetPitch()
		{
			return GetFontSize() + lineSpace_;
		}

		private int LinesPerPage()
		{
			if (height_ <= 0) return int.MaxValue;
			return System.Math.Max(1, (int)((height_ + lineSpace_) / GetPitch()));
		}

		private void Layout()
		{
			lines_.Clear();
			length_ = 0;
			int size = GetFontSize();
			foreach (string para in Font.Plain(text_).Split('\n'))
			{
				string line = string.Empty;
				int w = 0;
				foreach (char c in para)
				{
					int cw = Font.CharWidth(c, size);
					if (width_ > 0 && w + cw > width_ && line.Length > 0)
					{
						lines_.Add(line);
						line = string.Empty;
						w = 0;
					}
					line += c;
					w += cw;
				}
				lines_.Add(line);
			}
			// A trailing break does not make an empty last line, and empty text has no line.
			if (lines_.Count > 0 && lines_[lines_.Count - 1].Length == 0) lines_.RemoveAt(lines_.Count - 1);
			foreach (string line in lines_) length_ += line.Length;
		}
	}
}
