/*
 * Holds one map chip definition parsed from a tab-separated record, plus the per-save state
 * (ownership, new mark, build and purchase counts, remaining feed) that is written to and read
 * from a stream. Load fills the definition fields column by column. It then rebuilds structure_
 * and structureFrame_ into grids of the declared height and width, and derives usePos_ from the
 * chip's animation resource when one is available. All instances share the static apdat_, which
 * the first Load fetches; GetNum, GetItem, GetResourceManager, GetKounyuuKanousuu and both
 * IsNewMark overloads read through it, so it must be set before they run. NewGame resets the save
 * state, while Serialize and Deserialize move the same five values in one fixed order.
 */
using java.io;
using java.lang;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using main;

/** チップデータ */
namespace data
{
	/// <summary>
	/// One chip definition plus its save state; definition fields come from Load and never change
	/// afterwards, except the size, grid and frame fields that Load itself normalises.
	/// </summary>
	public class ChipModel : BaseData
	{
		/* アプリケーションデータのインスタンス */
		public static AppData apdat_;

		/* 表示順 */
		public int sort_;

		/* チップ名 */
		public string name_;

		/* チップタイプ */
		public int type_;

		/* チップカテゴリ */
		public int category_;

		/* リソースパスID */
		public int resId_;

		/* seb番号 */
		public int seb_;

		/* ベースフレーム */
		public int frame_;

		/* キュータイプ */
		public int queueType_;

		/* 構造 */
		public int[][] structure_;

		/* 構造のフレーム */
		public int[][] structureFrame_;

		/* 配置 */
		public int[][] placements_;

		/* 向き */
		public int dir_;

		/* 道の目安となる度合い */
		public int michiZidou_;

		/* 幅 */
		public int sizeWidth_;

		/* 高さ */
		public int sizeHeight_;

		/* 奥行き */
		public int depth_;

		/* 高さ */
		public int height_;

		/* 持ち物にする */
		public int haveNum_;

		/* 解説 */
		public string explain_;

		/* 建設費 */
		public int cost_;

		/* 店舗価格 */
		private int price_;

		/* 設置費用 */
		public int kounyuuHiyou_;

		/* 撤去費 */
		public int removal_;

		/* 建設待機期間 */
		public int buildWaitWeek_;

		/* チップにまつわる所定の使用時間 */
		public int useTime_;

		/* 初期収益 */
		public int initEarnings_;

		/* パラメータA */
		private int paramA_;

		/* パラメータB */
		private int paramB_;

		/* アイテム */
		public int item_;

		/* アイテム作成数 */
		public int itemCount_;

		/* ボーナス人数 */
		public int bonusFriendNum_;

		/* ボーナス匹数 */
		public int bonusPetNum_;

		/* ボーナスパラメータ0 */
		public int bonusPetParam0_;

		/* ボーナスパラメータ1 */
		public int bonusPetParam1_;

		/* ボーナスパラメータ2 */
		public int bonusPetParam2_;

		/* ボーナスパラメータ3 */
		public int bonusPetParam3_;

		/* ボーナスパラメータ4 */
		public int bonusPetParam4_;

		/* ボーナスパラメータ5 */
		public int bonusPetParam5_;

		/* 合体先のマップチップ */
		public int jointMapChip_;

		/* 親マップチップ */
		public int parentMapChip_;

		/* スクリプト */
		public int[][] removalTermScript_;

		/* 訪問アニメ */
		public int[] visitAnime_;

		/* 使用位置 */
		public int[][][] usePos_;

		/* 向き変更時の切り替わりフラグ */
		public int rotateFlag_;

		/* 向き切り替え参照チップ */
		public int rotateRefId_;

		/* リファレンスID */
		public int refId_;

		/* サブフォーム */
		public SubForm.TYPE subform_;

		/* ショップチャラ */
		public int shopChara_;

		/* NPCのチャラ */
		public int npcChara_;

		/* 終了イベント */
		public int termEvent_;

		/* 矢印を削除するイベント */
		public int termYazirushiSyuuryouEvent_;

		/* 同建築物にのみ有効なチップID */
		public int boroiChip_;

		/* 購入可能数 */
		public int[] kounyuubi_;

		/* 吹き出し */
		public int[] fukidashi_;

		/* 建造物の状態 */
		public int state_;

		/* 未選択か */
		public bool new_;

		/* 建設数 */
		public int buildNum_;

		/* 購入数 */
		public int kounyuuNum_;

		/* 残エサ */
		public int kikonashiNokori_;

		/* 基礎カテゴリ */
		public const int CATEGORY_00 = 0;

		/* 施設カテゴリ */
		public const int CATEGORY_01 = 1;

		/* モンスターカテゴリ */
		public const int CATEGORY_02 = 2;

		/* カテゴリ終了 */
		public const int CATEGORY_END = 3;

		/* フラグ:最初の契約時にすべて持ち物にする */
		public const int FLAG_INIT = 0x00000001;

		/* フラグ:置けない場所のマス */
		public const int FLAG_LOWEST = 0x00000002;

		/* フラグ:歩行による進入が可能なマップチップ */
		public const int FLAG_WALK = 0x00000004;

		/* フラグ:爆破の対象となる壊されるチップ */
		public const int FLAG_EXPOSURE = 0x00000008;

		/* フラグ:爆破による周囲への影響反映 */
		public const int FLAG_DESTRUCT = 0x00000010;

		/* フラグ:タイトルに反映 */
		public const int FLAG_SELECT = 0x00000020;

		/* フラグ:各1つのみ所持 */
		public const int FLAG_UNIQUE = 0x00000040;

		/* フラグ:敵を飲み込める */
		public const int FLAG_MERGE = 0x00000080;

		/* フラグ:合体後も色を残す */
		public const int FLAG_CONTINUE = 0x00000100;

		/* フラグ:夜に出現するチップ */
		public const int FLAG_LIGHT = 0x00000200;

		/* フラグ:建物の設置は1つずつ */
		public const int FLAG_BUILDING = 0x00000400;

		/* フラグ:グラウンド */
		public const int FLAG_GROUND = 0x00000800;

		/* フラグ:爆破により埃が舞う */
		public const int FLAG_DESTRUCT_DUST = 0x00001000;

		/* フラグ:ランプ */
		public const int FLAG_LAMP = 0x00002000;

		/* フラグ:ゲート(歩けなくても経路に入れる) */
		public const int GATE = 0x00004000;

		/* フラグ:訪問可否 */
		public const int FLAG_VISIT = 0x00008000;

		/* フラグ:道針ツールでチェック */
		public const int FLAG_ROAD_CHECK = 0x00010000;

		/* フラグ:建設可能 */
		public const int FLAG_BUILD_ENABLE = 0x00020000;

		/* フラグ:グラウンドに建設不可 */
		public const int FLAG_BUILD_DISABLE_GROUND = 0x00040000;

		/* フラグ:カウントのみ可能(マップを飛び出してよい) */
		public const int FLAG_COUNT = 0x00080000;

		/* フラグ:道に建設可能 */
		public const int FLAG_BUILD_ON_ROAD = 0x00200000;

		/* フラグ:SebのZソート有効 */
		public const int FLAG_SEB_Z_SORT = 0x00400000;

		/* フラグ:人間が訪問しない */
		public const int FLAG_NOT_VISIT_HUMAN = 0x00800000;

		/* フラグ:モンスターが訪問しない */
		public const int FLAG_NOT_VISIT_MONSTER = 0x01000000;

		/* フラグ:購入可能 */
		public const int FLAG_KOUNYUU_OK = 0x08000000;

		/* フラグ:汎用アニメーションコントロールを呼び出す */
		public const int FLAG_ANIM = 0x10000000;

		/* フラグ:探察時に表示する特殊モード */
		public const int FLAG_TANSAKU_TOKUSYU = 0x20000000;

		/* キュー:通常 */
		public const int QUEUE_BACK = 0;

		/* キュー:道より後 */
		public const int QUEUE_OUTSIDE_CHIP = 1;

		/* キュー:キューを無視する(網掛けされない) */
		public const int QUEUE_NOT_QUEUE = 2;

		/* 妨げ:上 */
		public const int OBSTACLE_UP = 0x00000001;
		/* 妨げ:右 */
		public const int OBSTACLE_RIGHT = 0x00000002;
		/* 妨げ:下 */
		public const int OBSTACLE_DOWN = 0x00000004;
		/* 妨げ:左 */
		public const int OBSTACLE_LEFT = 0x00000008;
		/* 妨げ:全方向 */
		public const int OBSTACLE_ALL =
			(OBSTACLE_UP | OBSTACLE_RIGHT | OBSTACLE_DOWN | OBSTACLE_LEFT);

		/* チップタイプ:ゲート */
		public const int TYPE_GATE = 0;
		/* チップタイプ:倉庫 */
		public const int TYPE_SOUKO = 1;
		/* チップタイプ:椅子 */
		public const int TYPE_ISU = 2;
		/* チップタイプ:河 */
		public const int TYPE_RIVER = 3;
		/* チップタイプ:畑 */
		public const int TYPE_HATAKE = 4;
		/* チップタイプ:道 */
		public const int TYPE_DOURO = 7;
		/* チップタイプ:売店 */
		public const int TYPE_SHOP = 8;
		/* チップタイプ:壊せるオブジェクト */
		public const int TYPE_OJAMA = 9;
		/* チップタイプ:橋 */
		public const int TYPE_HASHI = 10;
		/* チップタイプ:敵 */
		public const int TYPE_TEKI = 11;
		/* チップタイプ:宝箱 */
		public const int TYPE_TAKARABAKO = 12;
		/* チップタイプ:ボス */
		public const int TYPE_BOSS = 13;
		/* チップタイプ:次の探察 */
		public const int TYPE_NEXT_MAP = 14;
		/* チップタイプ:開始位置 */
		public const int TYPE_START_POS = 15;
		/* チップタイプ:御存知ハウス */
		public const int TYPE_HOME = 16;
		/* チップタイプ:歩行者ハウス */
		public const int TYPE_HOME_PET = 17;
		/* チップタイプ:消しゴム */
		public const int TYPE_KESU = 19;
		/* チップタイプ:NPC */
		public const int TYPE_NPC = 20;
		/* チップタイプ:バス停(人の出入りに使わないゲート) */
		public const int TYPE_BUSS = 21;
		/* チップタイプ:マップに置かず位置だけ記録(infoChipModel_) 敵 宝箱 ボス: Battle.StartBattle が読む */
		public const int TYPE_WEATHER_RAIN = TYPE_TEKI;
		/// <summary>
		/// These aliases share their values with TYPE_TAKARABAKO and TYPE_BOSS (and
		/// TYPE_WEATHER_RAIN with TYPE_TEKI), so a comparison on type_ cannot tell an alias from
		/// the type it copies.
		/// </summary>
		public const int TYPE_WEATHER_CLOUD = TYPE_TAKARABAKO;
		public const int TYPE_WEATHER_CLOUDY = TYPE_BOSS;

		/* 向きフラグ:上 */
		public const int ROTATE_FLAG_UP = 0x00000001;
		/* 向きフラグ:右 */
		public const int ROTATE_FLAG_RIGHT = 0x00000002;
		/* 向きフラグ:下 */
		public const int ROTATE_FLAG_DOWN = 0x00000004;
		/* 向きフラグ:左 */
		public const int ROTATE_FLAG_LEFT = 0x00000008;

		/* 向きカウント */
		public const int ROTATE_COUNT = 4;

		/* 建物状態:未所持 */
		public const int STATE_UNFINDED = 0;
		/* 建物状態:所持 */
		public const int STATE_FINDED = 1;

		/* チップ:床 */
		public const int CHIP_KOUZI = 0;
		/* チップ:道1x1 */
		public const int CHIP_ROAD_1X1 = 2;
		/* チップ:池 */
		public const int CHIP_IKE = 19;
		/* チップ:流れるプール */
		public const int CHIP_NAGARERU_PUURU = 26;
		/* チップ:アスレチック城 */
		public const int CHIP_ASURECHIKKU_JYOYU = 25;
		/* チップ:アイテムショップ */
		public const int CHIP_SHOP_ITEM = 41;
		/* チップ:占い */
		public const int CHIP_SHOP_URANAI = 49;
		/* チップ:クラジヤ */
		public const int CHIP_SHOP_KLAZIYA = 50;
		/* チップ:技ショップ */
		public const int CHIP_SHOP_SKILL = 52;
		/* チップ:建物ショップ */
		public const int CHIP_SHOP_TATEMONO = 211;
		/* チップ:武器ショップ */
		public const int CHIP_SHOP_BUKI = 14;
		/* チップ:防具ショップ */
		public const int CHIP_SHOP_BOUGU = 22;
		/* チップ:合成ショップ */
		public const int CHIP_SHOP_GOUSEI = 17;
		/* チップ:酒場 */
		public const int CHIP_SHOP_SAKABA = 48;
		/* チップ:教会 */
		public const int CHIP_SHOP_HUKU = 51;

		/* カテゴリ名 */
		public readonly static string[] CATEGORY_NAME = {
			Language.LT("環境"),
			Language.LT("施設"),
			Language.LT("ﾓﾝｽﾀｰ"),
		};
		/* パラメータ:パラメータ開始 */
		public const int PARAM_BASE_END = 2;
		/* パラメータ:料金 */
		public const int PARAM_0 = 0;
		/* パラメータ:購入費用 */
		public const int PARAM_1 = 1;
		/* パラメータ:パラメータA */
		public const int PARAM_2 = 2;
		/* パラメータ:パラメータB */
		public const int PARAM_3 = 3;
		/* パラメータ:アイテム */
		public const int PARAM_4 = 4;
		/* パラメータ:パラメータ終了 */
		public const int PARAM_END = 4;

		/* パラメータ名 */
		public readonly static string[] PARAM_NAME = {
			Language.LT("料金"),
			Language.LT("購入費用"),
			Language.LT("人口"),
			Language.LT("自然"),
			Language.LT("ｱｲﾃﾑ"),
		};

		/* コンストラクタ */
		public ChipModel()
		{
		}
		/* コンストラクタ */
		public ChipModel(int no, string src)
		{
			// Loads the record immediately, so an instance made this way is complete once
			// constructed.
			Load(no, src);
		}

		/* 転送 */
		public void Load(int no, string src)
		{
			/* アプリケーションデータのインスタンスの生成 */
			if (apdat_ == null)
			{
				// Fetched lazily by the first Load and then shared by every ChipModel, including
				// the static IsNewMark methods.
				apdat_ = AppData.GetInstance();
			}
			// sort_ is the row number passed in by the caller, not a column of the record.
			sort_ = no;
			int preCounter = 0;
			// Columns are read strictly in order through preCounter, so adding or removing a
			// column shifts every later field; a record with too few columns throws when ss is
			// indexed past its end.
			string[] ss = StringUtil.Split(src, "\t");
			/* ID */
			id_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* チップ名 */
			name_ = ss[preCounter];
			// The column after the name is skipped without being stored.
			preCounter++;
			/* テクスチャサイズ */
			preCounter++;
			/* タイプ */
			type_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* カテゴリ */
			category_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* リソースパス */
			resId_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* seb */
			seb_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* ベースフレーム */
			frame_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* キュータイプ */
			queueType_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* 構造 */
			structure_ = AppData.GetInt2Array(ss[preCounter]);
			preCounter++;
			/* 構造のフレーム */
			structureFrame_ = AppData.GetInt2Array(ss[preCounter]);
			preCounter++;
			/* 配置 */
			placements_ = AppData.GetInt2Array(ss[preCounter]);
			preCounter++;
			/* 向き */
			dir_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* 道の目安となる度合い */
			michiZidou_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* 幅 */
			sizeWidth_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* 高さ */
			sizeHeight_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* 奥行き */
			depth_ = JInteger.ParseInt(ss[preCounter]);
			preCounter++;
			/* 高さ */
			height_ = JInteger.ParseInt(ss[preCounter]);
			// haveNum_ is read without advancing the counter, because every read from here on uses
			// a pre-increment that moves to the next column first.
			preCounter++;
			/* 持ち物にする */
			haveNum_ = JInteger.ParseInt(ss[preCounter]);
			/* 説明 */
			explain_ = ss[++preCounter];
			/* 建設費 */
			cost_ = JInteger.ParseInt(ss[++preCounter]);
			/* 店舗価格 */
			price_ = JInteger.ParseInt(ss[++preCounter]);
			/* 購入費用 */
			kounyuuHiyou_ = JInteger.ParseInt(ss[++preCounter]);
			/* 撤去費 */
			removal_ = JInteger.ParseInt(ss[++preCounter]);
			/* 建設待機期間 */
			buildWaitWeek_ = JInteger.ParseInt(ss[++preCounter]);
			/* チップにまつわる所定の使用時間 */
			useTime_ = JInteger.ParseInt(ss[++preCounter]);
			/* 初期収益 */
			initEarnings_ = JInteger.ParseInt(ss[++preCounter]);
			/* パラメータA */
			paramA_ = JInteger.ParseInt(ss[++preCounter]);
			/* パラメータB */
			paramB_ = JInteger.ParseInt(ss[++preCounter]);
			/* アイテム */
			item_ = JInteger.ParseInt(ss[++preCounter]);
			/* アイテム作成数 */
			itemCount_ = JInteger.ParseInt(ss[++preCounter]);
			/* ボーナス人数 */
			bonusFriendNum_ = JInteger.ParseInt(ss[++preCounter]);
			/* ボーナス匹数 */
			bonusPetNum_ = JInteger.ParseInt(ss[++preCounter]);
			/* ボーナスパラメータ */
			bonusPetParam0_ = JInteger.ParseInt(ss[++preCounter]);
			// The six bonus parameters occupy six consecutive columns in this fixed order.
			bonusPetParam1_ = JInteger.ParseInt(ss[++preCounter]);
			bonusPetParam2_ = JInteger.ParseInt(ss[++preCounter]);
			bonusPetParam3_ = JInteger.ParseInt(ss[++preCounter]);
			bonusPetParam4_ = JInteger.ParseInt(ss[++preCounter]);
			bonusPetParam5_ = JInteger.ParseInt(ss[++preCounter]);
			/* 合体先のマップチップ */
			jointMapChip_ = JInteger.ParseInt(ss[++preCounter]);
			/* 親マップチップ */
			parentMapChip_ = JInteger.ParseInt(ss[++preCounter]);
			/* スクリプト */
			removalTermScript_ = EventData.ReadScript(ss[++preCounter]);
			/* 訪問アニメ */
			visitAnime_ = AppData.GetIntArray(ss[++preCounter]);
			/* 使用位置 */
			string usepos = ss[++preCounter];
			/* 向き切り替え */
			rotateFlag_ = JInteger.ParseInt(ss[++preCounter]);
			/* フラグ */
			flag_ = JInteger.ParseInt(ss[++preCounter]);
			/* 向き切り替え参照チップ */
			rotateRefId_ = JInteger.ParseInt(ss[++preCounter]);
			/* 参照チップ */
			refId_ = JInteger.ParseInt(ss[++preCounter]);
			/* サブフォーム */
			subform_ = (SubForm.TYPE)JInteger.ParseInt(ss[++preCounter]);
			/* ショップチャラ */
			shopChara_ = JInteger.ParseInt(ss[++preCounter]);
			/* NPCのチャラ */
			npcChara_ = JInteger.ParseInt(ss[++preCounter]);
			/* 終了イベント */
			termEvent_ = JInteger.ParseInt(ss[++preCounter]);
			/* 矢印を削除するイベント */
			termYazirushiSyuuryouEvent_ = JInteger.ParseInt(ss[++preCounter]);
			/* 同建築物にのみ有効なチップID */
			boroiChip_ = JInteger.ParseInt(ss[++preCounter]);
			/* 購入可能数 */
			kounyuubi_ = AppData.GetIntArray(ss[++preCounter]);
			// This is the last column read; the use-position text kept in usepos is parsed only at
			// the end, because how it is used depends on whether a resource manager exists.
			fukidashi_ = AppData.GetIntArray(ss[++preCounter]);

			// An empty structure becomes a single cell holding the chip's own id, which also
			// guarantees that structure_[0] exists for the checks below.
			if (structure_.Length == 0)
			{
				structure_ = new int[][] { new int[] { id_ } };
			}
			// Same fallback for frames, using the base frame as the single cell.
			if (structureFrame_.Length == 0)
			{
				structureFrame_ = new int[][] { new int[] { frame_ } };
			}

			/* マップに使われるデータの向きを修正 */
			int[][] buffer = JTool.MakeArray<int[][]>(sizeHeight_, sizeWidth_);
			{
				// -1 marks an empty cell; GetModelCount counts every cell that is not -1.
				for (int y = 0; y < buffer.Length; y++)
				{
					for (int x = 0; x < buffer[y].Length; x++)
					{
						buffer[y][x] = -1;
					}
				}
			}
			// A grid with more than one cell is copied into the sized buffer; a single cell is
			// placed at the bottom-right corner instead. Each source row must fit inside the
			// declared width and height.
			if (structure_.Length * structure_[0].Length > 1)
			{
				for (int y = 0; y < structure_.Length; y++)
				{
					for (int x = 0; x < structure_[y].Length; x++)
					{
						// A row as wide as the buffer is copied as is; a narrower row is mirrored
						// to the right edge. Example: width 3, row {a, b} gives {-1, b, a}.
						if (structure_[y].Length == buffer[y].Length)
						{
							buffer[y][x] = structure_[y][x];
						}
						else
						{
							buffer[y][buffer[y].Length - 1 - x] = structure_[y][x];
						}
					}
				}
				// The grid always ends up exactly sizeHeight_ by sizeWidth_.
				structure_ = buffer;
			}
			else
			{
				structure_ = buffer;
				// Example: a 2x2 chip with one cell becomes {{-1, -1}, {-1, id_}}, so the chip's
				// id sits in the bottom-right cell.
				structure_[sizeHeight_ - 1][sizeWidth_ - 1] = id_;
			}
			/* 表示用のデータに向きを修正 */
			buffer = JTool.MakeArray<int[][]>(sizeHeight_, sizeWidth_);
			{
				for (int y = 0; y < buffer.Length; y++)
				{
					for (int x = 0; x < buffer[y].Length; x++)
					{
						buffer[y][x] = -1;
					}
				}
			}
			// Frames are rebuilt with the same rules as the structure, so both grids line up cell
			// for cell.
			if (structureFrame_.Length * structureFrame_[0].Length > 1)
			{
				for (int y = 0; y < structureFrame_.Length; y++)
				{
					for (int x = 0; x < structureFrame_[y].Length; x++)
					{
						if (structureFrame_[y].Length == buffer[y].Length)
						{
							buffer[y][x] = structureFrame_[y][x];
						}
						else
						{
							buffer[y][buffer[y].Length - 1 - x] =
								structureFrame_[y][x];
						}
					}
				}
				structureFrame_ = buffer;
			}
			else
			{
				structureFrame_ = buffer;
				// This runs before frame_ is clamped below, so a negative base frame is still
				// stored here.
				structureFrame_[sizeHeight_ - 1][sizeWidth_ - 1] = frame_;
			}

			/* frame_を0未満にしない */
			if (frame_ < 0)
			{
				// Clamped after the frame grid is built; only usePos_ and later callers see the
				// non-negative value.
				frame_ = 0;
			}

			// Recomputed from the rebuilt grid, so these match the declared sizes.
			sizeHeight_ = structure_.Length;
			sizeWidth_ = structure_[0].Length;

			ResourceManager resMan = GetResourceManager();
			// Three cases: use-position text with resources shares the parsed positions across
			// every animation frame; no resources gives a single default entry; resources without
			// text derive positions from the sprites or fall back to defaults.
			if (usepos.Length > 0 && resMan != null)
			{
				Seb seb = resMan.seb[seb_];
				int maxFrame = seb.GetMaxFrame();
				usePos_ = JTool.MakeArray<int[][][]>(maxFrame, 1, 3);
				for (int i = 0; i < maxFrame; i++)
				{
					// The text is parsed once per frame, so every frame gets its own array with
					// the same content.
					usePos_[i] = AppData.GetInt2Array(usepos);
				}
				preCounter++;
			}
			else if (resMan == null)
			{
				// Without a resource manager, any use-position text is ignored and only one frame
				// entry is built.
				int maxFrame = 1;
				usePos_ = JTool.MakeArray<int[][][]>(maxFrame, 1, 3);
				for (int i = 0; i < maxFrame; i++)
				{
					// The first two slots receive the value of TYPE_TAKARABAKO.
					usePos_[i][0][0] = TYPE_TAKARABAKO;
					usePos_[i][0][1] = TYPE_TAKARABAKO;
					// The third slot holds a direction in 0..3, cycling with the frame index.
					usePos_[i][0][2] = i % 4;
					if (this.rotateRefId_ != -1)
					{
						// A chip with a rotation reference uses its base frame as the direction
						// instead.
						usePos_[i][0][2] = frame_;
					}
					// Chairs turn the direction by half a turn: 0 becomes 2, 1 becomes 3, and 3
					// becomes 1.
					if (type_ == ChipModel.TYPE_ISU)
					{
						/* 椅子のみ向き変更 */
						usePos_[i][0][2] = (usePos_[i][0][2] + 2) % 4;
					}
				}
			}
			else
			{
				preCounter++;
				Seb seb = resMan.seb[seb_];
				// Sprite positions are used only for a visitable chip or home whose animation has
				// more than one layer and whose last layer at the base frame has a negative value
				// in element 1.
				if ((Check(FLAG_VISIT) || type_ == TYPE_HOME) &&
					seb.GetLayersNum() > 1 &&
					seb.GetSprite(frame_, seb.GetLayersNum() - 1)[1] < 0)
				{
					int maxFrame = seb.GetMaxFrame();
					usePos_ = JTool.MakeArray<int[][][]>(maxFrame, 1, 3);
					for (int i = 0; i < maxFrame; i++)
					{
						int[][] spr = seb.GetSprites(i);
						// Elements 6 and 7 of each frame's last sprite supply the first two slots.
						usePos_[i][0][0] = spr[spr.Length - 1][6];
						usePos_[i][0][1] = spr[spr.Length - 1][7];
						usePos_[i][0][2] = i % 4;
						if (this.rotateRefId_ != -1)
						{
							usePos_[i][0][2] = frame_;
						}
						if (type_ == ChipModel.TYPE_ISU)
						{
							/* 椅子のみ向き変更 */
							usePos_[i][0][2] = (usePos_[i][0][2] + 2) % 4;
						}
					}
				}
				else
				{
					// Otherwise every frame gets the same default values as the no-resource case,
					// one entry per animation frame.
					int maxFrame = seb.GetMaxFrame();
					usePos_ = JTool.MakeArray<int[][][]>(maxFrame, 1, 3);
					for (int i = 0; i < maxFrame; i++)
					{
						usePos_[i][0][0] = TYPE_TAKARABAKO;
						usePos_[i][0][1] = TYPE_TAKARABAKO;
						usePos_[i][0][2] = i % 4;
						if (this.rotateRefId_ != -1)
						{
							usePos_[i][0][2] = frame_;
						}
						if (type_ == ChipModel.TYPE_ISU)
						{
							/* 椅子のみ向き変更 */
							usePos_[i][0][2] = (usePos_[i][0][2] + 2) % 4;
						}
					}
				}
			}
		}

		/* 構成が1マスではない */
		public bool CheckStructure()
		{
			// After Load this reflects the declared size, so a 1x1 chip returns false even though
			// its grid has been rebuilt.
			return (structure_.Length > 1 || structure_[0].Length > 1);
		}

		/* 新規ゲームのために設定を行う */
		public void NewGame()
		{
			// Clears the new mark before the state change, so only chips with FLAG_INIT start a
			// new game marked as new.
			new_ = false;
			/* 初期状態 */
			state_ = STATE_UNFINDED;
			/* 所持 */
			if (Check(FLAG_INIT))
			{
				// Goes through ChangeState, so the unfound-to-found transition sets new_ to true.
				ChangeState(STATE_FINDED);
			}
			kikonashiNokori_ = 0;
		}

		/* ストリームデータを受け取る */
		public void Deserialize(InputStream stream)
		{
			// Fields must be read in exactly the order Serialize writes them.
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			buildNum_ = StreamUtil.ReadInt(stream);
			kounyuuNum_ = StreamUtil.ReadInt(stream);
			kikonashiNokori_ = StreamUtil.ReadInt(stream);
		}

		/* ストリームデータを送る */
		public void Serialize(OutputStream os)
		{
			// state_ is narrowed to one signed byte, so only values from -128 to 127 round-trip.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, buildNum_);
			StreamUtil.WriteInt(os, kounyuuNum_);
			StreamUtil.WriteInt(os, kikonashiNokori_);
		}

		/* チップの状態を変更 */
		public void ChangeState(int state)
		{
			// new_ is raised only when moving into the found state; setting found again leaves
			// new_ unchanged.
			if (state_ != STATE_FINDED && state == STATE_FINDED)
			{
				/* 所有状態 */
				new_ = true;
			}
			state_ = state;
		}

		/* チップの横幅を取得 */
		public int GetWidthNum()
		{
			// Takes the larger of the declared width and the first row; after Load both are equal.
			int width = sizeWidth_;
			if (structure_[0].Length > width)
			{
				width = structure_[0].Length;
			}
			return width;
		}

		/* チップの縦幅を取得 */
		public int GetHeightNum()
		{
			int height = sizeHeight_;
			if (structure_.Length > height)
			{
				height = structure_.Length;
			}
			return height;
		}

		/* 1日の収益を取得 */
		public int GetEarnings()
		{
			int val = initEarnings_;
			return val;
		}

		/* 向き切り替えタイプか */
		public bool IsRotateModel()
		{
			/* 向きの切り替えチップを探す */
			if (rotateRefId_ != -1)
			{
				return true;
			}
			// Counts how many of the four low bits of rotateFlag_ are set; higher bits are
			// ignored.
			int counter = 0;
			for (int i = 0; i < ROTATE_COUNT; i++)
			{
				/* 向き切り替えチップのフラグ */
				if ((rotateFlag_ & (1 << i)) != 0)
				{
					counter++;
				}
			}
			// Example: rotateFlag_ 0b0101 has two bits set and returns true, while 0b0100 has one
			// and returns false.
			if (counter > 1) return true;
			return false;
		}

		/* チップ番号だけを数える */
		public int GetModelCount()
		{
			int count = 0;
			for (int y = 0; y < structure_.Length; y++)
			{
				for (int x = 0; x < structure_[y].Length; x++)
				{
					// Cells left at -1 by Load are skipped; a single-cell 2x2 chip counts 1.
					if (structure_[y][x] != -1)
					{
						count++;
					}
				}
			}
			return count;
		}

		/* パラメータを取得 */
		public int GetParam(int p)
		{
			// Starts at zero, so an unknown parameter index returns 0.
			int val = 0;
			if (p == PARAM_0)
			{
				val += GetEarnings();
			}
			else if (p == PARAM_1)
			{
				val += this.kounyuuHiyou_;
			}
			else if (p == PARAM_2)
			{
				val += paramA_;
			}
			else if (p == PARAM_3)
			{
				val += this.paramB_;
			}
			else if (p == PARAM_4)
			{
				val += item_;
			}
			return val;
		}

		/* 売却金額 */
		public int GetPrice()
		{
			int val = price_;
			return val;
		}

		/* レベルアップ価格 */
		public int GetLevelUpPrice()
		{
			// Example: a price of 150 gives a level-up price of 300.
			int val = GetPrice() * 2;
			return val;
		}

		/* パラメータ一覧を取得 */
		public int[][] GetParameters()
		{
			Vector<int[]> list = new Vector<int[]>();
			{
				// Only parameters 0 and 1 are listed, because PARAM_BASE_END is 2.
				for (int i = 0; i < PARAM_BASE_END; i++)
				{
					int val = GetParam(i);
					// Zero values are left out; example: earnings 0 and purchase cost 300 give
					// {{1, 300}}.
					if (val == 0) continue;
					list.AddElement(new int[] { i, val });
				}
			}
			int[][] ret = new int[list.Size()][];
			for (int i = 0; i < list.Size(); i++)
			{
				ret[i] = list.ElementAt(i);
			}
			return ret;
		}

		/* 建造物が建つまでの時間を測る */
		public long GetBuildWait()
		{
			// Converts the week count into the frame-based duration that AppData.GetWeekFrame
			// returns.
			long week = AppData.GetWeekFrame(buildWaitWeek_);
			return week;
		}

		/* 所持しているチップの数を返す */
		public int GetNum()
		{
			int num = apdat_.haveChipModels_[id_];
			// A chip with a reference id reports the count held for the referenced chip, so both
			// share one count.
			if (refId_ != -1)
			{
				num = apdat_.haveChipModels_[refId_];
			}
			return num;
		}

		/* アイテムを取得 */
		public ItemData GetItem()
		{
			// -1 means the chip has no item.
			if (item_ == -1) return null;
			return apdat_.itemData_[item_];
		}

		/* リソースを取得 */
		public ResourceManager GetResourceManager()
		{
			// resId_ indexes the shared chip resource table; Load calls this, so apdat_ is already
			// set by then.
			return apdat_.resChip_[resId_];
		}

		/* 購入可能数を取得 */
		public int GetKounyuuKanousuu()
		{
			// The day index is the stored value modulo 7, so kounyuubi_ needs seven entries;
			// example: a stored 10 selects entry 3, and with 5 allowed and 2 bought the result is
			// 3.
			int idx = apdat_.sysSave_.ints[ChipModel.CHIP_SHOP_BOUGU] % 7;
			return kounyuubi_[idx] - kounyuuNum_;
		}

		/* マップドロップダウンリストに表示するチップのためのNew! */
		public static bool IsNewMark()
		{
			// Checks the nine shop chips in a fixed order and stops at the first that shows a new
			// mark.
			bool ret = IsNewMark(ChipModel.CHIP_SHOP_ITEM);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_URANAI);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_KLAZIYA);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_SKILL);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_TATEMONO);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_BOUGU);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_GOUSEI);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_SAKABA);
			if (ret) return ret;
			ret = IsNewMark(ChipModel.CHIP_SHOP_HUKU);
			if (ret) return ret;
			return ret;
		}

		/* マップドロップダウンリストに表示する指定IDの建物のNew! */
		public static bool IsNewMark(int chipId)
		{
			// A shop whose term event has not yet happened never shows a mark, whatever its other
			// checks would say.
			ChipModel chip = apdat_.chipModels_[chipId];
			if (!apdat_.CheckAlreadyEvent(chip.termEvent_))
			{
				return false;
			}
			/* アイテム */
			if (chipId == ChipModel.CHIP_SHOP_ITEM)
			{
				// The item shop also needs event 14 before its item list is checked.
				if (!apdat_.CheckAlreadyEvent(14))
				{
					return false;
				}
				// The item shop is marked if any purchasable item within the current shop level is
				// still flagged new.
				for (int i = 0; i < apdat_.itemData_.Length; i++)
				{
					if (apdat_.itemData_[i] == null) continue;
					if (!apdat_.itemData_[i].purchase_) continue;
					// Items above the level held in save_.ints at index CHIP_ASURECHIKKU_JYOYU are
					// skipped.
					if (apdat_.itemData_[i].level_ >
						(int)apdat_.save_.ints[ChipModel.CHIP_ASURECHIKKU_JYOYU])
					{
						continue;
					}
					if (apdat_.itemData_[i].new_)
					{
						return true;
					}
				}
			}
			/* 占い */
			if (chipId == ChipModel.CHIP_SHOP_URANAI)
			{
				if (!apdat_.CheckAlreadyEvent(21))
				{
					return true;
				}
			}
			/* クラジヤ */
			if (chipId == ChipModel.CHIP_SHOP_KLAZIYA)
			{
				// Marked while event 19 has not happened, or after event 40 while event 55 has
				// not.
				if (!apdat_.CheckAlreadyEvent(19))
				{
					return true;
				}
				else if (apdat_.CheckAlreadyEvent(40))
				{
					if (!apdat_.CheckAlreadyEvent(55))
					{
						return true;
					}
				}
			}
			/* スキル */
			if (chipId == ChipModel.CHIP_SHOP_SKILL)
			{
				if (!apdat_.CheckAlreadyEvent(69))
				{
					return true;
				}
				else if (apdat_.CheckAlreadyEvent(ChipModel.CHIP_SHOP_ITEM))
				{
					if (!apdat_.CheckAlreadyEvent(56))
					{
						return true;
					}
				}
			}
			/* 店舗 */
			if (chipId == ChipModel.CHIP_SHOP_TATEMONO)
			{
				if (!apdat_.CheckAlreadyEvent(17))
				{
					return true;
				}
			}
			/* 武器 */
			if (chipId == ChipModel.CHIP_SHOP_BUKI)
			{
				if (!apdat_.CheckAlreadyEvent(15))
				{
					return true;
				}
				// The weapon and armour shops scan the same equipment list and differ only in the
				// type accepted: 0 here, 1 for armour.
				for (int i = 0; i < apdat_.equipData_.Length; i++)
				{
					if (apdat_.equipData_[i] == null) continue;
					if (!apdat_.equipData_[i].Check(4)) continue;
					if (apdat_.equipData_[i].shoplevel_ >
						(int)apdat_.save_.ints[ChipModel.CHIP_ASURECHIKKU_JYOYU])
					{
						continue;
					}
					if (apdat_.equipData_[i].type_ != 0)
					{
						continue;
					}
					if (apdat_.equipData_[i].new_)
					{
						return true;
					}
				}
			}
			/* 防具 */
			if (chipId == ChipModel.CHIP_SHOP_BOUGU)
			{
				if (!apdat_.CheckAlreadyEvent(16))
				{
					return true;
				}
				for (int i = 0; i < apdat_.equipData_.Length; i++)
				{
					if (apdat_.equipData_[i] == null) continue;
					if (!apdat_.equipData_[i].Check(4)) continue;
					if (apdat_.equipData_[i].shoplevel_ >
						(int)apdat_.save_.ints[ChipModel.CHIP_ASURECHIKKU_JYOYU])
					{
						continue;
					}
					if (apdat_.equipData_[i].type_ != 1)
					{
						continue;
					}
					if (apdat_.equipData_[i].new_)
					{
						return true;
					}
				}
			}
			/* 合成 */
			if (chipId == ChipModel.CHIP_SHOP_GOUSEI)
			{
				if (!apdat_.CheckAlreadyEvent(18))
				{
					return true;
				}
			}
			/* 酒場 */
			if (chipId == ChipModel.CHIP_SHOP_SAKABA)
			{
				// The tavern is marked if any request in state 1 is still flagged new.
				for (int i = 0; i < apdat_.iraiData_.Length; i++)
				{
					if (apdat_.iraiData_[i] == null) continue;
					if (apdat_.iraiData_[i].state_ != 1) continue;
					if (apdat_.iraiData_[i].new_)
					{
						return true;
					}
				}
			}
			/* 教会 */
			if (chipId == ChipModel.CHIP_SHOP_HUKU)
			{
				if (!apdat_.CheckAlreadyEvent(96))
				{
					return true;
				}
			}
			// Each chip id matches at most one branch above, so reaching here means none of its
			// checks succeeded.
			return false;
		}

		/* 1日の精算可能数 */
		public int GetItemSeisanKosuu()
		{
			// Example: 15000 falls in the second band and returns 2; anything above 36000, or zero
			// or less, returns 0.
			if (itemCount_ <= 0)
			{
				return 0;
			}
			if (itemCount_ <= 12000)
			{
				return 3;
			}
			if (itemCount_ <= 24000)
			{
				return 2;
			}
			if (itemCount_ <= 36000)
			{
				return 1;
			}
			return 0;
		}
	}
}
