// Stands in for the Unity engine's UnityEngine.Screen; the code only names it.
namespace UnityEngine
{
	public static class Screen
	{
	}
}
