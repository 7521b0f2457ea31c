// Stand-in for the engine's texture atlas packer. Images are not packed here, so it holds no
// atlas.
using System.Collections.Generic;

namespace bririlin.unity.ui
{
	public class ImageAtlasManager
	{
		private static ImageAtlasManager instance_;
		private readonly List<ImageAtlas> atlases_ = new List<ImageAtlas>();

		public static ImageAtlasManager GetInstance()
		{
			if (instance_ == null) instance_ = new ImageAtlasManager();
			return instance_;
		}

		public int GetAtlasCount()
		{
			return atlases_.Count;
		}

		public ImageAtlas GetAtlas(int index)
		{
			if (index < 0 || index >= atlases_.Count) return null;
			return atlases_[index];
		}
	}
}
