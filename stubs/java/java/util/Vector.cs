// SCAFFOLD
namespace java.util
{
	public class Vector { }
}
