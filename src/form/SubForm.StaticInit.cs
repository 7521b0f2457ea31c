/*
 * Sets up, once for the whole SubForm class, the static data that its forms read: the view
 * rectangle, a table of per-screen settings keyed by TYPE, the menu caption array, two paired
 * button captions, and the index numbers and parallel arrays for the settings screen. All of it
 * lives in static fields, so every SubForm instance sees the same values. The per-TYPE table is
 * filled in a local Dictionary and is handed to configData_ in a single assignment after its last
 * entry. The CONFIG_ index numbers and the CONFIG_ arrays must agree on position, because one
 * index picks the same slot in each array.
 */
using System.Collections.Generic;

using java.lang;

using java.io;
using java.util;
using game;
using form;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// As a static constructor, this body runs at most once, before the first instance of
        /// SubForm is created or its static members are first used. If any statement throws, such
        /// as a duplicate Dictionary.Add below, the runtime raises TypeInitializationException, and
        /// every later use of SubForm fails the same way.
        /// </summary>
        static SubForm()
        {
            // VIEW_X and VIEW_Y are set before VIEW_H because the VIEW_H expression reads VIEW_Y.
            VIEW_X = 0;
            VIEW_Y = 0;
            // The width is a plain 240 and does not depend on VIEW_X.
            VIEW_W = 240;
            // The height is derived so that the bottom edge stays at y = 240. With VIEW_Y = 0 it
            // is 240 - 0 = 240, and with VIEW_Y = 16 it would be 224, so 16 + 224 still ends at
            // 240.
            VIEW_H = (240 - VIEW_Y);

            // Each entry maps one TYPE to a ConfigData built from five positional arguments: two
            // soft labels, an integer, a WINDOW mode, and a trailing 0 or 1. Dictionary.Add throws
            // ArgumentException when a key is already present, so each TYPE may be listed only
            // once. A TYPE that is never added has no entry in the finished table.
            Dictionary<SubForm.TYPE, ConfigData> tmp_configData_ = new Dictionary<SubForm.TYPE, ConfigData>();

            // TALK has NONE in both soft-label slots, NORMAL mode and zeros. EVENT, WAIT and
            // NO_MYMENU below repeat this exact set.
            tmp_configData_.Add(TYPE.TALK, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            // In every row of this table the second soft label is either MODORU or NONE. The
            // per-screen variety (HOME, URU, SYOUSAI, RESET and others) is carried by the first
            // slot.
            tmp_configData_.Add(TYPE.DIALOG, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            // MAIN_MENU is the only row with KAIROLAND in the first slot. In the same way, SITE
            // appears only for MANUAL, OTAKARA only for QUEST_LIST, KIRIKAE only for BUILDING_LIST
            // and RENAME only for MACHI_ZENTAI.
            tmp_configData_.Add(TYPE.MAIN_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.KAIROLAND, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.EVENT, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            // CONFIG and MANUAL use NOT_DRAW_ON_TOP, while the other rows in this first group use
            // NORMAL.
            tmp_configData_.Add(TYPE.CONFIG, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MANUAL, new ConfigData(MyFormEditor.SoftLabel.SOFT.SITE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SAVE, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.NEWS, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.WAIT, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.NO_MYMENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));

            // BUILD is the first row that pairs WINDOW.ALL with a trailing 1. In most rows the
            // trailing 1 goes together with ALL. The exceptions are NEW_GAME, CHARA_TSUIKA and
            // LEVEL_UP, which have 1 with another mode, and SKILL_OBOERU, the three
            // SOUBI_SEINOU_KYOUKA rows and GET_RESEARCH_POINT, which have ALL with 0.
            tmp_configData_.Add(TYPE.BUILD, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.RESIDENT_INFO, new ConfigData(MyFormEditor.SoftLabel.SOFT.HUKUSOU, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.GET_ITEM, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));//押すのが不可能だから必要ないのだけれど、一応つけておく
            tmp_configData_.Add(TYPE.ITEM_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // NOTES is the only row whose third argument is not 0; here it is 13.
            tmp_configData_.Add(TYPE.NOTES, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 13, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.INFO_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            // ALL_WITHOUT_TOP_BAR is used here and by NEW_GAME, CONTINUE, GAMEOVER, QUEST_START,
            // CHARA_TSUIKA, KIYAKU and WINDOW_FORM_EDITOR.
            tmp_configData_.Add(TYPE.SAVE_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 0));
            tmp_configData_.Add(TYPE.GET_MONEY, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));//押すのが不可能だから必要ないのだけれど、一応つけておく
            tmp_configData_.Add(TYPE.HAIR_SENTAKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.HUKUSOU_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.HUKUSOU_SENTAKU2, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // NEW_GAME is one of the three rows that combine a trailing 1 with a mode other than
            // ALL.
            tmp_configData_.Add(TYPE.NEW_GAME, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 1));
            tmp_configData_.Add(TYPE.SONOTA_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.BUILD_CONFIRM, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.BUILD_INFO, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.OTAKARA, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.LOBBY_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.LOBBY_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SOUBI_HENKOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOUSAI, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.PET_HENKOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // The three shop rows have identical arguments (URU, MODORU, 0, ALL, 1). A change made
            // to only one of them would make that screen differ from the other two.
            tmp_configData_.Add(TYPE.SHOP_BUKI, new ConfigData(MyFormEditor.SoftLabel.SOFT.URU, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SHOP_BOUGU, new ConfigData(MyFormEditor.SoftLabel.SOFT.URU, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SHOP_ITEM, new ConfigData(MyFormEditor.SoftLabel.SOFT.URU, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.JOB_SENTAKU_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SKILL_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.LOGIN_LOBBY, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.LOGOUT_LOBBY, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SHORTCUT, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.PET_INFO, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // PET_LIST uses HOME while PET_INFO above uses NONE. The Japanese note that follows
            // gives the rule for choosing between HOME and a lobby return.
            tmp_configData_.Add(TYPE.PET_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            //画面上ボタンを押してメニューを開いてから操作する場合のみhomeで戻れるようにする
            //ロビーに行ってから操作する方はホームではなくロビーに戻るようにする
            //そうすることによって、どちらから飛んで来ても正しく戻ることが出来る


            tmp_configData_.Add(TYPE.PET_GOUSEI_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // PET_GOUSEI1 to PET_GOUSEI3 keep the same HOME and MODORU pair as PET_GOUSEI_LIST.
            tmp_configData_.Add(TYPE.PET_GOUSEI1, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.PET_GOUSEI2, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.PET_GOUSEI3, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // PET_GOUSEI4 ends the sequence with NONE in both soft-label slots, unlike the three
            // steps before it.
            tmp_configData_.Add(TYPE.PET_GOUSEI4, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.FRIEND_SENTAKU_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.FRIEND_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.FRIEND_INFO, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.BUILDING_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.KIRIKAE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_INFO, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_TOKUTYOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_LIST2, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SHORTCUT_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // The forge group has RESET on its top screen and SYOUSAI on its two list screens, and
            // all four of its rows use ALL with a trailing 1.
            tmp_configData_.Add(TYPE.SOUBI_KYOUKA, new ConfigData(MyFormEditor.SoftLabel.SOFT.RESET, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SOUBI_KYOUKA_LIST1, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOUSAI, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SOUBI_KYOUKA_LIST2, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOUSAI, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            // This result screen drops both soft labels. SKILL_KAIZOU_KEKKA below keeps MODORU in
            // the second slot instead.
            tmp_configData_.Add(TYPE.SOUBI_KYOUKA_KEKKA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SKILL_KAIZOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOKIKA, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SKILL_KAIZOU_KEKKA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SKILL_KAIZOU_SKILL_LIST1, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SKILL_KAIZOU_SKILL_LIST2, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            // URANAI and GATYA are the only ALL rows with a trailing 1 that have NONE in both
            // soft-label slots, apart from the result and confirmation screens.
            tmp_configData_.Add(TYPE.URANAI, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.GATYA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.TICKET_RIREKI, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.SOUKO, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SHOP_BUILDING, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SHOP_BUILDING_CONFIRM, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.QUEST_CLEAR, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.NEW_PET, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // CONTINUE and GAMEOVER share NONE, NONE, ALL_WITHOUT_TOP_BAR and 0.
            tmp_configData_.Add(TYPE.CONTINUE, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 0));
            tmp_configData_.Add(TYPE.GAMEOVER, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 0));
            // LEVEL_UP pairs a trailing 1 with NOT_DRAW_ON_TOP rather than with ALL.
            tmp_configData_.Add(TYPE.LEVEL_UP, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 1));


            tmp_configData_.Add(TYPE.BOUSHI_SENTAKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SHIPPO_SENTAKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.HEAD_SENTAKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_GROUP_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.NEW_BUILDING, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));

            tmp_configData_.Add(TYPE.SHOP_SKILL_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            // SKILL_OBOERU has ALL with 0, while its neighbours SHOP_SKILL_MENU and
            // SKILL_OBOERU_JOB_SENTAKU have ALL with 1.
            tmp_configData_.Add(TYPE.SKILL_OBOERU, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOKIKA, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 0));
            tmp_configData_.Add(TYPE.SKILL_OBOERU_JOB_SENTAKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));

            tmp_configData_.Add(TYPE.SHOP_FRIEND_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.TOCHI_HIROGERU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.SOUBI_KYOUKA_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.ZISSEKI, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));

            tmp_configData_.Add(TYPE.ZISSEKI_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.GET_TICKET, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.GET_SOUKO, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));

            tmp_configData_.Add(TYPE.FRIEND_TOUROKU_SHIMASUKA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));


            tmp_configData_.Add(TYPE.MACHI_OKOSHI_TOP, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_OKOSHI_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));

            tmp_configData_.Add(TYPE.MACHI_OKOSHI_START, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));

            tmp_configData_.Add(TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.GET_FRIEND_POINT, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            // These three rows follow the RESET, SYOUSAI, SYOUSAI label pattern of the
            // SOUBI_KYOUKA rows and also use ALL, but their trailing argument is 0 rather than 1.
            tmp_configData_.Add(TYPE.SOUBI_SEINOU_KYOUKA, new ConfigData(MyFormEditor.SoftLabel.SOFT.RESET, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 0));
            tmp_configData_.Add(TYPE.SOUBI_SEINOU_KYOUKA_LIST1, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOUSAI, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 0));
            tmp_configData_.Add(TYPE.SOUBI_SEINOU_KYOUKA_LIST2, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOUSAI, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 0));

            // The three GATYA_KEIHIN_LIST rows share HOME, MODORU, ALL and 1. The key name
            // GATYA_KEIHIN_LIST_BUILDGING has to be used exactly as it is spelled in TYPE.
            tmp_configData_.Add(TYPE.GATYA_KEIHIN_LIST_AVATAR, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.GATYA_KEIHIN_LIST_BUILDGING, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.GATYA_KEIHIN_LIST_ITEM, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.ZISSEKI_RANKUP, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.BATTLE_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.JOB_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // SYOKUGYOU_HENKOU shares the HUKUSOU first label only with RESIDENT_INFO.
            tmp_configData_.Add(TYPE.SYOKUGYOU_HENKOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HUKUSOU, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SOUBI_DETAIL, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MACHI_ZENTAI, new ConfigData(MyFormEditor.SoftLabel.SOFT.RENAME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));

            tmp_configData_.Add(TYPE.LOGIN_BONUS, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 1));

            // This TYPE receives an entry like any other, so looking it up in configData_ finds
            // NONE, NONE and NOT_DRAW_ON_TOP.
            tmp_configData_.Add(TYPE.DEBUG_TIMEADVANCE, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SOUBI_SEINOU_KYOUKA_KANSEI, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.FRIEND_RIREKI, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.FRIEND_OWAKARE_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.QUEST_MATCHING, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.QUEST_START, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 0));
            tmp_configData_.Add(TYPE.GET_HUKUSOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));

            tmp_configData_.Add(TYPE.NEW_MACHI_TOKUTYOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MONSTER_ZITEN_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.MONSTER_ZITEN, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.ZITEN_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.SOUBI_ZITEN_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SHOP_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.HIROBA_SHOP_MENU, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.PET_OWAKARE_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));


            tmp_configData_.Add(TYPE.QUEST_FRIEND_POINT_GET, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.SHOP_KAITORI_ITEM_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.IRAI_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.IRAI_DETAIL, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            // The confirmation screen drops both soft labels but keeps the ALL and 1 pair of the
            // two IRAI screens before it.
            tmp_configData_.Add(TYPE.IRAI_HOUSYUU_UKETORI_KAKUNIN, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.FRIEND_BONUS, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.FRIEND_BONUS_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));


            // CHARA_TSUIKA is the third row that pairs a trailing 1 with a mode other than ALL.
            tmp_configData_.Add(TYPE.CHARA_TSUIKA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 1));
            tmp_configData_.Add(TYPE.RESIDENT_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));

            tmp_configData_.Add(TYPE.SHOP_HUKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));

            tmp_configData_.Add(TYPE.CONFIRM_STAMINA_KAIHUKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NORMAL, 0));

            tmp_configData_.Add(TYPE.SOUBI_KYOUKA_JYOUGEN_KAIHOU_KANRYOU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.COMMENT_WINDOW, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            // GET_RESEARCH_POINT uses ALL with 0. GET_RESEARCH_POINT2 further down uses NORMAL.
            tmp_configData_.Add(TYPE.GET_RESEARCH_POINT, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL, 0));

            tmp_configData_.Add(TYPE.SHOP_SPECIAL, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));

            tmp_configData_.Add(TYPE.HOUCHI_SOUKO_TAMATTA, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            // QUEST_CLEAR1 to QUEST_CLEAR4 repeat the arguments of QUEST_CLEAR exactly.
            tmp_configData_.Add(TYPE.QUEST_CLEAR1, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_CLEAR2, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_CLEAR3, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_CLEAR4, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.QUEST_CLEAR_BONUS, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));
            tmp_configData_.Add(TYPE.FRIEND_LIST_LOBBY, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));



            tmp_configData_.Add(TYPE.GET_RESEARCH_POINT2, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.NORMAL, 0));


            tmp_configData_.Add(TYPE.SOUBI_ZOKUSEI_HENKOU1, new ConfigData(MyFormEditor.SoftLabel.SOFT.SYOUSAI, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.SOUBI_ZOKUSEI_HENKOU2, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.ALL, 1));
            tmp_configData_.Add(TYPE.MATOMETE_URU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.KOUNYUU_RESIDENT_LIST, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.KOUNYUU_MACHI_LIST2, new ConfigData(MyFormEditor.SoftLabel.SOFT.HOME, MyFormEditor.SoftLabel.SOFT.MODORU, 0, WINDOW.NOT_DRAW_ON_TOP, 0));
            tmp_configData_.Add(TYPE.KIYAKU, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 0));


            // WINDOW_FORM_EDITOR is the last entry added. New TYPEs can go anywhere in the list,
            // because a Dictionary has no ordering that lookups rely on.
            tmp_configData_.Add(TYPE.WINDOW_FORM_EDITOR, new ConfigData(MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.NONE, 0, WINDOW.ALL_WITHOUT_TOP_BAR, 0));


            // configData_ is set only after every Add has returned. If an Add throws, this line is
            // skipped and the field never holds a table that is only partly built.
            configData_ = tmp_configData_;
            // MENU_STR has 66 entries, indices 0 to 65, and callers pick a caption by its
            // position. Inserting or removing an entry shifts every later index, including the
            // ones marked 55 to 65. Each literal is passed through LT. Some entries carry inline
            // markup tags or a newline. Entry 57 carries <0> and <1> slots. Entries 60 to 65 are
            // copied from Battle.ZOKUSEI_TEXT[0] to [5], so that array must have at least six
            // elements when this line runs, or an IndexOutOfRangeException aborts the static
            // constructor.
            MENU_STR = new string[] { LT("ｼｽﾃﾑ"), LT("セーブ"), LT("設定変更"), LT("遊び方"), 
					LT("ハイスコア"),LT("ゲーム終了"),LT("ﾀｲﾄﾙへ"), LT("続きから"), 			
					LT("最初から"), LT("削除する"), LT("装備"),LT("建築"),LT("情報"),
					LT("その他"), LT("武器屋さん"), LT("防具屋さん"),LT("アイテム屋さん"),
					LT("アイテム\nボックス"), LT("<co=255,0,0>dショート\nカット設定</co>"), LT("フレンド"),  LT("仲間の\nモンスター"), LT("合成屋さん"),LT("チケットショップ"),
					LT("スクラッチ"), LT("施設一覧"),LT("町の情報"),  LT("<co=255,0,0>d町一覧</co>"),  LT("鍛冶屋さん"), 
					LT("スキルを改造する"), LT("占い屋さん"), LT(" 服装 "), LT("髪"), LT("帽子"), LT("<co=255,0,0>d施設ショップ</co>"),
					LT("しっぽ"), LT("顔"), LT("<co=255,0,0>dランダムフレンド</co>"),  LT("スキルを覚える"), 
					LT("フレンドを探す"), LT("フレンドID検索"), LT("冒険の実績"), LT("装備を強化する"),
					LT("性能を追加する"), LT("実績"), LT("町の一覧"),
					LT("町おこしをする"), LT("リタイヤ"), LT("職業の変更"),LT("図鑑"), 
					LT("モンスター図鑑"), LT("装備図鑑"),
					LT("ショップ"),
					LT("スペシャルショップ"),
					LT("広場のショップ"),
					LT("建物屋さん"),
					LT("冒険者ギルド"),//55
					LT("スキル屋さん"),
					LT("ギルド依頼　<0>/<1>件"),//57

					LT("服屋さん"),//58

                    LT("属性を変更する"),//59
                    Battle.ZOKUSEI_TEXT[0],//60
                    Battle.ZOKUSEI_TEXT[1],//61
                    Battle.ZOKUSEI_TEXT[2],//62
                    Battle.ZOKUSEI_TEXT[3],//63
                    Battle.ZOKUSEI_TEXT[4],//64
                    Battle.ZOKUSEI_TEXT[5],//65
					};


            // The + concatenation runs before the call, so LT receives the single joined string
            // with a tab between the two words, not each word on its own.
            BUTTONSTR_HAI_IIE = LT("はい" + "\t" + "いいえ");
            // This pair is built the same way: two words joined by a tab into one string before LT
            // is applied.
            BUTTONSTR_TICKET = LT("ショップ" + "\t" + "ボーナス");


            // The CONFIG_* numbers are indices into the parallel CONFIG_ arrays below. All five
            // arrays (VALUE_NAMES, VALUES, VALUE_REVERSE, VALUE_MAX) are written in this order:
            // quality 0, BGM 1, SE 2, orientation 3, speed 4.
            CONFIG_QUALITY = 0;
            // This value must stay equal to the position of the BGM slot in CONFIG_VALUES,
            // CONFIG_VALUE_REVERSE and CONFIG_VALUE_MAX, which is index 1.
            CONFIG_BGM = 1;
            CONFIG_SE = 2;
            // CONFIG_SPEED is assigned before CONFIG_ORIENTATION, but the order of these
            // assignments does not matter. Only the numbers do: speed is the last slot, index 4.
            CONFIG_SPEED = 4;
            // Orientation is index 3, the slot whose CONFIG_VALUE_NAMES row holds the two entries
            // 自動 and 固定.
            CONFIG_ORIENTATION = 3;

            // This array holds three labels, which match CONFIG_QUALITY, CONFIG_BGM and CONFIG_SE
            // at indices 0 to 2.
            CONFIG_NAMES = new string[] { LT("画面"), LT("BG"), LT("効果音") };

            // The row for each setting lists the text of its choices in value order. The BGM and
            // SE rows are empty, so those two settings have no per-value text, and their range is
            // given only by CONFIG_VALUE_MAX, which is 6. The rows for indices 0, 3 and 4 have two
            // names each, matching their maximum of 2.
            CONFIG_VALUE_NAMES = new string[][] { 
				new string[] { LT("描画優先"), LT("速度優先") },
				new string[] { },
				new string[] { },
				new string[] { LT("自動"), LT("固定") },
				new string[] { LT("高速"), LT("普通") }};

            // These are five integers in the shared CONFIG_ slot order. The values are used as
            // they stand and are not computed here.
            CONFIG_VALUES = new int[] { 0x060000, 0x080000, 0x090000, 0x0b0000, 0x070000 };
            // The flag is true only at slots 0 (quality) and 4 (speed), which are the two settings
            // whose two choices are named in CONFIG_VALUE_NAMES as a pair of preferences.
            CONFIG_VALUE_REVERSE = new bool[] { true, false, false, false, true };
            // Each maximum equals the number of choices for its slot: 2 for the settings with two
            // names each, and 6 for BGM and SE. For example, CONFIG_VALUE_MAX[CONFIG_BGM] is 6.
            CONFIG_VALUE_MAX = new int[] { 2, 6, 6, 2, 2 };

            // SOUBI_LIST3_NUM_X is fixed at 2 here, together with the other static values.
            SOUBI_LIST3_NUM_X = 2;

            // A single three-slot array is shared by every SubForm, because the field is static.
            // Its elements start as null, and any code that fills it overwrites the values left by
            // the previous user.
            getNotes_result = new object[3];

			// JTool.MakeArray receives two sizes: MENU_ZOKUSEI4 for the first dimension and a
			// fixed 4 for the second. MENU_ZOKUSEI4 is read at this moment, so it must already
			// hold its final value when the static constructor reaches this line.
			_srect = JTool.MakeArray<int [][]>(new int []{MENU_ZOKUSEI4,4});
        }
    }
}
