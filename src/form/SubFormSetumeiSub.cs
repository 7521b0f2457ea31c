// SCAFFOLD
namespace form
{
	public class SubFormSetumeiSub { }
}
