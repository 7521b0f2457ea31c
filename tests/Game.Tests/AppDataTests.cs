using System;
using System.IO;
using bririlin.unity.io;
using bririlin.unity.util;
using game;
using main;
using Xunit;

namespace Game.Tests
{
	// The saves go to a store 0 of their own (GAME_SAVE_DIR), so these share that collection.
	[Collection("GAME_SAVE_DIR")]
	public class AppDataTests : IDisposable
	{
		readonly string dir_ = Path.Combine(Path.GetTempPath(), "appdata-store-" + Guid.NewGuid().ToString("N"));
		readonly string old_ = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		readonly AppData apdat_ = AppData.GetInstance();

		public AppDataTests()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir_);
			// Store 0 as BootForm makes it on a first start: six records, then system data.
			apdat_.frmBoot_.UpdateRecordStore();
			apdat_.InitSystemSaveData();
		}

		public void Dispose()
		{
			apdat_.save_ = null;
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", old_);
			if (Directory.Exists(dir_)) {
				Directory.Delete(dir_, true);
			}
		}

		// A new game as the character screen starts it: the tables of store 1 read by BootForm's
		// loader (given the AppData its Init would give it, without booting), the player's
		// character made from character 100.
		void NewGame()
		{
			if (apdat_.characters_ == null) {
				typeof(form.MyFormBase).GetField("apdat_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(apdat_.frmBoot_, apdat_);
				apdat_.frmBoot_.Load();
			}
			Human template = new Human(0, 100);
			template.name_ = "テスト";
			apdat_.NewGame(0, "テストタウン", template);
		}

		static byte[] Bytes(Action<java.io.OutputStream> write)
		{
			java.io.ByteArrayOutputStream os = new java.io.ByteArrayOutputStream();
			write(os);
			return os.ToByteArray();
		}

		[Fact]
		public void NewGameSavedAndLoadedKeepsMoneyHumanAndMap()
		{
			NewGame();
			apdat_.AddMoney(1234, -1);
			// A friend met with a weapon and a shield: the friend list draws them.
			FriendHistory met = new FriendHistory();
			met.buki_ = 3;
			met.tate_ = 5;
			apdat_.friendHistory_.AddElement(met);
			apdat_.SaveGame(false, true);
			Human my = apdat_.GetMyHuman();
			byte[] human = Bytes(os => my.Serialize(os));
			Map town = apdat_.scene_.GetCurrentTownMap();
			byte[] map = Bytes(os => town.Serialize(os));
			int maps = apdat_.scene_.maps_.Size();

			apdat_.save_ = null;
			apdat_.LoadGame(0);

			Assert.Equal(1234L, apdat_.GetMoney());
			Assert.Equal("テストタウン", (string)apdat_.save_.strs[0]);
			Assert.True(apdat_.GetMyHuman().IsMyChara());
			Assert.Equal(human, Bytes(os => apdat_.GetMyHuman().Serialize(os)));
			Assert.Equal(maps, apdat_.scene_.maps_.Size());
			Assert.Equal(map, Bytes(os => apdat_.scene_.GetCurrentTownMap().Serialize(os)));
			Assert.Same(apdat_.scene_.GetCurrentTownMap(), apdat_.GetMyHuman().mapHome_);
			Assert.Equal(3, apdat_.friendHistory_.ElementAt(0).buki_);
			Assert.Equal(5, apdat_.friendHistory_.ElementAt(0).tate_);
		}

		[Fact]
		public void TheCalendarKeepsTheSavedTimeZoneAndCountsWeeksFromTheFirstOfJanuary()
		{
			// The zone saved on the first start stays when the machine's is another.
			NewGame();
			bool tokyo = TimeZoneInfo.Local.BaseUtcOffset == TimeSpan.FromHours(9);
			apdat_.sysSave_.strs[12] = tokyo ? "UTC" : "Asia/Tokyo";
			// The clock put on to Sunday 4 January 2026, noon there: the second week of a year
			// that began on a Thursday.
			long noon = new DateTimeOffset(2026, 1, 4, 12, 0, 0, TimeSpan.FromHours(tokyo ? 0 : 9)).ToUnixTimeMilliseconds();
			apdat_.save_.lngs[1] = noon - ClockTime.GetTime();
			Assert.Equal(12, AppData.GetHour());
			Assert.Equal(2, AppData.GetWeekOfYear());
		}

		[Fact]
		public void ATownTraitFoundMarksTheMenuNew()
		{
			NewGame();
			data.MachiTokutyouData[] traits = apdat_.machiTokutyouData_;
			foreach (data.MachiTokutyouData trait in traits) {
				if (trait != null) trait.new_ = false;
			}
			Assert.False(data.MachiTokutyouData.IsNew());
			data.MachiTokutyouData hidden = System.Array.Find(traits, t => t != null && t.state_ == data.MachiTokutyouData.STATE_UNFINDED);
			hidden.ChangeState(data.MachiTokutyouData.STATE_FINDED);
			Assert.True(data.MachiTokutyouData.IsNew());
		}

		[Fact]
		public void CorruptGameRecordThrowsAndTheBackupLoads()
		{
			NewGame();
			apdat_.AddMoney(100, -1);
			apdat_.SaveGame(true, true);
			apdat_.AddMoney(100, -1);
			// The save before this one goes to record 5, where TitleForm looks first.
			apdat_.SaveGame(true, true);

			byte[] record = RecordStore.ReadRecord(0, 1);
			RecordStore.WriteRecord(0, 1, new ArraySegment<byte>(record, 0, record.Length / 2).ToArray());
			Assert.ThrowsAny<Exception>(() => apdat_.LoadGame(0));
			// Bytes that are no save at all throw as well.
			RecordStore.WriteRecord(0, 1, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
			Assert.ThrowsAny<Exception>(() => apdat_.LoadGame(0, true, null));

			apdat_.LoadGame(0, true, RecordStore.ReadRecord(0, 5));
			Assert.Equal(100L, apdat_.GetMoney());
		}

		// The rows of the shipped tables and maps, as a new game reads them.
		[Fact]
		public void TheTownsRoadsLieOnTheGroundAndAHousesCellTakesNoRoadNorFlowerBed()
		{
			// town0.txt: the road runs down column 6 beside the 家 at 7,9 and free grass at 8,10.
			// The 花だん (8), like the 家, is a building: the two never share a cell.
			NewGame();
			Map town = apdat_.scene_.GetCurrentTownMap();
			Assert.Equal(2, town.mapchips_[10][6].GetUnderStackTopModel().id_);
			Assert.False(apdat_.IsBuildPossible(town, 2, 7, 9, -1, null));
			Assert.True(apdat_.IsBuildPossible(town, 2, 8, 10, -1, null));
			Assert.False(apdat_.IsBuildPossible(town, 8, 7, 9, -1, null));
			Assert.True(apdat_.IsBuildPossible(town, 8, 8, 10, -1, null));
		}

		// ゴブリンの森 of a new game, started as the quest menu starts it: the player in it.
		Human NewBattle()
		{
			NewGame();
			apdat_.battle_ = new Battle(apdat_.questData_[1]);
			apdat_.battle_.Init(new java.util.Vector());
			return apdat_.GetMyHuman();
		}

		[Fact]
		public void ABattlesHerbHealsAndItsContinueRevives()
		{
			// The items through their skill rows.
			Human my = NewBattle();
			my.SubHp(my.GetHpMax() - 1);
			apdat_.battle_.UseItem(my, apdat_.itemData_[0]);
			my.UpdateBattleParameter();
			Assert.Equal(1 + 50, my.GetHp());
			my.SubHp(my.GetHpMax());
			apdat_.battle_.UseItem(my, data.ItemData.GetContinueItemData());
			Assert.Equal(my.GetHpMax(), my.GetHp());
		}

		[Fact]
		public void TheDebugMenusStatusRowsPutTheirStatusOnAFighter()
		{
			// 全員 おびえる to 全員 やけど: skills 153 to 161 for the time of skill 156.
			Human my = NewBattle();
			for (int i = 0; i < 9; i++)
			{
				my.AddSkillKouka(apdat_.skillData_[153 + i], null, apdat_.skillData_[156].koukaFrame_);
				Assert.True(my.CheckBattleParamBonus(data.SkillData.KOUKATYPE_OBIERU + i));
			}
			my.ClearJyoutaiIjyou();
			Assert.Equal(0, my.battleParamBonus_.Size());
		}

		[Fact]
		public void AHouseBuiltTakesOneOfTheStockThatTheBuildingShopSells()
		{
			NewGame();
			int stock = apdat_.haveChipModels_[6];
			apdat_.scene_.GetCurrentTownMap().Build(6, 8, 10, false);
			Assert.Equal(stock - 1, apdat_.haveChipModels_[6]);
		}

		[Fact]
		public void TheGreengrocerFillsTheWarehouseWithVegetablesWhileAway()
		{
			// Two hours away from a town past event 34 (as after the tutorial): its 八百屋 produced.
			NewGame();
			apdat_.eventNum_[34] = 1;
			apdat_.AddSecond(7200, true);
			Assert.True(apdat_.itemSouko_.Size() > 0);
			Assert.Equal("やさい", apdat_.itemSouko_.ElementAt(0).name_);
		}

		[Fact]
		public void TheGachasOutfitsComeOnceADraw()
		{
			NewGame();
			for (int i = 0; i < 5; i++)
			{
				data.GatyaData.Randomize(11);
				Assert.Equal(11, data.GatyaData.result_.Size());
				int hair = 0, boushi = 0;
				for (int j = 0; j < 11; j++)
				{
					if (data.GatyaData.result_.ElementAt(j).hair_ != -1) hair++;
					if (data.GatyaData.result_.ElementAt(j).boushi_ != -1) boushi++;
				}
				Assert.True(hair <= 1 && boushi <= 1, hair + " " + boushi);
			}
		}

		[Fact]
		public void TheOutfitsOfTheClothesShopAndTheGachaAreNotOwnedFromTheStart()
		{
			NewGame();
			data.GatyaData set = System.Array.Find(apdat_.gatyaData_, g => g != null && g.Check(data.GatyaData.FLAG_SHOP) && g.body_ != -1);
			Assert.Equal(data.BodyData.STATE_UNFINDED, apdat_.bodyData_[set.body_].state_);
			// the gacha's はね and リボン
			Assert.Equal(data.HairData.STATE_UNFINDED, apdat_.hairData_[apdat_.gatyaData_[1].hair_].state_);
			Assert.Equal(data.BoushiData.STATE_UNFINDED, apdat_.boushiData_[apdat_.gatyaData_[2].boushi_].state_);
		}

		[Fact]
		public void AchievementsStandUnderTheTabOfTheirKind()
		{
			NewGame();
			Assert.Equal("町", data.ZissekiData.NAME_TEXT[apdat_.zissekiData_[0].type_]);
			Assert.Equal("戦い", data.ZissekiData.NAME_TEXT[apdat_.zissekiData_[2].type_]);
		}

		[Fact]
		public void MoneyStopsAtItsMaximumAndSpendingGoesBelowZero()
		{
			apdat_.save_ = new SecureProperty(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
			long income = apdat_.recordReports_[0][0][3];
			long spending = apdat_.recordReports_[0][1][3];

			apdat_.save_.lngs[0] = apdat_.GetMoneyMax() - 10;
			Assert.Equal(apdat_.GetMoneyMax(), apdat_.AddMoney(10, -1));
			// At the maximum an income is dropped, yet still reported.
			Assert.Equal(apdat_.GetMoneyMax(), apdat_.AddMoney(500, 3));
			Assert.Equal(income + 500, apdat_.recordReports_[0][0][3]);

			apdat_.save_.lngs[0] = 30;
			Assert.Equal(-20L, apdat_.SubMoney(50, 3));
			Assert.Equal(spending + 50, apdat_.recordReports_[0][1][3]);
			Assert.Equal(-20L, apdat_.GetMoney());
		}
	}
}
