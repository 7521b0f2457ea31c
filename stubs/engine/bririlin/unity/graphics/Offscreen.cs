// Stand-in for the engine's render texture with separately cached static and dynamic layers.
// Reading Image renders the offscreen the way the engine does before compositing it: the layout
// method gives its size, the render method draws into a Graphics of its own (strings it draws are
// recorded like any other), and an image of that size is handed back. RenderStatics
// calls the statics method the same way. Nothing is drawn.
using bririlin.unity.ui;

namespace bririlin.unity.graphics
{
	public class Offscreen
	{
		public delegate bool RenderMethod(Graphics g, Offscreen offscreen);
		public delegate void GetLayoutMethod(out int width, out int height, out Image.Format format, out Image.Filter filter);

		private static float lowDepthScaling_ = 1f;

		private RenderMethod render_;
		private RenderMethod renderStatics_;
		private GetLayoutMethod layout_;
		private Graphics graphics_ = new Graphics();
		private Image image_;
		private bool empty_ = true;
		private bool rendering_;
		private float[] staticsTransform_ = new float[5];
		private float[] dynamicsTransform_ = new float[5];

		private Offscreen()
		{
		}

		/// <summary>
		/// The two ints (depth layers of the statics and dynamics) only matter to the engine's
		/// mesh sorting.
		/// </summary>
		public static Offscreen CreateOffscreen(RenderMethod render, RenderMethod renderStatics, GetLayoutMethod layout, int staticsLayer, int dynamicsLayer)
		{
			Offscreen o = new Offscreen();
			o.render_ = render;
			o.renderStatics_ = renderStatics;
			o.layout_ = layout;
			return o;
		}

		public static void SetLowDepthScaling(float scaling)
		{
			lowDepthScaling_ = scaling;
		}

		/// <summary>
		/// True until a render has produced content.
		/// </summary>
		public bool IsEmpty
		{
			get { return empty_; }
		}

		public Image Image
		{
			get
			{
				if (image_ == null && layout_ != null) image_ = MakeImage();
				if (render_ != null && !rendering_)
				{
					rendering_ = true;
					Graphics screen = Graphics.GetCurrent();
					try
					{
						graphics_.Reset();
						if (render_(graphics_, this)) empty_ = false;
					}
					finally
					{
						Graphics.SetCurrent(screen);
						rendering_ = false;
					}
				}
				return image_;
			}
		}

		public void RenderStatics()
		{
			if (renderStatics_ == null) return;
			Graphics g = new Graphics();
			Graphics outer = Graphics.GetCurrent();
			try
			{
				renderStatics_(g, this);
			}
			finally
			{
				Graphics.SetCurrent(outer);
			}
		}

		public void SetStaticsTransform(float x, float y, float z, float sx, float sy)
		{
			staticsTransform_ = new float[] { x, y, z, sx, sy };
		}

		public void SetDynamicsTransform(float x, float y, float z, float sx, float sy)
		{
			dynamicsTransform_ = new float[] { x, y, z, sx, sy };
		}

		public void Dispose()
		{
			render_ = null;
			renderStatics_ = null;
			empty_ = true;
		}

		private Image MakeImage()
		{
			int w, h;
			Image.Format format;
			Image.Filter filter;
			layout_(out w, out h, out format, out filter);
			return new Image(null, w, h, format, filter);
		}
	}
}
