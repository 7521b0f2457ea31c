/*
 * Defines the shared state and the factory methods of SubForm, a MyFormBase-derived form whose
 * kind is given by its TYPE value. Every factory creates an instance, sets type_, fills fields
 * such as text_, selectButtons_, textAry_ and select_, and returns the form to the caller. The
 * dialog factories all go through MakeDialog(text, buttons), which calls InitDialog to split
 * tab-separated button labels. MakeTalkForm reads a tab-separated entry from AppData.talks_ and
 * fills in placeholders. It then returns a MakeTalkHuman form for id -1, a dedicated subclass for
 * ids 1 to 3, or a generic TALK form with its own TextLayout for any other id.
 */
namespace form {
    using java.lang;
    using java.util;
    using bririlin.common;
    using bririlin.unity.m3d4.util3d;
    using bririlin.unity.ui;
    using bririlin.unity.util;
    using main;
    using system.form;
    using system.friend;
    using data;
    using system;
    using game;
    using bririlin.unity;
    using System.Collections.Generic;

    public partial class SubForm : MyFormBase {
        public AppData apdat_; /* APP_DATA */
        private Canvas canvas_; /* CANVAS */
        private FormManager formMan_;

        /// <summary>
        /// VIEW_X, VIEW_Y, VIEW_W and VIEW_H are static, so one view rectangle is shared by every
        /// SubForm instance and is not held per form.
        /// </summary>
        public static int VIEW_X;

        public static int VIEW_Y;

        public static int VIEW_W;

        public static int VIEW_H;

        /// <summary>
        /// Chooses the kind of form. The parameterless constructor leaves it at the enum's default
        /// value, and the factories assign it after construction.
        /// </summary>
        public SubForm.TYPE type_;

        /// <summary>
        /// Static dictionary with one ConfigData per TYPE key, shared by all instances.
        /// </summary>
        public static Dictionary<SubForm.TYPE, SubForm.ConfigData> configData_;

        public const int TITLE_HEIGHT = 16;

        /// <summary>
        /// Starts at -1, which is below every MENU_ constant (0 to 65), so it matches none of them
        /// until a menu index is stored.
        /// </summary>
        private int selectMenu_ = -1;

        /// <summary>
        /// The menu indices run from 0 through 65 with no gaps and no repeats, one constant per
        /// value, so a new entry must take 66 or higher to stay unique.
        /// </summary>
        private const int MENU_SYSTEM = 0;

        private const int MENU_SAVE = 1;

        private const int MENU_CONFIG = 2;

        private const int MENU_TUTORIAL = 3;

        private const int MENU_RANKING = 4;

        private const int MENU_EXIT = 5;

        private const int MENU_TITLE = 6;

        private const int MENU_CONTINUE = 7;

        private const int MENU_NEWGAME = 8;

        private const int MENU_DELETE = 9;

        private const int MENU_SOUBI = 10;

        private const int MENU_BUILD = 11;

        private const int MENU_INFO = 12;

        private const int MENU_SONOTA = 13;

        private const int MENU_SHOP_BUKI = 14;

        private const int MENU_SHOP_BOUGU = 15;

        private const int MENU_SHOP_ITEM = 16;

        private const int MENU_ITEM = 17;

        private const int MENU_SHORTCUT = 18;

        private const int MENU_FRIEND = 19;

        private const int MENU_MONSTER = 20;

        private const int MENU_SHOP_GOUSEI = 21;

        private const int MENU_SHOP_TICKET = 22;

        private const int MENU_SHOP_GATYA = 23;

        private const int MENU_BUILD_LIST = 24;

        private const int MENU_TOWN_INFO = 25;

        private const int MENU_TOWN_LIST = 26;

        private const int MENU_SOUBI_KYOUKA = 27;

        private const int MENU_SKILL_KAIZOU = 28;

        private const int MENU_URANAI = 29;

        private const int MENU_FUKUSOU_HENKOU = 30;

        private const int MENU_KAMI_HENKOU = 31;

        private const int MENU_BOUSHI_HENKOU = 32;

        private const int MENU_SHOP_BUILDING = 33;

        private const int MENU_SHIPPO_HENKOU = 34;

        private const int MENU_KAO_HENKOU = 35;

        private const int MENU_FRIEND_SENTAKU = 36;

        private const int MENU_SKILL_OBOERU = 37;

        private const int MENU_FRIEND_SAGASU = 38;

        private const int MENU_FRIEND_ID_KENSAKU = 39;

        private const int MENU_FRIEND_ZISSEKI = 40;

        private const int MENU_SOUBI_KYOUKA0 = 41;

        private const int MENU_SOUBI_KYOUKA1 = 42;

        private const int MENU_ZISSEKI = 43;

        private const int MENU_MACHI = 44;

        private const int MENU_MACHI_OKOSHI = 45;

        private const int MENU_RITAIYA = 46;

        private const int MENU_JOB_HENKOU = 47;

        private const int MENU_ZITEN = 48;

        private const int MENU_MONSTER_ZITEN = 49;

        private const int MENU_SOUBI_ZITEN = 50;

        private const int MENU_SHOP = 51;

        private const int MENU_SHOP_SPECHIAL = 52;

        private const int MENU_SHOP_HIROBA = 53;

        private const int MENU_SHOP_BUILD = 54;

        private const int MENU_SHOP_GUILD = 55;

        private const int MENU_SHOP_SKILL = 56;

        private const int MENU_IRAI = 57;

        private const int MENU_SHOP_HUKU = 58;

        private const int MENU_ZOKUSEI_HENKOU = 59;

        private const int MENU_ZOKUSEI0 = 60;

        private const int MENU_ZOKUSEI1 = 61;

        private const int MENU_ZOKUSEI2 = 62;

        private const int MENU_ZOKUSEI3 = 63;

        private const int MENU_ZOKUSEI4 = 64;

        private const int MENU_ZOKUSEI5 = 65;

        private static readonly string[] MENU_STR;

        public static readonly string BUTTONSTR_HAI_IIE;

        public static readonly string BUTTONSTR_TICKET;

        private int scrollMaximum_;

        public int scrollValue_;

        public bool untilActiveHide_;

        /// <summary>
        /// Index of the current choice. The TYPE constructors and InitDialog reset it to 0, and the
        /// three-argument MakeDialog overwrites it after that reset.
        /// </summary>
        public int select_;

        private int select2_;

        private int x_;

        private int y_;

        private int loopCounter_;

        protected int frame_;

        private int frame2_;

        private int frame3_;

        private int frame4_;

        private int frame5_;

        private TextLayout textLay_;

        /// <summary>
        /// Filled by InitDialog with one label for each tab-delimited field of the button string.
        /// </summary>
        private string[] selectButtons_;

        public int value0_;

        public int value1_;

        public int value2_;

        public int value3_;

        public int value4_;

        public int value5_;

        public int value6_;

        public long lvalue_;

        public int count_; /* COUNT */

        public MyFormEditor.SoftLabel.SOFT menuCommand_; /* MENU_COMMAND */

        public int mode_; /* MODE */

        public string text_; /* TEXT */

        public string text2_; /* TEXT_2 */

        public string text3_; /* TEXT_3 */

        /// <summary>
        /// Text pages for talk forms: every field of a talk entry after the first two.
        /// </summary>
        public string[] textAry_; /* TEXT_ARY */

        /// <summary>
        /// Position in textAry_ of the page being shown. Each talk factory path starts it at 0.
        /// </summary>
        protected int textIdx_; /* TEXT_IDX */

        private int pagesNum_; /* PAGES_NUM */

        public int page_; /* PAGE */

        public int step_; /* STEP */

        /// <summary>
        /// Character id for a generic TALK form: the id from the talk entry, or the charaId
        /// argument when it is not -1.
        /// </summary>
        public int humanCharaIndex_; /* HUMAN_CHARA_INDEX */

        private SubForm dialog_; /* DIALOG_FORM */

        private BillingForm bform_; /* BILLING_FORM */

        private bool skip_; /* SKIP */

        /// <summary>
        /// Holds the arg given to MakeTalkForm. Only the generic TALK path stores it; the subclass
        /// paths leave it unset.
        /// </summary>
        protected string talkArg_; /* TALK_ARG */

        /// <summary>
        /// Parsed from the second tab field (index 1) of a talk entry.
        /// </summary>
        protected int nextIndex_; /* NEXT_INDEX */

        public int humanIndex_; /* HUMAN_INDEX */

        /// <summary>
        /// All eight of these slots start at -1 rather than the int default of 0, so a stored 0 can
        /// be told apart from the initial state.
        /// </summary>
        public int head_ = -1;
        public int hair_ = -1;
        public int body_ = -1;
        public int foot_ = -1;
        public int accessory1_ = -1;
        public int accessory2_ = -1;
        public int mouth_ = -1;
        public int eye_ = -1;

        public int dialogId_ = -1;

        /// <summary>
        /// Starts at -1, so a stored result of 0 or more can be told apart from the initial value.
        /// </summary>
        public int result_ = -1;

        public Human human_; /* HUMAN */

        public MapChip mapchip_; /* MAPCHIP */

        public ItemData item_; /* ITEM */

        public Character chara_; /* CHARA */

        public ChipModel chipModel_; /* CHIP_MODEL */

        public Map map_; /* MAP */

        public long[] llist1_;

        public int[] list1_; /* LIST_1 */

        public int[] list2_; /* LIST_2 */

        public int[] list3_; /* LIST_3 */

        public int[] list4_; /* LIST_4 */

        public int[] list5_; /* LIST_5 */

        public float[] flist1_; /* FLIST_1 */

        public float[] flist2_; /* FLIST_2 */

        public int[][] qlist1_; /* QLIST1 */

        public int[][] qlist2_; /* QLIST2 */

        public int[][] qlist3_; /* QLIST3 */

        public Vector ary1_; /* ARY_1 */

        public Vector ary2_; /* ARY_2 */

        public Vector ary3_; /* ARY_3 */

        public Vector ary4_; /* ARY_4 */

        public Vector ary5_; /* ARY_5 */

        public int clothType_; /* CLOTH_TYPE */

        public int accel_; /* ACCEL */

        public bool anim_; /* ANIM */

        public int animFrame_; /* ANIM_FRAME */

        public int animFrame2_; /* ANIM_FRAME_2 */

        public int animFrameEnd_; /* ANIM_FRAME_END */

        public int animState_; /* ANIM_STATE */

        public bool popOK_; /* POP_OK */

        public Human human1_; /* HUMAN_1 */

        public Human human2_; /* HUMAN_2 */

        private const int MENUHEIGHT_L = 26;

        private const int MENUHEIGHT_M = 24;

        internal FriendForm friendForm_;

        internal SubFormSetumeiSub setumeiForm_;

        /// <summary>
        /// Starts at 26, the value of MENUHEIGHT_L. MENUHEIGHT_M is the other height constant, at
        /// 24.
        /// </summary>
        private int menuHeight_ = 26;

        private JThread th_;

        /// <summary>
        /// These are the states used by threadState_. An int field defaults to 0, so threadState_
        /// starts at THSTATE_NONE.
        /// </summary>
        private const int THSTATE_NONE = 0;

        private const int THSTATE_RUN = 1;

        private const int THSTATE_SUCCESS = 2;

        private const int THSTATE_FAILURE = 3;

        private int threadState_;

        private const int SHOW_UPKEEP_H = 6;

        private const int SHOW_ITEM_H = 6;

        private const int SHOW_FACILITY_H = 6;

        private const int SHOW_RESIDENT_H = 6;

        private const int SHOW_CLEARPOINT_H = 4;

        private const int SHOW_MISSION_H = 3;

        private const int SHOW_SOZAI_H = 3;

        public DelayEvent delayEvent_;

        /// <summary>
        /// The event ids are not contiguous: no constant takes 1, the others use 0 and 2 through
        /// 16, and EVENT_END is 30.
        /// </summary>
        public const int EVENT_HAPPY = 0;

        public const int EVENT_UNHAPPY = 2;

        public const int EVENT_SETUMEI = 3;

        public const int EVENT_SOUBI_KAIHATSU = 4;

        public const int EVENT_MACHIOKOSHI = 5;

        public const int EVENT_BG = 6;

        public const int EVENT_GOUSEI = 7;

        public const int EVENT_LOGIN_BONUS = 8;

        public const int EVENT_MAP = 9;

        public const int EVENT_URANAI = 10;

        public const int EVENT_GATYA = 11;

        public const int EVENT_SAOUBIKYOUKA = 12;

        public const int EVENT_LEVELUP = 13;

        public const int EVENT_ASOBIKATA = 14;

        public const int EVENT_RANKUP = 15;

        public const int EVENT_MATCHING = 16;

        public const int EVENT_END = 30;

        private int[] eventIds_;

        private int[] eventAnim_;

        private string[] eventTexts_;

        private int jingle_;

        /// <summary>
        /// Slot numbers repeat across the RESEVENT_ groups (0 and 1 each appear many times), so a
        /// value only has meaning inside its own group and cannot serve as a unique key.
        /// </summary>
        private const int RESEVENT_SEB_BG00 = 0;

        private const int RESEVENT_SEB_BG06 = 0;

        private const int RESEVENT_SEB_CHARA = 1;

        private const int RESEVENT_SEB_BG = 0;

        private const int RESEVENT_SEB_MACHIOKOSHI_BG = 0;

        private const int RESEVENT_SEB_URANAI_CHARA = 1;

        private const int RESEVENT_SEB_URANAI_WAKU = 2;

        private const int RESEVENT_SEB_GATYA_BUTTON = 1;

        private const int RESEVENT_SEB_GATYA_CHARA = 3;

        private const int RESEVENT_SEB_GATYA_HIKARI = 4;

        private const int RESEVENT_SEB_GATYA_TAKARABAKO = 5;

        private const int RESEVENT_SEB_SOUBIKYOUKA_BG = 0;

        private const int RESEVENT_SEB_SOUBIKYOUKA_CHARA0_STAND = 1;

        private const int RESEVENT_SEB_SOUBIKYOUKA_CHARA1_STAND = 2;

        private const int RESEVENT_SEB_SOUBIKYOUKA_CHARA0_TATAKU = 3;

        private const int RESEVENT_SEB_SOUBIKYOUKA_CHARA1_TATAKU = 4;

        private const int RESEVENT_SEB_SOUBIKYOUKA_CHARA0_YOROKOBU = 5;

        private const int RESEVENT_SEB_SOUBIKYOUKA_CHARA1_YOROKOBU = 6;

        private const int RESEVENT_SEB_LEVELUP_BG13 = 0;

        private const int RESEVENT_SEB_LEVELUP_LIGHT0 = 1;

        private const int RESEVENT_SEB_LEVELUP_LIGHT1 = 2;

        private const int RESEVENT_SEB_LEVELUP_WINDOW = 3;

        private const int RESEVENT_SEB_GOUSEI_BG07 = 0;

        private const int RESEVENT_SEB_GOUSEI_LIGHT0 = 1;

        private const int RESEVENT_SEB_GOUSEI_LIGHT1 = 2;

        private const int RESEVENT_SEB_RANKUP_WINDOW = 0;

        private const int RESEVENT_SEB_MAP = 0;

        private const int RESEVENT_SEB_LOGIN_BACK = 0;

        private const int RESEVENT_SEB_LOGIN_HANKO = 1;

        private const int RESEVENT_SEB_LOGIN_HUKIDASHI = 2;

        private const int RESEVENT_SEB_LOGIN_RIBON = 3;

        private const int RESEVENT_SEB_LOGIN_SHEET = 4;

        private const int RESEVENT_SEB_LOGIN_TAKARABAKO = 5;

        private const int RESEVENT_SEB_LOGIN_WAKU = 6;

        private const int RESEVENT_SEB_LOGIN_HANKO_OSU = 7;

        /// <summary>
        /// One ResourceManager per slot. The RESEVENT_ numbers above are small indices, not ids.
        /// </summary>
        private ResourceManager[] resEvents_;

        private int saveState_;

        private const int NEWS_LINES = 6;

        private int buildCategory_;

        private int[][][] buildList_;

        public const int DLGID_TICKET = 200;

        public int arg1_;

        public int arg2_;

        public int wait_;

        private bool inputMode_;

        private int inputFig_;

        public const int BUILDUPMODE_SELECT = 0;

        public const int BUILDUPMODE_POWERUP = 1;

        public int buildupMode_;

        public int buildupValue_;

        private const int NEW_BUILDING_END_FRAME = 80;

        internal static readonly int CONFIG_QUALITY;

        internal static readonly int CONFIG_BGM;

        internal static readonly int CONFIG_SE;

        internal static readonly int CONFIG_SPEED;

        internal static readonly int CONFIG_ORIENTATION;

        internal static readonly string[] CONFIG_NAMES;

        internal static readonly string[][] CONFIG_VALUE_NAMES;

        internal static readonly int[] CONFIG_VALUES;

        internal static readonly bool[] CONFIG_VALUE_REVERSE;

        internal static readonly int[] CONFIG_VALUE_MAX;

        public long touchInvalidTime_;

        public object notes_;

        /// <summary>
        /// Each layout group pairs a size (W, H) with a STEP. For BUILD, STEP_X exceeds W by 8 and
        /// STEP_Y exceeds H by 4, so changing one size without its step changes the gap or makes
        /// cells overlap.
        /// </summary>
        private const int BUILD_W = 95;

        private const int BUILD_H = 66;

        private const int BUILD_STEP_X = 103;

        private const int BUILD_STEP_Y = 70;

        private const int BUILD_TOP = 35;

        private const int BUILD_GROUP_BUILDING_LIST_W = 218;

        private const int BUILD_GROUP_BUILDING_LIST_H = 24;

        private const int BUILD_GROUP_BUILDING_LIST_STEP_X = 218;

        private const int BUILD_GROUP_BUILDING_LIST_STEP_Y = 24;

        private const int BUILD_GROUP_BUILDING_LIST_TOP = 61;

        private const int SOUBI_LIST3_TOP = 60;

        private const int SOUBI_LIST3_W = 150;

        private const int SOUBI_LIST3_H = 50;

        private const int SOUBI_LIST3_STEP_X = 152;

        private const int SOUBI_LIST3_STEP_Y = 52;

        /// <summary>
        /// Unlike the other NUM_X values, this is a mutable static rather than a const, so it is
        /// shared by all instances and can change at run time.
        /// </summary>
        private static int SOUBI_LIST3_NUM_X;

        private const int ITEM_LIST2_W = 218;

        private const int ITEM_LIST2_H = 30;

        private const int ITEM_LIST2_STEP_X = 218;

        private const int ITEM_LIST2_STEP_Y = 30;

        private const int ITEM_LIST2_TOP = 37;

        private const int SOUBI_LIST_W = 188;

        private const int SOUBI_LIST_H = 36;

        private const int SOUBI_LIST_STEP_X = 188;

        private const int SOUBI_LIST_STEP_Y = 36;

        private const int SOUBI_LIST_TOP = 37;

        /// <summary>
        /// Here the size is 38 and the step 40, a 2-pixel difference. The SOUBIHENKOU, SHORTCUT and
        /// SOUBI_KYOUKA groups use the same 38/40 pair.
        /// </summary>
        private const int ITEM_LIST_W = 38;

        private const int ITEM_LIST_H = 38;

        private const int ITEM_LIST_STEP_X = 40;

        private const int ITEM_LIST_STEP_Y = 40;

        private const int ITEM_LIST_NUM_X = 5;

        private const int RESIDENT_LIST_W = 218;

        private const int RESIDENT_LIST_H = 24;

        private const int RESIDENT_LIST_STEP_X = 218;

        private const int RESIDENT_LIST_STEP_Y = 24;

        private const int RESIDENT_LIST_TOP = 61;

        private const int BOUSHI_LIST_W = 38;

        private const int BOUSHI_LIST_H = 38;

        private const int BOUSHI_LIST_STEP_X = 40;

        private const int BOUSHI_LIST_STEP_Y = 40;

        private const int BOUSHI_LIST_NUM_X = 5;

        private const int QUEST_LIST_W = 180;

        private const int QUEST_LIST_H = 27;

        private const int QUEST_LIST_STEP_X = 180;

        private const int QUEST_LIST_STEP_Y = 31;

        private const int QUEST_INFO_LIST_W = 120;

        private const int QUEST_INFO_LIST_H = 17;

        private const int QUEST_INFO_LIST_STEP_X = 120;

        private const int QUEST_INFO_LIST_STEP_Y = 17;

        private const int SOUBIHENKOU_LIST_W = 38;

        private const int SOUBIHENKOU_LIST_H = 38;

        private const int SOUBIHENKOU_LIST_STEP_X = 40;

        private const int SOUBIHENKOU_LIST_STEP_Y = 40;

        private const int SOUBIHENKOU_LIST_NUM_X = 3;

        private const int SOUBIHENKOU_PET_LIST_W = 38;

        private const int SOUBIHENKOU_PET_LIST_H = 38;

        private const int SOUBIHENKOU_PET_LIST_STEP_X = 40;

        private const int SOUBIHENKOU_PET_LIST_STEP_Y = 40;

        private const int SOUBIHENKOU_PET_LIST_NUM_X = 3;

        private const int SHOP_BUKI_LIST_W = 102;

        private const int SHOP_BUKI_LIST_H = 38;

        private const int SHOP_BUKI_LIST_STEP_X = 104;

        private const int SHOP_BUKI_LIST_STEP_Y = 40;

        private const int SHOP_BUKI_LIST_TOP = 35;

        private const int SHOP_BUKI_LIST_NUM_X = 2;

        private const int SHOP_ITEM_LIST_W = 206;

        private const int SHOP_ITEM_LIST_H = 38;

        private const int SHOP_ITEM_LIST_STEP_X = 206;

        private const int SHOP_ITEM_LIST_STEP_Y = 40;

        private const int SHOP_ITEM_LIST_TOP = 35;

        private const int SHOP_ITEM_LIST_NUM_X = 1;

        private const int JOB_LIST_W = 124;

        private const int JOB_LIST_H = 35;

        private const int JOB_LIST_STEP_X = 124;

        private const int JOB_LIST_STEP_Y = 37;

        private const int JOB_LIST_NUM_X = 1;

        private const int SKILL_JOB_LIST_W = 200;

        private const int SKILL_JOB_LIST_H = 35;

        private const int SKILL_JOB_LIST_STEP_X = 200;

        private const int SKILL_JOB_LIST_STEP_Y = 37;

        private const int SKILL_JOB_LIST_TOP = 35;

        private const int SKILL_JOB_LIST_NUM_X = 1;

        private const int SKILL_LIST_W = 216;

        private const int SKILL_LIST_H = 24;

        private const int SKILL_LIST_STEP_X = 216;

        private const int SKILL_LIST_STEP_Y = 24;

        private const int SKILL_LIST_NUM_X = 1;

        private const int LOBBY_LIST_W = 47;

        private const int LOBBY_LIST_H = 47;

        private const int LOBBY_LIST_STEP_X = 49;

        private const int LOBBY_LIST_STEP_Y = 49;

        private const int LOBBY_LIST_NUM_X = 4;

        private const int PET_GOUSEI_LIST_W = 180;

        private const int PET_GOUSEI_LIST_H = 26;

        private const int PET_GOUSEI_LIST_STEP_X = 180;

        private const int PET_GOUSEI_LIST_STEP_Y = 28;

        private const int PET_GOUSEI_LIST_NUM_X = 1;

        private const int FRIEND_LIST_W = 199;

        private const int FRIEND_LIST_H = 41;

        private const int FRIEND_LIST_STEP_X = 199;

        private const int FRIEND_LIST_STEP_Y = 42;

        private const int FRIEND_LIST_NUM_X = 1;

        private const int FRIEND_SENTAKU_LIST_W = 199;

        private const int FRIEND_SENTAKU_LIST_H = 41;

        private const int FRIEND_SENTAKU_LIST_STEP_X = 199;

        private const int FRIEND_SENTAKU_LIST_STEP_Y = 42;

        private const int FRIEND_SENTAKU_LIST_NUM_X = 1;

        private const int FRIEND_RIREKI_LIST_W = 199;

        private const int FRIEND_RIREKI_LIST_H = 31;

        private const int FRIEND_RIREKI_LIST_STEP_X = 199;

        private const int FRIEND_RIREKI_LIST_STEP_Y = 32;

        private const int FRIEND_RIREKI_LIST_NUM_X = 1;

        private const int BUILD_GROUP_LIST_W = 191;

        private const int BUILD_GROUP_LIST_H = 19;

        private const int BUILD_GROUP_LIST_STEP_X = 191;

        private const int BUILD_GROUP_LIST_STEP_Y = 18;

        private const int BUILD_GROUP_LIST_NUM_X = 1;

        private const int MACHI_TOKUTYOU_LIST_W = 36;

        private const int MACHI_TOKUTYOU_LIST_H = 36;

        private const int MACHI_TOKUTYOU_LIST_STEP_X = 37;

        private const int MACHI_TOKUTYOU_LIST_STEP_Y = 37;

        private const int MACHI_TOKUTYOU_LIST_NUM_X = 5;

        private const int MACHI_OKOSHI_LIST_W = 200;

        private const int MACHI_OKOSHI_LIST_H = 37;

        private const int MACHI_OKOSHI_LIST_STEP_X = 200;

        private const int MACHI_OKOSHI_LIST_STEP_Y = 39;

        private const int TOWN_LIST_W = 208;

        private const int TOWN_LIST_H = 40;

        private const int TOWN_LIST_STEP_X = 208;

        private const int TOWN_LIST_STEP_Y = 45;

        private const int TOWN_LIST_NUM_X = 1;

        private const int SHORTCUT_LIST_W = 38;

        private const int SHORTCUT_LIST_H = 38;

        private const int SHORTCUT_LIST_STEP_X = 40;

        private const int SHORTCUT_LIST_STEP_Y = 40;

        private const int SHORTCUT_LIST_NUM_X = 5;

        private const int SOUBI_KYOUKA_LIST_W = 38;

        private const int SOUBI_KYOUKA_LIST_H = 38;

        private const int SOUBI_KYOUKA_LIST_STEP_X = 40;

        private const int SOUBI_KYOUKA_LIST_STEP_Y = 40;

        private const int SOUBI_KYOUKA_LIST_NUM_X = 5;

        private const int SKILL_KAIZOU_LIST_W = 38;

        private const int SKILL_KAIZOU_LIST_H = 38;

        /// <summary>
        /// The step is 42 against a size of 38, so this grid spaces its cells 2 pixels wider than
        /// the other 38-pixel grids.
        /// </summary>
        private const int SKILL_KAIZOU_LIST_STEP_X = 42;

        private const int SKILL_KAIZOU_LIST_STEP_Y = 42;

        private const int SKILL_KAIZOU_LIST_NUM_X = 5;

        private const int TICKET_SHOP_LIST_W = 198;

        private const int TICKET_SHOP_LIST_H = 17;

        /// <summary>
        /// This group has a SPAN_Y in place of a STEP. It equals the height of 17, so rows are
        /// packed with no gap.
        /// </summary>
        private const int TICKET_SHOP_LIST_SPAN_Y = 17;

        /// <summary>
        /// These are instance fields despite the constant-style names, so each form carries its own
        /// copies, starting at 1 and 9.
        /// </summary>
        private int TICKET_SHOP_LIST_X_NUM = 1;

        private int TICKET_SHOP_LIST_Y_NUM = 9;

        private const int SOUKO_LIST_W = 205;

        private const int SOUKO_LIST_H = 19;

        private const int SOUKO_LIST_STEP_X = 205;

        private const int SOUKO_LIST_STEP_Y = 19;

        private const int SOUKO_LIST_NUM_X = 1;

        private const int STAGE_RESULT_LIST_W = 198;

        private const int STAGE_RESULT_LIST_H = 16;

        private const int STAGE_RESULT_LIST_STEP_X = 198;

        private const int STAGE_RESULT_LIST_STEP_Y = 16;

        private const int STAGE_RESULT_LIST_NUM_X = 1;

        private const int ZISSEKI_LIST_W = 199;

        private const int ZISSEKI_LIST_H = 40;

        private const int ZISSEKI_LIST_STEP_X = 201;

        private const int ZISSEKI_LIST_STEP_Y = 42;

        private const int ZISSEKI_LIST_NUM_X = 1;

        private const int IRAI_LIST_W = 216;

        private const int IRAI_LIST_H = 20;

        private const int IRAI_LIST_STEP_X = 216;

        private const int IRAI_LIST_STEP_Y = 20;

        private const int IRAI_LIST_NUM_X = 1;

        private const int IRAI_DETAIL_LIST_W = 38;

        private const int IRAI_DETAIL_LIST_H = 38;

        private const int IRAI_DETAIL_LIST_STEP_X = 40;

        private const int IRAI_DETAIL_LIST_STEP_Y = 40;

        private const int IRAI_DETAIL_LIST_NUM_X = 5;

        private const int FRIEND_BONUS_LIST_W = 200;

        private const int FRIEND_BONUS_LIST_H = 55;

        private const int FRIEND_BONUS_LIST_STEP_X = 200;

        private const int FRIEND_BONUS_LIST_STEP_Y = 56;

        private const int FRIEND_BONUS_LIST_NUM_X = 1;

        private const int SHOP_HUKU_LIST_W = 218;

        private const int SHOP_HUKU_LIST_H = 38;

        private const int SHOP_HUKU_LIST_STEP_X = 218;

        private const int SHOP_HUKU_LIST_STEP_Y = 40;

        private const int SHOP_HUKU_LIST_NUM_X = 1;

        internal int listBoxWidth_;

        internal int listBoxHeight_;

        /// <summary>
        /// Both start at -1, outside any real view size, until a size is computed.
        /// </summary>
        internal int listViewH_ = -1;

        internal int listViewW_ = -1;

        internal int space_;

        /// <summary>
        /// Start at int.MaxValue, far outside any screen coordinate, until a touch position is
        /// stored.
        /// </summary>
        private int lastTouchX_ = int.MaxValue;

        private int lastTouchY_ = int.MaxValue;

        /// <summary>
        /// Allocated when the instance is created, not on first touch.
        /// </summary>
        internal Vector3D touchCameraSpeed_ = new Vector3D();

        internal Vector3D touchCameraDecimal_ = new Vector3D();

        internal FastVector touchCameraPoint_ = new FastVector();

        private SubForm submenuParent_;

        private int submenuIndex_;

        private int slideOffsetX_;

        private int slideSpeedX_;

        private bool isSliding_;

        private int slideDirection_;

        private bool autoSliding_;

        private float dragY_;

        private int overTouchScroll_;

        internal int scrollBarAlpha_;

        internal int scrollBarFrame_;

        private float touchScrollSpeed_;

        private float touchScrollDecimal_;

        private float touchDragDistance_;

        private bool listTouchComponentEnable_;

        internal int touchScroll_;

        internal int numElements_;

        internal int numMaxElements_;

        internal int numMaxViewW_;

        internal int numMaxViewH_;

        internal int numMaxPages_;

        private long lastTouchTime_;

        internal bool touchDragCamera_;

        /// <summary>
        /// Start at -1, which matches no real view size, so the first size that is compared against
        /// them differs.
        /// </summary>
        private int _oldViewW = -1;

        private int _oldViewH = -1;

        /// <summary>
        /// Static, so the index and the rectangle table are shared across all SubForm instances,
        /// not kept per form.
        /// </summary>
        private static int _srectIndex;

        private static int[][] _srect;

        /// <summary>
        /// Static result buffer shared by every instance.
        /// </summary>
        private static object[] getNotes_result;

        /// <summary>
        /// Leaves type_ at its enum default for a factory to set afterwards. select_ keeps the int
        /// default of 0.
        /// </summary>
        public SubForm()
            : base(4) /* super */ {
            this.untilActiveHide_ = true;
        }

        /// <summary>
        /// Sets select_ to 0 explicitly. Like every constructor here, it sets untilActiveHide_ to
        /// true.
        /// </summary>
        public SubForm(SubForm.TYPE type)
            : base(4) /* super */ {
            this.type_ = type;
            this.select_ = 0;
            this.untilActiveHide_ = true;
        }

        /// <summary>
        /// Like the TYPE-only constructor, but also stores the x_ and y_ position. InitDialog later
        /// resets both to 0.
        /// </summary>
        public SubForm(SubForm.TYPE type, int x, int y)
            : base(4) /* super */ {
            this.type_ = type;
            this.x_ = x;
            this.y_ = y;
            this.select_ = 0;
            this.untilActiveHide_ = true;
        }

        /// <summary>
        /// Appends the enum name of type_, so a dialog prints as SubForm:DIALOG.
        /// </summary>
        public override string ToString() {
            return "SubForm:" + this.type_;
        }

        /// <summary>
        /// Resets position and selection, stores the message, and splits buttons on tabs. For
        /// example, "A&lt;tab&gt;B" gives selectButtons_ {"A","B"}. Because select_ is set to 0
        /// here, a caller that wants another default must set it after this call.
        /// </summary>
        public void InitDialog(string text, string buttons) {
            this.x_ = 0;
            this.y_ = 0;
            this.select_ = 0;
            this.text_ = text;
            // An empty button string is replaced by a single label from LT, so an empty input
            // still yields one button.
            if (StringEx.Length(buttons) == 0) {
                buttons = LT("閉じる");
            }
            this.selectButtons_ = StringUtil.Split(buttons, "\t");
        }

        /// <summary>
        /// Every dialog factory goes through this method. type_ is set to DIALOG before InitDialog
        /// runs, and callers may retype the form afterwards.
        /// </summary>
        public static SubForm MakeDialog(string text, string buttons) {
            SubForm subForm = new SubForm();
            subForm.type_ = TYPE.DIALOG;
            subForm.InitDialog(text, buttons);
            return subForm;
        }

        /// <summary>
        /// Passing string.Empty makes InitDialog fall back to its single default label.
        /// </summary>
        public static SubForm MakeDialog(string text) {
            SubForm subForm = MakeDialog(text, string.Empty);
            return subForm;
        }

        /// <summary>
        /// select_ is assigned after MakeDialog returns, because its InitDialog call sets it to 0.
        /// For example, defaultSelect 1 with two labels selects the second label.
        /// </summary>
        public static SubForm MakeDialog(string text, string buttons, int defaultSelect) {
            SubForm subForm = MakeDialog(text, buttons);
            subForm.select_ = defaultSelect;
            return subForm;
        }

        /// <summary>
        /// Builds a normal dialog with a two-label button string, then changes type_ to NO_MYMENU.
        /// All other fields match those a DIALOG would get.
        /// </summary>
        public static SubForm MakeNoMymenu(string text) {
            SubForm subForm = MakeDialog(text, LT("はい\tいいえ"));
            subForm.type_ = TYPE.NO_MYMENU;
            return subForm;
        }

        /// <summary>
        /// The object initializer sets wait_ right after the TYPE constructor runs, so the form is
        /// returned with its wait already stored.
        /// </summary>
        public static SubForm MakeWait(int wait) {
            return new SubForm(TYPE.WAIT) {
                wait_ = wait
            };
        }

        /// <summary>
        /// A talk entry is tab-separated: field 0 is a character id, field 1 the next index, and
        /// the remaining fields are text pages. For example,
        /// "3&lt;tab&gt;5&lt;tab&gt;A&lt;tab&gt;B" gives id 3, nextIndex_ 5 and textAry_ {"A","B"}.
        /// Every path that builds a form here reads textAry_[0], so entries need at least three
        /// fields.
        /// </summary>
        public static SubForm MakeTalkForm(int msgId, string arg, int charaId = -1) {
            AppData instance = AppData.GetInstance();
            string text = AppData.talks_[msgId];
            if (arg != null) {
                // Runs on the whole entry before the first split, and only when arg is not null.
                text = StringUtil.Replace(text, arg);
            }
            string[] array = StringUtil.Split(text, "\t");
            int num = JInteger.ParseInt(array[0]);
            // The override comes before the -1 test below. Passing an explicit id therefore skips
            // the entry's own id, including an entry id of -1.
            if (charaId != -1) {
                num = charaId;
            }
            // Checked before placeholder substitution, so MakeTalkHuman gets the original msgId
            // and arg along with the id_ of GetMyHuman().
            if (num == -1) {
                return MakeTalkHuman(msgId, AppData.GetInstance().GetMyHuman().id_, arg);
            }
            // Placeholders are filled only when save data exists; otherwise they stay in the text
            // as written. <charaname> reads characters_[num], so num must be a valid index there,
            // and <hisyoname> always reads entry 0.
            if (instance.save_ != null) {
                text = StringUtil.Replace(text, "<name>", (string)instance.save_.strs[0]);
                text = StringUtil.Replace(text, "<myname>", MyFriend.GetInstance().GetFriendName());
                text = StringUtil.Replace(text, "<charaname>", instance.characters_[num].name_);
                text = StringUtil.Replace(text, "<hisyoname>", instance.characters_[0].name_);
                // Re-split because the replacements changed the text; without this step array
                // would still hold the unreplaced fields.
                array = StringUtil.Split(text, "\t");
            }
            // Ids 1, 2 and 3 each get their own subclass, filled the same way: select_ 0,
            // nextIndex_ from field 1, pages copied from field 2 onward, and the first page passed
            // to the subclass's SetText.
            if (num == 1) {
                SubFormKaiwaNikonikoSub subFormKaiwaNikonikoSub = new SubFormKaiwaNikonikoSub();
                subFormKaiwaNikonikoSub.select_ = 0;
                subFormKaiwaNikonikoSub.nextIndex_ = JInteger.ParseInt(array[1]);
                subFormKaiwaNikonikoSub.textAry_ = new string[array.Length - 2];
                JSystem.Arraycopy(array, 2, subFormKaiwaNikonikoSub.textAry_, 0, array.Length - 2);
                subFormKaiwaNikonikoSub.textIdx_ = 0;
                subFormKaiwaNikonikoSub.SetText(subFormKaiwaNikonikoSub.textAry_[subFormKaiwaNikonikoSub.textIdx_]);
                return subFormKaiwaNikonikoSub;
            }
            // Same filling steps as the id 1 branch, using the id 2 subclass.
            if (num == 2) {
                SubFormKaiwaAseruSub subFormKaiwaAseruSub = new SubFormKaiwaAseruSub();
                subFormKaiwaAseruSub.select_ = 0;
                subFormKaiwaAseruSub.nextIndex_ = JInteger.ParseInt(array[1]);
                subFormKaiwaAseruSub.textAry_ = new string[array.Length - 2];
                JSystem.Arraycopy(array, 2, subFormKaiwaAseruSub.textAry_, 0, array.Length - 2);
                subFormKaiwaAseruSub.textIdx_ = 0;
                subFormKaiwaAseruSub.SetText(subFormKaiwaAseruSub.textAry_[subFormKaiwaAseruSub.textIdx_]);
                return subFormKaiwaAseruSub;
            }
            // Same filling steps again, using the id 3 subclass. This is the last dedicated id
            // before the generic path.
            if (num == 3) {
                SubFormKaiwaHutsuuSub subFormKaiwaHutsuuSub = new SubFormKaiwaHutsuuSub();
                subFormKaiwaHutsuuSub.select_ = 0;
                subFormKaiwaHutsuuSub.nextIndex_ = JInteger.ParseInt(array[1]);
                subFormKaiwaHutsuuSub.textAry_ = new string[array.Length - 2];
                JSystem.Arraycopy(array, 2, subFormKaiwaHutsuuSub.textAry_, 0, array.Length - 2);
                subFormKaiwaHutsuuSub.textIdx_ = 0;
                subFormKaiwaHutsuuSub.SetText(subFormKaiwaHutsuuSub.textAry_[subFormKaiwaHutsuuSub.textIdx_]);
                return subFormKaiwaHutsuuSub;
            }
            // Any other id, including 0 and values above 3, builds a plain TALK form. This form
            // keeps arg in talkArg_ and the id in humanCharaIndex_.
            SubForm subForm = new SubForm();
            subForm.talkArg_ = arg;
            subForm.type_ = TYPE.TALK;
            subForm.x_ = 0;
            subForm.y_ = 0;
            subForm.select_ = 0;
            subForm.humanCharaIndex_ = num;
            subForm.nextIndex_ = JInteger.ParseInt(array[1]);
            subForm.textAry_ = new string[array.Length - 2];
            // Copies array.Length - 2 pages starting at field 2. With exactly two fields the copy
            // is empty, and reading textAry_[0] below throws an index error.
            JSystem.Arraycopy(array, 2, subForm.textAry_, 0, array.Length - 2);
            subForm.textIdx_ = 0;
            // The text area size comes from elements 4 and 5 of sprite (0, 1) in interface
            // resource 40, which become the two SetSize arguments. Changing that sprite changes
            // the text box.
            int[] sprite = (instance.resInterface_.seb[40]).GetSprite(0, 1);
            // Only the generic TALK path builds its own TextLayout here. The subclass branches
            // above hand their first page to SetText instead.
            subForm.textLay_ = new TextLayout();
            subForm.textLay_.SetSize((float)sprite[4], (float)sprite[5]);
            subForm.textLay_.SetSpeed(3000);
            subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
            subForm.textLay_.SetLineSpace(4);
            subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
            // SetTextCheckSize(-1) is called only when Config.DEBUG is set; otherwise the layout
            // keeps its default check size.
            if (bririlin.common.cfg.Config.DEBUG) {
                subForm.textLay_.SetTextCheckSize(-1);
            }
            return subForm;
        }
    }
}
