// SCAFFOLD
namespace java.io
{
	public class InputStream { }
}
