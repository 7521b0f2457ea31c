// Stand-in for the offerwall SDK (Tapjoy: the player earns currency by trying other offers):
// showing prints and returns, and the balance earned on the stand-in device stays 0.
namespace bririlin.unity.ad
{
	public class Offerwall
	{
		public static void Show()
		{
			System.Console.WriteLine("[ad] offerwall");
		}

		public static int GetBalance()
		{
			return 0;
		}
	}
}
