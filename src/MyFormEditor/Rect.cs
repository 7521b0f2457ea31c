/*
 * Mutable rectangle with a point test, anchor conversions and stream serialization. Serialize
 * writes four ints as x, y, width, height, and Deserialize must read them back in that same order.
 */
using java.io;
using bririlin.unity.util;
using bririlin.unity.ui;

/// <summary>
/// 座標＋横幅＋高さモデルの構造体
/// </summary>
namespace MyFormEditor
{
    public class Rect : ISerializable
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public Rect() : this(0, 0, 0, 0)
        {
        }
        public Rect(Rect rect) : this(rect.x, rect.y, rect.width, rect.height)
        {
        }

        public Rect(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool IsHit(int x, int y)
        {
            return MyMath.IsHit(this, x, y, 0, 0);
        }
        /// <summary>
        /// The right and bottom edges are inclusive at +width-1, so x 10 with width 5 covers
        /// 10..14. A width or height of 0 contains no point.
        /// </summary>
        public bool Contains(int x,int y)
        {
            return !((x < this.x) || (x > this.x + width - 1)
                || (y < this.y) || (y > this.y + height - 1));
        }

		public Rect ToUpLeftAnchor()
		{
			return new Rect(x - width + 1, y - height + 1, width, height);
		}

		public Rect ToDownRightAnchor()
		{
			return new Rect(x + width - 1, y + height - 1, width, height);
		}
        public void Serialize(OutputStream stream)
        {
            StreamUtil.WriteInt(stream,x);
            StreamUtil.WriteInt(stream, y);
            StreamUtil.WriteInt(stream, width);
            StreamUtil.WriteInt(stream, height);
        }

        public void Deserialize(InputStream stream)
        {
            x = StreamUtil.ReadInt(stream);
            y = StreamUtil.ReadInt(stream);
            width = StreamUtil.ReadInt(stream);
            height = StreamUtil.ReadInt(stream);
        }
    }  //class
}
