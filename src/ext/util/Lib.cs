using System;
using System.IO;
using bririlin.unity.ui;

namespace ext.util
{
	/// <summary>
	/// Helpers of the maker's extension library: the program's build time and its check, date
	/// text, and anchored placement.
	/// </summary>
	public class Lib
	{
		/// <summary>
		/// Slack for the build-time check, so that time zones and a clock a little behind pass.
		/// </summary>
		private const long BUILD_TIME_MARGIN_MILLSECOND = 24L * 60 * 60 * 1000;

		/// <summary>
		/// Build time of the program in milliseconds since 1970 (UTC): the write time of its
		/// assembly file; 0 when it cannot be told.
		/// </summary>
		public static long GetApkBuildTime()
		{
			try
			{
				string path = typeof(Lib).Assembly.Location;
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(AppContext.BaseDirectory, typeof(Lib).Assembly.GetName().Name + ".dll");
				}
				if (!File.Exists(path))
				{
					return 0;
				}
				return new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeMilliseconds();
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// The build time cannot be told, or lies after the device's clock (more than the margin):
		/// either the program was altered or the clock was turned back, which the game's dated
		/// events must not allow.
		/// </summary>
		public static bool IsIllegalBuildTime()
		{
			long build = GetApkBuildTime();
			if (build <= 0)
			{
				return true;
			}
			return build > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + BUILD_TIME_MARGIN_MILLSECOND;
		}

		/// <summary>
		/// "yyyy/MM/dd HH:mm" in the device's time zone.
		/// </summary>
		public static string FormatDateString(long millis)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds(millis).ToLocalTime().ToString("yyyy/MM/dd HH:mm");
		}

		/// <summary>
		/// Top-left corner of a w x h object placed in the area at (x, y) of areaW x areaH by the
		/// anchor's bits: LEFT/HCENTER/RIGHT across, TOP/VCENTER/BOTTOM down; an axis with none of
		/// its bits is centred.
		/// </summary>
		public static int[] GetAnchorPos(int w, int h, int x, int y, int areaW, int areaH, int anchor)
		{
			int px = x + (areaW - w) / 2;
			if ((anchor & Graphics.LEFT) != 0)
			{
				px = x;
			}
			else if ((anchor & Graphics.RIGHT) != 0)
			{
				px = x + areaW - w;
			}
			int py = y + (areaH - h) / 2;
			if ((anchor & Graphics.TOP) != 0)
			{
				py = y;
			}
			else if ((anchor & Graphics.BOTTOM) != 0)
			{
				py = y + areaH - h;
			}
			return new int[] { px, py };
		}

		/// <summary>
		/// Moves the drawing origin of g to (x, y).
		/// </summary>
		public static void SetOffsetPos(Graphics g, int x, int y)
		{
			g.SetOrigin(x, y);
		}
	}
}
