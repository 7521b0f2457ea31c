// Stand-in for the device's web browser (and store app) that Canvas.OpenBrowser hands a link to:
// prints the address and returns.
namespace bririlin.unity.native
{
	public class Browser
	{
		public static void Open(string url)
		{
			System.Console.WriteLine("[browser] " + url);
		}
	}
}
