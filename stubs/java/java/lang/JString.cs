// SCAFFOLD
namespace java.lang
{
	public class JString { }
}
