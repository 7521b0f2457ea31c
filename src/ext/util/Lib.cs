// SCAFFOLD
namespace ext.util
{
	public class Lib { }
}
