/*
 * Plays a keyframed transition. A full-width image (Key9) drawn in additive mode moves through its
 * keyframe list, and a tall black box (Key11) is drawn relative to it. The constructor sets up the
 * timeline (its length, one frame event, playback on) and fills both keyframe lists. On each Draw,
 * every key looks up the keyframe covering the current timeline frame. It then either copies that
 * keyframe's values or eases toward them from the keyframe covering the frame just before it
 * starts. Key11 is drawn only while Key9 is visible, and it takes its position from Key9's final
 * on-screen position. Input handlers consume touches, and timeline events pass through an enum
 * with no entries.
 */
using MyFormEditor;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using System.Collections.Generic;
using form;


namespace form
{
	/// <summary>
	/// Quest-start transition: a banner sweeps up the screen along a keyframe timeline, trailing a
	/// black panel that leaves the screen black. The frame event at 49 stops the timeline there, so
	/// the exit keyframes (from frame 89) do not play.
	/// </summary>
	public class SubFormKuesutogo : SubFormEx
	{
		
		


		#region TimeLineEvents

		/// <summary>
		/// Declares no events. maxTimeLineEventId is set from MAX_ID (0) in the constructor.
		/// </summary>
		protected  enum TimeLineEventId
		{
			
			MAX_ID = 0,
			
		}
		#endregion





		#region KeyFrame

		#region Key1

		protected bool isVisible1_ = true;
		
		protected int dx1_ = -47;
		
		protected int dy1_ = -296;
		
		protected int width1_ = 240;
		
		protected int height1_ = 400;
		#endregion


		#region Key9

		/// <summary>
		/// Find returns the first match in list order, so if keyframe ranges overlap, the entry
		/// added first wins.
		/// </summary>
		protected List<MyFormEditor.KeyFrame> listKeyFrames9_ = new List<MyFormEditor.KeyFrame>();
		
		
		/// <summary>
		/// Used when no keyframe covers the current frame.
		/// </summary>
		protected bool isVisible9_ = true;
		
		/// <summary>
		/// These defaults apply when no keyframe covers the frame. They also form the tween start
		/// when no keyframe covers the frame before the current one.
		/// </summary>
		protected int dx9_;
		
		protected int dy9_ = -700;
		
		protected int width9_;
		
		protected int height9_ = 100;
		
		protected int u9_;
		
		protected int v9_;
		
		protected int alpha9_ = 255;
		
		protected int imageId9_ = 10;
		#endregion


		#region Key11

		protected List<MyFormEditor.KeyFrame> listKeyFrames11_ = new List<MyFormEditor.KeyFrame>();
		
		
		protected bool isVisible11_ = true;
		
		protected int dx11_;
		
		/// <summary>
		/// Together with the centring term in Draw, 543 + (100 - 1000)/2 = 93 puts the box top 93
		/// below Key9's top, matching the 93 in this key's keyframe.
		/// </summary>
		protected int dy11_ = 543;
		
		protected int width11_ = 237;
		
		protected int height11_ = 1000;
		
		protected int alpha11_ = 255;
		#endregion
		#endregion
        public SubFormKuesutogo ()
		{
			
			
			// タイムラインの設定
			maxTimeLineEventId = (int)TimeLineEventId.MAX_ID;
			// Playback is turned on here, so the timeline runs as soon as the form is active.
			isPlayTimeLine_ = true;
			
			// このフォーム用のタイムラインフレーム変数追加
			
			listFrameEvents_.Add(new MyFormEditor.MyFrameEvent(49, 0,0,true,false));
			
			
			// 最大タイムラインフレーム
			maxTimeLineFrameNum_ = 60;
			
			
			// 初期値設定
			
			
			{
				// 9
				
				width9_ = view_.GetGameWidth();
				// width9_ was just taken from the view width, so every Key9 keyframe and width11_
				// follow the screen width.
				height9_= 100;
				
				
				
				
				// 初期状態
				listKeyFrames9_.Add(new MyFormEditor.KeyFrame(0  ,1 ,true ,0,110 ,width9_,100 ,true ,255 ,true, 0, false, false, 0, 100, System.String.Empty ) );
				
				// 表示
				listKeyFrames9_.Add(new MyFormEditor.KeyFrame(1  ,49 ,true ,0,-700 ,width9_,100 ,true ,255 ,false, 0, false, false, 0, 100, System.String.Empty ) );
				
				// 退場
				listKeyFrames9_.Add(new MyFormEditor.KeyFrame(49+40 ,10 ,true ,0,-700 ,width9_,100 ,true ,0 ,false, 0, false, false, 0, 100, System.String.Empty ) );

			}
			
			{
				// 11
				
				width11_  = width9_;

				// 退場
				listKeyFrames11_.Add(new MyFormEditor.KeyFrame( 49+40 ,10 ,true ,0,93 ,width11_,1000 ,true ,0 ,false, 0, false, false, 0, 100, System.String.Empty ) );
			}
			
			
			
			
			
			
		}
		
		
		public override bool Init ()
		{
			// Same setup as in the other forms: it stores the current form's soft labels, maps MAX
			// ids to NONE, and shows labels 1 and 2.
			var ret = base.Init();
			
			oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
			oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
			if ( softId1_ == MyFormEditor.SoftLabel.SOFT.MAX )
				softId1_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if ( softId2_ == MyFormEditor.SoftLabel.SOFT.MAX )
				softId2_ = MyFormEditor.SoftLabel.SOFT.NONE;
			if ( softId3_ == MyFormEditor.SoftLabel.SOFT.MAX )
				softId3_ = MyFormEditor.SoftLabel.SOFT.NONE;
			SetSoftLabel( MyFormEditor.SoftLabel.softLabels_[softId1_], MyFormEditor.SoftLabel.softLabels_[softId2_], null, null );

			
			
			
			return ret;
		}
		
		
		
		public override bool Update ()
		{
			
			
			
			
			
			
			
			
			
			
			
			bScrollListStay_ = true;
			
			
			
			// update
			
			base.Update();
			
			// Reports true whatever base.Update returned.
			return true;
		}
		
		public override void Draw (Graphics g)
		{
			// A negative loopCounterEx_ skips all drawing, including base.Draw.
			if ( loopCounterEx_ < 0 ) return;
			
			DrawBefore(g);
			

			{
				// Key9 は吸い込み吹き出し
				
				var keyFrame9 = listKeyFrames9_.Find( (x) => {
					// The range is half-open, [start, start + frameNum). A keyframe starting at 1
					// with 49 frames covers frames 1 to 49, and frame 50 is not matched by it.
					return x.startFrameId <= currentTimeLineFrameId_ && x.startFrameId+x.frameNum > currentTimeLineFrameId_;
				} );
				
				// A covering keyframe decides visibility. Only when none covers the frame does
				// isVisible9_ apply.
				bool isVisible = ( keyFrame9!=null && keyFrame9.isVisible ) || ( keyFrame9==null && isVisible9_ );
				
				
				if ( isVisible )
				{
					// 描画
					int dx = dx9_;
					int dy = dy9_;
					int width = width9_;
					int height = height9_;
					int rotateRate = 0;
					int scale = 100;
					int alpha = alpha9_;
					
					if( keyFrame9!=null )
					{
						if( keyFrame9.isTween )
						{
							var preKeyFrame = listKeyFrames9_.Find( (keyFrame) => {
								// Finds the keyframe covering the frame just before this one
								// starts, which is the one the tween eases from. For a keyframe
								// starting at 1, that is whichever keyframe covers frame 0.
								return keyFrame.startFrameId <= keyFrame9.startFrameId-1 && keyFrame.startFrameId+keyFrame.frameNum > keyFrame9.startFrameId-1;
							});
							if( preKeyFrame==null )
							{
								// With no earlier keyframe, the tween starts from this key's field
								// values.
								preKeyFrame= new MyFormEditor.KeyFrame(0,0,true, dx9_ ,dy9_ ,width ,height ,true ,alpha ,false ,0, false, false, 0, 100, System.String.Empty );
							}
							// Frames elapsed since this keyframe began: 0 on its first frame.
							var frame = currentTimeLineFrameId_-keyFrame9.startFrameId;
							// Only position can be linear. Width, height, scale and alpha below
							// always use the cosine curve.
							if( keyFrame9.isConstSpeed )
							{
								dx = MyFormEditor.MyMath.GetPosConstant( keyFrame9.frameNum, frame, preKeyFrame.x, keyFrame9.x );
								dy = MyFormEditor.MyMath.GetPosConstant( keyFrame9.frameNum, frame, preKeyFrame.y, keyFrame9.y );
							}
							else
							{
								dx = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.x, keyFrame9.x );
								dy = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.y, keyFrame9.y );
								
							}
							width = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.width, keyFrame9.width );
							height = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.height, keyFrame9.height );
							scale = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.Scale, keyFrame9.Scale );
							if( keyFrame9.rotateRate!=-1 && keyFrame9.rotateRate!=-1 )
							{
								if( keyFrame9.isRotReverse )
								{
									// Pushes the target a full turn the other way. For example,
									// going from 30 to 90 reversed aims at -270, and a midway
									// value of -120 becomes 240 after the wrap below.
									var to = keyFrame9.rotateRate;
									if( preKeyFrame.rotateRate < keyFrame9.rotateRate )
										to -= 360;
									else
										to += 360;
									rotateRate = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.rotateRate, to );
									// Values above 360 are reduced modulo 360. Exactly 360 is kept
									// as is.
									if( rotateRate > 360 )
									{
										rotateRate %= 360;
									}
									else if( rotateRate < 0 )
									{
										rotateRate += 360;
									}
									
								}
								else
								{
									rotateRate = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.rotateRate, keyFrame9.rotateRate );
									
								}
							}
							alpha = MyFormEditor.MyMath.GetPosByCos( keyFrame9.frameNum, frame, preKeyFrame.alpha, keyFrame9.alpha );
							
						}
						else
						{
							// A non-tween keyframe jumps straight to its values.
							dx = keyFrame9.x;
							dy = keyFrame9.y;
							width = keyFrame9.width;
							height = keyFrame9.height;
							alpha = keyFrame9.alpha;
						}
					}
					
					dx += leftX_;
					// Y is measured from a bottom-aligned position. With a height of 100 and a
					// game height of 400, a y of -700 gives topY_ - 400, fully above the view, and
					// a y of 110 gives topY_ + 410, below it.
					dy += topY_ + view_.GetGameHeight() - height;
					
					// The Key9 image is drawn in additive mode at the computed alpha, then the
					// render mode is reset.
					g.SetRenderMode(Graphics.DRAWRENDER_ADDITIVE,alpha);
					g.DrawScaledImage ( apdat_.resFormEditor_.img[imageId9_], dx, dy, width, height, u9_, v9_, apdat_.resFormEditor_.img[imageId9_].GetWidth(), apdat_.resFormEditor_.img[imageId9_].GetHeight() );
					g.SetRenderMode();

					
					
					
					
					
					{
						// Key11 は会話用のウィンドウ
						
						var keyFrame11 = listKeyFrames11_.Find( (x) => {
							return x.startFrameId <= currentTimeLineFrameId_ && x.startFrameId+x.frameNum > currentTimeLineFrameId_;
						} );
						
						// Same rule as Key9: a covering keyframe decides visibility, otherwise
						// isVisible11_ does.
						bool isVisible2 = ( keyFrame11!=null && keyFrame11.isVisible ) || ( keyFrame11==null && isVisible11_ );
						
						
						if ( isVisible2 )
						{
							// 描画
							int dx2 = dx11_ + dx;
							// The default placement centres Key11 vertically on Key9 before adding
							// dy11_: (100 - 1000)/2 = -450.
							int dy2 = dy11_ + dy + ( height - height11_ )/2;
							int width2 = width11_;
							int height2 = height11_;
							int rotateRate2 = 0;
							int scale2 = 100;
							int alpha2 = alpha11_;
							
							// When a keyframe applies, its x and y replace the centred default and
							// are then offset by Key9's final dx and dy.
							if( keyFrame11!=null )
							{
								if( keyFrame11.isTween )
								{
									var preKeyFrame = listKeyFrames11_.Find( (keyFrame) => {
										return keyFrame.startFrameId <= keyFrame11.startFrameId-1 && keyFrame.startFrameId+keyFrame.frameNum > keyFrame11.startFrameId-1;
									});
									if( preKeyFrame==null )
									{
										// With no earlier keyframe, the tween starts from this
										// key's raw field values.
										preKeyFrame= new MyFormEditor.KeyFrame(0,0,true, dx11_ ,dy11_ ,width2 ,height2 ,true ,alpha2 ,false ,0, false, false, 0, 100, System.String.Empty );
									}
									var frame = currentTimeLineFrameId_-keyFrame11.startFrameId;
									if( keyFrame11.isConstSpeed )
									{
										dx2 = MyFormEditor.MyMath.GetPosConstant( keyFrame11.frameNum, frame, preKeyFrame.x, keyFrame11.x );
										dy2 = MyFormEditor.MyMath.GetPosConstant( keyFrame11.frameNum, frame, preKeyFrame.y, keyFrame11.y );
									}
									else
									{
										dx2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.x, keyFrame11.x );
										dy2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.y, keyFrame11.y );
										
									}
									width2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.width, keyFrame11.width );
									height2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.height, keyFrame11.height );
									scale2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.Scale, keyFrame11.Scale );
									if( keyFrame11.rotateRate!=-1 && keyFrame11.rotateRate!=-1 )
									{
										if( keyFrame11.isRotReverse )
										{
											var to = keyFrame11.rotateRate;
											if( preKeyFrame.rotateRate < keyFrame11.rotateRate )
												to -= 360;
											else
												to += 360;
											rotateRate2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.rotateRate, to );
											if( rotateRate2 > 360 )
											{
												rotateRate2 %= 360;
											}
											else if( rotateRate2 < 0 )
											{
												rotateRate2 += 360;
											}
											
										}
										else
										{
											rotateRate2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.rotateRate, keyFrame11.rotateRate );
											
										}
									}
									alpha2 = MyFormEditor.MyMath.GetPosByCos( keyFrame11.frameNum, frame, preKeyFrame.alpha, keyFrame11.alpha );
									
								}
								else
								{
									dx2 = keyFrame11.x;
									dy2 = keyFrame11.y;
									width2 = keyFrame11.width;
									height2 = keyFrame11.height;
									alpha2 = keyFrame11.alpha;
								}
								dx2+=dx;
								dy2+=dy;
							}
							
							g.SetRenderMode(Graphics.DRAWRENDER_NORMAL,alpha2);
							// Fills the box with black, using the render mode set just above.
							Shape.DrawBox(g,dx2,dy2,width2,height2,new int[]{Graphics.GetColorOfRGB(0,0,0,alpha)});
							g.SetRenderMode();

						}
						
						
					}
					
				}
				
				
			}
			
			// Base drawing runs after both keys, so it is layered on top of them.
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
		
		public override bool OnTouch (MyFormEditor.Key.ID keyId)
		{
			// Claims every key without acting on it.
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
		/// Holds on custom keys are dropped, while the int and Key.ID overloads forward to the base
		/// class.
		/// </summary>
		protected override void OnHold (surface.CUSTOM_KEY_ID id)
		{
			
		}

		protected override void OnTimeLineEvent (int eventId)
		{
			// Casts the raw id to the enum and dispatches to the virtual overload, where
			// subclasses can switch on names.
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
		protected void GotoTimeLineFrame( TimeLineEventId eventId )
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
