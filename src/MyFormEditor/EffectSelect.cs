	/*
	 * Draws a pulsing selection frame around this rectangle. Each visible Draw call advances a
	 * counter, and the frame's outset and blend weights are both taken from it, so repeated calls
	 * make the frame grow, shrink and fade. The frame is a nine-slice cut from one image: four 8×8
	 * corners, plus edges stretched from one-pixel strips.
	 */
	using main;

using bririlin.unity.ui;

namespace MyFormEditor
{
    /// <summary>
    /// エフェクトエディタで使うエフェクト選択クラス
    /// このクラスはRectを継承します
    /// </summary>
    public class EffectSelect : Rect
    {
        private AppData apdat_;
        /// <summary>
        /// Advanced once per visible Draw and reset to 0 once it passes 18, so it runs 1..18 and
        /// then 0.
        /// </summary>
        private int counter_;
        private bool isVisible_;

        public EffectSelect()
        {
            apdat_ = AppData.GetInstance();
            isVisible_ = true;
        }
        public bool isVisible
        {
            get { return isVisible_; }
            set { isVisible_ = value; }
        }
        /// <summary>
        /// 必ず最後に実行されるようにすること
        /// </summary>
        /// <param name="g"></param>
        public void Draw(Graphics g)
        {
            // A hidden frame returns before the counter advances, so the animation pauses rather
            // than running on unseen.
            if (!isVisible_)
            {
                return;
            }
            //画枠
            if ((++counter_) > 18)
            {
                counter_ = 0;
            }
            // dx runs from -3 (counter 0..2) to 3 (counter 18), and the rectangle grows by dx on
            // every side; for example, counter 12 gives dx 1, so the frame sits one pixel outside
            // the rectangle.
            int dx = counter_ / 3 - 3;
            int x = this.x - dx;
            int y = this.y - dx;
            int w = width + dx * 2;
            int h = height + dx * 2;
            Image imgFrame = Res.GetImage(Res.RESFORMEDITOR_IMG.EFFECT_SELECT);
            // The two weights passed to render mode 1 always sum to 255; counter 12 gives alpha
            // 168 and weights 87 and 168.
            int alpha = 42 * (counter_ / 3); //42*6=252
            g.PushRenderQueue(1);
            g.PushRenderMode(1, 255 - alpha, alpha);
            // Each corner piece is centred on a corner of the grown rectangle by the -4 offset;
            // source corners are at (0,0), (11,0), (0,11) and (11,11).
            g.DrawScaledImage(imgFrame, x - 4, y - 4, 8, 8, 0, 0, 8, 8);
            g.DrawScaledImage(imgFrame, x + w - 4, y - 4, 8, 8, 11, 0, 8, 8);
            g.DrawScaledImage(imgFrame, x - 4, y + h - 4, 8, 8, 0, 11, 8, 8);
            g.DrawScaledImage(imgFrame, x + w - 4, y + h - 4, 8, 8, 11, 11, 8, 8);

            // The edges stretch the one-pixel column or row at offset 9 across the w-8 or h-8 span
            // between corners.
            g.DrawScaledImage(imgFrame, x + 4, y - 4, w - 4 - 4, 8, 9, 0, 1, 8);
            g.DrawScaledImage(imgFrame, x + 4, y + h - 4, w - 4 - 4, 8, 9, 11, 1, 8);
            g.DrawScaledImage(imgFrame, x - 4, y + 4, 8, h - 4 - 4, 0, 9, 8, 1);
            g.DrawScaledImage(imgFrame, x + w - 4, y + 4, 8, h - 4 - 4, 11, 9, 8, 1);
            g.PopRenderMode();
            g.PopRenderQueue();
        }
    }  //class
}//namespace
