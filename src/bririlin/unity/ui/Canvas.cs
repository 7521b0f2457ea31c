using bririlin.unity.native;
using bririlin.unity.surface;

namespace bririlin.unity.ui
{
	/// <summary>
	/// The screen's key state. Keys are bits (MyFormEditor.Key.canvasKeyId_: digits 0-9 in bits
	/// 0-9, * 10, # 11, LEFT 16, UP 17, RIGHT 18, DOWN 19, SELECT 20, SOFT1-4 21-24, USER1-3
	/// 25-27, BACK 28). KeyDown/KeyUp hold and release keys, KeyClick presses keys for one frame.
	/// Once a frame DecideKeyState fixes what the forms read: the state (keys down), the pulse
	/// (keys that went down) and the repeat (the pulse, then again every double interval once a
	/// key has been held for the repeat interval). The soft-key labels are kept here too.
	/// </summary>
	public class Canvas
	{
		public const int KEY_0 = 1 << 0;
		public const int KEY_POWER = 1 << 12;
		public const int KEY_YES = 1 << 13;

		// Direction and select keys together with their number-key twins (2, 8, 4, 6 and 5).
		public const int IN_UP = (1 << 17) | (1 << 2);
		public const int IN_DOWN = (1 << 19) | (1 << 8);
		public const int IN_LEFT = (1 << 16) | (1 << 4);
		public const int IN_RIGHT = (1 << 18) | (1 << 6);
		public const int IN_PUSH = (1 << 20) | (1 << 5);

		// Sound types.
		public const int SOUND_BGM = 0;
		public const int SOUND_SE = 1;

		private static Canvas instance_;

		private int held_;
		private int clicks_;
		private int state_;
		private int pulse_;
		private int repeat_;
		private int holdFrames_;
		private int repeatInterval_ = 10;
		private int doubleInterval_ = 4;
		private bool linearFilter_ = true;
		private readonly string[] softLabels_ = new string[4];

		public static Canvas GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Canvas();
			}
			return instance_;
		}

		#region keys

		public void KeyDown(int keys, bool click)
		{
			held_ |= keys;
			// A click as well keeps a press that is released before the next frame.
			if (click) clicks_ |= keys;
		}

		public void KeyUp(int keys)
		{
			held_ &= ~keys;
		}

		public void KeyClick(int keys)
		{
			clicks_ |= keys;
		}

		/// <summary>
		/// Fixes the state, pulse and repeat read until the next call. A second call in the same
		/// frame (a form's Init does it) takes back the pulses of keys already seen.
		/// </summary>
		public void DecideKeyState()
		{
			int now = held_ | clicks_;
			pulse_ = (now & ~state_) | clicks_;
			state_ = now;
			clicks_ = 0;
			if (pulse_ != 0 || state_ == 0)
			{
				holdFrames_ = 0;
			}
			else
			{
				holdFrames_++;
			}
			repeat_ = pulse_;
			if (state_ != 0 && holdFrames_ >= repeatInterval_ && (holdFrames_ - repeatInterval_) % doubleInterval_ == 0)
			{
				repeat_ |= state_;
			}
		}

		public bool CheckKeyState(int keys)
		{
			return (state_ & keys) != 0;
		}

		public bool CheckKeyPulse(int keys)
		{
			return (pulse_ & keys) != 0;
		}

		public bool CheckKeyRepeat(int keys)
		{
			return (repeat_ & keys) != 0;
		}

		public int GetKeyState()
		{
			return state_;
		}

		public int GetKeypadState()
		{
			return state_;
		}

		/// <summary>
		/// Forgets clicks not yet decided and this frame's pulses.
		/// </summary>
		public void ClearKeyBuffer()
		{
			clicks_ = 0;
			pulse_ = 0;
			repeat_ = 0;
		}

		/// <summary>
		/// Frames a key must be held before it repeats.
		/// </summary>
		public void SetKeyRepeatInterval(int frames)
		{
			repeatInterval_ = frames;
		}

		/// <summary>
		/// Frames between repeats after the first.
		/// </summary>
		public void SetKeyDoubleInterval(int frames)
		{
			doubleInterval_ = frames < 1 ? 1 : frames;
		}

		#endregion

		#region soft labels

		public void SetSoftLabel(string left, string right)
		{
			softLabels_[0] = left;
			softLabels_[1] = right;
		}

		public void SetSoftLabel(string left, string right, string third, string fourth)
		{
			softLabels_[0] = left;
			softLabels_[1] = right;
			softLabels_[2] = third;
			softLabels_[3] = fourth;
		}

		public string GetSoftLabelL()
		{
			return softLabels_[0];
		}

		public string GetSoftLabelR()
		{
			return softLabels_[1];
		}

		public string GetSoftLabel(int index)
		{
			return softLabels_[index];
		}

		/// <summary>
		/// Shows the labels set. The pad reads them from here as it draws each frame, so no other
		/// view has to be told.
		/// </summary>
		public void UpdateSoftLabel()
		{
		}

		#endregion

		public bool IsLinearFilterEnable()
		{
			return linearFilter_;
		}

		public void SetLinearFilterEnable(bool enable)
		{
			linearFilter_ = enable;
		}

		public SurfaceManager GetSurfaceManager()
		{
			return SurfaceManager.GetInstance();
		}

		/// <summary>
		/// Places the ad banner after a setting change; this host shows no banner.
		/// </summary>
		public void UpdateAdMobView()
		{
		}

		/// <summary>
		/// Hands the address to the device's browser.
		/// </summary>
		public static bool OpenBrowser(string url)
		{
			if (url == null) return false;
			Browser.Open(url);
			return true;
		}
	}
}
