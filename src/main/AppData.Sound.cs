namespace main
{
	public partial class AppData
	{
		/// <summary>
		/// File name of each record of the record stores, [store][record]: store 0 the saves,
		/// store 1 the data that ships (record 1 of store 1 is the sound pack BootForm loads).
		/// </summary>
		public static readonly string[][] RSFILENAMESS = new string[][]{
			new string[]{
				"system.dat", "game.dat", "system_bak.dat", "game_bak.dat", "system_bak2.dat", "game_bak2.dat",
			},
			new string[]{
				"tables.jar", "sound.dat", "title.dat", "com.dat", "", "num.dat", "game.dat", "maps.jar",
			},
		};

		/// <summary>
		/// The sound pack, loaded by BootForm.Load from RSFILENAMESS[1][1].
		/// </summary>
		public bririlin.unity.ui.ResourceManager resSound_;

		/// <summary>
		/// Number of sounds in the sound pack (resSound_.sound).
		/// </summary>
		private const int SOUND_NUM = 70;

		/// <summary>
		/// The sounds that are background music: they loop and play on the BGM channel. 27
		/// title, 28 battle, 29 town and lobby, 31 quest cleared, 48-58 the battle maps and the
		/// bosses. 30 (the clear fanfare) and 68 play once, so they are sound effects.
		/// </summary>
		public static readonly int[] BGM = new int[]{
			27, 28, 29, 31, 48, 49, 50, 51, 52, 54, 55, 56, 57, 58,
		};

		/// <summary>
		/// Every other sound of the pack: effects and jingles, on the SE channel.
		/// </summary>
		public static readonly int[] SE = new int[]{
			0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
			10, 11, 12, 13, 14, 15, 16, 17, 18, 19,
			20, 21, 22, 23, 24, 25, 26, 30, 32, 33,
			34, 35, 36, 37, 38, 39, 40, 41, 42, 43,
			44, 45, 46, 47, 53, 59, 60, 61, 62, 63,
			64, 65, 66, 67, 68, 69,
		};

		/// <summary>
		/// Requests of sound effects for PlaySeFinal, per sound: 0 none, otherwise the priority.
		/// </summary>
		public int[] playSeTable_ = new int[SOUND_NUM];
		/// <summary>time each sound effect was last played</summary>
		public long[] playSeTime_ = new long[SOUND_NUM];
		public int playSeCount_;
		public int[] playSeFinal_table;

		/// <summary>
		/// The town's music, played where no form chooses its own.
		/// </summary>
		public int GetMainBGM()
		{
			return 29;
		}
	}
}
