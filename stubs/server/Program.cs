// Stand-in for the game's backend, which is not part of the project: the maker's web API (service
// start and latest version, login, game data, data migration, access counter, the friend and
// billing CGIs, the game-server host lookup) and the game server (UDP, and TCP for the debug
// console) of the online plaza, chat and co-op quests. It listens on 127.0.0.1 only and answers
// what the client code sends, computed from what it was sent; everything is kept in memory and
// gone when it stops. The game reaches the web part through GAME_SERVER_HOST (see
// bririlin.unity.io.Http) and the game server through the host lookup's answer.
//
//   dotnet run --project stubs/server -- [--http 8480] [--udp 8481] [--tcp PORT] [--latest 119]
//       [--lobbies 20] [--lobby-size 50] [--match-size 4] [--match-wait 10] [--password TEXT]
//       [--stop-on-eof]
//
// Port 0 takes a free port. The line "[server] http <port> udp <port> tcp <port>" is printed once
// every port listens. With --stop-on-eof it ends when its standard input ends (a program that
// starts it keeps the input open, and the stand-in goes when that program goes).
using System;

namespace server
{
	/// <summary>
	/// The stand-in's settings, read by both halves.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// The latest version of the app (the game's own is 119; a higher one makes the game ask
		/// for an update). A console "-v N" changes it.
		/// </summary>
		public static volatile int latest_ = 119;

		/// <summary>
		/// Maintenance: the host lookup says so and the game server refuses logins. Console "-m" /
		/// "-r".
		/// </summary>
		public static volatile bool maintenance_;

		/// <summary>
		/// Console "-t": every game-server command received is printed.
		/// </summary>
		public static volatile bool trace_;

		public static int lobbies_ = 20;
		public static int lobbySize_ = 50;
		public static int matchSize_ = 4;
		public static int matchWaitSecond_ = 10;

		/// <summary>
		/// Password of the debug console's login; empty refuses every console login.
		/// </summary>
		public static string password_ = string.Empty;

		public static int udpPort_;
		public static int tcpPort_;
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			int http = 8480;
			int udp = 8481;
			int tcp = -1;
			bool stopOnEof = false;
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					string v = i + 1 < args.Length ? args[i + 1] : null;
					if (args[i] == "--stop-on-eof")
					{
						stopOnEof = true;
						continue;
					}
					switch (args[i])
					{
						case "--http": http = int.Parse(v); break;
						case "--udp": udp = int.Parse(v); break;
						case "--tcp": tcp = int.Parse(v); break;
						case "--latest": Settings.latest_ = int.Parse(v); break;
						case "--lobbies": Settings.lobbies_ = Math.Clamp(int.Parse(v), 1, 20); break;
						case "--lobby-size": Settings.lobbySize_ = Math.Max(1, int.Parse(v)); break;
						case "--match-size": Settings.matchSize_ = Math.Clamp(int.Parse(v), 1, 100); break;
						case "--match-wait": Settings.matchWaitSecond_ = Math.Max(0, int.Parse(v)); break;
						case "--password": Settings.password_ = v; break;
						default: throw new ArgumentException(args[i]);
					}
					i++;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("bad option " + e.Message);
				Console.Error.WriteLine("options: --http PORT --udp PORT --tcp PORT --latest VERSION --lobbies N --lobby-size N --match-size N --match-wait SECONDS --password TEXT --stop-on-eof");
				return 2;
			}
			GameServer game = new GameServer();
			game.Listen(udp, tcp < 0 ? udp : tcp);
			int httpPort = new Web().Listen(http);
			Console.WriteLine("[server] http " + httpPort + " udp " + Settings.udpPort_ + " tcp " + Settings.tcpPort_ + " latest " + Settings.latest_);
			if (stopOnEof)
			{
				System.Threading.Thread wait = new System.Threading.Thread(delegate()
				{
					while (Console.In.ReadLine() != null)
					{
					}
					Environment.Exit(0);
				});
				wait.IsBackground = true;
				wait.Start();
			}
			game.Run();
			return 0;
		}
	}
}
