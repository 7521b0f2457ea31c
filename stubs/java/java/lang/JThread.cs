// SCAFFOLD
namespace java.lang
{
	public class JThread { }
}
