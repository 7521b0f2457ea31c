/*
 * Shows a modal notice on top of the current form: a full-screen image, a dialog window with a
 * title, a button image with a centred label and an extra image, plus a message drawn through a
 * cached text layout. Init must run before Draw, because it captures the current form's soft
 * labels, registers the image for the SELECT key and creates textLayout7_. Draw positions each
 * child from the window's origin (dx18_, dy18_), centring it in the 230x146 window and then adding
 * its own offset. The touch overrides consume input without acting on it, and the timeline helpers
 * only cast the enum to int for the base class.
 */
namespace form
{
	using bririlin.unity;
	using bririlin.unity.ui;
	using bririlin.unity.surface;
	using MyFormEditor;
	using main;
	using surface;
	
	public class SubFormOkanegaTarimasen : SubFormEx
	{
		/// <summary>
		/// Each element's fields share a numeric suffix; the ones without initializers (offsets and
		/// texture source coordinates) start at zero.
		/// </summary>
		protected int dx20_;
		protected int dy20_;
		protected int width20_;
		protected int height20_;
		protected int u20_;
		protected int v20_;
		protected int dx18_;
		protected int dy18_;
		protected int dx15_;
		protected int u15_;
		protected int v15_;
		protected int dx16_;
		protected int dy16_;
		protected int dx19_;
		protected int u19_;
		protected int v19_;
		protected int dx7_;
		protected bool isVisible1_ = true;
		protected int dx1_ = -66;
		protected int dy1_ = -142;
		protected int width1_ = 240;
		protected int height1_ = 300;
		protected bool isVisible20_ = true;
		protected int alpha20_ = 255;
		// IconVariable
		protected int imageId20_ = 30;
		protected bool isVisible18_ = true;
		protected int width18_ = 230;
		protected int height18_ = 146;
		// StringVariable
		protected string text18_ = "報告";
		protected bool isVisible15_ = true;
		protected int dy15_ = 47;
		protected int width15_ = 90;
		protected int height15_ = 34;
		protected int alpha15_ = 255;
		// IconVariable
		protected int imageId15_ = 17;
		protected bool isVisible16_ = true;
		protected int width16_ = 36;
		protected int height16_ = 12;
		// StringVariable
		protected string text16_ = "閉じる";
		protected int alpha16_ = 255;
		protected bool isVisible19_ = true;
		protected int dy19_ = -23;
		protected int width19_ = 160;
		protected int height19_ = 50;
		protected int alpha19_ = 255;
		// IconVariable
		protected int imageId19_ = 13;
		protected bool isVisible7_ = true;
		protected int dy7_ = 17;
		protected int width7_ = 192;
		protected int height7_ = 64;
		// StringVariable
		protected string text7_ = "お金が足りません。";
		protected int alpha7_ = 255;
		/// <summary>
		/// Replaced by a fresh instance in Init, so configuration done here before Init is
		/// discarded.
		/// </summary>
		protected MyTextLayout textLayout7_ = new MyTextLayout();
		protected string oldTextLayoutText7_ = string.Empty;
		public SubFormOkanegaTarimasen() : base()
		{
			// PROPERTY INITIALIZE
			// Simple Size
			this.width20_ = view_.GetGameWidth();
			this.height20_ = (view_.GetGameHeight() + 1);
			// Simple Size
			width18_ = 230;
			height18_ = 146;
		}

		public override bool Init()
		{
			// form.SubFormEx
			bool result = base.Init();
			// ADD START SOFT
			this.oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
			this.oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
			// A MAX id is turned into NONE so that only NONE or a real id is used to index
			// softLabels_.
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

			// Only the first two ids reach SetSoftLabel; softId3_ is normalized but not passed.
			base.SetSoftLabel(SoftLabel.softLabels_[this.softId1_], SoftLabel.softLabels_[this.softId2_], null, null);
			// ADD END SOFT
			this.imageByKeyId_[Key.ID.SELECT] = new form.SubFormEx.ImageDataByKeyId(AppData.GetInstance().resInterface_.img[17], 0, 0, 90, 34, 20, 20, false, false);
			this.imageScaleByKeyId_[Key.ID.SELECT] = 100;
			// ADD GET START TEXTLAYOUT
			this.textLayout7_ = new MyTextLayout();
			this.textLayout7_.SetFontSize(12);
			this.textLayout7_.SetLineSpace(0);
			this.textLayout7_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			this.textLayout7_.SetSize(192f, 64f);
			this.textLayout7_.SetAnchor(34);
			this.textLayout7_.isOneCharacterAtATime = false;
			// ADD END TEXTLAYOUT
			// ADD GET START TEXTLAYOUT
			this.oldTextLayoutText7_ = string.Empty;
			// ADD GET END TEXTLAYOUT
			return result;
		}

		// Property AUTO Update
		public override bool Update()
		{
			// Set on every frame, before base.Update runs.
			this.bScrollListStay_ = true;
			// form.SubFormEx
			base.Update();
			return true;
		}

		// Property AUTO Draw
		public override void Draw(Graphics g)
		{
			// While the base loop counter is negative nothing is drawn, including base.Draw.
			if (this.loopCounterEx_ < 0)
			{
				return;
			}

			this.DrawBefore(g);
			if (this.isVisible20_ != false)
			{
				// Only this full-screen image adds leftX_ and topY_; the window and its children
				// below use dx18_/dy18_ without them.
				int mx = this.dx20_;
				int my = this.dy20_;
				int mwidth = this.width20_;
				int mheight = this.height20_;
				int mscale = 100;
				int malpha = this.alpha20_;
				mx = mx + this.leftX_;
				my = my + this.topY_;
				g.SetRenderMode(0, malpha);
				g.DrawScaledImage(this.apdat_.resInterface_.img[this.imageId20_], mx, my, mwidth, mheight, this.u20_, this.v20_, this.apdat_.resInterface_.img[this.imageId20_].GetWidth(), this.apdat_.resInterface_.img[this.imageId20_].GetHeight());
			}

			if (this.isVisible18_ != false)
			{
				int mx = this.dx18_;
				int my = this.dy18_;
				int mwidth = this.width18_;
				int mheight = this.height18_;
				int mscale = 100;
				// If DrawWindow returns false, the method returns here, so the title, children,
				// origin reset and base.Draw are all skipped for this frame.
				if (DrawWindow(g, "", 0, Res.GetImage(Res.RESINTERFACE_IMG.DIALOG), Res.GetImage(Res.RESFORMEDITOR_IMG.CANCEL_BUTTON), mx, my, 100) == false)
				{
					return;
				}

				g.PushFont(12);
				// The title sits at a fixed x of 40 and 14 pixels below the window's top edge.
				g.DrawTextBold(this.text18_, 40f, 14 + my, 150, Graphics.GetColorOfRGB(0, 0, 0, 255), 34);
				g.PopFont();
				if (this.isVisible15_ != false)
				{
					// The button is centred in the window, then moved by its offsets: x = mx +
					// (230 - 90) / 2 = mx + 70, y = 47 + my + (146 - 34) / 2 = my + 103.
					int mx15 = this.dx15_ + mx + (mwidth - this.width15_) / 2;
					int my15 = this.dy15_ + my + (mheight - this.height15_) / 2;
					int mwidth15 = this.width15_;
					int mheight15 = this.height15_;
					int mscale15 = 100;
					int malpha15 = this.alpha15_;
					g.SetRenderMode(0, malpha15);
					g.DrawScaledImage(this.apdat_.resInterface_.img[this.imageId15_], mx15, my15, mwidth15, mheight15, this.u15_, this.v15_, this.apdat_.resInterface_.img[this.imageId15_].GetWidth(), this.apdat_.resInterface_.img[this.imageId15_].GetHeight());
					// The touch rectangle is the 90x34 button grown by 20 pixels on every side: 90
					// + 40 = 130 wide and 34 + 40 = 74 tall.
					GameView.AddTouch(g, Key.STATE.KEYCLICK, mx15 - 20, my15 - 20, 130, 74, 65556);
					if (this.isVisible16_ != false)
					{
						// The label is anchored at the button's centre, here mx15 + 45 and my15 +
						// 17, and takes the button's alpha through SetColor.
						int mx16 = this.dx16_ + mx15 + mwidth15 / 2;
						int my16 = this.dy16_ + my15 + mheight15 / 2;
						int mwidth16 = this.width16_;
						int mheight16 = this.height16_;
						int mscale16 = 100;
						int malpha16 = this.alpha16_;
						g.SetColor(255, 255, 255, malpha15);
						g.PushFont(12);
						g.DrawString(MyFormBase.LT(this.text16_, string.Empty), mx16, my16, 34);
						g.PopFont();
					}
				}

				if (this.isVisible19_ != false)
				{
					// Centred and then offset: x = mx + (230 - 160) / 2 = mx + 35, y = -23 + my +
					// (146 - 50) / 2 = my + 25.
					int mx19 = this.dx19_ + mx + (mwidth - this.width19_) / 2;
					int my19 = this.dy19_ + my + (mheight - this.height19_) / 2;
					int mwidth19 = this.width19_;
					int mheight19 = this.height19_;
					int mscale19 = 100;
					int malpha19 = this.alpha19_;
					g.SetRenderMode(0, malpha19);
					g.DrawScaledImage(this.apdat_.resFormEditor_.img[this.imageId19_], mx19, my19, mwidth19, mheight19, this.u19_, this.v19_, this.apdat_.resFormEditor_.img[this.imageId19_].GetWidth(), this.apdat_.resFormEditor_.img[this.imageId19_].GetHeight());
				}

				if (this.isVisible7_ != false)
				{
					// The 192x64 text box is centred in the window: x = mx + 115 - 96 = mx + 19, y
					// = 17 + my + 73 - 32 = my + 58.
					int mx7 = this.dx7_ + mx + mwidth / 2 - this.width7_ / 2;
					int my7 = this.dy7_ + my + mheight / 2 - this.height7_ / 2;
					int mwidth7 = this.width7_;
					int mheight7 = this.height7_;
					int mscale7 = 100;
					int malpha7 = this.alpha7_;
					g.PushFont(12);
					string tmpTextLayoutText = MyFormBase.LT(this.text7_, string.Empty);
					// The layout is re-filled and flushed only when the localized text differs
					// from the last one used, so an unchanged message costs just the string
					// comparison on each frame.
					if (this.oldTextLayoutText7_ != tmpTextLayoutText)
					{
						this.textLayout7_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						this.oldTextLayoutText7_ = tmpTextLayoutText;
						this.textLayout7_.SetText(tmpTextLayoutText);
						this.textLayout7_.Flush();
					}

					this.textLayout7_.Draw(g, mx7, my7, -1, -1);
					g.PopFont();
				}

				// The origin is reset after the window's contents, before base.Draw runs.
				g.SetOrigin(0f, 0f);
			}

			// form.SubFormEx
			base.Draw(g);
		}

		// AUTO TOUCH FUNCTION
		protected override void OnTouchTextInput(Key.ID keyId)
		{
		}

		/// <summary>
		/// The base handler still runs, but its result is ignored and the event is always reported
		/// as handled.
		/// </summary>
		public override bool OnTouchEvent(TouchEvent e)
		{
			base.OnTouchEvent(e);
			return true;
		}

		/// <summary>
		/// Every key is reported as handled with no action, so nothing behind this form reacts to
		/// it.
		/// </summary>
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

		/// <summary>
		/// Empty, and unlike the other OnHold overloads it does not forward to the base.
		/// </summary>
		protected override void OnHold(CUSTOM_KEY_ID id)
		{
		}

		// AUTO TIMELINE FUNCTION
		protected override void OnTimeLineEvent(int eventId)
		{
			// The base passes a raw int; casting and calling the virtual overload lets a subclass
			// handle events by enum name.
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
		/// Holds only MAX_ID, so this form defines no named timeline events.
		/// </summary>
		protected enum TimeLineEventId : int
		{
			MAX_ID
		}
		// /AUTO TIMELINE FUNCTION
	}
} // namespace form
