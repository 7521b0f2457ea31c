// SCAFFOLD
namespace UnityEngine
{
	public class Input { }
}
