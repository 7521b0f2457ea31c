/*
 * Plays a short timed overlay made of a dark full-screen box and a full-width image band, with a
 * caption and a sprite animation placed on the band. Each layer's visibility, position, size and
 * alpha come from a key-frame list that is read against the base class's timeline. The constructor
 * builds the key frames and the timeline settings, and Init swaps in the soft labels. Each Draw
 * finds the key frame that covers currentTimeLineFrameId_, tweens from the key frame before it
 * when asked, and paints the layers in order. The caption and sprite follow the band's position
 * and alpha, and the sprite's frame advances once per Draw call.
 */
using form;
using main;
using System;
using System.Collections.Generic;

namespace form {
  public class SubFormKuesutogo_kouhan : SubFormEx {
    /// <summary>
    /// Layer 16 (the box): dx16_ and dy16_ keep their default 0, so the box sits at the form origin
    /// unless a key frame moves it.
    /// </summary>
    protected int dx16_;
    protected int dy16_;
    protected int width16_;
    protected int height16_;
    /// <summary>
    /// Left false, so the band layer is hidden outside every key-frame window, while the box layer
    /// defaults to visible.
    /// </summary>
    protected bool isVisible12_;
    protected int dx12_;
    protected int dy12_;
    protected int width12_;
    protected int u12_;
    protected int v12_;
    protected int dx13_;
    /// <summary>
    /// Counts how many times the sprite animation has wrapped back to frame 0 in Draw.
    /// </summary>
    protected int loopNum15_;
    public int flipMode15_;

    protected bool isVisible1_ = true;
    protected int dx1_ = -47;
    protected int dy1_ = -295;
    protected int width1_ = 240;
    protected int height1_ = 400;

    /// <summary>
    /// Searched with List.Find, so where two key frames' windows overlap, the one added earlier
    /// wins.
    /// </summary>
    protected List<MyFormEditor.KeyFrame> listKeyFrames16_ = new List<MyFormEditor.KeyFrame>();
    protected bool isVisible16_ = true;
    protected int alpha16_ = 255;

    protected List<MyFormEditor.KeyFrame> listKeyFrames12_ = new List<MyFormEditor.KeyFrame>();
    protected int height12_ = 80;
    protected int alpha12_ = 255;
    protected int imageId12_ = 21;

    protected bool isVisible13_ = true;
    protected int dy13_ = -42;
    protected int width13_ = 114;
    protected int height13_ = 12;
    protected String text13_ = "クエスト名だよ　1-1";
    protected int alpha13_ = 255;

    protected bool isVisible15_ = true;
    protected int dx15_ = 193;
    protected int dy15_ = 10;
    protected int width15_ = 90;
    protected int height15_ = 90;
    protected int alpha15_ = 255;
    /// <summary>
    /// Current sprite frame. It starts at 10, so the first Draw shows frame 10, and each later Draw
    /// shows the next frame.
    /// </summary>
    protected int frame15_ = 10;
    protected int sebId15_ = 140;
    protected int imgChara_ = 100;
    public SubFormKuesutogo_kouhan() {
      // Matches TimeLineEventId, whose only member MAX_ID has the value 0.
      maxTimeLineEventId = 0;
      isPlayTimeLine_ = true;
      listFrameEvents_.Add(new MyFormEditor.MyFrameEvent(68, 0, 0, true, false));
      maxTimeLineFrameNum_ = 100;
      width16_ = view_.GetGameWidth();
      // Set to the game height plus one, so the box spans at least the full screen height.
      height16_ = view_.GetGameHeight() + 1;
      listKeyFrames16_.Add(new MyFormEditor.KeyFrame(39, 30, true, 0, 0, width16_, height16_, true, 0, false, 0, false, false, 0, 100, String.Empty));
      width12_ = view_.GetGameWidth();
      height12_ = 80;
      // Order matters here: Draw uses the first entry whose window holds the current frame, and a
      // tween starts from whichever entry's window holds its start frame minus one.
      listKeyFrames12_.Add(new MyFormEditor.KeyFrame(1, 10, true, 0, 0, width12_, 80, true, 255, false, 0, false, false, 0, 100, String.Empty));
      listKeyFrames12_.Add(new MyFormEditor.KeyFrame(0, 1, true, 0, 0, width12_, 80, true, 0, false, 0, false, false, 0, 100, String.Empty));
      listKeyFrames12_.Add(new MyFormEditor.KeyFrame(39, 30, true, 0, 0, width12_, 80, true, 0, false, 0, false, false, 0, 100, String.Empty));
      listKeyFrames12_.Add(new MyFormEditor.KeyFrame(11, 28, false, 0, 0, width12_, 80, true, 255, false, 0, false, false, 0, 100, String.Empty));
    }
    public override bool Init() {
      bool bRet = base.Init();
      // The soft labels of the form that FormManager reports as current are stored before
      // SetSoftLabel below changes the labels.
      oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
      oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
      // The MAX value is mapped to NONE, so the softLabels_ lookup below uses NONE rather than
      // MAX.
      if (softId1_ == MyFormEditor.SoftLabel.SOFT.MAX) {
        softId1_ = MyFormEditor.SoftLabel.SOFT.NONE;
      }
      if (softId2_ == MyFormEditor.SoftLabel.SOFT.MAX) {
        softId2_ = MyFormEditor.SoftLabel.SOFT.NONE;
      }
      if (softId3_ == MyFormEditor.SoftLabel.SOFT.MAX) {
        softId3_ = MyFormEditor.SoftLabel.SOFT.NONE;
      }
      SetSoftLabel(MyFormEditor.SoftLabel.softLabels_[softId1_], MyFormEditor.SoftLabel.softLabels_[softId2_], null, null);
      return bRet;
    }
    public override bool Update() {
      // Set before base.Update so the base update runs with the flag true on every frame. The base
      // result is ignored and true is always returned.
      bScrollListStay_ = true;
      base.Update();
      return true;
    }
    public override void Draw(bririlin.unity.ui.Graphics g) {
      // A negative loop counter skips the whole draw, base.Draw included.
      if (loopCounterEx_ < 0) {
        return;
      }
      DrawBefore(g);

      // A key frame matches when startFrameId <= frame < startFrameId + frameNum. For example,
      // start 10 with 28 frames covers frames 10 to 37.
      MyFormEditor.KeyFrame kfRec16 = listKeyFrames16_.Find(delegate (MyFormEditor.KeyFrame x) {
        return (x.startFrameId <= currentTimeLineFrameId_) && ((x.startFrameId + x.frameNum) > currentTimeLineFrameId_);
      });
      // A matching key frame's isVisible decides; isVisible16_ applies only when no key frame
      // covers the current frame.
      if (((kfRec16 != null) && kfRec16.isVisible) || ((kfRec16 == null) && isVisible16_)) {
        int x = dx16_;
        int y = dy16_;
        int width = width16_;
        int height = height16_;
        int rot = 0;
        int scale = 100;
        int alpha = alpha16_;
        if (kfRec16 != null) {
          if (kfRec16.isTween) {
            // The tween starts from the key frame that is active one frame before this one begins.
            // For a key frame starting at 11, that is the one covering frame 10.
            MyFormEditor.KeyFrame kfOld = listKeyFrames16_.Find(delegate (MyFormEditor.KeyFrame keyFrame) {
              return (keyFrame.startFrameId <= (((kfRec16 != null)) ? kfRec16.startFrameId : 0) - 1) && ((keyFrame.startFrameId + keyFrame.frameNum) > ((kfRec16 != null) ? kfRec16.startFrameId : 0) - 1);
            });
            if (kfOld == null) {
              // When no earlier key frame exists, the tween starts from the layer's base fields
              // and moves toward this key frame's values.
              kfOld = new MyFormEditor.KeyFrame(0, 0, true, dx16_, dy16_, width, height, true, alpha, false, 0, false, false, 0, 100, String.Empty);
            }
            // Frames elapsed inside this key frame: 0 up to frameNum - 1 while it matches.
            int frameCnt = currentTimeLineFrameId_ - kfRec16.startFrameId;
            // Only x and y follow isConstSpeed; width, height, scale, rotation and alpha use the
            // cosine curve in both cases.
            if (kfRec16.isConstSpeed) {
              x = MyFormEditor.MyMath.GetPosConstant(kfRec16.frameNum, frameCnt, kfOld.x, kfRec16.x);
              y = MyFormEditor.MyMath.GetPosConstant(kfRec16.frameNum, frameCnt, kfOld.y, kfRec16.y);
            } else {
              x = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.x, kfRec16.x);
              y = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.y, kfRec16.y);
            }
            width = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.width, kfRec16.width);
            height = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.height, kfRec16.height);
            scale = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.Scale, kfRec16.Scale);
            if ((kfRec16.rotateRate != -1) && (kfRec16.rotateRate != -1)) {
              // Reverse rotation shifts the end angle a full turn the other way. From 30 to 90 the
              // end becomes -270, so the angle falls through 0; negative results get 360 added
              // (-60 becomes 300), and results above 360 are reduced modulo 360.
              if (kfRec16.isRotReverse) {
                int endRot = kfRec16.rotateRate;
                if (kfOld.rotateRate < kfRec16.rotateRate) {
                  endRot -= 360;
                } else {
                  endRot += 360;
                }
                rot = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.rotateRate, endRot);
                if (rot > 360) {
                  rot %= 360;
                } else if (rot < 0) {
                  rot += 360;
                }
              } else {
                rot = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.rotateRate, kfRec16.rotateRate);
              }
            }
            alpha = MyFormEditor.MyMath.GetPosByCos(kfRec16.frameNum, frameCnt, kfOld.alpha, kfRec16.alpha);
          } else {
            // Without a tween, the key frame's values hold unchanged for its whole window.
            x = kfRec16.x;
            y = kfRec16.y;
            width = kfRec16.width;
            height = kfRec16.height;
            alpha = kfRec16.alpha;
          }
        }
        // Layer offsets are relative to the form origin leftX_ and topY_.
        x = x + leftX_;
        y = y + topY_;
        g.SetRenderMode(0, alpha);
        // The fill is dark grey and carries the same alpha as the render mode.
        MyFormEditor.Shape.DrawBox(g, x, y, width, height, new int[]{bririlin.unity.ui.Graphics.GetColorOfRGB(32, 32, 32, alpha)});
        g.SetRenderMode();
      }
      // The band layer repeats the same lookup and tween as the box layer, using listKeyFrames12_
      // and the layer 12 fields.
      MyFormEditor.KeyFrame kfRec12 = listKeyFrames12_.Find(delegate (MyFormEditor.KeyFrame x) {
        return (x.startFrameId <= currentTimeLineFrameId_) && ((x.startFrameId + x.frameNum) > currentTimeLineFrameId_);
      });
      if (((kfRec12 != null) && kfRec12.isVisible) || ((kfRec12 == null) && isVisible12_)) {
        int x0 = dx12_;
        int y0 = dy12_;
        int width0 = width12_;
        int height0 = height12_;
        int rot1 = 0;
        int scale0 = 100;
        int alpha0 = alpha12_;
        if (kfRec12 != null) {
          if (kfRec12.isTween) {
            MyFormEditor.KeyFrame kfOld0 = listKeyFrames12_.Find(delegate (MyFormEditor.KeyFrame keyFrame) {
              return (keyFrame.startFrameId <= (((kfRec12 != null)) ? kfRec12.startFrameId : 0) - 1) && ((keyFrame.startFrameId + keyFrame.frameNum) > ((kfRec12 != null) ? kfRec12.startFrameId : 0) - 1);
            });
            if (kfOld0 == null) {
              kfOld0 = new MyFormEditor.KeyFrame(0, 0, true, dx12_, dy12_, width0, height0, true, alpha0, false, 0, false, false, 0, 100, String.Empty);
            }
            int frameCnt0 = currentTimeLineFrameId_ - kfRec12.startFrameId;
            if (kfRec12.isConstSpeed) {
              x0 = MyFormEditor.MyMath.GetPosConstant(kfRec12.frameNum, frameCnt0, kfOld0.x, kfRec12.x);
              y0 = MyFormEditor.MyMath.GetPosConstant(kfRec12.frameNum, frameCnt0, kfOld0.y, kfRec12.y);
            } else {
              x0 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.x, kfRec12.x);
              y0 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.y, kfRec12.y);
            }
            width0 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.width, kfRec12.width);
            height0 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.height, kfRec12.height);
            scale0 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.Scale, kfRec12.Scale);
            if ((kfRec12.rotateRate != -1) && (kfRec12.rotateRate != -1)) {
              if (kfRec12.isRotReverse) {
                int endRot0 = kfRec12.rotateRate;
                if (kfOld0.rotateRate < kfRec12.rotateRate) {
                  endRot0 -= 360;
                } else {
                  endRot0 += 360;
                }
                rot1 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.rotateRate, endRot0);
                if (rot1 > 360) {
                  rot1 %= 360;
                } else if (rot1 < 0) {
                  rot1 += 360;
                }
              } else {
                rot1 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.rotateRate, kfRec12.rotateRate);
              }
            }
            alpha0 = MyFormEditor.MyMath.GetPosByCos(kfRec12.frameNum, frameCnt0, kfOld0.alpha, kfRec12.alpha);
          } else {
            x0 = kfRec12.x;
            y0 = kfRec12.y;
            width0 = kfRec12.width;
            height0 = kfRec12.height;
            alpha0 = kfRec12.alpha;
          }
        }
        x0 = x0 + leftX_;
        // Centres the band vertically. With a game height of 480 and a band height of 80, the band
        // sits 200 pixels below topY_ plus its own offset.
        y0 = y0 + topY_ + (view_.GetGameHeight() - height0) / 2;
        g.SetRenderMode(1, alpha0);
        g.DrawScaledImage(apdat_.resInterface_.img[imageId12_], x0, y0, width0, height0, u12_, v12_, apdat_.resInterface_.img[imageId12_].GetWidth(), apdat_.resInterface_.img[imageId12_].GetHeight());
        g.SetRenderMode();
        // The caption is drawn only while the band is. It sits at the band's horizontal centre,
        // dy13_ (-42) above the band's bottom edge, and its colour uses alpha0 rather than
        // alpha13_, so it fades with the band.
        if (isVisible13_) {
          int x1 = dx13_ + x0 + width0 / 2;
          int y1 = dy13_ + y0 + height0;
          int width1 = width13_;
          int height1 = height13_;
          int scale1 = 100;
          int alpha1 = alpha13_;
          g.SetColor(0, 0, 0, alpha0);
          g.PushFont(12);
          g.DrawString(MyFormBase.LT(text13_, String.Empty), x1, y1, 34);
          g.PopFont();
        }
        // The sprite is anchored at dx15_, dy15_ (193, 10) from the band's top-left corner and
        // also uses the band's alpha.
        if (isVisible15_) {
          int x2 = dx15_ + x0;
          int y2 = dy15_ + y0;
          int width2 = width15_;
          int height2 = height15_;
          int scale2 = 100;
          // The frame to draw is read before the counter advances, so this call shows the old
          // value and the next call shows the one after it.
          int frame = frame15_;
          // Reaching the sprite's frame count wraps to 0 and counts a loop. With 20 frames, the
          // counter resets to 0 right after frame 19 is shown.
          if (++frame15_ >= apdat_.resBody_enemy_.seb[sebId15_].GetMaxFrame()) {
            frame15_ = 0;
            ++loopNum15_;
          }
          int alpha2 = alpha15_;
          int blendMode = 0;
          int index = 1;
          blendMode = 1;
          if (index == 2) {
            g.SetRenderMode(blendMode, alpha0, 255);
          } else {
            g.SetRenderMode(blendMode, alpha0);
          }
          MyFormEditor.SebImage.Draw(apdat_.resBody_enemy_, g, x2, y2, sebId15_, frame, imgChara_, -1, scale2, 17, flipMode15_);
          g.SetRenderMode();
        }
      }
      // Base drawing runs last, so anything it paints lies over these layers.
      base.Draw(g);
    }
    protected override void OnTouchTextInput(MyFormEditor.Key.ID keyId) {
      // No key is handled here.
      switch (keyId) {
      }
    }
    public override bool OnTouchEvent(bririlin.unity.surface.TouchEvent e) {
      // The base result is ignored; every touch event is reported as handled.
      base.OnTouchEvent(e);
      return true;
    }
    public override bool OnTouch(MyFormEditor.Key.ID keyId) {
      switch (keyId) {
      }
      return true;
    }
    protected override void OnHold(int id) {
      base.OnHold(id);
    }
    protected override void OnHold(MyFormEditor.Key.ID id) {
      base.OnHold(id);
    }
    /// <summary>
    /// Holds of custom keys are not passed on to the base class.
    /// </summary>
    protected override void OnHold(surface.CUSTOM_KEY_ID id) {
    }
    /// <summary>
    /// Converts the timeline's integer id to TimeLineEventId and calls the virtual overload.
    /// Subclasses can override that overload; here it does nothing.
    /// </summary>
    protected override void OnTimeLineEvent(int eventId) {
      OnTimeLineEvent((TimeLineEventId)eventId);
    }
    protected virtual void OnTimeLineEvent(TimeLineEventId eventId) {
    }
    /// <summary>
    /// The typed wrappers pass the enum's integer value to the matching base timeline methods.
    /// </summary>
    protected void GotoTimeLineFrame(TimeLineEventId eventId) {
      base.GotoTimeLineFrame(((int)(eventId)));
    }
    protected int GetTimeLineFrame(TimeLineEventId eventId) {
      return base.GetTimeLineFrame(((int)(eventId)));
    }
    protected bool IsOnTimeLineFrame(TimeLineEventId eventId) {
      return base.IsOnTimeLineFrame(((int)(eventId)));
    }
    protected enum TimeLineEventId {
      MAX_ID,
    }
  }
}
