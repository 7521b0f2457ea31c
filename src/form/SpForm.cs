using bririlin.unity.native;
using bririlin.unity.ui;
using main;
using system;

namespace form
{
	/// <summary>
	/// The support screen: the package, the OS release, the friend ID and, when it was opened
	/// after a start-up failure, that error and where it happened, for the player to pass on to
	/// support. Going back closes it.
	/// </summary>
	public class SpForm : MyFormBase
	{
		public const int FORMID_SP = 900;

		private System.Exception e_;
		private string[] lines_;

		public SpForm() : base(FORMID_SP)
		{
		}

		public SpForm(System.Exception e) : base(FORMID_SP)
		{
			e_ = e;
		}

		public override string ToString()
		{
			return "SpForm";
		}

		public override bool Init()
		{
			base.Init();
			System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
			lines.Add("package: " + IApplication.GetCurrentApp().GetPackageName());
			lines.Add("release: " + BririlinPlugin.GetReleaseNumber());
			string friendId = null;
			try
			{
				friendId = BririlinService.GetInstance().GetFriendId();
			}
			catch (System.Exception)
			{
			}
			lines.Add("friend id: " + (friendId != null ? friendId : "-"));
			if (e_ != null)
			{
				lines.Add(e_.GetType().Name + ": " + e_.Message);
				if (e_.StackTrace != null)
				{
					lines.AddRange(e_.StackTrace.Split('\n'));
				}
			}
			lines_ = lines.ToArray();
			SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.NONE], MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU], null, null);
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (canvas_.CheckKeyPulse(0x100000) || apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU))
			{
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetColor(AppData.COLOR_BLACK);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetColor(AppData.COLOR_WHITE);
			int y = 4;
			for (int i = 0; i < lines_.Length && y < view_.GetGameHeight() - 16; i++)
			{
				g.DrawString(lines_[i].Trim(), 4, y);
				y += 14;
			}
			apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
		}
	}
}
