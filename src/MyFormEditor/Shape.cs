/*
 * Drawing helpers over Graphics: nested rectangle outlines, a framed filled box, and a vertical
 * two-colour gradient filled in bands.
 */
using bririlin.unity.ui;
//あーめんどくさい。。。
using Image = bririlin.unity.ui.Image;

/// <summary>
/// Graphicsのラッパークラスです
/// </summary>
namespace MyFormEditor
{
	public static class Shape
	{
		/// <summary>
		/// リゾース4枚使わなくてもいいかなーと。。。
		/// 画像入りshapeは難しいかな
		/// </summary>
		/// <param name="g">graphics</param>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <param name="w">w</param>
		/// <param name="h">h</param>
		/// <param name="colors">複数入力で見たら凹むキャラ</param>
		public static void DrawBox(Graphics g, float x, float y, float w, float h, params int[] colors)
		{
			// An empty colour list draws nothing. All colours but the last draw outlines inset by
			// one pixel each, and the last colour fills inside them. For three colours that means
			// outlines at insets 0 and 1 and a fill at inset 2, w-4 wide.
			int num = colors.Length;
			if (num <= 0)
			{
				return;
			}
			int lIndex = num - 1;
			for (int i = 0; i < lIndex; i++)
			{
				g.SetColor(colors[i]);
				g.DrawRect2(x + i, y + i, w - i * 2, h - i * 2);
			}

			int lastColor = colors[lIndex];
			// A last colour whose top byte is 0 skips the fill and leaves only the outlines.
			if ((lastColor >> 24 & 0xFF) == 0)
			{
				return;
			}
			g.SetColor(lastColor);
			g.FillRect(x + (lIndex), y + (lIndex), w - (lIndex * 2), h - (lIndex * 2));
		}

		public static void DrawRect(Graphics g, float x, float y, float w, float h, params int[] colors)
		{
			// Each colour draws one outline, moving inward by one pixel per colour.
			for(int i= 0;i < colors.Length;i++)
			{
				g.SetColor(colors[i]);
				g.DrawRect2(x+i,y+i,w-i*2,h-i*2);
			}
		}

		//色tりじょう
		public static void FillGradationRectV(Graphics g,int x,int y,int w,int h,int startColor,int endColor,int step)
		{
			if(w <= 0 || h <= 0)
			{
				return;
			}

            if(step <= 0)
            {
                step = 1;
            }
			// Only the RGB bytes are used; the top byte of both colours is ignored.
			int sR = (startColor & 0x00FF0000) >> 16;
			int sG = (startColor & 0x0000FF00) >> 8;
			int sB = (startColor & 0x000000FF) >> 0;

			int eR = (endColor & 0x00FF0000) >> 16;
			int eG = (endColor & 0x0000FF00) >> 8;
			int eB = (endColor & 0x000000FF) >> 0;

			int r,gr,b;

			r = gr = b = 0;
			int hh = h;
			// Each band is step pixels high, coloured by the integer percentage of its top row.
			// With h 10 and step 3, bands start at 0, 3 and 6, leaving hh 1. If h is no more than
			// step, the loop does not run and the end colour fills the whole area.
			for (int i = 0; i < h - step; i+=step)
			{
				int per = i * 100 / h;
				r = sR + (eR - sR) * per / 100;
				gr = sG + (eG - sG) * per / 100;
				b = sB + (eB - sB) * per / 100;
				g.SetColor(r,gr,b);
				g.FillRect(x, y + i, w, step);
                hh -= step;
			}
			//最後の部分を描く
			if (0 < hh)
			{
				g.SetColor(eR, eG, eB);
				g.FillRect(x, y + h - hh, w, hh);
			}
		}

	} //class
}
