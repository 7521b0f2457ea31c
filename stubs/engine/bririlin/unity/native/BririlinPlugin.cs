// SCAFFOLD
namespace bririlin.unity.native
{
	public class BririlinPlugin { }
}
