// SCAFFOLD
namespace java.util
{
	public class JTool { }
}
