/*
 * Holds one equipment entry parsed from a tab-separated row, plus the per-save state kept for it:
 * whether it has been found, and whether it is still marked new. Load fills the row fields in a
 * fixed column order and then NewGame, or Deserialize, sets state_ and new_. Serialize and
 * Deserialize must keep the same order. GetParam turns the six init/max stat pairs into a value
 * for a given level, capped by GetLevelMax. The static tables are indexed by bukiType_ or rank_.
 * The drawing and lookup methods, and the static counter GetZitenNum, go through the AppData
 * instance that Load stores in apdat_.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using game;
using java.io;
using java.lang;


namespace data {
	public class EquipData : BaseData {
		/// <summary>
		/// Shared by every instance. In this class it is assigned only by Load, on its first call,
		/// so Draw, Draw2, GetTokutyouData and GetZitenNum need Load to have run at least once.
		/// </summary>
		public static AppData apdat_;

		public int sort_;
		public String name_;
		public int type_;
		public int imgId_;
		public int tamaSeb_;
		public int rank_;
		public int lvTableIndex_;
		public int lvMax_;
		public int lvJyougenKaihou_;
		public int kyoukaHiyou_;
		public int kyoukaHiyouItem_;
		public int kyoukaExpKiso_;
		public int kyoukaExpKasan_;
		public int zokusei_;
		public int bukiType_;
		public int kougekiTaisyou_;
		public int kougekiSpeed_;
		/// <summary>
		/// Index into apdat_.tokutyouData_, resolved by GetTokutyouData.
		/// </summary>
		int tokutyou_;
		public int price_;
		public int initParam0_;
		public int initParam1_;
		public int initParam2_;
		public int initParam3_;
		public int initParam4_;
		public int initParam5_;
		public int maxParam0_;
		public int maxParam1_;
		public int maxParam2_;
		public int maxParam3_;
		public int maxParam4_;
		public int maxParam5_;
		public int shoplevel_;
		public int kaitoriKakaku_;
		/// <summary>
		/// Parsed from a single column by AppData.GetInt2Array.
		/// </summary>
		public int[][] jyougenKaihouItem_;
		public int offX_;
		public int offY_;
		public int offX2_;
		public int offY2_;

		public const int TYPE_BUKI = 0;
		public const int TYPE_TATE = 1;

		public const int BUKITYPE_0 = 0;
		public const int BUKITYPE_1 = 1;
		public const int BUKITYPE_2 = 2;
		public const int BUKITYPE_3 = 3;
		public const int BUKITYPE_4 = 4;
		public const int BUKITYPE_5 = 5;
		public const int BUKITYPE_6 = 6;
		/// <summary>
		/// Equals the number of weapon types, 7, which matches the seven entries in BUKITYPE_NAME,
		/// BUKI_BODY_SEB, BUKI_HIT_FRAME, MAHOU_BODY_SEB and DISTANCE, all indexed by bukiType_.
		/// </summary>
		public const int BUKITYPE_END = 7;

		public static readonly string[] BUKITYPE_NAME = { Language.LT("剣","") , Language.LT("杖","") , Language.LT("弓","") , Language.LT("銃","") , Language.LT("槍","") , Language.LT("斧","") , Language.LT("鎌","") };

		public static readonly int[] BUKI_BODY_SEB = { 36, 36, 64, 68, 72, 36, 36, };						// 武器の時	武器振りの身体のフレームは？	左から右、表から裏
		public static readonly int[] BUKI_HIT_FRAME = { 16, 16, 16, 12, 16, 16, 16, };						// 武器の時	武器の当たり判定フレームは？	左から右、表から裏
		public const int BUKI_HIT_FRAME_DEFAULT = 16;

		public static readonly int[] MAHOU_BODY_SEB = { 40, 40, 76, 76, 40, 40, 40, };						// 魔法の時	魔法振りの身体のフレームは？	左から右、表から裏
		public static readonly int[] DISTANCE = { 40, 50, 60, 60, 40, 40, 50, };							// 魔法と遠距離武器で使うマウスの距離とか誘導する範囲の距離	左から右、表から裏
		public const int MIN_KOUGEKI_DISTANCE = 40;

		// 武器と盾のレベルUPにいるアイテムの数とか
		public static readonly int[] SOUBI_SEINOU_KYOUKA_HIYOU = {0,	1000,	3000,	6000,	12000,	20000,	24000, 	33333,};
		/// <summary>
		/// These cost tables each hold eight entries, and the entry at index 0 is zero in every
		/// one.
		/// </summary>
		public static readonly int[] SOUBI_SEINOU_KYOUKA_HIYOU_ITEM = {0,	10,	12,	15,	18,	21,	24, 	33,};		// 使用するアイテムの種類
		public static readonly int[] SOUBI__KYOUKA_HIYOU_ITEM = {0,	1,	2,	3,	4,	5,	6, 	7,};		// 使用するアイテムの数
		public static readonly int[] SOUBI__KYOUKA_HIYOU_ITEM2 = {0,	4,	8,	12,	16,	24,	28, 	32,};		// 使用するアイテムの数	2回連続の場合
		public static readonly int[] SOUBI__KYOUKA_HIYOU_MONEY = {0,	250,	500,	750,	1000,	1500,	2500, 	4500,};
		public static readonly int[] SOUBI__KYOUKA_HIYOU_MONEY2 = {0,	700,	1500,	3000,	7500,	15000,	25000, 	35000,};

		/// <summary>
		/// Eight entries, so rank_ must be 0 to 7. GetKaitoriKakaku reads this table, for example
		/// rank 3 gives 1000.
		/// </summary>
		public static readonly int[] KAITORI_KAKAKU = {0, 100, 500, 1000, 1500, 2200, 3200, 5000 };		// ランク毎に買取る

		public static int[][] levelUpZairyou_;

		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public int state_;

		public bool new_;

		/// <summary>
		/// The flag values are distinct powers of two, so several can be combined in one flag_
		/// value.
		/// </summary>
		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_TAKARABAKO = 2;
		public const int FLAG_HANBAI = 4;
		public const int FLAG_DEBUG = 8;
		public const int FLAG_HI_HYOUZI = 16;

		public const int LEVEL_MAX = 10;


		
		
		
		public EquipData() {
		}
		
		/// <summary>
		/// sort_ is the position number passed in by the caller and is kept separate from id_,
		/// which comes from the row itself.
		/// </summary>
		public EquipData(int no, String src) {
			sort_ = no;
			Load(src);
		}
		
		/**
		 * 新規ゲーム開始
		 */
		public void NewGame() {
			
			// new_ starts true and is cleared below only for entries found from the start, so only
			// equipment found later shows as new.
			new_ = true;
			
			ChangeState(STATE_UNFINDED);
			
			if (Check(FLAG_INIT_FIND)) {
				ChangeState(STATE_FINDED);
				new_ = false;
			}
			
		}
		
		public void Load(String src) {
			
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}
			
			// Expects at least 39 tab-separated columns in exactly this order. Fewer columns throw
			// IndexOutOfRangeException partway through and leave earlier fields already
			// overwritten; extra columns are ignored.
			int i = 0;
			String[] s = StringUtil.Split(src, "\t");
			
			id_ = JInteger.ParseInt(s[i++]);
			name_ = s[i++];
			type_ = JInteger.ParseInt(s[i++]);
			imgId_ = JInteger.ParseInt(s[i++]);
			tamaSeb_ = JInteger.ParseInt(s[i++]);
			rank_ = JInteger.ParseInt(s[i++]);
			lvTableIndex_ = JInteger.ParseInt(s[i++]);			
			lvMax_ = JInteger.ParseInt(s[i++]);
			lvJyougenKaihou_ = JInteger.ParseInt(s[i++]);
			kyoukaHiyou_ = JInteger.ParseInt(s[i++]);
			kyoukaHiyouItem_ = JInteger.ParseInt(s[i++]);
			kyoukaExpKiso_ = JInteger.ParseInt(s[i++]);
			kyoukaExpKasan_ = JInteger.ParseInt(s[i++]);
			zokusei_ = JInteger.ParseInt(s[i++]);
			bukiType_ = JInteger.ParseInt(s[i++]);
			kougekiTaisyou_ = JInteger.ParseInt(s[i++]);
			kougekiSpeed_ = JInteger.ParseInt(s[i++]);
			tokutyou_ = JInteger.ParseInt(s[i++]);
			price_ = JInteger.ParseInt(s[i++]);
			initParam0_ = JInteger.ParseInt(s[i++]);

			initParam1_ = JInteger.ParseInt(s[i++]);
			initParam2_ = JInteger.ParseInt(s[i++]);
			initParam3_ = JInteger.ParseInt(s[i++]);
			initParam4_ = JInteger.ParseInt(s[i++]);
			initParam5_ = JInteger.ParseInt(s[i++]);
			maxParam0_ = JInteger.ParseInt(s[i++]);
			maxParam1_ = JInteger.ParseInt(s[i++]);
			maxParam2_ = JInteger.ParseInt(s[i++]);
			maxParam3_ = JInteger.ParseInt(s[i++]);
			maxParam4_ = JInteger.ParseInt(s[i++]);
			maxParam5_ = JInteger.ParseInt(s[i++]);
			shoplevel_ = JInteger.ParseInt(s[i++]);
			kaitoriKakaku_ = JInteger.ParseInt(s[i++]);
			jyougenKaihouItem_ = AppData.GetInt2Array(s[i++]);
			
			offX_ = JInteger.ParseInt(s[i++]);
			offY_ = JInteger.ParseInt(s[i++]);
			offX2_ = JInteger.ParseInt(s[i++]);
			offY2_ = JInteger.ParseInt(s[i++]);
			
			flag_ = JInteger.ParseInt(s[i++]);
		
		}
		
		/**
		 * 状態を変更する
		 * @param state
		 */
		public void ChangeState(int state) {
			
			state_ = state;
			
		}
		
		public void Serialize(OutputStream os) {
			// Writes state_ as a short and then new_. Deserialize reads them back in the same
			// order, so both methods must change together.
			StreamUtil.WriteShort(os, (short) state_);
			StreamUtil.WriteBoolean(os, new_);
		}
		
		public void Deserialize(InputStream stream) {
			state_ = StreamUtil.ReadShort(stream);
			new_ = StreamUtil.ReadBoolean(stream);
		}


		/// <summary>
		/// Interpolates linearly from the init value at level 1 to the max value at GetLevelMax().
		/// A p outside 0 to 5 leaves both bounds at 0, so the result is 0.
		/// </summary>
		public int GetParam(int p, int level) {

			int initParam = 0;
			int maxParam = 0;
			if (p == 0) {
				initParam = initParam0_;
				maxParam = maxParam0_;
			}
			else if (p == 1) {
				initParam = initParam1_;
				maxParam = maxParam1_;
			}
			else if (p == 2) {
				initParam = initParam2_;
				maxParam = maxParam2_;
			}
			else if (p == 3) {
				initParam = initParam3_;
				maxParam = maxParam3_;
			}
			else if (p == 4) {
				initParam = initParam4_;
				maxParam = maxParam4_;
			}
			else if (p == 5) {
				initParam = initParam5_;
				maxParam = maxParam5_;
			}

			float add = 0;
			// Example: init 0, max 10, lvMax_ 4 gives add = 10/3 ≈ 3.33, so level 2 gives 3, level
			// 3 gives 6 after truncation, and level 4 is forced to 10 below.
			add = (maxParam - initParam) / (float) (GetLevelMax() - 1);

			int param = initParam + (int) (add * (level - 1));

			// Any level at or above the cap returns maxParam exactly, so float truncation never
			// leaves the top level short.
			if (level >= GetLevelMax()) {
				param = maxParam;
			}

			return param;
		}
		
		/// <summary>
		/// Weapons draw from the resBuki_ sheet and every other type from resTate_, shifted by
		/// offX_ and offY_.
		/// </summary>
		public void Draw(Graphics g, float x, float y) {
			
			if (type_ == TYPE_BUKI) {
				apdat_.DrawSebImage(g, x + offX_, y + offY_, apdat_.resBuki_.seb[0], imgId_, 0);
			}
			else {
				apdat_.DrawSebImage(g, x + offX_, y + offY_, apdat_.resTate_.seb[0], imgId_, 0);
			}

		}
		/// <summary>
		/// Same image as Draw, but positioned with the second offset pair, offX2_ and offY2_.
		/// </summary>
		public void Draw2(Graphics g, float x, float y) {
			
			if (type_ == TYPE_BUKI) {
				apdat_.DrawSebImage(g, x + offX2_, y + offY2_, apdat_.resBuki_.seb[0], imgId_, 0);
			}
			else {
				apdat_.DrawSebImage(g, x + offX2_, y + offY2_, apdat_.resTate_.seb[0], imgId_, 0);
			}

		}





		public int GetLevelMax() {
			return lvMax_;
		}

		public int GetJyougenKaihouLevel() {
			return lvJyougenKaihou_;
		}


		public int GetKougekiDistance() {

			// bukiType_ must be 0 to 6, or the array index throws.
			return DISTANCE[bukiType_];

		}
		public int GetPrice() {
			return price_;
		}

		public TokutyouData GetTokutyouData() {
			return apdat_.tokutyouData_[tokutyou_];
		}

		/**
		 * 性能開放レベル１
		 * @return
		 */
		public int GetSeinouKaihouLv1() {
			// Returns the level just above lvJyougenKaihou_, while the second level is the full
			// lvMax_.
			return GetJyougenKaihouLevel() + 1;
		}
		
		/**
		 * 性能開放レベル２
		 * @return
		 */
		public int GetSeinouKaihouLv2() {
			return GetLevelMax();
		}

		/**
		 * 買取価格を取得する
		 * @return
		 */
		public int GetKaitoriKakaku() {
			//レアごとに価格
			return KAITORI_KAKAKU[rank_];

		}


		
		/**
		 * 発見済みの図鑑装備数
		 * @return
		 */
		public static int GetZitenNum() {
			
			int cnt = 0;
			// Counts found entries, skipping empty slots and entries for which Check(FLAG_DEBUG)
			// holds.
			for (int i=0; i<apdat_.equipData_.Length; i++) {
				
				if (apdat_.equipData_[i] == null) {
					continue;
				}
				if (apdat_.equipData_[i].Check(FLAG_DEBUG)) {
					continue;
				}
				
				if (apdat_.equipData_[i].state_ == STATE_FINDED) {
					cnt++;
				}
				
			}
			return cnt;
		}
		
		
		
	}
}
