// SCAFFOLD

namespace bririlin.unity.form
{
	public class FormManagerBase
	{
		public virtual void Resume() { }
		protected virtual void PreUpdate() { }
		protected virtual void Updated() { }
		protected virtual void PreDraw() { }
		protected virtual void Drawn() { }
	}
}
