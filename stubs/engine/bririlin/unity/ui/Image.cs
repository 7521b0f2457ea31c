// Stand-in for the engine's texture. No pixels are kept: an image is only its size, which is
// what callers read back. Load takes the size from a PNG header (IHDR width and height); any
// other data gives a 0 by 0 image.
namespace bririlin.unity.ui
{
	public class Image
	{
		public enum Format
		{
			UNDEFINE = -1,
			ARGB4444,
			ARGB444_16BIT,
			FORMAT_32_ARGB,
			FORMAT_32_RGBA,
			FORMAT_4444_ARGB,
			FORMAT_565_RGB,
		}

		public enum Filter
		{
			UNDEFINE = -1,
			NEAREST,
			LINEAR,
		}

		private int width_;
		private int height_;

		/// <summary>
		/// An image of the given size; the colour data (one colour, or a whole ARGB array) is
		/// not kept.
		/// </summary>
		public Image(int[] argb, int width, int height, Format format, Filter filter)
		{
			width_ = width;
			height_ = height;
		}

		public static Image Load(byte[] data)
		{
			return Load(data, Format.UNDEFINE, Filter.UNDEFINE);
		}

		public static Image Load(byte[] data, Format format, Filter filter)
		{
			int w = 0, h = 0;
			// PNG: 8-byte signature, then the IHDR chunk whose data starts with the big-endian
			// width and height at bytes 16 and 20.
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return new Image(null, w, h, format, filter);
		}

		public int GetWidth()
		{
			return width_;
		}

		public int GetHeight()
		{
			return height_;
		}
	}
}
