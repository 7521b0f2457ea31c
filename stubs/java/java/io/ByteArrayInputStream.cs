// SCAFFOLD
namespace java.io
{
	public class ByteArrayInputStream { }
}
