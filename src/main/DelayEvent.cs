// SCAFFOLD
namespace main
{
	public class DelayEvent { }
}
