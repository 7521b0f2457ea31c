// Stand-in for the engine's 2D renderer. It draws nothing. It keeps the state that callers read
// back or restore (colour, font and its size, origin, clip, render mode and the other push/pop
// stacks) and records every string drawn, in drawing order, with its markup removed, unless it
// lies wholly outside the clip in force. The record is shared by every Graphics of the thread that
// draws (the host's frame thread): ClearDrawnStrings empties it at the start of a frame,
// GetDrawnStrings reads it. A string's place is scaled by the matrices in force, in the
// coordinates drawn in (the origin moves it after them).
// String widths follow Font: half-width characters are size/2 wide, others size wide.
using System.Collections.Generic;
using bririlin.unity.graphics;

namespace bririlin.unity.ui
{
	public class Graphics
	{
		// Anchors: one horizontal and one vertical bit; TOP|LEFT (17) is the default.
		public const int LEFT = 1;
		public const int HCENTER = 2;
		public const int RIGHT = 4;
		public const int TOP = 16;
		public const int VCENTER = 32;
		public const int BOTTOM = 64;

		// Render modes of SetRenderMode(mode, src, dst): 0 draws as is.
		public const int RENDER_ALPHA = 1;
		public const int RENDER_BLEND = 2;

		// Operations of SetRenderMode(operation, alpha).
		public const int DRAWRENDER_NORMAL = 0;
		public const int DRAWRENDER_ADDITIVE = 1;

		public enum AlphaMode
		{
			NORMAL,
			MULTIPLY,
		}

		[System.ThreadStatic]
		private static List<string> drawnStrings_;
		[System.ThreadStatic]
		private static List<int[]> drawnPlaces_;
		private static Graphics current_;
		private static readonly MeshManager meshManager_ = new MeshManager();
		private static bool autoTextLayout_;
		private static float outlineWidth_;
		private static float imageExpand_;
		private static int lineSpace_;

		private int color_;
		private Font font_;
		private readonly Stack<Font> fonts_ = new Stack<Font>();
		private float originX_;
		private float originY_;
		private readonly Stack<float[]> origins_ = new Stack<float[]>();
		// Absolute x, y, width, height; null means no clip.
		private float[] clip_;
		private readonly Stack<float[]> clips_ = new Stack<float[]>();
		private readonly Stack<float[]> imageClips_ = new Stack<float[]>();
		private int[] renderMode_ = new int[] { 0, 255, 0 };
		private readonly Stack<int[]> renderModes_ = new Stack<int[]>();
		private readonly Stack<int[]> blendModes_ = new Stack<int[]>();
		private readonly Stack<Matrix> matrices_ = new Stack<Matrix>();
		private readonly Stack<int> renderQueues_ = new Stack<int>();
		private int flipMode_;
		private bool sharpness_;
		private float scale_ = 100f;
		private int cameraDepth_;

		public Graphics()
		{
			Reset();
		}

		/// <summary>
		/// Puts every setting back to its start value and makes this the current Graphics, as the
		/// engine does when a frame (or an offscreen render) begins.
		/// </summary>
		public void Reset()
		{
			color_ = GetColorOfRGB(0, 0, 0);
			font_ = new Font();
			fonts_.Clear();
			originX_ = 0f;
			originY_ = 0f;
			origins_.Clear();
			clip_ = null;
			clips_.Clear();
			imageClips_.Clear();
			renderMode_ = new int[] { 0, 255, 0 };
			renderModes_.Clear();
			blendModes_.Clear();
			matrices_.Clear();
			renderQueues_.Clear();
			flipMode_ = 0;
			sharpness_ = false;
			scale_ = 100f;
			current_ = this;
		}

		public static Graphics GetCurrent()
		{
			return current_;
		}

		internal static void SetCurrent(Graphics g)
		{
			current_ = g;
		}

		public static void ClearDrawnStrings()
		{
			GetDrawnStrings().Clear();
			GetDrawnPlaces().Clear();
		}

		/// <summary>
		/// The screen point at the middle of each string of GetDrawnStrings, in the same order.
		/// </summary>
		public static List<int[]> GetDrawnPlaces()
		{
			if (drawnPlaces_ == null) drawnPlaces_ = new List<int[]>();
			return drawnPlaces_;
		}

		public static List<string> GetDrawnStrings()
		{
			if (drawnStrings_ == null) drawnStrings_ = new List<string>();
			return drawnStrings_;
		}

		public static void SetAutoTextLayout(bool enable)
		{
			autoTextLayout_ = enable;
		}

		public static void SetOutlineWidth(float width)
		{
			outlineWidth_ = width;
		}

		public static void SetImageExpand(float expand)
		{
			imageExpand_ = expand;
		}

		public static void SetLineSpace(int space)
		{
			lineSpace_ = space;
		}

		#region colour and font

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return GetColorOfRGB(r, g, b, 255);
		}

		public static int GetColorOfRGB(int r, int g, int b, int a)
		{
			return ((a & 0xff) << 24) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetColor(int r, int g, int b)
		{
			color_ = GetColorOfRGB(r, g, b);
		}

		public void SetColor(int r, int g, int b, int a)
		{
			color_ = GetColorOfRGB(r, g, b, a);
		}

		public int GetColor()
		{
			return color_;
		}

		/// <summary>
		/// Copies the current font into font (a new one when null) and returns it; changing it
		/// changes nothing until it is pushed.
		/// </summary>
		public Font GetFont(Font font)
		{
			if (font == null) font = new Font();
			font.SetSize(font_.GetHeight(), true);
			return font;
		}

		public void PushFont(int size)
		{
			fonts_.Push(font_);
			font_ = new Font(size);
		}

		public void PushFont(Font font)
		{
			fonts_.Push(font_);
			font_ = new Font(font.GetHeight());
		}

		public void PopFont()
		{
			if (fonts_.Count > 0) font_ = fonts_.Pop();
		}

		public int StringWidth(string text)
		{
			return font_.StringWidth(text);
		}

		#endregion

		#region origin, clip and the other stacks

		public int GetOriginX()
		{
			return (int)originX_;
		}

		public int GetOriginY()
		{
			return (int)originY_;
		}

		public void SetOrigin(float x, float y)
		{
			originX_ = x;
			originY_ = y;
		}

		public void PushOrigin(float x, float y, bool relative)
		{
			origins_.Push(new float[] { originX_, originY_ });
			if (relative)
			{
				x += originX_;
				y += originY_;
			}
			originX_ = x;
			originY_ = y;
		}

		public void PopOrigin()
		{
			if (origins_.Count == 0) return;
			float[] o = origins_.Pop();
			originX_ = o[0];
			originY_ = o[1];
		}

		public void ClipRect(float x, float y, float w, float h)
		{
			ClipRect(x, y, w, h, false);
		}

		/// <summary>
		/// Pushes a clip; with intersect the new clip is cut to the one in force.
		/// </summary>
		public void ClipRect(float x, float y, float w, float h, bool intersect)
		{
			clips_.Push(clip_);
			float[] c = new float[] { x + originX_, y + originY_, w, h };
			if (intersect && clip_ != null)
			{
				float l = System.Math.Max(c[0], clip_[0]);
				float t = System.Math.Max(c[1], clip_[1]);
				float r = System.Math.Min(c[0] + c[2], clip_[0] + clip_[2]);
				float b = System.Math.Min(c[1] + c[3], clip_[1] + clip_[3]);
				c = new float[] { l, t, System.Math.Max(0f, r - l), System.Math.Max(0f, b - t) };
			}
			clip_ = c;
		}

		public void PopClip()
		{
			clip_ = clips_.Count > 0 ? clips_.Pop() : null;
		}

		public void SetClip(float x, float y, float w, float h)
		{
			clip_ = new float[] { x + originX_, y + originY_, w, h };
		}

		public void ClearClip()
		{
			clip_ = null;
		}

		public void PushImageClip(float x, float y, float w, float h)
		{
			imageClips_.Push(new float[] { x + originX_, y + originY_, w, h });
		}

		public void PopImageClip()
		{
			if (imageClips_.Count > 0) imageClips_.Pop();
		}

		public void SetRenderMode()
		{
			SetRenderMode(0, 255, 0);
		}

		public void SetRenderMode(int operation, int alpha)
		{
			SetRenderMode(operation, alpha, 255 - alpha);
		}

		public void SetRenderMode(int mode, int src, int dst)
		{
			renderMode_ = new int[] { mode, src, dst };
		}

		public void SetRenderMode(AlphaMode mode, int src, int dst)
		{
			SetRenderMode((int)mode, src, dst);
		}

		public void PushRenderMode(int mode, int src, int dst)
		{
			renderModes_.Push(renderMode_);
			SetRenderMode(mode, src, dst);
		}

		public void PopRenderMode()
		{
			if (renderModes_.Count > 0) renderMode_ = renderModes_.Pop();
		}

		public void PushBlendMode(int mode, int r, int g, int b, int a)
		{
			blendModes_.Push(new int[] { mode, r, g, b, a });
		}

		public void PopBlendMode()
		{
			if (blendModes_.Count > 0) blendModes_.Pop();
		}

		public void PushMatrix(Matrix matrix)
		{
			matrices_.Push(matrix);
		}

		public void PopMatrix()
		{
			if (matrices_.Count > 0) matrices_.Pop();
		}

		public void PushRenderQueue(int queue)
		{
			renderQueues_.Push(queue);
		}

		public void PopRenderQueue()
		{
			if (renderQueues_.Count > 0) renderQueues_.Pop();
		}

		public void SetFlipMode(int mode)
		{
			flipMode_ = mode;
		}

		public void SetSharpnessEnable(bool enable)
		{
			sharpness_ = enable;
		}

		public void SetSharpnessEnable(bool enable, int level, int width, int height)
		{
			sharpness_ = enable;
		}

		public void Scale(float scale)
		{
			scale_ = scale;
		}

		public float GetScale()
		{
			return scale_;
		}

		public void SetCameraDepth(int depth)
		{
			cameraDepth_ = depth;
		}

		public MeshManager GetMeshManager()
		{
			return meshManager_;
		}

		#endregion

		#region drawing (nothing is drawn; strings are recorded)

		public void GLClear(bool color, bool depth, bool stencil, int clearColor)
		{
		}

		public void FillRect(float x, float y, float w, float h)
		{
		}

		public void DrawRect(float x, float y, float w, float h)
		{
		}

		public void DrawRect2(float x, float y, float w, float h)
		{
		}

		public void DrawLine(float x1, float y1, float x2, float y2)
		{
		}

		public void FillArc(float x, float y, float w, float h, int start, int arc)
		{
		}

		public void FillTriangle(float x1, float y1, float x2, float y2, float x3, float y3)
		{
		}

		public void DrawImage(Image image, float x, float y)
		{
		}

		public void DrawImage(Image image, float x, float y, int sx, int sy, int w, int h)
		{
		}

		public void DrawScaledImage(Image image, float x, float y, float w, float h, int sx, int sy, int sw, int sh)
		{
		}

		public void DrawString(string text, float x, float y)
		{
			Record(text, x, y, LEFT | TOP, font_.GetHeight());
		}

		public void DrawString(string text, float x, float y, int anchor)
		{
			Record(text, x, y, anchor, font_.GetHeight());
		}

		public void DrawString(string text, float x, float y, int anchor, int color)
		{
			int old = color_;
			color_ = color;
			DrawString(text, x, y, anchor);
			color_ = old;
		}

		public void DrawString(long value, float x, float y)
		{
			DrawString(value.ToString(), x, y);
		}

		public void DrawString(long value, float x, float y, int anchor)
		{
			DrawString(value.ToString(), x, y, anchor);
		}

		public void DrawString(TextFormat format, string text, float x, float y)
		{
			DrawString(format, text, x, y, LEFT | TOP);
		}

		public void DrawString(TextFormat format, string text, float x, float y, int anchor)
		{
			int size = font_.GetHeight();
			if (format != null && format.GetFont() != -1) size = format.GetFont();
			Record(text, x, y + (format != null ? format.GetOffsetY() : 0), anchor, size);
		}

		public void DrawString(TextFormat format, string text, float x, float y, int anchor, int color)
		{
			int old = color_;
			color_ = color;
			DrawString(format, text, x, y, anchor);
			color_ = old;
		}

		/// <summary>
		/// Draws text with colour markup; the markup is not part of the record.
		/// </summary>
		public void DrawString2(string text, float x, float y, int anchor)
		{
			Record(text, x, y, anchor, font_.GetHeight());
		}

		public void DrawStringBold(string text, float x, float y, int boldColor)
		{
			DrawStringBold(text, x, y, boldColor, LEFT | TOP);
		}

		public void DrawStringBold(string text, float x, float y, int boldColor, int anchor)
		{
			Record(text, x, y, anchor, font_.GetHeight());
		}

		/// <summary>
		/// Text in a box width wide whose left edge is x; the anchor places it in the box
		/// horizontally and around y vertically.
		/// </summary>
		public void DrawText(string text, float x, float y, float width, int anchor)
		{
			if ((anchor & HCENTER) != 0) x += width / 2;
			else if ((anchor & RIGHT) != 0) x += width;
			Record(text, x, y, anchor, font_.GetHeight());
		}

		public void DrawTextBold(string text, float x, float y, float width, int boldColor, int anchor)
		{
			DrawText(text, x, y, width, anchor);
		}

		#endregion

		private void Record(string text, float x, float y, int anchor, int size)
		{
			if (text == null) return;
			string plain = Font.Plain(text);
			if (plain.Length == 0) return;
			int lines = plain.Split('\n').Length;
			float w = Font.Width(plain, size);
			float h = lines * size;
			float left = x;
			float top = y;
			if ((anchor & HCENTER) != 0) left -= w / 2;
			else if ((anchor & RIGHT) != 0) left -= w;
			if ((anchor & VCENTER) != 0) top -= h / 2;
			else if ((anchor & BOTTOM) != 0) top -= h;
			foreach (Matrix m in matrices_) m.Map(ref left, ref top, ref w, ref h);
			left += originX_;
			top += originY_;
			if (clip_ != null && (left >= clip_[0] + clip_[2] || left + w <= clip_[0] || top >= clip_[1] + clip_[3] || top + h <= clip_[1])) return;
			GetDrawnStrings().Add(plain);
			GetDrawnPlaces().Add(new int[] { (int)(left + w / 2), (int)(top + h / 2) });
		}
	}
}
