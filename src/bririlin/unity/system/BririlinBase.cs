// SCAFFOLD
using java.io;
namespace bririlin.unity.system
{
	public class BririlinBase
	{
		protected virtual void OnInit() { }
		public virtual void OnStart() { }
		protected virtual void Connected(string cgi, byte[] send, bool split) { }
		public virtual void Update() { }
		public virtual void Finish() { }
		protected virtual void OnLoad(InputStream stream) { }
		protected virtual void OnWrite(OutputStream os) { }
		protected virtual void OnNewGame(bool take) { }
		protected virtual void OnLoadGame(InputStream stream) { }
		protected virtual void OnWriteGame(OutputStream os) { }
		public virtual void Save() { }
		public virtual void SaveAll() { }
		public virtual void OnSaveGameBegin() { }
	}
}
