using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.math
{
	/// <summary>
	/// Hit tests and small integer math. Rectangles are x, y, width, height with the left and top
	/// edges inside and the right and bottom edges outside: x 0 width 10 covers 0 up to 10.
	/// </summary>
	public class BririlinMath
	{
		private BririlinMath()
		{
		}

		/// <summary>
		/// Whether point (px, py) lies in rectangle (rx, ry, rw, rh).
		/// </summary>
		public static bool CheckHitPointRect(float px, float py, float rx, float ry, float rw, float rh)
		{
			return px >= rx && px < rx + rw && py >= ry && py < ry + rh;
		}

		/// <summary>
		/// Whether two rectangles overlap; rectangles that only touch along an edge do not.
		/// </summary>
		public static bool CheckHitRect(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}

		/// <summary>
		/// Whether segment (x1, y1)-(x2, y2) crosses segment (x3, y3)-(x4, y4), ends included.
		/// On a hit the crossing point goes into hit[0], hit[1]. Parallel segments never hit.
		/// </summary>
		public static bool CheckHitLine(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, float[] hit)
		{
			float dx1 = x2 - x1;
			float dy1 = y2 - y1;
			float dx2 = x4 - x3;
			float dy2 = y4 - y3;
			float den = dx1 * dy2 - dy1 * dx2;
			if (den == 0f) {
				return false;
			}
			float t = ((x3 - x1) * dy2 - (y3 - y1) * dx2) / den;
			float u = ((x3 - x1) * dy1 - (y3 - y1) * dx1) / den;
			if (t < 0f || t > 1f || u < 0f || u > 1f) {
				return false;
			}
			if (hit != null) {
				hit[0] = x1 + dx1 * t;
				hit[1] = y1 + dy1 * t;
			}
			return true;
		}

		/// <summary>
		/// Whether segment p1-p2 passes through the upright wall standing on segment q1-q2: the
		/// two segments cross on the X/Z ground plane (Y is ignored).
		/// </summary>
		public static bool CheckHitLinePlane(Vector3D p1, Vector3D p2, Vector3D q1, Vector3D q2)
		{
			return CheckHitLine(p1.x_, p1.z_, p2.x_, p2.z_, q1.x_, q1.z_, q2.x_, q2.z_, null);
		}

		/// <summary>
		/// Dot product of the vectors from the middle point (x1, y1) to the other two: negative
		/// when the path x0,y0 -> x1,y1 -> x2,y2 runs on through the middle point (angle over 90
		/// degrees there), positive when it turns back.
		/// </summary>
		public static int DotProduct(int x0, int y0, int x1, int y1, int x2, int y2)
		{
			return (x0 - x1) * (x2 - x1) + (y0 - y1) * (y2 - y1);
		}

		/// <summary>
		/// The integer square root, rounded down (0 for v of 0 or less).
		/// </summary>
		public static int Sqrt(long v)
		{
			if (v <= 0) {
				return 0;
			}
			long r = (long)System.Math.Sqrt((double)v);
			while (r * r > v) {
				r--;
			}
			while ((r + 1) * (r + 1) <= v) {
				r++;
			}
			return (int)r;
		}
	}
}
