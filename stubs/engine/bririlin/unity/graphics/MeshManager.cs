// Stand-in for the engine's mesh batcher, which sorts what is drawn by depth. It keeps the depth
// and layer last set; nothing is drawn.
namespace bririlin.unity.graphics
{
	public class MeshManager
	{
		private int depth_;
		private int depthLayer_;

		public void SetDepth(int depth, bool relative)
		{
			depth_ = relative ? depth_ + depth : depth;
		}

		public void SetDepthLayer(int layer)
		{
			depthLayer_ = layer;
		}
	}
}
