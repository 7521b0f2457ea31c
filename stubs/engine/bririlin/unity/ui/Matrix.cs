// Stand-in for the engine's 2D transform. It keeps the scale and its pivot; the renderer
// stand-in draws nothing and applies it only to the places of the strings it records.
namespace bririlin.unity.ui
{
	public class Matrix
	{
		private float scaleX_ = 1f;
		private float scaleY_ = 1f;
		private float pivotX_;
		private float pivotY_;

		public Matrix()
		{
		}

		public void SetScale(float sx, float sy, float px, float py)
		{
			scaleX_ = sx;
			scaleY_ = sy;
			pivotX_ = px;
			pivotY_ = py;
		}

		/// <summary>
		/// A box (left, top, width, height, in the coordinates drawn in) scaled about the pivot.
		/// </summary>
		internal void Map(ref float left, ref float top, ref float w, ref float h)
		{
			left = pivotX_ + (left - pivotX_) * scaleX_;
			top = pivotY_ + (top - pivotY_) * scaleY_;
			w *= scaleX_;
			h *= scaleY_;
		}

		public static Matrix Scale(float sx, float sy)
		{
			Matrix m = new Matrix();
			m.SetScale(sx, sy, 0f, 0f);
			return m;
		}

		/// <summary>
		/// The engine hands out a shared matrix here, valid until the next call.
		/// </summary>
		public static Matrix ScaleTemporary(float sx, float sy, float px, float py)
		{
			temporary_.SetScale(sx, sy, px, py);
			return temporary_;
		}

		private static readonly Matrix temporary_ = new Matrix();
	}
}
