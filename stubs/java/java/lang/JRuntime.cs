// SCAFFOLD
namespace java.lang
{
	public class JRuntime { }
}
