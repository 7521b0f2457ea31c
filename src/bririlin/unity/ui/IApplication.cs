using bririlin.unity.form;
using bririlin.unity.native;

namespace bririlin.unity.ui
{
	/// <summary>
	/// The running application: its screen, orientation, scale and form manager. The first one
	/// made (or asked for) is the current one. The screen of this host is the 240 by 240 logical
	/// screen itself, upright and on mains power.
	/// </summary>
	public class IApplication
	{
		public const int SCREEN_WIDTH = 240;
		public const int SCREEN_HEIGHT = 240;

		public delegate object UiThreadMethod();

		private static IApplication current_;

		private FormManagerBase formMan_;
		private float scaleRatio_ = float.NaN;
		private int orientation_;

		public IApplication()
		{
			current_ = this;
		}

		public static IApplication GetCurrentApp()
		{
			if (current_ == null)
			{
				new IApplication();
			}
			return current_;
		}

		public FormManagerBase GetFormManager()
		{
			return formMan_;
		}

		internal void SetFormManager(FormManagerBase formMan)
		{
			formMan_ = formMan;
		}

		public int GetWidth()
		{
			return SCREEN_WIDTH;
		}

		public int GetHeight()
		{
			return SCREEN_HEIGHT;
		}

		/// <summary>
		/// Width and height of the area the game is shown in.
		/// </summary>
		public int[] GetViewport()
		{
			return new int[] { SCREEN_WIDTH, SCREEN_HEIGHT };
		}

		public bool Focus()
		{
			return true;
		}

		/// <summary>
		/// 0 upright; 1-3 the quarter turns.
		/// </summary>
		public int GetOrientation()
		{
			return orientation_;
		}

		/// <summary>
		/// Lets the orientation follow the device again.
		/// </summary>
		public void ResetOrientation()
		{
			orientation_ = 0;
		}

		/// <summary>
		/// The screen's scale in percent; while none is set (NaN) the screen is shown at 100.
		/// </summary>
		public float GetScaleRatio(bool current)
		{
			return float.IsNaN(scaleRatio_) ? 100f : scaleRatio_;
		}

		public void SetScaleRatio(float ratio)
		{
			scaleRatio_ = ratio;
		}

		public string GetPackageName()
		{
			return BririlinPlugin.GetPackageName();
		}

		/// <summary>
		/// Runs the method on the UI thread, which is this thread here, and returns its result.
		/// </summary>
		public object RunOnUiThread(UiThreadMethod method, bool wait)
		{
			return method();
		}

		public int GetBattery()
		{
			return 100;
		}

		public bool IsBatteryCharging()
		{
			return false;
		}
	}
}
