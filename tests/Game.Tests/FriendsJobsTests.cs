using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Game.Tests
{
	public class FriendsJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		// A new game (its friend ID on the title) played through the tutorial battle and its
		// clear screens up to the login bonus; the game is saved on the way to the lobby.
		const string NEW_GAME = "wait 200; tap 120 146; wait 60; screen; tap 120 120; wait 20; tap 120 120; wait 60; tap 57 87; wait 5; text {0}; wait 5; tap 120 122; wait 160; tap 234 4; wait 1300; tap 120 36; wait 60";

		// From the lobby to the town; there a quest's party screen (通常クエスト, はじまりの森,
		// ゴブリンの森, 出発) shows the friends once, which opens 情報's friend tile, and 戻る
		// leads back; then the menu, 情報, フレンド, and the first friend's page.
		const string TOWN = "; tap 224 160; wait 60";
		const string FRIEND_LIST = "; tap 224 192; wait 30; tap 50 41; wait 30; tap 50 41; wait 30; tap 50 55; wait 10; tap 120 191; wait 60; tap 220 203; wait 30; tap 220 203; wait 30; tap 220 203; wait 30; tap 220 203; wait 30"
			+ "; tap 224 224; wait 20; tap 120 112; wait 20; tap 79 83; wait 40; screen; tap 62 45; wait 40; screen";

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "friends-" + Guid.NewGuid().ToString("N"));

		public FriendsJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		/// <summary>
		/// Plays a new game named name past the tutorial in dir (again when its clear does not
		/// come) and gives its friend ID.
		/// </summary>
		static string NewGame(string dir, string name)
		{
			string output = string.Empty;
			for (int i = 0; i < 2 && !GameRun.LastScreen(output).Contains("ログインボーナス"); i++)
			{
				if (Directory.Exists(dir)) Directory.Delete(dir, true);
				output = GameRun.Play(dir, string.Format(NEW_GAME, name) + string.Concat(Enumerable.Repeat("; tap 120 120; wait 40", 10)) + "; screen", null);
			}
			Assert.Contains("ログインボーナス", GameRun.LastScreen(output));
			return Regex.Match(output, "ﾌﾚﾝﾄﾞID ([0-9,]+)").Groups[1].Value.Replace(",", "");
		}

		[Fact]
		public async Task AnApplicationAcceptedPutsEachGameInTheOthersFriendList()
		{
			string b = Path.Combine(dir_, "b");
			string c = Path.Combine(dir_, "c");
			Task<string> newGame = Task.Run(() => NewGame(b, "ビー"));
			string idC = NewGame(c, "シー");
			string idB = await newGame;

			// B: the guild of a development build's shop page (page 9, row 9), フレンドID検索 with C's ID.
			string steps = string.Concat(Enumerable.Repeat("; tap 155 180; wait 1", 8)) + string.Concat(Enumerable.Repeat("; tap 115 180; wait 1", 9));
			string apply = GameRun.Play(b, GameRun.CONTINUE + TOWN + "; key _0; wait 5" + steps + "; tap 150 220; wait 30; tap 120 196; wait 20; text " + idC + "; wait 80; screen", "1");
			Assert.Contains("シーさんに", GameRun.LastScreen(apply));

			// C: the mail button lists the application; 返事する, 登録する, the friend points.
			string[] screens = GameRun.Play(c, GameRun.CONTINUE + TOWN + "; tap 224 96; wait 60; screen; tap 120 193; wait 30; screen; tap 64 193; wait 60; tap 120 120; wait 30" + FRIEND_LIST).Split("[screen] ");
			Assert.Equal(5, screens.Length);
			Assert.Contains("フレンド申請が届いています 1", screens[1]);
			Assert.Contains("ビー", screens[1]);
			Assert.Contains("登録する  @60,193", screens[2]);
			Assert.Contains("フレンド 1/10", screens[3]);
			Assert.Contains("ビー ﾌﾚﾝﾄﾞID " + idB, screens[4]);
			Assert.Contains("フレンド登録済です", screens[4]);

			// B (saved in the town): C's party screen called B into battle, so B's town shows the
			// friend bonus (then its list's 決定); C is in B's list too.
			string list = GameRun.Play(b, GameRun.START + "; screen; tap 120 120; wait 30; tap 120 193; wait 30" + FRIEND_LIST);
			Assert.Contains("フレンドボーナス ﾌﾚﾝﾄﾞPt +5", list);
			Assert.Contains("フレンド 1/10", list);
			Assert.Contains("シー ﾌﾚﾝﾄﾞID " + idC, GameRun.LastScreen(list));
		}
	}
}
