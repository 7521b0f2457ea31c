// SCAFFOLD
namespace bririlin.unity.analytics
{
	public class AnalyticsTracker { }
}
