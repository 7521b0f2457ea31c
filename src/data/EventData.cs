/*
 * Holds one event row: an id, a type, and two scripts, terms and execs. Each script is stored as a
 * jagged int array of clauses. ReadScript turns text such as "1,500&9,3,2" into clauses by
 * splitting on "&" and then on ",". CheckScript tests whether any clause starts with a given code.
 * Search finds an event's array position by id. LoadStringTable replaces the shared stringTable_
 * with the lines of a text block. The TERM_ and SCR_ constants are fixed numeric codes with gaps
 * in their ranges, so new codes must not reuse existing numbers.
 */
using System;
using main;
using bririlin.unity.util;
using java.lang;

namespace data {
	public class EventData : BaseData {
		public const int TERM_NG = 0;						// 抽選で使わない 
		public const int TERM_MONEY = 1;					// 金額
		public const int TERM_EVENT = 2;					// イベント？
		public const int TERM_YEAR = 3;						// 年
		public const int TERM_MONTH = 4;					// 月
		public const int TERM_WEEK = 5;						// 週	1-31
		public const int TERM_HOUR = 6;						// 時	0-23
		public const int TERM_JP_ZIKAN = 7;					//		時間？
		public const int TERM_DAY_OF_WEEK = 9;				// 曜日 1-7	日 - 土
		public const int TERM_MONTH_DAY_FROM = 10;			// 日
		public const int TERM_MONTH_DAY_TO = 11;			// 日
		public const int TERM_BUILD_NUM = 13;				// 施設番号	れんが
		public const int TERM_PURCHASE = 14;				// 購入個数
		public const int TERM_CHIP_NUM = 15;				// チップレベル
		public const int TERM_RESEARCH_POINT = 16;			// 研究ポイント
		public const int TERM_RESIDENT_NUM = 18;			// 住民人口
		public const int TERM_CHIP_FIND_NUM = 19;			// ランダムチップ発見率
		public const int TERM_ITEM_FIND_NUM = 20;			// ランダムアイテム発見率
		public const int TERM_MONEY_UNDER = 21;
		public const int TERM_RESEARCH_POINT_UNDER = 22;
		public const int TERM_QUEST_CLEAR = 23;				// クエスト クリアフラグ
		public const int TERM_FORM_MAIN = 24;				// メイン画面でだけ
		public const int TERM_FORM_LOBBY = 25;				// ロビー画面でだけ
		public const int TERM_FORM_BATTLE = 26;				// 戦闘画面でだけ
		public const int TERM_JOB_LEVEL_UP_NUM = 27;		// 最低Lv　ランク昇格試験のみ使用	サブEvent番号	状態で空の時は無視
		public const int TERM_ACTIVE_SKILL_NUM = 28;		// Att それぞれの条件
		public const int TERM_PET_NUM = 29;					// Num それぞれの条件
		public const int TERM_FRIEND_IPPAI = 30;			// フレンドに誘われた時にtrue
		public const int TERM_PET_IPPAI = 31;				// 番号はmiwakuLB

		public const int TERM_ZOKUSEI_PET_NUM = 37;			// Att  属性それぞれ持ってる条件	Num それぞれの条件
		public const int TERM_HUKU_KOUNYUUSUMI = 39;		// Att  防具
		public const int TERM_KILL_ENEMY_NUM = 40;			// Att  特定のモンスター限定の討伐数(Kill)Num  エリアクリア
		public const int TERM_TOTAL_BUILD_NUM = 41;			// Att トータル建設回数	Num  それぞれの条件
		public const int TERM_TOTAL_ZINKOU = 42;			// Att トータル増加住民数を使う	Num  それぞれの条件
		public const int TERM_TOTAL_SHIZEN = 43;			// Att トータル増加自然を使う	Num  それぞれの条件
		public const int TERM_TOTAL_FRIEND_NUM = 44;		// 旅をした回数	Num  それぞれの条件
		public const int TERM_LOGIN_DAY_NUM = 45;			// Att ★★★引継げない★★★
		public const int TERM_ZISSEKI_RANK = 47;			// 実績ランク               0俺=Num  実績ランクがイベントのnum以上(点数では出来ないのに注意)
		public const int TERM_NOT_FORM_BATTLE = 48;			// 戦闘画面以外でのみ
		public const int TERM_QUEST = 49;					// クエスト
		public const int TERM_JOB_LEVEL = 50;				// 最低Lv	ランク指定
		public const int TERM_MONSTER_ZUKAN_NUM = 51;		//          0俺=Num  モンスター図鑑にNum以上登録させてからのイベント
		public const int TERM_SOUBI_ZUKASN_NUM = 52;		//          0俺=Num  装備図鑑にNum以上登録されて
		public const int TERM_SURECHIGAI_NUM = 53;			//          0俺=Num  リズムチェック実績みたいなもの(ユーザーの目に見えるもの)
		public const int TERM_TAKARABAKO_HIROTTA_NUM = 54;	// Att  タカラバコ
		public const int TERM_MONEY_HIROTTA_TOTAL = 55;		//          0俺=Num  所持金ひろったトータル
		public const int TERM_SOUBI_KYOUKA_NUM = 56;
		public const int TERM_SOUBI_SEINOU_TSUIKA_NUM = 57;
		public const int TERM_SKILL_KAIZOU_NUM = 58;
		public const int TERM_SRANK_CLEAR_NUM = 59;			//          0俺=Num  Sランククリア回数が指定数以下のときに通過条件満たせないときを指定
		public const int TERM_HOSUU = 60;
		public const int TERM_DAMAGE_ATAETA = 61;			// ダメージを与えた数が指定の数以上(条件は攻撃力を属性0.5とかにして)
		public const int TERM_DAMAGE_UKETA = 62;

		public const int TERM_IRAI_ITEM   = 64;				//          0俺=Num  特定のイベント発生のための指定(アイテム依頼を完了させる)
		public const int TERM_IRAI_MONSTER_TOUBATU = 65;	//          0俺=Num  特定のイベント発生のための指定(怪物依頼を完了させる)
		public const int TERM_IRAI_TASSEI = 66;				//          0俺=Num  特定のイベント発生のための指定(依頼すべてを未達成にさせる)
		public const int TERM_IRAI_MONSTER_TOUBATU_TOTAL = 67;

		// イベント番号
		public const int EVENT_ID_JYUMIN_SHIBOU_EVENT = 53;	// 住民が死んだ時
		public const int FLAG_57_SINSAKU = 57;				// 弱点を突いた時
		public const int FLAG_58_SINSAKU = 58;				// 属性で有利な攻撃をした時




		public int type_;
		/// <summary>
		/// Conditions parsed by ReadScript, one inner array per "&amp;"-separated clause.
		/// </summary>
		public int[][] termsScript_;
		/// <summary>
		/// Actions parsed by ReadScript in the same clause format as termsScript_.
		/// </summary>
		public int[][] execsScript_;
		
		
		public const int SCR_MONEY = 0;
		public const int SCR_EVENT = 1;
		public const int SCR_TALK = 2;
		public const int SCR_NEWS = 3;
		public const int SCR_EVTMSG = 4;
		public const int SCR_DELAY = 5;
		public const int SCR_WAIT = 6;
		public const int SCR_RESEARCH_POINT = 7;
		public const int SCR_FRIEND_POINT = 8;
		
		public const int SCR_ITEM = 9;
		public const int SCR_FIND_CHIP = 10;
		public const int SCR_HUKUSOU = 11;
		public const int SCR_FIND_CHARACTER = 12;
		public const int SCR_TALK_CHARACTER = 15;
		public const int SCR_BGM = 16;
		public const int SCR_TICKET = 17;
		public const int SCR_OTAKARA_EQUIP = 18;
		public const int SCR_OTAKARA_MONEY = 19;

		public const int SCR_OTAKARA_CHARA = 20;
		public const int SCR_OTAKARA_ITEM = 21;
		public const int SCR_MONEY2 = 23;
		public const int SCR_ZISSEKI_GAMEN = 25;
		public const int SCR_ITEM_SHOP_LEVEL_UP = 27;
		public const int SCR_ZISEKI_RANKUP = 28;

		/// <summary>
		/// Shared by all events. It holds whatever LoadStringTable last loaded, indexed by line
		/// number from 0.
		/// </summary>
		public static String[] stringTable_;
		
		
		
		public EventData() {
		}
		
		public EventData(String src) {
			Load(src);
		}
		
		public void Load(String src) {
			
			int i = 0;
			// Expects at least four tab-separated columns: id, type, terms script and execs
			// script. Fewer columns throw IndexOutOfRangeException.
			String[] s = StringUtil.Split(src, "\t");
			
			id_ = JInteger.ParseInt(s[i++]);
			type_ = JInteger.ParseInt(s[i++]);
			termsScript_ = ReadScript(s[i++]);
			execsScript_ = ReadScript(s[i++]);
			
		}
		
		/// <summary>
		/// Example: "1,500&amp;9,3,2" becomes {{1,500},{9,3,2}}. Clauses may have different
		/// lengths. A null or empty source returns a zero-length array, so callers can loop over
		/// the result without a null check.
		/// </summary>
		public static int[][] ReadScript(String source) {
			
			if (source == null || StringEx.Length(source) == 0) {
				return (new int[0][]);
			}
			
			String[] conditionList = StringUtil.Split(source, "&");
			int[][] termsNo = new int[conditionList.Length][];
			
			for (int i = 0; i < conditionList.Length; i++) {
			
				String[] condition = StringUtil.Split(conditionList[i], ",");
				termsNo[i] = new int[condition.Length];
				
				for (int j = 0; j < condition.Length; j++) {
					// Each piece goes through JInteger.ParseInt, so every comma-separated item
					// must be an integer literal.
					termsNo[i][j] = JInteger.ParseInt(condition[j]);
				}
			}
			
			return (termsNo);
		
		}
		
		
		/// <summary>
		/// Matches only the first number of each clause and returns at the first hit. A zero-length
		/// script returns false, but a clause with no numbers would make script[i][0] throw.
		/// </summary>
		public static bool CheckScript(int[][] script, int scrId) {
			for (int i = 0; i < script.Length; i++) {
				if (script[i][0] == scrId) {
					return (true);
				}
			}
			return (false);
		}
		
		
		
		/// <summary>
		/// Linear scan that returns the first index whose id_ matches, or -1 if none does. Every
		/// element must be non-null, because id_ is read without a check.
		/// </summary>
		public static int Search(EventData[] events, int id) {
			
			for (int i = 0; i < events.Length; i++) {
				if (events[i].id_ == id) {
					return (i);
				}
			}

			return (-1);
		}

		public static void LoadStringTable(String src) {
			
			// Replaces the whole table rather than appending to it.
			stringTable_ = StringUtil.Split(src, "\n");

		}

		
	}
}
