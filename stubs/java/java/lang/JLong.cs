// SCAFFOLD
namespace java.lang
{
	public class JLong { }
}
