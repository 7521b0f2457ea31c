// SCAFFOLD
namespace surface
{
	public class TouchEffectManager { }
}
