// SCAFFOLD
namespace system.lineup
{
	public class MyLineup { }
}
