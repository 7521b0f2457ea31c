using java.lang;
using java.util;
using bririlin.unity.ad;
using bririlin.unity.form;
using bririlin.unity.ui;
using form;

namespace main
{
	/// <summary>
	/// Named int slots of the game save (save_.ints).
	/// </summary>
	public enum SAVE_INT
	{
		RESEARCH_POINT = 17,
		ZISSEKI_RANK = 39,
	}

	/// <summary>
	/// Named long slots of the game save (save_.lngs).
	/// </summary>
	public enum SAVE_LONG
	{
		/// <summary>money kept in the storehouse, taken out into lngs[0] by the player</summary>
		MONEY = 2,
	}

	public partial class AppData
	{
		public enum RSRES { GAME, COM, FORM_EDITOR }

		private static AppData instance_;

		//================================
		// フォーム
		//================================

		public BootForm frmBoot_;
		public TitleForm frmTitle_;
		public GameForm frmGame_;
		public BattleForm frmBattle_;
		public LobbyForm frmLobby_;

		public Canvas canvas_;

		//================================
		// 広告
		//================================

		/// <summary>builds with the promotion screen of other apps</summary>
		public static bool lineup_ = false;
		/// <summary>the boot shows a full-screen ad once the service has started</summary>
		public static bool showAd_ = false;
		public static InterstitialAd interstitial_;
		/// <summary>thread showing an ad between battles; null while none is up</summary>
		public static JThread thAd_;
		/// <summary>time the ad on screen was shown, -1 when none</summary>
		public static long adMillsecond_ = -1;

		//================================
		// 定数
		//================================

		/// <summary>
		/// The four neighbours, in direction order 0 up, 1 right, 2 down, 3 left (x, y).
		/// </summary>
		public static readonly int[][] DIRECT1 = new int[][]{
			new int[]{ 0,-1},
			new int[]{ 1, 0},
			new int[]{ 0, 1},
			new int[]{-1, 0},
		};
		/// <summary>direction of each DIRECT1 entry (KoMapData.DIR_*)</summary>
		public static readonly int[] DIRECT1_DIR = new int[]{0, 1, 2, 3};
		/// <summary>
		/// The eight cells around one, clockwise from the one above.
		/// </summary>
		public static readonly int[][] DIRECT3 = new int[][]{
			new int[]{ 0,-1},
			new int[]{ 1,-1},
			new int[]{ 1, 0},
			new int[]{ 1, 1},
			new int[]{ 0, 1},
			new int[]{-1, 1},
			new int[]{-1, 0},
			new int[]{-1,-1},
		};
		/// <summary>
		/// The four neighbours searched by the route finder; DIRECT4_DIR gives each one's
		/// direction, which is also its index in DIRECT1.
		/// </summary>
		public static readonly int[][] DIRECT4 = new int[][]{
			new int[]{ 0,-1},
			new int[]{ 1, 0},
			new int[]{ 0, 1},
			new int[]{-1, 0},
		};
		public static readonly int[] DIRECT4_DIR = new int[]{0, 1, 2, 3};

		/// <summary>
		/// Places in a queue by the chip model's queue type: {side, forward} for a line facing up
		/// (direction 0), the first entry at the front; GetOrderPosition turns them to the
		/// queue's direction and doubles them. Forward is negative: the line grows away from the
		/// building.
		/// </summary>
		public static readonly int[][][] QUEUE_OFFSET = new int[][][]{
			// 0 一列
			new int[][]{
				new int[]{0, 0}, new int[]{0, -4}, new int[]{0, -8}, new int[]{0, -12},
				new int[]{0, -16}, new int[]{0, -20}, new int[]{0, -24}, new int[]{0, -28},
			},
			// 1 間隔の広い一列
			new int[][]{
				new int[]{0, 0}, new int[]{0, -6}, new int[]{0, -12}, new int[]{0, -18},
				new int[]{0, -24}, new int[]{0, -30},
			},
			// 2 ジグザグ
			new int[][]{
				new int[]{0, 0}, new int[]{3, -4}, new int[]{-3, -8}, new int[]{3, -12},
				new int[]{-3, -16}, new int[]{3, -20}, new int[]{-3, -24},
			},
			// 3 二列
			new int[][]{
				new int[]{-3, 0}, new int[]{3, 0}, new int[]{-3, -5}, new int[]{3, -5},
				new int[]{-3, -10}, new int[]{3, -10}, new int[]{-3, -15}, new int[]{3, -15},
			},
		};

		/// <summary>
		/// Name of each equipment rank (EquipData.rank_), as long as EquipData.KAITORI_KAKAKU.
		/// </summary>
		public static readonly string[] GRADE_NAME = new string[]{
			"-", "E", "D", "C", "B", "A", "S", "SS",
		};

		/// <summary>
		/// The events shown the first time a menu is opened (quest, request, lobby, shops...).
		/// </summary>
		public static readonly int[] MENU_EVENT = new int[]{
			0, 35, 55, 56, 67, 80, 81, 86, 93, 139, 141, 142, 143, 144, 146, 167,
		};

		/// <summary>
		/// save_.ints slots: footsteps walked, and the fortune in effect (its kind, rank and
		/// result: uranaiData_[kind].GetKoukaValue(rank, result)).
		/// </summary>
		public const int INT_ASIATO_LOCAL = 37;
		public const int INT_URANAI_SECRET = 41;
		public const int INT_URANAI_UNSEI = 42;
		public const int INT_URANAI_JOHO = 43;

		//================================
		// 乱数
		//================================

		public static JRandom random = new JRandom();

		/// <summary>position in RANDOM_ADD of the repeatable generator (_srandom)</summary>
		public static int _seed = 0;

		/// <summary>
		/// Digits the repeatable generator walks: the same seed always gives the same maps.
		/// </summary>
		public static readonly int[] RANDOM_ADD = new int[]{
			3, 1, 4, 1, 5, 9, 2, 6, 5, 3, 5, 8, 9, 7, 9, 3, 2, 3, 8, 4,
			6, 2, 6, 4, 3, 3, 8, 3, 2, 7, 9, 5, 0, 2, 8, 8, 4, 1, 9, 7,
			1, 6, 9, 3, 9, 9, 3, 7, 5, 1, 0, 5, 8, 2, 0, 9, 7, 4, 9, 4,
			4, 5, 9, 2, 3, 0, 7, 8, 1, 6, 4, 0, 6, 2, 8, 6, 2, 0, 8, 9,
			9, 8, 6, 2, 8, 0, 3, 4, 8, 2, 5, 3, 4, 2, 1, 1, 7, 0, 6, 7,
			9, 8, 2, 1, 4, 8, 0, 8, 6, 5, 1, 3, 2, 8, 2, 3, 0, 6, 6, 4,
			7, 0, 9, 3, 8, 4, 4, 6, 0, 9, 5, 5, 0, 5, 8, 2, 2, 3, 1, 7,
		};

		//================================
		// 生成
		//================================

		private AppData()
		{
			canvas_ = Canvas.GetInstance();
		}

		/// <summary>
		/// The one AppData. The forms are made right after it, because their constructors ask
		/// for it.
		/// </summary>
		public static AppData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new AppData();
				instance_.frmBoot_ = new BootForm();
				instance_.frmTitle_ = new TitleForm();
				instance_.frmGame_ = new GameForm();
				instance_.frmBattle_ = new BattleForm();
				instance_.frmLobby_ = new LobbyForm();
			}
			return instance_;
		}

		//================================
		// フォーム
		//================================

		/// <summary>
		/// True when form is anywhere in the form stack.
		/// </summary>
		public bool ExistForm(FormBase form)
		{
			if (form == null)
			{
				return false;
			}
			FormManager formManager = FormManager.GetInstance();
			for (int i = 0; i < formManager.GetFormsNum(); i++)
			{
				if (formManager.GetForm(i) == form)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when form is on top of the form stack.
		/// </summary>
		public bool IsTopForm(FormBase form)
		{
			FormManager formManager = FormManager.GetInstance();
			if (form == null || formManager.GetFormsNum() == 0)
			{
				return false;
			}
			return formManager.GetTopForm() == form;
		}

		/// <summary>
		/// True when the soft key showing this label was pushed this frame (the labels are the
		/// canvas's, SOFT1 left and SOFT2 right).
		/// </summary>
		public bool IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT soft)
		{
			string label = MyFormEditor.SoftLabel.softLabels_[soft];
			if (label.Length == 0)
			{
				return false;
			}
			if (canvas_.CheckKeyPulse(1 << 21) && label.Equals(canvas_.GetSoftLabelL()))
			{
				return true;
			}
			if (canvas_.CheckKeyPulse(1 << 22) && label.Equals(canvas_.GetSoftLabelR()))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// As above, or key pushed.
		/// </summary>
		public bool IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT soft, int key)
		{
			return IsPushSoftLabel(soft) || canvas_.CheckKeyPulse(key);
		}

		//================================
		// 計算
		//================================

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static long Clamp(long value, long min, long max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static int ClampMin(int value, int min)
		{
			return value < min ? min : value;
		}

		public static long ClampMin(long value, long min)
		{
			return value < min ? min : value;
		}

		public static float ClampMin(float value, float min)
		{
			return value < min ? min : value;
		}

		public static int ClampMax(int value, int max)
		{
			return value > max ? max : value;
		}

		public static long ClampMax(long value, long max)
		{
			return value > max ? max : value;
		}

		public static float ClampMax(float value, float max)
		{
			return value > max ? max : value;
		}

		/// <summary>
		/// Sets every entry of array to value.
		/// </summary>
		public static void ArrayInit(int[] array, int value)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = value;
			}
		}

		/// <summary>
		/// Swaps two entries.
		/// </summary>
		public static void ArrayChange(int[] array, int index1, int index2)
		{
			int tmp = array[index1];
			array[index1] = array[index2];
			array[index2] = tmp;
		}

		public static void Gc()
		{
			System.GC.Collect();
		}
	}
}
