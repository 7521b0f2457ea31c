/*
 * Implements a scrollable grid list driven by a per-frame state machine. OnTouchEvent sends touch
 * events to press, drag and scroll-bar handlers, which change touchScroll_ and the state. Update
 * advances that state each frame, and in AUTO_SCROLL it eases the offset onto a whole line.
 * touchScroll_ is a pixel offset that is 0 at the top and becomes more negative as the list
 * scrolls, down to minus lineHeight_ times the number of hidden lines. DrawScrollBar records the
 * bar's hit rectangle that OnTouchDown tests, and AddTouch positions the selection effect that
 * Draw renders, so each must run before the method that reads its result.
 */
using System;
using java.lang;
using java.util;

using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using surface;

namespace MyFormEditor{

	public class ScrollList{//リスト形式で要素を管理するスクロールバー付きテーブル
		
		/// <summary>
		/// PUSH means a press that has not yet moved past the drag threshold. DRAG scrolls the list
		/// with the finger, DRAG_BAR follows the scroll bar, and AUTO_SCROLL eases toward a line
		/// boundary over 16 frames.
		/// </summary>
		public enum STATE{
			STAY			= 0,
			PUSH			= 1,
			DRAG			= 2,
			DRAG_BAR		= 3,
			AUTO_SCROLL		= 4,
		}
		
		public enum OrientationId{
			Vertical	= 0,
			Horizontal	= 1,
		}
		
		/// <summary>
		/// Update reads IsInit and counter_ on this object to detect the first pass after a state
		/// change and to count the frames of the auto-scroll.
		/// </summary>
		private State<STATE> state_ = new State<STATE>(STATE.STAY);
		
		private bool isTouchEnable_ = true;
		
		/// <summary>
		/// Scroll offset in pixels along the active orientation, 0 or negative while inside range.
		/// A drag may push it past either end before AUTO_SCROLL pulls it back.
		/// </summary>
		private int touchScroll_;

		/// <summary>
		/// Movement summed during PUSH. Once its absolute value exceeds 5 pixels, the press becomes
		/// a drag.
		/// </summary>
		private int dragValue_;
		
		private int startAutoScroll_;
		private int endAutoScroll_;
		
		private int startTouchId_;

		/// <summary>
		/// Emptied on each press and never filled, so its size stays 0.
		/// </summary>
		private Vector<int[]> touchCameraPoint_;

		private int scrollBarAlpha_;
		
		/// <summary>
		/// Set by DrawScrollBar in absolute coordinates and padded by 4 pixels on each side. It
		/// stays empty until the bar has been drawn once.
		/// </summary>
		private Rect touchRectBar_ = new Rect();
		
		/// <summary>
		/// These two fields are static, so every instance shares them, and each constructor call
		/// assigns them again.
		/// </summary>
		private static GameView view_;
		private static Canvas canvas_;
		
		
		private int XNum_;
		private int YNum_;
		private int dispXNum_;
		private int dispYNum_;
		private int cursorX_;
		private int cursorY_;
		
		private int lineHeight_;
		private int lineSpace_;
		private int columnSpace_;
		
		private int[] margin_;
		
		private int elementWidth_;
		private int elementHeight_;
		
		private int scrollBarOffset_;
		
		private int touchingElementIndex_;
		
		public const int VALUE_KEY_SCROLL_LIST_ENTER = 262144;
		
		private const int DEFAULT_VALUE_TYPE = 131072;
		private int valueType_;
		
		private OrientationId orientation_;
		
		private int listAreaOffsetX_;
		private int listAreaOffsetY_;
		
		private int listAreaWidthMax_;
		private int listAreaHeightMax_;
		
		private bool drawsScrollBar_;
		
		private int touchOptionFlag_;
		
		private Rect touchRect_;
		
		/// <summary>
		/// Last per-event scroll delta after damping. AUTO_SCROLL turns it into extra lines of
		/// fling by dividing it by 10.
		/// </summary>
		private int dragSpeed_;
		
		private static readonly int ScrollBarSize = 6;
		
		private int selectedId_;
				
		/// <summary>
		/// Line index to scroll to, or -1 for a plain snap to the nearest line. It is reset after
		/// an auto-scroll finishes its 16 frames.
		/// </summary>
		private int requestScroll_ = -1;
		
		private int selectEffectCounter_;
		private bool isShowSelectEffect_ = true;
		private EffectSelect effectSelect_ = new EffectSelect();
		
		private int allNum_;
		
		/// <summary>
		/// Last absolute touch coordinate on the scrolling axis. Drag deltas are measured from it
		/// instead of from the event's dx/dy.
		/// </summary>
		private int oldPos_;
		
		private bool isOneTouchSelect_ = false;

		private int originX_;
		private int originY_;

		/// <summary>
		/// An allNum of -1 means every cell of the XNum by YNum grid is valid. A smaller count
		/// makes taps on trailing cells be ignored.
		/// </summary>
		public ScrollList(int XNum, int YNum, int dispXNum, int dispYNum, int lineHeight, int lineSpace, int valueType = 131072, int columnSpace = 0, bool drawsScrollBar = true, int allNum = -1){
			allNum_ = allNum == -1 ? XNum * YNum : allNum;
			
			XNum_		= XNum;
			YNum_		= YNum;

			dispXNum_	= dispXNum;
			dispYNum_	= dispYNum;
			
			lineHeight_	= lineHeight;
			lineSpace_	= lineSpace;
			columnSpace_ = columnSpace;

			margin_		= new int[4];

			scrollBarOffset_ = 3;
	
			view_		= surface.GameView.GetInstance();
			canvas_		= Canvas.GetInstance();
			
			touchRect_ = null;

			cursorX_ = 0;
			cursorY_ = 0;
	
			this.touchScroll_ = 0;

			touchCameraPoint_ = new Vector<int[]>();
			scrollBarAlpha_ = 0xff;
			touchingElementIndex_ = -1;

			valueType_ = valueType;

			orientation_ = OrientationId.Vertical;

			listAreaOffsetX_ = 0;
			listAreaOffsetY_ = 0;
			
			listAreaWidthMax_ = int.MaxValue;
			listAreaHeightMax_ = int.MaxValue;

			drawsScrollBar_ = drawsScrollBar;
			
			touchOptionFlag_ = 5;
			
			isShowSelectEffect_ = true;
			
			selectedId_ = -1;
			effectSelect_.isVisible = false;
		}
		
		public int XNum{
			get{
				return XNum_;
			}
			set{
				XNum_ = value;
			}
		}

		public int YNum{
			get{
				return YNum_;
			}
			set{
				YNum_ = value;
			}
		}
		
		public int dispXNum{
			get{
				return dispXNum_;
			}
		}

		public int dispYNum{
			get{
				return dispYNum_;
			}
		}
		
		public bool isShowSelectEffect{
			set{
				isShowSelectEffect_ = value;
			}
			get{
				return isShowSelectEffect_;
			}
		}

		public bool isOneTouchSelect{
			get{
				return isOneTouchSelect_;
			}
			set{
				isOneTouchSelect_ = value;
			}
		}
		
		/// <summary>
		/// Resets the scroll to the top but leaves the current state and selection unchanged.
		/// </summary>
		public void SetNum(int XNum, int YNum, int allNum = -1){
			XNum_ = XNum;
			YNum_ = YNum;
			allNum_ = allNum == -1 ? XNum * YNum : allNum;
			touchScroll_ = 0;
		}
	
		public void SetStartTouchId(int startId){
			startTouchId_ = startId;
		}
		
		/// <summary>
		/// The cell size is the rectangle divided by the visible counts. dispXNum_ and dispYNum_
		/// must therefore be nonzero, and the selection effect is sized to one cell.
		/// </summary>
		public void SetTouchRect(Rect touchRect){
			this.touchRect_ = touchRect;
			
			int dw = touchRect_.width / dispXNum_;
			int dh = touchRect_.height / dispYNum_;

			effectSelect_.width = dw;
			effectSelect_.height = dh;
		}
		
		/// <summary>
		/// Makes the next AUTO_SCROLL target line scrollId instead of snapping. For example,
		/// scrollId 3 with lineHeight_ 40 targets -120, and the target is still clamped to the
		/// valid range.
		/// </summary>
		public void RequestAutoScroll(int scrollId){
			requestScroll_ = scrollId;
			state_.Set(STATE.AUTO_SCROLL);
		}
	
		public STATE GetState(){
			return state_.Get();
		}
	
		/// <summary>
		/// Returns true only while idle. DRAG clears the selection when entered and hands over to
		/// AUTO_SCROLL once the view reports no touch.
		/// </summary>
		public bool Update(bool isTouchEnable=true){
			this.isTouchEnable_ = isTouchEnable;
			switch(state_.Get()){
			case STATE.AUTO_SCROLL:		if(StateAutoScroll())	state_.Set(STATE.STAY);								break;
			case STATE.DRAG:		if(state_.IsInit())		{selectedId_ = -1; dragSpeed_ = 0;}		if(!view_.IsTouch())	state_.Set(STATE.AUTO_SCROLL);			break;

			case STATE.STAY:		return true;
			}

			return false;
		}
		
		private bool StateAutoScroll(){
			// The target is computed once, on entering the state. If all lines fit in view, the
			// state ends at once without moving.
			if(state_.IsInit()){

				if(orientation_ == OrientationId.Vertical){
					if(YNum_ <= dispYNum_){
						return true;
					}
				}else{
					if(XNum_ <= dispXNum_){
						return true;
					}
				}

				startAutoScroll_ = touchScroll_;
				
				if(requestScroll_ == -1){
					// Snaps to the nearest line. With lineHeight_ 40, -130 gives -120 (remainder
					// 10 is not over 20), and -150 gives -160 (remainder 30 is over 20).
					endAutoScroll_ = touchScroll_ - touchScroll_ % lineHeight_
								+ ((-touchScroll_ % lineHeight_ > lineHeight_ / 2) ? -lineHeight_ : 0);

					// Adds a fling: a last drag delta of 25 adds 2 lines (80 pixels with
					// lineHeight_ 40), in the direction of the drag.
					endAutoScroll_ += dragSpeed_ / 10 * lineHeight_;

				}else{
					endAutoScroll_ = -requestScroll_ * lineHeight_;
				}

				int min;

				if(this.orientation_ == OrientationId.Vertical){
					min = -lineHeight_ * (YNum_ - dispYNum_);
				}else{
					min = -lineHeight_ * (XNum_ - dispXNum_);
				}
				
				// The target is clamped to [min, 0], so overshoot from a drag eases back into
				// range.
				if(endAutoScroll_ > 0){
					endAutoScroll_ = 0;
				}else if(endAutoScroll_ < min){
					endAutoScroll_ = min;
				}
			}
			
			// Moves from the start to the target over 16 frames, using the state's frame counter
			// as progress.
			touchScroll_ = MyMath.GetPosByCosMaxToMinSpeed(16, state_.counter_, startAutoScroll_, endAutoScroll_);

			if((++state_.counter_) >= 16){
				requestScroll_ = -1;
				return true;
			}

			return false;
		}
		
		public int GetAreaWidth(){
			// Uses lineHeight_ as the column width. For example, lineHeight_ 40, columnSpace_ 4
			// and dispXNum_ 5 give 44*5-4 = 216.
			return (lineHeight_ + columnSpace_) * dispXNum_ - columnSpace_;
		}

		public int GetAreaHeight(){
			return (lineHeight_ + lineSpace_) * dispYNum_ - lineSpace_;
		}
		
		public int GetScroll(){
			return touchScroll_;
		}
		
		public int GetTopContentsNum(){
			return -(touchScroll_ / lineHeight_);
		}
		
		public void SetScroll(int contentsNum){
			touchScroll_ = -lineHeight_ * contentsNum;
		}
		
		public void SetUseScroll(bool isUseScroll){
			
		}

		public void OnTouchEvent(bririlin.unity.surface.TouchEvent e){
			if(!isTouchEnable_){
				return;
			}

			int dx = e.dx;
			int dy = e.dy;

			switch(e.type){
			case TouchEvent.TOUCH:			OnTouchDown(e);				break;
			
			case TouchEvent.TOUCH_DRAG:		OnTouchDrag(e);				break;
			case TouchEvent.GRID_DRAG:
			case TouchEvent.GRID:			OnTouchGridDrag(e);			break;
			
			case TouchEvent.CLICK:
					OnTouchClick(e);
				break;
			
			case TouchEvent.LOST:			OnTouchLost(e);				break;
			
			case TouchEvent.RELEASE:		OnTouchUp(e);				break;
			}
		}

		/// <summary>
		/// Only used to leave PUSH. Once in DRAG, list movement comes from OnTouchGridDrag.
		/// </summary>
		private void OnTouchDrag(TouchEvent e){
			switch(state_.Get()){
			case STATE.DRAG_BAR:	DragScrollBar(e);						break;
			case STATE.PUSH:
				int dragPos;
				if(orientation_ == OrientationId.Vertical){
					dragPos = e.dy;
				}else{
					dragPos = e.dx;
				}
				
				this.dragValue_ += dragPos;
				
				if(System.Math.Abs(dragValue_) > 5){
					if(this.orientation_ == OrientationId.Horizontal){
						this.oldPos_ = e.x;
					}else{
						this.oldPos_ = e.y;
					}
					state_.Set(STATE.DRAG);							}
				break;
			}
		}
		
		private void OnTouchDown(TouchEvent e){
			// The bar's hit area is tested first, so a press on the bar never starts a list drag.
			// A null touchRect_ accepts presses anywhere.
			if(touchRectBar_.IsHit(e.x, e.y)){
				state_.Set(STATE.DRAG_BAR);
				dragSpeed_ = 0;
				
			}else if(touchRect_ == null || touchRect_.IsHit(e.x, e.y)){
				touchCameraPoint_.RemoveAllElements();
				
				state_.Set(STATE.PUSH);
				dragValue_ = 0;
			}
		}

		private void OnTouchGridDrag(TouchEvent e){
			int dx = e.dx;
			int dy = e.dy;

			// If the content fits, grid drags are ignored entirely, so the list cannot be pulled
			// out of place.
			if(this.orientation_ == OrientationId.Horizontal){
				if(XNum_ <= this.dispXNum_){
					return;
				}
			}else{
				if(YNum_ <= this.dispYNum_){
					return;
				}
			}

			int dragPos = 0;
			if(this.orientation_ == OrientationId.Vertical){
				dragPos = dy;
			}else{
				dragPos = dx;
			}
			
			switch(state_.Get()){
			case STATE.DRAG_BAR:	DragScrollBar(e);	break;

			case STATE.PUSH:
				this.dragValue_ += dragPos;
				if(System.Math.Abs(dragValue_) > 5){
					if(this.orientation_ == OrientationId.Horizontal){
						this.oldPos_ = e.x;
					}else{
						this.oldPos_ = e.y;
					}
					state_.Set(STATE.DRAG);							}
				break;

			case STATE.DRAG:
				dragPos = 0;
				if(this.orientation_ == OrientationId.Horizontal){
					// The delta is taken from absolute positions, with oldPos_ seeded when the
					// drag began.
					dragPos = e.x - oldPos_;
					oldPos_ = e.x;
				}else{
					dragPos = e.y - oldPos_;
					oldPos_ = e.y;
				}
				
				int min;
				if(this.orientation_ == OrientationId.Vertical){
					min = -lineHeight_ * (YNum_ - dispYNum_);
				}else{
					min = -lineHeight_ * (XNum_ - dispXNum_);
				}

				// Past either end, the delta is damped in proportion to the overshoot. At
				// touchScroll_ 50 a move of 10 becomes 5, and 30 pixels beyond min a move of 10
				// becomes 7.
				if(this.touchScroll_ > 0){
					dragSpeed_ = (int)(dragPos - (this.touchScroll_ / 100f) * dragPos);
				}else if(this.touchScroll_ < min){
					dragSpeed_ = (int)(dragPos + (this.touchScroll_ - min) / 100f * dragPos);
				}else{
					dragSpeed_ = dragPos;
				}
				
				this.touchScroll_ += dragSpeed_;
				
				break;
			}
		}
		
		/// <summary>
		/// Maps the pointer's distance from the padded bar top onto the scroll range. A 200-pixel
		/// area with 10 hidden lines of 40 puts a pointer 50 pixels down at -100.
		/// </summary>
		private void DragScrollBar(TouchEvent e){
			int dispNum;

			if(this.orientation_ == OrientationId.Vertical){
				dispNum = YNum_ - dispYNum_;
				int width = main.AppData.ClampMax(GetAreaHeight(), listAreaHeightMax_);
				this.touchScroll_ = (int)((-e.y + touchRectBar_.y) / (float)width * (lineHeight_ * dispNum));

			}else{
				dispNum = XNum_ - dispXNum_;
				int width = main.AppData.ClampMax(GetAreaWidth(), listAreaWidthMax_);
				this.touchScroll_ = (int)((-e.x + touchRectBar_.x) / (float)width * (lineHeight_ * dispNum));
			}

			// Clamps to [-lineHeight_*dispNum, 0], so the bar never overshoots the way a list drag
			// can.
			if(touchScroll_ > 0){
				this.touchScroll_ = 0;
			}else if(touchScroll_ < -lineHeight_ * dispNum){
				this.touchScroll_ = -lineHeight_ * dispNum;
			}
		}

		private void OnTouchClick(TouchEvent e){
			if(touchCameraPoint_.Size() == 0){
			}
		}
	
		/// <summary>
		/// A lost touch during PUSH is treated as the start of a drag, dropping any selection.
		/// During DRAG it releases into the snap.
		/// </summary>
		private void OnTouchLost(TouchEvent e){
			switch(state_.Get()){
			case STATE.PUSH:	
				this.selectedId_ = -1;
				if(this.orientation_ == OrientationId.Horizontal){
					this.oldPos_ = e.x;
				}else{
					this.oldPos_ = e.y;
				}
				state_.Set(STATE.DRAG);																	break;
			
			case STATE.DRAG:	state_.Set(STATE.AUTO_SCROLL);											break;
			}
		}

		private void OnTouchUp(TouchEvent e){
			switch(state_.Get()){
			case STATE.DRAG_BAR:	state_.Set(STATE.AUTO_SCROLL);											break;

			// A release without dragging hit-tests every cell, shifting each cell's rectangle by
			// the scroll. Ids run row-major when vertical and column-major when horizontal, and
			// ids at or beyond allNum_ are ignored.
			case STATE.PUSH:
				if(this.touchRect_ != null){
					int touchWidth = touchRect_.width / dispXNum_;
					int touchHeight = touchRect_.height / dispYNum_;
					for(int x=0; x<XNum_; x++){
						for(int y=0; y<YNum_; y++){
							int hitX = touchRect_.x + touchWidth * x;
							int hitY = touchRect_.y + touchHeight * y;
							if(this.orientation_ == OrientationId.Vertical){
								hitY += touchScroll_;
							}else{
								hitX += this.touchScroll_;
							}
							
							if(MyMath.IsHit (
								hitX, hitY, touchWidth, touchHeight,
								e.x, e.y, 0, 0
							)){
								int id;
								if(this.orientation_ == OrientationId.Vertical){
									id = x + y * XNum_;
								}else{
									id = x * YNum_ + y;
								}

								if(id < allNum_){
									selectedId_ = id;

									// Selection returns the list to STAY, and only a hit on a
									// valid cell does so.
									this.state_.Set(STATE.STAY);
								}
							}
						}
					}
				}																							break;
			
			case STATE.DRAG:	state_.Set(STATE.AUTO_SCROLL);												break;
			}
		}
		
		public void AddTouch(Graphics g){
			// Visibility is cleared on every call and only DrawTouch sets it again, so the effect
			// shows only when the selected cell is currently registered.
			effectSelect_.isVisible = false;

			if(state_.Get() == STATE.DRAG || state_.Get() == STATE.DRAG_BAR){
				// While dragging, the whole game screen is covered in two halves offset by the
				// graphics origin, so events keep arriving wherever the finger moves.
				GameView.AddTouch(g, Key.STATE.KEYCLICK, 0, -g.GetOriginY(), view_.GetGameWidth(), view_.GetGameHeight() / 2, 65566); 
				GameView.AddTouch(g, Key.STATE.KEYCLICK, 0, view_.GetGameHeight() / 2 - g.GetOriginY(), view_.GetGameWidth(), view_.GetGameHeight() / 2, 65566); 
				
			}else{
				if(touchRect_ != null){
					int w = touchRect_.width;
					int h = touchRect_.height;
					
					GameView.AddTouch(g, Key.STATE.KEYCLICK, touchRect_.x - g.GetOriginX(), touchRect_.y - g.GetOriginY(), w, h, 65566, TouchOption.Drag(1, 1));
				}
				
				if(this.drawsScrollBar_){
					GameView.AddTouch(g, Key.STATE.KEYCLICK, touchRectBar_.x - g.GetOriginX(), touchRectBar_.y - g.GetOriginY(), touchRectBar_.width, touchRectBar_.height, 65566); 
				}
			}

			if(this.isShowSelectEffect){
				if(isOneTouchSelect){
					for(int x=0; x<XNum_; x++){
						for(int y=0; y<YNum_; y++){
							this.DrawTouch(g, x + y * XNum_, false);
						}
					}
				}else{
					if(selectedId_ != -1){

						// The counter cycles through 60 frames, and Sin(PI/30*counter) completes
						// one period per cycle, so alpha pulses between 96 and 160.
						if((++selectEffectCounter_) >= 60){
							selectEffectCounter_ = 0;
						}
						g.SetColor(0, 255, 0, 128 + (int)(System.Math.Sin((double)System.Math.PI / 30.0 * selectEffectCounter_) * 32));

						this.DrawTouch(g, selectedId_, isShowSelectEffect);
					}
				}
			}
		}
		
		/// <summary>
		/// Converts the cell to graphics-local coordinates. The id is split by XNum_ when vertical
		/// and by YNum_ when horizontal, matching the ordering in OnTouchUp.
		/// </summary>
		private void DrawTouch(Graphics g, int selectId, bool isShowSelectEffect){
			if(touchRect_ == null){
				return;
			}
			int touchWidth = touchRect_.width / dispXNum_;
			int touchHeight = touchRect_.height / dispYNum_;

			int touchX = touchRect_.x - g.GetOriginX();
			int touchY = touchRect_.y - g.GetOriginY();
			
			if(this.orientation_ == OrientationId.Vertical){
				touchX += touchWidth * (selectId % XNum_);
				touchY += touchHeight * (selectId / XNum_);
				touchY += this.touchScroll_;
				
			}else{
				touchX += touchWidth * (selectId / YNum_);
				touchY += touchHeight * (selectId % YNum_);
				touchX += this.touchScroll_;
			}

			
			// Only cells overlapping touchRect_ are registered, and only then is the effect moved.
			// Cells scrolled out of view therefore get no touch region.
			if(MyMath.IsHit(touchRect_, touchX + g.GetOriginX(), touchY + g.GetOriginY(), touchWidth, touchHeight)){
				// The cell id plus startTouchId_ is ORed below the 0x20000 bit, and OnTouchList
				// reads it back from the low 16 bits.
				GameView.AddTouch(g, Key.STATE.KEYCLICK, touchX, touchY, touchWidth, touchHeight, DEFAULT_VALUE_TYPE | (selectId + startTouchId_));
				
				if(isShowSelectEffect){
					effectSelect_.isVisible = true;
					effectSelect_.x = touchX;
					effectSelect_.y = touchY;
				}
			}
		}
		
		public void Draw(Graphics g){
			effectSelect_.Draw(g);
		}
		
		public int GetSelectId(){
			return this.selectedId_;
		}

		public void OnTouchList(int type, int v, bririlin.unity.surface.TouchEvent e){
			switch(type){
			// Keeps only the low 16 bits of the value, which holds the id added by DrawTouch.
			case 2:	this.touchingElementIndex_ = e.component.value & 0xffff;	break;
			case 0:	this.touchingElementIndex_ = e.component.value & 0xffff;	break;
			}
		}
		
		public void DrawScrollBar(Graphics g, int x, int y){
			if(!this.drawsScrollBar_){
				return;
			}
			
			int width;
			int height;

			if(this.orientation_ == OrientationId.Vertical){
				width = ScrollBarSize;
				height = main.AppData.ClampMax(GetAreaHeight(), listAreaHeightMax_);
				
				// The knob position is the first visible line, obtained from the scroll offset.
				DrawScrollBar(g, x, y, width, height, YNum_, dispYNum_, -touchScroll_ / lineHeight_, scrollBarAlpha_);
				
			}else{
				width = main.AppData.ClampMax(GetAreaWidth(), listAreaWidthMax_);
				height = ScrollBarSize;

				DrawHorizontalScrollBar(g, x, y, width, height, XNum_, dispXNum_, -touchScroll_ / lineHeight_, scrollBarAlpha_);
			}
			
			// The stored hit area is converted to absolute coordinates by adding the graphics
			// origin and enlarged by 4 pixels per side, so the thin bar is easier to grab.
			this.touchRectBar_.x		= x - 4 + g.GetOriginX();
			this.touchRectBar_.y		= y - 4 + g.GetOriginY();
			this.touchRectBar_.width	= width + 8;
			this.touchRectBar_.height	= height + 8;
		}
		
		public int GetScrollBarAlpha(){
			return scrollBarAlpha_;
		}

		private int GetColumnsNum(){
			// Divides by YNum_, which must be nonzero.
			return dispYNum_ / YNum_;
		}
		
		private int GetLinesNum(){
			if(XNum_ == 0){
				return 0;
			}
			
			// Ceiling division of dispYNum_ by XNum_: 7 with XNum_ 3 gives 3.
			int num = dispYNum_ / XNum_;
			
			if(dispYNum_ % XNum_ > 0){
				num++;
			}
			
			return num;
		}
		
		private int GetCurrentColumnElementsNum(){
			// If the cursor column exists in the last, possibly shorter line, it contains that
			// line too. Otherwise it has one fewer element.
			if(cursorX_ < GetLineElementsNum(GetLinesNum() - 1)){
				return GetLinesNum();
			}else{
				return GetLinesNum() - 1;
			}
		}
		
		private int GetLineElementsNum(int lineNo){
			int num = 0;
			if(lineNo < GetLinesNum() - 1){
				num = XNum_;
			}else{
				// The last line holds the remainder (7 % 3 = 1), or a full XNum_ when the division
				// is exact.
				num = dispYNum_ % XNum_;
				if(num == 0){
					num = XNum_;
				}
			}
			return num;
		}
		
		private int GetCurrentLineElementsNum(){
			return GetLineElementsNum(cursorY_);
		}
		
		public void SetElementsNum(int num){
			dispXNum_ = num;
		}
		
		public void SetElementsMaxNum(int num){
			dispYNum_ = num;
		}
		
		public int GetWidth(){
			return XNum_;
		}
		
		public int GetHeight(){
			return YNum_;
		}
		
		public void SetXNum(int xNum){
			XNum_ = xNum;
		}
		
		public void SetYNum(int yNum){
			YNum_ = yNum;
		}
		
		public int GetCursorIndex(){
			return cursorX_ + cursorY_ * XNum_;
		}
		
		public void SetCursorIndex(int index){
			// XNum_ must be nonzero, otherwise both divisions throw.
			cursorX_ = index % XNum_;
			cursorY_ = index / XNum_;
		}
		
		public int GetMaxNum(){
			return XNum_ * YNum_;
		}

		public int GetTouchingElementIndex(){
			return touchingElementIndex_;
		}

		public int GetColumnSpace(){
			return this.columnSpace_;
		}

		/// <summary>
		/// Values are stored as left, right, top, bottom in indices 0 to 3. GetMargin returns this
		/// same array, so edits to it change the list.
		/// </summary>
		public ScrollList Margin(int left, int right, int top, int bottom){
			margin_[0] = left;
			margin_[1] = right;
			margin_[2] = top;
			margin_[3] = bottom;
			
			return this;
		}
		
		public int[] GetMargin(){
			return margin_;
		}

		public ScrollList SetElementSize(int width, int height){
			elementWidth_ = width;
			elementHeight_ = height;
			
			return this;
		}
		
		public int elementWidth{
			get{
				return elementWidth_;
			}
		}
		
		public int elementHeight{
			get{
				return elementHeight_;
			}
		}
		
		public int elementsNum{
			get{
				return dispXNum_;
			}
		}
		
		public int scrollBarOffset{
			get{
				return scrollBarOffset_;
			}
		}

		public ScrollList SetScrollBarOffset(int offset){
			scrollBarOffset_ = offset;
			return this;
		}

		public ScrollList SetOrientation(OrientationId orientation){
			this.orientation_ = orientation;
			
			return this;
		}
				
		public OrientationId Orientation{
			get{
				return orientation_;
			}
		}
		
		public ScrollList SetListAreaWidthMax(int max){
			listAreaWidthMax_ = max;
			
			return this;
		}

		public ScrollList SetListAreaHeightMax(int max){
			listAreaHeightMax_ = max;
			
			return this;
		}
		
		public ScrollList SetDrawsScrollBar(bool draws){
			drawsScrollBar_ = draws;
			
			return this;
		}

		public ScrollList SetListAreaOffsetX(int x){
			listAreaOffsetX_ = x;
			
			return this;
		}
		
		public ScrollList SetListAreaOffsetY(int y){
			listAreaOffsetY_ = y;
			
			return this;
		}
		
		public ScrollList SetTouchOptionFlag(int flag){
			touchOptionFlag_ = flag;
			
			return this;
		}
		
		public ScrollList AddTouchOptionFlag(int flag){
			touchOptionFlag_ |= flag;
			
			return this;
		}
		
		public int GetTouchOptionFlag(){
			return touchOptionFlag_;
		}

		public static int DEF_SCROLL_BAR_BORDER_COLOR = Graphics.GetColorOfRGB(227, 227, 227);
		public static int DEF_SCROLL_BAR_BG_COLOR = Graphics.GetColorOfRGB(201, 182, 146);
		public static int DEF_SCROLL_BAR_COLOR = Graphics.GetColorOfRGB(235, 122, 0);

		public static int DEF_SCROLL_BAR_KNOB_BORDER_COLOR = Graphics.GetColorOfRGB(0, 159, 33);
		public static int DEF_SCROLL_BAR_KNOB_BG_COLOR = Graphics.GetColorOfRGB(0, 235, 48);
		
		/// <summary>
		/// Draws nothing at zero alpha. Below 255 it switches to multiply mode and restores the
		/// default mode at the end.
		/// </summary>
		public void DrawScrollBar(Graphics g, int x, int y, int width, int height, int max, int numView, int pos, int alpha){
			if(alpha <= 0){
				return;
			}
			
			if(alpha < 255){
				g.SetRenderMode(Graphics.AlphaMode.MULTIPLY, alpha, 255 - alpha);
			}
	
			g.SetColor(DEF_SCROLL_BAR_BG_COLOR);
			g.FillRect(x + 1, y + 1, width - 2, height - 2);

			// The knob is only drawn when there are more lines than fit, so a list that fits shows
			// just the background and border.
			if (max > 0 && numView > 0 && max > numView) {
				if (numView == max) {
					g.SetColor(DEF_SCROLL_BAR_COLOR);
					g.FillRect(x + 1, y + 1, width - 2, height - 2);
					
				} else {
					// r is the length of one line in hundredths of a pixel. With height 202, max
					// 20 and numView 5, r is 1000, the knob is 52 tall, and pos 3 starts it 30
					// down.
					int r = (height - 2) * 100 / max;
					int w = r * numView / 100 + 2;
					int s = pos * r / 100;
					// Clamping keeps the knob inside the track's 1-pixel border.
					if (s < 0) {
						s = 0;
					} else if (s > height - w - 1) {
						s = height - w - 1;
					}
					w = main.AppData.ClampMin(w, 1);
					g.SetColor(DEF_SCROLL_BAR_COLOR);
					g.FillRect(x + 1, y + 1 + s, width - 2, w);
				}
			}
	
			g.SetColor(DEF_SCROLL_BAR_BORDER_COLOR);
			g.DrawRect(x, y, width - 1, height - 1);
			
			if(alpha < 255){
				g.SetRenderMode();
			}
		}
		
		public void DrawHorizontalScrollBar(Graphics g, int x, int y, int width, int height, int max, int numView, int pos, int alpha){
			if(alpha <= 0){
				return;
			}
			
			if(alpha < 255){
				g.SetRenderMode(Graphics.AlphaMode.MULTIPLY, alpha, 255 - alpha);
			}
	
			g.SetColor(DEF_SCROLL_BAR_BG_COLOR);
			g.FillRect(x + 1, y + 1, width - 2, height - 2);

			if (max > 0 && numView > 0 && max > numView) {
				if (numView != max) {
					
					// Same proportion as the vertical bar, but along the width, and the knob is
					// filled twice to give it a one-pixel inner border.
					int r = (width - 2) * 100 / max;
					int knobWidth = r * numView / 100 + 2;
					int knobX = pos * r / 100;
					if (knobX < 0) {
						knobX = 0;
					} else if (knobX > width - knobWidth - 1) {
						knobX = width - knobWidth - 1;
					}
					
					g.SetColor(DEF_SCROLL_BAR_KNOB_BORDER_COLOR);
					g.FillRect(x + 1 + knobX, y + 1, knobWidth, height - 2);
					g.SetColor(DEF_SCROLL_BAR_KNOB_BG_COLOR);
					g.FillRect(x + 2 + knobX, y + 2, knobWidth - 2, height - 4);
				}
			}
	
			g.SetColor(DEF_SCROLL_BAR_BORDER_COLOR);
			g.DrawRect2(x, y, width, height);
			
			if(alpha < 255){
				g.SetRenderMode();
			}
		}

	}
}
