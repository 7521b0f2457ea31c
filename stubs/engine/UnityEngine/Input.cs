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

		/// <summary>
		/// Text typed this frame (the player's text command), or null.
		/// </summary>
		public static string inputString;

		/// <summary>
		/// The key pressed this frame (the player's key command), or null.
		/// </summary>
		public static string keyDown_;

		public static bool GetKeyDown(string name)
		{
			return name == keyDown_;
		}
	}
}
