// SCAFFOLD
namespace java.lang
{
	public class JMath { }
}
