/*
 * Builds and reads one command: a 9-byte header followed by payload values. The header holds a
 * 2-byte total size, a 4-byte sequence, a 1-byte reliability type and a 2-byte command id, all
 * kept in a ByteBuffer sized to a packet segment. Senders create a command with MakeCommand,
 * append payload with Add* or Write*, and call Commit to rewrite the size field. RUDPManager then
 * patches the sequence and reliability type in place through WriteSequence and WriteReliable.
 * Receivers build a command from bytes sliced out of a packet, call BeginRead, then ReadCommandId
 * and the typed reads in the order the values were written. A sequence of -1 marks a command that
 * has not been assigned one.
 */
using java.io;
using java.lang;
using bririlin.unity.util;
using cfg;

namespace network.socket
{
    /// <summary>
    /// コマンドデータ
    /// </summary>
    public class Command
    {


        //サイズ[short]
        //シーケンス
        //フラグ
        //コマンドID[short]

        /// <summary>
		/// 信頼性の種別
		/// </summary>
        private byte reliableType_;

        /// <summary>
        /// Values of the reliability byte at offset 6; types 2 and 3 count as reliable in
        /// IsReliable.
        /// </summary>
        public const byte TYPE_UNRELIABLE = 0;
        public const byte TYPE_UNRELIABLE_SEQUENCED = 1;
        public const byte TYPE_RELIABLE = 2;
        public const byte TYPE_RELIABLE_SEQUENCED = 3;

        public ByteBuffer bytes_;

        /// <summary>
        /// Header field widths in bytes: size at offset 0, sequence at 2, reliability flag at 6 and
        /// command id at 7, for 9 in all.
        /// </summary>
        public const short BYTESIZE_COMMAND_SIZE = 2;
        public const short BYTESIZE_SEQUENCE_NO = 4;
        public const short BYTESIZE_RELIABLE_FLAG = 1;
        public const short BYTESIZE_COMMAND_ID = 2;
        public const short BYTESIZE_COMMAND_HEADER = BYTESIZE_COMMAND_SIZE + BYTESIZE_SEQUENCE_NO + BYTESIZE_RELIABLE_FLAG + BYTESIZE_COMMAND_ID;

        /// <summary>
        /// Stays -1 until a sequence is written; Packet.AddCommand and RUDPManager.MakeRUDPPacket
        /// treat -1 as unassigned.
        /// </summary>
        int sequence_ = -1;

        public Command()
        {
            // Capacity is the segment left after the packet header, so expandLimit stops a command
            // from outgrowing one packet.
            bytes_ = ByteBuffer.Allocate(Packet.MAX_PACKET_SEGMENT_SIZE);
        }

        public Command(byte[] data)
        {
            bytes_ = ByteBuffer.Allocate(Packet.MAX_PACKET_SEGMENT_SIZE);
            // data must begin with a full header; with fewer than 7 bytes, the sequence or type
            // read below throws.
            bytes_.Put(data);
            bytes_.Flip();
            bytes_.Mark();
            // Header fields are read at fixed offsets, and Reset returns the position to 0, so
            // BeginRead is still needed before reading the id.
            bytes_.Position(BYTESIZE_COMMAND_SIZE);
            sequence_ = ByteBufferUtil.readInt(bytes_);
            reliableType_ = ByteBufferUtil.readByte(bytes_);
            bytes_.Reset();
        }

        public int Sequence
        {
            get { return sequence_; }
            protected set { sequence_ = value; }
        }

        public byte ReliableType
        {
            get { return reliableType_; }
            protected set { reliableType_ = value; }
        }
        // ---------------------------------------
        public short ReadCommandId()
        {
            // Gives the command id only when the position is at offset 7, as BeginRead leaves it.
            return ReadShort();
        }

        public bool ReadBoolean()
        {
            return ByteBufferUtil.readBoolean(bytes_);
        }
        public int ReadInt()
        {
            return ByteBufferUtil.readInt(bytes_);
        }
        public short ReadShort()
        {
            return ByteBufferUtil.readShort(bytes_);
        }
        public byte ReadByte()
        {
            return ByteBufferUtil.readByte(bytes_);
        }
        public long ReadLong()
        {
            return ByteBufferUtil.readLong(bytes_);
        }
        public float ReadFloat()
        {
            return ByteBufferUtil.readFloat(bytes_);
        }
        public double ReadDouble()
        {
            return ByteBufferUtil.readDouble(bytes_);
        }
        public string ReadString()
        {
            return ByteBufferUtil.readString(bytes_);
        }
        public byte[] Read(int size)
        {
            return ByteBufferUtil.read(bytes_, size);
        }

        /// <summary>
        /// 残りのデータサイズ
        /// </summary>
        public int Available()
        {
            // Bytes between the position and the limit, that is, payload not yet read.
            return bytes_.Remaining();
        }

        // --------------------------------------------
        public void WriteBoolean(bool data)
        {
            // Write* methods write at the current position and overwrite whatever is there.
            ByteBufferUtil.writeBoolean(bytes_, data);
        }
        public void WriteInt(int data)
        {
            ByteBufferUtil.writeInt(bytes_, data);
        }
        public void WriteShort(short data)
        {
            ByteBufferUtil.writeShort(bytes_, data);
        }
        public void WriteByte(byte data)
        {
            ByteBufferUtil.writeByte(bytes_, data);
        }
        public void WriteLong(long data)
        {
            ByteBufferUtil.writeLong(bytes_, data);
        }
        public void WriteFloat(float data)
        {
            ByteBufferUtil.writeFloat(bytes_, data);
        }
        public void WriteDouble(double data)
        {
            ByteBufferUtil.writeDouble(bytes_, data);
        }
        public void WriteString(string data)
        {
            ByteBufferUtil.writeString(bytes_, data);
        }
        public void Write(byte[] data)
        {
            ByteBufferUtil.write(bytes_, data);
        }


        public void AddBoolean(bool data)
        {
            // Moving to the limit first appends the value after all existing data, wherever reads
            // have left the position.
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeBoolean(bytes_, data);
        }

        public void AddInt(int data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeInt(bytes_, data);
        }

        public void AddShort(short data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeShort(bytes_, data);
        }

        public void AddByte(byte data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeByte(bytes_, data);
        }

        public void AddLong(long data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeLong(bytes_, data);
        }

        public void AddFloat(float data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeFloat(bytes_, data);
        }

        public void AddDouble(double data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeDouble(bytes_, data);
        }

        public void AddString(string data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.writeString(bytes_, data);
        }

        public void Add(byte[] data)
        {
            bytes_.Position(bytes_.Limit());
            ByteBufferUtil.write(bytes_, data);
        }


        public static Command MakeCommand(Command command, short cmdId)
        {
            // Clear opens the limit to full capacity for the header writes, and the Flip below
            // trims it back to 9.
            command.bytes_.Clear();
            // The size field starts as the header length; Commit rewrites it once payload is
            // added.
            command.WriteShort(BYTESIZE_COMMAND_HEADER);
            // The -1 sequence and unreliable type are placeholders, replaced later through
            // WriteSequence and WriteReliable.
            command.WriteInt(-1);
            command.WriteByte(TYPE_UNRELIABLE);
            command.WriteShort(cmdId);
            command.bytes_.Flip();
            command.sequence_ = -1;
            command.reliableType_ = TYPE_UNRELIABLE;
            return command;
        }

        public static Command MakeCommand(short cmdId)
        {
            // Same header as the overload above, written into a new command.
            Command command = new Command();
            command.WriteShort(BYTESIZE_COMMAND_HEADER);
            command.WriteInt(-1);
            command.WriteByte(TYPE_UNRELIABLE);
            command.WriteShort(cmdId);
            command.bytes_.Flip();
            command.sequence_ = -1;
            command.reliableType_ = TYPE_UNRELIABLE;
            return command;
        }

        /// <summary>
        /// int型のみのコマンドデータを作る
        /// </summary>
        public static Command MakeCommand(short cmdId, params int[] argi)
        {
            Command command = new Command();
            // The size is computed up front instead of through Commit: three ints give 9 + 3 × 4 =
            // 21.
            int size = BYTESIZE_COMMAND_HEADER + argi.Length * sizeof(int);
            command.WriteShort((short)size);
            command.WriteInt(-1);
            command.WriteByte(TYPE_UNRELIABLE);
            command.WriteShort(cmdId);
            for (int idx = 0; idx < argi.Length; ++idx)
            {
                command.WriteInt(argi[idx]);
            }
            // Flip leaves the position at 0 and the limit after the last argument, so Size matches
            // the size field.
            command.bytes_.Flip();
            command.sequence_ = -1;
            command.reliableType_ = TYPE_UNRELIABLE;
            return command;
        }

        /// <summary>
        /// short型のみのコマンドデータを作る
        /// </summary>
        public static Command MakeCommand(short cmdId, params short[] args)
        {
            Command command = new Command();
            // Two shorts give 9 + 2 × 2 = 13.
            int size = BYTESIZE_COMMAND_HEADER + args.Length * sizeof(short);
            command.WriteShort((short)size);
            command.WriteInt(-1);
            command.WriteByte(TYPE_UNRELIABLE);
            command.WriteShort(cmdId);
            for (int idx = 0; idx < args.Length; ++idx)
            {
                command.WriteShort(args[idx]);
            }
            command.bytes_.Flip();
            command.sequence_ = -1;
            command.reliableType_ = TYPE_UNRELIABLE;
            return command;
        }

        /// <summary>
        /// long型のみのコマンドデータを作る
        /// </summary>
        public static Command MakeCommand(short cmdId, params long[] argl)
        {
            Command command = new Command();
            // One long gives 9 + 8 = 17.
            int size = BYTESIZE_COMMAND_HEADER + argl.Length * sizeof(long);
            command.WriteShort((short)size);
            command.WriteInt(-1);
            command.WriteByte(TYPE_UNRELIABLE);
            command.WriteShort(cmdId);
            for (int idx = 0; idx < argl.Length; ++idx)
            {
                command.WriteLong(argl[idx]);
            }
            command.bytes_.Flip();
            command.sequence_ = -1;
            command.reliableType_ = TYPE_UNRELIABLE;
            return command;
        }

        public int Size()
        {
            // Header plus payload length, taken from the limit.
            return bytes_.Limit();
        }

        /// <summary>
        /// コミットしてコマンドサイズを更新する
        /// </summary>
        public void Commit()
        {
            // Must be called with the position at the end of the written data, which Flip turns
            // into the limit. For example, 9 header bytes plus one int leave the position at 13,
            // and 13 is written as the size.
            bytes_.Flip();
            ByteBufferUtil.writeShort(bytes_, (short)bytes_.Limit());
            // Writing the size short moved the position to 2, so it is rewound to 0.
            bytes_.Position(0);
        }

        /// <summary>
        /// シーケンスをコマンドに書き込む
        /// </summary>
        public void WriteSequence(int sequence)
        {
            // The sequence is patched at offset 2 through Mark and Reset to keep the caller's
            // position; this replaces any earlier mark.
            bytes_.Mark();
            bytes_.Position(BYTESIZE_COMMAND_SIZE);
            ByteBufferUtil.writeInt(bytes_, sequence);
            bytes_.Reset();
            // The cached copy is kept in step with the bytes, so Sequence needs no read.
            this.sequence_ = sequence;
        }

        /// <summary>
        /// コマンドからシーケンスを読み込む
        /// </summary>
        public int ReadSequence()
        {
            bytes_.Mark();
            bytes_.Position(BYTESIZE_COMMAND_SIZE);
            int r = ByteBufferUtil.readInt(bytes_);
            bytes_.Reset();
            return r;
        }

        /// <summary>
        /// コマンドからのデータ読み込みを開始する
        /// </summary>
        public void BeginRead()
        {
            // Skips to offset 7, the command id, which ReadCommandId reads next.
            bytes_.Position(BYTESIZE_COMMAND_SIZE + BYTESIZE_SEQUENCE_NO + BYTESIZE_RELIABLE_FLAG);
        }

        /// <summary>
        /// コマンドからのデータ読み込みを終了する
        /// </summary>
        public void EndRead()
        {
            bytes_.Position(0);
        }

        /// <summary>
        /// バッファーの位置を変更する
        /// </summary>
        /// <param name="position">Position.</param>
        public void SetPosition(int position)
        {
            bytes_.Position(position);
        }

        /// <summary>
        /// バッファーの位置を取得する
        /// </summary>
        public int GetPosition()
        {
            return bytes_.Position();
        }

        /// <summary>
        /// コマンドを表示する
        /// </summary>
        /// <param name="command">Command.</param>
        public static void PrintCommand(Command command)
        {
            Log.Info(GetCommandDataText(command), null);
        }

        /// <summary>
        /// Reads the header from offset 0 and then every remaining byte as a decimal, restoring the
        /// old position so it can be called mid-read.
        /// </summary>
        public static string GetCommandDataText(Command command)
        {
            int old_position = command.GetPosition();
            command.SetPosition(0);

            int size = command.ReadShort();
            int sequence = command.ReadInt();
            byte flag = command.ReadByte();
            int cmdid = command.ReadShort();

            string data = string.Empty;
            while (command.bytes_.Remaining() > 0)
            {
                int out_data = (int)(command.ReadByte()) & 0xff;
                data += out_data + ",";
            }
            command.SetPosition(old_position);

            return
                "size:" + size + "\n" +
                "sequence:" + sequence + "\n" +
                "flag:" + flag + "\n" +
                "cmdId:" + cmdid + "\n" +
                "data:" + data;
        }

        /// <summary>
        /// Returns only the payload after the 9-byte header; the header values are read just to
        /// step past them.
        /// </summary>
        public byte[] ToDataBytes()
        {
            int old_position = GetPosition();
            SetPosition(0);

            int size = ReadShort();
            int sequence = ReadInt();
            byte flag = ReadByte();
            int cmdid = ReadShort();
            byte[] data = Read(bytes_.Remaining());

            SetPosition(old_position);
            return data;
        }

        /// <summary>
        /// Reads from the current position to the limit, so the result depends on how far reads
        /// have gone.
        /// </summary>
        public byte[] ReadRemainingBytes()
        {
            byte[] data = Read(bytes_.Remaining());
            return data;
        }

        public void Mark()
        {
            bytes_.Mark();
        }

        public void Reset()
        {
            bytes_.Reset();
        }

        #region RUDP
        #region
        public byte getReliable()
        {
            return reliableType_;
        }
        /// <summary>
        /// Writes the type at offset 6 and caches it; RUDPManager's AddCommand* methods call this
        /// before buffering.
        /// </summary>
        public void WriteReliable(byte type)
        {
            bytes_.Mark();
            bytes_.Position(BYTESIZE_COMMAND_SIZE + BYTESIZE_SEQUENCE_NO);
            ByteBufferUtil.writeByte(bytes_, type);
            bytes_.Reset();
            reliableType_ = type;
        }

        /// <summary>
        /// TYPE_RELIABLEかTYPE_RELIABLE_SEQUENCEDのコマンドかどうか
        /// </summary>
        public bool IsReliable()
        {
            // Commands of these types are the ones RUDPManager keeps in reliable_buffer_ and
            // checks against acks.
            return reliableType_ == TYPE_RELIABLE || reliableType_ == TYPE_RELIABLE_SEQUENCED;
        }
        #endregion
        #endregion
    }
}
