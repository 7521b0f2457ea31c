// SCAFFOLD
namespace bririlin.unity.surface
{
	public class SurfaceManager { }
}
