using bririlin.unity.native;
using bririlin.unity.system;
using bririlin.unity.util;
using java.lang;
using java.util;
using network.socket;

namespace network
{
	/// <summary>
	/// Client of the game server over the socket classes: one session at a time over UDP (with
	/// RUDPManager resending reliable commands until they are acknowledged) or TCP, a login,
	/// reliable and unreliable commands, and each received command handed to ProcessingCommand.
	///
	/// The system commands of NetCommand handled here:
	/// - SYS_H_REQUEST_LOGIN (reliable): friend id (string), version (int), package (string),
	///   country (string), password (string; empty for a player, the operator's for the
	///   console); answered by SYS_S_ACCEPT_LOGIN or SYS_S_ERROR.
	/// - SYS_H_REQUEST_LOGOUT (unreliable, on Stop), answered by SYS_S_ACCEPT_LOGOUT.
	/// - SYS_S_SYSTEM_RESPONSE: a text answering the console's SYS_H_SYSTEM_REQUEST.
	/// - SYS_S_ERROR: error id (int), NetCommand.ERROR_S_*; the session stops with that error.
	/// - SYS_C_ACK (unreliable, no data): sent whenever reliable commands arrived, every
	///   RESEND_INTERVAL_MILLSECOND while own reliable commands wait to be acknowledged (which
	///   resends them) and at least every ALIVE_INTERVAL_MILLSECOND; the server answers every
	///   packet that holds reliable commands with a packet of its own.
	/// - SYS_C_REQUEST_VALIDATION: int; answered by SYS_C_ACCEPT_VALIDATION with the same int.
	/// - H_SUSPEND / H_RESUME (reliable): around a text input, during which the app may be
	///   paused.
	/// Acknowledgement is in every packet's header (ack = last packet sequence received,
	/// ack_bitfield bit k = packet ack - k received). A request waited on with
	/// SendCommandSequence counts as answered once a packet acknowledging it has been handled,
	/// so the server puts its answer in that packet. No packet for TIMEOUT_MILLSECOND ends the
	/// session with an error (id -1).
	/// </summary>
	public class ANetworkClient
	{
		public const long RESEND_INTERVAL_MILLSECOND = 200;
		public const long ALIVE_INTERVAL_MILLSECOND = 5 * 1000;
		public const long TIMEOUT_MILLSECOND = 30 * 1000;
		public const long RECONNECT_WAIT_MILLSECOND = 10 * 1000;
		public const int LOGIN_WAIT_SECOND = 30;

		/// <summary>
		/// Id of the last command received, for the debug display.
		/// </summary>
		public static int lastCmdId_;

		public RUDPManager rudp_;

		/// <summary>
		/// The error that ended the session; commands received after it are not processed.
		/// </summary>
		protected System.Exception _exception;

		private ASocketBase socket_;
		private int errorId_ = -1;
		private bool login_;
		private bool suspend_;
		private bool ackPending_;
		private int lastAck_;
		private long lastSendMillsecond_;
		private long lastReceiveMillsecond_;
		private long stopMillsecond_;
		private Vector<string> systemResponseText_;
		private readonly object lock_ = new object();

		public void StartUDP(string host, int port, string passwd)
		{
			StartSocket(new SocketUDPClient(), host, port, passwd);
		}

		public void StartTCP(string host, int port, string passwd)
		{
			StartSocket(new SocketTCPClient(), host, port, passwd);
		}

		private void StartSocket(ASocketBase socket, string host, int port, string passwd)
		{
			if (socket_ != null)
			{
				Stop();
			}
			ClearError();
			Init();
			lock (lock_)
			{
				rudp_ = new RUDPManager();
				socket.RequestSend(rudp_);
				socket.Connect(host, port);
				socket_ = socket;
				lastSendMillsecond_ = JSystem.CurrentTimeMillis();
				lastReceiveMillsecond_ = lastSendMillsecond_;
			}
			Login(passwd);
		}

		/// <summary>
		/// State of a new session.
		/// </summary>
		protected virtual void Init()
		{
			login_ = false;
			suspend_ = false;
			ackPending_ = false;
			lastAck_ = 0;
			systemResponseText_ = null;
		}

		/// <summary>
		/// Ends the session (telling the server when logged in); the error, if any, stays until
		/// ClearError.
		/// </summary>
		public virtual void Stop()
		{
			lock (lock_)
			{
				if (socket_ != null && socket_.State == ASocketBase.STATE_CONNECTED)
				{
					try
					{
						if (login_)
						{
							rudp_.AddCommandUnReliable(Command.MakeCommand(NetCommand.SYS_H_REQUEST_LOGOUT));
							socket_.Handle();
						}
					}
					catch (System.Exception)
					{
					}
					try
					{
						socket_.Close();
					}
					catch (System.Exception)
					{
					}
					stopMillsecond_ = JSystem.CurrentTimeMillis();
				}
				login_ = false;
				suspend_ = false;
			}
		}

		/// <summary>
		/// Logs in. When the server refuses or does not answer, the session is stopped and the
		/// error kept (IsError, GetErrorId): the callers learn of it by IsConnectionActive.
		/// </summary>
		protected virtual void Login(string passwd = "")
		{
			BririlinBase service = BririlinBase.GetInstance();
			string friendId = service != null ? service.GetFriendId() : null;
			Command cmd = Command.MakeCommand(NetCommand.SYS_H_REQUEST_LOGIN);
			cmd.AddString(friendId != null ? friendId : string.Empty);
			cmd.AddInt(service != null ? service.GetAppliVersion() : 0);
			cmd.AddString(BririlinPlugin.GetPackageName());
			cmd.AddString(BririlinPlugin.GetCountry());
			cmd.AddString(passwd);
			cmd.Commit();
			SendCommandSequence(cmd, LOGIN_WAIT_SECOND);
			if (!login_)
			{
				if (_exception == null)
				{
					_exception = new System.Exception(Language.LT("サーバーへのログインに失敗しました。"));
				}
				Stop();
			}
		}

		public bool IsConnectionActive()
		{
			return socket_ != null && socket_.State == ASocketBase.STATE_CONNECTED && login_;
		}

		public bool IsConnectedUDP()
		{
			return socket_ is SocketUDPClient && socket_.State == ASocketBase.STATE_CONNECTED;
		}

		/// <summary>
		/// Seconds to wait after a stop before the server takes a new login.
		/// </summary>
		public int GetSaisetuzokuKanouMadeAtoNannByou()
		{
			if (IsConnectionActive())
			{
				return 0;
			}
			long rest = stopMillsecond_ + RECONNECT_WAIT_MILLSECOND - JSystem.CurrentTimeMillis();
			return rest > 0 ? (int)((rest + 999) / 1000) : 0;
		}

		// ---------------------------------------------------------------- sending

		public void SendReliableCommand(params Command[] commands)
		{
			lock (lock_)
			{
				if (rudp_ == null)
				{
					return;
				}
				foreach (Command command in commands)
				{
					rudp_.AddCommandReliable(command);
				}
			}
		}

		public void SendUnReliableCommand(params Command[] commands)
		{
			lock (lock_)
			{
				if (rudp_ == null)
				{
					return;
				}
				foreach (Command command in commands)
				{
					rudp_.AddCommandUnReliable(command);
				}
			}
		}

		/// <summary>
		/// Sends command reliably and runs the session until the server has acknowledged it (and
		/// so handled its answer), for at most waitSecond seconds; false when it was not.
		/// </summary>
		protected bool SendCommandSequence(Command command, int waitSecond)
		{
			SendReliableCommand(command);
			long end = JSystem.CurrentTimeMillis() + waitSecond * 1000L;
			while (JSystem.CurrentTimeMillis() < end)
			{
				Update();
				lock (lock_)
				{
					if (_exception != null || socket_ == null || socket_.State != ASocketBase.STATE_CONNECTED)
					{
						return false;
					}
					if (command.Sequence != -1 && lastAck_ >= command.Sequence && !rudp_.reliable_buffer_.Contains(command))
					{
						return true;
					}
				}
				JThread.Sleep(10);
			}
			return false;
		}

		/// <summary>
		/// Tells the server that a text input begins (the app may be paused during it).
		/// </summary>
		public void ReadyInputText()
		{
			if (!IsConnectionActive() || suspend_)
			{
				return;
			}
			SendReliableCommand(Command.MakeCommand(NetCommand.H_SUSPEND));
			suspend_ = true;
			Flush();
		}

		/// <summary>
		/// Tells the server that the text input ended.
		/// </summary>
		public void ConnectRequestResume()
		{
			if (!IsConnectionActive() || !suspend_)
			{
				return;
			}
			SendReliableCommand(Command.MakeCommand(NetCommand.H_RESUME));
			suspend_ = false;
			Flush();
		}

		/// <summary>
		/// Between ReadyInputText and ConnectRequestResume.
		/// </summary>
		public bool Suspend
		{
			get { return suspend_; }
		}

		private void Flush()
		{
			lock (lock_)
			{
				try
				{
					lastSendMillsecond_ = JSystem.CurrentTimeMillis();
					socket_.Handle();
				}
				catch (System.Exception e)
				{
					SetError(e);
					Stop();
				}
			}
		}

		// ---------------------------------------------------------------- frame

		/// <summary>
		/// One step of the session: PreUpdate, send what is queued, hand each received command to
		/// ProcessingCommand, send an acknowledgement (and so the resends) when due, then
		/// PostUpdate.
		/// An error stops the session and is kept for IsError.
		/// </summary>
		public virtual void Update()
		{
			lock (lock_)
			{
				if (socket_ == null || socket_.State != ASocketBase.STATE_CONNECTED)
				{
					return;
				}
				try
				{
					PreUpdate();
					long now = JSystem.CurrentTimeMillis();
					if (rudp_.IsUpdated())
					{
						lastSendMillsecond_ = now;
					}
					socket_.Handle();
					Vector<Packet> packets = socket_.GetReceivePacket(true);
					for (int i = 0; i < packets.Size(); i++)
					{
						Packet packet = packets.ElementAt(i);
						lastReceiveMillsecond_ = now;
						// Packets already handled, or too old for the window, are dropped.
						if (!rudp_.Update(packet))
						{
							continue;
						}
						if (packet.Ack > lastAck_)
						{
							lastAck_ = packet.Ack;
						}
						Vector<Command> commands = packet.GetCommandList();
						for (int j = 0; j < commands.Size(); j++)
						{
							Command command = commands.ElementAt(j);
							if (command.IsReliable())
							{
								ackPending_ = true;
							}
							ProcessingCommand(packet, command);
						}
					}
					// Decided after the acknowledgements received were taken in, so that what they
					// acknowledged is not sent again.
					if (ackPending_
						|| (rudp_.reliable_buffer_.Size() > 0 && now - lastSendMillsecond_ >= RESEND_INTERVAL_MILLSECOND)
						|| now - lastSendMillsecond_ >= ALIVE_INTERVAL_MILLSECOND)
					{
						rudp_.AddCommandUnReliable(Command.MakeCommand(NetCommand.SYS_C_ACK));
						ackPending_ = false;
						lastSendMillsecond_ = now;
						socket_.Handle();
					}
					if (_exception != null)
					{
						Stop();
						return;
					}
					if (!suspend_ && now - lastReceiveMillsecond_ > TIMEOUT_MILLSECOND)
					{
						throw new System.Exception(Language.LT("タイムアウトしました。"));
					}
					PostUpdate();
				}
				catch (System.Exception e)
				{
					SetError(e);
					Stop();
				}
			}
		}

		protected virtual void PreUpdate()
		{
		}

		protected virtual void PostUpdate()
		{
		}

		/// <summary>
		/// Handles the system commands; true when command was one of them.
		/// </summary>
		protected virtual bool ProcessingCommand(Packet packet, Command command)
		{
			command.BeginRead();
			short id = command.ReadCommandId();
			if (id == NetCommand.SYS_S_ACCEPT_LOGIN)
			{
				login_ = true;
			}
			else if (id == NetCommand.SYS_S_ERROR)
			{
				int errorId = command.ReadInt();
				if (_exception == null)
				{
					errorId_ = errorId;
					_exception = new System.Exception(NetCommand.GetErrorMessage(errorId));
				}
			}
			else if (id == NetCommand.SYS_S_SYSTEM_RESPONSE)
			{
				if (systemResponseText_ == null)
				{
					systemResponseText_ = new Vector<string>();
				}
				systemResponseText_.AddElement(command.ReadString());
			}
			else if (id == NetCommand.SYS_C_REQUEST_VALIDATION)
			{
				Command answer = Command.MakeCommand(NetCommand.SYS_C_ACCEPT_VALIDATION);
				answer.AddInt(command.ReadInt());
				answer.Commit();
				rudp_.AddCommandReliable(answer);
			}
			else if (id != NetCommand.SYS_S_ACCEPT_LOGOUT && id != NetCommand.SYS_C_ACK && id != NetCommand.SYS_C_ACCEPT_VALIDATION)
			{
				command.EndRead();
				return false;
			}
			lastCmdId_ = id;
			return true;
		}

		// ---------------------------------------------------------------- state

		private void SetError(System.Exception e)
		{
			if (_exception == null)
			{
				_exception = e;
				errorId_ = -1;
			}
		}

		public bool IsError()
		{
			return _exception != null;
		}

		/// <summary>
		/// NetCommand.ERROR_S_* of the server's error, -1 for an error of this side.
		/// </summary>
		public int GetErrorId()
		{
			return errorId_;
		}

		public void ClearError()
		{
			_exception = null;
			errorId_ = -1;
		}

		/// <summary>
		/// The server's answers to console requests, oldest first; null before the first.
		/// </summary>
		public Vector<string> GetSystemResponseText()
		{
			return systemResponseText_;
		}

		public long GetReceiveDataSizePerSecondUDP()
		{
			return socket_ != null ? socket_.GetReceiveDataSizePerSecond() : 0;
		}

		public long GetReceiveDataSizeTotalUDP()
		{
			return socket_ != null ? socket_.GetReceiveDataSizePerTotal() : 0;
		}

		public long GetReceivePacketPerSecond()
		{
			return socket_ != null ? socket_.GetReceivePacketPerSecond() : 0;
		}

		public long GetReceivePacketPerTotal()
		{
			return socket_ != null ? socket_.GetReceivePacketPerTotal() : 0;
		}

		public long GetSendDataSizePerSecondUDP()
		{
			return socket_ != null ? socket_.GetSendDataSizePerSecond() : 0;
		}

		public long GetSendDataSizeTotalUDP()
		{
			return socket_ != null ? socket_.GetSendDataSizePerTotal() : 0;
		}

		public long GetSendPacketPerSecond()
		{
			return socket_ != null ? socket_.GetSendPacketPerSecond() : 0;
		}

		public long GetSendPacketPerTotal()
		{
			return socket_ != null ? socket_.GetSendPacketPerTotal() : 0;
		}
	}
}
