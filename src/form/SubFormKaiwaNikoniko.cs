/*
 * Shows a talk scene in layers: a full-height image, a looping sprite animation, an additively
 * drawn bottom panel, and text inside that panel that the layout is set to reveal one character at
 * a time. Update advances the animation frame and counts loops. Draw reads that frame and places
 * every layer from leftX_, topY_ and the game view size, then registers two touch regions that
 * together cover the screen. Init must run before Draw, because it configures the text layout that
 * Draw feeds. The touch and timeline hooks either swallow input or forward it to the base form.
 */
using MyFormEditor;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using form;


namespace form
{
	public class SubFormKaiwaNikoniko: SubFormEx
	{
		#region TimeLineEvents

		/// <summary>
		/// Declares no events. MAX_ID is 0, so the switch in the enum overload of OnTimeLineEvent
		/// has nothing but its default branch.
		/// </summary>
		public enum TimeLineEventId
		{
			
			MAX_ID = 0,
			
		}
		#endregion






		#region KeyFrame

		#region Key1

		protected bool isVisible1_ = true;
		
		protected int dx1_ = -92;
		
		protected int dy1_ = -84;
		
		protected int width1_ = 240;
		
		protected int height1_ = 300;
		#endregion


		#region Key6

		protected bool isVisible6_ = true;
		
		protected int dx6_;
		
		protected int dy6_;
		
		protected int width6_ = 240;
		
		/// <summary>
		/// Left at 0 here. The constructor sets it to one more than the game height, so the image
		/// reaches past the bottom of the view.
		/// </summary>
		protected int height6_;
		
		protected int u6_;
		
		protected int v6_;
		
		protected int alpha6_ = 255;
		
		protected int imageId6_ = 30;
		#endregion


		#region Key9

		protected bool isVisible9_ = true;
		
		protected int dx9_ = -20;
		
		protected int dy9_ = -70;
		
		protected int width9_ = 240;
		
		protected int height9_ = 170;
		
		/// <summary>
		/// The animation frame shown by Draw starts at 18. Update advances it and wraps it to 0 at
		/// the animation's frame count.
		/// </summary>
		protected int frame9_ = 18;
		
		protected int scale9_ = 100;
		
		protected int alpha9_ = 255;
		
		/// <summary>
		/// Incremented once each time frame9_ wraps in Update.
		/// </summary>
		protected int loopNum9_;
		
		public int flipMode9_;
		
		/// <summary>
		/// Index into resFormEditor_.seb, used both for the frame count in Update and for drawing
		/// in Draw. Both uses must refer to the same animation.
		/// </summary>
		protected int sebId9_;
		#endregion


		#region Key3

		protected bool isVisible3_ = true;
		
		protected int dx3_;
		
		protected int dy3_;
		
		protected int width3_ = 240;
		
		protected int height3_ = 84;
		
		protected int u3_;
		
		protected int v3_;
		
		protected int alpha3_ = 255;
		
		protected int imageId3_ = 8;
		#endregion


		#region Key5

		protected bool isVisible5_ = true;
		
		protected int dx5_ = -110;
		
		protected int dy5_ = -17;
		
		protected int width5_ = 220;
		
		protected int height5_ = 48;
		
		protected string text5_ = "あういえおかきくけこさしすせそたちつ\n"+
		"あういえおかきくけこさしすせそたちつ\n"+
		"あういえおかきくけこさしすせそたちつ";
		
		protected int alpha5_ = 255;
		
		protected MyFormEditor.MyTextLayout textLayout5_ = new MyTextLayout();
		
		/// <summary>
		/// The last string handed to textLayout5_. Init clears it, so the first Draw afterwards
		/// calls SetText with any non-empty resolved text.
		/// </summary>
		protected string oldTextLayoutText5_ = string.Empty;
		#endregion
		#endregion
        /// <summary>
        /// Repeats the field values for keys 6, 9 and 3 and derives height6_ from view_, so view_
        /// must already be usable when the constructor runs.
        /// </summary>
        public SubFormKaiwaNikoniko ()
		{
			
			width6_ = 240;
			height6_ = view_.GetGameHeight()+1;
			
			width9_ = 240;
			height9_ = 170;
			
			width3_ = 240;
			height3_ = 84;
		}
		
		
		public override bool Init ()
		{
			var ret = base.Init();
			
			// Keeps the soft labels of the form that is current at Init time, before this form
			// sets its own.
			oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
			oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
			// A MAX id is replaced by NONE before being used as an index into softLabels_.
			// softId3_ is normalized but never passed on.
			if ( softId1_ == MyFormEditor.SoftLabel.SOFT.MAX )
				softId1_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if ( softId2_ == MyFormEditor.SoftLabel.SOFT.MAX )
				softId2_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if ( softId3_ == MyFormEditor.SoftLabel.SOFT.MAX )
				softId3_ = MyFormEditor.SoftLabel.SOFT.NONE;
			SetSoftLabel( MyFormEditor.SoftLabel.softLabels_[softId1_], MyFormEditor.SoftLabel.softLabels_[softId2_], null, null );

			
			
			{
				// 5
				textLayout5_ = new MyTextLayout();
				// The size and colour match the Key5 box and the colour Draw applies. Building a
				// new layout on each Init drops whatever state the previous layout held.
				textLayout5_.SetFontSize(12);
				textLayout5_.SetLineSpace(4);
				textLayout5_.SetColor(Graphics.GetColorOfRGB(32,32,32));
				textLayout5_.SetSize(220,48);
				textLayout5_.SetAnchor(Graphics.TOP|Graphics.LEFT);
				textLayout5_.isOneCharacterAtATime = true;
				textLayout5_.SetSpeed(500);
				oldTextLayoutText5_ = string.Empty;
			}
			
			
			
			
			
			
			
			
			return ret;
		}
		
		
		
		public override bool Update ()
		{
			
			
			
			
			
			
			
			
			
			
			
			bScrollListStay_ = true;
			
			// Wrap example for a 24-frame animation: the first pass runs 19..23, because the first
			// call moves 18 to 19. After that each pass runs 0..23, and every wrap adds one to
			// loopNum9_.
			if ( ++frame9_ >= apdat_.resFormEditor_.seb[sebId9_].GetMaxFrame() )
			{
				frame9_ = 0;
				++loopNum9_;
			}
			
			
			
			// update
			
			base.Update();
			
			// Reports true whatever base.Update returned.
			return true;
		}
		
		public override void Draw (Graphics g)
		{
			// A negative loopCounterEx_ skips everything, including the touch regions and
			// base.Draw.
			if ( loopCounterEx_ < 0 ) return;
			
			DrawBefore(g);
			// Both halves report the same KEYCLICK code, so a tap anywhere gives one key. With an
			// odd game height such as 401, each half is 200 rows high, which leaves row 400
			// uncovered.
			surface.GameView.AddTouch ( g, MyFormEditor.Key.STATE.KEYCLICK, 0, 0                          ,view_.GetGameWidth(), view_.GetGameHeight()/2, 0x10014 );
			surface.GameView.AddTouch ( g, MyFormEditor.Key.STATE.KEYCLICK, 0, view_.GetGameHeight()/2 , view_.GetGameWidth(), view_.GetGameHeight()/2 , 0x10014 );
			
			
			{
				// Key6 はまっしろ目のイメージ
				
				bool isVisible = isVisible6_;
				
				
				
				
				if ( isVisible )
				{
					// 描画
					int dx = dx6_;
					int dy = dy6_;
					int width = width6_;
					int height = height6_;
					int scale = 100;
					int alpha = alpha6_;
					
					
					// Centres the image horizontally. With a game width of 320 and a width of 240,
					// the offset is 40.
					dx += leftX_ + ( view_.GetGameWidth() - width )/2;
					dy += topY_;
					g.SetRenderMode(Graphics.DRAWRENDER_NORMAL,alpha);
					// Scales the whole image, from (u6_, v6_) at its native size, into width by
					// height. The image comes from resInterface_, unlike Keys 9 and 3.
					g.DrawScaledImage ( apdat_.resInterface_.img[imageId6_], dx, dy, width, height, u6_, v6_, apdat_.resInterface_.img[imageId6_].GetWidth(), apdat_.resInterface_.img[imageId6_].GetHeight() );
				}
				
				
			}
			
			
			{
				// Key9 はましろ目用の口パク用
				
				bool isVisible = isVisible9_;
				
				
				
				
				if ( isVisible )
				{
					// 描画
					int dx = dx9_;
					int dy = dy9_;
					int width = width9_;
					int height = height9_;
					int scale = scale9_;
					int frame = frame9_;
					int alpha = alpha9_;
					
					
					dx += leftX_;
					// Puts the sprite's bottom edge at the view's bottom. With a game height of
					// 400 and a height of 170: dy = topY_ + 230 - 70 = topY_ + 160.
					dy += topY_ +  view_.GetGameHeight() - height;
					
					int opt = 0;
					var alphaMode = 0;
					if ( alphaMode == 2 )
						g.SetRenderMode(opt,alpha,255);
					else
						g.SetRenderMode(opt,alpha);
					
					MyFormEditor.SebImage.Draw(apdat_.resFormEditor_, g, dx, dy, (int)sebId9_, frame, -1, -1, scale, Graphics.LEFT|Graphics.TOP,flipMode9_ );
					
					// Resets the render mode so later layers don't inherit this alpha.
					g.SetRenderMode();

				}
				
				
			}
			
			
			{
				// Key3 は背景
				
				bool isVisible = isVisible3_;
				
				
				
				
				if ( isVisible )
				{
					// 描画
					int dx = dx3_;
					int dy = dy3_;
					int width = width3_;
					int height = height3_;
					int scale = 100;
					int alpha = alpha3_;
					
					
					
					// Centred horizontally and bottom-aligned, like the sprite, but drawn
					// additively from resFormEditor_.
					dx += leftX_+( view_.GetGameWidth() - width )/2;
					dy += topY_  +( view_.GetGameHeight() - height );
					g.SetRenderMode(Graphics.DRAWRENDER_ADDITIVE,alpha);
					g.DrawScaledImage ( apdat_.resFormEditor_.img[imageId3_], dx, dy, width, height, u3_, v3_, apdat_.resFormEditor_.img[imageId3_].GetWidth(), apdat_.resFormEditor_.img[imageId3_].GetHeight() );
					g.SetRenderMode();

					
					
					
					
					{
						// Key5 はセリフ
						
						bool isVisible2 = isVisible5_;
						
						
						
						
						// Nested inside the Key3 block, so hiding Key3 also hides the text.
						if ( isVisible2 )
						{
							// 描画
							int dx2 = dx5_ + dx + width/2;
							int dy2 = dy5_ + dy + height/2;
							int width2 = width5_;
							int height2 = height5_;
							int scale2 = 100;
							string text2 = text5_;
							int alpha2 = alpha5_;
							int fontSize2 = 12;
							
							
							
							g.PushFont( fontSize2 );
							
							string text = MyFormBase.LT( text2, string.Empty );
							textLayout5_.SetColor( Graphics.GetColorOfRGB( 32, 32, 32, alpha ) );
							// SetText runs only when the resolved string differs from the last
							// one, so the layout is not given the same text again on every frame.
							if ( oldTextLayoutText5_ != text )
							{
								oldTextLayoutText5_ = text;
								textLayout5_.SetText( text );
							}
							// Frame is driven by Draw calls, not by Update.
							textLayout5_.Frame();
							
							textLayout5_.Draw( g, dx2, dy2, -1, -1);
							
							// Restores the static line spacing and pops the font pushed above. The
							// push and pop must stay paired.
							Graphics.SetLineSpace(0);
							g.PopFont();
						}
						
						
					}
					
					
				}
				
				
			}
			
			base.Draw(g);
		}
		






		protected override void OnTouchTextInput (MyFormEditor.Key.ID keyId)
		{
		}
		
		public override bool OnTouchEvent (bririlin.unity.surface.TouchEvent e)
		{
			// Lets the base class handle the event, then reports it as handled regardless of the
			// result.
			base.OnTouchEvent(e );
			
			
			
			
			
			return true;
		}
		
		/// <summary>
		/// Claims every key without acting on it.
		/// </summary>
		public override bool OnTouch (MyFormEditor.Key.ID keyId)
		{
			return true;
		}
		
		
		protected override void OnHold (int id)
		{
			base.OnHold (id);
		}
		protected override void OnHold (MyFormEditor.Key.ID id)
		{
			base.OnHold (id);
		}

		/// <summary>
		/// Holds on custom keys are dropped, unlike the other two overloads, which forward to the
		/// base class.
		/// </summary>
		protected override void OnHold (surface.CUSTOM_KEY_ID id)
		{
			
		}


		public override void UpdatePage ()
		{
			base.UpdatePage ();
			
			
			
			
			
		}


		protected override void OnTimeLineEvent (int eventId)
		{
			// Casts the raw id to the enum and dispatches to the virtual overload, so subclasses
			// can switch on names.
			this.OnTimeLineEvent( (TimeLineEventId)eventId );
		}
		
		
		protected virtual void OnTimeLineEvent ( TimeLineEventId eventId)
		{
			
			
			switch( eventId )
			{


				default:

					break;
			}
		}




		// 該当するイベントまで飛ぶ
		public void GotoTimeLineFrame( TimeLineEventId eventId )
		{
			// This wrapper and the two below only cast the enum to int for the base timeline
			// methods.
			base.GotoTimeLineFrame( (int)eventId );
		}

		// 該当するイベントの frame を取得する
		protected int GetTimeLineFrame( TimeLineEventId eventId )
		{
			return base.GetTimeLineFrame ( (int)eventId );
		}

		// 該当するイベントであるか
		protected bool IsOnTimeLineFrame( TimeLineEventId eventId )
		{
			return base.IsOnTimeLineFrame( (int)eventId );
		}
	}
}
