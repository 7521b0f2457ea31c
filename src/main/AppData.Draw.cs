using System;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using surface;

namespace main
{
	/// <summary>
	/// Drawing half of the AppData core: colours, number glyphs, the shared result arrays of the
	/// drawing helpers, the resource managers BootForm and TitleForm load, and the plain shape,
	/// sprite and text helpers the forms call.
	/// </summary>
	public partial class AppData : SaveRecorder
	{
		//--------------------
		// 色
		//--------------------
		public static readonly int COLOR_BLACK = Graphics.GetColorOfRGB(0, 0, 0);
		public static readonly int COLOR_WHITE = Graphics.GetColorOfRGB(255, 255, 255);
		public static readonly int COLOR_RED = Graphics.GetColorOfRGB(255, 0, 0);
		public static readonly int COLOR_BLUE = Graphics.GetColorOfRGB(0, 0, 255);
		public static readonly int COLOR_AQUA = Graphics.GetColorOfRGB(0, 255, 255);
		public static readonly int COLOR_GRAY = Graphics.GetColorOfRGB(128, 128, 128);
		public static readonly int COLOR_DARK_GRAY = Graphics.GetColorOfRGB(64, 64, 64);
		public static readonly int COLOR_LIGHT_YELLOW = Graphics.GetColorOfRGB(255, 255, 160);
		/// 選択行の背景
		public static readonly int COLOR_SELECT = Graphics.GetColorOfRGB(255, 222, 110);
		/// 文字の影
		public static readonly int ColorLightGray = Graphics.GetColorOfRGB(192, 192, 192);

		//--------------------
		// 数字画像の記号
		//--------------------
		// The number drawers show a header or footer character c as frame (c - '0') of the digit
		// sheet, so each sign is the character that lands on its frame: 0-9 digits, 10 colon or
		// comma, 11 times, 12 plus, 13 minus, 14 percent, 15 the piece counter, 20 slash.
		public const string NUM_MUL = ";";
		public const string NUM_PLUS = "<";
		public const string NUM_MINUS = "=";
		public const string NUM_PERCENT = ">";
		public const string NUM_KO = "?";

		//--------------------
		// resCom_ のSeb番号
		//--------------------
		/// お金アイコン　0コマ目がアイコン、10コマ目以降が回転アニメ
		public const int RESCOM_SEB_COIN_ANIM = 232;
		/// 親しみ（ハート）アイコン
		public const int RESCOM_SEB_ICON_LOVE00 = 50;

		//--------------------
		// エフェクトの合成値（デバッグで変更できる）
		//--------------------
		/// キャラ奥に描くエフェクトの描画元α・描画先α
		public static int EFFECT1_ALPHA_SRC = 128;
		public static int EFFECT1_ALPHA_DST = 127;
		/// キャラ手前に描くエフェクトの描画元α・描画先α
		public static int EFFECT2_ALPHA_SRC = 255;
		public static int EFFECT2_ALPHA_DST = 255;

		/// フキダシ（Balloon）見本の文言。デバッグ画面で切り替えて確認する。
		public static readonly string[] FUKIDASHI_TEXT = {
			"こんにちは",
			"いらっしゃいませ",
			"ありがとう！",
			"おなかすいた",
			"つかれた…",
			"たのしい！",
			"また来ます",
		};

		//--------------------
		// リソース
		//--------------------
		// Loaded by BootForm.Load from store 1 (records 3, 5, 6, 9, 11-19, 21-24 and the form
		// editor pack), resTitle_ by TitleForm from record 2; each loader disposes the old one.
		public ResourceManager resCom_;
		public ResourceManager resNum_;
		public ResourceManager resInterface_;
		public ResourceManager resFormEditor_;
		public ResourceManager resGame_;
		public ResourceManager resBattle_;
		public ResourceManager resTitle_;
		/// 体　敵は resBody_enemy_ （GetBodyResource で選ぶ）
		public ResourceManager resBody_;
		public ResourceManager resBody_enemy_;
		public ResourceManager resHead_;
		public ResourceManager resHair_;
		public ResourceManager resBoushi_;
		public ResourceManager resShippo_;
		public ResourceManager resBuki_;
		public ResourceManager resTate_;
		/// チップ画像　ChipModel.resId_ で引く
		public ResourceManager[] resChip_;

		//--------------------
		// 描画用の作業領域
		//--------------------
		/// DrawWindow系・FillRect系が返す矩形のリング　次々に上書きされる
		public static int[][] _srect = JTool.MakeArray<int[][]>(32, 4);
		public static int _srectIndex = 0;
		/// GetBRectSeb系の戻り値
		public int[] tmpInt4_ = new int[4];
		/// GetBRectFukidashiの戻り値
		public int[] tmpInt4Fukidashi_ = new int[4];
		/// GetAroundRect系の戻り値
		public int[] getAroundRect_tmp = new int[4];
		/// GetCrossPointの戻り値
		public int[] crossPointTmp_ = new int[2];
		public int[][] crossPoint2Tmp_ = JTool.MakeArray<int[][]>(2, 2);
		/// TransormTopView / TransormIsometricView の戻り値
		public int[] transormTopView_tmp = new int[2];
		public int[] transormIsometricView_tmp = new int[2];
		/// 描画のたびに進むカウンタ（点滅・アニメ用）
		public int drawCounter_;
		/// SITEボタンのアニメ用
		public int _draw_site_frame;
		/// ソフトメニューのNEW表示
		public bool soft_menu_new_chip_;
		public bool soft_menu_new_human_;
		public bool soft_menu_new_stage_;
		public bool soft_menu_new_item_;
		public bool soft_menu_new_kenkyu_;
		public bool soft_menu_new_sonota_;
		/// オートセーブ表示の残りフレーム　AutoSaveが立てる
		public int autoSaveInfoFrame_;

		/// 上の情報バーの高さ（下のバーと同じ22）
		public int GetTopBarHeight()
		{
			return 22;
		}

		/// <summary>
		/// Number of decimal digits, sign not counted: 0 gives 1, 1234 gives 4, -50 gives 2.
		/// </summary>
		public static int GetFig(long value)
		{
			int fig = 1;
			while ((value /= 10) != 0)
			{
				fig++;
			}
			return fig;
		}

		/// <summary>
		/// Splits start..end into count equal parts with space pixels between them and returns the
		/// left and right x of part index, e.g. 0..100, space 2, count 2 gives 0..49 and 51..100.
		/// </summary>
		public int[] GetEvenlyDivisionArea(int start, int end, int space, int index, int count)
		{
			int w = (end - start - space * (count - 1)) / count;
			int left = start + index * (w + space);
			return new int[] { left, left + w };
		}

		/// 返り値用のリングに矩形を入れて返す
		private static int[] _setSrect(float x, float y, float w, float h)
		{
			int[] rt = _srect[_srectIndex];
			rt[0] = (int)x;		rt[1] = (int)y;
			rt[2] = (int)w;		rt[3] = (int)h;
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rt;
		}

		//--------------------
		// 図形
		//--------------------

		/// 単色で塗る
		public static int[] FillRect(Graphics g, float x, float y, float w, float h, int color)
		{
			g.SetColor(color);
			g.FillRect(x, y, w, h);
			return _setSrect(x, y, w, h);
		}

		/// 1ドットの枠と中身
		public static int[] FillRect2(Graphics g, float x, float y, float w, float h, int edge_color, int color)
		{
			MyFormEditor.Shape.DrawBox(g, x, y, w, h, edge_color, color);
			return _setSrect(x, y, w, h);
		}

		/// 2重の枠と中身
		public static int[] FillRect3(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color)
		{
			MyFormEditor.Shape.DrawBox(g, x, y, w, h, edge_color1, edge_color2, color);
			return _setSrect(x, y, w, h);
		}

		/// 3重の枠と中身
		public static int[] FillRect4(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int color)
		{
			MyFormEditor.Shape.DrawBox(g, x, y, w, h, edge_color1, edge_color2, edge_color3, color);
			return _setSrect(x, y, w, h);
		}

		/// <summary>
		/// Filled box with its four corner pixels left out, so a smaller box drawn one pixel
		/// inside leaves a rounded one-pixel edge.
		/// </summary>
		public static void DrawBox(Graphics g, float x, float y, float w, float h, int color)
		{
			if (w <= 0 || h <= 0)
			{
				return;
			}
			g.SetColor(color);
			g.FillRect(x + 1, y, w - 2, h);
			g.FillRect(x, y + 1, 1, h - 2);
			g.FillRect(x + w - 1, y + 1, 1, h - 2);
		}

		/// 枠線　Javaと同じく w+1, h+1 ドットを囲む
		public static void DrawRect(Graphics g, float x, float y, float w, float h, int color)
		{
			g.SetColor(color);
			g.DrawRect(x, y, w, h);
		}

		/// <summary>
		/// Gradient from color_from to color_to, one line at a time: top to bottom for dir 0, left
		/// to right for dir 1. The last line is color_to exactly.
		/// </summary>
		public static void DrawGradation(Graphics g, float x, float y, float w, float h, int color_from, int color_to, int dir = 0)
		{
			if (w <= 0 || h <= 0)
			{
				return;
			}
			int fr = (color_from >> 16) & 0xFF, fg = (color_from >> 8) & 0xFF, fb = color_from & 0xFF;
			int tr = (color_to >> 16) & 0xFF, tg = (color_to >> 8) & 0xFF, tb = color_to & 0xFF;
			int len = (int)(dir == 0 ? h : w);
			for (int i = 0; i < len; i++)
			{
				int d = len > 1 ? len - 1 : 1;
				g.SetColor(Graphics.GetColorOfRGB(fr + (tr - fr) * i / d, fg + (tg - fg) * i / d, fb + (tb - fb) * i / d));
				if (dir == 0)
				{
					g.FillRect(x, y + i, w, 1);
				}
				else
				{
					g.FillRect(x + i, y, 1, h);
				}
			}
		}

		/// 横グラデーション
		public static void DrawGradationH(Graphics g, float x, float y, float w, float h, int color_from, int color_to)
		{
			DrawGradation(g, x, y, w, h, color_from, color_to, 1);
		}

		/// <summary>
		/// Two-colour edge with a gradient inside (the page tabs); dir as in DrawGradation.
		/// </summary>
		public static int[] DrawGradationBox(Graphics g, int x, int y, int w, int h, int edge_color1, int edge_color2, int color_top, int color_bottom, int dir)
		{
			MyFormEditor.Shape.DrawBox(g, x, y, w, h, edge_color1, edge_color2);
			DrawGradation(g, x + 2, y + 2, w - 4, h - 4, color_top, color_bottom, dir);
			return _setSrect(x, y, w, h);
		}

		/// <summary>
		/// Fills with the current colour, the corners rounded to radius r (r 0 is a plain fill).
		/// </summary>
		public void FillArcRect(Graphics g, int x, int y, int w, int h, int r)
		{
			if (w <= 0 || h <= 0)
			{
				return;
			}
			r = Math.Min(r, Math.Min(w, h) / 2);
			if (r <= 0)
			{
				g.FillRect(x, y, w, h);
				return;
			}
			g.FillRect(x + r, y, w - r * 2, h);
			g.FillRect(x, y + r, r, h - r * 2);
			g.FillRect(x + w - r, y + r, r, h - r * 2);
			g.FillArc(x, y, r * 2, r * 2, 90, 90);
			g.FillArc(x + w - r * 2, y, r * 2, r * 2, 0, 90);
			g.FillArc(x, y + h - r * 2, r * 2, r * 2, 180, 90);
			g.FillArc(x + w - r * 2, y + h - r * 2, r * 2, r * 2, 270, 90);
		}

		/// <summary>
		/// White panel with the tan edge the lists use, given by its left, top, right and bottom.
		/// Returns x, y, width, height.
		/// </summary>
		public int[] DrawBox2(Graphics g, int left, int top, int right, int bottom, int type)
		{
			return FillRect2(g, left, top, right - left, bottom - top, Graphics.GetColorOfRGB(193, 170, 142), COLOR_WHITE);
		}

		public int[] DrawBox2UVWH(Graphics g, int x, int y, int w, int h, int type)
		{
			return DrawBox2(g, x, y, x + w, y + h, type);
		}

		/// <summary>
		/// Explanation box along the bottom of the screen: 232 by 42, centred on cx, its bottom 2
		/// px above bottom.
		/// </summary>
		public int[] DrawBottomBox(Graphics g, int cx, int bottom)
		{
			int w = 232;
			int h = 42;
			return FillRect3(g, cx - w / 2, bottom - h - 2, w, h, Graphics.GetColorOfRGB(131, 89, 62), Graphics.GetColorOfRGB(193, 170, 142), COLOR_WHITE);
		}

		/// <summary>
		/// Thin bar w by h: the bg colour under the part value/max of it in colour. max 0 or less
		/// draws only the background.
		/// </summary>
		public static void DrawFillGaugeBar(Graphics g, int x, int y, int w, int h, int value, int max, int color, int bg_color)
		{
			g.SetColor(bg_color);
			g.FillRect(x, y, w, h);
			if (max <= 0)
			{
				return;
			}
			int fill = (int)((long)Math.Max(0, Math.Min(value, max)) * w / max);
			g.SetColor(color);
			g.FillRect(x, y, fill, h);
		}

		/// <summary>
		/// Small gauge 30 px wide on the EXP gauge sprites, without its label; anchor bit 2
		/// centres it on x.
		/// </summary>
		public void DrawGauge00(Graphics g, int x, int y, int value, int max, int anchor)
		{
			int w = 30;
			if ((anchor & 2) != 0)
			{
				x -= w / 2;
			}
			if (max <= 0)
			{
				return;
			}
			DrawGaugeEXP(g, x, y, w, Math.Min(value, max), max, false);
		}

		/// <summary>
		/// Meter of scaleNum cells, size px high and size / 3 wide with 1 px between them; the
		/// first value * scaleNum / max cells are lit, from the right when reverse is set. anchor
		/// bits 2 and 4 centre or right-align it on x, 32 and 64 on y.
		/// </summary>
		public void DrawMeter(Graphics g, int x, int y, int value, int max, int scaleNum, bool reverse, int anchor, int size)
		{
			int cellW = Math.Max(size / 3, 1);
			int w = scaleNum * (cellW + 1) - 1;
			if ((anchor & 2) != 0)
			{
				x -= w / 2;
			}
			else if ((anchor & 4) != 0)
			{
				x -= w;
			}
			if ((anchor & 32) != 0)
			{
				y -= size / 2;
			}
			else if ((anchor & 64) != 0)
			{
				y -= size;
			}
			int lit = (max <= 0) ? 0 : (int)((long)Math.Max(0, Math.Min(value, max)) * scaleNum / max);
			for (int i = 0; i < scaleNum; i++)
			{
				bool on = reverse ? (i >= scaleNum - lit) : (i < lit);
				g.SetColor(on ? Graphics.GetColorOfRGB(255, 200, 0) : COLOR_DARK_GRAY);
				g.FillRect(x + i * (cellW + 1), y, cellW, size);
			}
		}

		/// <summary>
		/// Height of a jump that rises to DIS at TIME / 2 and is back at 0 at TIME, after nowCnt
		/// frames, e.g. DIS 48, TIME 20: 0 at 0, 48 at 10, 36 at 15. clamp keeps it at 0 outside
		/// 0..TIME instead of going below.
		/// </summary>
		public static float GetParabolaValue(float DIS, int TIME, int nowCnt, bool clamp)
		{
			if (TIME <= 0)
			{
				return 0f;
			}
			float half = TIME / 2f;
			float value = QuadraticFunction(-DIS / (half * half), nowCnt, half, DIS);
			if (clamp && value < 0f)
			{
				return 0f;
			}
			return value;
		}

		//--------------------
		// 文字
		//--------------------

		/// font は PushFont の大きさ
		public static void DrawString(Graphics g, string str, float x, float y, int color, int anchor, int font)
		{
			g.PushFont(font);
			g.SetColor(color);
			g.DrawString(str, x, y, anchor);
			g.PopFont();
		}

		/// <summary>
		/// Text in color with a one-pixel outline in edge_color; font -1 keeps the current font.
		/// </summary>
		public static void DrawStringBold(Graphics g, string str, float x, float y, int color, int edge_color, int anchor, int font = -1)
		{
			if (font != -1)
			{
				g.PushFont(font);
			}
			g.SetColor(color);
			g.DrawStringBoldLite(str, x, y, edge_color, anchor);
			if (font != -1)
			{
				g.PopFont();
			}
		}

		/// <summary>
		/// Text in color over a copy in shadow_color one pixel below it.
		/// </summary>
		public static void DrawStringShadow(Graphics g, string str, float x, float y, int color, int shadow_color, int anchor)
		{
			g.SetColor(shadow_color);
			g.DrawString(str, x, y + 1, anchor);
			g.SetColor(color);
			g.DrawString(str, x, y, anchor);
		}

		/// <summary>
		/// TextLayout text with a copy in shadow_color one pixel down and right under it;
		/// line_space and anchor go to TextLayout.Draw, font -1 keeps the current font.
		/// </summary>
		public static void DrawTextLayoutShadow(Graphics g, string str, float x, float y, float w, float h, int color, int shadow_color, int line_space, int anchor, int font = -1)
		{
			if (font != -1)
			{
				g.PushFont(font);
			}
			TextLayout.Draw(g, str, x + 1, y + 1, w, h, shadow_color, line_space, anchor);
			TextLayout.Draw(g, str, x, y, w, h, color, line_space, anchor);
			if (font != -1)
			{
				g.PopFont();
			}
		}

		/// <summary>
		/// A text command: the text with margin px on each side, highlighted when active, with
		/// the bobbing cursor (resCom_ sheet 0) at its left when cursor is set. anchor bit 2
		/// centres it on x and bit 4 right-aligns it. Returns the touch area.
		/// </summary>
		public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, global::form.MyFormBase frm, int loopCounter)
		{
			g.PushFont(10);
			int w = g.StringWidth(str) + margin * 2;
			int h = 16;
			if ((anchor & 2) != 0)
			{
				x -= w / 2;
			}
			else if ((anchor & 4) != 0)
			{
				x -= w;
			}
			if (active)
			{
				g.SetColor(COLOR_SELECT);
				g.FillRect(x, y, w, h);
			}
			g.SetColor(COLOR_BLACK);
			g.DrawString(str, x + w / 2, y + h / 2, 34);
			if (cursor && resCom_ != null)
			{
				resCom_.seb[0].DrawFrame(g, x - 2 - loopCounter / 5 % 2, y + h / 2, resCom_.img, 0, -1);
			}
			g.PopFont();
			return new int[] { x, y, w, h };
		}

		//--------------------
		// Seb
		//--------------------

		/// <summary>
		/// Draws one sprite row [?, image, sx, sy, w, h, ox, oy, flipH, flipV] at x, y, the size
		/// and offset scaled by scale percent.
		/// </summary>
		private static void _drawSprite(Graphics g, Image img, float x, float y, int[] sp, int scale)
		{
			if (img == null)
			{
				return;
			}
			bool flipH = sp.Length > 8 && sp[8] != 0;
			bool flipV = sp.Length > 9 && sp[9] != 0;
			if (flipH)
			{
				g.SetFlipMode(1);
			}
			if (flipV)
			{
				g.SetFlipMode(2);
			}
			if (scale == 100)
			{
				g.DrawImage(img, x + sp[6], y + sp[7], sp[2], sp[3], sp[4], sp[5]);
			}
			else
			{
				g.DrawScaledImage(img, x + sp[6] * scale / 100f, y + sp[7] * scale / 100f, sp[4] * scale / 100f, sp[5] * scale / 100f, sp[2], sp[3], sp[4], sp[5]);
			}
			if (flipH || flipV)
			{
				g.SetFlipMode(0);
			}
		}

		/// 画像配列の index 番目　範囲外なら null
		private static Image _image(Image[] img, int index)
		{
			if (img == null || index < 0 || index >= img.Length)
			{
				return null;
			}
			return img[index];
		}

		private static Image _image(ResourceManager res, int index)
		{
			return (res == null) ? null : _image(res.img, index);
		}

		/// 行列を積む　積んだ数を返す
		private static int _pushMatrix(Graphics g, Vector<Matrix> matrix)
		{
			if (matrix == null)
			{
				return 0;
			}
			for (int i = 0; i < matrix.Size(); i++)
			{
				g.PushMatrix(matrix.ElementAt(i));
			}
			return matrix.Size();
		}

		private static void _popMatrix(Graphics g, int num)
		{
			for (int i = 0; i < num; i++)
			{
				g.PopMatrix();
			}
		}

		/// <summary>
		/// Draws frame of seb scaled by scale percent about x, y. matrix is pushed around the
		/// draw, clip_area (x, y, w, h) clips it, and img replaces the seb's own images.
		/// </summary>
		public void DrawSebScale2(Graphics g, float x, float y, Seb seb, int frame, int scale, Vector<Matrix> matrix = null, int[] clip_area = null, Image[] img = null)
		{
			if (seb == null)
			{
				return;
			}
			if (img == null)
			{
				img = seb.GetManager().img;
			}
			int pushed = _pushMatrix(g, matrix);
			if (clip_area != null)
			{
				g.ClipRect(clip_area[0], clip_area[1], clip_area[2], clip_area[3], true);
			}
			foreach (int[] sp in seb.GetSprites(frame))
			{
				if (sp[1] < 0)
				{
					continue;
				}
				_drawSprite(g, _image(img, sp[1]), x, y, sp, scale);
			}
			if (clip_area != null)
			{
				g.PopClip();
			}
			_popMatrix(g, pushed);
		}

		/// <summary>
		/// Same with a single layer; layer -1 draws them all.
		/// </summary>
		public void DrawSebScale2(Graphics g, float x, float y, Seb seb, int frame, int layer, int scale, Vector<Matrix> matrix = null)
		{
			if (layer == -1)
			{
				DrawSebScale2(g, x, y, seb, frame, scale, matrix, null, null);
				return;
			}
			if (seb == null || layer >= seb.GetSprites(frame).Length)
			{
				return;
			}
			int[] sp = seb.GetSprite(frame, layer);
			if (sp[1] < 0)
			{
				return;
			}
			int pushed = _pushMatrix(g, matrix);
			_drawSprite(g, _image(seb.GetManager(), sp[1]), x, y, sp, scale);
			_popMatrix(g, pushed);
		}

		/// <summary>
		/// Stretches frame so its bounding box becomes width by height; -1 keeps that side's own
		/// size. Used for bars and the edges of nine-part frames.
		/// </summary>
		public void DrawSebScale(Graphics g, float x, float y, Seb seb, int frame, int width, int height)
		{
			DrawSebScale(g, x, y, seb, frame, -1, width, height);
		}

		/// <summary>
		/// Same with a single layer (-1 all); the box is still the whole frame's.
		/// </summary>
		public void DrawSebScale(Graphics g, float x, float y, Seb seb, int frame, int layer, int width, int height)
		{
			if (seb == null)
			{
				return;
			}
			short[] r = seb.GetBoundingRect(frame);
			if (r[2] <= 0 || r[3] <= 0)
			{
				return;
			}
			float sx = (width == -1) ? 1f : (float)width / r[2];
			float sy = (height == -1) ? 1f : (float)height / r[3];
			Image[] img = seb.GetManager().img;
			int[][] sprites = seb.GetSprites(frame);
			for (int i = 0; i < sprites.Length; i++)
			{
				int[] sp = sprites[i];
				if ((layer != -1 && i != layer) || sp[1] < 0)
				{
					continue;
				}
				bool flipH = sp.Length > 8 && sp[8] != 0;
				bool flipV = sp.Length > 9 && sp[9] != 0;
				if (flipH)
				{
					g.SetFlipMode(1);
				}
				if (flipV)
				{
					g.SetFlipMode(2);
				}
				Image image = _image(img, sp[1]);
				if (image == null)
				{
					continue;
				}
				g.DrawScaledImage(image, x + r[0] + (sp[6] - r[0]) * sx, y + r[1] + (sp[7] - r[1]) * sy, sp[4] * sx, sp[5] * sy, sp[2], sp[3], sp[4], sp[5]);
				if (flipH || flipV)
				{
					g.SetFlipMode(0);
				}
			}
		}

		/// <summary>
		/// Tiles frame over width by height in steps of its bounding box, clipping the last
		/// partial tiles; -1 for width or height means one tile.
		/// </summary>
		public void DrawSebRepeat(Graphics g, int x, int y, Seb seb, int frame, int width, int height)
		{
			short[] r = seb.GetBoundingRect(frame);
			if (width == -1)
			{
				width = r[2];
			}
			if (height == -1)
			{
				height = r[3];
			}
			// A zero-sized box would never step forward.
			if (r[2] <= 0 || r[3] <= 0 || width <= 0 || height <= 0)
			{
				return;
			}
			g.PushImageClip(x, y, width, height);
			for (int ix = x; ix < x + width; ix += r[2])
			{
				for (int iy = y; iy < y + height; iy += r[3])
				{
					seb.DrawFrame(g, ix, iy, seb.GetManager().img, frame, -1);
				}
			}
			g.PopImageClip();
		}

		/// <summary>
		/// Draws frame of seb with every layer taken from image imgId of the seb's manager (one
		/// layout shared by many images: weapons, shields, common characters).
		/// </summary>
		public void DrawSebImage(Graphics g, float x, float y, Seb seb, int imgId, int frame)
		{
			if (seb == null || imgId < 0)
			{
				return;
			}
			Image img = _image(seb.GetManager(), imgId);
			foreach (int[] sp in seb.GetSprites(frame))
			{
				if (sp[1] < 0)
				{
					continue;
				}
				_drawSprite(g, img, x, y, sp, 100);
			}
		}

		//--------------------
		// 画面の部品
		//--------------------

		/// <summary>
		/// Speech balloon anchored at its bottom centre: frame no of resCom_ sheet 2 (frames are
		/// the balloon kinds, e.g. 27 "no road").
		/// </summary>
		public void DrawFukidashi(Graphics g, int x, int y, int no)
		{
			if (no < 0 || resCom_ == null)
			{
				return;
			}
			Seb seb = resCom_.seb[2];
			seb.DrawFrame(g, x, y, resCom_.img, no % seb.GetMaxFrame(), -1);
		}

		/// <summary>
		/// Soft-key button face (31 by 31): the plain menu button at 25%, dimmed when color is
		/// not white (a disabled label).
		/// </summary>
		public void DrawMenuButton(Graphics g, int x, int y, int color)
		{
			bool dim = color != COLOR_WHITE;
			if (dim)
			{
				g.SetRenderMode(0, 128, 127);
			}
			DrawSebScale2(g, (float)x, (float)y, resInterface_.seb[0], 5, 25, null);
			if (dim)
			{
				g.SetRenderMode(0, 255, 0);
			}
		}

		/// <summary>
		/// Top information bar (GetTopBarHeight high) over the whole width: date and time on the
		/// left, money on the right. Nothing is drawn before the resources are loaded.
		/// </summary>
		public void DrawTopInfo(Graphics g)
		{
			if (resCom_ == null || resNum_ == null || save_ == null)
			{
				return;
			}
			int w = GameView.GetInstance().GetGameWidth();
			int h = GetTopBarHeight();
			g.SetColor(COLOR_BLACK);
			g.FillRect(0, 0, w, h);
			DrawSebScale(g, 0f, 0f, resCom_.seb[39], 0, w, h);
			g.PushFont(10);
			string date = GetMonth() + "/" + GetDate() + " " + GetHour() + ":" + (GetMinute() < 10 ? "0" : string.Empty) + GetMinute();
			DrawStringBold(g, date, 4f, h / 2, COLOR_WHITE, COLOR_BLACK, 33);
			g.PopFont();
			DrawNumMoneyImage(g, 20, string.Empty, GetMoney(), string.Empty, w - 4, h / 2, 0, 36);
		}

		/// <summary>
		/// Friend point band (21 px) under the top bar: the heart and the points, with the
		/// gauge to the maximum when gauge is set.
		/// </summary>
		public void DrawFriendPointBar(Graphics g, int x, int y, bool gauge)
		{
			if (resCom_ == null || resNum_ == null || save_ == null)
			{
				return;
			}
			int w = GameView.GetInstance().GetGameWidth();
			g.SetColor(COLOR_BLACK);
			g.SetRenderMode(1, 128, 127);
			g.FillRect(x, y, w, 21);
			g.SetRenderMode(0, 255, 0);
			DrawNumFriendPointImage(g, 20, string.Empty, GetFriendPoint(), string.Empty, x + 4, y + 10, 0, 33);
			if (gauge)
			{
				DrawFillGaugeBar(g, x + w - 64, y + 9, 60, 3, GetFriendPoint(), GetFriendPointMax(), Graphics.GetColorOfRGB(255, 128, 160), COLOR_BLACK);
			}
		}

		/// <summary>
		/// "Saving" note at the top right while autoSaveInfoFrame_ counts down.
		/// </summary>
		public void DrawAutoSaveInfo(Graphics g)
		{
			if (autoSaveInfoFrame_ <= 0)
			{
				return;
			}
			autoSaveInfoFrame_--;
			g.PushFont(8);
			DrawStringBold(g, Language.LT("セーブ中", string.Empty), GameView.GetInstance().GetGameWidth() - 4, GetTopBarHeight() + 2, COLOR_WHITE, COLOR_BLACK, 20);
			g.PopFont();
		}
	}
}
