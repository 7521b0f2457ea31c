// Stand-in backend, game half: the game server of the online plaza, chat and co-op quests, over
// UDP (and over TCP, the same packets one after another, for the debug console). It speaks the
// client's format (network.socket.Packet and Command, see Wire.cs) and acknowledges as
// network.socket.RUDPManager expects: every packet carries the last client packet received and a
// bitfield of the 32 before it; a packet holding reliable commands is answered at once with a
// packet of this server's own, and the answers to those commands travel in that packet (the
// client's SendCommandSequence counts a request as answered once its acknowledgement was
// handled). Reliable commands of this server are sent again when the client's acknowledgement
// shows them missing; one that waits a second makes the server ask for an acknowledgement first.
// Commands are those of network.NetCommand, handled as network.NetController
// and network.ANetworkClient send and read them.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace server
{
	public class GameServer
	{
		private const short SYS_S_ACCEPT_LOGIN = 100;
		private const short SYS_S_ACCEPT_LOGOUT = 101;
		private const short SYS_S_SYSTEM_RESPONSE = 102;
		private const short SYS_S_ERROR = 999;
		private const short SYS_H_REQUEST_LOGIN = 200;
		private const short SYS_H_REQUEST_LOGOUT = 201;
		private const short SYS_H_SYSTEM_REQUEST = 202;
		private const short SYS_C_ACK = 300;
		private const short SYS_C_ACCEPT_VALIDATION = 302;

		private const int ERROR_S_LOGIN = 100;
		private const int ERROR_S_NOT_LOGIN = 102;
		private const int ERROR_S_NIJUU_LOGIN = 104;
		private const int ERROR_S_NOT_FOUND_COMMAND = 108;
		private const int ERROR_S_ERROR_COMMAND = 109;
		private const int ERROR_S_SUSPEND_TIMEOUT = 112;
		private const int ERROR_S_TIMEOUT = 113;
		private const int ERROR_S_MAINTENANCE = 117;
		private const int ERROR_S_PACKAGE_NAME = 118;
		private const int ERROR_S_VERSION = 119;
		private const int ERROR_S_SYSTEM_USER_PASSWD = 121;
		private const int ERROR_S_COUNTRY = 122;

		private const string PACKAGE_NAME = "com.example.game";
		private const int HEADER = 16;
		private const int COMMAND_HEADER = 9;
		private const int MAX_PACKET = 1372;
		/// <summary>
		/// Bytes of a user's info after the name and view size in 500 (looks, equipment, jobs,
		/// parameters, two pets, switch), as 423 gives them back.
		/// </summary>
		private const int INFO_LENGTH = 87;
		private const int STATE_LENGTH = 18;
		private const long RESEND_MILLIS = 1000;
		private const long ALIVE_MILLIS = 1000;
		private const long TIMEOUT_MILLIS = 60 * 1000;
		private const long SUSPEND_TIMEOUT_MILLIS = 10 * 60 * 1000;

		/// <summary>
		/// Requests the client waits for with SendCommandSequence (login, user info, lobby, lobby
		/// list, lobby change, match friend info): their answers go again with the
		/// acknowledgement of a request that comes again, and taking them twice does no harm.
		/// </summary>
		private static readonly HashSet<short> WAITED = new HashSet<short> { SYS_H_REQUEST_LOGIN, 500, 510, 511, 512, 523 };

		/// <summary>
		/// A command to send; a reliable one stays until the client acknowledges a packet it was
		/// in, and keeps its first sequence when sent again.
		/// </summary>
		private class Out
		{
			public short id_;
			public byte[] data_;
			public bool reliable_;
			public int seq_ = -1;
			public List<int> packets_ = new List<int>();
			public long sentAt_;
			public bool resend_;
			// Sent as reliable but not kept: it only makes the client acknowledge.
			public bool probe_;
		}

		private class Session
		{
			public object key_;
			public string name_;
			public Action<byte[]> send_;
			public bool removed_;
			public int seqOut_;
			public int ackIn_;
			// Sequences before the first are taken as received.
			public int bitsIn_ = -1;
			public HashSet<long> done_ = new HashSet<long>();
			public List<Out> pending_ = new List<Out>();
			// The answers of each waited request, kept after they were acknowledged.
			public Dictionary<long, List<Out>> answers_ = new Dictionary<long, List<Out>>();
			public List<Out> out_ = new List<Out>();
			public long lastReceive_;
			public long lastSend_;
			public long lastProbe_;
			public bool login_;
			public bool console_;
			public bool suspend_;
			public long friendId_ = -1;
			public string userName_;
			public byte[] info_;
			public int transition_;
			public int lobby_ = -1;
			public byte[] state_;
			public float x_;
			public float y_;
			public Match match_;
		}

		/// <summary>
		/// Players waiting for the same quest, then (formed) matched.
		/// </summary>
		private class Match
		{
			public int id_ = -1;
			public int quest_;
			public long since_;
			public bool formed_;
			public bool startSent_;
			public List<Session> members_ = new List<Session>();
			public HashSet<Session> started_ = new HashSet<Session>();
		}

		private class Incoming
		{
			public object key_;
			public string name_;
			public byte[] data_;
			public Action<byte[]> send_;
		}

		private readonly BlockingCollection<Incoming> queue_ = new BlockingCollection<Incoming>();
		private readonly Dictionary<object, Session> sessions_ = new Dictionary<object, Session>();
		private readonly HashSet<Session> dirty_ = new HashSet<Session>();
		private readonly List<Match> matches_ = new List<Match>();
		private readonly Random random_ = new Random();
		private int lastMatchId_;
		// The player whose waited request is being handled, and the request's key.
		private Session asker_;
		private long request_ = -1;
		private UdpClient udp_;
		private TcpListener tcp_;

		public void Listen(int udpPort, int tcpPort)
		{
			udp_ = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
			Settings.udpPort_ = ((IPEndPoint)udp_.Client.LocalEndPoint).Port;
			tcp_ = new TcpListener(IPAddress.Loopback, tcpPort);
			tcp_.Start();
			Settings.tcpPort_ = ((IPEndPoint)tcp_.LocalEndpoint).Port;
			Start(ReceiveUdp);
			Start(AcceptTcp);
		}

		private static void Start(ThreadStart run)
		{
			Thread thread = new Thread(run);
			thread.IsBackground = true;
			thread.Start();
		}

		private void ReceiveUdp()
		{
			while (true)
			{
				IPEndPoint from = null;
				byte[] data;
				try
				{
					data = udp_.Receive(ref from);
				}
				catch (SocketException)
				{
					continue;
				}
				IPEndPoint to = from;
				queue_.Add(new Incoming { key_ = from, name_ = "udp " + from, data_ = data, send_ = b => udp_.Send(b, b.Length, to) });
			}
		}

		private void AcceptTcp()
		{
			while (true)
			{
				TcpClient client = tcp_.AcceptTcpClient();
				Start(delegate() { ReceiveTcp(client); });
			}
		}

		/// <summary>
		/// Packets one after another, each starting with its own length; the end of the
		/// connection is an empty packet.
		/// </summary>
		private void ReceiveTcp(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			string name = "tcp " + client.Client.RemoteEndPoint;
			Action<byte[]> send = delegate(byte[] b) { lock (client) { stream.Write(b, 0, b.Length); } };
			try
			{
				while (true)
				{
					byte[] head = ReadFully(stream, new byte[4]);
					int size = BinaryPrimitives.ReadInt32BigEndian(head);
					if (size < HEADER || size > MAX_PACKET * 1024)
					{
						break;
					}
					byte[] data = new byte[size];
					Array.Copy(head, data, 4);
					ReadFully(stream, data, 4);
					queue_.Add(new Incoming { key_ = client, name_ = name, data_ = data, send_ = send });
				}
			}
			catch (Exception)
			{
			}
			queue_.Add(new Incoming { key_ = client, name_ = name, data_ = null, send_ = send });
			client.Close();
		}

		private static byte[] ReadFully(Stream stream, byte[] b, int offset = 0)
		{
			while (offset < b.Length)
			{
				int n = stream.Read(b, offset, b.Length - offset);
				if (n <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += n;
			}
			return b;
		}

		/// <summary>
		/// The server's one thread: packets in order, then timeouts and waiting matches, then
		/// what is queued for each player goes out.
		/// </summary>
		public void Run()
		{
			while (true)
			{
				Incoming incoming;
				if (queue_.TryTake(out incoming, 100))
				{
					try
					{
						Receive(incoming);
					}
					catch (Exception e)
					{
						Console.WriteLine("[game] " + incoming.name_ + ": " + e.Message);
					}
				}
				Tick(Now());
				foreach (Session s in dirty_.ToList())
				{
					Flush(s, false);
				}
			}
		}

		private static long Now()
		{
			return Environment.TickCount64;
		}

		// ---------------------------------------------------------------- packets

		private void Receive(Incoming incoming)
		{
			Session s;
			sessions_.TryGetValue(incoming.key_, out s);
			if (incoming.data_ == null)
			{
				if (s != null)
				{
					Remove(s, "closed");
				}
				return;
			}
			byte[] d = incoming.data_;
			if (d.Length < HEADER)
			{
				return;
			}
			Reader head = new Reader(d, 0, HEADER);
			head.Int();
			int seq = head.Int();
			int ack = head.Int();
			int bits = head.Int();
			// The commands: size (short), sequence, reliability, id, data.
			List<int[]> commands = new List<int[]>();
			for (int pos = HEADER; pos + 2 <= d.Length;)
			{
				int size = BinaryPrimitives.ReadInt16BigEndian(new ReadOnlySpan<byte>(d, pos, 2));
				if (size < COMMAND_HEADER || pos + size > d.Length)
				{
					break;
				}
				commands.Add(new int[] { BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(d, pos + 2, 4)), d[pos + 6], BinaryPrimitives.ReadInt16BigEndian(new ReadOnlySpan<byte>(d, pos + 7, 2)), pos + COMMAND_HEADER, pos + size });
				pos += size;
			}
			bool login = commands.Exists(c => c[2] == SYS_H_REQUEST_LOGIN);
			// A login from where a logged-in player was, in an older packet: a new client took
			// the same port.
			if (s != null && login && s.login_ && seq <= s.ackIn_)
			{
				Remove(s, "replaced");
				s = null;
			}
			if (s == null)
			{
				s = new Session();
				s.key_ = incoming.key_;
				s.name_ = incoming.name_;
				s.send_ = incoming.send_;
				if (!login)
				{
					// Requests from nobody logged in (a session ended, or the server restarted).
					if (commands.Exists(c => c[1] >= 2))
					{
						Error(s, ERROR_S_NOT_LOGIN);
					}
					return;
				}
				sessions_[s.key_] = s;
			}
			long now = Now();
			s.lastReceive_ = now;
			bool fresh;
			if (seq > s.ackIn_)
			{
				int n = seq - s.ackIn_;
				s.bitsIn_ = n >= 32 ? 1 : (s.bitsIn_ << n) | 1;
				s.ackIn_ = seq;
				fresh = true;
			}
			else
			{
				int n = s.ackIn_ - seq;
				fresh = n < 32 && ((s.bitsIn_ >> n) & 1) == 0;
				if (n < 32)
				{
					s.bitsIn_ |= 1 << n;
				}
			}
			Acknowledged(s, ack, bits);
			bool reliable = false;
			List<long> again = new List<long>();
			if (fresh)
			{
				Dictionary<int, int> ordinal = new Dictionary<int, int>();
				foreach (int[] c in commands)
				{
					long key = -1;
					if (c[1] >= 2)
					{
						// A reliable command comes again, in a new packet, until acknowledged: it is
						// known by its first sequence and its place among those that share it.
						reliable = true;
						int n;
						ordinal.TryGetValue(c[0], out n);
						ordinal[c[0]] = n + 1;
						key = ((long)c[0] << 16) | (long)n;
						if (!s.done_.Add(key))
						{
							again.Add(key);
							continue;
						}
					}
					asker_ = s;
					request_ = WAITED.Contains((short)c[2]) ? key : -1;
					try
					{
						Command(s, (short)c[2], new Reader(d, c[3], c[4]));
					}
					catch (Exception e)
					{
						Console.WriteLine("[game] " + s.name_ + " command " + c[2] + ": " + e.Message);
						Error(s, ERROR_S_ERROR_COMMAND);
					}
					finally
					{
						asker_ = null;
					}
					if (s.removed_)
					{
						return;
					}
				}
			}
			// A waited request came again: the client has not had its answers (even when its
			// acknowledgement said so: RUDPManager.Update marks packets received by the numbers
			// of its own commands), and takes this acknowledgement as the answer; they go with
			// it. Other commands wait for the client's acknowledgement to show them missing, as
			// the client does not know a command taken twice.
			foreach (long key in again)
			{
				List<Out> answers;
				if (s.answers_.TryGetValue(key, out answers))
				{
					foreach (Out o in answers)
					{
						o.resend_ = true;
						if (!s.pending_.Contains(o))
						{
							s.pending_.Add(o);
						}
					}
				}
			}
			if (reliable || s.out_.Count > 0 || s.pending_.Exists(o => o.resend_) || now - s.lastSend_ >= ALIVE_MILLIS)
			{
				Flush(s, true);
			}
		}

		/// <summary>
		/// Drops the reliable commands the client's header acknowledges; marks for sending again
		/// those it shows missing (a later packet acknowledged, theirs not).
		/// </summary>
		private static void Acknowledged(Session s, int ack, int bits)
		{
			for (int i = s.pending_.Count - 1; i >= 0; i--)
			{
				Out o = s.pending_[i];
				if (o.packets_.Exists(p => ack - p >= 0 && ack - p < 32 && ((bits >> (ack - p)) & 1) != 0))
				{
					s.pending_.RemoveAt(i);
				}
				else if (ack >= o.packets_.Max())
				{
					o.resend_ = true;
				}
			}
		}

		private void Send(Session to, short id, Writer data, bool reliable)
		{
			Out o = new Out();
			o.id_ = id;
			o.data_ = data != null ? data.ToArray() : new byte[0];
			o.reliable_ = reliable;
			if (to == asker_ && request_ >= 0)
			{
				List<Out> answers;
				if (!to.answers_.TryGetValue(request_, out answers))
				{
					answers = new List<Out>();
					to.answers_[request_] = answers;
				}
				answers.Add(o);
			}
			to.out_.Add(o);
			dirty_.Add(to);
		}

		/// <summary>
		/// Packets for what waits to be sent (with force, one even when nothing does), each
		/// acknowledging the client's packets.
		/// </summary>
		private void Flush(Session s, bool force)
		{
			dirty_.Remove(s);
			List<Out> list = s.pending_.FindAll(o => o.resend_);
			list.AddRange(s.out_);
			s.out_.Clear();
			if (list.Count == 0 && !force)
			{
				return;
			}
			long now = Now();
			int i = 0;
			do
			{
				int seq = ++s.seqOut_;
				Writer w = new Writer().Int(0).Int(seq).Int(s.ackIn_).Int(s.bitsIn_);
				while (i < list.Count && (w.Length() == HEADER || w.Length() + COMMAND_HEADER + list[i].data_.Length <= MAX_PACKET))
				{
					Out o = list[i++];
					w.Short(COMMAND_HEADER + o.data_.Length).Int(o.seq_ < 0 ? seq : o.seq_).Byte(o.reliable_ || o.probe_ ? 2 : 0).Short(o.id_).Bytes(o.data_);
					if (o.reliable_)
					{
						if (o.seq_ < 0)
						{
							o.seq_ = seq;
							s.pending_.Add(o);
						}
						o.packets_.Add(seq);
						o.sentAt_ = now;
						o.resend_ = false;
					}
				}
				byte[] b = w.ToArray();
				BinaryPrimitives.WriteInt32BigEndian(b, b.Length);
				try
				{
					s.send_(b);
				}
				catch (Exception)
				{
				}
				s.lastSend_ = now;
			}
			while (i < list.Count);
		}

		private void Error(Session s, int errorId)
		{
			Console.WriteLine("[game] " + s.name_ + " error " + errorId);
			Send(s, SYS_S_ERROR, new Writer().Int(errorId), true);
			Flush(s, false);
			Remove(s, "error " + errorId);
		}

		/// <summary>
		/// The player leaves: the lobby and the match are told (403).
		/// </summary>
		private void Remove(Session s, string reason)
		{
			s.removed_ = true;
			dirty_.Remove(s);
			if (!sessions_.Remove(s.key_))
			{
				return;
			}
			Console.WriteLine("[game] " + s.name_ + " leaves (" + reason + ")");
			HashSet<Session> told = new HashSet<Session>(Lobby(s.lobby_));
			if (s.match_ != null && s.match_.formed_)
			{
				told.UnionWith(s.match_.members_);
			}
			told.Remove(s);
			foreach (Session o in told)
			{
				Send(o, 403, new Writer().Long(s.friendId_), true);
			}
			s.lobby_ = -1;
			LeaveMatch(s);
		}

		private void Tick(long now)
		{
			foreach (Session s in sessions_.Values.ToList())
			{
				long idle = now - s.lastReceive_;
				if (s.suspend_ ? idle > SUSPEND_TIMEOUT_MILLIS : idle > TIMEOUT_MILLIS)
				{
					Error(s, s.suspend_ ? ERROR_S_SUSPEND_TIMEOUT : ERROR_S_TIMEOUT);
				}
				else if (now - s.lastProbe_ >= RESEND_MILLIS && s.pending_.Exists(o => now - o.sentAt_ >= RESEND_MILLIS))
				{
					// Commands wait unacknowledged: a reliable no-op makes the client acknowledge
					// this newer packet, and its header then tells what to send again (sending
					// them blindly could hand the client a command twice).
					Out probe = new Out();
					probe.id_ = SYS_C_ACK;
					probe.data_ = new byte[0];
					probe.probe_ = true;
					s.out_.Add(probe);
					s.lastProbe_ = now;
					dirty_.Add(s);
				}
			}
			foreach (Match m in matches_.ToList())
			{
				if (m.formed_ || now - m.since_ < Settings.matchWaitSecond_ * 1000L)
				{
					continue;
				}
				if (m.members_.Count > 1)
				{
					Form(m);
				}
				else
				{
					// One alone: the client's matching screen goes on only once it has a
					// partner's info, so a wait with none is answered S_MATCHING_TIMEOUT.
					Send(m.members_[0], 424, null, true);
					LeaveMatch(m.members_[0]);
				}
			}
		}

		// ---------------------------------------------------------------- commands

		private void Command(Session s, short id, Reader r)
		{
			if (Settings.trace_)
			{
				Console.WriteLine("[game] " + s.name_ + " " + s.friendId_ + " command " + id);
			}
			if (!s.login_ && id != SYS_H_REQUEST_LOGIN && id != SYS_C_ACK && id != SYS_H_REQUEST_LOGOUT)
			{
				Error(s, ERROR_S_NOT_LOGIN);
				return;
			}
			switch (id)
			{
				case SYS_H_REQUEST_LOGIN:
					Login(s, r);
					break;
				case SYS_H_REQUEST_LOGOUT:
					Send(s, SYS_S_ACCEPT_LOGOUT, null, false);
					Flush(s, false);
					Remove(s, "logout");
					break;
				case SYS_H_SYSTEM_REQUEST:
					SystemRequest(s, r.String());
					break;
				case SYS_C_ACK:
				case SYS_C_ACCEPT_VALIDATION:
				case 542:	// H_NOP
					break;
				case 500:	// H_REGIST_USER_INFO
					{
						string name = r.String();
						r.Short();
						r.Short();
						byte[] info = r.Take(r.Remaining());
						if (info.Length != INFO_LENGTH)
						{
							throw new EndOfStreamException("user info of " + info.Length + " bytes");
						}
						s.userName_ = name;
						s.info_ = info;
						s.transition_ = (s.transition_ + 1) & 0xff;
						Send(s, 400, null, true);
					}
					break;
				case 501:	// H_UPDATE_STATE: map, state, frame, x, y, dir, balloon, skill
					{
						byte[] state = r.Take(r.Remaining());
						if (state.Length != STATE_LENGTH)
						{
							throw new EndOfStreamException("state of " + state.Length + " bytes");
						}
						Reader xy = new Reader(state, 5, 13);
						s.x_ = xy.Float();
						s.y_ = xy.Float();
						// Its first state on the plaza (-1: another map): the client dropped the
						// states sent as it joined the lobby from its town, so those on the
						// plaza are sent now.
						bool entered = (state[0] != 0xff || state[1] != 0xff) && (s.state_ == null || s.state_[0] != state[0] || s.state_[1] != state[1]);
						s.state_ = state;
						foreach (Session o in Lobby(s.lobby_))
						{
							// Not to the partners of a formed match: they see each other through
							// the quest commands, and a lobby state (another map) makes the client
							// drop the partner it is about to fight beside.
							if (o != s && !(o.match_ == s.match_ && s.match_ != null && s.match_.formed_))
							{
								Send(o, 402, StateOf(s), false);
							}
							if (entered && o != s && o.state_ != null && o.state_[0] == state[0] && o.state_[1] == state[1])
							{
								Send(s, 402, StateOf(o), false);
							}
						}
					}
					break;
				case 502:	// H_FRIEND_GET_INFO: count, ids -> 401
					{
						int n = r.Byte();
						Writer w = new Writer().Byte(n);
						for (int i = 0; i < n; i++)
						{
							Session o = Online(r.Long());
							if (o == null || o.info_ == null)
							{
								w.Long(-1);
								continue;
							}
							w.Long(o.friendId_).Byte(o.transition_).String(o.userName_).Bytes(o.info_, 0, 12).Bytes(o.info_, 21, 2).Bytes(o.info_, 32, 18);
						}
						Send(s, 401, w, true);
					}
					break;
				case 503:	// H_FRIEND_SHINSEI -> 404 to the one applied to
				case 504:	// H_FRIEND_TOUROKU_KANRYOU -> 405
					{
						Session o = Online(r.Long());
						if (o != null)
						{
							Send(o, (short)(id == 503 ? 404 : 405), null, true);
						}
					}
					break;
				case 505:	// H_CHAT_SEND_MESSAGE -> 406 to the lobby, the sender too
					{
						string text = r.String();
						foreach (Session o in Lobby(s.lobby_))
						{
							Send(o, 406, new Writer().Long(s.friendId_).Float(s.x_).Float(s.y_).String(text), true);
						}
					}
					break;
				case 506:	// H_GET_FRIEND_LIST -> 407: each id with its lobby, -1 offline
					{
						int n = r.Short();
						List<long> ids = new List<long>();
						while (ids.Count < n && r.Remaining() >= 8)
						{
							ids.Add(r.Long());
						}
						Writer w = new Writer().Short(ids.Count);
						foreach (long friendId in ids)
						{
							Session o = Online(friendId);
							w.Long(friendId).Short(o != null ? o.lobby_ : -1);
						}
						Send(s, 407, w, true);
					}
					break;
				case 510:	// H_LOBBY_GET_LOBBY -> 410: the player's lobby, the first with room
					if (s.lobby_ < 0)
					{
						for (int l = 0; l < Settings.lobbies_; l++)
						{
							if (Lobby(l).Count < Settings.lobbySize_)
							{
								Join(s, l);
								break;
							}
						}
					}
					Send(s, 410, new Writer().Short(s.lobby_), true);
					break;
				case 511:	// H_LOBBY_GET_LOBBY_LIST -> 411: each lobby with its number of players
					{
						Writer w = new Writer().Short(Settings.lobbies_);
						for (int l = 0; l < Settings.lobbies_; l++)
						{
							w.Short(l).Short(Lobby(l).Count);
						}
						Send(s, 411, w, true);
					}
					break;
				case 512:	// H_LOBBY_CHANGE -> 412: the new lobby, -1 when full
					{
						int l = r.Short();
						if (l != s.lobby_)
						{
							if (l < 0 || l >= Settings.lobbies_ || Lobby(l).Count >= Settings.lobbySize_)
							{
								Send(s, 412, new Writer().Short(-1), true);
								break;
							}
							foreach (Session o in Lobby(s.lobby_))
							{
								if (o != s)
								{
									Send(o, 403, new Writer().Long(s.friendId_), true);
								}
							}
							Join(s, l);
						}
						Send(s, 412, new Writer().Short(l), true);
					}
					break;
				case 520:	// H_MATCHING_REQUEST: quest; 420 once matched
					{
						int quest = r.Short();
						LeaveMatch(s);
						Match m = matches_.Find(x => !x.formed_ && x.quest_ == quest && x.members_.Count < Settings.matchSize_);
						if (m == null)
						{
							m = new Match();
							m.quest_ = quest;
							m.since_ = Now();
							matches_.Add(m);
						}
						m.members_.Add(s);
						s.match_ = m;
						if (m.members_.Count >= Settings.matchSize_)
						{
							Form(m);
						}
					}
					break;
				case 521:	// H_MATCHING_CANCEL -> 421, the id as sent
				case 522:	// H_MATCHING_FINISH -> 422
					{
						int matchId = r.Int();
						LeaveMatch(s);
						Send(s, (short)(id - 100), new Writer().Int(matchId), true);
					}
					break;
				case 523:	// H_MATCHING_GET_FRIEND_INFO: type 1, id -> 423
					{
						r.Byte();
						Session o = Online(r.Long());
						Writer w = new Writer().Byte(1);
						if (o == null || o.info_ == null)
						{
							w.Long(-1);
						}
						else
						{
							w.Long(o.friendId_).Byte(o.transition_).String(o.userName_).Bytes(o.info_);
						}
						Send(s, 423, w, true);
					}
					break;
				case 530:	// H_QUEST_START_REQUEST -> 430 to all once all asked
					{
						int matchId = r.Int();
						Match m = s.match_;
						if (m != null && m.formed_ && m.id_ == matchId)
						{
							m.started_.Add(s);
							Start(m, s);
						}
					}
					break;
				case 531:	// H_QUEST_UPDATE_HUMAN_STATE ... H_QUEST_USE_SKILL: relayed to the
				case 532:	// others of the match as 431 ... 436
				case 533:
				case 534:
				case 535:
				case 536:
					{
						byte[] data = r.Take(r.Remaining());
						Match m = s.match_;
						if (data.Length >= 4 && m != null && m.formed_ && m.id_ == BinaryPrimitives.ReadInt32BigEndian(data))
						{
							foreach (Session o in m.members_)
							{
								if (o != s)
								{
									Send(o, (short)(id - 100), new Writer().Bytes(data), true);
								}
							}
						}
					}
					break;
				case 540:	// H_SUSPEND: the app may be paused; the long timeout applies
					s.suspend_ = true;
					break;
				case 541:	// H_RESUME
					s.suspend_ = false;
					break;
				default:
					Error(s, ERROR_S_NOT_FOUND_COMMAND);
					break;
			}
		}

		/// <summary>
		/// friend id, version, package, country, password: a player (no password) needs a friend
		/// id, the latest version, the app's package and a country it is distributed in; the
		/// console needs the --password. A second login of a player ends the first.
		/// </summary>
		private void Login(Session s, Reader r)
		{
			string friendId = r.String();
			int version = r.Int();
			string package = r.String();
			string country = r.String();
			string password = r.String();
			if (!s.login_)
			{
				long id;
				if (password.Length > 0)
				{
					if (password != Settings.password_)
					{
						Error(s, ERROR_S_SYSTEM_USER_PASSWD);
						return;
					}
					s.console_ = true;
				}
				else if (Settings.maintenance_)
				{
					Error(s, ERROR_S_MAINTENANCE);
					return;
				}
				else if (version < Settings.latest_)
				{
					Error(s, ERROR_S_VERSION);
					return;
				}
				else if (package != PACKAGE_NAME)
				{
					Error(s, ERROR_S_PACKAGE_NAME);
					return;
				}
				else if (country.Length != 2 || country.ToUpperInvariant() == "CN")
				{
					Error(s, ERROR_S_COUNTRY);
					return;
				}
				else if (!long.TryParse(friendId, out id) || id <= 0)
				{
					Error(s, ERROR_S_LOGIN);
					return;
				}
				else
				{
					s.friendId_ = id;
					Session old = Online(id);
					if (old != null)
					{
						Error(old, ERROR_S_NIJUU_LOGIN);
					}
				}
				s.login_ = true;
				Console.WriteLine("[game] " + s.name_ + " login " + (s.console_ ? "console" : friendId));
			}
			Send(s, SYS_S_ACCEPT_LOGIN, null, true);
		}

		/// <summary>
		/// The debug console: -s status, -m / -r maintenance on / off, -v N the latest version,
		/// -t trace on / off.
		/// </summary>
		private void SystemRequest(Session s, string request)
		{
			if (!s.console_)
			{
				Error(s, ERROR_S_SYSTEM_USER_PASSWD);
				return;
			}
			string answer;
			int version;
			if (request == "-m" || request == "-r")
			{
				Settings.maintenance_ = request == "-m";
				answer = "maintenance " + (Settings.maintenance_ ? "on" : "off");
			}
			else if (request == "-t")
			{
				Settings.trace_ = !Settings.trace_;
				answer = "trace " + (Settings.trace_ ? "on" : "off");
			}
			else if (request.StartsWith("-v ") && int.TryParse(request.Substring(3).Trim(), out version))
			{
				Settings.latest_ = version;
				answer = "latest " + version;
			}
			else if (request == "-s")
			{
				answer = "players " + sessions_.Values.Count(x => !x.console_) + ", lobbies";
				for (int l = 0; l < Settings.lobbies_; l++)
				{
					answer += " " + l + ":" + Lobby(l).Count;
				}
				answer += ", matches " + matches_.Count + ", maintenance " + (Settings.maintenance_ ? "on" : "off") + ", latest " + Settings.latest_;
			}
			else
			{
				answer = "unknown request: " + request;
			}
			Send(s, SYS_S_SYSTEM_RESPONSE, new Writer().String(answer), true);
		}

		// ---------------------------------------------------------------- lobbies and matches

		private Session Online(long friendId)
		{
			return sessions_.Values.FirstOrDefault(x => x.login_ && !x.console_ && x.friendId_ == friendId);
		}

		private List<Session> Lobby(int lobby)
		{
			return lobby < 0 ? new List<Session>() : sessions_.Values.Where(x => x.lobby_ == lobby).ToList();
		}

		private static Writer StateOf(Session s)
		{
			return new Writer().Long(s.friendId_).Byte(s.transition_).Bytes(s.state_);
		}

		/// <summary>
		/// The player joins lobby and is given the state of those there.
		/// </summary>
		private void Join(Session s, int lobby)
		{
			foreach (Session o in Lobby(lobby))
			{
				if (o.state_ != null)
				{
					Send(s, 402, StateOf(o), false);
				}
			}
			s.lobby_ = lobby;
		}

		/// <summary>
		/// 420 to each member: match id, random seed, the members' friend ids (the first leads).
		/// The client reads the seed as a signed byte and starts its random table there, so it
		/// stays 0-127.
		/// </summary>
		private void Form(Match m)
		{
			m.formed_ = true;
			m.id_ = ++lastMatchId_;
			int seed = random_.Next(128);
			foreach (Session o in m.members_)
			{
				Writer w = new Writer().Int(m.id_).Byte(seed).Byte(m.members_.Count);
				foreach (Session x in m.members_)
				{
					w.Long(x.friendId_);
				}
				Send(o, 420, w, true);
			}
			Console.WriteLine("[game] match " + m.id_ + " quest " + m.quest_ + ": " + string.Join(",", m.members_.Select(x => x.friendId_)));
		}

		/// <summary>
		/// 430 to all once every member asked to start; to a late asker alone after that.
		/// </summary>
		private void Start(Match m, Session asker)
		{
			if (m.startSent_)
			{
				if (asker != null)
				{
					Send(asker, 430, new Writer().Int(m.id_), true);
				}
				return;
			}
			if (m.members_.Count > 0 && m.members_.All(x => m.started_.Contains(x)))
			{
				m.startSent_ = true;
				foreach (Session o in m.members_)
				{
					Send(o, 430, new Writer().Int(m.id_), true);
				}
			}
		}

		private void LeaveMatch(Session s)
		{
			Match m = s.match_;
			if (m == null)
			{
				return;
			}
			s.match_ = null;
			m.members_.Remove(s);
			m.started_.Remove(s);
			if (m.members_.Count == 0)
			{
				matches_.Remove(m);
			}
			else if (m.formed_)
			{
				Start(m, null);
			}
		}
	}
}
