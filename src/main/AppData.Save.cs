using java.io;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.io;
using bririlin.unity.native;
using bririlin.unity.system;
using bririlin.unity.util;
using data;
using game;

namespace main
{
	/// <summary>
	/// The saves, in store 0 of the record store:
	///   record 0  the system save (sysSave_, a Property)
	///   record 1  the game save of slot 0 (save_, a SecureProperty); slot s is record 1 + s
	///   record 2  the system save before the last one
	///   record 3  the game save record 5 held before
	///   record 4  the last system save again
	///   record 5  the game save record 1 held before the last save with backup
	/// A system save is also kept in the "sys" preference. BootForm falls back on records 4
	/// and 2 and the preference, TitleForm on records 5 and 3.
	/// </summary>
	public partial class AppData
	{
		/// <summary>version of the app, kept in the saves</summary>
		private const int VERSION = 119;

		//================================
		// セーブデータの形 (head, ints, lngs, strs, bins)
		//================================

		/// <summary>head of the system save: layout 0, version 1</summary>
		public static readonly int[] defSysSaveP_ = new int[]{0, 1};
		/// <summary>
		/// 1 flags, 2 debug state, 3 BGM volume (0-5), 4 SE volume (0-5), 5 registration, 6-7
		/// state of save slots 0-1 (-1 empty), 8-9 record of each slot's last save (-1 none), 10
		/// slot in use, 11 speed unlocked, 12-13 display settings, 14 pad mode, 15-16 review
		/// prompt, 19 data migration (-1 none, 0 code issued, 1 moved), 20 ads off, 21
		/// subscription, 22 days logged in, 23 days in a row, 24 autosave on, 25 reviewed, 26
		/// terms accepted.
		/// </summary>
		public static readonly int[] defSysSaveI_ = new int[]{
			0, 0, 0, 3, 3, 0, -1, -1, -1, -1,
			0, 0, 0, 0, 0, 0, 0, 0, 0, -1,
			0, 0, 0, 0, 1, 0, 0,
		};
		/// <summary>0-1 high score and net high score, 2-3 the same for the money ranking</summary>
		public static readonly long[] defSysSaveL_ = new long[4];
		/// <summary>
		/// 0-1 labels of the scores, 3 town name and 5 first value of the game save (copied
		/// once), 12 time zone, 13 data migration code, 14 server message.
		/// </summary>
		public static readonly string[] defSysSaveS_ = new string[15];
		/// <summary>0 the service's block (BririlinBase.Write)</summary>
		public static readonly byte[][] defSysSaveB_ = new byte[1][];

		/// <summary>head of the game save: layout 1, version 1</summary>
		public static readonly int[] defSaveP_ = new int[]{1, 1};
		/// <summary>
		/// 0-3 game year, month, day, second of the day; 4-5 cursor; 6 version of the app that
		/// wrote the save; 9 music; 10 drawing quality; 11 speed; 14 next human id; 15 night
		/// shade; 17 research points; 36 map seed; 37 footsteps; 39 achievement rank; 40 friend
		/// points; 41-43 fortune (-1 none); 47-56 login bonus; 57 bonus day; 68 item box size;
		/// 74-82 extra character slots; 83-84 extra towns; the rest flags and counters of the
		/// menus and events.
		/// </summary>
		public static readonly int[] defSaveI_ = NewSaveInts();
		/// <summary>
		/// 0 money, 1 clock offset, 2 storehouse money, 3 last login, 4 last save, 6 timer
		/// start, 7 play time.
		/// </summary>
		public static readonly long[] defSaveL_ = new long[8];
		/// <summary>0 town name</summary>
		public static readonly string[] defSaveS_ = new string[1];
		/// <summary>
		/// 0 the service's block (BririlinBase.WriteGame), 1 the tables (WriteTables), 2 the
		/// world (WriteWorld).
		/// </summary>
		public static readonly byte[][] defSaveB_ = new byte[3][];

		private static int[] NewSaveInts()
		{
			int[] ints = new int[85];
			ints[6] = VERSION;
			ints[9] = 29;
			ints[10] = 1;
			ints[41] = -1;
			ints[42] = -1;
			ints[43] = -1;
			// the item box holds 20 kinds at first (GetItemBoxNumMax; expanded 5 at a time)
			ints[68] = 20;
			return ints;
		}

		//================================
		// セーブデータ
		//================================

		public Property sysSave_;
		/// <summary>the game save, null while no game is loaded</summary>
		public SecureProperty save_;
		/// <summary>slot of the game in play</summary>
		public static int currentSaveSlot_ = 0;
		/// <summary>version of the app that wrote the loaded game save</summary>
		public static int last_save_version_ = VERSION;
		/// <summary>how far the last SaveGame got, for its error message</summary>
		public int saveLine_;

		//================================
		// システムデータ
		//================================

		/// <summary>
		/// Fresh system data.
		/// </summary>
		public void InitSystemSaveData()
		{
			sysSave_ = new Property(defSysSaveP_, defSysSaveI_, defSysSaveL_, defSysSaveS_, defSysSaveB_);
			currentSaveSlot_ = 0;
		}

		/// <summary>
		/// Loads the system save from bytes, or from record 0 when bytes is null. False when there
		/// is none (a first start); a save that does not parse throws and sysSave_ stays as it
		/// was.
		/// </summary>
		public bool LoadSystem(byte[] bytes)
		{
			if (bytes == null)
			{
				bytes = RecordStore.ReadRecord(0, 0);
			}
			if (bytes == null || bytes.Length <= 0)
			{
				return false;
			}
			Property prop = new Property(defSysSaveP_, defSysSaveI_, defSysSaveL_, defSysSaveS_, defSysSaveB_);
			prop.Load(bytes);
			sysSave_ = prop;
			currentSaveSlot_ = sysSave_.ints[10];
			return true;
		}

		/// <summary>
		/// Writes the system save, with the service's block once the service is up, to record 0,
		/// the one before it to record 2, and again to record 4 and the "sys" preference.
		/// </summary>
		public void SaveSystem()
		{
			if (sysSave_ == null)
			{
				return;
			}
			BririlinBase service = BririlinBase.GetInstance();
			if (service != null && service.IsInit())
			{
				sysSave_.bins[0] = service.Write();
			}
			byte[] data = sysSave_.Write();
			byte[] before = RecordStore.ReadRecord(0, 0);
			RecordStore.WriteRecord(0, 0, data);
			if (before != null && before.Length > 0)
			{
				RecordStore.WriteRecord(0, 2, before);
			}
			RecordStore.WriteRecord(0, 4, data);
			BririlinPlugin.SetPreference("sys", data);
		}

		//================================
		// ゲームデータ
		//================================

		/// <summary>
		/// A new game in slot: fresh save, tables and world, the towns and the lobby, and the
		/// player's character made from human at home in the first town.
		/// </summary>
		public void NewGame(int slot, string townName, Human human)
		{
			currentSaveSlot_ = slot;
			sysSave_.ints[10] = slot;
			save_ = new SecureProperty(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			save_.strs[0] = townName;
			last_save_version_ = VERSION;
			gameStartMillSecond_ = -1;
			_research_point_sub_temp = 0;
			NewGameTables();
			ClearWorld();
			haveChipModels_ = new int[chipModels_.Length];
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] != null)
				{
					haveChipModels_[i] = chipModels_[i].haveNum_;
				}
			}
			scene_ = new Scene();
			// The towns and the lobby are made now; only the towns found from the start can be
			// lived in, the others wait to be bought (save_.ints[83], [84]).
			for (int i = 0; i < mapData_.Length; i++)
			{
				MapData data = mapData_[i];
				if (data == null || !(data.Check(MapData.FLAG_TOWN) || data.Check(MapData.FLAG_LOBBY)))
				{
					continue;
				}
				Map map = scene_.AddMap(data);
				map.enable_ = !data.Check(MapData.FLAG_TOWN) || data.Check(MapData.FLAG_INIT_FIND);
			}
			AddNewHuman(human);
		}

		/// <summary>
		/// Empties the world for a new or loaded game.
		/// </summary>
		private void ClearWorld()
		{
			humans_ = new Vector<Human>();
			equips_ = new Vector<Equip>();
			battle_ = null;
			itemSouko_ = new Vector<ItemData>();
			eventNum_ = new int[eventData_.Length];
			haveChipModels_ = new int[chipModels_.Length];
			friendHistory_ = new Vector<FriendHistory>();
			friendRecastTime_ = new Vector<FriendRecastTime>();
			machiokoshi_ = new Vector<MachiOkoshi>();
			recordReports_ = NewRecordReports();
			delayEvents_ = new Vector<DelayEvent>();
			delayForms_ = new Vector<global::form.SubForm>();
			residents_ = new Vector<Human>();
			ResetCacheNum();
		}

		public void LoadGame(int slot)
		{
			LoadGame(slot, true, null);
		}

		/// <summary>
		/// Loads the game of slot from record, or when record is null from the slot's record
		/// (the one its last save went to when normal, otherwise record 1 + slot). A record that
		/// is missing, does not parse or does not read back whole throws, so that TitleForm can
		/// try the backups.
		/// </summary>
		public void LoadGame(int slot, bool normal, byte[] record)
		{
			if (record == null)
			{
				int id = 1 + slot;
				if (normal && sysSave_.ints[8 + slot] > 0)
				{
					id = sysSave_.ints[8 + slot];
				}
				record = RecordStore.ReadRecord(0, id);
			}
			if (record == null || record.Length <= 0)
			{
				throw new System.IO.IOException("no game save in slot " + slot);
			}
			SecureProperty save = new SecureProperty(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			save.Load(record);
			if (save.bins[1] == null || save.bins[2] == null)
			{
				throw new System.IO.IOException("game save without its data");
			}
			currentSaveSlot_ = slot;
			sysSave_.ints[10] = slot;
			save_ = save;
			last_save_version_ = save_.ints[6];
			save_.ints[6] = VERSION;
			gameStartMillSecond_ = -1;
			_research_point_sub_temp = 0;
			NewGameTables();
			ClearWorld();
			// Friends first: the humans look their friend up while they load.
			BririlinBase service = BririlinBase.GetInstance();
			if (service != null)
			{
				service.LoadGame(save_.bins[0]);
			}
			ReadTables(save_.bins[1]);
			ReadWorld(save_.bins[2]);
		}

		/// <summary>
		/// Writes the game save to its record. With backup, the save there before goes to record
		/// 5 first and the one in record 5 to record 3. Unless forced, nothing is written while
		/// autosave is off.
		/// </summary>
		public void SaveGame(bool backup, bool force)
		{
			if (save_ == null)
			{
				return;
			}
			if (!force && !IsAutoSaveEnable())
			{
				return;
			}
			saveLine_ = 0;
			save_.lngs[4] = GetTimeMillis();
			BririlinBase service = BririlinBase.GetInstance();
			if (service != null && service.IsInit())
			{
				saveLine_ = 1;
				save_.bins[0] = service.WriteGame();
			}
			saveLine_ = 2;
			save_.bins[1] = WriteTables();
			saveLine_ = 3;
			save_.bins[2] = WriteWorld();
			saveLine_ = 4;
			byte[] data = save_.Write();
			int id = 1 + currentSaveSlot_;
			if (backup)
			{
				saveLine_ = 5;
				byte[] backup1 = RecordStore.ReadRecord(0, 5);
				if (backup1 != null && backup1.Length > 0)
				{
					RecordStore.WriteRecord(0, 3, backup1);
				}
				byte[] before = RecordStore.ReadRecord(0, id);
				if (before != null && before.Length > 0)
				{
					RecordStore.WriteRecord(0, 5, before);
				}
			}
			saveLine_ = 6;
			RecordStore.WriteRecord(0, id, data);
			saveLine_ = 7;
			if (sysSave_.ints[8 + currentSaveSlot_] != id)
			{
				sysSave_.ints[8 + currentSaveSlot_] = id;
				SaveSystem();
			}
			saveLine_ = 8;
		}

		public void SaveGame()
		{
			SaveGame(false, true);
		}

		/// <summary>
		/// Saves the game and the system data (the login days among them) while autosave is on,
		/// and shows that it did. A failure is logged and play goes on.
		/// </summary>
		public void AutoSave()
		{
			if (save_ == null || !IsAutoSaveEnable())
			{
				return;
			}
			try
			{
				OnSaveGame(false);
				autoSaveInfoFrame_ = 20;
			}
			catch (System.Exception e)
			{
				if (Config.PRINT)
				{
					Log.Info(e);
				}
			}
		}

		/// <summary>
		/// Saves the game and the system data after the game's time was set again.
		/// </summary>
		public void OnSaveGame(bool force)
		{
			SaveGame(false, force);
			SaveSystem();
		}

		/// <summary>
		/// The world's part of the game save, in this order: the scene (maps and history), the
		/// player's equipment, the humans, the quest in play, the town promotions, the friend
		/// history, the friends resting, the storehouse items, the event counts, the chips in
		/// stock and the reports. Humans refer to equipment by its place in equips_ and maps by
		/// their id, so equipment and scene come first.
		/// </summary>
		private byte[] WriteWorld()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			scene_.Serialize(os);
			StreamUtil.WriteInt(os, equips_.Size());
			for (int i = 0; i < equips_.Size(); i++)
			{
				equips_.ElementAt(i).Serialize(os);
			}
			SerializeHumans(os, humans_);
			StreamUtil.WriteBoolean(os, battle_ != null);
			if (battle_ != null)
			{
				battle_.Serialize(os);
			}
			StreamUtil.WriteInt(os, machiokoshi_.Size());
			for (int i = 0; i < machiokoshi_.Size(); i++)
			{
				machiokoshi_.ElementAt(i).Serialize(os);
			}
			StreamUtil.WriteInt(os, friendHistory_.Size());
			for (int i = 0; i < friendHistory_.Size(); i++)
			{
				friendHistory_.ElementAt(i).Serialize(os);
			}
			StreamUtil.WriteInt(os, friendRecastTime_.Size());
			for (int i = 0; i < friendRecastTime_.Size(); i++)
			{
				FriendRecastTime recast = friendRecastTime_.ElementAt(i);
				StreamUtil.WriteLong(os, recast.friendId_);
				StreamUtil.WriteLong(os, recast.second_);
			}
			StreamUtil.WriteInt(os, itemSouko_.Size());
			for (int i = 0; i < itemSouko_.Size(); i++)
			{
				StreamUtil.WriteInt(os, itemSouko_.ElementAt(i).id_);
			}
			StreamUtil.WriteInt(os, eventNum_.Length);
			for (int i = 0; i < eventNum_.Length; i++)
			{
				StreamUtil.WriteInt(os, eventNum_[i]);
			}
			StreamUtil.WriteInt(os, haveChipModels_.Length);
			for (int i = 0; i < haveChipModels_.Length; i++)
			{
				StreamUtil.WriteInt(os, haveChipModels_[i]);
			}
			for (int i = 0; i < recordReports_.Length; i++)
			{
				for (int j = 0; j < recordReports_[i].Length; j++)
				{
					for (int k = 0; k < recordReports_[i][j].Length; k++)
					{
						StreamUtil.WriteLong(os, recordReports_[i][j][k]);
					}
				}
			}
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}

		/// <summary>
		/// Reads WriteWorld's bytes back, then lets maps and humans link up with each other.
		/// Event counts and chips in stock of ids past the saved ones stay 0.
		/// </summary>
		private void ReadWorld(byte[] data)
		{
			ByteArrayInputStream in_ = new ByteArrayInputStream(data);
			scene_ = new Scene();
			scene_.Deserialize(in_);
			int n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				Equip equip = new Equip();
				equip.Deserialize(in_);
				equips_.AddElement(equip);
			}
			humans_ = DeserializeHumans(in_);
			if (humans_ == null)
			{
				humans_ = new Vector<Human>();
			}
			if (StreamUtil.ReadBoolean(in_))
			{
				battle_ = new Battle();
				battle_.Deserialize(in_);
			}
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				MachiOkoshi okoshi = new MachiOkoshi();
				okoshi.Deserialize(in_);
				machiokoshi_.AddElement(okoshi);
			}
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				FriendHistory history = new FriendHistory();
				history.Deserialize(in_);
				friendHistory_.AddElement(history);
			}
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				FriendRecastTime recast = new FriendRecastTime();
				recast.friendId_ = StreamUtil.ReadLong(in_);
				recast.second_ = StreamUtil.ReadLong(in_);
				friendRecastTime_.AddElement(recast);
			}
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				itemSouko_.AddElement(itemData_[StreamUtil.ReadInt(in_)]);
			}
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				int num = StreamUtil.ReadInt(in_);
				if (i < eventNum_.Length)
				{
					eventNum_[i] = num;
				}
			}
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++)
			{
				int num = StreamUtil.ReadInt(in_);
				if (i < haveChipModels_.Length)
				{
					haveChipModels_[i] = num;
				}
			}
			for (int i = 0; i < recordReports_.Length; i++)
			{
				for (int j = 0; j < recordReports_[i].Length; j++)
				{
					for (int k = 0; k < recordReports_[i][j].Length; k++)
					{
						recordReports_[i][j][k] = StreamUtil.ReadLong(in_);
					}
				}
			}
			in_.Close();
			for (int i = 0; i < humans_.Size(); i++)
			{
				humans_.ElementAt(i).Deserialize2();
			}
			scene_.DeserializeFinal();
		}
	}
}
