using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using bririlin.unity.util;
using data;
using game;
using java.util;
using main;
using network;
using network.socket;
using system;
using system.friend;
using system.friend.ui;
using Xunit;

namespace Game.Tests
{
	// The game's managers are singletons that several test classes set up (BririlinService.Init
	// starts MyCoin, MyBilling and MyFriend again, which SystemTests use), so the classes that run
	// the game in this process are in these collections, run one at a time after the others; the
	// classes that play the game in its own process run side by side.
	[CollectionDefinition("GAME_SAVE_DIR", DisableParallelization = true)]
	public class SaveDirCollection { }

	[CollectionDefinition("Forms", DisableParallelization = true)]
	public class FormsCollection { }

	[CollectionDefinition("InProcess", DisableParallelization = true)]
	public class InProcessCollection { }

	/// <summary>
	/// The stand-in backend (stubs/server), built and started by the test on free ports of
	/// 127.0.0.1, ending with the test process; GAME_SERVER_HOST sends the game's web calls to it
	/// (Http reads it once, so no test may call Http before). One serves every class, so that the
	/// games that run side by side keep the same one.
	/// </summary>
	public sealed class StandInServer
	{
		private static readonly object lock_ = new object();
		private static Process process_;

		public StandInServer()
		{
			lock (lock_)
			{
				if (process_ == null) process_ = Start();
			}
		}

		internal static Process Start()
		{
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "stubs", "server", "Server.csproj")))
			{
				root = Path.GetDirectoryName(root);
			}
			string project = Path.Combine(root, "stubs", "server");
			using (Process build = Process.Start("dotnet", "build \"" + project + "\" -nologo -v q"))
			{
				build.WaitForExit();
				Assert.Equal(0, build.ExitCode);
			}
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(project, "bin", "Debug", "net10.0", "Server.dll") + "\" --http 0 --udp 0 --stop-on-eof");
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			Process process = Process.Start(start);
			// "[server] http <port> udp <port> ..." once it listens; what follows is its log.
			string ready = process.StandardOutput.ReadLine();
			if (ready == null || !ready.StartsWith("[server] http "))
			{
				process.Kill();
				throw new Exception("the stand-in did not start: " + ready);
			}
			new Thread(delegate() { process.StandardOutput.ReadToEnd(); }) { IsBackground = true }.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1:" + ready.Split(' ')[2]);
			return process;
		}
	}

	[Collection("GAME_SAVE_DIR")]
	public class ServerTests : IClassFixture<ServerTests.OwnServer>, IDisposable
	{
		// The lobby counts asserted here need a backend of their own: the shared one still holds
		// the sessions of the games that quit, until they time out. It runs after the games.
		public sealed class OwnServer : IDisposable
		{
			readonly Process process_ = StandInServer.Start();

			public void Dispose()
			{
				process_.Kill();
				process_.WaitForExit();
			}
		}

		readonly string dir_ = Path.Combine(Path.GetTempPath(), "server-store-" + Guid.NewGuid().ToString("N"));
		readonly string old_ = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		readonly AppData apdat_ = AppData.GetInstance();
		readonly object[] tables_;

		public ServerTests(OwnServer server)
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir_);
			apdat_.frmBoot_.UpdateRecordStore();
			apdat_.InitSystemSaveData();
			// What friends and people met online are made of (Human(0, 100)): a character of a
			// kind without body parts, nothing equipped. The tables are put back afterwards.
			tables_ = new object[] { apdat_.characters_, apdat_.jobData_, apdat_.tokutyouData_, apdat_.itemData_, apdat_.humans_, apdat_.scene_ };
			Character chara = new Character();
			chara.type_ = Character.TYPE_PET;
			chara.buki_ = chara.tate_ = -1;
			apdat_.characters_ = new Character[101];
			apdat_.characters_[100] = chara;
			apdat_.jobData_ = new JobData[] { new JobData() };
			apdat_.tokutyouData_ = new TokutyouData[] { new TokutyouData() };
			apdat_.itemData_ = new ItemData[ItemData.ITEM_MIGAWARI + 1];
			apdat_.itemData_[ItemData.ITEM_MIGAWARI] = new ItemData();
			ItemData.apdat_ = apdat_;
			apdat_.humans_ = new Vector<Human>();
			apdat_.scene_ = new Scene();
		}

		public void Dispose()
		{
			apdat_.characters_ = (Character[])tables_[0];
			apdat_.jobData_ = (JobData[])tables_[1];
			apdat_.tokutyouData_ = (TokutyouData[])tables_[2];
			apdat_.itemData_ = (ItemData[])tables_[3];
			apdat_.humans_ = (Vector<Human>)tables_[4];
			apdat_.scene_ = (Scene)tables_[5];
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", old_);
			if (Directory.Exists(dir_)) {
				Directory.Delete(dir_, true);
			}
		}

		/// <summary>
		/// The service on a new account of the stand-in, as on a first start.
		/// </summary>
		static BririlinService NewAccount()
		{
			BririlinService service = BririlinService.GetInstance();
			service.Init(119, "game-portal.example", "game-api.example", null, 2, false);
			Assert.True(service.ConnectLogin(true, false));
			return service;
		}

		[Fact]
		public void FriendRegisteredThroughMyFriendIsFoundByAFriendListCall()
		{
			MyFriend myFriend = MyFriend.GetInstance();
			BririlinService service = NewAccount();
			string taro = service.GetFriendId();
			byte[] taroSave = service.Write();
			myFriend.Load(null);
			myFriend.SetFriendName("ﾀﾛｳ");
			myFriend.CgiRegistFriend();

			// Another player looks Taro up by id (an id nobody has is not found) and applies.
			NewAccount();
			myFriend.Init();
			Vector<string> ids = new Vector<string>();
			ids.AddElement(taro);
			ids.AddElement("1");
			Vector<Friend> found = myFriend.CgiGetFriendDataList(ids, false);
			Assert.Equal(1, found.Size());
			myFriend.CgiApplyFriend(found.ElementAt(0));
			myFriend.Init();
			myFriend.CgiGetFriendList();
			Friend friend = myFriend.GetFriend(taro);
			Assert.Equal("ﾀﾛｳ\b", SecureString.ToString(friend.name_));
			Assert.Equal(Friend.FRIENDSTATE_HENZI_MACHI, friend.friend_state_.Get());

			// Taro, logged in again with the account his save holds, has the application.
			service.Init(119, "game-portal.example", "game-api.example", taroSave, 2, false);
			Assert.True(service.ConnectLogin(false, false));
			Assert.Equal(taro, service.GetFriendId());
			myFriend.Init();
			myFriend.CgiGetFriendList();
			Assert.True(myFriend.shinseisaremashita_);
			Assert.Equal(1, myFriend.GetFrienShinseiSaremashitaNum());
		}

		/// <summary>
		/// Another player, through the base client: logs in with its own friend id and takes a
		/// lobby.
		/// </summary>
		private class Player : ANetworkClient
		{
			protected override void Login(string passwd = "")
			{
				Command login = Command.MakeCommand(NetCommand.SYS_H_REQUEST_LOGIN);
				login.AddString("12345");
				login.AddInt(119);
				login.AddString("com.example.game");
				login.AddString("JP");
				login.AddString(string.Empty);
				login.Commit();
				Assert.True(SendCommandSequence(login, 5));
				Assert.True(SendCommandSequence(Command.MakeCommand(NetCommand.H_LOBBY_GET_LOBBY), 5));
			}
		}

		[Fact]
		public void APlayerLogsInOverTcp()
		{
			// The debug console's 接続方法 TCP: the host lookup's TCP port (the stand-in serves TCP
			// on its UDP port), the non-blocking connect waited for, then the login and a lobby.
			NewAccount();
			string[] host = MyFriend.GetInstance().CgiGetHostTCP(false);
			Player player = new Player();
			try
			{
				player.StartTCP(host[0], int.Parse(host[1]), string.Empty);
				Assert.True(player.IsConnectionActive());
			}
			finally
			{
				player.Stop();
			}
		}

		[Fact]
		public void NetControllerLogsInGetsTheLobbiesAndSeesAnotherPlayersChat()
		{
			// The player, on a map.
			Human me = new Human(0, 100);
			me.name_ = "ﾊﾅｺ";
			me.map_ = new Map();
			me.map_.data_ = new MapData();
			apdat_.humans_.AddElement(me);

			NewAccount();
			string[] host = MyFriend.GetInstance().CgiGetHostUDP(false);
			Assert.Equal("0", host[2]);
			NetController net = NetController.GetInstance();
			Player other = new Player();
			try
			{
				net.StartUDP(host[0], int.Parse(host[1]), string.Empty);
				Assert.True(net.IsConnectionActive());
				Assert.Equal(20, net.lobbyList_.Size());
				Assert.Equal(new int[] { net.GetLobbyId(), 1 }, net.lobbyList_.ElementAt(net.GetLobbyId()));

				other.StartUDP(host[0], int.Parse(host[1]), string.Empty);
				Command chat = Command.MakeCommand(NetCommand.H_CHAT_SEND_MESSAGE);
				chat.AddString("こんにちは");
				chat.Commit();
				other.SendReliableCommand(chat);
				net.ConnectChatSendMessage("やあ");
				for (int i = 0; i < 200 && net.chat_log_.Size() < 2; i++)
				{
					other.Update();
					net.Update();
					Thread.Sleep(10);
				}
				// Everyone in the lobby hears a message, its sender too.
				Assert.Equal(2, net.chat_log_.Size());
				bool mineFirst = net.chat_log_.ElementAt(0).human_ == me;
				Assert.Equal("やあ", net.chat_log_.ElementAt(mineFirst ? 0 : 1).text_);
				ChatMessage heard = net.chat_log_.ElementAt(mineFirst ? 1 : 0);
				Assert.Equal("こんにちは", heard.text_);
				Assert.Equal(12345L, heard.human_.GetOnlineFriendId());
				Assert.True(net.IsConnectionActive());
			}
			finally
			{
				net.Stop();
				other.Stop();
			}
		}
	}
}
