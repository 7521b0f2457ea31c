// SCAFFOLD
namespace UnityEngine
{
	public class Resources { }
}
