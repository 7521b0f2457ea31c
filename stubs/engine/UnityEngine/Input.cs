// Stands in for the Unity engine's UnityEngine.Input: the number of fingers on the screen. The
// stand-in player has a single pointer, so it is 0 or 1 (the player may set it while a touch is
// held).
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get; set; }

		/// <summary>
		/// The touch the player holds this frame; the player sets it.
		/// </summary>
		public static Touch touch_;

		public static Touch GetTouch(int index)
		{
			return touch_;
		}
	}
}
