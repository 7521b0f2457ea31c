/*
 * Provides the base behaviour for editor-built popup sub-forms: each Update runs the close
 * countdown, advances an optional frame-event timeline, then reads canvas input in StateStay. A
 * selected key or custom key can play a button effect and wait WAIT_SELECT_FRAME updates before
 * OnTouch decides whether Final closes the form. Closing normally takes three updates counted down
 * in finishFrame_, after which the OnFinish hooks run and base.Pop removes the form. DrawWindow
 * eases the window in using loopCounterEx_ and out using finishFrame_. The static onEvent_
 * callback is told when a form starts, opens and ends.
 */
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using MyFormEditor;
using surface;
using System;
using System.Collections.Generic;

namespace form
{
	public class SubFormEx : SubForm
	{
		/// <summary>
		/// Raised through onEvent_: START on the first Update once a callback is set, OPENED from
		/// DrawWindow when loopCounterEx_ equals 6, END from DrawWindow when finishFrame_ is 1.
		/// </summary>
		public enum EVENT_ID
		{
			START,
			OPENED,
			END
		}

		/// <summary>
		/// Ids accepted by MakeFormEditor; Max and any value without a case there give null.
		/// </summary>
		public enum FORM_EDITOR
		{
			Itemippai,
			KaiwaAseru,
			KaiwaHutsuu,
			KaiwaNikoniko,
			Kuesutogo,
			Kuesutogo_kouhan,
			Monstermax,
			OkanegaTarimasen,
			Oooi,
			Setumei,
			Test,
			Title,
			Max
		}

		private enum STATE
		{
			STAY
		}

		/// <summary>
		/// Image and source rectangle (u, v, w, h) that StateStay passes to
		/// MyEffect.AddButtonEffect when the key is clicked; the margins are added to the touch
		/// component's paint position before window scaling.
		/// </summary>
		protected class ImageDataByKeyId
		{
			public Image image_;

			public int u_;

			public int v_;

			public int w_;

			public int h_;

			public int marginX_;

			public int marginY_;

			public bool isFlipHorizontal_;

			public bool isFlipVertical_;

			public ImageDataByKeyId(Image image, int u = 0, int v = 0, int w = -1, int h = -1, int marginX = 0, int marginY = 0, bool isFlipHorizontal = false, bool isFlipVertical = false)
			{
				this.image_ = image;
				this.u_ = u;
				this.v_ = v;
				this.w_ = w;
				this.h_ = h;
				this.marginX_ = marginX;
				this.marginY_ = marginY;
				this.isFlipHorizontal_ = isFlipHorizontal;
				this.isFlipVertical_ = isFlipVertical;
			}
		}
		/// <summary>
		/// Sprite data and frame used for the click effect of a key; the margins shift the effect
		/// position the same way as for images.
		/// </summary>
		protected class SebDataByKeyId
		{
			public Seb seb_;

			public int marginX_;

			public int marginY_;

			public int frame_;

			public SebDataByKeyId(Seb seb, int marginX = 0, int marginY = 0, int frame = 0)
			{
				this.seb_ = seb;
				this.marginX_ = marginX;
				this.marginY_ = marginY;
				this.frame_ = frame;
			}
		}
		protected class BoxDataByKeyId
		{
			public int marginX_;

			public int marginY_;

			public Image image_;

			/// <summary>
			/// Channels are scaled from 0..1 to 0..255 and truncated, so r = 0.5 becomes 127; the
			/// image is filled with that colour at the given size.
			/// </summary>
			public BoxDataByKeyId(UnityEngine.Color color, int marginX, int marginY, int width, int height)
			{
				this.marginX_ = marginX;
				this.marginY_ = marginY;
				this.image_ = new Image(new int[]
				{
					(int)(color.r * 255f),
					(int)(color.g * 255f),
					(int)(color.b * 255f)
				}, width, height, (Image.Format)(-1), (Image.Filter)(-1));
			}
		}
		/// <summary>
		/// Static, so one callback serves every sub-form; its return value is only read for OPENED.
		/// </summary>
		public static OnEvent onEvent_ = null;
		/// <summary>
		/// Set by DrawWindow: true once the opening animation has passed step 4. While closing it
		/// stays false, because finishFrame_ is at least 0 there, so 3 - finishFrame_ never exceeds
		/// 3.
		/// </summary>
		private bool isNotEffectStartOrEnd_;

		protected bool bScrollListStay_;

		private const int WAIT_SELECT_FRAME = 16;

		/// <summary>
		/// Updates left before a pending selection is delivered. It is set to 16 after an OnClick
		/// returns true, and while it is nonzero ordinary key presses are not accepted.
		/// </summary>
		protected int waitSelectCounter_;

		/// <summary>
		/// Last selected key. StateStay sets it and customKeyId_ so that at most one of them is not
		/// MAX, and UpdateFinishProduction uses that to pick the OnFinish overload.
		/// </summary>
		protected Key.ID keyId_;

		private CUSTOM_KEY_ID customKeyId_;

		/// <summary>
		/// Key from the most recent OnClick, or MAX when the last touch was on a scroll list.
		/// </summary>
		protected Key.ID touchedKeyId_ = Key.ID.MAX;

		protected int touchedScrollListId_ = -1;

		/// <summary>
		/// Cleared only when onEvent_ is non-null, so START fires on the first Update after a
		/// callback exists.
		/// </summary>
		private bool isFirstDraw_ = true;

		private bool debug_;

		private string subFormName_;

		protected int leftX_;

		protected int topY_;

		protected Dictionary<Key.ID, SebDataByKeyId> sebByKeyId_ = new Dictionary<Key.ID, SebDataByKeyId>();

		protected Dictionary<Key.ID, ImageDataByKeyId> imageByKeyId_ = new Dictionary<Key.ID, ImageDataByKeyId>();

		protected Dictionary<Key.ID, BoxDataByKeyId> boxByKeyId_ = new Dictionary<Key.ID, BoxDataByKeyId>();

		protected Dictionary<Key.ID, int> imageScaleByKeyId_ = new Dictionary<Key.ID, int>();

		private bool bEnd_;

		/// <summary>
		/// Starts at -2, so the opening easing in DrawWindow reaches step 0 on the second Update.
		/// The modulo wraps the counter to 0 after int.MaxValue - 1 without overflowing.
		/// </summary>
		protected int loopCounterEx_ = -2;

		/// <summary>
		/// _DrawWindow passes its flag to BitUtil.Check with these values: 1 enables the cancel
		/// button, 2 turns off the fade and vertical offset.
		/// </summary>
		public const int WINDOW_FLAG_CANCEL_BUTTON = 1;

		public const int WINDOW_FLAG_NO_EFFECT = 2;

		private MySprite spBtnDebugLeft_;

		private MySprite spBtnDebugRight_;

		private State<SubFormEx.STATE> state_ = new State<SubFormEx.STATE>(SubFormEx.STATE.STAY);

		public int pageNum_;

		public int maxPage_;

		protected bool isSelectBack_;

		/// <summary>
		/// -1 while the form is open. Pop(false) sets it to 3, and Update then counts it down in
		/// UpdateFinishProduction.
		/// </summary>
		public int finishFrame_ = -1;

		/// <summary>
		/// Same values as the literal 4 used for the opening in DrawWindow and the literal 3 used
		/// by Pop and the closing easing.
		/// </summary>
		public const int START_PRODCTION_TIME = 4;

		public const int FINISH_PRODCTION_TIME = 3;

		protected bool isPlayTimeLine_;

		/// <summary>
		/// Timeline events looked up with List.Find, which returns the first match by frameId or
		/// eventId, or null.
		/// </summary>
		protected List<MyFrameEvent> listFrameEvents_ = new List<MyFrameEvent>();

		/// <summary>
		/// Frame count after which the timeline wraps to 0. At the default of 1, every step lands
		/// on frame 0.
		/// </summary>
		protected int maxTimeLineFrameNum_ = 1;

		protected int currentTimeLineFrameId_ = -1;

		/// <summary>
		/// Marker for "no event" in UpdateEvent: an eventId or gotoEventId equal to it is skipped.
		/// </summary>
		protected int maxTimeLineEventId;

		protected bool isHideWhenNotTopForm_ = true;
		protected bool isFinished_;

		protected bool isExistWindow_;

		/// <summary>
		/// Soft labels that Final restores on the current form when this sub-form closes.
		/// </summary>
		protected string oldSoftLabelLeft_ = string.Empty;

		protected string oldSoftLabelRight_ = string.Empty;

		protected bool isSubForm_ = true;

		/// <summary>
		/// MAX means no label. Draw renders softId3_ as an extra button unless it is MAX or DUMMY.
		/// </summary>
		public MyFormEditor.SoftLabel.SOFT softId1_ = MyFormEditor.SoftLabel.SOFT.MAX;

		public MyFormEditor.SoftLabel.SOFT softId2_ = MyFormEditor.SoftLabel.SOFT.MAX;
		public MyFormEditor.SoftLabel.SOFT softId3_ = MyFormEditor.SoftLabel.SOFT.MAX;
		public bool IsNotEffectStartOrEnd
		{
			get
			{
				return this.isNotEffectStartOrEnd_;
			}
		}

		public Key.ID KeyId
		{
			get
			{
				return this.keyId_;
			}
		}

		public int leftX
		{
			get
			{
				return this.leftX_;
			}
			set
			{
				this.leftX_ = value;
			}
		}

		public int topY
		{
			get
			{
				return this.topY_;
			}
			set
			{
				this.topY_ = value;
			}
		}

		public bool bEnd
		{
			get
			{
				return this.bEnd_;
			}
		}

		public bool IsFinished
		{
			get
			{
				return this.isFinished_;
			}
		}

		public bool IsPlayTimeLine
		{
			get
			{
				return this.isPlayTimeLine_;
			}
			set
			{
				this.isPlayTimeLine_ = value;
			}
		}

		public virtual void PlayTimeLine()
		{
			this.isPlayTimeLine_ = true;
		}

		public bool IsSelectBack
		{
			get
			{
				return this.isSelectBack_;
			}
		}

		/// <summary>
		/// subFormName_ comes from the runtime type, so it is the subclass name. view_ must be set
		/// before ShowDebugButton, which reads it. debug_ is still false here, so the debug arrows
		/// start hidden.
		/// </summary>
		public SubFormEx()
		{
			this.subFormName_ = base.GetType().Name;
			this.view_ = GameView.GetInstance();
			this.apdat_ = AppData.GetInstance();
			if (!this.debug_)
			{
				this.ShowDebugButton(this.subFormName_, false);
			}
		}

		/// <summary>
		/// type_ is set before base.Init runs. The event at currentTimeLineFrameId_ is then
		/// processed; at the default of -1 there is normally no match, and UpdateEvent returns
		/// false.
		/// </summary>
		public override bool Init()
		{
			this.type_ = SubForm.TYPE.WINDOW_FORM_EDITOR;
			bool result = base.Init();
			MyFrameEvent frameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.frameId == this.currentTimeLineFrameId_);
			this.UpdateEvent(frameEvent);
			return result;
		}

		/// <summary>
		/// Restores the saved soft labels before popping. immediately = true skips the closing
		/// animation.
		/// </summary>
		public virtual bool Final(bool immediately = false)
		{
			FormManager.GetInstance().GetCurrentForm().SetSoftLabel(this.oldSoftLabelLeft_, this.oldSoftLabelRight_, null, null);
			return this.Pop(immediately);
		}

		/// <summary>
		/// Without immediately, nothing is removed yet: finishFrame_ = 3 makes the next three
		/// Updates run UpdateFinishProduction. The method returns true in that case.
		/// </summary>
		protected virtual bool Pop(bool immediately = false)
		{
			if (immediately)
			{
				return base.Pop();
			}
			this.finishFrame_ = 3;
			return true;
		}

		/// <summary>
		/// Trace from Pop(false): finishFrame_ goes 3 → 2 → 1 → 0, so the hooks run on the third
		/// Update. OnFinish() always runs, then the key overload if keyId_ is set, else the custom
		/// overload if customKeyId_ is set.
		/// </summary>
		public bool UpdateFinishProduction()
		{
			this.finishFrame_--;
			if (this.finishFrame_ <= 0)
			{
				this.OnFinish();
				if (this.keyId_ != Key.ID.MAX)
				{
					this.OnFinish(this.keyId_);
				}
				else if (this.customKeyId_ != CUSTOM_KEY_ID.MAX)
				{
					this.OnFinish(this.customKeyId_);
				}
				this.isFinished_ = true;
				return base.Pop();
			}
			return true;
		}

		/// <summary>
		/// Factory that maps each FORM_EDITOR id to its concrete sub-form.
		/// </summary>
		public static SubFormEx MakeFormEditor(SubFormEx.FORM_EDITOR formEditorId)
		{
			switch (formEditorId)
			{
			case SubFormEx.FORM_EDITOR.Itemippai:
				return new SubFormItemippai();
			case SubFormEx.FORM_EDITOR.KaiwaAseru:
				return new SubFormKaiwaAseru();
			case SubFormEx.FORM_EDITOR.KaiwaHutsuu:
				return new SubFormKaiwaHutsuu();
			case SubFormEx.FORM_EDITOR.KaiwaNikoniko:
				return new SubFormKaiwaNikoniko();
			case SubFormEx.FORM_EDITOR.Kuesutogo:
				return new SubFormKuesutogo();
			case SubFormEx.FORM_EDITOR.Kuesutogo_kouhan:
				return new SubFormKuesutogo_kouhan();
			case SubFormEx.FORM_EDITOR.Monstermax:
				return new SubFormMonstermax();
			case SubFormEx.FORM_EDITOR.OkanegaTarimasen:
				return new SubFormOkanegaTarimasen();
			case SubFormEx.FORM_EDITOR.Oooi:
				return new SubFormOooi();
			case SubFormEx.FORM_EDITOR.Setumei:
				return new SubFormSetumei();
			case SubFormEx.FORM_EDITOR.Test:
				return new SubFormTest();
			case SubFormEx.FORM_EDITOR.Title:
				return new SubFormTitle();
			default:
				return null;
			}
		}

		/// <summary>
		/// The order matters. START is raised first, and an active close countdown takes over the
		/// whole update. Otherwise the timeline advances, the counter ticks, RequestEnd pops
		/// immediately, and StateStay returning true skips base.Update for that frame.
		/// </summary>
		public override bool Update()
		{
			if (this.isFirstDraw_ && SubFormEx.onEvent_ != null)
			{
				SubFormEx.onEvent_(this.subFormName_, this, SubFormEx.EVENT_ID.START);
				this.isFirstDraw_ = false;
			}
			if (this.finishFrame_ >= 0)
			{
				return this.UpdateFinishProduction();
			}
			if (this.isPlayTimeLine_)
			{
				if (this.isPlayTimeLine_)
				{
					// The frame advances and then wraps: with maxTimeLineFrameNum_ = 5, the frames
					// run 0,1,2,3,4,0.
					this.currentTimeLineFrameId_++;
					if (this.currentTimeLineFrameId_ >= this.maxTimeLineFrameNum_)
					{
						this.currentTimeLineFrameId_ = 0;
					}
				}
				MyFrameEvent frameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.frameId == this.currentTimeLineFrameId_);
				this.UpdateEvent(frameEvent);
			}
			this.loopCounterEx_ = (this.loopCounterEx_ + 1) % 2147483647;
			if (this.bEnd_)
			{
				return this.Final(true);
			}
			this.state_.Get();
			if (this.StateStay())
			{
				return true;
			}

			return base.Update();
		}

		/// <summary>
		/// Returns the eventId placed on the current frame, or -1 when that frame carries no event.
		/// </summary>
		public int GetCurrentFrameEvent()
		{
			MyFrameEvent myFrameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.frameId == this.currentTimeLineFrameId_);
			if (myFrameEvent == null)
			{
				return -1;
			}
			return myFrameEvent.eventId;
		}

		/// <summary>
		/// Processing order: notify OnTimeLineEvent, stop playback if flagged, begin closing if it
		/// is an end event, otherwise jump to the gotoEventId frame and process that event
		/// recursively. Returns true only when it ended or jumped.
		/// </summary>
		public bool UpdateEvent(MyFrameEvent frameEvent)
		{
			if (frameEvent == null)
			{
				return false;
			}
			if (frameEvent.eventId != this.maxTimeLineEventId)
			{
				this.OnTimeLineEvent(frameEvent.eventId);
			}
			if (frameEvent.isStop)
			{
				this.isPlayTimeLine_ = false;
			}
			if (frameEvent.IsEnd)
			{
				this.Pop(false);
				return true;
			}
			if (frameEvent.gotoEventId != this.maxTimeLineEventId)
			{
				MyFrameEvent myFrameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.eventId == frameEvent.gotoEventId);
				if (myFrameEvent != null)
				{
					this.currentTimeLineFrameId_ = myFrameEvent.frameId;
					this.UpdateEvent(myFrameEvent);
					return true;
				}
			}
			return false;
		}

		protected void DrawBefore(Graphics g)
		{
		}

		/// <summary>
		/// DrawAfter runs before base.Draw. The debug name and arrows appear only in DEBUG builds,
		/// when this form is on top, the gamepad is visible and no capture is running.
		/// </summary>
		public override void Draw(Graphics g)
		{
			this.DrawAfter(g);
			base.Draw(g);
			if (Config.DEBUG && !GamePad.GetInstance().IsHide() && !FormManager.GetInstance().IsCapturing() && this.formMan_ != null && this.formMan_.GetTopForm() == this)
			{
				if (this.debug_)
				{
					this.spBtnDebugLeft_.Draw(g);
					this.spBtnDebugRight_.Draw(g);
				}
				g.SetColor(255, 255, 255);
				g.DrawStringBold(this.subFormName_, 120f, (float)(this.view_.GetGameHeight() - 64), -16777216, 2);
			}
			if (softId3_ != MyFormEditor.SoftLabel.SOFT.MAX && softId3_ != MyFormEditor.SoftLabel.SOFT.DUMMY)
			{
				GamePad gamePad = GamePad.GetInstance();
				// Bottom is the gamepad height converted into the scaled space. For example,
				// height 120 at ratio 150 gives 80. The previous scale is restored after the label
				// is drawn.
				int bottom = (int)(gamePad.GetHeight() * 100 / gamePad.GetScaleRatio());
				float scale = g.GetScale();
				g.Scale(gamePad.GetScaleRatio());
				int[] array = GamePad.COMPONENTS[GamePad.ID.SOFT3];
				Texture texture = GamePad.TEXTURES[array[4]];
				int buttonX = (this.view_.GetGameWidth() - texture.w_) / 2;
				int buttonY = bottom - 46 + 7;
				gamePad.AddTouch(g, (float)buttonX, (float)buttonY, GamePad.ID.SOFT3, 8388608);
				float labelX = (float)buttonX + ((float)texture.w_ + (float)texture.x_) / 2f - 1f;
				float labelY = (float)buttonY + ((float)texture.h_ + (float)texture.y_) / 2f - 1f;
				// The label is drawn in a 60-wide box starting 30 left of the button's centre, so
				// it is centred on the button.
				g.DrawText(MyFormEditor.SoftLabel.softLabels_[softId3_], labelX - 30f, labelY, 60f, 34);
				g.Scale(scale);
			}
		}

		protected virtual void DrawAfter(Graphics g)
		{
		}

		protected virtual void OnTouchTextInput(MyFormEditor.Key.ID keyId)
		{
		}

		/// <summary>
		/// Returning true makes StateStay call Final(false), closing the form.
		/// </summary>
		public virtual bool OnTouch(MyFormEditor.Key.ID keyId)
		{
			return false;
		}

		public virtual bool OnTouch(CUSTOM_KEY_ID customKeyId)
		{
			return false;
		}

		/// <summary>
		/// Takes effect on the next Update through Final(true), unless a close countdown is already
		/// running, because that branch returns first.
		/// </summary>
		public void RequestEnd()
		{
			this.bEnd_ = true;
		}

		protected virtual void OnHold(CUSTOM_KEY_ID id)
		{
		}

		protected virtual void OnHold(int id)
		{
		}

		protected virtual void OnHold(MyFormEditor.Key.ID id)
		{
		}

		/// <summary>
		/// Returning true starts the 16-update wait; the custom key is then passed to OnTouch when
		/// the wait ends.
		/// </summary>
		protected virtual bool OnClick(CUSTOM_KEY_ID keyId)
		{
			return false;
		}

		protected virtual void OnFinish()
		{
		}

		protected virtual void OnFinish(MyFormEditor.Key.ID keyId)
		{
		}

		protected virtual void OnFinish(CUSTOM_KEY_ID keyId)
		{
		}

		protected virtual void OnTimeLineEvent(int eventId)
		{
		}

		/// <summary>
		/// Jumps to the first frame carrying eventId and processes its event; an unknown id changes
		/// nothing.
		/// </summary>
		protected void GotoTimeLineFrame(int eventId)
		{
			MyFrameEvent myFrameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.eventId == eventId);
			if (myFrameEvent != null)
			{
				this.currentTimeLineFrameId_ = myFrameEvent.frameId;
				this.UpdateEvent(myFrameEvent);
			}
		}

		protected int GetTimeLineFrame(int eventId)
		{
			MyFrameEvent myFrameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.eventId == eventId);
			if (myFrameEvent != null)
			{
				return myFrameEvent.frameId;
			}
			return -1;
		}

		/// <summary>
		/// An absent eventId yields -1, so this is true while the timeline is still at its initial
		/// frame -1.
		/// </summary>
		protected bool IsOnTimeLineFrame(int eventId)
		{
			int timeLineFrame = this.GetTimeLineFrame(eventId);
			return this.currentTimeLineFrameId_ == timeLineFrame;
		}

		/// <summary>
		/// Return false to ignore a press of the MODORU soft label.
		/// </summary>
		protected virtual bool OnSelectBack()
		{
			return true;
		}

		/// <summary>
		/// Records the touched key and returns true only if effect data is registered for it and
		/// its touch component exists. That makes StateStay play the effect and delay the
		/// selection.
		/// </summary>
		protected virtual bool OnClick(MyFormEditor.Key.ID keyId)
		{
			this.touchedKeyId_ = keyId;
			this.touchedScrollListId_ = -1;
			if (this.sebByKeyId_.ContainsKey(keyId)
				&& this.GetTouchComponent(keyId) != null)
			{
				return true;
			}
			if (this.imageByKeyId_.ContainsKey(keyId)
				&& this.GetTouchComponent(keyId) != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same 65536 | keyId encoding that SetTouchValue receives. It tries group 4 first
		/// and falls back to 8.
		/// </summary>
		private TouchComponent GetTouchComponent(MyFormEditor.Key.ID keyId)
		{
			GameView gameView = GameView.GetInstance();
			TouchComponent touchComponent = gameView.GetComponent(4, 65536 | (int)keyId);
			if (touchComponent == null)
			{
				touchComponent = gameView.GetComponent(8, 65536 | (int)keyId);
			}
			return touchComponent;
		}

		/// <summary>
		/// Returns the smaller of the game-to-viewport ratios in percent, capped at 100. For
		/// example, game 640x960 on viewport 1280x960 gives 50 and 100, so the result is 50.
		/// Without a window it is always 100.
		/// </summary>
		private int GetWindowScale()
		{
			if (!this.isExistWindow_)
			{
				return 100;
			}
			int[] viewport = IApplication.GetCurrentApp().GetViewport();
			int gameWidth = this.view_.GetGameWidth();
			int gameHeight = this.view_.GetGameHeight();
			int widthScale = gameWidth * 100 / viewport[0];
			int heightScale = gameHeight * 100 / viewport[1];
			if (widthScale > 100)
			{
				widthScale = 100;
			}
			if (heightScale > 100)
			{
				heightScale = 100;
			}
			return (widthScale <= heightScale) ? widthScale : heightScale;
		}

		protected virtual bool OnSelectedScrollList(int id)
		{
			return true;
		}

		public virtual void UpdatePage()
		{
		}

		public MyFormEditor.Key.ID GetTouchId()
		{
			return this.touchedKeyId_;
		}

		public int GetTouchScrollListId()
		{
			return this.touchedScrollListId_;
		}

		/// <summary>
		/// Outside DEBUG builds this does nothing, not even storing the name. The buttons are the
		/// left and right halves of the arrow image, placed 60 either side of centre and 80 above
		/// the bottom.
		/// </summary>
		public void ShowDebugButton(string subFormName, bool bShowButtons)
		{
			if (!Config.DEBUG)
			{
				return;
			}
			int centerX = this.view_.GetGameWidth() / 2;
			int buttonY = this.view_.GetGameHeight() - 80;
			this.subFormName_ = subFormName;
			if (bShowButtons)
			{
				this.debug_ = true;
				this.spBtnDebugLeft_ = new MySprite(Res.GetImage(Res.RESFORMEDITOR_IMG.ARW_BASE));
				this.spBtnDebugLeft_.SetSebFrame(0);
				this.spBtnDebugLeft_.SetUV(0, 0, this.spBtnDebugLeft_.GetWidth() / 2, this.spBtnDebugLeft_.GetHeight());
				this.spBtnDebugLeft_.SetX(centerX - 60 - this.spBtnDebugLeft_.GetWidth());
				this.spBtnDebugLeft_.SetY(buttonY);
				this.spBtnDebugLeft_.SetTouch(Key.STATE.KEYCLICK, 26);
				this.spBtnDebugRight_ = new MySprite(Res.GetImage(Res.RESFORMEDITOR_IMG.ARW_BASE));
				this.spBtnDebugRight_.SetSebFrame(10);
				this.spBtnDebugRight_.SetUV(this.spBtnDebugRight_.GetWidth() / 2, 0, this.spBtnDebugRight_.GetWidth() / 2, this.spBtnDebugLeft_.GetHeight());
				this.spBtnDebugRight_.SetX(centerX + 60);
				this.spBtnDebugRight_.SetY(buttonY);
				this.spBtnDebugRight_.SetTouch(Key.STATE.KEYCLICK, 25);
			}
			else
			{
				this.debug_ = false;
			}
		}

		/// <summary>
		/// Returns true when the form has started closing, which makes Update skip base.Update. Any
		/// exception in input handling is logged and treated as no action.
		/// </summary>
		private bool StateStay()
		{
			// The counter decrements only while positive, so a value of 16 delivers the selection
			// on the 16th following update.
			if (this.waitSelectCounter_ > 0 && --this.waitSelectCounter_ <= 0)
			{
				// A pending BACK key counts as a back selection and closes the form without
				// consulting OnTouch.
				if (this.keyId_ == Key.ID.BACK)
				{
					this.isSelectBack_ = true;
				}
				this.waitSelectCounter_ = 0;
				if (this.isSelectBack_)
				{
					return this.Final(false);
				}
				if (this.keyId_ != Key.ID.MAX && this.OnTouch(this.keyId_))
				{
					return this.Final(false);
				}
				if (this.customKeyId_ != CUSTOM_KEY_ID.MAX && this.OnTouch(this.customKeyId_))
				{
					return this.Final(false);
				}
			}
			try
			{
				// The MODORU soft label plays the SOFT2 image effect and waits 16 updates; if its
				// touch component is missing, the form closes at once.
				if (this.isSubForm_ && this.apdat_.IsPushSoftLabel(MyFormEditor.SoftLabel.SOFT.MODORU) && this.OnSelectBack())
				{
					this.isSelectBack_ = true;
					TouchComponent touchComponent = this.view_.GetComponent(4, 65558);
					if (touchComponent != null)
					{
						MyEffect.AddButtonEffect(touchComponent, this.imageByKeyId_[Key.ID.SOFT2].image_, 0, 0, -1, -1, 100);
						this.waitSelectCounter_ = 16;
					}
					else
					{
						return this.Final(false);
					}
				}
				if (this.canvas_ != null)
				{
					int keyState = this.canvas_.GetKeyState();
					// The top bit marks a scroll-list touch, the same bit SetTouchValue ORs in;
					// the low 12 bits are the list id, so a state with that bit and 37 gives id
					// 37.
					if ((keyState & -2147483648) != 0)
					{
						this.touchedKeyId_ = MyFormEditor.Key.ID.MAX;
						this.touchedScrollListId_ = (keyState & 4095);
						this.OnHold(this.touchedScrollListId_);
						if (this.canvas_.CheckKeyRepeat(keyState) && this.OnSelectedScrollList(this.touchedScrollListId_))
						{
							return this.Final(false);
						}
					}
					else
					{
						// Bit 29 marks a custom key, matching SetTouchValue, and the remaining
						// lower bits are its id. On repeat, OnClick returning true defers the
						// selection; otherwise OnTouch decides at once.
						if ((this.canvas_.GetKeyState() & 536870912) != 0)
						{
							CUSTOM_KEY_ID customKeyId = (CUSTOM_KEY_ID)(this.canvas_.GetKeyState() & 536870911);
							this.OnHold(customKeyId);
							if (this.canvas_.CheckKeyRepeat(keyState))
							{
								this.customKeyId_ = customKeyId;
								this.keyId_ = MyFormEditor.Key.ID.MAX;
								if (this.OnClick(customKeyId))
								{
									this.waitSelectCounter_ = 16;
								}
								else if (this.OnTouch(customKeyId))
								{
									return this.Final(false);
								}
							}
						}
						// Each Key.ID is checked. An id missing from canvasKeyId_ leaves
						// canvasKeyId at 0, the default TryGetValue gives.
						MyFormEditor.Key.ID[] values = (MyFormEditor.Key.ID[])Enum.GetValues(typeof(MyFormEditor.Key.ID));
						for (int i = 0; i < values.Length; i++)
						{
							MyFormEditor.Key.ID keyId = values[i];
							int canvasKeyId;
							MyFormEditor.Key.canvasKeyId_.TryGetValue(keyId, out canvasKeyId);
							if (this.canvas_.CheckKeyState(canvasKeyId))
							{
								this.OnHold(keyId);
							}
							if (this.canvas_.CheckKeyRepeat(canvasKeyId))
							{
								switch (keyId)
								{
								// Paging wraps and ignores the selection wait. With maxPage_ = 3,
								// LEFT from 0 gives 2 and RIGHT from 2 gives 0; OnClick's result
								// is ignored here.
								case MyFormEditor.Key.ID.LEFT:
								case MyFormEditor.Key.ID.RIGHT:
									if (keyId == MyFormEditor.Key.ID.LEFT)
									{
										this.pageNum_--;
										if (this.pageNum_ < 0)
										{
											this.pageNum_ = this.maxPage_ - 1;
										}
									}
									else
									{
										this.pageNum_++;
										if (this.pageNum_ >= this.maxPage_)
										{
											this.pageNum_ = 0;
										}
									}
									this.OnClick(keyId);
									this.UpdatePage();
									break;
								default:
									// Other keys are accepted only when no selection is pending,
									// so one press cannot queue behind another.
									if (this.waitSelectCounter_ == 0)
									{
										this.keyId_ = keyId;
										this.customKeyId_ = CUSTOM_KEY_ID.MAX;
										this.OnTouchTextInput(keyId);
										if (this.OnClick(keyId))
										{
											if (this.sebByKeyId_.ContainsKey(keyId))
											{
												TouchComponent sebTouchComponent = this.GetTouchComponent(keyId);
												if (sebTouchComponent != null)
												{
													// The component's paint position is changed in
													// place: the margin is added first, then the sum is
													// scaled. For example, paintX 200, margin 10 and
													// scale 50 give 105.
													sebTouchComponent.paintX += this.sebByKeyId_[keyId].marginX_;
													sebTouchComponent.paintY += this.sebByKeyId_[keyId].marginY_;
													int windowScale = this.GetWindowScale();
													if (windowScale != 100)
													{
														sebTouchComponent.paintX = sebTouchComponent.paintX * windowScale / 100;
														sebTouchComponent.paintY = sebTouchComponent.paintY * windowScale / 100;
													}
													MyEffect.AddButtonEffect(sebTouchComponent, this.sebByKeyId_[keyId].seb_, this.sebByKeyId_[keyId].frame_, 0, windowScale);
												}
											}
											else if (this.imageByKeyId_.ContainsKey(keyId))
											{
												TouchComponent imageTouchComponent = this.GetTouchComponent(keyId);
												if (imageTouchComponent != null)
												{
													imageTouchComponent.paintX += this.imageByKeyId_[keyId].marginX_;
													imageTouchComponent.paintY += this.imageByKeyId_[keyId].marginY_;
													int imageWindowScale = this.GetWindowScale();
													if (imageWindowScale != 100)
													{
														imageTouchComponent.paintX = imageTouchComponent.paintX * imageWindowScale / 100;
														imageTouchComponent.paintY = imageTouchComponent.paintY * imageWindowScale / 100;
													}
													// A per-key scale is combined with the window scale:
													// 120 and 50 give 60; without a per-key entry the
													// window scale alone is used.
													MyEffect.AddButtonEffect(imageTouchComponent, this.imageByKeyId_[keyId].image_, this.imageByKeyId_[keyId].u_, this.imageByKeyId_[keyId].v_, this.imageByKeyId_[keyId].w_, this.imageByKeyId_[keyId].h_, this.imageScaleByKeyId_.ContainsKey(keyId) ? (this.imageScaleByKeyId_[keyId] * imageWindowScale / 100) : imageWindowScale);
												}
											}
											// Gives the effect 16 updates to show before OnTouch
											// and possibly Final run.
											this.waitSelectCounter_ = 16;
										}
										else if (this.OnTouch(keyId))
										{
											return this.Final(false);
										}
									}
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Info(ex);
			}
			return false;
		}

		public void SetPos(int dx, int dy)
		{
			this.leftX_ = dx;
			this.topY_ = dy;
		}

		/// <summary>
		/// Opening eases alpha from 100 to 255 and scale from 50 to 100 over 4 steps of
		/// loopCounterEx_. Closing eases alpha to 0 and scale to 60 using 3 - finishFrame_. Returns
		/// whether the opening has finished.
		/// </summary>
		protected bool DrawWindow(Graphics g, string title, int flag = 0, Image imageWindow = null, Image imageCancel = null, int addX = 0, int addY = 0, int scaleCancel = 100)
		{
			int ofy = 0;
			int alpha = 255;
			int scale = 100;
			if (this.finishFrame_ >= 0)
			{
				int finishTime = 3;
				ofy = 0;
				alpha = Graph.Easing(255, 0, finishTime, 3 - this.finishFrame_, 80);
				scale = Graph.Easing(100, 60, finishTime, 3 - this.finishFrame_, 80);
				this.isNotEffectStartOrEnd_ = (((3 - this.finishFrame_ > finishTime) ? true : false));
				if (this.finishFrame_ == 1 && SubFormEx.onEvent_ != null)
				{
					SubFormEx.onEvent_(this.subFormName_, this, SubFormEx.EVENT_ID.END);
				}
			}
			else
			{
				int startTime = 4;
				ofy = 0;
				alpha = Graph.Easing(100, 255, startTime, this.loopCounterEx_, 80);
				scale = Graph.Easing(50, 100, startTime, this.loopCounterEx_, 80);
				// If the callback returns true on OPENED, the counter is advanced one extra step.
				if (this.loopCounterEx_ == startTime + 2 && SubFormEx.onEvent_ != null && SubFormEx.onEvent_(this.subFormName_, this, SubFormEx.EVENT_ID.OPENED))
				{
					this.loopCounterEx_++;
				}
				this.isNotEffectStartOrEnd_ = ((this.loopCounterEx_ > startTime) ? true : false);
			}
			this._DrawWindow(g, title, ofy, alpha, flag, scale, imageWindow, imageCancel, addX, addY, scaleCancel);
			return this.isNotEffectStartOrEnd_;
		}

		/// <summary>
		/// The window is centred through MyMath.SetOffsetPosCenter, and its scale matrix pivots on
		/// the window centre. The origin, render mode and matrix are pushed and then popped in
		/// reverse order. Flag 2 zeroes ofy and skips blending but still applies the scale.
		/// </summary>
		public void _DrawWindow(Graphics g, string title, int ofy = 0, int alpha = 255, int flag = 0, int scale = 100, Image imageWindow = null, Image imageCancel = null, int addX = 0, int addY = 0, int scaleCancel = 100)
		{
			if (imageWindow == null)
			{
				imageWindow = Res.GetImage(Res.RESFORMEDITOR_IMG.WINDOW_BASE);
			}
			int width = imageWindow.GetWidth();
			int height = imageWindow.GetHeight();
			bool isEffect = !BitUtil.Check(flag, 2);
			if (!isEffect)
			{
				ofy = 0;
			}
			int x = addX;
			int y = addY + ofy;
			int[] offset = MyMath.SetOffsetPosCenter(g, width, height, ofy);
			x += offset[0];
			y += offset[1];
			g.PushOrigin((float)x, (float)y, false);
			if (isEffect && alpha < 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			if (scale != 100)
			{
				Matrix matrix = new Matrix();
				matrix.SetScale((float)scale / 100f, (float)scale / 100f, (float)(width / 2), (float)(height / 2));
				g.PushMatrix(matrix);
			}
			g.DrawImage(imageWindow, 0f, 0f);
			// The cancel button is drawn and made touchable only at full scale, so it cannot be
			// hit during the open or close animation.
			if (scale == 100)
			{
				g.SetColor(-1);
				if (BitUtil.Check(flag, 1))
				{
					int cancelY = 2;
					if (imageCancel == null)
					{
						imageCancel = Res.GetImage(Res.RESFORMEDITOR_IMG.CANCEL_BUTTON);
					}
					int cancelWidth = imageCancel.GetWidth() * scaleCancel / 100;
					int cancelHeight = imageCancel.GetHeight() * scaleCancel / 100;
					// The button is right-aligned 2 pixels inside the window edge at scaleCancel
					// percent, and its touch area gets extra margin around it.
					int cancelX = width - cancelWidth - 2;
					g.DrawScaledImage(imageCancel, (float)cancelX, (float)cancelY, (float)cancelWidth, (float)cancelHeight, 0, 0, imageCancel.GetWidth(), imageCancel.GetHeight());
					GameView.AddTouch(g, Key.STATE.KEYCLICK, cancelX, cancelY, cancelWidth, cancelHeight, 65564, TouchOption.Create().Margin(5, 15, 15, 15));
				}
			}
			if (isEffect && alpha < 255)
			{
				g.SetRenderMode();
			}
			if (scale != 100)
			{
				g.PopMatrix();
			}
			g.PopOrigin();
		}

		public static void DrawArrowLR(Graphics g, int touchAnchor, bool bEnableButton = true, Image imageLR = null)
		{
			// Forwards to the full overload with spacing 70 and top 14.
			SubFormEx.DrawArrowLR(g, touchAnchor, 70, 14, bEnableButton, imageLR);
		}

		public static void DrawArrowLR(Graphics g, int touchAnchor, int betweenX = 70, int topY = 14, bool bEnableButton = true, Image imageLR = null)
		{
			if (imageLR == null)
			{
				imageLR = Res.GetImage(Res.RESFORMEDITOR_IMG.ARW_BASE);
			}
			// The centre is expressed relative to the current drawing origin, so the arrows stay
			// centred on the screen.
			int centerX = (GameView.GetInstance().GetGameWidth() + 1) / 2 - Graphics.GetCurrent().GetOriginX();
			int loopCounter_ = FormManager.GetInstance().loopCounter_;
			int halfWidth = imageLR.GetWidth() / 2;
			int height = imageLR.GetHeight();
			// Alternates 0 and 1 every 6 loops of the form manager: loops 0–5 give 0 and 6–11 give
			// 1, nudging both arrows outward by one pixel.
			int shake = loopCounter_ / 6 % 2;
			int xLeft = centerX - betweenX - shake - halfWidth;
			int xRight = centerX + betweenX + shake;
			int y = topY - imageLR.GetHeight() / 2;
			g.DrawImage(imageLR, (float)xLeft, (float)y, 0, 0, halfWidth, imageLR.GetHeight());
			g.DrawImage(imageLR, (float)xRight, (float)y, halfWidth, 0, halfWidth, imageLR.GetHeight());
			if (bEnableButton)
			{
				// touchAnchor bit 16 gives touch boxes covering each arrow. Bit 32 gives narrow
				// boxes with wide outward margins; with neither bit set, no touch is added.
				if (BitUtil.Check(touchAnchor, 16))
				{
					GameView.AddTouch(g, Key.STATE.KEYENTER, xLeft, y, imageLR.GetWidth() / 2, 27, 65552);
					GameView.AddTouch(g, Key.STATE.KEYENTER, xRight, y, imageLR.GetWidth() / 2, 27, 65554);
				}
				else if (BitUtil.Check(touchAnchor, 32))
				{
					GameView.AddTouch(g, Key.STATE.KEYENTER, xLeft, y - height / 2, 24, height, 65552, TouchOption.Create(0).Margin(120, 20, 0, 0));
					GameView.AddTouch(g, Key.STATE.KEYENTER, xRight, y - height / 2, 24, height, 65554, TouchOption.Create(0).Margin(20, 120, 0, 0));
				}
			}
		}

		/// <summary>
		/// Stores the ids for later checks and pushes their text to the base form.
		/// </summary>
		public void SetSoftLabel(MyFormEditor.SoftLabel.SOFT soft1, MyFormEditor.SoftLabel.SOFT soft2)
		{
			this.softId1_ = soft1;
			this.softId2_ = soft2;
			base.SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[this.softId1_], MyFormEditor.SoftLabel.softLabels_[this.softId2_], null, null);
		}

		/// <summary>
		/// The flag is stored before base.Push runs.
		/// </summary>
		public bool Push(FormBase form, bool isHideWhenNotTopForm)
		{
			this.isHideWhenNotTopForm_ = isHideWhenNotTopForm;
			return base.Push(form);
		}

		/// <summary>
		/// -1 is ignored. For a matching event, UpdateEvent already calls OnTimeLineEvent unless
		/// the id is the marker, and it is called again here, so the hook can see the same event
		/// twice.
		/// </summary>
		public void SetCurrentTimeLineFrame(int frame)
		{
			if (frame == -1)
			{
				return;
			}
			this.currentTimeLineFrameId_ = frame;
			MyFrameEvent myFrameEvent = this.listFrameEvents_.Find((MyFrameEvent x) => x.frameId == this.currentTimeLineFrameId_);
			if (myFrameEvent != null)
			{
				this.UpdateEvent(myFrameEvent);
				this.OnTimeLineEvent(myFrameEvent.eventId);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			SoundPlayer instance = SoundPlayer.GetInstance();
			// Only the upper 16 bits of type select the case. In case 65536, value 3 becomes key
			// bit 8; the other two cases add the scroll-list and custom-key marker bits that
			// StateStay tests.
			type = (int)((long)type & -65536L);
			switch (type)
			{
			case 65536:
				this.canvas_.KeyClick(1 << value);
				break;
			case 1310720:
				this.canvas_.KeyClick(value | -2147483648);
				break;
			case 1376256:
				this.canvas_.KeyClick(value | 536870912);
				break;
			default:
				base.SetTouchValue(type, value);
				break;
			}
		}
	}
}
