using bririlin.unity.form;
using bririlin.unity.surface;
using bririlin.unity.ui;
using form;
using MyFormEditor;

namespace surface
{
	/// <summary>
	/// The game's screen surface. Forms register their touch areas on it while drawing (AddTouch,
	/// with a Key.STATE as the component id). A touch event goes to the form that registered the
	/// component (MyFormBase.OnTouchEvent); unless that returns false, the component's value is
	/// then delivered to the form: on TOUCH for KEYDOWN and KEYPRESS, on RELEASE for KEYUP, on
	/// CLICK for every other state, and only on GRID (with the cell) for a value grid. A value whose
	/// high 16 bits are 0 is a key id and clicks that canvas key (1 &lt;&lt; value); any other
	/// goes to the form's SetTouchValue(value, low 16 bits as a signed number); 0 delivers
	/// nothing. The option's extend values follow the same way. Without a margin of its own, an
	/// area gets its state's margins from Key.TOUCHPARAMS (slots 0-3: left, right, top, bottom).
	/// </summary>
	public class GameView : SurfaceBase
	{
		// The value of an area given none: the SELECT key.
		private const int DEFAULT_VALUE = (int)Key.ID.SELECT;

		private static GameView instance_;

		private GameView()
		{
		}

		public static GameView GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GameView();
			}
			return instance_;
		}

		public override bool IsGameSurface()
		{
			return true;
		}

		/// <summary>
		/// The width of the game screen in game pixels at the view's scale.
		/// </summary>
		public int GetGameWidth()
		{
			return (int)(GetWidth() * 100 / GetScaleRatio());
		}

		public int GetGameHeight()
		{
			return (int)(GetHeight() * 100 / GetScaleRatio());
		}

		#region touch areas

		/// <summary>
		/// The whole screen.
		/// </summary>
		public static void AddTouch(Key.STATE state)
		{
			AddTouch(state, DEFAULT_VALUE, null);
		}

		public static void AddTouch(Key.STATE state, TouchOption option)
		{
			AddTouch(state, DEFAULT_VALUE, option);
		}

		public static void AddTouch(Key.STATE state, int value, TouchOption option)
		{
			GameView view = GetInstance();
			view.Add(state, 0, 0, view.GetGameWidth(), view.GetGameHeight(), value, option);
		}

		public static void AddTouch(Graphics g, Key.STATE state, int x, int y, int width, int height)
		{
			AddTouch(g, state, x, y, width, height, DEFAULT_VALUE, null);
		}

		public static void AddTouch(Graphics g, Key.STATE state, int x, int y, int width, int height, int value)
		{
			AddTouch(g, state, x, y, width, height, value, null);
		}

		/// <summary>
		/// An area at x, y from the origin of g.
		/// </summary>
		public static void AddTouch(Graphics g, Key.STATE state, int x, int y, int width, int height, int value, TouchOption option)
		{
			GetInstance().Add(state, x + g.GetOriginX(), y + g.GetOriginY(), width, height, value, option);
		}

		public static void AddTouch(Graphics g, Key.STATE state, int x, int y, Seb seb, int frame, int value)
		{
			AddTouch(g, state, x, y, seb, frame, value, null);
		}

		/// <summary>
		/// The bounding rectangle of frame of seb drawn at x, y.
		/// </summary>
		public static void AddTouch(Graphics g, Key.STATE state, int x, int y, Seb seb, int frame, int value, TouchOption option)
		{
			short[] r = seb.GetBoundingRect(frame);
			AddTouch(g, state, x + r[0], y + r[1], r[2], r[3], value, option);
		}

		private void Add(Key.STATE state, int x, int y, int width, int height, int value, TouchOption option)
		{
			if (option == null) option = TouchOption.Create();
			int[] p;
			if (option.GetMargin() == null && Key.TOUCHPARAMS.TryGetValue(state, out p))
			{
				option.Margin(p[0], p[1], p[2], p[3]);
			}
			TouchComponent c = AddTouchComponent((int)state, x, y, width, height, value, option);
			c.SetPaint(x, y);
		}

		#endregion

		protected override void OnTouchEvent(TouchEvent e)
		{
			FormBase target = e.component.form ?? FormManager.GetInstance().GetTopForm();
			if (target == null) return;
			MyFormBase form = target as MyFormBase;
			if (form != null && !form.OnTouchEvent(e)) return;
			TouchComponent c = e.component;
			if (e.type == TouchEvent.GRID)
			{
				target.SetTouchValue(c.value, c.option.GetCell(e.x, e.y));
			}
			else if (!c.option.IsGrid())
			{
				bool deliver;
				switch ((Key.STATE)c.id)
				{
					case Key.STATE.KEYDOWN:
					case Key.STATE.KEYPRESS:
						deliver = e.type == TouchEvent.TOUCH;
						break;
					case Key.STATE.KEYUP:
						deliver = e.type == TouchEvent.RELEASE;
						break;
					default:
						deliver = e.type == TouchEvent.CLICK;
						break;
				}
				if (!deliver) return;
				Deliver(target, c.value);
				// A value that selects something (a row, a button) presses SELECT on it too, unless
				// it is a key value, a menu command (0xD0000 or a MENU_COMMAND area: the form acts on
				// the command alone), a page tab (the page changes alone) or the area's state says it
				// clicks no key.
				int kind = c.value & ~0xffff;
				if (kind != 0 && kind != Key.VALUE_KEY && kind != 0xD0000 && (Key.STATE)c.id != Key.STATE.GRADATION_BOX_NO_KEYCLICK && (Key.STATE)c.id != Key.STATE.MENU_COMMAND && (Key.STATE)c.id != Key.STATE.GRADATION_PAGE)
				{
					Canvas.GetInstance().KeyClick(Key.canvasKeyId_[Key.ID.SELECT]);
				}
			}
			else
			{
				return;
			}
			foreach (int v in c.option.GetExtendValues()) Deliver(target, v);
		}

		private static void Deliver(FormBase form, int value)
		{
			if (value == 0) return;
			if ((value & ~0xffff) == 0)
			{
				Canvas.GetInstance().KeyClick(1 << value);
			}
			else
			{
				form.SetTouchValue(value, (short)(value & 0xffff));
			}
		}

		#region effects

		/// <summary>
		/// Starts an effect of that type at x, y; imageId -1 leaves its look to its arg_.
		/// </summary>
		public TouchEffect AddEffect(int type, int x, int y, int imageId, TouchComponent component)
		{
			TouchEffect effect = TouchEffectManager.GetInstance().AddEffect(this, type, x, y, component, null);
			effect.imageId_ = imageId;
			return effect;
		}

		/// <summary>
		/// A frame round x, y, w, h that swells and shrinks by up to 3 pixels over 20 frames.
		/// </summary>
		public void DrawMarkerEffect(Graphics g, int x, int y, int w, int h, int frame)
		{
			int d = frame % 20 / 5;
			int color = g.GetColor();
			g.SetColor(255, 255, 0);
			g.DrawRect(x - d, y - d, w + d * 2 - 1, h + d * 2 - 1);
			g.SetColor(color);
		}

		protected override void OnDraw(Graphics g)
		{
			TouchEffectManager.GetInstance().Draw(g);
		}

		#endregion
	}
}
