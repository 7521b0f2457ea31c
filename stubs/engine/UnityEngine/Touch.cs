// Stands in for the Unity engine's touch input (UnityEngine.Touch, TouchPhase, Vector2): the one
// pointer the stand-in player holds, in logical screen coordinates.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}
}
