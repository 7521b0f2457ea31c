// SCAFFOLD
namespace UnityEngine
{
	public class Debug { }
}
