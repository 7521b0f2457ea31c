/*
 * Static helpers that register touch effects with TouchEffectManager on the GameView. The
 * AddButtonEffect overloads reduce a Seb sprite, a solid colour or an image to the Image overload.
 * That overload places the effect at the component's paint position and stores the image and its
 * rectangles in the effect's arg_.
 */
using UnityEngine;
using bririlin.unity.ui;
using bririlin.unity.surface;

/// <summary>
/// エフェクトのクラスです
/// </summary>
namespace MyFormEditor
{
    class MyEffect
    {
        public MyEffect()
        {
        }
        //エフェクトを追加するだけ静的メソッド
        public static surface.TouchEffect AddEffect(int id, int x, int y, int imgId, TouchComponent c)
        {
            surface.TouchEffectManager tem = surface.TouchEffectManager.GetInstance();
            //デフォルトのエフェクトが-1だった場合そのまま変えす
            if (imgId == -1)
            {
				surface.TouchEffect effect = tem.AddEffect(surface.GameView.GetInstance(), id, x, y, c, null);
				return effect;
            }
            return null;
        }
		public static surface.TouchEffect AddButtonEffect(TouchComponent c, Seb seb, int frame, int layer, int scale = 100)
		{
			// Index 1 of the sprite holds the image id (-1 means none, giving null); indices 2..5
			// are passed on as u, v, width and height.
			int[] sprite = seb.GetSprite(frame, layer);
			int imgId = sprite[1];
			if (imgId == -1)
			{
				return null;
			}
			return AddButtonEffect(c, seb.GetManager().img[imgId], sprite[2], sprite[3], sprite[4], sprite[5], scale);
		}

		public static surface.TouchEffect AddButtonEffect(TouchComponent c, UnityEngine.Color color)
		{
			// Colour channels in 0..1 are scaled to 0..255 and truncated, so 0.5 becomes 127. The
			// image is sized to the component.
			return AddButtonEffect(c,
				new Image(new int[] { (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255) }
					, c.width, c.height, (Image.Format)(-1), (Image.Filter)(-1)), 0, 0);
		}

		public static surface.TouchEffect AddButtonEffect(TouchComponent c, Image img, int u = 0, int v = 0, int width = -1, int height = -1, int scale = 100)
		{
			int x = c.paintX; //組み合わされたときの座標
			int y = c.paintY;
			// A width or height of -1 means the whole image.
			int w = (width == -1) ? img.GetWidth() : width;
			int h = (height == -1) ? img.GetHeight() : height;

			surface.TouchEffect te = AddEffect(0, x, y, -1, null);
			// Layout is {img, {drawW, drawH, u, v, srcW, srcH}}. The draw size uses integer maths
			// before conversion to float: w 30 at scale 150 gives 45, and w 3 at scale 50 gives 1.
			te.arg_ = new object[] {img,new float[] { w * scale / 100, h * scale / 100, u, v, w, h } };
			return te;
		}
    }
}
