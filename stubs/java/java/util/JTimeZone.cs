using System;

namespace java.util
{
	/// <summary>
	/// java.util.TimeZone over the system's zone database.
	/// </summary>
	public class JTimeZone
	{
		private readonly string id_;

		internal readonly TimeZoneInfo zone_;

		private JTimeZone(string id, TimeZoneInfo zone)
		{
			id_ = id;
			zone_ = zone;
		}

		/// <summary>
		/// The zone of an id such as "Asia/Tokyo"; as in Java, an unknown id gives GMT.
		/// </summary>
		public static JTimeZone GetTimeZone(string id)
		{
			try
			{
				return new JTimeZone(id, TimeZoneInfo.FindSystemTimeZoneById(id));
			}
			catch (Exception)
			{
				return new JTimeZone("GMT", TimeZoneInfo.Utc);
			}
		}

		/// <summary>
		/// The zone the machine is set to.
		/// </summary>
		public static JTimeZone GetDefault()
		{
			return new JTimeZone(TimeZoneInfo.Local.Id, TimeZoneInfo.Local);
		}

		public string GetID()
		{
			return id_;
		}
	}
}
