// SCAFFOLD
namespace main
{
	public class Res { }
}
