/*
 * Joins the page path segments with slashes and passes the single combined title, with either the
 * given or the default property id, to TrackPageView in the imported analytics namespace.
 * DispatchPageView does nothing.
 */
using bririlin.unity.analytics;



namespace analytics
{
	/// <summary>
	/// Analytics トラッカー プロジェクト毎で修正する
	/// 
	/// </summary>
	public class AnalyticsTracker
	{
		/// <summary>
		/// 各作品の目的に合わせて
		/// </summary>
		private const string PROPERTY_ID = "UA-XXXXXXXX-X";

		/// <summary>
		/// ページタイトルを指定して、PageViewイベントを起動
		/// </summary>
		public static void TrackPageView(bool packageName, params string[] p)
		{
			TrackPageViewId(packageName, PROPERTY_ID, p);
		}

		/// <summary>
		/// ページタイトルを指定して、PageViewイベントを起動
		/// </summary>
		public static void TrackPageViewId(bool packageName, string id, params string[] p)
		{
			//スラッシュで区切る
			string str = string.Empty;
			// Example: p = {"shop","item"} gives "shop/item". An empty array gives an empty
			// string, and a single segment passes through unchanged.
			for (int i=0; i<p.Length; i++)
			{
				if (i != 0)
				{
					str += "/";
				}
				str += p[i];
			}
			bririlin.unity.analytics.AnalyticsTracker.TrackPageView(packageName, id, new string[] { str });
		}

		public static void DispatchPageView()
		{
		}

	}

}
