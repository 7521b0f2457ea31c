// Stands in for the Unity engine's UnityEngine.Input: the number of fingers on the screen. The
// player sets it while a tap or drag of its own is held; it has one pointer, so never more than 1.
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get; set; }
	}
}
