/*
 * Draws a dialog over a full-screen image. The dialog has a window frame, a bold message, a
 * two-number count filled from num_ and num2_, a coloured panel, two labelled buttons with touch
 * areas, and an extra image. Init replaces the soft labels and sets a button image for the UP and
 * DOWN keys, and Update keeps bScrollListStay_ set on every frame. Draw places each part relative
 * to the window's 230 by 146 box: most parts are centred on it and then shifted by their own dx/dy
 * offsets. If DrawWindow reports failure, the rest of the frame is skipped.
 */
using form;
using main;
using surface;
using System;

namespace form {
  public class SubFormMonstermax : SubFormEx {
    /// <summary>
    /// Background image fields; its position and texture offsets keep their default 0.
    /// </summary>
    protected int dx3_;
    protected int dy3_;
    protected int width3_;
    protected int height3_;
    protected int u3_;
    protected int v3_;
    /// <summary>
    /// Window y offset, default 0. Together with dx46_ = -1, the window is drawn at (-1, 0).
    /// </summary>
    protected int dy46_;
    protected int dx20_;
    protected int dx6_;
    protected int u6_;
    protected int v6_;
    protected int dx5_;
    protected int u5_;
    protected int v5_;
    protected int dx44_;
    protected int u44_;
    protected int v44_;
    /// <summary>
    /// The two values shown in the count text; both are public so other code can set them before
    /// drawing.
    /// </summary>
    public int num_;
    public int num2_;

    protected bool isVisible1_ = true;
    protected int dx1_ = -130;
    protected int dy1_ = 21;
    protected int width1_ = 240;
    protected int height1_ = 300;

    protected bool isVisible3_ = true;
    protected int alpha3_ = 255;
    protected int imageId3_ = 30;

    protected bool isVisible46_ = true;
    protected int dx46_ = -1;
    protected int width46_ = 230;
    protected int height46_ = 146;
    protected String text46_ = "モンスターたちがいっぱいです";

    protected bool isVisible8_ = true;
    protected int dx8_ = 17;
    protected int dy8_ = -14;
    protected int width8_ = 54;
    protected int height8_ = 12;
    /// <summary>
    /// A pattern with two placeholders, filled from num_ and num2_ in Draw.
    /// </summary>
    protected String text8_ = @"<0>/<1>";
    protected int alpha8_ = 255;

    protected bool isVisible20_ = true;
    protected int dy20_ = 32;
    protected int width20_ = 200;
    protected int height20_ = 65;
    protected int alpha20_ = 255;

    protected bool isVisible6_ = true;
    protected int dy6_ = 47;
    protected int width6_ = 180;
    protected int height6_ = 27;
    protected int alpha6_ = 255;
    protected int imageId6_ = 13;

    protected bool isVisible11_ = true;
    protected int dx11_ = -31;
    protected int dy11_ = -7;
    protected int width11_ = 60;
    protected int height11_ = 12;
    protected String text11_ = "お別れする";
    protected int alpha11_ = 255;

    protected bool isVisible5_ = true;
    protected int dy5_ = 18;
    protected int width5_ = 180;
    protected int height5_ = 27;
    protected int alpha5_ = 255;
    protected int imageId5_ = 13;

    protected bool isVisible9_ = true;
    protected int dx9_ = -25;
    protected int dy9_ = -6;
    protected int width9_ = 48;
    protected int height9_ = 12;
    protected String text9_ = "合成する";
    protected int alpha9_ = 255;

    protected bool isVisible44_ = true;
    protected int dy44_ = -34;
    protected int width44_ = 160;
    protected int height44_ = 34;
    protected int alpha44_ = 255;
    protected int imageId44_ = 12;

    protected bool isVisible51_ = true;
    protected int dx51_ = -49;
    protected int dy51_ = -14;
    protected int width51_ = 60;
    protected int height51_ = 12;
    protected String text51_ = "現在の数…";
    protected int alpha51_ = 255;
    public SubFormMonstermax() {
      // The background spans the game width and one pixel more than the game height.
      width3_ = view_.GetGameWidth();
      height3_ = view_.GetGameHeight() + 1;
      // Same values as the field initialisers.
      width46_ = 230;
      height46_ = 146;
    }
    public override bool Init() {
      bool bRet = base.Init();
      // The soft labels of the form that FormManager reports as current are stored before
      // SetSoftLabel below changes the labels.
      oldSoftLabelRight_ = FormManager.GetInstance().GetCurrentForm().GetRightSoftLabel();
      oldSoftLabelLeft_ = FormManager.GetInstance().GetCurrentForm().GetLeftSoftLabel();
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
      // UP and DOWN get the same 180 by 27 interface image 13 that both buttons draw, at scale
      // 100.
      imageByKeyId_[MyFormEditor.Key.ID.DOWN] = new ImageDataByKeyId((main.AppData.GetInstance().resInterface_.img[13]), 0, 0, 180, 27, 0, 0, false, false);
      imageScaleByKeyId_[MyFormEditor.Key.ID.DOWN] = 100;
      imageByKeyId_[MyFormEditor.Key.ID.UP] = new ImageDataByKeyId((main.AppData.GetInstance().resInterface_.img[13]), 0, 0, 180, 27, 0, 0, false, false);
      imageScaleByKeyId_[MyFormEditor.Key.ID.UP] = 100;
      return bRet;
    }
    public override bool Update() {
      // Set before base.Update so the base update runs with the flag true; true is always
      // returned.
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
      // The background is offset by leftX_ and topY_, but the window and its contents below are
      // not.
      if (isVisible3_) {
        int x = dx3_;
        int y = dy3_;
        int width = width3_;
        int height = height3_;
        int scale = 100;
        int alpha = alpha3_;
        x = x + leftX_;
        y = y + topY_;
        g.SetRenderMode(0, alpha);
        g.DrawScaledImage(apdat_.resInterface_.img[imageId3_], x, y, width, height, u3_, v3_, apdat_.resInterface_.img[imageId3_].GetWidth(), apdat_.resInterface_.img[imageId3_].GetHeight());
      }
      if (isVisible46_) {
        int x0 = dx46_;
        int y0 = dy46_;
        int width0 = width46_;
        int height0 = height46_;
        int scale0 = 100;
        // When DrawWindow returns false, Draw ends at once, skipping the window contents, the
        // SetOrigin reset and base.Draw.
        if (!DrawWindow(g, String.Empty, 0, main.Res.GetImage(main.Res.RESINTERFACE_IMG.DIALOG), main.Res.GetImage(main.Res.RESFORMEDITOR_IMG.CANCEL_BUTTON), x0, y0, scale0)) return;
        g.PushFont(12);
        // The message is drawn bold at a fixed x of 40, 14 pixels below the window top, within a
        // width of 150.
        g.DrawTextBold(text46_, 40, 14 + y0, 150, bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0, 255), 34);
        g.PopFont();
        if (isVisible8_) {
          // Placed right of the window centre at x0 + 115 + 17 and y0 + 73 - 14, on the same row
          // as the text51 label.
          int x1 = dx8_ + x0 + width0 / 2;
          int y1 = dy8_ + y0 + height0 / 2;
          int width1 = width8_;
          int height1 = height8_;
          int scale1 = 100;
          String text1 = text8_;
          int alpha8 = alpha8_;
          g.SetColor(0, 0, 0, alpha8);
          int fontSize = 12;
          g.PushFont(fontSize);
          // The two numbers are joined with a tab and passed to LT together with the pattern; 12
          // and 20 give the argument 12, tab, 20.
          g.DrawString(MyFormBase.LT(text1, num_ + "\t" + num2_), x1, y1, 17);
          g.PopFont();
        }
        if (isVisible20_) {
          // Centred in the window and then shifted: x0 + (230 - 200) / 2 = x0 + 15, and y0 + 32 +
          // (146 - 65) / 2 = y0 + 72, using integer division.
          int x2 = dx20_ + x0 + (width0 - width20_) / 2;
          int y2 = dy20_ + y0 + (height0 - height20_) / 2;
          int width2 = width20_;
          int height2 = height20_;
          int scale2 = 100;
          int alpha20 = alpha20_;
          g.SetRenderMode(0, alpha20);
          MyFormEditor.Shape.DrawBox(g, x2, y2, width2, height2, new int[]{bririlin.unity.ui.Graphics.GetColorOfRGB(180, 141, 84, alpha20), bririlin.unity.ui.Graphics.GetColorOfRGB(233, 226, 106, alpha20), bririlin.unity.ui.Graphics.GetColorOfRGB(254, 242, 213, alpha20)});
          g.SetRenderMode();
        }
        if (isVisible6_) {
          // This button lands at x0 + 25 and y0 + 47 + 59 = y0 + 106.
          int x3 = dx6_ + x0 + (width0 - width6_) / 2;
          int y3 = dy6_ + y0 + (height0 - height6_) / 2;
          int width3 = width6_;
          int height3 = height6_;
          int scale3 = 100;
          int alpha6 = alpha6_;
          g.SetRenderMode(0, alpha6);
          g.DrawScaledImage(apdat_.resInterface_.img[imageId6_], x3, y3, width3, height3, u6_, v6_, apdat_.resInterface_.img[imageId6_].GetWidth(), apdat_.resInterface_.img[imageId6_].GetHeight());
          // The touch rectangle uses a literal 180 by 27, equal to width6_ and height6_. Changing
          // those fields resizes the image but not the touch area.
          GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYCLICK, x3, y3, 180, 27, 65555);
          if (isVisible11_) {
            // The label is centred on the button, shifted by dx11_ and dy11_, and drawn in white.
            int x4 = dx11_ + x3 + width3 / 2;
            int y4 = dy11_ + y3 + height3 / 2;
            int width4 = width11_;
            int height4 = height11_;
            int scale4 = 100;
            String text11 = text11_;
            int alpha11 = alpha11_;
            g.SetColor(255, 255, 255, alpha11);
            int fontSize0 = 12;
            g.PushFont(fontSize0);
            g.DrawString(MyFormBase.LT(text11, String.Empty), x4, y4, 17);
            g.PopFont();
          }
        }
        if (isVisible5_) {
          // This button sits 29 pixels above the other one, at y0 + 18 + 59 = y0 + 77.
          int x5 = dx5_ + x0 + (width0 - width5_) / 2;
          int y5 = dy5_ + y0 + (height0 - height5_) / 2;
          int width5 = width5_;
          int height5 = height5_;
          int scale5 = 100;
          int alpha5 = alpha5_;
          g.SetRenderMode(0, alpha5);
          g.DrawScaledImage(apdat_.resInterface_.img[imageId5_], x5, y5, width5, height5, u5_, v5_, apdat_.resInterface_.img[imageId5_].GetWidth(), apdat_.resInterface_.img[imageId5_].GetHeight());
          // Registered with its own id, using the same literal 180 by 27 size as the drawn button.
          GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYCLICK, x5, y5, 180, 27, 65553);
          if (isVisible9_) {
            int x6 = dx9_ + x5 + width5 / 2;
            int y6 = dy9_ + y5 + height5 / 2;
            int width6 = width9_;
            int height6 = height9_;
            int scale6 = 100;
            String text9 = text9_;
            int alpha9 = alpha9_;
            g.SetColor(255, 255, 255, alpha9);
            int fontSize1 = 12;
            g.PushFont(fontSize1);
            g.DrawString(MyFormBase.LT(text9, String.Empty), x6, y6, 17);
            g.PopFont();
          }
        }
        if (isVisible44_) {
          // Taken from resFormEditor_ rather than resInterface_, and placed at x0 + 35 and y0 - 34
          // + 56 = y0 + 22.
          int x7 = dx44_ + x0 + (width0 - width44_) / 2;
          int y7 = dy44_ + y0 + (height0 - height44_) / 2;
          int width7 = width44_;
          int height7 = height44_;
          int scale7 = 100;
          int alpha44 = alpha44_;
          g.SetRenderMode(0, alpha44);
          g.DrawScaledImage(apdat_.resFormEditor_.img[imageId44_], x7, y7, width7, height7, u44_, v44_, apdat_.resFormEditor_.img[imageId44_].GetWidth(), apdat_.resFormEditor_.img[imageId44_].GetHeight());
        }
        if (isVisible51_) {
          // Placed at x0 + 115 - 49 = x0 + 66 and y0 + 59, left of the count text.
          int x8 = dx51_ + x0 + width0 / 2;
          int y8 = dy51_ + y0 + height0 / 2;
          int width8 = width51_;
          int height8 = height51_;
          int scale8 = 100;
          String text51 = text51_;
          int alpha51 = alpha51_;
          g.SetColor(0, 0, 0, alpha51);
          int fontSize2 = 12;
          g.PushFont(fontSize2);
          g.DrawString(MyFormBase.LT(text51, String.Empty), x8, y8, 17);
          g.PopFont();
        }
        // Once the window contents are drawn, the origin is reset to (0, 0) before base.Draw.
        g.SetOrigin(0, 0);
      }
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
    /// Only passes the call on to the base page update.
    /// </summary>
    public override void UpdatePage() {
      base.UpdatePage();
    }
    /// <summary>
    /// Converts the integer id to TimeLineEventId and calls the virtual overload, which does
    /// nothing here.
    /// </summary>
    protected override void OnTimeLineEvent(int eventId) {
      OnTimeLineEvent((TimeLineEventId)eventId);
    }
    protected virtual void OnTimeLineEvent(TimeLineEventId eventId) {
    }
    /// <summary>
    /// Public here, so other code can move the timeline by enum id.
    /// </summary>
    public void GotoTimeLineFrame(TimeLineEventId eventId) {
      base.GotoTimeLineFrame(((int)(eventId)));
    }
    protected int GetTimeLineFrame(TimeLineEventId eventId) {
      return base.GetTimeLineFrame(((int)(eventId)));
    }
    protected bool IsOnTimeLineFrame(TimeLineEventId eventId) {
      return base.IsOnTimeLineFrame(((int)(eventId)));
    }
    /// <summary>
    /// Its only member, MAX_ID, has the value 0.
    /// </summary>
    public enum TimeLineEventId {
      MAX_ID,
    }
  }
}
