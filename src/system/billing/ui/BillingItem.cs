// SCAFFOLD
namespace system.billing.ui
{
	public class BillingItem { }
}
