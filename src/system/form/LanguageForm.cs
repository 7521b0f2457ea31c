using bririlin.unity.native;
using bririlin.unity.surface;
using bririlin.unity.ui;
using surface;

namespace system.form
{
	/// <summary>
	/// The title's language button: a tap switches between Japanese (0) and English (1)
	/// (cfg.MyConfig.LANGUAGE), keeps the choice in the device preference "language" and calls
	/// back so the title can start again in the new language. A choice kept from an earlier run
	/// is taken when the button is first drawn.
	/// </summary>
	public class LanguageForm
	{
		private const string PREFERENCE = "language";
		private const int TOUCH_VALUE = 0x7E0002;
		private const int BUTTON_WIDTH = 56;
		private const int BUTTON_HEIGHT = 20;

		private static System.Threading.ThreadStart onChange_;
		private static bool loaded_;

		public static void DrawButton(Graphics g, System.Threading.ThreadStart onChange, int y)
		{
			onChange_ = onChange;
			if (!loaded_)
			{
				loaded_ = true;
				byte[] saved = BririlinPlugin.GetPreference(PREFERENCE);
				if (saved != null && saved.Length == 1 && saved[0] != global::cfg.MyConfig.LANGUAGE)
				{
					global::cfg.MyConfig.LANGUAGE = saved[0];
				}
			}
			int x = GameView.GetInstance().GetGameWidth() - 20 - BUTTON_WIDTH;
			g.SetColor(0, 0, 0);
			g.FillRect(x, y, BUTTON_WIDTH, BUTTON_HEIGHT);
			g.SetColor(60, 100, 200);
			g.FillRect(x + 1, y + 1, BUTTON_WIDTH - 2, BUTTON_HEIGHT - 2);
			g.SetColor(255, 255, 255);
			g.DrawString(global::cfg.MyConfig.LANGUAGE == 0 ? "日本語" : "English", x + BUTTON_WIDTH / 2, y + 4, 2);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, y, BUTTON_WIDTH, BUTTON_HEIGHT, TOUCH_VALUE);
		}

		/// <summary>
		/// False when the touch was the button's, true to let the caller handle it.
		/// </summary>
		public static bool OnTouchEvent(TouchEvent e)
		{
			TouchComponent tc = e.component;
			if (tc == null || tc.id != (int)MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK || tc.value != TOUCH_VALUE)
			{
				return true;
			}
			if (e.type == 5)
			{
				int language = global::cfg.MyConfig.LANGUAGE == 0 ? 1 : 0;
				global::cfg.MyConfig.LANGUAGE = language;
				BririlinPlugin.SetPreference(PREFERENCE, new byte[] { (byte)language });
				if (onChange_ != null)
				{
					onChange_();
				}
			}
			return false;
		}
	}
}
