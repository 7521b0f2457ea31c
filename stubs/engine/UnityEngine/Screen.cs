// SCAFFOLD
namespace UnityEngine
{
	public class Screen { }
}
