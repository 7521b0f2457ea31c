// Stands in for the Unity engine's UnityEngine.AndroidJavaClass. There is no Java VM off Android:
// as in the Unity editor, creating one throws.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
