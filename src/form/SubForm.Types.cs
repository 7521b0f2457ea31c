/*
 * Declares two nested types of the partial SubForm window class. ConfigData is a plain holder for
 * a window's settings: a left and a right soft-label choice, an integer offset and a window id.
 * TYPE lists the kinds of sub window as an enum; neither type contains any logic.
 */
using UnityEngine;

namespace form
{
	/*
	サブウインドウ
	*/
	public partial class SubForm :  MyFormBase 
	{
		/// <summary>
		/// All four fields are public and mutable, so the constructor sets their starting values
		/// but any caller can change them later.
		/// </summary>
		public class ConfigData 
		{
			public MyFormEditor.SoftLabel.SOFT softLeft_;
			public MyFormEditor.SoftLabel.SOFT softRight_;
			public int offset_;
			public WINDOW windowId_;
			
			/// <summary>
			/// The constructor copies the first four arguments into the fields of the same meaning,
			/// in the order left label, right label, offset, window id.
			/// </summary>
			public ConfigData(MyFormEditor.SoftLabel.SOFT softLeft, MyFormEditor.SoftLabel.SOFT softRight, int offset, WINDOW windowId, int _dummy)
			{
				softLeft_ = softLeft;
				softRight_ = softRight;
				offset_ = offset;
				windowId_ = windowId;
			}
		}

		/// <summary>
		/// Members without an explicit value take the previous member's value plus one, so the
		/// numbering runs without gaps from TALK upward.
		/// </summary>
		public enum TYPE
		{
			/// <summary>
			/// At -1, NONE lies below every real type.
			/// </summary>
			NONE = -1,	// 種類なし
			TALK,
			/// <summary>
			/// CALL is an alias of TALK, so both are 0. Because numbering continues from CALL,
			/// DIALOG is 1, not 2. Converting 0 to a name may give either TALK or CALL.
			/// </summary>
			CALL = TALK,	// 話しかけてくるキャラクター(TALK)
			DIALOG,
			MAIN_MENU,
			EVENT,
			CONFIG,
			MANUAL,
			SAVE,
			NEWS,
			WAIT,
			NO_MYMENU,
			BUILD,
			RESIDENT_INFO,
			GET_ITEM,
			ITEM_LIST,
			NOTES,
			INFO_MENU,
			SAVE_MENU,
			GET_MONEY,
			HAIR_SENTAKU,
			HUKUSOU_MENU,
			HUKUSOU_SENTAKU2,
			NEW_GAME,
			SONOTA_MENU,
			BUILD_CONFIRM,
			BUILD_INFO,
			QUEST_MENU,
			QUEST_LIST,
			LOBBY_MENU,
			LOBBY_LIST,
			SOUBI_HENKOU,
			PET_HENKOU,
			SHOP_BUKI,
			SHOP_BOUGU,
			SHOP_ITEM,
			JOB_SENTAKU_LIST,
			SKILL_LIST,
			LOGIN_LOBBY,
			LOGOUT_LOBBY,
			SHORTCUT,
			PET_INFO,
			PET_LIST,
			PET_GOUSEI_LIST,
			PET_GOUSEI1,
			PET_GOUSEI2,
			PET_GOUSEI3,
			PET_GOUSEI4,
			FRIEND_SENTAKU_LIST,
			FRIEND_LIST,
			FRIEND_INFO,
			BUILDING_LIST,
			MACHI_INFO,
			MACHI_TOKUTYOU,
			MACHI_LIST,
			MACHI_LIST2,
			SHORTCUT_LIST,
			SOUBI_KYOUKA,
			SOUBI_KYOUKA_LIST1,
			SOUBI_KYOUKA_LIST2,
			SOUBI_KYOUKA_KEKKA,
			SKILL_KAIZOU,
			SKILL_KAIZOU_KEKKA,
			SKILL_KAIZOU_SKILL_LIST1,
			SKILL_KAIZOU_SKILL_LIST2,
			URANAI,
			GATYA,
			TICKET_RIREKI,
			SOUKO,
			SHOP_BUILDING,
			SHOP_BUILDING_CONFIRM,
			QUEST_CLEAR,
			NEW_PET,
			CONTINUE,
			GAMEOVER,
			LEVEL_UP,
			BOUSHI_SENTAKU,
			SHIPPO_SENTAKU,
			HEAD_SENTAKU,
			QUEST_GROUP_LIST,
			NEW_BUILDING,
			SHOP_SKILL_MENU,
			SKILL_OBOERU,
			SKILL_OBOERU_JOB_SENTAKU,
			SHOP_FRIEND_MENU,
			TOCHI_HIROGERU,
			SOUBI_KYOUKA_MENU,
			ZISSEKI,
			ZISSEKI_LIST,
			GET_TICKET,
			GET_SOUKO,
			FRIEND_TOUROKU_SHIMASUKA,
			MACHI_OKOSHI_TOP,
			MACHI_OKOSHI_LIST,
			MACHI_MENU,
			MACHI_OKOSHI_START,
			FRIEND_SHINSEI_SAREMASHITA_LIST,
			GET_FRIEND_POINT,
			FRIEND_SHINSEI_KYOKA_SAREMASHITA,
			SOUBI_SEINOU_KYOUKA,
			SOUBI_SEINOU_KYOUKA_LIST1,
			SOUBI_SEINOU_KYOUKA_LIST2,
			GATYA_KEIHIN_LIST_AVATAR,
			GATYA_KEIHIN_LIST_BUILDGING,
			GATYA_KEIHIN_LIST_ITEM,
			ZISSEKI_RANKUP,
			BATTLE_MENU,
			JOB_LIST,
			SYOKUGYOU_HENKOU,
			SOUBI_DETAIL,
			MACHI_ZENTAI,
			LOGIN_BONUS,
			DEBUG_TIMEADVANCE,
			SOUBI_SEINOU_KYOUKA_KANSEI,
			FRIEND_RIREKI,
			FRIEND_OWAKARE_LIST,
			QUEST_MATCHING,
			QUEST_START,
			GET_HUKUSOU,
			NEW_MACHI_TOKUTYOU,
			MONSTER_ZITEN_LIST,
			MONSTER_ZITEN,
			ZITEN_MENU,
			SOUBI_ZITEN_LIST,
			SHOP_MENU,
			HIROBA_SHOP_MENU,
			PET_OWAKARE_LIST,
			QUEST_FRIEND_POINT_GET,
			SHOP_KAITORI_ITEM_LIST,
			IRAI_LIST,
			IRAI_DETAIL,
			IRAI_HOUSYUU_UKETORI_KAKUNIN,
			FRIEND_BONUS,
			FRIEND_BONUS_LIST,
			CHARA_TSUIKA,
			RESIDENT_LIST,
			SHOP_HUKU,
			CONFIRM_STAMINA_KAIHUKU,
			SOUBI_KYOUKA_JYOUGEN_KAIHOU,
			SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU,
			COMMENT_WINDOW,
			GET_RESEARCH_POINT,
			SHOP_SPECIAL,
			HOUCHI_SOUKO_TAMATTA,
			QUEST_CLEAR1,
			QUEST_CLEAR2,
			QUEST_CLEAR3,
			QUEST_CLEAR4,
			QUEST_CLEAR_BONUS,
			FRIEND_LIST_LOBBY,
			GET_RESEARCH_POINT2,
			SOUBI_ZOKUSEI_HENKOU1,
			SOUBI_ZOKUSEI_HENKOU2,
			MATOMETE_URU,
			KOUNYUU_RESIDENT_LIST,
			KOUNYUU_MACHI_LIST2,
			KIYAKU,
			WINDOW_FORM_EDITOR,
			/// <summary>
			/// MAX is one past the last real type. Values run gap-free from TALK at 0, and CALL
			/// adds no new value, so MAX equals the number of distinct types from TALK through
			/// WINDOW_FORM_EDITOR.
			/// </summary>
			MAX,
		}
	}
}
