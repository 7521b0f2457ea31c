namespace bririlin.unity.m3d4.util3d
{
	/// <summary>
	/// A mutable 3D vector of floats. The game's ground plane is X/Z, Y up.
	/// </summary>
	public class Vector3D
	{
		public float x_;
		public float y_;
		public float z_;

		public Vector3D()
		{
		}

		public Vector3D(float x, float y, float z)
		{
			x_ = x;
			y_ = y;
			z_ = z;
		}

		public float GetX()
		{
			return x_;
		}

		public float GetY()
		{
			return y_;
		}

		public float GetZ()
		{
			return z_;
		}

		public void SetX(float x)
		{
			x_ = x;
		}

		public void SetZ(float z)
		{
			z_ = z;
		}

		public void Set(float x, float y, float z)
		{
			x_ = x;
			y_ = y;
			z_ = z;
		}

		public void Add(float x, float y, float z)
		{
			x_ += x;
			y_ += y;
			z_ += z;
		}

		public void Add(Vector3D v)
		{
			Add(v.x_, v.y_, v.z_);
		}

		/// <summary>
		/// Scales to length 1; a zero vector stays zero.
		/// </summary>
		public void Normalize()
		{
			float len = (float)System.Math.Sqrt(x_ * x_ + y_ * y_ + z_ * z_);
			if (len == 0f) {
				return;
			}
			x_ /= len;
			y_ /= len;
			z_ /= len;
		}
	}
}
