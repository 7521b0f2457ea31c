// SCAFFOLD
namespace system.form
{
	public class LoginForm { }
}
