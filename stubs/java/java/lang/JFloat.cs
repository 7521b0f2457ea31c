// SCAFFOLD
namespace java.lang
{
	public class JFloat { }
}
