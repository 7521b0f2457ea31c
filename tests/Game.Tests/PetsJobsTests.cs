using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class PetsJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		readonly string dir_ = Path.Combine(Path.GetTempPath(), "pets-" + Guid.NewGuid().ToString("N"));

		public PetsJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		static string Repeat(string command, int times)
		{
			return string.Concat(Enumerable.Repeat("; " + command + "; wait 1", times));
		}

		[Fact]
		public void KeptPetsAreListedForFusionAndShowTheirInfo()
		{
			// The debug menu (page 1, row 17 ﾓﾝｽﾀｰALL) gives a slime and a goblin; back up to row 0,
			// → to page 9 and row 5 opens the pet fusion shop. Its first slot lists the pets, the
			// 情報 box at a row's right end opens that pet's info, ＞ the next pet's.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + "; wait 100; key _0; wait 5" + Repeat("tap 115 180", 17) + "; tap 150 220; wait 30"
				+ Repeat("tap 75 180", 17) + Repeat("tap 155 180", 8) + Repeat("tap 115 180", 5) + "; tap 150 220; wait 40; screen"
				+ "; tap 61 40; wait 30; screen; tap 212 38; wait 30; screen; tap 227 10; wait 10; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(5, screens.Length);
			Assert.Contains("1: モンスターを選ぶ  @61,40", screens[1]);
			Assert.Contains("合成するモンスター", screens[2]);
			Assert.Matches(@"スライム Lv[0-9]+  @4[0-9],40", screens[2]);
			Assert.Matches(@"ゴブリン Lv[0-9]+  @4[0-9],60", screens[2]);
			Assert.Matches(@"スライム Lv[0-9]+  @120,13", screens[3]);
			Assert.Matches(@"HP [0-9]+", screens[3]);
			Assert.Contains("ぷるぷるしている。", screens[3]);
			Assert.Matches(@"ゴブリン Lv[0-9]+  @120,13", screens[4]);
		}
	}
}
