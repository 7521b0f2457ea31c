// SCAFFOLD
namespace system.friend
{
	public class MyFriend { }
}
