// SCAFFOLD
namespace bririlin.unity.util
{
	public class SecureString { }
}
