// SCAFFOLD
using bririlin.unity.ui;
namespace kfw.panel
{
	public class MainPanel
	{
		public delegate void OnFinishMethod(string ret);
		public virtual string Show(Canvas canvas) { return null; }
		public virtual void Show(Canvas canvas, OnFinishMethod onFinishMethod) { }
	}
}
