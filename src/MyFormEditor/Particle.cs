/*
 * Tracks one particle's age in frames. Scale, alpha and rotation are not stored; each read
 * recomputes them through MyMath from the total frames, the elapsed frames, a start value and a
 * max value. Update must run once per frame for these values to move.
 */
using bririlin.unity.ui;

namespace MyFormEditor
{
    public class Particle
    {
        private int passageFrame_;
        private int startX_;
        private int startY_;
        private float radian_;
        private int maxFrame_;
        private int maxScale_;
        /// <summary>
        /// Held as 0..1: an input of 255 becomes 1.0 and 128 about 0.502.
        /// </summary>
        private float maxAlpha_;
        private int childId_;
        private int maxRotate_;

        public Particle(int startX,int startY,float radian,int maxFrame,int maxRotate,int maxScale,int maxAlpha,
            int childId)
        {
            passageFrame_ = 0;
            startX_ = startX;
            startY_ = startY;
            radian_ = radian;
            maxScale_ = maxScale;
            maxFrame_ = maxFrame;
            maxAlpha_ = maxAlpha / 255.0f;
            childId_ = childId;
            maxRotate_ = maxRotate;
        }
        public int PassageFrame
        {
            get { return passageFrame_;}
        }
        public int StartX
        {
            get { return startX_; }
        }
        public int StartY
        {
            get { return startY_; }
        }
        public float Radian
        {
            get { return radian_; }
        }
        public int Scale
        {
            // Scale runs between 100 and maxScale_, alpha between 1.0 and maxAlpha_, and rotation
            // between 0 and maxRotate_ through the cosine-based helper.
            get { return MyMath.GetPosConstant(maxFrame_, passageFrame_, 100, maxScale_); }
        }
        public float Alpha
        {
            get { return MyMath.GetPosConstant(maxFrame_, passageFrame_, 1.0f, maxAlpha_); }
        }
        public int ChildId
        {
            get { return childId_; }
        }
        public int Rotate
        {
            get { return MyMath.GetPosByCos(maxFrame_,passageFrame_, 0, maxRotate_); }
        }
        public float GetAlpha(float startAlpha)
        {
            return MyMath.GetPosConstant(maxFrame_, passageFrame_, startAlpha, maxAlpha_);
        }

        /// <summary>
        /// 必ど毎フレーム出さないとパーティルのフレームがカウントされません
        /// </summary>
        public void Update()
        {
            // There is no cap, so the count keeps growing past maxFrame_.
            passageFrame_ ++;
        }
    } //class
}
