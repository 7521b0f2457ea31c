using bririlin.unity.ui;
using surface;

namespace bririlin.unity.surface
{
	/// <summary>
	/// The surfaces of the screen: the game view and the pad over it. A host hands its touches
	/// in here (TouchDown, TouchMove, TouchUp at x, y of the 240 by 240 logical screen, between
	/// frames); a touch goes to the pad when it goes down on one of the pad's components, to the
	/// game view otherwise, and stays with that surface until it is lifted.
	/// </summary>
	public class SurfaceManager
	{
		public static GameView view_ = GameView.GetInstance();
		public static GamePad gpad_ = GamePad.GetInstance();

		private static SurfaceManager instance_;

		private SurfaceBase touched_;
		private bool layoutMode_;

		public static SurfaceManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new SurfaceManager();
			}
			return instance_;
		}

		public void TouchDown(int x, int y)
		{
			touched_ = gpad_.Find(x, y) != null ? (SurfaceBase)gpad_ : view_;
			touched_.Down(x, y);
		}

		public void TouchMove(int x, int y)
		{
			if (touched_ != null) touched_.Move(x, y);
		}

		public void TouchUp(int x, int y)
		{
			if (touched_ != null) touched_.Up(x, y);
			touched_ = null;
		}

		/// <summary>
		/// The debug mode in which the pad's buttons are moved about.
		/// </summary>
		public void SetLayoutMode(bool layoutMode)
		{
			layoutMode_ = layoutMode;
		}

		/// <summary>
		/// Lays the surfaces out again after the application's scale changed.
		/// </summary>
		public void AdjustSurfaceLayout()
		{
			view_.SetScaleRatio(IApplication.GetCurrentApp().GetScaleRatio(true));
		}
	}
}
