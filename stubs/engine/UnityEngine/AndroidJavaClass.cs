// SCAFFOLD
namespace UnityEngine
{
	public class AndroidJavaClass { }
}
