// SCAFFOLD
namespace system.billing
{
	public class ApplyTask { }
}
