// SCAFFOLD
namespace java.io
{
	public class ByteArrayOutputStream { }
}
