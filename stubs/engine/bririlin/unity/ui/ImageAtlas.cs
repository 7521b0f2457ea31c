// Stand-in for one texture atlas the engine packs loaded images into.
namespace bririlin.unity.ui
{
	public class ImageAtlas
	{
		private Image image_;

		public Image GetImage()
		{
			return image_;
		}

		/// <summary>
		/// The atlas's pixels in all and in use, its free regions, and the images asked for and
		/// placed in it.
		/// </summary>
		public void GetAtlasInfo(out int pixels, out int usedPixels, out int freeRegions, out int requested, out int placed)
		{
			pixels = image_ != null ? image_.GetWidth() * image_.GetHeight() : 0;
			usedPixels = 0;
			freeRegions = 0;
			requested = 0;
			placed = 0;
		}
	}
}
