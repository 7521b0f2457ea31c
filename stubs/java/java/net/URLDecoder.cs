// SCAFFOLD
namespace java.net
{
	public class URLDecoder { }
}
