using java.lang;
using java.io;
using java.util;
using bririlin.unity.util;
using cfg;
using System;

namespace network.socket
{
    /// <summary>
    /// RUDPを管理するクラス
    /// </summary>
    public class RUDPManager
    {
        private static bool DEBUG_LOG = false;


        /// <summary>
        /// シーケンス番号
        /// </summary>
        int sequence_;
        /// <summary>
        /// 最近受け取ったパケットを確認するパケットの番号
        /// </summary>
        int ack_;
        /// <summary>
        /// ackまでパケットをすべて受け取るビットフィールド
        /// </summary>
        int ack_bitfield_;

        /// <summary>
        /// client_ackの情報
        /// </summary>
        int client_ack_;
        int client_ack_bitfield_;

        /// <summary>
        /// 送受信の管理
        /// </summary>
        public Vector<Command> reliable_buffer_;

        public Vector<Command> unreliable_buffer_;

        bool updated_;

        /// <summary>
        /// 送受信の管理開始。
        /// </summary>
        public RUDPManager()
        {
            reliable_buffer_ = new Vector<Command>();
            unreliable_buffer_ = new Vector<Command>();
        }

        #region コマンドの追加
        /// <summary>
        /// リライアブルで確実に送受信を行うが、処理速度が犠牲になる、シーケンスを確認する。
        /// 追加
        /// </summary>
        public void AddCommandReliableSequenced(Command command)
        {
            command.WriteReliable(Command.TYPE_RELIABLE_SEQUENCED);
            reliable_buffer_.AddElement(command);
            updated_ = true;
        }

        public void AddCommandReliable(Command command)
        {
            command.WriteReliable(Command.TYPE_RELIABLE);
            reliable_buffer_.AddElement(command);
            updated_ = true;
        }

        public void AddCommandUnreliableSequenced(Command command)
        {
            command.WriteReliable(Command.TYPE_UNRELIABLE_SEQUENCED);
            unreliable_buffer_.AddElement(command);
            updated_ = true;
        }

        public void AddCommandUnReliable(Command command)
        {
            command.WriteReliable(Command.TYPE_UNRELIABLE);
            unreliable_buffer_.AddElement(command);
            updated_ = true;
        }
        #endregion
        
        /// <summary>
        /// データ読み取りを更新する
        /// </summary>
        public bool Update(Packet packet)
        {
            // Duplicates within the 32-packet window are dropped before they can acknowledge
            // anything.
            if (IsAlreadyReceive(packet.Sequence))
            {
                return false;
            }
            // Walks backwards so RemoveElementAt does not shift entries that are still to be
            // visited.
            for (int i = reliable_buffer_.Size() - 1; i >= 0; --i)
            {
                #region データの実行
                Command command = reliable_buffer_.ElementAt(i);
                if (!command.IsReliable()) { continue; }
                // packet.Ack - sequence_, the same for every command: 0, the ack's own bit, once
                // our newest packet has arrived. Each packet carries every reliable command not yet
                // acknowledged, so each command up to that ack has arrived too, even when its own
                // first packet was lost.
                int offset = packet.Ack - command.Sequence - (sequence_ - command.Sequence);
                if (offset >= Packet.BIT_FIELD_LENGTH)
                {
                    UpdateAckBiffield(packet);

                    throw new System.Exception(
                    Language.LT("ACKのビット数オーバー:<0> <1> <2> <3> <4>", command.Sequence +
                    "\t" + reliable_buffer_.Size() +
                    "\t" + packet.Sequence +
                    "\t" + packet.Ack +
                    "\t" + offset
                ));
                }
                // Commands newer than the peer's ack cannot be acknowledged yet.
                if (command.Sequence > packet.Ack) { continue; }
                if ((packet.AckBitfield & (1 << offset)) != 0)
                {
                    reliable_buffer_.RemoveElementAt(i);
                    offset = packet.Ack - command.Sequence;
                    if (offset >= 0 && offset < Packet.BIT_FIELD_LENGTH)
                    {
                        client_ack_bitfield_ |= (1 << offset);
                    }

                }
                #endregion
            }

            return UpdateAckBiffield(packet);
        }

        /// <summary>
        /// 指定したシーケンスのパケットを既に受け取っているか取得する
        /// 古いパケットを重複して処理しないために使う
        /// </summary>
        public bool IsAlreadyReceive(int sequence)
        {
            int offset = ack_ - sequence;
            if (0 <= offset && offset < Packet.BIT_FIELD_LENGTH)
            {
                if ((ack_bitfield_ & (1 << offset)) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ビットフィールドを更新する
        /// </summary>
        /// <returns><c>true</c>, if ack biffield was updated, <c>false</c> otherwise.</returns>
        /// <param name="packet">Packet.</param>
        public bool UpdateAckBiffield(Packet packet)
        {
            // A newer sequence shifts the window by the gap and sets bit 0 for it: ack 10, new
            // packet 13 shifts by 3. A gap of 32 or more can't be held in the field, so it is
            // cleared instead, since C# masks int shifts to 5 bits.
            if (ack_ < packet.Sequence)
            {
                #region シーケンスの更新
                int offset = packet.Sequence - ack_;
                ack_bitfield_ = offset < Packet.BIT_FIELD_LENGTH ? ack_bitfield_ << offset : 0;
                ack_bitfield_ |= 1;
                ack_ = packet.Sequence;
                #endregion

                client_ack_ = packet.Ack;
                client_ack_bitfield_ = packet.AckBitfield;

                return true;
            }
            // A packet that is older or equal only sets its bit, if it lies within the 32-packet
            // window.
            return UpdateAckBiffield(packet.Sequence);
        }

        /// <summary>
        /// ビットフィールドを更新する
        /// </summary>
        /// <returns><c>true</c>, if ack biffield was updated, <c>false</c> otherwise.</returns>
        /// <param name="sequence">Sequence.</param>
        public bool UpdateAckBiffield(int sequence)
        {
            int offset = ack_ - sequence;
            if (0 <= offset && offset < Packet.BIT_FIELD_LENGTH)
            {
                ack_bitfield_ |= 1 << offset;
                return true;
            }
            return false;
        }

        /// <summary>
        /// RUDP通信を可能にしたパケットの作成(送受信元クライアントで使われる処理)
        ///１、SequenceIdを作る（sequence＋１）
        ///２、該当のコマンドにシーケンスIDを記入
        ///３、RUDPヘッダーの作成
        /// </summary>
        /// <param name="command">Command.</param>
        public Packet MakeRUDPPacket(Command command)
        {
            int sequence = MakeSequenceId();
            // The command keeps its first sequence on every resend; resending is refused once that
            // is 32 or more behind.
            if (command.Sequence == -1)
            {
                command.WriteSequence(sequence);
            }
            else if (sequence - command.Sequence >= Packet.BIT_FIELD_LENGTH)
            {
                Command.PrintCommand(command);
                if (MyConfig.DEBUG)
                {
                    throw new System.Exception(bririlin.unity.util.Language.LT("エラー：シーケンス番号がバッファ量をオーバー", string.Empty));
                }
                throw new System.Exception(bririlin.unity.util.Language.LT("エラーが発生しました: -1", string.Empty));
            }
            Packet packet = Packet.MakeRUDPPacket(sequence, ack_, ack_bitfield_, command);
            return packet;
        }

        /// <summary>
        /// シーケンス番号の作成
        /// </summary>
        private int MakeSequenceId()
        {
            // Wraps to 0 after Int32.MaxValue - 1, so sequences never go negative; the bitfield
            // comparisons do not handle that wrap.
            return (sequence_ = (sequence_ + 1) % Int32.MaxValue);
        }


        /// <summary>
        /// 送信の終了を記録する
        /// </summary>
        public void SendFinish()
        {
            updated_ = false;
        }

        /// <summary>
        /// 通信の更新が行われたか
        /// </summary>
        public bool IsUpdated()
        {
            return updated_;
        }
    }
}
