// SCAFFOLD
namespace form
{
	public enum FORMID { }
}
