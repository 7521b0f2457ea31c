/*
 * Plays a short timeline animation over a dark full-screen box: an animated sprite placed at the
 * right edge with a speech balloon beside it, and a second sprite shown only while a keyframe
 * covers the current frame. The constructor sets up a 100-frame timeline, two frame events and one
 * keyframe per sprite; Draw then finds the keyframe covering currentTimeLineFrameId_ for each
 * sprite and uses either the field defaults, the keyframe's fixed values, or values interpolated
 * from the previous keyframe. Two half-screen touch areas cover the game area, and the touch
 * overrides consume input. Soft labels are set up in Init as in the other sub-forms.
 */
namespace form
{
	using System.Collections.Generic;
	using bririlin.unity;
	using bririlin.unity.ui;
	using bririlin.unity.surface;
	using MyFormEditor;
	using main;
	using surface;
	
	public class SubFormOooi : SubFormEx
	{
		/// <summary>
		/// Fields are grouped by numeric suffix per element; those without initializers start at
		/// zero.
		/// </summary>
		protected int dx2_;
		protected int dx3_;
		protected int dy3_;
		protected int width3_;
		protected int height3_;
		protected int loopNum4_;
		public int flipMode4_;
		/// <summary>
		/// Defaults to false, so sprite 5 is drawn only while one of its keyframes covers the
		/// current frame.
		/// </summary>
		protected bool isVisible5_;
		protected int loopNum5_;
		protected List<KeyFrame> listKeyFrames5_ = new List<KeyFrame>();
		protected bool isVisible2_ = true;
		protected int dy2_ = -9;
		protected int width2_ = 240;
		protected int height2_ = 300;
		protected bool isVisible3_ = true;
		protected int alpha3_ = 255;
		protected List<KeyFrame> listKeyFrames4_ = new List<KeyFrame>();
		// Visible
		protected bool isVisible4_ = true;
		protected int dx4_ = 36;
		protected int dy4_ = 71;
		protected int width4_ = 90;
		protected int height4_ = 90;
		protected int alpha4_ = 255;
		/// <summary>
		/// Starting frame of sprite 4's own animation; Draw advances it once per drawn frame.
		/// </summary>
		protected int frame4_ = 10;
		// IconVariable
		protected int sebId4_ = 140;
		protected bool isVisible7_ = true;
		protected int dx7_ = -88;
		protected int dy7_ = -99;
		protected int width7_ = 36;
		protected int height7_ = 12;
		// StringVariable
		protected string text7_ = "お～い";
		protected int alpha7_ = 255;
		protected int dx5_ = 114;
		protected int dy5_ = 37;
		protected int width5_ = 80;
		protected int height5_ = 30;
		protected int alpha5_ = 255;
		protected int frame5_ = 8;
		public int flipMode5_ = 1;
		// IconVariable
		protected int sebId5_ = 49;
		/// <summary>
		/// The same character value is passed to both sprite draws.
		/// </summary>
		protected int imgChara_ = 100;
		public SubFormOooi() : base()
		{
			// TIMELINE
			this.maxTimeLineEventId = 1;
			this.isPlayTimeLine_ = true;
			this.listFrameEvents_.Add(new MyFrameEvent(30, 0, 1, false, false));
			this.listFrameEvents_.Add(new MyFrameEvent(99, 1, 0, false, false));
			// Sets the timeline length to 100 frames; the second frame event is created with 99,
			// the last frame of that range.
			this.maxTimeLineFrameNum_ = 100;
			// PROPERTY INITIALIZE
			// INIT COORDINATES
			this.width3_ = view_.GetGameWidth();
			this.height3_ = (view_.GetGameHeight() + 1);
			// INIT IMAGE KEY FRAME
			this.width4_ = 90;
			this.height4_ = 90;
			// Each sprite gets one keyframe here; Draw's lookup only finds a keyframe whose range
			// contains the current frame, so outside it the field defaults apply.
			this.listKeyFrames4_.Add(new KeyFrame(0, 30, false, 0, 67, 90, 90, false, 255, false, 0, false, false, 0, 100, string.Empty));
			// INIT MOVIE KEY FRAME
			this.width5_ = 80;
			this.height5_ = 30;
			this.listKeyFrames5_.Add(new KeyFrame(0, 30, true, 27, 37, 80, 30, true, 255, false, 0, false, true, 0, 100, string.Empty));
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
			// The two areas stack at y = 0 and y = GetGameHeight() / 2, each GetGameHeight() / 2
			// tall, and report the same key code, so a tap in either half gives the same key.
			GameView.AddTouch(g, Key.STATE.KEYCLICK, 0, 0, view_.GetGameWidth(), view_.GetGameHeight() / 2, 65556);
			GameView.AddTouch(g, Key.STATE.KEYCLICK, 0, view_.GetGameHeight() / 2, view_.GetGameWidth(), view_.GetGameHeight() / 2, 65556);
			if (this.isVisible3_ != false)
			{
				int mx = this.dx3_;
				int my = this.dy3_;
				int mwidth = this.width3_;
				int mheight = this.height3_;
				int mscale = 100;
				int malpha = this.alpha3_;
				mx = mx + this.leftX_;
				my = my + this.topY_;
				g.SetRenderMode(0, malpha);
				// The box is filled dark grey (32, 32, 32) at alpha3_, and the render mode is
				// reset right after.
				Shape.DrawBox(g, mx, my, mwidth, mheight, new int[]{Graphics.GetColorOfRGB(32, 32, 32, malpha)});
				g.SetRenderMode();
			}

			// A keyframe matches when startFrameId <= current < startFrameId + frameNum; Find
			// returns the first match in list order.
			KeyFrame keyframe4 = this.listKeyFrames4_.Find(x => x.startFrameId <= this.currentTimeLineFrameId_ && (x.startFrameId + x.frameNum) > this.currentTimeLineFrameId_);
			// A matching keyframe's isVisible decides; only when no keyframe matches does
			// isVisible4_ apply.
			if ((keyframe4 != null && keyframe4.isVisible != false) || (keyframe4 == null && this.isVisible4_ != false))
			{
				int mx = this.dx4_;
				int my = this.dy4_;
				int mwidth = this.width4_;
				int mheight = this.height4_;
				int mangle = 0;
				int mscale = 100;
				// The frame is read before the increment, so the first draw uses 10 and the next
				// uses 11.
				int mframe = this.frame4_;
				// Wraps to 0 once the counter reaches the sprite's frame count, adding one to
				// loopNum4_ per wrap.
				if (++this.frame4_ >= this.apdat_.resBody_enemy_.seb[this.sebId4_].GetMaxFrame())
				{
					this.frame4_ = 0;
					this.loopNum4_++;
				}

				int malpha = this.alpha4_;
				if (keyframe4 != null)
				{
					// is can draw Keyframe
					if (keyframe4.isTween != false)
					{
						// The tween starts from the keyframe covering the frame just before this
						// one starts.
						KeyFrame keyframeOld = this.listKeyFrames4_.Find(keyFrame => keyFrame.startFrameId <= (keyframe4.startFrameId - 1) && (keyFrame.startFrameId + keyFrame.frameNum) > (keyframe4.startFrameId - 1));
						if (keyframeOld == null)
						{
							// With no earlier keyframe, the tween starts from the field values
							// (dx4_, dy4_, the current size and alpha), so the sprite moves out of
							// its default pose.
							keyframeOld = new KeyFrame(0, 0, true, this.dx4_, this.dy4_, mwidth, mheight, true, malpha, false, 0, false, false, 10, 100, string.Empty);
						}

						// Frames since this keyframe began; for a keyframe starting at frame 0 it
						// equals the current timeline frame.
						int movedFrame = this.currentTimeLineFrameId_ - keyframe4.startFrameId;
						// isConstSpeed picks GetPosConstant for x and y; otherwise both use
						// GetPosByCos.
						if (keyframe4.isConstSpeed != false)
						{
							mx = MyMath.GetPosConstant(keyframe4.frameNum, movedFrame, keyframeOld.x, keyframe4.x);
							my = MyMath.GetPosConstant(keyframe4.frameNum, movedFrame, keyframeOld.y, keyframe4.y);
						}
						else
						{
							mx = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.x, keyframe4.x);
							my = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.y, keyframe4.y);
						}

						// Width, height and scale always use GetPosByCos, whatever isConstSpeed is
						// set to.
						mwidth = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.width, keyframe4.width);
						mheight = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.height, keyframe4.height);
						mscale = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.Scale, keyframe4.Scale);
						if (keyframe4.rotateRate != -1 && keyframe4.rotateRate != -1)
						{
							// fill AG0 by rotate angle
							if (keyframe4.isRotReverse != false)
							{
								int tmpVal = keyframe4.rotateRate;
								if (keyframeOld.rotateRate < keyframe4.rotateRate)
								{
									tmpVal -= 360;
								}
								else
								{
									tmpVal += 360;
								}

								mangle = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.rotateRate, tmpVal);
								if (mangle > 360)
								{
									mangle %= 360;
								}
								else if (mangle < 0)
								{
									mangle += 360;
								}
							}
							else
							{
								mangle = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.rotateRate, keyframe4.rotateRate);
							}
						}

						// A tweened keyframe still takes its sprite frame from the keyframe
						// instead of interpolating it.
						mframe = keyframe4.sebFrame;
						malpha = MyMath.GetPosByCos(keyframe4.frameNum, movedFrame, keyframeOld.alpha, keyframe4.alpha);
					}
					else
					{
						// Without tweening the keyframe's values are applied directly, so the
						// sprite jumps to them when the keyframe starts.
						mx = keyframe4.x;
						my = keyframe4.y;
						mwidth = keyframe4.width;
						mheight = keyframe4.height;
						mframe = keyframe4.sebFrame;
						malpha = keyframe4.alpha;
					}

					// Auto animation overrides any frame chosen above with the form's loop
					// counter.
					if (keyframe4.isAutoAnimation != false)
					{
						// fill AF1
						mframe = this.loopCounterEx_;
					}
				}

				// The x offset is measured from the right edge and y is centred: with width 90, x
				// = dx + leftX_ + GetGameWidth() - 90 and y = dy + topY_ + (GetGameHeight() - 90)
				// / 2.
				mx = mx + this.leftX_ + (view_.GetGameWidth() - mwidth);
				my = my + this.topY_ + (view_.GetGameHeight() - mheight) / 2;
				int mcol = 0;
				int mrender = 0;
				if (mrender == 2)
				{
					g.SetRenderMode(mcol, malpha, 255);
				}
				else
				{
					g.SetRenderMode(mcol, malpha);
				}

				MyFormEditor.SebImage.Draw(this.apdat_.resBody_enemy_, g, mx, my, this.sebId4_, mframe, this.imgChara_, 0, mscale, 17, this.flipMode4_);
				g.SetRenderMode();
				// Nested inside sprite 4's block, so the balloon appears and disappears together
				// with sprite 4.
				if (this.isVisible7_ != false)
				{
					// Placed from the sprite's final position: with the 90x90 default, x = -88 +
					// mx + 90 = mx + 2 and y = -99 + my + 45 = my - 54.
					int mx7 = this.dx7_ + mx + mwidth;
					int my7 = this.dy7_ + my + mheight / 2;
					int mwidth7 = this.width7_;
					int mheight7 = this.height7_;
					int mscale7 = 100;
					int malpha7 = this.alpha7_;
					g.SetColor(0, 112, 192, malpha7);
					g.PushFont(12);
					// A new Balloon is built on each frame from the localized text.
					Balloon balloon = new Balloon(MyFormBase.LT(this.text7_, string.Empty), -15972869);
					balloon.Draw(g, mx7, my7);
					g.PopFont();
				}
			}

			// Same lookup and visibility rule as sprite 4, with isVisible5_ as the fallback.
			KeyFrame keyframe5 = this.listKeyFrames5_.Find(x => x.startFrameId <= this.currentTimeLineFrameId_ && (x.startFrameId + x.frameNum) > this.currentTimeLineFrameId_);
			if ((keyframe5 != null && keyframe5.isVisible != false) || (keyframe5 == null && this.isVisible5_ != false))
			{
				int mx = this.dx5_;
				int my = this.dy5_;
				int mwidth = this.width5_;
				int mheight = this.height5_;
				int mangle = 0;
				int mscale = 100;
				// Unlike frame4_, frame5_ is never advanced, so without a keyframe or auto
				// animation the frame stays 8.
				int mframe = this.frame5_;
				int malpha = this.alpha5_;
				if (keyframe5 != null)
				{
					// is can draw Keyframe
					if (keyframe5.isTween != false)
					{
						KeyFrame keyframeOld = this.listKeyFrames5_.Find(keyFrame => keyFrame.startFrameId <= (keyframe5.startFrameId - 1) && (keyFrame.startFrameId + keyFrame.frameNum) > (keyframe5.startFrameId - 1));
						if (keyframeOld == null)
						{
							// The fallback start keyframe carries sebFrame 8, matching frame5_, as
							// the one for sprite 4 carries 10.
							keyframeOld = new KeyFrame(0, 0, true, this.dx5_, this.dy5_, mwidth, mheight, true, malpha, false, 0, false, false, 8, 100, string.Empty);
						}

						int movedFrame = this.currentTimeLineFrameId_ - keyframe5.startFrameId;
						if (keyframe5.isConstSpeed != false)
						{
							mx = MyMath.GetPosConstant(keyframe5.frameNum, movedFrame, keyframeOld.x, keyframe5.x);
							my = MyMath.GetPosConstant(keyframe5.frameNum, movedFrame, keyframeOld.y, keyframe5.y);
						}
						else
						{
							mx = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.x, keyframe5.x);
							my = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.y, keyframe5.y);
						}

						mwidth = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.width, keyframe5.width);
						mheight = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.height, keyframe5.height);
						mscale = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.Scale, keyframe5.Scale);
						if (keyframe5.rotateRate != -1 && keyframe5.rotateRate != -1)
						{
							// fill AG0 by rotate angle
							if (keyframe5.isRotReverse != false)
							{
								int tmpVal = keyframe5.rotateRate;
								if (keyframeOld.rotateRate < keyframe5.rotateRate)
								{
									tmpVal -= 360;
								}
								else
								{
									tmpVal += 360;
								}

								mangle = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.rotateRate, tmpVal);
								if (mangle > 360)
								{
									mangle %= 360;
								}
								else if (mangle < 0)
								{
									mangle += 360;
								}
							}
							else
							{
								mangle = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.rotateRate, keyframe5.rotateRate);
							}
						}

						mframe = keyframe5.sebFrame;
						malpha = MyMath.GetPosByCos(keyframe5.frameNum, movedFrame, keyframeOld.alpha, keyframe5.alpha);
					}
					else
					{
						mx = keyframe5.x;
						my = keyframe5.y;
						mwidth = keyframe5.width;
						mheight = keyframe5.height;
						mframe = keyframe5.sebFrame;
						malpha = keyframe5.alpha;
					}

					if (keyframe5.isAutoAnimation != false)
					{
						// fill AF1
						mframe = this.loopCounterEx_;
					}
				}

				// Same right-edge placement; with width 80 and height 30, x = dx + leftX_ +
				// GetGameWidth() - 80 and y = dy + topY_ + (GetGameHeight() - 30) / 2.
				mx = mx + this.leftX_ + (view_.GetGameWidth() - mwidth);
				my = my + this.topY_ + (view_.GetGameHeight() - mheight) / 2;
				int mcol = 0;
				int mrender = 0;
				if (mrender == 2)
				{
					g.SetRenderMode(mcol, malpha, 255);
				}
				else
				{
					g.SetRenderMode(mcol, malpha);
				}

				// Unlike sprite 4, this draw passes 6 instead of 0 and uses flipMode5_, which
				// defaults to 1.
				MyFormEditor.SebImage.Draw(this.apdat_.resBody_enemy_, g, mx, my, this.sebId5_, mframe, this.imgChara_, 6, mscale, 17, this.flipMode5_);
				g.SetRenderMode();
			}

			// form.SubFormEx
			base.Draw(g);
		}

		// AUTO TOUCH FUNCTION
		protected override void OnTouchTextInput(Key.ID keyId)
		{
		}

		public override bool OnTouchEvent(TouchEvent e)
		{
			// The base handler runs, but the result is always true, so touches don't pass through
			// this form.
			base.OnTouchEvent(e);
			return true;
		}

		public override bool OnTouch(Key.ID keyId)
		{
			// Consumes every key with no action.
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

		/// <summary>
		/// Empty and not forwarded to the base, unlike the other two OnHold overloads.
		/// </summary>
		protected override void OnHold(CUSTOM_KEY_ID id)
		{
		}

		// AUTO TIMELINE FUNCTION
		protected override void OnTimeLineEvent(int eventId)
		{
			// Casts the base's int id to TimeLineEventId and dispatches to the virtual overload,
			// which is empty here so a subclass can override it.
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

		/// <summary>
		/// LOOP is 0 and MAX_ID is 1, the value the constructor stores in maxTimeLineEventId.
		/// </summary>
		protected enum TimeLineEventId : int
		{
			LOOP,
			MAX_ID
		}
		// /AUTO TIMELINE FUNCTION
	}
} // namespace form
