using System;

namespace java.util
{
	/// <summary>
	/// java.util.Calendar (Gregorian) for the fields the code reads: YEAR, MONTH (0 = January),
	/// DAY_OF_MONTH, DAY_OF_YEAR, DAY_OF_WEEK (1 = Sunday ... 7 = Saturday), HOUR_OF_DAY, MINUTE,
	/// SECOND, MILLISECOND, in the calendar's time zone. As in Java, Set only records the field; the
	/// time is worked out (leniently: month 12 is January of the next year, day 0 the last day of
	/// the month before) at the next read.
	/// </summary>
	public class JCalendar
	{
		public const int YEAR = 1;
		public const int MONTH = 2;
		public const int DAY_OF_MONTH = 5;
		public const int DAY_OF_YEAR = 6;
		public const int DAY_OF_WEEK = 7;
		public const int HOUR_OF_DAY = 11;
		public const int MINUTE = 12;
		public const int SECOND = 13;
		public const int MILLISECOND = 14;

		private long time_;

		private JTimeZone zone_;

		/// <summary>
		/// Fields set since the time was last worked out: year, month, day, hour, minute, second,
		/// millisecond; null when none are pending.
		/// </summary>
		private int[] fields_;

		private JCalendar()
		{
		}

		/// <summary>
		/// A calendar at the current time in the default time zone.
		/// </summary>
		public static JCalendar GetInstance()
		{
			JCalendar cal = new JCalendar();
			cal.zone_ = JTimeZone.GetDefault();
			cal.time_ = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return cal;
		}

		public void SetTimeZone(JTimeZone zone)
		{
			zone_ = zone;
		}

		public void SetTime(JDate date)
		{
			SetTimeInMillis(date.GetTime());
		}

		public JDate GetTime()
		{
			JDate date = new JDate();
			date.SetTime(GetTimeInMillis());
			return date;
		}

		public void SetTimeInMillis(long millis)
		{
			time_ = millis;
			fields_ = null;
		}

		public long GetTimeInMillis()
		{
			Complete();
			return time_;
		}

		public int Get(int field)
		{
			DateTime t = LocalTime();
			switch (field)
			{
				case YEAR: return t.Year;
				case MONTH: return t.Month - 1;
				case DAY_OF_MONTH: return t.Day;
				case DAY_OF_YEAR: return t.DayOfYear;
				case DAY_OF_WEEK: return (int)t.DayOfWeek + 1;
				case HOUR_OF_DAY: return t.Hour;
				case MINUTE: return t.Minute;
				case SECOND: return t.Second;
				case MILLISECOND: return t.Millisecond;
			}
			throw new ArgumentOutOfRangeException("field", field, "unsupported calendar field");
		}

		public void Set(int field, int value)
		{
			if (fields_ == null)
			{
				DateTime t = LocalTime();
				fields_ = new int[] { t.Year, t.Month - 1, t.Day, t.Hour, t.Minute, t.Second, t.Millisecond };
			}
			switch (field)
			{
				case YEAR: fields_[0] = value; return;
				case MONTH: fields_[1] = value; return;
				case DAY_OF_MONTH: fields_[2] = value; return;
				case HOUR_OF_DAY: fields_[3] = value; return;
				case MINUTE: fields_[4] = value; return;
				case SECOND: fields_[5] = value; return;
				case MILLISECOND: fields_[6] = value; return;
			}
			throw new ArgumentOutOfRangeException("field", field, "unsupported calendar field");
		}

		/// <summary>
		/// Sets YEAR, MONTH and DAY_OF_MONTH; the time of day stays.
		/// </summary>
		public void Set(int year, int month, int date)
		{
			Set(YEAR, year);
			Set(MONTH, month);
			Set(DAY_OF_MONTH, date);
		}

		private DateTime LocalTime()
		{
			Complete();
			return TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(time_), zone_.zone_).DateTime;
		}

		/// <summary>
		/// Works the pending fields out into the time.
		/// </summary>
		private void Complete()
		{
			if (fields_ == null)
			{
				return;
			}
			DateTime t = new DateTime(fields_[0], 1, 1).AddMonths(fields_[1]).AddDays(fields_[2] - 1)
				.AddHours(fields_[3]).AddMinutes(fields_[4]).AddSeconds(fields_[5]).AddMilliseconds(fields_[6]);
			time_ = new DateTimeOffset(t, zone_.zone_.GetUtcOffset(t)).ToUnixTimeMilliseconds();
			fields_ = null;
		}
	}
}
