/*
 * Connects a TCP socket with a bounded wait, then, on each Handle call, reads waiting bytes and
 * sends queued commands. Incoming bytes collect in read_byte_buffer_, a fixed-capacity ByteBuffer.
 * Read(ByteBuffer) splits that data into length-prefixed packets for receive_packet_ and keeps any
 * partial packet in write mode for the next call. byte_buffer_ is the scratch array both for
 * receiving and for moving leftover bytes. Write packs reliable and then unreliable commands into
 * as few packets as fit, sends them, and empties both queues.
 */
using System;
using System.Net.Sockets;

namespace network.socket
{
	/// <summary>
	/// TCPクライアント
	/// </summary>
	public class SocketTCPClient : ASocketBase
	{
		/// <summary>
		/// ソケットのオブジェクト
		/// </summary>
		private Socket socket_ = null;

		/// <summary>
		/// byte配列のバッファ
		/// </summary>
		protected byte[] byte_buffer_;

		/// <summary>
		/// サーバから受け取ったデータのバッファ
		/// </summary>
		protected ByteBuffer read_byte_buffer_;

		/// <summary>
		/// TCPのタイムアウト[ms]
		/// </summary>
		public const int TIMEOUT_MILLSECOND = 1000;

		public SocketTCPClient() : base()
		{
			// バッファの作成
			byte_buffer_ = new byte[1404928];
			// Both buffers share one size, so leftover bytes from read_byte_buffer_ always fit in
			// byte_buffer_ while they are moved.
			read_byte_buffer_ = ByteBuffer.Allocate(1404928);
		}

		/// <summary>
		/// 接続
		/// </summary>
		/// <param name="ipOrHost">IPアドレスorホスト</param>
		/// <param name="port">ポート</param>
		public override void Connect(String ipOrHost, int port)
		{
			// Non-blocking mode makes Connect return at once, so Poll can limit the wait; Poll
			// takes microseconds, and 1000 × 1000 is a one-second wait.
			socket_ = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			socket_.Blocking = false;
			socket_.ReceiveTimeout = TIMEOUT_MILLSECOND;
			socket_.SendTimeout = TIMEOUT_MILLSECOND;
			try
			{
				socket_.Connect(ipOrHost, port);
			}
			catch (SocketException e) when (e.SocketErrorCode == SocketError.WouldBlock)
			{
				// 接続中: つながるまで待つ (拒否されたときは Connected にならない)
				if (!socket_.Poll(TIMEOUT_MILLSECOND * 1000, SelectMode.SelectWrite) || !socket_.Connected)
				{
					// Rethrows the WouldBlock exception when the wait times out or the connection
					// fails.
					throw;
				}
			}
			// Connected: sends block (up to the timeout) until every byte is handed on, so a
			// full send buffer splits or drops no packet. Reads take only what is available.
			socket_.Blocking = true;
			// State 1 is what GetLocalEndPoint checks before it reports an endpoint.
			ChangeState(1);
		}

		/// <summary>
		/// 自分自身のポート情報を取得する
		/// </summary>
		/// <returns></returns>
		public override String GetLocalEndPoint()
		{
			if (socket_ != null && State == 1)
			{
				return socket_.LocalEndPoint.ToString();
			}
			return bririlin.unity.util.Language.LT("未接続");
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public override void Close()
		{
			if (socket_ != null && socket_.Connected)
			{
				socket_.Close();
			}
			// Nulling the socket makes later Handle, Read and Write calls return early.
			socket_ = null;
			ChangeState(0);
		}

		/// <summary>
		/// 送信・受信処理
		/// </summary>
		public override void Handle()
		{
			HandlePreProcessing();

			// 接続されていなければ抜ける
			if (socket_ == null)
			{
				return;
			}

			// 受信処理
			if (socket_.Available != 0)
			{
				// Read runs only when bytes are waiting; Write runs on every call but returns
				// early unless the send buffer is updated.
				Read();
			}

			// 送信処理
			Write();
		}

		/// <summary>
		/// 読み出し
		/// </summary>
		protected override void Read()
		{
			// 接続されていなければ抜ける
			if (socket_ == null)
			{
				return;
			}

			// Counts the bytes available on entry, not the bytes the loop actually receives.
			AddReceiveDataSize(socket_.Available);

			try
			{
				int length = 0;
				do
				{
					int read_length = socket_.Available;
					if (read_length > byte_buffer_.Length)
					{
						read_length = byte_buffer_.Length;
					}
					// Clamps the read to the free space: with the position at 1404000 and 5000
					// bytes available, only 928 are read. When the buffer is full the length is 0,
					// the loop breaks, and the data stays in the socket.
					if (read_byte_buffer_.Position() + read_length > read_byte_buffer_.Capacity())
					{
						read_length = read_byte_buffer_.Capacity() - read_byte_buffer_.Position();
					}
					if (read_length <= 0)
					{
						break;
					}
					length = socket_.Receive(byte_buffer_, read_length, SocketFlags.None);
					// Receive may return fewer bytes than asked for, so only length bytes are
					// appended.
					read_byte_buffer_.Put(byte_buffer_, 0, length);
				} while (socket_.Available > 0 && read_byte_buffer_.Position() < read_byte_buffer_.Capacity());
				Read(read_byte_buffer_);

			}
			catch (Exception e)
			{
				bririlin.unity.util.Log.Error("予期せぬエラー");
				bririlin.unity.util.Log.Error(e);
				throw e;
			}
		}

		/// <summary>
		/// コマンド読み出し関数
		/// </summary>
		/// <param name="read_buffer"></param>
		protected void Read(ByteBuffer read_buffer)
		{
			if (read_buffer.Position() < 4)
			{
				return;
			}

			read_buffer.Flip();

			while (read_buffer.Limit() >= 4)
			{
				read_buffer.Position(0);
				// The 4-byte header holds the whole packet length, header included.
				int head = ByteBufferUtil.readInt(read_buffer);
				if (head < 4 || head > read_buffer.Capacity())
				{
					throw new System.IO.InvalidDataException("不正なパケット長: " + head);
				}
				if (head > read_buffer.Limit())
				{
					// A partial packet stays in the buffer until more bytes arrive.
					break; // 受信データ不足
				}


				// ここでコピーしてからパケットにする作戦
				Byte[] b = new Byte[head];
				read_buffer.Position(0);
				read_buffer.Get(b, 0, head);

				Packet packet = new Packet(b);
				receive_packet_.AddElement(packet);

				// 残りのデータを先頭に移動
				int remaining = read_buffer.Remaining();
				if (remaining > 0)
				{
					// Moves the leftover bytes to the front. With limit 30 and head 10, the 20
					// remaining bytes are moved and the limit becomes 20.
					read_buffer.Get(byte_buffer_, 0, remaining);
					read_buffer.Clear();
					read_buffer.Put(byte_buffer_, 0, remaining);
					read_buffer.Flip();
				}
				else
				{
					read_buffer.Clear();
					// The data was used up exactly, so Clear leaves the buffer empty and in write
					// mode.
					return;
				}
			}

			// 書き出しモードに戻してlimitをcapacityに設定
			read_buffer.Position(read_buffer.Limit());
			read_buffer.Limit(read_buffer.Capacity());
		}
		/// <summary>
		/// 送信データを詰めて送る
		/// </summary>
		protected override void Write()
		{
			if (socket_ == null)
			{
				return;
			}

			// 送信バッファが変更がなければスルー
			if (!send_buffer_.IsUpdated())
			{
				return;
			}

			Packet packet = null;

			// 何バイトもパケットを作成してまずは送る
			for (int i = 0; i < send_buffer_.reliable_buffer_.Size(); i++)
			{
				bool ret = false;
				Command command = send_buffer_.reliable_buffer_.ElementAt(i);
				if (packet == null)
				{
					packet = send_buffer_.MakeRUDPPacket(command);
					ret = true;
				}
				else
				{
					// AddCommand returns false when the command does not fit into the current
					// packet.
					ret = packet.AddCommand(command);
				}

				// このコマンド追加では、最大パケットサイズを超える場合
				if (!ret)
				{
					packet.Bytes.Position(0);
					socket_.Send(packet.Bytes.Array(), packet.Size, SocketFlags.None);

					AddSendDataSize(packet.Size);

					// The command that did not fit starts the next packet, so commands A, B and C
					// with C too large are sent as A+B, then C.
					packet = send_buffer_.MakeRUDPPacket(command);
				}
			}

			// Unreliable commands keep filling the same packet as the reliable ones.
			for (int i = 0; i < send_buffer_.unreliable_buffer_.Size(); i++)
			{
				bool ret = false;
				Command command = send_buffer_.unreliable_buffer_.ElementAt(i);

				// UDPであるコマンドの番兵
				command.WriteSequence(-1);
				if (packet == null)
				{
					packet = send_buffer_.MakeRUDPPacket(command);
					ret = true;
				}
				else
				{
					ret = packet.AddCommand(command);
				}
				if (!ret)
				{
					packet.Bytes.Position(0);
					socket_.Send(packet.Bytes.Array(), packet.Size, SocketFlags.None);

					AddSendDataSize(packet.Size);

					packet = send_buffer_.MakeRUDPPacket(command);
				}
			}

			// Sends the last packet, which is still partly filled.
			if (packet != null)
			{
				packet.Bytes.Position(0);
				socket_.Send(packet.Bytes.Array(), packet.Size, SocketFlags.None);

				AddSendDataSize(packet.Size);
			}

			send_buffer_.reliable_buffer_.RemoveAllElements();
			send_buffer_.unreliable_buffer_.RemoveAllElements();

			//  送信完了を知らせる
			send_buffer_.SendFinish();
		}
	}
}
