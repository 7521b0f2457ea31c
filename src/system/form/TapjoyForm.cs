using bririlin.unity.util;
using java.lang;
using main;

namespace system.form
{
	/// <summary>
	/// The offerwall (bririlin.unity.ad.Offerwall), where the player earns tickets by trying other
	/// offers. After it was shown, the game asks for the balance earned; what it grew by since
	/// the last answer is added as tickets.
	/// </summary>
	public class TapjoyForm
	{
		private static bool shown_;
		private static int balance_;
		private static JThread th_;

		public static void ShowOfferwall()
		{
			bririlin.unity.ad.Offerwall.Show();
			shown_ = true;
		}

		/// <summary>
		/// True while the balance is being asked for; the game waits meanwhile.
		/// </summary>
		public static bool AcquireBalance()
		{
			if (th_ != null)
			{
				return true;
			}
			if (!shown_)
			{
				return false;
			}
			shown_ = false;
			th_ = new JThread(delegate()
			{
				try
				{
					int balance = bririlin.unity.ad.Offerwall.GetBalance();
					if (balance > balance_)
					{
						AppData.GetInstance().AddMedal(balance - balance_, 1);
					}
					balance_ = balance;
				}
				catch (System.Exception e)
				{
					if (bririlin.common.cfg.Config.PRINT)
					{
						Log.Info(e);
					}
				}
				finally
				{
					th_ = null;
				}
			});
			th_.Start();
			return true;
		}
	}
}
