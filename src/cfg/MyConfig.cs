/*
 * Holds build settings read as class members: feature switches, screen size, debug toggles and
 * share links. Several debug switches are derived from DEBUG and PTW in static field initializers.
 * Those run once, in declaration order, when the class is initialized, so changing DEBUG or PTW at
 * runtime does not update them.
 */
using bririlin.unity.ui;
using bririlin.common.cfg;

namespace cfg
{
	/// <summary>
	/// 設定値
	/// UNITY用
	/// </summary>
	public class MyConfig:Config
	{
		/// <summary>
		/// おでかけサービスにするかどうか
		/// </summary>
		public const bool BRIRILIN_SERVICE = true;
		/// <summary>
		/// 募集告知機能をONにするかどうか
		/// </summary>
		public const bool LINEUP_FORM = true;

		/// <summary>
		/// 全画面広告を使う場合ON
		/// </summary>
		public const bool ZENGAMEN_KOUKOKU = true;

		/// <summary>
		/// デバッグ機能ON/OFF
		/// </summary>
		public static int APPLI_TYPE = 2;
		/// <summary>
		/// DEBUG_LOG is const while DEBUG is static. A const value is compiled into every use site
		/// and cannot be toggled at runtime, and the derived flags below depend only on DEBUG and
		/// PTW.
		/// </summary>
		public const bool DEBUG_LOG = false;
		public static bool DEBUG = false;
		public static bool PTW = false;
		public static bool COUNT_ENABLE = (DEBUG)?(true):(false);
		public static bool PRINT = (DEBUG)?(true):(false);
		/// <summary>
		/// This is true only when DEBUG is true and PTW is false. SHOW_DEBUG and SHOW_FPS follow
		/// the same pattern, while SHOW_MEM is false in both branches.
		/// </summary>
		public static bool USE_UNUSE_CHECK = (DEBUG)?(!PTW):(false);

		public static int LANGUAGE = 1;

		/// <summary>
		/// Being const, these sizes are inlined wherever they are read, so a change takes effect
		/// only after every assembly that uses them is rebuilt.
		/// </summary>
		public const int SCREEN_WIDTH = 240;
		public const int SCREEN_HEIGHT = 240;

		public const int GAMESCREEN_WIDTH = 240;
		public const int GAMESCREEN_HEIGHT = 240;

		public static bool LOWDEPTH_TEST = true;
        public static bool FULLSCREEN = false;

		public static int AD_SIZE = 0;
		public static bool LOCALIZE_FONT_SCALE = true;
		//iCloud 使用
		public static bool ICLOUD = true;
		//ADWORDSの公開キー
		public static string BASE64_PUBLIC_KEY = "YOUR_BASE64_PUBLIC_KEY";
		//AdMob Unity SDK用（現在は使わない）
		public static string AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

		//UIDデバッグ用
		public static bool TRACE_URL = true;
		public static bool DEBUG_UID = true;
		public static string UID = "NULLGWDOCOMO";

		//セーブ・ロード機能をONにするかどうか
		public static bool REGIST_ENABLE = true;
		
		//無料版かどうか
		public static bool TRIAL_VERSION = false;
	
		//アドモブ	広告するかどうか
		public static bool ADMOB_ENABLE = true;

		//デバッグコマンド機能ON/OFF
		public static bool DEBUG_CMD = (DEBUG)?(true):(false);

		//デバッグメッセージ
		public static bool SHOW_DEBUG = (DEBUG)?(!PTW):(false);

		//FPS表示機能
		public static bool SHOW_FPS = (DEBUG)?(!PTW):(false);

		//MEM表示機能
		public static bool SHOW_MEM = (DEBUG)?(false):(false);

		//キャプチャ機能
		public static bool IS_CAPTURE = false;

		//エディター機能ON/OFF
		public static bool UNITY_EDITOR = false;
		public static bool AUTO_RUN = false;
		public static int AUTO_RUN_QUEST_TOP = 2;
		public static int AUTO_RUN_QUEST_GROUP = 0;

		public static bool SCRIPT_TEST = false;

		/// <summary>
		/// 武器表示
		/// </summary>
		public static bool HYOUZI_BUKI = true;
		public static bool HYOUZI_TATE = true;
		public static bool HYOUZI_ENSYUTU = true;

		#region KI.FormApp.C
		/// <summary>
		/// パブリッシャーID
		/// </summary>
		public static int PID = 120;
		/// <summary>
		/// エラー送信メールの表記
		/// </summary>
		public static string APPLI_NAME = "Lobby_en";
		#endregion KI.FormApp.C

		/// <summary>
		/// CSV出力時のファイル名
		/// </summary>
		public static string OUTPUT_CSV_NAME = "Quest Town";

		/// <summary>
		/// デバッグ該当
		/// </summary>
		public static bool drawBlocks_ = false;
		/// <summary>
		/// Like drawBlocks_ above, these are independent static switches and are not derived from
		/// DEBUG, so they must be set on their own.
		/// </summary>
		public static bool drawPos_ = false;
		public static bool drawLine_ = false;
		
		
		/// <summary>
		/// for SNS Share Dialog
		/// </summary>
		public static string SHARE_URL_JP = "https://game-portal.example/?gid=120&lh=ja";
		/// <summary>
		/// The two share links differ only in the lh query value, ja versus en, and their gid
		/// equals PID above (120).
		/// </summary>
		public static string SHARE_URL_EN = "https://game-portal.example/?gid=120&lh=en";
		
		public static string KAIROKUN_TWITTER_URL = "https://twitter.com/sample_mascot";
		
	}
}
