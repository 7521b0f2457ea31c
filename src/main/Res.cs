/*
 * Maps each enum value to an image by using its position as an index into one of two image arrays
 * held by the AppData singleton, so the enum order must match the array order.
 */
using bririlin.unity.ui;

namespace main
{
	// フォームエディタ製のフォームが名前で使う画像
	public class Res
	{
		// resFormEditor_ の画像番号
		public enum RESFORMEDITOR_IMG
		{
			WINDOW_BASE,
			CANCEL_BUTTON,
			ARW_BASE,
			EFFECT_SELECT,
		}

		// resInterface_ の画像番号
		public enum RESINTERFACE_IMG
		{
			DIALOG,
		}

		public static Image GetImage(RESFORMEDITOR_IMG id)
		{
			return AppData.GetInstance().resFormEditor_.img[(int)id];
		}

		public static Image GetImage(RESINTERFACE_IMG id)
		{
			return AppData.GetInstance().resInterface_.img[(int)id];
		}
	}
}
