/*
 * Holds one RUDP datagram: a 16-byte header of four ints (total size, sequence, ack, ack bitfield)
 * followed by commands laid back to back, each starting with its own size short. Outgoing packets
 * are built by MakeRUDPPacket or grown with AddCommand, which keep the size field equal to the
 * limit. Incoming bytes are parsed by the public constructors, which cache the header fields, and
 * GetCommandList slices the body into Command objects. The ack and bitfield record which of the
 * peer's last 32 sequences have arrived, with bit n standing for ack minus n.
 */
using System;
using java.io;
using bririlin.unity.util;
using java.lang;
using cfg;

namespace network.socket
{
    /// <summary>
    /// パケットデータ
    /// </summary>
    public class Packet
    {
        public const int BIT_FIELD_LENGTH = 32;
        /// <summary>
        /// -1 has all 32 bits set.
        /// </summary>
        public const int DEFAULT_ATK_BITFIELD = -1;//xFFFFFFFF

        public const int MTU = 1400;
        public const int IP_HEADER_SIZE = 20;
        public const int UDP_HEADER_SIZE = 8;

        public const int HEADER_LENGTH_BYTES
        = sizeof(int)/*size*/
        + sizeof(int)/*sequence*/
        + sizeof(int)/*ack*/
        + sizeof(int);/*ack_bitfield*/

        /// <summary>
        /// Capacity of an outgoing packet; a command's capacity is this minus the 16 header bytes.
        /// </summary>
        public const int MAX_PACKET_SIZE
        = MTU
        - IP_HEADER_SIZE
        - UDP_HEADER_SIZE;/*1372*/

        public const int MAX_PACKET_SEGMENT_SIZE
       = MAX_PACKET_SIZE
       - HEADER_LENGTH_BYTES;/*1372-16=1356*/

        #region 
        /// <summary>
        /// サイズ
        /// </summary>
        protected int size_;
        /// <summary>
        /// データの順番
        /// </summary>
        protected int sequence_;
        /// <summary>
        /// 相手から受け取ったパケットのシーケンス番号
        /// </summary>
        protected int ack_;
        /// <summary>
        /// ackから32個分の受け取ったパケットの記録
        /// </summary>
        protected int ack_bitfield_ = DEFAULT_ATK_BITFIELD;
        /// <summary>
        /// データの集合体
        /// </summary>
        protected ByteBuffer bytes_;
        #endregion

        /// <summary>
        /// 送信用のパケット作成
        /// </summary>
        private Packet()
        {
            // Outgoing buffer sized to the largest payload, so expandLimit refuses growth beyond
            // it.
            bytes_ = ByteBuffer.Allocate(Packet.MAX_PACKET_SIZE);
        }

        /// <summary>
        /// 受信用のパケット作成
        /// </summary>
        ///<param name='binary'>
        /// 2進数列
        ///</param>
        public Packet(byte[] binary)
        {
            // The buffer is exactly the received length; it needs at least 16 bytes, or the header
            // reads throw EOFException.
            bytes_ = ByteBuffer.Allocate(binary.Length);
            bytes_.Put(binary, 0, binary.Length);
            bytes_.Flip();

            size_ = ByteBufferUtil.readInt(bytes_);
            sequence_ = ByteBufferUtil.readInt(bytes_);
            ack_ = ByteBufferUtil.readInt(bytes_);
            ack_bitfield_ = ByteBufferUtil.readInt(bytes_);
            // The position is rewound so the buffer can be read again from the size field.
            bytes_.Position(0);
        }

        /// <summary>
        /// 受信用のパケット作成
        /// </summary>
        public Packet(byte[] binary, int offset, int length)
        {
            bytes_ = ByteBuffer.Allocate(length);
            bytes_.Put(binary, offset, length);
            bytes_.Flip();

            size_ = ByteBufferUtil.readInt(bytes_);
            sequence_ = ByteBufferUtil.readInt(bytes_);
            ack_ = ByteBufferUtil.readInt(bytes_);
            ack_bitfield_ = ByteBufferUtil.readInt(bytes_);
            bytes_.Position(0);
        }

        #region accessor
        public int Size
        {
            get { return size_; }
            protected set { size_ = value; }
        }
        public int Sequence
        {
            get { return sequence_; }
            private set { sequence_ = value; }
        }
        public int Ack
        {
            get { return ack_; }
            private set { ack_ = value; }
        }
        public int AckBitfield
        {
            get { return ack_bitfield_; }
            private set { ack_bitfield_ = value; }
        }

        public ByteBuffer Bytes
        {
            get { return bytes_; }
            private set { bytes_ = value; }
        }
        #endregion
        /// <summary>
        ///パケットのRUDPヘッダーを書き込む
        /// </summary>
        ///<param name='sequence'>
        ///データの順番
        ///</param>
        ///<param name='ack'>
        ///相手から受け取ったパケットのシーケンス番号
        ///</param>
        ///<param name='ack_bitfield'>
        ///受け取ったパケットの記録
        ///</param>
        public void SetRUDPHeader(int sequence, int ack, int ack_bitfield)
        {
            sequence_ = sequence;
            ack_ = ack;
            ack_bitfield_ = ack_bitfield;

            // Writes the sequence, ack and bitfield at offsets 4, 8 and 12, leaves the size field
            // at 0 untouched, and keeps the cached fields equal to the bytes.
            bytes_.Position(sizeof(int)/*size*/);
            ByteBufferUtil.writeInt(bytes_, sequence_);
            ByteBufferUtil.writeInt(bytes_, ack_);
            ByteBufferUtil.writeInt(bytes_, ack_bitfield_);
            bytes_.Position(0);
        }

        /// <summary>
        /// ビットフィールドを文字列にする
        /// </summary>
        public static string GetATKBitFieldText(int atk_bitfield)
        {
            string str = string.Empty;
            // Prints the most significant bit first, so 5 gives 29 zeros then 101.
            for (int cou = BIT_FIELD_LENGTH - 1; cou >= 0; cou--)
            {
                if ((atk_bitfield & (1 << cou)) != 0)
                {
                    str += "1";
                }
                else
                {
                    str += "0";
                }
            }
            return str;
        }

        /// <summary>
        /// Udpヘッダーを使用するパケットに変換
        /// </summary>
        public static Packet MakeRUDPPacket(byte[] binary)
        {
            return new Packet(binary, 0, binary.Length);
        }

        /// <summary>
        /// Udpヘッダーを使用するパケットに変換
        /// </summary>
        public static Packet MakeRUDPPacket(byte[] binary, int offset, int length)
        {
            return new Packet(binary, offset, length);
        }

        public static Packet MakeRUDPPacket(int sequence, int ack, int ack_bitfield, params Command[] commands)
        {
            Packet packet = new Packet();

            // commandSize starts at the header length, so it ends as the total packet size: one
            // 21-byte command gives 37.
            int commandSize = HEADER_LENGTH_BYTES;
            // Leaves room for the header, which SetSize and SetRUDPHeader fill in afterwards.
            packet.bytes_.Position(HEADER_LENGTH_BYTES);
            for (int i = 0; i < commands.Length; ++i)
            {
                Command command = commands[i];
                // Each command is copied from its position to its limit, while commandSize adds
                // its full Size, so commands are expected at position 0.
                packet.bytes_.Put(command.bytes_);
                commandSize += command.Size();
            }
            packet.SetSize(commandSize);
            // Flip fixes the limit at the end of the last command and resets the position to 0
            // before the header is written.
            packet.bytes_.Flip();
            packet.SetRUDPHeader(sequence, ack, ack_bitfield);
            return packet;
        }


        /// <summary>
        /// パケットにコマンドを追加する
        /// </summary>
        public bool AddCommand(Command command)
        {
            // A command that doesn't fit in the room left before MAX_PACKET_SIZE is refused with
            // no change, so the caller can use another packet.
            if (command.Size() > Packet.MAX_PACKET_SIZE - this.size_)
            {
                return false;
            }
            // An unassigned command takes this packet's sequence. A command that already has one
            // is accepted only while it lies fewer than 32 sequences behind, the span the bitfield
            // covers; packet 40 with command 8 throws.
            if (command.Sequence == -1)
            {
                command.WriteSequence(sequence_);
            }
            else if (sequence_ - command.Sequence >= BIT_FIELD_LENGTH)
            {
                Command.PrintCommand(command);
                if (MyConfig.DEBUG)
                {
                    throw new System.Exception(bririlin.unity.util.Language.LT("エラー：シーケンス番号がバッファ量をオーバー", string.Empty));
                }
                throw new System.Exception(bririlin.unity.util.Language.LT("エラーが発生しました: -1", string.Empty));
            }
            // Appends after the current data, growing the limit by the command's length before
            // copying.
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.expandLimit(bytes_, command.bytes_.Limit());
            // Copies the command's whole buffer from offset 0 to its limit, regardless of its read
            // position.
            bytes_.Put(command.bytes_.Array(), 0, command.bytes_.Limit());
            // Commit rewrites the size field to the new limit.
            Commit();
            return true;
        }

        /// <summary>
        /// パケットのコマンドリストを取得する
        /// </summary>
        public java.util.Vector<Command> GetCommandList()
        {
            int old_position = bytes_.Position();
            // Commands start right after the 16-byte header.
            bytes_.Position(HEADER_LENGTH_BYTES);

            java.util.Vector<Command> result = new java.util.Vector<Command>();
            while (bytes_.Remaining() > 0)
            {
                int size = ByteBufferUtil.readShort(bytes_);
                // A size below 9 can't be a command header, so parsing stops there, as it does on
                // zero bytes.
                if (size < Command.BYTESIZE_COMMAND_HEADER)
                {
                    break;
                }
                // Steps back over the size short so each Command receives its full header, size
                // field included.
                bytes_.Position(bytes_.Position() - Command.BYTESIZE_COMMAND_SIZE);
                // A size larger than what remains makes read throw.
                byte[] bin = ByteBufferUtil.read(bytes_, size);
                Command command = new Command(bin);
                result.AddElement(command);
            }
            // The position is restored; each call builds new Command objects.
            bytes_.Position(old_position);

            return result;
        }

        /// <summary>
        /// サイズ登録を更新する
        /// </summary>
        /// <param name="size">Size.</param>
        private void SetSize(int size)
        {
            // The size int is written at offset 0, and the position is restored so writing can
            // continue after the data.
            int pos = bytes_.Position();
            size_ = size;
            bytes_.Position(0);
            ByteBufferUtil.writeInt(bytes_, size);
            bytes_.Position(pos);
        }


        /// <summary>
        /// コミットしてパケットやコマンドを更新する
        /// </summary>
        public void Commit()
        {
            // Expects the position at the end of the data, which becomes the limit and the size
            // field; 16 header bytes plus a 21-byte command give 37.
            bytes_.Flip();
            ByteBufferUtil.writeInt(bytes_, bytes_.Limit());
            bytes_.Position(0);
            // size_ follows the limit, so AddCommand's room check stays current.
            size_ = bytes_.Limit();
        }
    }
}
