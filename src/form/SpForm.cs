// SCAFFOLD
namespace form
{
	public class SpForm { }
}
