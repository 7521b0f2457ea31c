// SCAFFOLD
namespace java.lang
{
	public class JArray { }
}
