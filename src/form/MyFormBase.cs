/*
 * Base class for the program's forms: it holds shared singletons, counts update and draw frames,
 * and offers helpers for number and currency text, translation, dialogs and window layout. Init
 * must run before the other members, because it caches the app, app data, canvas, form manager,
 * view and pad, and later methods read these without null checks. DrawWindow lays out a window's
 * outer and inner rectangles in one reused int array indexed by the WNDRET_ constants, then draws
 * the frame, title and page arrows. During a feed-in or feed-out it slides and fades the window,
 * using frame counters that the StartFeed and UpdateFeed pairs advance. GetTouchValue and
 * SetTouchValue map the high 16 bits of a type code, packed by Tv, to stored settings and apply
 * side effects such as resolution and volume changes.
 */
namespace form
{
	using java.lang;
   using bririlin.unity.form;
   using bririlin.unity.ui;
   using bririlin.unity.util;
   using bririlin.unity.graph;
   using bririlin.unity.surface;
   using bririlin.unity.native;
   using main;
   using surface;
   using system;

   public class MyFormBase : FormBase
   {
		/// <summary>
		/// Fixed size used by DrawWindow6.
		/// </summary>
		protected static int WINDOW_WIDTH = 240;
		protected static int WINDOW_HEIGHT = 214;

        internal IApplication app_;
		internal AppData apdat_;
        internal Canvas canvas_;
        internal FormManager formMan_;
        internal GameView view_;
        internal GamePad pad_;
		/// <summary>
		/// update_ and draw_ count calls to Update and Draw; draw_ also drives the arrow bobbing in
		/// DrawWindow when barArwSpace is -1.
		/// </summary>
		internal int update_;
		internal int draw_;
		/// <summary>
		/// Set only by the Push overloads that take commands; Push(string) leaves it unchanged.
		/// </summary>
		internal SubForm dialog_;
		/// <summary>
		/// Set by Pop(int) just before popping and reset to -1 by Init, so -1 means no result has
		/// been recorded yet.
		/// </summary>
		internal int result_;
		/// <summary>
		/// Advanced by DrawWindow only while this form is on top; it makes the page arrows bob.
		/// </summary>
		internal int arwFrame_;

        /// <summary>
        /// Offset from the window top to the inner box top; half of it places the title's vertical
        /// centre.
        /// </summary>
        internal static readonly int TITLE_HEIGHT = 23;
        /// <summary>
        /// Bit flags combined into DrawWindow's flag argument and tested with BitUtil.Check; a
        /// pageMax above 1 turns on both arrow bits.
        /// </summary>
        internal static readonly int WNDFLAG_LEFT_ARW = 1;
        internal static readonly int WNDFLAG_RIGHT_ARW = 2;
        internal static readonly int WNDFLAG_BOX = 4;
        internal static readonly int WNDFLAG_FULL = 8;
        internal static readonly int WNDFLAG_WINDOW6 = 16;

        /// <summary>
        /// Indices into the array that DrawWindow returns; WNDRET_BOX_END (12) is that array's
        /// length and WNDRET_TOP is index 0.
        /// </summary>
        internal static readonly int WNDRET_RIGHT = 1;
        internal static readonly int WNDRET_BOTTOM = 2;
        internal static readonly int WNDRET_LEFT = 3;
        internal static readonly int WNDRET_WIDTH = 4;
        internal static readonly int WNDRET_HEIGHT = 5;
        internal static readonly int WNDRET_BOX_TOP = 6;
        internal static readonly int WNDRET_BOX_RIGHT = 7;
        internal static readonly int WNDRET_BOX_BOTTOM = 8;
        internal static readonly int WNDRET_BOX_LEFT = 9;
        internal static readonly int WNDRET_BOX_WIDTH = 10;
        internal static readonly int WNDRET_BOX_HEIGHT = 11;
        internal static readonly int WNDRET_BOX_END = 12;
        internal static readonly int WNDRET_TOP = 0;

        internal int menuFrame_ = int.MaxValue;

        // メニューの項目 {メニュー番号, 有効(1)}。AddMenu で足していく
        internal int[][] menus_;
		
		/// <summary>
		/// Lengths in frames of the normal and full feed animations.
		/// </summary>
		protected const int FEED_INOUT_FRAME = 8;
		protected const int FEED_INOUT_FULL_FRAME = 12;
        /// <summary>
        /// A value of -1 means idle; a running counter goes from 0 up to its feed length and then
        /// stays clamped there.
        /// </summary>
        private int feedInFrame_ = -1;
		private int feedOutFrame_ = -1;
		private int feedInFullFrame_ = -1;
		private int feedOutFullFrame_ = -1;
				
		/// <summary>
		/// Created once and overwritten by every DrawWindow call, so callers must read the values
		/// they need before the next call.
		/// </summary>
		private int[] drawWindow_tmp;
		
		internal MyFormBase(int id) : base(id)
		{
		}
		
        public const int MENU_MAX_FRAME = 0xF0;
        
        public override bool Init()
        {
            // Every later member depends on these cached references, so subclasses must call this
            // base Init first.
            app_ = IApplication.GetCurrentApp();
            apdat_ = AppData.GetInstance();
            canvas_ = Canvas.GetInstance();
            formMan_ = FormManager.GetInstance();
            view_ = SurfaceManager.view_;
            pad_ = SurfaceManager.gpad_;
            result_ = -1;
            canvas_.DecideKeyState();
            return true;
        }
        
        public override bool Update()
        {
			// The modulo wraps the counter to 0 when it reaches int.MaxValue, so it stays in
			// 0..int.MaxValue-1 and never overflows to a negative value.
			update_ = (update_+1)%int.MaxValue;
            return true;
        }
        
        public override void Draw(Graphics g)
        {
			draw_ = (draw_+1)%int.MaxValue;
        }
        
        public override bool Resume()
        {
            return true;
        }

        public override bool Finish()
        {
            return true;
        }
        
        /// <summary>
        /// Formats the absolute value, optionally groups its digits in threes, then puts the sign
        /// back. Example: -1234567 with cs true becomes "1234567", then "1,234,567", then
        /// "-1,234,567".
        /// </summary>
        public static string Unit(long value, bool cs)
        {
            bool a = value < 0L;
            string str = JString.ValueOf(JMath.Abs(value));
            if(cs)
            {
                string s1 = str;
                str = "";
				int i = 0;
                // Builds the result from the rightmost digit leftwards; i counts digits already
                // placed, so a comma goes in before the 4th, 7th and later digits.
                for(int j = StringEx.Length(s1) - 1; j >= 0; j--)
                {
                    if(i > 0 && (i % 3) == 0)
                        str = ',' + str;
                    str = StringEx.CharAt(s1, j) + str;
                    i++;
                }

            }
            if(a)
                str = "-" + str;
            return str;
        }

        internal static string Comma(long value)
        {
            return Unit(value, true);
        }

        /// <summary>
        /// These overloads turn the value into a string and pass the length and optional padding to
        /// StringUtil.FormatString.
        /// </summary>
        internal string Format(string str, int len)
        {
            return StringUtil.FormatString(str, len);
        }

        internal string Format(string str, int len, char padding)
        {
            return StringUtil.FormatString(str, len, padding);
        }

        internal string Format(int v, int len)
        {
            return StringUtil.FormatString(JString.ValueOf(v), len);
        }

        internal string Format(int v, int len, char padding)
        {
            return StringUtil.FormatString(JString.ValueOf(v), len, padding);
        }

        internal string Format(long v, int len)
        {
            return StringUtil.FormatString(JString.ValueOf(v), len);
        }

        internal string Format(long v, int len, char padding)
        {
            return StringUtil.FormatString(JString.ValueOf(v), len, padding);
        }

        public static string Replace(string text, string arg)
        {
            return StringUtil.Replace(text, arg);
        }

        public string Replace(string text, string oldStr, string newStr)
        {
            return StringUtil.Replace(text, oldStr, newStr);
        }
		
		/// <summary>
		/// True only when this form is on top of the form manager's stack and the app has focus.
		/// </summary>
		internal bool Active()
		{
			var fm = FormManager.GetInstance();
			return this == fm.GetTopForm() && app_.Focus();
		}
		
		/// <summary>
		/// Unlike the overloads below, this dialog is not kept in dialog_.
		/// </summary>
		internal bool Push(string text)
		{
			return base.Push(SubForm.MakeDialog(text));
		}
		
		internal bool Push(string text, string cmds)
		{
			dialog_ = SubForm.MakeDialog(text, cmds);
			return base.Push(dialog_);
		}
		
		internal bool Push(string text, string cmds, int defaultSelect)
		{
			dialog_ = SubForm.MakeDialog(text, cmds, defaultSelect);
			return base.Push(dialog_);
		}
		
		/// <summary>
		/// Stores the result first so it can still be read after the pop.
		/// </summary>
		internal bool Pop(int result)
		{
			result_ = result;
			return base.Pop();
		}
		
		/// <summary>
		/// True when any bit of bit is set in flag, e.g. Check(5, 4) is true and Check(5, 2) is
		/// false.
		/// </summary>
		internal bool Check(int flag, int bit)
		{
			return !((flag & bit) == 0);
		}
				
		internal static bool Jp()
		{
			return Language.Japanese();
		}

		internal static bool En()
		{
			return Language.English();
		}
		
		/// <summary>
		/// Returns the stored setting for a type code. Only the high 16 bits select the setting, so
		/// Tv(0x00060000, 1) = 0x00060001 still reads save_.ints[10]. An unknown type throws when
		/// Config.PRINT is set and otherwise returns 0.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			// The mask drops the low 16 bits that Tv packs; masking with a long literal and
			// casting back keeps the high bits unchanged.
			type = (int)(type & 0xffff0000L);
			switch(type) {
				case 0x00010000:
					return 0;
				case 0x00060000:
					return apdat_.save_.ints[10];
				case 0x00070000:
					return apdat_.save_.ints[11];
				case 0x00080000:
					return apdat_.sysSave_.ints[3];
				case 0x00090000:
					return apdat_.sysSave_.ints[4];
				case 0x000a0000:
					return apdat_.sysSave_.ints[13];
				case 0x000b0000:
					return apdat_.sysSave_.ints[12];
			}
            if (bririlin.common.cfg.Config.PRINT) {
				throw new System.ArgumentException("getTouchValue() : not found value type (" + type + ")");
            }
			return 0;
		}

		/// <summary>
		/// Writes a setting chosen by the high 16 bits of type and applies its side effects; the
		/// unknown-type rule matches GetTouchValue.
		/// </summary>
		public override void SetTouchValue(int type, int value)
		{
            SoundPlayer snd = SoundPlayer.GetInstance();
			type = (int)(type & 0xffff0000L);
			switch(type) {
				case 0x00010000:
					// Here value is a bit position: a value of 2 clicks key mask 4.
					canvas_.KeyClick(1<<value);
					break;
				case 0x00060000:
					// After storing the value, the resolution is changed and each existing game,
					// lobby and battle form rebuilds its offscreen; value 0 selects the
					// ARGB444_16BIT format and any other value ARGB4444, then all forms are
					// redrawn. The same slot set to 0 also makes the feed animations start already
					// finished.
					apdat_.save_.ints[10] = (SecureInt)value;
					apdat_.ChangeResolution();
					if(apdat_.frmGame_ != null) apdat_.frmGame_.ResetOffscreen();
					if(apdat_.frmLobby_ != null) apdat_.frmLobby_.ResetOffscreen();
					if(apdat_.frmBattle_ != null) apdat_.frmBattle_.ResetOffscreen();
					if(value == 0) {
						if(apdat_.frmGame_ != null) apdat_.frmGame_.SetRenderTextureFormat(Image.Format.ARGB444_16BIT);
						if(apdat_.frmLobby_ != null) apdat_.frmLobby_.SetRenderTextureFormat(Image.Format.ARGB444_16BIT);
						if(apdat_.frmBattle_ != null) apdat_.frmBattle_.SetRenderTextureFormat(Image.Format.ARGB444_16BIT);
					} else {
						if(apdat_.frmGame_ != null) apdat_.frmGame_.SetRenderTextureFormat(Image.Format.ARGB4444);
						if(apdat_.frmLobby_ != null) apdat_.frmLobby_.SetRenderTextureFormat(Image.Format.ARGB4444);
						if(apdat_.frmBattle_ != null) apdat_.frmBattle_.SetRenderTextureFormat(Image.Format.ARGB4444);
					}
					formMan_.DrawAllForms();
					break;
				case 0x00070000:
					apdat_.save_.ints[11] = (SecureInt)value;
                    break;
                case 0x00080000:
                    // An unchanged value returns early, so nothing is reapplied. Volume is value
                    // times 51, e.g. 3 gives 153, and 0 also mutes channel 0.
                    if (apdat_.sysSave_.ints[3] == value) break;
                    apdat_.sysSave_.ints[3] = value;
                    snd.SetVolume(0, apdat_.sysSave_.ints[3] * 51);
                    snd.SetMute(0, (apdat_.sysSave_.ints[3] == 0));
                    snd.ReflectVolumeAndMute();
                    break;
                case 0x00090000:
                    // Same as the case above but for channel 1, and after each real change it also
                    // plays resSound_.sound[8].
                    if (apdat_.sysSave_.ints[4] == value) break;
                    apdat_.sysSave_.ints[4] = value;
					snd.SetVolume(1, apdat_.sysSave_.ints[4] * 51);
					snd.SetMute(1, (apdat_.sysSave_.ints[4] == 0));
                    snd.ReflectVolumeAndMute();
                    snd.Play(apdat_.resSound_.sound[8]);
                    break;
                case 0x000a0000:
                    // YEN reads this slot and checks it for 1, so all forms are redrawn to show
                    // amounts in the new form.
                    apdat_.sysSave_.ints[13] = value;
                    formMan_.DrawAllForms();
                    break;
                case 0x000b0000:
                    if (bririlin.common.cfg.Config.ADMOB_ENABLE)
                    {
                        if (bririlin.common.cfg.Config.DEBUG) break;
                    }
                    break;
                default:
                    if (bririlin.common.cfg.Config.PRINT)
                    {
                        throw new System.ArgumentException("setTouchValue() : not found value type (" + type + ")");
                    }
                    break;
            }
        }

        public virtual bool OnTouchEvent(TouchEvent e)
        {
            return true;
        }

        /// <summary>
        /// &amp; binds tighter than |, so this is type | ((short)value &amp; 0xffff):
        /// Tv(0x00010000, 3) = 0x00010003, and a value of -1 fills the low 16 bits with 0xffff.
        /// </summary>
        public int Tv(int type, int value)
        {
            return type | (short)value & 0xffff;
        }

		/// <summary>
		/// Spans the full game width and the height below the graphics origin; the insets of -1 add
		/// no inner spacing and barArwSpace -1 places the arrows inside the window.
		/// </summary>
		internal int[] DrawWindowFull(Graphics g, string title = null, int flag = 0, int fullWindowNo = 0)
		{
			return DrawWindow(g, view_.GetGameWidth(), view_.GetGameHeight() - g.GetOriginY(), title, -1, -1, -1, -1, flag | WNDFLAG_FULL, 0, -1, fullWindowNo);
		}
		
		/// <summary>
		/// Fixed 240x214 window drawn with frame 10 instead of 0.
		/// </summary>
		public int[] DrawWindow6(Graphics g, string title)
		{
			return DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0, 0, 0, WNDFLAG_WINDOW6, 0, -1, 0);
		}
		
		/// <summary>
		/// The shorter overloads pass barArwSpace -1, page 0 and pageMax -1; a pageMax below 1 adds
		/// no page suffix.
		/// </summary>
		internal int[] DrawWindow(Graphics g, int width, int height, string title, int sideSpace = 0, int topSpace = 0, int bottomSpace = 0, int flag = 0)
		{
			return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, -1, flag, 0, -1, 0);
		}

		internal int[] DrawWindow(Graphics g, int width, int height, string title, int sideSpace, int topSpace, int bottomSpace, int flag, int page, int pageMax)
		{
			return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, -1, flag, page, pageMax, 0);
		}

		internal int[] DrawWindow(Graphics g, int width, int height, string title, int sideSpace, int topSpace, int bottomSpace, int barArwSpace, int flag)
		{
			return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, barArwSpace, flag, 0, -1, 0);
		}

		public int[] DrawWindow(Graphics g, int width, int height, int offY, string title)
		{
			return DrawWindow(g, width, height, title, 0, 0, 0, 0, 0, 0, -1, 0);
		}

		/// <summary>
		/// Lays out, draws and returns the window rectangles. Example with game size 240x400,
		/// origin Y 0, width 240, height 214 and sideSpace 8: top 70, left 0, right 240, bottom
		/// 284, box top 93, box bottom 279, box left 8, box right 232, box width 224.
		/// </summary>
		internal int[] DrawWindow(Graphics g, int width, int height, string title, int sideSpace, int topSpace, int bottomSpace, int barArwSpace, int flag, int page, int pageMax, int fullWindowNo = 0)
		{
			if (drawWindow_tmp == null) drawWindow_tmp = new int[WNDRET_BOX_END];

			// Page 0 of 3 turns "Title" into "Title 1/3"; a null title becomes " 1/3". A pageMax
			// of 1 adds "1/1" but no arrows.
			if (pageMax >= 1)
			{
				string tmp = title;
				title = tmp + " " + (page + 1) + "/" + pageMax;
			}

			if (pageMax > 1) flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;

            int windowAlpha = 255;

			// Centres the window vertically in the game height, less the origin Y and a further 46
			// pixels.
			drawWindow_tmp[WNDRET_TOP] = (view_.GetGameHeight() - g.GetOriginY() - 46 - height) / 2;
            // Full windows never slide or fade.
            if(!BitUtil.Check(flag, WNDFLAG_FULL))
            {
                if (IsFeedIn())
                {
                    // Feed-in eases the top from 16 pixels below to its final place over
                    // FEED_INOUT_FRAME frames.
                    drawWindow_tmp[WNDRET_TOP] = Graph.Easing(drawWindow_tmp[WNDRET_TOP] + 16, drawWindow_tmp[WNDRET_TOP], FEED_INOUT_FRAME, feedInFrame_, 50);
                    windowAlpha = GetFeedInOutAlpha();
                }
                if (IsFeedOut())
                {
					// Feed-out lifts the window 4 pixels for its first 3 frames, then eases it 16
					// pixels down over the remaining 5 frames.
					const int gap = 3;
					if (feedOutFrame_ < gap)
					{
						drawWindow_tmp[MyFormBase.WNDRET_TOP] = drawWindow_tmp[MyFormBase.WNDRET_TOP] - 4;
					}else
					{
						drawWindow_tmp[MyFormBase.WNDRET_TOP] = Graph.Easing(drawWindow_tmp[MyFormBase.WNDRET_TOP], drawWindow_tmp[WNDRET_TOP] + 16, FEED_INOUT_FRAME - gap, feedOutFrame_ - gap, 50);
					}
                    windowAlpha = GetFeedInOutAlpha();
                }
            }
            drawWindow_tmp[WNDRET_LEFT] = (view_.GetGameWidth() - width) / 2;
            drawWindow_tmp[WNDRET_RIGHT] = drawWindow_tmp[WNDRET_LEFT] + width;
            drawWindow_tmp[WNDRET_BOTTOM] = drawWindow_tmp[WNDRET_TOP] + height;
            drawWindow_tmp[WNDRET_WIDTH] = drawWindow_tmp[WNDRET_RIGHT] - drawWindow_tmp[WNDRET_LEFT];
            drawWindow_tmp[WNDRET_HEIGHT] = drawWindow_tmp[WNDRET_BOTTOM] - drawWindow_tmp[WNDRET_TOP];
            drawWindow_tmp[WNDRET_BOX_LEFT] = drawWindow_tmp[WNDRET_LEFT];
            drawWindow_tmp[WNDRET_BOX_RIGHT] = drawWindow_tmp[WNDRET_RIGHT];
            drawWindow_tmp[WNDRET_BOX_TOP] = drawWindow_tmp[WNDRET_TOP] + TITLE_HEIGHT;
            drawWindow_tmp[WNDRET_BOX_BOTTOM] = drawWindow_tmp[WNDRET_BOTTOM] - 5;
            if (sideSpace > 0)
            {
                drawWindow_tmp[WNDRET_BOX_LEFT] += sideSpace;
                drawWindow_tmp[WNDRET_BOX_RIGHT] -= sideSpace;
            }
            if (topSpace > 0) drawWindow_tmp[WNDRET_BOX_TOP] += topSpace;
            if (bottomSpace > 0) drawWindow_tmp[WNDRET_BOX_BOTTOM] -= bottomSpace;
            drawWindow_tmp[WNDRET_BOX_WIDTH] = drawWindow_tmp[WNDRET_BOX_RIGHT] - drawWindow_tmp[WNDRET_BOX_LEFT];
            drawWindow_tmp[WNDRET_BOX_HEIGHT] = drawWindow_tmp[WNDRET_BOX_BOTTOM] - drawWindow_tmp[WNDRET_BOX_TOP];
			
			// Blending is switched on only for a partly faded window and is switched back to mode
			// 0 before returning, since no early return lies between.
			if(windowAlpha != 255) g.SetRenderMode(1, windowAlpha, 255-windowAlpha);
            // fullWindowNo picks a group of three frames: 1+3n for the top bar and 3+3n for the
            // bottom bar when there is a title, and 2+3n when there is none.
            int fullWindowNo3 = fullWindowNo * 3;
			if(BitUtil.Check(flag, WNDFLAG_FULL))
			{
				if (title != null)
				{
					apdat_.DrawSebScale(g, drawWindow_tmp[WNDRET_LEFT], 0f, apdat_.resInterface_.seb[46], 1 + fullWindowNo3, view_.GetGameWidth(), -1);
					apdat_.DrawSebScale(g, drawWindow_tmp[WNDRET_LEFT], (float)(view_.GetGameHeight() - g.GetOriginY() - 46), apdat_.resInterface_.seb[46], 3 + fullWindowNo3, view_.GetGameWidth(), -1);
				}else
				{
					apdat_.DrawSebScale(g, drawWindow_tmp[WNDRET_LEFT], 0f, apdat_.resInterface_.seb[46], 2 + fullWindowNo3, view_.GetGameWidth(), -1);
				}
			}else if(BitUtil.Check(flag, WNDFLAG_WINDOW6))
			{
				apdat_.resInterface_.seb[46].DrawFrame(g, drawWindow_tmp[WNDRET_LEFT], drawWindow_tmp[WNDRET_TOP], apdat_.resInterface_.img, 10, -1);
			}else
			{
				apdat_.resInterface_.seb[46].DrawFrame(g, drawWindow_tmp[WNDRET_LEFT], drawWindow_tmp[WNDRET_TOP], apdat_.resInterface_.img, 0, -1);
			}
			if(BitUtil.Check(flag, WNDFLAG_BOX))
			{
				apdat_.DrawBox2(g, drawWindow_tmp[WNDRET_BOX_LEFT], drawWindow_tmp[WNDRET_BOX_TOP], drawWindow_tmp[WNDRET_BOX_RIGHT], drawWindow_tmp[WNDRET_BOX_BOTTOM], 0);
			}
			// The title is centred horizontally on the window; full windows put it at y 16, and
			// others half a title height below the top.
			if(title != null && StringEx.Length(title) > 0)
			{
				g.SetColor(AppData.COLOR_WHITE);
				if(BitUtil.Check(flag, WNDFLAG_FULL))
				{
					g.DrawStringBold(title, drawWindow_tmp[WNDRET_LEFT] + width/2, 16, AppData.COLOR_BLACK, 34);
				}else {
					g.DrawStringBold(title, drawWindow_tmp[WNDRET_LEFT] + width/2, drawWindow_tmp[WNDRET_TOP] + 1 + TITLE_HEIGHT/2, AppData.COLOR_BLACK, 34);
				}
			}
			
			// Arrows are drawn and made touchable only on the top form. Their offset, arwFrame_ %
			// 20 / 5, cycles 0..3 outwards. Example: game width 240, width 200, barArwSpace 4 and
			// arwFrame_ % 20 = 12 give px1 = 120-100-4-6-2 = 8 and px2 = 120+100+4+3+2 = 229.
			if (apdat_.IsTopForm(this))
			{
				arwFrame_ = (arwFrame_ + 1) % int.MaxValue;
				int px1 = view_.GetGameWidth()/2 - width/2 - barArwSpace - 6 - arwFrame_%20/5, px2 =  view_.GetGameWidth()/2 + width/2 + barArwSpace + 3 + arwFrame_%20/5;
				// With barArwSpace -1 the arrows sit 15 pixels inside the window edges and bob
				// with draw_ instead.
				if(barArwSpace == -1){
					px1 = view_.GetGameWidth()/2 - width/2 + 15 - draw_ % 20/5;
					px2 =  view_.GetGameWidth()/2 + width/2 - 15 + draw_ % 20/5 - 5;
				}
				if(BitUtil.Check(flag, WNDFLAG_LEFT_ARW)) GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE, px1, drawWindow_tmp[WNDRET_TOP] + 16 - 5, apdat_.resCom_.seb[9], 3, 16);
				if(BitUtil.Check(flag, WNDFLAG_RIGHT_ARW)) GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE, px2, drawWindow_tmp[WNDRET_TOP] + 16 - 5, apdat_.resCom_.seb[9], 1, 18);
			}
			
			if(windowAlpha != 255) g.SetRenderMode(0, 255, 0);
			
			return drawWindow_tmp;
		}
		
		/// <summary>
		/// Header text sits 16 pixels above the inner box and footer text 4 pixels below it.
		/// </summary>
		public static int GetBoxHeaderY(int boxTop)
		{
			return boxTop - 16;
		}

		public static int GetBoxFooterY(int boxBottom)
		{
			return boxBottom + 4;
		}

		public static string LT(string text)
		{
			return Language.TranslateText(text, true);
		}
		
		/// <summary>
		/// The translated text and arg are passed to StringUtil.Replace; the long overload turns
		/// the number into a string first.
		/// </summary>
		public static string LT(string text, string arg)
		{
			return Replace(Language.TranslateText(text, true), arg);
		}

		public static string LT(string text, long arg)
		{
			return Replace(Language.TranslateText(text, true), JString.ValueOf(arg));
		}
			
		public static TextFormat LF(string format)
		{
			return TextFormat.Create(format);
		}

		/// <summary>
		/// Returns null when Japanese is active. If the given format already fits the text within
		/// width, it is returned. Otherwise the size steps down from one below the format's font
		/// size (or from the current font height) to 2, and the first format that fits is returned.
		/// When none fits, the size-2 format is returned, and null when the loop never runs. The
		/// border is the text between the format's first and second commas, e.g. "14,2" gives "2",
		/// and size 10 builds "10,2,+1".
		/// </summary>
		public TextFormat LF(string format, Graphics g, string text, int width)
		{
			if (Language.Japanese()) return null;

			Font font = g.GetFont(null);
			int defaultFontSize = font.GetHeight(), minFontSize = 1;
			string border = string.Empty;
			if (format != null)
			{
				TextFormat tf = LF(format);
				if (font.StringWidth(tf, text) <= width) return tf;
				if (tf.GetFont () != -1) defaultFontSize = tf.GetFont () - 1;
				int bi = format.IndexOf (',');
				if (bi != -1) 
				{
					bi++;
					int be = format.IndexOf(',', bi);
					if (be == -1) be = StringEx.Length(format);
					if (bi < be) border = StringEx.SubstringJ(format, bi, be);
				}
			}
			TextFormat ret = null;
			for (int i = defaultFontSize; i > minFontSize; i--)
			{
				ret = LF(i + "," + border + ",+" + (FEED_INOUT_FULL_FRAME - i + 1)/2);
				if (font.StringWidth(ret, text) <= width) break;
			}
			return ret;
		}

		public static string YEN(string text, long value)
		{
			return YEN(text, value, true);
		}
		
		public static string YEN(long value, string text)
		{
			return YEN(text, value, true);
		}
		
		public static string YEN(long value)
		{
			return YEN(LT("円"), value, true);
		}
		
		public static string YEN(long value, bool comma)
		{
			return YEN(LT("円"), value, comma);
		}
		
		public static string YEN(long value, string text, bool comma)
		{
			return YEN(text, value, comma);
		}

		/// <summary>
		/// With the translated 万円 or 万 unit: when sysSave_.ints[13] is 1 the amount is shown in
		/// tenths with "$" and "k", e.g. 123 gives "$12.3k"; when not Japanese it is multiplied by
		/// 10 with "¥" and "k", e.g. 123 gives "¥1,230k"; in Japanese it falls through to value
		/// plus unit. The translated 円 unit fills the "&lt;0&gt;Ｇ" template, and a backslash
		/// appends "G".
		/// </summary>
		public static string YEN(string text, long value, bool comma)
		{
			bool isWeek = main.AppData.GetInstance().sysSave_.ints[13] == 1;
			if (text.Equals(LT("万円")) || text.Equals(LT("万")))
			{
				if (isWeek) return "$" + ((comma) ? Comma(value/10) : "" + value/10) + "." + value%10 +"k";
				if (!Jp()) return "¥" + ((comma) ? Comma(value*10) : "" + value*10) + "k";
			}	
			else if (text.Equals(LT("円"))) return LT("<0>Ｇ", ((comma) ? Comma(value) : "" + value));
			else if (text.Equals("\\")) return ((comma) ? Comma(value) : "" + value) + "G";
			if (isWeek) return ((comma) ? Comma(value) : "" + value) + text;
			return ((comma) ? Comma(value) : "" + value) + text;
		}

		public static string UNI(string text, long value)
		{
			return UNI(text, value, true);
		}

		/// <summary>
		/// In Japanese the unit follows the number; elsewhere a unit containing the translated 万
		/// becomes value times 10 plus "k", and any other unit is dropped.
		/// </summary>
		public static string UNI(string text, long value, bool comma)
		{
			if (Jp()) return JString.ValueOf((comma) ? Comma(value) : "" + value) + text;
			if (text.Contains(LT("万"))) return ((comma) ? Comma(value*10) : "" + value*10) + "k";
			return JString.ValueOf((comma) ? Comma(value) : "" + value);
		}
		
		/// <summary>
		/// Walks from the top index down, so removing an entry does not shift the indices still to
		/// visit; only forms with id 4 are popped.
		/// </summary>
		public void PopAllSubForms()
		{
			for (int i = formMan_.GetFormsNum() -1; i >= 0; i--)
			{
				FormBase t = formMan_.GetForm(i);
				if (t.GetId()  == 4) t.Pop();
			}
		}

		public FormBase MakeErrorDialog()
		{
			return MakeErrorDialog(null, null);
		}

		/// <summary>
		/// A null or empty message is replaced by a default; args are filled in and "|" marks are
		/// removed. A message containing the translated version text gives a different fixed dialog
		/// instead.
		/// </summary>
		public static FormBase MakeErrorDialog(string msg, string args)
		{
			if (msg == null || StringEx.Length(msg) == 0)
			{
				msg = BririlinText.LT("通信できませんでした。|設定を確認し時間を|おいて挑戦して下さい。");
			}
			if (args != null) msg = StringUtil.Replace(msg, args);
			msg = StringUtil.Replace(msg, "|", "");
			string versionStr = LT("アプリケーションのバージョンアップが必要です");
			if (msg.IndexOf(versionStr) != -1)
			{
				var f = SubForm.MakeDialog(LT("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを行います"));
				return (FormBase)f;
			}
			
			return SubForm.MakeDialog(msg);
		}
    
        /// <summary>
        /// When save_ is null or save_.ints[10] is 0 the counter starts at its end, so IsFeedIn is
        /// false at once and nothing animates; otherwise it starts at 0.
        /// </summary>
        public void StartFeedIn()
        {
            if (apdat_.save_ == null || apdat_.save_.ints[10] == 0) feedInFrame_ = FEED_INOUT_FRAME;
            else feedInFrame_ = 0;
        }

        /// <summary>
        /// Returns true while the feed is running. Example: from 0, the 7th call leaves 7 and
        /// returns true, and the 8th clamps to 8 and returns false; an idle counter of -1 stays
        /// idle.
        /// </summary>
        public bool UpdateFeedIn()
        {
            if (feedInFrame_ < 0) return false;
            feedInFrame_ = (feedInFrame_ + 1) % int.MaxValue;
            if (feedInFrame_ < FEED_INOUT_FRAME) return true;
            feedInFrame_ = FEED_INOUT_FRAME;
            return false;
        }

        public bool IsFeedIn()
        {
            if (feedInFrame_ < 0) return false;
            if (feedInFrame_ < FEED_INOUT_FRAME) return true;
            return false;
        }
        
        public void StartFeedOut()
        {
            if (apdat_.save_ == null || apdat_.save_.ints[10] == 0) feedOutFrame_ = FEED_INOUT_FRAME;
            else feedOutFrame_ = 0;
        }
        
        public bool UpdateFeedOut()
        {
            if (feedOutFrame_ < 0) return false;
            feedOutFrame_ = (feedOutFrame_ + 1) % int.MaxValue;
            if (feedOutFrame_ < FEED_INOUT_FRAME) return true;
            feedOutFrame_ = FEED_INOUT_FRAME;
            return false;
        }

        public bool IsFeedOut()
        {
            if (feedOutFrame_ < 0) return false;
            if (feedOutFrame_ < FEED_INOUT_FRAME) return true;
            return false;
        }
		
		/// <summary>
		/// True once either the normal or the full feed-out has reached its end, so it is true at
		/// once after StartFeedOut when the feed starts finished.
		/// </summary>
		public bool IsFeedOutFinish()
		{
			if (feedOutFrame_ >= FEED_INOUT_FRAME) return true;
			if (feedOutFullFrame_ >= FEED_INOUT_FULL_FRAME) return true;
			return false;
		}

        /// <summary>
        /// Stays fully opaque when save_.ints[10] is 0. A running or finished feed-out takes
        /// priority over feed-in, easing 255 to 0, while feed-in eases 0 to 255.
        /// </summary>
        public int GetFeedInOutAlpha()
        {
            if (apdat_.save_ != null && apdat_.save_.ints[10] == 0) return 0xFF;
            if (feedOutFrame_ >= 0) return Graph.Easing(255, 0, FEED_INOUT_FRAME, feedOutFrame_, 50);
            if (feedInFrame_ >= 0) return Graph.Easing(0, 255, FEED_INOUT_FRAME, feedInFrame_, 50);
            return 255;
        }

        public bool IsFeedInOut()
        {
            return IsFeedIn() || IsFeedOut() || IsFeedInFull() || IsFeedOutFull();
        }

        public int GetFeedOutFrame()
        {
            return feedOutFrame_;
        }
        
        public int GetFeedInFrame()
        {
            return feedInFrame_;
        }
        
        /// <summary>
        /// Checks the counters in the order feed-out, feed-in, full feed-out, full feed-in, and
        /// returns the first that is not idle, or 0.
        /// </summary>
        public int GetFeedInOutAlphaFrame()
        {
			if (feedOutFrame_ >= 0) return feedOutFrame_;
			if (feedInFrame_ >= 0) return feedInFrame_;
			if (feedOutFullFrame_ >= 0) return feedOutFullFrame_;
			if (feedInFullFrame_ >= 0) return feedInFullFrame_;
			return 0;
        }
        
        /// <summary>
        /// Sets every counter to idle, so all IsFeed checks and IsFeedOutFinish return false.
        /// </summary>
        public void ResetFeedInOut()
        {
            feedInFrame_ = -1;
            feedOutFrame_ = -1;
			feedInFullFrame_ = -1;
			feedOutFullFrame_ = -1;
        }

		/// <summary>
		/// Works like the normal feed methods but over FEED_INOUT_FULL_FRAME (12) frames; these
		/// counters are read by IsFeedInOut, IsFeedOutFinish and GetFeedInOutAlphaFrame.
		/// </summary>
		public void StartFeedInFull()
		{
			if (apdat_.save_ == null || apdat_.save_.ints[10] == 0) feedInFullFrame_ = FEED_INOUT_FULL_FRAME;
			else feedInFullFrame_ = 0;
		}
        
        public void StartFeedOutFull()
        {
			if (apdat_.save_ == null || apdat_.save_.ints[10] == 0) feedOutFullFrame_ = FEED_INOUT_FULL_FRAME;
			else feedOutFullFrame_ = 0;
        }
		
		public bool UpdateFeedInFull()
		{
			if (feedInFullFrame_ < 0) return false;
			feedInFullFrame_ = (feedInFullFrame_ + 1) % int.MaxValue;
			if (feedInFullFrame_ < FEED_INOUT_FULL_FRAME) return true;
			feedInFullFrame_ = FEED_INOUT_FULL_FRAME;
			return false;
		}

        public bool UpdateFeedOutFull()
        {
            if (feedOutFullFrame_ < 0) return false;
			feedOutFullFrame_ = (feedOutFullFrame_ + 1) % int.MaxValue;
			if (feedOutFullFrame_ < FEED_INOUT_FULL_FRAME) return true;
			feedOutFullFrame_ = FEED_INOUT_FULL_FRAME;
			return false;
        }

        public bool IsFeedOutFull()
        {
            if (feedOutFullFrame_ < 0) return false;
			if (feedOutFullFrame_ < FEED_INOUT_FULL_FRAME) return true;
			return false;
        }

        public bool IsFeedInFull()
        {
			if (feedInFullFrame_ < 0) return false;
			if (feedInFullFrame_ < FEED_INOUT_FULL_FRAME) return true;
			return false;
        }

        public int GetFeedOutFullFrame()
        {
            return feedOutFullFrame_;
        }

		public int GetFeedInFullFrame()
        {
			return feedInFullFrame_;
        }
        
        /// <summary>
        /// Unlike ResetFeedInOut, this sets every counter to 0, which restarts all four feeds: each
        /// IsFeed check becomes true and the alpha follows the feed-out.
        /// </summary>
        public void ClearFeedInOut()
        {
            feedOutFrame_ = 0;
            feedInFrame_ = 0;
			feedOutFullFrame_ = 0;
			feedInFullFrame_ = 0;
        }
		
		// メニューの項目を末尾に足す
		internal void AddMenu(int id, int enable)
		{
			// Each call copies the rows into a new array one longer, keeping their order; the row
			// arrays themselves are shared, not copied.
			int num = menus_ == null ? 0 : menus_.Length;
			int[][] menus = new int[num + 1][];
			for (int i = 0; i < num; i++)
			{
				menus[i] = menus_[i];
			}
			menus[num] = new int[] { id, enable };
			menus_ = menus;
		}

		// 閉じられるまで (スタックに載っている間) true
		public bool CheckUsable()
		{
			return IsAlive();
		}

		/// <summary>
		/// Sets how many times a second the forms are run. The form manager runs update and draw
		/// together, so drawFps follows updateFps; keepTime keeps the frame timing as it was.
		/// </summary>
		internal void SetFrameRate(int updateFps, int drawFps, bool keepTime)
		{
			FormManager.GetInstance().SetTargetFps(updateFps);
		}

		/// <summary>
		/// Draws only when the plugin returns safe-area values: a black 240x40 strip just below the
		/// game height, then an image scaled to 240 wide and nfa[3] high.
		/// </summary>
		public void DrawHomeIndicatorBG(Graphics g)
		{
			int[] nfa = BririlinPlugin.GetSafeArea(false);
			if (nfa != null)
			{
				g.SetColor(0,0,0);
				g.FillRect(0F, view_.GetGameHeight(), 240F, 40F);
				g.DrawScaledImage(R.Library.Kairolib.img[8], 0F, view_.GetGameHeight(), 240F, (float)nfa[3], 0, 0, (int)MENU_MAX_FRAME, (int)240 / 7);
			}
		}
    }
}
