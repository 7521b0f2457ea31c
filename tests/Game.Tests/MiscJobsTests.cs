using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class MiscJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// The terms, the title (a tap starts once its animation is over) and the new-game panel.
		const string NEW_GAME = "wait 200; tap 120 146; wait 60; tap 120 120; wait 20; tap 120 120; wait 60; tap 57 87; wait 5; text ミスク; wait 5; tap 120 122; wait 100";

		// In the tutorial battle once its title has gone: the menu button, its 設定変更; and from
		// there to the lobby: リタイヤ, はい.
		const string BATTLE_CONFIG = "tap 224 224; wait 20; tap 199 98; wait 30";
		const string RETIRE = "tap 224 224; wait 15; tap 59 98; wait 15; tap 72 160; wait 40; tap 120 120; wait 40; tap 120 120; wait 40; tap 120 120; wait 80";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "misc-" + Guid.NewGuid().ToString("N"));
		readonly string dir2_ = Path.Combine(Path.GetTempPath(), "misc-" + Guid.NewGuid().ToString("N"));

		public MiscJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
			if (Directory.Exists(dir2_)) Directory.Delete(dir2_, true);
		}

		static string Repeat(string command, int times)
		{
			return string.Concat(System.Linq.Enumerable.Repeat("; " + command + "; wait 1", times));
		}

		[Fact]
		public void DebugMenuOfADevelopmentBuildRunsItsCommands()
		{
			// The menu's own touch keys: ← 35, ↑ 75, ↓ 115, → 155 (y 180) and 決定 150,220.
			string output = GameRun.Play(dir_, NEW_GAME + "; key _0; wait 5; tap 115 180; wait 1; tap 155 180; wait 2; screen"
				+ Repeat("tap 115 180", 18) + "; tap 150 220; wait 1; screen"
				+ Repeat("tap 75 180", 19) + "; tap 155 180; wait 1; tap 115 180; wait 1; tap 155 180; wait 1; screen"
				+ Repeat("tap 75 180", 1) + Repeat("tap 35 180", 3) + "; wait 5; screen" + Repeat("tap 155 180", 10) + "; tap 115 180; wait 1; tap 150 220; wait 20; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(6, screens.Length);
			// Money: row 資金, → adds 100,000.
			Assert.StartsWith("DebugForm", screens[1]);
			Assert.Contains("100,000 円", screens[1]);
			// Items: row ｱｲﾃﾑALL, 決定 fills every item; the menu prints what it did at its foot.
			Assert.Matches("ｱｲﾃﾑALL  @[0-9]+,232", screens[2]);
			// Page 2 lists the map chips by name: → on its row steps to the next one.
			Assert.Contains(" page2/15", screens[3]);
			Assert.Matches(@"ﾏｯﾌﾟﾁｯﾌﾟ  @.*\n  .+\(1/[0-9]+\)", screens[3]);
			// Page 14 draws the effect of its skill (179 to 184).
			Assert.Contains(" page14/15", screens[4]);
			Assert.Contains("179  @", screens[4]);
			// Page 9 opens the shops: the item shop with its items.
			Assert.StartsWith("SubForm", screens[5]);
			Assert.Contains("アイテムショップ  @120,38", screens[5]);
			Assert.Contains("やくそう", screens[5]);
		}

		[Fact]
		public void MigrationCodeBringsTheSaveAndItsSettingsToASecondGame()
		{
			// First game: the volume rows' - and + (BG 3 to 2, 効果音 3 to 4), kept on leaving.
			string first = GameRun.Play(dir_, NEW_GAME + "; wait 60; " + BATTLE_CONFIG + "; tap 60 102; wait 2; tap 215 130; wait 2; screen; tap 220 203; wait 20");
			Assert.Contains("2  @76,102", GameRun.LastScreen(first));
			Assert.Contains("4  @76,130", GameRun.LastScreen(first));

			// Next start: 引き継ぎ, ゲームデータを送る, はい; the title shows the code.
			string send = GameRun.Play(dir_, "wait 200; tap 78 43; wait 10; tap 101 165; wait 5; tap 72 167; wait 10; screen");
			string code = Regex.Match(send, "ﾃﾞｰﾀｺｰﾄﾞ『([0-9]{8})』").Groups[1].Value;
			Assert.NotEqual("", code);
			string id = Regex.Match(send, "ﾌﾚﾝﾄﾞID [0-9,]+").Value;
			byte[] save = File.ReadAllBytes(Path.Combine(dir_, "store0", "record1.bin"));

			// A second game, clean: the terms, then ゲームデータを受け取る with the code; the app restarts.
			string second = GameRun.Play(dir2_, "wait 200; tap 120 146; wait 100; screen; tap 65 30; wait 10; tap 113 186; wait 5; text " + code + "; wait 40; screen");
			string[] screens = second.Split("[screen] ");
			Assert.DoesNotContain(id, screens[1]);
			Assert.Contains("引き継ぎ  @65,30", screens[1]);
			Assert.Contains("[dialog] 完了: データの移行が完了しました。", second);
			Assert.Contains(id, screens[2]);
			Assert.Equal(save, File.ReadAllBytes(Path.Combine(dir2_, "store0", "record1.bin")));
			Assert.Contains("ミスク", Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(dir2_, "store0", "record0.bin"))));

			// Its next start continues that game (no new-game panel) with the first game's settings.
			string next = GameRun.Play(dir2_, GameRun.START + "; " + BATTLE_CONFIG + "; screen");
			Assert.DoesNotContain("はじめから", next);
			Assert.Contains("設定  @120,13", GameRun.LastScreen(next));
			Assert.Contains("2  @76,102", GameRun.LastScreen(next));
			Assert.Contains("4  @76,130", GameRun.LastScreen(next));
		}

		[Fact]
		public void BillingScreensOfTheMenuAnswerUnpaidAndGrantNothing()
		{
			// From the lobby's menu: the ticket shop, its first item bought; the store answers unpaid.
			string output = GameRun.Play(dir_, NEW_GAME + "; wait 60; " + RETIRE + "; tap 224 224; wait 20; tap 44 180; wait 20; tap 62 68; wait 15; screen"
				+ "; tap 120 167; wait 10; tap 220 203; wait 20; tap 224 224; wait 20; tap 22 203; wait 20; tap 120 153; wait 5; screen"
				+ "; tap 220 203; wait 20; tap 220 203; wait 20; tap 15 130; wait 5; screen");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(4, screens.Length);
			Assert.Contains("[store] purchase ticket_200_case0 not paid", screens[0]);
			Assert.Contains("購入を中止しました", screens[1]);
			Assert.Contains("所持ﾁｹｯﾄ 100枚", screens[1]);
			// The menu's left key: the partner app's install form, its button opens the store app.
			Assert.Contains("[browser] market://", screens[1]);
			Assert.StartsWith("InstallForm", screens[2]);
			Assert.Contains("ｲﾝｽﾄｰﾙ", screens[2]);
			Assert.Contains("戻る  @220,203", screens[2]);
			// The lobby's offerwall button: the offerwall shows; its balance of 0 grants nothing.
			Assert.Contains("[ad] offerwall", screens[2]);
			Assert.StartsWith("LobbyForm", screens[3]);
		}

		[Fact]
		public void TheDebugMenusFriendAndRankUpRowsOpenTheirScreens()
		{
			// Page 9 (→ 8 times from the top): row 12 フレンド申請許可された opens its screen with
			// no friend in it (a tap closes it), row 13 実績ﾗﾝｸｱｯﾌﾟ the rank-up of rank 0.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + "; wait 100; key _0; wait 5" + Repeat("tap 155 180", 8) + Repeat("tap 115 180", 13)
				+ "; tap 150 220; wait 60; tap 120 120; wait 40; screen; tap 115 180; wait 5; tap 150 220; wait 60; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(3, screens.Length);
			Assert.StartsWith("DebugForm", screens[1]);
			Assert.Contains("実績ランク 0 → 1", screens[2]);
		}

		[Fact]
		public void TheManualAndTheTicketHistoryTurnTheirPagesByTheirArrows()
		{
			// The lobby's menu: 情報, ゲーム終了 answered いいえ (the menu stays whole), 遊び方, its
			// right arrow to the last text and the about page; back, チケットショップ, 情報 (the
			// history) and its right arrow.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + "; tap 224 224; wait 20; tap 120 112; wait 20; tap 179 189; wait 20; tap 168 167; wait 20; tap 79 189; wait 20; tap 222 12; wait 5; tap 222 12; wait 5; screen"
				+ "; tap 222 12; wait 5; screen; tap 220 203; wait 20; tap 224 224; wait 20; tap 44 180; wait 20; tap 22 216; wait 20; tap 222 12; wait 5; screen");
			string[] screens = output.Split("[screen] ");
			Assert.Contains("遊び方 3/4  @120,13\n  なかま", screens[1]);
			Assert.Contains("遊び方 4/4  @120,13\n   このゲームについて ", screens[2]);
			Assert.Contains("チケットの増減状況   直近50件 2/2", screens[3]);
		}

		[Fact]
		public void LoginDaysOfTheNextDaysBonusOutlastARestart()
		{
			// Past the tutorial (the first day's bonus taken), in the town: the debug menu's
			// 時間調整DLG (row 9) puts the clock 24 hours on; row 0's ← turns the page and sets the
			// menu's 戻る again. Back in the town the next day's bonus comes.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + "; tap 224 160; wait 60; key _0; wait 5" + Repeat("tap 115 180", 9) + "; tap 150 220; wait 10"
				+ Repeat("key DOWN", 24) + "; key SELECT; wait 10" + Repeat("tap 75 180", 9) + "; tap 35 180; wait 3; key SOFT2; wait 60; screen"
				+ "; tap 120 120; wait 60; tap 120 120; wait 60; tap 224 224; wait 30; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Contains("連続2日目!!", screens[1]);
			Assert.Contains("ログイン日数  @41,33\n  2日  @106,33", screens[2]);

			// The next start (the game was left in the town) keeps both days.
			string again = GameRun.Play(dir_, GameRun.CONTINUE + "; tap 224 224; wait 30; screen");
			Assert.Contains("ログイン日数  @41,33\n  2日  @106,33", GameRun.LastScreen(again));
		}
	}
}
