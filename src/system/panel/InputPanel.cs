// SCAFFOLD
namespace system.panel
{
	public class InputPanel { }
}
