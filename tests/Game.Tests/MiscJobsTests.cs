using System;
using System.IO;
using bririlin.unity.util;
using main;
using system.billing;
using system.coin;
using Xunit;

namespace Game.Tests
{
	public class MiscJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// The terms, the title (a tap starts once its animation is over) and the new-game panel.
		const string NEW_GAME = "wait 200; tap 120 146; wait 60; tap 120 120; wait 20; tap 120 120; wait 60; tap 57 87; wait 5; text ミスク; wait 5; tap 120 122; wait 100";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "misc-" + Guid.NewGuid().ToString("N"));

		public MiscJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_DEBUG", null);
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		static string Repeat(string command, int times)
		{
			return string.Concat(System.Linq.Enumerable.Repeat("; " + command + "; wait 1", times));
		}

		[Fact]
		public void DebugMenuOfADevelopmentBuildRunsItsCommands()
		{
			// The menu's own touch keys: ← 35, ↑ 75, ↓ 115, → 155 (y 180) and 決定 150,220.
			Environment.SetEnvironmentVariable("GAME_DEBUG", "1");
			string output = GameRun.Play(dir_, NEW_GAME + "; key _0; wait 5; tap 115 180; wait 1; tap 155 180; wait 2; screen"
				+ Repeat("tap 115 180", 18) + "; tap 150 220; wait 1; screen"
				+ Repeat("tap 75 180", 19) + "; tap 155 180; wait 1; tap 115 180; wait 1; tap 155 180; wait 1; screen"
				+ Repeat("tap 75 180", 1) + Repeat("tap 155 180", 7) + "; tap 115 180; wait 1; tap 150 220; wait 20; screen");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(5, screens.Length);
			// Money: row 資金, → adds 100,000.
			Assert.StartsWith("DebugForm", screens[1]);
			Assert.Contains("100,000 円", screens[1]);
			// Items: row ｱｲﾃﾑALL, 決定 fills every item; the menu prints what it did at its foot.
			Assert.Matches("ｱｲﾃﾑALL  @[0-9]+,232", screens[2]);
			// Page 2 lists the map chips by name: → on its row steps to the next one.
			Assert.Contains(" page2/15", screens[3]);
			Assert.Matches(@"ﾏｯﾌﾟﾁｯﾌﾟ  @.*\n  .+\(1/[0-9]+\)", screens[3]);
			// Page 9 opens the shops: the item shop with its items.
			Assert.StartsWith("SubForm", screens[4]);
			Assert.Contains("アイテムショップ  @120,38", screens[4]);
			Assert.Contains("やくそう", screens[4]);
		}

		// Needs the whole program (MyBilling starts from the application and AppData).
		[Fact]
		public void PaidTicketsPastTheCapWaitAtTheStoreUntilThereIsRoom()
		{
			AppData apdat = AppData.GetInstance();
			apdat.save_ = new SecureProperty(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
			MyCoin.GetInstance().Init();
			MyBilling billing = MyBilling.GetInstance();
			billing.Init();
			billing.Load(null);
			apdat.AddMedal(99000, 0);

			bririlin.unity.billing.AppStore.SetPaidAnswer(true);
			try
			{
				Assert.True(billing.Purchase(billing.GetItem(22)));
			}
			finally
			{
				bririlin.unity.billing.AppStore.SetPaidAnswer(false);
			}
			// 99,000 + 1,500 would pass 99,999: the order stays unapplied at the store.
			Assert.Equal(99000, apdat.GetMedal());
			Assert.True(billing.CheckNextConsume());

			apdat.SubMedal(99000);
			billing.UpdateApplyTask(true);
			Assert.Equal(1500, apdat.GetMedal());
			Assert.False(billing.CheckNextConsume());
		}
	}
}
