/*
 * Drives a scrolling map screen: per-frame game logic, camera and cursor control, touch and pad
 * input, and z-sorted rendering into an offscreen image that Draw stretches over the view
 * according to the zoom in scale_. Update repeats the chain _update_pre, _update and _update_after
 * up to loopCount times per frame, and _update handles dialog outcomes, term-script events, delay
 * scripts, the game clock, humans, buildings, rewards and customer spawning. Rendering runs
 * through Offscreen callbacks: StaticRender rebuilds z-sort list 1 with UpdateOffscreen only after
 * ResetOffscreen, while RenderGameScreen rebuilds lists 0 and 2 on every render through
 * MakeZSortMain. The cursor lives in apdat_.save_.ints[4] and [5] and is kept in step with camX_
 * and camY_ by SetCursor and SetCameraPosition, which key movement, touch handlers and the catch
 * animation all go through. map_ must be assigned before Init, because Init places the cursor on
 * it.
 */
using System;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity;
using bririlin.unity.ad;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.graphics;
using bririlin.unity.ui;
using bririlin.unity.math;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.util;
using MyFormEditor;
using data;
using game;
using main;
using network;
using network.socket;
using surface;
using system;
using system.form;
using system.panel;
using kfw.panel;
namespace form
{
	/// <summary>
	/// Also a JRunnable: Init can start a JThread on this form whose Run shows an interstitial ad,
	/// and while AppData.thAd_ holds that thread, Update skips all game logic and IsEventCheckOK
	/// refuses event checks.
	/// </summary>
	public class GameFormBase : MyFormBase, JRunnable
	{
		public static bool ENABLE_FRAME_SKIP = true;
		protected AppData apdat_;
		protected bririlin.unity.ui.Canvas canvas_;
		protected FormManager formMan_;
		/// <summary>
		/// Values held in state_; the code compares state_ against the literals 0, 1 and 2 rather
		/// than these names, and softLabels_ has exactly one row per value, so a new state also
		/// needs a new row there.
		/// </summary>
		public const int STATE_MAIN = 0;
		public const int STATE_CATCH = 1;
		public const int STATE_CAPTURE_EXE = 2;
		/// <summary>
		/// Current state: 0 for normal play, 1 while a catch animation moves the cursor, 2 while a
		/// screenshot share runs. In this class it is assigned only in ChangeState, which also
		/// resets frame_, select_, dialog_, isBuildTrack_ and cd.
		/// </summary>
		public int state_;
		/// <summary>
		/// Screen rectangle of the map view in pixels. Init, Update and Draw recompute VIEW_W and
		/// VIEW_H as the view size minus VIEW_X and VIEW_Y, while RenderGameScreen and
		/// MakeZSortMain temporarily replace them with the scaled game size and restore them in a
		/// finally block.
		/// </summary>
		public int VIEW_X = 0;
		public int VIEW_Y = 0;
		public int VIEW_W = 240;
		public int VIEW_H = 221;
		public const int TOP_INFO_BAR = 19;
		public const int BOTTOM_INFO_BAR = 22;
		public int buildNo_;
		protected bool[][] buildPermissions_;
		protected bool[][] buildPermissionsDraw_;
		protected int constructBlinkWait_;
		public int buildEffectX_;
		public int buildEffectY_;
		public int buildEffectWait_;
		protected int buildTouchFrame_;
		/// <summary>
		/// Sub-form whose outcome _update reads on a later pass through dialogId_, type_ and
		/// result_; most branches set it back to null once handled, and ChangeState clears it,
		/// which drops an outcome that was not read yet.
		/// </summary>
		protected SubForm dialog_;
		/// <summary>
		/// Created once in Init and pushed again whenever the menu soft label or the MENU command
		/// fires, so the same menu instance is reused.
		/// </summary>
		protected SubForm menu_;
		public int frame_;
		/// <summary>
		/// Top-left of the visible area in map coordinates; SetCursor, SetCameraPosition and edge
		/// scrolling keep it between map.viewX_ and viewX_ + viewW_ minus the scaled view width,
		/// and likewise for Y.
		/// </summary>
		public int camX_;
		public int camY_;
		public int qCamX_;
		public int qCamY_;
		/// <summary>
		/// Soft-key labels per state, indexed by state_ in SetStateSoftLabel: row 0 puts NONE on
		/// the left and MENU on the right, while rows 1 and 2 hold two default enum values each.
		/// </summary>
		protected MyFormEditor.SoftLabel.SOFT[][] softLabels_ = new MyFormEditor.SoftLabel.SOFT[][]{new MyFormEditor.SoftLabel.SOFT[]{MyFormEditor.SoftLabel.SOFT.NONE, MyFormEditor.SoftLabel.SOFT.MENU}, new MyFormEditor.SoftLabel.SOFT[2], new MyFormEditor.SoftLabel.SOFT[2]};
		/// <summary>
		/// Chip remembered from the last tap in OnTouchCamera; a second tap on the same chip in
		/// state 0 turns into a key click. ChangeState, drags and pinches set it back to null, and
		/// DrawBottomInfo prefers its building over the one under the cursor.
		/// </summary>
		protected MapChip cd;
		protected int select_;
		/// <summary>
		/// The code writes the literal 100 into cursorHideWait_ whenever the cursor should show;
		/// MoveCursor and MoveCursorPad count it down by one per call with 0 as the floor.
		/// </summary>
		protected const int CURSOR_HIDE_WAIT = 100;
		protected int cursorPressCnt_;
		protected int cursorHideWait_;
		protected const int PAD_W = 100;
		protected const int PAD_H = 100;
		/// <summary>
		/// int.MaxValue in both means no pad has been placed: _draw_after then skips the pad, and
		/// ClearTouchPad restores this value. Pad coordinates are unscaled game units measured from
		/// VIEW_X and VIEW_Y.
		/// </summary>
		protected int padCenterX_ = int.MaxValue;
		protected int padCenterY_ = int.MaxValue;
		protected int padTouchX_;
		protected int padTouchY_;
		/// <summary>
		/// Pad releases since the pad was placed or hidden; OnTouchPad case 5 calls OnPadClick only
		/// while it is positive, and UpdateCursor zeroes it once padHideWait_ reaches 0.
		/// </summary>
		protected int padTouchOffCount_;
		/// <summary>
		/// Pad direction in its x and z components. After a drag leaves the dead zone it is snapped
		/// to one of eight directions with components -1, 0 or 1, so diagonals are not unit length
		/// and the movement code only looks at the signs.
		/// </summary>
		protected Vector3D padVec_ = new Vector3D();
		/// <summary>
		/// Frames the pad stays visible; touches set it to 100 and UpdateCursor counts it down on
		/// frames where the cursor does not move.
		/// </summary>
		protected int padHideWait_;
		/// <summary>
		/// Human picked by tap or from the friend bar; _update drops it when it leaves
		/// apdat_.humans_, and touching away from it clears it.
		/// </summary>
		public Human focus_;
		public bool trackingFocus_ = false;
		protected int focusWait_;
		/// <summary>
		/// Pending soft-label command written through SetTouchValue; MAX means none, and
		/// _update_after reads it in iteration 0 and resets it to MAX so each command acts once.
		/// </summary>
		public MyFormEditor.SoftLabel.SOFT menuCommand_ = MyFormEditor.SoftLabel.SOFT.MAX;
		/// <summary>
		/// Pending bar action, -1 for none: 100 to 104 are friend-menu entries, other values are
		/// used as an index into actionData_ or tmpFriendList_ depending on which bar is open.
		/// _update resets it after handling.
		/// </summary>
		public int action_ = -1;
		/// <summary>
		/// Target of the catch animation: each StartCatch variant sets one of catchHuman_ and
		/// catchMapChip_ and nulls the other, and catchEndCursorX_ equal to int.MaxValue means aim
		/// at the chip's center instead of an explicit point.
		/// </summary>
		public Human catchHuman_;
		public MapChip catchMapChip_;
		protected int catchFrame_ = 0;
		protected int catchStartCursorX_;
		protected int catchStartCursorY_;
		protected int catchStartScale_;
		protected int catchEndScale_;
		protected int catchEndCursorX_;
		protected int catchEndCursorY_;
		/// <summary>
		/// State entered after the catch animation ends, -1 to stay in state 0.
		/// </summary>
		protected int catchEndState_;
		/// <summary>
		/// First element of each int[] queued in script_: 0 event, 1 wait, 2 scene toggle, 3
		/// special with a variable-length tail. Script compares against the same literals.
		/// </summary>
		public const int SCR_EVENT = 0;
		public const int SCR_WAIT = 1;
		public const int SCR_SCENE = 2;
		public const int SCR_SPECIAL = 3;
		public Vector script_;
		/// <summary>
		/// Set by a scene command in Script; while true, _update skips map effect updates and
		/// MakeZSortMain adds no speech bubbles or building bubbles.
		/// </summary>
		public bool sceneMode_ = false;
		public bool stop_ = false;
		/// <summary>
		/// Progress markers written through the update and render code and set to -1 on a normal
		/// exit; ToString reports them, and Draw logs errLine_ in debug builds when drawing throws.
		/// </summary>
		protected int errFunc_;
		protected int errLine_;
		public int result_;
		/// <summary>
		/// Zoom in percent: GetGameWidth returns (view width - VIEW_X) * 100 / scale_, so at 200 a
		/// 480-pixel view shows 240 map units and at 60 it shows 800.
		/// </summary>
		public int scale_;
		/// <summary>
		/// Pinch accumulator with a 40-unit dead band above 100: values up to 100 are used as the
		/// scale directly, larger ones have 40 subtracted with a floor of 100, so 130 gives 100 and
		/// 160 gives 120. Init starts it at 120, which maps to 100.
		/// </summary>
		public int pinchScaleValue_;
		/// <summary>
		/// The pinch code uses the literal 40; this constant is handed to the chat InputPanel and
		/// bounds message length in its callback.
		/// </summary>
		public const int PINCH_SACLE_PADDING = 40;
		protected Offscreen offGameScreen_;
		/// <summary>
		/// While true, RenderGameScreen renders even if another form covers this one and calls
		/// RenderStatics; StaticRender clears it after rebuilding the static list. Init, SetScale,
		/// quest start and building changes set it.
		/// </summary>
		protected bool resetOffscreen_ = false;
		/// <summary>
		/// Format that GameScreenLayout hands to the offscreen; SetRenderTextureFormat fills it and
		/// must run before the offscreen is created.
		/// </summary>
		protected bririlin.unity.ui.Image.Format offscreenImageFormat_;
		/// <summary>
		/// True while a build-track catch runs (StartCatch with an end point, or StartCatch2);
		/// _update then animates the cursor without state 1 and returns right after, skipping the
		/// rest of that pass. Touch-down and ChangeState clear it.
		/// </summary>
		public bool isBuildTrack_ = false;
		/// <summary>
		/// Screen position of the last touch-down; while buildLock_ holds, a move only counts as a
		/// drag once the finger is 4 pixels or more from here on an axis.
		/// </summary>
		public int buildDownX_;
		public int buildDownY_;
		public bool buildLock_;
		public int touchBuildDragFrame_;
		/// <summary>
		/// Set when one drag step exceeds 25 map units (squared length over 625); the next Update
		/// reads and clears it and runs only one logic iteration.
		/// </summary>
		public bool touchSkip_ = false;
		/// <summary>
		/// Set when a touch put the cursor at the touch point; the next key, pad or camera-drag
		/// movement first moves the cursor back to the camera center and clears the flag.
		/// </summary>
		public bool touchCursorRevision_ = false;
		/// <summary>
		/// Set by ProgressTime when the game clock crosses the middle of a day; nothing in this
		/// class clears it.
		/// </summary>
		public bool autoSave_ = false;
		/// <summary>
		/// dialogId_ values checked in Update and _update; those branches compare against the
		/// literals 100 to 103, with only DLGID_REVIEW used by name.
		/// </summary>
		public const int DLGID_TESTLIMIT = 100;
		public const int DLGID_ITEMBOX_IPPAI = 101;
		public const int DLGID_MONSTERBOX_IPPAI = 102;
		public const int DLGID_ITEMBOX_KAKUTYOU_KAKUNIN = 103;
		public const int DLGID_REVIEW = 110;
		public Human human_;
		protected SubForm form_;
		protected bool catch_end_hide_cursor_;
		/// <summary>
		/// Input mode written through SetTouchValue key 1179648: 0 moves the cursor with keys only,
		/// 1 walks the player's human with the pad or keys, 2 moves the cursor with the pad or
		/// keys. UpdateCursor and _draw_after branch on these literals.
		/// </summary>
		protected int mode_;
		protected const int MODE_CAMERA = 0;
		protected const int MODE_WALKTHROUGH = 1;
		protected const int MODE_MOVE_CAMERA = 2;
		/// <summary>
		/// Map shown by this form; SetCursor, MakeZSortMain and UpdateOffscreen dereference it
		/// without a check, while SetCameraPosition returns early when it is null.
		/// </summary>
		public game.Map map_;
		/// <summary>
		/// Page index for DrawActionList and DrawFriendList, written through SetTouchValue key
		/// 917504.
		/// </summary>
		public int page_;
		/// <summary>
		/// Bottom bars; every assignment in this class leaves at most one of the three true, and
		/// OnTouchEvent clears all three on most touches.
		/// </summary>
		public bool drawActionBar_;
		public bool drawFriendBar_;
		public bool drawFriendMenuBar_;
		/// <summary>
		/// Passes form id 2 to the base form; both constructors cache the AppData, Canvas and
		/// FormManager singletons that the rest of the class uses.
		/// </summary>
		public GameFormBase()
			: base(2)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
		}
		public GameFormBase(int id)
			: base(id)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
		}
		public override string ToString()
		{
			// Reports state_ and the progress markers, for example "GameFormBase:0,-1,-1" after a
			// clean frame.
			return "GameFormBase:" + state_ + "," + errFunc_ + "," + errLine_;
		}
		public override bool Init()
		{
			base.Init();
			bririlin.unity.graphics.Offscreen.SetLowDepthScaling(10.239999771118164f);
			canvas_.DecideKeyState();
			// Zoom starts at 100 and the pinch accumulator at 120, which the pinch dead band maps
			// to the same 100 percent.
			scale_ = 100;
			pinchScaleValue_ = 120;
			// Marks the static layer dirty so the first render builds list 1.
			InitOffscreen();
			menu_ = new SubForm(SubForm.TYPE.MAIN_MENU, 5, 25);
			// Restores the saved cursor; SetCursor dereferences map_ and centers the camera on the
			// cursor within the map.
			SetCursor((int)apdat_.save_.ints[4], (int)apdat_.save_.ints[5]);
			// State 0 soft labels are set here, and dialog_ and cd start cleared.
			ChangeState(0);
			script_ = new Vector();
			SetTouchValue(393216, GetTouchValue(393216, 0));
			// Moves the cursor to the camera center, which differs from the restored position
			// whenever the camera was clamped at a map edge.
			ResetCursor();
			VIEW_W = view_.GetGameWidth() - VIEW_X;
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			// The same save_.ints[10] flag is read by GetScaleMin and UpdateOffscreen: 0 selects a
			// 565 texture here and a minimum zoom of 85 there, any other value 32-bit ARGB.
			if ((int)apdat_.save_.ints[10] == 0)
			{
				SetRenderTextureFormat(bririlin.unity.ui.Image.Format.FORMAT_565_RGB);
			}
			else
			{
				SetRenderTextureFormat(bririlin.unity.ui.Image.Format.FORMAT_32_ARGB);
			}
			// The offscreen receives RenderGameScreen, StaticRender and GameScreenLayout as
			// callbacks, so offscreenImageFormat_ has to be set before this line.
			offGameScreen_ = Offscreen.CreateOffscreen(new Offscreen.RenderMethod(RenderGameScreen), new Offscreen.RenderMethod(StaticRender), new Offscreen.GetLayoutMethod(GameScreenLayout), 0, 1);
			apdat_.UpdateSoftMenuNew();
			apdat_.UpdateGamePlaySec();
			apdat_.scene_.RefreshChipResource(map_);
			apdat_.scene_.RemoveChatText();
			// showAd_ is consumed once: it is cleared and a JThread runs Run on this form. Update
			// skips its logic until that thread clears AppData.thAd_ or 30 seconds pass after the
			// ad's load time.
			if (AppData.showAd_)
			{
				AppData.showAd_ = false;
				AppData.thAd_ = new JThread(this);
				AppData.thAd_.Start();
			}
			return true;
		}
		public virtual void GameScreenLayout(out int width, out int height, out bririlin.unity.ui.Image.Format format, out bririlin.unity.ui.Image.Filter filterMode)
		{
			// The texture is sized for the default minimum zoom so the widest visible area still
			// fits: a 480x320 view gives 801x534. Nearest filtering keeps pixels sharp when _draw
			// stretches the image.
			width = view_.GetGameWidth() * 100 / SCALE_MIN_DEFFALT + 1;
			height = view_.GetGameHeight() * 100 / SCALE_MIN_DEFFALT + 1;
			format = offscreenImageFormat_;
			filterMode = bririlin.unity.ui.Image.Filter.NEAREST;
		}
		/// <summary>
		/// Maps the bririlin format to a Unity render texture format. Any format not listed falls to
		/// ARGB32, and an unsupported one is replaced by FORMAT_32_ARGB with a log line instead of
		/// failing.
		/// </summary>
		public virtual void SetRenderTextureFormat(bririlin.unity.ui.Image.Format format)
		{
			UnityEngine.RenderTextureFormat renderTextureFormat = (format == bririlin.unity.ui.Image.Format.FORMAT_4444_ARGB) ? UnityEngine.RenderTextureFormat.ARGB4444 : ((format == bririlin.unity.ui.Image.Format.FORMAT_32_RGBA) ? UnityEngine.RenderTextureFormat.ARGB32 : ((format == bririlin.unity.ui.Image.Format.FORMAT_565_RGB) ? UnityEngine.RenderTextureFormat.RGB565 : UnityEngine.RenderTextureFormat.ARGB32));
			// Only support for the Unity format is probed; the fallback is stored with a log line
			// and no error, and GameScreenLayout passes on whatever ends up here.
			if (!UnityEngine.SystemInfo.SupportsRenderTextureFormat(renderTextureFormat))
			{
				this.offscreenImageFormat_ = bririlin.unity.ui.Image.Format.FORMAT_32_ARGB;
				bririlin.unity.util.Log.Println("RenderTextureFormat " + format + " is unsupported.");
				return;
			}
			this.offscreenImageFormat_ = format;
		}
		public virtual bool StaticRender(bririlin.unity.ui.Graphics g, Offscreen offscreen)
		{
			// Rebuilds z-sort list 1 from the map and draws it; RenderGameScreen triggers it only
			// while resetOffscreen_ is set, and clearing the flag here means list 1 stays as is
			// until the next ResetOffscreen.
			this.UpdateOffscreen();
			this.apdat_.DrawZSortObjects(g, 1, int.MaxValue);
			this.resetOffscreen_ = false;
			return true;
		}
		public virtual bool RenderGameScreen(bririlin.unity.ui.Graphics g, Offscreen offscreen)
		{
			this.errFunc_ = 4;
			this.errLine_ = 0;
			// Returns false, keeping the previous image, when another form is on top, the
			// offscreen already holds content, no reset is pending, no capture is running and
			// state_ is not 2.
			if (!this.apdat_.IsTopForm(this) && !offscreen.IsEmpty && !this.resetOffscreen_ && !this.formMan_.IsCapturing() && this.state_ != 2)
			{
				return false;
			}
			long startTime = JSystem.CurrentTimeMillis();
			int viewW = this.VIEW_W;
			int viewH = this.VIEW_H;
			// Offsets from map coordinates to offscreen coordinates, taken before VIEW_W and
			// VIEW_H are swapped for the scaled game size.
			int offX = this.VIEW_X - this.camX_;
			int offY = this.VIEW_Y - this.camY_;
			bririlin.unity.graphics.MeshManager meshManager = g.GetMeshManager();
			this.errLine_ = 10;
			try
			{
				// For the rest of the render VIEW_W and VIEW_H hold the scaled game size, which
				// MakeZSortMain uses for culling; the finally block restores the screen values.
				this.VIEW_W = this.GetGameWidth();
				this.VIEW_H = this.GetGameHeight();
				g.GLClear(false, true, false, bririlin.unity.ui.Graphics.GetColorOfRGB(153, 234, 255));
				offscreen.SetStaticsTransform((float)offX, (float)offY, 0f, 1f, 1f);
				offscreen.SetDynamicsTransform((float)offX, (float)offY, 0f, 1f, 1f);
				// Camera depth follows camY_ scaled by 100; the finally block sets the mesh depth
				// to the view's bottom edge in the same units.
				g.SetCameraDepth(this.camY_ * 100);
				// Lists 0 and 2 are rebuilt on every render, while statics are redrawn only when a
				// reset is pending.
				this.MakeZSortMain();
				if (this.resetOffscreen_)
				{
					offscreen.RenderStatics();
				}
				this.errLine_ = 60;
				this.errLine_ = 70;
				// List 0 is drawn in two passes split by the mask 65: everything outside it first,
				// then, only for the top form, the part inside it followed by list 2. Returning
				// below still runs the finally block but leaves errFunc_ at 4 and renderTime_
				// unchanged.
				this.apdat_.DrawZSortObjects(g, 0, BitUtil.Off(int.MaxValue, 65));
				if (!this.apdat_.IsTopForm(this))
				{
					return true;
				}
				this.apdat_.DrawZSortObjects(g, 0, 65);
				this.apdat_.DrawZSortObjects(g, 2, int.MaxValue);
			}
			catch (System.Exception ex)
			{
				// Exceptions are logged and swallowed, so a failing object ends this render early
				// without stopping the frame; the method still returns true.
				Log.Info(ex);
			}
			finally
			{
				meshManager.SetDepthLayer(1);
				meshManager.SetDepth((this.camY_ + this.VIEW_H) * 100, false);
				this.VIEW_W = viewW;
				this.VIEW_H = viewH;
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
			this.renderTime_ = JSystem.CurrentTimeMillis() - startTime;
			return true;
		}
		public void ResetOffscreen()
		{
			this.resetOffscreen_ = true;
		}
		public void InitOffscreen()
		{
			this.ResetOffscreen();
		}
		public int[] GetFirstScript()
		{
			// Returns the head command without removing it, or null for an empty queue.
			if (this.script_.Size() == 0)
			{
				return null;
			}
			return (int[])this.script_.FirstElement();
		}
		public void ClearScript()
		{
			this.script_.RemoveAllElements();
		}
		public void AddCommandWait(int wait)
		{
			// Queues [1, wait]; Script turns it into a pushed wait form.
			this.script_.AddElement(new int[]
			{
				1,
				wait
			});
		}
		public void AddCommandEvent(int evtId)
		{
			// Queues [0, evtId]; Script runs the event with save_.strs[0] as its string argument.
			this.script_.AddElement(new int[]
			{
				0,
				evtId
			});
		}
		public void AddCommandScene(int on)
		{
			// Queues [2, on]; Script sets sceneMode_ only for on equal to 1.
			this.script_.AddElement(new int[]
			{
				2,
				on
			});
		}
		public void AddCommandSpecial(int[] arg)
		{
			// Copies arg behind the type tag: null or empty gives [3], and {5, 6} gives [3, 5, 6].
			if (arg == null)
			{
				arg = new int[0];
			}
			int[] command = new int[arg.Length + 1];
			command[0] = 3;
			if (arg.Length > 0)
			{
				JSystem.Arraycopy(arg, 0, command, 1, arg.Length);
			}
			this.script_.AddElement(command);
		}
		public void Script()
		{
			// Consumes scene toggles one after another, then at most one wait or event per call,
			// removing it; any other command, including 3, ends the loop and stays at the head of
			// script_. For [2,1], [1,30], [0,7] one call turns scene mode on and pushes the wait,
			// leaving the event for a later call.
			while (this.script_.Size() > 0)
			{
				int[] firstScript = this.GetFirstScript();
				int command = firstScript[0];
				if (command == 1)
				{
					base.Push(SubForm.MakeWait(firstScript[1]));
					this.script_.RemoveElementAt(0);
				}
				else if (command == 0)
				{
					this.apdat_.ExecEvent(firstScript[1], (string)this.apdat_.save_.strs[0], null);
					this.script_.RemoveElementAt(0);
				}
				else if (command == 2)
				{
					this.sceneMode_ = (firstScript[1] == 1);
					this.script_.RemoveElementAt(0);
					continue;
				}
				break;
			}
		}
		public override bool Update()
		{
			base.Update();
			long startTime = JSystem.CurrentTimeMillis();
			// While the network session is active it is pumped once per frame, and a keep-alive
			// goes out whenever CheckNOPMillsecond reports one is due.
			if (network.NetController.GetInstance().IsConnectionActive())
			{
				NetController netController = network.NetController.GetInstance();
				netController.Update();
				if (netController.CheckNOPMillsecond())
				{
					netController.ConnectNOP();
				}
			}
			// While AcquireBalance returns true the frame does nothing else.
			if (TapjoyForm.AcquireBalance())
			{
				return true;
			}
			// Thirty seconds after the ad thread recorded its load time, the interstitial is
			// disposed and thAd_ dropped so play resumes; adMillsecond_ of -1 disables this check.
			// Only the reference to the thread is cleared here.
			if (AppData.adMillsecond_ != -1L && (JSystem.CurrentTimeMillis() - AppData.adMillsecond_) / 1000L >= 30L)
			{
				if (AppData.interstitial_ != null)
				{
					InterstitialAd.DisableShowLoading();
					AppData.interstitial_.Dispose();
					AppData.interstitial_ = null;
				}
				if (AppData.thAd_ != null)
				{
					AppData.thAd_ = null;
				}
				AppData.adMillsecond_ = -1L;
			}
			// No game logic runs while the ad thread is referenced.
			if (AppData.thAd_ != null)
			{
				return true;
			}
			this.VIEW_W = this.view_.GetGameWidth() - this.VIEW_X;
			this.VIEW_H = this.view_.GetGameHeight() - this.VIEW_Y;
			if (Config.DEBUG_CMD_DEV && this.canvas_.CheckKeyPulse(1))
			{
				return this.formMan_.Push(new DebugForm());
			}
			// A dialog with id 100 closes every form and opens a store page built from the package
			// name with its last character removed.
			if (this.dialog_ != null && this.dialog_.dialogId_ == 100)
			{
				this.formMan_.RemoveAllForms();
				string packageName = bririlin.unity.ui.IApplication.GetCurrentApp().GetPackageName();
				packageName = StringEx.SubstringJ(packageName, 0, StringEx.Length(packageName) - 1);
				bririlin.unity.ui.Canvas.OpenBrowser("market://details?id=" + packageName + "&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" + packageName + "_lite%26utm_campaign%3Dbanner");
				return true;
			}
			if (this.dialog_ != null && this.dialog_.dialogId_ == 100)
			{
				bririlin.unity.ui.Canvas.OpenBrowser(Config.URL_SITE);
				return this.formMan_.RemoveAllForms();
			}
			// Logic iterations this frame: 1, or 2 when save_.ints[11] is 1 and state_ is 0; debug
			// keys can raise it, touch 58 doubles it and touchSkip_ forces 1. For example ints[11]
			// at 1 in state 0 with touch 58 held gives 4.
			int loopCount = 1;
			if ((int)this.apdat_.save_.ints[11] == 1)
			{
				loopCount = 2;
			}
			if (this.state_ != 0)
			{
				loopCount = 1;
			}
			if (Config.DEBUG_FAST && this.canvas_.CheckKeyState(16))
			{
				loopCount = 20;
				if (this.canvas_.CheckKeyState(32))
				{
					loopCount *= 20;
				}
			}
			if (Config.DEBUG_FAST && this.canvas_.CheckKeyState(32))
			{
				loopCount = 4;
				if (this.canvas_.CheckKeyState(32))
				{
					loopCount *= 2;
				}
			}
			if (Config.DEBUG_FAST && this.canvas_.CheckKeyState(128) && this.update_ % 20 != 0)
			{
				return true;
			}
			if (GameView.GetInstance().CheckTouch(58))
			{
				loopCount *= 2;
			}
			bool skip = this.touchSkip_;
			this.touchSkip_ = false;
			if (skip)
			{
				loopCount = 1;
			}
			// Soft-label presses are checked here before any iteration and again in _update_after;
			// pushing a form here returns without running logic this frame.
			if (this.apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MENU))
			{
				return base.Push(this.menu_);
			}
			if (this.apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SAVE))
			{
				return base.Push(new SubForm(SubForm.TYPE.SAVE));
			}
			// Iteration 0 always runs and later ones only while Active(). Each iteration runs the
			// three stages in order; a false from one skips the rest of that iteration, including
			// UpdateGameTime, but the loop still tries the next iteration.
			for (int i = 0; i < loopCount; i++)
			{
				if (i == 0 || this.Active())
				{
					bool ok = this._update_pre(i, skip);
					if (ok)
					{
						ok = this._update(i, skip);
						if (ok)
						{
							ok = this._update_after(i, skip);
							if (ok)
							{
								this.apdat_.UpdateGameTime(i);
							}
						}
					}
				}
			}
			if (!this.touchCameraPoint_.IsEmpty())
			{
				// Drops the oldest drag sample once per frame, so after the finger rests the
				// history empties and OnTouchCamera treats the release as a tap instead of a
				// fling.
				this.touchCameraPoint_.RemoveElementAt(this.touchCameraPoint_.Size() - 1);
			}
			this.updateTime_ = JSystem.CurrentTimeMillis() - startTime;
			return true;
		}
		public void SetCursor(int x, int y)
		{
			game.Map map = this.map_;
			int mapRight = map.viewX_ + map.viewW_;
			int mapBottom = map.viewY_ + map.viewH_;
			// The cursor is clamped into the map's view rectangle, 6 units short of the right and
			// bottom edges, then the camera is centered on it within the map. The final camera
			// values come from the scaled game size below: with viewX_ 0, viewW_ 1000, a game
			// width of 400 and x 100, the cursor stays at 100 and camX_ becomes 0.
			this.apdat_.save_.ints[4] = (SecureInt)AppData.Clamp(x, map.viewX_, mapRight - 6);
			this.apdat_.save_.ints[5] = (SecureInt)AppData.Clamp(y, map.viewY_, mapBottom - 6);
			this.camX_ = AppData.Clamp((int)this.apdat_.save_.ints[4] - this.VIEW_W / 2, map.viewX_, mapRight - this.VIEW_W);
			this.camY_ = AppData.Clamp((int)this.apdat_.save_.ints[5] - this.VIEW_H / 2, map.viewY_, mapBottom - this.VIEW_H);
			this.camX_ = AppData.Clamp((int)this.apdat_.save_.ints[4] - this.GetGameWidth() / 2, map.viewX_, mapRight - this.GetGameWidth());
			this.camY_ = AppData.ClampMin((int)this.apdat_.save_.ints[5] - this.GetGameHeight() / 2, map.viewY_);
			this.camY_ = AppData.ClampMax(this.camY_, mapBottom - this.GetGameHeight());
		}
		protected bool _update_pre(int frameCount, bool skip)
		{
			// Runs first in each iteration: keeps the BGM in step with save_.ints[9] and pushes at
			// most one queued delay form, the last one added, ending the iteration there.
			this.apdat_.save_.ints[9] = (SecureInt)this.apdat_.GetBGM();
			this.apdat_.PlayBgm((int)this.apdat_.save_.ints[9]);
			if (this.apdat_.delayForms_.Size() > 0)
			{
				this.dialog_ = this.apdat_.delayForms_.LastElement();
				this.apdat_.delayForms_.RemoveElement(this.dialog_);
				return base.Push(this.dialog_);
			}
			// Wraps to 0 on reaching int.MaxValue, so frame_ stays non-negative for the frame_ %
			// 10 checks in _update.
			this.frame_ = (this.frame_ + 1) % int.MaxValue;
			this.apdat_.UpdatePassiveScript();
			// Later iterations continue only while this form is still on top, so a form pushed in
			// iteration 0 stops the extra iterations.
			return frameCount <= 0 || this.formMan_.GetTopForm() == this;
		}
		protected bool _update_after(int frameCount, bool skip)
		{
			// Acts only in iteration 0, so with several iterations per frame a soft label or
			// command is handled once.
			if (frameCount == 0)
			{
				if (this.apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MENU))
				{
					return base.Push(this.menu_);
				}
				if (this.apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.SAVE))
				{
					return base.Push(new SubForm(SubForm.TYPE.SAVE));
				}
			}
			if (frameCount == 0)
			{
				MyFormEditor.SoftLabel.SOFT command = this.menuCommand_;
				// menuCommand_ is read and cleared before acting, so a command that pushes a form
				// is not seen again when this form resumes.
				this.menuCommand_ = MyFormEditor.SoftLabel.SOFT.MAX;
				if (command == MyFormEditor.SoftLabel.SOFT.MENU)
				{
					return base.Push(this.menu_);
				}
				if (command == MyFormEditor.SoftLabel.SOFT.BUILD)
				{
					return base.Push(new SubForm(SubForm.TYPE.BUILD));
				}
				if (command == MyFormEditor.SoftLabel.SOFT.ACTION)
				{
					// ACTION toggles: if any bar is open all three close, otherwise the friend
					// menu bar opens.
					if (this.drawActionBar_ || this.drawFriendBar_ || this.drawFriendMenuBar_)
					{
						this.drawActionBar_ = false;
						this.drawFriendBar_ = false;
						this.drawFriendMenuBar_ = false;
					}
					else
					{
						this.drawFriendMenuBar_ = true;
					}
				}
				else
				{
					if (command == MyFormEditor.SoftLabel.SOFT.SAVE)
					{
						return base.Push(new SubForm(SubForm.TYPE.SAVE));
					}
					if (command == MyFormEditor.SoftLabel.SOFT.QUEST)
					{
						this.dialog_ = new SubForm(SubForm.TYPE.QUEST_MENU);
						return base.Push(this.dialog_);
					}
					if (command == MyFormEditor.SoftLabel.SOFT.MAIL)
					{
						// When either MyFriend flag is set a FriendForm of type 16 is pushed and
						// kept in friendForm_, which _update checks on a later pass to push
						// follow-up lists.
						if (system.friend.MyFriend.GetInstance().shinseisaremashita_ || system.friend.MyFriend.GetInstance().tourokusaremashita_)
						{
							this.friendForm_ = new FriendForm(16);
							return base.Push(this.friendForm_);
						}
						if (system.friend.MyFriend.GetInstance().tourokusaremashita_)
						{
							SubForm form = new SubForm(SubForm.TYPE.FRIEND_TOUROKU_SHIMASUKA);
							return base.Push(form);
						}
						if (system.friend.MyFriend.GetInstance().shinseisaremashita_ || system.friend.MyFriend.GetInstance().GetFrienShinseiSaremashitaNum() > 0)
						{
							SubForm form = new SubForm(SubForm.TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST);
							return base.Push(form);
						}
					}
					else
					{
						if (command == MyFormEditor.SoftLabel.SOFT.ITEM)
						{
							SubForm form = new SubForm(SubForm.TYPE.ITEM_LIST);
							return base.Push(form);
						}
						if (command == MyFormEditor.SoftLabel.SOFT.TAPJOY)
						{
							TapjoyForm.ShowOfferwall();
							return true;
						}
						if (command == MyFormEditor.SoftLabel.SOFT.MODORU)
						{
							// MODORU first closes any open bar; only when none is open does it
							// return to state 0.
							if (this.drawActionBar_ || this.drawFriendBar_ || this.drawFriendMenuBar_)
							{
								this.drawActionBar_ = false;
								this.drawFriendBar_ = false;
								this.drawFriendMenuBar_ = false;
								return true;
							}
							this.ChangeState(0);
						}
						else if (command == MyFormEditor.SoftLabel.SOFT.BATTLE_MENU)
						{
							this.dialog_ = new SubForm(SubForm.TYPE.BATTLE_MENU);
							return base.Push(this.dialog_);
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Main per-iteration logic. Returning false ends the iteration early, so the caller skips
		/// _update_after and UpdateGameTime; many branches push one sub-form and return, so at most
		/// one such popup appears per iteration.
		/// </summary>
		protected virtual bool _update(int frameCount, bool skip)
		{
			this.errFunc_ = 1;
			this.errLine_ = 0;
			// After the FriendForm pushed for MAIL, the next pass clears the reference and pushes
			// the lists for new registrations and for new requests; both can be pushed in the same
			// pass, the second with mode_ 1.
			if (this.friendForm_ != null && this.friendForm_.type_ == 16)
			{
				this.friendForm_ = null;
				if (system.friend.MyFriend.GetInstance().GetFriendTourokuSaremashitaList().Size() > 0)
				{
					SubForm form = new SubForm(SubForm.TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA);
					base.Push(form);
				}
				if (system.friend.MyFriend.GetInstance().GetFriendShinseiSaremashitaList().Size() > 0)
				{
					SubForm subForm = new SubForm(SubForm.TYPE.FRIEND_SHINSEI_SAREMASHITA_LIST);
					subForm.mode_ = 1;
					base.Push(subForm);
				}
				return true;
			}
			if (this.dialog_ != null)
			{
				if (this.dialog_.dialogId_ == DLGID_REVIEW)
				{
					// Review dialog: the flag goes to sysSave_.ints[25], medals are granted,
					// everything is saved and counted, the store page opens and event 171 runs
					// before the dialog is cleared.
					this.apdat_.sysSave_.ints[25] = (SecureInt)1;
					this.apdat_.AddMedal(2000, 6);
					system.BririlinService.GetInstance().SaveAll();
					system.BririlinService.GetInstance().AccessCounter(0, "review", 1, true);
					string packageName = bririlin.unity.ui.IApplication.GetCurrentApp().GetPackageName();
					bririlin.unity.ui.Canvas.OpenBrowser("market://details?id=" + packageName + "&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" + packageName + "_lite%26utm_campaign%3Dbanner");
					this.apdat_.ExecEvent(171, null, null);
					this.dialog_ = null;
				}
				else if (this.dialog_.dialogId_ == 103)
				{
					// result_ 0 is the first button. With fewer than 100 medals the billing form
					// opens instead; otherwise the box grows by 5, event 165 gets "old\tnew" such
					// as "30\t35", 100 medals are taken and the game is saved.
					if (this.dialog_.result_ == 0)
					{
						if (this.apdat_.GetMedal() < 100)
						{
							this.dialog_ = null;
							return base.Push(new system.form.BillingForm(2));
						}
						string arg = this.apdat_.GetItemBoxNumMax() + "\t" + (this.apdat_.GetItemBoxNumMax() + 5);
						this.apdat_.AddItemBoxNumMax(5);
						this.apdat_.ExecEvent(165, arg, null);
						this.apdat_.SubMedal(100);
						this.apdat_.SaveGame(false, true);
					}
					this.dialog_ = null;
				}
				else if (this.dialog_.dialogId_ == 101)
				{
					// Item box full: result_ 0 opens the sell list; otherwise a confirmation with
					// id 103 is built showing the 100-medal cost and the current and enlarged
					// limits, and the branch above handles its answer on a later pass.
					if (this.dialog_.result_ == 0)
					{
						this.dialog_ = null;
						return base.Push(new SubForm(SubForm.TYPE.SHOP_KAITORI_ITEM_LIST));
					}
					this.dialog_ = SubForm.MakeDialog(StringUtil.Replace(LT("<co=25,85,255>ﾁｹｯﾄ<0>枚</co>を使って\nアイテムボックスを拡張しますか？\n最大所持数 <co=25,85,255><1>個</co> → <co=25,85,255><2>個</co>"), 100 + "\t" + this.apdat_.GetItemBoxNumMax() + "\t" + (this.apdat_.GetItemBoxNumMax() + 5)), SubForm.BUTTONSTR_HAI_IIE, 1);
					this.dialog_.dialogId_ = 103;
					return base.Push(this.dialog_);
				}
				else if (this.dialog_.dialogId_ == 102)
				{
					// Monster box full: result_ 0 opens PET_GOUSEI1, any other result
					// PET_OWAKARE_LIST.
					if (this.dialog_.result_ == 0)
					{
						this.dialog_ = null;
						return base.Push(new SubForm(SubForm.TYPE.PET_GOUSEI1));
					}
					this.dialog_ = null;
					return base.Push(new SubForm(SubForm.TYPE.PET_OWAKARE_LIST));
				}
				else if (this.dialog_.type_ == SubForm.TYPE.QUEST_MENU && this.dialog_.result_ != -1)
				{
					// A quest chosen in QUEST_MENU, with result_ as its index into questData_: the
					// player's position is kept in Human.lastX_ and lastY_, a Battle is built and
					// initialised with ary2_, and frmBattle_ takes its map and becomes the current
					// form at scale 100. Online, the player state, user info and quest state are
					// sent in that order; returning false ends this iteration.
					Human myHuman = this.apdat_.GetMyHuman();
					Human.lastX_ = myHuman.x_;
					Human.lastY_ = myHuman.y_;
					int questIndex = this.dialog_.result_;
					this.apdat_.battle_ = new Battle(this.apdat_.questData_[questIndex]);
					this.apdat_.battle_.Init(this.dialog_.ary2_);
					this.apdat_.frmBattle_.map_ = this.apdat_.battle_.currentMap_;
					this.apdat_.frmBattle_.InitBattle();
					this.formMan_.ChangeCurrentForm(this.apdat_.frmBattle_, false);
					this.SetScale(100);
					this.ResetOffscreen();
					if (network.NetController.GetInstance().IsConnectionActive())
					{
						NetController netController = network.NetController.GetInstance();
						myHuman.SetMap(this.apdat_.frmBattle_.map_, false);
						netController.SendReliableCommand(new Command[]
						{
							myHuman.GetMyStateCommand(true, -1)
						});
						netController.ConnectRegistUserInfo();
						netController.SendReliableCommand(new Command[]
						{
							myHuman.GetQuestHumanStateCommand(5)
						});
					}
					return false;
				}
				// Any other dialog outcome is discarded.
				this.dialog_ = null;
			}
			if (this == this.apdat_.frmLobby_ || this == this.apdat_.frmGame_)
			{
				// Only the lobby and game forms track the real date: _previousDay_ is seeded from
				// the saved time in lngs[3], a login bonus or storage notice is pushed first, and
				// a change of day calls ChangeDate once before the stored day and hour are
				// updated.
				long timeMillis = AppData.GetTimeMillis();
				int date = AppData.GetDate();
				int hour = AppData.GetHour();
				if (this.apdat_._previousDay_ == -1 && (long)this.apdat_.save_.lngs[3] > 0L)
				{
					this.apdat_._previousDay_ = AppData.GetDate((long)this.apdat_.save_.lngs[3]);
					this.apdat_._previousHour_ = AppData.GetHour((long)this.apdat_.save_.lngs[3]);
				}
				if (this.apdat_.loginToday_)
				{
					this.apdat_.loginToday_ = false;
					SubForm form = new SubForm(SubForm.TYPE.LOGIN_BONUS);
					return base.Push(form);
				}
				if (this.apdat_.oshiraseSouko_ && this.state_ == 0)
				{
					this.apdat_.oshiraseSouko_ = false;
					SubForm form = new SubForm(SubForm.TYPE.HOUCHI_SOUKO_TAMATTA);
					return base.Push(form);
				}
				if (this.apdat_._previousDay_ != -1 && date != this.apdat_._previousDay_)
				{
					this.apdat_.ChangeDate(1L, timeMillis);
				}
				this.apdat_._previousDay_ = date;
				this.apdat_._previousHour_ = hour;
			}
			if (this.state_ == 1 || this.isBuildTrack_)
			{
				int targetX;
				int targetY;
				// Catch target: the caught human 10 units above its position lifted by z_, the
				// chip's center at +24 on each axis, or the explicit end point. The cursor eases
				// toward it from the start point over 16 frames and stays shown unless the catch
				// asked to hide it.
				if (this.catchHuman_ != null)
				{
					targetX = (int)this.catchHuman_.x_;
					targetY = (int)this.catchHuman_.y_ - 10 - (int)this.catchHuman_.z_;
				}
				else if (this.catchEndCursorX_ == int.MaxValue)
				{
					targetX = this.catchMapChip_.drawX_ + 24;
					targetY = this.catchMapChip_.drawY_ + 24;
				}
				else
				{
					targetX = this.catchEndCursorX_;
					targetY = this.catchEndCursorY_;
				}
				// catchFrame_ starts at 0, so after 17 passes it exceeds 16: ChangeState(0) ends
				// the catch and catchEndState_ is applied when it is not -1. StartCatch2 does not
				// set catchEndState_, so the value stored last applies.
				int catchFrames = 16;
				targetX = Graph.Easing(this.catchStartCursorX_, targetX, catchFrames, this.catchFrame_, 80);
				targetY = Graph.Easing(this.catchStartCursorY_, targetY, catchFrames, this.catchFrame_, 80);
				this.SetCursor(targetX, targetY);
				this.cursorHideWait_ = 100;
				if (this.state_ == 1 && this.catch_end_hide_cursor_)
				{
					this.cursorHideWait_ = 0;
				}
				// Zoom easing runs only for a positive catchStartScale_; every StartCatch variant
				// in this class sets it to 0.
				if (this.catchStartScale_ > 0)
				{
					int scale = Graph.Easing(this.catchStartScale_, this.catchEndScale_, catchFrames, this.catchFrame_, 0);
					this.SetScale(scale);
					this.pinchScaleValue_ = scale;
				}
				int nextFrame;
				this.catchFrame_ = (nextFrame = this.catchFrame_ + 1);
				if (nextFrame > catchFrames)
				{
					this.ChangeState(0);
					if (this.catchEndState_ != -1)
					{
						this.ChangeState(this.catchEndState_);
					}
				}
			}
			// A build-track catch only moves the cursor; no other logic runs in this pass.
			if (this.isBuildTrack_)
			{
				return true;
			}
			bool noScene = !this.sceneMode_;
			int effectLimit = int.MaxValue;
			// Map effects update each pass except in scene mode or during capture.
			if (noScene && this.state_ != 2)
			{
				for (int i = 0; i < this.apdat_.scene_.maps_.Size(); i++)
				{
					game.Map map = this.apdat_.scene_.maps_.ElementAt(i);
					this.apdat_.UpdateEffect(effectLimit, map.effect_);
				}
			}
			// While state_ is 2 each pass calls Capture and skips the rest; FinishCapture, called
			// back by the share utility, returns to state 0.
			if (this.state_ == 2)
			{
				this.Capture();
				return true;
			}
			if (frameCount == 0)
			{
				// Once per frame: diffKeyTime_ is the time since the previous frame's first
				// iteration, clamped to 0..1000 ms.
				long now = JSystem.CurrentTimeMillis();
				this.diffKeyTime_ = AppData.Clamp(now - this.lastKeyTime_, 0L, 1000L);
				this.lastKeyTime_ = now;
				this.apdat_.drawCounter_ = (this.apdat_.drawCounter_ + 1) % int.MaxValue;
			}
			int minEffectGroup = int.MaxValue;
			// buildEffects_ entries are {group, frame, param number, value}. Only the group with
			// the smallest id advances, each entry being removed once its frame reaches 40, so
			// groups play one after another: with groups 3 and 5 queued, group 5 starts moving
			// only after all of group 3 is gone.
			for (int j = this.apdat_.buildEffects_.Size() - 1; j >= 0; j--)
			{
				int[] buildEffect = (int[])this.apdat_.buildEffects_.ElementAt(j);
				if (buildEffect[0] < minEffectGroup)
				{
					minEffectGroup = buildEffect[0];
				}
			}
			for (int k = this.apdat_.buildEffects_.Size() - 1; k >= 0; k--)
			{
				int[] buildEffect = (int[])this.apdat_.buildEffects_.ElementAt(k);
				if (minEffectGroup == buildEffect[0])
				{
					buildEffect[1]++;
					if (buildEffect[1] >= 40)
					{
						this.apdat_.buildEffects_.RemoveElementAt(k);
					}
				}
			}
			if (this.state_ == 0)
			{
				if (this == this.apdat_.frmLobby_ || this == this.apdat_.frmGame_)
				{
					// In the lobby and game forms, friend results are pushed before any other
					// state-0 work.
					if (system.friend.MyFriend.GetInstance().GetFrienTourokuSaremashitaNum() > 0)
					{
						SubForm form = new SubForm(SubForm.TYPE.FRIEND_SHINSEI_KYOKA_SAREMASHITA);
						return base.Push(form);
					}
					if (system.friend.MyFriend.GetInstance().ExistFriendRiyouSaremashita())
					{
						SubForm form = new SubForm(SubForm.TYPE.FRIEND_BONUS);
						return base.Push(form);
					}
				}
				long sectionTime = JSystem.CurrentTimeMillis();
				// The scene updates first, then residents_ is rebuilt each pass from humans of
				// type 0 without flag bit 8.
				this.apdat_.scene_.Update();
				this.apdat_.ResetCacheNum();
				this.apdat_.residents_.RemoveAllElements();
				for (int l = 0; l < this.apdat_.humans_.Size(); l++)
				{
					Human human = this.apdat_.humans_.ElementAt(l);
					if (!BitUtil.Check(human.flag_, 8))
					{
						if (human.type_ == 0)
						{
							this.apdat_.residents_.AddElement(human);
						}
					}
				}
				// Term-triggered events are checked only on the top form, in iteration 0, and not
				// while the ad thread runs; the first eligible event starts and the iteration
				// ends, so at most one starts per frame.
				if (this.apdat_.IsTopForm(this) && frameCount == 0 && this.IsEventCheckOK())
				{
					for (int m = 0; m < this.apdat_.eventData_.Length; m++)
					{
						if (this.apdat_.eventData_[m] != null && !this.apdat_.CheckAlreadyEvent(this.apdat_.eventData_[m].id_) && this.apdat_.CheckTermScript(this.apdat_.eventData_[m].termsScript_, null))
						{
							this.apdat_.ExecEvent(this.apdat_.eventData_[m].id_, null, null);
							return false;
						}
					}
					// The checks below run only with no delay event queued and not on the battle
					// form.
					if (this.apdat_.delayEvents_.Size() == 0)
					{
						if (this != this.apdat_.frmBattle_)
						{
							if (!this.apdat_.CheckAlreadyEvent(22))
							{
								// Event 22 fires as soon as any human of type 2 exists.
								for (int n = 0; n < this.apdat_.humans_.Size(); n++)
								{
									Human petHuman = this.apdat_.humans_.ElementAt(n);
									if (petHuman.type_ == 2)
									{
										this.apdat_.ExecEvent(22, null, null);
										return false;
									}
								}
							}
							if (!this.apdat_.CheckAlreadyEvent(74))
							{
								// Event 74 fires when some equip is at level 5 or more and either
								// two weapons (type 0) or two armors (type 1) differ in
								// GetTokutyouData, or when quest 8 is already cleared. The pair
								// loops compare each item only with later ones and stop at the
								// first difference.
								bool hasLevel5Equip = false;
								bool hasDifferentWeapons = false;
								bool hasDifferentArmors = false;
								for (int e1 = 0; e1 < this.apdat_.equips_.Size(); e1++)
								{
									Equip equip = this.apdat_.equips_.ElementAt(e1);
									if (equip.GetLevel() >= 5)
									{
										hasLevel5Equip = true;
										break;
									}
								}
								for (int e1 = 0; e1 < this.apdat_.equips_.Size(); e1++)
								{
									Equip equipA = this.apdat_.equips_.ElementAt(e1);
									if (equipA.equipData_.type_ == 0)
									{
										for (int e2 = e1 + 1; e2 < this.apdat_.equips_.Size(); e2++)
										{
											Equip equipB = this.apdat_.equips_.ElementAt(e2);
											if (equipB.equipData_.type_ == 0 && equipA.equipData_.GetTokutyouData() != equipB.equipData_.GetTokutyouData())
											{
												hasDifferentWeapons = true;
												break;
											}
										}
										if (hasDifferentWeapons)
										{
											break;
										}
									}
								}
								for (int e1 = 0; e1 < this.apdat_.equips_.Size(); e1++)
								{
									Equip equipA = this.apdat_.equips_.ElementAt(e1);
									if (equipA.equipData_.type_ == 1)
									{
										for (int e2 = e1 + 1; e2 < this.apdat_.equips_.Size(); e2++)
										{
											Equip equipB = this.apdat_.equips_.ElementAt(e2);
											if (equipB.equipData_.type_ == 1 && equipA.equipData_.GetTokutyouData() != equipB.equipData_.GetTokutyouData())
											{
												hasDifferentArmors = true;
												break;
											}
										}
										if (hasDifferentArmors)
										{
											break;
										}
									}
								}
								if ((hasLevel5Equip && (hasDifferentWeapons || hasDifferentArmors)) || this.apdat_.questData_[8].clear_)
								{
									this.apdat_.ExecEvent(74, null, null);
									return false;
								}
							}
							if (this.apdat_.CheckAlreadyEvent(52))
							{
								for (int ev = 0; ev < this.apdat_.eventData_.Length; ev++)
								{
									if (this.apdat_.eventData_[ev] != null && !this.apdat_.CheckAlreadyEvent(this.apdat_.eventData_[ev].id_) && this.apdat_.CheckTermScript(this.apdat_.eventData_[ev].termsScript_, null))
									{
										this.apdat_.ExecEvent(this.apdat_.eventData_[ev].id_, null, null);
										return false;
									}
								}
							}
							string text = null;
							// iraiData_ entries in state 0 move to 1 when their find term passes;
							// several can switch in one pass, but only one history line is added
							// for all of them.
							for (int ir = 0; ir < this.apdat_.iraiData_.Length; ir++)
							{
								if (this.apdat_.iraiData_[ir] != null)
								{
									if (this.apdat_.iraiData_[ir].state_ == 0)
									{
										if (this.apdat_.CheckTermScript(this.apdat_.iraiData_[ir].findTermScript_, null))
										{
											this.apdat_.iraiData_[ir].ChangeState(1);
											text = LT("冒険者ギルドに新しい依頼が追加");
										}
									}
								}
							}
							if (text != null)
							{
								this.apdat_.scene_.AddTextHistory(this.apdat_.GetMyHuman().map_, text, null, -1, 0, -1, false, 0);
							}
							// itemData_ entries move to state 1 when their find term passes;
							// nothing here moves them back.
							for (int it = 0; it < this.apdat_.itemData_.Length; it++)
							{
								if (this.apdat_.itemData_[it] != null && this.apdat_.itemData_[it].state_ != 1)
								{
									if (this.apdat_.CheckTermScript(this.apdat_.itemData_[it].findTermScript_, null))
									{
										this.apdat_.itemData_[it].ChangeState(1);
									}
								}
							}
							// The first quest found this way that has a findExecScript_ runs it
							// and ends the pass with true, skipping the rest of the state-0 work,
							// including Script and the human updates.
							for (int q = 0; q < this.apdat_.questData_.Length; q++)
							{
								if (this.apdat_.questData_[q] != null && this.apdat_.questData_[q].state_ != 1)
								{
									if (this.apdat_.CheckTermScript(this.apdat_.questData_[q].findTermScript_, null))
									{
										this.apdat_.questData_[q].ChangeState(1);
										if (this.apdat_.questData_[q].findExecScript_.Length > 0)
										{
											this.apdat_.ExecuteScript(this.apdat_.questData_[q].findExecScript_, false, null, null, 0);
											return true;
										}
									}
								}
							}
							// zissekiData_ entries in state 0 move to 1 when their find term
							// passes.
							for (int z = 0; z < this.apdat_.zissekiData_.Length; z++)
							{
								if (this.apdat_.zissekiData_[z] != null && this.apdat_.zissekiData_[z].state_ == 0)
								{
									if (this.apdat_.CheckTermScript(this.apdat_.zissekiData_[z].findTermScript_, null))
									{
										this.apdat_.zissekiData_[z].ChangeState(1);
									}
								}
							}
							// Events 148, 170 and 172 do not end the pass, so more than one can
							// start in the same frame.
							if (!this.apdat_.CheckAlreadyEvent(148) && this.apdat_.GetResearchPoint() >= 50)
							{
								this.apdat_.ExecEvent(148, null, null);
							}
							if (!this.apdat_.CheckAlreadyEvent(170))
							{
								if (this.apdat_.GetMyHuman().GetJobLevel() >= 10 || this.apdat_.GetMyHuman().GetJobSubLevel() >= 10)
								{
									this.apdat_.ExecEvent(170, null, null);
								}
							}
							if (!this.apdat_.CheckAlreadyEvent(172) && this.apdat_.GetStamina(this.apdat_.GetMyHuman()) <= 0)
							{
								this.apdat_.ExecEvent(172, null, null);
							}
							Human player = this.apdat_.GetMyHuman();
							// Skill-point check per job: expected points are level + level / 5,
							// actual points are GetSkillPoint for the job plus every learned skill
							// level of that job, one less for skills with Check(2). At level 12
							// expected is 14; actual 11 adds 3 to jobSkillPoint_ with event 154 +
							// job and stops checking further jobs this pass, while actual 16 takes
							// 2 from jobSkillPoint_ with a floor of 0.
							for (int job = 0; job < player.jobLevel_.Length; job++)
							{
								int expectedPoint = (int)player.jobLevel_[job] + (int)player.jobLevel_[job] / 5;
								int actualPoint = player.GetSkillPoint(this.apdat_.jobData_[job]);
								for (int s = 0; s < player.skillInfo_.Size(); s++)
								{
									SkillInfo skillInfo = player.skillInfo_.ElementAt(s);
									if (skillInfo.skillData_.job_ == job)
									{
										if (!skillInfo.skillData_.Check(2))
										{
											actualPoint += (int)skillInfo.level_;
										}
										else
										{
											actualPoint += (int)skillInfo.level_ - 1;
										}
									}
								}
								if (expectedPoint > actualPoint)
								{
									int missing = expectedPoint - actualPoint;
									int evtId = 154 + job;
									this.apdat_.ExecEvent(evtId, JString.ValueOf(missing), null);
									player.jobSkillPoint_[job] = (SecureInt)((int)player.jobSkillPoint_[job] + missing);
									break;
								}
								if (expectedPoint < actualPoint)
								{
									int excess = actualPoint - expectedPoint;
									player.jobSkillPoint_[job] = (SecureInt)AppData.ClampMin((int)player.jobSkillPoint_[job] - excess, 0);
								}
							}
							// Events 174 and 175 run only when last_save_version_ matches and the
							// prerequisite event has happened.
							if (AppData.last_save_version_ == 106 && this.apdat_.CheckAlreadyEvent(144) && !this.apdat_.CheckAlreadyEvent(174))
							{
								this.apdat_.ExecEvent(174, null, null);
							}
							if (AppData.last_save_version_ == 107 && this.apdat_.CheckAlreadyEvent(162) && !this.apdat_.CheckAlreadyEvent(175))
							{
								this.apdat_.ExecEvent(175, null, null);
							}
						}
						// On every tenth frame (frame_ % 10 == 9) while no build effect plays:
						// zisseki clears, rank promotion and town trait discovery.
						if (this.apdat_.buildEffects_.Size() == 0 && this.frame_ % 10 == 9)
						{
							if (this != this.apdat_.frmBattle_ && this.apdat_.CheckAlreadyEvent(52))
							{
								for (int z = 0; z < this.apdat_.zissekiData_.Length; z++)
								{
									// State-1 zisseki entries whose clear term passes move to 2
									// and add a history line with their explanation and term text.
									if (this.apdat_.zissekiData_[z] != null && this.apdat_.zissekiData_[z].state_ == 1 && this.apdat_.CheckTermScript(this.apdat_.zissekiData_[z].clearTermScript_, null))
									{
										this.apdat_.zissekiData_[z].ChangeState(2);
										string clearText = StringUtil.Replace(LT("達成!!<0><1>"), this.apdat_.zissekiData_[z].GetExplainText() + "\t" + this.apdat_.zissekiData_[z].GetTermText(true));
										this.apdat_.scene_.AddTextHistory(this.apdat_.GetMyHuman().map_, clearText, null, -1, 0, -1, false, 0);
									}
								}
								int clearedCount = 0;
								for (int z = 0; z < this.apdat_.zissekiData_.Length; z++)
								{
									if (this.apdat_.zissekiData_[z] != null && this.apdat_.zissekiData_[z].state_ == 2)
									{
										clearedCount++;
									}
								}
								// Counts cleared entries, then takes the first rank entry at or
								// above the current rank whose termNum_ the count reaches: its
								// rank_ goes to save_.ints[39], the execScript_ of
								// zissekiRankData_[zissekiRank] runs and the pass ends.
								int zissekiRank = ZissekiRankData.GetZissekiRank();
								for (int r = 0; r < this.apdat_.zissekiRankData_.Length; r++)
								{
									if (this.apdat_.zissekiRankData_[r] != null && this.apdat_.zissekiRankData_[r].rank_ >= zissekiRank)
									{
										if (clearedCount >= this.apdat_.zissekiRankData_[r].termNum_)
										{
											this.apdat_.save_.ints[39] = (SecureInt)this.apdat_.zissekiRankData_[r].rank_;
											this.apdat_.ExecuteScript(this.apdat_.zissekiRankData_[zissekiRank].execScript_, false, null, null, 0);
											return false;
										}
									}
								}
							}
							// Recomputes term_ok_ for every trait without Check(2). The first time
							// a new_ trait qualifies, first_term_ok_ latches, a history line is
							// added and NEW_MACHI_TOKUTYOU is pushed with the trait index in
							// value1_, one trait per pass.
							data.MachiTokutyouData.RefreshCacheNum();
							for (int t = 0; t < this.apdat_.machiTokutyouData_.Length; t++)
							{
								if (this.apdat_.machiTokutyouData_[t] != null && !this.apdat_.machiTokutyouData_[t].Check(2))
								{
									this.apdat_.machiTokutyouData_[t].term_ok_ = this.apdat_.machiTokutyouData_[t].CheckTermScript(null);
									if (this.apdat_.machiTokutyouData_[t].term_ok_ && this.apdat_.machiTokutyouData_[t].new_ && !this.apdat_.machiTokutyouData_[t].first_term_ok_)
									{
										this.apdat_.machiTokutyouData_[t].first_term_ok_ = true;
										this.apdat_.scene_.AddTextHistory(this.apdat_.GetMyHuman().map_, LT("新しい町の特徴を発見しました!!"), null, -1, 0, -1, false, 0);
										SubForm form = new SubForm(SubForm.TYPE.NEW_MACHI_TOKUTYOU);
										form.value1_ = t;
										return base.Push(form);
									}
								}
							}
						}
					}
				}
				// The script queue advances once per state-0 pass, after the checks above have had
				// their chance to queue events.
				this.Script();
				int currentHour = this.apdat_.GetTime() / 3600;
				// Delay events: one with hour_ set waits until the game hour matches, then drops
				// the gate and counts wait_ down once per pass; at 0 it is removed and its script
				// runs with the stored args and line. hour_ 6 with wait_ 3 runs on the third pass
				// counting the first pass at hour 6. d and delayCount step back on removal so no
				// entry is skipped.
				int delayCount = this.apdat_.delayEvents_.Size();
				for (int d = 0; d < delayCount; d++)
				{
					DelayEvent delayEvent = (DelayEvent)this.apdat_.delayEvents_.ElementAt(d);
					if (delayEvent.hour_ != -1)
					{
						if (currentHour != delayEvent.hour_)
						{
							continue;
						}
						delayEvent.hour_ = -1;
					}
					delayEvent.wait_--;
					if (delayEvent.wait_ <= 0)
					{
						this.apdat_.delayEvents_.RemoveElementAt(d);
						d--;
						delayCount--;
						// rideChara_ is stored in save_.ints[8] before the delayed script runs.
						this.apdat_.save_.ints[8] = (SecureInt)delayEvent.rideChara_;
						this.apdat_.ExecuteScript(this.apdat_.GetDelayScript(delayEvent.delayId_), true, delayEvent.args_, delayEvent.argi_, delayEvent.line_);
					}
				}
				// yuudouTextData_ entries in state 0 whose find term passes move to 1, any older
				// history line for them is removed and a fresh one inserted.
				for (int y = 0; y < this.apdat_.yuudouTextData_.Length; y++)
				{
					if (this.apdat_.yuudouTextData_[y] != null && this.apdat_.yuudouTextData_[y].state_ != 2)
					{
						if (this.apdat_.yuudouTextData_[y].state_ == 0)
						{
							if (this.apdat_.CheckTermScript(this.apdat_.yuudouTextData_[y].findTermScript_, null))
							{
								this.apdat_.yuudouTextData_[y].ChangeState(1);
								this.apdat_.scene_.RemoveYuudouHistoryForce(y);
								this.apdat_.scene_.InsertTextHistory(this.map_, this.apdat_.yuudouTextData_[y].explain_, null, 0, y, 0);
							}
						}
					}
				}
				// State-1 entries with Check(2) fall back to 0 when their find term stops passing;
				// the others move to 2 once their finish term passes. Both paths remove the
				// history line.
				for (int y = 0; y < this.apdat_.yuudouTextData_.Length; y++)
				{
					if (this.apdat_.yuudouTextData_[y] != null && this.apdat_.yuudouTextData_[y].state_ == 1)
					{
						if (this.apdat_.yuudouTextData_[y].Check(2))
						{
							if (!this.apdat_.CheckTermScript(this.apdat_.yuudouTextData_[y].findTermScript_, null))
							{
								this.apdat_.yuudouTextData_[y].ChangeState(0);
								this.apdat_.scene_.RemoveYuudouHistory(y);
							}
						}
						else
						{
							if (this.apdat_.CheckTermScript(this.apdat_.yuudouTextData_[y].finishTermScript_, null))
							{
								this.apdat_.yuudouTextData_[y].ChangeState(2);
								this.apdat_.scene_.RemoveYuudouHistory(y);
							}
						}
					}
				}
				if (frameCount == 0)
				{
					// Iteration 0 only: five shared animations advance one frame.
					this.apdat_.resCom_.seb[0].Frame();
					this.apdat_.resCom_.seb[1].Frame();
					this.apdat_.resCom_.seb[40].Frame();
					this.apdat_.resCom_.seb[42].Frame();
					this.apdat_.resCom_.seb[41].Frame();
					// Capacity checks for the lobby and game forms push one form per pass in this
					// order: friends over the limit when no registration is pending, pets over the
					// limit (event 84 the first time, then dialog 102), item box over the limit
					// (dialog 101). The dialog outcomes are handled at the top of _update on a
					// later pass.
					if (this == this.apdat_.frmLobby_ || this == this.apdat_.frmGame_)
					{
						if (system.friend.MyFriend.GetInstance().GetFriendNum() > this.apdat_.scene_.GetFriendNumMax() && system.friend.MyFriend.GetInstance().GetFrienTourokuSaremashitaNum() == 0 && !system.friend.MyFriend.GetInstance().tourokusaremashita_)
						{
							SubForm form = new SubForm(SubForm.TYPE.FRIEND_OWAKARE_LIST);
							return base.Push(form);
						}
						if (this.apdat_.scene_.GetPetNum() > this.apdat_.scene_.GetPetNumMax())
						{
							if (!this.apdat_.CheckAlreadyEvent(84))
							{
								this.apdat_.ExecEvent(84, null, null);
							}
							dialog_ = new SubFormMonstermaxSub();
							((SubFormMonstermaxSub)dialog_).SetNum(this.apdat_.scene_.GetPetNum(), this.apdat_.scene_.GetPetNumMax());
							dialog_.dialogId_ = 102;
							return base.Push(dialog_);
						}
						if (this.apdat_.GetItemBoxNum() > this.apdat_.GetItemBoxNumMax())
						{
							this.dialog_ = new SubFormItemippaiSub();
							((SubFormItemippaiSub)this.dialog_).SetNum(this.apdat_.GetItemBoxNum(), this.apdat_.GetItemBoxNumMax());
							this.dialog_.dialogId_ = 101;
							return base.Push(this.dialog_);
						}
					}
				}
				this.errLine_ = 280;
				// Each pass adds 240 seconds to the game clock, so with one iteration per frame a
				// game day of 86400 seconds takes 360 passes, and 180 with two iterations.
				int timeStep = 240;
				ProgressTime(timeStep, frameCount);
				// customer_num_ is zeroed here and recounted from type-1 humans in the update loop
				// below, so spawning sees this pass's count.
				java.util.Vector<game.Map> townMapList = this.apdat_.scene_.GetTownMapList();
				for (int tm = 0; tm < townMapList.Size(); tm++)
				{
					game.Map townMap = townMapList.ElementAt(tm);
					townMap.customer_num_ = 0;
				}
				Human.MOVE_START_COUNT = 0;
				this.updateTime5_ = JSystem.CurrentTimeMillis() - sectionTime;
				sectionTime = JSystem.CurrentTimeMillis();
				// Control runs for every human before any Update; both loops walk from the end, so
				// a removal at the current index does not skip an element.
				for (int h = this.apdat_.humans_.Size() - 1; h >= 0; h--)
				{
					this.apdat_.humans_.ElementAt(h).Control();
				}
				this.errLine_ = 380;
				this.updateTime1_ = JSystem.CurrentTimeMillis() - sectionTime;
				sectionTime = JSystem.CurrentTimeMillis();
				for (int h = this.apdat_.humans_.Size() - 1; h >= 0; h--)
				{
					Human human = this.apdat_.humans_.ElementAt(h);
					human.Update();
					if (human.type_ == 1)
					{
						human.map_.customer_num_++;
					}
				}
				this.updateTime2_ = JSystem.CurrentTimeMillis() - sectionTime;
				sectionTime = JSystem.CurrentTimeMillis();
				for (int tm = 0; tm < townMapList.Size(); tm++)
				{
					game.Map townMap = townMapList.ElementAt(tm);
					townMap.Update();
					// Customer spawning needs a town map with flag 4 that is enabled and event 12
					// done: customer_interval_ counts down per pass, and at 0, with fewer than
					// customerMax customers present, a type-1 Human of a random customer character
					// appears at a random gate.
					if (townMap.data_.Check(4))
					{
						if (townMap.enable_)
						{
							if (this.apdat_.CheckAlreadyEvent(12))
							{
								if (townMap.customer_interval_ > 0)
								{
									townMap.customer_interval_--;
								}
								if (townMap.customer_interval_ <= 0)
								{
									int customerMax = 1;
									// customerMax eases from 4 toward 50 as GetBuildParamAll(2)
									// rises toward 1500 and doubles when IsEnableMachiOkoshi(0)
									// holds; the next interval is GetMonthFrame(1) divided by it
									// with a floor of 1, so with customerMax 8 about eight
									// arrivals fit in that span.
									customerMax = Graph.Easing(4, 50, 1500, townMap.GetBuildParamAll(2), 0);
									if (this.apdat_.scene_.IsEnableMachiOkoshi(0))
									{
										customerMax *= 2;
									}
									int baseCustomerMax = customerMax;
									if (townMap.customer_num_ < customerMax)
									{
										java.util.Vector<data.Character> allCustomerList = this.apdat_.GetAllCustomerList();
										if (allCustomerList != null && allCustomerList.Size() > 0)
										{
											int interval = AppData.GetMonthFrame(1) / baseCustomerMax;
											if (interval < 1)
											{
												interval = 1;
											}
											townMap.customer_interval_ = interval;
											if (baseCustomerMax != customerMax)
											{
												townMap.customer_interval_ = 10 + AppData.Random(10);
											}
											int index = AppData.Random(allCustomerList.Size());
											data.Character character = allCustomerList.ElementAt(index);
											int directionCount = 4;
											AppData.Random(directionCount);
											Human customer = new Human(1, character.id_);
											customer.SetMap(townMap, false);
											this.apdat_.humans_.AddElement(customer);
											int[] randomGate = customer.map_.GetRandomGate();
											customer.Appear(randomGate[0], randomGate[1]);
										}
									}
								}
							}
						}
					}
				}
				this.updateTime3_ = JSystem.CurrentTimeMillis() - sectionTime;
				sectionTime = JSystem.CurrentTimeMillis();
				// A focused human removed from humans_ this pass stops being the focus.
				if (this.focus_ != null && this.apdat_.humans_.IndexOf(this.focus_) == -1)
				{
					this.focus_ = null;
				}
				// Buildings of model type 16 update only when not under construction and never
				// mark a change; any other building whose Update returns true sets
				// buildingChanged. The flag is not reset between maps, so once set each later map
				// in the list also refreshes its model table and UpdateMichiganai and the
				// offscreen is reset.
				bool buildingChanged = false;
				for (int mi = 0; mi < this.apdat_.scene_.maps_.Size(); mi++)
				{
					game.Map sceneMap = this.apdat_.scene_.maps_.ElementAt(mi);
					for (int b = sceneMap.buildings_.Size() - 1; b >= 0; b--)
					{
						Building building = (Building)sceneMap.buildings_.ElementAt(b);
						if (building.GetModel().type_ == 16)
						{
							if (!building.IsConstructing())
							{
								building.Update();
							}
						}
						else if (building.Update())
						{
							buildingChanged = true;
						}
					}
					// The route map is refreshed every pass on maps with flag 4.
					if (sceneMap.data_.Check(4))
					{
						sceneMap.RefreshRouteMapDFS();
					}
					if (buildingChanged)
					{
						sceneMap.UpdateModelTable();
						sceneMap.UpdateMichiganai();
						this.ResetOffscreen();
					}
					bool rewardTaken = false;
					// A reward in state 0 is collected once its frame_ reaches 30: it moves to
					// state 2 and is added once to apdat_.battle_.rewards_, which must exist.
					// Type-1 rewards add a GET line with icon 1 for type-0 equips, 2 for other
					// equips, 3 for characters and 0 for items; the sound plays once per map
					// however many are taken.
					for (int rw = 0; rw < sceneMap.rewards_.Size(); rw++)
					{
						Reward reward = (Reward)sceneMap.rewards_.ElementAt(rw);
						reward.Update();
						if (reward.state_ == 0 && reward.frame_ >= 30)
						{
							reward.ChangeState(2);
							rewardTaken = true;
							if (!this.apdat_.battle_.rewards_.Contains(reward))
							{
								this.apdat_.battle_.rewards_.AddElement(reward);
								if (reward.type_ == 1)
								{
									string getText = null;
									int iconType = 0;
									if (reward.valueEquip_ != null)
									{
										iconType = ((reward.valueEquip_.equipData_.type_ == 0) ? 1 : 2);
										string format = Language.Japanese() ? LT("<0>GET!!") : LT("<0> GET!!");
										getText = StringUtil.Replace(format, reward.valueEquip_.equipData_.name_);
									}
									else if (reward.valueChara_ != null)
									{
										string format = Language.Japanese() ? LT("<0>GET!!") : LT("<0> GET!!");
										getText = StringUtil.Replace(format, reward.valueChara_.name_);
										iconType = 3;
									}
									else if (reward.valueItem_ != null)
									{
										string format = Language.Japanese() ? LT("<0>GET!!") : LT("<0> GET!!");
										getText = StringUtil.Replace(format, reward.valueItem_.name_);
										iconType = 0;
									}
									if (getText != null)
									{
										this.apdat_.scene_.AddTextHistory(this.map_, getText, null, -1, 0, iconType, false, 0);
									}
								}
							}
						}
					}
					if (rewardTaken)
					{
						this.apdat_.PlaySe(64);
					}
					// Ballets in state 1 are removed; walking backward keeps removal safe.
					for (int bl = sceneMap.ballets_.Size() - 1; bl >= 0; bl--)
					{
						Ballet ballet = (Ballet)sceneMap.ballets_.ElementAt(bl);
						ballet.Update();
						if (ballet.state_ == 1)
						{
							sceneMap.ballets_.RemoveElementAt(bl);
						}
					}
				}
				this.updateTime4_ = JSystem.CurrentTimeMillis() - sectionTime;
				sectionTime = JSystem.CurrentTimeMillis();
				if (this.action_ != -1)
				{
					Human myHuman = this.apdat_.GetMyHuman();
					if (this.drawFriendMenuBar_)
					{
						// Action 100 opens the chat input: action_ is cleared first because this
						// path returns before the common reset below, the network is told input
						// starts and text_ is emptied.
						if (this.action_ == 100)
						{
							this.action_ = -1;
							NetController netCtrl = network.NetController.GetInstance();
							if (netCtrl.IsConnectionActive())
							{
								netCtrl.ReadyInputText();
							}
							if (this.text_ == null)
							{
								this.text_ = string.Empty;
							}
							this.text_ = string.Empty;
							InputPanel panel = new InputPanel(system.BririlinText.LT(StringUtil.Replace(LT("ﾒｯｾｰｼﾞ(全角<0>文字)"), JString.ValueOf(20))), this.text_, PINCH_SACLE_PADDING, 2, (string)null);
							panel.SetItemName(system.BririlinText.LT(StringUtil.Replace(LT("ﾒｯｾｰｼﾞ(全角<0>文字)"), JString.ValueOf(20))).Trim());
							panel.Show(this.canvas_, new kfw.panel.MainPanel.OnFinishMethod((string ret) =>
							{
								try
								{
									// Callback: a non-empty result replaces text_ and blank text
									// does nothing; text failing IsEffectiveRegistName shows a
									// dialog; online text of 1 to 39 characters is sent after a
									// resume request; in English, 40 or more characters shows
									// another dialog. The finally block resumes the connection if
									// it is still suspended.
									if (ret != null && StringEx.Length(ret) > 0)
									{
										this.text_ = ret;
										Log.Info("##### 長さ：" + this.text_.Length + " " + PINCH_SACLE_PADDING, null);
									}

									if (StringEx.Length(this.text_.Trim()) == 0)
									{
										return;
									}else if (!system.friend.ui.FriendData.IsEffectiveRegistName(this.text_))
									{
										base.Push(SubForm.MakeDialog(system.BririlinText.LT("利用できない文字があります")));
										return;
									}else if (network.NetController.GetInstance().IsConnectionActive() && this.text_.Length > 0 && this.text_.Length < PINCH_SACLE_PADDING)
									{
										if (netCtrl.IsConnectionActive())
										{
											netCtrl.ConnectRequestResume();
											netCtrl.ConnectChatSendMessage(this.text_);
										}
									}
									else if (Language.English() && StringEx.Length(this.text_) >= PINCH_SACLE_PADDING)
									{
										base.Push(SubForm.MakeDialog(system.BririlinText.LT("内容を短くして下さい")));
										return;
									}
									return;
								}
								catch(System.Exception ex)
								{
									throw ex;
								}
								finally
								{
									if (netCtrl.IsConnectionActive() && netCtrl.Suspend)
									{
										netCtrl.ConnectRequestResume();
									}
								}
							}));
							return true;
						}
						// Actions 101 and 102 replace the friend menu bar with the action bar or
						// the friend bar.
						if (this.action_ == 101)
						{
							this.drawFriendMenuBar_ = false;
							this.drawActionBar_ = true;
							this.drawFriendBar_ = false;
						}
						else if (this.action_ == 102)
						{
							this.drawFriendMenuBar_ = false;
							this.drawActionBar_ = false;
							this.drawFriendBar_ = true;
							// The friend bar list, built only online, holds other visible humans
							// with friend data on the player's map inside the network window
							// rectangle, kept sorted by squared distance from the player; equal
							// distances keep arrival order because the insert test is strict.
							this.tmpFriendList_ = new java.util.Vector<Human>();
							if (network.NetController.GetInstance().IsConnectionActive())
							{
								for (int h = 0; h < this.apdat_.humans_.Size(); h++)
								{
									Human other = this.apdat_.humans_.ElementAt(h);
									if (other.friend_ != null)
									{
										if (other != myHuman)
										{
											if (other.Visible())
											{
												if (other.map_ == myHuman.map_)
												{
													if (network.NetController.GetInstance().CheckHitWindowRect(other.x_, other.y_))
													{
														bool inserted = false;
														float distance = (other.x_ - myHuman.x_) * (other.x_ - myHuman.x_) + (other.y_ - myHuman.y_) * (other.y_ - myHuman.y_);
														for (int f = 0; f < this.tmpFriendList_.Size(); f++)
														{
															Human listed = this.tmpFriendList_.ElementAt(f);
															float listedDistance = (listed.x_ - myHuman.x_) * (listed.x_ - myHuman.x_) + (listed.y_ - myHuman.y_) * (listed.y_ - myHuman.y_);
															if (distance < listedDistance)
															{
																this.tmpFriendList_.InsertElementAt(other, f);
																inserted = true;
																break;
															}
														}
														if (!inserted)
														{
															this.tmpFriendList_.AddElement(other);
														}
													}
												}
											}
										}
									}
								}
							}
						}
						else if (this.action_ == 103)
						{
							base.Push(new SubForm(SubForm.TYPE.FRIEND_RIREKI));
						}else if (this.action_ == 104)
						{
							base.Push(new SubForm(SubForm.TYPE.FRIEND_LIST_LOBBY));
						}
					}
					else if (this.drawActionBar_)
					{
						// action_ is used as an index into actionData_, and that entry's state_ is
						// applied to the player's human.
						myHuman.ChangeState((int)this.apdat_.actionData_[this.action_].state_, false);
					}
					else if (this.drawFriendBar_ && this.action_ < this.tmpFriendList_.Size())
					{
						// The first tap on a friend focuses it and keeps the cursor shown
						// (cursorHideWait_ int.MaxValue); a second tap on the focused friend opens
						// FRIEND_INFO with the whole list.
						Human selected = this.tmpFriendList_.ElementAt(this.action_);
						if (this.focus_ == selected)
						{
							SubForm friendInfo = new SubForm(SubForm.TYPE.FRIEND_INFO);
							friendInfo.human_ = this.tmpFriendList_.ElementAt(this.action_);
							friendInfo.ary1_ = (java.util.Vector)this.tmpFriendList_;
							this.action_ = -1;
							return base.Push(friendInfo);
						}
						this.focus_ = this.tmpFriendList_.ElementAt(this.action_);
						this.focusWait_ = 0;
						this.cursorHideWait_ = int.MaxValue;
					}
					this.action_ = -1;
				}
			}
			// The money and item effect counters tick down together while the main counter is
			// positive.
			if (this.apdat_.effMoneyFrame_ > 0)
			{
				this.apdat_.effMoneyFrame_--;
				this.apdat_.effMoneyAddValueFrame_--;
			}
			if (this.apdat_.effItemFrame_ > 0)
			{
				this.apdat_.effItemFrame_--;
				this.apdat_.effItemAddValueFrame_--;
			}
			// menuFrame_ counts up from 0 and is set to -1 once it reaches 240; int.MaxValue and
			// -1 stop the count, and OnTouchPad restarts it from 0 or rewinds it to 20.
			if (this.menuFrame_ >= 0 && this.menuFrame_ != int.MaxValue)
			{
				this.menuFrame_++;
				if (this.menuFrame_ >= 240)
				{
					this.menuFrame_ = -1;
				}
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
			return true;
		}
		/// <summary>
		/// Walks the player's human with the pad vector, or with the direction keys when the pad is
		/// idle (each key giving -1 or 1 on its axis), then puts the cursor on the human. It always
		/// returns true, so UpdateCursor's walk mode calls MoveCursor with keys disabled.
		/// </summary>
		public bool UpdateCursorWalkThrough()
		{
			bool up = false;
			bool down = false;
			bool left = false;
			bool right = false;
			if (this.padVec_.x_ < 0f)
			{
				left = true;
			}
			if (this.padVec_.x_ > 0f)
			{
				right = true;
			}
			if (this.padVec_.z_ < 0f)
			{
				up = true;
			}
			if (this.padVec_.z_ > 0f)
			{
				down = true;
			}
			float moveX = this.padVec_.x_;
			float moveZ = this.padVec_.z_;
			if (!left && !right && !up && !down)
			{
				up = this.canvas_.CheckKeyState(131072);
				down = this.canvas_.CheckKeyState(524288);
				left = this.canvas_.CheckKeyState(65536);
				right = this.canvas_.CheckKeyState(262144);
				if (up)
				{
					moveZ = -1f;
				}
				if (down)
				{
					moveZ = 1f;
				}
				if (left)
				{
					moveX = -1f;
				}
				if (right)
				{
					moveX = 1f;
				}
			}
			Human myHuman = this.apdat_.GetMyHuman();
			myHuman.Move(moveX, moveZ);
			this.SetCursor((int)myHuman.x_, (int)myHuman.y_);
			return true;
		}
		/// <summary>
		/// Picks the movement source by mode_ and returns whether the cursor moved. Movement stops
		/// focus tracking and shows the cursor for 100 frames; idle frames count padHideWait_ down
		/// and reset the acceleration counter, and once padHideWait_ is 0 the pad release count is
		/// cleared.
		/// </summary>
		public bool UpdateCursor()
		{
			bool moved = false;
			if (this.mode_ == 2)
			{
				// Mode 2: pad direction first, then keys and touch; on maps with flag 4 movement
				// also drops focus_.
				moved = this.MoveCursorPad(this.padVec_.x_, this.padVec_.z_);
				if (moved || this.MoveCursor())
				{
					moved = true;
					if (this.map_.data_.Check(4))
					{
						this.focus_ = null;
					}
					this.trackingFocus_ = false;
					this.cursorHideWait_ = 100;
				}
				else
				{
					if (this.padHideWait_ > 0)
					{
						this.padHideWait_--;
					}
					this.cursorPressCnt_ = 0;
				}
			}
			else if (this.mode_ == 1)
			{
				bool key = true;
				if (this.UpdateCursorWalkThrough())
				{
					key = false;
				}
				moved = this.MoveCursor(key);
				if (moved)
				{
					this.trackingFocus_ = false;
					this.cursorHideWait_ = 100;
				}
				else
				{
					if (this.padHideWait_ > 0)
					{
						this.padHideWait_--;
					}
					this.cursorPressCnt_ = 0;
				}
			}
			else
			{
				// Mode 0 has no pad, so it is hidden at once.
				this.padHideWait_ = 0;
				moved = this.MoveCursor();
				if (moved)
				{
					this.trackingFocus_ = false;
					this.cursorHideWait_ = 100;
				}
			}
			if (this.padHideWait_ == 0)
			{
				this.padTouchOffCount_ = 0;
			}
			return moved;
		}
		/// <summary>
		/// Moves the cursor one step in the pad direction, by touch edge scrolling, or by
		/// continuing a fling. Returns whether the cursor position changed; the fling path returns
		/// true regardless.
		/// </summary>
		public bool MoveCursorPad(float vx, float vy)
		{
			int dx = 0;
			int dy = 0;
			int step;
			int diagonalStep;
			// Step size grows while a direction is held: up to 3 presses it moves 3 straight or 4
			// diagonal, up to 20 presses 6 and 8, beyond that 12 and 10.
			if (this.cursorPressCnt_ <= 3)
			{
				step = 3;
				diagonalStep = 4;
			}
			else if (this.cursorPressCnt_ <= 20)
			{
				step = 6;
				diagonalStep = 8;
			}
			else
			{
				step = 12;
				diagonalStep = 10;
			}
			bool up = false;
			bool down = false;
			bool left = false;
			bool right = false;
			if (vx < 0f)
			{
				left = true;
			}
			if (vx > 0f)
			{
				right = true;
			}
			if (vy < 0f)
			{
				up = true;
			}
			if (vy > 0f)
			{
				down = true;
			}
			// Edge scrolling: with no pad direction, while touch 18 is held during a build drag, a
			// touch within 24 pixels of a view edge scrolls toward that edge; two edges at once
			// give a diagonal.
			bool edgeScroll = false;
			if (!up && !down && !left && !right && this.view_.CheckFirstTouch(18) && !this.isBuildTrack_ && this.touchBuildDrag_)
			{
				int lastTouchX = this.view_.lastTouchX;
				int lastTouchY = this.view_.lastTouchY;
				int viewW = this.VIEW_W;
				int viewH = this.VIEW_H;
				if (lastTouchY < this.VIEW_Y + 24)
				{
					up = true;
				}
				if (lastTouchX > this.VIEW_X + viewW - 24)
				{
					right = true;
				}
				if (lastTouchY > this.VIEW_Y + viewH - 24)
				{
					down = true;
				}
				if (lastTouchX < this.VIEW_X + 24)
				{
					left = true;
				}
				edgeScroll = (up || right || down || left);
			}
			// Diagonals move diagonalStep in x and half of it in y, for example (8, -4) up-right
			// in the middle tier; straight moves use step on one axis.
			if (right && up)
			{
				dx = diagonalStep;
				dy = -diagonalStep / 2;
			}
			else if (right && down)
			{
				dx = diagonalStep;
				dy = diagonalStep / 2;
			}
			else if (left && up)
			{
				dx = -diagonalStep;
				dy = -diagonalStep / 2;
			}
			else if (left && down)
			{
				dx = -diagonalStep;
				dy = diagonalStep / 2;
			}
			else if (up)
			{
				dy = -step;
			}
			else if (down)
			{
				dy = step;
			}
			else if (right)
			{
				dx = step;
			}
			else if (left)
			{
				dx = -step;
			}
			int prevCursorX = (int)this.apdat_.save_.ints[4];
			int prevCursorY = (int)this.apdat_.save_.ints[5];
			if (dx == 0 && dy == 0)
			{
				// No direction: continue a fling. The speed is added to the fractional
				// accumulator, then divided by 1.2, or by 100 when its length is 3 or less so the
				// next step is the last; components under 0.5 become 0. The whole part of the
				// accumulator moves the camera and the fraction is kept, so a speed of 10 moves
				// 10, 8, 7, 6 and so on.
				if (this.touchCameraSpeed_.GetX() != 0f || this.touchCameraSpeed_.GetZ() != 0f)
				{
					float decay = 1.2f;
					float speed = FastMath.Sqrt(this.touchCameraSpeed_.x_ * this.touchCameraSpeed_.x_ + this.touchCameraSpeed_.y_ * this.touchCameraSpeed_.y_ + this.touchCameraSpeed_.z_ * this.touchCameraSpeed_.z_);
					if (speed <= 3f)
					{
						decay = 100f;
					}
					this.touchCameraDecimal_.Add(this.touchCameraSpeed_);
					this.touchCameraSpeed_.Set(this.touchCameraSpeed_.GetX() / decay, this.touchCameraSpeed_.GetY() / decay, this.touchCameraSpeed_.GetZ() / decay);
					if (JMath.Abs(this.touchCameraSpeed_.GetX()) < 0.5f)
					{
						this.touchCameraSpeed_.SetX(0f);
					}
					if (JMath.Abs(this.touchCameraSpeed_.GetZ()) < 0.5f)
					{
						this.touchCameraSpeed_.SetZ(0f);
					}
					dx = (int)this.touchCameraDecimal_.GetX();
					dy = (int)this.touchCameraDecimal_.GetZ();
					this.touchCameraDecimal_.Add((float)(-dx), 0f, (float)(-dy));
					this.SetCameraPosition(this.camX_ + dx, this.camY_ + dy);
					// In states 0 and 1 a fling hides the cursor.
					if (this.state_ == 0 || this.state_ == 1)
					{
						this.cursorHideWait_ = 0;
					}
					return true;
				}
			}
			else
			{
				this.cursorPressCnt_++;
				// Edge scrolling moves cursor and camera by the same delta, each clamped on its
				// own, so the cursor keeps its place on screen until one of the clamps stops it.
				if (edgeScroll)
				{
					game.Map map = this.map_;
					int mapRight = map.viewX_ + map.viewW_;
					int mapBottom = map.viewY_ + map.viewH_;
					this.apdat_.save_.ints[4] = (SecureInt)AppData.Clamp((int)this.apdat_.save_.ints[4] + dx, map.viewX_, mapRight - 6);
					this.apdat_.save_.ints[5] = (SecureInt)AppData.Clamp((int)this.apdat_.save_.ints[5] + dy, map.viewY_, mapBottom - 6);
					this.camX_ = AppData.Clamp(this.camX_ + dx, map.viewX_, mapRight - this.GetGameWidth());
					this.camY_ = AppData.ClampMin(this.camY_ + dy, map.viewY_);
					this.camY_ = AppData.ClampMax(this.camY_, mapBottom - this.GetGameHeight());
				}
				else
				{
					// After a touch placed the cursor, it first goes back to the camera center so
					// key or pad movement starts from the middle of the screen.
					if (this.touchCursorRevision_)
					{
						this.apdat_.save_.ints[4] = (SecureInt)(this.camX_ + this.GetGameWidth() / 2);
						this.apdat_.save_.ints[5] = (SecureInt)(this.camY_ + this.GetGameHeight() / 2);
						this.touchCursorRevision_ = false;
					}
					this.SetCursor((int)this.apdat_.save_.ints[4] + dx, (int)this.apdat_.save_.ints[5] + dy);
				}
				// Any direct movement cancels a fling.
				this.touchCameraSpeed_.Set(0f, 0f, 0f);
			}
			bool moved = prevCursorX != (int)this.apdat_.save_.ints[4] || prevCursorY != (int)this.apdat_.save_.ints[5];
			// Every call counts cursorHideWait_ down by one, with 0 as the floor.
			this.cursorHideWait_ = AppData.ClampMin(this.cursorHideWait_ - 1, 0);
			return moved;
		}
		public bool MoveCursor()
		{
			return this.MoveCursor(true);
		}
		/// <summary>
		/// Same movement as MoveCursorPad, but the direction comes from the direction keys when key
		/// is true, and an idle call also resets the acceleration counter.
		/// </summary>
		public bool MoveCursor(bool key)
		{
			int dx = 0;
			int dy = 0;
			int step;
			int diagonalStep;
			if (this.cursorPressCnt_ <= 3)
			{
				step = 3;
				diagonalStep = 4;
			}
			else if (this.cursorPressCnt_ <= 20)
			{
				step = 6;
				diagonalStep = 8;
			}
			else
			{
				step = 12;
				diagonalStep = 10;
			}
			// Key bits 131072, 524288, 65536 and 262144 give up, down, left and right, the same
			// mapping UpdateCursorWalkThrough uses.
			bool up = key && this.canvas_.CheckKeyState(131072);
			bool down = key && this.canvas_.CheckKeyState(524288);
			bool left = key && this.canvas_.CheckKeyState(65536);
			bool right = key && this.canvas_.CheckKeyState(262144);
			bool edgeScroll = false;
			if (!up && !down && !left && !right && this.view_.CheckFirstTouch(18) && !this.isBuildTrack_ && this.touchBuildDrag_)
			{
				int lastTouchX = this.view_.lastTouchX;
				int lastTouchY = this.view_.lastTouchY;
				int viewW = this.VIEW_W;
				int viewH = this.VIEW_H;
				if (lastTouchY < this.VIEW_Y + 24)
				{
					up = true;
				}
				if (lastTouchX > this.VIEW_X + viewW - 24)
				{
					right = true;
				}
				if (lastTouchY > this.VIEW_Y + viewH - 24)
				{
					down = true;
				}
				if (lastTouchX < this.VIEW_X + 24)
				{
					left = true;
				}
				edgeScroll = (up || right || down || left);
			}
			if (right && up)
			{
				dx = diagonalStep;
				dy = -diagonalStep / 2;
			}
			else if (right && down)
			{
				dx = diagonalStep;
				dy = diagonalStep / 2;
			}
			else if (left && up)
			{
				dx = -diagonalStep;
				dy = -diagonalStep / 2;
			}
			else if (left && down)
			{
				dx = -diagonalStep;
				dy = diagonalStep / 2;
			}
			else if (up)
			{
				dy = -step;
			}
			else if (down)
			{
				dy = step;
			}
			else if (right)
			{
				dx = step;
			}
			else if (left)
			{
				dx = -step;
			}
			int prevCursorX = (int)this.apdat_.save_.ints[4];
			int prevCursorY = (int)this.apdat_.save_.ints[5];
			if (dx == 0 && dy == 0)
			{
				this.cursorPressCnt_ = 0;
				if (this.touchCameraSpeed_.GetX() != 0f || this.touchCameraSpeed_.GetZ() != 0f)
				{
					float decay = 1.2f;
					float speed = FastMath.Sqrt(this.touchCameraSpeed_.x_ * this.touchCameraSpeed_.x_ + this.touchCameraSpeed_.y_ * this.touchCameraSpeed_.y_ + this.touchCameraSpeed_.z_ * this.touchCameraSpeed_.z_);
					if (speed <= 3f)
					{
						decay = 100f;
					}
					this.touchCameraDecimal_.Add(this.touchCameraSpeed_);
					this.touchCameraSpeed_.Set(this.touchCameraSpeed_.GetX() / decay, this.touchCameraSpeed_.GetY() / decay, this.touchCameraSpeed_.GetZ() / decay);
					if (JMath.Abs(this.touchCameraSpeed_.GetX()) < 0.5f)
					{
						this.touchCameraSpeed_.SetX(0f);
					}
					if (JMath.Abs(this.touchCameraSpeed_.GetZ()) < 0.5f)
					{
						this.touchCameraSpeed_.SetZ(0f);
					}
					dx = (int)this.touchCameraDecimal_.GetX();
					dy = (int)this.touchCameraDecimal_.GetZ();
					this.touchCameraDecimal_.Add((float)(-dx), 0f, (float)(-dy));
					this.SetCameraPosition(this.camX_ + dx, this.camY_ + dy);
					if (this.state_ == 0 || this.state_ == 1)
					{
						this.cursorHideWait_ = 0;
					}
					return true;
				}
			}
			else
			{
				this.cursorPressCnt_++;
				if (edgeScroll)
				{
					game.Map map = this.map_;
					int mapRight = map.viewX_ + map.viewW_;
					int mapBottom = map.viewY_ + map.viewH_;
					this.apdat_.save_.ints[4] = (SecureInt)AppData.Clamp((int)this.apdat_.save_.ints[4] + dx, map.viewX_, mapRight - 6);
					this.apdat_.save_.ints[5] = (SecureInt)AppData.Clamp((int)this.apdat_.save_.ints[5] + dy, map.viewY_, mapBottom - 6);
					this.camX_ = AppData.Clamp(this.camX_ + dx, map.viewX_, mapRight - this.GetGameWidth());
					this.camY_ = AppData.ClampMin(this.camY_ + dy, map.viewY_);
					this.camY_ = AppData.ClampMax(this.camY_, mapBottom - this.GetGameHeight());
				}
				else
				{
					if (this.touchCursorRevision_)
					{
						this.apdat_.save_.ints[4] = (SecureInt)(this.camX_ + this.GetGameWidth() / 2);
						this.apdat_.save_.ints[5] = (SecureInt)(this.camY_ + this.GetGameHeight() / 2);
						this.touchCursorRevision_ = false;
					}
					this.SetCursor((int)this.apdat_.save_.ints[4] + dx, (int)this.apdat_.save_.ints[5] + dy);
				}
				this.touchCameraSpeed_.Set(0f, 0f, 0f);
			}
			bool moved = prevCursorX != (int)this.apdat_.save_.ints[4] || prevCursorY != (int)this.apdat_.save_.ints[5];
			this.cursorHideWait_ = AppData.ClampMin(this.cursorHideWait_ - 1, 0);
			return moved;
		}
		/// <summary>
		/// Hook that _draw calls before each blit; empty here.
		/// </summary>
		public virtual void UpdateOffscreenTopBar()
		{
		}
		/// <summary>
		/// Rebuilds z-sort list 1, the static layer: decoration tiles around the lot plus every
		/// chip and structure part that does not animate. StaticRender calls it, so it runs only
		/// after ResetOffscreen.
		/// </summary>
		public virtual void UpdateOffscreen()
		{
			this.errFunc_ = 3;
			this.errLine_ = 0;
			// Same save_.ints[10] flag as in Init; when non-zero it enables the extra layer-5 copy
			// of flagged parts below.
			bool highQuality = (int)this.apdat_.save_.ints[10] != 0;
			int offsetX = 0;
			int offsetY = 0;
			this.apdat_.ClearZSortObjects(1);
			game.Map map = this.map_;
			this.errLine_ = 10;
			// Decorations are kept only while their bounding rect touches the map view widened by
			// 96 units; each inner loop stops at the first cell outside, so a strip ends where it
			// leaves that area.
			int areaLeft = map.viewX_ - 96;
			int areaTop = map.viewY_ - 96;
			int areaRight = map.viewX_ + map.viewW_ + 96;
			int areaBottom = map.viewY_ + map.viewH_ + 96;
			int lotLeft = map.lotLeft_;
			int lotTop = map.lotTop_;
			int lotRight = map.lotRight_;
			int lotBottom = map.lotBottom_;
			int rowCount = map.lotBottom_ + 1;
			// Strip left of the lot: rows from lotBottom upward, columns lotLeft - 1, - 3, - 5 and
			// so on. Cell (x, y) draws at (24x, 24y), tiles in rows with even y shift 24 left so
			// rows stagger, and two model-5 pieces go at depth drawY - 144.
			for (int i = 0; i < rowCount; i++)
			{
				int cellX = lotLeft - 1 - 2 * i;
				for (int j = 0; j < rowCount; j++)
				{
					int cellY = lotBottom - j;
					int drawX = cellX * 24;
					int drawY = cellY * 24;
					int frame = 0;
					ResourceManager resourceManager = this.apdat_.chipModels_[174].GetResourceManager();
					int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[this.apdat_.chipModels_[174].seb_], drawX, drawY, frame);
					bool visible = areaLeft <= rect[0] + rect[2] && areaTop <= rect[1] + rect[3] && areaRight >= rect[0] && areaBottom >= rect[1];
					if (!visible)
					{
						break;
					}
					this.apdat_.InsertGameObject(1, 9, 1740000, drawY, this.apdat_.chipModels_[174].seb_, frame, drawX + ((cellY % 2 == 0) ? -24 : 0), drawY, 0, 0);
					int wallDepth = drawY;
					wallDepth -= 144;
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX, drawY, 0, 0);
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX - 24, drawY, 0, 0);
				}
			}
			// Four columns right of the lot at lotRight + 2, 4, 6 and 8; the model-174 tile is
			// left out on odd rows of the first of them.
			for (int k = 0; k < 4; k++)
			{
				int cellX = lotRight + 2 * (k + 1);
				for (int l = 0; l < rowCount; l++)
				{
					int cellY = lotBottom - l;
					int drawX = cellX * 24;
					int drawY = cellY * 24;
					int frame = 0;
					ResourceManager resourceManager = this.apdat_.chipModels_[174].GetResourceManager();
					int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[this.apdat_.chipModels_[174].seb_], drawX, drawY, frame);
					bool visible = areaLeft <= rect[0] + rect[2] && areaTop <= rect[1] + rect[3] && areaRight >= rect[0] && areaBottom >= rect[1];
					if (!visible)
					{
						break;
					}
					if (l % 2 != 1 || k != 0)
					{
						this.apdat_.InsertGameObject(1, 9, 1740000, drawY, this.apdat_.chipModels_[174].seb_, frame, drawX + ((cellY % 2 == 0) ? -24 : 0), drawY);
					}
					int wallDepth = drawY;
					wallDepth -= 144;
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX, drawY, 0, 0);
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX - 24, drawY, 0, 0);
				}
			}
			// Strips above and below the lot are ten rows each and lotRight / 2 + 9 cells wide,
			// starting 8 cells left of lotLeft; the top tiles sort at drawY - 168 and the walls of
			// both strips at drawY - 192.
			rowCount = map.lotRight_ / 2 + 8 + 1;
			for (int m = 0; m < 10; m++)
			{
				int cellY = lotTop - 1 - m;
				for (int n = 0; n < rowCount; n++)
				{
					int cellX = lotLeft - 8 + 2 * n - 1;
					int drawX = cellX * 24;
					int drawY = cellY * 24;
					int frame = 0;
					ResourceManager resourceManager = this.apdat_.chipModels_[174].GetResourceManager();
					int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[this.apdat_.chipModels_[174].seb_], drawX, drawY, frame);
					bool visible = areaLeft <= rect[0] + rect[2] && areaTop <= rect[1] + rect[3] && areaRight >= rect[0] && areaBottom >= rect[1];
					if (!visible)
					{
						break;
					}
					this.apdat_.InsertGameObject(1, 9, 1740000, drawY - 168, this.apdat_.chipModels_[174].seb_, frame, drawX + ((cellY % 2 == 0) ? -24 : 0), drawY, 0, 0);
					int wallDepth = drawY;
					wallDepth -= 192;
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX, drawY, 0, 0);
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX - 24, drawY, 0, 0);
				}
			}
			for (int m = 0; m < 10; m++)
			{
				int cellY = lotBottom + m + 1;
				for (int n = 0; n < rowCount; n++)
				{
					int cellX = lotLeft - 8 + 2 * n - 1;
					int drawX = cellX * 24;
					int drawY = cellY * 24;
					int frame = 0;
					ResourceManager resourceManager = this.apdat_.chipModels_[174].GetResourceManager();
					int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[this.apdat_.chipModels_[174].seb_], drawX, drawY, frame);
					bool visible = areaLeft <= rect[0] + rect[2] && areaTop <= rect[1] + rect[3] && areaRight >= rect[0] && areaBottom >= rect[1];
					if (!visible)
					{
						break;
					}
					this.apdat_.InsertGameObject(1, 9, 1740000, drawY, this.apdat_.chipModels_[174].seb_, frame, drawX + ((cellY % 2 == 0) ? -24 : 0), drawY, 0, 0);
					int wallDepth = drawY;
					wallDepth -= 192;
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX, drawY, 0, 0);
					this.apdat_.InsertGameObject(1, 9, 50000, wallDepth, this.apdat_.chipModels_[5].seb_, frame, drawX - 24, drawY, 0, 0);
				}
			}
			this.errLine_ = 20;
			MapChip[][] mapchips = map.mapchips_;
			int chipLeft = map.lotLeft_;
			int chipRight = map.lotRight_;
			int chipTop = map.lotTop_;
			// Each lot cell: the under-stack top goes in at drawY - 144, 24 less with Check(2),
			// when it has a model of its own, is not type 3 and has no parent; type-3 under-stacks
			// animate and MakeZSortMain adds them per frame.
			for (int chipBottom = map.lotBottom_, yi = chipTop; yi <= chipBottom; yi++)
			{
				for (int xi = chipLeft; xi <= chipRight; xi++)
				{
					MapChip mapChip = mapchips[yi][xi];
					if (mapChip == null)
					{
						continue;
					}
					Building building = mapChip.GetBuilding();
					ChipModel chipModel = (building != null) ? building.GetModel() : mapChip.GetModel();
					int frame = 0;
					int drawX = mapChip.drawX_ + offsetX;
					int drawY = mapChip.drawY_ + offsetY;
					int drawZ = 0;
					int alpha = 255;
					ModelObject underStackTop = mapChip.GetUnderStackTop();
					if (underStackTop != null && underStackTop.model_ != null && underStackTop.parentXi_ == -1)
					{
						ChipModel underModel = underStackTop.model_;
						frame = underStackTop.frame_;
						int underSeb = underModel.seb_;
						if (underModel.type_ != 3)
						{
							int depth = mapChip.drawY_;
							depth -= 144;
							if (underModel.Check(2))
							{
								depth -= 24;
							}
							// The object id packs model, row and column as id * 10000 + yi * 100 +
							// xi: model 12 at yi 3, xi 7 gives 120307, and ids stay distinct only
							// while rows and columns stay below 100.
							this.apdat_.InsertGameObject(1, 9, underModel.id_ * 10000 + yi * 100 + xi, depth, underSeb, frame, drawX, drawY, drawZ, -1, alpha, 100);
						}
					}
					// Buildings under construction get no statics because MakeZSortMain draws
					// their scaffold per frame; chips belonging to a parent are drawn by that
					// parent.
					if (building != null && building.IsConstructing())
					{
						continue;
					}
					if (chipModel == null || mapChip.GetParentXi() != -1)
					{
						continue;
					}
					frame = mapChip.GetFrame();
					drawY -= mapChip.GetHeight();
					this.errLine_ = 155;
					// The anchor chip is the bottom-right cell of its model's structure: part (sy,
					// sx) sits at row yi - (rows - 1) + sy and column xi - (cols - 1) + sx, so a
					// 2x3 model anchored at (10, 20) has its first part at (9, 18).
					for (int sy = 0; sy < chipModel.structure_.Length; sy++)
					{
						for (int sx = 0; sx < chipModel.structure_[sy].Length; sx++)
						{
							this.errLine_ = 160;
							int partId = chipModel.structure_[sy][sx];
							drawZ = 0;
							if (partId == -1)
							{
								continue;
							}
							ChipModel partModel = this.apdat_.chipModels_[partId];
							// Type-3 parts and parts with flag 268435456 animate and are added by
							// MakeZSortMain instead.
							if (partModel.type_ == 3 || partModel.Check(268435456))
							{
								continue;
							}
							MapChip partChip = map.mapchips_[yi - (chipModel.structure_.Length - 1) + sy][xi - (chipModel.structure_[sy].Length - 1) + sx];
							drawX = partChip.drawX_ + offsetX;
							drawY = partChip.drawY_ + offsetY - partChip.GetHeight();
							int layer = 9;
							int partSeb = partModel.seb_;
							int depth = partChip.drawY_;
							// Flag 4194304 adds the chip's z-sort offset, type 9 sorts 168
							// earlier, and type 10 goes in twice at depth - 48 and - 24 with last
							// argument 0 and then 1.
							if (partModel.Check(4194304))
							{
								depth += mapChip.GetZSortDepthOffset(frame, -1);
							}
							if (partModel.type_ == 9)
							{
								depth -= 168;
							}
							if (partModel.type_ == 10)
							{
								this.apdat_.InsertGameObject(1, layer, partModel.id_ * 10000 + yi * 100 + xi, depth - 48, partSeb, frame, drawX, drawY, drawZ, 0, alpha, 100);
								this.apdat_.InsertGameObject(1, layer, partModel.id_ * 10000 + yi * 100 + xi, depth - 24, partSeb, frame, drawX, drawY, drawZ, 1, alpha, 100);
							}
							else
							{
								// In the lobby, until quest 4 is cleared, a part with a boroiChip_
								// is drawn with that model instead.
								if (partModel.boroiChip_ != -1 && this == this.apdat_.frmLobby_ && !this.apdat_.questData_[4].clear_)
								{
									this.apdat_.InsertGameObject(1, layer, this.apdat_.chipModels_[partModel.boroiChip_].id_ * 10000 + yi * 100 + xi, depth, this.apdat_.chipModels_[partModel.boroiChip_].seb_, frame, drawX, drawY, drawZ, -1, alpha, 100);
								}
								else
								{
									this.apdat_.InsertGameObject(1, layer, partModel.id_ * 10000 + yi * 100 + xi, depth, partSeb, frame, drawX, drawY, drawZ, -1, alpha, 100);
								}
								// In high-quality mode parts with flag 8192 get a second copy on
								// layer 5, 16 deeper.
								if (highQuality && BitUtil.Check(partModel.flag_, 8192))
								{
									this.apdat_.InsertGameObject(1, 5, partModel.id_ * 10000 + yi * 100 + xi, depth + 16, partSeb, frame, drawX, drawY, drawZ, -1, alpha, 100);
								}
							}
						}
					}
				}
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
		/// <summary>
		/// Rebuilds lists 0 and 2 on every render: visible humans, construction scaffolds, animated
		/// under-stacks, per-frame building parts, speech bubbles, rewards and ballets. It sets
		/// VIEW_W and VIEW_H to the scaled game size for culling and restores them in finally.
		/// </summary>
		public virtual void MakeZSortMain()
		{
			this.errFunc_ = 5;
			this.errLine_ = 0;
			game.Map map = this.map_;
			int[] curCellLocation = this.GetCurCellLocation();
			bool noScene = !this.sceneMode_;
			int viewW = this.VIEW_W;
			int viewH = this.VIEW_H;
			int offX = this.VIEW_X - this.camX_;
			int offY = this.VIEW_Y - this.camY_;
			this.apdat_.ClearZSortObjects(0);
			this.apdat_.ClearZSortObjects(2);
			this.errLine_ = 10;
			// cursorChip is the chip under the cursor, or null when the cursor is off the lot;
			// type-9 buildings under it skip their marker.
			MapChip cursorChip = null;
			if (map.CheckLot(curCellLocation[0], curCellLocation[1]))
			{
				cursorChip = map.mapchips_[curCellLocation[1]][curCellLocation[0]];
			}
			try
			{
				this.VIEW_W = this.GetGameWidth();
				this.VIEW_H = this.GetGameHeight();
				this.errLine_ = 20;
				// Every human on this map gets draw_ reset; visible ones inside the view get draw_
				// set and RecordPosition. The cull box is 80 by 85 units scaled by the character's
				// scale percent, so at 100 it spans x - 40 to x + 40 and y - z - 85 to y - z;
				// paint info is refreshed either way.
				for (int i = 0; i < this.apdat_.humans_.Size(); i++)
				{
					Human human = this.apdat_.humans_.ElementAt(i);
					data.Character character = human.GetCharacter();
					human.draw_ = false;
					if (human.map_ == map)
					{
						if (human.Visible())
						{
							int x = (int)human.x_ - 40 * character.GetScale() / 100;
							int y = (int)human.y_ - (int)human.z_ - 85 * character.GetScale() / 100;
							int w = 80 * character.GetScale() / 100;
							int h = 85 * character.GetScale() / 100;
							if (this.VIEW_X <= offX + x + w && this.VIEW_Y <= offY + y + h && this.VIEW_X + this.VIEW_W >= offX + x && this.VIEW_Y + this.VIEW_H >= offY + y)
							{
								human.draw_ = true;
								human.RecordPosition();
								human.UpdatePaintInfo(0, 0);
							}
							else
							{
								human.UpdatePaintInfo(0, 0);
							}
						}
					}
				}
				this.errLine_ = 30;
				this.errLine_ = 40;
				MapChip[][] mapchips = map.mapchips_;
				// Cell range from the camera corners through GetCellLocation, widened by 4 cells
				// to the left and 10 to the right and below, and clamped to the lot; the loops
				// then index mapchips_ directly.
				int left = AppData.ClampMin((int)(map.GetCellLocation(this.camX_, this.camY_)[0] - 4), map.lotLeft_);
				int right = AppData.ClampMax((int)(map.GetCellLocation(this.VIEW_W + this.camX_, this.VIEW_H + this.camY_)[0] + 10), map.lotRight_);
				int top = AppData.ClampMin((int)map.GetCellLocation(this.VIEW_W + this.camX_, this.camY_)[1], map.lotTop_);
				int bottom = AppData.ClampMax((int)(map.GetCellLocation(this.camX_, this.VIEW_H + this.camY_)[1] + 10), map.lotBottom_);
				this.errLine_ = 50;
				for (int yi = top; yi <= bottom; yi++)
				{
					for (int xi = left; xi <= right; xi++)
					{
						MapChip mapChip = mapchips[yi][xi];
						int drawZ = 0;
						int alpha = 255;
						int drawX = mapChip.drawX_;
						int drawY = mapChip.drawY_ - mapChip.GetHeight();
						this.errLine_ = 60;
						ChipModel chipModel = mapChip.GetModel();
						Building building = mapChip.GetBuilding();
						// Per-chip hook for subclasses; empty here.
						this.MakeZSortChip(mapChip, offX, offY, 0);
						ResourceManager resourceManager = null;
						// Chips under construction draw model 0 with the build frame on layer 8 at
						// depth drawY + 4 when on screen and skip everything else.
						if (mapChip.IsConstructing())
						{
							this.errLine_ = 110;
							int depth = mapChip.drawY_ + 4;
							int buildFrame = mapChip.GetBuildFrame();
							chipModel = this.apdat_.chipModels_[0];
							resourceManager = chipModel.GetResourceManager();
							int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[(int)chipModel.seb_], offX + drawX, offY + drawY, buildFrame);
							if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
							{
								this.apdat_.InsertGameObject(0, 8, chipModel.id_ * 10000 + yi * 100 + xi, depth, (int)chipModel.seb_, buildFrame, drawX, drawY, 0);
							}
							continue;
						}
						this.errLine_ = 120;
						ChipModel underModel = mapChip.GetUnderStackTopModel();
						if (underModel != null && underModel.type_ == 3 && mapChip.GetUnderStackTop().parentXi_ == -1)
						{
							int underSeb = underModel.seb_;
							resourceManager = underModel.GetResourceManager();
							int depth = mapChip.drawY_;
							depth -= 144;
							int underFrame = mapChip.GetUnderStackTop().frame_;
							// Type-3 under-stacks switch between two consecutive seb entries every
							// 10 updates.
							if (this.update_ / 10 % 2 == 1)
							{
								underSeb++;
							}
							int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[underSeb], offX + drawX, offY + drawY, underFrame);
							if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
							{
								this.apdat_.InsertGameObject(0, 9, underModel.id_ * 10000 + yi * 100 + xi, depth, underSeb, underFrame, drawX, drawY, drawZ, -1, alpha, 100);
							}
						}
						this.errLine_ = 130;
						this.errLine_ = 140;
						this.errLine_ = 150;
						this.errLine_ = 160;
						if (mapChip.GetParentXi() != -1)
						{
							continue;
						}
						if (building != null)
						{
							this.errLine_ = 170;
							this.errLine_ = 180;
							// For each non-empty structure cell of a building the model's seb is
							// considered with that cell's depth; the frame is the building frame,
							// or animFrame_ wrapped to the part's frame count for type 8 and flag
							// 268435456.
							for (int sy = 0; sy < chipModel.structure_.Length; sy++)
							{
								for (int sx = 0; sx < chipModel.structure_[sy].Length; sx++)
								{
									this.errLine_ = 160;
									int partId = chipModel.structure_[sy][sx];
									drawZ = 0;
									MapChip partChip = map.mapchips_[yi - (chipModel.structure_.Length - 1) + sy][xi - (chipModel.structure_[sy].Length - 1) + sx];
									int depth = partChip.drawY_;
									this.errLine_ = 190;
									this.errLine_ = 200;
									this.errLine_ = 210;
									this.errLine_ = 220;
									if (partId == -1)
									{
										continue;
									}
									this.errLine_ = 230;
									this.errLine_ = 240;
									this.errLine_ = 250;
									ChipModel partModel = this.apdat_.chipModels_[partId];
									resourceManager = partModel.GetResourceManager();
									Seb partSeb = resourceManager.seb[(int)partModel.seb_];
									int frame = building.GetFrame();
									if (partModel.Check(4194304))
									{
										depth += mapChip.GetZSortDepthOffset(frame, -1);
									}
									this.errLine_ = 260;
									if (chipModel.type_ == 8)
									{
										frame = building.animFrame_ % partSeb.GetMaxFrame();
										int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[(int)chipModel.seb_], offX + drawX, offY + drawY, frame);
										if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
										{
											// In the lobby a type-8 building shows its boroiChip_
											// model while its termEvent_ has not happened, and
											// always when termEvent_ is -1.
											if (chipModel.boroiChip_ != -1 && this == this.apdat_.frmLobby_)
											{
												if (chipModel.termEvent_ == -1 || !this.apdat_.CheckAlreadyEvent(chipModel.termEvent_))
												{
													this.apdat_.InsertGameObject(0, 9, this.apdat_.chipModels_[chipModel.boroiChip_].id_ * 10000 + yi * 100 + xi, depth, (int)this.apdat_.chipModels_[chipModel.boroiChip_].seb_, frame, drawX, drawY, drawZ, -1, alpha, 100);
												}
												else
												{
													this.apdat_.InsertGameObject(0, 9, chipModel.id_ * 10000 + yi * 100 + xi, depth, (int)chipModel.seb_, frame, drawX, drawY, drawZ, 0, alpha, 100);
												}
											}
											else
											{
												this.apdat_.InsertGameObject(0, 9, chipModel.id_ * 10000 + yi * 100 + xi, depth, (int)chipModel.seb_, frame, drawX, drawY, drawZ, 0, alpha, 100);
											}
											if (this == this.apdat_.frmLobby_)
											{
												// Lobby type-8 buildings whose termEvent_ happened
												// also get their shop character: shopChara 0 uses
												// body seb 138, or 134 when state_ is 1 or 2, others
												// use seb 191, 192 or 193 for state 0, 1 and 2. A
												// blinking mark is added while IsNewMark holds.
												int shopChara = mapChip.GetModel().shopChara_;
												int sebId = 191;
												int sebFrame = 0;
												int[] zKaiwaPos = mapChip.GetZKaiwaPos();
												if (this.apdat_.CheckAlreadyEvent(chipModel.termEvent_))
												{
													if (shopChara == 0)
													{
														sebId = 138;
														if (building.state_ == 1)
														{
															sebId = 134;
														}
														else if (building.state_ == 2)
														{
															sebId = 134;
														}
														sebFrame = building.animFrame_ % this.apdat_.resBody_.seb[sebId].GetMaxFrame();
														this.apdat_.InsertGameObject(0, 19, shopChara, zKaiwaPos[1] + 1, sebId, sebFrame, zKaiwaPos[0], zKaiwaPos[1]);
														if (data.ChipModel.IsNewMark(chipModel.id_))
														{
															this.apdat_.InsertGameObject(0, 4, 0, zKaiwaPos[1] + 2, 45, this.update_ / 10 % 2, zKaiwaPos[0] - 10, zKaiwaPos[1] - 34);
														}
													}
													else
													{
														if (building.state_ == 1)
														{
															sebId = 192;
														}
														else if (building.state_ == 2)
														{
															sebId = 193;
														}
														sebFrame = building.animFrame_ % this.apdat_.resCom_.seb[sebId].GetMaxFrame();
														this.apdat_.InsertGameObject(0, 7, shopChara, zKaiwaPos[1] + 1, sebId, sebFrame, zKaiwaPos[0], zKaiwaPos[1]);
														if (data.ChipModel.IsNewMark(chipModel.id_))
														{
															this.apdat_.InsertGameObject(0, 4, 0, zKaiwaPos[1] + 2, 45, this.update_ / 10 % 2, zKaiwaPos[0] - 10, zKaiwaPos[1] - 34);
														}
													}
												}
											}
										}
									}
									else if (chipModel.type_ == 9)
									{
										// Type-9 buildings show seb 44 twice, with last argument 0
										// and 1, unless the cursor is on that building.
										if (cursorChip == null || building != cursorChip.GetBuilding())
										{
											this.apdat_.InsertGameObject(0, 4, 0, drawY + 24, 44, this.draw_ % this.apdat_.resCom_.seb[44].GetMaxFrame(), drawX - 72, drawY - 72, 0, 0);
											this.apdat_.InsertGameObject(0, 4, 0, drawY + 24, 44, this.draw_ % this.apdat_.resCom_.seb[44].GetMaxFrame(), drawX - 72, drawY - 72, 0, 1);
										}
									}
									else if (chipModel.Check(268435456))
									{
										this.errLine_ = 310;
										frame = building.animFrame_ % partSeb.GetMaxFrame();
										int[] rect = this.apdat_.GetBRectSeb(resourceManager.seb[(int)chipModel.seb_], offX + drawX, offY + drawY, frame);
										if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
										{
											this.apdat_.InsertGameObject(0, 9, chipModel.id_ * 10000 + yi * 100 + xi, depth, (int)chipModel.seb_, frame, drawX, drawY, drawZ, -1, alpha, 100);
										}
										this.errLine_ = 320;
									}
								}
							}
						}
						this.errLine_ = 350;
					}
				}
				this.errLine_ = 360;
				this.errLine_ = 370;
				// Building bubbles outside scene mode. The anchor point moves by half the block
				// count, taken from the structure when it has more than one cell; in state 0 a
				// fukidashiNo_ bubble shows, otherwise michiganai_ on a map with flag 4 shows
				// bubble 27.
				if (noScene)
				{
					this.errLine_ = 380;
					for (int n = 0; n < map.buildings_.Size(); n++)
					{
						Building building = (Building)map.buildings_.ElementAt(n);
						MapChip buildingChip = map.mapchips_[building.yi_][building.xi_];
						if (building.fukidashiNo_ != -1 || building.michiganai_)
						{
							int drawX = buildingChip.drawX_;
							int drawY = buildingChip.drawY_;
							int depth = buildingChip.drawY_ + 24;
							ChipModel model = building.GetModel();
							int fukidashiOffY = -30 - building.GetHeight();
							int blockNumX = model.GetWidthNum();
							int blockNumY = model.GetHeightNum();
							if (model.structure_.Length * model.structure_[0].Length > 1)
							{
								blockNumX = model.structure_[0].Length;
								blockNumY = model.structure_.Length;
							}
							drawX += -blockNumX * 24 / 2;
							drawY += -blockNumY * 24 / 2;
							if (this.state_ == 0 && building.fukidashiNo_ != -1)
							{
								int[] rect = this.apdat_.GetBRectFukidashi(drawX + 24, drawY + 24 + fukidashiOffY);
								if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0] + offX, rect[1] + offY, rect[2], rect[3]))
								{
									this.apdat_.InsertGameObject(0, 0, building.fukidashiTime_, depth, 0, building.fukidashiNo_, drawX + 24, drawY + 24 + fukidashiOffY, 0);
								}
							}
							else if (building.michiganai_ && map.data_.Check(4))
							{
								int[] rect = this.apdat_.GetBRectFukidashi(offX + drawX + 24, offY + drawY + 24 + fukidashiOffY);
								if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
								{
									this.apdat_.InsertGameObject(0, 0, building.fukidashiTime_, depth, 0, 27, drawX + 24, drawY + 24 + fukidashiOffY);
								}
							}
						}
					}
					this.errLine_ = 390;
					this.errLine_ = 400;
				}
				this.errLine_ = 410;
				Human myHuman = this.apdat_.GetMyHuman();
				for (int i = 0; i < this.apdat_.humans_.Size(); i++)
				{
					int[] rect = null;
					Human human = this.apdat_.humans_.ElementAt(i);
					if (human.map_ != map)
					{
						continue;
					}
					// Hidden humans only get a bubble, and only in state 0 outside scene mode
					// while in state 2 or 11 visiting a building whose model lacks Check(8).
					if (!human.Visible())
					{
						if (this.state_ == 0 && noScene)
						{
							int headX = human.headCenterX_;
							int headY = human.headTopY_;
							if (human.fukidashiNo_ != -1 && human.addParameterFrame_ <= 0)
							{
								if (human.state_ == 2 || human.state_ == 11)
								{
									if (human.visit_ != null && !human.visit_.GetModel().Check(8))
									{
										rect = this.apdat_.GetBRectFukidashi(offX + headX, offY + headY);
										if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
										{
											for (int p = 0; p < human.paintNum_; p++)
											{
												int[] paintInfo = human.paintInfo_[p];
												this.apdat_.InsertGameObject(0, 0, human.fukidashiTime_, paintInfo[2] + 4, 0, human.fukidashiNo_, headX, headY);
											}
										}
									}
								}
							}
						}
						continue;
					}
					if (!human.draw_)
					{
						continue;
					}
					// Humans with no sprite in paint slot 0 are skipped.
					if (human.paintInfo_[0][3] == -1)
					{
						continue;
					}
					rect = human.GetBoundingRect();
					if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, offX + rect[0], offY + rect[1], rect[2], rect[3]))
					{
						// Each paint slot goes in twice: as given, and on layer 2 at 24 less depth
						// with y set to the human's ground y; a -1 id becomes the human's index i.
						// Type-3 humans other than the player's kougeki_target_ get a bobbing
						// marker.
						for (int p = 0; p < human.paintNum_; p++)
						{
							int[] paintInfo = human.paintInfo_[p];
							if (paintInfo[1] == -1)
							{
								paintInfo[1] = i;
							}
							this.apdat_.InsertGameObject(0, paintInfo[0], paintInfo[1], paintInfo[2], paintInfo[3], paintInfo[4], paintInfo[5], paintInfo[6], 0);
							this.apdat_.InsertGameObject(0, 2, paintInfo[1], paintInfo[2] - 24, paintInfo[3], paintInfo[4], paintInfo[5], (int)human.y_, 0);
							if (human.type_ == 3 && myHuman.kougeki_target_ != human)
							{
								this.apdat_.InsertGameObject(0, 4, i, paintInfo[2] + 1, 9, 2, human.headCenterX_, human.headTopY_ - this.draw_ / 5 % 2 * 2 - 4);
							}
						}
					}
					if (this.state_ == 0 && noScene)
					{
						int headX = human.headCenterX_;
						int headY = human.headTopY_;
						if (human.fukidashiNo_ != -1 && human.addParameterFrame_ <= 0)
						{
							rect = this.apdat_.GetBRectFukidashi(offX + headX, offY + headY);
							if (BririlinMath.CheckHitRect(this.VIEW_X, this.VIEW_Y, this.VIEW_W, this.VIEW_H, rect[0], rect[1], rect[2], rect[3]))
							{
								for (int p = 0; p < human.paintNum_; p++)
								{
									int[] paintInfo = human.paintInfo_[p];
									this.apdat_.InsertGameObject(0, 0, human.fukidashiTime_, paintInfo[2] + 4, 0, human.fukidashiNo_, headX, headY);
								}
							}
						}
					}
				}
				for (int r = 0; r < this.map_.rewards_.Size(); r++)
				{
					Reward reward = (Reward)this.map_.rewards_.ElementAt(r);
					if (reward.state_ != 0 && reward.state_ != 1 && reward.state_ != 2)
					{
						continue;
					}
					float[] drawPos = reward.GetDrawPos();
					int rewardX = (int)drawPos[0];
					int rewardY = (int)(drawPos[1] - drawPos[2]);
					int depth = (int)drawPos[1];
					int alpha = 255;
					// Rewards close to disposal blink between alpha 75 and 255, every 2 frames
					// under 40 and every 4 under 80: disposeWait_ 28 gives 75 and 30 gives 255.
					if (reward.disposeWait_ != -1)
					{
						if (reward.state_ == 1 || reward.state_ == 0)
						{
							if (reward.disposeWait_ < 40)
							{
								alpha = ((reward.disposeWait_ / 2 % 2 == 0) ? 75 : 255);
							}
							else if (reward.disposeWait_ < 80)
							{
								alpha = ((reward.disposeWait_ / 4 % 2 == 0) ? 75 : 255);
							}
						}
					}
					// The base sprite is skipped only for collected type-0 rewards without a box;
					// the companion uses seb 7 frame 1 with a box and frame 0 otherwise, except
					// type 2, which shows its value as a number.
					if (reward.state_ != 2 || reward.type_ != 0 || reward.takarabakoFrame_ != -1)
					{
						this.apdat_.InsertGameObject(0, 4, r, depth, reward.GetSebId(), reward.GetSebFrame(), rewardX, rewardY, 16, -1, alpha, 100);
						if (reward.takarabakoFrame_ != -1 || reward.type_ == 1)
						{
							if (reward.takarabakoFrame_ != -1)
							{
								this.apdat_.InsertGameObject(0, 4, r, depth - 1, 7, 1, rewardX, (int)drawPos[1], 16, -1, alpha, 100);
							}
							else if (reward.type_ == 1)
							{
								this.apdat_.InsertGameObject(0, 4, r, depth - 1, 7, 0, rewardX, (int)drawPos[1], 16, -1, alpha, 100);
							}
						}
						else if (reward.type_ == 2)
						{
							int value = reward.value_;
							this.apdat_.InsertGameObject(0, 16, 1, depth + 24, 49, value, rewardX + 1, rewardY, 0);
						}
						else
						{
							this.apdat_.InsertGameObject(0, 4, r, depth - 1, 7, 0, rewardX, (int)drawPos[1], 16, -1, alpha, 100);
						}
					}
					// Collected rewards: type 1 shows a bouncing icon (frame 13 for characters, 11
					// for type-0 equips, 12 for type-1 equips, 10 otherwise); type 0 centres its
					// amount on a width of digits * 8 + 5, so 250 gives 29 and the number starts 6
					// left of rewardX.
					if (reward.state_ == 2)
					{
						if (reward.type_ == 1)
						{
							int iconFrame = 10;
							if (reward.valueChara_ != null)
							{
								iconFrame = 13;
							}
							else if (reward.valueEquip_ != null && reward.valueEquip_.equipData_.type_ == 0)
							{
								iconFrame = 11;
							}
							else if (reward.valueEquip_ != null && reward.valueEquip_.equipData_.type_ == 1)
							{
								iconFrame = 12;
							}
							this.apdat_.InsertGameObject(0, 4, r, depth + 1, 17, iconFrame, rewardX, rewardY - 25 + this.update_ / 4 % 2, 0);
						}
						else if (reward.type_ == 0)
						{
							int money = reward.value_;
							int numberWidth = AppData.GetFig(money) * 8 + 5;
							int numberX = rewardX - numberWidth / 2 + 8;
							int numberY = rewardY;
							this.apdat_.InsertGameObject(0, 4, r, depth + 1, reward.GetSebId(), reward.GetSebFrame(), numberX - 5, numberY, 0);
							this.apdat_.InsertGameObject(0, 16, 65, depth + 1, 49, money, numberX, numberY, 0);
						}
					}
				}
				for (int b = 0; b < map.ballets_.Size(); b++)
				{
					Ballet ballet = (Ballet)map.ballets_.ElementAt(b);
					// Finished or still-waiting ballets are skipped; equip ballets go on layer 11,
					// skill ballets on layer 12 with their alpha, the rest on layer 12.
					if (ballet.state_ == 1)
					{
						continue;
					}
					if (ballet.wait_ > 0)
					{
						continue;
					}
					float[] drawPos = ballet.GetDrawPos();
					int balletX = (int)drawPos[0];
					int balletY = (int)(drawPos[1] - drawPos[2]);
					int depth = (int)drawPos[1] + 1;
					if (ballet.equipData_ != null)
					{
						this.apdat_.InsertGameObject(0, 11, b, depth, ballet.GetSebId(), ballet.GetSebFrame(), balletX, balletY, 0);
					}
					else if (ballet.skillData_ != null)
					{
						this.apdat_.InsertGameObject(0, 12, b, depth, ballet.GetSebId(), ballet.GetSebFrame(), balletX, balletY, 0, -1, ballet.GetAlpha(), 100);
					}
					else
					{
						this.apdat_.InsertGameObject(0, 12, b, depth, ballet.GetSebId(), ballet.GetSebFrame(), balletX, balletY, 0);
					}
				}
			}
			catch (System.Exception ex)
			{
				// Errors are logged and swallowed; finally still restores the view size.
				Log.Error(ex);
			}
			finally
			{
				this.VIEW_W = viewW;
				this.VIEW_H = viewH;
			}
			this.errLine_ = 470;
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
		public virtual void MakeZSortChip(MapChip chip, int offX, int offY, int zlist)
		{
		}
		public override void Draw(bririlin.unity.ui.Graphics g)
		{
			base.Draw(g);
			long startTime = JSystem.CurrentTimeMillis();
			this.VIEW_W = this.view_.GetGameWidth() - this.VIEW_X;
			this.VIEW_H = this.view_.GetGameHeight() - this.VIEW_Y;
			bool covered = false;
			// Walks down from the top form while the forms above are sub-forms (id 4); if one of
			// them covers the whole window this form draws nothing. The first form of another kind
			// ends the search.
			for (int i = this.formMan_.GetFormIndex(this), j = this.formMan_.GetFormsNum() - 1; j > i; j--)
			{
				FormBase form = this.formMan_.GetForm(j);
				if (form.GetId() != 4)
				{
					break;
				}
				SubForm subForm = (SubForm)form;
				if (SubForm.configData_[subForm.type_].windowId_ == WINDOW.ALL)
				{
					covered = true;
					break;
				}
			}
			if (covered)
			{
				return;
			}
			// scale_ is clamped to the range up to max + 40 here, and SetScale clamps again to the
			// real maximum, moving the camera and resetting the offscreen only when the value
			// changes.
			int scale = AppData.Clamp(this.scale_, this.GetScaleMin(), this.GetScaleMax() + 40);
			if (scale != this.scale_)
			{
				this.SetScale(scale);
			}
			try
			{
				this._draw(g);
				this._draw_after(g);
			}
			catch (System.Exception)
			{
				// Logs the progress marker in debug builds, then rethrows so the caller still sees
				// the error.
				if (Config.DEBUG)
				{
					Log.Info("errLine=" + this.errLine_, null);
				}
				throw;
			}
			if (this.apdat_.IsTopForm(this))
			{
				this.apdat_.DrawAutoSaveInfo(g);
			}
			if (this.apdat_.IsTopForm(this))
			{
				NetController netController = network.NetController.GetInstance();
				// Debug overlay drawn only for the top form, with network counters and the draw,
				// render and update times in milliseconds.
				if (Config.SHOW_DEBUG && GamePad.debugButtonMode_ == 1 && !GamePad.GetInstance().hide_ && !GamePad.GetInstance().hideDebugButton_ && !this.formMan_.IsPause())
				{
					g.PushFont(8);
					g.SetColor(netController.IsConnectedUDP() ? bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 255) : bririlin.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
					g.DrawString("C " + ANetworkClient.lastCmdId_, (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 36), 4);
					g.DrawString(string.Concat(new string[]
					{
						"U ",
						netController.IsConnectedUDP() ? LT("●") : "-",
						" ",
						netController.IsOnlineQuestPlaying() ? LT("●") : "-",
						" ",
						netController.IsQuestLeader() ? LT("●") : "-"
					}), (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 45), 4);
					g.DrawString(string.Concat(new object[]
					{
						"R ",
						netController.GetReceiveDataSizePerSecondUDP(),
						"/",
						netController.GetReceiveDataSizeTotalUDP(),
						" ",
						netController.GetReceivePacketPerSecond(),
						"/",
						netController.GetReceivePacketPerTotal()
					}), (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 54), 4);
					g.DrawString(string.Concat(new object[]
					{
						"S ",
						netController.GetSendDataSizePerSecondUDP(),
						"/",
						netController.GetSendDataSizeTotalUDP(),
						" ",
						netController.GetSendPacketPerSecond(),
						"/",
						netController.GetSendPacketPerTotal()
					}), (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 63), 4);
					if (netController.IsConnectionActive())
					{
						g.DrawString("B " + netController.rudp_.reliable_buffer_.Size(), (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 72), 4);
					}
					this.drawTime_ = JSystem.CurrentTimeMillis() - startTime;
					g.DrawString("D " + this.drawTime_, (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 99), 4);
					g.DrawString("R " + this.renderTime_, (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 108), 4);
					g.DrawString("U " + this.updateTime_, (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 117), 4);
					g.DrawString(string.Concat(new object[]
					{
						"H ",
						AppData.GetYear(),
						" ",
						AppData.GetMonth(),
						" ",
						AppData.GetDate(),
						" ",
						AppData.GetHour()
					}), (float)(this.VIEW_W - 2), (float)(this.VIEW_Y + 2 + 126), 4);
					g.PopFont();
				}
			}
			if (this.apdat_.IsTopForm(this))
			{
				this.DrawHomeIndicatorBG(g);
			}
		}
		/// <summary>
		/// Copies a game-size region (view size * 100 / scale_) from the offscreen and stretches it
		/// over the view rectangle, which is how zoom shows: at 200, a 240-unit region fills 480
		/// pixels.
		/// </summary>
		public virtual void _draw(bririlin.unity.ui.Graphics g)
		{
			this.errFunc_ = 2;
			this.errLine_ = 0;
			this.UpdateOffscreenTopBar();
			g.DrawScaledImage(this.offGameScreen_.Image, (float)this.VIEW_X, (float)this.VIEW_Y, (float)this.VIEW_W, (float)this.VIEW_H, this.VIEW_X, this.VIEW_Y, this.GetGameWidth(), this.GetGameHeight());
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
		/// <summary>
		/// For the top form: in state 0 the text history at the right from y 28, or reversed at the
		/// left from y 0 on the battle form, hidden while the friend menu bar is open. In modes 1
		/// and 2 the visible pad is drawn with its unscaled coordinates converted to screen by
		/// scale_ / 100.
		/// </summary>
		protected virtual void _draw_after(bririlin.unity.ui.Graphics g)
		{
			this.errLine_ = 10;
			if (this.apdat_.IsTopForm(this))
			{
				if (this.state_ == 0)
				{
					if (this == this.apdat_.frmBattle_)
					{
						this.DrawTextHistory(g, this.apdat_.scene_.history_, 0, true);
					}
					else
					{
						if (!this.drawFriendMenuBar_)
						{
							this.DrawTextHistory(g, this.apdat_.scene_.history_, 28, false);
						}
					}
				}
				if (this.mode_ == 1 || this.mode_ == 2)
				{
					if (this.padHideWait_ > 0)
					{
						if (this.padCenterX_ != int.MaxValue)
						{
							float centerX = (this.padCenterX_ + this.VIEW_X) * this.scale_ / 100f;
							float centerY = (this.padCenterY_ + this.VIEW_Y) * this.scale_ / 100f;
							float touchX = (this.padTouchX_ + this.VIEW_X) * this.scale_ / 100f;
							float touchY = (this.padTouchY_ + this.VIEW_Y) * this.scale_ / 100f;
							this.apdat_.resInterface_.seb[80].DrawFrame(g, centerX, centerY, this.apdat_.resInterface_.img, 0, 0);
							this.apdat_.resInterface_.seb[80].DrawFrame(g, touchX, touchY, this.apdat_.resInterface_.img, 0, 1);
						}
					}
				}
			}
		}
		protected void DrawTopInfo(bririlin.unity.ui.Graphics g)
		{
			this.apdat_.DrawTopInfo(g);
		}
		/// <summary>
		/// Draws the bottom bar background across the full width and returns its top edge,
		/// BTM_BAR_HEIGHT above the view bottom.
		/// </summary>
		protected int DrawBottomInfoDefault(bririlin.unity.ui.Graphics g, bool outrange, bool noScene)
		{
			int bottom = this.VIEW_Y + this.VIEW_H;
			int gameWidth = this.view_.GetGameWidth();
			int x = 0;
			int barTop = bottom - BTM_BAR_HEIGHT;
			this.apdat_.DrawSebScale(g, (float)x, (float)(bottom - BTM_BAR_HEIGHT), this.apdat_.resCom_.seb[39], 0, gameWidth, -1);
			return barTop;
		}
		/// <summary>
		/// Bottom info in states 0 and 1 for the top form outside scene mode. Layout assumes a
		/// 240-wide panel centred in the view: left is (width - 240) / 2 + 8, so 128 for a 480-wide
		/// view.
		/// </summary>
		protected virtual int DrawBottomInfo(bririlin.unity.ui.Graphics g, int xi, int yi, bool outrange, bool noScene)
		{
			int bottom = this.VIEW_Y + this.VIEW_H;
			int gameWidth = this.view_.GetGameWidth();
			int left = (gameWidth - 240) / 2 + 4 + 4;
			int width = 222;
			int barTop = bottom - BTM_BAR_HEIGHT;
			int textY = bottom - 14;
			this.DrawBottomInfoDefault(g, outrange, noScene);
			g.PushFont(10);
			if (this.apdat_.IsTopForm(this) && noScene)
			{
				if (this.state_ == 0 || this.state_ == 1)
				{
					MapChip mapChip = null;
					Building building = null;
					if (this.focus_ == null)
					{
						int[] curCellLocation = this.GetCurCellLocation();
						if (this.map_.CheckLot(curCellLocation[0], curCellLocation[1]))
						{
							mapChip = this.map_.mapchips_[curCellLocation[1]][curCellLocation[0]];
						}
						if (mapChip != null)
						{
							building = mapChip.GetBuilding();
						}
					}
					// cd, when set, overrides the building under the cursor, even while a human is
					// focused.
					if (this.cd != null)
					{
						building = this.cd.GetBuilding();
					}
					if (building != null)
					{
						ChipModel model = building.GetModel();
						if (this.focus_ == null)
						{
							if (model.Check(32))
							{
								g.DrawString(model.name_, (float)(left + 6), (float)textY, 1, AppData.COLOR_BLACK);
								int paramWidth = 42;
								if (!building.IsConstructing())
								{
									for (int i = 0; i < 2; i++)
									{
										// Parameter panels for params 2 and 3 sit 42 apart near
										// the right of the panel: with left 128 they land at x 252
										// and 294.
										int paramX = left + (width - 2 * paramWidth) - 4 + i * paramWidth - 10;
										int paramY = bottom - 16;
										int paramNo = i + 2;
										this.apdat_.resCom_.seb[165].DrawFrame(g, (float)paramX, (float)paramY, this.apdat_.resCom_.img, paramNo, -1);
										int param = building.GetParam(paramNo);
										this.apdat_.DrawNumImage(g, 7, string.Empty, (long)param, string.Empty, paramX + 15 + 12, paramY + 2, 0, 2);
									}
								}
								if (!model.Check(134217728))
								{
									if (!model.Check(2048))
									{
										this.apdat_.DrawFukidashiShitashimi(g, this.VIEW_W - 50, barTop - 1, building);
									}
								}
							}
						}
					}
					else
					{
						// With more than one town enabled, the bar shows the town label and
						// animated arrows and registers its left and right halves as touch areas
						// with values 138072 and 138073.
						if (this.apdat_.scene_.GetEnableTownMapList().Size() > 1)
						{
							int townIndex = this.apdat_.scene_.GetTownMapList().IndexOf(this.map_);
							string text = StringUtil.Replace(LT("<0> <1>丁目"), (string)this.apdat_.save_.strs[0] + "\t" + (townIndex + 1));
							TextLayout.Draw(g, text, (float)this.VIEW_X, (float)textY, (float)(this.VIEW_W - 25), 12f, AppData.COLOR_BLACK, 0, 2);
							this.apdat_.resInterface_.seb[79].DrawFrame(g, (float)(20 - this.update_ % 20 / 5), (float)(barTop + 11 + 1), this.apdat_.resInterface_.img, 0, -1);
							this.apdat_.resInterface_.seb[79].DrawFrame(g, (float)(this.VIEW_W - 25 - 20 + this.update_ % 20 / 5), (float)(barTop + 11 + 1), this.apdat_.resInterface_.img, 1, -1);
							GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, 0, barTop, this.VIEW_W / 2, BTM_BAR_HEIGHT, 138072);
							GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGCMD, this.VIEW_W / 2, barTop, this.VIEW_W / 2, BTM_BAR_HEIGHT, 138073);
						}
					}
				}
			}
			g.PopFont();
			return barTop;
		}
		/// <summary>
		/// Draws a character bar for types 0 and 2 unless flag bit 32 is set, and returns the bar's
		/// top: type 2 shows rank, attribute and level, type 0 shows the job icon and level, plus
		/// the sub job when present.
		/// </summary>
		public int DrawCharacterInfo(bririlin.unity.ui.Graphics g, Human human)
		{
			int bottom = this.VIEW_Y + this.VIEW_H;
			int gameWidth = this.view_.GetGameWidth();
			int left = (gameWidth - 240) / 2 + 4 + 4;
			int right = 228;
			int barTop = bottom - BTM_BAR_HEIGHT;
			int textY = bottom - 14;
			g.PushFont(10);
			if (!BitUtil.Check(human.flag_, 32))
			{
				if (human.type_ == 0 || human.type_ == 2)
				{
					this.apdat_.DrawSebScale(g, 0f, (float)(bottom - BTM_BAR_HEIGHT), this.apdat_.resCom_.seb[39], 0, gameWidth, -1);
					if (human.type_ == 2)
					{
						human.Draw(g, left + 12, bottom - 3 + human.GetCharacter().popupOffY_, 2, 0, null);
						g.DrawString(MyFormBase.LF("10,,"), human.GetName(), (float)(left + 24), (float)textY, 1, AppData.COLOR_BLACK);
						this.apdat_.resCom_.seb[30].DrawFrame(g, (float)(right - 62), (float)(textY - 1), this.apdat_.resCom_.img, human.GetRank(), -1);
						this.apdat_.resCom_.seb[236].DrawFrame(g, (float)(right - 61 + 10), (float)(textY - 1), this.apdat_.resCom_.img, human.GetKougekiZokusei(), -1);
						this.apdat_.DrawLevelMini(g, human.GetPetLevel(), human.GetPetLevelMax(), right - 40, textY, 17, this.update_);
					}
					else
					{
						human.Draw(g, left + 12, bottom + 7, 2, 0, null);
						g.DrawString(MyFormBase.LF("10,,"), human.GetName(), (float)(left + 24), (float)textY, 1, AppData.COLOR_BLACK);
						if (human.GetJobSubData() == null)
						{
							this.apdat_.resCom_.seb[77].DrawFrame(g, (float)(right - 53), (float)(textY - 2), this.apdat_.resCom_.img, human.GetJobData().icon_, -1);
							this.apdat_.DrawLevelMini(g, human.GetJobLevel(), data.JobData.GetLevelMax(), right - 40, textY - 1, 1, -1);
						}
						else
						{
							this.apdat_.resCom_.seb[77].DrawFrame(g, (float)(right - 53), (float)(textY - 2), this.apdat_.resCom_.img, human.GetJobSubData().icon_, -1);
							this.apdat_.DrawLevelMini(g, human.GetJobSubLevel(), data.JobData.GetLevelMax(), right - 40, textY, 1, -1);
							this.apdat_.resCom_.seb[77].DrawFrame(g, (float)(right - 93), (float)(textY - 2), this.apdat_.resCom_.img, human.GetJobData().icon_, -1);
							this.apdat_.DrawLevelMini(g, human.GetJobLevel(), data.JobData.GetLevelMax(), right - 80, textY, 1, -1);
						}
					}
				}
			}
			g.PopFont();
			return barTop;
		}
		public override bool Resume()
		{
			base.Resume();
			return true;
		}
		public override bool Finish()
		{
			base.Finish();
			// Disposes the offscreen render target and nulls it so nothing renders into a released
			// texture, then resets the orientation.
			if (this.offGameScreen_ != null)
			{
				this.offGameScreen_.Dispose();
			}
			this.offGameScreen_ = null;
			this.app_.ResetOrientation();
			return true;
		}
		public void ChangeState(int state)
		{
			this.SetStateSoftLabel(state);
			// Leaving state 0 clears the pad; every state change also drops the pending dialog
			// outcome and cd.
			if (state != 0)
			{
				this.ClearTouchPad();
			}
			this.frame_ = 0;
			this.select_ = 0;
			this.dialog_ = null;
			this.state_ = state;
			this.isBuildTrack_ = false;
			this.cd = null;
		}
		public void SetStateSoftLabel(int state)
		{
			// state indexes softLabels_, so only 0, 1 and 2 are valid; a null row leaves the
			// labels unchanged.
			MyFormEditor.SoftLabel.SOFT[] labels = this.softLabels_[state];
			if (labels != null)
			{
				MyFormEditor.SoftLabel.SOFT leftLabel = labels[0];
				MyFormEditor.SoftLabel.SOFT rightLabel = labels[1];
				base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[leftLabel], MyFormEditor.SoftLabel.softLabels_[rightLabel], null, null);
			}
		}
		public void ProgressTime(int add, int frameCount)
		{
			// save_.ints[3] holds seconds of the day, [2] the day 0 to 3, [1] the month 0 to 11
			// and [0] the year. 86300 plus 240 gives 86540, so the day advances and 140 remains;
			// the loop also copes with an add larger than a day.
			int prevTime = (int)this.apdat_.save_.ints[3];
			this.apdat_.save_.ints[3] = (SecureInt)((int)this.apdat_.save_.ints[3] + add);
			while ((int)this.apdat_.save_.ints[3] >= 86400)
			{
				this.apdat_.save_.ints[2] = (SecureInt)((int)this.apdat_.save_.ints[2] + 1);
				this.apdat_.save_.ints[3] = (SecureInt)((int)this.apdat_.save_.ints[3] - 86400);
				if ((int)this.apdat_.save_.ints[2] >= 4)
				{
					this.apdat_.save_.ints[2] = (SecureInt)0;
					this.apdat_.save_.ints[1] = (SecureInt)((int)this.apdat_.save_.ints[1] + 1);
					if ((int)this.apdat_.save_.ints[1] >= 12)
					{
						this.apdat_.save_.ints[1] = (SecureInt)0;
						this.apdat_.save_.ints[0] = (SecureInt)((int)this.apdat_.save_.ints[0] + 1);
					}
				}
			}
			int prevClock = this.apdat_.GetTime(prevTime);
			int clock = this.apdat_.GetTime();
			int dayLength = 86400;
			int prevOfDay = prevClock % dayLength;
			int nowOfDay = clock % dayLength;
			// autoSave_ is set when GetTime moves from below half a day to half a day or more
			// within this call.
			if (prevOfDay < dayLength / 2 && nowOfDay >= dayLength / 2)
			{
				this.autoSave_ = true;
			}
			// save_.ints[15] ramps by one per pass toward 40 at night and toward 0 otherwise, so a
			// full change takes 40 passes.
			if (this.apdat_.CheckNightTime())
			{
				this.apdat_.save_.ints[15] = (SecureInt)AppData.Clamp((int)this.apdat_.save_.ints[15] + 1, 0, 40);
				return;
			}
			this.apdat_.save_.ints[15] = (SecureInt)AppData.Clamp((int)this.apdat_.save_.ints[15] - 1, 0, 40);
		}
		/// <summary>
		/// Starts a catch toward a human: it becomes the focus with tracking on, the cursor eases
		/// toward it from its current position, and state 1 ends the animation in state 0.
		/// </summary>
		public void StartCatch(Human human, bool hide_cursor = false)
		{
			this.focus_ = human;
			this.catchHuman_ = human;
			this.catchMapChip_ = null;
			this.catchFrame_ = 0;
			this.catchStartCursorX_ = (int)this.apdat_.save_.ints[4];
			this.catchStartCursorY_ = (int)this.apdat_.save_.ints[5];
			this.ChangeState(1);
			this.catchStartScale_ = 0;
			this.trackingFocus_ = true;
			this.catchEndCursorX_ = int.MaxValue;
			this.catchEndCursorY_ = int.MaxValue;
			this.catchEndState_ = -1;
			this.catch_end_hide_cursor_ = hide_cursor;
		}
		/// <summary>
		/// Starts a catch toward a chip's center in state 1 with focus and tracking off;
		/// hide_cursor hides the cursor during the animation.
		/// </summary>
		public void StartCatch(MapChip mc, bool hide_cursor = false)
		{
			this.focus_ = null;
			this.catchHuman_ = null;
			this.catchMapChip_ = mc;
			this.catchFrame_ = 0;
			this.catchStartCursorX_ = (int)this.apdat_.save_.ints[4];
			this.catchStartCursorY_ = (int)this.apdat_.save_.ints[5];
			this.catchStartScale_ = 0;
			this.catchEndCursorX_ = int.MaxValue;
			this.catchEndCursorY_ = int.MaxValue;
			this.catchEndState_ = -1;
			this.ChangeState(1);
			this.trackingFocus_ = false;
			this.catch_end_hide_cursor_ = hide_cursor;
		}
		/// <summary>
		/// Build-track catch toward an explicit point: state_ is not changed, isBuildTrack_ drives
		/// the animation in _update, and state becomes 0 and then state when it ends.
		/// </summary>
		public void StartCatch(MapChip mc, int tx, int ty, int state)
		{
			this.focus_ = null;
			this.catchHuman_ = null;
			this.catchMapChip_ = mc;
			this.catchFrame_ = 0;
			this.catchStartCursorX_ = (int)this.apdat_.save_.ints[4];
			this.catchStartCursorY_ = (int)this.apdat_.save_.ints[5];
			this.catchStartScale_ = 0;
			this.catchEndCursorX_ = tx;
			this.catchEndCursorY_ = ty;
			this.catchEndState_ = state;
			this.isBuildTrack_ = true;
			this.trackingFocus_ = false;
		}
		public override int GetTouchValue(int type, int index)
		{
			// Only the upper 16 bits select the field and the low bits are ignored, so 1245187
			// reads action_; unmatched types go to the base form with the masked type.
			type = (int)((long)type & 4294901760L);
			switch (type)
			{
			case 851968:
				return (int)this.menuCommand_;
			case 131072:
				return this.select_;
			case 917504:
				return this.page_;
			case 1179648:
				return this.mode_;
			case 1245184:
				return this.action_;
			}
			return base.GetTouchValue(type, index);
		}
		public override void SetTouchValue(int type, int value)
		{
			// Same keys as GetTouchValue; the low 16 bits of type are dropped before the match.
			type = (int)((long)type & 4294901760L);
			switch (type)
			{
			case 851968:
				this.menuCommand_ = (MyFormEditor.SoftLabel.SOFT)value;
				break;
			case 131072:
				this.select_ = value;
				break;
			case 917504:
				this.page_ = value;
				break;
			case 1179648:
				this.mode_ = value;
				break;
			case 1245184:
				this.action_ = value;
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}
		/// <summary>
		/// Friend bar entries built by action 102; _update and DrawFriendList index it with action_
		/// and the page offset.
		/// </summary>
		public java.util.Vector<Human> tmpFriendList_;
		protected FriendForm friendForm_;
		public const int FRIEND_MENU0 = 100;
		public const int FRIEND_MENU1 = 101;
		public const int FRIEND_MENU2 = 102;
		public const int FRIEND_MENU3 = 103;
		public const int FRIEND_MENU4 = 104;
		/// <summary>
		/// Labels for the five friend menu entries, in the order of action ids 100 to 104 that
		/// DrawFriendMenu registers.
		/// </summary>
		public static readonly string[] FRIEND_MENU_TEXT = new string[]{Language.LT("ﾁｬｯﾄ", string.Empty), Language.LT("ｱｸｼｮﾝ", string.Empty), Language.LT("周りの\nフレンド", string.Empty), Language.LT("すれちがい\n履歴", string.Empty), Language.LT("ﾌﾚﾝﾄﾞ\n一覧", string.Empty)};
		public string text_;
		internal long lastKeyTime_;
		internal long diffKeyTime_;
		internal long drawTime_;
		internal long renderTime_;
		internal long updateTime_;
		internal long updateTime1_;
		internal long updateTime2_;
		internal long updateTime3_;
		internal long updateTime4_;
		internal long updateTime5_;
		protected int preTouchX_;
		protected int preTouchY_;
		public bool touchDragCamera_;
		/// <summary>
		/// Fling velocity on x and z; touchCameraDecimal_ keeps the fraction not yet applied, and
		/// touchCameraPoint_ holds up to five recent drag deltas, newest first.
		/// </summary>
		internal Vector3D touchCameraSpeed_ = new Vector3D();
		internal Vector3D touchCameraDecimal_ = new Vector3D();
		internal bririlin.unity.util.FastVector touchCameraPoint_ = new bririlin.unity.util.FastVector();
		/// <summary>
		/// Cleared on touch-down and pinch in this class; while set, holding touch 18 near a view
		/// edge scrolls the cursor.
		/// </summary>
		internal bool touchBuildDrag_;
		public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e)
		{
			this.errFunc_ = 10;
			this.errLine_ = 0;
			// Soft-label touches on component 28 close the bars unless the command is ACTION or
			// MODORU_FRIEND_MENU; touches on other components close them unless their value
			// carries the action key 1245184, so tapping a bar item keeps the bars open.
			if (e.component.id == 28)
			{
				if ((e.component.value & 4294901760L) == 851968L)
				{
					MyFormEditor.SoftLabel.SOFT command = (MyFormEditor.SoftLabel.SOFT)(e.component.value & 65535L);
					if (command != MyFormEditor.SoftLabel.SOFT.ACTION && command != MyFormEditor.SoftLabel.SOFT.MODORU_FRIEND_MENU)
					{
						this.drawActionBar_ = false;
						this.drawFriendBar_ = false;
						this.drawFriendMenuBar_ = false;
					}
				}
			}
			else if ((e.component.value & 4294901760L) != 1245184L)
			{
				this.drawActionBar_ = false;
				this.drawFriendBar_ = false;
				this.drawFriendMenuBar_ = false;
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
			return true;
		}
		public virtual void OnTouchCamera(int type, int v, bririlin.unity.surface.TouchEvent e)
		{
			this.errFunc_ = 11;
			this.errLine_ = 0;
			// Screen to map: x adds e.x * 100 / scale_ to camX_, y first subtracts VIEW_Y. At
			// scale 200 with camX_ 300, e.x 100 gives 350; drag deltas are scaled the same way.
			int touchX = this.camX_ + e.x * 100 / this.scale_;
			int touchY = this.camY_ + (e.y - this.VIEW_Y) * 100 / this.scale_;
			float moveX = (float)(e.dx * 100 / this.scale_);
			float moveY = (float)(e.dy * 100 / this.scale_);
			switch (type)
			{
			case 0:
			{
				this.errLine_ = 10;
				// Touch-down resets the drag history and fling, starts a camera drag and locks it
				// until the finger moves 4 pixels. In states 0 and 1 the cursor jumps to the touch
				// point, and a focus not under it is dropped.
				this.touchCameraPoint_.RemoveAllElements();
				this.touchCameraSpeed_.Set(0f, 0f, 0f);
				this.touchDragCamera_ = true;
				this.touchBuildDrag_ = false;
				this.cursorHideWait_ = 0;
				this.buildDownX_ = e.x;
				this.buildDownY_ = e.y;
				this.isBuildTrack_ = false;
				this.buildLock_ = true;
				this.touchBuildDragFrame_ = 0;
				this.preTouchX_ = (int)this.apdat_.save_.ints[4];
				this.preTouchY_ = (int)this.apdat_.save_.ints[5];
				if (this.state_ == 0 || this.state_ == 1)
				{
					this.apdat_.save_.ints[4] = (SecureInt)touchX;
					this.apdat_.save_.ints[5] = (SecureInt)touchY;
					this.touchCursorRevision_ = true;
					Human human = this.GetHuman(-1);
					if (cfg.MyConfig.SCRIPT_TEST)
					{
						human = null;
					}
					if (this.focus_ != null && this.focus_ != human)
					{
						this.focus_ = null;
						this.focusWait_ = 0;
					}
				}
				if (this.state_ == 0)
				{
					game.Map map = this.map_;
					int[] cellLocation = map.GetCellLocation(touchX, touchY);
					int cellX = cellLocation[0];
					int cellY = cellLocation[1];
					// A touch-down on a building in state 0 keeps the cursor shown.
					if (map.CheckLot(cellX, cellY) && map.mapchips_[cellY][cellX].GetBuilding() != null)
					{
						this.cursorHideWait_ = 100;
					}
				}
				break;
			}
			case 8:
			{
				if (UnityEngine.Input.touchCount >= 2)
				{
					break;
				}
				this.errLine_ = 20;
				// Moves under 4 pixels from touch-down are ignored while the lock holds; the first
				// larger move releases it.
				if (this.buildLock_ && JMath.Abs(this.buildDownX_ - e.x) < 4 && JMath.Abs(this.buildDownY_ - e.y) < 4)
				{
					break;
				}
				this.buildLock_ = false;
				if (this.touchDragCamera_)
				{
					if (this.touchCursorRevision_)
					{
						this.SetCursor(this.camX_ + this.GetGameWidth() / 2, this.camY_ + this.GetGameHeight() / 2);
						this.touchCursorRevision_ = false;
					}
					// The camera moves opposite the finger so the map follows it; a step longer
					// than 25 units sets touchSkip_.
					if (moveX * moveX + moveY * moveY > 625f)
					{
						this.touchSkip_ = true;
					}
					this.cursorHideWait_ = 0;
					this.SetCameraPosition(this.camX_ - (int)moveX, this.camY_ - (int)moveY);
				}
				if (this.touchBuildDrag_)
				{
					this.apdat_.save_.ints[4] = (SecureInt)touchX;
					this.apdat_.save_.ints[5] = (SecureInt)touchY;
					this.touchCursorRevision_ = true;
				}
				int[] point = null;
				// History keeps the five most recent deltas newest first, recycling the oldest
				// array once five are held; Update drops one from the end every frame.
				if (this.touchCameraPoint_.Size() < 5)
				{
					point = new int[]
					{
						(int)moveX,
						(int)moveY
					};
				}
				else
				{
					point = (int[])this.touchCameraPoint_.LastElement();
					point[0] = (int)moveX;
					point[1] = (int)moveY;
					this.touchCameraPoint_.RemoveElementAt(this.touchCameraPoint_.Size() - 1);
				}
				this.touchCameraPoint_.InsertElementAt(point, 0);
				this.cd = null;
				break;
			}
			case 5:
			{
				this.errLine_ = 30;
				break;
			}
			case 1:
			{
				this.errLine_ = 40;
				if (this.touchCameraPoint_.Size() > 0 && this.touchDragCamera_)
				{
					// Fling speed is the release delta minus the newest recorded delta; a squared
					// length of 9 or less gives no fling. When the release carries no motion, the
					// fling continues the last drag, matching SetCameraPosition's direction.
					int[] firstPoint = (int[])this.touchCameraPoint_.FirstElement();
					int speedX = (int)moveX - firstPoint[0];
					int speedY = (int)moveY - firstPoint[1];
					int speedSq = speedX * speedX + speedY * speedY;
					if (speedSq <= 9)
					{
						this.touchCameraSpeed_.Set(0f, 0f, 0f);
					}
					else
					{
						this.touchCameraSpeed_.Set((float)speedX, 0f, (float)speedY);
					}
					this.touchCameraDecimal_.Set(0f, 0f, 0f);
				}
				this.touchDragCamera_ = false;
				int[] curCellLocation = this.GetCurCellLocation();
				game.Map map = this.map_;
				if (map.CheckLot(curCellLocation[0], curCellLocation[1]))
				{
					Human touchedHuman = this.GetHuman(touchX, touchY, -1);
					MapChip mapChip = map.mapchips_[curCellLocation[1]][curCellLocation[0]];
					if (mapChip.GetParentXi() != -1)
					{
						mapChip = map.mapchips_[mapChip.GetParentYi()][mapChip.GetParentXi()];
					}
					if (touchedHuman != null && BitUtil.Check(touchedHuman.flag_, 32))
					{
						touchedHuman = null;
					}
					if (this.state_ == 0 || this.state_ == 1)
					{
						// With no drag samples left the release counts as a tap: tapping empty
						// ground clears the focus, tapping a new human focuses it, recentres the
						// cursor and starts a catch toward it.
						if (this.touchCameraPoint_.Size() == 0)
						{
							if (touchedHuman == null)
							{
								this.focus_ = null;
								this.focusWait_ = 0;
							}
							else if (this.focus_ != touchedHuman)
							{
								this.focus_ = touchedHuman;
								this.focusWait_ = 6;
								this.trackingFocus_ = false;
								TouchEffect touchEffect = view_.AddEffect(2, 0, 0, -1, null);
								touchEffect.arg_ = this.focus_;
								this.apdat_.save_.ints[4] = (SecureInt)(this.camX_ + this.GetGameWidth() / 2);
								this.apdat_.save_.ints[5] = (SecureInt)(this.camY_ + this.GetGameHeight() / 2);
								this.StartCatch(this.focus_, false);
								break;
							}
						}
					}
					ChipModel chipModel = mapChip.GetModel();
					if (chipModel == null)
					{
						this.cd = null;
					}
					else if (this.state_ == 0)
					{
						// In state 0 the first tap on a chip remembers it and a second tap on the
						// same chip sends key click 1048576; in other states the chip is
						// remembered only when no chip catch is running.
						if (mapChip == this.cd)
						{
							this.canvas_.KeyClick(1048576);
						}
						else
						{
							this.cd = mapChip;
						}
					}
					else if (this.catchMapChip_ == null && mapChip != this.cd)
					{
						this.cd = mapChip;
					}
				}
				else if (this.state_ != 0)
				{
					this.cd = null;
				}
				break;
			}
			case 12:
			{
				this.errLine_ = 50;
				this.touchBuildDrag_ = false;
				// Pinch: pinchScaleValue_ moves by e.pinch within the range up to max + 40, and
				// the dead band maps it to a scale, for example 150 to 110.
				this.pinchScaleValue_ = AppData.Clamp(this.pinchScaleValue_ + e.pinch, this.GetScaleMin(), this.GetScaleMax() + 40);
				int scale = this.pinchScaleValue_;
				if (scale > 100)
				{
					scale = AppData.ClampMin(scale - 40, 100);
				}
				this.SetScale(scale);
				this.touchDragCamera_ = false;
				this.cd = null;
				break;
			}
			case 6:
				break;
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
		public virtual void OnTouchPad(int type, int v, bririlin.unity.surface.TouchEvent e)
		{
			this.errFunc_ = 11;
			this.errLine_ = 0;
			int touchX = this.camX_ + e.x * 100 / this.scale_;
			int touchY = this.camY_ + (e.y - this.VIEW_Y) * 100 / this.scale_;
			float moveX = (float)(e.dx * 100 / this.scale_);
			float moveY = (float)(e.dy * 100 / this.scale_);
			switch (type)
			{
			case 0:
			{
				// A touch restarts the menuFrame_ count from 0 after it expired, or rewinds it to
				// 20 while it is between 20 and 229.
				if (this.menuFrame_ != int.MaxValue)
				{
					if (this.menuFrame_ >= 20 && this.menuFrame_ < 230)
					{
						this.menuFrame_ = 20;
					}
					else if (this.menuFrame_ == -1)
					{
						this.menuFrame_ = 0;
					}
				}
				this.errLine_ = 10;
				this.touchCameraPoint_.RemoveAllElements();
				this.touchCameraSpeed_.Set(0f, 0f, 0f);
				this.touchDragCamera_ = true;
				this.touchBuildDrag_ = false;
				this.cursorHideWait_ = 0;
				this.buildDownX_ = e.x;
				this.buildDownY_ = e.y;
				this.isBuildTrack_ = false;
				this.buildLock_ = true;
				this.touchBuildDragFrame_ = 0;
				this.preTouchX_ = (int)this.apdat_.save_.ints[4];
				this.preTouchY_ = (int)this.apdat_.save_.ints[5];
				// Multi-touch skips pad placement but keeps the drag reset above.
				if (UnityEngine.Input.touchCount >= 2)
				{
					break;
				}
				this.TouchGameObject(touchX, touchY);
				int padX = AppData.Clamp((e.x - this.VIEW_X) * 100 / this.scale_, 0, this.VIEW_W * 100 / this.scale_);
				int padY = AppData.Clamp((e.y - this.VIEW_Y) * 100 / this.scale_, 0, this.VIEW_H * 100 / this.scale_);
				// A touch within 10 units of the existing pad center keeps that pad; otherwise the
				// pad moves to the touch.
				if (padX < this.padCenterX_ - 10 || padX > this.padCenterX_ + 10 || padY < this.padCenterY_ - 10 || padY > this.padCenterY_ + 10)
				{
					this.padCenterX_ = padX;
					this.padCenterY_ = padY;
					this.padTouchX_ = this.padCenterX_;
					this.padTouchY_ = this.padCenterY_;
				}
				this.cursorHideWait_ = 100;
				this.padHideWait_ = 100;
				break;
			}
			case 13:
			{
				this.cursorHideWait_ = 100;
				this.padHideWait_ = 100;
				break;
			}
			case 8:
			{
				if (UnityEngine.Input.touchCount >= 2)
				{
					break;
				}
				this.errLine_ = 20;
				this.cd = null;
				int padRadius = 50;
				// The knob is clamped to a square of ±50 around the center, then pulled back to
				// the circle of radius 50 along the normalised direction.
				this.padTouchX_ = AppData.Clamp((e.x - this.VIEW_X) * 100 / this.scale_, this.padCenterX_ - padRadius, this.padCenterX_ + padRadius);
				this.padTouchY_ = AppData.Clamp((e.y - this.VIEW_Y) * 100 / this.scale_, this.padCenterY_ - padRadius, this.padCenterY_ + padRadius);
				this.padVec_.Set((float)(this.padTouchX_ - this.padCenterX_), 0f, (float)(this.padTouchY_ - this.padCenterY_));
				if (this.padVec_.x_ != 0f || this.padVec_.z_ != 0f)
				{
					this.padVec_.Normalize();
				}
				float distance = BririlinMath.Sqrt((long)((this.padTouchX_ - this.padCenterX_) * (this.padTouchX_ - this.padCenterX_) + (this.padTouchY_ - this.padCenterY_) * (this.padTouchY_ - this.padCenterY_)));
				if (distance > (float)padRadius)
				{
					this.padTouchX_ = this.padCenterX_ + (int)(this.padVec_.x_ * (float)padRadius);
					this.padTouchY_ = this.padCenterY_ + (int)(this.padVec_.z_ * (float)padRadius);
				}
				Vector3D axisX = new Vector3D(1f, 0f, 0f);
				double padLength = System.Math.Sqrt((double)(this.padVec_.x_ * this.padVec_.x_ + this.padVec_.z_ * this.padVec_.z_));
				double axisLength = System.Math.Sqrt((double)(axisX.x_ * axisX.x_ + axisX.z_ * axisX.z_));
				bool movedX = false;
				bool movedY = false;
				// Each axis counts only after 14 units; inside the dead zone on both axes the
				// direction is zero.
				int deadZone = 14;
				if (this.padCenterX_ < this.padTouchX_)
				{
					movedX = (System.Math.Abs(this.padTouchX_ - this.padCenterX_) >= deadZone);
				}
				else
				{
					movedX = (System.Math.Abs(this.padCenterX_ - this.padTouchX_) >= deadZone);
				}
				if (this.padCenterY_ < this.padTouchY_)
				{
					movedY = (System.Math.Abs(this.padTouchY_ - this.padCenterY_) >= deadZone);
				}
				else
				{
					movedY = (System.Math.Abs(this.padCenterY_ - this.padTouchY_) >= deadZone);
				}
				if (!movedX && !movedY)
				{
					this.padVec_.x_ = 0f;
					this.padVec_.z_ = 0f;
				}
				else
				{
					if (padLength > 0.0 && axisLength > 0.0)
					{
						// Angle from the +x axis, turned into 0..360 using the sign of the cross
						// product, so down on screen is 90 and up is 270.
						double dot = (double)this.padVec_.x_ * axisX.x_ + (double)this.padVec_.z_ * axisX.z_;
						double cross = (double)this.padVec_.x_ * axisX.z_ - (double)this.padVec_.z_ * axisX.x_;
						double cos = dot / (padLength * axisLength);
						double radian = System.Math.Acos(cos);
						double degree = radian * 180.0 / 3.1415926535897931;
						double angle = degree;
						if (cross > 0.0)
						{
							angle = 180.0 + (180.0 - degree);
						}
						int direction = -1;
						// rangeEnd is always rangeStart minus 315, so each test takes the wrap
						// branch and the eight 45-degree sectors come out right only because i is
						// tested in ascending order: a drag to (+20, -20) gives 315 degrees and
						// sector 7, up-right.
						for (int i = 0; i < 8; i++)
						{
							double rangeStart = 337.5 + 45.0 * (double)i;
							double rangeEnd = rangeStart + 45.0 - 360.0;
							if (rangeStart < rangeEnd)
							{
								if (angle >= rangeStart && angle < rangeEnd)
								{
									direction = i;
									break;
								}
							}
							else
							{
								if (angle >= rangeStart || angle < rangeEnd)
								{
									direction = i;
									break;
								}
							}
						}
						// Sectors map to unnormalised directions starting at right and turning
						// clockwise on screen: right, down-right, down, down-left, left, up-left,
						// up, up-right.
						if (direction == 0)
						{
							this.padVec_.x_ = 1f;
							this.padVec_.z_ = 0f;
						}
						else if (direction == 1)
						{
							this.padVec_.x_ = 1f;
							this.padVec_.z_ = 1f;
						}
						else if (direction == 2)
						{
							this.padVec_.x_ = 0f;
							this.padVec_.z_ = 1f;
						}
						else if (direction == 3)
						{
							this.padVec_.x_ = -1f;
							this.padVec_.z_ = 1f;
						}
						else if (direction == 4)
						{
							this.padVec_.x_ = -1f;
							this.padVec_.z_ = 0f;
						}
						else if (direction == 5)
						{
							this.padVec_.x_ = -1f;
							this.padVec_.z_ = -1f;
						}
						else if (direction == 6)
						{
							this.padVec_.x_ = 0f;
							this.padVec_.z_ = -1f;
						}
						else if (direction == 7)
						{
							this.padVec_.x_ = 1f;
							this.padVec_.z_ = -1f;
						}
					}
					else
					{
						this.padVec_.x_ = 0f;
						this.padVec_.z_ = 0f;
					}
				}
				this.padHideWait_ = 100;
				break;
			}
			case 5:
			{
				this.errLine_ = 30;
				if (this.touchCameraPoint_.Size() == 0)
				{
					// A tap on the pad that produced no drag and left the knob at the center calls
					// OnPadClick, but only after at least one earlier release.
					if (this.padTouchOffCount_ > 0 && this.padTouchX_ == this.padCenterX_ && this.padTouchY_ == this.padCenterY_)
					{
						this.OnPadClick();
					}
				}
				break;
			}
			case 1:
			{
				// Release: same fling computation as OnTouchCamera, then the knob returns to the
				// center and the release is counted.
				if (this.touchCameraPoint_.Size() > 0 && this.touchDragCamera_)
				{
					int[] firstPoint = (int[])this.touchCameraPoint_.FirstElement();
					int speedX = (int)moveX - firstPoint[0];
					int speedY = (int)moveY - firstPoint[1];
					int speedSq = speedX * speedX + speedY * speedY;
					if (speedSq <= 9)
					{
						this.touchCameraSpeed_.Set(0f, 0f, 0f);
					}
					else
					{
						this.touchCameraSpeed_.Set((float)speedX, 0f, (float)speedY);
					}
					this.touchCameraDecimal_.Set(0f, 0f, 0f);
				}
				this.touchDragCamera_ = false;
				this.ResetTouchPadDragState();
				this.padTouchOffCount_++;
				break;
			}
			case 12:
			{
				// Pinch zooms only in mode 2; in every mode a pinch removes the pad.
				if (this.mode_ == 2)
				{
					this.touchBuildDrag_ = false;
					this.pinchScaleValue_ = AppData.Clamp(this.pinchScaleValue_ + e.pinch, this.GetScaleMin(), this.GetScaleMax() + 40);
					int scale = this.pinchScaleValue_;
					if (scale > 100)
					{
						scale = AppData.ClampMin(scale - 40, 100);
					}
					this.SetScale(scale);
					this.touchDragCamera_ = false;
					this.cd = null;
				}
				this.ClearTouchPad();
				break;
			}
			case 6:
			{
				this.ResetTouchPadDragState();
				break;
			}
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
		protected virtual void OnPadClick()
		{
		}
		public void ClearTouchPad()
		{
			// Puts the pad back to its not-placed state (int.MaxValue) and zeroes the direction
			// and release count.
			this.padTouchX_ = (this.padCenterX_ = int.MaxValue);
			this.padTouchY_ = (this.padCenterY_ = int.MaxValue);
			this.padTouchOffCount_ = 0;
			this.ResetTouchPadDragState();
		}
		protected void ResetTouchPadDragState()
		{
			// Returns the knob to the center and zeroes the direction, leaving the pad in place.
			this.padTouchX_ = this.padCenterX_;
			this.padTouchY_ = this.padCenterY_;
			this.padVec_.Set(0f, 0f, 0f);
		}
		/// <summary>
		/// Hook for subclasses on pad touch-down; returns false here.
		/// </summary>
		protected virtual bool TouchGameObject(int touchX, int touchY)
		{
			return false;
		}
		public void SetCameraPosition(int x, int y)
		{
			// No-op without a map. The camera is clamped to the map view and the cursor placed at
			// its center, so a camera move always carries the cursor along.
			game.Map map = this.map_;
			if (map == null)
			{
				return;
			}
			int mapRight = map.viewX_ + map.viewW_;
			int mapBottom = map.viewY_ + map.viewH_;
			this.camX_ = AppData.Clamp(x, map.viewX_, mapRight - this.GetGameWidth());
			this.camY_ = AppData.ClampMin(y, map.viewY_);
			this.camY_ = AppData.ClampMax(this.camY_, mapBottom - this.GetGameHeight());
			this.apdat_.save_.ints[4] = (SecureInt)(this.camX_ + this.GetGameWidth() / 2);
			this.apdat_.save_.ints[5] = (SecureInt)(this.camY_ + this.GetGameHeight() / 2);
		}
		protected int[] GetScaleRange()
		{
			// Fills and returns a shared array, so callers must read it before the next call.
			this.getScaleRange_tmp[0] = this.GetScaleMin();
			this.getScaleRange_tmp[1] = this.GetScaleMax();
			return this.getScaleRange_tmp;
		}
		protected int GetScaleMin()
		{
			// With save_.ints[10] at 0 zooming out stops at 85; otherwise scaleMin_, 60 unless a
			// subclass changes it.
			if ((int)this.apdat_.save_.ints[10] == 0)
			{
				return 85;
			}
			return this.scaleMin_;
		}
		protected int GetScaleMax()
		{
			return this.scaleMax_;
		}
		protected void SetScale(int scale)
		{
			// Clamps scale and, when it changed, shifts the camera so the view center stays put:
			// going from 100 to 200 on a 480-wide view shrinks the game width to 240 and moves
			// camX_ 120 right, then the offscreen is reset.
			int[] scaleRange = this.GetScaleRange();
			scale = AppData.Clamp(scale, scaleRange[0], scaleRange[1]);
			if (scale != this.scale_)
			{
				int gameWidth = this.GetGameWidth();
				int gameHeight = this.GetGameHeight();
				this.scale_ = scale;
				this.SetCameraPosition(this.camX_ - (this.GetGameWidth() - gameWidth) / 2, this.camY_ - (this.GetGameHeight() - gameHeight) / 2);
				this.ResetOffscreen();
			}
		}
		public int GetGameWidth()
		{
			// Visible map width for the current zoom: a 480-pixel view with VIEW_X 0 gives 480 at
			// 100 and 400 at 120.
			return (this.view_.GetGameWidth() - this.VIEW_X) * 100 / this.scale_;
		}
		public int GetGameHeight()
		{
			return (this.view_.GetGameHeight() - this.VIEW_Y) * 100 / this.scale_;
		}
		internal Human GetHuman(int type = -1)
		{
			// Human under the cursor.
			return this.GetHuman((int)this.apdat_.save_.ints[4], (int)this.apdat_.save_.ints[5], type);
		}
		/// <summary>
		/// Returns the visible human on this map without flag bit 8 whose hit box contains the
		/// point, matching type unless it is -1; with overlaps the one whose point 15 units above
		/// its feet is nearest wins. Returns null when none is hit.
		/// </summary>
		internal Human GetHuman(int x, int y, int type = -1)
		{
			Human result = null;
			int nearest = int.MaxValue;
			game.Map map = this.map_;
			for (int i = 0; i < this.apdat_.humans_.Size(); i++)
			{
				Human human = this.apdat_.humans_.ElementAt(i);
				if (human.map_ == map)
				{
					if (human.Visible())
					{
						if (!BitUtil.Check(human.flag_, 8))
						{
							if (type == -1 || type == human.type_)
							{
								int hitHumanW = this.GetHitHumanW(human);
								int hitHumanH = this.GetHitHumanH(human);
								if (human.Visible() && BririlinMath.CheckHitPointRect(x, y, (int)human.x_ - hitHumanW / 2, (int)(human.y_ - (float)hitHumanH - human.z_), hitHumanW, hitHumanH))
								{
									int distX = (int)(human.x_ - (float)x);
									int distY = (int)(human.y_ - 15f - (float)y);
									int distSq = distX * distX + distY * distY;
									if (distSq < nearest)
									{
										result = human;
										nearest = distSq;
									}
								}
							}
						}
					}
				}
			}
			return result;
		}
		public int GetHitHumanW(Human human)
		{
			// Hit size is 32 scaled by zoom, so at 200 it is 64 map units.
			int hitSize = 32;
			return hitSize * this.scale_ / 100;
		}
		public int GetHitHumanH(Human human)
		{
			int hitSize = 32;
			return hitSize * this.scale_ / 100;
		}
		/// <summary>
		/// Build-track catch toward a chip's center without changing state; unlike StartCatch with
		/// an end point it leaves catchEndState_ as it was and clears cd.
		/// </summary>
		public void StartCatch2(MapChip mc)
		{
			this.focus_ = null;
			this.catchHuman_ = null;
			this.catchMapChip_ = mc;
			this.catchFrame_ = 0;
			this.catchStartCursorX_ = (int)this.apdat_.save_.ints[4];
			this.catchStartCursorY_ = (int)this.apdat_.save_.ints[5];
			this.trackingFocus_ = false;
			this.isBuildTrack_ = true;
			this.catchStartScale_ = 0;
			this.cd = null;
			this.catchEndCursorX_ = int.MaxValue;
			this.catchEndCursorY_ = int.MaxValue;
		}
		public int GetViewOffsetX()
		{
			return this.VIEW_X - this.camX_;
		}
		public int GetViewOffsetY()
		{
			return this.VIEW_Y - this.camY_;
		}
		/// <summary>
		/// Tests a point against the 24-unit square of cell (xi, yi) in unstaggered coordinates.
		/// </summary>
		protected bool CheckTouchCell(int xi, int yi, int tx, int ty)
		{
			int left = xi * 24;
			int top = yi * 24;
			int right = left + 24;
			int bottom = top + 24;
			return BririlinMath.CheckHitPointRect(tx, ty, left, top, right - left, bottom - top);
		}
		/// <summary>
		/// True when the touched cell lies in the footprint of model modelId anchored at the cell
		/// of (sx, sy), extending left and up from that anchor as structures do.
		/// </summary>
		protected bool CheckTouchChipModel(int sx, int sy, int tx, int ty, int modelId)
		{
			game.Map map = this.map_;
			int[] cellLocation = map.GetCellLocation(sx, sy);
			int[] touchCellLocation = map.GetCellLocation(tx, ty);
			ChipModel chipModel = this.apdat_.chipModels_[modelId];
			return touchCellLocation[0] >= cellLocation[0] - (chipModel.GetWidthNum() - 1) && touchCellLocation[0] <= cellLocation[0] && touchCellLocation[1] >= cellLocation[1] - (chipModel.GetHeightNum() - 1) && touchCellLocation[1] <= cellLocation[1];
		}
		/// <summary>
		/// Puts the cursor at the camera center without moving the camera.
		/// </summary>
		public void ResetCursor()
		{
			this.apdat_.save_.ints[4] = (SecureInt)(this.camX_ + this.GetGameWidth() / 2);
			this.apdat_.save_.ints[5] = (SecureInt)(this.camY_ + this.GetGameHeight() / 2);
		}
		protected int[] GetCurCellLocation()
		{
			game.Map map = this.map_;
			return map.GetCellLocation((int)this.apdat_.save_.ints[4], (int)this.apdat_.save_.ints[5]);
		}
		/// <summary>
		/// Resets the frame-rate sampling and the skip pattern to a single 1.
		/// </summary>
		public void InitFpsBoost()
		{
			this.nextTime_ = 0L;
			this.fpsCount_ = 0;
			this.skipFps_ = 0;
			this.fpsAveFocus_ = 0;
			this.fpsAve_ = new int[5];
			this.frameSkip_ = false;
			this.aveFps_ = 0;
			this.skipCount_ = 0;
			this.frameSkipCount_ = 0;
			this.frameSkipList_ = new int[]
			{
				1
			};
		}
		/// <summary>
		/// Advances through frameSkipList_ and returns the next entry, wrapping at the end.
		/// </summary>
		public int GetFpsSkipNum()
		{
			this.frameSkipCount_ = (this.frameSkipCount_ + 1) % this.frameSkipList_.Length;
			return this.frameSkipList_[this.frameSkipCount_];
		}
		public bool CheckFpsBoost()
		{
			// Once per second the frame count goes into a five-slot ring; aveFps_ starts at 1 and
			// averages the non-zero slots, so 14, 14, 14 and two empty slots give (1 + 42) / 3 =
			// 14. Skipping turns on below 15.
			if (this.nextTime_ < JSystem.CurrentTimeMillis())
			{
				this.nextTime_ = JSystem.CurrentTimeMillis() + 1000L;
				this.skipFps_ = this.fpsCount_;
				this.fpsCount_ = 1;
				this.fpsAve_[this.fpsAveFocus_] = this.skipFps_;
				this.fpsAveFocus_ = (this.fpsAveFocus_ + 1) % this.fpsAve_.Length;
				this.aveFps_ = 1;
				int sampleCount = 0;
				for (int i = 0; i < this.fpsAve_.Length; i++)
				{
					if (this.fpsAve_[i] > 0)
					{
						sampleCount++;
						this.aveFps_ += this.fpsAve_[i];
					}
				}
				if (0 < sampleCount)
				{
					this.aveFps_ /= sampleCount;
					this.frameSkip_ = (this.aveFps_ < 15);
					// At 12 or less every frame skips 2; from 13 to 17 the pattern has aveFps_
					// entries with (20 - aveFps_) / 2 twos shuffled among ones, so 14 gives 3 twos
					// and 11 ones; at 18 or more it is a single 1.
					if (this.aveFps_ <= 12)
					{
						this.frameSkipList_ = new int[]
						{
							2
						};
					}
					else
					{
						this.frameSkipCount_ = 0;
						if (this.aveFps_ < 18)
						{
							this.frameSkipList_ = new int[this.aveFps_];
							for (int j = 0; j < this.frameSkipList_.Length; j++)
							{
								if (j < (20 - this.aveFps_) / 2)
								{
									this.frameSkipList_[j] = 2;
								}
								else
								{
									this.frameSkipList_[j] = 1;
								}
							}
							for (int k = 0; k < this.frameSkipList_.Length; k++)
							{
								GameFormBase.ArrayChange(this.frameSkipList_, k, AppData.Random(this.frameSkipList_.Length));
							}
						}
						else
						{
							this.frameSkipList_ = new int[]
							{
								1
							};
						}
					}
				}
				else
				{
					this.frameSkip_ = false;
				}
			}
			else
			{
				this.fpsCount_++;
			}
			return this.frameSkip_;
		}
		/// <summary>
		/// Swaps two entries of list; used to shuffle the skip pattern.
		/// </summary>
		public static void ArrayChange(int[] list, int index1, int index2)
		{
			int temp = list[index1];
			list[index1] = list[index2];
			list[index2] = temp;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// True when a 24-unit cell at map (x, y) overlaps the middle half of the view, from one
		/// quarter to three quarters of the width and height.
		/// </summary>
		public bool CheckNearDisplayCenter(int x, int y)
		{
			int offX = this.VIEW_X - this.camX_;
			int offY = this.VIEW_Y - this.camY_;
			int gameWidth = this.GetGameWidth();
			int gameHeight = this.GetGameHeight();
			int width = gameWidth / 4;
			int height = gameHeight / 4;
			return BririlinMath.CheckHitRect(this.VIEW_X + width, this.VIEW_Y + height, width * 2, height * 2, x + offX, y + offY, 24, 24);
		}
		public int GetViewY()
		{
			return this.VIEW_Y;
		}
		/// <summary>
		/// One row of four action icons per page over a translucent 48-pixel bar; each registers
		/// 1245184 | actionData.id_ as its touch value. On a 480-wide screen icons start at x 159
		/// and sit 42 apart.
		/// </summary>
		public void DrawActionList(bririlin.unity.ui.Graphics g)
		{
			int gameWidth = this.view_.GetGameWidth();
			int barHeight = 48;
			g.SetRenderMode(1, 128, 127);
			g.SetColor(AppData.COLOR_BLACK);
			g.FillRect(0f, (float)(this.view_.GetGameHeight() - barHeight), (float)gameWidth, (float)barHeight);
			g.SetRenderMode(0, 255, 0);
			int iconW = 36;
			int iconH = 36;
			int pitchX = iconW + 2 + 4;
			int pitchY = iconH + 2;
			int columns = 4;
			int rows = 1;
			for (int i = 0; i < columns * rows; i++)
			{
				int index = columns * rows * this.page_ + i;
				if (index >= this.apdat_.actionData_.Length)
				{
					break;
				}
				ActionData actionData = this.apdat_.actionData_[index];
				int column = i % columns;
				int row = i / columns;
				if (columns == 1)
				{
					row = i;
				}
				int x = (this.view_.GetGameWidth() - pitchX * columns + (pitchX - iconW)) / 2 + column * pitchX;
				int y = this.view_.GetGameHeight() - barHeight + (barHeight - pitchY * rows + (pitchY - iconH)) / 2 + row * pitchY - 4;
				this.apdat_.resInterface_.seb[105].DrawFrame(g, (float)x, (float)y, this.apdat_.resInterface_.img, 0, -1);
				this.apdat_.resInterface_.seb[89].DrawFrame(g, (float)(x - 2), (float)(y - 2), this.apdat_.resInterface_.img, actionData.icon_, -1);
				g.PushFont(8);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(actionData.text_, (float)(x + iconW / 2), (float)(y + iconH), 18);
				g.PopFont();
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, y, iconW, iconH, 1245184 | actionData.id_, bririlin.unity.surface.TouchOption.Create(8).Margin(0, 0, 0, 0));
			}
		}
		/// <summary>
		/// Up to eight friends per page in a 4x2 grid; the touch value carries the list index
		/// including the page offset, which _update uses with tmpFriendList_. Shows a message when
		/// the list is empty.
		/// </summary>
		public void DrawFriendList(bririlin.unity.ui.Graphics g)
		{
			int gameWidth = this.view_.GetGameWidth();
			int barHeight = 98;
			g.SetRenderMode(1, 128, 127);
			this.apdat_.DrawSebRepeat(g, 0, this.view_.GetGameHeight() - barHeight, this.apdat_.resInterface_.seb[134], 0, gameWidth, barHeight);
			g.SetRenderMode(0, 255, 0);
			if (this.tmpFriendList_ == null || this.tmpFriendList_.Size() == 0)
			{
				g.SetColor(AppData.COLOR_WHITE);
				TextLayout.Draw(g, MyFormBase.LT("周りにフレンドがいません"), 0f, (float)(this.view_.GetGameHeight() - barHeight), (float)gameWidth, (float)barHeight, AppData.COLOR_WHITE, 0, 34);
				return;
			}
			int iconW = 40;
			int iconH = 40;
			int pitchX = iconW + 2;
			int pitchY = iconH + 2;
			int columns = 4;
			int rows = 2;
			for (int i = 0; i < columns * rows; i++)
			{
				int index = columns * rows * this.page_ + i;
				if (index >= this.tmpFriendList_.Size())
				{
					break;
				}
				Human human = this.tmpFriendList_.ElementAt(index);
				int column = i % columns;
				int row = i / columns;
				if (columns == 1)
				{
					row = i;
				}
				int x = (this.view_.GetGameWidth() - pitchX * columns + (pitchX - iconW)) / 2 + column * pitchX;
				int y = this.view_.GetGameHeight() - barHeight + (barHeight - pitchY * rows + (pitchY - iconH)) / 2 + row * pitchY;
				this.apdat_.resInterface_.seb[136].DrawFrame(g, (float)x, (float)y, this.apdat_.resInterface_.img, 0, -1);
				g.ClipRect((float)(x + 1), (float)(y + 1), (float)(iconW - 2), (float)(iconH - 2), true);
				human.Draw(g, x + iconW / 2, y + iconH - 5, 10, 0, null);
				g.PopClip();
				if ((int)human.friend_.friend_state_ == 1)
				{
					this.apdat_.resCom_.seb[69].DrawFrame(g, (float)(x + iconW / 2), (float)(y + 1), this.apdat_.resCom_.img, 3, -1);
				}
				g.SetColor(AppData.COLOR_WHITE);
				g.SetRenderMode(1, 128, 127);
				g.FillRect((float)(x + 1), (float)(y + iconH - 1 - 9), (float)(iconW - 2), 9f);
				g.SetRenderMode(0, 255, 0);
				g.PushFont(9);
				TextLayout.Draw(g, human.GetName(), (float)(x + 1), (float)(y + iconH - 1 - 9), (float)(iconW - 2), 9f, AppData.COLOR_BLACK, 0, 34);
				g.PopFont();
				if (this.focus_ == human)
				{
					this.view_.DrawMarkerEffect(g, x, y, iconW, iconH, this.update_);
				}
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, y, iconW, iconH, 1245184 | index, bririlin.unity.surface.TouchOption.Create(8).Margin(0, 0, 0, 0));
			}
		}
		/// <summary>
		/// Five friend menu buttons whose touch values are 1245184 | (100 + i), matching the action
		/// ids _update handles.
		/// </summary>
		public void DrawFriendMenu(bririlin.unity.ui.Graphics g)
		{
			int gameWidth = this.view_.GetGameWidth();
			int barHeight = 48;
			g.SetRenderMode(1, 128, 127);
			this.apdat_.DrawSebRepeat(g, 0, this.view_.GetGameHeight() - barHeight, this.apdat_.resInterface_.seb[134], 0, gameWidth, barHeight);
			g.SetRenderMode(0, 255, 0);
			int iconW = 40;
			int iconH = 40;
			int pitchX = iconW + 2;
			int pitchY = iconH;
			for (int i = 0; i < GameFormBase.FRIEND_MENU_TEXT.Length; i++)
			{
				int column = i;
				int row = 0;
				int x = (this.view_.GetGameWidth() - pitchX * GameFormBase.FRIEND_MENU_TEXT.Length + (pitchX - iconW)) / 2 + column * pitchX - 10;
				int y = this.view_.GetGameHeight() - barHeight + (barHeight - pitchY + (pitchY - iconH)) / 2 + row * pitchY;
				this.apdat_.resInterface_.seb[137].DrawFrame(g, (float)x, (float)y, this.apdat_.resInterface_.img, 0, -1);
				this.apdat_.resInterface_.seb[135].DrawFrame(g, (float)x, (float)y, this.apdat_.resInterface_.img, i, -1);
				g.PushFont(9);
				TextLayout.Draw(g, GameFormBase.FRIEND_MENU_TEXT[i], (float)(x + 1), (float)(y + iconH - 1 - 18), (float)(iconW - 2), 18f, AppData.COLOR_WHITE, 0, 66);
				g.PopFont();
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX_NO_KEYCLICK, x, y, iconW, iconH, 1245184 | 100 + i, bririlin.unity.surface.TouchOption.Create(8).Margin(0, 0, 0, 0));
			}
			// While online, the chat log fills the area between the top bar and the menu, showing
			// the newest lines: with 200 pixels it fits 200 / 16 - 1 = 11 lines starting at size -
			// 11.
			if (network.NetController.GetInstance().IsConnectionActive())
			{
				int chatHeight = this.VIEW_H - barHeight - this.apdat_.GetTopBarHeight();
				g.SetColor(AppData.COLOR_BLACK);
				g.SetRenderMode(1, 128, 127);
				g.FillRect(0f, (float)this.apdat_.GetTopBarHeight(), (float)this.VIEW_W, (float)chatHeight);
				g.SetRenderMode(0, 255, 0);
				java.util.Vector<ChatMessage> chatLog = network.NetController.GetInstance().chat_log_;
				int lineHeight = 16;
				int lineCount = chatHeight / lineHeight;
				lineCount--;
				int firstLine = AppData.ClampMin(chatLog.Size() - lineCount, 0);
				g.PushFont(9);
				for (int j = 0; j < lineCount; j++)
				{
					int index = j + firstLine;
					if (index >= chatLog.Size())
					{
						break;
					}
					int lineY = this.apdat_.GetTopBarHeight() + (chatHeight - lineCount * lineHeight) / 2 + j * lineHeight;
					ChatMessage chatMessage = chatLog.ElementAt(index);
					g.ClipRect(0f, (float)lineY, (float)this.VIEW_W, (float)lineHeight, true);
					chatMessage.human_.DrawHuman(g, 12f, (float)(lineY + lineHeight + 10), 10, 0, 100, false, null);
					g.PopClip();
					string text;
					if (Language.Japanese())
					{
						text = StringUtil.Replace("<0>:<1>", chatMessage.human_.GetName() + "\t" + chatMessage.text_);
					}
					else
					{
						text = StringUtil.Replace("<0>: <1>", chatMessage.human_.GetName() + "\t" + chatMessage.text_);
					}
					int color = AppData.COLOR_WHITE;
					if (chatMessage.human_ == this.apdat_.GetMyHuman())
					{
						color = bririlin.unity.ui.Graphics.GetColorOfRGB(255, 221, 0);
					}
					TextLayout.Draw(g, text, 24f, (float)lineY, (float)(this.VIEW_W - 24), (float)lineHeight, color, 0, 33);
				}
				g.PopFont();
			}
		}
		/// <summary>
		/// Shows build params 2 and 3 and, while build effects are queued, floating deltas for the
		/// group with the smallest id: entry[2] picks the panel, the number rises 10 pixels over 12
		/// frames, and negative values use number type 22.
		/// </summary>
		public void DrawBuildEffect(bririlin.unity.ui.Graphics g, int bottom)
		{
			int iconW = 48;
			int iconH = 45;
			int top = bottom - iconH;
			int pitch = iconW + 8;
			int left = (this.VIEW_W - pitch * 2) / 2 + (pitch - iconW);
			if (this.apdat_.buildEffects_.Size() > 0)
			{
				for (int i = 0; i < 2; i++)
				{
					int x = left + i * pitch;
					int y = top;
					this.apdat_.DrawSebScale2(g, (float)x, (float)y, this.apdat_.resCom_.seb[165], 2 + i + 10, 100, null, null, null);
					this.apdat_.DrawNumImage(g, 10, string.Empty, (long)this.map_.GetBuildParamAll(2 + i), string.Empty, x + iconW / 2, y + iconH - 2 - 2, 0, 66);
				}
				int minEffectGroup = int.MaxValue;
				for (int j = this.apdat_.buildEffects_.Size() - 1; j >= 0; j--)
				{
					int[] buildEffect = (int[])this.apdat_.buildEffects_.ElementAt(j);
					if (buildEffect[0] < minEffectGroup)
					{
						minEffectGroup = buildEffect[0];
					}
				}
				for (int k = this.apdat_.buildEffects_.Size() - 1; k >= 0; k--)
				{
					int[] buildEffect = (int[])this.apdat_.buildEffects_.ElementAt(k);
					if (minEffectGroup == buildEffect[0])
					{
						int x = left + (buildEffect[2] - 2) * pitch + iconW / 2;
						int y = top - Graph.Easing(0, 10, 12, buildEffect[1], 80);
						int numberType = 20;
						if (buildEffect[3] < 0)
						{
							numberType = 22;
						}
						this.apdat_.DrawNumImagePlusMinus(g, numberType, buildEffect[3], string.Empty, x, y, 0, 2);
					}
				}
			}
		}
		/// <summary>
		/// Draws history popups stacked 17 pixels apart: each slides in over 16 frames (from two
		/// thirds of the view width to the right, or from off the left when reverce), and after
		/// frame 100 it collapses over 16 frames. Entries past index 3, or 9 on maps with flag 16,
		/// are not drawn.
		/// </summary>
		protected void DrawTextHistory(bririlin.unity.ui.Graphics g, java.util.Vector<TextHistory> histories, int top, bool reverce = false)
		{
			int popupW = 191;
			int popupH = 18;
			int pitch = popupH - 1;
			int y = top - pitch;
			int baseX = this.VIEW_W - popupW;
			if (reverce)
			{
				baseX = 0;
			}
			int maxLines = (!this.map_.data_.Check(16)) ? 4 : 10;
			for (int i = 0; i < histories.Size(); i++)
			{
				TextHistory textHistory = histories.ElementAt(i);
				int height = popupH;
				y += pitch;
				int clipY = y;
				if (textHistory.frame_ >= 100)
				{
					y -= Graph.Easing(0, pitch, 16, textHistory.frame_ - 100, 80);
					height = Graph.Easing(popupH, 0, 16, textHistory.frame_ - 100, 80);
				}
				if (height != 0)
				{
					if (i >= maxLines)
					{
						break;
					}
					g.ClipRect(0f, (float)clipY, (float)this.view_.GetGameWidth(), (float)this.VIEW_H, true);
					int x = baseX;
					int popupY = y;
					if (!reverce)
					{
						x = Graph.Easing(x + this.VIEW_W / 3 * 2, x, 16, textHistory.frame_, 80);
					}
					else
					{
						x = Graph.Easing(baseX - popupW, baseX, 16, textHistory.frame_, 80);
					}
					this.apdat_.resInterface_.seb[109].DrawFrame(g, (float)x, (float)popupY, this.apdat_.resInterface_.img, textHistory.popupframe_ + (reverce ? 1 : 0), -1);
					if (textHistory.icon_syurui_ != -1)
					{
						this.apdat_.resCom_.seb[211].DrawFrame(g, (float)(x + 16 - 7), (float)(popupY + 2), this.apdat_.resCom_.img, textHistory.icon_syurui_, -1);
					}
					data.Character character = null;
					if (textHistory.human_ == null)
					{
						character = this.apdat_.characters_[0];
					}
					else
					{
						character = textHistory.human_.GetCharacter();
					}
					int popupOffY = character.popupOffY_;
					g.ClipRect(0f, (float)(popupY + 2), (float)this.VIEW_W, (float)(popupH - 4), true);
					int faceX = x + 13;
					if (textHistory.icon_syurui_ == -1)
					{
						if (textHistory.human_ != null)
						{
							textHistory.human_.DrawHuman(g, (float)faceX, (float)(popupY + 15 + popupOffY), 10, 0, 100, false, null);
						}
						else
						{
							this.apdat_.characters_[0].Draw(g, faceX, popupY + 15 + popupOffY, 10, 0, 100);
						}
					}
					g.PopClip();
					if (textHistory.money_ != 0)
					{
						int numberType = 20;
						int money = textHistory.money_;
						if (textHistory.money_ < 0)
						{
							numberType = 22;
							money *= -1;
						}
						int numberX = x + popupW - 4;
						this.apdat_.DrawNumMoneyImage(g, numberType, string.Empty, money, string.Empty, numberX, popupY + popupH / 2, 0, 36);
					}
					g.PushFont(10);
					TextLayout.Draw(g, textHistory.text_, (float)(x + 30), (float)popupY, 150f, (float)popupH, AppData.COLOR_WHITE, 0, 33);
					g.PopFont();
					g.PopClip();
				}
			}
		}
		/// <summary>
		/// Places each visible message 30 units above its human and converts to screen pixels with
		/// scale_ / 100.
		/// </summary>
		public void DrawChatMessage(bririlin.unity.ui.Graphics g, java.util.Vector<ChatMessage> messages, int camX, int camY)
		{
			int offX = this.VIEW_X - camX;
			int offY = this.VIEW_Y - camY;
			for (int i = 0; i < messages.Size(); i++)
			{
				ChatMessage chatMessage = (ChatMessage)messages.ElementAt(i);
				if (chatMessage.visible_)
				{
					float x = (chatMessage.human_.x_ + (float)offX) * this.scale_ / 100f;
					float y = (chatMessage.human_.y_ + (float)offY - 30f) * this.scale_ / 100f;
					this.apdat_.DrawChatMessage(g, x, y, chatMessage.text_, camX, camY, this.VIEW_X + this.VIEW_W, this.VIEW_Y + this.VIEW_H);
				}
			}
		}
		protected virtual bool IsEventCheckOK()
		{
			// Events are held back while the ad thread runs.
			return AppData.thAd_ == null;
		}
		/// <summary>
		/// Only in high-quality mode: the backdrop is 24000 / scale by 36000 / scale, so 240 by 360
		/// at 100, anchored to the bottom of the view with a translucent second frame at the top.
		/// </summary>
		protected void DrawTenkiHutsuuBack(bririlin.unity.ui.Graphics g, int camX, int camY, int scale)
		{
			bool highQuality = (int)this.apdat_.save_.ints[10] != 0;
			if (highQuality)
			{
				int width = 24000 / scale;
				int height = 36000 / scale;
				this.apdat_.DrawSebScale(g, (float)camX, (float)(camY + this.GetGameHeight() - height), this.apdat_.resGame_.seb[82], 0, width, height);
				g.SetRenderMode(1, 192, 255);
				this.apdat_.DrawSebScale(g, (float)camX, (float)camY, this.apdat_.resGame_.seb[82], 1, width, height);
				g.SetRenderMode(0, 255, 0);
			}
		}
		/// <summary>
		/// Draws an arrow toward an off-screen target: atan2 plus 22 and 450, modulo 360, divided
		/// by 45 gives eight frames, so a target straight up gives frame 0 and one to the right
		/// frame 2. The arrow sits where the line from the view center crosses a view edge; with no
		/// crossing it draws frame 4 at the target.
		/// </summary>
		protected void DrawAnnotation(bririlin.unity.ui.Graphics g, float x, float y, int offX, int offY)
		{
			float[] hitPoint = new float[2];
			float viewWidth = (float)(this.view_.GetGameWidth() * 100 / this.scale_);
			float viewHeight = (float)((this.view_.GetGameHeight() - this.apdat_.GetTopBarHeight()) * 100 / this.scale_);
			float viewLeft = (float)this.camX_;
			float viewTop = (float)this.camY_ + (float)(this.apdat_.GetTopBarHeight() * 100 / this.scale_);
			float centerX = viewLeft + viewWidth / 2f;
			float centerY = (float)this.camY_ + viewHeight / 2f;
			float dirX = x - centerX;
			float dirY = y - centerY;
			double angle = JMath.ToDegrees(System.Math.Atan2((double)dirY, (double)dirX));
			angle += 22.0;
			angle += 450.0;
			angle %= 360.0;
			int arrowFrame = 0;
			arrowFrame = (int)(angle / 45.0) % 8;
			int arrowScale = 100;
			int arrowOffY = 0 * this.scale_ / 100;
			if (BririlinMath.CheckHitLine(x, y, centerX, centerY, viewLeft + viewWidth, viewTop, viewLeft + viewWidth, viewTop + viewHeight, hitPoint))
			{
				if (this.draw_ / 10 % 2 == 0)
				{
					arrowFrame += 10;
				}
				this.apdat_.DrawSebScale2(g, (hitPoint[0] + (float)offX) * (float)this.scale_ / 100f, (hitPoint[1] + (float)offY) * (float)this.scale_ / 100f, this.apdat_.resGame_.seb[83], arrowFrame, arrowScale, null, null, null);
				return;
			}
			if (BririlinMath.CheckHitLine(x, y, centerX, centerY, viewLeft, viewTop, viewLeft, viewTop + viewHeight, hitPoint))
			{
				if (this.draw_ / 10 % 2 == 0)
				{
					arrowFrame += 10;
				}
				this.apdat_.DrawSebScale2(g, (hitPoint[0] + (float)offX) * (float)this.scale_ / 100f, (hitPoint[1] + (float)offY) * (float)this.scale_ / 100f, this.apdat_.resGame_.seb[83], arrowFrame, arrowScale, null, null, null);
				return;
			}
			if (BririlinMath.CheckHitLine(x, y - 20f, centerX, centerY, viewLeft, viewTop, viewLeft + viewWidth, viewTop, hitPoint))
			{
				if (this.draw_ / 10 % 2 == 0)
				{
					arrowFrame += 10;
				}
				this.apdat_.DrawSebScale2(g, (hitPoint[0] + (float)offX) * (float)this.scale_ / 100f, (hitPoint[1] + (float)offY) * (float)this.scale_ / 100f, this.apdat_.resGame_.seb[83], arrowFrame, arrowScale, null, null, null);
				return;
			}
			if (BririlinMath.CheckHitLine(x, y, centerX, centerY, viewLeft, viewTop + viewHeight, viewLeft + viewWidth, viewTop + viewHeight, hitPoint))
			{
				if (this.draw_ / 10 % 2 == 0)
				{
					arrowFrame += 10;
				}
				this.apdat_.DrawSebScale2(g, (hitPoint[0] + (float)offX) * (float)this.scale_ / 100f, (hitPoint[1] + (float)offY) * (float)this.scale_ / 100f, this.apdat_.resGame_.seb[83], arrowFrame, arrowScale, null, null, null);
				return;
			}
			arrowFrame = 4;
			if (this.draw_ / 10 % 2 == 0)
			{
				arrowFrame += 10;
			}
			this.apdat_.DrawSebScale2(g, (x + (float)offX) * (float)this.scale_ / 100f, (y + (float)offY) * (float)this.scale_ / 100f - (float)arrowOffY, this.apdat_.resGame_.seb[83], arrowFrame, arrowScale, null, null, null);
		}
		/// <summary>
		/// Player panel with HP and SP gauges clipped to value / max of the sprite width, the value
		/// and maximum as numbers, attack and defence attributes, and job and sub-job levels.
		/// </summary>
		public void DrawMyInfo(bririlin.unity.ui.Graphics g)
		{
			int baseY = this.VIEW_H;
			Human myHuman = this.apdat_.GetMyHuman();
			this.apdat_.resBattle_.seb[48].DrawFrame(g, 0f, (float)baseY, this.apdat_.resBattle_.img, 0, -1);
			g.ClipRect((float)this.VIEW_X, (float)this.VIEW_Y, (float)this.VIEW_W, (float)(baseY - 13), true);
			myHuman.DrawHuman(g, 24f, (float)(baseY + 5), 14, 0, 200, true, null);
			g.PopClip();
			int[] sprite = this.apdat_.resBattle_.seb[2].GetSprite(0, 1);
			int value = myHuman.GetHpMax();
			int maxValue = myHuman.GetHpMax();
			int gaugeW = sprite[4] * value / maxValue;
			int gaugeX = 57;
			int gaugeY = baseY - 33;
			this.apdat_.resBattle_.seb[2].DrawFrame(g, (float)gaugeX, (float)gaugeY, this.apdat_.resBattle_.img, 0, 0);
			g.PushImageClip((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)gaugeW, (float)sprite[5]);
			this.apdat_.resBattle_.seb[2].DrawFrame(g, (float)gaugeX, (float)gaugeY, this.apdat_.resBattle_.img, 0, 1);
			g.PopImageClip();
			this.apdat_.resBattle_.seb[2].DrawFrame(g, (float)gaugeX, (float)gaugeY, this.apdat_.resBattle_.img, 0, 2);
			int numberX = 0;
			numberX = this.apdat_.DrawNumImage(g, 36, string.Empty, (long)maxValue, string.Empty, 122, gaugeY + 6, 0, 4);
			this.apdat_.resNum_.seb[36].DrawFrame(g, (float)(numberX - 6), (float)(gaugeY + 6), this.apdat_.resNum_.img, 20, -1);
			this.apdat_.DrawNumImage(g, 36, string.Empty, (long)value, string.Empty, numberX - 6, gaugeY + 6, 0, 4);
			sprite = this.apdat_.resBattle_.seb[4].GetSprite(0, 1);
			value = myHuman.GetSpMax();
			maxValue = myHuman.GetSpMax();
			gaugeW = sprite[4] * value / maxValue;
			gaugeX = 57;
			gaugeY = baseY - 17;
			this.apdat_.resBattle_.seb[4].DrawFrame(g, (float)gaugeX, (float)gaugeY, this.apdat_.resBattle_.img, 0, 0);
			g.PushImageClip((float)(gaugeX + sprite[6]), (float)(gaugeY + sprite[7]), (float)gaugeW, (float)sprite[5]);
			this.apdat_.resBattle_.seb[4].DrawFrame(g, (float)gaugeX, (float)gaugeY, this.apdat_.resBattle_.img, 0, 1);
			g.PopImageClip();
			this.apdat_.resBattle_.seb[4].DrawFrame(g, (float)gaugeX, (float)gaugeY, this.apdat_.resBattle_.img, 0, 2);
			numberX = this.apdat_.DrawNumImage(g, 36, string.Empty, (long)maxValue, string.Empty, 122, gaugeY + 6, 0, 4);
			this.apdat_.resNum_.seb[36].DrawFrame(g, (float)(numberX - 6), (float)(gaugeY + 6), this.apdat_.resNum_.img, 20, -1);
			this.apdat_.DrawNumImage(g, 36, string.Empty, (long)value, string.Empty, numberX - 6, gaugeY + 6, 0, 4);
			this.apdat_.resBattle_.seb[50].DrawFrame(g, 2f, (float)(baseY - 11), this.apdat_.resBattle_.img, 0, -1);
			this.apdat_.resBattle_.seb[50].DrawFrame(g, 27f, (float)(baseY - 11), this.apdat_.resBattle_.img, 1, -1);
			this.apdat_.resCom_.seb[236].DrawFrame(g, 12f, (float)(baseY - 11), this.apdat_.resCom_.img, myHuman.GetKougekiZokusei(), -1);
			this.apdat_.resCom_.seb[236].DrawFrame(g, 37f, (float)(baseY - 11), this.apdat_.resCom_.img, myHuman.GetBougyoZokusei(), -1);
			this.apdat_.resCom_.seb[77].DrawFrame(g, 52f, (float)(baseY - 52), this.apdat_.resCom_.img, myHuman.GetJobData().icon_, -1);
			this.apdat_.DrawLevelMini(g, myHuman.GetJobLevel(), -1, 65, baseY - 52 + 2, 17, -1);
			if (myHuman.GetJobSubData() != null)
			{
				this.apdat_.resCom_.seb[77].DrawFrame(g, 92f, (float)(baseY - 52), this.apdat_.resCom_.img, myHuman.GetJobSubData().icon_, -1);
				this.apdat_.DrawLevelMini(g, myHuman.GetJobSubLevel(), -1, 105, baseY - 52 + 2, 17, -1);
			}
		}
		public void CaptureMode(int unlock_type)
		{
			// Enters state 2; the next _update pass calls Capture.
			this.captured_ = false;
			this.unlockShare_ = (unlock_type != 0);
			this.ChangeState(2);
		}
		/// <summary>
		/// Shares a screenshot with localized text and a language-dependent link from MyConfig; the
		/// callback returns to state 0 through FinishCapture.
		/// </summary>
		private void Capture()
		{
			this.captured_ = true;
			string text_image_ = Language.Japanese() ? LT("わいわいクエスト物語でわいわいしてるよ\n#カイロソフト\n") : LT("#わいわいクエスト物語でわいわいしてるよ\n#Welmelia\n");
			bririlin.unity.util.SNSShareUtil.ShareScreenshot(text_image_, Language.Japanese() ? cfg.MyConfig.SHARE_URL_JP : cfg.MyConfig.SHARE_URL_EN, delegate
			{
				this.FinishCapture();
			});
		}
		private void FinishCapture()
		{
			// Returns to state 0 and redraws every form so the screen updates at once.
			this.ChangeState(0);
			this.formMan_.DrawAllForms();
		}
		private bool isCaptureState()
		{
			return this.state_ == 2;
		}
		/// <summary>
		/// Default zoom bounds; GameScreenLayout sizes the offscreen from SCALE_MIN_DEFFALT.
		/// </summary>
		public const int SCALE_MIN_DEFFALT = 60;
		public const int SCALE_MAX_DEFFALT = 200;
		private int drawWallBackup_;
		private int adBackup_;
		private bool unlockShare_;
		private bool captured_ = false;
		private int qualityBackup_;
		protected int fpsCount_;
		protected int skipFps_;
		protected int fpsAveFocus_;
		protected int[] fpsAve_ = new int[5];
		protected long nextTime_;
		protected int aveFps_;
		protected int skipCount_;
		protected bool frameSkip_ = false;
		protected int[] frameSkipList_ = new int[]
		{
			1
		};
		protected int frameSkipCount_;
		protected int[] getScaleRange_tmp = new int[2];
		/// <summary>
		/// Zoom bounds read by GetScaleMin and GetScaleMax; scaleMin_ is ignored while
		/// save_.ints[10] is 0.
		/// </summary>
		protected int scaleMin_ = 60;
		protected int scaleMax_ = 200;
		/// <summary>
		/// Bottom bar height used by DrawBottomInfo and DrawCharacterInfo.
		/// </summary>
		protected static int BTM_BAR_HEIGHT = 22;
		protected static int BTM_BAR_HEIGHT2 = 34;
		private static bool sc_createing_ = true;
		/// <summary>
		/// Body of the ad thread started from Init: it loads and shows an interstitial and records
		/// the load time for Update's 30-second limit. Every path disposes the ad and clears
		/// interstitial_ and thAd_, which lets Update and event checks resume.
		/// </summary>
		public void Run()
		{
			try
			{
				AppData.interstitial_ = new InterstitialAd();
				AppData.interstitial_.SetAdUnitId("YOUR_AD_UNIT_ID");
				AppData.interstitial_.Load();
				AppData.adMillsecond_ = JSystem.CurrentTimeMillis();
				if (AppData.interstitial_ != null)
				{
					try
					{
						AppData.interstitial_.Show();
					}
					catch (System.Exception)
					{
					}
					finally
					{
						if (AppData.interstitial_ != null)
						{
							AppData.interstitial_.Dispose();
						}
						AppData.interstitial_ = null;
					}
				}
			}
			finally
			{
				if (AppData.interstitial_ != null)
				{
					AppData.interstitial_.Dispose();
				}
				AppData.interstitial_ = null;
				AppData.thAd_ = null;
			}
		}
	}
}
