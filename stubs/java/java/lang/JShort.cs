// SCAFFOLD
namespace java.lang
{
	public class JShort { }
}
