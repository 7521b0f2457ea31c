// SCAFFOLD
namespace bririlin.unity.graph
{
	public class Graph { }
}
