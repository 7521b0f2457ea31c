/*
 * Character master record that combines fixed stats parsed from one tab-separated row with
 * per-save state: found state, count, new mark, the nakamanishita_ flag and taoshita_. The Draw
 * overloads resolve the body, head, hair, hat and tail ids through the shared AppData arrays, then
 * call AppData's drawing routines. GetParam scales the initial and maximum stats by a rank bonus
 * and interpolates linearly across levels. The static helpers scan every loaded character and use
 * the apdat_ that Load sets lazily, so they need at least one character loaded first.
 */
using System;

using bririlin.unity.ui;
using java.lang;
using java.io;

using bririlin.unity.util;
using java.util;

using data;
using main;
using cfg;

namespace data
{
	/**
	 * キャラクター
	 */
	public class Character:BaseData
	{
		static public AppData apdat_;
		public int sort_;
		public string name_;
		public int type_;
		public int[] group_;
		public int gender_;
		public int job_;
		public int body_;
		public int head_;
		public int hair_;
		public int boushi_;
		public int shippo_;
		public int buki_;
		public int tate_;
		public int talk_;
		public int enemyImgId_;
		public int scale_;
		public int physique_;
		public int height_;
		public float moveSpeed_;
		public int offX_;
		public int offY_;
		public int popupOffY_;
		public int targetWindowOffY_;
		public int hpBarOffY_;
		public int windowOffY_;
		public int talkY_;
		/// <summary>
		/// Within this class rank_ is read only by GetGouseiHiyou, where it drives the cost
		/// multiplier. GetParam takes its rank from the caller instead.
		/// </summary>
		private int rank_;
		public int gouseiType_;
		public int lvTableIndex_;
		public int gouseiHiyou_;
		public int zokusei_;
		public int jyakuten_;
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
		/// <summary>
		/// Each row is {required level, skill id}: GetSkillLevel and IsEnableSkill read index 0,
		/// and GetSkill uses index 1 to look up skillData_.
		/// </summary>
		public int[][] skill_;
		public int skillHPHanbun_;
		public int kougekiTaisyou_;
		public int kougekiSpeed_;
		public int[] koteiSeikaku_;
		public int[][] findTermScript_;
		public int[][] execScript_;
		public string explain_;
		/// <summary>
		/// Holds one parsed script per '#'-separated segment of the talk column, built in Load.
		/// </summary>
		public int[][][] talkExecScript_;

		/// 通常
		public const int TYPE_NORMAL = 0;
		/// ペット
		public const int TYPE_PET = 1;

		/// 性別
		public static readonly string[] GENDER_TEXT = {
			Language.TranslateText("男", true),
			Language.TranslateText("女", true)
		};
		
		/// 男性
		public const int GENDER_MALE = 0;
		/// 女性
		public const int GENDER_FEMALE = 1;
		
		/// 性別ごとの比率 追加しないなら GENDER_END - 1 にする
		public const int GENDER_END = 2;

		/// 初期状態 未発見
		public const int STATE_UNFINDED = 0;
		/// 発見済み
		public const int STATE_FINDED = 1;
		/// 現在の状態
		public int state_;

		/// 初期ロード時に発見済み
		public const int FLAG_INIT_FIND = 0x01;
		/// 初期住民
		public const int FLAG_INIT_RESIDENT = 0x02;
		/// 住民化できるフラグ
		public const int FLAG_RESIDENT = 0x04;
		/// お客様フラグ
		public const int FLAG_CUSTOMER = 0x08;
		/// ニューゲーム時に仲間になっているフラグ
		public const int FLAG_INIT_EMPLOY = 0x10;
		/// ニューゲーム時に称号確率
		public const int FLAG_TITLE = 0x20;
		/// 仲間になれないフラグ
		public const int FLAG_EMPLOY_NG = 0x40;
		/// ひこうフラグ
		public const int FLAG_HIKOU = 0x80;
		/// 調査で発見できるキャラのフラグ
		public const int FLAG_TENKI_CHARA = 0x100;
		/// 調査でお金をくれる
		public const int FLAG_TENKI_OKANE = 0x200;
		/// 調査でアイテムをくれる
		public const int FLAG_TENKI_ITEM = 0x400;
		/// 装備ランダム
		public const int FLAG_SOUBI_RANDOM = 0x800;
		/// 図鑑が見れる
		public const int FLAG_ZUKAN = 0x1000;


		/// 発見数
		public int num_ = 0;
		/// NEWかどうか
		public bool new_;

		/// 性格診断レベル
		public const int ESTIMATION_MAX = 5;

		/// 人気MAX
		public const int POPULARITY_MAX = 100;

		/// 居ないときの番号
		public const int HISYO = 0;
		/// <summary>
		/// talk_ equal to this value sends Draw down the body-resource path, the same as talk_ -1.
		/// Any other talk_ value draws from the common resource instead.
		/// </summary>
		public const int RESIDENT_HISYO = -2;

		/// モスターの開始ID
		public const int MONSTER_START_ID = 300;

		/// param add
		public const int PARAM0 = 0;
		public const int PARAM1 = 1;
		public const int PARAM2 = 2;
		public const int PARAM3 = 3;
		public const int PARAM4 = 4;
		public const int PARAM5 = 5;
		/// <summary>
		/// PARAM0..PARAM5 select the initial and maximum pair in GetParam. PARAM_END equals that
		/// count, and PARAM_NAME has one label per index.
		/// </summary>
		public const int PARAM_END = 6;
		public static readonly string[] PARAM_NAME = {
			Language.LT("HP", ""),
			Language.LT("SP", ""),
			Language.LT("ちから", ""),
			Language.LT("まもり", ""),
			Language.LT("はやさ", ""),
			Language.LT("まほう", "")
		};

		public const int CHARA_INIT = 100;

		/// サイズ
		public const int PHYSIQUE_S = 0;
		public const int PHYSIQUE_M = 1;
		public const int PHYSIQUE_L = 2;
		public const int PHYSIQUE_XL = 3;

		public bool nakamanishita_;
		/// <summary>
		/// NewGame resets taoshita_ to 0 and it is saved as an int. Any positive value makes a
		/// FLAG_ZUKAN character count in GetZitenNum.
		/// </summary>
		public int taoshita_;

		/// 種族ごとのLvの最大
		private const int LEVEL_MAX = 300;
		/// 種族ごとのランクボーナス
		public static readonly float[] RANK_BONUS = { 0f, 1.0f, 1.05f, 1.10f, 1.15f, 1.20f, 1.25f, 1.30f };

		public Character()
		{
		}

		public Character(int id, string src)
		{
			// The constructor argument goes to sort_, while id_ comes from the row's first column
			// in Load.
			sort_ = id;
			Load(src);
		}


		/// ニューゲーム初期化
		public void NewGame()
		{
			new_ = true;
			nakamanishita_ = false;
			taoshita_ = 0;
			// Only state_, new_, nakamanishita_ and taoshita_ are reset here; num_ keeps its
			// current value.
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
				new_ = false;
			}
		}

		/**
		 * CSVのデータ置換
		 */
		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			// Fields are consumed strictly in column order. Inserting a CSV column needs a read at
			// the same position, or every later field shifts into the wrong member.
			int n=0;
			string[] sp = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(sp[n++]);
			name_ = sp[n++];
			type_ = JInteger.ParseInt(sp[n++]);
			group_ = AppData.GetIntArray(sp[n++]);
			gender_ = JInteger.ParseInt(sp[n++]);
			job_ = JInteger.ParseInt(sp[n++]);
			body_ = JInteger.ParseInt(sp[n++]);
			head_ = JInteger.ParseInt(sp[n++]);
			hair_ = JInteger.ParseInt(sp[n++]);
			boushi_ = JInteger.ParseInt(sp[n++]);
			shippo_ = JInteger.ParseInt(sp[n++]);
			buki_ = JInteger.ParseInt(sp[n++]);
			tate_ = JInteger.ParseInt(sp[n++]);
			talk_ = JInteger.ParseInt(sp[n++]);
			enemyImgId_ = JInteger.ParseInt(sp[n++]);
			scale_ = JInteger.ParseInt(sp[n++]);
			physique_ = JInteger.ParseInt(sp[n++]);
			height_ = JInteger.ParseInt(sp[n++]);
			moveSpeed_ = JFloat.ParseFloat(sp[n++]);
			offX_ = JInteger.ParseInt(sp[n++]);
			offY_ = JInteger.ParseInt(sp[n++]);
			popupOffY_ = JInteger.ParseInt(sp[n++]);
			targetWindowOffY_ = JInteger.ParseInt(sp[n++]);
			hpBarOffY_ = JInteger.ParseInt(sp[n++]);
			windowOffY_ = JInteger.ParseInt(sp[n++]);
			talkY_ = JInteger.ParseInt(sp[n++]);
			rank_ = JInteger.ParseInt(sp[n++]);
			gouseiType_ = JInteger.ParseInt(sp[n++]);
			lvTableIndex_ = JInteger.ParseInt(sp[n++]);
			gouseiHiyou_ = JInteger.ParseInt(sp[n++]);
			zokusei_ = JInteger.ParseInt(sp[n++]);
			jyakuten_ = JInteger.ParseInt(sp[n++]);
			initParam0_ = JInteger.ParseInt(sp[n++]);
			initParam1_ = JInteger.ParseInt(sp[n++]);
			initParam2_ = JInteger.ParseInt(sp[n++]);
			initParam3_ = JInteger.ParseInt(sp[n++]);
			initParam4_ = JInteger.ParseInt(sp[n++]);
			initParam5_ = JInteger.ParseInt(sp[n++]);
			maxParam0_ = JInteger.ParseInt(sp[n++]);
			maxParam1_ = JInteger.ParseInt(sp[n++]);
			maxParam2_ = JInteger.ParseInt(sp[n++]);
			maxParam3_ = JInteger.ParseInt(sp[n++]);
			maxParam4_ = JInteger.ParseInt(sp[n++]);
			maxParam5_ = JInteger.ParseInt(sp[n++]);
			skill_ = AppData.GetInt2Array(sp[n++]);
			skillHPHanbun_ = JInteger.ParseInt(sp[n++]);
			kougekiTaisyou_ = JInteger.ParseInt(sp[n++]);
			kougekiSpeed_ = JInteger.ParseInt(sp[n++]);
			koteiSeikaku_ = AppData.GetIntArray(sp[n++]);
			// The script columns advance n in a separate statement, which has the same effect as
			// sp[n++].
			findTermScript_ = EventData.ReadScript(sp[n]); n++;
			execScript_ = EventData.ReadScript(sp[n]); n++;
			explain_ = sp[n++];
			// The talk column holds several scripts joined by '#'. Each segment is parsed on its
			// own, so talkExecScript_[i] corresponds to the i-th segment, and the array length
			// equals the number of segments.
			string[] sp2 = StringUtil.Split(sp[n], "#"); n++;
			talkExecScript_ = new int[sp2.Length][][];
			for (int i=0; i<sp2.Length; i++)
			{
				talkExecScript_[i] = EventData.ReadScript(sp2[i]);
			}
			// The flag value is the last column, read after the variable-length talk scripts.
			flag_ = JInteger.ParseInt(sp[n++]);

		}

		public void ChangeState(int state)
		{
			state_ = state;
		}

		public void Serialize(OutputStream os)
		{
			// Writes a short state, an int count, two booleans and an int. Deserialize reads the
			// same sequence, so the two must change together or existing save data misaligns.
			StreamUtil.WriteShort(os, (short)state_);
			StreamUtil.WriteInt(os, num_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteBoolean(os, nakamanishita_);
			StreamUtil.WriteInt(os, taoshita_);
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadShort(stream);
			num_ = StreamUtil.ReadInt(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			nakamanishita_ = StreamUtil.ReadBoolean(stream);
			taoshita_ = StreamUtil.ReadInt(stream);
		}

		/// キャラクターを描画　画像で描いたキャラも含め、描画はこの関数に統一
		public void Draw(Graphics g, int x, int y, int seb, int frame, int scale = 100)
		{
			BodyData body = null;
			HeadData head = null;
			HairData hair = null;
			BoushiData boushi = null;
			ShippoData shippo = null;
			// An id of -1 leaves that part null. Any other id indexes the AppData array directly
			// and must be in range.
			if (body_ != -1)
			{
				body = apdat_.bodyData_[body_];
			}
			if (head_ != -1)
			{
				head = apdat_.headData_[head_];
			}
			if (hair_ != -1)
			{
				hair = apdat_.hairData_[hair_];
			}
			if (boushi_ != -1)
			{
				boushi = apdat_.boushiData_[boushi_];
			}
			if (shippo_ != -1)
			{
				shippo = apdat_.shippoData_[shippo_];
			}
			// This passes height_ but no weapon, shield or matrix, so equipment is drawn only when
			// a caller uses the full overload directly.
			Draw(g, x, y, seb, frame, height_, body, head, hair, boushi, shippo, null, null, scale);
		}

		///
		/// キャラクターを描画　
		/// body, head, hair, boushi, shippo, bukiの情報でキャラ１人分(体・剣・etc)を描く
		/// 
		public void Draw(Graphics g, int x, int y, int seb, int frame,
			int height, BodyData body, HeadData head, HairData hair, BoushiData boushi, ShippoData shippo,
			EquipData buki, EquipData tate, int scale = 100, Vector<Matrix> matrix = null)
		{
			// talk_ -1 and RESIDENT_HISYO both draw with this character's body resource. Any other
			// value draws from a fixed index of the common resource, with talk_ as its selector.
			if (talk_ != -1)
			{
				if (talk_ == RESIDENT_HISYO)
				{
					ResourceManager resBody = apdat_.GetBodyResource(id_);
					// frame is wrapped by the sequence's frame count; for example, frame 13 on a
					// 5-frame sequence draws frame 3.
					apdat_.DrawCharacter(g, id_, (float)x, (float)y, seb, frame % resBody.seb[seb].GetMaxFrame(),
					    height, body, head, hair, boushi, shippo, buki, tate, -1, scale, true, matrix, null
					    );
				}
				else
				{
                    apdat_.DrawCommonCharacter(g, x, y, 57, talk_, frame % apdat_.resCom_.seb[57].GetMaxFrame());
				}
			}
			else
			{
				ResourceManager resBody = apdat_.GetBodyResource(id_);
				apdat_.DrawCharacter(g, id_, (float)x, (float)y, seb, frame % resBody.seb[seb].GetMaxFrame(),
					height, body, head, hair, boushi, shippo, buki, tate, -1, scale, true, matrix, null
					);
			}
		}

		/// キャラクターを描画　画像で描いたキャラも含め、描画はこの関数に統一　影の有無もあるもの(住民一覧画面など)
		public void Draw(Graphics g, int x, int y, int seb, int frame, int scale, bool shadow)
		{
			BodyData body = null;
			HeadData head = null;
			HairData hair = null;
			BoushiData boushi = null;
			ShippoData shippo = null;
			if (body_ != -1)
			{
				body = apdat_.bodyData_[body_];
			}
			if (head_ != -1)
			{
				head = apdat_.headData_[head_];
			}
			if (hair_ != -1)
			{
				hair = apdat_.hairData_[hair_];
			}
			if (boushi_ != -1)
			{
				boushi = apdat_.boushiData_[boushi_];
			}
			if (shippo_ != -1)
			{
				shippo = apdat_.shippoData_[shippo_];
			}
			ResourceManager resBody = apdat_.GetBodyResource(id_);
			// Unlike the first overload, this one ignores talk_, always passes height 0 and omits
			// equipment and matrix. The caller chooses whether a shadow is drawn.
			apdat_.DrawCharacter(g, id_, (float)x, (float)y, seb, frame % resBody.seb[seb].GetMaxFrame(),
			                     0, body, head, hair, boushi, shippo, null, null, -1, scale, shadow, null, null
			                    );
		}

		/// 影のフレームを取得
		public int GetShadowFrame()
		{
			int num = 0;
			return num;
		}
		/// 年齢を計算して返す
		public int GetAge()
		{
			int age = 99;
			return age;
		}
		/// 名前取得
		public string GetName()
		{
			return name_;
		}
		/// 倍率取得
		public int GetScale()
		{
			return scale_;
		}
		/// 体の幅を取得
		public int GetBodyWidth()
		{
			return 100;
		}
		/// スキル数を取得
		public int GetSkillNum()
		{
			// skill_ is set by Load, so calling this before loading throws.
			return skill_.Length;
		}
		/// スキル取得
		public SkillData GetSkill(int index)
		{
			// index must be below GetSkillNum, and skill_[index][1] must be a valid skillData_
			// index.
			return apdat_.skillData_[skill_[index][1]];
		}
		/// スキルLv取得
		public int GetSkillLevel(int index)
		{
			return skill_[index][0];
		}
		/// スキル有効判定
		public bool IsEnableSkill(int index, int level)
		{
			//現在Lvよりskill_の条件Lvのほうが低ければ有効
			return level >= skill_[index][0];
		}
		/// パラメータ取得
		public int GetParam(int p, int level, int rank, bool mikata)
		{
			/// パラメータごとの初期化
			float init = 0f;
			float max = 0f;
			/// パラメータを取得
			if (p == PARAM0)
			{
				init = initParam0_;
				max = maxParam0_;
			}
			else if (p == PARAM1)
			{
				init = initParam1_;
				max = maxParam1_;
			}
			else if (p == PARAM2)
			{
				init = initParam2_;
				max = maxParam2_;
			}
			else if (p == PARAM3)
			{
				init = initParam3_;
				max = maxParam3_;
			}
			else if (p == PARAM4)
			{
				init = initParam4_;
				max = maxParam4_;
			}
			else if (p == PARAM5)
			{
				init = initParam5_;
				max = maxParam5_;
			}
			/// 見方の時はペット属性時に＋１０
			if (mikata && type_ == Character.TYPE_PET)
			{
				init += 10f;
			}
			/// 種族ごとのバラメータをかける
			float per = RANK_BONUS[rank];
			// RANK_BONUS[rank] accepts rank 0..7. Rank 0 multiplies both ends by 0, so every stat
			// comes out 0.
			init *= per;
			max *= per;

			float def = 0f;
			/// Lv1当たりのステータス成長
			def = (max - init) / (LEVEL_MAX - 1);
			/// 現在のステータス
			float ans = init + (def * (level - 1));
			// Worked example: init 10, max 309 and level 100 give a step of (309-10)/299 = 1 and a
			// result of 10+99 = 109. Level 0 gives init minus one step, and any level of LEVEL_MAX
			// or above clamps to max.
			if (level >= LEVEL_MAX)
			{
				ans = max;
			}
			// The cast truncates toward zero, so 109.9 becomes 109.
			return (int)ans;
		}
		/// 各種族のLvの上限値を取得
		public static int GetLevelMax()
		{
			// Returns 50, independent of the LEVEL_MAX of 300 that GetParam uses as its
			// interpolation end point.
			return (50);
		}

		//調合費用
		public int GetGouseiHiyou(int[] keisyou_skill_list, int rank)
		{
			int keisyou_num = 0;
			// Counts the nonzero entries of the list; a null list throws here.
			for (int i = 0; i<keisyou_skill_list.Length; i++)
			{
				if (keisyou_skill_list[i] != 0){
					keisyou_num++;
				}
			}

			//---  仲間にいるキャラのほうが近いランクなのでrank=1が最もお得（配合後に効果は現れない）
			int gouseiHiyou = gouseiHiyou_;
			// Any rank other than 1 scales the cost using this character's own rank_, not the
			// argument. For example, a base of 100 with rank_ 3 gives 100*(1+3*2) = 700, and rank_
			// 1 leaves the cost unchanged.
			if (rank != 1) {
				gouseiHiyou *= (1+3*(rank_-1));
			}
			//---
			if (keisyou_num == 0) {
			} else if (keisyou_num == 1) {
				gouseiHiyou *= 4;
			} else if (keisyou_num == 2) {
				gouseiHiyou *= 16;
			} else {	// keisyou_num == 3
				// Three or more nonzero entries all use this branch. Continuing the 700 example,
				// two nonzero entries give 700*16 = 11200 and four give 700*32.
				gouseiHiyou *= 32;
			}
			return gouseiHiyou;
		}

		/// 仲間になれるかどうかの判定
		public bool IsNakamaOK()
		{
			// Only pets qualify, and only if their physique is not L or XL and FLAG_EMPLOY_NG is
			// clear.
			if (type_ != Character.TYPE_PET)
			{
				return false;
			}
			if (physique_ == PHYSIQUE_L || physique_ == PHYSIQUE_XL)
			{
				return false;
			}
			if (Check(FLAG_EMPLOY_NG))
			{
				return false;
			}
			return true;
		}

		/// 天気用に発見できる調査キャラの一覧 
		public static Vector<Character> GetTenkiCharaList()
		{
			// Returns a new Vector on each call, in array order, skipping null slots. An empty
			// result means no loaded character has FLAG_TENKI_CHARA.
			Vector<Character> vec = new Vector<Character>();
			for (int j=0; j<apdat_.characters_.Length; j++)
			{
				if (apdat_.characters_[j] == null)
				{
					continue;
				}
				if (!apdat_.characters_[j].Check(FLAG_TENKI_CHARA))
				{
					continue;
				}
				vec.AddElement(apdat_.characters_[j]);
			}
			return (vec);
		}

//キャラブック用
		/// 発見済みキャラ数を返す
		public static int GetZitenNum()
		{
			// Counts characters that have FLAG_ZUKAN and a positive taoshita_, skipping null
			// slots, so the result ranges from 0 to the array length.
			int num = 0;
			for (int j=0; j<apdat_.characters_.Length; j++)
			{
				if (apdat_.characters_[j] == null)
				{
					continue;
				}
				if (! apdat_.characters_[j].Check(FLAG_ZUKAN))
				{
					continue;
				}
				if (apdat_.characters_[j].taoshita_ > 0)
				{
					num++;
				}
			}
			return (num);
		}

	}
}
