// Stand-in for the full-screen (interstitial) ad SDK: loading gets nothing and showing prints
// the ad unit and returns at once, as if the player closed the ad.
namespace bririlin.unity.ad
{
	public class InterstitialAd
	{
		private string adUnitId_;

		/// <summary>
		/// Turns off the SDK's "loading" overlay; the stand-in has none.
		/// </summary>
		public static void DisableShowLoading()
		{
		}

		public void SetAdUnitId(string adUnitId)
		{
			adUnitId_ = adUnitId;
		}

		public void Load()
		{
		}

		public void Show()
		{
			System.Console.WriteLine("[ad] interstitial " + adUnitId_);
		}

		public void Dispose()
		{
		}
	}
}
