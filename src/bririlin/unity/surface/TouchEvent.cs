// SCAFFOLD
namespace bririlin.unity.surface
{
	public class TouchEvent { }
}
