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
	}
}
