using System.Collections.Generic;
using java.lang;
using bririlin.unity.form;
using bririlin.unity.ui;

namespace bririlin.unity.surface
{
	/// <summary>
	/// A touch surface. Forms register touch components on it while they draw; the components of
	/// the frame last drawn take the touches that come before the next one. Only the components of
	/// the top form take touches. The finger goes down on the component it hits (inside the area
	/// beats inside the margins, the nearer area beats the farther, the smaller the larger (a
	/// whole-screen touch drawn last does not hide a window's arrows), and the one registered later
	/// the earlier), and from then on the touch reports to that component (found again by id and
	/// value among those registered each frame) while the finger is on it:
	///   down                  TOUCH (and GRID with a value grid)
	///   every frame held      HOLD
	///   move                  GRID_DRAG (drag option, per grid step), GRID (value grid, new cell)
	///                         or TOUCH_DRAG (otherwise), by the option of the component first
	///                         touched; a move past CLICK_SLOP from a list's row (flag 1, no drag)
	///                         passes the touch to the list's drag area under it (flag 1): the
	///                         row is LOST, the area gets TOUCH and the drag from where it went down
	///   leaving it            LOST; coming back on it reports again, without a new TOUCH
	///   lifted on it          CLICK (unless a drag option was dragged past CLICK_SLOP), RELEASE,
	///                         LOST
	///   ClearTouchComponent   CANCEL, and nothing more until the finger is lifted
	/// </summary>
	public class SurfaceBase
	{
		// Pixels (x plus y) a finger may travel and still click a component with a drag option.
		public const int CLICK_SLOP = 8;

		private static readonly List<SurfaceBase> surfaces_ = new List<SurfaceBase>();

		private readonly List<TouchComponent> components_ = new List<TouchComponent>();
		private float scaleRatio_ = 100f;

		public int lastTouchX;
		public int lastTouchY;
		private long lastTouchMillsecond_;

		private bool touching_;
		private bool lost_;
		private bool cancelled_;
		private bool dragged_;
		private TouchComponent first_;
		// The option of the component the finger went down on; it rules the whole touch, even
		// where the form registers the component again with another (a larger area while dragging).
		private TouchOption option_;
		private int downX_;
		private int downY_;
		private int moveX_;
		private int moveY_;
		private int accX_;
		private int accY_;
		// the last step a drag reported: the release carries it (a list let go stays where it was dragged)
		private int stepX_;
		private int stepY_;
		private int cell_;

		public SurfaceBase()
		{
			surfaces_.Add(this);
		}

		public virtual bool IsGameSurface()
		{
			return false;
		}

		/// <summary>
		/// The screen turned: what was laid out for the old orientation goes.
		/// </summary>
		public virtual void RotateClear()
		{
			ClearTouchComponent();
		}

		public float GetScaleRatio()
		{
			return scaleRatio_;
		}

		public void SetScaleRatio(float ratio)
		{
			scaleRatio_ = ratio;
		}

		public int GetWidth()
		{
			return IApplication.GetCurrentApp().GetWidth();
		}

		public int GetHeight()
		{
			return IApplication.GetCurrentApp().GetHeight();
		}

		#region components

		/// <summary>
		/// Registers an area (screen coordinates) for the form now drawing.
		/// </summary>
		public TouchComponent AddTouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			TouchComponent c = new TouchComponent(id, x, y, width, height, value, option);
			c.form = FormManagerBase.GetDrawingForm();
			components_.Add(c);
			return c;
		}

		/// <summary>
		/// Removes every component; a touch held on one is cancelled, unless a form under another
		/// clears while it draws (it blocks its own touches, not those of the form over it).
		/// </summary>
		public void ClearTouchComponent()
		{
			components_.Clear();
			FormBase drawing = FormManagerBase.GetDrawingForm();
			if (touching_ && first_ != null && !cancelled_ && (drawing == null || first_.form == null || first_.form == drawing))
			{
				cancelled_ = true;
				Send(first_, TouchEvent.CANCEL, lastTouchX, lastTouchY, 0, 0);
			}
		}

		/// <summary>
		/// The component registered last with that id and value, or null.
		/// </summary>
		public TouchComponent GetComponent(int id, int value)
		{
			for (int i = components_.Count - 1; i >= 0; i--)
			{
				if (components_[i].id == id && components_[i].value == value) return components_[i];
			}
			return null;
		}

		/// <summary>
		/// When the finger last went down or moved on this surface (JSystem time), 0 before that.
		/// </summary>
		public long GetLastTouchMillsecond()
		{
			return lastTouchMillsecond_;
		}

		public bool IsTouch()
		{
			return touching_;
		}

		/// <summary>
		/// Whether the finger is down on a component with that id.
		/// </summary>
		public bool CheckTouch(int id)
		{
			if (!touching_) return false;
			foreach (TouchComponent c in components_)
			{
				if (c.id == id && Active(c) && c.Hit(lastTouchX, lastTouchY) >= 0) return true;
			}
			return false;
		}

		/// <summary>
		/// Whether the finger is down on a component with that id and value.
		/// </summary>
		public bool CheckTouch(int id, int value)
		{
			if (!touching_) return false;
			foreach (TouchComponent c in components_)
			{
				if (c.id == id && c.value == value && Active(c) && c.Hit(lastTouchX, lastTouchY) >= 0) return true;
			}
			return false;
		}

		/// <summary>
		/// Whether the finger held now went down on a component with that id.
		/// </summary>
		public bool CheckFirstTouch(int id)
		{
			return touching_ && !cancelled_ && first_ != null && first_.id == id;
		}

		private static bool Active(TouchComponent c)
		{
			FormManagerBase fm = FormManagerBase.GetManager();
			return c.form == null || fm == null || c.form == fm.GetTopForm();
		}

		/// <summary>
		/// The component a finger at x, y hits, or null.
		/// </summary>
		internal TouchComponent Find(int x, int y)
		{
			return Find(x, y, null);
		}

		private TouchComponent Find(int x, int y, TouchComponent same)
		{
			TouchComponent best = null;
			int bestDistance = int.MaxValue;
			foreach (TouchComponent c in components_)
			{
				if (!Active(c) || (same != null && !same.Same(c))) continue;
				int d = c.Hit(x, y);
				if (d < 0) continue;
				if (d < bestDistance || d == bestDistance && c.width * c.height <= best.width * best.height)
				{
					best = c;
					bestDistance = d;
				}
			}
			return best;
		}

		#endregion

		#region touches

		protected virtual void OnTouchEvent(TouchEvent evt)
		{
		}

		private void Send(TouchComponent c, int type, int x, int y, int dx, int dy)
		{
			OnTouchEvent(new TouchEvent(c, type, x, y, dx, dy));
		}

		internal void Down(int x, int y)
		{
			touching_ = true;
			lastTouchMillsecond_ = JSystem.CurrentTimeMillis();
			lost_ = false;
			cancelled_ = false;
			dragged_ = false;
			lastTouchX = downX_ = moveX_ = x;
			lastTouchY = downY_ = moveY_ = y;
			accX_ = 0;
			accY_ = 0;
			stepX_ = stepY_ = 0;
			first_ = Find(x, y);
			if (first_ == null) return;
			option_ = first_.option;
			Send(first_, TouchEvent.TOUCH, x, y, 0, 0);
			if (first_ != null && !cancelled_ && option_.IsGrid())
			{
				cell_ = option_.GetCell(x, y);
				Send(first_, TouchEvent.GRID, x, y, 0, 0);
			}
		}

		internal void Move(int x, int y)
		{
			if (!touching_) return;
			lastTouchMillsecond_ = JSystem.CurrentTimeMillis();
			int dx = x - moveX_;
			int dy = y - moveY_;
			moveX_ = lastTouchX = x;
			moveY_ = lastTouchY = y;
			if (System.Math.Abs(x - downX_) + System.Math.Abs(y - downY_) > CLICK_SLOP) dragged_ = true;
			if (first_ == null || cancelled_) return;
			if (dragged_ && option_.IsList() && !option_.IsDrag() && !option_.IsGrid())
			{
				// 行から始まったドラッグは下の一覧が受ける
				TouchComponent list = null;
				foreach (TouchComponent l in components_)
				{
					if (Active(l) && l.option.IsList() && l.option.IsDrag() && l.Hit(downX_, downY_) >= 0) list = l;
				}
				if (list != null)
				{
					if (!lost_) Send(first_, TouchEvent.LOST, x, y, 0, 0);
					first_ = list;
					option_ = list.option;
					Send(list, TouchEvent.TOUCH, downX_, downY_, 0, 0);
					dx = x - downX_;
					dy = y - downY_;
				}
			}
			TouchComponent c = Find(x, y, first_);
			if (c == null)
			{
				if (!lost_)
				{
					lost_ = true;
					accX_ = 0;
					accY_ = 0;
					Send(first_, TouchEvent.LOST, x, y, dx, dy);
				}
				return;
			}
			first_ = c;
			lost_ = false;
			TouchOption o = option_;
			if (o.IsDrag())
			{
				accX_ += dx;
				accY_ += dy;
				int sx = accX_ / o.GetStepX() * o.GetStepX();
				int sy = accY_ / o.GetStepY() * o.GetStepY();
				if (sx != 0 || sy != 0)
				{
					accX_ -= sx;
					accY_ -= sy;
					stepX_ = sx;
					stepY_ = sy;
					Send(c, TouchEvent.GRID_DRAG, x, y, sx, sy);
				}
			}
			else if (o.IsGrid())
			{
				int cell = o.GetCell(x, y);
				if (cell != cell_)
				{
					cell_ = cell;
					Send(c, TouchEvent.GRID, x, y, dx, dy);
				}
			}
			else
			{
				Send(c, TouchEvent.TOUCH_DRAG, x, y, dx, dy);
			}
		}

		internal void Up(int x, int y)
		{
			if (!touching_) return;
			if (x != moveX_ || y != moveY_) Move(x, y);
			touching_ = false;
			TouchComponent c = first_;
			first_ = null;
			if (c == null || cancelled_) return;
			if (lost_)
			{
				// a drag ends when the finger lifts, off its area too
				if (option_.IsDrag() && dragged_) Send(c, TouchEvent.RELEASE, x, y, stepX_, stepY_);
				return;
			}
			if (!(option_.IsDrag() && dragged_)) Send(c, TouchEvent.CLICK, x, y, 0, 0);
			Send(c, TouchEvent.RELEASE, x, y, stepX_, stepY_);
			Send(c, TouchEvent.LOST, x, y, 0, 0);
		}

		/// <summary>
		/// The HOLD of a frame.
		/// </summary>
		private void Hold()
		{
			if (!touching_ || first_ == null || lost_ || cancelled_) return;
			// Its form's last draw did not register it again (or that form is no longer on top): the
			// component is gone from under the finger.
			TouchComponent c = Find(lastTouchX, lastTouchY, first_);
			if (c == null)
			{
				lost_ = true;
				Send(first_, TouchEvent.LOST, lastTouchX, lastTouchY, 0, 0);
				return;
			}
			first_ = c;
			Send(c, TouchEvent.HOLD, lastTouchX, lastTouchY, 0, 0);
		}

		/// <summary>
		/// Drawn over the forms each frame.
		/// </summary>
		protected virtual void OnDraw(Graphics g)
		{
		}

		// The frame loop's part: HoldAll as a frame begins, ResetAll before the forms draw (they
		// register their components anew), DrawAll after them.

		internal static void HoldAll()
		{
			foreach (SurfaceBase s in surfaces_.ToArray()) s.Hold();
		}

		internal static void ResetAll()
		{
			foreach (SurfaceBase s in surfaces_) s.components_.Clear();
		}

		internal static void DrawAll(Graphics g)
		{
			foreach (SurfaceBase s in surfaces_.ToArray()) s.OnDraw(g);
		}

		#endregion
	}
}
