/*
 * Handles scroll dragging on a list, a point selector that writes two offsets into human_, the
 * building of the categorized build list, and the drawing of list rows, panels and the main menu.
 * OnTouchEvent sends CAMERA-component touches to OnTouchCamera: type 0 starts a drag, type 8 moves
 * touchScroll_ and records recent deltas, and type 1 turns those deltas into touchScrollSpeed_.
 * OnTouchCamera clamps the scroll against geometry fields (listBoxHeight_, numMaxViewH_, space_,
 * numElements_) that InitBuild sets, so InitBuild must run before dragging. DrawMainMenu lays
 * entries out in a three-column grid and registers a touch area for each unlocked entry.
 */
namespace form {
	using System;
	using java.lang;
	using java.util;
	using bririlin.unity.graph;
	using bririlin.unity.m3d4.util3d;
	using bririlin.unity.surface;
	using bririlin.unity.ui;
	using bririlin.unity.util;
	using main;
	using data;
	using Debug = UnityEngine.Debug;
	using Screen = UnityEngine.Screen;
	using Resources = UnityEngine.Resources;
	public partial class SubForm : MyFormBase {
		// 一覧のドラッグ(CAMERA のタッチ)は OnTouchCamera が受ける
		public override bool OnTouchEvent(TouchEvent e) {
			// CAMERA touches are consumed here and return false, so the base handler never sees
			// them.
			if (e.component.id == (int)MyFormEditor.Key.STATE.CAMERA) {
				OnTouchCamera(e.type, e.component.value, e);
				return false;
			}
			return base.OnTouchEvent(e);
		}

		/// <summary>
		/// Drag state lives in fields shared across calls: touchDragCamera_ marks an active drag,
		/// touchScroll_ is the offset (always zero or negative), and touchCameraPoint_ holds up to
		/// five recent deltas, newest first.
		/// </summary>
		new public void OnTouchCamera(int type, int v, TouchEvent e) {
			TouchComponent component = e.component;
			int[] array = null;
			float dx = e.dx;
			float dy = e.dy;
			// dragY_ is cleared on every event, whatever its type.
			dragY_ = 0f;
			switch ( type ) {
				case 0:
				{
					touchCameraPoint_.RemoveAllElements();
					// An auto slide already running keeps its speed when a new touch starts;
					// otherwise the list stops.
					if ( false == autoSliding_ )
					{
						touchScrollSpeed_ = 0f;
					}
					touchDragCamera_ = true;
					listTouchComponentEnable_ = true;
					isSliding_ = false;
					break;
				}
				case 8:
				{
					if ( touchDragCamera_ )
					{
						// A positive listBoxHeight_ makes the list scroll vertically by lines;
						// otherwise a positive listBoxWidth_ makes it scroll horizontally by
						// elements.
						if ( listBoxHeight_ > 0 )
						{
							touchScroll_ += (int)dy;
							// num is the visible height and num2 the full content height, both
							// counting gaps only between boxes. With InitBuild's 66 and 4, three
							// visible lines and ten total lines: num = 198+8 = 206, num2 = 660+36
							// = 696, so touchScroll_ is clamped to -490..0.
							int num = listBoxHeight_ * numMaxViewH_ + ( space_ * ( numMaxViewH_ - 1 ) );
							int num2 = listBoxHeight_ * GetLinesNum() + ( space_ * ( GetLinesNum() - 1 ) );
							int minus_V = num2 - num;
							// When everything fits, the range collapses to 0 and the list cannot
							// move.
							if ( GetLinesNum() < numMaxViewH_ )
							{
								minus_V = 0;
							}
							touchScroll_ = AppData.Clamp( touchScroll_, - minus_V, 0 );
							touchDragDistance_ += dy;
						}
						else if ( listBoxWidth_ > 0 )
						{
							touchScroll_ += (int)dx;
							int num = listBoxWidth_ * numMaxViewW_ + ( space_ * ( numMaxViewW_ - 1 ) );
							int num2 = listBoxWidth_ * numElements_ + ( space_ * ( numElements_ - 1 ) );
							int minus_V = num2 - num;
							if ( numElements_ < numMaxViewW_ )
							{
								minus_V = 0;
							}
							touchScroll_ = AppData.Clamp( touchScroll_, - minus_V, 0 );
							touchDragDistance_ += dx;
						}
						// After more than 3 px of drag in either direction, list items stop taking
						// taps until the next type 0. The distance is reset only on type 1.
						if ( JMath.Abs( touchDragDistance_ ) > 3f )
						{
							listTouchComponentEnable_ = false;
						}
					}
					array = null;
					// Below five entries a new pair is inserted. At five, the oldest array is
					// taken from the end, overwritten and reinserted at the front, so the history
					// never grows and nothing new is allocated.
					if ( touchCameraPoint_.Size() < 5 )
					{
						array = new int[] { (int)dx, (int)dy };
					}
					else
					{
						array = (int[])touchCameraPoint_.LastElement();
						array[0] = (int)dx;
						array[1] = (int)dy;
						touchCameraPoint_.RemoveElementAt( touchCameraPoint_.Size() - 1 );
					}
					touchCameraPoint_.InsertElementAt( array, 0 );
					break;
				}
				case 1:
					{
						// A release with no recorded move leaves the speed as it was.
						if ( touchCameraPoint_.Size() > 0 )
						{
							if ( touchDragCamera_ )
							{
								// Index 0 is the most recent move delta, so the speed is the
								// release delta minus it. For example, a release dy of 12 after a
								// recorded dy of 9 gives a speed of 3.
								int[] array2 = (int[])touchCameraPoint_.FirstElement();
								if ( listBoxHeight_ > 0 )
								{
									touchScrollSpeed_ = (int)dy - array2[1];
								}
								else if ( listBoxWidth_ > 0 )
								{
									touchScrollSpeed_ = (int)dx - array2[0];
								}
								else
								{
									touchScrollSpeed_ = (int)dx - array2[0];
								}
								// A nonzero slideDirection_ starts an auto slide, which the next
								// type 0 checks so the speed survives.
								if ( slideDirection_ != 0 )
								{
									isSliding_ = true;
									autoSliding_ = true;
								}
								touchScrollDecimal_ = 0f;
							}
						}
						touchDragDistance_ = 0f;
						touchDragCamera_ = false;
						lastTouchTime_ = -1L;
						break;
					}
			}
		}
		
		/// <summary>
		/// Treats list1_ as {x, y, w, h} and converts the touch into an offset from the centre of
		/// that rectangle. Touch y is shifted by VIEW_Y first.
		/// </summary>
		new public virtual void OnTouchCamera2(int type, int v, TouchEvent e) {
			TouchComponent component = e.component;
			int[] array = null;
			int num = e.x;
			int num2 = e.y - VIEW_Y;
			float dx = e.dx;
			float dy = e.dy;
			int num3 = num - list1_[0] - list1_[2] / 2;
			int num4 = num2 - list1_[1] - list1_[3] / 2;
			// Touches more than 20 px outside the rectangle change nothing.
			if ( num < list1_[0] - 20 || num > ( list1_[0] + list1_[2] ) + 20 || num2 < list1_[1] - 20 || num2 > ( list1_[1] + list1_[3] ) + 20 )
			{
			}
			else
			{
				// Integer division truncates toward zero, then the result is clamped. An offset of
				// 37 becomes 35 and then 25; an offset of -13 becomes -10.
				num3 = AppData.Clamp( num3 / 5 * 5, - 25, 25 );
				num4 = AppData.Clamp( num4 / 5 * 5, - 25, 25 );
				switch ( type ) {
					case 0:
					{
						touchCameraPoint_.RemoveAllElements();
						// A new touch also clears the recent-delta history and touchCameraSpeed_.
						touchCameraSpeed_.Set( 0f, 0f, 0f );
						// Offsets whose absolute values match (the centre and both diagonals)
						// leave seikakuX_/seikakuY_ as they were, but select2_ is still recomputed
						// from human_.
						if ( (int)System.Math.Abs( num3 ) != (int)System.Math.Abs( num4 ) )
						{
							human_.seikakuX_ = num3;
							human_.seikakuY_ = num4;
						}
						select2_ = human_.GetTsuyoiSeikakuIndex();
						break;
					}
					case 8:
						{
							// While two or more fingers are down, move events are ignored.
							if ( UnityEngine.Input.touchCount >= 2 )
							{
								return;
							}
							if ( (int)System.Math.Abs( num3 ) != (int)System.Math.Abs( num4 ) )
							{
								human_.seikakuX_ = num3;
								human_.seikakuY_ = num4;
							}
							select2_ = human_.GetTsuyoiSeikakuIndex();
							break;
						}
				}
			}
		}
		
		/// <summary>
		/// Delays frame by span for each index step and floors the result at 0. With frame 10 and
		/// span 3, index 2 gives 4 and index 4 gives 0.
		/// </summary>
		public int GetAnimationFrame(int frame, int span, int index) {
			int num = frame - span * index;
			if ( num < 0 )
			{
				num = 0;
			}
			return num;
		}
		
		public int GetFrame() {
			return frame_;
		}
		
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		
		private int[] DrawListRow(Graphics g, int x, int y, int w, int h) {
			// FillRect2 draws the framed box and returns the rectangle used for the inner fill,
			// which is inset 1 px from the left and is 3 px narrower and 2 px shorter.
			int[] array = AppData.FillRect2( g, x, y, w, h, Graphics.GetColorOfRGB( 198, 115, 6 ), Graphics.GetColorOfRGB( 130, 86, 43 ) );
			g.SetColor( 198, 115, 6 );
			g.FillRect( array[0] + 1, ( array[1] + array[3] ) - 2, 1, 1 );
			g.SetColor( 241, 203, 136 );
			g.FillRect( array[0] + 1, array[1], array[2] - 3, array[3] - 2 );
			return array;
		}
		
		/// <summary>
		/// Same row as above. The extra flag only swaps the fill colour to a lighter one, since the
		/// later SetColor overrides the earlier one.
		/// </summary>
		private int[] DrawListRow(Graphics g, int x, int y, int w, int h, bool enable) {
			int[] array = AppData.FillRect2( g, x, y, w, h, Graphics.GetColorOfRGB( 198, 115, 6 ), Graphics.GetColorOfRGB( 130, 86, 43 ) );
			g.SetColor( 198, 115, 6 );
			g.FillRect( array[0] + 1, ( array[1] + array[3] ) - 2, 1, 1 );
			g.SetColor( 241, 203, 136 );
			if ( enable )
			{
				g.SetColor( 255, 255, 162 );
			}
			g.FillRect( array[0] + 1, array[1], array[2] - 3, array[3] - 2 );
			return array;
		}
		
		private int[] DrawListTitleBar(Graphics g, int x, int y, int w, int h) {
			return AppData.FillRect3( g, x, y, w, h, Graphics.GetColorOfRGB( 198, 115, 6 ), Graphics.GetColorOfRGB( 130, 86, 43 ), Graphics.GetColorOfRGB( 251, 218, 180 ) );
		}
		
		/// <summary>
		/// Draws the green framed box, then light lines along its inner bottom and right edges,
		/// then a dark one-pixel shadow just outside the right and bottom.
		/// </summary>
		private int[] DrawMenuBox(Graphics g, int x, int y, int w, int h) {
			int[] array = AppData.FillRect3( g, x, y, w, h, Graphics.GetColorOfRGB( 40, 131, 1 ), Graphics.GetColorOfRGB( 236, 246, 232 ), Graphics.GetColorOfRGB( 189, 246, 164 ) );
			g.SetColor( 113, 198, 76 );
			g.FillRect( array[0] + 1, ( array[1] + array[3] ) - 2, array[2] - 2, 1 );
			g.FillRect( ( array[0] + array[2] ) - 2, array[1] + 1, 1, array[3] - 2 );
			g.SetColor( 32, 78, 12 );
			g.FillRect( array[0] + array[2], array[1] + 1, 1, array[3] );
			g.FillRect( array[0] + 1, array[1] + array[3], array[2], 1 );
			return array;
		}
		
		/// <summary>
		/// Draws sprite frame 'frame' from seb[99] and returns a fixed 192×71 rectangle at (x, y),
		/// whatever the sprite's size.
		/// </summary>
		private int[] DrawMenuBox(Graphics g, int x, int y, int frame) {
			apdat_.resInterface_.seb[99].DrawFrame( g, x, y, apdat_.resInterface_.img, frame, -1 );
			int num = 192;
			int num2 = 71;
			int[] array = new int[] { x, y, 192, 71 };
			return array;
		}
		
		private int[] DrawChipModelPanel(Graphics g, int x, int y, int w, int h, ChipModel model, int frame, bool info) {
			// Forwards to the full version with build off, enable on and select off.
			return DrawChipModelPanel( g, x, y, w, h, model.id_, frame, false, true, false, info );
		}
		
		/// <summary>
		/// The background depends on the flags: build uses DrawBuildBack (half-drawn when
		/// disabled), info uses a framed box with a gradient inset 3 px, and otherwise a plain
		/// gradation. A modelId of -1 draws only the background; a frame of -1 uses the model's own
		/// frame_.
		/// </summary>
		private int[] DrawChipModelPanel(Graphics g, int x, int y, int w, int h, int modelId, int frame = -1, bool build = false, bool enable = true, bool select = false, bool info = false) {
			int[] array;
			if ( build )
			{
				if ( false == enable )
				{
					g.SetRenderMode( 0, 128, 127 );
				}
				array = apdat_.DrawBuildBack( g, x, y, w, h, select, true );
				if ( false == enable )
				{
					g.SetRenderMode( 0, 255, 0 );
				}
			}
			else if ( info )
			{
				array = AppData.FillRect3( g, x, y, w, h, Graphics.GetColorOfRGB( 131, 89, 62 ), Graphics.GetColorOfRGB( 255, 199, 125 ), Graphics.GetColorOfRGB( 255, 199, 125 ) );
				AppData.DrawGradation( g, array[0] + 3, array[1] + 3, array[2] - 6, array[3] - 6, Graphics.GetColorOfRGB( 255, 241, 196 ), Graphics.GetColorOfRGB( 239, 255, 148 ) );
			}
			else
			{
				array = apdat_.DrawBuildBackGradation2( g, x, y, w, h );
			}
			if ( - 1 == modelId )
			{
				return array;
			}
			ChipModel chipModel = apdat_.chipModels_[modelId];
			if ( -1 == frame )
			{
				frame = chipModel.frame_;
			}
			int num = 24;
			int num2 = 24;
			int num3 = 100;
			// Build panels shrink models wider than one cell to 50%.
			if ( build && ( chipModel.GetWidthNum() > 1 ) )
			{
				num3 = 50;
			}
			// Centres the model's total width in the panel, then adds (widthNum-1) cells, so the
			// anchor sits at the rightmost cell. With w=100, widthNum 2 and build on: the cell is
			// 12 and the width 24, giving x + 38 + 12 = x+50.
			int num4 = x + ( ( w - ( chipModel.GetWidthNum() * ( num * num3 / 100 ) ) ) / 2 ) + ( ( chipModel.GetWidthNum() - 1 ) * ( num * num3 / 100 ) );
			// Puts the model's bottom 3 px above the panel bottom, at its scaled 24-px height.
			int num5 = y + h - num2 * num3 / 100 - 3;
			// Clips to the background's inner area, inset 3 px on each side. The PopClip below
			// must pair with it.
			g.ClipRect( array[0] + 3, array[1] + 3, array[2] - 6, array[3] - 6, true );
			if ( build && ( false == enable ) )
			{
				g.SetRenderMode( 0, 128, 127 );
			}
			apdat_.DrawChipModel( g, chipModel, num4, num5, frame, num3, false );
			if ( build && ( false == enable ) )
			{
				g.SetRenderMode( 0, 255, 0 );
			}
			g.PopClip();
			return array;
		}
		
		public void ResetScrollList() {
		}
		
		public void InitBuild() {
			Vector vector;
			// array gathers candidate indices for each of the three categories; array2 receives
			// them in their final display order.
			Vector[] array = new Vector[] { new Vector(), new Vector(), new Vector() };
			Vector[] array2 = new Vector[] { new Vector(), new Vector(), new Vector() };
			for ( int i = 0; i < array.Length; i++ ) {
				array[i] = new Vector();
				array2[i] = new Vector();
			}
			// Called before any new_ flag is read below.
			apdat_.UpdateChipModelNew();
			for ( int i = 0; i < apdat_.chipModels_.Length; i++ ) {
				if ( apdat_.chipModels_[i] != null ) {
					// A model is kept only if it is non-null, has state_ 1, passes Check(131072),
					// has an id_ other than 2 and a positive haveChipModels_ count. Categories
					// below 0 count as 0, and those of 3 or more are dropped.
					if ( apdat_.chipModels_[i].state_ == 1 ) {
						if ( apdat_.chipModels_[i].Check( 131072 ) ) {
							ChipModel chipModel = apdat_.chipModels_[i];
							if ( chipModel.id_ != 2 ) {
								if ( apdat_.haveChipModels_[chipModel.id_] > 0 ) {
									int num = AppData.ClampMin( chipModel.category_, 0 );
									if ( num < array.Length ) {
										array[num].AddElement( new JInteger( i ) );
									}
								}
							}
						}
					}
				}
			}
			// Bubble sort by ascending sort_. Swaps happen only on strictly greater values, so
			// equal sort_ keep index order.
			for ( int i = 0; i < array.Length; i++ ) {
				Vector vector2 = array[i];
				for ( int j = 0; j < vector2.Size() - 1; j++ ) {
					for ( int m = vector2.Size() - 1; m > j; m--  ) {
						if ( apdat_.chipModels_[((JInteger)vector2.ElementAt( m - 1 )).IntValue()].sort_ > apdat_.chipModels_[((JInteger)vector2.ElementAt( m )).IntValue()].sort_ ) {
							object obj = vector2.ElementAt( m );
							vector2.SetElementAt( vector2.ElementAt( m - 1 ), m );
							vector2.SetElementAt( obj, m - 1 );
						}
					}
				}
			}
			// First pass: new_ models go to the front of each category.
			for ( int i = 0; i < array.Length; i++ ) {
				vector = array[i];
				for ( int j = 0; j < vector.Size(); j++ ) {
					if ( apdat_.chipModels_[((JInteger)vector.ElementAt( j )).IntValue()].new_ ) {
						array2[i].AddElement( vector.ElementAt( j ) );
					}
				}
			}
			// Second pass: non-new models that pass Check(524288) and have a positive
			// haveChipModels_ entry, indexed here by model index.
			for ( int i = 0; i < array.Length; i++ ) {
				vector = array[i];
				for ( int j = 0; j < vector.Size(); j++ ) {
					if ( apdat_.chipModels_[((JInteger)vector.ElementAt( j )).IntValue()].new_ ) {
						continue;
					} else {
						if ( apdat_.chipModels_[((JInteger)vector.ElementAt( j )).IntValue()].Check( 524288 ) ) {
							if ( apdat_.haveChipModels_[( (JInteger)vector.ElementAt( j ) ).IntValue()] > 0 ) {
								array2[i].AddElement( vector.ElementAt( j ) );
							}
						}
					}
				}
			}
			// Third pass: the remaining models. Category 0's first sorted element is inserted at
			// the very front instead of appended.
			for ( int i = 0; i < array.Length; i++ ) {
				vector = array[i];
				for ( int j = 0; j < vector.Size(); j++ ) {
					if ( apdat_.chipModels_[((JInteger)vector.ElementAt( j )).IntValue()].new_ ) {
						continue;
					} else {
						if ( apdat_.chipModels_[((JInteger)vector.ElementAt( j )).IntValue()].Check( 524288 ) ) {
							if ( apdat_.haveChipModels_[((JInteger)vector.ElementAt( j )).IntValue()] > 0 ) {
								continue;
							}
						}
					}
					if ( i == 0 && j == 0  ) {
						array2[i].InsertElementAt( vector.ElementAt( j ), 0 );
					} else {
						if ( false == apdat_.chipModels_[((JInteger)vector.ElementAt( j )).IntValue()].new_ ) {
							array2[i].AddElement( vector.ElementAt( j ) );
						}
					}
				}
			}
			array = array2;
			// Each entry is {count, model index}. Category 0 reserves three leading slots, filled
			// after the loop.
			buildList_ = new int[3][][];
			for ( int i = 0; i < array.Length; i++ ) {
				int num = 0;
				if ( i == 0 ) {
					num = 3;
				}
				buildList_[i] = new int[array[i].Size() + num][];
				for ( int j = 0; j < array[i].Size(); j++ ) {
					int num2 = ((JInteger)array[i].ElementAt( j )).IntValue();
					buildList_[i][j + num] = new int[] { apdat_.haveChipModels_[num2], num2 };//最初の添え字は個数。２番目の添え字は番号。
				}
			}
			// Fixed slots: model 2 (excluded by the filter above) with count 0, followed by the
			// single-element markers -1 and -2.
			buildList_[0][0] = new int[] { 0, 2 };
			buildList_[0][1] = new int[] { - 1 };
			buildList_[0][2] = new int[] { - 2 };
			buildCategory_ = 0;
			touchScroll_ = 0;
			// Sets up the geometry that OnTouchCamera clamps against. Since listBoxHeight_ is 66,
			// the vertical branch is used. Columns are (VIEW_W-11)/103, so 480 gives 4; lines are
			// listViewH_/70, a 66-px box plus a 4-px gap.
			listViewH_ = ( VIEW_H - 35 ) - 46;
			numElements_ = buildList_[buildCategory_].Length;
			numMaxElements_ = numElements_;
			numMaxViewW_ = ( ( ( ( VIEW_W - 4 ) - 4 ) - 9 ) - 2 + 8 ) / 103;
			numMaxViewH_ = listViewH_ / 70;
			listBoxHeight_ = 66;
			space_ = 4;
			select_ = -1;
			select2_ = -1;
			scrollValue_ = 0;
			touchScrollSpeed_ = 0f;
			touchScrollDecimal_ = 0f;
			touchDragDistance_ = 0f;
		}
		
		/// <summary>
		/// Cells are 71×71 on a 76-px pitch in three columns, with rows equal to menu.Length/3. A
		/// first pass draws every cell and registers its touch area; a second pass draws pointer
		/// sprites after all cells, so no later cell covers them.
		/// </summary>
		public void DrawMainMenu(Graphics g, int[][] menu) {
			int num = 71;
			int num2 = 71;
			int num3 = num + 5;
			int num4 = num2 + 5;
			int num5 = 3;
			int num6 = menu.Length / num5;
			// During a fade, the whole menu is drawn blended at the fade alpha; the mode is
			// restored at the end.
			if ( GetFeedInOutAlpha() != 255 )
			{
				g.SetRenderMode( 1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha() );
			}
			for ( int i = menu.Length - 1; i >= 0; i-- )
			{
				int num7 = i % num5;
				int num8 = i / num5;
				if ( num5 == 1 )
				{
					num8 = i;
				}
				// Centres the grid horizontally. With VIEW_W 480: (480-228+5)/2 = 128, so column 2
				// starts at 128+152 = 280.
				int num9 = ( ( VIEW_W - ( ( num3 * num5 ) ) ) + ( num3 - num ) ) / 2 + ( ( num7 * num3 ) );
				int num10 = ( ( VIEW_H - ( ( num3 * num6 ) ) ) - ( num3 - num2 ) ) / 2 + ( ( num8 * num4 ) );
				// On fade-out, cells rise 4 px for the first three frames and then ease 16 px
				// downward.
				if ( IsFeedOut() )
				{
					if ( GetFeedOutFrame() < 3 )
					{
						num10 -= 4;
					}
					else
					{
						num10 = Graph.Easing( num10, num10 + 16, 5, GetFeedOutFrame() - 3, 50 );
					}
				}
				int num11 = num;
				int num12 = num2;
				// Each cell grows from 1 px to full size as frame_ advances.
				int num13 = Graph.Easing( 1, num11, 5, frame_, 80 );
				int num14 = Graph.Easing( 1, num12, 5, frame_, 80 );
				// Once a choice is made (frame2_ > 0), other cells shrink and are skipped when
				// their width reaches 0.
				if ( ( frame2_ > 0 ) && ( menu[i][0] != selectMenu_ ) )
				{
					num13 = Graph.Easing( num11, 0, 5, frame2_, 80 );
					num14 = Graph.Easing( num12, 0, 5, frame2_, 80 );
					if ( num13 <= 0 )
					{
						continue;
					}
				}
				g.ClipRect( num9, num10, num13, num14, true );
				bool flag = true;
				bool flag2 = true;
				bool flag3 = false;
				int num15 = 0;
				string str = MENU_STR[menu[i][0]];
				// Code 10 shows the new mark if any of five data sets reports one.
				if ( menu[i][0] == 10 )
				{
					flag2 = false;
					if ( false == flag2 )
					{
						flag2 = HeadData.IsNewMark();
					}
					if ( false == flag2 )
					{
						flag2 = HairData.IsNewMark();
					}
					if ( false == flag2 )
					{
						flag2 = BodyData.IsNewMark();
					}
					if ( false == flag2 )
					{
						flag2 = ShippoData.IsNewMark();
					}
					if ( false == flag2 )
					{
						flag2 = BoushiData.IsNewMark();
					}
				}
				if ( menu[i][0] == 12 )
				{
					flag2 = false;
				}
				if ( menu[i][0] == 25 )
				{
					flag2 = MachiTokutyouData.IsNew();
				}
				if ( menu[i][0] == 22 )
				{
					if ( apdat_.CheckAlreadyEvent( 80 ) )
					{
						flag2 = false;
					}
				}
				if ( menu[i][0] == 23 )
				{
					if ( apdat_.CheckAlreadyEvent( 81 ) )
					{
						flag2 = false;
					}
				}
				if ( menu[i][0] == 13 )
				{
					flag2 = false;
				}
				if ( menu[i][0] == 51 )
				{
					flag2 = ChipModel.IsNewMark();
				}
				// Code 25 stays locked until event 12. A locked cell shows the LT placeholder
				// label, is drawn dimmed and gets no touch area.
				if ( menu[i][0] == 25 )
				{
					if ( false == apdat_.CheckAlreadyEvent( 12 ) )
					{
						flag = false;
					}
				}
				if ( false == flag )
				{
					flag2 = false;
					flag3 = false;
					num15 = 0;
					str = LT( "？？？？？" );
				}
				if ( flag )
				{
					// The sprite frame is the grid position i, not the menu code.
					apdat_.resInterface_.seb[99].DrawFrame( g, num9, num10, apdat_.resInterface_.img, i, -1 );
					AppData.DrawTextLayoutShadow( g, str, num9 + 2, num10 + 2, num11 - 4, num12 - 2 - 6, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, 66 );
					if ( flag2 )
					{
						// The new mark switches between two frames every 10 ticks of loopCounter_.
						apdat_.resCom_.seb[45].DrawFrame( g, num9, num10, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1 );
					}
				}
				else
				{
					if ( IsFeedInOut() )
					{
						g.SetRenderMode( 1, GetFeedInOutAlpha() / 2, 255 - GetFeedInOutAlpha() );
					}
					else
					{
						g.SetRenderMode( 0, 128, 127 );
					}
					apdat_.resInterface_.seb[99].DrawFrame( g, num9, num10, apdat_.resInterface_.img, i, 0 );
					g.SetRenderMode( 0, 255, 0 );
					if ( GetFeedInOutAlpha() != 255 )
					{
						g.SetRenderMode( 1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha() );
					}
					AppData.DrawTextLayoutShadow( g, str, num9 + 2, num10 + 2, num11 - 4, num12 - 2 - 6, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, 34 );
				}
				g.PopClip();
				if ( menu[i][0] == 10 && apdat_.yuudouTextData_[2].state_ == 1 ) {
					flag3 = true;
				}
				if ( menu[i][0] == 23 && apdat_.yuudouTextData_[5].state_ == 1 ) {
					flag3 = true;
				}
				if ( menu[i][0] == 10 && apdat_.yuudouTextData_[7].state_ == 1 ) {
					flag3 = true;
				}
				if ( menu[i][0] == 25 && apdat_.yuudouTextData_[12].state_ == 1 ) {
					flag3 = true;
				}
				// Touch areas exist only after 5 frames, while nothing is selected, and for
				// unlocked cells. The low bits of the value carry i.
				if ( ( frame_ >= 5 ) && ( selectMenu_ == -1 ) && flag ) {
					surface.GameView.AddTouch( g, MyFormEditor.Key.STATE.GRADATION_BOX, num9, num10, num13, num14, 131072 | i );
				}
			}
			// Repeats the layout so the pointers line up with the cells drawn above.
			for ( int i = menu.Length - 1; i >= 0; i-- )
			{
				int num7 = i % num5;
				int num8 = i / num5;
				if ( num5 == 1 )
				{
					num8 = i;
				}
				int num9 = ( ( VIEW_W - ( ( num3 * num5 ) ) ) + ( num3 - num ) ) / 2 + ( ( num7 * num3 ) );
				int num10 = ( ( VIEW_H - ( ( num3 * num6 ) ) ) - ( num3 - num2 ) ) / 2 + ( ( num8 * num4 ) );
				if ( IsFeedOut() )
				{
					if ( GetFeedOutFrame() < 3 )
					{
						num10 -= 4;
					}
					else
					{
						num10 = Graph.Easing( num10, num10 + 16, 5, GetFeedOutFrame() - 3, 50 );
					}
				}
				int num11 = num;
				int num12 = num2;
				int num13 = Graph.Easing( 1, num11, 5, frame_, 80 );
				int num14 = Graph.Easing( 1, num12, 5, frame_, 80 );
				if ( ( frame2_ > 0 ) && ( menu[i][0] != selectMenu_ ) )
				{
					num13 = Graph.Easing( num11, 0, 5, frame2_, 80 );
					num14 = Graph.Easing( num12, 0, 5, frame2_, 80 );
					if ( num13 <= 0 )
					{
						continue;
					}
				}
				bool flag = true;
				bool flag2 = true;
				bool flag3 = false;
				if ( menu[i][0] == 10 )
				{
					flag2 = false;
				}
				if ( menu[i][0] == 12 )
				{
					flag2 = false;
				}
				if ( menu[i][0] == 25 )
				{
					flag2 = MachiTokutyouData.IsNew();
				}
				if ( menu[i][0] == 22 )
				{
					if ( apdat_.CheckAlreadyEvent( 80 ) )
					{
						flag2 = false;
					}
				}
				if ( menu[i][0] == 23 )
				{
					if ( apdat_.CheckAlreadyEvent( 81 ) )
					{
						flag2 = false;
					}
				}
				if ( menu[i][0] == 13 )
				{
					flag2 = false;
				}
				if ( menu[i][0] == 25 )
				{
					if ( false == apdat_.CheckAlreadyEvent( 12 ) )
					{
						flag = false;
					}
				}
				if ( menu[i][0] == 51 )
				{
					flag2 = ChipModel.IsNewMark();
				}
				if ( false == flag )
				{
					flag2 = false;
					flag3 = false;
				}
				// Pointers appear for code 10 (yuudouTextData_ 2 or 7), code 23 (5) and code 25
				// (12 or 13) when those entries have state_ 1.
				if ( menu[i][0] == 10 && apdat_.yuudouTextData_[2].state_ == 1 )
				{
					flag3 = true;
				}
				if ( menu[i][0] == 23 && apdat_.yuudouTextData_[5].state_ == 1 )
				{
					flag3 = true;
				}
				if ( menu[i][0] == 10 && apdat_.yuudouTextData_[7].state_ == 1 )
				{
					flag3 = true;
				}
				if ( menu[i][0] == 25 && apdat_.yuudouTextData_[12].state_ == 1 )
				{
					flag3 = true;
				}
				if ( menu[i][0] == 25 && apdat_.yuudouTextData_[13].state_ == 1 )
				{
					flag3 = true;
				}
				if ( ( frame_ >= 5 ) && flag3 )
				{
					if ( ( selectMenu_ == -1 ) || ( selectMenu_ == menu[i][0] ) )
					{
						// Columns 0 and 1 get seb[40] at the cell's right edge; column 2 gets
						// seb[42] at its left edge. Both are centred vertically.
						if ( num7 < 2 )
						{
							apdat_.resCom_.seb[40].Draw( g, num9 + num13, num10 + num14 / 2, apdat_.resCom_.img, -1 );
						}
						else
						{
							apdat_.resCom_.seb[42].Draw( g, num9, num10 + num14 / 2, apdat_.resCom_.img, -1 );
						}
					}
				}
			}
			if ( GetFeedInOutAlpha() != 255 )
			{
				g.SetRenderMode( 0, 255, 0 );
			}
		}
	}
}
