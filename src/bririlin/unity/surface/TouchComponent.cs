// SCAFFOLD
namespace bririlin.unity.surface
{
	public class TouchComponent { }
}
