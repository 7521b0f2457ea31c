/*
 * Wraps one drawable element (a single Image, or a Seb with its image array) together with a
 * position, a display size, optional text and an optional touch area. The setup calls fill the
 * fields that Draw reads on each frame. Update advances the Seb animation and turns matching touch
 * events into the pushed flag and a true return value. Draw then registers the touch area, picks
 * the Seb frame from that flag and draws the text on top. SaveOrLoad passes most of this state
 * through SaveOrLoad.Set in one fixed order.
 */
using System;

namespace MyFormEditor
{
  public class MySprite
  {
    /// <summary>
    /// When image_ is not null it is drawn and seb_ is ignored; otherwise Draw and the size getters
    /// go through seb_.
    /// </summary>
    protected bririlin.unity.ui.Image image_;
    protected bririlin.unity.ui.Seb seb_;
    protected Pos pos_;
    /// <summary>
    /// Offsets read from the Seb sprite rect; Draw adds them to pos_ only for the touch area, not
    /// for the drawing itself.
    /// </summary>
    private int offsetX_ = 0;
    private int offsetY_ = 0;
    protected int u_ = 0;
    protected int v_ = 0;
    /// <summary>
    /// Source size: the region DrawScaledImage samples, the size of the touch area, and the box the
    /// text is centered in.
    /// </summary>
    protected int uW_ = 0;
    protected int vH_ = 0;
    private Pos plusTextPos_;
    private Pos plusTextPosPushing_;
    private bririlin.unity.ui.Image[] images_;
    private string strText_;
    private int fontColor_;
    private bool bButton_ = false;
    /// <summary>
    /// A value of -1 leaves the Seb's current frame alone in Draw; any other value is forced with
    /// SetCurFrame, unless bButton_ is set.
    /// </summary>
    private int sebFrame_ = 0;
    private bool bPushing_ = false;
    private int buttonFrame_;
    private int buttonFramePushing_;
    private bool bTextBold_ = false;
    private bool bTextCenter_ = false;
    private int textBoldColor_;
    private int textLimitWidth_ = -1;
    /// <summary>
    /// Display size: the size an Image is scaled to in Draw, and the width the text uses when
    /// textLimitWidth_ is -1.
    /// </summary>
    protected int width_ = 0;
    protected int height_ = 0;
    /// <summary>
    /// While this is Key.STATE.MAX, no touch area is registered and Update ignores every event.
    /// </summary>
    private Key.STATE touchId_ = Key.STATE.MAX; // デフォルトはキー操作
    private int touchValue_ = -1;

    private int alpha_ = 255;
    private bool bVisible_ = true;

    public MySprite()
    {
    }

    public MySprite(bririlin.unity.ui.Image image)
    {
      SetImage(image);
    }

    /// <summary>
    /// sebFrame_ starts at -1, and width_ and height_ come from elements 2 and 3 of the Seb
    /// bounding rect before UpdateUv loads the offsets and the source size.
    /// </summary>
    public MySprite(bririlin.unity.ui.Seb seb, bririlin.unity.ui.Image[] images, bool bButton = false)
    {
      seb_ = seb;
      sebFrame_ = -1;
      images_ = images;
      bButton_ = bButton;
      width_ = GetOriginalWidth();
      height_ = GetOriginalHeight();
      UpdateUv();
    }

    /// <summary>
    /// Reads the rect returned by GetSprite(0, 0): elements 6 and 7 become the touch offsets, and
    /// elements 4 and 5 become the source size. Does nothing for an Image sprite.
    /// </summary>
    void UpdateUv()
    {
      if (seb_ != null)
      {
        int[] rect = seb_.GetSprite(0, 0);
        offsetX_ = rect[6];
        offsetY_ = rect[7];
        uW_ = rect[4];
        vH_ = rect[5];
      }
    }

    // 常に画面中央に配置
    public void UpdatePosCenter()
    {
      // Example: a game width of 640 and a sprite width of 100 give x = 270; integer division
      // drops the half pixel when the difference is odd.
      SetX((surface.GameView.GetInstance().GetGameWidth() - GetWidth()) / 2);
      SetY((surface.GameView.GetInstance().GetGameHeight() - GetHeight()) / 2);
    }

    public void SetAlpha(int alpha)
    {
      alpha_ = alpha;
    }

    public void SetTextBold(bool bBold, int color)
    {
      bTextBold_ = bBold;
      textBoldColor_ = color;
    }

    public void SetTextCenter(bool bCenter)
    {
      bTextCenter_ = bCenter;
    }

    public void SetSebFrame(int frame)
    {
      sebFrame_ = frame;
      UpdateUv();
    }

    public void SetSebFrameForButton(int buttonFrame, int buttonFramePushing)
    {
      buttonFrame_ = buttonFrame;
      buttonFramePushing_ = buttonFramePushing;
    }

    // タッチを受け取ったときにvalueを返す
    public int GetTouchValue()
    {
      return touchValue_;
    }

    public virtual void SetImage(bririlin.unity.ui.Image image)
    {
      image_ = image;
      if (image == null) return;
      uW_ = image_.GetWidth();
      vH_ = image_.GetHeight();
      width_ = GetOriginalWidth();
      height_ = GetOriginalHeight();
    }

    /// <summary>
    /// A pushing offset of -1 reuses the normal one: SetText(s, c, 2, 3) gives (2, 3) for both,
    /// while passing plusYPushing = 5 makes the pushing offset (2, 5).
    /// </summary>
    public void SetText(string strText, int fontColor, int plusX = 0, int plusY = 0,
      int textLimitWidth = -1, int plusXPushing = -1, int plusYPushing = -1)
    {
      textLimitWidth_ = textLimitWidth;
      plusTextPos_.x = plusX;
      plusTextPos_.y = plusY;
      if (plusXPushing == -1)
      {
        plusTextPosPushing_.x = plusX;
      }
      else
      {
        plusTextPosPushing_.x = plusXPushing;
      }
      if (plusYPushing == -1)
      {
        plusTextPosPushing_.y = plusY;
      }
      else
      {
        plusTextPosPushing_.y = plusYPushing;
      }

      strText_ = strText;
      fontColor_ = fontColor;
    }

    /// <summary>
    /// Advances the Seb animation on every call, even when touch handling is off. An event counts
    /// only when its component id equals touchId_ and its value equals touchValue_.
    /// </summary>
    public bool Update(java.util.Vector<bririlin.unity.surface.TouchEvent> touchEvent = null)
    {
      bool rc = false;
      if (seb_ != null) seb_.Frame();

      if (touchId_ == Key.STATE.MAX) return false;
      if (touchEvent == null) return false;

      foreach (bririlin.unity.surface.TouchEvent ev in touchEvent)
      {
        if (ev.component.id != (int)touchId_) continue;
        if (ev.component.value != touchValue_) continue;
        if (bButton_)
        {
          // ボタン用の処理
          if (ev.type == 0)
          {
            bPushing_ = true;
          }
          else if (ev.type == 6)
          {
            bPushing_ = false;
          }
        }
        // Any matching event of type 5 makes the call return true, for buttons and other sprites
        // alike; types 0 and 6 change bPushing_, and only on buttons.
        if (ev.type == 5) rc = true;
      }
      return rc;
    }

    public void SetTouch(Key.STATE id, int value = 0)
    {
      touchId_ = id;
      touchValue_ = value;
    }

    public virtual void SetPos(Pos pos)
    {
      pos_.x = pos.x;
      pos_.y = pos.y;
    }

    public void SetX(int x)
    {
      pos_.x = x;
    }

    public void SetY(int y)
    {
      pos_.y = y;
    }

    public int GetX()
    {
      return pos_.x;
    }

    public int GetY()
    {
      return pos_.y;
    }

    /// <summary>
    /// The order of these calls fixes the stream layout, so adding, removing or reordering one
    /// changes what a stream holds. The references image_, seb_ and images_ are not passed.
    /// </summary>
    public void SaveOrLoad(IDisposable stream)
    {
      MyFormEditor.SaveOrLoad.Set(stream, ref offsetX_);
      MyFormEditor.SaveOrLoad.Set(stream, ref offsetY_);
      MyFormEditor.SaveOrLoad.Set(stream, ref u_);
      MyFormEditor.SaveOrLoad.Set(stream, ref v_);
      MyFormEditor.SaveOrLoad.Set(stream, ref uW_);
      MyFormEditor.SaveOrLoad.Set(stream, ref vH_);
      MyFormEditor.SaveOrLoad.Set(stream, ref textLimitWidth_);
      pos_.SaveOrLoad(stream);
      plusTextPosPushing_.SaveOrLoad(stream);
      MyFormEditor.SaveOrLoad.Set(stream, ref touchId_);
      MyFormEditor.SaveOrLoad.Set(stream, ref touchValue_);
      MyFormEditor.SaveOrLoad.Set(stream, ref strText_);
      MyFormEditor.SaveOrLoad.Set(stream, ref fontColor_);
      MyFormEditor.SaveOrLoad.Set(stream, ref bButton_);
      MyFormEditor.SaveOrLoad.Set(stream, ref sebFrame_);
      MyFormEditor.SaveOrLoad.Set(stream, ref bPushing_);
      MyFormEditor.SaveOrLoad.Set(stream, ref buttonFrame_);
      MyFormEditor.SaveOrLoad.Set(stream, ref buttonFramePushing_);
      MyFormEditor.SaveOrLoad.Set(stream, ref bTextBold_);
      MyFormEditor.SaveOrLoad.Set(stream, ref bTextCenter_);
      MyFormEditor.SaveOrLoad.Set(stream, ref textBoldColor_);
      MyFormEditor.SaveOrLoad.Set(stream, ref alpha_);
      MyFormEditor.SaveOrLoad.Set(stream, ref bVisible_);
      MyFormEditor.SaveOrLoad.Set(stream, ref width_);
      MyFormEditor.SaveOrLoad.Set(stream, ref height_);
    }

    /// <summary>
    /// Also resets the display size to the source size, so the image is drawn unscaled until
    /// SetWidth or SetHeight changes it.
    /// </summary>
    public void SetUV(int u, int v, int uW, int vH)
    {
      u_ = u;
      v_ = v;
      uW_ = uW;
      vH_ = vH;

      width_ = uW;
      height_ = vH;
    }

    public int GetOriginalWidth()
    {
      if (image_ != null)
      {
        return image_.GetWidth();
      }
      else
      {
        int[] rect = seb_.GetBoundingRect();
        return rect[2];
      }
    }

    public int GetWidth()
    {
      return width_;
    }

    public int GetOriginalHeight()
    {
      if (image_ != null)
      {
        return image_.GetHeight();
      }
      else
      {
        int[] rect = seb_.GetBoundingRect();
        return rect[3];
      }
    }

    public int GetHeight()
    {
      return height_;
    }

    public void SetVisible(bool bVisible)
    {
      bVisible_ = bVisible;
    }

    public bool IsVisible()
    {
      return bVisible_;
    }

    public void SetWidth(int width)
    {
      width_ = width;
    }

    public void SetHeight(int height)
    {
      height_ = height;
    }

    /// <summary>
    /// An invisible sprite draws nothing and registers no touch area.
    /// </summary>
    public virtual void Draw(bririlin.unity.ui.Graphics g)
    {
      if (bVisible_ == false) return;

      //				アルファテストした上で、アルファブレンド
      if (touchId_ != Key.STATE.MAX)
      {
        // The touch area is registered on every visible draw, at the position plus the Seb
        // offsets, with size uW_ by vH_ and the value that Update later matches.
        surface.GameView.AddTouch(g, touchId_, pos_.x + offsetX_, pos_.y + offsetY_,
          uW_, vH_, touchValue_);
      }

      // Alpha and its complement are passed together: alpha 200 gives (200, 55). Every path below
      // reaches PopRenderMode, so the push and the pop stay paired.
      g.PushRenderMode(1, alpha_, 255 - alpha_);
      if (image_ != null)
      {
        g.DrawScaledImage(image_, pos_.x, pos_.y, width_, height_, u_, v_, uW_, vH_);
      }
      else
      {
        if (bButton_)
        {
          seb_.SetCurFrame(bPushing_ ? buttonFramePushing_ : buttonFrame_);
        }
        else if (sebFrame_ != -1)
        {
          seb_.SetCurFrame(sebFrame_);
        }

        seb_.Draw(g, pos_.x, pos_.y, images_);
      }

      // テキストを描画する
      if (strText_ != null)
      {
        g.SetColor(fontColor_);
        bririlin.unity.ui.Font font = g.GetFont(null);
        int limitWidth = textLimitWidth_ == -1 ? GetWidth() : textLimitWidth_;
        if (bTextBold_)
        {
          // x is (uW_ - limitWidth) / 2 + pos_.x + offset: uW_ 200, limitWidth 160, pos_.x 10 and
          // offset 4 give 34. y centers the font height in vH_: vH_ 40 and font height 16 give
          // pos_.y + 12 + offset.
          g.DrawTextBold(strText_, (uW_ - limitWidth) / 2 + pos_.x + (bPushing_ ? plusTextPosPushing_.x : plusTextPos_.x),
            (vH_ - font.GetHeight()) / 2 + pos_.y + (bPushing_ ? plusTextPosPushing_.y : plusTextPos_.y), limitWidth,
            textBoldColor_, bTextCenter_ ? 2 : 1);
        }
        else
        {
          g.DrawText(strText_, (uW_ - limitWidth) / 2 + pos_.x + (bPushing_ ? plusTextPosPushing_.x : plusTextPos_.x),
            (vH_ - font.GetHeight()) / 2 + pos_.y + (bPushing_ ? plusTextPosPushing_.y : plusTextPos_.y), limitWidth,
            bTextCenter_ ? 2 : 1);
        }
      }
      g.PopRenderMode();
    }
  }
}
