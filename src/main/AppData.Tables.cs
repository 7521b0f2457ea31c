/*
 * Holds the master tables, indexed by id, and the text arrays, and moves the state of the table
 * rows through a new game and the save. NewGameTables resets every row that exists. WriteTables
 * turns a fixed subset of the tables into one byte array, in a fixed order, with each row as its
 * own block. ReadTables consumes that array in the same order and uses ReadRow to unwrap each
 * block. The table order and the set of tables must match exactly between WriteTables and
 * ReadTables, so any table added to the save must be added at the same position in both methods.
 */
using java.io;
using bririlin.unity.util;
using data;

namespace main
{
	public partial class AppData
	{
		//================================
		// マスタ (BootForm が読み込む、添字は id)
		//================================

		public string[] characterSource_;
		/// <summary>
		/// Rows are indexed by id and a slot may be null; every loop in this file checks for null
		/// before using a row.
		/// </summary>
		public Character[] characters_;
		public ChipModel[] chipModels_;
		/// <summary>
		/// Neither reset by NewGameTables nor written to the save here; the same holds for
		/// actionData_, hintData_, levelUpData_ and zissekiRankData_.
		/// </summary>
		public EventData[] eventData_;
		public ItemData[] itemData_;
		/// <summary>
		/// Reset by NewGameTables but not saved, as are komapData_, chipConvData_, visitAnimeData_,
		/// questGroupData_, tokutyouData_, uranaiData_, takarabakoEquipData_, gouseiCharacterData_
		/// and skillKaizouData_; ReadTables leaves their rows as they were.
		/// </summary>
		public MapData[] mapData_;
		public KoMapData[] komapData_;
		public ChipConvData[] chipConvData_;
		public VisitAnimeData[] visitAnimeData_;
		public ActionData[] actionData_;
		public HintData[] hintData_;
		public JobData[] jobData_;
		public SkillData[] skillData_;
		public EquipData[] equipData_;
		public HairData[] hairData_;
		public BoushiData[] boushiData_;
		public ShippoData[] shippoData_;
		public BodyData[] bodyData_;
		public HeadData[] headData_;
		public QuestGroupData[] questGroupData_;
		public QuestData[] questData_;
		public TokutyouData[] tokutyouData_;
		public MachiTokutyouData[] machiTokutyouData_;
		public MachiOkoshiData[] machiOkoshiData_;
		public UranaiData[] uranaiData_;
		public LevelUpTableData[] levelUpData_;
		public TakarabakoEquipData[] takarabakoEquipData_;
		public YuudouTextData[] yuudouTextData_;
		public GatyaData[] gatyaData_;
		public GouseiCharacterData[] gouseiCharacterData_;
		public IraiData[] iraiData_;
		public ZissekiData[] zissekiData_;
		public ZissekiRankData[] zissekiRankData_;
		public SkillKaizouData[] skillKaizouData_;

		//================================
		// テキスト
		//================================

		/// <summary>pages of the manual</summary>
		public string[] manualTexts_;
		/// <summary>talk texts, by message id</summary>
		public static string[] talks_;
		public int[] newsTypes_;
		public string[] newsTitles_;
		public string[] newsTexts_;
		/// <summary>event messages, by message id</summary>
		public string[] eventMsgs_;

		/// <summary>
		/// Puts every table row back to its state at the start of a game.
		/// </summary>
		private void NewGameTables()
		{
			// Each table is walked by index, and null slots are ids with no row, so they are
			// skipped. A table array that is itself null would throw here, so every table must be
			// loaded before this runs.
			for (int i = 0; i < characters_.Length; i++) if (characters_[i] != null) characters_[i].NewGame();
			for (int i = 0; i < chipModels_.Length; i++) if (chipModels_[i] != null) chipModels_[i].NewGame();
			for (int i = 0; i < itemData_.Length; i++) if (itemData_[i] != null) itemData_[i].NewGame();
			for (int i = 0; i < mapData_.Length; i++) if (mapData_[i] != null) mapData_[i].NewGame();
			for (int i = 0; i < komapData_.Length; i++) if (komapData_[i] != null) komapData_[i].NewGame();
			for (int i = 0; i < chipConvData_.Length; i++) if (chipConvData_[i] != null) chipConvData_[i].NewGame();
			for (int i = 0; i < visitAnimeData_.Length; i++) if (visitAnimeData_[i] != null) visitAnimeData_[i].NewGame();
			for (int i = 0; i < jobData_.Length; i++) if (jobData_[i] != null) jobData_[i].NewGame();
			for (int i = 0; i < skillData_.Length; i++) if (skillData_[i] != null) skillData_[i].NewGame();
			for (int i = 0; i < equipData_.Length; i++) if (equipData_[i] != null) equipData_[i].NewGame();
			for (int i = 0; i < hairData_.Length; i++) if (hairData_[i] != null) hairData_[i].NewGame();
			for (int i = 0; i < boushiData_.Length; i++) if (boushiData_[i] != null) boushiData_[i].NewGame();
			for (int i = 0; i < shippoData_.Length; i++) if (shippoData_[i] != null) shippoData_[i].NewGame();
			for (int i = 0; i < bodyData_.Length; i++) if (bodyData_[i] != null) bodyData_[i].NewGame();
			for (int i = 0; i < headData_.Length; i++) if (headData_[i] != null) headData_[i].NewGame();
			for (int i = 0; i < questGroupData_.Length; i++) if (questGroupData_[i] != null) questGroupData_[i].NewGame();
			for (int i = 0; i < questData_.Length; i++) if (questData_[i] != null) questData_[i].NewGame();
			for (int i = 0; i < tokutyouData_.Length; i++) if (tokutyouData_[i] != null) tokutyouData_[i].NewGame();
			for (int i = 0; i < machiTokutyouData_.Length; i++) if (machiTokutyouData_[i] != null) machiTokutyouData_[i].NewGame();
			for (int i = 0; i < machiOkoshiData_.Length; i++) if (machiOkoshiData_[i] != null) machiOkoshiData_[i].NewGame();
			for (int i = 0; i < uranaiData_.Length; i++) if (uranaiData_[i] != null) uranaiData_[i].NewGame();
			for (int i = 0; i < takarabakoEquipData_.Length; i++) if (takarabakoEquipData_[i] != null) takarabakoEquipData_[i].NewGame();
			for (int i = 0; i < yuudouTextData_.Length; i++) if (yuudouTextData_[i] != null) yuudouTextData_[i].NewGame();
			for (int i = 0; i < gatyaData_.Length; i++) if (gatyaData_[i] != null) gatyaData_[i].NewGame();
			for (int i = 0; i < gouseiCharacterData_.Length; i++) if (gouseiCharacterData_[i] != null) gouseiCharacterData_[i].NewGame();
			for (int i = 0; i < iraiData_.Length; i++) if (iraiData_[i] != null) iraiData_[i].NewGame();
			for (int i = 0; i < zissekiData_.Length; i++) if (zissekiData_[i] != null) zissekiData_[i].NewGame();
			for (int i = 0; i < skillKaizouData_.Length; i++) if (skillKaizouData_[i] != null) skillKaizouData_[i].NewGame();
		}

		/// <summary>
		/// The tables' part of the game save: for each table that keeps state, in this order,
		/// its length, then one block per row (its Serialize, empty for a missing row). A row is
		/// a block of its own so that a table that grew or shrank since the save still loads.
		/// </summary>
		private byte[] WriteTables()
		{
			// os collects the whole result, while b is replaced by a fresh buffer for every row so
			// that each row's bytes become one separate block.
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			ByteArrayOutputStream b;
			// The row count comes first so that ReadTables knows how many blocks to consume, even
			// if the table has a different length when the save is loaded.
			StreamUtil.WriteInt(os, characters_.Length);
			// A null row still writes a block, an empty one, so block positions stay aligned with
			// ids; the true flag on Write pairs with the true flag on StreamUtil.Read in ReadRow.
			for (int i = 0; i < characters_.Length; i++) { b = new ByteArrayOutputStream(); if (characters_[i] != null) characters_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, chipModels_.Length);
			for (int i = 0; i < chipModels_.Length; i++) { b = new ByteArrayOutputStream(); if (chipModels_[i] != null) chipModels_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, itemData_.Length);
			for (int i = 0; i < itemData_.Length; i++) { b = new ByteArrayOutputStream(); if (itemData_[i] != null) itemData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			// The order of tables here is the save format itself. ReadTables reads them in exactly
			// this sequence, so a table added, removed or moved must change both methods the same
			// way.
			StreamUtil.WriteInt(os, jobData_.Length);
			for (int i = 0; i < jobData_.Length; i++) { b = new ByteArrayOutputStream(); if (jobData_[i] != null) jobData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, skillData_.Length);
			for (int i = 0; i < skillData_.Length; i++) { b = new ByteArrayOutputStream(); if (skillData_[i] != null) skillData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, equipData_.Length);
			for (int i = 0; i < equipData_.Length; i++) { b = new ByteArrayOutputStream(); if (equipData_[i] != null) equipData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, hairData_.Length);
			for (int i = 0; i < hairData_.Length; i++) { b = new ByteArrayOutputStream(); if (hairData_[i] != null) hairData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, boushiData_.Length);
			for (int i = 0; i < boushiData_.Length; i++) { b = new ByteArrayOutputStream(); if (boushiData_[i] != null) boushiData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, shippoData_.Length);
			for (int i = 0; i < shippoData_.Length; i++) { b = new ByteArrayOutputStream(); if (shippoData_[i] != null) shippoData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, bodyData_.Length);
			for (int i = 0; i < bodyData_.Length; i++) { b = new ByteArrayOutputStream(); if (bodyData_[i] != null) bodyData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, headData_.Length);
			for (int i = 0; i < headData_.Length; i++) { b = new ByteArrayOutputStream(); if (headData_[i] != null) headData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, questData_.Length);
			for (int i = 0; i < questData_.Length; i++) { b = new ByteArrayOutputStream(); if (questData_[i] != null) questData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, machiTokutyouData_.Length);
			for (int i = 0; i < machiTokutyouData_.Length; i++) { b = new ByteArrayOutputStream(); if (machiTokutyouData_[i] != null) machiTokutyouData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, machiOkoshiData_.Length);
			for (int i = 0; i < machiOkoshiData_.Length; i++) { b = new ByteArrayOutputStream(); if (machiOkoshiData_[i] != null) machiOkoshiData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, yuudouTextData_.Length);
			for (int i = 0; i < yuudouTextData_.Length; i++) { b = new ByteArrayOutputStream(); if (yuudouTextData_[i] != null) yuudouTextData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, gatyaData_.Length);
			for (int i = 0; i < gatyaData_.Length; i++) { b = new ByteArrayOutputStream(); if (gatyaData_[i] != null) gatyaData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, iraiData_.Length);
			for (int i = 0; i < iraiData_.Length; i++) { b = new ByteArrayOutputStream(); if (iraiData_[i] != null) iraiData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			StreamUtil.WriteInt(os, zissekiData_.Length);
			for (int i = 0; i < zissekiData_.Length; i++) { b = new ByteArrayOutputStream(); if (zissekiData_[i] != null) zissekiData_[i].Serialize(b); StreamUtil.Write(os, b.ToByteArray(), true); }
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}

		/// <summary>
		/// Reads WriteTables' bytes back into the rows that exist now; rows the save does not
		/// hold keep their NewGame state.
		/// </summary>
		private void ReadTables(byte[] data)
		{
			// One stream is read front to back across all tables, and every ReadInt and ReadRow
			// call advances it. A read that is skipped or added would misalign every later table.
			ByteArrayInputStream in_ = new ByteArrayInputStream(data);
			InputStream b;
			// n is the length the table had when it was saved, which may be larger or smaller than
			// its length now.
			int n = StreamUtil.ReadInt(in_);
			// Every block is read even when it is not applied, to keep the stream aligned. A block
			// is applied only if it is non-empty, its index exists in the current table and that
			// slot has a row. Example: with a saved length of 10 and a current length of 8, blocks
			// 8 and 9 are read and dropped; with a current length of 12, rows 10 and 11 are never
			// touched. An untouched row keeps whatever state it had, which is the NewGame state
			// only if NewGameTables ran first.
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < characters_.Length && characters_[i] != null) characters_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < chipModels_.Length && chipModels_[i] != null) chipModels_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < itemData_.Length && itemData_[i] != null) itemData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < jobData_.Length && jobData_[i] != null) jobData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < skillData_.Length && skillData_[i] != null) skillData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < equipData_.Length && equipData_[i] != null) equipData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < hairData_.Length && hairData_[i] != null) hairData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < boushiData_.Length && boushiData_[i] != null) boushiData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < shippoData_.Length && shippoData_[i] != null) shippoData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < bodyData_.Length && bodyData_[i] != null) bodyData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < headData_.Length && headData_[i] != null) headData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < questData_.Length && questData_[i] != null) questData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < machiTokutyouData_.Length && machiTokutyouData_[i] != null) machiTokutyouData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < machiOkoshiData_.Length && machiOkoshiData_[i] != null) machiOkoshiData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < yuudouTextData_.Length && yuudouTextData_[i] != null) yuudouTextData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < gatyaData_.Length && gatyaData_[i] != null) gatyaData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < iraiData_.Length && iraiData_[i] != null) iraiData_[i].Deserialize(b); }
			n = StreamUtil.ReadInt(in_);
			for (int i = 0; i < n; i++) { b = ReadRow(in_); if (b != null && i < zissekiData_.Length && zissekiData_[i] != null) zissekiData_[i].Deserialize(b); }
			in_.Close();
		}

		/// <summary>
		/// One row block of WriteTables; null for an empty one.
		/// </summary>
		private static InputStream ReadRow(InputStream in_)
		{
			// Reads one block written by StreamUtil.Write(..., true) in WriteTables.
			byte[] row = StreamUtil.Read(in_, true);
			// A row that was null at save time was written as zero bytes. Returning null lets the
			// caller skip Deserialize for it instead of handing it an empty stream.
			if (row == null || row.Length == 0)
			{
				return null;
			}
			// Each row gets its own stream, so a Deserialize that reads too little or too much of
			// its row cannot shift the outer stream.
			return new ByteArrayInputStream(row);
		}
	}
}
