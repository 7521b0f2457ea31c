/*
 * Fakes bold or shadowed text by drawing the same string several times at one-pixel offsets, the
 * offset copies first in a second color and the main copy last. The bold helpers draw the main
 * copy in the color set before the call. The shadow helpers put a light gray copy one pixel below
 * and leave the text color set.
 */
using System;
using bririlin.unity.ui;
using main;

public static class GraphicsExtension {
	public static void DrawStringBoldLite(this Graphics g, String str, float x, float y, int color, int anchor = 0) {
		int col = g.GetColor();

		// 黒く太い文字を描画
		g.SetColor(color);
		// Copies shifted one pixel up, down, left and right surround the final copy.
		g.DrawString(str, x, y - 1, anchor);
		g.DrawString(str, x, y + 1, anchor);
		g.DrawString(str, x - 1, y, anchor);
		g.DrawString(str, x + 1, y, anchor);

		// 白い文字を描画
		g.SetColor(col);
		g.DrawString(str, x, y, anchor);
	}

	public static void DrawStringBoldLite(this Graphics g, TextFormat lf, String str, float x, float y, int color, int anchor = 0) {
		int col = g.GetColor();

		// 黒く太い文字を描画
		g.SetColor(color);
		g.DrawString(lf, str, x, y - 1, anchor);
		g.DrawString(lf, str, x, y + 1, anchor);
		g.DrawString(lf, str, x - 1, y, anchor);
		g.DrawString(lf, str, x + 1, y, anchor);

		// 白い文字を描画
		g.SetColor(col);
		g.DrawString(lf, str, x, y, anchor);
	}

	public static void DrawStringBoldFast(this Graphics g, String str, float x, float y, int color, int anchor = 0) {
		int col = g.GetColor();

		// 黒く太い文字を描画
		g.SetColor(color);
		// Only the down, right and down-right copies are drawn, so the outline sits on the
		// lower-right side and takes one draw fewer.
		g.DrawString(str, x, y + 1, anchor);
		g.DrawString(str, x + 1, y, anchor);
		g.DrawString(str, x + 1, y + 1, anchor);

		// 白い文字を描画
		g.SetColor(col);
		g.DrawString(str, x, y, anchor);
	}

	public static void DrawStringShadow(this Graphics g, String str, float x, float y, int color = -1, int anchor = 0) {
		// -1 means draw the text in the current color.
		if(color == -1) {
			color = g.GetColor();
		}

		g.SetColor(AppData.ColorLightGray);
		g.DrawString(str, x, y + 1, anchor);
		g.SetColor(color);
		g.DrawString(str, x, y, anchor);
	}

	public static void DrawStringShadow(this Graphics g, TextFormat lf, String str, float x, float y, int color = -1, int anchor = 0) {
		if(color == -1) {
			color = g.GetColor();
		}

		g.SetColor(AppData.ColorLightGray);
		g.DrawString(lf, str, x, y + 1, anchor);
		g.SetColor(color);
		g.DrawString(lf, str, x, y, anchor);
	}
}
