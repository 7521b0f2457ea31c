// SCAFFOLD
namespace bririlin.unity.math
{
	public class FastMath { }
}
