// Stand-in for the maker's native plug-in bridge (the Android/iOS side of the framework): the
// device's preferences store, its safe area, OS release number, country and installed package.
// Preferences are kept in one file, preferences.txt, in the save folder (environment variable
// GAME_SAVE_DIR, default save/ beside the program), one "key=base64 bytes" a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace bririlin.unity.native
{
	public class BririlinPlugin
	{
		/// <summary>
		/// Package id under which the stand-in device has the app installed.
		/// </summary>
		public const string PACKAGE_NAME = "com.example.game";

		/// <summary>
		/// Country the stand-in device reports when the host's region names none.
		/// </summary>
		private const string DEFAULT_COUNTRY = "JP";

		private static Dictionary<string, byte[]> prefs_;
		private static readonly object lock_ = new object();

		public static byte[] GetPreference(string key)
		{
			lock (lock_)
			{
				byte[] value;
				return GetPrefs().TryGetValue(key, out value) ? value : null;
			}
		}

		public static void SetPreference(string key, byte[] value)
		{
			lock (lock_)
			{
				Dictionary<string, byte[]> prefs = GetPrefs();
				if (value == null)
				{
					prefs.Remove(key);
				}
				else
				{
					prefs[key] = value;
				}
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, byte[]> e in prefs)
				{
					sb.Append(e.Key).Append('=').Append(Convert.ToBase64String(e.Value)).Append('\n');
				}
				string path = GetPrefsPath();
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, sb.ToString());
			}
		}

		/// <summary>
		/// The screen's cut-outs as {left, top, right, bottom}; null on a device without any, as
		/// the stand-in is.
		/// </summary>
		public static int[] GetSafeArea(bool landscape)
		{
			return null;
		}

		/// <summary>
		/// OS release text, major version first.
		/// </summary>
		public static string GetReleaseNumber()
		{
			return "10";
		}

		public static bool IsWeakDrawDevice()
		{
			return false;
		}

		/// <summary>
		/// Two-letter country of the device: the host's region, or DEFAULT_COUNTRY when the host
		/// runs without one (invariant culture).
		/// </summary>
		public static string GetCountry()
		{
			try
			{
				string country = RegionInfo.CurrentRegion.TwoLetterISORegionName;
				if (country != null && country.Length == 2 && !country.Equals("IV"))
				{
					return country.ToUpperInvariant();
				}
			}
			catch (Exception)
			{
			}
			return DEFAULT_COUNTRY;
		}

		public static string GetPackageName()
		{
			return PACKAGE_NAME;
		}

		private static Dictionary<string, byte[]> GetPrefs()
		{
			if (prefs_ == null)
			{
				prefs_ = new Dictionary<string, byte[]>();
				string path = GetPrefsPath();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
						{
							prefs_[line.Substring(0, eq)] = Convert.FromBase64String(line.Substring(eq + 1));
						}
					}
				}
			}
			return prefs_;
		}

		private static string GetPrefsPath()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			if (string.IsNullOrEmpty(dir))
			{
				dir = Path.Combine(AppContext.BaseDirectory, "save");
			}
			return Path.Combine(dir, "preferences.txt");
		}
	}
}
