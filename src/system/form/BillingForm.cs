// SCAFFOLD
namespace system.form
{
	public class BillingForm { }
}
