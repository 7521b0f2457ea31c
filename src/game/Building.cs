// SCAFFOLD
namespace game
{
	public class Building { }
}
