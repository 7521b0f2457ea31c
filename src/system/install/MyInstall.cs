// SCAFFOLD
namespace system.install
{
	public class MyInstall { }
}
