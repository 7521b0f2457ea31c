// SCAFFOLD
namespace form
{
	public delegate bool OnEvent(string name, SubFormEx form, SubFormEx.EVENT_ID id);
}
