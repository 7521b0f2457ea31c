// SCAFFOLD
namespace java.net
{
	public class URLEncoder { }
}
