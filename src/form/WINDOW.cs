// SCAFFOLD
namespace form
{
	public enum WINDOW { }
}
