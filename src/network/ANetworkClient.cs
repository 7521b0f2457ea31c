// SCAFFOLD
using network.socket;
namespace network
{
	public class ANetworkClient
	{
		protected virtual void Init() { }
		public virtual void Stop() { }
		protected virtual void Login(string passwd = "") { }
		protected virtual void PreUpdate() { }
		protected virtual void PostUpdate() { }
		protected virtual bool ProcessingCommand(Packet packet, Command command) { return false; }
	}
}
