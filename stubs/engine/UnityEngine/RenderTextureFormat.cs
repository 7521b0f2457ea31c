// Stands in for the Unity engine's UnityEngine.RenderTextureFormat (the formats the code names).
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		RGB565 = 4,
		ARGB4444 = 5,
	}
}
