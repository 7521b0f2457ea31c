/*
 * Shows a window that introduces partner application id_. While the application is not recorded as
 * installed, it also shows a command that records the visit in MyInstall and opens its store page;
 * otherwise it says the application is installed. CheckInstalled runs at Init and again at Resume,
 * so the text is refreshed when the form comes back to the top. Update handles the back soft key
 * and the command key. Draw lays out a 240 by 240 area centred in the game view.
 */
using bririlin.unity.ui;
using form;
using main;
using surface;
using system.install;

namespace system.form
{
	/// <summary>
	/// Introduces partner application id_ (MyInstall): its install command opens the store page.
	/// Once the application is found installed it says so instead.
	/// </summary>
	public class InstallForm : MyFormBase
	{
		public const int FORMID_INSTALL = 908;

		private int id_;
		private bool installed_;
		private int loopCounter_;

		public InstallForm(int id) : base(FORMID_INSTALL)
		{
			id_ = id;
		}

		public override string ToString()
		{
			return "InstallForm:" + id_;
		}

		public override bool Init()
		{
			base.Init();
			CheckInstalled();
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU], null, null);
			return true;
		}

		public override bool Resume()
		{
			base.Resume();
			CheckInstalled();
			return true;
		}

		private void CheckInstalled()
		{
			MyInstall install = MyInstall.GetInstance();
			// The device is asked only while MyInstall has no record, and a record is never
			// removed here. Once marked, the application stays installed for this form even if the
			// package is later gone.
			if (!install.CheckInstalled(id_) && AppData.CheckInstallAppli(install.GetPackage(id_)))
			{
				install.SetInstalled(id_);
			}
			installed_ = install.CheckInstalled(id_);
		}

		public override bool Update()
		{
			base.Update();
			// Frame counter passed to DrawCommand. The modulo wraps it from int.MaxValue - 1 to 0,
			// so it never overflows.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			if (apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
			{
				return Pop();
			}
			// The command key is ignored once installed_ is set, which matches Draw, since Draw
			// then shows no command.
			if (!installed_ && canvas_.CheckKeyPulse(0x100000))
			{
				MyInstall install = MyInstall.GetInstance();
				install.SetOpened(id_);
				Canvas.OpenBrowser("market://details?id=" + install.GetPackage(id_));
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			// Centres the 240-wide area: for a 480 by 320 game the origin becomes (120, 40).
			g.SetOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);
			try
			{
				MyInstall install = MyInstall.GetInstance();
				int[] ret = DrawWindow(g, 200, 140, LT("ｱﾌﾟﾘのご紹介"), 8, 24, 21, 0);
				string text = installed_ ? LT("<0>はｲﾝｽﾄｰﾙ済みです", install.GetName(id_)) : LT("<0>もあそんでみませんか？", install.GetName(id_));
				TextLayout.Draw(g, text, ret[WNDRET_BOX_LEFT] + 4, ret[WNDRET_BOX_TOP] + 4, ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT] - 8, 60, AppData.COLOR_BLACK, 0, 34);
				if (!installed_)
				{
					int[] area = apdat_.DrawCommand(g, LT("ｲﾝｽﾄｰﾙ"), 240 / 2, GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]), 2, true, 10, true, this, loopCounter_);
					GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, area[0], area[1], area[2], area[3]);
				}
			}
			finally
			{
				// Restored in finally so that the soft menu drawn below, and anything drawn later,
				// is not shifted even if the window drawing throws.
				g.SetOrigin(0, 0);
			}
			// 戻るのソフトキー
			if (apdat_.IsTopForm(this))
			{
				apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}
		}
	}
}
