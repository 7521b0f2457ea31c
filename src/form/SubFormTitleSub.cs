// SCAFFOLD
namespace form
{
	public class SubFormTitleSub { }
}
