// SCAFFOLD
namespace surface
{
	public class CUSTOM_KEY_ID { }
}
