// SCAFFOLD
namespace system.coin
{
	public class MyCoin { }
}
