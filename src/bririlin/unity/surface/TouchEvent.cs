namespace bririlin.unity.surface
{
	/// <summary>
	/// What a touch did to a touch component. x and y are where the finger is (screen
	/// coordinates), dx and dy how far it moved since the component's last move event.
	/// </summary>
	public class TouchEvent
	{
		// The finger went down on the component.
		public const int TOUCH = 0;
		// The finger that went down on it was lifted while on it.
		public const int RELEASE = 1;
		// The finger moved while on a component without a drag option.
		public const int TOUCH_DRAG = 2;
		// The finger was lifted on the component it went down on, without dragging it.
		public const int CLICK = 5;
		// The component no longer has the finger: it left the component or was lifted.
		public const int LOST = 6;
		// The finger moved at least one grid step on a component with a drag option.
		public const int GRID_DRAG = 8;
		// The finger went down or moved into another cell of a component with a value grid.
		public const int GRID = 9;
		// The touch was cancelled: the components were cleared while it was held.
		public const int CANCEL = 10;
		// Sent every frame while the finger that went down on the component is held on it.
		public const int HOLD = 13;

		public TouchComponent component;
		public int type;
		public int x;
		public int y;
		public int dx;
		public int dy;
		// Zoom of a two-finger pinch; a single-finger host never pinches.
		public int pinch;

		public TouchEvent(TouchComponent component, int type, int x, int y, int dx, int dy)
		{
			this.component = component;
			this.type = type;
			this.x = x;
			this.y = y;
			this.dx = dx;
			this.dy = dy;
		}
	}
}
