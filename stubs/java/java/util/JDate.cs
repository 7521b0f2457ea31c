using System;

namespace java.util
{
	/// <summary>
	/// java.util.Date: an instant in milliseconds since 1970-01-01T00:00Z.
	/// </summary>
	public class JDate
	{
		private long time_;

		/// <summary>
		/// The current time.
		/// </summary>
		public JDate()
		{
			time_ = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public long GetTime()
		{
			return time_;
		}

		public void SetTime(long time)
		{
			time_ = time;
		}
	}
}
