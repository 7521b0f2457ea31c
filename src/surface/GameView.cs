// SCAFFOLD
namespace surface
{
	public class GameView { }
}
