// SCAFFOLD
namespace bririlin.unity.ui
{
	public class Graphics { }
}
