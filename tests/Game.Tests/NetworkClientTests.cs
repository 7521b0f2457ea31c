using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using network;
using network.socket;
using Xunit;

namespace Game.Tests
{
	[Collection("InProcess")]
	public class NetworkClientTests
	{
		/// <summary>
		/// A game server of the test's own on 127.0.0.1: it reads the client's packets with a
		/// RUDPManager of its own, so that its answers carry the acknowledgement header.
		/// </summary>
		private class Peer
		{
			public UdpClient udp_ = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			public RUDPManager rudp_ = new RUDPManager();
			public IPEndPoint client_;

			public int Port()
			{
				return ((IPEndPoint)udp_.Client.LocalEndPoint).Port;
			}

			/// <summary>
			/// Ids of the commands in each packet received within the wait.
			/// </summary>
			public List<List<int>> Receive(int waitMillis)
			{
				List<List<int>> packets = new List<List<int>>();
				udp_.Client.ReceiveTimeout = waitMillis;
				while (waitMillis > 0 && (packets.Count == 0 || udp_.Available > 0))
				{
					byte[] data;
					try
					{
						data = udp_.Receive(ref client_);
					}
					catch (SocketException)
					{
						break;
					}
					Packet packet = new Packet(data);
					rudp_.Update(packet);
					List<int> ids = new List<int>();
					java.util.Vector<Command> commands = packet.GetCommandList();
					for (int i = 0; i < commands.Size(); i++)
					{
						commands.ElementAt(i).BeginRead();
						ids.Add(commands.ElementAt(i).ReadCommandId());
					}
					packets.Add(ids);
				}
				return packets;
			}

			/// <summary>
			/// One packet holding the command, acknowledging what was received.
			/// </summary>
			public void Send(short id)
			{
				Command command = Command.MakeCommand(id);
				rudp_.AddCommandUnReliable(command);
				Packet packet = rudp_.MakeRUDPPacket(command);
				byte[] data = new byte[packet.Size];
				packet.Bytes.Position(0);
				packet.Bytes.Get(data, 0, data.Length);
				udp_.Send(data, data.Length, client_);
			}
		}

		private static List<List<int>> Run(ANetworkClient client, Peer peer, int millis)
		{
			List<List<int>> packets = new List<List<int>>();
			for (int t = 0; t < millis; t += 50)
			{
				client.Update();
				packets.AddRange(peer.Receive(50));
			}
			return packets;
		}

		[Fact]
		public void ReliableCommandIsResentUntilThePeerAcknowledgesIt()
		{
			Peer peer = new Peer();
			ANetworkClient client = new ANetworkClient();
			try
			{
				// Login, to the server by its host name: the client waits in SendCommandSequence
				// until the acceptance comes in the packet that acknowledges its request.
				Task start = Task.Run(delegate() { client.StartUDP("localhost", peer.Port(), string.Empty); });
				List<List<int>> login = peer.Receive(5000);
				Assert.Contains((int)NetCommand.SYS_H_REQUEST_LOGIN, login[0]);
				peer.Send(NetCommand.SYS_S_ACCEPT_LOGIN);
				// A resend that crossed the answer is acknowledged too, as the server does.
				for (int t = 0; t < 50 && !start.IsCompleted; t++)
				{
					if (peer.Receive(100).Count > 0)
					{
						peer.Send(NetCommand.SYS_C_ACK);
					}
				}
				Assert.True(start.Wait(5000));
				Assert.True(client.IsConnectionActive());

				Command chat = Command.MakeCommand(NetCommand.H_CHAT_SEND_MESSAGE);
				chat.AddString("hello");
				chat.Commit();
				client.SendReliableCommand(chat);

				// Without an acknowledgement the command goes out again and again.
				List<List<int>> before = Run(client, peer, 700);
				Assert.True(before.FindAll(ids => ids.Contains(NetCommand.H_CHAT_SEND_MESSAGE)).Count >= 3);
				Assert.Equal(1, client.rudp_.reliable_buffer_.Size());

				peer.Send(NetCommand.SYS_C_ACK);
				Thread.Sleep(50);
				client.Update();
				Assert.Equal(0, client.rudp_.reliable_buffer_.Size());

				// The next packets no longer carry it.
				client.SendUnReliableCommand(Command.MakeCommand(NetCommand.H_NOP));
				List<List<int>> after = Run(client, peer, 700);
				Assert.Contains(after, ids => ids.Contains(NetCommand.H_NOP));
				Assert.DoesNotContain(after, ids => ids.Contains(NetCommand.H_CHAT_SEND_MESSAGE));
				Assert.True(client.IsConnectionActive());
				Assert.False(client.IsError());
			}
			finally
			{
				client.Stop();
				peer.udp_.Close();
			}
		}

		[Fact]
		public void EveryByteGoesOverTcpWhenThePeerReadsLate()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			SocketTCPClient socket = new SocketTCPClient();
			try
			{
				socket.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
				Socket peer = listener.AcceptSocket();
				RUDPManager rudp = new RUDPManager();
				for (int i = 0; i < 8000; i++)
				{
					Command chat = Command.MakeCommand(NetCommand.H_CHAT_SEND_MESSAGE);
					chat.AddString(new string('a', 1000));
					chat.Commit();
					rudp.AddCommandUnReliable(chat);
				}
				socket.RequestSend(rudp);
				// The peer starts reading once the first packets have filled the buffers, and
				// reads until nothing more comes.
				Task<long> read = Task.Run(delegate()
				{
					Thread.Sleep(300);
					long size = 0;
					byte[] buffer = new byte[65536];
					peer.ReceiveTimeout = 1000;
					try
					{
						for (int n; (n = peer.Receive(buffer)) > 0; )
						{
							size += n;
						}
					}
					catch (SocketException)
					{
					}
					return size;
				});
				socket.Handle();
				Assert.True(read.Wait(10000));
				// The counter adds 28 header bytes to each packet.
				Assert.Equal(socket.GetSendDataSizePerTotal() - 28 * socket.GetSendPacketPerTotal(), read.Result);
			}
			finally
			{
				socket.Close();
				listener.Stop();
			}
		}
	}
}
