/*
 * Gathers the numeric ids the networking code shares: int error codes, short system command ids
 * and short game command ids, grouped by the section comments into server-to-client (S) and
 * client-to-server (H) blocks. The class has only a private constructor, so callers use its
 * constants and its one static method without creating it. GetErrorMessage turns an error code
 * into localized text through Language.LT, so a new error code needs its own branch there or it
 * shows the generic message.
 */
namespace network {
	using UnityEngine;



	public class NetCommand {

		//========================================
		//エラー
		public const int		ERROR_S_LOGIN						= 100;
		public const int		ERROR_S_FAILE_CHANGE_LOBBY			= 101;
		public const int		ERROR_S_NOT_LOGIN					= 102;

		public const int		ERROR_S_RECEIVE_PACKET				= 103;
		public const int		ERROR_S_NIJUU_LOGIN					= 104;
		public const int		ERROR_S_LOGIN_TIMEOUT				= 105;

		public const int		ERROR_S_VALIDATION					= 106;
		public const int		ERROR_S_SEND_PACKET					= 107;
		public const int		ERROR_S_NOT_FOUND_COMMAND				= 108;

		public const int		ERROR_S_ERROR_COMMAND				= 109;
		public const int		ERROR_S_ALREADY_LOGOUT				= 110;
		public const int		ERROR_S_CREATE_LOBBY_STATE			= 111;

		public const int		ERROR_S_SUSPEND_TIMEOUT				= 112;
		public const int		ERROR_S_TIMEOUT						= 113;
		public const int		ERROR_S_TIMEOUT_NONE_OPERATION		= 114;

		public const int		ERROR_S_LOGIN_FRIEND_OVER			= 115;
		public const int		ERROR_S_SUSPEND_NIJUU_LOGINT		= 116;
		public const int		ERROR_S_MAINTENANCE					= 117;

		public const int		ERROR_S_PACKAGE_NAME				= 118;
		public const int		ERROR_S_VERSION						= 119;
		public const int		ERROR_S_CHEAT						= 120;

		public const int		ERROR_S_SYSTEM_USER_PASSWD			= 121;
		public const int		ERROR_S_COUNTRY						= 122;

		//========================================
		//システム
		//-------------------------------------------
		//サーバー->クライアント
		public const short	SYS_S_ACCEPT_LOGIN				= 100;
		public const short	SYS_S_ACCEPT_LOGOUT				= 101;
		public const short	SYS_S_SYSTEM_RESPONSE			= 102;
		public const short	SYS_S_ERROR						= 999;
	
		//-------------------------------------------
		//クライアント->サーバー
		public const short	SYS_H_REQUEST_LOGIN				= 200;
		public const short	SYS_H_REQUEST_LOGOUT			= 201;
		public const short	SYS_H_SYSTEM_REQUEST				= 202;
		//-------------------------------------------
		//同期（クライアント->サーバー）
		public const short	SYS_C_ACK						= 300;
		public const short	SYS_C_REQUEST_VALIDATION		= 301;
		public const short	SYS_C_ACCEPT_VALIDATION			= 302;
	
		//========================================
		//サーバー->クライアント
		public const short	S_ACCEPT_USER_INFO					= 400;
		public const short	S_FRIEND_INFO						= 401;
		public const short	S_FRIEND_STATE						= 402;
		public const short	S_FRIEND_DISPOSE					= 403;
		public const short	S_FRIEND_SHINSEI					= 404;
		public const short	S_FRIEND_TOUROKU_KANRYOU			= 405;
		public const short	S_SEND_CHAT_COMMENT					= 406;
		public const short	S_GET_FRIEND_LIST					= 407;
		public const short	S_LOBBY_ID							= 410;
		public const short	S_LOBBY_LIST						= 411;
		public const short	S_LOBBY_CHANGE_ACCEPT				= 412;
		public const short	S_MATCHING_COMPLETE					= 420;
		public const short	S_MATCHING_CANCEL_ACCEPT			= 421;
		public const short	S_MATCHING_FINISH					= 422;
		public const short	S_MATCHING_FRIEND_INFO				= 423;
		public const short	S_MATCHING_TIMEOUT					= 424;
		public const short	S_MATCHING_FAILED					= 425;
		public const short	S_QUEST_START						= 430;
		public const short	S_QUEST_UPDATE_HUMAN_STATE			= 431;
		public const short	S_QUEST_KOUGEKI_REQUEST				= 432;
		public const short	S_QUEST_DAMAGE						= 433;
		public const short	S_QUEST_TARGET						= 434;
		public const short  S_QUEST_BALLET						= 435;
      
        public const short  S_QUEST_USE_SKILL                  = 436;

        //========================================
		//クライアント->サーバー
        public const short	H_REGIST_USER_INFO					= 500;
		public const short	H_UPDATE_STATE						= 501;
		public const short	H_FRIEND_GET_INFO					= 502;
		public const short	H_FRIEND_SHINSEI					= 503;
		public const short	H_FRIEND_TOUROKU_KANRYOU			= 504;
		public const short	H_CHAT_SEND_MESSAGE					= 505;
		public const short	H_GET_FRIEND_LIST					= 506;
		public const short	H_LOBBY_GET_LOBBY					= 510;
		public const short	H_LOBBY_GET_LOBBY_LIST				= 511;
		public const short	H_LOBBY_CHANGE						= 512;
		public const short	H_MATCHING_REQUEST					= 520;
		public const short	H_MATCHING_CANCEL					= 521;
		public const short	H_MATCHING_FINISH					= 522;
		public const short	H_MATCHING_GET_FRIEND_INFO			= 523;
		public const short	H_QUEST_START_REQUEST				= 530;
		public const short	H_QUEST_UPDATE_HUMAN_STATE			= 531;
		public const short	H_QUEST_KOUGEKI_REQUEST				= 532;
		public const short	H_QUEST_DAMAGE						= 533;
		public const short	H_QUEST_TARGET						= 534;
		public const short  H_QUEST_BALLET						= 535;
        public const short  H_QUEST_USE_SKILL                   = 536;

        /// <summary>
        /// H_SUSPEND, H_RESUME and H_NOP at 540-542 have no 44x server counterpart.
        /// </summary>
        public const short	H_SUSPEND							= 540;
		public const short	H_RESUME							= 541;
		public const short	H_NOP								= 542;

		//========================================
		private NetCommand() {}

		//========================================
		public static string GetErrorMessage( int errorId ) {
			// Walks an if-else chain against the error constants; nine codes get their own text,
			// and any other value, including unlisted codes such as 104 or a command id, falls to
			// the final generic text. Every branch passes errorId as the second argument of
			// Language.LT. Example: 105 (ERROR_S_LOGIN_TIMEOUT) and 113 (ERROR_S_TIMEOUT) use the
			// same text.
			if(errorId == ERROR_S_LOGIN)						{return bririlin.unity.util.Language.LT( "ログイン要求エラー" , errorId);}
			else if(errorId == ERROR_S_FAILE_CHANGE_LOBBY)		{return bririlin.unity.util.Language.LT( "ロビー移動エラー" , errorId);}
			else if(errorId == ERROR_S_LOGIN_TIMEOUT)			{return bririlin.unity.util.Language.LT( "何も通信をせずにタイムアウトで" , errorId);}
			else if(errorId == ERROR_S_SUSPEND_TIMEOUT)			{return bririlin.unity.util.Language.LT( "長時間バックグラウンドでゲームを動かしていて，タイムアウトで" , errorId);}
			else if(errorId == ERROR_S_TIMEOUT)					{return bririlin.unity.util.Language.LT( "何も通信をせずにタイムアウトで" , errorId);}
			else if(errorId == ERROR_S_TIMEOUT_NONE_OPERATION)	{return bririlin.unity.util.Language.LT( "長時間クエストの操作をせずにタイムアウトで" , errorId);}
			else if(errorId == ERROR_S_LOGIN_FRIEND_OVER)		{return bririlin.unity.util.Language.LT( "ログインしている人が多いので" , errorId);}
			else if(errorId == ERROR_S_MAINTENANCE)				{return bririlin.unity.util.Language.LT( "現在メンテナンス中です" , errorId);}
			else if(errorId == ERROR_S_VERSION)					{return bririlin.unity.util.Language.LT( "バージョンが違います" , errorId);}
			else												{return bririlin.unity.util.Language.LT( "通信エラー(" , errorId);}
		}

	}
}
