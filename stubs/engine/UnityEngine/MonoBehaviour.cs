// SCAFFOLD
namespace UnityEngine
{
	public class MonoBehaviour { }
}
