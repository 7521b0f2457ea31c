/*
 * Drawing and formatting helpers for AppData: they draw Seb sprite frames, return bounding
 * rectangles, paint scroll bars and render numbers, times and counters from digit sprite sheets
 * held in resNum_ and resCom_. Every number renderer reads one glyph's width and height from frame
 * 0 of the chosen sheet. It uses that size to work out the total width, shifts x and y by the
 * anchor bits (2 centre and 4 right horizontally, 32 middle and 64 bottom vertically), and then
 * draws glyphs left to right. The currency, point and ticket wrappers call DrawNumImage or
 * DrawNumConnmaImage, then place an icon from resCom_ left of the returned start x. The rectangle
 * getters hand back shared buffers (tmpInt4_, tmpInt4Fukidashi_) that the next call overwrites.
 * The random helpers use the static random generator.
 */
using java.lang;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using System;
namespace main
{
	
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Draws every sprite of a frame, each from its own image in imgs chosen by array[1]. The
		/// source y is pushed down by vcnt sprite heights to pick a row of the sheet: with
		/// array[3]=0, height 16 and vcnt 2, the source y is 32. Judging by the DrawImage calls, a
		/// sprite record holds 2-3 as source position, 4-5 as size and 6-7 as offset from (x, y).
		/// </summary>
		public void DrawSebV(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int vcnt)
		{
			foreach (int[] array in seb.GetSprites(frame))
			{
				Image image = imgs[array[1]];
				bool flag = array[3] + vcnt * array[5] + array[5] < image.GetHeight();
				if (flag)
				{
					g.DrawImage(image, (float)(x + array[6]), (float)(y + array[7]), array[2], array[3] + vcnt * array[5], array[4], array[5]);
				}
				else
				{
					g.DrawImage(image, (float)(x + array[6]), (float)(y + array[7]), array[2], array[3] + vcnt * array[5], array[4], array[5]);
				}
			}
		}

		/// <summary>
		/// Draws a frame's sprites all from the single image img, ignoring which image each sprite
		/// names, except that sprites with a negative image index are skipped.
		/// </summary>
		public void DrawSeb(Graphics g, int x, int y, Seb seb, Image img, int frame)
		{
			foreach (int[] array in seb.GetSprites(frame))
			{
				bool flag = array[1] < 0;
				if (!flag)
				{
					g.DrawImage(img, (float)(x + array[6]), (float)(y + array[7]), array[2], array[3], array[4], array[5]);
				}
			}
		}

		/// <summary>
		/// Mirrors sprite placement around x: a sprite at offset 6 with width 10 lands at x-16
		/// instead of x+6. Only positions are mirrored; DrawImage gets the same source rectangle as
		/// in DrawSeb.
		/// </summary>
		public void DrawSebReverse(Graphics g, int x, int y, Seb seb, int frame, Image[] imgs)
		{
			foreach (int[] array in seb.GetSprites(frame))
			{
				bool flag = array[1] < 0;
				if (!flag)
				{
					g.DrawImage(imgs[array[1]], (float)(x - array[6] - array[4]), (float)(y + array[7]), array[2], array[3], array[4], array[5]);
				}
			}
		}

		/// <summary>
		/// Looks up the Seb by index in the common resource sheet and passes it to DrawSebImage,
		/// with the coordinates converted to float.
		/// </summary>
		public void DrawCommonCharacter(Graphics g, int x, int y, int seb, int imgId, int frame)
		{
			DrawSebImage(g, (float)x, (float)y, resCom_.seb[seb], imgId, frame);
		}

		/// <summary>
		/// Builds the digits of the absolute value, then walks them from the last one, putting a
		/// comma before each completed group of three. Example: -1234567 gives "1234567", which
		/// becomes "1,234,567" and then "-1,234,567". Zero gives "0".
		/// </summary>
		public static string CommaSeparate(long value)
		{
			bool flag = value < 0L;
			if (flag)
			{
				value = -value;
			}
			string text = string.Empty + value;
			string text2 = string.Empty;
			int num = 0;
			int num2 = StringEx.Length(text) - 1;
			while (num2 >= 0)
			{
				// num counts digits already placed to the right, so a comma goes in only after 3,
				// 6, 9 and so on, and never in front of the leading digit.
				bool flag2 = num > 0 && num % 3 == 0;
				if (flag2)
				{
					text2 = ',' + text2;
				}
				text2 = StringEx.CharAt(text, num2) + text2;
				num2--;
				num++;
			}
			bool flag3 = flag;
			if (flag3)
			{
				text2 = "-" + text2;
			}
			return text2;
		}

		/// <summary>
		/// Returns a fixed 72x24 rectangle centred on x with its bottom edge at y, for example
		/// (100,50) gives {64,26,72,24}. The array is tmpInt4Fukidashi_ itself and is rewritten on
		/// the next call, so copy it before keeping it.
		/// </summary>
		public int[] GetBRectFukidashi(int x, int y)
		{
			tmpInt4Fukidashi_[0] = x - 36;
			tmpInt4Fukidashi_[1] = y - 24;
			tmpInt4Fukidashi_[2] = 72;
			tmpInt4Fukidashi_[3] = 24;
			return tmpInt4Fukidashi_;
		}

		/// <summary>
		/// Moves the frame's bounding rectangle by (x, y) and writes it into the shared tmpInt4_
		/// buffer. The same buffer is returned by both GetBRectSeb overloads and by
		/// GetBRectSebScale, so each call replaces the previous result.
		/// </summary>
		public int[] GetBRectSeb(Seb seb, int x, int y, int frame)
		{
			short[] boundingRect = seb.GetBoundingRect(frame);
			tmpInt4_[0] = x + (int)boundingRect[0];
			tmpInt4_[1] = y + (int)boundingRect[1];
			tmpInt4_[2] = (int)boundingRect[2];
			tmpInt4_[3] = (int)boundingRect[3];
			return tmpInt4_;
		}

		/// <summary>
		/// scale is a percentage applied to both offset and size with integer division, which
		/// truncates. A bound of 30 at scale 150 becomes 45, and 25 at scale 50 becomes 12. x and y
		/// themselves are not scaled.
		/// </summary>
		public int[] GetBRectSebScale(Seb seb, int x, int y, int frame, int scale)
		{
			short[] boundingRect = seb.GetBoundingRect(frame);
			tmpInt4_[0] = x + (int)boundingRect[0] * scale / 100;
			tmpInt4_[1] = y + (int)boundingRect[1] * scale / 100;
			tmpInt4_[2] = (int)boundingRect[2] * scale / 100;
			tmpInt4_[3] = (int)boundingRect[3] * scale / 100;
			return tmpInt4_;
		}

		/// <summary>
		/// Uses only one layer's sprite rather than the whole frame bounds: offset from entries
		/// 6-7, size from 4-5. The result goes into the shared tmpInt4_ buffer.
		/// </summary>
		public int[] GetBRectSeb(Seb seb, int x, int y, int frame, int lay)
		{
			int[] sprite = seb.GetSprite(frame, lay);
			tmpInt4_[0] = x + sprite[6];
			tmpInt4_[1] = y + sprite[7];
			tmpInt4_[2] = sprite[4];
			tmpInt4_[3] = sprite[5];
			return tmpInt4_;
		}

		/// <summary>
		/// Draws a dark track with light edge lines, then a thumb whose top and length are
		/// proportional to value and largeChange over maximum+1 steps.
		/// </summary>
		public void DrawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			// Raising maximum to at least largeChange-1 keeps the thumb length,
			// largeChange*(h-2)/(maximum+1), no greater than the inner track height.
			bool flag = maximum < largeChange - 1;
			if (flag)
			{
				maximum = largeChange - 1;
			}
			g.SetColor(Graphics.GetColorOfRGB(90, 59, 10));
			g.FillRect((float)(x - 1), (float)y, (float)(w + 2), (float)h);
			g.SetColor(Graphics.GetColorOfRGB(141, 111, 77));
			g.FillRect((float)(x + 1), (float)(y + 1), 1f, (float)(h - 4));
			g.SetColor(Graphics.GetColorOfRGB(141, 111, 77));
			g.FillRect((float)x, (float)(y + 1), (float)w, 1f);
			g.SetColor(Graphics.GetColorOfRGB(141, 111, 77));
			g.FillRect((float)x, (float)(y + h - 4), (float)w, 1f);
			// Clamping to 0 keeps the divisor maximum+1 at 1 or more, so a negative maximum cannot
			// cause a division by zero.
			bool flag2 = maximum < 0;
			if (flag2)
			{
				maximum = 0;
			}
			// Example: y=0, h=102, maximum=199, largeChange=50, value=100 gives a thumb top of
			// 1+100*100/200 = 51 and a length of 50*100/200 = 25.
			int num = y + 1 + value * (h - 2) / (maximum + 1);
			int num2 = largeChange * (h - 2) / (maximum + 1);
			bool flag3 = num + num2 > y + 1 + h;
			if (flag3)
			{
				num2 = h - 2 - num;
			}
			// The thumb is drawn only when its length is positive. Integer division can give 0 for
			// a tiny largeChange against a large maximum, and then no thumb appears.
			bool flag4 = num2 <= 0;
			if (!flag4)
			{
				g.SetColor(Graphics.GetColorOfRGB(255, 141, 73));
				g.FillRect((float)x, (float)num, (float)w, (float)num2);
				g.SetColor(Graphics.GetColorOfRGB(255, 141, 73));
				g.FillRect((float)x, (float)num, 1f, 1f);
				g.FillRect((float)(x + w - 1), (float)num, 1f, 1f);
				g.FillRect((float)x, (float)(num + num2 - 1), 1f, 1f);
				g.FillRect((float)(x + w - 1), (float)(num + num2 - 1), 1f, 1f);
			}
		}

		/// <summary>
		/// Same scheme as DrawVerticalScroll, but the frame extends one pixel beyond every side and
		/// the thumb is scaled over the full h instead of h-2. Example: h=100, maximum=99,
		/// largeChange=10, value=45 gives top y+45 and length 10.
		/// </summary>
		public void DrawVerticalScroll2(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			bool flag = maximum < largeChange - 1;
			if (flag)
			{
				maximum = largeChange - 1;
			}
			g.SetColor(Graphics.GetColorOfRGB(90, 59, 10));
			g.FillRect((float)(x - 1), (float)(y - 1), (float)(w + 2), (float)(h + 2));
			g.SetColor(Graphics.GetColorOfRGB(141, 111, 77));
			g.FillRect((float)(x + 1), (float)y, 1f, (float)(h - 2));
			g.SetColor(Graphics.GetColorOfRGB(141, 111, 77));
			g.FillRect((float)x, (float)y, (float)w, 1f);
			g.SetColor(Graphics.GetColorOfRGB(141, 111, 77));
			g.FillRect((float)x, (float)(y - 1 + h - 2), (float)w, 1f);
			bool flag2 = maximum < 0;
			if (flag2)
			{
				maximum = 0;
			}
			int num = y + value * h / (maximum + 1);
			int num2 = largeChange * h / (maximum + 1);
			bool flag3 = num + num2 > y + h;
			if (flag3)
			{
				num2 = h - num;
			}
			bool flag4 = num2 <= 0;
			if (!flag4)
			{
				g.SetColor(Graphics.GetColorOfRGB(255, 141, 73));
				g.FillRect((float)x, (float)num, (float)w, (float)num2);
				g.SetColor(Graphics.GetColorOfRGB(255, 141, 73));
				g.FillRect((float)x, (float)num, 1f, 1f);
				g.FillRect((float)(x + w - 1), (float)num, 1f, 1f);
				g.FillRect((float)x, (float)(num + num2 - 1), 1f, 1f);
				g.FillRect((float)(x + w - 1), (float)(num + num2 - 1), 1f, 1f);
			}
		}

		/// <summary>
		/// Horizontal version: the thumb moves along x across width w and fills the full height h.
		/// Example: w=200, maximum=399, largeChange=100, value=200 gives left x+100 and width 50.
		/// </summary>
		public void DrawHorizontallScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			bool flag = maximum < largeChange - 1;
			if (flag)
			{
				maximum = largeChange - 1;
			}
			g.SetColor(Graphics.GetColorOfRGB(72, 33, 35));
			g.FillRect((float)x, (float)(y + 1), (float)(w - 2), 1f);
			g.SetColor(Graphics.GetColorOfRGB(72, 33, 35));
			g.FillRect((float)x, (float)y, 1f, (float)h);
			g.SetColor(Graphics.GetColorOfRGB(72, 33, 35));
			g.FillRect((float)(x - 1 + w - 2), (float)y, 1f, (float)h);
			bool flag2 = maximum < 0;
			if (flag2)
			{
				maximum = 0;
			}
			int num = x + value * w / (maximum + 1);
			int num2 = largeChange * w / (maximum + 1);
			bool flag3 = num + num2 > x + w;
			if (flag3)
			{
				num2 = w - num;
			}
			bool flag4 = num2 <= 0;
			if (!flag4)
			{
				g.SetColor(Graphics.GetColorOfRGB(72, 33, 35));
				g.FillRect((float)num, (float)y, (float)num2, (float)h);
				g.SetColor(Graphics.GetColorOfRGB(72, 33, 35));
				g.FillRect((float)num, (float)y, 1f, 1f);
				g.FillRect((float)num, (float)(y + h - 1), 1f, 1f);
				g.FillRect((float)(num + num2 - 1), (float)y, 1f, 1f);
				g.FillRect((float)(num + num2 - 1), (float)(y + h - 1), 1f, 1f);
			}
		}

		/// <summary>
		/// Takes the remainder of the generator value by n and then its absolute value, giving 0 to
		/// n-1 for positive n. n must not be 0, because the integer remainder would then divide by
		/// zero.
		/// </summary>
		public static int Random(int n)
		{
			return JMath.Abs(random.NextInt() % n);
		}

		/// <summary>
		/// The remainder keeps the sign of NextInt, so the result lies between -(n-1) and n-1.
		/// </summary>
		public static int Random2(int n)
		{
			return random.NextInt() % n;
		}

		/// <summary>
		/// These shorter overloads fill in empty header and footer, padding 0 and anchor 1. Anchor
		/// 1 sets neither the centre bit nor the right bit, so x is the left edge and y the top.
		/// </summary>
		public int DrawNumImage(Graphics g, int seb, long value, int x, int y)
		{
			return DrawNumImage(g, seb, string.Empty, value, string.Empty, x, y, 0, 1);
		}

		public int DrawNumImage(Graphics g, int seb, long value, int x, int y, int padding)
		{
			return DrawNumImage(g, seb, string.Empty, value, string.Empty, x, y, padding, 1);
		}

		public int DrawNumImage(Graphics g, int seb, long value, int x, int y, int padding, int anchor)
		{
			return DrawNumImage(g, seb, string.Empty, value, string.Empty, x, y, padding, anchor);
		}

		public int DrawNumImage(Graphics g, int seb, string header, long value, string footer, int x, int y)
		{
			return DrawNumImage(g, seb, header, value, footer, x, y, 0, 1);
		}

		public int DrawNumImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding)
		{
			return DrawNumImage(g, seb, header, value, footer, x, y, padding, 1);
		}

		/// <summary>
		/// Draws header, an optional minus, the digits of |value| and then footer, all in one glyph
		/// width plus padding per character. It returns the left x after anchoring.
		/// </summary>
		public int DrawNumImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			// Glyph width and height come from frame 0's first sprite, so every character is laid
			// out in a cell of that size.
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			bool flag = value < 0L;
			bool flag2 = value < 0L;
			if (flag2)
			{
				value *= -1L;
			}
			long num3 = 1L;
			long num4 = 1L;
			long num5 = value;
			// Counts the digits and finds the place value of the leading digit: 4096 gives num3=4
			// and num4=1000, and 0 gives 1 and 1 so that a single "0" is drawn.
			while (num5 / 10L > 0L)
			{
				num5 /= 10L;
				num4 *= 10L;
				num3 += 1L;
			}
			long num6 = num3 + (long)StringEx.Length(header) + (long)StringEx.Length(footer);
			bool flag3 = flag;
			if (flag3)
			{
				num6 += 1L;
			}
			// Total width is the number of cells times (width+padding) minus one trailing padding.
			// Example: value -25, width 10, padding 1 gives 3 cells and 3*11-1 = 32 pixels.
			num6 = num6 * (long)(num + padding) - (long)padding;
			// Horizontal alignment: bit 2 centres on x and takes precedence over bit 4, which
			// right-aligns. Without either bit, x is the left edge.
			bool flag4 = (anchor & 2) != 0;
			if (flag4)
			{
				x -= (int)(num6 / 2L);
			}
			else
			{
				bool flag5 = (anchor & 4) != 0;
				if (flag5)
				{
					x -= (int)num6;
				}
			}
			bool flag6 = (anchor & 32) != 0;
			if (flag6)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag7 = (anchor & 64) != 0;
				if (flag7)
				{
					y -= num2;
				}
			}
			int result = x;
			for (int i = 0; i < StringEx.Length(header); i++)
			{
				// Header and footer characters are drawn as frame c-'0', so only digits map to the
				// glyphs 0-9. Spaces draw nothing but still use up a cell.
				char c = StringEx.CharAt(header, i);
				bool flag8 = c != ' ';
				if (flag8)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(c - '0'), -1);
				}
				x += num + padding;
			}
			// Frame 13 is the minus glyph. It is drawn only when the sheet has more than 13
			// frames; otherwise no sign is drawn.
			bool flag9 = flag && resNum_.seb[seb].GetMaxFrame() > 13;
			if (flag9)
			{
				resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, 13, -1);
				x += num + padding;
			}
			num5 = value;
			for (long num7 = 0L; num7 < num3; num7 += 1L)
			{
				// Draws the leading digit, then strips it with % and moves to the next place
				// value: 4096 draws 4, 0, 9, 6.
				resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(num5 / num4), -1);
				num5 %= num4;
				num4 /= 10L;
				x += num + padding;
			}
			for (int j = 0; j < StringEx.Length(footer); j++)
			{
				char c2 = StringEx.CharAt(footer, j);
				bool flag10 = c2 != ' ';
				if (flag10)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(c2 - '0'), -1);
				}
				x += num + padding;
			}
			return result;
		}

		/// <summary>
		/// Draws a comma-grouped amount with a currency icon (common sheet entry 232) to its left.
		/// It returns the icon's x, which is 17 px left of where the number starts.
		/// </summary>
		public int DrawNumMoneyImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			// Bit 1 shifts the text right by 14 and bit 2 by 8, which leaves room for the icon on
			// the left.
			bool flag = (anchor & 1) != 0;
			if (flag)
			{
				x += 14;
			}
			else
			{
				bool flag2 = (anchor & 2) != 0;
				if (flag2)
				{
					x += 8;
				}
			}
			// A negative amount switches to number sheet 22 with the NUM_MINUS header and draws
			// the magnitude. DrawNumConnmaImage itself expects a value that is not negative.
			bool flag3 = value < 0L;
			if (flag3)
			{
				seb = 22;
				header = AppData.NUM_MINUS;
				value *= -1L;
			}
			int num3 = DrawNumConnmaImage(g, seb, header, value, footer, x, y, padding, anchor);
			// The vertical anchor is applied here again because the callee returns only the
			// adjusted x. The icon's top is set 12-h px above the number's top: a 16 px tall icon
			// centres on a digit 8 px tall.
			bool flag4 = (anchor & 32) != 0;
			if (flag4)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag5 = (anchor & 64) != 0;
				if (flag5)
				{
					y -= num2;
				}
			}
			resCom_.seb[232].DrawFrame(g, (float)(num3 - 17), (float)(y - (12 - num2)), resCom_.img, 0, -1);
			return num3 - 17;
		}

		/// <summary>
		/// Like DrawNumMoneyImage, but the digits are drawn without commas through DrawNumImage and
		/// the icon is entry 91 of the common sheet, drawn 10 px left of the number.
		/// </summary>
		public int DrawNumResearchPointImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			bool flag = (anchor & 1) != 0;
			if (flag)
			{
				x += 14;
			}
			else
			{
				bool flag2 = (anchor & 2) != 0;
				if (flag2)
				{
					x += 8;
				}
			}
			bool flag3 = value < 0L;
			if (flag3)
			{
				seb = 22;
				header = AppData.NUM_MINUS;
				value *= -1L;
			}
			int num3 = DrawNumImage(g, seb, header, value, footer, x, y, padding, anchor);
			bool flag4 = (anchor & 32) != 0;
			if (flag4)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag5 = (anchor & 64) != 0;
				if (flag5)
				{
					y -= num2;
				}
			}
			resCom_.seb[91].DrawFrame(g, (float)(num3 - 10), (float)(y - (10 - num2)), resCom_.img, 0, -1);
			return num3 - 17;
		}

		/// <summary>
		/// Comma-grouped variant that draws the RESCOM_SEB_ICON_LOVE00 icon 16 px left of the
		/// number and 13-h px above its top.
		/// </summary>
		public int DrawNumResearchPointImage2(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			bool flag = (anchor & 1) != 0;
			if (flag)
			{
				x += 14;
			}
			else
			{
				bool flag2 = (anchor & 2) != 0;
				if (flag2)
				{
					x += 8;
				}
			}
			bool flag3 = value < 0L;
			if (flag3)
			{
				seb = 22;
				header = AppData.NUM_MINUS;
				value *= -1L;
			}
			int num3 = DrawNumConnmaImage(g, seb, header, value, footer, x, y, padding, anchor);
			bool flag4 = (anchor & 32) != 0;
			if (flag4)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag5 = (anchor & 64) != 0;
				if (flag5)
				{
					y -= num2;
				}
			}
			resCom_.seb[RESCOM_SEB_ICON_LOVE00].DrawFrame(g, (float)(num3 - 16), (float)(y - (13 - num2)), resCom_.img, 0, -1);
			return num3 - 17;
		}

		/// <summary>
		/// Ticket variant: it moves the text 5 px further right than the money version for both
		/// anchor bits and draws icon 33 19 px left of the number, 2 px lower than (16-h) px above
		/// its top.
		/// </summary>
		public int DrawNumTicketImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			bool flag = (anchor & 1) != 0;
			if (flag)
			{
				x += 14 + 5;
			}
			else
			{
				bool flag2 = (anchor & 2) != 0;
				if (flag2)
				{
					x += 5 + 5;
				}
			}
			bool flag3 = value < 0L;
			if (flag3)
			{
				seb = 22;
				header = AppData.NUM_MINUS;
				value *= -1L;
			}
			int num3 = DrawNumConnmaImage(g, seb, header, value, footer, x, y, padding, anchor);
			bool flag4 = (anchor & 32) != 0;
			if (flag4)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag5 = (anchor & 64) != 0;
				if (flag5)
				{
					y -= num2;
				}
			}
			resCom_.seb[33].DrawFrame(g, (float)(num3 - 19), (float)(y - (16 - num2) + 2), resCom_.img, 0, -1);
			return num3 - 19;
		}

		/// <summary>
		/// Friend point variant: it shifts by 20 or 10 px and draws frame 3 of common entry 50 at
		/// 20 px left of the number. The vertical offset is half of (16-h), less one pixel.
		/// </summary>
		public int DrawNumFriendPointImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			bool flag = (anchor & 1) != 0;
			if (flag)
			{
				x += 20;
			}
			else
			{
				bool flag2 = (anchor & 2) != 0;
				if (flag2)
				{
					x += 10;
				}
			}
			bool flag3 = value < 0L;
			if (flag3)
			{
				seb = 22;
				header = AppData.NUM_MINUS;
				value *= -1L;
			}
			int num3 = DrawNumConnmaImage(g, seb, header, value, footer, x, y, padding, anchor);
			bool flag4 = (anchor & 32) != 0;
			if (flag4)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag5 = (anchor & 64) != 0;
				if (flag5)
				{
					y -= num2;
				}
			}
			resCom_.seb[50].DrawFrame(g, (float)(num3 - 20), (float)(y - (16 - num2) / 2 - 1), resCom_.img, 3, -1);
			return num3 - 19;
		}

		/// <summary>
		/// Same layout as DrawNumImage, but glyph size and spacing are scaled by scale percent and
		/// each glyph is drawn through DrawSebScale2. Example: width 10 at scale 150 gives 15 px
		/// cells.
		/// </summary>
		public int DrawNumImageScale(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor, int scale)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4] * scale / 100;
			int num2 = sprite[5] * scale / 100;
			bool flag = value < 0L;
			bool flag2 = value < 0L;
			if (flag2)
			{
				value *= -1L;
			}
			long num3 = 1L;
			long num4 = 1L;
			long num5 = value;
			while (num5 / 10L > 0L)
			{
				num5 /= 10L;
				num4 *= 10L;
				num3 += 1L;
			}
			long num6 = num3 + (long)StringEx.Length(header) + (long)StringEx.Length(footer);
			bool flag3 = flag;
			if (flag3)
			{
				num6 += 1L;
			}
			num6 = num6 * (long)(num + padding) - (long)padding;
			bool flag4 = (anchor & 2) != 0;
			if (flag4)
			{
				x -= (int)(num6 / 2L);
			}
			else
			{
				bool flag5 = (anchor & 4) != 0;
				if (flag5)
				{
					x -= (int)num6;
				}
			}
			bool flag6 = (anchor & 32) != 0;
			if (flag6)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag7 = (anchor & 64) != 0;
				if (flag7)
				{
					y -= num2;
				}
			}
			int result = x;
			for (int i = 0; i < StringEx.Length(header); i++)
			{
				char c = StringEx.CharAt(header, i);
				bool flag8 = c != ' ';
				if (flag8)
				{
					DrawSebScale2(g, (float)x, (float)y, resNum_.seb[seb], (int)(c - '0'), scale, null, null, null);
				}
				x += num + padding;
			}
			bool flag9 = flag && resNum_.seb[seb].GetMaxFrame() > 13;
			if (flag9)
			{
				DrawSebScale2(g, (float)x, (float)y, resNum_.seb[seb], 13, scale, null, null, null);
				x += num + padding;
			}
			num5 = value;
			for (long num7 = 0L; num7 < num3; num7 += 1L)
			{
				DrawSebScale2(g, (float)x, (float)y, resNum_.seb[seb], (int)(num5 / num4), scale, null, null, null);
				num5 %= num4;
				num4 /= 10L;
				x += num + padding;
			}
			for (int j = 0; j < StringEx.Length(footer); j++)
			{
				char c2 = StringEx.CharAt(footer, j);
				bool flag10 = c2 != ' ';
				if (flag10)
				{
					DrawSebScale2(g, (float)x, (float)y, resNum_.seb[seb], (int)(c2 - '0'), scale, null, null, null);
				}
				x += num + padding;
			}
			return result;
		}

		/// <summary>
		/// Draws seconds as minutes, a separator and two-figure seconds, so 125 s becomes 2:05.
		/// Frame 10 of the sheet is the separator and advances 5 px.
		/// </summary>
		public int DrawTimeImage(Graphics g, long second, int x, int y, int anchor, int seb)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			long num3 = second / 60L;
			long num4 = second % 60L;
			// Width reserves the minutes' figures plus GetFig(99L) cells for the seconds, plus 5
			// px for the separator.
			int num5 = GetFig(num3) + GetFig(99L);
			num5 = num5 * num + 5;
			bool flag = (anchor & 2) != 0;
			if (flag)
			{
				x -= num5 / 2;
			}
			else
			{
				bool flag2 = (anchor & 4) != 0;
				if (flag2)
				{
					x -= num5;
				}
			}
			bool flag3 = (anchor & 32) != 0;
			if (flag3)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag4 = (anchor & 64) != 0;
				if (flag4)
				{
					y -= num2;
				}
			}
			int num6 = x;
			DrawNumImage(g, seb, num3, num6, y, 0, 1);
			num6 += GetFig(num3) * num;
			resNum_.seb[seb].DrawFrame(g, (float)num6, (float)y, resNum_.img, 10, -1);
			num6 += 5;
			// When the seconds have one figure, a leading 0 glyph goes in first so that the field
			// always takes two cells.
			bool flag5 = GetFig(num4) == 1;
			if (flag5)
			{
				resNum_.seb[seb].DrawFrame(g, (float)num6, (float)y, resNum_.img, 0, -1);
				num6 += num;
			}
			DrawNumImage(g, seb, num4, num6, y, 0, 1);
			return x;
		}

		/// <summary>
		/// Draws hh:mm:ss with each field padded to two figures, for 3725 s giving 01:02:05. The
		/// anchoring width assumes exactly six digit cells and two 5 px separators.
		/// </summary>
		public int DrawTimeImageHHMMSS(Graphics g, long second, int x, int y, int anchor, int seb)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			long num3 = second / 3600L;
			long num4 = second % 3600L / 60L;
			long num5 = second % 60L;
			int num6 = 6;
			num6 = num6 * num + 10;
			bool flag = (anchor & 2) != 0;
			if (flag)
			{
				x -= num6 / 2;
			}
			else
			{
				bool flag2 = (anchor & 4) != 0;
				if (flag2)
				{
					x -= num6;
				}
			}
			bool flag3 = (anchor & 32) != 0;
			if (flag3)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag4 = (anchor & 64) != 0;
				if (flag4)
				{
					y -= num2;
				}
			}
			int num7 = x;
			bool flag5 = GetFig(num3) == 1;
			if (flag5)
			{
				resNum_.seb[seb].DrawFrame(g, (float)num7, (float)y, resNum_.img, 0, -1);
				num7 += num;
			}
			DrawNumImage(g, seb, num3, num7, y, 0, 1);
			num7 += GetFig(num3) * num;
			resNum_.seb[seb].DrawFrame(g, (float)num7, (float)y, resNum_.img, 10, -1);
			num7 += 5;
			bool flag6 = GetFig(num4) == 1;
			if (flag6)
			{
				resNum_.seb[seb].DrawFrame(g, (float)num7, (float)y, resNum_.img, 0, -1);
				num7 += num;
			}
			DrawNumImage(g, seb, num4, num7, y, 0, 1);
			num7 += GetFig(num4) * num;
			resNum_.seb[seb].DrawFrame(g, (float)num7, (float)y, resNum_.img, 10, -1);
			num7 += 5;
			bool flag7 = GetFig(num5) == 1;
			if (flag7)
			{
				resNum_.seb[seb].DrawFrame(g, (float)num7, (float)y, resNum_.img, 0, -1);
				num7 += num;
			}
			DrawNumImage(g, seb, num5, num7, y, 0, 1);
			return x;
		}

		/// <summary>
		/// Splits the value at 100 rather than 60, giving whole units and a two-figure remainder:
		/// 1234 is drawn as 12, separator, 34, and 1205 as 12, separator, 05.
		/// </summary>
		public int DrawMillTimeImage(Graphics g, long second, int x, int y, int anchor, int seb)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			long num3 = second / 100L;
			long num4 = second % 100L;
			int num5 = GetFig(num3) + GetFig(99L);
			num5 = num5 * num + 5;
			bool flag = (anchor & 2) != 0;
			if (flag)
			{
				x -= num5 / 2;
			}
			else
			{
				bool flag2 = (anchor & 4) != 0;
				if (flag2)
				{
					x -= num5;
				}
			}
			bool flag3 = (anchor & 32) != 0;
			if (flag3)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag4 = (anchor & 64) != 0;
				if (flag4)
				{
					y -= num2;
				}
			}
			int num6 = x;
			DrawNumImage(g, seb, num3, num6, y, 0, 1);
			num6 += GetFig(num3) * num;
			resNum_.seb[seb].DrawFrame(g, (float)num6, (float)y, resNum_.img, 10, -1);
			num6 += 5;
			bool flag5 = GetFig(num4) == 1;
			if (flag5)
			{
				resNum_.seb[seb].DrawFrame(g, (float)num6, (float)y, resNum_.img, 0, -1);
				num6 += num;
			}
			DrawNumImage(g, seb, num4, num6, y, 0, 1);
			return x;
		}

		/// <summary>
		/// Draws minutes with number sheet 21, followed by frame 2 of entry 40 as a unit glyph.
		/// When ato is true, a prefix glyph from common entry 62 comes first and its width is
		/// counted in the anchoring.
		/// </summary>
		public int DrawMinuteImage(Graphics g, long minute, int x, int y, int anchor, bool ato)
		{
			int num = 21;
			int[] sprite = resNum_.seb[num].GetSprite(0, 0);
			int num2 = sprite[4];
			int num3 = sprite[5];
			sprite = resNum_.seb[40].GetSprite(2, 0);
			int num4 = sprite[4];
			sprite = resCom_.seb[62].GetSprite(0, 0);
			int num5 = sprite[4];
			int num6 = GetFig(minute) * num2;
			num6 += num4;
			bool flag = ato;
			if (flag)
			{
				num6 += num5;
			}
			bool flag2 = (anchor & 2) != 0;
			if (flag2)
			{
				x -= num6 / 2;
			}
			else
			{
				bool flag3 = (anchor & 4) != 0;
				if (flag3)
				{
					x -= num6;
				}
			}
			bool flag4 = (anchor & 32) != 0;
			if (flag4)
			{
				y -= num3 / 2;
			}
			else
			{
				bool flag5 = (anchor & 64) != 0;
				if (flag5)
				{
					y -= num3;
				}
			}
			int num7 = x;
			bool flag6 = ato;
			if (flag6)
			{
				// Everything is drawn one pixel below the anchored y, after the vertical anchor
				// has already been applied.
				resCom_.seb[62].DrawFrame(g, (float)num7, (float)(y + 1), resCom_.img, 0, -1);
				num7 += num5;
			}
			DrawNumImage(g, num, minute, num7, y + 1, 0, 1);
			num7 += GetFig(minute) * num2;
			resNum_.seb[40].DrawFrame(g, (float)num7, (float)(y + 1), resNum_.img, 2, -1);
			num7 += num4;
			return x;
		}

		/// <summary>
		/// Draws "num/max" and then the footer glyphs. The slash is frame 20, whose width comes
		/// from that frame's bounding rectangle, plus 2 px of spacing.
		/// </summary>
		public int DrawSlushNum(Graphics g, int seb, int x, int y, long num, long max, string footer, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num2 = sprite[4];
			int num3 = sprite[5];
			int num4 = resNum_.seb[seb].GetBoundingRect(20)[2];
			// Width counts the digits of num and max, the slash with its 2 px, and one cell per
			// footer character. No padding is used here.
			int num5 = GetFig(num) * num2 + GetFig(max) * num2 + num4 + 2 + StringEx.Length(footer) * num2;
			bool flag = (anchor & 2) != 0;
			if (flag)
			{
				x -= num5 / 2;
			}
			else
			{
				bool flag2 = (anchor & 4) != 0;
				if (flag2)
				{
					x -= num5;
				}
			}
			bool flag3 = (anchor & 32) != 0;
			if (flag3)
			{
				y -= num3 / 2;
			}
			else
			{
				bool flag4 = (anchor & 64) != 0;
				if (flag4)
				{
					y -= num3;
				}
			}
			int num6 = x;
			int result = x;
			DrawNumImage(g, seb, string.Empty, num, string.Empty, num6, y, 0, 1);
			num6 += GetFig(num) * num2;
			// The slash is drawn 1 px right of and 1 px above the digit row.
			resNum_.seb[seb].DrawFrame(g, (float)(num6 + 1), (float)(y - 1), resNum_.img, 20, -1);
			num6 += num4 + 2;
			DrawNumImage(g, seb, string.Empty, max, string.Empty, num6, y, 0, 1);
			num6 += GetFig(max) * num2;
			bool flag5 = StringEx.Length(footer) > 0;
			if (flag5)
			{
				for (int i = 0; i < StringEx.Length(footer); i++)
				{
					char c = StringEx.CharAt(footer, i);
					bool flag6 = c != ' ';
					if (flag6)
					{
						resNum_.seb[seb].DrawFrame(g, (float)num6, (float)y, resNum_.img, (int)(c - '0'), -1);
					}
					num6 += num2;
				}
			}
			return result;
		}

		/// <summary>
		/// Always keeps one leading cell for a sign: frame 13 for negative values and frame 12
		/// otherwise. Each is drawn only if the sheet has more frames than that index.
		/// </summary>
		public int DrawNumImagePlusMinus(Graphics g, int seb, long value, string footer, int x, int y, int padding, int anchor)
		{
			int[] sprite = resNum_.seb[seb].GetSprite(0, 0);
			int num = sprite[4];
			int num2 = sprite[5];
			bool flag = value < 0L;
			bool flag2 = value < 0L;
			if (flag2)
			{
				value *= -1L;
			}
			long num3 = 1L;
			long num4 = 1L;
			long num5 = value;
			while (num5 / 10L > 0L)
			{
				num5 /= 10L;
				num4 *= 10L;
				num3 += 1L;
			}
			// The +1 is the sign cell, which is counted whether or not its frame is drawn.
			long num6 = num3 + (long)StringEx.Length(footer) + 1L;
			num6 = num6 * (long)(num + padding) - (long)padding;
			bool flag3 = (anchor & 2) != 0;
			if (flag3)
			{
				x -= (int)(num6 / 2L);
			}
			else
			{
				bool flag4 = (anchor & 4) != 0;
				if (flag4)
				{
					x -= (int)num6;
				}
			}
			bool flag5 = (anchor & 32) != 0;
			if (flag5)
			{
				y -= num2 / 2;
			}
			else
			{
				bool flag6 = (anchor & 64) != 0;
				if (flag6)
				{
					y -= num2;
				}
			}
			int result = x;
			bool flag7 = flag;
			if (flag7)
			{
				bool flag8 = 13 < resNum_.seb[seb].GetMaxFrame();
				if (flag8)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, 13, -1);
					x += num + padding;
				}
			}
			else
			{
				bool flag9 = 12 < resNum_.seb[seb].GetMaxFrame();
				if (flag9)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, 12, -1);
					x += num + padding;
				}
			}
			num5 = value;
			for (long num7 = 0L; num7 < num3; num7 += 1L)
			{
				resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(num5 / num4), -1);
				num5 %= num4;
				num4 /= 10L;
				x += num + padding;
			}
			for (int i = 0; i < StringEx.Length(footer); i++)
			{
				char c = StringEx.CharAt(footer, i);
				bool flag10 = c != ' ';
				if (flag10)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(c - '0'), -1);
				}
				x += num + padding;
			}
			return result;
		}

		/// <summary>
		/// Draws header, digits grouped by commas and then footer, returning the left x after
		/// anchoring. value must not be negative: for a negative value the digit loop never runs
		/// and the frame index would be negative.
		/// </summary>
		public int DrawNumConnmaImage(Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
		{
			// Frame 10 is the comma glyph and has its own width. Frame 0 gives the width and
			// height of the digits.
			int num = resNum_.seb[seb].GetSprite(10, 0)[4];
			int num2 = resNum_.seb[seb].GetSprite(0, 0)[4];
			int num3 = resNum_.seb[seb].GetSprite(0, 0)[5];
			int num4 = 1;
			long num5 = 1L;
			long num6 = value;
			while (num6 / 10L > 0L)
			{
				num6 /= 10L;
				num5 *= 10L;
				num4 += 1;
			}
			int num7 = 0;
			// Header and footer each add one cell to the width estimate only when they are
			// non-empty, whatever their length. Digit cells are then added, and (digits-1)/3 comma
			// widths.
			bool flag = StringEx.Length(header) > 0;
			if (flag)
			{
				num7++;
			}
			bool flag2 = StringEx.Length(footer) > 0;
			if (flag2)
			{
				num7++;
			}
			num7 += num4;
			num7 = num7 * (num2 + padding) - padding;
			num7 += num * ((num4 - 1) / 3);
			bool flag3 = BitUtil.Check(anchor, 2);
			if (flag3)
			{
				x -= num7 / 2;
			}
			else
			{
				bool flag4 = BitUtil.Check(anchor, 4);
				if (flag4)
				{
					x -= num7;
				}
			}
			bool flag5 = (anchor & 32) != 0;
			if (flag5)
			{
				y -= num3 / 2;
			}
			else
			{
				bool flag6 = (anchor & 64) != 0;
				if (flag6)
				{
					y -= num3;
				}
			}
			int result = x;
			for (int i = 0; i < StringEx.Length(header); i++)
			{
				char c = StringEx.CharAt(header, i);
				bool flag7 = c != ' ';
				if (flag7)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(c - '0'), -1);
				}
				x += num2 + padding;
			}
			num6 = value;
			// Index of the digit after which the first comma goes: 1234567 has 7 digits and gets
			// 7-6-1 = 0, giving 1,234,567. 123456 gets 2, giving 123,456.
			int num8 = num4 - (num4 - 1) / 3 * 3 - 1;
			for (int j = 0; j < num4; j++)
			{
				resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(num6 / num5), -1);
				num6 %= num5;
				num5 /= 10L;
				x += num2 + padding;
				// After each comma the next one moves 3 digits on. The j < num4-1 test stops a
				// comma from following the last digit.
				bool flag8 = j == num8 && j < num4 - 1;
				if (flag8)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, 10, -1);
					num8 += 3;
					x += num + padding;
				}
			}
			for (int k = 0; k < StringEx.Length(footer); k++)
			{
				char c2 = StringEx.CharAt(footer, k);
				bool flag9 = c2 != ' ';
				if (flag9)
				{
					resNum_.seb[seb].DrawFrame(g, (float)x, (float)y, resNum_.img, (int)(c2 - '0'), -1);
				}
				x += num2 + padding;
			}
			return result;
		}
	}
}
