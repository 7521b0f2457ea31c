// SCAFFOLD
namespace java.util
{
	public class JCalendar { }
}
