using System.Net.Sockets;
using bririlin.unity.util;
using java.util;
using java.lang;
using cfg;

/// <summary>
/// Socketクラスの抽象クラス
/// </summary>
namespace network.socket
{
    /// <summary>
    /// Base for a socket whose Handle call resets the per-second counters, reads, then writes;
    /// subclasses supply Connect, Close, Read and Write.
    /// </summary>
    public abstract class ASocketBase
    {
        public abstract void Connect(string ipOrHost, int port);
        public abstract void Close();

        public const int STATE_CLOSE = 0;
        public const int STATE_CONNECTED = 1;

        private int state_;

        /// <summary>
        /// Packets received by Read, held until a caller takes them with GetReceivePacket.
        /// </summary>
        protected Vector<Packet> receive_packet_;
        /// <summary>
        /// Set by RequestSend; Write is expected to send from this manager, and it stays null until
        /// RequestSend is called.
        /// </summary>
        protected RUDPManager send_buffer_;

        /// <summary>
        /// １秒間の受信バイト数
        /// </summary>
        private long receive_data_size_per_second_;

        /// <summary>
        /// 受信バイトの合計
        /// </summary>
        private long receive_data_size_total_;

        /// <summary>
        /// １秒間の送信バイト数
        /// </summary>
        private long send_data_size_per_second_;

        /// <summary>
        /// 送信バイトの合計
        /// </summary>
        private long send_data_size_total_;

        /// <summary>
        /// １秒間の受信パケット数
        /// </summary>
        private long receive_packet_per_second_;

        /// <summary>
        /// 受信パケットの合計
        /// </summary>
        private long receive_packet_total_;

        /// <summary>
        /// １秒間の送信パケット数
        /// </summary>
        private long send_packet_per_second_;

        /// <summary>
        /// 送信パケットの合計
        /// </summary>
        private long send_packet_total_;

        /// <summary>
        /// パケット処理した時間
        /// </summary>
        private long handle_millsecond_;

        public ASocketBase()
        {
            receive_packet_ = new Vector<Packet>();
            ChangeState(STATE_CLOSE);
        }

        /// <summary>
        /// 現在の状態を取得する
        /// </summary>
        public int State { get { return state_; } }

        /// <summary>
        /// 状態を変更する
        /// </summary>
        /// <param name="state"></param>
        protected void ChangeState(int state)
        {
            this.state_ = state;
        }

        public void RequestSend(RUDPManager rudp)
        {
            this.send_buffer_ = rudp;
        }

        /// <summary>
        /// 処理前の前処理を行う
        /// </summary>
        protected void HandlePreProcessing()
        {
            // A zero timestamp means the window has never started, so the first call opens it
            // instead of resetting at once.
            if (handle_millsecond_ == 0)
            {
                handle_millsecond_ = JSystem.CurrentTimeMillis();
            }

            long current_time = JSystem.CurrentTimeMillis();
            // Window rollover: the per-second counters hold what was counted since the last reset,
            // so they read zero just after a rollover. Totals are never reset here.
            if (current_time - handle_millsecond_ >= 1000)
            {
                // 1秒間ごとに情報を書き換える
                receive_data_size_per_second_ = 0;
                send_data_size_per_second_ = 0;
                receive_packet_per_second_ = 0;
                send_packet_per_second_ = 0;
                handle_millsecond_ = current_time;
            }
        }

        public virtual void Handle()
        {
            // Counters are reset before Read and Write add to them, so the bytes of this call land
            // in the new window.
            HandlePreProcessing();
            Read();
            Write();
        }

        /// <summary>
        /// データを読み込む
        /// </summary>
        protected abstract void Read();

        /// <summary>
        /// データを書き出す
        /// </summary>
        protected abstract void Write();

        #region
        public virtual string GetLocalEndPoint()
        {
            return string.Empty;
        }
        #endregion

        #region 送受信関連
        public Vector<Packet> GetReceivePacket(bool clear = false)
        {
            // An empty queue returns a fresh empty Vector, so a caller that clears it never
            // touches the live queue.
            if (receive_packet_.Size() == 0)
            {
                return new Vector<Packet>();
            }
            // With clear, the caller takes over the old Vector and later receives go to a new one;
            // without it, the caller holds the live Vector that Read keeps appending to.
            if (clear)
            {
                Vector<Packet> r_pkt = receive_packet_;
                receive_packet_ = new Vector<Packet>();
                return r_pkt;
            }
            return receive_packet_;
        }

        protected void AddReceiveDataSize(int size)
        {
            // Adds 20 and 8 for the IP and UDP headers, so the count is wire bytes: a 100-byte
            // payload counts as 128.
            receive_data_size_per_second_ += size + 20 + 8;
            receive_data_size_total_ += size + 20 + 8;
            receive_packet_per_second_++;
            receive_packet_total_++;
        }

        protected void AddSendDataSize(int size)
        {
            // Same 20 + 8 header allowance as on receive.
            send_data_size_per_second_ += size + 20 + 8;
            send_data_size_total_ += size + 20 + 8;
            send_packet_per_second_++;
            send_packet_total_++;
        }

        /// <summary>
        /// 受信バイト数を秒間ごとに出力する
        /// </summary>
        /// <returns>The receive data size per second.</returns>
        public long GetReceiveDataSizePerSecond()
        {
            return receive_data_size_per_second_;
        }

        /// <summary>
        /// 受信バイト数を取得する
        /// </summary>
        /// <returns>The receive data size per total.</returns>
        public long GetReceiveDataSizePerTotal()
        {
            return receive_data_size_total_;
        }

        /// <summary>
        /// 送信バイト数を秒間ごとに出力する
        /// </summary>
        /// <returns>The send data size per second.</returns>
        public long GetSendDataSizePerSecond()
        {
            return send_data_size_per_second_;
        }

        /// <summary>
        /// 送信バイト数を取得する
        /// </summary>
        /// <returns>The send data size per total.</returns>
        public long GetSendDataSizePerTotal()
        {
            return send_data_size_total_;
        }

        /// <summary>
        /// 受信パケットを秒間ごとに出力する
        /// </summary>
        /// <returns>The receive packet per second.</returns>
        public long GetReceivePacketPerSecond()
        {
            return receive_packet_per_second_;
        }

        /// <summary>
        /// 受信パケットを取得する
        /// </summary>
        /// <returns>The receive packet per total.</returns>
        public long GetReceivePacketPerTotal()
        {
            return receive_packet_total_;
        }

        /// <summary>
        /// 送信パケットを秒間ごとに出力する
        /// </summary>
        /// <returns>The send packet per second.</returns>
        public long GetSendPacketPerSecond()
        {
            return send_packet_per_second_;
        }

        /// <summary>
        /// 送信パケットを取得する
        /// </summary>
        /// <returns>The send packet per total.</returns>
        public long GetSendPacketPerTotal()
        {
            return send_packet_total_;
        }

        public int GetReceivePacketNum()
        {
            return receive_packet_.Size();
        }
        #endregion
    }
}
