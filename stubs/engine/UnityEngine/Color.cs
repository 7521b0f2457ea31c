// Stands in for the Unity engine's UnityEngine.Color: channels as 0..1 floats.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
	}
}
