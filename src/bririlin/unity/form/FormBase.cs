// SCAFFOLD
using bririlin.unity.ui;
namespace bririlin.unity.form
{
	public class FormBase
	{
		public virtual bool Init() { return true; }
		public virtual bool Update() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }
		public virtual int GetTouchValue(int type, int index) { return 0; }
		public virtual void SetTouchValue(int type, int value) { }
		public virtual bool CheckMainWindow() { return false; }
	}
}
