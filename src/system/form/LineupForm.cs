/*
 * Shows a window recommending the maker's other applications. Init tells MyLineup the lineup was
 * shown. The back soft key pops the form, and the command key opens Config.URL_SITE and pops as
 * well. Draw centres a 240 by 240 area the same way InstallForm does.
 */
using bririlin.unity.ui;
using form;
using main;
using surface;
using system.lineup;

namespace system.form
{
	/// <summary>
	/// The lineup of the maker's other applications, shown at start (MyLineup says when). Its
	/// command opens the maker's site; going back closes it.
	/// </summary>
	public class LineupForm : MyFormBase
	{
		public const int FORMID_LINEUP = 909;

		private int id_;
		private int loopCounter_;

		public LineupForm(int id) : base(FORMID_LINEUP)
		{
			id_ = id;
		}

		public override string ToString()
		{
			return "LineupForm:" + id_;
		}

		public override bool Init()
		{
			base.Init();
			// Recorded at Init, so the lineup counts as shown even when the player backs out at
			// once.
			MyLineup.GetInstance().SetShown();
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU], null, null);
			return true;
		}

		public override bool Update()
		{
			base.Update();
			// Wraps from int.MaxValue - 1 to 0, so the counter given to DrawCommand never
			// overflows.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
			{
				return Pop();
			}
			if (canvas_.CheckKeyPulse(0x100000))
			{
				// Unlike InstallForm, the form closes as soon as the site is opened, so the player
				// comes back to the form below.
				Canvas.OpenBrowser(bririlin.common.cfg.Config.URL_SITE);
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);
			try
			{
				int[] ret = DrawWindow(g, 200, 140, LT("おすすめアプリ"), 8, 24, 21, 0);
				TextLayout.Draw(g, LT("ほかのアプリもあそんでみませんか？"), ret[WNDRET_BOX_LEFT] + 4, ret[WNDRET_BOX_TOP] + 4, ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT] - 8, 60, AppData.COLOR_BLACK, 0, 34);
				int[] area = apdat_.DrawCommand(g, LT("見る"), 240 / 2, GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]), 2, true, 10, true, this, loopCounter_);
				GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, area[0], area[1], area[2], area[3]);
			}
			finally
			{
				// Restored in finally so that later drawing is not shifted if the window drawing
				// throws.
				g.SetOrigin(0, 0);
			}
		}
	}
}
