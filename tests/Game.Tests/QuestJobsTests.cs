using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class QuestJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// The terms, the title (a tap starts once its animation is over) and the new-game panel.
		const string NEW_GAME = "wait 200; tap 120 146; wait 60; tap 120 120; wait 20; tap 120 120; wait 60; tap 57 87; wait 5; text クエスト; wait 5; tap 120 122";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N"));

		public QuestJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		[Fact]
		public void TheTutorialBattleIsFoughtAndARetireEndsItInGameOver()
		{
			// The intro banner names the quest; once it is over a tap on the first slime (feet at
			// 156,84 of the map, drawn at 234,6) sends the player to fight it. The battle menu
			// (bottom-right button) offers リタイヤ; yes ends the quest in game over, and the game
			// goes on to the lobby (the tutorial is not cleared yet), where the login bonus waits.
			string output = GameRun.Play(dir_, NEW_GAME + "; wait 100; screen; wait 100; tap 234 4; wait 100; tap 224 224; wait 30; screen; tap 59 98; wait 30; tap 72 156; wait 10; screen; wait 60; screen");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(5, screens.Length);
			Assert.StartsWith("BattleForm", screens[1]);
			Assert.Contains("はじまりの森 スライムの森", screens[1]);
			Assert.Contains("リタイヤ  @59,98", screens[2]);
			Assert.Contains("ゲームオーバー", screens[3]);
			Assert.Contains("ログインボーナス", screens[4]);
		}

		[Fact]
		public void TheClearsPrizesScrollByADragOnTheirRowsAndATapGoesOn()
		{
			// The tutorial's clear screens: a drag goes on as a tap does, but on 手に入れたもの
			// (more prizes than fit) a drag on the rows scrolls them and stays.
			string output = GameRun.Play(dir_, GameRun.TUTORIAL + string.Concat(System.Linq.Enumerable.Repeat("; drag 60 160 60 60; wait 40", 10))
				+ "; screen; tap 120 120; wait 40; screen");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(3, screens.Length);
			Assert.Contains("手に入れたもの", screens[1]);
			Assert.DoesNotContain("ゴールド  @43,36", screens[1]);
			Assert.DoesNotContain("手に入れたもの", screens[2]);
		}
	}
}
