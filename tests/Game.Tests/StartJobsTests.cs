using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using bririlin.unity.util;
using main;
using Xunit;

namespace Game.Tests
{
	public class StartJobsTests : IClassFixture<StandInServer>, IDisposable
	{
		readonly string dir_ = Path.Combine(Path.GetTempPath(), "startjobs-" + Guid.NewGuid().ToString("N"));

		public StartJobsTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		long Money()
		{
			SecureProperty save = new SecureProperty(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
			save.Load(File.ReadAllBytes(Path.Combine(dir_, "store0", "record1.bin")));
			return (long)save.lngs[0];
		}

		[Fact]
		public void NewGameIsSavedAndTheSecondStartContinuesIt()
		{
			// New game: terms, title, the panel (name ユウ), 決定; the friend entry is registered
			// and the tutorial battle starts.
			string first = GameRun.Play(dir_, "wait 200; tap 120 146; wait 60; tap 120 120; wait 20; tap 120 120; wait 40; tap 57 87; wait 10; text ユウ; wait 20; tap 120 122; wait 160; screen");
			Assert.StartsWith("[screen] BattleForm", GameRun.LastScreen(first));
			string id = Regex.Match(first, "ﾌﾚﾝﾄﾞID [0-9,]+").Value;
			byte[] game = File.ReadAllBytes(Path.Combine(dir_, "store0", "record1.bin"));
			Assert.True(Encoding.UTF8.GetString(game).Contains("ユウ"));
			long money = Money();

			// Second start: the title continues the saved game (the tutorial not cleared yet:
			// its battle again), no new-game panel.
			string second = GameRun.Play(dir_, "wait 200; screen; tap 120 120; wait 20; tap 120 120; wait 100; screen");
			Assert.Contains(id, second);
			Assert.DoesNotContain("はじめから", second);
			Assert.StartsWith("[screen] BattleForm", GameRun.LastScreen(second));
			Assert.Equal(money, Money());

			// Third start: the game record and its newer backup (5) are cut short; the older
			// backup (3) is loaded and written back as the game record.
			string store = Path.Combine(dir_, "store0");
			byte[] saved = File.ReadAllBytes(Path.Combine(store, "record1.bin"));
			File.WriteAllBytes(Path.Combine(store, "record3.bin"), saved);
			File.WriteAllBytes(Path.Combine(store, "record1.bin"), saved[..(saved.Length / 2)]);
			File.WriteAllBytes(Path.Combine(store, "record5.bin"), saved[..(saved.Length / 2)]);
			string third = GameRun.Play(dir_, "wait 200; tap 120 120; wait 20; tap 120 120; wait 100; screen");
			Assert.DoesNotContain("ロードに失敗しました", third);
			Assert.StartsWith("[screen] BattleForm", GameRun.LastScreen(third));
			Assert.Equal(money, Money());
		}
	}
}
