// SCAFFOLD
namespace UnityEngine
{
	public class Color { }
}
