using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using java.lang;
using surface;

namespace system.form
{
	/// <summary>
	/// Logs in to the service while the connecting panel shows, then tells the result. The title
	/// draws its button (DrawButton) and passes its touches (OnTouchEvent); a tap opens the form,
	/// or, when logged in already, shows the friend ID.
	/// </summary>
	public class LoginForm : MyFormBase, JRunnable
	{
		public const int FORMID_LOGIN = 905;
		private const int TOUCH_VALUE = 0x7E0001;
		private const int BUTTON_WIDTH = 56;
		private const int BUTTON_HEIGHT = 20;

		private JThread th_;
		private bool done_;
		private string error_;

		public LoginForm() : base(FORMID_LOGIN)
		{
		}

		public override string ToString()
		{
			return "LoginForm";
		}

		public override bool Init()
		{
			base.Init();
			SetSoftLabel(string.Empty, string.Empty);
			th_ = new JThread(this);
			th_.Start();
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (!done_)
			{
				return true;
			}
			Pop(error_ == null ? 1 : -1);
			if (error_ == null)
			{
				formMan_.Push(SubForm.MakeDialog(LT("ﾛｸﾞｲﾝしました\nﾌﾚﾝﾄﾞID <0>", BririlinService.GetInstance().GetFriendId())));
			}
			else
			{
				formMan_.Push(MakeErrorDialog(error_, null));
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			ConnectForm.DrawConnect(g);
		}

		public void Run()
		{
			try
			{
				BririlinService.GetInstance().ConnectLogin(true, false);
			}
			catch (System.Exception e)
			{
				if (bririlin.common.cfg.Config.PRINT)
				{
					Log.Info(e);
				}
				error_ = Http.PopErrorText();
				if (error_ == null || error_.Length == 0)
				{
					error_ = LT("ﾛｸﾞｲﾝできませんでした");
				}
			}
			finally
			{
				done_ = true;
				th_ = null;
			}
		}

		public static void DrawButton(Graphics g, int x, int y)
		{
			bool login = BririlinService.GetInstance().IsLogin();
			g.SetColor(0, 0, 0);
			g.FillRect(x, y, BUTTON_WIDTH, BUTTON_HEIGHT);
			g.SetColor(login ? Graphics.GetColorOfRGB(60, 100, 200) : Graphics.GetColorOfRGB(200, 100, 60));
			g.FillRect(x + 1, y + 1, BUTTON_WIDTH - 2, BUTTON_HEIGHT - 2);
			g.SetColor(255, 255, 255);
			g.DrawString(login ? LT("ﾛｸﾞｲﾝ中") : LT("ﾛｸﾞｲﾝ"), x + BUTTON_WIDTH / 2, y + 4, 2);
			GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, y, BUTTON_WIDTH, BUTTON_HEIGHT, TOUCH_VALUE);
		}

		/// <summary>
		/// False when the touch was the button's (a tap opens the form), true to let the caller
		/// handle it.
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
				FormManager fm = FormManager.GetInstance();
				if (BririlinService.GetInstance().IsLogin())
				{
					fm.Push(SubForm.MakeDialog(LT("ﾌﾚﾝﾄﾞID <0>", BririlinService.GetInstance().GetFriendId())));
				}
				else
				{
					fm.Push(new LoginForm());
				}
			}
			return false;
		}
	}
}
