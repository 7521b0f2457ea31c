// SCAFFOLD
namespace UnityEngine
{
	public class SystemInfo { }
}
