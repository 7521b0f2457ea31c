namespace bririlin.common.cfg
{
	/// <summary>
	/// Framework settings, the base of global::cfg.MyConfig. Where MyConfig holds a value, Config gives
	/// that value, so Config.X and MyConfig.X are one setting. The rest are the framework's own.
	/// </summary>
	public class Config
	{
		public static bool DEBUG { get { return global::cfg.MyConfig.DEBUG; } }
		public static bool PTW { get { return global::cfg.MyConfig.PTW; } }
		public static bool PRINT { get { return global::cfg.MyConfig.PRINT; } }
		public static bool DEBUG_CMD { get { return global::cfg.MyConfig.DEBUG_CMD; } }
		public static bool SHOW_DEBUG { get { return global::cfg.MyConfig.SHOW_DEBUG; } set { global::cfg.MyConfig.SHOW_DEBUG = value; } }
		public static bool TRIAL_VERSION { get { return global::cfg.MyConfig.TRIAL_VERSION; } }
		public static bool ADMOB_ENABLE { get { return global::cfg.MyConfig.ADMOB_ENABLE; } }
		public static int PID { get { return global::cfg.MyConfig.PID; } }

		/// <summary>
		/// Developer commands and fast-forward keys; both ride on the debug commands.
		/// </summary>
		public static bool DEBUG_CMD_DEV { get { return global::cfg.MyConfig.DEBUG_CMD; } }
		public static bool DEBUG_FAST { get { return global::cfg.MyConfig.DEBUG_CMD; } }

		/// <summary>
		/// The fan site the menus open.
		/// </summary>
		public static string URL_SITE = "http://app.example/";
	}
}
