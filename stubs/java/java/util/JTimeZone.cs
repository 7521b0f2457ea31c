// SCAFFOLD
namespace java.util
{
	public class JTimeZone { }
}
