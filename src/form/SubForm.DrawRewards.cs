/*
 * Draws one frame of a SubForm dialog, with the layout picked by type_: reward pop-ups,
 * confirmation panels, the achievement screens, the guild request list and detail, and three kinds
 * of shop. Each branch reads shared form state such as frame_, update_, value0_ to value2_, page_,
 * select_, ary1_ and list1_. It places everything relative to the rectangles returned by
 * DrawWindow, DrawBox2UVWH, DrawPanel or sprite parts, and registers its touch areas again through
 * GameView.AddTouch with a STATE key and an id. Fades use SetRenderMode, and every blend, clip and
 * font push is undone before its branch ends, so these calls must stay paired. Types with no
 * branch here are passed on to _draw3.
 */
namespace form {
    using bririlin.unity.ui;
    using main;
    using System;
    using bririlin.unity.graph;
    using bririlin.unity.util;
    using java.util;
    using bririlin.unity.surface;
    using java.lang;
    using data;
    using form;

    public partial class SubForm : MyFormBase{
        
        /// <summary>
        /// 　描画
        /// </summary>
        /// <param name="g"></param>
        private void _draw2(Graphics g){
            // Set only when save data exists, so ints[10] is never read from a null save.
            bool resEvBase = (apdat_.save_ != null) && (apdat_.save_.ints[10] != 0);

            // Read once per frame; the branches below use it as the fade alpha (0xFF means fully
            // opaque, so no blending is needed).
            int feedAlpha = GetFeedInOutAlpha();
            bool feedInOut = !IsFeedInOut();
             
            // Every branch draws one dialog type and registers its touch areas again each frame,
            // because touch areas only last for the frame they are added in.
            if (type_ == TYPE.NEW_BUILDING){
                
                string str = LT("新しい施設");
                // DrawWindow returns the window geometry as an array read through the WNDRET_
                // indices. Every later position in this branch derives from it, so changing the
                // window size moves the art, the chip panel and the text box together.
                int[] ret = DrawWindow(g,WINDOW_WIDTH, WINDOW_HEIGHT, str, 0, 0, 0, 0);
                // Only the first event resource is used as this dialog's background art.
                int resEvIndex = eventIds_[0];
                // Elements 2 and 3 of the bounding rect are used as width and height. The art's
                // own size, not the window's, sets the framed area, the outline and the width of
                // the explanation box drawn under it.
                int boundW = resEvents_[resEvIndex].seb[0].GetBoundingRect()[2];
                int boundH = resEvents_[resEvIndex].seb[0].GetBoundingRect()[3];
                // Centres the event art horizontally in the window. For example, a 240-wide window
                // and 200-wide art give a left inset of 20.
                int[] rectInfo = new int[]{ret[WNDRET_LEFT] + ((ret[WNDRET_WIDTH] - boundW)/2), ret[WNDRET_TOP] + MENU_TOWN_INFO, boundW, boundH};
                // Clip to the art's bounds so nothing draws outside the framed picture; the
                // PopClip below must stay paired with this push.
                g.ClipRect(rectInfo[0], rectInfo[1], rectInfo[2], rectInfo[3], true);
                // Frame 0 is always passed, so the background art stays still while the sparkles,
                // effect and badge drawn over it animate from frame_.
                resEvents_[resEvIndex].seb[0].DrawFrame(g, rectInfo[0], rectInfo[1], resEvents_[resEvIndex].img, 0, -1);
                g.PopClip();
                // The outline is drawn after the clip is popped, so the border pixels on the edge
                // of the art rectangle are not cut away by that clip.
                g.SetColor(205,113,MENU_ZISSEKI);
                g.DrawRect2(rectInfo[0], rectInfo[1], rectInfo[2], rectInfo[3]);

                int maxV = boundW;
                int explainBoxH = MENU_ZOKUSEI2;
                // The explanation box sits 2 pixels below the art and has the same width. Its
                // returned rectangle then positions the text, the reveal clip and the continue
                // icon, so these move together if the box height changes.
                int[] explainRectInfo = apdat_.DrawBox2UVWH(g, rectInfo[0], rectInfo[1]+rectInfo[3]+2, rectInfo[2], explainBoxH, 0);

                g.SetColor(AppData.COLOR_BLACK);

                int chipW = 120;
                int chipH = 92;
                // Centres the 120x92 chip panel inside the art rectangle on both axes.
                int tempY = rectInfo[1] + ((rectInfo[3] - chipH)/2);
                int tempX = rectInfo[0] + ((rectInfo[2] - chipW)/2);
                // The model frame is clamped to zero or more, and a placed map chip's live frame
                // takes priority when there is one.
                int cframe = AppData.ClampMin(chipModel_.frame_ , 0);
                if(mapchip_ != null){
                    cframe = mapchip_.GetFrame();
                }
                int[] chipRectInfo = null;
                // The rectangle returned by the panel helper, not tempX and tempY, anchors the
                // sparkles, the one-shot effect and the badge. This keeps them on whatever area
                // the helper actually drew.
                chipRectInfo = DrawChipModelPanel(g, tempX, tempY, chipW, chipH, chipModel_, cframe, false);
                int[] ccc = chipRectInfo;

                {
                    // Three sparkles share one animation but start 0, 3 and 6 frames apart, so
                    // they twinkle out of step.
                    int flash = frame_ % (apdat_.resCom_.seb[28]).GetMaxFrame();
                    // The first sparkle sits near the panel's top-left. The second is 15 pixels
                    // above the bottom edge, and the third is measured from the right edge, so all
                    // three stay on the panel when its width or height changes.
                    apdat_.resCom_.seb[28].DrawFrame(g, ccc[0]+MENU_SHOP_TICKET, ccc[1]+19, apdat_.resCom_.img, flash, -1);
                    
                    flash = (frame_+3) % (apdat_.resCom_.seb[28]).GetMaxFrame();
                    apdat_.resCom_.seb[28].DrawFrame(g, ccc[0]+31, ccc[1]+ccc[3]-15, apdat_.resCom_.img, flash, -1);
                    
                    flash = (frame_+6) % (apdat_.resCom_.seb[28]).GetMaxFrame();
                    apdat_.resCom_.seb[28].DrawFrame(g, ccc[0]+ccc[2]-MENU_SHOP_TICKET, ccc[1]+MENU_URANAI, apdat_.resCom_.img, flash, -1);
                }

                int delay = 30;
                // This effect plays once: it starts at the delay frame and stops after one full
                // cycle of its frames, with no wrap.
                if((frame_>=delay) && (frame_ < (delay+(apdat_.resCom_.seb[60].GetMaxFrame())))){
                    int frame = frame_ - (delay);
                    // The effect is centred on the panel, and its frame index runs from 0 up to
                    // one less than the maximum. For example, with a delay of 30 and 12 frames, it
                    // is drawn on frames 30 to 41 with indexes 0 to 11.
                    apdat_.resCom_.seb[60].DrawFrame(g, chipRectInfo[0]+(chipRectInfo[2]/2), chipRectInfo[1]+(chipRectInfo[3]/2), apdat_.resCom_.img, frame, -1);
                }
                {
                    // The looping badge starts 8 frames after the one-shot effect. The modulo
                    // keeps it cycling, and the d >= 0 guard keeps it hidden before then.
                    int d = frame_ - (delay+8);
                    if(d >= 0){

                        // The badge and the text below both use this same test, so it must stay
                        // the same in both places or the badge will not match the message.
                        if((value1_ == 1)&&(chipModel_.Check(MENU_ZOKUSEI4))){
                            d %= apdat_.resCom_.seb[88].GetMaxFrame();
                            // The badge is centred horizontally over the panel and hangs 12 pixels
                            // above its top edge.
                            apdat_.resCom_.seb[88].DrawFrame(g, chipRectInfo[0]+chipRectInfo[2]/2, chipRectInfo[1]-12, apdat_.resCom_.img, d, -1);
                        }else{
                            d %= apdat_.resCom_.seb[89].GetMaxFrame();
                            apdat_.resCom_.seb[89].DrawFrame(g, chipRectInfo[0]+chipRectInfo[2]/2, chipRectInfo[1]-12, apdat_.resCom_.img, d, -1);
                        }
                    }
                }

                // The two characters stand 110 pixels below the top of the art, 24 pixels in from
                // each side. They share explFlame so they animate in step.
                int explY = rectInfo[1]+110;
                // Before the delay, frame_ - delay is negative, and C# % keeps the sign, so the
                // clamp below is needed to avoid a negative frame index.
                int explFlame = (frame_-delay) % (apdat_.resBody_.seb[MENU_SHIPPO_HENKOU]).GetMaxFrame();
                if(explFlame<0)explFlame = 0;
                // characters_[0] is drawn on the left and the player's own human on the right.
                // Both use the pose index MENU_SHIPPO_HENKOU, so the frame count that explFlame
                // wraps on comes from that same resBody_ entry.
                apdat_.characters_[0].Draw(g, rectInfo[0]+24, explY, MENU_SHIPPO_HENKOU, explFlame, 100);
                apdat_.GetMyHuman().DrawHuman(g, rectInfo[0]+rectInfo[2]-24, explY, MENU_SHIPPO_HENKOU, explFlame, 100, true, null);
                
                // The reveal clock starts at the delay and is held at 0 until then.
                int easing = frame_ - (delay);
                if(easing < 0)easing = 0;
                // The explanation box opens downward from height 0 to full height over 40 frames,
                // done by clipping the text area.
                int eCFrameH = Graph.Easing(0, explainRectInfo[3], 40, easing, 0);
                g.SetClip(explainRectInfo[0], explainRectInfo[1], explainRectInfo[2], eCFrameH);
                string explainText;
                // Value 1 together with the model check means an existing facility got a higher
                // placement limit; otherwise it is newly placeable.
                if((value1_ == 1)&&(chipModel_.Check(MENU_ZOKUSEI4))){
                    // StringUtil.Replace puts the chip model's name in place of the <0> marker
                    // inside the coloured brackets of the message.
                    explainText = StringUtil.Replace(LT("<co=003CFF>『<0>』</co>の\n設置できる数が\n増えました!!"), chipModel_.name_);
                }else{
                    explainText = StringUtil.Replace(LT("<co=003CFF>『<0>』</co>が\n設置可能になりました!!"), chipModel_.name_);
                }
                // The text is inset 2 pixels on each side, so the width and height passed are the
                // box size minus 4.
                TextLayout.Draw(g, explainText, explainRectInfo[0]+2, explainRectInfo[1]+2, explainRectInfo[2]-(2+2), explainRectInfo[3]-(2+2), AppData.COLOR_BLACK, 4, MENU_SHIPPO_HENKOU);

                // Clears the reveal clip before the prompt icon, so the icon is not cut off by the
                // partly open box.
                g.ClearClip();
                // The "continue" icon appears only once the intro animation has had time to
                // finish.
                if(frame_ >= NEW_BUILDING_END_FRAME){
                    // The continue icon is placed 8 pixels left of and 5 pixels above the
                    // explanation box's lower-right corner.
                    apdat_.resCom_.seb[8].Draw(g, ((explainRectInfo[0]+explainRectInfo[2]) - 8), ((explainRectInfo[1]+explainRectInfo[3]) - 5), apdat_.resCom_.img, -1);
                }

                // A full-screen dismiss touch is added from the first frame, so the player can
                // close the dialog before the animations end.
                surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
                
            }else if (type_ == TYPE.GET_MONEY) {
                string str = LT("お金GET!!");
                int flags = MyFormBase.WNDFLAG_BOX;
                // This branch builds the same framed-art layout as NEW_BUILDING. The differences
                // are the window arguments, the art offset from the window top and the box height.
                int[] ret = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, str, 16, 5, 5, 0);
                int resEvIndex = eventIds_[0];
                int boundW = resEvents_[resEvIndex].seb[0].GetBoundingRect()[2];
                int boundH = resEvents_[resEvIndex].seb[0].GetBoundingRect()[3];
                // The art is centred horizontally in the same way as NEW_BUILDING, but it starts
                // MENU_SHOP_TICKET pixels below the window top.
                int[] rectInfo = new int[]{ret[WNDRET_LEFT] + ((ret[WNDRET_WIDTH] - boundW)/2), ret[WNDRET_TOP] + MENU_SHOP_TICKET, boundW, boundH};
                g.ClipRect(rectInfo[0], rectInfo[1], rectInfo[2], rectInfo[3], true);
                resEvents_[resEvIndex].seb[0].DrawFrame(g, rectInfo[0], rectInfo[1], resEvents_[resEvIndex].img, 0, -1);
                g.PopClip();

                int maxV = boundW;
                int explainBoxH = MENU_ZOKUSEI5;
                // The box height here is MENU_ZOKUSEI5. The reveal clip and the continue icon both
                // follow this height.
                int[] explainRectInfo = apdat_.DrawBox2UVWH(g, rectInfo[0], rectInfo[1]+rectInfo[3]+2, rectInfo[2], explainBoxH, 0);

                g.SetColor(AppData.COLOR_BLACK);

                // The money panel is square, with both sides equal to NEW_BUILDING_END_FRAME.
                int chipW = (NEW_BUILDING_END_FRAME);
                int chipH = (NEW_BUILDING_END_FRAME);
                int tempY = rectInfo[1] + ((rectInfo[3] - chipH)/2);
                int tempX = rectInfo[0] + ((rectInfo[2] - chipW)/2);
                // The gradient square is drawn centred in the art. Its returned rectangle anchors
                // the money number, the one-shot effect and the badge.
                int[] chipRectInfo = apdat_.DrawBuildBackGradation2(g, tempX, tempY, chipW, chipH);

                // value1_ holds the money amount shown in the centre of the panel.
                apdat_.DrawNumMoneyImage(g, 20, string.Empty, value1_, string.Empty, 
                                          chipRectInfo[0]+(chipRectInfo[2]/2), chipRectInfo[1]+(chipRectInfo[3]/2), 0, MENU_SHIPPO_HENKOU);
                // The timing matches NEW_BUILDING: the one-shot effect starts at frame 30, the
                // badge 8 frames later, and the text reveal also counts from 30.
                int delay = 30;
                if((frame_>=delay) && (frame_ < (delay+(apdat_.resCom_.seb[60].GetMaxFrame())))){
                    int frame = frame_ - (delay);
                    apdat_.resCom_.seb[60].DrawFrame(g, chipRectInfo[0]+(chipRectInfo[2]/2), chipRectInfo[1]+(chipRectInfo[3]/2), apdat_.resCom_.img, frame, -1);
                }
                {
                    int d = frame_ - (delay+8);
                    if(d >= 0){
                        // Unlike NEW_BUILDING, this dialog always shows the same badge, because
                        // there is no variant here.
                        d %= apdat_.resCom_.seb[88].GetMaxFrame();
                        // The badge sits 10 pixels above the panel here, against 12 in
                        // NEW_BUILDING.
                        apdat_.resCom_.seb[88].DrawFrame(g, chipRectInfo[0]+chipRectInfo[2]/2, chipRectInfo[1]-10, apdat_.resCom_.img, d, -1);
                    }
                }


                int easing = frame_ - (delay);
                if(easing < 0)easing = 0;

                int eCFrameH = Graph.Easing(0, explainRectInfo[3], 40, easing, 0);
                g.SetClip(explainRectInfo[0], explainRectInfo[1], explainRectInfo[2], eCFrameH);
                string explainText;
                explainText = LT("お金を手にいれました!!");
                // Unlike NEW_BUILDING, the text uses the box rectangle with no inset.
                TextLayout.Draw(g, explainText, explainRectInfo[0], explainRectInfo[1], explainRectInfo[2], explainRectInfo[3], AppData.COLOR_BLACK, 4, MENU_SHIPPO_HENKOU);

                g.ClearClip();
                // The continue icon has the same frame threshold and corner offsets as
                // NEW_BUILDING.
                if(frame_ >= NEW_BUILDING_END_FRAME){
                    apdat_.resCom_.seb[8].Draw(g, ((explainRectInfo[0]+explainRectInfo[2]) - 8), ((explainRectInfo[1]+explainRectInfo[3]) - 5), apdat_.resCom_.img, -1);
                }
                g.ClearClip();

                // The dismiss touch is registered on every frame, so this dialog can also be
                // closed before its animations finish.
                surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
				
            }else if (type_ == TYPE.GET_TICKET || type_ == TYPE.QUEST_CLEAR_BONUS) {
				
                // Phase 0 drives the slide-in and fade; phase 1 drives the idle loop and gates the
                // dismiss touch.
                int frame0 = GetAnimationFrame(frame_, 16, 0);
                int frame1 = GetAnimationFrame(frame_, 16, 1);
                
				// Alpha rises from 10 to 0xFF. Blending is turned on only while the dialog is
				// still partly clear, and the matching reset below uses the same test.
				int frame0a = Graph.Easing(10, (0xFF), 10, frame0, 0);
                if(frame0a != (0xFF)){
                    // Mode 1 takes the panel alpha and its complement. For example, an alpha of
                    // 128 gives SetRenderMode(1, 128, 127). Mode 0 with 0xFF and 0 is the opaque
                    // state that the matching reset restores.
                    g.SetRenderMode(1, frame0a, ((0xFF)-frame0a));
                }

                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                // The panel sprite is drawn at the horizontal screen centre. Every part below is
                // found by adding that sprite part's offsets to tempX and tempY.
                int tempX = VIEW_W/2;
                // The panel drops in from just above the screen (-boundH) to the vertical centre.
                int tempY = Graph.Easing(-boundH, (VIEW_H - boundH)/2, 10, frame0, NEW_BUILDING_END_FRAME);		
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                // In the arrays from GetSprite, elements 6 and 7 are added to the draw position as
                // the part's offset, and elements 4 and 5 are used as its width and height. This
                // branch reads parts 1, 3 and 4 that way.
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                // The badge is centred over part 1 and sits 1 pixel above it. It loops on frame1,
                // so it starts only after phase 0 ends.
                apdat_.resCom_.seb[88].DrawFrame(g, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]-(1), apdat_.resCom_.img, frame1%apdat_.resCom_.seb[88].GetMaxFrame(), -1);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
                
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 4);
                // This clip is pushed and popped at once and encloses no drawing.
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], true);
                g.PopClip();
                // value0_ holds the ticket amount for this dialog.
                apdat_.DrawNumTicketImage(g, MENU_SHOP_GOUSEI, string.Empty, value0_, string.Empty, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]+(pRect[5]/2), 0, MENU_SHIPPO_HENKOU);
                // The two characters stand 60 pixels either side of centre and 87 below the panel
                // top. Dividing frame1 by 2 plays their pose at half speed, and the modulo keeps
                // the index inside the pose's frame count.
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), 100);
                apdat_.GetMyHuman().Draw(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), null);

                // A quest-clear bonus reuses the ticket layout and adds only this headline.
                if(type_ == TYPE.QUEST_CLEAR_BONUS){
                    // The headline is centred on the screen, 35 pixels below the panel top, and is
                    // drawn in black with a white shadow.
                    AppData.DrawStringShadow(g, LT("Sランククリアボーナス"), VIEW_W/2, tempY+35, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 2);
                }
                // Part 3 holds the message. The continue icon below is also placed from this
                // part's lower-right corner.
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                string explainText;
                explainText = LT("チケットを手に入れた!!");
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);


                // Restores opaque drawing, so the prompt icon and any later drawing are not
                // blended.
                if(frame0a != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                // The dismiss touch is added only once phase 1 has started, which blocks closing
                // during the slide-in.
                if(frame1 > 0){
                    // The icon sits 3 pixels left of and 2 pixels above part 3's lower-right
                    // corner.
                    apdat_.resCom_.seb[8].Draw(g, ((tempX+pRect[6]+pRect[4])-(3)), ((tempY+pRect[7]+pRect[5])-(2)), apdat_.resCom_.img, -1);
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
                }
            }else if (type_ == TYPE.GET_FRIEND_POINT) {
				
                // This branch uses the same slide-in, fade and phase layout as the ticket branch.
                // Only the number drawer, its first argument and the message differ.
                int frame0 = GetAnimationFrame(frame_, 16, 0);
                int frame1 = GetAnimationFrame(frame_, 16, 1);
                
				int frame0a = Graph.Easing(10, (0xFF), 10, frame0, 0);
                if(frame0a != (0xFF)){
                    g.SetRenderMode(1, frame0a, ((0xFF)-frame0a));
                }
				
                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                int tempX = VIEW_W/2;
                int tempY = Graph.Easing(-boundH, (VIEW_H - boundH)/2, 10, frame0, NEW_BUILDING_END_FRAME);		
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                apdat_.resCom_.seb[88].DrawFrame(g, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]-(1), apdat_.resCom_.img, frame1%apdat_.resCom_.seb[88].GetMaxFrame(), -1);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
				
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 4);
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], true);
                g.PopClip();
                // value0_ is again the amount, here drawn with the friend-point number style,
                // centred in part 4.
                apdat_.DrawNumFriendPointImage(g, MENU_MACHI, string.Empty, value0_, string.Empty, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]+(pRect[5]/2), 0, MENU_SHIPPO_HENKOU);
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), 100);
                apdat_.GetMyHuman().Draw(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), null);
				
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                string explainText;
                explainText = LT("フレンドポイントを\n手に入れた!!");
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);


                if(frame0a != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                // As in the ticket branch, the icon and the dismiss touch wait until phase 1
                // begins.
                if(frame1 > 0){
                    apdat_.resCom_.seb[8].Draw(g, ((tempX+pRect[6]+pRect[4])-(3)), ((tempY+pRect[7]+pRect[5])-(2)), apdat_.resCom_.img, -1);
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
                }
                
            }else if (type_ == TYPE.GET_RESEARCH_POINT || type_ == TYPE.GET_RESEARCH_POINT2) {
				
                // This branch has the same layout as the ticket and friend-point dialogs. It adds
                // an optional replacement character on the right and an optional replacement
                // message.
                int frame0 = GetAnimationFrame(frame_, 16, 0);
                int frame1 = GetAnimationFrame(frame_, 16, 1);
                
				int frame0a = Graph.Easing(10, (0xFF), 10, frame0, 0);
                if(frame0a != (0xFF)){
                    g.SetRenderMode(1, frame0a, ((0xFF)-frame0a));
                }
				
                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                int tempX = VIEW_W/2;
                int tempY = Graph.Easing(-boundH, (VIEW_H - boundH)/2, 10, frame0, NEW_BUILDING_END_FRAME);		
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                apdat_.resCom_.seb[88].DrawFrame(g, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]-(1), apdat_.resCom_.img, frame1%apdat_.resCom_.seb[88].GetMaxFrame(), -1);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
				
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 4);
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], true);
                g.PopClip();
                // The heart count from value0_ is centred in part 4.
                apdat_.DrawNumResearchPointImage2(g, MENU_TOWN_INFO, string.Empty, value0_, string.Empty, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]+(pRect[5]/2), 0, MENU_SHIPPO_HENKOU);
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), 100);
				// A human set on the dialog replaces the player's own character in the picture.
				game.Human human = apdat_.GetMyHuman();
                if(this.human_ != null){
                    human = human_;
                }
                // The chosen human takes the right-hand spot that the other pop-ups give to the
                // player's human.
                human.Draw(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), null);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                string explainText = null;
                // Custom text, when set, replaces the default heart-count message.
                if(text_ != null){
                    explainText = text_;
                }else{
                    // JString.ValueOf turns value0_ into text for the <0> marker in the default
                    // message.
                    explainText = StringUtil.Replace(LT("ハートを<co=25,85,255><0></co>\n手に入れた!!"), JString.ValueOf(value0_));
                }
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);


                if(frame0a != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                // The close timing is the same as in the other reward pop-ups.
                if(frame1 > 0){
                    apdat_.resCom_.seb[8].Draw(g, ((tempX+pRect[6]+pRect[4])-(3)), ((tempY+pRect[7]+pRect[5])-(2)), apdat_.resCom_.img, -1);
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
                }
                
            }else if (type_ == TYPE.GET_SOUKO || type_ == TYPE.HOUCHI_SOUKO_TAMATTA) {
				
                // Uses a 10-frame phase length, shorter than the 16 used by the reward pop-ups
                // above.
                int frame0 = GetAnimationFrame(frame_, 10, 0);
                int frame1 = GetAnimationFrame(frame_, 10, 1);
				
				// The intro alpha goes from 10 up to 0xFF over 10 frames of phase 0.
				int frame0a = Graph.Easing(10, (0xFF), 10, frame0, 0);
                // While a feed transition is running, its alpha overrides the intro alpha.
                if(feedAlpha != (0xFF)){
                    frame0a = feedAlpha;
                }
                // Blending is turned on here only when the final alpha, from the intro or the
                // feed, is below 0xFF. The reset after the touch registration uses the same test.
                if(frame0a != (0xFF)){
                    g.SetRenderMode(1, frame0a, ((0xFF)-frame0a));
                }
                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                int tempX = VIEW_W/2;
                // The panel settles 10 pixels up to centre. During feed-out it sinks up to 16
                // pixels over 8 frames.
                int tempY = ((VIEW_H - boundH)/2) + Graph.Easing(10, 0, 10, frame0, NEW_BUILDING_END_FRAME);
                if(IsFeedOut()){
                    tempY += Graph.Easing(0, 16, 8, GetFeedOutFrame(), 0);
                }
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                string explainText;
                // The header word in part 1 depends on which of the two storage types is shown.
                if(type_ == TYPE.GET_SOUKO){
                    explainText = LT("報告");
                }else{
                    explainText = LT("おしらせ");
                }
                // The header is drawn in white on part 1 of the panel sprite.
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_WHITE, 0, MENU_SHIPPO_HENKOU);
                if(type_ == TYPE.HOUCHI_SOUKO_TAMATTA){
                    // The idle-storage notice reads its body text from save string slot 0. It
                    // assumes save data and that slot are set whenever this type is shown.
                    TextLayout.Draw(g, (string) apdat_.save_.strs[0], tempX+pRect[6], tempY+pRect[7]+MENU_SHOP_GATYA, pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                }

                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
                
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 4);
                // The clip keeps seb[209] inside part 4, and it is popped at once after that
                // single draw.
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], true);
                apdat_.resCom_.seb[209].DrawFrame(g, tempX+pRect[6], tempY+pRect[7], apdat_.resCom_.img, 0, -1);
                g.PopClip();
                // The characters use the same positions and half-speed pose as the reward pop-ups,
                // driven by this branch's 10-frame phase 1.
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), 100);
                apdat_.GetMyHuman().Draw(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame1/2%apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), null);
                
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                // The body message in part 3 also depends on the type.
                if(type_ == TYPE.GET_SOUKO){
                    explainText = LT("倉庫の中身をGET!");
                }else{
                    explainText = LT("放置中にお金とアイテムが\n倉庫にたまっていますよ!!");
                }
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 1, MENU_SHIPPO_HENKOU);


                // The dismiss touch waits for phase 1, the same as the reward pop-ups.
                if(frame1 > 0){
                    // The continue icon is 3 pixels in from part 3's right edge and sits on its
                    // bottom edge, with no upward offset.
                    apdat_.resCom_.seb[8].Draw(g, ((tempX+pRect[6]+pRect[4])-(3)), tempY+pRect[7]+pRect[5], apdat_.resCom_.img, -1);
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
                }
                // The blend reset comes after the prompt icon here, so the icon fades together
                // with the panel.
                if(frame0a != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                
            }else if (type_ == TYPE.MATOMETE_URU) {
                // value1_ is the item index, and value2_ is the quantity chosen to sell.
                data.ItemData itemData = apdat_.itemData_[value1_];
                // The panel has no intro animation. It is drawn centred from the first frame.
                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                int tempX = VIEW_W/2;
                int tempY = ((VIEW_H - boundH)/2);
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                // The title goes in part 1 in white and the item name in part 2 in black.
                TextLayout.Draw(g, LT("まとめて売る"), tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_WHITE, 0, MENU_SHIPPO_HENKOU);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
                TextLayout.Draw(g, itemData.name_, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                // アイテム
                itemData.Draw(g, tempX-18, tempY+MENU_SHOP_HIROBA, false, true);
				
                // Dividing frame_ by 4 plays the characters' pose at quarter speed, and maxFrame
                // keeps the index in range.
                int maxFrame = apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame();
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame_/4%maxFrame, 100);
                apdat_.GetMyHuman().DrawHuman(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame_/4%maxFrame);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                // Shows the chosen amount over the stock held, for example 3/12.
                apdat_.DrawSlushNum(g, MENU_SHOP_GOUSEI, tempX+pRect[6]+(pRect[4]/2), tempY+pRect[7]+(pRect[5]/2), value2_, itemData.GetStock(), string.Empty, MENU_SHIPPO_HENKOU);
                // The left and right arrows share the DLGPAGE2 key. Each is told apart by its
                // sprite frame and id (3/16 on the left, 1/18 on the right), and their margins
                // widen the touch area outward.
                surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE2, tempX+pRect[6]+10, tempY+pRect[7]+(7+11-5), 
                                            apdat_.resCom_.seb[9], 3, 16, TouchOption.Create().Margin((pRect[5]/2)-10, (pRect[5]/2), (pRect[5]/2), (pRect[5]/2)));
                // The right arrow is placed 10 pixels in from part 3's right edge, mirroring the
                // left arrow.
                surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE2, tempX+pRect[6]+pRect[4]-10, tempY+pRect[7]+(7+11-5), 
                                            apdat_.resCom_.seb[9], 1, 18, TouchOption.Create().Margin((pRect[5]/2), (pRect[5]/2)-10, (pRect[5]/2), (pRect[5]/2)));
				
                // The price button is 90 pixels wide and is centred horizontally. It is also
                // centred vertically within the bottom band of height MENU_RITAIYA.
                int tckW = 90;
                int tckH = MENU_SHOP_BUILDING;
                int tckX = (VIEW_W-tckW)/2;
                int tckY = VIEW_H - MENU_RITAIYA + (MENU_RITAIYA-tckH)/2;
                apdat_.resInterface_.seb[17].DrawFrame(g, tckX, tckY, apdat_.resInterface_.img, 0, -1);
                // Font size 10 is pushed only for the label and price, and it is popped before the
                // touch is registered.
                g.PushFont(10);
                TextLayout.Draw(g, LT("買取価格"), tckX, tckY+5, tckW, tckH-2, AppData.COLOR_WHITE, 1, 18);
				// The sale price is quantity times the unit buy-back price. For example, 3 x 150 =
				// 450.
				apdat_.DrawNumMoneyImage(g, MENU_SHOP_GOUSEI, string.Empty, value2_*itemData.GetKaitoriKakaku(), string.Empty, tckX+tckW/2, tckY+tckH-5, 0, BUILD_H);
                g.PopFont();
                // The sell button reports id 0x74 under BOX_ARC.
                surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, tckX, tckY, tckW, tckH, 0x74, TouchOption.Create().Margin(0, 0, 0, 0));
				
			}else if (type_ == TYPE.TOCHI_HIROGERU) {
				
                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                // 36 pixels of extra height leave room for the button row under the panel.
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3]+36;
                int tempX = VIEW_W/2;
                int tempY = ((VIEW_H - boundH)/2);
                // ft holds the vertical offset from the feed state. It is 0 when no feed is
                // running, so the panel then rests centred.
                int ft = 0;
                if(IsFeedIn()){
                    // Feed-in slides from 16 pixels down to 0 over 8 frames. Feed-out first pops
                    // up 4 pixels for 3 frames, then slides down 16.
                    ft = Graph.Easing(16, 0, 8, GetFeedInFrame(), 50);
                }
                // Feed-out frames 0 to 2 take 4 off ft. From frame 3 on, ft is replaced by a 0 to
                // 16 slide over 5 frames.
                if(IsFeedOut()){
                    if(GetFeedOutFrame() < 3){
                        ft -= 4;
                    }else{
                        ft = Graph.Easing(0, 16, 5, GetFeedOutFrame()-3, 50);
                    }
                }
                // Adding ft after the centring moves the whole panel, its parts and the button row
                // together.
                tempY += ft;
                // The feed alpha applies to everything up to the matching reset at the end of the
                // branch, buttons included.
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                }
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                TextLayout.Draw(g, LT("確認"), tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_WHITE, 0, 2);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
                
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 4);
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], true);
                // The four tiles use the fixed chip model at index 11 and are clipped to part 4.
                // They are drawn at x offsets -40, -3, -24 and 13 from centre, in two pairs 37
                // pixels apart.
                data.ChipModel chipModel = apdat_.chipModels_[11];
                ResourceManager gchip = chipModel.GetResourceManager();
                gchip.seb[chipModel.seb_].DrawFrame(g, tempX-(40), tempY+pRect[7]+pRect[5]+10-MENU_SHOP_BUILDING, gchip.img, 0, 0);
                gchip.seb[chipModel.seb_].DrawFrame(g, tempX-(40)+37, tempY+pRect[7]+pRect[5]+10-MENU_SHOP_BUILDING, gchip.img, 0, 0);
                gchip.seb[chipModel.seb_].DrawFrame(g, tempX-(24), tempY+pRect[7]+pRect[5]+10-MENU_SHOP_BUILDING, gchip.img, 0, 0);
                gchip.seb[chipModel.seb_].DrawFrame(g, tempX-(24)+37, tempY+pRect[7]+pRect[5]+10-MENU_SHOP_BUILDING, gchip.img, 0, 0);
                g.PopClip();
                // The characters here use pose 10 at frame 0, so they stand still, unlike in the
                // reward pop-ups.
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, 10, 0, 100);
                apdat_.GetMyHuman().Draw(g, tempX+(60), tempY+87, 10, 0, null);
                
                // sc is the number colour argument. It is 20 by default and MENU_SHOP_TICKET when
                // money falls short.
                int sc = 20;
                // Shows the cost in the "not enough" colour when money is below the land-expansion
                // cost.
                if(apdat_.GetMoney() < chipModel_.kounyuuHiyou_){
                    sc = MENU_SHOP_TICKET;// 足りない色
                }
                // The cost comes from the form's chipModel_, not from the model at index 11 drawn
                // above. It is centred at the screen centre, 42 pixels below the panel top.
                apdat_.DrawNumMoneyImage(g, sc, string.Empty, chipModel_.kounyuuHiyou_, string.Empty, tempX, tempY+42, 0, MENU_SHIPPO_HENKOU);
                
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                string explainText;
                explainText = LT("開拓しますか？？");
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                
                // Only the two label strings set the button count. Adding a label adds a button,
                // and the layout and touch ids follow it.
                string[] labels = new string[]{LT("開拓する"), LT("戻る")};
                int itemW = 90;
                int itemH = 31;
                int itemW2 = itemW+(6);
                // Centres the buttons with only the gaps between them counted. For 2 buttons:
                // total = 2*96 - 6 = 186, so x0 = (VIEW_W - 186)/2.
                int itemX0 = (VIEW_W - (itemW2*labels.Length) + (itemW2-itemW))/2;
                // The button row is aligned to the bottom of the enlarged panel height, filling
                // the 36 extra pixels.
                int itemY0 = tempY+boundH - itemH;
                for(int i = 0; i < labels.Length; i++){
                    apdat_.resInterface_.seb[17].DrawFrame(g, itemX0 + (itemW2 * i), itemY0, apdat_.resInterface_.img, 0, -1);
                    TextLayout.Draw(g, labels[i], itemX0 + (itemW2 * i), itemY0, itemW, itemH, AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
                    // The low bits carry the button index (0 = expand, 1 = back), under the
                    // 0x00020000 tag.
                    surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, (itemX0 + (itemW2 * i)), itemY0, itemW, itemH, 0x00020000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
                }

                // This reset matches the feed blend turned on before the panel was drawn.
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
				
			}else if (type_ == TYPE.ZISSEKI) {
				
                int[] ret = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("実績"), 16, 5, 5, 0);
                // Blending starts only after DrawWindow, so the window frame is drawn opaque and
                // only its contents fade.
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                }
                // This header sprite is centred horizontally, 26 pixels below the window top.
                apdat_.resInterface_.seb[128].DrawFrame(g, ret[WNDRET_LEFT] + (ret[WNDRET_WIDTH]/2), ret[WNDRET_TOP]+26, apdat_.resInterface_.img, 0, -1);
                apdat_.DrawSebScale2(g, ret[WNDRET_LEFT] + MENU_ZOKUSEI_HENKOU, ret[WNDRET_TOP] + MENU_URANAI, apdat_.resCom_.seb[90], 0, 300);
               
				// The current achievement rank from ZissekiRankData is drawn at a fixed position
				// in the window.
				apdat_.DrawNumImageScale(g, 39, string.Empty, data.ZissekiRankData.GetZissekiRank(), string.Empty, ret[WNDRET_LEFT] + 145, ret[WNDRET_TOP] + MENU_TOWN_INFO, 0, 2, 200);
                // The stats box is 218 pixels wide and centred in the window. Its three 13-pixel
                // rows are then striped white, light green and white, starting 2 pixels inside.
                int[] REC = apdat_.DrawBox2UVWH(g, ret[WNDRET_LEFT]+((ret[WNDRET_WIDTH]-218)/2), ret[WNDRET_TOP]+MENU_ZOKUSEI2, 218, MENU_MACHI, 0);
                g.SetColor(AppData.COLOR_WHITE);
                g.FillRect(REC[0]+2, REC[1]+2, REC[2]-4, 13);
                g.FillRect(REC[0]+2, REC[1]+2+13*2, REC[2]-4, 13);
                g.SetColor(212,255,219);
                g.FillRect(REC[0]+2, REC[1]+2+13, REC[2]-4, 13);
                
                g.PushFont(10);
                
				int uiOffset = 0;
				int uiOffset2 = 0;
				// English labels are longer, so the text is moved left and the numbers right.
				if(Language.English()){
					uiOffset = -(14);
					uiOffset2 = 28;
				}
				
                // Rows 0, 1 and 2 use frames 0, 1 and 2 of seb[130] as their icons. The labels
                // start 12 pixels to the right of each icon.
                apdat_.resInterface_.seb[130].DrawFrame(g, REC[0]+18+uiOffset, REC[1]+3, apdat_.resInterface_.img, 0, -1);			
                g.SetColor(AppData.COLOR_BLACK);
                g.DrawString(LT("達成した実績の数"), REC[0]+30+uiOffset, REC[1]+4, 1);
                // The NUM_KO suffix is added only in Japanese. Other languages show the bare
                // number.
                apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, data.ZissekiRankData.GetTotalZissekiNum(), Language.Japanese() ? AppData.NUM_KO : string.Empty, REC[0]+REC[2]-30+uiOffset2, REC[1]+4, 0, 4);
                
                apdat_.resInterface_.seb[130].DrawFrame(g, REC[0]+18+uiOffset, REC[1]+3+13, apdat_.resInterface_.img, 1, -1);
                g.SetColor(AppData.COLOR_BLACK);
                g.DrawString(LT("次のランクまで"), REC[0]+30+uiOffset, REC[1]+3+13*1+1, 1);
                // At max rank, a fixed glyph frame replaces the remaining count.
                if(data.ZissekiRankData.IsMaxRank()){
                    // At max rank, frame 10+3 of this number sprite is drawn in place of the
                    // count, shifted 8 pixels left.
                    apdat_.resNum_.seb[MENU_SHOP_GOUSEI].DrawFrame(g, REC[0]+REC[2]-30-8+uiOffset2, REC[1]+3+13*1+1, apdat_.resNum_.img, 10+3, -1);
                }else{
                    apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, data.ZissekiRankData.GetZissekiNumNokori(), Language.Japanese() ? AppData.NUM_KO : string.Empty, REC[0]+REC[2]-30+uiOffset2, REC[1]+3+13*1+1, 0, 4);
                }
				
                apdat_.resInterface_.seb[130].DrawFrame(g, REC[0]+18+uiOffset, REC[1]+3+13*2, apdat_.resInterface_.img, 2, -1);			
                g.SetColor(AppData.COLOR_BLACK);
                g.DrawString(LT("達成報酬"), REC[0]+30+uiOffset, REC[1]+3+13*2+1, 1);
                g.SetColor(AppData.COLOR_BLUE);
                // The reward description comes from the current rank's data and is drawn in blue
                // on the third row.
                g.DrawString(data.ZissekiRankData.GetZissekiRankData().explain_, REC[0]+REC[2]-30+uiOffset2, REC[1]+3+13*2+1, 4);
                
                g.PopFont();
                
                // 実績カテゴリボタン
                short[] buttonRect = apdat_.resInterface_.seb[12].GetBoundingRect(6);
                // The button size comes from frame 6 of seb[12], which is the frame drawn for each
                // button.
                int bw = buttonRect[2];
                int bh = buttonRect[3];
                string[] labels = new string[]{LT("戦い"), LT("町"), LT("フレンド"), LT("その他")};
                for(int i = 0; i < (labels.Length); i++){
                    // The buttons form a 2x2 grid: index%2 gives the column and index/2 the row,
                    // with a 2-pixel gap.
                    int buttonX = ret[WNDRET_LEFT] + (11+(i%2)*(bw+2));
                    int buttonY = ret[WNDRET_TOP] + (109+(i/2)*(bh+2));
                    apdat_.resInterface_.seb[12].DrawFrame(g, buttonX, buttonY, apdat_.resInterface_.img, 6, -1);
                    g.PushFont(10);
                    g.SetColor(AppData.COLOR_WHITE);
                    // textW is the label width plus 16 pixels for the icon, and the icon and label
                    // are centred as a pair. For example, with bw 100 and a label 40 wide, textW
                    // is 56, the icon goes 22 pixels in and the text 38 pixels in.
                    int textW = g.StringWidth(labels[i])+16;
                    g.DrawString(labels[i], (buttonX+((bw-textW)/2)+(16)), (buttonY+(6)+1), 1);
                    // The category icons are frames 3 to 6 of seb[130], one for each button index.
                    apdat_.resInterface_.seb[130].DrawFrame(g, buttonX+((bw-textW)/2), buttonY+(5+1), apdat_.resInterface_.img, 3+i, -1);
                    g.PopFont();

                    apdat_.resCom_.seb[207].DrawFrame(g, buttonX+12, buttonY+MENU_TOWN_INFO, apdat_.resCom_.img, 0, -1);
                    // Shows achieved over discovered for each category.
                    apdat_.DrawSlushNum(g, 20, buttonX+BUILD_H, buttonY+MENU_URANAI, data.ZissekiRankData.GetTasseiNum(i), data.ZissekiRankData.GetFindNum(i), AppData.NUM_KO, 2);
                    // The touch id carries the category index, 0 to 3, in its low bits, under the
                    // 0x00020000 tag.
                    surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, buttonX, buttonY, bw, bh, 0x00020000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
                }
				
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                
				
			}else if (type_ == TYPE.ZISSEKI_LIST) {
                
                
                // value0_ selects the category name used in the window title. This window is drawn
                // with the box flag, so the list and tabs are placed from the WNDRET_BOX_ entries.
                int[] ret = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, StringUtil.Replace(LT("実績 <0>"), data.ZissekiData.NAME_TEXT[value0_]), 10, MENU_TOWN_INFO, 8, MyFormBase.WNDFLAG_BOX);
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                }

                // value0_ picks the category name in the title and must be a valid index into
                // NAME_TEXT.
                int listY = ret[WNDRET_BOX_TOP]+(3);
                int listX = ret[WNDRET_BOX_LEFT]+(6);
                int maxViewH = numMaxViewH_;
                int scrollOption = (2);
                // ScrollList is called every frame before the list geometry below is used.
                ScrollList(40, scrollOption, false, false);
				
                // 実績カテゴリ
                {
                    string[] labels = new string[]{LT("未達成"), LT("達成"), LT("すべて")};
                    // btnW is the box width divided evenly among the tabs, with the remainder left
                    // over.
                    int btnW = (ret[WNDRET_BOX_WIDTH])/labels.Length;
                    int btnH = 20;
                    // The loop runs from last to first. The last tab is widened by 1 to make up
                    // for the integer division, because a 220-wide box split into 3 gives 73*3 =
                    // 219.
                    for(int i = (labels.Length-1); i >= 0; i--){
                        int w = btnW;
                        
                        if(i==(labels.Length-1)){
                            w++;//微調整
                        }
                    
                        // Each tab sits directly above the list box, at its index times btnW from
                        // the left.
                        int x = ret[WNDRET_BOX_LEFT]+(i*btnW);
                        int y = ret[WNDRET_BOX_TOP]-btnH;
                        int color11 = Graphics.GetColorOfRGB(198,242,213);
                        int[] pRect1;
                        // The selected tab (page_) uses the highlighted gradient.
                        if(i == page_){
                            // The selected tab and the others use two different four-colour
                            // gradients. The rectangle returned by DrawGradationBox gives the
                            // tab's touch area and text area.
                            pRect1 = AppData.DrawGradationBox(g, x, y, w, btnH,
                                                            Graphics.GetColorOfRGB(9, 40, MENU_SHOP_TICKET),
                                                            Graphics.GetColorOfRGB(179, 175, 56),
                                                            Graphics.GetColorOfRGB(MENU_TOWN_INFO, 131, 78),
                                                            Graphics.GetColorOfRGB(MENU_SHOP_GATYA, 85, 50), 0);
                        }else{
                            pRect1 = AppData.DrawGradationBox(g, x, y, w, btnH,
                                                            Graphics.GetColorOfRGB(BUILD_W, 84, 76),
                                                            Graphics.GetColorOfRGB(146, 105, 69),
                                                            Graphics.GetColorOfRGB(SOUBI_LIST3_W, 115, 85),
                                                            Graphics.GetColorOfRGB(122, 100, 86), 0);
                        }
                        if(i < (labels.Length)){	
                            // Tab touches use the 0x000E0000 tag with the tab index in the low
                            // bits, under GRADATION_PAGE.
                            surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, pRect1[0], pRect1[1], pRect1[2], pRect1[3], 0x000E0000|i, TouchOption.Create().Margin(0, 0, 0, 0));
                            int tc = AppData.COLOR_WHITE;
                            if(i != page_){
                                tc = AppData.COLOR_WHITE;
                            }
                            string label = labels[i];
                            g.PushFont(10);
                            // In Japanese the first tabs use the full tab width. In other
                            // languages they are inset 14 pixels to clear the icon. The last tab
                            // always uses the full width.
                            if(Language.Japanese() && i < (labels.Length)-1){
                                TextLayout.Draw(g, label, pRect1[0], pRect1[1], pRect1[2], pRect1[3], tc, 0, MENU_SHIPPO_HENKOU);
                            }else if(i < (labels.Length)-1){
                                TextLayout.Draw(g, label, pRect1[0]+(14), pRect1[1], pRect1[2]-(14), pRect1[3], tc, 0, MENU_SHIPPO_HENKOU);
                            }else{
                                TextLayout.Draw(g, label, pRect1[0], pRect1[1], pRect1[2], pRect1[3], tc, 0, MENU_SHIPPO_HENKOU);
                            }
                            g.PopFont();
                            // Tab icons are frames 7, 8 and 9 of seb[130], drawn 2 pixels inside
                            // each tab.
                            apdat_.resInterface_.seb[130].DrawFrame(g, pRect1[0]+2, pRect1[1]+2 , apdat_.resInterface_.img, 7+i, -1);
                            // ary1_ holds one list per tab, and the badge shows how many entries
                            // that tab has.
                            java.util.Vector tlist = (java.util.Vector) ary1_.ElementAt(i);
                            apdat_.DrawNumImage(g, 8, string.Empty, tlist.Size(), string.Empty, pRect1[0]+pRect1[2]-1, pRect1[1]+1, 0, 4);
                        }
                    }
                }
				
                int listW = 0; // 縦スクロールバー
                int listH = listViewH_;
				
                int v = GetLinesNum(); // 行数
                // Each row is 40 pixels high plus a 2-pixel gap, and the trailing gap is dropped.
                // For example, 5 rows give 208.
                int maxH = v * 42-2;
                
                // The scrollbar gets the negated touchScroll_ as its position, along with maxH for
                // the content height and listH for the visible height.
                apdat_.DrawVerticalScroll00(g, listX+ZISSEKI_LIST_STEP_X, listY, 8, listH+(listW), -touchScroll_, maxH, listH);
                // The clip spans the whole width, limited vertically to the list, and is popped
                // after the rows.
                g.ClipRect(0, listY, VIEW_W, listViewH_, true);

                // On the first touch, a screen-wide drag area catches the drag wherever it starts;
                // after that, dragging is limited to the list area.
                if(view_.CheckFirstTouch(18)){
                    surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, (-(1000)), (-(1000)), 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
                }else{
                    surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, listX, listY, ZISSEKI_LIST_STEP_X, listH, 0, TouchOption.Drag(1, 1).Flag(1));
                }

                // Rows are drawn from the selected tab's list.
                java.util.Vector tList = (java.util.Vector) ary1_.ElementAt(page_);
                for(int i = 0;i < numElements_;i++){ // 行
                    // Column i % numMaxViewW_ steps by ZISSEKI_LIST_STEP_X, and row i /
                    // numMaxViewW_ steps by 42 and is shifted by touchScroll_. For example, with
                    // one column and i = 3, y = listY + 126 + touchScroll_.
                    int x = listX+(i)%numMaxViewW_*ZISSEKI_LIST_STEP_X;
                    int y = listY+(i)/numMaxViewW_*42+touchScroll_;

                    // Only rows within one row of the visible window are drawn; the rest are
                    // skipped, which keeps long lists cheap.
                    if((i)/numMaxViewW_ < scrollValue_-(1) || i/numMaxViewW_ > scrollValue_+numMaxViewH_+1){
                        continue;
                    }

                    // Rows are read from tList by index, so numElements_ is expected to be no
                    // larger than the selected tab's list size.
                    data.ZissekiData item = (data.ZissekiData)tList.ElementAt(i);
                    // State 1 means in progress and shows current progress; other states show the
                    // achieved style and icon.
                    if(item.state_ == 1){
                        apdat_.resInterface_.seb[19].DrawFrame(g, x, y, apdat_.resInterface_.img, 4, -1);
                    }else{
                        apdat_.resInterface_.seb[19].DrawFrame(g, x, y, apdat_.resInterface_.img, 3, -1);
                        apdat_.resCom_.seb[213].DrawFrame(g, x+(8), y+(10), apdat_.resCom_.img, 0, -1);
                    }
                    g.PushFont(10);
                    g.SetColor(AppData.COLOR_WHITE);
                    // The explanation and the condition text share the row's first line, 30 pixels
                    // in from each side.
                    g.DrawString(item.GetExplainText(), x+(30), y+(6), 1);
                    g.DrawString(item.GetTermText(false), x+199-(30), y+(6), 4);
                    if(item.state_ == 1){
                        g.SetColor(AppData.COLOR_BLACK);
                        g.DrawString(LT("現在"), x+(30), y+MENU_SHOP_TICKET, 1);
                        // In-progress rows show their current value on the second line, while
                        // achieved rows show only the achieved label.
                        g.DrawString(item.GetGenzaiText(), x+199-(30), y+MENU_SHOP_TICKET, 4);
                    }else{
                        g.SetColor(AppData.COLOR_BLUE);
                        g.DrawString(LT("達成"), x+(30), y+MENU_SHOP_TICKET, 1);
                    }
                    g.PopFont();
                    // A row's touch is clipped to the list area, so rows scrolled half out of view
                    // cannot be tapped outside it.
                    AddScrollListTouch(g, x, y, 199, 40, listY, listH, i, 5);
                }
                // This pop matches the list clip pushed before the rows.
                g.PopClip();
				
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                
            }else if (type_ == TYPE.GET_ITEM) {
				
                // This branch uses 10-frame phases, and both the slide and the text reveal count
                // from phase 0.
                int frame0 = GetAnimationFrame(frame_, 10, 0);
                int frame1 = GetAnimationFrame(frame_, 10, 0);
                // value1_ indexes the item and value2_ is the count shown in the message.
                data.ItemData itemData = apdat_.itemData_[value1_];
				
                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                int tempX = VIEW_W/2;
                // The panel slides down from 10 pixels above its centred position over 10 frames.
                int tempY = ((VIEW_H - boundH)/2) + Graph.Easing(-10, 0, 10, frame0, NEW_BUILDING_END_FRAME);
				// The alpha rises from MENU_ZOKUSEI4 to 0xFF. Here the blend is set on every
				// frame, and the unconditional reset further down pairs with it.
				int eFrameA = Graph.Easing(MENU_ZOKUSEI4, (0xFF), 10, frame0, NEW_BUILDING_END_FRAME);
                g.SetRenderMode(1, eFrameA, ((0xFF)-eFrameA));
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                TextLayout.Draw(g, LT("アイテムGET!!"), tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_WHITE, 0, MENU_SHIPPO_HENKOU);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);
                TextLayout.Draw(g, itemData.name_, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                // アイテム
                itemData.Draw(g, tempX-18, tempY+MENU_SHOP_HIROBA, false, true);
				
                int maxFrame = apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame();
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame_/4%maxFrame, 100);
                apdat_.GetMyHuman().DrawHuman(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame_/4%maxFrame);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                // The text clip opens from 0 to part 3's full height over 10 frames.
                int eFrameH = Graph.Easing(0, pRect[5], 10, frame1, 0);
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], eFrameH, true);
                // A count of 0 switches to the generic message that has no number.
                string explainText = StringUtil.Replace(LT("<0>個手に入れました!!"), JString.ValueOf(value2_));
                if(value2_==0){
                    explainText = LT("アイテムを手に入れました!!");
                }
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                g.PopClip();
				
				// This reset runs on every frame, matching the unconditional blend set at the top
				// of the branch.
				g.SetRenderMode(0, (0xFF), 0);
                // The continue icon and the dismiss touch appear from frame 20, and this touch is
                // registered without a TouchOption.
                if(frame_ >= 20){
                    apdat_.resCom_.seb[8].Draw(g, (tempX+pRect[6]+pRect[4]), ((tempY+pRect[7]+pRect[5])-5), apdat_.resCom_.img, -1);
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
                }
            }else if (type_ == TYPE.GET_HUKUSOU) {
                int frame0 = GetAnimationFrame(frame_, 10, 0);
                int frame1 = GetAnimationFrame(frame_, 10, 0);

                int boundW = apdat_.resInterface_.seb[60].GetBoundingRect()[2];
                int boundH = apdat_.resInterface_.seb[60].GetBoundingRect()[3];
                int tempX = VIEW_W/2;
                int tempY = ((VIEW_H - boundH)/2) + Graph.Easing(-10, 0, 10, frame0, NEW_BUILDING_END_FRAME);
                int eFrameA = Graph.Easing(MENU_ZOKUSEI4, (0xFF), 10, frame0, NEW_BUILDING_END_FRAME);
                g.SetRenderMode(1, eFrameA, ((0xFF)-eFrameA));
                apdat_.resInterface_.seb[60].DrawFrame(g, tempX, tempY, apdat_.resInterface_.img, 0, -1);
                int[] pRect = apdat_.resInterface_.seb[60].GetSprite(0, 1);
                TextLayout.Draw(g, LT("服装GET!!"), tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_WHITE, 0, MENU_SHIPPO_HENKOU);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 2);

                // Dividing update_ by 10 and taking it modulo 2 switches between 0 and 1 every 10
                // updates, so the badge bobs between 2 and 3 pixels above part 2.
                apdat_.resCom_.seb[89].DrawFrame(g, tempX+pRect[6]+pRect[4]/2, tempY+pRect[7]-(2+update_/10%2), apdat_.resCom_.img, 0, -1);

                data.BodyData bodyData = null;
                data.HeadData headData = null;
                data.HairData hairData = null;
                data.BoushiData boushiData = null;
                data.ShippoData shippoData = null;
                // value1_ indexes the outfit in gatyaData_. Each of its part indices either names
                // an entry in the matching data table or is -1.
                data.GatyaData gatyaData = apdat_.gatyaData_[value1_];
                // A part index of -1 means the outfit leaves that slot empty.
                if(gatyaData.body_ != -1){
                    bodyData = apdat_.bodyData_[gatyaData.body_];
                }
                if(gatyaData.head_ != -1){
                    headData = apdat_.headData_[gatyaData.head_];
                }
                if(gatyaData.hair_ != -1){
                    hairData = apdat_.hairData_[gatyaData.hair_];
                }
                if(gatyaData.boushi_ != -1){
                    boushiData = apdat_.boushiData_[gatyaData.boushi_];
                }
                if(gatyaData.shippo_ != -1){
                    shippoData = apdat_.shippoData_[gatyaData.shippo_];
                }
                
                game.Human human = apdat_.GetMyHuman();
                // A shadow is drawn first, under the outfit preview, at the same point the
                // character stands on.
                apdat_.DrawShadow(g, human.characterIndex_, tempX, tempY+(84), 10, 0, 0, 100);
                // A missing body or head is drawn with a placeholder sprite, so the preview never
                // shows a headless or bodiless figure.
                if(bodyData == null){
                    apdat_.DrawSebScale2(g, tempX, tempY+84+2, apdat_.resCom_.seb[214], 0, 1, 100);
                }
                if(headData == null){
                    apdat_.DrawSebScale2(g, tempX, tempY+84+2, apdat_.resCom_.seb[214], 0, 0, 100);
                }
                // The preview uses the player's character index with the outfit parts and no
                // weapons. Null parts are passed through as they are.
                apdat_.DrawCharacter(g, human.characterIndex_, tempX, tempY+84, 10,
                                             0, 0, 
                                             bodyData, headData, hairData, boushiData, shippoData,
                                             null, null, // weapon, weapon2
                                             100, false
                                             );
                
                int maxFrame = apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame();
                apdat_.characters_[0].Draw(g, tempX-(60), tempY+87, MENU_SHIPPO_HENKOU, frame_/4%maxFrame, 100);
                apdat_.GetMyHuman().DrawHuman(g, tempX+(60), tempY+87, MENU_SHIPPO_HENKOU, frame_/4%maxFrame);
                pRect = apdat_.resInterface_.seb[60].GetSprite(0, 3);
                // The text reveal matches GET_ITEM: part 3 opens over 10 frames.
                int eFrameH = Graph.Easing(0, pRect[5], 10, frame1, 0);
                g.ClipRect(tempX+pRect[6], tempY+pRect[7], pRect[4], eFrameH, true);
                string explainText = LT("服装を手に入れました!!");
                TextLayout.Draw(g, explainText, tempX+pRect[6], tempY+pRect[7], pRect[4], pRect[5], AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                g.PopClip();
				
				g.SetRenderMode(0, (0xFF), 0);
                if(frame_ >= 20){
                    apdat_.resCom_.seb[8].Draw(g, (tempX+pRect[6]+pRect[4]), ((tempY+pRect[7]+pRect[5])-5), apdat_.resCom_.img, -1);
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
                }
            }else if (type_ == TYPE.NEW_MACHI_TOKUTYOU) {
                // The panel opens vertically from 10 pixels to full view height over 10 frames.
                int panelH = Graph.Easing(10, VIEW_H, 10, frame_, 0);
                // The clip is pushed only while the panel is opening, and the pop below uses the
                // same test to keep the stack balanced.
                if(panelH < VIEW_H){
                    g.ClipRect(VIEW_X, VIEW_Y+(VIEW_H-panelH)/2, VIEW_W, panelH, true);
                }
                int event_id = eventIds_[0];
                // The event art's first sprite part gives the width and height used for centring
                // and for the text box under it.
                int[] rect = resEvents_[event_id].seb[0].GetSprite(0, 0);
                int w = rect[4];
                int h = rect[5];
                // The layout is centred as if it were 146 pixels tall. The title bar sits at posY
                // and the art starts 8 pixels below it.
                int posY = (VIEW_H - 146) / 2;
                int posX = (VIEW_W - w) / 2;
                resEvents_[event_id].seb[0].DrawFrame(g, posX, posY+8, resEvents_[event_id].img, 0, -1);
                data.MachiTokutyouData tokutyou = apdat_.machiTokutyouData_[value1_];
				
                apdat_.DrawTitleBar01(g, VIEW_W/2, posY, LT("報告"));
				
                // A 3-pixel inset clip keeps the player figure and the icon inside the art's
                // border.
                g.ClipRect(posX+3, posY+8+3, w-6, h-6, true);
                int px = VIEW_W/2;
                int py = posY+8+75;
                // The player stands at the art's centre, 95 pixels below its top.
                apdat_.GetMyHuman().DrawHuman(g, px, py+20, 10, 0, 200, true, null);
                int fram = 0;
                int offsetY = 0;
                // A short 2-pixel hop on frames 10 to 13, then the sprite switches to frame 1 from
                // frame 12 on.
                if(frame_ >= 10 && frame_ <= 13){
                    offsetY = -(2);
                }
                if(frame_ >= 12){
                    fram = 1;
                }
                // The icon hovers 40 pixels above the figure's anchor point. Its frame and lift
                // change with frame_ as set above.
                apdat_.resCom_.seb[251].DrawFrame(g, px, py-40+offsetY, apdat_.resCom_.img, fram, -1);
                g.PopClip();
				
                int panelH2 = 55;
                // The text box is 55 pixels tall, 1 pixel under the art, and matches the art's
                // width.
                int[] rect2 = apdat_.DrawBox2UVWH(g, posX, posY+8+h+1, w, panelH2, 0);
                string explainText = StringUtil.Replace(LT("町の特徴に\n<co=25,85,255>『<0>』</co>\nを設定できるようになりました!!"), tokutyou.name_);
                TextLayout.Draw(g, explainText, rect2[0], rect2[1], rect2[2], rect2[3], AppData.COLOR_BLACK, 4, MENU_SHIPPO_HENKOU);
                // The icon and the dismiss touch share the frame-20 threshold.
                if(frame_ >= (20)){
                    apdat_.resCom_.seb[8].Draw(g, rect2[0]+rect2[2]-8, rect2[1]+rect2[3]-5, apdat_.resCom_.img, -1);
                }
                if(panelH < VIEW_H){
                    g.PopClip();
                }
                if(frame_ >= 20){
                    surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
                }
            }else if (type_ == TYPE.IRAI_LIST) {
                
                // A full-screen window is drawn behind the titled window, and both are drawn
                // before the feed blend starts.
                DrawWindowFull(g, null, 0, 0);
                int[] ret = DrawWindow(g,WINDOW_WIDTH, WINDOW_HEIGHT, LT("ギルド依頼一覧"), 8, 0, 0, 0);
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                }

                // 依頼カテゴリ
                int[] REC0 = apdat_.DrawBox2UVWH(g, ret[WNDRET_LEFT]+10, ret[WNDRET_BOX_TOP]+2+20, 220, 144, 0);
                int listY = REC0[1]+2;
                int listX = REC0[0]+2;
                
                int maxViewH = numMaxViewH_;
                int scrollOption = 0;
                
				// ScrollList gets 20 here, the row height used for this list's layout.
				ScrollList(20, scrollOption, false, false);
                {
                    string[] labels = data.IraiData.CATEGORY_NAME;
                    // The tab width comes from the window box width, but the tabs are positioned
                    // from the list box's left edge.
                    int btnW = (ret[WNDRET_BOX_WIDTH])/labels.Length;
                    int btnH = 20;
                    for(int i = (labels.Length-1); i >= 0; i--){
                        int w = btnW;
                        
                        if(i==(labels.Length-1)){
                            // The last tab is drawn 2 pixels narrower than the others.
                            w-=(2);//微調整
                        }
                      
                        int x = REC0[0]+(i*btnW);
                        int y = REC0[1]-btnH;
                        int color11 = Graphics.GetColorOfRGB(198,242,213);
                        int[] pRect;
                        if(i == page_){
                            pRect = AppData.DrawGradationBox(g, x, y, w, btnH,
                                                            Graphics.GetColorOfRGB(9, 40, MENU_SHOP_TICKET),
                                                            Graphics.GetColorOfRGB(179, 175, 56),
                                                            Graphics.GetColorOfRGB(MENU_TOWN_INFO, 131, 78),
                                                            Graphics.GetColorOfRGB(MENU_SHOP_GATYA, 85, 50), 0);
                        }else{
                            pRect = AppData.DrawGradationBox(g, x, y, w, btnH,
                                                            Graphics.GetColorOfRGB(BUILD_W, 84, 76),
                                                            Graphics.GetColorOfRGB(146, 105, 69),
                                                            Graphics.GetColorOfRGB(SOUBI_LIST3_W, 115, 85),
                                                            Graphics.GetColorOfRGB(122, 100, 86), 0);
                        }
                        // Always true, because i runs over the same array.
                        if(i < (data.IraiData.CATEGORY_NAME.Length)){	
                            // Each category tab registers GRADATION_PAGE with the 0x000E0000 tag
                            // and its index.
                            surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, pRect[0], pRect[1], pRect[2], pRect[3], 0x000E0000 | i, TouchOption.Create().Margin(0, 0, 0, 0));
                            int tc = AppData.COLOR_WHITE;
                            if(i != page_){
                                tc = AppData.COLOR_WHITE;
                            }
                            string label = labels[i];
                            g.PushFont(10);
                            // Tabs other than the last get a 2-pixel inset in Japanese, or a
                            // 15-pixel inset and a 1-pixel drop in other languages. The last tab
                            // keeps the 2-pixel inset and loses 6 pixels of width.
                            if(i < (data.IraiData.CATEGORY_NAME.Length)-1){
                                if(Language.Japanese()){
                                    TextLayout.Draw(g, label, pRect[0]+((2)), pRect[1], pRect[2]-((2)),
                                                              pRect[3], tc, 0, MENU_SHIPPO_HENKOU);
                                }else{
                                    TextLayout.Draw(g, label, pRect[0]+(3+12), pRect[1]+1, pRect[2]-(3*2+12), 
                                                              pRect[3]+1, tc, 0, MENU_SHIPPO_HENKOU);
                                }
                            }else if(Language.Japanese()){
                                TextLayout.Draw(g, label, pRect[0]+((2)), pRect[1], pRect[2]-((2)+(4)),
                                                          pRect[3], tc, 0, MENU_SHIPPO_HENKOU);
                            }else{
                                TextLayout.Draw(g, label, pRect[0]+((2)), pRect[1]+((1)), pRect[2]-((2)+(4)),
                                                          pRect[3]+((1)), tc, 0, MENU_SHIPPO_HENKOU);
                            }
                            g.PopFont();
                            // Tabs 0 and 1 use frames 0 and 1 of seb[211] as their icons, and tab
                            // 2 uses seb[247]. Any later tabs get no icon.
                            if(i == 0){
                                apdat_.resCom_.seb[211].DrawFrame(g, pRect[0]+(3), pRect[1]+(3), apdat_.resCom_.img, 0, -1);	
                            } else if(i == 1){
                                apdat_.resCom_.seb[211].DrawFrame(g, pRect[0]+(3), pRect[1]+(3), apdat_.resCom_.img, 1, -1);	
                            } else if(i == 2){
                                apdat_.resCom_.seb[247].DrawFrame(g, pRect[0]+(2), pRect[1]+(2), apdat_.resCom_.img, (0), -1);	
                            }
                            // The tab shows a "new" marker if any request in it is flagged new.
                            bool newEx = false;
                            java.util.Vector tListz = (java.util.Vector) ary1_.ElementAt(i);
                            for (int n = 0; n < tListz.Size(); n++) {
                                data.IraiData irai = (data.IraiData) tListz.ElementAt(n);
                                if (irai.new_) {
                                    newEx = true;
                                    break;
                                }
                            }
                            apdat_.DrawNumImage(g, 8, string.Empty, tListz.Size(), string.Empty, pRect[0]+pRect[2]-1, pRect[1]+1, 0, 4);
                            // Blinks with a 20-frame period: shown for 10, hidden for 10.
                            if(newEx && (update_ / 10)%2 == 0){
                                apdat_.resCom_.seb[45].DrawFrame(g, pRect[0]+(1), pRect[1]+(1), apdat_.resCom_.img, (0), -1);
                            }
                        }
                    }
                }
				
                {
                    int listW = 0; // 縦スクロールバー
                    int listH = listViewH_;
						
                    int v = GetLinesNum(); // 行数
                    // Rows are 20 pixels high with no gap, so maxH is simply the line count times
                    // 20.
                    int maxH = v * (20);
						
					if(view_.CheckFirstTouch(18)){
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, (-(1000)), (-(1000)), 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
					}else{
						// Without the first-touch case, dragging is limited to the 216-pixel-wide
						// list column.
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, listX, listY, 216, listH, 0, TouchOption.Drag(1, 1).Flag(1));
					}

					// The list shown is the one in ary1_ for the selected category tab.
					java.util.Vector irais = (java.util.Vector) ary1_.ElementAt(page_);

                    // select_ may be stale after a tab change, so it is checked against the
                    // current list before use.
                    if(select_ != -1 && select_ < irais.Size() && irais.Size() > 0){
                        data.IraiData selectIrai = (data.IraiData) irais.ElementAt(select_);
                        string rewardText = null;
                        // housyuu_[n][0] is the reward kind: 0 item, 1 equipment, 2 outfit, 3
                        // tickets, 4 hearts. For kinds 0 and 1, [n][1] is a data index; for 3 and
                        // 4 it is the amount.
                        if(selectIrai.housyuu_[0][0] == 0){
                            data.ItemData rewardItem = apdat_.itemData_[selectIrai.housyuu_[0][1]];
                            // Items 17, 18 and 19 are always listed as a bundle of 10.
                            if(rewardItem.id_ == 17 || rewardItem.id_ == 18 || rewardItem.id_ == 19){
                                // The name and the count are joined with a tab to fill the <0> and
                                // <1> markers, the same way as other two-value messages in this
                                // file.
                                rewardText = StringUtil.Replace(LT("報酬：<0> <1>コ"), rewardItem.name_+"\t"+10);
                            }else{
                                rewardText = StringUtil.Replace(LT("報酬：<0>"), rewardItem.name_);
                            }
                        }else if(selectIrai.housyuu_[0][0] == 1){
                            data.EquipData rewardEquip = apdat_.equipData_[selectIrai.housyuu_[0][1]];
                            rewardText = StringUtil.Replace(LT("報酬：<0>"), rewardEquip.name_);
                        }else if(selectIrai.housyuu_[0][0] == 2){
                            rewardText = StringUtil.Replace(LT("報酬：<0>"), LT("新しい服装"));
                        }else if(selectIrai.housyuu_[0][0] == 3){
                            rewardText = StringUtil.Replace(LT("報酬：ﾁｹｯﾄ<0>枚"), JString.ValueOf(selectIrai.housyuu_[0][1]));
                        }else if(selectIrai.housyuu_[0][0] == 4){
                            rewardText = StringUtil.Replace(LT("報酬：ﾊｰﾄ<0>ｺ"), JString.ValueOf(selectIrai.housyuu_[0][1]));
                        }
                        g.PushFont(10);
                        g.SetColor(AppData.COLOR_BLUE);
                        // The first reward's summary is drawn in blue just under the list box.
                        g.DrawString(rewardText, REC0[0], REC0[1]+REC0[3]+3);
                        // Only the first reward is named; the rest are summed up as a count of
                        // other kinds.
                        if(selectIrai.housyuu_.Length > 1){
                            rewardText = StringUtil.Replace(LT("他<0>種類"), JString.ValueOf(selectIrai.housyuu_.Length-1));
                            // The count of other rewards is drawn at the box's right edge on the
                            // same line.
                            g.DrawString(rewardText, REC0[0]+REC0[2], REC0[1]+REC0[3]+3, 4);
                        }
                        g.PopFont();
                    }

                    // The row clip spans the full width and the list's visible height, and is
                    // popped after the loop.
                    g.ClipRect(0, listY, VIEW_W, listViewH_, true);
					
                    // An empty category shows a centred message inside the list area in place of
                    // any rows.
                    if(irais.Size() <= 0){
                        g.SetColor(AppData.COLOR_BLACK);
                        g.PushFont(10);
                        TextLayout.Draw(g, LT("現在ありません"), 0, listY, VIEW_W, listViewH_, AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                        g.PopFont();
                    }
					
                    for(int i = 0;i < numElements_;i++){ // 行
                        // Rows are 216 pixels wide and 20 pixels high, with touchScroll_ shifting
                        // them vertically.
                        int x = listX+i%numMaxViewW_*216;
                        int y = listY+i/numMaxViewW_*(20)+touchScroll_;
                        // Rows off screen skip the data lookup, but even rows still fill their
                        // white stripe.
                        if((i/numMaxViewW_ < scrollValue_-(1) || i/numMaxViewW_ > scrollValue_+numMaxViewH_+1)){
                            // Skipped rows still paint their white stripe.
                            if(i%2 == 0){
                                g.SetColor(AppData.COLOR_WHITE);
                                g.FillRect(x, y, 216, 20);
                            }
                        }else{
                            
                            data.IraiData irai = (data.IraiData) irais.ElementAt(i);
                            bool flagBuyable = true;
                            // State 2 requests are drawn dimmed at half alpha.
                            if(irai.state_ == 2){// クリア済み
                                flagBuyable = false;
                            }
                            if(!flagBuyable){
                                if(IsFeedInOut()){
                                    // During a feed, the dimming is combined with the feed alpha
                                    // instead of replacing it.
                                    g.SetRenderMode(1, feedAlpha/2, (0xFF)-feedAlpha);
                                }else{
                                    // Outside a feed, dimmed rows use mode 0 with 128 and 0x7F.
                                    g.SetRenderMode(0, (128), (0x7F));
                                }
                            }
                            // Rows alternate between white and a light cream by index.
                            if(i%2 == 0) {
                                g.SetColor(AppData.COLOR_WHITE);
                            }else{
                                g.SetColor(255,239,222);
                            }
                            g.FillRect(x, y, 216, 20);
                            g.PushFont(10);
                            // Each row pushes its own clip, which is popped after the row's
                            // contents along with the font.
                            g.ClipRect(x, y, 216, 20, true);
						
							// The client's base point is 30 pixels below the row top, beyond the
							// 20-pixel row, so the clip shows only the upper part of the figure.
							apdat_.characters_[irai.chara_].Draw(g, x+(15), y+(20 + (12-(2))), 10, 0, 100);
                            g.SetColor(AppData.COLOR_BLACK);
                            g.DrawString(LF("7,,"), irai.name_, x+(30), y+((10)), 32);
							// kIdx picks the equipment icon frame: 1 when the first reward's
							// equipment type_ is 0, 2 for other equipment, and 0 otherwise. It is
							// only drawn for equipment rewards.
							int kIdx = 0;
                            if(irai.housyuu_[0][0] == 1){
                                data.EquipData eData = apdat_.equipData_[irai.housyuu_[0][1]];
                                if(eData.type_ == 0){
                                    kIdx = 1;
                                }else{
                                    kIdx = 2;
                                }
                            }
                            // An accepted request whose conditions are met shows a completion mark
                            // instead of the "accepted" label.
                            if(irai.jutaku_ && irai.CheckTermScript(null)){
                                // The completion mark is frame 1 of this sprite, 180 pixels into
                                // the row.
                                apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, x+180, y+3, apdat_.resCom_.img, 1, -1);
                            }else if(irai.jutaku_){
                                g.SetColor(AppData.COLOR_BLUE);
                                g.DrawString(LF("7,-4,"), LT("受注済"), x+200, y+((10)), 36);
							}else if(irai.housyuu_[0][0] == 1){
								// Unaccepted requests whose first reward is equipment show the
								// equipment icon chosen by kIdx.
								apdat_.resCom_.seb[211].DrawFrame(g, x+(180+(4)), y+((3)), apdat_.resCom_.img, kIdx, -1);	
							}
                            if(irai.new_ && (update_ / 10)%2 == 0){
                                apdat_.resCom_.seb[45].DrawFrame(g, x+30, y+(10-6), apdat_.resCom_.img, (0), -1);
                            }
                
                            // Resets to opaque, then puts the feed alpha back, so later rows keep
                            // fading with the dialog.
                            if(!flagBuyable){
                                // Mode 0 with 0xFF first clears the dimming. The feed blend is
                                // then restored if a feed is running.
                                g.SetRenderMode(0, (0xFF), 0);
                                if(feedAlpha != (0xFF)){
                                    g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                                }
                            }
                            g.PopClip();
                            g.PopFont();
                            
                            // Each visible row registers a scroll-list touch clipped to the list
                            // area, with MENU_SHOP_GOUSEI as its last argument.
                            AddScrollListTouch(g, x, y, 216, (20), listY, listH, i, MENU_SHOP_GOUSEI);
                        }
                    }
                    g.PopClip();
                    // The scrollbar is drawn only when there are more items than fit in the
                    // visible grid.
                    if(numElements_ > (numMaxViewW_ * numMaxViewH_)){
                        apdat_.DrawVerticalScroll00(g, REC0[0]+REC0[2]-13, listY, 8, listH+(listW), -touchScroll_, maxH, listH);
                    }
                }

                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }

            } else if (type_ == TYPE.IRAI_DETAIL) {
                DrawWindowFull(g, null, 0, 0);
                // The window gets page_ and the size of ary1_, so the detail view shows its
                // position among the requests.
                int[] ret = DrawWindow(g,WINDOW_WIDTH, WINDOW_HEIGHT, LT("依頼を確認する"), 8, 0, 0, 0, page_, this.ary1_.Size());
                
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                }
                
                // itemY starts the conditions section. itemY2 starts the rewards section, 17 plus
                // MENU_MACHI pixels lower.
                int itemY = ret[WNDRET_TOP]+45;
                int itemY2 = itemY+17+MENU_MACHI;
                // Both sections are 220 pixels wide and centred in the window.
                int listX = ret[WNDRET_LEFT] + ((ret[WNDRET_WIDTH]-(220))/2);
                int listX0 = ret[WNDRET_LEFT] + ((ret[WNDRET_WIDTH]-(220))/2);
                int listW = (0x7FFFFFFF);
                int listI = (0x7FFFFFFF);
                
                
                // In detail view, page_ indexes a single request in ary1_, and the window shows
                // page_ of ary1_.Size().
                data.IraiData irai = (data.IraiData) this.ary1_.ElementAt(page_);
                g.PushFont(10);
                // The clip runs from the screen top down to itemY, so the client figure is cut off
                // where the header bar begins.
                g.ClipRect(listX, 0, 220, itemY, true);
                apdat_.characters_[irai.chara_].Draw(g, listX+(15), itemY+(12-2), 10, 0, 100);
                g.PopClip();
                g.SetColor(AppData.COLOR_BLACK);
                g.DrawString(irai.name_, listX+(30), itemY-10, 32);
                if(irai.new_ && (update_ / 10)%2 == 0){
                    apdat_.resCom_.seb[45].DrawFrame(g, listX+30, itemY-10-6, apdat_.resCom_.img, (0), -1);
                }
                // "Accepted" takes priority. Otherwise, one-time requests show either "cleared" or
                // "once only".
                if(irai.jutaku_){
                    g.SetColor(AppData.COLOR_BLUE);
                    g.DrawString(LT("受注済"), listX+220, itemY-10, 36);
                }else if(irai.Check(2)){
                    if(irai.state_ == 2){
                        g.SetColor(AppData.COLOR_DARK_GRAY);
                        g.DrawString(LT("クリア済"), listX+220, itemY-10, 36);
                    }else{
                        g.SetColor(AppData.COLOR_RED);
                        g.DrawString(LT("1度だけ"), listX+220, itemY-10, 36);
                    }   
                }
                // The header bar is 17 pixels tall and the white body below it starts 16 pixels
                // down, so the two overlap by 1 pixel.
                int[] REC0 = (AppData.FillRect2(g, listX, itemY, 220, (16)+1,
                                    Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(BUILD_H,134,NEW_BUILDING_END_FRAME)));
                int[] REC1 = (AppData.FillRect2(g, listX, itemY+16, 220, (44),
                                    Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(255,255,255)));
                TextLayout.Draw(g, LT("依頼内容"), REC0[0]+3, REC0[1], REC0[2]-6,
                                            REC0[3], AppData.COLOR_WHITE, 0, MENU_SHOP_BUILDING);
				// The header describes the request kind from the first condition's type code.
				if(irai.clearTermScript_[0][1] == MENU_ZOKUSEI4){
                    TextLayout.Draw(g, LT("アイテムをください"), REC0[0]+3, REC0[1], REC0[2]-6,
                                                REC0[3], AppData.COLOR_WHITE, 0, 36);
				} else if(irai.clearTermScript_[0][1] == 67
								 || irai.clearTermScript_[0][1]== MENU_ZOKUSEI5){
                    TextLayout.Draw(g, LT("モンスター討伐"), REC0[0]+3, REC0[1], REC0[2]-6,
                                                REC0[3], AppData.COLOR_WHITE, 0, 36);
				}
                g.PopFont();
                
                // In each condition script, [1] is the type code; the rest of the fields depend on
                // that type.
                for(int i = 0;i < irai.clearTermScript_.Length;i++){
                    // Centres the condition panels, 40 pixels apart. With 2 conditions: (220 -
                    // (80-1))/2 = 70.
                    int x = REC1[0]+((220-(40*(irai.clearTermScript_.Length)-1))/2)+(40 * (i));
                    int y = REC1[1]+(3);
                    int[] script = irai.clearTermScript_[i];
                    {
                        if(script[1] == MENU_ZOKUSEI4){
                            // Each condition panel is 38 pixels square, since 55 - 17 = 38.
                            int[] rectd = DrawPanel(g, x, y, (55)-(17), (55)-(17));
                            // For this type, script[2] is an item index and script[3] is the
                            // required count.
                            data.ItemData item = apdat_.itemData_[script[2]];
                            int nums = script[3];
                            g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                            item.Draw(g, rectd[0]+(1), rectd[1]+(1), true, true);
                            g.PopClip();
                            // The remaining count never goes below zero once the player holds
                            // enough.
                            int stockNums = AppData.ClampMin(nums - item.GetStock(), 0);
                            if(!irai.jutaku_){
                                // Before accepting, the display switches every 20 frames between
                                // the required count and the count still missing.
                                if((update_ / 20)%2 == 0){
                                    // The required count is drawn with the NUM_MUL prefix at the
                                    // panel's lower-right corner.
                                    apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, AppData.NUM_MUL, nums, string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                                }else{
                                    // The value returned by DrawNumImage is used as the x position
                                    // for the marker drawn beside the number in Japanese.
                                    int w = apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, stockNums, string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                                    if(Language.Japanese()){
                                        apdat_.resCom_.seb[MENU_ZOKUSEI2].DrawFrame(g, (w-(1)), rectd[1]+rectd[3]-(1+9+1), apdat_.resCom_.img, 2, -1);
                                    }else{
                                        apdat_.resCom_.seb[MENU_ZOKUSEI2].DrawFrame(g, rectd[0]+1, rectd[1]+1, apdat_.resCom_.img, 0, -1);
                                    }
                                    // CheckTermScript is given the single script and its index i,
                                    // so each panel gets its own completion mark.
                                    if(irai.CheckTermScript(script, null, i)){
                                        apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, rectd[0]+rectd[2]/2, rectd[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                                    }
                                }
                            }else{
                                int w = apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, stockNums, string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                                if(Language.Japanese()){
                                    apdat_.resCom_.seb[MENU_ZOKUSEI2].DrawFrame(g, w, rectd[1]+rectd[3]-(1+9+1), apdat_.resCom_.img, 2, -1);
                                }else{
                                    apdat_.resCom_.seb[MENU_ZOKUSEI2].DrawFrame(g, rectd[0]+1, rectd[1]+1, apdat_.resCom_.img, 0, -1);
                                }
                                if(irai.CheckTermScript(script, null, i)){
                                    apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, rectd[0]+rectd[2]/2, rectd[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                                }
                            }
                        }else if(script[1] == MENU_ZOKUSEI5){
                            int[] rectd = DrawPanel(g, x, y, (55)-(17), (55)-(17));
                            // For this type, script[2] indexes characters_, script[3] is the
                            // minimum level and script[4] is the required count.
                            data.Character chara = apdat_.characters_[script[2]];
                            int lv = script[3];
                            int nums = script[4];
                            g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                            chara.Draw(g, rectd[0]+rectd[2]/2, rectd[1]+rectd[3]-(6), 10, 0, 100, false);
                            g.PopClip();
                            g.PushFont(8);
                            // The level label is drawn bold in blue with a white outline, in font
                            // 8, at the panel's top-left.
                            string tx =StringUtil.Replace(LT("Lv.<0>～"), JString.ValueOf(lv));
                            g.SetColor(AppData.COLOR_BLUE);
                            g.DrawStringBold(tx, rectd[0]+(1), rectd[1]+1, AppData.COLOR_WHITE);
                            g.PopFont();
                            if(!irai.jutaku_){
                                apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, AppData.NUM_MUL, nums, string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                            } else {
                                apdat_.resCom_.seb[MENU_ZOKUSEI2].DrawFrame(g, (rectd[0]+1), rectd[1]+rectd[3]-(1+9+1), apdat_.resCom_.img, 0, -1);
                                // Monsters still to defeat is the required count minus progress,
                                // floored at 0.
                                int ktemp = AppData.ClampMin(nums - irai.num_[i], 0);
                                apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, ktemp, string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                            }
                            if(irai.jutaku_ && irai.CheckTermScript(script, null, i)){
                                apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, (rectd[0]+rectd[2]/2), rectd[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                            }
                        }else if(script[1] == 42){
                            // Type 42 writes its text across the whole body area, not into a
                            // 40-pixel panel.
                            g.PushFont(10);
                            string t0 = StringUtil.Replace(LT("人口の合計 <0>"), JString.ValueOf(script[2]));
                            // The current value comes from GetBuildParamAll(2) on the scene and is
                            // drawn in blue on the lower half.
                            string t1 = StringUtil.Replace(LT("現在 <0>"), JString.ValueOf(apdat_.scene_.GetBuildParamAll(2)));
                            TextLayout.Draw(g, t0, REC1[0]+(4), REC1[1], REC1[2]-(8), REC1[3]/2,
                                                        AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                            TextLayout.Draw(g, t1, REC1[0]+(4), REC1[1]+REC1[3]/2, REC1[2]-(8), REC1[3]/2,
                                                        AppData.COLOR_BLUE, 0, MENU_SHIPPO_HENKOU);
                            g.PopFont();
                            if(irai.jutaku_ && irai.CheckTermScript(script, null, i)){
                                apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, (REC1[0]+REC1[2]/2), REC1[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                            }
                        }else if(script[1] == MENU_ZISSEKI){
                            g.PushFont(10);
                            string t0 = StringUtil.Replace(LT("自然の合計 <0>"), JString.ValueOf(script[2]));
                            // This type uses the same two-line layout with GetBuildParamAll(3).
                            string t1 = StringUtil.Replace(LT("現在 <0>"), JString.ValueOf(apdat_.scene_.GetBuildParamAll(3)));
                            TextLayout.Draw(g, t0, REC1[0]+(4), REC1[1], REC1[2]-(8), REC1[3]/2,
                                                        AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                            TextLayout.Draw(g, t1, REC1[0]+(4), REC1[1]+REC1[3]/2, REC1[2]-(8), REC1[3]/2,
                                                        AppData.COLOR_BLUE, 0, MENU_SHIPPO_HENKOU);
                            g.PopFont();
                            if(irai.jutaku_ && irai.CheckTermScript(script, null, i)){
                                apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, (REC1[0]+REC1[2]/2), REC1[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                            }
                        }else if(script[1] == MENU_MACHI){
                            g.PushFont(10);
                            string t0 = StringUtil.Replace(LT("フレンド数 <0>人"), JString.ValueOf(script[2]));
                            // The current friend count comes from the scene's GetFriendNum.
                            string t1 = StringUtil.Replace(LT("現在 <0>人"), JString.ValueOf(apdat_.scene_.GetFriendNum()));
                            TextLayout.Draw(g, t0, REC1[0]+(4), REC1[1], REC1[2]-(8), REC1[3]/2,
                                                        AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                            TextLayout.Draw(g, t1, REC1[0]+(4), REC1[1]+REC1[3]/2, REC1[2]-(8), REC1[3]/2,
                                                        AppData.COLOR_BLUE, 0, MENU_SHIPPO_HENKOU);
                            g.PopFont();
                            if(irai.jutaku_ && irai.CheckTermScript(script, null, i)){
                                apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, (REC1[0]+REC1[2]/2), REC1[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                            }
                        }else if(script[1] == 67){
                            g.PushFont(10);
                            // The level and the count are joined with a tab to fill <0> and <1>.
                            string t0 = StringUtil.Replace(LT("Lv<0>以上のモンスター退治 <1>体"), script[2]+"\t"+script[3]);
                            // Once accepted, the text takes the upper half and progress from
                            // num_[i] fills the lower half. Before that, the text uses the full
                            // height.
                            if(irai.jutaku_){
                                TextLayout.Draw(g, t0, REC1[0]+4, REC1[1], REC1[2]-8, REC1[3]/2, 
                                                AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                                int ti = irai.num_[i];
                                string t1 = StringUtil.Replace(LT("現在 <0>体"), JString.ValueOf(ti));
                                TextLayout.Draw(g, t1, REC1[0]+4, REC1[1]+REC1[3]/2, REC1[2]-8,
                                                          REC1[3]/2, AppData.COLOR_BLUE, 0, MENU_SHIPPO_HENKOU);
                            }else{
                                TextLayout.Draw(g, t0, REC1[0]+4, REC1[1], REC1[2]-8, REC1[3], 
                                                AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
                            }
                            g.PopFont();
                            if(irai.jutaku_ && irai.CheckTermScript(script, null, i)){
                                apdat_.resCom_.seb[MENU_ZOKUSEI_HENKOU].DrawFrame(g, (REC1[0]+REC1[2]/2), REC1[1]-(2+1+1), apdat_.resCom_.img, 2, -1);
                            }
                        }
                    }
                }   

                {
                    // The rewards section repeats the header-and-body pair at itemY2.
                    int[] REC2 = (AppData.FillRect2(g, listX, itemY2, 220, (16)+1,
                                    Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(BUILD_H,134,NEW_BUILDING_END_FRAME)));
                    int[] REC3 = (AppData.FillRect2(g, listX, itemY2+16, 220, (44),
                                    Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(255,255,255)));
                    g.PushFont(10);
                    TextLayout.Draw(g, LT("報酬"), REC2[0]+3, REC2[1], REC2[2]-6,
                                                REC2[3], AppData.COLOR_WHITE, 0, MENU_SHOP_BUILDING);
                    // With several rewards, the header asks the player to choose one. With one, it
                    // names that reward.
                    if(irai.housyuu_.Length > 1){
                        TextLayout.Draw(g, LT("下記のなかから1個"), REC2[0]+3, REC2[1], REC2[2]-6,
                                                    REC2[3], AppData.COLOR_WHITE, 0, 36);
                    }else{
                        string pText = null;
                        if(irai.housyuu_[0][0] == 0){
                            if(apdat_.itemData_[irai.housyuu_[0][1]].id_ == 17
                                || apdat_.itemData_[irai.housyuu_[0][1]].id_ == 18
                                || apdat_.itemData_[irai.housyuu_[0][1]].id_ == 19){
                                pText = StringUtil.Replace(LT("<0> <1>コ"), apdat_.itemData_[irai.housyuu_[0][1]].name_+"\t"+10);
                            }else{
                                pText = apdat_.itemData_[irai.housyuu_[0][1]].name_;
                            }
                        }else if(irai.housyuu_[0][0] == 1){
                            pText = apdat_.equipData_[irai.housyuu_[0][1]].name_;
                        }else if(irai.housyuu_[0][0] == 2){
                            pText = LT("新しい服装");
                        }else if(irai.housyuu_[0][0] == 3){
                            pText = LT("チケット");
                        }else if(irai.housyuu_[0][0] == 4){
                            pText = LT("ハート");
                        }
                        TextLayout.Draw(g, pText, REC2[0]+3, REC2[1], REC2[2]-6,
                                                        REC2[3], AppData.COLOR_WHITE, 0, 36);

                    }
                    g.PopFont();
                    // アイテム、装備
                    {
                        int listY = REC3[1]+2;
                        // rewardListX centres numMaxViewW_ columns of 40 pixels and is then
                        // shifted 3 pixels left. It positions the scrollbar and the drag area,
                        // while the panels are placed from REC3.
                        int rewardListX = (VIEW_W-(40*numMaxViewW_-(2)))/2-(3);
                        int maxViewH = numMaxViewH_;
                        int scrollOption = (0)+(2);
                        // ScrollList gets 38 here, which matches the reward panel size.
                        ScrollList(38, scrollOption, false, false);
                        
                        int scrollBarW = 0; // 縦スクロールバー
                        int listH = listViewH_;
                        
                        int v = GetLinesNum(); // 行数
                        int maxH = v * 40-2;

                        if(numElements_ > (numMaxViewW_ * numMaxViewH_)){
                            apdat_.DrawVerticalScroll00(g, rewardListX+(40 * numMaxViewW_)-2 +(2), listY, 8, listH+(scrollBarW), -touchScroll_, maxH, listH);
                        }
                        // The clip starts 2 pixels above listY, so panel tops moved up by the
                        // layout are not cut off.
                        g.ClipRect(0, listY-(2), view_.GetGameWidth(), listViewH_+(2), true);
						if(view_.CheckFirstTouch(18)){
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, (-(1000)), (-(1000)), 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
						}else{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, rewardListX, listY, view_.GetGameWidth(), listH, 0, TouchOption.Drag(1, 1).Flag(1));
						}
						for(int i = 0;i < numElements_;i++){ // 行
                            if((i)/numMaxViewW_ < scrollValue_-(1) || i/numMaxViewW_ > scrollValue_+numMaxViewH_+1){
                                continue;
                            }
                            // Rewards are laid out in 5 columns, 40 pixels apart, and shift 2
                            // pixels left once there are more than 5.
                            int x = REC3[0]+10+(40*(i%5));
							if(numElements_ > 5){
								x -= 2;
							}
                            int y = REC3[1]+(3)+(i/5)*40+touchScroll_;
							// With fewer than 5 rewards they sit in one centred row. For example,
							// 3 rewards give an offset of (220-119)/2 = 50.
							if(irai.housyuu_.Length < 5){
								x = REC3[0] + ((220-(40*(irai.housyuu_.Length)-1))/2)+(40 * (i));
								y = REC3[1]+2+(40*(i / 5))+(1);
							}
							// Every reward kind shares this 38-pixel panel, and its returned
							// rectangle drives the drawing and the touch.
							int[] rectd = DrawPanel(g, x, y, (55)-(17), (55)-(17));
                            if(irai.housyuu_[i][0] == 0){
                                data.ItemData item = apdat_.itemData_[irai.housyuu_[i][1]];
                                g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
					            item.Draw(g, rectd[0]+(1), rectd[1]+(1), true, true);
                                g.PopClip();
								// Items 17, 18 and 19 show a count of 10 with the NUM_KO suffix,
								// matching their bundle size in the reward text.
								if(item.id_ == 17
									|| item.id_ == 18
									|| item.id_ == 19){
									apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, 10, AppData.NUM_KO, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
								}
                            }else if(irai.housyuu_[i][0] == 1){
                                data.EquipData eData = apdat_.equipData_[irai.housyuu_[i][1]];
                                g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                                // Two clips are pushed here, matched by the PopClip after drawing
                                // and the one after the level badge.
                                g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                                if(eData.bukiType_ == 0){
                                    eData.Draw(g, rectd[0]+(7), rectd[1]+(10-2));
                                }else{
                                    eData.Draw(g, rectd[0]+9, rectd[1]+(9));
                                }
                                g.PopClip();
                                // For equipment, a banner sprite goes near the panel bottom, the
                                // rank sprite is drawn with rank_ as the frame, and the element
                                // sprite with zokusei_ as the frame.
                                apdat_.resInterface_.seb[SHOP_BUKI_LIST_STEP_X].DrawFrame(g, rectd[0]+(1), rectd[1]+((19+(2))+6), apdat_.resInterface_.img, 0, -1);	
                                apdat_.resCom_.seb[MENU_SHIPPO_HENKOU].DrawFrame(g, rectd[0]+(1), rectd[1]+((1)), apdat_.resCom_.img, eData.rank_, -1);
                                apdat_.resCom_.seb[236].DrawFrame(g, rectd[0]+(1), rectd[1]+rectd[3]-10-1,
                                                                          apdat_.resCom_.img, eData.zokusei_, -1);
                                // Only equipment with bukiType_ 0 also gets the weapon-type sprite
                                // in the top-right corner.
                                if(eData.bukiType_ == 0){
                                    apdat_.DrawSebScale2(g, rectd[0]+rectd[2]-(1)-7.5f, rectd[1] + (1) ,
                                                            apdat_.resCom_.seb[ZISSEKI_LIST_STEP_X], eData.bukiType_, 50);
                                }
                                apdat_.DrawLevelMini(g, 1, -1, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 68, -1);
                                g.PopClip();
                                // This sprite is drawn after the clip is popped and switches
                                // frames every 10 updates.
                                apdat_.resInterface_.seb[78].DrawFrame(g, rectd[0]+rectd[2]-(10)-(1), rectd[1]+(1), apdat_.resInterface_.img, update_ / 10 % 2, -1);
                            }else if(irai.housyuu_[i][0] == 2){
                                data.BodyData bodyData = null;
                                data.HeadData headData = null;
                                data.HairData hairData = null;
                                data.BoushiData boushiData = null;
                                data.ShippoData shippoData = null;
                                // Outfit rewards are looked up the same way as in GET_HUKUSOU, and
                                // any -1 part stays null.
                                data.GatyaData gatyaData = apdat_.gatyaData_[irai.housyuu_[i][1]];
                                if(gatyaData.body_ != -1){
                                    bodyData = apdat_.bodyData_[gatyaData.body_];
                                }
                                if(gatyaData.head_ != -1){
                                    headData = apdat_.headData_[gatyaData.head_];
                                }
                                if(gatyaData.hair_ != -1){
                                    hairData = apdat_.hairData_[gatyaData.hair_];
                                }
                                if(gatyaData.boushi_ != -1){
                                    boushiData = apdat_.boushiData_[gatyaData.boushi_];
                                }
                                if(gatyaData.shippo_ != -1){
                                    shippoData = apdat_.shippoData_[gatyaData.shippo_];
                                }     
                                game.Human human = apdat_.GetMyHuman();
                                g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                                if(bodyData == null){
                                    apdat_.DrawSebScale2(g, rectd[0]+rectd[2]/2, rectd[1] + rectd[3] - 1 +2,
                                                        apdat_.resCom_.seb[214], 0, 1, 100);
                                }
                                if(headData == null){
                                    apdat_.DrawSebScale2(g, rectd[0]+rectd[2]/2, rectd[1] + rectd[3] - 1 +2,
                                                        apdat_.resCom_.seb[214], 0, 0, 100);
                                }
                                apdat_.DrawCharacter(g, human.characterIndex_, rectd[0]+rectd[2]/2, rectd[1] + rectd[3] - 1, 10,
                                                             0, 0, 
                                                             bodyData, headData, hairData, boushiData, shippoData,
                                                             null, null, // weapon, weapon2
                                                             100, false
                                                             );
                                g.PopClip();
                            }else if(irai.housyuu_[i][0] == 3){
                                // Ticket and heart rewards draw their amount centred in the panel,
                                // with no art.
                                apdat_.DrawNumTicketImage(g, MENU_SHOP_GOUSEI, string.Empty, irai.housyuu_[i][1], string.Empty, rectd[0]+rectd[2]/2, rectd[1]+rectd[3]/2, 0, MENU_SHIPPO_HENKOU);
                            }else if(irai.housyuu_[i][0] == 4){
                                apdat_.DrawNumResearchPointImage2(g, MENU_TOWN_INFO, string.Empty, irai.housyuu_[i][1], string.Empty, rectd[0]+rectd[2]/2, rectd[1]+rectd[3]/2, 0, MENU_SHIPPO_HENKOU);
                            }
                            // Equipment rewards add the 0x00020000 flag to their touch, so they
                            // can be told apart from other reward kinds.
                            if(irai.housyuu_[i][0] == 1){
								AddScrollListTouch(g, rectd[0], rectd[1], rectd[2], rectd[3], listY, listH, i, 5, 0x00020000);
                            }else{
								AddScrollListTouch(g, rectd[0], rectd[1], rectd[2], rectd[3], listY, listH, i, 5);
                            }
                        }
                        g.PopClip();
                    }
                                    
                    
                    
                    // The action button is 90 pixels wide, centred, and 41 pixels above the window
                    // bottom.
                    int tckW = 90;
                    int tckH = MENU_SHOP_BUILDING;
                    int tckX = (VIEW_W-tckW)/2;
                    int tckY = ret[WNDRET_BOTTOM] - 41;
                    
                    string label = null;
                    // An accepted request whose conditions are not met offers to abandon it
                    // instead of reporting it.
                    if(irai.jutaku_){
                        label = LT("依頼を報告する");
                        if(!irai.CheckTermScript(null)){
                            label = LT("破棄する");
                        }
                    } else {
                        label = LT("依頼を受ける");
                    }
                    bool flagBuyable = true;
                    // Cleared requests dim the action button the same way as list rows, and the
                    // dim is restored after its touch is added.
                    if(irai.state_ == 2){// クリア済み
                        flagBuyable = false;
                    }
                    if(!flagBuyable){
                        if(IsFeedInOut()){
                            g.SetRenderMode(1, feedAlpha/2, (0xFF)-feedAlpha);
                        }else{
                            g.SetRenderMode(0, (128), (0x7F));
                        }
                    }
                    apdat_.resInterface_.seb[17].DrawFrame(g, tckX, tckY, apdat_.resInterface_.img, 0, -1);
                    g.PushFont(10);
                    TextLayout.Draw(g, label, tckX, tckY, tckW, tckH-2, AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
                    g.PopFont();
                    // Only the low 0xC8 and the 0x000F0000 tag identify this button; the margins
                    // widen its touch area.
                    surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, tckX, tckY, tckW, tckH, 0x000F0000 | 0xC8, TouchOption.Create().Margin(20, 20, 2, 20));


                    if(!flagBuyable){
                        g.SetRenderMode(0, (0xFF), 0);
                        if(feedAlpha != (0xFF)){
                            g.SetRenderMode(1, feedAlpha, ((0xFF)-feedAlpha));
                        }
                    }
                    
                    {
                        int color  = AppData.COLOR_BLACK;
                        // The counter turns red once the player holds the most accepted requests
                        // allowed.
                        if(data.IraiData.GetIraiJutyuuKensuu() >= data.IraiData.GetIraiJutyuuKensuuMax()){
                            color  = AppData.COLOR_RED;
                        }
                        // The accepted count and the limit are joined with a tab to fill <0> and
                        // <1>.
                        label = StringUtil.Replace(LT("受託 <0>/<1>件"), data.IraiData.GetIraiJutyuuKensuu()+"\t"+data.IraiData.GetIraiJutyuuKensuuMax());
                        g.PushFont(10);
                        TextLayout.Draw(g, label, (int)(VIEW_X), tckY, (int)VIEW_W-10, tckH-2, color, 1, 36);
                        g.PopFont();
                    }
                }

                // This reset matches the feed blend turned on after the windows were drawn.
                if(feedAlpha != (0xFF)){
                    g.SetRenderMode(0, (0xFF), 0);
                }
                
            }else if(type_ == TYPE.SHOP_ITEM){
				
                DrawWindowFull(g, LT("アイテムショップ"), 0, 0);
                int price = 0;
                // The cart total is each quantity in list1_ times that item's price. For example,
                // 2 x 100 + 1 x 50 = 250.
                for(int i = 0;i < ary1_.Size();i++){
                    data.ItemData iData = (data.ItemData) ary1_.ElementAt(i);
                    // list1_ is read at the same index as ary1_, so the two must stay the same
                    // length and order.
                    price += ((int)(list1_[i])) * (iData.GetPrice());
                }
				
                int listY = (26+9);
                // The list is centred on 206-pixel columns and then shifted 3 pixels left.
                int listX = (VIEW_W-(206*(int)(numMaxViewW_)))/2-(3);
                int maxViewH = (int)(numMaxViewH_);
                int scrollOption = (0)+(2);
                ScrollList(38, scrollOption, false, false);
                
                int listW = 0; // 縦スクロールバー
                int listH = listViewH_;
                
                int v = GetLinesNum(); // 行数
                int maxH = v * 40-(2);
                
                // The scrollbar sits 2 pixels right of the last column and appears only when the
                // list overflows.
                if(numElements_ > ((int)(numMaxViewW_) * (int)(numMaxViewH_))){
                    apdat_.DrawVerticalScroll00(g, listX + (206 * (int)(numMaxViewW_))+2,
                                            listY, 8, listH+listW, -touchScroll_, maxH, listH);
                }
                g.ClipRect(0, listY, view_.GetGameWidth(), listViewH_, true);

                // value2_ == 1 means the thank-you overlay is showing, so list drag and taps are
                // not added.
                if(value2_ == 0){
                    if(view_.CheckFirstTouch(18)){
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, (-(1000)), (-(1000)), 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
                    }else{
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, listX, listY, view_.GetGameWidth(), listH, 0, TouchOption.Drag(1, 1).Flag(1));
                    }
                }

                for(int i = 0;i < numElements_;i++){ // 行
                    if((i)/numMaxViewW_ < scrollValue_-(1) || i/numMaxViewW_ > scrollValue_+numMaxViewH_+1){
                        continue;
                    }
                    // Rows step 206 pixels across and 40 pixels down, shifted by touchScroll_.
                    int x = listX+(i)%numMaxViewW_*(206);
                    int y = listY+(i)/numMaxViewW_*40+touchScroll_;
                
                    data.ItemData item = (data.ItemData) ary1_.ElementAt(i);
                    int[] rectd = DrawPanel(g, x, y, 38, 38);
                    // The info strip is 167 pixels wide and starts 1 pixel inside the panel's
                    // right edge, so their borders overlap.
                    int[] rectd3 = AppData.FillRect2(g, rectd[0]+rectd[2]-1, rectd[1], 167, 38,
                                Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(255,255,255));
                    int nums = list1_[i];
                    // This is the room left to buy up to the holding cap. At 0 or below, a warning
                    // icon blinks.
                    int stockNums = item.haveMax_ - nums - item.GetStock();
                    g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                    item.Draw(g, rectd[0]+(1), rectd[1]+(1), false, true);
                    g.PopClip();
                    if(item.new_ && (update_ / 10)%2 == 0){
                        apdat_.resCom_.seb[45].DrawFrame(g, rectd[0]+(1), rectd[1]+(1), apdat_.resCom_.img, (0), -1);
                    }
                    // The number in the corner is the stock plus the cart quantity, which is what
                    // the player would hold after buying.
                    apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, AppData.NUM_MUL, item.GetStock()+nums, string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                    if(stockNums <= 0 && (update_ / 10)%2 == 0){
                        apdat_.resCom_.seb[121].DrawFrame(g, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1-(7), apdat_.resCom_.img, 2, -1);
                    }
                    g.PushFont(10);
                    g.SetColor(AppData.COLOR_BLACK);
                    TextLayout.Draw(g, item.name_, rectd3[0]+4, rectd3[1]+7, rectd3[2]-8, 10, AppData.COLOR_BLACK, 0, MENU_SHOP_BUILDING);
                    g.PopFont();
                    int cc = 20;
                    // Marked unaffordable if adding one more of this item would take the cart over
                    // the player's money.
                    if(apdat_.GetMoney() < price + (item.GetPrice())){
                                    cc = MENU_SHOP_TICKET;// 足りない色
                                }
                    apdat_.DrawNumMoneyImage(g, cc, string.Empty, item.GetPrice(), string.Empty, rectd3[0]+(4), rectd3[1]+MENU_SHOP_GOUSEI, 0, 1);
                    
                    if(value2_ == 0){
                        // Row touches carry the 0x00020000 flag and are added only while the
                        // overlay is hidden.
                        AddScrollListTouch(g, x, y, 206, 38, listY, listH, i, 5, 0x00020000);
                    }

                    // Japanese shows the cart count with the NUM_KO suffix, and other languages
                    // use the NUM_MUL prefix.
                    if(Language.Japanese()){
                        apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, list1_[i], AppData.NUM_KO, rectd3[0]+rectd3[2]-31, rectd3[1]+rectd3[3]/2, 0, 36);
                    } else {
                        apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, AppData.NUM_MUL, list1_[i], string.Empty, rectd3[0]+rectd3[2]-31, rectd3[1]+rectd3[3]/2, 0, 36);
                    }    

                    // The quantity arrows are shown only on the selected row.
                    if(select_ == i && value2_ == 0){
                        // The arrows use the same DLGPAGE2 key, sprite frames and ids as the
                        // bulk-sell dialog, and they are placed within the selected row's info
                        // strip.
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE2, rectd3[0]+(125-60+30), rectd3[1]+7+11,
                                                     apdat_.resCom_.seb[9], 3, 16, TouchOption.Create().Margin(6+3, 16+3, 16+3, 16+3));
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE2, rectd3[0]+(175-37+6), rectd3[1]+7+11,
                                                     apdat_.resCom_.seb[9], 1, 18, TouchOption.Create().Margin(16+3, 6+3, 16+3, 16+3));
                    }
                    
                }
                g.PopClip();
                 
                int itemBoxW = (220);
                int itemBoxH = (37);
                int itemBoxX = (VIEW_W - itemBoxW)/2;
                // The description box is 220 by 37 pixels and sits 1 pixel above the bottom band.
                int itemBoxY = VIEW_H - (MENU_RITAIYA+1+itemBoxH);
                int[] rectd0 = apdat_.DrawBox2UVWH(g, itemBoxX, itemBoxY, itemBoxW, itemBoxH, 0);
                g.SetColor(AppData.COLOR_WHITE);
                // The white area fills the box below the 14-pixel name line.
                g.FillRect(rectd0[0]+(2), rectd0[1]+(14), rectd0[2]-(2*2), rectd0[3]-(14+3));

                // The description box stays empty when nothing valid is selected.
                if(select_ >= 0 && select_ < ary1_.Size()){
                    data.ItemData item = (data.ItemData) ary1_.ElementAt(select_);
                    g.PushFont(10);
                    g.SetColor(AppData.COLOR_BLACK);
                    g.DrawString(item.name_, rectd0[0]+(5), rectd0[1]+(2));
                    TextLayout.Draw(g, item.explain_, rectd0[0]+(5), rectd0[1]+(14), rectd0[2]-(10), rectd0[3]-(16+(2)), AppData.COLOR_BLACK, 2, 17);
                    g.PopFont();
                }

                // The buy button and the thank-you overlay are drawn only while this form is the
                // top form.
                if(this.apdat_.IsTopForm(this)){
                    int btnW = (142);
                    int btnH = MENU_ZISSEKI;
                    int btnX = (VIEW_W - btnW)/2;
                    // The buy button is 142 pixels wide, centred, and sits 1 pixel above the
                    // screen bottom.
                    int btnY = (VIEW_H - (btnH+1));
                    apdat_.resInterface_.seb[12].DrawFrame(g, btnX, btnY, apdat_.resInterface_.img, 5, -1);
                    
                    int px = 20;
                    // The cart total turns to the shortfall colour when it is more than the
                    // player's money.
                    if(apdat_.GetMoney() < price){
                        px = MENU_SHOP_TICKET;
                    }
                    apdat_.DrawNumMoneyImage(g, px, string.Empty, price, string.Empty, btnX+btnW/2, btnY+(7), 0, 2);
					
                    g.SetColor(AppData.COLOR_BLACK);
                    g.DrawString(LT("購入する"), btnX+btnW/2, btnY+(8+16), 2);

                    if(value2_ == 0){
                        // The buy button reports 0x01 with the 0x000C0000 tag under GRADATION_BOX,
                        // and only while the overlay is hidden.
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, btnX, btnY, btnW, btnH, 0x000C0000 | 0x01);
                    }

                    if(value2_ == 1){
                        // The overlay slides up 10 pixels and fades in from alpha 32 over 10
                        // frames, and it can be dismissed from frame 10 on.
                        int eOffset10 = Graph.Easing(10, 0, 10, frame_, NEW_BUILDING_END_FRAME);
                        int eFrameA = Graph.Easing(32, (0xFF), 10, frame_, NEW_BUILDING_END_FRAME);
                        if(eFrameA != (0xFF)){
                            g.SetRenderMode(1, eFrameA, ((0xFF)-eFrameA));
                        }
                        int[] rect = apdat_.resInterface_.seb[126].GetSprite(0, 0);
                        apdat_.resInterface_.seb[126].DrawFrame(g, (VIEW_W-rect[4])/2, eOffset10+((VIEW_H-rect[5])/2), apdat_.resInterface_.img, 0, -1);
                        g.SetColor(198,231,255);
                        string text2 = LT("お買い上げありがとうございました。");
                        g.PushFont(10);
                        g.DrawString(text2, (VIEW_W-rect[4])/2+rect[4]/2, eOffset10+((VIEW_H-rect[5])/2+rect[5]/2), MENU_SHIPPO_HENKOU);
                        g.PopFont();
                        if(eFrameA != (0xFF)){
                            g.SetRenderMode(0, (0xFF), 0);
                        }
                        // From frame 10 on, the overlay shows its continue icon and accepts the
                        // dismiss touch.
                        if(frame_>=10){
                            apdat_.resCom_.seb[8].Draw(g, (VIEW_W-rect[4])/2+rect[4]-10, eOffset10+((VIEW_H-rect[5])/2)+rect[5]-10, apdat_.resCom_.img, -1);
                            surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
                        }
                    }
                }

            }else if(type_ == TYPE.SHOP_SPECIAL){
				
                // The special shop reuses the item shop's list layout but has no cart or quantity
                // arrows.
                DrawWindowFull(g, LT("スペシャルショップ"), 0, 0); 
                
                int listY = (26+9);
                int listX = (VIEW_W-(206*(int)(numMaxViewW_)))/2-(3);
                int maxViewH = (int)(numMaxViewH_);
                int scrollOption = (0)+(2);
                ScrollList(38, scrollOption, false, false);
                
                int listW = 0; // 縦スクロールバー
                int listH = listViewH_;
                
                int v = GetLinesNum(); // 行数
                int maxH = v * 40-(2);
                
                if(numElements_ > ((int)(numMaxViewW_) * (int)(numMaxViewH_))){
                    apdat_.DrawVerticalScroll00(g, listX + (206 * (int)(numMaxViewW_))+2,
                                            listY, 8, listH+listW, -touchScroll_, maxH, listH);
                }
                g.ClipRect(0, listY, view_.GetGameWidth(), listViewH_, true);

                if(value2_ == 0){
                    if(view_.CheckFirstTouch(18)){
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, (-(1000)), (-(1000)), 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
                    }else{
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, listX, listY, view_.GetGameWidth(), listH, 0, TouchOption.Drag(1, 1).Flag(1));
                    }
                }
                for(int i = 0;i < numElements_;i++){ // 行
                    if((i)/numMaxViewW_ < scrollValue_-(1) || i/numMaxViewW_ > scrollValue_+numMaxViewH_+1){
                        continue;
                    }
                    int x = listX+(i)%numMaxViewW_*(206);
                    int y = listY+(i)/numMaxViewW_*40+touchScroll_;
                
                    data.ItemData item = (data.ItemData) ary1_.ElementAt(i);
                    int[] rectd = DrawPanel(g, x, y, 38, 38);
                    int[] rectd3 = AppData.FillRect2(g, rectd[0]+rectd[2]-1, rectd[1], 167, 38,
                                Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(255,255,255));
                    // Type 2 items and items flagged 512 use a fixed icon with a "+count" badge in
                    // place of the item art, and they show no stock count.
                    if(item.type_ == 2){
                        apdat_.resCom_.seb[249].DrawFrame(g, rectd[0]+(11), rectd[1]+(6), apdat_.resCom_.img, 0, -1);
                        apdat_.DrawNumImage(g, MENU_TOWN_INFO, AppData.NUM_PLUS, item.kounyuuKosuu_, string.Empty, rectd[0]+rectd[2]/2, rectd[1]+MENU_SHOP_TICKET, 0, 2);
                    }else if(item.Check(512)){
                        apdat_.resCom_.seb[174].DrawFrame(g, rectd[0]+(11), rectd[1]+(6), apdat_.resCom_.img, 0, -1);
                        // Items flagged 512 always show a fixed +5 count with the NUM_KO suffix.
                        apdat_.DrawNumImage(g, 20, AppData.NUM_PLUS, 5, AppData.NUM_KO, rectd[0]+rectd[2]/2, rectd[1]+MENU_SHOP_TICKET, 0, 2);
                    }else{
                        g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                        item.Draw(g, rectd[0]+(1), rectd[1]+(1), false, true);
                        g.PopClip();
                    }
                    if(item.new_ && (update_ / 10)%2 == 0){
                        apdat_.resCom_.seb[45].DrawFrame(g, rectd[0]+(1), rectd[1]+(1), apdat_.resCom_.img, (0), -1);
                    }
                    if(item.type_ != 2 && !item.Check(512)){
                        apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, AppData.NUM_MUL, item.GetStock(), string.Empty, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 0, 68);
                        // A warning blinks here when the current stock has reached haveMax_.
                        if(item.GetStock() >= item.haveMax_ && (update_ / 10)%2 == 0){
                            apdat_.resCom_.seb[121].DrawFrame(g, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1-(7), apdat_.resCom_.img, 2, -1);
                        }
                    }
                    g.PushFont(10);
                    g.SetColor(AppData.COLOR_BLACK);
                    string t0 = item.name_;
                    // The pack size, when above zero, is added to the name.
                    if(item.kounyuuKosuu_ > 0){
                        t0 += StringUtil.Replace(LT("<0>コ"), JString.ValueOf(item.kounyuuKosuu_));
                    }
                    TextLayout.Draw(g, t0, rectd3[0]+4, rectd3[1], rectd3[2], rectd3[3], AppData.COLOR_BLACK, 0, MENU_SHOP_BUILDING);
                    g.PopFont();
                    int cc;
                    // An item can show a ticket price, a heart price or both. Each is coloured
                    // against its own balance.
                    if(item.GetPriceTicket() > 0){
                        cc = MENU_SHOP_GOUSEI;
                        if(apdat_.GetMedal() < item.GetPriceTicket()){
                            cc = MENU_SHOP_TICKET;// 足りない色
                        }
                    
                        apdat_.DrawNumTicketImage(g, cc, string.Empty, item.GetPriceTicket(), string.Empty, rectd3[0]+rectd3[2]-(2*2), rectd3[1]+rectd3[3]/2, 0, 36);
                    }
                    if(item.GetPriceResearchPoint() > 0){
                        cc = 20;
                        if(apdat_.GetResearchPoint() < item.GetPriceResearchPoint()){
                            cc = MENU_SHOP_TICKET;// 足りない色
                        }
                        apdat_.DrawNumResearchPointImage2(g, cc, string.Empty, item.GetPriceResearchPoint(), string.Empty, rectd3[0]+rectd3[2]-(2*2), rectd3[1]+rectd3[3]/2, 0, 36);
                    }
                                        
                    if(value2_ == 0){
                        // Special shop rows register their touch with MENU_SHOP_GOUSEI as the
                        // argument the item shop passes as 5.
                        AddScrollListTouch(g, x, y, 206, 38, listY, listH, i, MENU_SHOP_GOUSEI, 0x00020000);
                    }
                }
                g.PopClip();
                 
                int itemBoxW = (220);
                int itemBoxH = (37);
                int itemBoxX = (VIEW_W - itemBoxW)/2;
                int itemBoxY = VIEW_H - (MENU_RITAIYA+1+itemBoxH);
                int[] rectd0 = apdat_.DrawBox2UVWH(g, itemBoxX, itemBoxY, itemBoxW, itemBoxH, 0);
                g.SetColor(AppData.COLOR_WHITE);
                g.FillRect(rectd0[0]+(2), rectd0[1]+(14), rectd0[2]-(2*2), rectd0[3]-(14+3));

                if(select_ >= 0 && select_ < ary1_.Size()){
                    data.ItemData item = (data.ItemData) ary1_.ElementAt(select_);
                    g.PushFont(10);
                    g.SetColor(AppData.COLOR_BLACK);
                    g.DrawString(item.name_, rectd0[0]+(5), rectd0[1]+(2));
                    TextLayout.Draw(g, item.explain_, rectd0[0]+(5), rectd0[1]+(14), rectd0[2]-(10), rectd0[3]-(16+(2)), AppData.COLOR_BLACK, 2, 17);
                    g.PopFont();
                }
                // The free-ticket banner reports 0x3E8 under GRADATION_BOX.
                int[] ticketRect = DrawMuryouTicketGet(g, VIEW_W/2, VIEW_H-MENU_RITAIYA+4);
                if(value2_ == 0){
                    surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, ticketRect[0], ticketRect[1], ticketRect[2], ticketRect[3], 0x000C0000 | 0x3E8);
                }
                // The thank-you overlay uses the same slide, fade and frame-10 dismiss as in the
                // item shop.
                if(value2_ == 1){
                    int eOffset10 = Graph.Easing(10, 0, 10, frame_, NEW_BUILDING_END_FRAME);
                    int eFrameA = Graph.Easing(32, (0xFF), 10, frame_, NEW_BUILDING_END_FRAME);
                    if(eFrameA != (0xFF)){
                        g.SetRenderMode(1, eFrameA, ((0xFF)-eFrameA));
                    }
                    int[] rect = apdat_.resInterface_.seb[126].GetSprite(0, 0);
                    apdat_.resInterface_.seb[126].DrawFrame(g, (VIEW_W-rect[4])/2, eOffset10+((VIEW_H-rect[5])/2), apdat_.resInterface_.img, 0, -1);
                    g.SetColor(198,231,255);
                    string text2 = LT("お買い上げありがとうございました。");
                    g.PushFont(10);
                    g.DrawString(text2, (VIEW_W-rect[4])/2+rect[4]/2, eOffset10+((VIEW_H-rect[5])/2+rect[5]/2), MENU_SHIPPO_HENKOU);
                    g.PopFont();
                    if(eFrameA != (0xFF)){
                        g.SetRenderMode(0, (0xFF), 0);
                    }
                    if(frame_>=10){
                        apdat_.resCom_.seb[8].Draw(g, (VIEW_W-rect[4])/2+rect[4]-10, eOffset10+((VIEW_H-rect[5])/2)+rect[5]-10, apdat_.resCom_.img, -1);
                        surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
                    }
                }

            }else if(type_ == TYPE.SHOP_BUKI || type_ == TYPE.SHOP_BOUGU){
                // The title depends on whether the weapon or the armour shop is shown, and the
                // rest of the branch is shared.
                string titleText0 = null;
                if(type_ == TYPE.SHOP_BUKI){
                    titleText0 = LT("武器ショップ");
                }
                if(type_ == TYPE.SHOP_BOUGU){
                    titleText0 = LT("防具ショップ");
                }
                DrawWindowFull(g, titleText0, 0, 0);

                int listY = (26+9);
                // The columns step by SHOP_BUKI_LIST_STEP_X, and the centring takes 2 pixels off
                // the total width.
                int listX = (VIEW_W-(SHOP_BUKI_LIST_STEP_X*(int)(numMaxViewW_)-(2)))/2-(3);
                int maxViewH = (int)(numMaxViewH_);
                int scrollOption = (0)+(2);
                ScrollList(38, scrollOption, false, false);
                
                int listW = 0; // 縦スクロールバー
                int listH = listViewH_;
                
                int v = GetLinesNum(); // 行数
                int maxH = v * 40-(2);
                
                if(numElements_ > ((int)(numMaxViewW_) * (int)(numMaxViewH_))){
                    apdat_.DrawVerticalScroll00(g, listX + (SHOP_BUKI_LIST_STEP_X * (int)(numMaxViewW_))-(2)+2,
                                            listY, 8, listH+listW, -touchScroll_, maxH, listH);
                }
                g.ClipRect(0, listY, view_.GetGameWidth(), listViewH_, true);
                if(value2_ == 0){
                    if(view_.CheckFirstTouch(18)){
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, (-(1000)), (-(1000)), 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
                    }else{
                        surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, listX, listY, view_.GetGameWidth(), listH, 0, TouchOption.Drag(1, 1).Flag(1));
                    }
                }
                for(int i = 0;i < numElements_;i++){ // 行
                    if((i)/numMaxViewW_ < scrollValue_-(1) || i/numMaxViewW_ > scrollValue_+numMaxViewH_+1){
                        continue;
                    }
                    int x = listX+(i)%numMaxViewW_*SHOP_BUKI_LIST_STEP_X;
                    int y = listY+(i)/numMaxViewW_*40+touchScroll_;
                
                    int skip = 1;
                    if(select_ == i){
                        skip = 0;
                    }
                    data.EquipData item = (data.EquipData) ary1_.ElementAt(i);
                    int[] rectd = DrawPanel(g, x, y, 38, 38);
                    // The info strip here is only 63 pixels wide and holds just the price.
                    int[] rectd3 = AppData.FillRect2(g, rectd[0]+rectd[2]-1, rectd[1], 63, 38,
                                Graphics.GetColorOfRGB(193,170,142), Graphics.GetColorOfRGB(255,255,255));

                    g.ClipRect(rectd[0]+(1), rectd[1]+(1), rectd[2]-(2), rectd[3]-(2), true);
                    
                    // value1_ chooses between two offsets for drawing the equipment art inside the
                    // panel.
                    if(value1_ == 0){
                        item.Draw(g, rectd[0]+9-2, rectd[1]+(8));
                    }else{
                        item.Draw(g, rectd[0]+9, rectd[1]+(9));
                    }
                    g.PopClip();
                    // Equipment with type_ 0 shows its weapon-type sprite, drawn with bukiType_ as
                    // the frame, in the panel's top-right corner.
                    if(item.type_ == 0){
                        apdat_.DrawSebScale2(g, rectd[0]+rectd[2]-1-7.5f, rectd[1] + (1),
                                                        apdat_.resCom_.seb[ZISSEKI_LIST_STEP_X], item.bukiType_, 50);
                    }
                    apdat_.resInterface_.seb[SHOP_BUKI_LIST_STEP_X].DrawFrame(g, rectd[0]+(1), rectd[1]+((19+(2))+(6)), apdat_.resInterface_.img, 0, -1);
                    apdat_.resCom_.seb[MENU_SHIPPO_HENKOU].DrawFrame(g, rectd[0]+(1), rectd[1]+((1)), apdat_.resCom_.img, item.rank_, -1);	
                    // The element icon shows the shop's current element, not the item's own.
                    apdat_.resCom_.seb[236].DrawFrame(g, rectd[0]+(1), rectd[1]+18+9,
                                                                          apdat_.resCom_.img, apdat_.GetShopZokusei(), -1);
                    apdat_.DrawLevelMini(g, 1, -1, rectd[0]+rectd[2]-1, rectd[1]+rectd[3]-1, 68, -1);
                    if(item.new_ && (update_ / 10)%2 == 0){
                        apdat_.resCom_.seb[45].DrawFrame(g, rectd[0]+(1), rectd[1]+(1), apdat_.resCom_.img, (0), -1);
                    }
                    int cc = 20;
                    if(apdat_.GetMoney() < item.GetPrice()){
                                    cc = MENU_SHOP_TICKET;// 足りない色
                                }
                    // The price is centred in the info strip and uses the shortfall colour when
                    // the player cannot afford it.
                    apdat_.DrawNumMoneyImage(g, cc, string.Empty, item.GetPrice(), string.Empty, rectd3[0]+(int)((rectd3[2])/2), rectd3[1]+(int)((rectd3[3])/2), 0, MENU_SHIPPO_HENKOU);
                    
                                        
                    if(value2_ == 0){
                        // Row touches use SHOP_BUKI_LIST_W as their width and carry the 0x00020000
                        // flag.
                        AddScrollListTouch(g, x, y, SHOP_BUKI_LIST_W, 38, listY, listH, i, MENU_SHOP_GOUSEI, 0x00020000);
                    }

                }
                g.PopClip();
                 
                int itemBoxW = (220);
                int itemBoxH = (MENU_SHOP_HIROBA);
                int itemBoxX = (VIEW_W - itemBoxW)/2;
                int itemBoxY = VIEW_H - (MENU_RITAIYA+1+itemBoxH);

                data.EquipData selectItem = null;
                if(select_ >= 0 && select_ < ary1_.Size()){
                    selectItem = (data.EquipData) ary1_.ElementAt(select_);
                }

                // The detail panel is drawn even with no selection; selectItem is null then.
                DrawEquipDetail(g, itemBoxX, itemBoxY, selectItem, apdat_.GetShopZokusei());

                // The overlay and its dismiss timing are the same as in the other shops.
                if(value2_ == 1){
                    int eOffset10 = Graph.Easing(10, 0, 10, frame_, NEW_BUILDING_END_FRAME);
                    int eFrameA = Graph.Easing(32, (0xFF), 10, frame_, NEW_BUILDING_END_FRAME);
                    if(eFrameA != (0xFF)){
                        g.SetRenderMode(1, eFrameA, ((0xFF)-eFrameA));
                    }
                    int[] rect = apdat_.resInterface_.seb[126].GetSprite(0, 0);
                    apdat_.resInterface_.seb[126].DrawFrame(g, (VIEW_W-rect[4])/2, eOffset10+((VIEW_H-rect[5])/2), apdat_.resInterface_.img, 0, -1);
                    g.SetColor(198,231,255);
                    string text2 = LT("お買い上げありがとうございました。");
                    g.PushFont(10);
                    g.DrawString(text2, (VIEW_W-rect[4])/2+rect[4]/2, eOffset10+((VIEW_H-rect[5])/2+rect[5]/2), MENU_SHIPPO_HENKOU);
                    g.PopFont();
                    if(eFrameA != (0xFF)){
                        g.SetRenderMode(0, (0xFF), 0);
                    }
                    if(frame_>=10){
                        apdat_.resCom_.seb[8].Draw(g, (VIEW_W-rect[4])/2+rect[4]-10, eOffset10+((VIEW_H-rect[5])/2)+rect[5]-10, apdat_.resCom_.img, -1);
                        surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
                    }
                }
            }else{
                // Types not handled here go to the next draw routine.
                _draw3(g);
            }
        }
    }
}
