// SCAFFOLD
namespace java.lang
{
	public interface JRunnable { }
}
