using System.Collections.Generic;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace surface
{
	/// <summary>
	/// The touch effects on screen. Each lives LIFE frames; drawn once a frame over the forms.
	/// A type 0 effect shows its image swelling by a fifth and fading out; the other types carry
	/// their arg_ for the forms and show nothing of their own.
	/// </summary>
	public class TouchEffectManager
	{
		public const int LIFE = 8;

		private static TouchEffectManager instance_;
		private readonly List<TouchEffect> effects_ = new List<TouchEffect>();

		public static TouchEffectManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new TouchEffectManager();
			}
			return instance_;
		}

		public TouchEffect AddEffect(SurfaceBase surface, int type, int x, int y, TouchComponent component, object arg)
		{
			TouchEffect effect = new TouchEffect(surface, type, x, y, component, arg);
			effects_.Add(effect);
			return effect;
		}

		public void Clear()
		{
			effects_.Clear();
		}

		internal void Draw(Graphics g)
		{
			foreach (TouchEffect e in effects_.ToArray())
			{
				object[] arg = e.arg_ as object[];
				if (e.type_ == 0 && arg != null && arg.Length >= 2 && arg[0] is Image && arg[1] is float[])
				{
					float[] r = (float[])arg[1];
					float w = r[0] * (100 + e.frame_ * 20 / LIFE) / 100f;
					float h = r[1] * (100 + e.frame_ * 20 / LIFE) / 100f;
					int alpha = 255 - 255 * e.frame_ / LIFE;
					g.PushRenderMode(Graphics.RENDER_ALPHA, alpha, 255 - alpha);
					g.DrawScaledImage((Image)arg[0], e.x_ - (w - r[0]) / 2, e.y_ - (h - r[1]) / 2, w, h, (int)r[2], (int)r[3], (int)r[4], (int)r[5]);
					g.PopRenderMode();
				}
				if (++e.frame_ >= LIFE) effects_.Remove(e);
			}
		}
	}
}
