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
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\"");
			start.WorkingDirectory = AppContext.BaseDirectory;
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.Environment["GAME_SAVE_DIR"] = saveDir;
			using (Process p = Process.Start(start))
			{
				p.ErrorDataReceived += delegate { };
				p.BeginErrorReadLine();
				p.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				if (!p.WaitForExit(120000))
				{
					p.Kill();
				}
				return output;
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
