// SCAFFOLD
namespace form
{
	public class SubFormKuesutogo_kouhanSub { }
}
