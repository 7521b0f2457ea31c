namespace surface
{
	/// <summary>
	/// One piece of the pad's art (GamePad.TEXTURES): the image it is cut from, the draw offset
	/// x, y, and the source rectangle u, v, w, h in reference-width units.
	/// </summary>
	public class Texture
	{
		public int image_;
		public int x_;
		public int y_;
		public int u_;
		public int v_;
		public int w_;
		public int h_;

		public Texture(int image, int x, int y, int u, int v, int w, int h)
		{
			image_ = image;
			x_ = x;
			y_ = y;
			u_ = u;
			v_ = v;
			w_ = w;
			h_ = h;
		}
	}
}
