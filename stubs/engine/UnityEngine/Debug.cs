// Stands in for the Unity engine's UnityEngine.Debug; the code only names it.
namespace UnityEngine
{
	public static class Debug
	{
	}
}
