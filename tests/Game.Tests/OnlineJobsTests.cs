using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
	}
}
