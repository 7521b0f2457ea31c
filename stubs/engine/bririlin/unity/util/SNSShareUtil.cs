// Stand-in for the device's share sheet (posting a screenshot with a text and a link to a social
// network): prints the text and the address, then calls back as if the sheet were closed.
namespace bririlin.unity.util
{
	public class SNSShareUtil
	{
		public static void ShareScreenshot(string text, string url, System.Action onFinish)
		{
			System.Console.WriteLine("[share] " + text.Replace("\n", " ") + " " + url);
			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
