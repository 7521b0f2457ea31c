using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	/// <summary>
	/// The program as a player starts it (its own process: Game.dll beside the tests, with the
	/// data that ships), fed a script of player commands; its standard output is given back. The
	/// save goes to the given folder and the web calls to the stand-in backend when a
	/// StandInServer fixture set GAME_SERVER_HOST.
	/// </summary>
	public static class GameRun
	{
		public static string Play(string saveDir, string script)
		{
			return Play(saveDir, script, null);
		}

		// debug: GAME_DEBUG of the program (null: a player's build); log: its log (standard
		// error) comes after the output
		public static string Play(string saveDir, string script, string debug, bool log = false)
		{
			System.Text.StringBuilder logLines = new System.Text.StringBuilder();
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"");
			start.Environment.Remove("GAME_DEBUG");
			if (debug != null) start.Environment["GAME_DEBUG"] = debug;
			start.WorkingDirectory = AppContext.BaseDirectory;
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.Environment["GAME_SAVE_DIR"] = saveDir;
			using (Process p = Process.Start(start))
			{
				p.ErrorDataReceived += delegate (object sender, DataReceivedEventArgs e) { if (log && e.Data != null) lock (logLines) logLines.AppendLine(e.Data); };
				p.BeginErrorReadLine();
				p.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				if (!p.WaitForExit(120000))
				{
					p.Kill();
				}
				p.WaitForExit();
				return output + logLines;
			}
		}

		// The terms, the title, the new-game panel, the tutorial battle (a tap on the first slime)
		// and its clear screens up to the login bonus; the game is saved on the way to the lobby.
		public const string TUTORIAL = "wait 200; tap 120 146; wait 60; tap 120 120; wait 20; tap 120 120; wait 60; tap 57 87; wait 5; text ユウ; wait 5; tap 120 122; wait 160; tap 234 4; wait 1300; tap 120 36; wait 60";

		// A start on a save past the tutorial: the title tapped twice, then where it was saved.
		public const string START = "wait 200; tap 120 120; wait 20; tap 120 120; wait 100";

		// A start on a save past the tutorial left in the lobby. A save some minutes old opens it
		// with the notice that the warehouse has filled; the tap at the top left closes it (and
		// does nothing in the lobby).
		public const string CONTINUE = START + "; tap 31 10; wait 40";

		static readonly object lock_ = new object();
		static string pastTutorial_;

		/// <summary>
		/// Copies into saveDir a save of a game past the tutorial (named ユウ), made once for
		/// all the tests by playing it (a try whose clear does not come is played again). A start
		/// on it with CONTINUE reaches the lobby; "tap 224 160" there goes to the town.
		/// </summary>
		public static void PastTutorial(string saveDir)
		{
			lock (lock_)
			{
				for (int i = 0; pastTutorial_ == null && i < 3; i++)
				{
					string dir = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));
					string output = Play(dir, TUTORIAL + string.Concat(System.Linq.Enumerable.Repeat("; tap 120 120; wait 40", 10)) + "; screen", null);
					if (LastScreen(output).Contains("ログインボーナス"))
					{
						pastTutorial_ = dir;
					}
				}
			}
			foreach (string file in Directory.GetFiles(pastTutorial_, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(saveDir, Path.GetRelativePath(pastTutorial_, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
		}

		/// <summary>
		/// The part of the output from the last screen command on.
		/// </summary>
		public static string LastScreen(string output)
		{
			int i = output.LastIndexOf("[screen] ");
			return i < 0 ? "" : output.Substring(i);
		}
	}
}
