// SCAFFOLD
namespace java.lang
{
	public class JInteger { }
}
