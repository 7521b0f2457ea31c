using java.util;
using System;
using System.Net;
using System.Net.Sockets;

namespace network.socket
{
	/// <summary>
	/// UDP通信クラス
	/// </summary>
	public class SocketUDPClient : ASocketBase
	{
		/// <summary>
		/// UDPのオブジェクト
		/// </summary>
		private UdpClient udpClient_ = null;

		/// <summary>
		/// バッファの状態
		/// </summary>
		private UdpState udpState_ = null;

		/// <summary>
		/// 受信データバッファ
		/// </summary>
		private Vector<byte[]> receive_buffer_;

		public SocketUDPClient() : base()
		{
			// バッファの作成
			receive_buffer_ = new Vector<byte[]>();
		}

		/// <summary>
		/// 接続
		/// </summary>
		/// <param name="ipOrHost">IPアドレスorホスト</param>
		/// <param name="port">ポート</param>
		public override void Connect(String ipOrHost, int port)
		{
			udpClient_ = new UdpClient();
			udpClient_.Connect(ipOrHost, port);
			IPEndPoint ep = (IPEndPoint)udpClient_.Client.RemoteEndPoint;

			udpState_ = new UdpState();
			udpState_.endpoint_ = ep;
			udpState_.client_ = udpClient_;
			IAsyncResult ar = udpClient_.BeginReceive(new AsyncCallback(ReceiveCallback), udpState_);
			bririlin.unity.util.Log.Info("_udpClient.ToString() " + ar.CompletedSynchronously + " " + udpClient_.Client.LocalEndPoint.ToString() + " " + ar.ToString());

			ChangeState(1);
		}

		/// <summary>
		/// 自分自身のポートを取得する
		/// </summary>
		/// <returns></returns>
		public override String GetLocalEndPoint()
		{
			if (udpClient_ != null && State == 1)
			{
				return udpClient_.Client.LocalEndPoint.ToString();
			}
			return bririlin.unity.util.Language.LT("未接続");
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public override void Close()
		{
			if (udpClient_ != null)
			{
				udpClient_.Close();
			}
			udpClient_ = null;
			ChangeState(0);
		}

		/// <summary>
		/// 送信・受信処理
		/// </summary>
		public override void Handle()
		{
			HandlePreProcessing();

			if (udpClient_ == null)
			{
				return;
			}

			// 受信処理
			if (receive_buffer_.Size() > 0)
			{
				Read();
			}

			// 送信処理
			Write();
		}

		/// <summary>
		/// 読み込み関数
		/// </summary>
		protected override void Read()
		{
			if (udpClient_ == null)
			{
				return;
			}

			// コマンド処理 (each datagram is taken off as it is read, so one the callback adds
			// meanwhile stays for this loop or the next call)
			while (receive_buffer_.Size() > 0)
			{
				Byte[] buffer = receive_buffer_.ElementAt(0);
				receive_buffer_.RemoveElementAt(0);
				Packet packet = new Packet(buffer);

				receive_packet_.AddElement(packet);
			}
		}

		/// <summary>
		/// 送信データを詰めて送る
		/// </summary>
		protected override void Write()
		{
			if (udpClient_ == null)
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
					ret = packet.AddCommand(command);
				}

				// このコマンド追加では、最大パケットサイズを超える場合
				if (!ret)
				{
					// The packet bytes are copied into a fresh array because BeginSend runs
					// asynchronously and the packet's buffer may be reused.
					Byte[] buffer = new Byte[packet.Size];
					packet.Bytes.Position(0);
					packet.Bytes.Get(buffer, 0, buffer.Length);

					udpClient_.BeginSend(buffer, buffer.Length, new AsyncCallback(SendCallback), udpState_);

					AddSendDataSize(buffer.Length);

					packet = send_buffer_.MakeRUDPPacket(command);
				}
			}

			// 何バイトもパケットを作成してまずは送る
			for (int i = 0; i < send_buffer_.unreliable_buffer_.Size(); i++)
			{
				bool ret = false;
				Command command = send_buffer_.unreliable_buffer_.ElementAt(i);

				// udpであるコマンドの番兵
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

				// このコマンド追加では、最大パケットサイズを超える場合
				if (!ret)
				{
					Byte[] buffer = new Byte[packet.Size];
					packet.Bytes.Position(0);
					packet.Bytes.Get(buffer, 0, buffer.Length);

					udpClient_.BeginSend(buffer, buffer.Length, new AsyncCallback(SendCallback), udpState_);

					AddSendDataSize(buffer.Length);

					packet = send_buffer_.MakeRUDPPacket(command);
				}
			}

			if (packet != null)
			{
				Byte[] buffer = new Byte[packet.Size];
				packet.Bytes.Position(0);
				packet.Bytes.Get(buffer, 0, buffer.Length);

				udpClient_.BeginSend(buffer, buffer.Length, new AsyncCallback(SendCallback), udpState_);

				AddSendDataSize(buffer.Length);
			}

			// Only the unreliable queue is cleared; the reliable commands stay queued and are
			// packed and sent again on every later Write.
			send_buffer_.unreliable_buffer_.RemoveAllElements();

			//  送信完了を知らせる
			send_buffer_.SendFinish();
		}

		/// <summary>
		/// 状態
		/// </summary>
		private class UdpState
		{
			public UdpClient client_;
			public IPEndPoint endpoint_;
		}

		/// <summary>
		/// 送信後によび出されるコールバック関数
		/// </summary>
		/// <param name="async_result"></param>
		public void SendCallback(IAsyncResult async_result)
		{
			UdpState state = (UdpState)(async_result.AsyncState);
		}

		/// <summary>
		/// 受信後によび出されるコールバック関数
		/// </summary>
		/// <param name="async_result"></param>
		public void ReceiveCallback(IAsyncResult async_result)
		{
			UdpState state = (UdpState)(async_result.AsyncState);
			// UDPClientを取り出す
			UdpClient udp_client = state.client_;
			// 送信先(接続先)のIPEndPointを取り出す
			IPEndPoint ip_endpoint = state.endpoint_;
			// 受信を完了させる
			byte[] buffer;
			try
			{
				buffer = udp_client.EndReceive(async_result, ref ip_endpoint);
			}
			catch (Exception e)
			{
				// Close() ends the pending receive with an exception. Thrown on this pool thread
				// it would end the process, so receiving just stops.
				bririlin.unity.util.Log.Info("UDP receive ended: " + e.Message);
				return;
			}

			AddReceiveDataSize(buffer.Length);

			// データを作成する部分の取り出す
			receive_buffer_.AddElement(buffer);

			//データ受信を開始する
			try
			{
				udp_client.BeginReceive(new AsyncCallback(ReceiveCallback), state);
			}
			catch (ObjectDisposedException)
			{
				// Closed since the datagram came: receiving stops here too.
			}
		}

		public int GetLocalPort()
		{
			if (udpClient_ == null)
			{
				return -1;
			}
			var ss = bririlin.unity.util.StringUtil.Split(udpClient_.Client.LocalEndPoint.ToString(), ":");
			return java.lang.JInteger.ParseInt(ss[1]);
		}
	}
}
