/*
 * Draws the on-screen pad buttons and turns touches on them into key presses and pad actions. A
 * caller draws each button through AddTouch, which paints it using the COMPONENTS row for its ID
 * and the TEXTURES table, and registers a touch rectangle whose int id is the ID value.
 * OnTouchEvent later receives events for those rectangles and casts the id back. It then either
 * forwards key down, up or click to the Canvas or changes pad state such as mode, pause, option
 * page or the hide flag. Load must fill images_ before any scaled drawing or press effect. The
 * single instance holds per-pad state, while the texture and component tables are static and
 * shared.
 */
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.native;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using System;
using System.Collections.Generic;

namespace surface {

	/// <summary>
	/// Singleton surface; GetInstance is the only way to obtain it, and IsGameSurface reports
	/// false.
	/// </summary>
	public class GamePad : SurfaceBase {
		/// <summary>
		/// Button identifiers. Each member's int value is the touch component id passed to
		/// AddTouchComponent and cast back in OnTouchEvent. Every member needs a COMPONENTS row
		/// because both methods index that dictionary directly.
		/// </summary>
		public enum ID{
			SOFT1,
			SOFT2,
			SOFT3,
			SOFT4,
			SOFTM,
			WEB,
			
			UP,
			DOWN,
			LEFT,
			RIGHT,
			SELECT,
			
			DEBUG,
			SKIP,
			DIALOG,
			HITTEST,
			SLOW,
			OPTION,
			LAYOUT,
            PAUSE,
			CAPTCHA,
			HIDE,
            PAD_ON,
            PAD_OFF
		}

		internal static GamePad instance_;
        internal IApplication app_;
        internal Canvas canvas_;
        /// <summary>
        /// Receives the press effect queued at the end of OnTouchEvent.
        /// </summary>
        internal TouchEffectManager effMan_;
        /// <summary>
        /// Loaded images indexed by Texture.image_; an entry stays null when Load finds no data for
        /// its file name.
        /// </summary>
        internal static Image[] images_;
		/// <summary>
		/// FILENAMES and IMAGE_WIDTH run parallel to images_: the name to load, and the reference
		/// width that is divided into the loaded image's width to get a scale factor.
		/// </summary>
		internal readonly static string[] FILENAMES = new string[0];
		internal readonly static int[] IMAGE_WIDTH	= new int[0];
		internal Font font_;
        /// <summary>
        /// Toggled by the HITTEST button and read through IsVisibleTouchRange.
        /// </summary>
        internal bool visibleTouchRange_;   //タッチ判定範囲確認
        /// <summary>
        /// Time the WEB button was first touched; 0 means no hold is being timed.
        /// </summary>
        internal long webTouchBegin_ = 0L;
        /// <summary>
        /// Flipped by a long press on PAD_ON or PAD_OFF in debug builds.
        /// </summary>
        internal bool hideDebugButton_ = false;
        /// <summary>
        /// Time a pad button was first touched; 0 means no hold is being timed.
        /// </summary>
        internal long padTouchBegin_ = 0L;
        /// <summary>
        /// Shown on the OPTION button as page+1 over optionPageMax_, and wrapped modulo
        /// optionPageMax_.
        /// </summary>
        internal int optionPage_ = 0;
        internal int optionPageMax_ = 2;
        /// <summary>
        /// 0 or 1, toggled by the LAYOUT button and applied through SetLayoutMode.
        /// </summary>
        internal int layoutMode_ = 0;

        /// <summary>
        /// Heights matching TEX_BG_SHOW (160) and TEX_BG_HIDE1 (65).
        /// </summary>
        public static int SIZE_FULL = 160;
        public static int SIZE_PLAIN = 65;
        public static int SIZE_PLAIN_MIN = 40;

        internal readonly static string[] WEB_NAMES = {
            "ｻｲﾄ", "site", "web"
        };
        /// <summary>
        /// PAD_ON stores MODE_FULL and PAD_OFF stores MODE_PLAIN; the constructor starts in
        /// MODE_OVERLAP. In MODE_FULL, disabled buttons other than soft and pad buttons draw
        /// nothing, and SKIP and SLOW get TouchOption 1.
        /// </summary>
        public const int MODE_FULL = 0;
        public const int MODE_PLAIN = 1;
        public const int MODE_OVERLAP = 2;
        internal int mode_;
        /// <summary>
        /// Starts hidden unless SHOW_DEBUG is set; the HIDE button flips it.
        /// </summary>
        internal bool hide_ = cfg.MyConfig.SHOW_DEBUG ? false : true;
        public const int DEBUG_BUTTON_HIDE = 0;
        public const int DEBUG_BUTTON_ALL = 1;
        public const int DEBUG_BUTTON_SKIP = 2;
        public const int DEBUG_BUTTON_END = 3;
        public static int debugButtonMode_ = DEBUG_BUTTON_ALL;
        public static int debugButtonPage_ = 0;

        /// <summary>
        /// Cached calendar and the bounds of the minute it was last set to, so DrawWatch resets it
        /// only once per minute.
        /// </summary>
        private static JCalendar drawWatch_calendar;
        private static long drawWatch_rangeMin;
        private static long drawWatch_rangeMax;

        /// <summary>
        /// Scratch result for GetDivisionArea, reused on every call.
        /// </summary>
        private float[] getEvenlyDivisionArea_tmp_ = new float[3];

		/// <summary>
		/// Private so that GetInstance is the only way to build the pad.
		/// </summary>
		private GamePad(){
			app_		 = IApplication.GetCurrentApp();
			canvas_		 = Canvas.GetInstance();
            effMan_ = TouchEffectManager.GetInstance();

            // The pad ratio is three quarters of the app's: the app ratio applied to a 240 wide
            // area, expressed against 320. For an app ratio of 100, w is 240 and the pad ratio is
            // 75.
            float scale = app_.GetScaleRatio(true);
            float w = 240f * scale / 100f;
            float width = 320f;
            this.SetScaleRatio((w * 100f / width));

			//メイン画面内での比率から所定の比率を計算することが目的

			font_	= new Font();
			font_.SetSize(TEX_SELECT_L, true);
			mode_ = MODE_OVERLAP;
            // Takes the first character of the release number as an integer. For release 3, the
            // left margin of LEFT and the right margin of RIGHT are zeroed; COMPONENTS is static,
            // so this edits the shared table for every later AddTouch.
            int rl = JInteger.ParseInt(StringEx.SubstringJ(BririlinPlugin.GetReleaseNumber(), 0, 1));
            if (rl == 3)
            {
				COMPONENTS	[GamePad.ID.LEFT	][C_L]=0;
				COMPONENTS	[GamePad.ID.RIGHT	][C_R]=0;
			}
		}

        /// <summary>
        /// Must run before the pad draws scaled images or press effects, since both read images_
        /// and IMAGE_WIDTH.
        /// </summary>
        static public void Load(JarInflater jar) {
			// Any exception ends the load silently, keeping the images read so far.
			try{
				images_ = new Image[FILENAMES.Length];
				for (int i=0;i<images_.Length;i++){
					// Files absent from the jar (GetSize of -1) leave a null slot.
					if (jar.GetSize(FILENAMES[i])!=-1){
                        images_[i] = Image.Load(jar.GetData(FILENAMES[i]), Image.Format.UNDEFINE, Image.Filter.UNDEFINE);
                    }
				}

                // When the first image is not one of the listed widths, the reference widths for
                // images 0 and 1 are replaced with fixed values.
                int w = images_[0].GetWidth();
                if (w != 384 && w != 512 && w != 576 && w != 768) {
                    IMAGE_WIDTH[0] = 484;
                    IMAGE_WIDTH[1] = 405;
                }
            } catch(Exception) {
			}
		}

		/// <summary>
		/// Creates the single pad on the first call and returns that same object afterwards.
		/// </summary>
		static public GamePad GetInstance(){
			if (instance_==null){
				instance_ = new GamePad();
			}
			return instance_;
		}

		public int GetMode(){
			return mode_;
		}

		public void SetMode(int mode) {
			mode_ = mode;
		}

		public override bool IsGameSurface() {
			return false;
		}

        /// <summary>
        /// Public overloads always register an enabled button. Value defaults to 0 and rides on the
        /// touch component, where OnTouchEvent passes it to the canvas as the key value.
        /// </summary>
        public void AddTouch(Graphics g, float x, float y, ID id) {
            AddTouch(g, x, y, id, 0, true);
        }

        public void AddTouch(Graphics g, float x, float y, ID id, int value) {
            AddTouch(g, x, y, id, value, true);
        }

        public bool IsHide() {
			return hide_;
		}

        /// <summary>
        /// Draws one button at (x, y) relative to the current graphics origin and registers its
        /// touch rectangle. With g null, only the touch rectangle is added, at the raw coordinates.
        /// </summary>
        private void AddTouch(Graphics g, float x, float y, ID id, int value, bool enable) {
			int[] data = COMPONENTS[id];

			Texture tex = TEXTURES[data[C_TEX]];
			int texId = data[C_TEX];

            //座標の補正
            int plus_w = 0;
            int plus_h = 0;
            // Folds the origin into x and y and zeroes it, so drawing and the touch rectangle both
            // use absolute coordinates. The finally block restores the origin even if drawing
            // throws.
            if (g != null)
            {
                plus_w = g.GetOriginX();
                plus_h = g.GetOriginY();

                x += plus_w;
                y += plus_h;

                g.SetOrigin(0f, 0f);
            }

			try {
				if (g!=null){
					//描画
					switch (id)
					{
						// Direction and select buttons draw nothing when idle; their pressed
						// texture appears only while CheckFirstTouch reports this id.
						case ID.UP: //inline
						case ID.DOWN: //inline
						case ID.LEFT: //inline
						case ID.RIGHT: //inline
						case ID.SELECT:
							if (enable && CheckFirstTouch((int)id) && data[C_TEX_ON]>=0){
                                DrawImage(g, x, y, data[C_TEX_ON]);
							}
							break;
						default:
							// Other enabled buttons draw the base texture, then the pressed
							// texture over it while touched, then a label.
							if (enable){
                                DrawImage(g, x, y, texId);

								if (CheckFirstTouch((int)id) && data[C_TEX_ON]>=0){
									DrawImage(g, x, y, data[C_TEX_ON]);
								}
								
								string label=null;
								if (id==ID.SOFT1 || id==ID.WEB){
									label = canvas_.GetSoftLabelL();
								}else if (id==ID.SOFT2){
									label = canvas_.GetSoftLabelR();
								}else if (id==ID.SOFT3){
									label = canvas_.GetSoftLabel(2);
								}else if (id==ID.SOFT4){
									label = canvas_.GetSoftLabel(3);
								}else if (id==ID.DEBUG){
									label = "debug";
								}else if (id==ID.SKIP){
									label = "skip";
								}else if (id==ID.DIALOG){
									label = "dialog";
								}else if (id==ID.HITTEST){
									label = "hittest";
								}else if (id==ID.SLOW){
									label = "slow";
								}else if (id==ID.OPTION){
									// For example, page 0 of 2 shows 1 / 2.
									label = (optionPage_+1) + " / " + optionPageMax_;
								}else if (id==ID.LAYOUT){
									label = "layout";
                                }
                                else if (id == ID.PAUSE)
                                {
                                    label = form.FormManager.GetInstance().IsPause() ? "play" : "pause";
                                }
                                else if (id == ID.CAPTCHA)
                                {
									label = "captcha";
								}else if (id==ID.HIDE){
									label = "hide";
								}else if (id==ID.SOFTM){
                                    // SOFTM uses the third soft label and falls back to the
                                    // fourth.
                                    label = canvas_.GetSoftLabel(2);
                                    if (label == null) {
                                        label = canvas_.GetSoftLabel(3);
                                    }
								}
								
                                // Pad buttons draw an extra icon offset by 10 and 4 and have no
                                // label.
                                if (id == ID.PAD_ON)
                                {
                                    DrawImage(g, x + 10, y + 4, TEX_PAD_ON);
                                }
                                else if (id == ID.PAD_OFF)
                                {
                                    DrawImage(g, x + 10, y + 4, TEX_PAD_OFF);
                                }

								if (label!=null){
									// The label centre is half of w_+x_ of the base texture, minus
									// one; for TEX_BUTTON (x 0, w 73) that is x + 35.5. The text
									// is drawn in a box 60 wide starting 30 to the left of it.
									float sx = x + (tex.w_+tex.x_)/2f - 1;
									float sy = y + (tex.h_+tex.y_)/2f - 1;
									
									if (id==ID.WEB){
										// Saves and restores the canvas linear filter around the
										// icon, which swaps between two textures every 400 ms of
										// an 800 ms cycle. The label then moves 12 right to make
										// room.
										bool flag = canvas_.IsLinearFilterEnable();
										canvas_.SetLinearFilterEnable(true);
										DrawImage(g, sx-27, sy - 10 , JSystem.CurrentTimeMillis()%800<400 ? TEX_BRIRILIN1 : TEX_BRIRILIN2);
										canvas_.SetLinearFilterEnable(flag);

										sx += 12;
									}
									
									// Small buttons push a size 8 font and pop it after the text,
									// keeping the font stack balanced.
									if (data[C_TEX]==TEX_SBUTTON){
										Font font = g.GetFont(null);
										font.SetSize(8, true);
										g.PushFont(font);
									}

									g.SetColor(0,0,0);
									g.DrawText(Language.TranslateSoftLabel(label), sx-30, sy, 60, TEX_9);
									if (data[C_TEX]==TEX_SBUTTON){
										g.PopFont();
									}
								}
							}else{//押せない場合
								// In the disabled branch under MODE_FULL, only soft and pad
								// buttons go on to draw their hidden texture; others draw nothing.
								if (!(id==ID.SOFT1 || id==ID.SOFT2 || id==ID.SOFT3 || id==ID.SOFT4 || id==ID.SOFTM || id==ID.PAD_ON || id==ID.PAD_OFF) && mode_==MODE_FULL){
									break;
								}

								// A hidden texture of -1 means nothing to draw. SOFT3, SOFT4 and
								// SOFTM also need a soft label present.
								bool show = data[C_TEX_HIDE]!=-1;
								if (show){
									if (id==ID.SOFT3){
										show = canvas_.GetSoftLabel(2)!=null;
									}else if (id==ID.SOFT4){
										show = canvas_.GetSoftLabel(3)!=null;
									}else if (id==ID.SOFTM){
										show = canvas_.GetSoftLabel(2)!=null || canvas_.GetSoftLabel(3)!=null;
									}
								}
								
								if (show){
									DrawImage(g, x, y, data[C_TEX_HIDE]);
								}
							}
							break;
					}
				}
				
				//タッチ要素追加
				if (enable && data[C_TEX_ON]>=0){
					// The hit rectangle is the pressed texture grown by the row's margins. For
					// SOFT1 with TEX_BUTTON_L (x -5, y -7, w 81, h 47) and margins L 10, R -7, T
					// 10, B 10: w = 81+5+10-7 = 89, h = 47+7+10+10 = 74, tx = x-15, ty = y-17.
					tex = TEXTURES[data[C_TEX_ON]];
					float w = tex.w_-tex.x_+data[C_L]+data[C_R];
					float h = tex.h_-tex.y_+data[C_T]+data[C_B];
					
					float tx = x-data[C_L]+tex.x_;
					float ty = y-data[C_T]+tex.y_;
					
					// Directional and dialog buttons, and SKIP and SLOW in MODE_FULL, get
					// TouchOption.Create(1); the rest use the default option.
					TouchOption option=null;
					if (id==ID.UP || id==ID.DOWN || id==ID.LEFT || id==ID.RIGHT || id==ID.DIALOG){
						option = TouchOption.Create(1);
					}
					if (id==ID.SKIP && mode_==MODE_FULL){
						option = TouchOption.Create(1);
					}
					if (id==ID.SLOW && mode_==MODE_FULL){
						option = TouchOption.Create(1);
					}
					if (option==null){
						option = TouchOption.Create();
					}
					// When SOFT2 shows the MODORU soft label and the top form's id is 5, the hit
					// area starts 30 further right and is 30 narrower.
					String softLabelR = canvas_.GetSoftLabelR();
                    bririlin.unity.form.FormBase cff = form.FormManager.GetInstance().GetTopForm();

                    //「戻る」キー操作に連動して、スクロール位置を補正
                    if (id == ID.SOFT2 && softLabelR.Equals(MyFormEditor.SoftLabel.softLabels_[MyFormEditor.SoftLabel.SOFT.MODORU]) && cff.GetId() == 5) {
                        tx += 30;
                        w -= 30;
                    }

					// The draw position stored by SetPaint is what OnTouchEvent reads as paintX
					// and paintY when placing the press effect.
					TouchComponent comp = AddTouchComponent((int)id, (int)tx, (int)ty, (int)w, (int)h, value, option);
					if (comp!=null){
						comp.SetPaint((int)x, (int)y);
					}
				}

            }
            finally {
                if (g != null)
                {
                    g.SetOrigin(plus_w, plus_h);
                }
            }
		}

		/// <summary>
		/// Event types are compared by number. For key buttons, type 0 sends KeyDown and types 6 or
		/// 10 send KeyUp, while type 5 triggers one-shot actions.
		/// </summary>
		protected override void OnTouchEvent(TouchEvent evt) {
			TouchComponent comp = evt.component;
			form.FormManager fm = form.FormManager.GetInstance();

			ID id = (ID)evt.component.id;
			int type = evt.type;
			switch (id) {
				case ID.UP: //inline
				case ID.DOWN: //inline
				case ID.LEFT: //inline
				case ID.RIGHT: //inline
					if (type==0){
						canvas_.KeyDown(comp.value, true);
					}
					if (type==6 || type==10){
						canvas_.KeyUp(comp.value);
					}
					break;
				case ID.SKIP:
					// SKIP, DIALOG and SLOW also send KeyDown on type 13 whenever the key is not
					// down but this button is still the first touch.
					if (type==0 || (type==13 && !canvas_.CheckKeyState(comp.value) && CheckFirstTouch((int)id))){
						canvas_.KeyDown(comp.value, true);
					}
					if (type==6 || type==10){
						canvas_.KeyUp(comp.value);
					}
					break;
				case ID.DIALOG:
					if (type==0 || (type==13 && !canvas_.CheckKeyState(comp.value) && CheckFirstTouch((int)id))){
						canvas_.KeyDown(comp.value, true);
					}
					if (type==6 || type==10){
						canvas_.KeyUp(comp.value);
					}
					break;
				case ID.HITTEST:
					if (type==5){
						visibleTouchRange_ = visibleTouchRange_?false:true;
					}
					break;
				case ID.SLOW:
					if (type==0 || (type==13 && !canvas_.CheckKeyState(comp.value) && CheckFirstTouch((int)id))){
						canvas_.KeyDown(comp.value, true);
					}
					if (type==6 || type==10){
						canvas_.KeyUp(comp.value);
					}
					break;
                case ID.PAD_ON: //inline
                case ID.PAD_OFF:
                    // In DEBUG builds without PTW, a hold over 1000 ms works like this: type 0
                    // starts the timer and type 13 checks it. It flips hideDebugButton_ once and
                    // clears all touch components; type 6 cancels the timer.
                    if (Config.DEBUG && !Config.PTW)
                    {
                        if (type == 0)
                        {
                            padTouchBegin_ = JSystem.CurrentTimeMillis();
                        }
                        if (type == 13 && padTouchBegin_ > 0L &&
                            CheckFirstTouch((int)id) &&
                            JSystem.CurrentTimeMillis() - padTouchBegin_ > 1000L)
                        {
                            padTouchBegin_ = 0L;
                            hideDebugButton_ = hideDebugButton_ ? false : true;
                            ClearTouchComponent();
                        }
                        else if (type == 6)
                        {
                            padTouchBegin_ = 0L;
                        }
                    }
                    // A type 5 on PAD_ON or PAD_OFF sets mode 0 or 1 and stores it in slot 14 of
                    // the system save. Save failures are ignored, so the mode still changes in
                    // memory.
                    if (type == 5)
                    {
                        AppData ad = AppData.GetInstance();
                        int mode;
                        if (id == ID.PAD_ON)
                        {
                            mode = 0;
                        }
                        else
                        {
                            mode = 1;
                        }
                        SetMode(mode);
                        ad.sysSave_.ints[14] = mode;
                        try
                        {
                            ad.SaveSystem();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    break;
                case ID.WEB:
					if (type==5){
						canvas_.KeyClick(comp.value);
					}
					
					bririlin.unity.form.FormBase cff = fm.GetTopForm();
					if (type==0){
						webTouchBegin_ = JSystem.CurrentTimeMillis();
					}
					// Holding WEB for over 5000 ms while the top form's id is 1 pushes an SpForm
					// once. The timer resets to 0 after firing and on types 6 or 10.
					if (type==13 && webTouchBegin_>0L && CheckFirstTouch((int)id) && cff.GetId()==1 && JSystem.CurrentTimeMillis()-webTouchBegin_>5000L){
						webTouchBegin_ = 0L;
                        fm.Push(new form.SpForm());
                    }
					if (type==10 || type==6){
						webTouchBegin_ = 0L;
					}
					break;
				case ID.OPTION:
					if (type==5){
						// With optionPageMax_ at 2, the page goes 0, 1, 0.
						optionPage_ = (optionPage_+1)%optionPageMax_;
					}
					break;
				case ID.LAYOUT:
					if (type==5){
						layoutMode_ = (layoutMode_+1)%2;
						SetLayoutMode(layoutMode_);
					}
					break;
				case ID.PAUSE:
					if (type==0){
						// Pause toggles on touch start, not on click, and clears running touch
						// effects.
						fm.SetPause(!fm.IsPause());
						TouchEffectManager.GetInstance().Clear();
					}
					break;
				case ID.CAPTCHA:
					if (type==5){
						fm.Capture(GameView.GetInstance(), null, null, false, true);
					}
					break;
				case ID.HIDE:
					if (type==5){
						hide_ = !hide_;
					}
					break;
				default:
					if (type==5){
						canvas_.KeyClick(comp.value);
					}
					break;
			}

			// On type 5, a press effect is queued for buttons that were painted, have a pressed
			// texture and are not pad buttons.
			if (type==5 && comp.paintX!=int.MaxValue && COMPONENTS[id][GamePad.C_TEX_ON]!=-1 && id!=ID.PAD_ON && id!=ID.PAD_OFF){
                Texture tex = TEXTURES[COMPONENTS[id][GamePad.C_TEX_ON]];
					//画像の解像度とGamePad.IMAGE_WIDTHの比率を考慮し編集する
                Image img = images_[tex.image_];
                if (img == null) {
                    return;
                }
					// r maps table coordinates to the loaded image's pixels: an image 768 wide
					// with a reference width of 384 gives r 2, so u 75 becomes 150. The first two
					// data values stay unscaled. A null image ends the handler with no effect.
					float r = (float)img.GetWidth() / IMAGE_WIDTH[tex.image_];
					object[] data = new object[]{images_[tex.image_], new float[]{tex.w_, tex.h_, tex.u_*r, tex.v_*r, tex.w_*r, tex.h_*r}};

				effMan_.AddEffect(this, 0, comp.paintX + tex.x_, comp.paintY + tex.y_, comp, data);
            }
		}

        /// <summary>
        /// Draws the hour and minute as digit textures placed leftward from x, reusing one cached
        /// calendar.
        /// </summary>
        internal void DrawWatch(Graphics g, float x, float y) {
            if (drawWatch_calendar == null) {
                drawWatch_calendar = JCalendar.GetInstance();
            }
            JCalendar calendar = drawWatch_calendar;
            long time = JSystem.CurrentTimeMillis();
            // Resets the calendar only when the time leaves the cached minute. At 10:15:42.300,
            // rangeMin is time minus 42300 ms, the start of that minute, and rangeMax is 60000 ms
            // later.
            if (time < drawWatch_rangeMin || drawWatch_rangeMax <= time) {
                calendar.SetTimeInMillis(time);
                int sec = calendar.Get(JCalendar.SECOND);
                int msec = calendar.Get(JCalendar.MILLISECOND);

                drawWatch_rangeMin = time - sec * 1000 - msec;
                drawWatch_rangeMax = drawWatch_rangeMin + (1000 * 60);
            }
            int nowh = calendar.Get(JCalendar.HOUR_OF_DAY);
            int nowm = calendar.Get(JCalendar.MINUTE);
                // A fresh calendar decides the format: only when its hour of day reads "12" is the
                // AM or PM mark drawn and the hour reduced modulo 12.
                JCalendar calendar2 = JCalendar.GetInstance();
                calendar2.SetTime(new JDate());
                if (calendar2.Get(JCalendar.HOUR_OF_DAY).ToString() == null ||
                    calendar2.Get(JCalendar.HOUR_OF_DAY).ToString().Equals("12")) {
                    if (nowh < 12) {
                        DrawImage(g, x - 81, y, TEX_AM);
                    } else {
                        DrawImage(g, x - 81, y + 5, TEX_PM);
                    }
                    nowh = nowh % 12;
                }
            
            // Hour digits are drawn ones first, each 9 px further left, stopping once nothing is
            // left. So 7 shows one digit and 0 shows 0.
            for (int i = 0; i < 2; i++) {
                int number = nowh % 10;

                DrawImage(g, x - 63 + 2 - 9 * i, y, TEX_0 + number);
                nowh /= 10;

                if (nowh <= 0) {
                    break;
                }
            }
            DrawImage(g, x - 54 + 2, y, TEX_COLON);
            // Minutes always get two digits, so 5 shows as 05. Digit textures rely on TEX_0 to
            // TEX_9 being consecutive.
            for (int i = 0; i < 2; i++) {
                int number = nowm % 10;

                DrawImage(g, x - 40 + 2 - 9 * i, y, TEX_0 + number);
                nowm /= 10;
            }

        }

        /// <summary>
        /// A battery level from 0 to 99 maps to TEX_BATTERY0 through TEX_BATTERY13 as level*14/100;
        /// 50 gives 7. Charging shows TEX_BATTERY_CHARGE instead.
        /// </summary>
        internal void DrawBattery(Graphics g, float x, float y) {
			int maxL = 14;
            if (app_.IsBatteryCharging()){
                DrawImage(g, x, y, TEX_BATTERY_CHARGE);
            }else{
				int l = app_.GetBattery() * maxL / 100;
                DrawImage(g, x, y, TEX_BATTERY0+l);
			}
		}
		
		/// <summary>
		/// Fills the texture's w_ by h_ box at (x, y) with AppData.FillRect2 under render mode 1,
		/// 92, 163, then sets render mode 0, 255, 0. It does not read images_.
		/// </summary>
		private void DrawImage(Graphics g, float x, float y, int imgId){
			Texture tex = TEXTURES[imgId];
            g.SetRenderMode(1, 92, 163);
            AppData.FillRect2(g, x, y, tex.w_, tex.h_, AppData.COLOR_BLACK, AppData.COLOR_WHITE);

            g.SetRenderMode(0, 255, 0);
        }

		/// <summary>
		/// Scales the source rectangle by image width over IMAGE_WIDTH, rounding to nearest, and
		/// draws it w by h at the texture's offset.
		/// </summary>
		private void DrawScaledImage(Graphics g, float x, float y, float w, float h, int imgId){
			Texture tex = TEXTURES[imgId];
			Image img = images_[tex.image_];
			//画像の解像度とGamePad.IMAGE_WIDTHの比率を考慮し描画する
			float r = (float)img.GetWidth() / IMAGE_WIDTH[tex.image_];
			
			g.DrawScaledImage(img, x+tex.x_, y+tex.y_, w, h, (int)(tex.u_*r+0.5f), (int)(tex.v_*r+0.5f), (int)(tex.w_*r+0.5f), (int)(tex.h_*r+0.5f));
		}

        public override void RotateClear() {
        }

        /// <summary>
        /// Splits left..right into max equal parts separated by padding and returns the start, end
        /// and centre of part index, after passing index through AppData.ClampMax with max-1. For
        /// left 0, right 100, padding 10, max 3: w = 80/3 = 26.67, and index 1 gives start 36, end
        /// 63, centre 49.5. The 0.1 nudges values just below a whole number up before truncation.
        /// </summary>
        private float[] GetDivisionArea(float left, float right, float padding, 
					int index, int max){
			index = AppData.ClampMax(index, max-1);
			if (max==1){
				getEvenlyDivisionArea_tmp_[0] = left;
				getEvenlyDivisionArea_tmp_[1] = right;
			}else{
				float w = (right-left-padding*(max-1))/max;
				getEvenlyDivisionArea_tmp_[0] = left+(int)(index*(w+padding)+0.1f);
				getEvenlyDivisionArea_tmp_[1] = left+(int)(index*(w+padding)+w+0.1f);
			}
			getEvenlyDivisionArea_tmp_[2] = getEvenlyDivisionArea_tmp_[0]+(getEvenlyDivisionArea_tmp_[1]-getEvenlyDivisionArea_tmp_[0])/2f;
			return getEvenlyDivisionArea_tmp_;
		}

        /// <summary>
        /// Mode 0 turns layout mode off and hands NaN to the app's scale ratio; mode 1 turns it on;
        /// other values do nothing.
        /// </summary>
        public void SetLayoutMode(int mode) {
            SurfaceManager sm = (SurfaceManager)Canvas.GetInstance().GetSurfaceManager();
            if (mode == 0) {
                sm.SetLayoutMode(false);
                app_.SetScaleRatio(float.NaN);
            } else if (mode == 1) {
                sm.SetLayoutMode(true);
            }
        }

        public int GetLayoutMode() {
            return layoutMode_;
        }

        public void SetOptionPage(int page) {
			optionPage_ = page;
		}
		public int GetOptionPage() {
			return optionPage_;
		}

        public bool IsVisibleTouchRange() {
            return visibleTouchRange_;
        }

        /// <summary>
        /// Entries are indexed by the TEX_ constants, so rows and constants must keep the same
        /// order. Each row holds image index, draw offset x and y, source u and v, width and
        /// height.
        /// </summary>
        internal static Texture[] TEXTURES = new Texture[]{
			new Texture(0, 0 , 0 , 0 , 0 , 320, 160), //TEX_BG_SHOW
			new Texture(1, 0 , 0 , 0 , 0 , 320, 65 ), //TEX_BG_HIDE1
			new Texture(1, 0 , 0 , 0 , 67, 320, 50 ), //TEX_BG_HIDE2_TOP
			new Texture(1, 0 , 0 , 0 , 118,320, 90 ), //TEX_BG_HIDE2_BOTTOM
			new Texture(0, 0 , 0 , 1 , 161,73 , 37 ), //TEX_BUTTON
			new Texture(0, -5, -7, 75, 161,81 , 47 ), //TEX_BUTTON_L
			new Texture(0, -1, 1 , 237, 161,73 , 34 ), //TEX_BUTTON_H
			new Texture(0, 0 , 0 , 0 , 198,38 , 20 ), //TEX_SBUTTON
			new Texture(0, -5, -2, 320, 230,41 , 22 ), //TEX_SBUTTON_L
			new Texture(0, -1, 0 , 237, 196,37 , 17 ), //TEX_SBUTTON_H
			new Texture(0, 0 , 0 , 322, 1	 ,109, 57), //TEX_UP_L
			new Texture(0, 0 , 0 , 322, 59	 ,109, 57), //TEX_DOWN_L
			new Texture(0, 0 , 0 , 322, 117	,56 , 109),//TEX_LEFT_L
			new Texture(0, 0 , 0 , 379, 117	,56 , 109),//TEX_RIGHT_L
			new Texture(0, 0 , 0 , 157, 161	,78 , 78) ,//TEX_SELECT_L
			new Texture(0, 0 , 0 , 432, 13	,21 , 19) ,//TEX_BRIRILIN1
			new Texture(0, 0 , 0 , 454, 13	,20 , 19) ,//TEX_BRIRILIN2
			new Texture(0, 0 , 0 , 432, 0	,52 , 12) ,//TEX_COPYLIGHT
			new Texture(0, 0 , 0 , 432, 53	,52 , 12) ,//TEX_COPYLIGHT_EN
            new Texture(0, 0 , 0 , 432, 65	,22 , 12), //TEX_PAD_ON
            new Texture(0, 0 , 0 , 453, 65	,22 , 12), //TEX_PAD_OFF
			new Texture(1, -1, 0 , 320, 0	,85 , 46) ,//TEX_SOFT1_FRAME
			new Texture(1, 1 , 0 , 320, 46	,85 , 46) ,//TEX_SOFT2_FRAME
			new Texture(2, 0 , 0 , 106, 1	,10 , 5 ) ,//TEX_AM
			new Texture(2, 0 , 0 , 106, 7	,10 , 5 ) ,//TEX_PM
			new Texture(2, 0 , 0 , 2	, 1	,8  , 10) ,//TEX_0
			new Texture(2, 0 , 0 , 12	, 1	,8  , 10) ,//TEX_1
			new Texture(2, 0 , 0 , 22	, 1	,8  , 10) ,//TEX_2
			new Texture(2, 0 , 0 , 32	, 1	,8  , 10) ,//TEX_3
			new Texture(2, 0 , 0 , 42	, 1	,8  , 10) ,//TEX_4
			new Texture(2, 0 , 0 , 52	, 1	,8  , 10) ,//TEX_5
			new Texture(2, 0 , 0 , 62	, 1	,8  , 10) ,//TEX_6
			new Texture(2, 0 , 0 , 72	, 1	,8  , 10) ,//TEX_7
			new Texture(2, 0 , 0 , 82	, 1	,8  , 10) ,//TEX_8
			new Texture(2, 0 , 0 , 92	, 1	,8  , 10) ,//TEX_9
			new Texture(2, 0 , 0 , 102	, 1	,3  , 10) ,//TEX_COLON
			new Texture(2, 0 , 0 , 0 , 15,21 , 11 ),//TEX_BATTERY0
			new Texture(2, 0 , 0 , 21, 15,21 , 11 ),//TEX_BATTERY1
			new Texture(2, 0 , 0 , 42, 15,21 , 11 ),//TEX_BATTERY2
			new Texture(2, 0 , 0 , 63, 15,21 , 11 ),//TEX_BATTERY3
			new Texture(2, 0 , 0 , 84, 15,21 , 11 ),//TEX_BATTERY4
			new Texture(2, 0 , 0 , 0 , 27,21 , 11 ),//TEX_BATTERY5
			new Texture(2, 0 , 0 , 21, 27,21 , 11 ),//TEX_BATTERY6
			new Texture(2, 0 , 0 , 42, 27,21 , 11 ),//TEX_BATTERY7
			new Texture(2, 0 , 0 , 63, 27,21 , 11 ),//TEX_BATTERY8
			new Texture(2, 0 , 0 , 84, 27,21 , 11 ),//TEX_BATTERY9
			new Texture(2, 0 , 0 , 0 , 39,21 , 11 ),//TEX_BATTERY10
			new Texture(2, 0 , 0 , 21, 39,21 , 11 ),//TEX_BATTERY11
			new Texture(2, 0 , 0 , 42, 39,21 , 11 ),//TEX_BATTERY12
			new Texture(2, 0 , 0 , 63, 39,21 , 11 ),//TEX_BATTERY13
			new Texture(2, 0 , 0 , 84, 39,21 , 11 ),//TEX_BATTERY_CHARGE
		};

		internal const int T_IMG	 = 0;
		internal const int T_X		 = 1;
		internal const int T_Y		 = 2;
		internal const int T_U		 = 3;
		internal const int T_V		 = 4;
		internal const int T_W		 = 5;
		internal const int T_H		 = 6;

		/// <summary>
		/// Per-button row: touch margins left, right, top, bottom (negative values shrink the
		/// area), then base, pressed and hidden texture. A hidden texture of -1 means none.
		/// </summary>
		internal static Dictionary<ID,int[]> COMPONENTS = new Dictionary<ID,int[]>(){
			{ID.SOFT1,		new int[]{10, -7, 10, 10,TEX_BUTTON	,TEX_BUTTON_L,	TEX_BUTTON_H}},
			{ID.SOFT2,		new int[]{-6, 10, 10, 10,TEX_BUTTON	,TEX_BUTTON_L,	TEX_BUTTON_H}},
			{ID.SOFT3,		new int[]{10, -7, 10, 10,TEX_BUTTON	,TEX_BUTTON_L,	TEX_BUTTON_H}},
			{ID.SOFT4,		new int[]{-6, 10, 10, 10,TEX_BUTTON	,TEX_BUTTON_L,	TEX_BUTTON_H}},
			{ID.SOFTM,		new int[]{10, 10, 10, 10,TEX_BUTTON	,TEX_BUTTON_L,	TEX_BUTTON_H}},
			{ID.WEB,		new int[]{10, -7, 10, 10,TEX_BUTTON	,TEX_BUTTON_L,	TEX_BUTTON_H}},

			{ID.UP,		    new int[]{25, 29,	 0, -9,TEX_UP_L,	TEX_UP_L,	-1}},
			{ID.DOWN,		new int[]{27, 27,	-5, 20,TEX_DOWN_L,	TEX_DOWN_L,	-1}},
			{ID.LEFT,		new int[]{30, -8, 27, 27,TEX_LEFT_L,	TEX_LEFT_L,	-1}},
			{ID.RIGHT,		new int[]{-7, 30, 25, 26,TEX_RIGHT_L,	TEX_RIGHT_L,-1}},
			{ID.SELECT,		new int[]{-16,-15,-16,-15,TEX_SELECT_L,	TEX_SELECT_L,-1}},

			{ID.DEBUG,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.SKIP,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.DIALOG,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.HITTEST,	new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.SLOW,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.OPTION,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.LAYOUT,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.PAUSE,		new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.CAPTCHA,	new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
			{ID.HIDE,	    new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
            {ID.PAD_ON,     new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}},
            {ID.PAD_OFF,    new int[]{1,1,0,0,TEX_SBUTTON,TEX_SBUTTON_L,TEX_SBUTTON_H}}
		};

        internal const int C_L=0;
		internal const int C_R=1;
		internal const int C_T=2;
		internal const int C_B=3;
		internal const int C_TEX	 = 4;
		internal const int C_TEX_ON	 = 5;
		internal const int C_TEX_HIDE= 6;
		
		/// <summary>
		/// Indexes into TEXTURES. They must stay in step with its row order, and the digit and
		/// battery runs must stay consecutive.
		/// </summary>
		internal const int TEX_BG_SHOW=0;
		internal const int TEX_BG_HIDE1=1;
		internal const int TEX_BG_HIDE2_TOP=2;
		internal const int TEX_BG_HIDE2_BOTTOM=3;
		internal const int TEX_BUTTON=4;
		internal const int TEX_BUTTON_L=5;
		internal const int TEX_BUTTON_H=6;
		internal const int TEX_SBUTTON=7;
		internal const int TEX_SBUTTON_L=8;
		internal const int TEX_SBUTTON_H=9;
		internal const int TEX_UP_L=10;
		internal const int TEX_DOWN_L=11;
		internal const int TEX_LEFT_L=12;
		internal const int TEX_RIGHT_L=13;
		internal const int TEX_SELECT_L=14;
		internal const int TEX_BRIRILIN1=15;
		internal const int TEX_BRIRILIN2=16;
		internal const int TEX_COPYLIGHT=17;
		internal const int TEX_COPYLIGHT_EN=18;
        internal const int TEX_PAD_ON = 19;
        internal const int TEX_PAD_OFF = 20;
        internal const int TEX_SOFT1_FRAME=21;
		internal const int TEX_SOFT2_FRAME=22;
		internal const int TEX_AM=23;
		internal const int TEX_PM=24;
		internal const int TEX_0=25;
		internal const int TEX_1=26;
		internal const int TEX_2=27;
		internal const int TEX_3=28;
		internal const int TEX_4=29;
		internal const int TEX_5=30;
		internal const int TEX_6=31;
		internal const int TEX_7=32;
		internal const int TEX_8=33;
		internal const int TEX_9=34;
		internal const int TEX_COLON=35;
		internal const int TEX_BATTERY0=36;
		internal const int TEX_BATTERY1=37;
		internal const int TEX_BATTERY2=38;
		internal const int TEX_BATTERY3=39;
		internal const int TEX_BATTERY4=40;
		internal const int TEX_BATTERY5=41;
		internal const int TEX_BATTERY6=42;
		internal const int TEX_BATTERY7=43;
		internal const int TEX_BATTERY8=44;
		internal const int TEX_BATTERY9=45;
		internal const int TEX_BATTERY10=46;
		internal const int TEX_BATTERY11=47;
		internal const int TEX_BATTERY12=48;
		internal const int TEX_BATTERY13=49;
        internal const int TEX_BATTERY_CHARGE = 50;
	}
}
