using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class TownJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// From the lobby to the town, then 町の情報 of the main menu, 建物一覧 and its 施設 tab.
		const string TOWN = "; tap 224 160; wait 60";
		const string BUILDING_LIST = "; tap 224 224; wait 20; tap 196 112; wait 20; tap 60 137; wait 20; tap 99 47; wait 5; screen";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "town-" + Guid.NewGuid().ToString("N"));

		public TownJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		[Fact]
		public void ADemolishedBuildingLeavesItsCellFree()
		{
			// 建築, 環境, 撤去 (the second entry); the pad moves the cursor up two cells from
			// the player onto the 八百屋; SELECT demolishes it; the top right leaves the mode; then the
			// town's building list from the menu (戻る twice leaves it for the town) and 切替.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + TOWN + BUILDING_LIST + "; tap 220 203; wait 20; tap 220 203; wait 30"
				+ "; tap 224 128; wait 20; tap 46 39; wait 10; tap 160 90; wait 10"
				+ string.Concat(System.Linq.Enumerable.Repeat("; drag 120 120 120 90; wait 3", 4)) + "; screen; key SELECT; wait 20; screen"
				+ "; tap 224 30; wait 20" + BUILDING_LIST + "; tap 22 216; wait 5; screen");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(6, screens.Length);
			Assert.Contains("八百屋 ×1", screens[1]);
			Assert.Contains("『八百屋』を撤去", screens[2]);
			// The cell has no chip left: nothing to demolish is named there.
			Assert.DoesNotContain("撤去", screens[3]);
			Assert.Contains("家 ×1", screens[4]);
			Assert.DoesNotContain("八百屋", screens[4]);
			// 切替 turns the list to the next category.
			Assert.Contains("建物一覧 ﾓﾝｽﾀｰ", screens[5]);
			Assert.DoesNotContain("家 ×1", screens[5]);
		}

		[Fact]
		public void AHouseBuiltCompletesAnAchievementAndRanksUp()
		{
			// 建築, 施設, the 家, 建築する; the pad moves the cursor two cells left onto free land;
			// SELECT builds and the top right ends the building, with no menu opened. The town's
			// third building and the first clear are two achievements, the first rank's need. The
			// rank unlocks the 花だん (its screen, the message), built from 環境's fourth cell (the
			// first touch on the town brings back its buttons, gone while no touch came): refused on
			// the new 家's cell, where its cursor starts, then built two cells left.
			GameRun.PastTutorial(dir_);
			string build = string.Concat(System.Linq.Enumerable.Repeat("; drag 120 120 90 120; wait 3", 4)) + "; key SELECT; wait 30; screen";
			string output = GameRun.Play(dir_, GameRun.CONTINUE + TOWN + "; tap 224 128; wait 20; tap 126 39; wait 20; tap 60 90; wait 20; tap 120 189; wait 30"
				+ build + "; tap 224 30; wait 500; screen; tap 120 120; wait 30; tap 120 120; wait 30; screen"
				+ "; tap 120 120; wait 40; tap 120 120; wait 40; screen; tap 120 120; wait 40; screen; tap 120 120; wait 40"
				+ "; tap 224 128; wait 20; tap 224 128; wait 20; tap 46 39; wait 20; tap 163 160; wait 20; tap 120 189; wait 30"
				+ "; key SELECT; wait 30; screen; tap 120 167; wait 20" + build);
			string[] screens = output.Split("[screen] ");
			Assert.Equal(8, screens.Length);
			Assert.Contains("家を建築中です", screens[1]);
			Assert.Contains("実績ランク 0 → 1", screens[2]);
			Assert.Contains("チケットを手に入れた!!", screens[3]);
			Assert.Contains("『花だん』が", screens[4]);
			Assert.Contains("新しい施設が建てられるようになりま", screens[5]);
			Assert.Contains("そこには設置できません  @120,119", screens[6]);
			Assert.Contains("花だんを建築中です", screens[7]);
		}
	}
}
