/*
 * Presents a MemoryStream as a buffer with a position, a limit and a mark. The stream's Position
 * is the buffer position, its Length doubles as the limit, and one int field holds the mark.
 * Writers fill from the position, then Flip fixes the limit at the end of what was written and
 * rewinds so readers can consume it. Mark and Reset let a caller jump to another offset and come
 * back. Every mutator returns this so calls can be chained.
 */
using System.IO;

namespace network.socket
{
    /// <summary>
    /// バッファー
    /// </summary>
    public class ByteBuffer
    {
        /// <summary>
        /// Backing store; because the limit is its Length, writing past the limit extends it rather
        /// than failing.
        /// </summary>
        private System.IO.MemoryStream memoryStream_;
        /// <summary>
        /// Position saved by Mark and restored by Reset; there is one slot, so a later Mark
        /// overwrites an earlier one.
        /// </summary>
        private int mark_;

        private ByteBuffer()
        {
        }

        /// <summary>
        /// ByteBufferを生成する
        /// </summary>
        /// <returns>The allocate.</returns>
        /// <param name="capacity">Capacity.</param>
        public static ByteBuffer Allocate(int capacity)
        {
            ByteBuffer buff = new ByteBuffer();
            buff.memoryStream_ = new System.IO.MemoryStream(capacity);
            return buff;
        }

        /// <summary>
        /// バッファのクリア状態にする
        /// </summary>
        public ByteBuffer Clear()
        {
            // The mark is taken after rewinding, so it points at 0, and the limit opens up to the
            // full allocated capacity.
            Position(0);
            Mark();
            Limit(Capacity());
            return this;
        }

        /// <summary>
        /// 現在のpositionにマーキングして、後で使えるようにする
        /// </summary>
        public ByteBuffer Mark()
        {
            mark_ = Position();
            return this;
        }

        /// <summary>
        /// マーキングしたpositionまで位置を戻す。
        /// </summary>
        public ByteBuffer Reset()
        {
            Position(mark_);
            return this;
        }

        /// <summary>
        /// バッファを最初から読み込むために、バッファの位置を巻き戻す
        /// </summary>
        public ByteBuffer Flip()
        {
            // The limit is taken from the position before rewinding, since rewinding first would
            // lose where the data ended; after writing 9 bytes the limit becomes 9 and the
            // position 0.
            Limit(Position());
            Position(0);
            Mark();
            return this;
        }

        // -----------------------------------------------
        public int Limit()
        {
            return (int)memoryStream_.Length;
        }

        public ByteBuffer Limit(int newLimit)
        {
            // Moving the limit means changing the stream length, so shrinking discards any bytes
            // beyond the new limit.
            memoryStream_.SetLength(newLimit);
            return this;
        }

        public int Position()
        {
            return (int)memoryStream_.Position;
        }

        public ByteBuffer Position(int newPosition)
        {
            memoryStream_.Position = newPosition;
            return this;
        }

        /// <summary>
        /// Allocated size of the stream, at least the capacity passed to Allocate.
        /// </summary>
        public int Capacity() { return memoryStream_.Capacity; }

        // ----------------------------------------------------------
        /// <summary>
        /// バッファ内の残りの要素の数を返す（limit - position）。 
        /// </summary>
        public int Remaining()
        {
            // Bytes still readable between the position and the limit.
            return Limit() - Position();
        }

        /// <summary>
        /// 引数で与えられた値でバッファの現在の位置を置き換え、その後位置 を次の要素に進める。
        /// </summary>
        public ByteBuffer Put(byte src)
        {
            memoryStream_.WriteByte(src);
            return this;
        }

        public ByteBuffer Put(ByteBuffer src)
        {
            // Copies src's unread bytes, from its position up to its limit, without moving src's
            // own position.
            int len = src.Position();
            int length = src.Remaining();
            memoryStream_.Write(src.Array(), len, length);
            return this;
        }

        public ByteBuffer Put(byte[] src)
        {
            memoryStream_.Write(src, 0, src.Length);
            return this;
        }

        /// <summary>
        /// 配列の指定した範囲のデータを現在の位置に書き込む
        /// </summary>
        public ByteBuffer Put(byte[] src, int offset, int length)
        {
            memoryStream_.Write(src, offset, length);
            return this;
        }

        /// <summary>
        /// バッファから１バイト取得する
        /// </summary>
        public ByteBuffer Get()
        {
            // Advances the position by one byte; the byte itself is not returned.
            memoryStream_.ReadByte();
            return this;
        }

        /// <summary>
        /// バッファからdst.Length分取得する
        /// </summary>
        public ByteBuffer Get(byte[] dst)
        {
            // Reads up to dst.Length bytes from the position; fewer are copied when fewer remain,
            // and the count is not reported.
            memoryStream_.Read(dst, 0, dst.Length);
            return this;
        }

        /// <summary>
        /// バッファからlength分のデータを取得し、指定した配列にoffset分スキップして格納する
        /// </summary>
        /// <returns>The get.</returns>
        /// <param name="dst">Dst.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="length">Length.</param>
        public ByteBuffer Get(byte[] dst, int offset, int length)
        {
            memoryStream_.Read(dst, offset, length);
            return this;
        }

        /// <summary>
        /// バッファ（内部バイト配列）を返す
        /// </summary>
        /// <returns>The array.</returns>
        public byte[] Array()
        {
            // Returns a new copy of every byte from 0 to the limit, independent of the current
            // position.
            return memoryStream_.ToArray();
        }
    }
}
