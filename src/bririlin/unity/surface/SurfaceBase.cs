// SCAFFOLD

namespace bririlin.unity.surface
{
	public class SurfaceBase
	{
		public virtual bool IsGameSurface() { return false; }
		protected virtual void OnTouchEvent(TouchEvent evt) { }
		public virtual void RotateClear() { }
	}
}
