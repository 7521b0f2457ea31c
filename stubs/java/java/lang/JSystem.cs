// SCAFFOLD
namespace java.lang
{
	public class JSystem { }
}
