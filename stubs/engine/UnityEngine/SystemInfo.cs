// Stands in for the Unity engine's UnityEngine.SystemInfo: the renderer stand-in draws nothing,
// so it takes every render texture format.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			return true;
		}
	}
}
