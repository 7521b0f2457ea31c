// SCAFFOLD

namespace system.billing
{
	public class BillingManager
	{
		public virtual bool ExecuteApplyTask(ApplyTask task) { return false; }
		public virtual void Provisioning(ApplyTask task) { }
		public virtual void Cancel(ApplyTask task) { }
		public virtual bool CheckPlayingGame() { return false; }
	}
}
