using bririlin.unity.surface;

namespace surface
{
	/// <summary>
	/// A short effect shown where a surface was touched: its type, place, the component it
	/// belongs to, what it shows (arg_: for type 0 an object[] of the image and a float[] of the
	/// drawn width and height and the source u, v, width, height) and its age in frames.
	/// </summary>
	public class TouchEffect
	{
		public SurfaceBase surface_;
		public int type_;
		public int x_;
		public int y_;
		public TouchComponent component_;
		public object arg_;
		public int imageId_ = -1;
		public int frame_;

		internal TouchEffect(SurfaceBase surface, int type, int x, int y, TouchComponent component, object arg)
		{
			surface_ = surface;
			type_ = type;
			x_ = x;
			y_ = y;
			component_ = component;
			arg_ = arg;
		}
	}
}
