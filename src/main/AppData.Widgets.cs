/*
 * Draws the game's UI chrome onto a Graphics: building backgrounds, framed boxes, command buttons,
 * scroll bars, windows and tiled sprite frames. Each helper builds its look from the class's own
 * primitives (DrawBox, DrawRect, FillRect, DrawGradation) or from sprite frames in
 * resInterface_.seb and images in resInterface_.img. Most helpers return the drawn rectangle as
 * {x, y, w, h} in an array taken from the shared ring _srect at _srectIndex, which then advances
 * modulo _srect.Length. That slot is overwritten once the ring wraps, so a caller who keeps a
 * rectangle across later draw calls must copy it. Several helpers change Graphics state (image
 * expand, render mode, clip stacks and flip mode) and set it to fixed values when done instead of
 * restoring what the caller had.
 */
using bririlin.unity.ui;

namespace main
{
	/// <summary>
	/// ゲームデータクラス。
	/// セーブ機能を扱う。
	/// </summary>
	public partial class AppData : SaveRecorder
	{
		//--------------------
		// UI用ヘルパ関数
		//--------------------
		
		/// <summary>
		/// 建物の背景を描画します。
		/// </summary>
		public int[] DrawBuildBack(Graphics g, int x, int y, int w, int h, bool focus, bool enable = true)
		{
			// A fresh array is returned here, unlike the ring-buffer helpers below, so the caller
			// may keep it; w and h do not affect the drawing, since sprite 101 is
			// drawn at its own size.
			int[] rt = {x, y, w, h};
			if( !enable ){ resInterface_.seb[101].DrawFrame(g, x, y, resInterface_.img, 2); }
			else if( focus )	{ resInterface_.seb[101].DrawFrame(g, x, y, resInterface_.img, 1); }
			else				{ resInterface_.seb[101].DrawFrame(g, x, y, resInterface_.img, 0); }
			return rt;
		}

		/// <summary>
		/// 建物の背景を描画します。
		/// </summary>
		public int[] DrawBuildBackDisable(Graphics g, int x, int y, int w, int h, bool edge1)
		{
			// The rectangle comes from FillRect4 itself, not from the _srect ring; the four
			// colours are fixed, so only position and size vary.
			return FillRect4(g, x, y, w, h,
				Graphics.GetColorOfRGB(83, 53, 15),
				Graphics.GetColorOfRGB(60, 43, 27), Graphics.GetColorOfRGB(60, 43, 27),
				Graphics.GetColorOfRGB(55, 48, 41));
		}
		/// <summary>
		/// 建物の背景を描画します。
		/// </summary>
		public int[] DrawBuildBackGradation(Graphics g, int x, int y, int w, int h)
		{
			// FillRect2 draws the two-colour frame and supplies the returned rectangle; the
			// gradation is then drawn over it, inset 3 px on every side, so w = 100 gives a 94 px
			// wide gradation.
			int[] rt = FillRect2(g, x, y, w, h,
				Graphics.GetColorOfRGB(198, 115, 6), Graphics.GetColorOfRGB(130, 86, 43));
			DrawGradation(g, x + 3, y + 3, w - 6, h - 6, Graphics.GetColorOfRGB(89, 186, 241), Graphics.GetColorOfRGB(163, 255, 252));
			return rt;
		}
		/// <summary>
		/// 建物の背景を描画します。
		/// </summary>
		public int[] DrawBuildBackGradation2(Graphics g, int x, int y, int w, int h)
		{
			// Same layout as DrawBuildBackGradation, but with a three-colour frame from FillRect3
			// and a different pair of gradation colours.
			int[] rt = FillRect3(g, x, y, w, h,
				Graphics.GetColorOfRGB(34, 163, 242),
				Graphics.GetColorOfRGB(232, 247, 255),
				Graphics.GetColorOfRGB(130, 209, 255));
			DrawGradation(g, x + 3, y + 3, w - 6, h - 6,
				Graphics.GetColorOfRGB(221, 246, 255), Graphics.GetColorOfRGB(158, 227, 255));
			return rt;
		}

		/// <summary>
		/// アークの弧の四角形を描画します。〔グラデーション版〕
		/// </summary>
		public int[] DrawArcBoxGradationH(
			Graphics g, int x, int y, int w, int h,
			int edge_color, int color, int color_from, int color_to)
		{
			// Layers are drawn outer to inner: edge_color at full size, color inset 1 px, then the
			// horizontal gradation inset 3 px, so later layers cover the middle of earlier ones.
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			DrawGradationH(g, x + 3, y + 3, w - 6, h - 6, color_from, color_to);
			// 返り値用配列確保
			_srect[_srectIndex][0]= x;		_srect[_srectIndex][1]= y;
			_srect[_srectIndex][2] = w;		_srect[_srectIndex][3] = h;
			// The returned array is the ring slot itself, so a caller holding it sees it change
			// once the ring wraps.
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		/// <summary>
		/// アークの弧の四角形を描画します。
		/// </summary>
		public int[] DrawArcBox(Graphics g, int x, int y, int w, int h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			g.SetColor(color_from);
			// The interior is a solid fill in color_from; color_to plays no part in this variant.
			g.FillRect(x + 3, y + 3, w - 6, h - 6);
			// 返り値用配列確保
			_srect[_srectIndex][0]= x;		_srect[_srectIndex][1]= y;
			_srect[_srectIndex][2] = w;		_srect[_srectIndex][3] = h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		/// <summary>
		/// アークの弧の四角形を描画します。〔グラデーション版〕
		/// </summary>
		public int[] DrawArcBoxGradation(Graphics g, int x, int y, int w, int h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			// Equal end colours use one plain FillRect over the same inset area instead of
			// DrawGradation.
			if( color_from != color_to )
			{
				DrawGradation(g, x + 3, y + 3, w - 6, h - 6, color_from, color_to);
			}
			else
			{
				g.SetColor(color_from);
				g.FillRect(x + 3, y + 3, w - 6, h - 6);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= x;		_srect[_srectIndex][1]= y;
			_srect[_srectIndex][2] = w;		_srect[_srectIndex][3] = h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		
		/// <summary>
		/// マーカーを描画します。
		/// </summary>
		public int[] DrawMarker(Graphics g, int x, int y, int w, int h)
		{
			// Corner sizes are read from sprite frames 0, 2, 5 and 7 of seb[3]; p[4] and p[5] are
			// the values passed as the source width and height to DrawScaledImage below, and p[1]
			// picks the image.
			int[] p = resInterface_.seb[3].GetSprite(0, 0);
			int ul_x = p[4];		int ul_y = p[5];
			p = resInterface_.seb[3].GetSprite(2, 0);
			int ur_w = p[4];		int ur_h = p[5];
			p = resInterface_.seb[3].GetSprite(5, 0);
			int bl_h = p[5];
			p = resInterface_.seb[3].GetSprite(7, 0);
			int br_w = p[4];
			
			int left = x;				int right = left + w;		w = right - left;
			int top = y;				int bottom = top + h;		h = bottom - top;
			// Image expand is set to 0 while the pieces are placed edge to edge, and is set to
			// 0.2f at the end whatever it was before the call.
			Graphics.SetImageExpand(0);
			resInterface_.seb[3].DrawFrame(g, left, top, resInterface_.img, 0);
			p = resInterface_.seb[3].GetSprite(1, 0);
			
			// The top edge (frame 1) is stretched between the two upper corners: with x = 0, w =
			// 100, ul_x = 8 and ur_w = 8 it covers 85 px from 8 to 92, meeting the top-right
			// corner drawn at 93.
			g.DrawScaledImage(resInterface_.img[(int)p[1]], left + ul_x, top, w - ul_x - ur_w + 1, (int)p[5], (int)p[2], (int)p[3], (int)p[4], (int)p[5]);
			// Right-side pieces start at right - ur_w + 1, so the frame spans x through x + w
			// inclusive, w + 1 pixels in all.
			resInterface_.seb[3].DrawFrame(g, right - ur_w + 1, top, resInterface_.img, 2);
			p = resInterface_.seb[3].GetSprite(3, 0);
			// Both vertical edges use the same length, h - ul_y - ur_h + 1, computed from the
			// top-left and top-right heights.
			g.DrawScaledImage(resInterface_.img[(int)p[1]], left, top + ul_y, (int)p[4], h - ul_y - ur_h + 1, (int)p[2], (int)p[3], (int)p[4], (int)p[5]);
			p = resInterface_.seb[3].GetSprite(4, 0);
			g.DrawScaledImage(resInterface_.img[(int)p[1]], right - ur_w + 1, top + ul_y, (int)p[4], h - ul_y - ur_h + 1, (int)p[2], (int)p[3], (int)p[4], (int)p[5]);
			// The bottom row is placed from bl_h, and its stretched edge (frame 6) is sized from
			// ul_x and br_w; no centre piece is drawn.
			resInterface_.seb[3].DrawFrame(g, left, bottom - bl_h + 1, resInterface_.img, 5);
			p = resInterface_.seb[3].GetSprite(6, 0);
			g.DrawScaledImage(resInterface_.img[(int)p[1]], left + ul_x, bottom - bl_h + 1, w - ul_x - br_w + 1, (int)p[5], (int)p[2], (int)p[3], (int)p[4], (int)p[5]);
			resInterface_.seb[3].DrawFrame(g, right - br_w + 1, bottom - bl_h + 1, resInterface_.img, 7);
			Graphics.SetImageExpand(0.2f);
			// 返り値用配列確保
			_srect[_srectIndex][0]= left;		_srect[_srectIndex][1]= top;
			_srect[_srectIndex][2] = w;			_srect[_srectIndex][3] = h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// コマンドボタンを描画(従来のボタン) type01
		/// </summary>
		public int[] DrawCommandButton01(Graphics g, string txt, float x, float y, float w, float h)
		{
			// Convenience overload: black outer edge, grey bevel colours and a near-white fill,
			// passed on to the full overload.
			return DrawCommandButton01(g, txt, x, y, w, h,
				COLOR_BLACK, Graphics.GetColorOfRGB(117, 117, 117),
				Graphics.GetColorOfRGB(228, 227, 225), Graphics.GetColorOfRGB(170, 170, 169), Graphics.GetColorOfRGB(254, 254, 254));
		}

		/// <summary>
		/// コマンドボタンを描画(従来のボタン) type01
		/// </summary>
		public int[] DrawCommandButton01(
			Graphics g, string txt, float x, float y, float w, float h,
			int edge_color1, int edge_color2, int edge_color3, int edge_color4, int color)
		{
			// 枠
			DrawRect(g, x, y, w - 1, h - 1, edge_color1);
			// Three nested one-pixel outlines inside the outer one; the second and third start at
			// the same corner and differ by one pixel in size.
			DrawRect(g, x + 1, y + 1, w - 3, h - 3, edge_color2);
			DrawRect(g, x + 1, y + 1, w - 4, h - 4, edge_color3);
			DrawRect(g, x + 2, y + 2, w - 5, h - 5, edge_color4);
			// グラデーション
			DrawGradation(g, x + 2, y + 2, w - 5, h - 5, edge_color3, color);
			// 文字
			if (txt != null)
			{
				// Text is drawn in black whatever colours were given; a null txt skips text, and
				// the float rectangle is truncated to int for the returned rectangle.
				TextLayout.Draw(g, txt, x + 2, y + 2, w - 4, h - 4, Graphics.GetColorOfRGB(0, 0, 0),
				                0, 34);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// コマンドボタンを描画(従来のボタン) type01a
		/// </summary>
		public int[] DrawCommandButton01a(Graphics g, string txt, float x, float y, float w, float h,
			int edge_color1, int edge_color2, int edge_color3, int top_color, int bottom_color)
		{	
			// 枠
			DrawRect(g, x, y, w - 1, h - 1, edge_color1);
			DrawRect(g, x + 1, y + 1, w - 3, h - 3, edge_color2);
			DrawRect(g, x + 1, y + 1, w - 4, h - 4, edge_color3);
			// グラデーション
			DrawGradation(g, x + 2, y + 2, w - 5, h - 5, top_color, bottom_color);
			// 文字
			if (txt != null)
			{
				// The text box here is w - 2 by h - 2, two pixels larger each way than in the
				// other button types.
				TextLayout.Draw(g, txt, x + 2, y + 2, w - 2, h - 2, Graphics.GetColorOfRGB(0, 0, 0),
				                0, 34);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// コマンドボタンを描画 type02
		/// </summary>
		public int[] DrawCommandButton02(Graphics g, string txt, float x, float y, float w, float h, int edge_color, int side_color, int center_color)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, side_color);
			// Because h is a float, h / 2 is not truncated; with h = 40 the upper gradation runs
			// side to centre over y + 3 to y + 20 and the lower one centre to side from y + 20,
			// each 17 px tall.
			DrawGradation(g, x + 1, y + 3,     w - 2, h / 2 - 3, side_color, center_color);
			DrawGradation(g, x + 1, y + h / 2, w - 2, h / 2 - 3, center_color, side_color);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2, y + 2, w - 4, h - 4, Graphics.GetColorOfRGB(0, 0, 0),
				                0, 34);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// コマンドボタンを描画 type05
		/// </summary>
		public int[] DrawCommandButton05(Graphics g, string txt, float x, float y, float w, float h, int edge_color, int top_color, int bottom_color)
		{
			DrawBox(g, x, y, w, h, edge_color);
			// The inner box is drawn twice, each time clipped to one band: with h = 40 the top
			// band covers y + 1 to y + 17 in top_color and the bottom band y + 20 to y + 38 in
			// bottom_color.
			g.PushImageClip(x + 1, y + 1, w - 2, h / 2 - 3);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, top_color);
			g.PopImageClip();
			g.PushImageClip(x + 1, y + h / 2, w - 2, h / 2 - 1);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, bottom_color);
			g.PopImageClip();
			// The gradation then covers y + 3 to y + 37, including the rows between the two
			// clipped bands.
			DrawGradation(g, x + 1, y + 3, w - 2, h - 5, top_color, bottom_color);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2, y + 2, w - 4, h - 4, Graphics.GetColorOfRGB(0, 0, 0),
				                0, 34);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		
		/// <summary>
		/// コマンドボタンを描画 type03
		/// </summary>
		public int[] DrawCommandButton03(Graphics g, string txt, float x, float y, float w, float h,
			int color1, int color2, int color3, int color4, int color5, int color6)
		{
			DrawRect(g, x,				y,			w - 1,	h - 1,	color1);
			DrawRect(g, x + 1,	y + 1,	w - 3,	h - 3,	color2);
			DrawRect(g, x + 2, y + 2,	w - 5,	h - 5,	color3);
			// The solid fill covers the whole interior; the gradation over it starts at
			// mid-height, so with h = 40 only y + 20 to y + 36 gets the color5 to color6 blend.
			FillRect(g,	x + 3, y + 3,	w - 6,	h - 6,	color4);	// これは単色
			DrawGradation(g, x + 3, y + h / 2, w - 6, h / 2 - 3, color5, color6);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2, y + 2, w - 4, h - 4, Graphics.GetColorOfRGB(0, 0, 0),
				                0, 34);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// コマンドボタンを描画 type04
		/// </summary>
		public int[] DrawCommandButton04(Graphics g, string txt, float x, float y, float w, float h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			// Like DrawArcBoxGradationH, but with optional centred black text.
			DrawGradationH(g, x + 3, y + 3, w - 6, h - 6, color_from, color_to);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2, y + 2, w - 4, h - 4, Graphics.GetColorOfRGB(0, 0, 0),
				                0, 34);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		
		/// <summary>
		/// 縦スクロールバーを描画
		/// </summary>
		public void DrawVerticalScroll00(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			// maximum is raised to at least largeChange - 1 and then to at least 0, so the divisor
			// maximum + 1 below is always 1 or more.
			if( maximum < largeChange - 1 )
			{
				maximum = largeChange - 1;
			}
			if( maximum < 0 )
			{
				maximum = 0;
			}
			
			// Integer maths: with h = 100, maximum = 199, largeChange = 50 and value = 30, the
			// thumb starts at y + 15 and is 25 px tall.
			int viewValue = y + value * h / (maximum + 1);
			int viewH = largeChange * h / (maximum + 1);
			// A thumb of zero height (for example largeChange 0, or h too small) returns before
			// anything is drawn, track included.
			if( viewH <= 0 )
			{
				return;
			}
			// The track is an end cap (frame 0), a middle (frame 1) scaled to h - 12 from y + 6,
			// and an end cap (frame 2) at y + h - 6, so each cap takes 6 px.
			resInterface_.seb[108].DrawFrame(g, x, y, resInterface_.img, 0);
			DrawSebScale(g, x, y + 6, resInterface_.seb[108], 1, -1, h - 12);
			resInterface_.seb[108].DrawFrame(g, x, y + h - 6, resInterface_.img, 2);
			
			resInterface_.seb[108].DrawFrame(g, x + 1, viewValue + 2, resInterface_.img, 3);
			// Thumbs at least 6 px tall get a scaled middle (frame 4) and a bottom cap (frame 5)
			// at viewValue + viewH - 6; shorter ones get only frame 5 at viewValue + 3.
			if( viewH >= 6 )
			{
				DrawSebScale(g, x + 1, viewValue + 6, resInterface_.seb[108], 4, -1, viewH - 12);
				resInterface_.seb[108].DrawFrame(g, x + 1, viewValue + viewH - 6, resInterface_.img, 5);
			}
			else
			{
				resInterface_.seb[108].DrawFrame(g, x + 1, viewValue + 3, resInterface_.img, 5);
			}
		}
		
		/// <summary>
		/// 横スクロールバーを描画
		/// </summary>
		public void DrawHorizontalScroll00(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			// Unlike the vertical version, the track below is drawn before maximum is clamped to 0
			// and before the zero-width check, so the track always appears.
			if( maximum < largeChange - 1 )
			{
				maximum = largeChange - 1;
			}
			
			g.SetColor(COLOR_BLACK);
			// Track layers: a black shadow offset by 1 px, a grey body, then a black inset, each
			// with corner radius h / 2 or one less.
			FillArcRect(g, x + 1, y + 1, w, h, h / 2);
			g.SetColor(Graphics.GetColorOfRGB(208, 208, 208));
			FillArcRect(g, x, y, w, h, h / 2);
			
			g.SetColor(COLOR_BLACK);
			FillArcRect(g, x + 1, y + 1, w - 2, h - 2, h / 2 - 1);
			
			if( maximum < 0 )
			{
				maximum = 0;
			}
			
			// With w = 200, maximum = 9, largeChange = 2 and value = 4, the thumb starts at x + 80
			// and is 40 px wide.
			int viewValue = x + value * w / (maximum + 1);
			int viewW = largeChange * w / (maximum + 1);
			if( viewW <= 0 )
			{
				return;
			}
			
			g.SetColor(Graphics.GetColorOfRGB(21, 172, 66));
			FillArcRect(g, viewValue + 1, y + 1, viewW - 2, h - 2, h / 2 - 1);
			g.SetColor(Graphics.GetColorOfRGB(61, 187, 86));
			FillArcRect(g, viewValue + 2, y + 2, viewW - 4, h - 4, h / 2 - 2);
			g.SetColor(Graphics.GetColorOfRGB(168, 225, 147));
			// The lightest thumb layer is clipped to the lower half of the track, so it shows only
			// below mid-height; PopClip ends that clip.
			g.ClipRect(x, y + h / 2, w, h / 2, true);
			FillArcRect(g, viewValue + 2, y + 2, viewW - 4, h - 4, h / 2 - 2);
			g.PopClip();
		}

		/// <summary>
		/// Draws maximum circles of diameter w, step pixels apart downwards; circle value is yellow
		/// and the rest grey, so a value outside 0 to maximum - 1 highlights none.
		/// </summary>
		public void DrawVerticalScroll01(Graphics g, int x, int y, int w, int step, int value, int maximum)
		{
			if( maximum < 0 )
			{
				maximum = 0;
			}
			for( int i = 0 ; i < maximum ; i++ )
			{
				// With y = 0 and step = 12, circle i has its top at 12 * i.
				int baseY = y + step * i;
				g.SetColor(COLOR_BLACK);
				g.FillArc(x, baseY, w, w, 0, 360);
				if( i == value )
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 255, 0));
					g.FillArc(x + 1, baseY + 1, w - 2, w - 2, 0, 360);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(96, 96, 96));
					g.FillArc(x + 1, baseY + 1, w - 2, w - 2, 0, 360);
				}
			}
		}
		/// <summary>
		/// ウィンドウを描画 type00
		/// </summary>
		public int[] DrawWindow00(Graphics g, float x, float y, float w, float h, int edge_color1, int top_color, int bottom_color)
		{
			// Layout: outer outline in edge_color1, single rows of top_color and bottom_color
			// along the inner top and bottom, the gradation between them, then a second outline
			// inset 2 px.
			_drawWindow00(g, x, y, w, h, edge_color1);
			g.SetColor(top_color);
			g.FillRect(x + 2, y + 1, w - 4, 1);
			g.SetColor(bottom_color);
			g.FillRect(x + 2, y + h - 2, w - 4, 1);
			DrawGradation(g, x + 1, y + 2, w - 2, h - 4, top_color, bottom_color);
			_drawWindow00(g, x + 2, y + 2, w - 4, h - 4, edge_color1);
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// ウィンドウ領域を描画します。
		/// </summary>
		private void _drawWindow00(Graphics g, float x, float y, float w, float h, int color)
		{
			g.SetColor(color);
			// Each edge stops one pixel short of the corners, and a pixel just inside each corner
			// is filled, so the four outermost corner pixels stay unpainted and the outline has
			// cut corners.
			g.FillRect(x + 1, y, w - 2, 1);
			g.FillRect(x + 1, y, 1, 2);
			g.FillRect(x, y + 1, 2, 1);
			g.FillRect(x, y + 1, 1, h - 2);
			g.FillRect(x, y + h - 2, 2, 1);
			g.FillRect(x + 1, y + h - 2, 1, 1);
			g.FillRect(x + 1, y + h - 1, w - 2, 1);
			g.FillRect(x + w - 2, y + 1, 1, 1);
			g.FillRect(x + w - 1, y + 1, 1, 1);
			g.FillRect(x + w - 1, y + 1, 1, h - 2);
			g.FillRect(x + w - 2, y + h - 2, 1, 1);
		}

		/// <summary>
		/// ウィンドウを描画 type01
		/// </summary>
		public int[] DrawWindow01(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_top, int color_bottom)
		{
			// Outer box uses render mode 1 with 128 and 127, the same call DrawWindow04 makes for
			// alpha 128; the mode is then set to 0, 255, 0 for the rest.
			g.SetRenderMode(1, 128, 127);
			DrawBox(g, x, y, w, h, edge_color1);
			g.SetRenderMode(0, 255, 0);
			DrawBox(g, x + 1, y + 1,	w - 2, h - 2, edge_color2);
			// Equal top and bottom colours use a plain FillRect instead of a gradation.
			if( color_top != color_bottom)
			{
				DrawGradation(g, x + 3, y + 3,	w - 6, h - 6, color_top, color_bottom);
			}
			else
			{
				g.SetColor(color_top);
				g.FillRect(x + 3, y + 3, w - 6, h - 6);
			}
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		
		/// <summary>
		/// ウィンドウを描画 type01a
		/// </summary>
		public int[] DrawWindow01a(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color)
		{
			g.SetRenderMode(1, 128, 127);
			DrawBox(g, x, y, w, h, edge_color1);
			g.SetRenderMode(0, 255, 0);
			DrawBox(g, x + 1, y + 1,	w - 2, h - 2, edge_color2);
			g.SetColor(color);
			DrawBox(g, x + 3, y + 3,	w - 6, h - 6, color);
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// Tiles every sprite of one frame across a width by height area, stepping by the frame's
		/// bounding width and height; -1 for either size means one tile in that direction.
		/// </summary>
		public void DrawSebRepeat2(Graphics g, int x, int y, Seb seb, int frame, int width, int height, int imgId)
		{
			// r[2] and r[3] are the steps of the tiling loops, so they must be positive or the
			// loops never advance.
			short[] r = seb.GetBoundingRect(frame);
			if (width == -1)
			{
				width = r[2];
			}
			if (height == -1)
			{
				height = r[3];
			}
			
			// The clip cuts the last row and column of tiles: width 50 with r[2] = 16 puts tiles
			// at x, x + 16, x + 32 and x + 48, and the last shows only 2 px.
			g.PushImageClip(x, y, width, height);
			var rm = seb.GetManager();
			for (int ix = x; ix < x + width; ix += r[2])
			{
				for (int iy = y; iy < y + height; iy += r[3])
				{	
					foreach(int[] p in seb.GetSprites(frame))
					{
						// p[8] sets flip mode 1 and p[9] flip mode 2, and both reset to 0 after
						// the sprite, so flips do not carry over to the next sprite.
						if (p[8] != 0)
						{
							g.SetFlipMode(1);
						}
						if (p[9] != 0)
						{
							g.SetFlipMode(2);
						}
						int w, h;
						w = p[2];
						h = p[3];
						int xx, yy;
						xx = p[4];
						yy = p[5];
						// The image comes from the seb's manager at imgId, not from the sprite's
						// own p[1]; p[2] to p[7] give size, source position and offset within the
						// tile.
						g.DrawImage(rm.img[imgId], ix + p[6], iy + p[7], w, h, xx, yy);
						if(p[8] != 0)
						{
							g.SetFlipMode(0);
						}
						if(p[9] != 0)
						{
							g.SetFlipMode(0);
						}
					}
				}
			}
			g.PopImageClip();
		}

		/// <summary>
		/// ウィンドウを描画 type03
		/// </summary>
		public int[] DrawWindow03(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int color_back)
		{
			g.SetRenderMode(1, 128, 127);
			// The boxes after the first all start at x + 1, y + 1, each one pixel smaller than the
			// last.
			DrawBox(g, x, y, w, h, edge_color1);
			g.SetRenderMode(0, 255, 0);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, edge_color2);
			DrawBox(g, x + 1, y + 1, w - 3, h - 3, edge_color3);
			DrawBox(g, x + 1, y + 1, w - 4, h - 4, color_back);
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		/// <summary>
		/// ウィンドウ領域のみ描画 type04
		/// </summary>
		public int[] DrawWindow04(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_back, int alpha)
		{
			// Only the background is blended; alpha 255 skips the render-mode change, and the
			// edges after it are drawn in mode 0, 255, 0.
			if (alpha != 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			g.SetColor(color_back);
			g.FillRect(x + 1, y + 1, w - 2, h - 2);
			if (alpha != 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
			
			// The outer edge leaves out the four corner pixels and fills one pixel just inside
			// each corner.
			g.SetColor(edge_color1);
			g.FillRect(x + 1, y, w - 2, 1);
			g.FillRect(x + 1, y + h - 1, w - 2, 1);
			g.FillRect(x, y + 1, 1, h - 2);
			g.FillRect(x + w - 1, y + 1, 1, h - 2);
			
			g.FillRect(x + 1, y + 1, 1, 1);
			g.FillRect(x + 1, y + h - 2, 1, 1);
			g.FillRect(x + w - 2, y + 1, 1, 1);
			g.FillRect(x + w - 2, y + h - 2, 1, 1);
			
			g.SetColor(edge_color2);
			// w - 3 - 1 makes the inner edge run from x + 2 to x + w - 3; with w = 20 that is x +
			// 2 to x + 17.
			g.FillRect(x + 2, y + 1, w - 3 - 1, 1);
			g.FillRect(x + 2, y + h - 2, w - 3 - 1, 1);
			g.FillRect(x + 1, y + 2, 1, h - 3 - 1);
			g.FillRect(x + w - 2, y + 2, 1, h - 3 - 1);
			
			g.FillRect(x + 2, y + 2, 1, 1);
			g.FillRect(x + 2, y + h - 3, 1, 1);
			g.FillRect(x + w - 3, y + 2, 1, 1);
			g.FillRect(x + w - 3, y + h - 3, 1, 1);
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
		
		/// <summary>
		/// ウィンドウ領域のみ描画 type04a
		/// </summary>
		public int[] DrawWindow04a(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_back_top, int color_back_bottom, int alpha)
		{
			if (alpha != 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			// Same as DrawWindow04, except the background is a vertical gradation from
			// color_back_top to color_back_bottom.
			DrawGradation(g, x + 1, y + 1, w - 2, h - 2, color_back_top, color_back_bottom);
			if (alpha != 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
			
			g.SetColor(edge_color1);
			g.FillRect(x + 1, y, w - 2, 1);
			g.FillRect(x + 1, y + h - 1, w - 2, 1);
			g.FillRect(x, y + 1, 1, h - 2);
			g.FillRect(x + w - 1, y + 1, 1, h - 2);
			
			g.FillRect(x + 1, y + 1, 1, 1);
			g.FillRect(x + 1, y + h - 2, 1, 1);
			g.FillRect(x + w - 2, y + 1, 1, 1);
			g.FillRect(x + w - 2, y + h - 2, 1, 1);
			
			g.SetColor(edge_color2);
			// Here the inner edge uses w - 3 and h - 3, so it runs from x + 2 to x + w - 2, one
			// pixel further than in DrawWindow04.
			g.FillRect(x + 2, y + 1, w - 3, 1);
			g.FillRect(x + 2, y + h - 2, w - 3, 1);
			g.FillRect(x + 1, y + 2, 1, h - 3);
			g.FillRect(x + w - 2, y + 2, 1, h - 3);
			
			g.FillRect(x + 2, y + 2, 1, 1);
			g.FillRect(x + 2, y + h - 3, 1, 1);
			g.FillRect(x + w - 3, y + 2, 1, 1);
			g.FillRect(x + w - 3, y + h - 3, 1, 1);
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		/// <summary>
		/// ウィンドウ領域のみ描画 type04b
		/// </summary>
		public int[] DrawWindow04b(Graphics g, float x, float y, float w, float h, int edge_color1, int color_back_top, int color_back_bottom, int alpha)
		{
			if (alpha != 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			// Like DrawWindow04a, but there is no second edge colour and no inner edge line.
			DrawGradation(g, x + 1, y + 1, w - 2, h - 2, color_back_top, color_back_bottom);
			if (alpha != 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
			
			g.SetColor(edge_color1);
			g.FillRect(x + 1, y, w - 2, 1);
			g.FillRect(x + 1, y + h - 1, w - 2, 1);
			g.FillRect(x, y + 1, 1, h - 2);
			g.FillRect(x + w - 1, y + 1, 1, h - 2);
			
			g.FillRect(x + 1, y + 1, 1, 1);
			g.FillRect(x + 1, y + h - 2, 1, 1);
			g.FillRect(x + w - 2, y + 1, 1, 1);
			g.FillRect(x + w - 2, y + h - 2, 1, 1);
			
			// 返り値用配列確保
			_srect[_srectIndex][0]= (int)x;		_srect[_srectIndex][1]= (int)y;
			_srect[_srectIndex][2] = (int)w;	_srect[_srectIndex][3] = (int)h;
			int[] rt = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}
	}
}
