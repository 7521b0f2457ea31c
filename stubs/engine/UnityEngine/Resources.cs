// Stands in for the Unity engine's UnityEngine.Resources; the code only names it.
namespace UnityEngine
{
	public static class Resources
	{
	}
}
