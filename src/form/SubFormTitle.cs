namespace form
{
	using System.Collections.Generic;
	using bririlin.unity.ui;
	using MyFormEditor;

	/// <summary>
	/// Title animation that TitleForm draws behind its menu: the title logo drops in from above
	/// and fades in over the first 60 frames, then the timeline stops at frame 69 (STOP).
	/// </summary>
	public class SubFormTitle : SubFormEx
	{
		protected bool isVisible2_ = true;
		protected int dx2_ = 0;
		protected int dy2_ = 40;
		protected int width2_ = 200;
		protected int height2_ = 100;
		protected int alpha2_ = 255;
		// IconVariable
		protected int imageId2_ = 31;
		protected List<KeyFrame> listKeyFrames2_ = new List<KeyFrame>();
		public SubFormTitle() : base()
		{
			// TIMELINE
			this.maxTimeLineEventId = (int)TimeLineEventId.MAX_ID;
			this.isPlayTimeLine_ = true;
			// The STOP event at frame 69 stops the timeline, so the logo stays where it landed.
			this.listFrameEvents_.Add(new MyFrameEvent(69, (int)TimeLineEventId.STOP, (int)TimeLineEventId.MAX_ID, true, false));
			this.maxTimeLineFrameNum_ = 70;
			// INIT IMAGE KEY FRAME
			// Frame 0 holds the logo 140 px higher and transparent; frames 1 to 59 tween it down to
			// dy2_ and to full alpha.
			this.listKeyFrames2_.Add(new KeyFrame(0, 1, false, this.dx2_, this.dy2_ - 140, this.width2_, this.height2_, true, 0, false, -1, false, false, 0, 100, string.Empty));
			this.listKeyFrames2_.Add(new KeyFrame(1, 59, true, this.dx2_, this.dy2_, this.width2_, this.height2_, true, 255, false, -1, false, false, 0, 100, string.Empty));
		}

		public override bool Init()
		{
			// form.SubFormEx
			bool result = base.Init();
			// ADD START SOFT
			this.oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
			this.oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
			if (this.softId1_ == SoftLabel.SOFT.MAX)
			{
				this.softId1_ = SoftLabel.SOFT.NONE;
			}

			if (this.softId2_ == SoftLabel.SOFT.MAX)
			{
				this.softId2_ = SoftLabel.SOFT.NONE;
			}

			if (this.softId3_ == SoftLabel.SOFT.MAX)
			{
				this.softId3_ = SoftLabel.SOFT.NONE;
			}

			base.SetSoftLabel(SoftLabel.softLabels_[this.softId1_], SoftLabel.softLabels_[this.softId2_], null, null);
			// ADD END SOFT
			return result;
		}

		// Property AUTO Update
		public override bool Update()
		{
			this.bScrollListStay_ = true;
			// form.SubFormEx
			base.Update();
			return true;
		}

		// Property AUTO Draw
		public override void Draw(Graphics g)
		{
			if (this.loopCounterEx_ < 0)
			{
				return;
			}

			this.DrawBefore(g);
			KeyFrame kfRec2 = this.listKeyFrames2_.Find((KeyFrame x) => x.startFrameId <= this.currentTimeLineFrameId_ && x.startFrameId + x.frameNum > this.currentTimeLineFrameId_);
			if ((kfRec2 != null && kfRec2.isVisible) || (kfRec2 == null && this.isVisible2_))
			{
				int mx = this.dx2_;
				int my = this.dy2_;
				int mwidth = this.width2_;
				int mheight = this.height2_;
				int malpha = this.alpha2_;
				if (kfRec2 != null)
				{
					if (kfRec2.isTween)
					{
						// The tween starts from the key covering the frame before this key.
						KeyFrame kfOld = this.listKeyFrames2_.Find((KeyFrame x) => x.startFrameId <= kfRec2.startFrameId - 1 && x.startFrameId + x.frameNum > kfRec2.startFrameId - 1);
						if (kfOld == null)
						{
							kfOld = new KeyFrame(0, 0, true, this.dx2_, this.dy2_, mwidth, mheight, true, malpha, false, -1, false, false, 0, 100, string.Empty);
						}
						int frameCnt = this.currentTimeLineFrameId_ - kfRec2.startFrameId;
						mx = MyMath.GetPosByCos(kfRec2.frameNum, frameCnt, kfOld.x, kfRec2.x);
						my = MyMath.GetPosByCos(kfRec2.frameNum, frameCnt, kfOld.y, kfRec2.y);
						malpha = MyMath.GetPosByCos(kfRec2.frameNum, frameCnt, kfOld.alpha, kfRec2.alpha);
					}
					else
					{
						mx = kfRec2.x;
						my = kfRec2.y;
						malpha = kfRec2.alpha;
					}
				}
				// Centred on the screen width, then offset.
				mx = mx + this.leftX_ + (this.view_.GetGameWidth() - mwidth) / 2;
				my = my + this.topY_;
				Image image = this.apdat_.resFormEditor_.img[this.imageId2_];
				g.SetRenderMode(0, malpha);
				g.DrawScaledImage(image, mx, my, mwidth, mheight, 0, 0, image.GetWidth(), image.GetHeight());
				g.SetRenderMode();
			}

			// form.SubFormEx
			base.Draw(g);
		}

		// AUTO TOUCH FUNCTION
		protected override void OnTouchTextInput(Key.ID keyId)
		{
		}

		public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e)
		{
			base.OnTouchEvent(e);
			return true;
		}

		public override bool OnTouch(Key.ID keyId)
		{
			return true;
		}

		protected override void OnHold(int id)
		{
			// form.SubFormEx
			base.OnHold(id);
		}

		protected override void OnHold(Key.ID id)
		{
			// form.SubFormEx
			base.OnHold(id);
		}

		protected override void OnHold(surface.CUSTOM_KEY_ID id)
		{
		}

		// AUTO TIMELINE FUNCTION
		protected override void OnTimeLineEvent(int eventId)
		{
			this.OnTimeLineEvent((TimeLineEventId)eventId);
		}

		// change to call by eventId
		protected virtual void OnTimeLineEvent(TimeLineEventId eventId)
		{
		}

		// change form_  to  form.SubFormEx
		protected void GotoTimeLineFrame(TimeLineEventId eventId)
		{
			base.GotoTimeLineFrame((int)eventId);
		}

		// change form_  to  form.SubFormEx
		protected int GetTimeLineFrame(TimeLineEventId eventId)
		{
			return base.GetTimeLineFrame((int)eventId);
		}

		// change form_  to  form.SubFormEx
		protected bool IsOnTimeLineFrame(TimeLineEventId eventId)
		{
			return base.IsOnTimeLineFrame((int)eventId);
		}

		protected enum TimeLineEventId : int
		{
			STOP,
			MAX_ID
		}
		// /AUTO TIMELINE FUNCTION
	}
} // namespace form
