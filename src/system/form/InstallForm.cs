// SCAFFOLD
namespace system.form
{
	public class InstallForm { }
}
