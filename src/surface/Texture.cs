// SCAFFOLD
namespace surface
{
	public class Texture { }
}
