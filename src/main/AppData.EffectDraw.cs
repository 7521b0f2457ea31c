/*
 * Draws and advances short-lived effects, each stored as an int[] in a vector, and also answers
 * lookups for stocked items, customers and buildings near a map tile. Slot 0 of an effect array is
 * its kind, slot 1 a running counter and, for most kinds, slot 2 a wait counter. UpdateEffect
 * decrements the wait, then steps the counter and removes the effect when it reaches that kind's
 * lifetime. DrawEffect reads the same arrays without changing them and draws each kind at its
 * counter's position. GetAroundRect and GetAroundRect2 both write into the shared
 * getAroundRect_tmp array, so each call overwrites the rectangle returned by the previous one.
 */
using bririlin.unity.ui;
using bririlin.unity.util;

namespace main
{
public partial class AppData : bririlin.unity.ui.SaveRecorder
{
	/// <summary>
	/// Walks the effects in vector order and picks a drawing branch from slot 0. World positions
	/// become screen positions by subtracting camX and camY. When rectLeft is not -1, rectLeft,
	/// rectTop, rectWidth and rectHeight act as a clip box, and effects whose drawn bounds miss it
	/// are skipped. Kinds 7 and 8 are clamped into the box instead. When flag is not -1, it
	/// restricts drawing to certain kinds.
	/// </summary>
	public void DrawEffect(bririlin.unity.ui.Graphics g, int camX, int camY, java.util.Vector effects, int rectLeft = -1, int rectTop = -1, int rectWidth = -1, int rectHeight = -1, int flag = -1)
	{
		for(int i = 0; i < effects.Size(); i++)
		{
			int[] effectArray = (int[])effects.ElementAt(i);
			
			if(flag != -1){
				// The bit tested for a kind is 1 << kind, so kind 5 tests the value 32.
				if((bririlin.unity.util.BitUtil.Check(flag, 1 << effectArray[0]) == false)){
					continue;
				}
			}
			
			// Slots 3 and 4 hold the world anchor and slot 5 the value shown. The wait slot is not
			// consulted here.
			if(effectArray[0] == 1) //加算数
			{
				int x = effectArray[3] - camX;
				// Lifts the number 12 pixels above the anchor, and the draw call adds 4 back.
				int y = effectArray[4] - (6 + 6) - camY;
				int addDotY = 0;
				{
					int addAtCnt = effectArray[1];
					
					// Counts 0 to 4 ease the offset between 0 and 6, and later counts ease it from
					// 6 back to 0 with the step restarted at 0. This makes the number bob up and
					// settle.
					if(addAtCnt < 5){
						addDotY -= bririlin.unity.graph.Graph.Easing(0, 6,   5, addAtCnt,   2);
					}
					else{
						addDotY -= bririlin.unity.graph.Graph.Easing(6, 0,   5, addAtCnt-5,   2);
					}
				}
				DrawNumMoneyImage(g, 49, NUM_PLUS, effectArray[5], "", x, y + 4   + addDotY, 0, 2);
			}
			else if(effectArray[0] == 3) //取引額
			{
				int x = effectArray[3] - camX;
				// Kind 3 floats up by an eased amount between 2 and 10 over the counter, plus a
				// fixed 2 pixels.
				int y = effectArray[4] - bririlin.unity.graph.Graph.Easing(2, 10, 4, effectArray[1], 100) - 2 - camY;
				DrawNumImagePlusMinus(g, effectArray[6], effectArray[5], "", x, y, 0, 2);
				
			}
			else if(effectArray[0] == 4) //ふきだし
			{
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY;
				DrawFukidashi(g, x, y, effectArray[5]);
			}
			else if(effectArray[0] == 5) //強化エフェクト Seb
			{
				// While slot 2 is positive, UpdateEffect is still counting it down, and nothing is
				// drawn.
				if(effectArray[2] > 0) { //待機時間中はパスしてる
					continue;
				}
				
				// Kinds 5, 6 and 20 share one layout: slot 1 is the frame, 3 the sprite index, 4
				// the lifetime UpdateEffect reads, and 5 and 6 the position. Kinds 6 and 20 add a
				// scale in slot 7, and kind 20 adds a blend mode and two alphas in slots 8 to 10.
				int frame = effectArray[1];
				int bit = effectArray[3];
				int x = effectArray[5] - camX;
				int y = effectArray[6] - camY;
				
				if((int)save_.ints[10] == 0 && bit == 60){ //ガイドマーク Lv2専用
					continue;
				}
				
				// GetBRectSeb returns the bounding box of this sprite frame drawn at x, y. The box
				// is tested for overlap with the clip box.
				if(rectLeft != -1){
					int[] rect = GetBRectSeb(resCom_.seb[bit], x, y, frame);
					if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == false){
						continue;
					}
				}
				
				resCom_.seb[bit].DrawFrame(g, x, y, resCom_.img, frame, -1);
			}
			else if(effectArray[0] == 6) //強化エフェクト 拡大
			{
				if(effectArray[2] > 0) { //待機時間中はパスしてる
					continue;
				}
				
				int frame = effectArray[1];
				int bit = effectArray[3];
				int x = effectArray[5] - camX;
				int y = effectArray[6] - camY;
				
				if((int)save_.ints[10] == 0 && bit == 48){ //ガイドマーク Lv2専用
					continue;
				}
				
				if(rectLeft != -1){
					int[] rect = GetBRectSeb(resGame_.seb[bit], x, y, frame);
					if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == false){
						continue;
					}
				}
				
				DrawSebScale2(g, x, y, resGame_.seb[bit], frame, effectArray[7], null, null, null);
			}
			else if(effectArray[0] == 20) //強化マーク拡大
			{
				if(effectArray[2] > 0) { //待機時間中はパスしてる
					continue;
				}
				
				int frame = effectArray[1];
				int bit = effectArray[3];
				int x = effectArray[5] - camX;
				int y = effectArray[6] - camY;
				
				int scale = effectArray[7];
				
				int blend = effectArray[8];
				int alpha1 = effectArray[9];
				int alpha2 = effectArray[10];
				
				// Sprites 170 to 175 are drawn as a ring of offset copies, so the single-sprite
				// bounds test does not apply, and culling is skipped for them.
				if(bit >= 170 && bit <= 175){ //3輪
				}
				else if(rectLeft != -1){
					int[] rect = GetBRectSeb(resBattle_.seb[bit], x, y, frame);
					if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == false){
						continue;
					}
				}
				
				// Sprites 53 and 54 ignore the blend and alpha slots and derive them from the
				// frame. Setting alpha2 to 255 - alpha1 keeps the two weights summing to 255.
				// Sprite 54 also overrides the scale with a value eased from 50 to 100.
				if(bit == 53){
					blend = 1;
					alpha1 = bririlin.unity.graph.Graph.Easing(255, 128,   10, frame, -50);
					alpha2 = 255 - alpha1;
				}
				if(bit == 54){
					blend = 1;
					alpha1 = bririlin.unity.graph.Graph.Easing(128, 255,   10, frame, 80);
					alpha2 = 255 - alpha1;
					scale = bririlin.unity.graph.Graph.Easing(50, 100,   10, frame, 80);
				}

				if(bit >= 170 && bit <= 175){ //3輪
					// The ring appears only from frame 30. With cnt = frame - 30, the radius is
					// eased from 10 to 24 and restarts every 16 counts. The 8 copies are 45
					// degrees apart and rotate 10 degrees per count, so at cnt 3 copy 1 sits at 75
					// degrees.
					if(frame >= 30){
						g.SetRenderMode(blend, 255, 128);
						int cnt = frame - 30;
						int dis = bririlin.unity.graph.Graph.Easing(10, 24,   12, cnt%16, 80);
						float division = 360 / 8;
						for(int n=0;n<8;n++){
							float angle = n*division + cnt*10;
							double rad = java.lang.JMath.ToRadians(angle);
							float dx = x + (float)(dis*java.lang.JMath.Cos(rad));
							float dy = y + (float)(dis*java.lang.JMath.Sin(rad));
							resBattle_.seb[bit].DrawFrame(
									g, dx  , dy,
									resBattle_.img, frame, -1);
						}
						// Restores render mode (0, 255, 0) so that later effects and draws are not
						// blended.
						g.SetRenderMode(0, 255, 0);
					}
				}
				else
				{
					// A blend value of -1 draws with whatever render mode is already set.
					if(blend != -1){
						g.SetRenderMode(blend, alpha1, alpha2);
					}
					//強化マーク
					DrawSebScale2(g, x, y, resBattle_.seb[bit], frame, scale, null, null, null);
					if(blend != -1){
						g.SetRenderMode(0, 255, 0);
					}
				}
			}
			else if(effectArray[0] == 9) //取引なし　フキダシ＋？
			{
				// Kinds 9, 17 and 13 share a layout: slot 1 is the counter, 2 the wait, 3 and 4
				// the anchor, and 6 the frame of balloon sprite 165. The balloon is drawn 16
				// pixels left of the anchor, and icon sprite 108 is drawn 4 pixels lower.
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY;
				int frame1 = effectArray[5];
				int frame2 = effectArray[6];
				int mapFrame = effectArray[7];
				if(wait > 0) {
					continue;
				}
				{
					// Each sprite is culled on its own. checkFlag stays true when there is no clip
					// box.
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[165], x-16, y, frame2);
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[165].DrawFrame(g, x-16, y, resCom_.img, frame2, -1);
					}
				}
				{
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						// Taking the counter modulo the sprite's frame count makes the icon
						// animation loop.
						int[] rect = GetBRectSeb(resCom_.seb[108], x, y+4, addCnt%resCom_.seb[108].GetMaxFrame());
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[108].DrawFrame(g, x, y+4, resCom_.img, addCnt%resCom_.seb[108].GetMaxFrame(), -1);
					}
				}
			}
			else if(effectArray[0] == 17) //取引ボーナスビックリ＋ゲージＵＰ
			{
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY;
				int frame1 = effectArray[5];
				int frame2 = effectArray[6];
				int mapFrame = effectArray[7];
				if(wait > 0) {
					continue;
				}
				// Kind 17 moves both sprites up together, easing from 0 to -40 over the counter.
				y += bririlin.unity.graph.Graph.Easing(0, -40,   20, addCnt,   80);
				{
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[165], x-16, y, frame2);
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[165].DrawFrame(g, x-16, y, resCom_.img, frame2, -1);
					}
				}
				{
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[108], x, y+4, addCnt%resCom_.seb[108].GetMaxFrame());
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[108].DrawFrame(g, x, y+4, resCom_.img, 0, -1);
					}
				}
			}
			else if(effectArray[0] == 13) //ビックリ
			{
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY;
				int frame1 = effectArray[5];
				int frame2 = effectArray[6];
				int mapFrame = effectArray[7];
				if(wait > 0) {
					continue;
				}
				// For kind 13 the balloon stays put, while the icon starts 24 pixels lower and
				// eases up to the balloon.
				int aniOffsetY = bririlin.unity.graph.Graph.Easing(0 + 24, 0,   10, addCnt,   80);
				int yy = y + aniOffsetY;
				{
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[165], x-16, y, frame2);
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[165].DrawFrame(g, x-16, y, resCom_.img, frame2, -1);
					}
				}
				
				// The icon holds frame 0 for the first 10 counts, then loops. At count 13 it shows
				// frame 3 if the sprite has more than 3 frames.
				int icon = addCnt - 10;
				if(icon < 0){
					icon = 0;
				}
				icon = icon % resCom_.seb[108].GetMaxFrame();
				{
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[108], x, yy+4, icon);
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[108].DrawFrame(g, x, yy+4, resCom_.img, icon, -1);
					}
				}
			}
			else if(effectArray[0] == 14) //Ｈ移動
			{
				// Kind 14 moves sprite 69 in a straight line from the start point in slots 3 and 4
				// to the end point in slots 5 and 6 over 20 counts. It also adds a parabolic lift,
				// whose peak value 48 is passed to GetParabolaValue.
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x1 = effectArray[3] - camX;
				int y1 = effectArray[4] - camY;
				int x2 = effectArray[5] - camX;
				int y2 = effectArray[6] - camY;
				int frame = effectArray[7];
				int bit = effectArray[8];
				if(wait > 0) {
					continue;
				}
				// At count 10, going from x1 0 to x2 40 gives x 20. The position is truncated to
				// whole pixels before the lift is subtracted.
				if(addCnt <= 20){
					float division_x = (x2 - x1) / 20.0f;
					float division_y = (y2 - y1) / 20.0f;
					float x = (int)(x1 + division_x * addCnt);
					float y = (int)(y1 + division_y * addCnt);
					float high = GetParabolaValue((int)48, 20, addCnt); //２０フレームで４８ドット

					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[69], (int)x, (int)(y-high), 3);
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[69].DrawFrame(g, (float)x, y-high, resCom_.img, 3, -1);
					}
				}
			}
			else if(effectArray[0] == 15) //四角以外移動
			{
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x1 = effectArray[3] - camX;
				int y1 = effectArray[4] - camY;
				int x2 = effectArray[5] - camX;
				int y2 = effectArray[6] - camY;
				int bit = effectArray[7];
				if(wait > 0) {
					continue;
				}
				
				int tx = x1;
				int ty = y1;
				// Kind 15 moves in three phases. Counts 0 to 9 ease up by 24 pixels, and counts 10
				// to 19 hold at that height. From count 20 it slides linearly from the raised
				// point to the end point in fifths. UpdateEffect removes it at 25, so cnt stops at
				// 4, four fifths of the way.
				if(addCnt < 10){
					ty = y1 - bririlin.unity.graph.Graph.Easing(0, 24,   10, addCnt,   80);
				}
				else if(addCnt < 20){
					ty = y1 - 24;
				}
				else{
					int cnt = addCnt - 20;
					y1 = y1 - 24;
				
					float division_x = (x2 - x1) / 5.0f;
					float division_y = (y2 - y1) / 5.0f;
					tx = (int)(x1 + division_x * cnt);
					ty = (int)(y1 + division_y * cnt);
				}
				
				// A bit of -1 draws sprite 130 frame 2 offset by 8 pixels. Otherwise the branch
				// only applies an 18 by 18 culling test centred on the point.
				if(bit == -1){
					bool checkFlag = true;
					if(rectLeft != -1){
						checkFlag = false;
						int[] rect = GetBRectSeb(resCom_.seb[130], tx-8, ty-8, 2);
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, rect[0], rect[1], rect[2], rect[3]) == true){
							checkFlag = true;
						}
					}
					if(checkFlag == true){
						resCom_.seb[130].DrawFrame(g, tx-8, ty-8, resCom_.img, 2, -1);
					}
				}
				else{
					if(rectLeft != -1){
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, tx-9, ty-9, 18, 18) == false){
							continue;
						}
					}
				}
			}
			else if(effectArray[0] == 10)
			{
				// Kind 10 is never drawn here, though UpdateEffect still ages it using slot 5.
				continue;
			}
			else if(effectArray[0] == 19) //金額エフェクト
			{
				// Kind 19 rises 16 pixels over 10 counts. It is culled with a fixed 120 by 32 box
				// around the anchor. The multiplier number appears only when slot 6 is above 1.
				int frame = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY - bririlin.unity.graph.Graph.Easing(0, 16, 10, frame, 80);
				int icon_frame = effectArray[5];
				int mul = effectArray[6];
				if(wait > 0){
					continue;
				}
				{
					if(rectLeft != -1){
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, x-60, y-16, 120, 32) == false){
							continue;
						}
					}
					resCom_.seb[177].DrawFrame(g, x-23, y, resCom_.img, icon_frame, -1);
					resCom_.seb[17].DrawFrame(g, x-23+19, y + 2 + 3, resCom_.img, 0, -1);
					if(mul>1){
						DrawNumImage(g, 28, NUM_MUL, mul, "", x-23+19+30, y + 10, 0, 32);
					}
				}
			}
			else if(effectArray[0] == 21)
			{
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY;
				int frame1 = effectArray[5];
				int yajirushi_frame1 = effectArray[6];
				int yajirushi_frame2 = effectArray[7];
				int gauge_frame1 = effectArray[8];
				int gauge_frame2 = effectArray[9];
				
				if(wait > 0) {
					continue;
				}
				if(rectLeft != -1){
					if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, x-60, y-16, 120, 32) == false){
						continue;
					}
				}
				
				// Kind 21 draws only when slot 5 is 115. The gauge value eases from slot 6 times
				// 100 to slot 7 times 100 over 20 counts, starting 5 counts late. For example,
				// slots 3 and 5 give 300 to 500 and a "+2" label.
				if(frame1 == 115){
					int addCnt2 = addCnt - 5;
					if(addCnt2 < 0){
						addCnt2 = 0;
					}
					int numberUua = bririlin.unity.graph.Graph.Easing(yajirushi_frame1*100, yajirushi_frame2*100,   20, addCnt2,   0);
					int numberYokonaga = gauge_frame1*100;
					// When slot 9 is not -1, it indexes itemData_ and selects the item icon with
					// DrawGauge00. When it is -1, the EXP gauge is drawn with the plus difference.
					if(gauge_frame2 != -1){
						resCom_.seb[177].DrawFrame(g, x-27, y-8, resCom_.img, itemData_[gauge_frame2].icon_, -1);
						DrawGauge00(g, x-27+20+17, y, numberUua, numberYokonaga, 2);
					}else{
						DrawGaugeEXP(g, x-21, y, 30, numberUua, numberYokonaga, true);
						int drawCnt = yajirushi_frame2 - yajirushi_frame1;
						int bit = 0;
						// The label sits 1 pixel higher while addCnt2 is clamped at 0, which is
						// the first 6 counts.
						if(addCnt2 == 0){
							bit = -1;
						}
						DrawNumImage(g, 49, NUM_PLUS, drawCnt, "", x, y + bit, 0, 66);
					}
				}
			}
			else if(effectArray[0] == 12)
			{
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				// Kind 12 rises 10 pixels over 8 counts.
				int y = effectArray[4] - camY - bririlin.unity.graph.Graph.Easing(0, 10, 8, addCnt, 80);
				int icon_frame = effectArray[5];
				int mul = effectArray[6];
				if(wait > 0){
					continue;
				}
				{
					if(rectLeft != -1){
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, x-40, y-16, 80, 32) == false){
							continue;
						}
					}
					resCom_.seb[164].DrawFrame(g, x-27, y, resCom_.img, icon_frame, -1);
					DrawNumDotImage(g, 49, NUM_PLUS, mul, "", x-27+16, y+3, 0, 1);
					// From count 8, sprite 123 appears and alternates between two heights every 4
					// counts, because addCnt / 4 % 2 cycles between 0 and 1.
					if(addCnt >= 8){
						resCom_.seb[123].DrawFrame(g, x-27+16+18+7+2, y+1  - addCnt/4%2, resCom_.img, 0, -1);
					}
				}
			}
			else if(effectArray[0] == 11)
			{
				// Kind 11 draws an animated coin followed by the digits of slot 5, and optionally
				// a multiplier from slot 6. The last slot of the array is its lifetime in
				// UpdateEffect.
				if(effectArray[2] > 0){
					continue;
				}
				int addCnt = effectArray[1]; //カウント
				{
					int addValue = effectArray[5];
					int icon_mult = effectArray[6]; //お金表示用
					int fig = GetFig(addValue);
					int iconWidth = 12;
					int width = iconWidth;
					// The width is a 12-pixel icon plus 8 pixels per digit. It is used to centre
					// the group on the anchor and to build the culling box.
					width += fig * 8;
					
					int x = effectArray[3] - width / 2 - camX;
					int y = effectArray[4] - camY;
					
					string addMoney = CommaSeparate(addValue);	
				
					int space = 45;
					
					x += 7;
					
					if(rectLeft != -1){
						if(bririlin.unity.math.BririlinMath.CheckHitRect(rectLeft, rectTop, rectWidth, rectHeight, x-10, y-10, width+20, 10+10) == true){
							
						}else{
							continue;
						}
					}
					
					// fig_tmp becomes 10 to the power fig - 1, the place value of the leading
					// digit.
					int fig_tmp = 1;
					for(int k=0;k<fig-1;k++){
						fig_tmp *= 10;
					}
					// Index 0 is the coin and indices 1 to fig are the digits. Each element's
					// bounce starts 2 counts after the previous one, because num_addCnt = addCnt -
					// 2k.
					for(int k=0 ;k<fig+1 && fig_tmp > 0; k++){
						int num_addCnt = addCnt - (k+1-1)*2;
						int yy = 0;
						// Later tests overwrite earlier ones, so a num_addCnt of 0 to 5 ends at yy
						// = -1, and negatives and values of 6 and up end at 0. For example, k = 2
						// at addCnt 7 gives 3 and lifts that digit by 1.
						if(num_addCnt < 2){
							yy = -1;
						}
						if(num_addCnt < 4){
							yy = -2;
						}
						if(num_addCnt < 6){
							yy = -1;
						}
						if(num_addCnt < 0){
							yy = 0;
						}
						if(k==0){
							// Once 10 + addCnt runs past the coin sprite's frame count, the coin
							// stays on frame 10.
							int animFrame = 10 + addCnt; //10コマ以降がアニメーションしている
							if(animFrame >= resCom_.seb[RESCOM_SEB_COIN_ANIM].GetMaxFrame()){
								animFrame = 10;
							}
							resCom_.seb[RESCOM_SEB_COIN_ANIM].DrawFrame(g, x, y+yy+10, resCom_.img, animFrame, -1);
							x += 7;
						}
						else{
							//残りの桁をチェック
							int fugouti = addValue / fig_tmp;
							addValue -= fugouti * fig_tmp;
							fig_tmp /= 10;
							DrawNumImage(g, space, "", fugouti, "", x, y+yy, 0, 1);
							x += 8;
						}
					}
					
					// The multiplier is drawn at x after the last digit, and only when slot 6 is
					// not -1 and save_.ints[10] is nonzero.
					if(icon_mult != -1 && ((int)save_.ints[10] != 0)){ //Lv2以外は非表示
						int yy = 0;
						if(addCnt < 2){
							yy = -1;
						}
						
						DrawNumImage(g, 49, NUM_PLUS, icon_mult, "", x, y + 10+1+yy, 0, 4);
					}
				}
			}
			else if(effectArray[0] == 16) //飛び出す金額演出間
			{
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x1 = effectArray[3] - camX;
				int y1 = effectArray[4] - camY;
				int x2 = effectArray[5] - camX;
				int y2 = effectArray[6] - camY;
				int frame = effectArray[7];
				if(wait > 0) {
					continue;
				}
				
				int tx = x1;
				int ty = y1;
				// Kind 16 rises 16 pixels during the first 20 counts, with the ease running over
				// 10 of them. It then eases to the end point over 5 counts, and is removed at 25.
				if(addCnt < 20){
					ty = bririlin.unity.graph.Graph.Easing(y1, y1 - 16,   10, addCnt,   80);
				}
				else{
					tx = bririlin.unity.graph.Graph.Easing(x1, x2,   5, addCnt - 20,   0);
					ty = bririlin.unity.graph.Graph.Easing(y1 - 16, y2,   5, addCnt - 20,   0);
				}
				
				resCom_.seb[164].DrawFrame(g, tx, ty, resCom_.img, frame, -1);
				
				
			}
			
			else if(effectArray[0] == 23)   //エサをもらったのでアニメーション
			{
				
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				// Kind 23 starts 7 pixels left of and 25 pixels above its slot 3 and 4 point. The
				// target x3, y3 places world point (-7, -25) on screen.
				float x1 = effectArray[3] - 7;
				float y1 = effectArray[4] - 25;
				float x2 = 25;
				
				float x3 = -7 - camX;
				float y3 = -25 - camY;
				
				int animeSpeed = 16;
				
				
				// For the first 16 counts, sprite 50 flies linearly toward the target along an arc
				// peaking at 60. After that, sprite 60 plays at the target with frames counted
				// from 0. With a lifetime of 28, these are frames 0 to 11.
				if(addCnt < animeSpeed)
				{
					float division_x = (x3 - x1) / (animeSpeed * 1.0f);
					float division_y = (y3 - y1) / (animeSpeed * 1.0f);
					float xx = x1 + (division_x * addCnt);
					float yy = y1 + (division_y * addCnt);
					int level =  60;
					float offsetY = GetParabolaValue(level, animeSpeed, addCnt);
					resCom_.seb[50].DrawFrame(g, xx, yy-offsetY, resCom_.img, 0, -1);
				}
				else
				{
					int cnt = addCnt - animeSpeed;
					resCom_.seb[60].DrawFrame(g, x3+ 7, y3, resCom_.img, cnt, -1);
				}
			}
			else if(effectArray[0] == 22)
			{
				
				int addCnt = effectArray[1];
				int wait = effectArray[2];
				int x = effectArray[3] - camX;
				int y = effectArray[4] - camY;
				int add = effectArray[5];
				int mode = effectArray[6];
				if(wait > 0) {
					continue;
				}
				int sp = 5;
				{
					// Kind 22 rises 5 pixels over 10 counts. Slot 6 is passed as DrawNumImage's
					// first argument and slot 5 as the number.
					y = bririlin.unity.graph.Graph.Easing(y, y - sp,   10, addCnt,   80);
					DrawNumImage(g, mode, "", add , "", x, y, 0, 2);
					
				}				
			}
			else if(effectArray[0] == 8 || effectArray[0] == 7) //フキダシ文字
			{
				if(effectArray[2] > 0) { //待機時間中はパスしてる
					continue;
				}
				// Kinds 7 and 8 use slot 6 as a number-font sprite index and slot 9 to choose the
				// back sprite. Kind 7 also reads slot 10 as its title flag.
				int frame   = effectArray[1];
				int x      = effectArray[3] - camX;
				int y      = effectArray[4] - camY;
				int add    = effectArray[5];
				int bit    = effectArray[6];
				int bit2   = effectArray[7];
				int backFlag = effectArray[9];
				int titleFlag = effectArray[10];
				
				//枠内調整
				if(rectLeft != -1){
					if(x < rectLeft + 25){
						x = rectLeft + 25;
					}
					if(x > rectLeft+rectWidth-25){
						x = rectLeft+rectWidth-25;
					}
					if(y < rectTop + 15){
						y = rectTop + 15;
					}
					if(y > rectTop+rectHeight - (28) -15){
						y = rectTop+rectHeight -(28) -15;
					}
				}
				
				
				if(effectArray[0] == 8){ //金額フキダシ
					// From frame 7, kind 8 eases 4 pixels upward.
					if(frame > 6){
						y += bririlin.unity.graph.Graph.Easing(0, -4,   10, frame - 6,   0);
					}
					if(backFlag != 0){
						resBattle_.seb[155].DrawFrame(g, x, y, resBattle_.img, frame, -1);
					}
					else{
						resBattle_.seb[153].DrawFrame(g, x, y, resBattle_.img, frame, -1);
					}
					
					// The filter sprite fades in over 4 frames under blend mode 1. The render mode
					// is reset afterwards only when it was changed.
					int alpha = bririlin.unity.graph.Graph.Easing(0, 255,   4, frame,   0);
										
					
					if(alpha != 255){
						g.SetRenderMode(1, alpha, 255-alpha);
					}
					DrawSebScale2(g, x, y-13, resBattle_.seb[59], 0, 100, null, null, null); //フキダシのフィルター
					if(alpha != 255){
						g.SetRenderMode(0, 255, 0);
					}
				}
				else{ //タイトル名ポップ
					if(backFlag != 0){
						resBattle_.seb[154].DrawFrame(g, x, y, resBattle_.img, frame, -1);
					}
					else{
						resBattle_.seb[152].DrawFrame(g, x, y, resBattle_.img, frame, -1);
					}
					if(titleFlag != 0){
						DrawSebScale2(g, x, y-13, resBattle_.seb[145], 0, 100, null, null, null); //フキダシのフィルター
					}
						
				}
				
				// Digits start at frame 2, after the balloon has begun to appear.
				if(frame < 2){
					continue;
				}
				
				int fig = GetFig(add);
				// fontw is the width of frame 0 of the chosen number sprite. The group of fig
				// digits is centred on x.
				int fontw = resNum_.seb[bit2].GetBoundingRect(0)[2];
				// With x 100, fontw 10 and fig 3, this gives 100 - 15 + 5 = 90, and the digits
				// land at 90, 100 and 110. Results left of 0 are clamped to 0.
				int xIni = x - (fontw * fig) / 2  +  fontw/2;
				
				if(xIni < 0){
					xIni = 0;
				}
				int fig_tmp = 1;
				for(int k=0;k<fig-1;k++){
					fig_tmp = fig_tmp * 10;
				}
				for(int k=0;k<fig && fig_tmp > 0;k++){
					// Digit k appears once frame reaches 2k, so the digits reveal left to right.
					// Each skipped digit also skips every later one, so the place values stay in
					// step.
					if(frame < (k+1-1)*2){ //何桁目　なのか　0基準
						//まだ
					}else{
						int num_add = frame - (k+1-1)*2;
						int num = add / fig_tmp;
						add = add - num*fig_tmp;
						fig_tmp = fig_tmp / 10;
						int yy = 0;
						// A new digit is offset by 4 - num_add pixels for 4 frames: upward for
						// kind 7 and downward for kind 8. At num_add 1, kind 7 gets yy = -3.
						if(num_add < 4){
							if(effectArray[0] == 7){
								yy = -(4-num_add);
							}
							else{
								yy = (4-num_add);
							}
						}
						
						int zoom  = bririlin.unity.graph.Graph.Easing(100, 200,   4, num_add,   0);
						zoom = 100;
						DrawNumImageScale(g, bit2, "", num, "", xIni, y+yy, 0, 34, zoom);
						xIni = xIni + fontw;
					}
				}
			}
		}
	}

	/// <summary>
	/// Loops from the end so that RemoveElementAt(i) never shifts an element that has not yet been
	/// visited. Returns at once on a null vector.
	/// </summary>
	public void UpdateEffect(int flag, java.util.Vector effects){
		if(effects == null){
			return;
		}
		for (int i = effects.Size() - 1; i >= 0; i--)
		{
			int[] effectArray = (int[])effects.ElementAt(i);
			// A flag of -1 has every bit set, so it passes every kind from 0 to 31.
			if((flag & (1 << effectArray[0])) == 0){
				continue; //現在有効になっているエフェクトだけを
			}
			// Each call spends one wait tick, and the counter does not advance until the wait
			// reaches 0. A kind 14 effect with wait 3 stays idle for 3 calls, then counts up to
			// 20.
			if (effectArray[2] > 0) {//初動待機
				effectArray[2]--;
				continue;
			}
			// 30 is the lifetime for any kind not listed below, including kinds 1 and 3.
			int frame_max = 30;
			if(effectArray[0] == 4){
				frame_max = 30;
			}
			else if(effectArray[0] == 11){
				// Kind 11 keeps its lifetime in the array's last slot, whatever the array length.
				frame_max = effectArray[effectArray.Length - 1]; //アニメーションのフレーム数は末尾
			}
			else if(effectArray[0] == 9){
				frame_max = 48;
			}
			else if(effectArray[0] == 17){
				frame_max = 40;
			}
			else if(effectArray[0] == 10){ //フキダシ
				frame_max = effectArray[5];
			}
			else if(effectArray[0] == 19){
				frame_max = 30;
			}
			else if(effectArray[0] == 12){
				frame_max = 40;
			}
			else if(effectArray[0] == 13){
				frame_max = 40;
			}
			else if(effectArray[0] == 14){
				frame_max = 20;
			}
			else if(effectArray[0] == 15){
				frame_max = 25;
			}
			else if(effectArray[0] == 16){
				frame_max = 25;
			}
			else if(effectArray[0] == 22){
				frame_max = 16;
			}
			else if(effectArray[0] == 7){
				frame_max = 16;
			}
			else if(effectArray[0] == 8){
				frame_max = 36;
			}
			else if(effectArray[0] == 21){
				frame_max = 40;
			}
			else if(effectArray[0] == 23){
				frame_max = 28; // 17+11
			}
			// This overrides the table for the three sprite kinds, which carry their own lifetime
			// in slot 4.
			if(effectArray[0] == 5 || effectArray[0] == 6 || effectArray[0] == 20){
				frame_max = effectArray[4];
			}
			// The counter is incremented before the check, so an effect whose counter starts at 0
			// is drawn with counts up to frame_max - 1.
			effectArray[1]++;
			if (effectArray[1] >= frame_max)
			{
				// Removing kind 23 adds 5 through AddFriendPoint and plays sound 13, once, at
				// removal.
				if(effectArray[0] == 23)
				{
					AddFriendPoint(5);
					PlaySe(13);
				}
				effects.RemoveElementAt(i);
			}
		}
	}
	
	/// <summary>
	/// Returns JInteger indices into itemData_, not items, for every non-null item with stock above
	/// 0. The indices are ordered by ascending sort_, then filtered with Check(bit) unless bit is
	/// -1. Ties keep index order, because only a strict greater-than swaps.
	/// </summary>
	public java.util.Vector GetItemList(int bit){
		java.util.Vector ret = new java.util.Vector();
		for(int i=0;i<itemData_.Length;i++){
			if(itemData_[i] == null){
				continue;
			}
			if(itemData_[i].GetStock() > 0){
				ret.AddElement(new java.lang.JInteger(i));
			}
		}
		for(int i=0;i<ret.Size()-1;i++){
			// Each inner pass walks from the end and carries the smallest remaining sort_ down to
			// position i.
			for(int n=ret.Size()-1;n>i;n--){
				if(itemData_[((java.lang.JInteger)ret.ElementAt(n-1)).IntValue()].sort_ > itemData_[((java.lang.JInteger)ret.ElementAt(n)).IntValue()].sort_){
					object tmp = ret.ElementAt(n);
					ret.SetElementAt(ret.ElementAt(n-1), n);
					ret.SetElementAt(tmp, n-1);
				}
			}
			
		}
		// Filtering runs backwards so that removals do not skip entries.
		for(int i=ret.Size() - 1;i>=0;i--){
			java.lang.JInteger index = (java.lang.JInteger)ret.ElementAt(i);
			if(bit != -1){
				if(itemData_[index.IntValue()].Check(bit) == false){
					ret.RemoveElementAt(i);
				}
			}
		}
		return ret;
	}
	
	public int[] GetAroundRect(game.Map map, int xi, int yi, int range)
	{
		// Builds an inclusive box of half-width range around the tile, as left, top, right and
		// bottom, clamped to the map's lot bounds. With xi 2, range 3 and lotLeft_ 0, the left
		// edge -1 becomes 0. The returned array is shared, so callers must copy it before calling
		// either rectangle method again.
		getAroundRect_tmp[0] = xi - range;
		getAroundRect_tmp[1] = yi - range;
		getAroundRect_tmp[2] = xi + range;
		getAroundRect_tmp[3] = yi + range;
		if(getAroundRect_tmp[0] < map.lotLeft_){
			getAroundRect_tmp[0] = map.lotLeft_;
		}
		if(getAroundRect_tmp[1] < map.lotTop_){
			getAroundRect_tmp[1] = map.lotTop_;
		}
		if(getAroundRect_tmp[2] > map.lotRight_){
			getAroundRect_tmp[2] = map.lotRight_;
		}
		if(getAroundRect_tmp[3] > map.lotBottom_){
			getAroundRect_tmp[3] = map.lotBottom_;
		}
		return getAroundRect_tmp;
	}

	/// <summary>
	/// Without a model, this behaves like GetAroundRect. With a model, the tile is treated as the
	/// bottom-right of a footprint of sizeWidth_ by sizeHeight_ tiles, and the box is widened left
	/// and up to cover it. With width 2, range 1 and xi 10, left is 8 and right is 11.
	/// </summary>
	public int[] GetAroundRect2(game.Map map, int xi, int yi, int range, data.ChipModel model){
		if(model == null){
			getAroundRect_tmp[0] = xi - range;
			getAroundRect_tmp[1] = yi - range;
			getAroundRect_tmp[2] = xi + range;
			getAroundRect_tmp[3] = yi + range;
			if(getAroundRect_tmp[0] < map.lotLeft_){
				getAroundRect_tmp[0] = map.lotLeft_;
			}
			if(getAroundRect_tmp[1] < map.lotTop_){
				getAroundRect_tmp[1] = map.lotTop_;
			}
			if(getAroundRect_tmp[2] > map.lotRight_){
				getAroundRect_tmp[2] = map.lotRight_;
			}
			if(getAroundRect_tmp[3] > map.lotBottom_){
				getAroundRect_tmp[3] = map.lotBottom_;
			}
		}
		else{
			getAroundRect_tmp[0] = xi - (model.sizeWidth_ - 1) - range;
			getAroundRect_tmp[1] = yi - (model.sizeHeight_ - 1) - range;
			getAroundRect_tmp[2] = xi + range;
			getAroundRect_tmp[3] = yi + range;
			if(getAroundRect_tmp[0] < map.lotLeft_){
				getAroundRect_tmp[0] = map.lotLeft_;
			}
			if(getAroundRect_tmp[1] < map.lotTop_){
				getAroundRect_tmp[1] = map.lotTop_;
			}
			if(getAroundRect_tmp[2] > map.lotRight_){
				getAroundRect_tmp[2] = map.lotRight_;
			}
			if(getAroundRect_tmp[3] > map.lotBottom_){
				getAroundRect_tmp[3] = map.lotBottom_;
			}
		}
		return getAroundRect_tmp;
	}
	
	/// <summary>
	/// Scans the inclusive box row by row through mapchips_[y][x] and collects each building once.
	/// A building spanning several tiles is found repeatedly, and Contains keeps it from being
	/// added twice.
	/// </summary>
	public bririlin.unity.util.FastVector GetAroundBuilding(game.Map map, int xi, int yi, int range, data.ChipModel model)
	{
		bririlin.unity.util.FastVector ret = new bririlin.unity.util.FastVector();
		
		int[] aroundRect = GetAroundRect2(map, xi, yi, range, model);
		
		for(int y=aroundRect[1]  ; y<=aroundRect[3] ;y++)
		{
			for(int x=aroundRect[0]  ; x<=aroundRect[2] ;x++)
			{
				game.MapChip mapchip = map.mapchips_[y][x];
				game.Building building = mapchip.GetBuilding();
				if(building == null){
					continue;
				}
				//周囲8マスに、建物を発見した
				if(ret.Contains(building) == false){
					ret.AddElement(building);
				}
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Lists every non-null character that passes Check(8), whatever its state_. The overload below
	/// also requires state_ == 1.
	/// </summary>
	public java.util.Vector<data.Character> GetAllCustomerList()
	{
		java.util.Vector<data.Character> list = new java.util.Vector<data.Character>();
		for(int i=0;i<characters_.Length;i++){
			if(characters_[i] == null){
				continue;
			}
			if(characters_[i].Check(8) == false){ //お客さんフラグがないキャラは除外
				continue;
			}
			list.AddElement(characters_[i]);
		}
		
		return list;
	}

	/// <summary>
	/// Keeps only characters with state_ 1 that pass Check(8). When gender is not -1, their gender_
	/// must also match it.
	/// </summary>
	public java.util.Vector<data.Character> GetAllCustomerList(int gender)
	{
		java.util.Vector<data.Character> list = new java.util.Vector<data.Character>();
		for(int i=0;i<characters_.Length;i++){
			if(characters_[i] == null){
				continue;
			}
			if(characters_[i].state_ != 1){ //辞めていたり、やとわれていない
				continue;
			}
			if(characters_[i].Check(8) == false){ //お客さんフラグがないキャラは除外
				continue;
			}
			if(gender != -1){
				if(characters_[i].gender_ != gender){
					continue;
				}
			}
			list.AddElement(characters_[i]);
		}
		return list;
	}
	
	
	/// <summary>
	/// Forwards to the four-argument overload with true as the last argument.
	/// </summary>
	public static float GetParabolaValue(float DIS, int TIME, int nowCnt)
	{
		return GetParabolaValue(DIS, TIME, nowCnt, true);
	}
}
}
