// Stands in for the Unity engine's UnityEngine.Application: the frame rate the game asks for,
// which the stand-in player keeps.
namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = 20;
	}
}
