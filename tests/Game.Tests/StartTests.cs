/*
 * Runs the whole game twice in the same temporary directory through GameRun, with a script of
 * waits, screen dumps and taps, against the class's StandInServer fixture. The first run has to
 * show the terms, reach the title after one tap, and leave a non-empty record file. The second run
 * has to skip the terms and show the same friend id, which shows that the save was read back.
 * Dispose deletes the directory.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class StartTests : IClassFixture<StandInServer>, IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own save directory.
		/// </summary>
		readonly string dir_ = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

		public StartTests(StandInServer server)
		{
		}

		public void Dispose()
		{
			if (Directory.Exists(dir_)) Directory.Delete(dir_, true);
		}

		[Fact]
		public void FirstStartAcceptsTheTermsAndSecondStartLoadsTheSave()
		{
			string first = GameRun.Play(dir_, "wait 200; screen; tap 120 146; wait 60; screen");
			Assert.Contains("利用規約を読んで同意してね。", first);
			string title = GameRun.LastScreen(first);
			Assert.StartsWith("[screen] TitleForm", title);
			Assert.True(new FileInfo(Path.Combine(dir_, "store0", "record0.bin")).Length > 0);

			string second = GameRun.Play(dir_, "wait 200; screen");
			Assert.DoesNotContain("利用規約", second);
			Assert.StartsWith("[screen] TitleForm", GameRun.LastScreen(second));
			// The same friend id: the system save of the first start was loaded.
			string id = Regex.Match(title, "ﾌﾚﾝﾄﾞID [0-9,]+").Value;
			Assert.Contains(id, second);
		}
	}
}
