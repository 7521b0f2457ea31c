// SCAFFOLD
namespace surface
{
	public class TouchEffect { }
}
