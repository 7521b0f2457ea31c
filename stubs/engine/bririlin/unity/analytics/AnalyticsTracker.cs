// Stand-in for the analytics SDK (page-view hits sent to a tracking property): the hits go
// nowhere.
namespace bririlin.unity.analytics
{
	public class AnalyticsTracker
	{
		public static void TrackPageView(bool packageName, string propertyId, string[] pages)
		{
		}
	}
}
