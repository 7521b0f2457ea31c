// SCAFFOLD
namespace system.form
{
	public class FriendForm { }
}
