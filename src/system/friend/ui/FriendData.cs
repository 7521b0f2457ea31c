// SCAFFOLD
namespace system.friend.ui
{
	public class FriendData { }
}
