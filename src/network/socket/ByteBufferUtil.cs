/*
 * Reads and writes typed values in a ByteBuffer at its current position, passing the same flag to
 * EncodeUtil for every type so reads mirror writes. Byte arrays and strings may carry a 4-byte int
 * length prefix, and strings are written as UTF-8. Each read first checks Remaining; when too few
 * bytes are left, it records a comma-separated dump of the buffer, logs it and throws
 * EOFException. Writes call expandLimit so the limit grows, up to Capacity, before bytes are put.
 */
using System;
using System.Text;
using java.io;
using bririlin.unity.util;

namespace network.socket
{
    /// <summary>
    /// バッファーユーティリティ
    /// </summary>
    public class ByteBufferUtil
    {
        private ByteBufferUtil()
        {

        }

        public static byte[] read(ByteBuffer buffer, int size)
        {
            // A 4-byte read with 3 bytes left fails here, before Get could return a partly filled
            // array.
            if (buffer.Remaining() < size)
            {
                try
                {
                    string text = ByteBufferUtil.GetDataText(buffer);
                    // The dump is kept in the app's saved strings as well as in the exception
                    // message.
                    main.AppData.GetInstance().sysSave_.strs[14] = text;
                    throw new EOFException("request[" + size + "] read[" + buffer.Remaining() + "]" + text);
                }
                catch (System.Exception e)
                {
                    // The exception is caught here only to be logged, then rethrown to the caller.
                    bririlin.unity.util.Log.Error(e);
                    throw e;
                }
            }
            byte[] tmp = new byte[size];
            buffer.Get(tmp);
            return tmp;
        }

        public static byte[] read(ByteBuffer buffer, byte[] buf, int size)
        {
            if (buffer.Remaining() < size)
            {
                try
                {
                    string text = ByteBufferUtil.GetDataText(buffer);
                    main.AppData.GetInstance().sysSave_.strs[14] = text;
                    throw new EOFException("request[" + size + "] read[" + buffer.Remaining() + "]" + text);
                }
                catch (System.Exception e)
                {
                    bririlin.unity.util.Log.Error(e);
                    throw e;
                }
            }
            // Fills buf from index 0 and returns that same array, so one array can be reused
            // across reads.
            buffer.Get(buf, 0, size);
            return buf;
        }

        /// <summary>
        /// sizeの有無で取得する
        /// </summary>
        /// <returns>The read.</returns>
        public static byte[] read(ByteBuffer buffer, bool size)
        {
            if (size)
            {
                // Length-prefixed form: a 4-byte int count is read first, then that many bytes.
                return read(buffer, readInt(buffer));
            }
            else
            {
                return read(buffer);
            }
        }

        public static byte[] read(ByteBuffer buffer)
        {
            // Consumes everything left up to the limit; returns an empty array when nothing
            // remains.
            return read(buffer, buffer.Remaining());
        }

        /// <summary>
        /// Reades the boolean.
        /// </summary>
        /// <returns>The boolean.</returns>
        /// <param name="buffer">Buffer.</param>
        public static bool readBoolean(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 1);
            // Any nonzero byte reads as true.
            return !(src[0] == 0);
        }

        public static int readInt(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 4);
            return EncodeUtil.ByteAryToInt(src, true);
        }

        public static short readShort(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 2);
            return EncodeUtil.ByteAryToShort(src, true);
        }

        public static byte readByte(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 1);
            return src[0];
        }

        public static long readLong(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 8);
            return EncodeUtil.ByteAryToLong(src, true);
        }

        public static float readFloat(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 4);
            return EncodeUtil.ByteAryToFloat(src, true);
        }

        public static double readDouble(ByteBuffer buffer)
        {
            byte[] src = read(buffer, 8);
            return EncodeUtil.ByteAryToDouble(src, true);
        }

        public static string readString(ByteBuffer buffer)
        {
            // Expects the prefix written by writeString; a zero prefix reads no bytes.
            byte[] src = read(buffer, true);
            if (src == null)
            {
                return null;
            }
            else
            {
                return StringUtil.GetString(src);
            }
        }

        public static void expandLimit(ByteBuffer buffer, int size)
        {
            if (buffer.Remaining() < size)
            {
                // Grows the limit just enough for size bytes from the position. With limit 10,
                // position 8 and size 4, remaining is 2 and the new limit is 12, which is position
                // plus size.
                int addLimit = buffer.Limit() + (size - buffer.Remaining());
                // Fails rather than growing past the allocated Capacity, so writes are bounded by
                // the size given to Allocate.
                if (addLimit > buffer.Capacity())
                {
                    throw new EOFException("request[" + size + "] expandLimit[" + buffer.Remaining() + "]");
                }
                buffer.Limit(addLimit);
            }
        }

        public static void writeBoolean(ByteBuffer buffer, bool data)
        {
            expandLimit(buffer, 1);
            // true is stored as 1 and false as 0.
            buffer.Put((byte)((data ? 1 : 0)));
        }

        public static void writeInt(ByteBuffer buffer, int data)
        {
            expandLimit(buffer, 4);
            buffer.Put(EncodeUtil.IntToByteAry(data, new byte[4], true), 0, 4);
        }

        public static void writeShort(ByteBuffer buffer, short data)
        {
            expandLimit(buffer, 2);
            buffer.Put(EncodeUtil.ShortToByteAry(data, new byte[2], true), 0, 2);
        }

        public static void writeByte(ByteBuffer buffer, byte data)
        {
            expandLimit(buffer, 1);
            buffer.Put(data);
        }

        public static void writeLong(ByteBuffer buffer, long data)
        {
            expandLimit(buffer, 8);
            buffer.Put(EncodeUtil.LongToByteAry(data, new byte[8], true), 0, 8);
        }

        public static void writeFloat(ByteBuffer buffer, float data)
        {
            expandLimit(buffer, 4);
            byte[] src = EncodeUtil.FloatToByteAry(data, true);
            buffer.Put(src, 0, src.Length);
        }

        public static void writeDouble(ByteBuffer buffer, double data)
        {
            expandLimit(buffer, 8);
            byte[] src = EncodeUtil.DoubleToByteAry(data, true);
            buffer.Put(src, 0, src.Length);
        }

        public static void writeString(ByteBuffer buffer, string data)
        {
            // The length is counted in UTF-8 bytes, not characters.
            byte[] src = Encoding.UTF8.GetBytes(data);
            if (src.Length > 0)
            {
                expandLimit(buffer, src.Length);
                write(buffer, src, true);
            }
            else
            {
                // An empty string is written as a zero length with no bytes after it, which
                // readString reads back as an empty array.
                writeInt(buffer, 0);
            }
        }

        public static void write(ByteBuffer buffer, byte[] data)
        {
            expandLimit(buffer, data.Length);
            buffer.Put(data, 0, data.Length);
        }

        public static void write(ByteBuffer buffer, byte[] data, bool size)
        {
            if (size)
            {
                // The prefix holds the byte count of data and is written before the bytes
                // themselves.
                writeInt(buffer, data.Length);
            }
            if (data.Length > 0)
            {
                write(buffer, data);
            }
        }

        public static void Print(ByteBuffer buff)
        {
            string str = ByteBufferUtil.GetDataText(buff);
            bririlin.unity.util.Log.Info(str, null);
        }

        /// <summary>
        /// Dumps bytes 0 up to the limit as decimal values, each followed by a comma, whatever the
        /// position.
        /// </summary>
        public static string GetDataText(ByteBuffer buff)
        {
            // Mark restores the caller's position afterwards, which also overwrites any mark the
            // caller had set.
            buff.Mark();
            buff.Position(0);
            byte[] arr = new byte[buff.Limit()];
            buff.Get(arr);
            string str = string.Empty;
            for (int cou = 0; cou < arr.Length; cou++)
            {
                str += arr[cou] + ",";
            }
            buff.Reset();
            return str;
        }
    }
}
