using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Game.Tests
{
	public class OnlineJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// The terms up to the title, then the new-game panel (a tap starts once the title's
		// animation is over).
		const string TITLE = "wait 200; tap 120 146; wait 60";
		const string NEW_GAME = "; tap 120 120; wait 20; tap 120 120; wait 60; tap 57 87; wait 5; text {0}; wait 5; tap 120 122; wait 100";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid().ToString("N"));

		public OnlineJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		[Fact]
		public void TheGuildFindsAnotherPlayerByFriendIdAndSendsTheApplication()
		{
			// The other player: a new game registers its friend record; the menu shows its ID.
			string other = GameRun.Play(Path.Combine(dir_, "a"), TITLE + "; screen" + string.Format(NEW_GAME, "ギルドA"));
			string id = Regex.Match(other, "ﾌﾚﾝﾄﾞID ([0-9,]+)").Groups[1].Value.Replace(",", "");
			Assert.NotEqual("", id);

			// The guild of a development build's shop page (page 9, row 9): フレンドID検索 asks for
			// the ID, finds the other player on the server and applies to it.
			string steps = string.Concat(Enumerable.Repeat("; tap 155 180; wait 1", 8)) + string.Concat(Enumerable.Repeat("; tap 115 180; wait 1", 9));
			string output = GameRun.Play(Path.Combine(dir_, "b"), TITLE + string.Format(NEW_GAME, "ギルドB") + "; key _0; wait 5" + steps
				+ "; tap 150 220; wait 30; screen; tap 120 196; wait 20; text " + id + "; wait 80; screen", "1");
			string[] screens = output.Split("[screen] ");
			Assert.Equal(3, screens.Length);
			Assert.Contains("冒険者ギルド  @120,38", screens[1]);
			Assert.Matches("フレンドID検索  @120,196", screens[1]);
			Assert.Contains("[input] フレンドのID", output);
			Assert.Contains("ギルドAさんに", screens[2]);
			Assert.Contains("フレンド申請しました。", screens[2]);
		}

		[Fact]
		public async Task TwoGamesMatchedForACoopQuestBothReachItsClear()
		{
			// Two players, each with a friend ID of its own on this backend (not one that the
			// guild test's players were given): two new games played past the tutorial.
			string[] dirs = { Path.Combine(dir_, "a"), Path.Combine(dir_, "b") };
			await Task.WhenAll(dirs.Select(d => Task.Run(() => GameRun.Play(d, GameRun.TUTORIAL + string.Concat(Enumerable.Repeat("; tap 120 120; wait 40", 10)), null))));

			// The town, 広場 (right column), オンライン広場, the first lobby; クエスト, ｵﾝﾗｲﾝ広場ｸｴｽﾄ,
			// 広場の森, 出発: the backend matches the two, the quest-go banner closes on a tap.
			// The forest's slime is five cells up and its goblin three to the right: a drag walks a
			// cell and the player takes on an enemy that near; the partner joins in. Both down
			// clears the quest: 帰還する, the clear screens, the partners screen's 決定, the plaza.
			string up = string.Concat(Enumerable.Repeat("; drag 120 120 120 60; wait 20", 5));
			string right = string.Concat(Enumerable.Repeat("; drag 120 120 180 120; wait 20", 3));
			string script = GameRun.CONTINUE + "; tap 224 160; wait 60; tap 224 160; wait 30; tap 120 75; wait 100; tap 60 38; wait 100"
				+ "; tap 224 192; wait 30; tap 53 81; wait 20; tap 60 41; wait 20; screen; tap 120 191; wait 300"
				+ "; tap 120 120; wait 60; tap 120 120; wait 60; tap 120 120; wait 100" + up + "; wait 400" + right + "; wait 400; screen"
				+ "; tap 120 36; wait 60; screen" + string.Concat(Enumerable.Repeat("; tap 120 120; wait 40", 7))
				+ "; screen; tap 120 191; wait 40; tap 120 120; wait 160; screen";
			foreach (string output in await Task.WhenAll(dirs.Select(d => Task.Run(() => GameRun.Play(d, script, "1")))))
			{
				string[] screens = output.Split("[screen] ");
				Assert.Equal(6, screens.Length);
				// The quest list's title is its group's name with the hours.
				Assert.Matches("広場クエスト -?[0-9]+時～[0-9]+時  @120,13", screens[1]);
				// The balloon stands over the player, a few pixels off the middle after a knock-back.
				Assert.Matches(@"帰還する  @1[0-3][0-9],3[0-9]", screens[2]);
				Assert.Contains("クエストクリア!!", screens[3]);
				Assert.Contains("一緒に戦った仲間", screens[4]);
				Assert.Contains("フレンド申請しない", screens[4]);
				Assert.StartsWith("LobbyForm", screens[5]);
			}
		}
	}
}
