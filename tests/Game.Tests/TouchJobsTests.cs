using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class TouchJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// From the lobby to the town, where the menu (224,224) and the quests (224,192) are.
		const string TOWN = "; tap 224 160; wait 60";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "touch-" + Guid.NewGuid().ToString("N"));

		public TouchJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		// A game past the tutorial continued to the lobby, then the script; the output split at
		// each screen command (the part before the first is element 0).
		string[] Play(string script, int screens)
		{
			GameRun.PastTutorial(dir_);
			string[] parts = GameRun.Play(dir_, GameRun.CONTINUE + script).Split("[screen] ");
			Assert.Equal(screens + 1, parts.Length);
			return parts;
		}

		[Fact]
		public void AGuildRequestIsAcceptedAfterATabSwitch()
		{
			// The lobby scrolled down to the 酒場 (five drags bring its name to 84,40): its guild list.
			// The 装備 tab lists the sword request, 服装 none, すべて both, the ｱｲﾃﾑ tab the herb one;
			// 依頼を受ける takes it.
			string drags = string.Concat(Enumerable.Repeat("; drag 120 120 120 70; wait 10", 5));
			string[] screens = Play(drags + "; tap 84 66; wait 30; tap 100 37; wait 5; screen; tap 156 37; wait 5; screen; tap 204 37; wait 5; screen"
				+ "; tap 44 37; wait 5; screen; tap 63 58; wait 20; tap 120 189; wait 20; screen", 5);
			Assert.Contains("ギルド依頼一覧", screens[1]);
			Assert.Contains("スライム退治", screens[1]);
			Assert.DoesNotContain("やくそう集め", screens[1]);
			Assert.Contains("現在ありません", screens[2]);
			Assert.Contains("やくそう集め  @63,58", screens[3]);
			Assert.Contains("スライム退治  @63,78", screens[3]);
			Assert.Contains("やくそう集め  @63,58", screens[4]);
			Assert.Contains("受注済", screens[5]);
			Assert.Contains("受託 1/2件", screens[5]);
		}

		[Fact]
		public void AMonsterRowOpensItsOwnInfoAndADragOnTheBagsRowsScrollsIt()
		{
			// The debug menu's デバッグ装備 (row 15) four times and 装備ALL once: eleven weapons or
			// more (the tutorial's drops vary by one). The menu's 情報, 図鑑, モンスター図鑑: the
			// second row opens its monster, ＞ the next. ホーム; 情報, the bag's 武器 (two lines of
			// five cells shown): a drag up from a cell scrolls a line (the third, shown in part below
			// the two, comes up), a tap then opens the cell under it; back, a drag lifted below the
			// list ends there, and one tap opens a cell again.
			GameRun.PastTutorial(dir_);
			string output = GameRun.Play(dir_, GameRun.CONTINUE + TOWN + "; key _0; wait 5" + string.Concat(Enumerable.Repeat("; tap 115 180; wait 1", 15))
				+ "; tap 150 220; wait 5; tap 150 220; wait 5; tap 150 220; wait 5; tap 150 220; wait 5; tap 115 180; wait 1; tap 150 220; wait 5; tap 220 203; wait 30"
				+ "; tap 224 224; wait 20; tap 120 112; wait 30; tap 79 136; wait 30; tap 120 105; wait 30; tap 71 60; wait 30; screen; tap 227 10; wait 5; screen"
				+ "; tap 22 203; wait 30; tap 224 224; wait 20; tap 120 112; wait 30; tap 79 30; wait 30; tap 119 36; wait 5; screen"
				+ "; drag 115 109 115 60; wait 10; screen; tap 31 109; wait 20; screen"
				+ "; tap 220 203; wait 20; drag 115 69 115 235; wait 10; tap 31 109; wait 20; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(7, screens.Length);
			Assert.Contains("2. おおスライム", screens[1]);
			Assert.Contains("3. ？？？", screens[2]);
			Assert.Contains(",149\n", screens[3]);
			Assert.DoesNotContain(",149\n", screens[4]);
			Assert.Contains(",109\n", screens[4]);
			Assert.Contains("性能:", screens[5]);
			Assert.Contains("性能:", screens[6]);
		}

		[Fact]
		public void MainMenuButtonsOpenTheNewsTheOtherGamesAndTheScreenshot()
		{
			// 最新情報 shows the latest news; closed, the menu stands with no item opened.
			// オススメゲーム opens the install form; 撮影 closes the menu and shares the town.
			string[] screens = Play(TOWN + "; tap 224 224; wait 20; tap 121 231; wait 20; screen"
				+ "; tap 120 120; wait 20; screen; tap 70 226; wait 20; screen; tap 220 203; wait 20; tap 172 231; wait 40; screen", 4);
			Assert.Contains("お知らせ", screens[1]);
			Assert.Contains("冒険者が集まっています。", screens[1]);
			Assert.StartsWith("SubForm", screens[2]);
			Assert.Contains("最新情報  @121,231", screens[2]);
			Assert.DoesNotContain("お知らせ", screens[2]);
			Assert.StartsWith("InstallForm", screens[3]);
			Assert.Contains("[share] ", screens[3]);
			Assert.StartsWith("GameForm", screens[4]);
		}

		[Fact]
		public void StaminaRecoveryAsksForTicketsAndTheStoreAnswersUnpaid()
		{
			// The plaza group names its hours. スタミナ回復 with no drink asks 200 tickets; a player
			// with fewer is sent to the ticket shop, where the store answers unpaid.
			string[] screens = Play(TOWN + "; tap 224 192; wait 20; tap 53 81; wait 20; screen"
				+ "; tap 220 203; wait 20; tap 120 189; wait 20; screen; tap 72 167; wait 30; tap 62 68; wait 20; screen", 3);
			Assert.Matches("広場クエスト -?[0-9]+時～[0-9]+時", screens[1]);
			Assert.Contains("スタミナ回復  @120,191", screens[1]);
			Assert.Contains("チケット200枚使って", screens[2]);
			Assert.Contains("[store] purchase ticket_200_case0 not paid", screens[2]);
			Assert.Contains("ﾁｹｯﾄ購入", screens[3]);
			Assert.Contains("購入を中止しました", screens[3]);
			Assert.Contains("スタミナ 5/5", screens[3]);
		}
	}
}
