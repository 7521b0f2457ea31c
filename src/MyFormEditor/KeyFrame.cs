/*
 * Holds one keyframe of a displayed part: start frame, frame count, visibility, position, size and
 * alpha, plus tween, constant-speed, rotation, auto-animation, seb frame, scale and text options.
 * After construction only the start frame, position and size can be changed. Everything else comes
 * solely from the constructor, whose optional parameters default to rotation rate -1, scale 100
 * and empty text.
 */
using bririlin.unity.ui;

namespace MyFormEditor
{
	/// <summary>
	/// 現在の表示部品情報の編集可能クラスです
	/// フレーム内にある部分を変更したい時はgetterで取得して
	/// そのまま変更可能となります
	/// </summary>
	public class KeyFrame
	{
		private int startFrameId_;
		private int frameNum_;
		private bool isVisible_;
		private int x_;
		private int y_;
		private int width_;
		private int height_;
		//透過
		private int alpha_;
		//移動と透過の動きを指定できる機能追加のため
		private bool isTween_;
		private bool isConstSpeed_;
		private int rotateRate_;
		private bool isRotReverse_;
		private bool isAutoAnimation_;
		private int sebFrame_;
		private int scale_;
		private string text_;


		/// <summary>
		/// Note the argument order: frameId comes first and frameNum second, followed by isTween
		/// before the geometry.
		/// </summary>
		public KeyFrame(int frameId, int frameNum, bool isTween,
			int x, int y, int width, int height, bool isVisible, int alpha,
			bool isConstSpeed = false, int rotateRate = -1, bool isRotReverse = false, bool isAutoAnimation = false,
			int sebFrame = 0, int scale = 100, string text = "")
		{
			startFrameId_ = frameId;
			isVisible_ = isVisible;
			x_ = x;
			y_ = y;
			isTween_ = isTween;
			frameNum_ = frameNum;
			width_ = width;
			height_ = height;
			alpha_ = alpha;
			isConstSpeed_ = isConstSpeed;
			rotateRate_ = rotateRate;
			isRotReverse_ = isRotReverse;
			isAutoAnimation_ = isAutoAnimation;
			sebFrame_ = sebFrame;
			scale_ = scale;
			text_ = text;
		}
		public int startFrameId
		{
			get { return startFrameId_; }
			// Negative values are stored as 0, so -5 becomes 0. The constructor assigns without
			// this check, so a negative id passed there stays negative.
			set
			{ 
				startFrameId_ = value;
				if (startFrameId_ < 0) { startFrameId_ = 0; }
			}
		}
		public bool isVisible
		{
			get { return isVisible_; }
		}
		public int x
		{
			get { return x_; }
			set { x_ = value; }
		}
		public int y
		{
			get { return y_; }
			set { y_ = value; }
		}
		public int width
		{
			get { return width_; }
			set { width_ = value; }
		}
		public int height
		{
			get { return height_; }
			set { height_ = value; }
		}
		public bool isTween
		{
			get { return isTween_; }
        }
        public int alpha
		{
			get { return alpha_; }
        }
		public int frameNum
		{
			get { return frameNum_; }
		}
		public bool isConstSpeed
		{
			get { return isConstSpeed_; }
		}
		public int rotateRate
		{
			get { return rotateRate_; }
		}
		public bool isRotReverse
		{
			get { return isRotReverse_; }
		}
		public bool isAutoAnimation
		{
			get { return isAutoAnimation_; }
		}

		public int sebFrame
		{
			get { return sebFrame_; }
		}
		public string Text
		{
			get { return text_; }
		}
		public int Scale
		{
			// A stored scale of 0 reads back as 100. Any other value, including a negative one, is
			// returned unchanged.
			get { return scale_ == 0 ? 100 : scale_; }
		}
	}//class
}
