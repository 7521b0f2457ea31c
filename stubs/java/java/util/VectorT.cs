// SCAFFOLD
namespace java.util
{
	public class Vector<T> : Vector { }
}
