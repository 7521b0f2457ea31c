using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class CharaJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// In the town: the debug menu's money (row 1, →) and back; main menu, ショップ, 広場のショップ,
		// 武器屋さん; 鉄の剣 (the fourth cell) bought, the thanks closed; 戻る twice to the town.
		const string BUY = "key _0; wait 5; tap 115 180; wait 1; tap 155 180; wait 2; tap 220 203; wait 20; tap 224 224; wait 30; tap 196 188; wait 40; tap 121 158; wait 40; tap 59 151; wait 60; tap 160 115; wait 30; tap 160 115; wait 10; tap 220 203; wait 30; tap 220 203; wait 30";

		// Main menu, 装備 (the character screen).
		const string INFO = "tap 224 224; wait 30; tap 44 112; wait 30";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "chara-" + Guid.NewGuid().ToString("N"));

		public CharaJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		static int Power(string screen)
		{
			return int.Parse(Regex.Match(screen, "ちから ([0-9]+)").Groups[1].Value);
		}

		[Fact]
		public void AWeaponBoughtAndEquippedChangesTheStatShown()
		{
			GameRun.PastTutorial(dir_);
			// The weapon row of the character screen lists the weapons, 鉄の剣 among them.
			string town = GameRun.CONTINUE + "; tap 224 160; wait 60; ";
			string list = GameRun.LastScreen(GameRun.Play(dir_, town + BUY + "; " + INFO + "; tap 46 85; wait 30; screen", "1"));
			Match cell = Regex.Match(list, "鉄の剣  @([0-9]+),([0-9]+)");
			Assert.True(cell.Success, list);
			// The game saved in the town on leaving the shop: a new start goes back there; the
			// character screen, the weapon row, 鉄の剣 chosen and a second touch equips it; the
			// character screen comes back.
			string tap = "tap " + cell.Groups[1].Value + " " + cell.Groups[2].Value;
			string output = GameRun.Play(dir_, GameRun.CONTINUE + "; " + INFO + "; screen; tap 46 85; wait 30; " + tap + "; wait 10; " + tap + "; wait 40; screen", "1");
			string after = GameRun.LastScreen(output);
			string before = GameRun.LastScreen(output.Substring(0, output.Length - after.Length));
			Assert.Contains("武器 : 木の剣", before);
			Assert.Contains("武器 : 鉄の剣", after);
			Assert.True(Power(after) > Power(before), before + after);
		}

		[Fact]
		public void TheGachasOutfitsAreOwnedOnlyOnceWon()
		{
			// 装備's 服装: the 髪 and 帽子 lists. The debug menu's tickets (row 2, →); the lobby
			// scrolled to the くじ屋: 11回引く, はい, the eleven prizes shown one a tap; いいえ, 戻る.
			GameRun.PastTutorial(dir_);
			string lists = "; " + INFO + "; tap 22 203; wait 30; tap 181 132; wait 30; screen; tap 220 203; wait 30; tap 64 185; wait 30; screen; tap 22 203; wait 30";
			string draw = "; key _0; wait 5; tap 115 180; wait 1; tap 115 180; wait 1; tap 155 180; wait 2; tap 220 203; wait 20"
				+ string.Concat(System.Linq.Enumerable.Repeat("; drag 120 120 120 70; wait 10", 3)) + "; tap 84 66; wait 40; tap 120 63; wait 30; tap 37 129; wait 100"
				+ string.Concat(System.Linq.Enumerable.Repeat("; tap 120 120; wait 40; screen", 11)) + "; tap 183 129; wait 30; tap 210 129; wait 40";
			string[] screens = GameRun.Play(dir_, GameRun.CONTINUE + lists + draw + lists, "1").Split("[screen] ");
			Assert.Equal(16, screens.Length);
			Assert.DoesNotContain("はね", screens[1]);
			Assert.DoesNotContain("リボン", screens[2]);
			string prizes = string.Concat(screens[3..14]);
			Assert.Contains(" GET!!", prizes);
			Assert.Equal(prizes.Contains("はね GET!!"), screens[14].Contains("はね"));
			Assert.Equal(prizes.Contains("リボン GET!!"), screens[15].Contains("リボン"));
		}
	}
}
