// SCAFFOLD
namespace java.lang
{
	public class JDate { }
}
