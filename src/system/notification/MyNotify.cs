// SCAFFOLD
namespace system.notification
{
	public class MyNotify { }
}
