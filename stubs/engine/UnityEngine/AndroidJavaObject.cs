// SCAFFOLD
namespace UnityEngine
{
	public class AndroidJavaObject { }
}
