using bririlin.unity.util;
using java.io;
using java.lang;

namespace system.lineup
{
	/// <summary>
	/// The lineup of the maker's other applications, shown at start at most once a day. The
	/// system save's block holds when it was last shown.
	/// </summary>
	public class MyLineup
	{
		private const long INTERVAL = 24L * 60 * 60 * 1000;
		private static MyLineup instance_;
		private long shownTime_;

		private MyLineup()
		{
		}

		public static MyLineup GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyLineup();
			}
			return instance_;
		}

		public void Init()
		{
			shownTime_ = 0;
		}

		public bool CheckShowableLineup()
		{
			long now = JSystem.CurrentTimeMillis();
			return now - shownTime_ >= INTERVAL || now < shownTime_;
		}

		public void SetShown()
		{
			shownTime_ = JSystem.CurrentTimeMillis();
		}

		public void Load(byte[] data)
		{
			shownTime_ = 0;
			if (data != null && data.Length > 0)
			{
				shownTime_ = StreamUtil.ReadLong(new ByteArrayInputStream(data));
			}
		}

		public byte[] Write()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			StreamUtil.WriteLong(os, shownTime_);
			return os.ToByteArray();
		}
	}
}
