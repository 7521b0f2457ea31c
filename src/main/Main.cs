using UnityEngine;
using bririlin.unity.surface;
using bririlin.unity.system;
using bririlin.unity.ui;
using form;

namespace main
{
	/// <summary>
	/// The behaviour the engine starts: Start creates the game with the boot form first, and each
	/// Update hands the touch, keys and text to the surfaces, canvas and input panel and runs one frame.
	/// </summary>
	public class Main : MonoBehaviour
	{
		private static Sound jingle_;
		private static int jingleWait_;
		private bool running_ = true;

		/// <summary>
		/// A jingle plays over the BGM, which is held for wait frames.
		/// </summary>
		public static void SetJingle(Sound jingle, int wait)
		{
			jingle_ = jingle;
			jingleWait_ = wait;
			SoundPlayer.GetInstance().SetMute(0, true);
		}

		public override void Start()
		{
#if DEBUG
			// GAME_DEBUG=1 in a Debug build: a development build, the flags MyConfig derives from DEBUG
			if ("1".Equals(System.Environment.GetEnvironmentVariable("GAME_DEBUG")))
			{
				global::cfg.MyConfig.DEBUG = global::cfg.MyConfig.COUNT_ENABLE = global::cfg.MyConfig.PRINT = global::cfg.MyConfig.DEBUG_CMD = true;
				global::cfg.MyConfig.USE_UNUSE_CHECK = global::cfg.MyConfig.SHOW_DEBUG = global::cfg.MyConfig.SHOW_FPS = !global::cfg.MyConfig.PTW;
			}
#endif
			IApplication.GetCurrentApp();
			AppData apdat = AppData.GetInstance();
			FormManager.GetInstance().ChangeCurrentForm(apdat.frmBoot_, false);
		}

		public override void Update()
		{
			if (!running_)
			{
				return;
			}
			SurfaceManager surfaces = SurfaceManager.GetInstance();
			if (Input.touchCount > 0)
			{
				Touch t = Input.GetTouch(0);
				if (t.phase == TouchPhase.Began)
				{
					surfaces.TouchDown((int)t.position.x, (int)t.position.y);
				}
				else if (t.phase == TouchPhase.Moved)
				{
					surfaces.TouchMove((int)t.position.x, (int)t.position.y);
				}
				else if (t.phase == TouchPhase.Ended)
				{
					surfaces.TouchUp((int)t.position.x, (int)t.position.y);
				}
			}
			if (Input.inputString != null)
			{
				kfw.panel.MainPanel.Answer(Input.inputString);
			}
			foreach (MyFormEditor.Key.ID id in MyFormEditor.Key.canvasKeyId_.Keys)
			{
				if (Input.GetKeyDown(id.ToString()))
				{
					Canvas.GetInstance().KeyClick(MyFormEditor.Key.canvasKeyId_[id]);
				}
			}
			if (jingleWait_ > 0 && --jingleWait_ == 0)
			{
				jingle_ = null;
				SoundPlayer.GetInstance().SetMute(0, false);
			}
			BririlinBase.GetInstance().Update();
			running_ = FormManager.GetInstance().Frame();
		}

		/// <summary>
		/// Whether a form is left to run; the program ends when none is.
		/// </summary>
		public bool IsRunning()
		{
			return running_;
		}
	}
}
