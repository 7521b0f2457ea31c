// SCAFFOLD
namespace bririlin.unity.io
{
	public class Storage { }
}
