// SCAFFOLD
namespace bririlin.unity.io
{
	public class Http { }
}
