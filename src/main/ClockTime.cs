/*
 * Returns the current UTC time as milliseconds since the Unix epoch.
 */
namespace main
{
	// 端末の時計
	public class ClockTime
	{
		// 1970年からのミリ秒
		public static long GetTime()
		{
			return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
