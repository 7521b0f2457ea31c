// SCAFFOLD
namespace bririlin.unity.graphics
{
	public class Offscreen { }
}
