/*
 * Draws one frame of a sub form and registers the touch areas that make it usable, choosing a
 * layout by type_. Each branch reads the form's own state (frame_, frame2_, page_, select_,
 * selectMenu_, the scroll fields, ary1_ and list1_) together with the shared apdat_ data and
 * resources. It adds touches through surface.GameView.AddTouch, mostly keyed as a base value ORed
 * with an element index. Render mode, clip and font are shared graphics state, so every PushFont,
 * ClipRect and translucent SetRenderMode in a branch is undone before that branch ends. Types with
 * no branch here go to _draw2.
 */
using java.lang;
using java.util;
using game;
using data;
using network;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.graph;
using bririlin.unity.util;
using bririlin.common.cfg;
using system.friend;
using system.billing;
using system.billing.ui;
using system.coin;
using main;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws this sub form for one frame and registers its touch areas, with one branch per
		/// TYPE. Anything drawn here is touchable only while it is drawn. Types not handled here go
		/// to _draw2.
		/// </summary>
		private void _draw(Graphics g)
		{
			bool isBeginnerMode = false;
			if (apdat_.save_ != null)
			{
				isBeginnerMode = (int)apdat_.save_.ints[10] != 0;
			}

			// While hidden until active, or while the wait count runs, nothing is drawn and no
			// touch is added.
			if (untilActiveHide_ || wait_ > 0)
			{
				// 非表示
				return;
			}
			// Menus other than the main menu are drawn only while active.
			if (IsMenu() && type_ != TYPE.MAIN_MENU && !Active())
			{
				return;
			}
			// 255 means fully opaque. Branches switch render mode only below 255 and switch back
			// to blend afterwards.
			int alpha = GetFeedInOutAlpha();
			bool bActive = !IsFeedInOut();

			Font font = g.GetFont(null);
			// Plain dialog layout. The seb[45] frame is centered, its sprite 1 gives the text
			// rectangle, and the choice buttons sit in a row under that rectangle.
			if (type_ == TYPE.DIALOG || type_ == TYPE.SAVE || type_ == TYPE.NO_MYMENU)
			{// **********************************************
				// 選択肢以外
				int h = apdat_.resInterface_.seb[45].GetBoundingRect()[3];
				int w = apdat_.resInterface_.seb[45].GetBoundingRect()[2];
				if (alpha != 255)
				{
					// Translucent mode while fading. It must be paired with the restore below, or
					// everything drawn later stays translucent.
					g.SetRenderMode(Graphics.RENDER_ALPHA, alpha, 255 - alpha);
				}
				// y is a vertical offset added to the frame, the text box and the buttons, so all
				// of them move together while fading in or out.
				int y = 0;
				if (IsFeedIn())
				{// 出現
					int f = GetFeedInFrame();
					// Slides in from 16 px below to its resting place over 8 frames.
					y = Graph.Easing(16, 0, 8, f, 50);
				}
				if (IsFeedOut())
				{// 消失
					int f = GetFeedOutFrame();
					// For the first 3 fade-out frames the box rises 4 px. After that it slides 16
					// px down over 5 frames, with f - 3 so the slide starts at frame 0.
					if (f < 3)
					{
						y -= 4;
					}
					else
					{
						y = Graph.Easing(0, 16, 5, f - 3, 50);
					}
				}
				// The frame is anchored at horizontal center VIEW_W / 2 and at vertical (VIEW_H -
				// h) / 2 + y. The sprite offsets read below are relative to that anchor.
				apdat_.resInterface_.seb[45].DrawFrame(g, VIEW_W / 2, (VIEW_H - h) / 2 + y, apdat_.resInterface_.img, 0);
				int[] u = apdat_.resInterface_.seb[45].GetSprite(0, 0);// イメージ
				int x = view_.GetGameWidth() / 2 + u[6];
				int x1 = (view_.GetGameHeight() - g.GetOriginY() - h) / 2 + u[7] + y;
				int y1 = x1 + u[5];

				// In sprite 1, u[6] and u[7] are the text area's offsets from the frame anchor,
				// and u[4] and u[5] are its width and height.
				u = apdat_.resInterface_.seb[45].GetSprite(0, 1);// テキスト
				int x2 = VIEW_W / 2 + u[6];
				int y2 = (VIEW_H - h) / 2 + u[7] + y;
				int w2 = u[4];
				int h2 = u[5];
				apdat_.DrawBox2UVWH(g, x2, y2, w2, h2, 0);

				// The text is inset 3 px on every side, so its area is 6 px narrower and 6 px
				// shorter than the box.
				TextLayout.Draw(g, text_, x2 + 3, y2 + 3, w2 - 6, h2 - 6, Graphics.GetColorOfRGB(37, 35, MENU_SHOP_BUILD), 6, MENU_SHIPPO_HENKOU);
				
				// The save dialog shows its choice buttons only when saveState_ is 2. The other
				// types always show them.
				if (type_ != TYPE.SAVE || saveState_ == 2)
				{
					// 選択肢文字列
					int WIDTH = 90;
					// The touch area uses the full HEIGHT, while the label is laid out in HEIGHT -
					// 3.
					int HEIGHT = MENU_SHOP_BUILDING;
					int STEPW = WIDTH + 6;
					// Centers the row of buttons. The row is STEPW per button minus one trailing
					// gap (STEPW - WIDTH). For example, 2 buttons with STEPW 96 make a row 186
					// wide, so BASEX = x2 + (w2 - 186) / 2.
					int BASEX = x2 + (w2 - STEPW * selectButtons_.Length + (STEPW - WIDTH)) / 2;
					// The buttons sit 5 px under the text box, so they follow the fade offset y as
					// well.
					int BASEY = y2 + h2 + 5;
					for (int i = 0; i < selectButtons_.Length; i++)
					{
						apdat_.resInterface_.seb[17].DrawFrame(g, BASEX + STEPW * i, BASEY, apdat_.resInterface_.img, 0);
						// Each button is drawn STEPW apart. Its touch key is 131072 ORed with its
						// index in selectButtons_, and the zero margin keeps the touch inside the
						// drawn button.
						TextLayout.Draw(g, selectButtons_[i], BASEX + STEPW * i, BASEY, WIDTH, HEIGHT - 3, AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
						// タッチで選択できるための仮ボタン
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, BASEX + STEPW * i, BASEY, WIDTH, HEIGHT, 131072 | i, TouchOption.Create().Margin(0, 0, 0, 0));
					}
				}
				if (alpha != 255)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}
			}
			else if (type_ == TYPE.CONFIRM_STAMINA_KAIHUKU)
			{
				// スタミナ回復確認ダイアログ
				int h = apdat_.resInterface_.seb[45].GetBoundingRect()[3];
				int w = apdat_.resInterface_.seb[45].GetBoundingRect()[2];
				// Uses the same frame and text area as the plain dialog but with no fade offset,
				// so this dialog never slides.
				apdat_.resInterface_.seb[45].DrawFrame(g, VIEW_W / 2, (VIEW_H - h) / 2, apdat_.resInterface_.img, 0);
				int[] u = apdat_.resInterface_.seb[45].GetSprite(0, 0);// イメージ
				int x = view_.GetGameWidth() / 2 + u[6];
				int x1 = (view_.GetGameHeight() - g.GetOriginY() - h) / 2 + u[7];
				int y1 = x1 + u[5];

				u = apdat_.resInterface_.seb[45].GetSprite(0, 1);// テキスト
				int x2 = VIEW_W / 2 + u[6];
				int y2 = (VIEW_H - h) / 2 + u[7];
				int w2 = u[4];
				int h2 = u[5];
				apdat_.DrawBox2UVWH(g, x2, y2, w2, h2, 0);

				// Three fixed lines replace text_. Each is passed through LT before any
				// placeholder is filled, and they are drawn 16 px apart starting 10 px below the
				// text box top.
				string text1 = LT("スタミナが足りません。");
				// Puts the ticket cost of 200 into <0>.
				string text2 = StringUtil.Replace(LT("<co=25,85,255>チケット<0>枚</co>使って"), JString.ValueOf(200));
				string text3 = LT("回復しますか？");
				TextLayout.Draw(g, text1, x2, y2 + 10 + 0, w2, 12, Graphics.GetColorOfRGB(37, 35, MENU_SHOP_BUILD), 0, 18);
				TextLayout.Draw(g, text2, x2, y2 + 10 + 16, w2, 12, Graphics.GetColorOfRGB(37, 35, MENU_SHOP_BUILD), 0, 18);
				TextLayout.Draw(g, text3, x2, y2 + 10 + 32, w2, 12, Graphics.GetColorOfRGB(37, 35, MENU_SHOP_BUILD), 0, 18);

				// 選択肢文字列
				int WIDTH = 90;
				int HEIGHT = MENU_SHOP_BUILDING;
				int STEPW = WIDTH + 6;
				// Same centering as the plain dialog. For example, three buttons make a row of 3 *
				// 96 - 6 = 282 px.
				int BASEX = x2 + (w2 - STEPW * selectButtons_.Length + (STEPW - WIDTH)) / 2;
				int BASEY = y2 + h2 + 5;
				for (int i = 0; i < selectButtons_.Length; i++)
				{
					apdat_.resInterface_.seb[17].DrawFrame(g, BASEX + STEPW * i, BASEY, apdat_.resInterface_.img, 0);
					TextLayout.Draw(g, selectButtons_[i], BASEX + STEPW * i, BASEY, WIDTH, HEIGHT - 3, AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
					// タッチで選択できるための仮ボタン
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, BASEX + STEPW * i, BASEY, WIDTH, HEIGHT, 131072 | i, TouchOption.Create().Margin(0, 0, 0, 0));
				}

				// アイテムの所持数
				w = 154;
				h = MENU_MACHI;
				int w1 = w;
				x = (VIEW_W - w) / 2;
				int y = VIEW_H - MENU_RITAIYA + (MENU_RITAIYA - h) / 2;
				apdat_.resInterface_.seb[19].DrawFrame(g, x, y, apdat_.resInterface_.img, 6);
				g.SetColor(AppData.COLOR_WHITE);
				// A white 36-px square behind the item icon. The icon, the stock number and the
				// text are all placed relative to (x + 10, y + 4).
				g.FillRect(x + 10, y + 4, 36, 36);

				data.ItemData.GetStaminaKaihukuItemData().Draw(g, x + 10, y + 4, false, true);
				// The stock number is drawn at the icon square's bottom-right corner, 36 px right
				// of and 36 px below its top-left.
				apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, data.ItemData.GetStaminaKaihukuItemData().GetStock(), string.Empty, x + 10 + 36, y + 4 + 36, 0, 68);
				
				// The description starts 40 px right of the icon and keeps 10 px free on the
				// right. With w 154 it is 154 - 60 = 94 px wide.
				AppData.DrawTextLayoutShadow(g, LT("アイテムを使って\nスタミナを回復する"), x + 10 + 40, y + 4, w - 10 - 40 - 10, 36, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 2, MENU_SHIPPO_HENKOU, 10);

				// The whole item box is a single touch area with its own key, separate from the
				// choice buttons.
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, x, y, w, h, 131074, TouchOption.Create().Margin(0, 0, 0, 0));
			}
			else if (type_ == TYPE.MAIN_MENU)
			{// **********************************************
				// メインメニュー
				DrawMainMenu(g, menus_);

				// After the 5 intro frames and while not fading out, the status panel rests at y 0
				// and is fully opaque.
				int y2 = 0;
				int alpha2 = 255;
				// During the first 5 frames the status panel fades in and drops from above by its
				// own height.
				if (frame_ < 5)
				{
					alpha2 = Graph.Easing(0, 255, 5, frame_, 0);
					// The panel height is index 3 of bounding rect 2 of seb[BUILD_W]. Starting at
					// minus that height puts the panel just above the top edge.
					y2 = Graph.Easing(-apdat_.resInterface_.seb[BUILD_W].GetBoundingRect(2)[3], 0, 5, frame_, 50);
				}
				// Fade-out values replace the intro values.
				if (IsFeedOut())
				{//
					alpha2 = GetFeedInOutAlpha();
					// Fade out moves the panel back up by its own height over 8 frames, and takes
					// the fade alpha.
					y2 = Graph.Easing(0, -apdat_.resInterface_.seb[BUILD_W].GetBoundingRect(2)[3], 8, GetFeedOutFrame(), 50);
				}
				if (alpha2 != 255)
				{
					// This translucent mode covers both the three shortcut buttons and the status
					// panel. It is restored near the end of this branch.
					g.SetRenderMode(Graphics.RENDER_ALPHA, alpha2, 255 - alpha2);
				}
				// Three shortcut buttons. Each touch key ORs in its own TOUCH_KEY.
				for (int i = 0; i < 3; i++)
				{
					// Buttons start at x MENU_MACHI and are MENU_SHOP apart. Their resting y is 45
					// px above the bottom, which matches their 45-px touch height.
					int x = MENU_MACHI + i * MENU_SHOP;
					int y = (VIEW_H - 45);
					if (frame_ < 5)
					{
						// The intro slides each button up from the bottom edge to its resting y
						// over 5 frames, and fade out drops it back to VIEW_H over 8 frames.
						y = Graph.Easing(VIEW_H, y, 5, frame_, NEW_BUILDING_END_FRAME);
					}
					if (IsFeedOut())
					{//
						y = Graph.Easing(y, VIEW_H, 8, GetFeedOutFrame(), NEW_BUILDING_END_FRAME);
					}
					string text = string.Empty;
					int TOUCH_KEY = 0;
					if (i == 0)
					{
						text = LT("オススメ\nゲーム");
						TOUCH_KEY = 100;
						apdat_.resInterface_.seb[36].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
					}
					if (i == 1)
					{
						text = LT("最新情報");
						TOUCH_KEY = 101;
						apdat_.resInterface_.seb[37].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
					}
					if (i == 2)
					{
						text = LT("撮影");
						TOUCH_KEY = SHOP_BUKI_LIST_W;
						apdat_.resInterface_.seb[61].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
					}
					// The label font is pushed and popped around each button, so the panel text
					// below starts with the font from before the loop.
					g.PushFont(8);
					// The label fills the lowest 19 px of the 45-px button and is 50 px wide, the
					// same width as the touch.
					AppData.DrawTextLayoutShadow(g, text, x, y + 45 - 19, 50, 18, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(142, 114, 9), 1, MENU_SHIPPO_HENKOU);
					g.PopFont();
					// The key is 786432 ORed with the button's TOUCH_KEY, so the three buttons get
					// distinct keys in one range.
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, x, y, 50, 45, 786432 | TOUCH_KEY, TouchOption.Create(4).Margin(0, 0, 0, 0));
				}
				// Clips to the view so the panel is cut off while above the top edge. This push
				// must stay matched by the PopClip at the end of this branch.
				g.ClipRect(VIEW_X, 0, VIEW_W, VIEW_H, true);
				// The panel is drawn at y2, after the buttons, so it follows the intro and
				// fade-out slide computed above.
				apdat_.resInterface_.seb[BUILD_W].DrawFrame(g, VIEW_X, y2, apdat_.resInterface_.img, 2);
				// Two columns of label and value pairs. Labels start at x 14 and STEPS, and values
				// are placed at 113 and at x1, 14 px in from the right edge.
				int STEPS = 134;
				int x1 = VIEW_W - 14;
				int y1 = y2 + 7;
				g.PushFont(9);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("ログイン日数"), 14, y1);
				// The login day count comes from sysSave_. The play time comes from save_.lngs[7]
				// and is formatted by GetTimeString2.
				g.DrawString(StringUtil.Replace(LT("<0>日"), JString.ValueOf(apdat_.sysSave_.ints[MENU_SHOP_TICKET])), 113, y1, 4);
				g.DrawString(LT("プレイ時間"), STEPS, y1);
				g.DrawString(apdat_.GetTimeString2((long)apdat_.save_.lngs[7]), x1, y1, 4);
				// Rows are 14 px apart, so three rows fill the panel from y2 + 7 down.
				y1 += 14;
				g.DrawString(LT("モンスター数"), 14, y1);
				// Both values are joined with a tab. StringUtil.Replace fills <0> and <1> from
				// that string in order, and the same pattern is used throughout this method.
				g.DrawString(StringUtil.Replace(LT("<0>/<1>匹"), apdat_.scene_.GetPetNum() + "\t" + apdat_.scene_.GetPetNumMax()), 113, y1, 4);
				g.DrawString(LT("フレンド数"), STEPS, y1);
				g.DrawString(StringUtil.Replace(LT("<0>/<1>人"), MyFriend.GetInstance().GetFriendNum() + "\t" + apdat_.scene_.GetFriendNumMax()), x1, y1, 4);
				y1 += 14;
				g.DrawString(LT("フレンドID"), 14, y1);
				g.DrawString(AppData.CommaSeparate(JLong.ParseLong(MyFriend.GetInstance().GetFriendID())), 113, y1, 4);
				g.DrawString(LT("ﾌﾚﾝﾄﾞPt"), STEPS, y1);
				apdat_.DrawNumFriendPointImage(g, MENU_MACHI, string.Empty, apdat_.GetFriendPoint(), string.Empty, x1, y1, 0, 4);
				g.PopFont();

				if (alpha2 != 255)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}
				// Ends the clip pushed before the panel was drawn, after the render mode is
				// restored.
				g.PopClip();
			}
			else if (type_ == TYPE.SONOTA_MENU)
			{
				// These menu types share helper drawers that take menus_, and only the helper
				// differs between them.
				DrawMenu2(g, menus_);
			}
			else if (type_ == TYPE.ZITEN_MENU)
			{
				DrawMenu3(g, menus_);
			}
			else if (type_ == TYPE.SHOP_MENU)
			{
				// ショップのメニュー
				DrawWindowFull(g, LT("いらっしゃいませ"), 0, 0);
				DrawMenu3(g, menus_);
				// DrawMuryouTicketGet returns the rectangle it drew as x, y, width, height. That
				// rectangle becomes one touch with key 787432.
				int[] r = DrawMuryouTicketGet(g, VIEW_W / 2, VIEW_H - MENU_RITAIYA + 4);
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, r[0], r[1], r[2], r[3], 787432);
			}
			else if (type_ == TYPE.HIROBA_SHOP_MENU)
			{
				// 広場のショップのメニュー
				DrawWindowFull(g, LT("いらっしゃいませ"), 0, 0);
				// Same as the shop menu except that the list is drawn by DrawMenu4.
				DrawMenu4(g, menus_);
				int[] r = DrawMuryouTicketGet(g, VIEW_W / 2, VIEW_H - MENU_RITAIYA + 4);
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, r[0], r[1], r[2], r[3], 787432);
			}
			else if (type_ == TYPE.BATTLE_MENU)
			{
				// 冒険のメニュー
				DrawMenu2(g, menus_);
			}
			else if (type_ == TYPE.SAVE_MENU)
			{
				// セーブデータ&環境設定のメニュー
				int ITEM_W = 77;
				int ITEM_H = MENU_TOWN_INFO;
				int LINES = 1;
				int INDEXS = menus_.Length;
				int STEPX = ITEM_W;
				int STEPY = ITEM_H + 1;
				int BASEH = apdat_.resInterface_.seb[45].GetBoundingRect()[3];
				int BASEW = apdat_.resInterface_.seb[45].GetBoundingRect()[2];
				// BASEX and BASEY place the seb[45] frame's bounding rectangle centered in the
				// game area. BASEY2 then skips a header 24 + 14 + MENU_SHOP_GOUSEI tall.
				int BASEX = view_.GetGameWidth() / 2 + apdat_.resInterface_.seb[45].GetBoundingRect()[0];
				int BASEY = (view_.GetGameHeight() - BASEH) / 2 + apdat_.resInterface_.seb[45].GetBoundingRect()[1];
				int BASEY2 = BASEY + 24 + 14 + MENU_SHOP_GOUSEI;
				// When the view is taller than it is wide, the item column starts 47 px lower.
				if (VIEW_W < VIEW_H)
				{
					BASEY2 += 47;
				}

				for (int i = 0; i < INDEXS; i++)
				{
					// With LINES 1, j is always 0 and k equals i, giving one column.
					int j = i % LINES;
					int k = i / LINES;
					if (LINES == 1)
					{
						k = i;
					}
					// Every item starts SOUBI_LIST3_W to the right of the frame's left edge, and
					// rows are ITEM_H + 1 apart.
					int X1 = BASEX + SOUBI_LIST3_W + j * STEPX;
					int Y1 = BASEY2 + k * STEPY;

					// Items grow from 1 px to full size over 3 frames.
					int w = Graph.Easing(1, ITEM_W, 3, frame_, NEW_BUILDING_END_FRAME);
					int h = Graph.Easing(1, ITEM_H, 3, frame_, NEW_BUILDING_END_FRAME);
					// Once a menu is chosen (frame2_ > 0), the other items shrink to zero and are
					// skipped when gone. The chosen item keeps its grow-in size.
					if (frame2_ > 0 && i != selectMenu_)
					{
						w = Graph.Easing(ITEM_W, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
						h = Graph.Easing(ITEM_H, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
						if (w <= 0)
						{
							continue;
						}
					}

					// FillRect3 returns the box it drew. The next two fills add a light edge just
					// inside the bottom and right, and the last two add a dark edge one pixel
					// outside.
					int[] rec = AppData.FillRect3(g, X1, Y1, w, h
						, Graphics.GetColorOfRGB(186, 109, 8)
						, Graphics.GetColorOfRGB(255, 236, 211), Graphics.GetColorOfRGB(255, 225, 174));
					g.SetColor(237, 154, MENU_RITAIYA);
					g.FillRect(rec[0] + 1, rec[1] + rec[3] - 2, rec[2] - 2, 1);
					g.FillRect(rec[0] + rec[2] - 2, rec[1] + 1, 1, rec[3] - 2);
					g.SetColor(83, MENU_SHOP_HUKU, MENU_TOWN_INFO);
					g.FillRect(rec[0] + rec[2], rec[1] + 1, 1, rec[3]);
					g.FillRect(rec[0] + 1, rec[1] + rec[3], rec[2], 1);

					bool bUseReverse = true;
					bool bAvailable = true;

					// menus_[i][0] is a menu id used only to look up the label in MENU_STR.
					// select_, selectMenu_ and the touch key use the list position i.
					string text = MENU_STR[menus_[i][0]];

					int moveY = 0;
					int color = AppData.COLOR_BLACK;
					// The selected item is raised 1 px and drawn black, and the others are dark
					// gray.
					if (i == select_)
					{
						moveY = -1;
					}
					if (i != select_)
					{
						color = AppData.COLOR_DARK_GRAY;
					}

					// Clipping to the current box cuts the label while the item grows or shrinks.
					g.ClipRect(rec[0], rec[1], rec[2], rec[3], true);
					AppData.DrawStringShadow(g, text, X1 + ITEM_W / 2, Y1 + ITEM_H / 2 + moveY, color,
						AppData.COLOR_WHITE, MENU_SHIPPO_HENKOU);
					g.PopClip();
					// The cursor and touches appear only after the 5 intro frames. Touches are
					// added only while nothing is chosen, so a second pick cannot happen during
					// the close animation.
					if (frame_ >= 5)
					{
						if (i == select_)
						{
							// The cursor sits at the left edge of the selected item, centered
							// vertically.
							apdat_.resCom_.seb[1].Draw(g, X1, Y1 + ITEM_H / 2, apdat_.resCom_.img, -1);
						}
						if (selectMenu_ == -1)
						{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, rec[0], rec[1],
								rec[2], rec[3], 131072 | i);
						}
					}
				}
				// Added once per frame outside the loop and without a rectangle, so it does not
				// depend on the intro frames or on a chosen item.
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.KEYCLICK, MENU_SHOP_TICKET, TouchOption.Create(2));
			}
			else if (type_ == TYPE.INFO_MENU)
			{
				DrawMenu2(g, menus_);
			}
			else if (type_ == TYPE.HUKUSOU_MENU)
			{
				// 服装のメニュー
				if (GetFeedInOutAlpha() != 255)
				{
					// The alpha is read again at each use instead of from the local alpha. The
					// blend mode is restored at the end of this branch.
					g.SetRenderMode(Graphics.RENDER_ALPHA, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha());
				}
				// A 2-column by 3-row grid of STEPW x STEPH panels with 2-px gaps across and 5-px
				// gaps down.
				int STEPW = 115;
				int STEPH = MENU_ZITEN;
				int STEPX = STEPW + 2;
				int STEPY = STEPH + 5;
				int COLS = 2;
				int ROWS = 3;
				// Drawn from last to first, so earlier entries are painted over later ones.
				for (int j2 = menus_.Length - 1; j2 >= 0; j2--)
				{
					int n2 = j2 % COLS;
					int m2 = j2 / COLS;
					// Entry 0 sits alone, centered on the first row, and every other entry moves
					// forward one slot. With COLS 2, j2 = 1 lands in column 0 of row 1 and j2 = 2
					// in column 1 of row 1.
					if (j2 != 0)
					{
						n2 = (j2 + 1) % COLS;
						m2 = (j2 + 1) / COLS;
					}
					// Centers the grid with the same count-times-step-minus-one-gap formula as the
					// button rows. With STEPX 117 and 2 columns, x starts at (VIEW_W - 232) / 2.
					int x = (VIEW_W - STEPX * COLS + (STEPX - STEPW)) / 2 + n2 * STEPX;
					int y = (VIEW_H - STEPY * ROWS + (STEPY - STEPH)) / 2 + m2 * STEPY;
					// Same fade-out motion as the dialogs: up 4 px for 3 frames, then 16 px down
					// over 5 frames.
					if (IsFeedOut())
					{//
						if (GetFeedOutFrame() < 3)
						{
							y -= 4;
						}
						else
						{
							y = Graph.Easing(y, y + 16, 5, GetFeedOutFrame() - 3, 50);
						}
					}
					if (j2 == 0)
					{
						// Entry 0's column is overridden after the slot math so that it sits
						// alone, centered.
						x = (VIEW_W - STEPW) / 2;
					}

					// Panels grow from 1 px to full size over 5 frames.
					int w = Graph.Easing(1, STEPW, 5, frame_, NEW_BUILDING_END_FRAME);
					int h = Graph.Easing(1, STEPH, 5, frame_, NEW_BUILDING_END_FRAME);
					// Compares the menu id menus_[j2][0] with selectMenu_, not the list index.
					if (frame2_ > 0 && menus_[j2][0] != selectMenu_)
					{
						w = Graph.Easing(STEPW, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
						h = Graph.Easing(STEPH, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
						if (w <= 0)
						{
							continue;
						}
					}

					// The clip uses the current grow or shrink size, so a panel is revealed and
					// hidden from its top-left corner. It is popped after the badge.
					g.ClipRect(x, y, w, h, true);
					apdat_.resInterface_.seb[123].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
					// Frame j2 of seb[176] picks each panel's picture by list position, not by
					// menu id.
					apdat_.resInterface_.seb[176].DrawFrame(g, x + 20 - 20, y - 3, apdat_.resInterface_.img, j2);
					bool bUseReverse = true;
					bool bAvailable = true;
					bool bSelect = false;
					int value = 0;

					string text = MENU_STR[menus_[j2][0]];
					// Each of the five menu ids counts entries in its own data array whose state_
					// is 1, and asks its data class whether to show the new mark. Any other id
					// keeps value 0, and bAvailable stays true.
					if (menus_[j2][0] == 35)
					{// 着ぐるみ
						// Counts entries whose state_ is 1 for the badge. Null slots are skipped.
						for (int i = 0; i < apdat_.headData_.Length; i++)
						{
							if (apdat_.headData_[i] == null)
							{
								continue;
							}
							if (apdat_.headData_[i].state_ == 1)
							{
								value++;
							}
						}
						bAvailable = data.HeadData.IsNewMark();
					}
					else if (menus_[j2][0] == 32)
					{// 帽子
						for (int i = 0; i < apdat_.boushiData_.Length; i++)
						{
							if (apdat_.boushiData_[i] == null)
							{
								continue;
							}
							if (apdat_.boushiData_[i].state_ == 1)
							{
								value++;
							}
						}
						bAvailable = data.BoushiData.IsNewMark();
					}
					else if (menus_[j2][0] == 30)
					{// 服
						for (int i = 0; i < apdat_.bodyData_.Length; i++)
						{
							if (apdat_.bodyData_[i] == null)
							{
								continue;
							}
							if (apdat_.bodyData_[i].state_ == 1)
							{
								value++;
							}
						}
						bAvailable = data.BodyData.IsNewMark();
					}
					else if (menus_[j2][0] == 31)
					{// 髪型
						for (int i = 0; i < apdat_.hairData_.Length; i++)
						{
							if (apdat_.hairData_[i] == null)
							{
								continue;
							}
							if (apdat_.hairData_[i].state_ == 1)
							{
								value++;
							}
						}
						bAvailable = data.HairData.IsNewMark();
					}
					else if (menus_[j2][0] == MENU_SHIPPO_HENKOU)
					{// ロボット尻尾
						for (int i = 0; i < apdat_.shippoData_.Length; i++)
						{
							if (apdat_.shippoData_[i] == null)
							{
								continue;
							}
							if (apdat_.shippoData_[i].state_ == 1)
							{
								value++;
							}
						}
						bAvailable = data.ShippoData.IsNewMark();
					}
					// The mark is drawn at the panel's top-left, inside the clip.
					if (bAvailable)
					{
						// The new mark blinks, switching image every 10 loop counts.
						apdat_.resCom_.seb[45].DrawFrame(g, x + 1, y + 1, apdat_.resCom_.img, loopCounter_ / 10 % 2);
					}
					AppData.DrawStringShadow(g, text, x + STEPW / 2 + 3, y + STEPH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, MENU_SHIPPO_HENKOU);
					// The count badge is drawn only for a positive count, 22 px in from the
					// panel's right edge.
					if (value > 0)
					{
						apdat_.resInterface_.seb[4].DrawFrame(g, x + STEPW - 12 - 10, y + STEPH / 2, apdat_.resInterface_.img, 0);
						apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, value, string.Empty, x + STEPW - 12 - 10, y + STEPH / 2, 0, MENU_SHIPPO_HENKOU);
					}
					g.PopClip();
					if (frame_ >= 5 && bSelect)
					{
						apdat_.resCom_.seb[0].Draw(g, x + STEPW, y + STEPH / 2, apdat_.resCom_.img, -1);
					}
					if (frame_ >= 5 && selectMenu_ == -1)
					{
						// The key carries the list position j2, while the shrink check above
						// compares the menu id.
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, y, STEPW, STEPH, 131072 | j2);
					}
				}
				if (GetFeedInOutAlpha() != 255)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}
			}
			else if (type_ == default(TYPE))
			{// **********************************************
				// 会話
				data.Character human = apdat_.characters_[humanCharaIndex_];

				int h = apdat_.resInterface_.seb[40].GetBoundingRect()[3];
				// The conversation frame comes from seb[40]. Sprite 0 gives the portrait area and
				// sprite 1 the text area, both as offsets from the frame's center anchor.
				apdat_.resInterface_.seb[40].DrawFrame(g, VIEW_W / 2, (VIEW_H - h) / 2, apdat_.resInterface_.img, 0);
				int[] u = apdat_.resInterface_.seb[40].GetSprite(0, 0);// イメージ
				int x = VIEW_W / 2 + u[6];
				int y = (VIEW_H - h) / 2 + u[7];
				u = apdat_.resInterface_.seb[40].GetSprite(0, 1);// テキスト
				textLay_.Draw(g, VIEW_W / 2 + u[6]
					, (VIEW_H - h) / 2 + u[7]);
				// Once the text layout reports its end, the page arrow seb[8] is drawn at the text
				// area's bottom-right corner.
				if (textLay_.IsEnd())
				{
					apdat_.resCom_.seb[8].Draw(g, VIEW_W / 2 + u[6] + u[4]
						, (VIEW_H - h) / 2 + u[7] + u[5], apdat_.resCom_.img, -1);
				}
				g.SetColor(Graphics.GetColorOfRGB(28, 61, MENU_TOWN_INFO));
				// The clip stops 12 px above the frame bottom, so the portrait and name do not
				// spill past it. It is popped after the character is drawn.
				g.ClipRect(x, y, VIEW_W, h - 12, true);
				// A set human_ is drawn in place of the indexed character, and its name is drawn
				// at the same spot.
				if (human_ != null)
				{
					int VY = 138;
					g.DrawString(human_.GetName(), x + 134, y + h - 16 - 7, BUILD_H);
					human_.DrawHuman(g, x + 38, y + h - 16 + human_.GetCharacter().talkY_, VY, 0, human_.GetCharacter().GetScale(), true, null);
				}
				else
				{
					// Falls back to character 0 when the chosen slot is null.
					if (human == null)
					{
						human = apdat_.characters_[0];
					}
					g.DrawString(LF("11,,"),
					human.GetName(), x + 134, y + h - 16 - 7, BUILD_H);
					// talk_ -2 draws frame 0 at scale 100, -1 uses the talk offset and the
					// character's scale, and any other value animates with draw_.
					if (human.talk_ == -2)
					{
						human.Draw(g, x + 38, y + h - 16, 10, 0, 100);
					}
					else
					{
						if (human.talk_ != -1)
						{
							human.Draw(g, x + 38, y + h - 16, 10, draw_, 100);
						}
						else
						{
							human.Draw(g, x + 38, y + h - 16 + human.talkY_, 10, 0, human.GetScale());
						}
					}
				}
				g.PopClip();
				// The conversation's command touch has no rectangle, unlike the button touches
				// elsewhere.
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			else if (type_ == TYPE.EVENT)
			{// **********************************************
				// イベント
				int eventId = eventIds_[page_];
				// Only event ids 0 and 2 draw anything. Every id still adds the dialog touch.
				if (eventId == 0 || eventId == 2)
				{
					// Drawn only while this is the topmost form.
					if (!apdat_.IsTopForm(this))
					{
						return;
					}
					// DrawWindow returns the window and box edges, read through the WNDRET_
					// constants.
					int[] r = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT
						, LT("イベント"), 16, 107, 9, WNDFLAG_BOX);

					int Y1 = r[WNDRET_TOP] + MENU_URANAI;
					// The picture box is 32 px narrower than the view and 99 px tall, centered.
					// The text box starts 2 px under it.
					int w = VIEW_W - 32;
					int h = 99;
					int y = Y1 + h + 2;
					int x = (VIEW_W - w) / 2;
					AppData.FillRect3(g, x, Y1, w, h
													, Graphics.GetColorOfRGB(193, 170, 142)
													, Graphics.GetColorOfRGB(132, 96, MENU_SHOP_BUILD), Graphics.GetColorOfRGB(204, 180, 73));
					// Clipping 3 px inside the border keeps the event picture and characters
					// inside the frame. It is popped before the text box.
					g.ClipRect(x + 3, Y1 + 3, w - 6, h - 6, true);
					resEvents_[eventId].seb[0].DrawFrame(g, x, Y1, resEvents_[eventId].img, 0, 0);
					int maxFrame = apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame();
					// Character 0 stands on the left and the player on the right. Both advance one
					// animation frame every 4 frame_, wrapped by the frame count of
					// resBody_.seb[MENU_SHIPPO_HENKOU].
					apdat_.characters_[0].Draw(g, x + 60, Y1 + 84, MENU_SHIPPO_HENKOU, (frame_ / 4) % maxFrame, 200);
					apdat_.GetMyHuman().DrawHuman(g, x + w - 60, Y1 + 84, MENU_SHIPPO_HENKOU, (frame_ / 4) % maxFrame, 200, true, null);
					// The overlay is drawn with image (frame_ / 10) % 2, so it switches every 10
					// frames.
					resEvents_[eventId].seb[0].DrawFrame(g, x + 3, Y1 + 3, resEvents_[eventId].img, (frame_ / 10) % 2, 1);
					g.PopClip();

					int w2 = w;
					int h2 = 73;
					int x2 = x;
					int[] rec = apdat_.DrawBox2UVWH(g, x2, y, w2, h2, 0);
					// frame_ is advanced here, so the text reveal speed follows draw calls.
					frame_++;
					// Reveals 4 px more per frame, capped at the box size minus the border.
					int n = frame_ * 4;
					// With rec[2] 220 the cap is 216, reached at frame_ 54.
					if (n >= rec[2] - 4)
					{
						n = rec[2] - 4;
					}
					// The clip is 220 px wide and n px tall, so the text appears from top to
					// bottom as n grows.
					g.ClipRect(rec[0] + 2, rec[1] + 2, 220, n, true);
					TextLayout.Draw(g, eventTexts_[page_], rec[0] + 2, rec[1] + 2, rec[2] - 4, rec[3] - 4, AppData.COLOR_BLACK, 4, MENU_SHIPPO_HENKOU);
					g.PopClip();
					// The next-page arrow appears once frame_ reaches BUILD_STEP_Y.
					if (frame_ >= BUILD_STEP_Y)
					{
						apdat_.resCom_.seb[8].Draw(g, rec[0] + rec[2] - 8, rec[1] + rec[3] - 5, apdat_.resCom_.img, -1);
					}
				}
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
			}
			else if (type_ == TYPE.CONFIG)
			{// **********************************************
				// 設定
				int[] r = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("設定"), 16, 8, 40, WNDFLAG_BOX);
				if (GetFeedInOutAlpha() != 255)
				{
					g.SetRenderMode(Graphics.RENDER_ALPHA, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha());
				}

				// STEREO is the row pitch. Each option takes 28 px, and its touch rows are 28 px
				// tall starting 6 px above the text.
				int STEREO = 28;
				int BASEX = r[WNDRET_BOX_LEFT] + 10;
				int BASEX2 = BASEX + MENU_ZOKUSEI5;
				int BASEX3 = r[WNDRET_BOX_RIGHT] - 15;
				int BASEY = r[WNDRET_BOX_TOP] + 8 + STEREO;
				for (int i = 0; i < CONFIG_NAMES.Length; i++)
				{
					int WIDTH = 36;
					// The highlight width depends on the option: MENU_SHOP_BUILD for the volume
					// rows, MENU_ZITEN for orientation and 36 for the rest.
					if (i == CONFIG_BGM || i == CONFIG_SE)
					{
						WIDTH = MENU_SHOP_BUILD;
					}
					else if (i == CONFIG_ORIENTATION)
					{
						WIDTH = MENU_ZITEN;
					}
					// 選択
					if (select_ == i)
					{
						g.SetColor(159, 189, 255);
						// In Japanese the highlight matches the option's width. In other languages
						// it is a fixed 56 px.
						if (Jp())
						{
							g.FillRect(BASEX - 1, BASEY - 1, WIDTH + 2, 14);
						}
						else
						{
							g.FillRect(BASEX - 1, BASEY - 1, 56, 14);
						}
					}
					// BASEXX is where the value controls start. The label touch runs from x -120
					// to BASEXX, past the window's left edge, with key 131072 | i, the option
					// index.
					int BASEXX = BASEX + 30;
					// タッチ範囲
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYDOWN, -120, BASEY - 6, 120 + BASEXX, STEREO,
						131072 | i);

					g.SetColor(0x1E, 0x1E, 0x1E);
					g.DrawString(CONFIG_NAMES[i], BASEX, BASEY);

					// The value comes from the touch state, with 0 as the default.
					int value = GetTouchValue(CONFIG_VALUES[i], 0);
					if (CONFIG_VALUE_REVERSE[i])
					{
						// Flips 0 and 1 for options stored in reverse.
						value = (value + 1) % 2;
					}
					// The volume rows show their value as a number and use separate minus, plus
					// and drag touches instead of named choices.
					if (i == CONFIG_BGM || i == CONFIG_SE)
					{
						g.SetColor(Graphics.GetColorOfRGB(0x1E, 0x1E, 0x1E));
						// The minus area spans from BASEXX to BASEX2 + 20. The plus area starts 20
						// px left of BASEX3 and is 240 px wide. Between them the trackbar is keyed
						// by CONFIG_VALUES[i], and its drag rectangle adds g.GetOriginX() and
						// g.GetOriginY(), which the plain touch rectangles do not.
						g.DrawString((long)value, BASEX2 - 12, BASEY, 4);
						// -
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.MINUS, BASEXX, BASEY - 6, (BASEX2 + 20) - BASEXX, STEREO,
							131072 | i, TouchOption.Create().ExtendValues(65553));
						// +
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.PLUS, BASEX3 - 20, BASEY - 6, 240, STEREO,
							131072 | i, TouchOption.Create().ExtendValues(65555));
						// ドラッグ
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.TRACKBAR, BASEX2 + MENU_TOWN_INFO, BASEY - 6, BASEX3 - BASEX2 - 50, STEREO,
							CONFIG_VALUES[i], TouchOption.Drag(g.GetOriginX() + BASEX2 + MENU_TOWN_INFO, g.GetOriginY(), BASEX3 - BASEX2 - 50, 0, 6, 0).Flag(4).ExtendValues(131072 | i));
					}
					else
					{
						// Each named choice gets slot j of the area between BASEX2 and BASEX3.
						// p[0] and p[1] are the slot's left and right edges, so the slot center is
						// p[0] + (p[1] - p[0]) / 2.
						for (int j = 0; j < CONFIG_VALUE_NAMES[i].Length; j++)
						{
							// Clamped to at least 2, so a row with one name still uses half the
							// area.
							int[] p = apdat_.GetEvenlyDivisionArea(BASEX2, BASEX3, 2, j, AppData.ClampMin(CONFIG_VALUE_NAMES[i].Length, 2));

							// ハイライト
							bool bHightLight = false;
							// Orientation: -1 (follow the device) highlights choice 0, and any
							// other value highlights choice 1.
							if (i == CONFIG_ORIENTATION)
							{
								if (j == 0 && value == -1)
								{
									bHightLight = true;
								}
								if (j == 1 && value != -1)
								{
									bHightLight = true;
								}
							}
							else
							{
								if (value == j)
								{
									bHightLight = true;
								}
							}
							if (bHightLight)
							{
								// The highlight is MENU_ZITEN wide, or 24 for three-choice rows.
								// It is centered on the slot and padded 2 px per side plus a 1-px
								// border.
								int x1 = MENU_ZITEN;
								if (CONFIG_VALUE_NAMES[i].Length == 3)
								{
									x1 = 24;
								}
								g.SetColor(159, 189, 255);
								g.FillRect(p[0] + (p[1] - p[0]) / 2 - (x1 + 4) / 2 - 1, BASEY - 1, x1 + 4 + 2, 14);
							}
							g.SetColor(0x1E, 0x1E, 0x1E);
							// Speed choice 0 is greyed out and gets no touch while sysSave_
							// ints[11] is 0. The help text below says clearing the game unlocks
							// it.
							if (i == CONFIG_SPEED && j == 0 && apdat_.sysSave_.ints[11] == 0)
							{
								g.SetColor(128, 128, 128);
							}
							// Only the color changes here. Unlike the locked speed choice below,
							// this choice still gets its touch.
							if (i == CONFIG_ORIENTATION && j == 0 && Config.ADMOB_ENABLE && Config.TRIAL_VERSION)
							{
								g.SetColor(128, 128, 128);
							}
							g.DrawString(CONFIG_VALUE_NAMES[i][j], p[0] + (p[1] - p[0]) / 2, BASEY, 2);
							// The locked speed choice skips its touch, so it cannot be picked
							// until sysSave_.ints[11] is nonzero.
							if (i == CONFIG_SPEED && j == 0 && apdat_.sysSave_.ints[11] == 0)
							{
								continue;
							}

							// タッチ範囲
							int value2;
							if (i == CONFIG_ORIENTATION)
							{
								if (j == 0)
								{
									value2 = -1;
								}
								else
								{
									// Choice 1 stores the app's current orientation.
									value2 = app_.GetOrientation();
								}
							}
							else
							{
								// Reversed options store the flipped index, the inverse of the
								// flip applied when value was read, so the highlighted choice and
								// the stored value agree.
								value2 = j;
								if (CONFIG_VALUE_REVERSE[i])
								{
									value2 = (value2 + 1) % 2;
								}
							}
							// The outermost choices stretch their touch areas toward the row edges
							// so they are easier to hit.
							if (j == 0)
							{
								// 一番左
								surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYDOWN, BASEXX, BASEY - 6, (p[1] + 2) - BASEXX, STEREO, Tv(CONFIG_VALUES[i], value2),
								TouchOption.Create().ExtendValues(131072 | i));
							}
							else if (j == CONFIG_VALUE_NAMES[i].Length - 1)
							{
								// 一番右
								surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYDOWN, p[0] - 2, BASEY - 6, 240, STEREO, Tv(CONFIG_VALUES[i], value2),
								TouchOption.Create().ExtendValues(131072 | i));
							}
							else
							{
								// A middle choice's touch covers its slot plus 2 px per side. Each
								// key is built by Tv from CONFIG_VALUES[i] and value2, and
								// ExtendValues carries 131072 | i, the key of the label row.
								surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.KEYDOWN, p[0] - 2, BASEY - 6, (p[1] - p[0]) + 4, STEREO, Tv(CONFIG_VALUES[i], value2),
								TouchOption.Create().ExtendValues(131072 | i));
							}
						}
						// カーソル
						apdat_.resCom_.DrawSeb(g, BASEX2 - 7 - ((loopCounter_) % 20) / 5, BASEY + 4, 9, 3);
						apdat_.resCom_.DrawSeb(g, BASEX3 + ((loopCounter_) % 20) / 5, BASEY + 4, 9, 1);
					}
					// The next option starts one STEREO lower. The help text below is placed from
					// the box footer, not from this running y.
					BASEY += STEREO;
				}

				// The footer shows help only for the selected option. Other options show nothing
				// there.
				BASEY = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				if (select_ == CONFIG_QUALITY)
				{
					// 画質
					g.SetColor(Graphics.GetColorOfRGB(0x1E, 0x1E, 0x1E));
					g.DrawString(LT("速度優先にすると一部の演出や"), r[WNDRET_BOX_LEFT] + 15, BASEY, 17);
					g.DrawString(LT("表示が削除されます"), r[WNDRET_BOX_LEFT] + 15, BASEY + 18, 17);
				}
				else if (select_ == CONFIG_SPEED)
				{
					// 速度
					g.SetColor(Graphics.GetColorOfRGB(0x1E, 0x1E, 0x1E));
					g.DrawString(LT("ゲームの動作速度を変更します"), r[WNDRET_BOX_LEFT] + 15, BASEY, 17);
					g.SetColor(Graphics.GetColorOfRGB(0xC8, 0x00, 0x00));
					g.DrawString(LT("ｹﾞｰﾑをｸﾘｱすると変更できます"), r[WNDRET_BOX_LEFT] + 15, BASEY + 18);
				}
				else if (select_ == CONFIG_BGM || select_ == CONFIG_SE)
				{
					// サウンド音量
					g.SetColor(Graphics.GetColorOfRGB(0x1E, 0x1E, 0x1E));
					g.DrawString(LT("ゲーム中のボリュームを"), r[WNDRET_BOX_LEFT] + 15, BASEY, 17);
					g.DrawString(LT("設定します"), r[WNDRET_BOX_LEFT] + 15, BASEY + 18, 17);
				}
				else if (select_ == CONFIG_ORIENTATION)
				{
					if (Config.ADMOB_ENABLE && Config.TRIAL_VERSION)
					{
						g.SetColor(Graphics.GetColorOfRGB(0xC8, 0x00, 0x00));
						g.DrawString(LT("横画面モードは"), r[WNDRET_BOX_LEFT] + 15, BASEY, 17);
						g.DrawString(LT("正式版でご利用頂けます!!"), r[WNDRET_BOX_LEFT] + 15, BASEY + 18, 17);
					}
					else
					{
						// 画面回転
						g.SetColor(Graphics.GetColorOfRGB(0x1E, 0x1E, 0x1E));
						g.DrawString(LT("本体の向きに合わせて"), r[WNDRET_BOX_LEFT] + 15, BASEY, 17);
						g.DrawString(LT("画面を回転するか設定します"), r[WNDRET_BOX_LEFT] + 15, BASEY + 18, 17);
					}
				}

				if (GetFeedInOutAlpha() != 255)
				{
					g.SetRenderMode(Graphics.RENDER_ALPHA, 255, 0);
				}
			}
			else if (type_ == TYPE.MANUAL)
			{// **********************************************
				// 遊び方
				int[] r = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("遊び方"), 16, 5, 9, WNDFLAG_BOX, page_, apdat_.manualTexts_.Length);
				if (GetFeedInOutAlpha() != 255)
				{
					g.SetRenderMode(Graphics.RENDER_ALPHA, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha());
				}
				// The last manual page shows the about screen instead of text.
				if (page_ == apdat_.manualTexts_.Length - 1)
				{
					g.SetColor(Graphics.GetColorOfRGB(0x1E, 0x1E, 0x1E));
					g.DrawString(LT(" このゲームについて "), r[WNDRET_BOX_LEFT] + r[WNDRET_BOX_WIDTH] / 2, r[WNDRET_BOX_TOP] + 8, 2);
					g.SetColor(AppData.COLOR_BLACK);
					g.DrawString(LT("わいわいクエスト物語") + " " + (Config.TRIAL_VERSION ? LT("Lite版") : string.Empty), r[WNDRET_BOX_LEFT] + r[WNDRET_BOX_WIDTH] / 2, r[WNDRET_BOX_TOP] + 8 + 100, 2);
					g.DrawString(LT("(C)カイロソフト"), r[WNDRET_BOX_LEFT] + r[WNDRET_BOX_WIDTH] / 2, r[WNDRET_BOX_TOP] + 8 + 116, 2);
					// ロゴ
					int eventId = eventIds_[0];
					resEvents_[eventId].seb[0].DrawFrame(g, r[WNDRET_BOX_LEFT] + r[WNDRET_BOX_WIDTH] / 2, r[WNDRET_BOX_TOP] + MENU_SHOP_TICKET, resEvents_[eventId].img, 0);
				}
				else
				{
					// The other pages draw the prepared textLay_ at the box's top-left, inset 8
					// and 7 px.
					textLay_.Draw(g, r[WNDRET_BOX_LEFT] + 8, r[WNDRET_BOX_TOP] + 7);
				}
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
				if (GetFeedInOutAlpha() != 255)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}
			}
			else if (type_ == TYPE.NEWS)
			{// **********************************************
				// ゲーム内ニュース

				int DIALOG_W = 196;
				int DIALOG_H = 183;
				int dialogY = 120 - DIALOG_H / 2;
				int dialogX = 120 - DIALOG_W / 2;
				int outColor = Graphics.GetColorOfRGB(MENU_SHIPPO_HENKOU, MENU_SHIPPO_HENKOU, MENU_SHIPPO_HENKOU);
				int inColor = Graphics.GetColorOfRGB(179, 179, 179);
				int bgColor = Graphics.GetColorOfRGB(0x00, 0xa2, 0x18);
				AppData.FillRect3(g, dialogX, dialogY, DIALOG_W, DIALOG_H, outColor, inColor, bgColor);
				AppData.DrawGradation(g, dialogX + 3, dialogY + 3, DIALOG_W - 6, DIALOG_H - 5, Graphics.GetColorOfRGB(0x00, 0x59, 0x0f), Graphics.GetColorOfRGB(0x00, 0x97, 0x0d));

				// ニュース本文枠
				int NEWS_W = 178;
				int NEWS_H = 164;
				// The text frame is centered at 120 as well: tx = 120 - 89 = 31 and ty = dialogY +
				// 13 = 42. ty2 is its bottom, used for the page counter.
				int tx = 120 - NEWS_W / 2;
				int ty = dialogY + 13;
				int ty2 = ty + NEWS_H;
				int col1 = Graphics.GetColorOfRGB(96, 108, 105);
				int col2 = Graphics.GetColorOfRGB(202, 214, 205);
				int col3 = Graphics.GetColorOfRGB(247, 253, 247);
				int col4 = Graphics.GetColorOfRGB(SHOP_BUKI_LIST_STEP_X, 134, 212);
				AppData.FillRect3(g, tx, ty, NEWS_W, NEWS_H, col1, col2, col3);
				g.SetColor(col4);
				// A 1-px outline inset 5 px inside the text frame.
				g.DrawRect(tx + 5, ty + 3, NEWS_W - 10 - 1, NEWS_H - 6 - 2);

				int buttonType = 0;
				if (pagesNum_ > 1)
				{
					buttonType = WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				}
				// The page arrows are added only for the topmost form. They bob by (frame_ % 20) /
				// 5 px: the left one near x MENU_MACHI moves left, and the right one at 193 moves
				// right.
				if (apdat_.IsTopForm(this))
				{
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE, MENU_MACHI - (frame_ % 20) / 5, dialogY + 35, apdat_.resCom_.seb[9], 3, 16);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE, 193 + (frame_ % 20) / 5, dialogY + 35, apdat_.resCom_.seb[9], 1, 18);
				}
				g.SetColor(Graphics.GetColorOfRGB(246, 245, 243));
				// Replaces <name> with the player name from strs[0].
				g.DrawString(StringUtil.Replace(text_, "<name>", (string)apdat_.save_.strs[0]), 120, dialogY + MENU_URANAI, 2);
				// Each page scrolls the text by 6 lines of 18 px. For example, page 2 starts 216
				// px down.
				textLay_.Draw(g, tx + 10, ty + 37, page_ * 18 * 6);
				g.SetColor(Graphics.GetColorOfRGB(0x27, 0x38, 0x54));
				// page_ counts from zero, so the first of 3 pages shows 1/3.
				g.DrawString((page_ + 1) + "/" + pagesNum_, 120, ty2 - 20, 2);

				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
			}
			else if (type_ == TYPE.WAIT)
			{// **********************************************
			}
			else if (type_ == TYPE.DEBUG_TIMEADVANCE)
			{// **********************************************
				// デバッグ用
				int[] r = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("デバッグ用 時間調整"), 8, 32, MENU_SHOP_GOUSEI, WNDFLAG_BOX);
				int BOX_X = r[WNDRET_BOX_LEFT] + 10;
				// headerH starts from the box header and is replaced by fixed offsets while mode_
				// is 1.
				int headerH = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				// 時間調整
				if (mode_ == 1)
				{
					headerH = r[WNDRET_BOX_TOP] + 20;
					g.SetColor(0x3C, 0x64, 0xC8);
					g.DrawString(LT("経過時間"), 120, headerH, 2);
					headerH += 32;
					int inc = value1_;
					int add = list1_[4];
					// Adds value1_ hours to the stored hours and carries whole days over. For
					// example, list1_[3] = 20 and value1_ = 6 make 26 hours, which becomes 1 more
					// day and 2 hours.
					int add2 = list1_[3] + inc;
					add += add2 / 24;
					add2 %= 24;
					g.SetColor(0x1e, 0x1e, 0x1e);
					// The day and hour totals are joined with a tab to fill <0> and <1>.
					g.DrawString2(LT("<0>日 <co=160,160,160>と</co> <1>時間", Format(add, 3) + "\t" + Format(add2, 2)), 120, headerH, 2);
					headerH += 32;
					string text = "+" + value1_;
					int w2 = AppData.ClampMin(g.GetFont(null).StringWidth(text), 24) + 4;
					g.SetColor(AppData.COLOR_BLACK);
					// FillRect returns the box it drew, 40x12 at (100, headerH). The +value text
					// is inset 1 px in it.
					int[] r3 = AppData.FillRect(g, 100, headerH, 40, 12, AppData.COLOR_AQUA);
					TextLayout.Draw(g, text, r3[0] + 1
											, r3[1] + 1
											, r3[2] - 2
											, r3[3] - 2
											, AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
					headerH = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
					g.SetColor(0x3C, 0x64, 0xC8);
					g.DrawString(LT("タッチで開始します"), 120, headerH, 2);

					// The whole-dialog command touch starts the time advance. The two DLGPAGE
					// touches beside the box use seb[7] frames 3 and 1, minus on the left and plus
					// on the right, with wide margins.
					surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
					// -
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE, r3[0] - 15, r3[1] + r3[3] / 2, apdat_.resInterface_.seb[7], 3, 16, TouchOption.Create(4).Margin(100, -40, 50, 50));
					// +
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.DLGPAGE, r3[0] + r3[2] + 5, r3[1] + r3[3] / 2, apdat_.resInterface_.seb[7], 1, 18, TouchOption.Create(4).Margin(10, 50, 50, 50));
				}
			}
			else if (type_ == TYPE.QUEST_MATCHING)
			{
				// マッチング
				apdat_.DrawSebScale(g, 0, 0, apdat_.resInterface_.seb[30], 0, view_.GetGameWidth(), view_.GetGameHeight());
				int h = apdat_.resInterface_.seb[45].GetBoundingRect()[3];
				int w = apdat_.resInterface_.seb[45].GetBoundingRect()[2];
				apdat_.resInterface_.seb[45].DrawFrame(g, VIEW_W / 2, (VIEW_H - h) / 2, apdat_.resInterface_.img, 0);
				int[] u = apdat_.resInterface_.seb[45].GetSprite(0, 0);// イメージ
				int x = view_.GetGameWidth() / 2 + u[6];
				// x1 is the frame's top offset in game coordinates less g.GetOriginY(). Every
				// element below uses it as the vertical base.
				int x1 = (view_.GetGameHeight() - g.GetOriginY() - h) / 2 + u[7];
				int y1 = x1 + u[5];

				g.PushFont(10);
				g.SetColor(AppData.COLOR_BLACK);
				// The title moves up 1 px for each alternate 20 draw_ ticks.
				g.DrawStringBold(LT("マッチング中"), VIEW_W / 2, x1 + 8 - draw_ / 20 % 2, AppData.COLOR_WHITE, 2);
				g.PopFont();

				// 家
				int eventId = eventIds_[0];
				resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, x1 + 27, resEvents_[eventId].img, 0);
				// タイマー
				apdat_.DrawTimeImageHHMMSS(g, (JSystem.CurrentTimeMillis() - lvalue_) / 1000L, VIEW_W / 2, x1 + 27 - 5, 2, 14);
				g.SetColor(98, 60, MENU_ZITEN);
				string statusText;
				// The status line switches once human_ is set, and the same human_ is passed to
				// the friend row below, even when null.
				if (human_ == null)
				{
					statusText = LT("誰が来るかな?");
				}
				else
				{
					statusText = LT("この人が来たよ！");
				}

				g.DrawString(statusText, VIEW_W / 2, x1 + 38, 2);

				DrawFriendListRow(g, x + 15, x1 + MENU_IRAI, human_, 199, 41, -1L, true);

				int WIDTH = 90;
				int HEIGHT = MENU_SHOP_BUILDING;
				int STEPW = WIDTH + 6;
				int BASEX = x + 69;
				int BASEY = x1 + BUILD_STEP_X;

				// Cancel works only on page 0 while matching has not completed, been cancelled or
				// timed out.
				bool enable = page_ == 0 && (!NetController.GetInstance().IsMatchingComplete()) && (!NetController.GetInstance().IsMatchingCancel()) && (!NetController.GetInstance().IsMatchingTimeout());
				// Cancel stops working once matching has completed, been cancelled or timed out,
				// or the page leaves 0.
				if (!enable)
				{
					// A disabled button is drawn at half strength and gets no touch.
					g.SetRenderMode(Graphics.RENDER_BLEND, 128, 127);
				}
				apdat_.resInterface_.seb[17].DrawFrame(g, BASEX + STEPW * 0, BASEY, apdat_.resInterface_.img, 0);
				TextLayout.Draw(g, LT("キャンセル"), BASEX + STEPW * 0, BASEY, WIDTH, HEIGHT - 3, AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
				if (!enable)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}

				if (enable)
				{
					// Key 131172 is also used by the back buttons and by the first terms button in
					// this method.
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, BASEX + STEPW * 0, BASEY, WIDTH, HEIGHT, 131172, TouchOption.Create().Margin(0, 0, 0, 0));
				}
			}
			else if (type_ == TYPE.LOGIN_BONUS)
			{
				// ログインボーナス
				int t1 = GetAnimationFrame(frame_, 10, 0); // st
				// t1 and t2 are separate animation timers derived from frame_. t2 drives today's
				// stamp and the character.
				int t2 = GetAnimationFrame(frame_, 10, 1); // st

				int eventId = eventIds_[0];

				int imgCurrH = resEvents_[eventId].seb[0].GetBoundingRect()[3];

				// 上下の黒帯
				if (VIEW_H > imgCurrH)
				{
					g.SetColor(91, 55, 42);
					// Two bands above and below the image fill the extra height. For example,
					// VIEW_H 400 and an image 320 tall give two 40-px bands.
					g.FillRect(0, 0, VIEW_W, (VIEW_H - imgCurrH) / 2);
					g.FillRect(0, VIEW_H - (VIEW_H - imgCurrH) / 2, VIEW_W, (VIEW_H - imgCurrH) / 2);

					resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H / 2, resEvents_[eventId].img, 0);
				}
				else
				{
					resEvents_[eventId].seb[0].DrawFrame(g, VIEW_W / 2, VIEW_H / 2, resEvents_[eventId].img, 0);

					// 上下のげーむめん消す用
					g.SetColor(AppData.COLOR_BLACK);
					// Otherwise the top bar area is painted black.
					g.FillRect(0, -apdat_.GetTopBarHeight(), VIEW_W, apdat_.GetTopBarHeight());
				}

				int AuraWidth = 230;
				// Top offset that centers a 230-px tall area vertically. For example, VIEW_H 320
				// gives 45.
				int WIDTH = (VIEW_H - AuraWidth) / 2;

				// WIDTH2 centers the seb[4] stamp sheet horizontally. Y1, Y2 and Y3 are the sheet,
				// prize label and note rows, all offset from the centered top WIDTH.
				int WIDTH2 = (VIEW_W - resEvents_[eventId].seb[4].GetBoundingRect()[2]) / 2;
				int Y1 = WIDTH + 37;
				int h0 = 98;
				int Y2 = WIDTH + 144;
				int h1 = 108;
				int Y3 = WIDTH + 187;
				int h2 = 52;

				int iconBgY = WIDTH + 184;

				// らべる
				resEvents_[eventId].seb[3].DrawFrame(g, VIEW_W / 2, WIDTH, resEvents_[eventId].img, 0);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("ログインボーナス"), VIEW_W / 2, WIDTH + 5, 2);

				g.PushFont(10);
				// The consecutive-day count comes from sysSave_.ints[MENU_SHOP_GATYA].
				string text = StringUtil.Replace(LT("連続<0>日目!!"), JString.ValueOf(apdat_.sysSave_.ints[MENU_SHOP_GATYA]));
				g.DrawString(text, VIEW_W / 2, WIDTH + 5 + 15, 2);

				// 画面左
				resEvents_[eventId].seb[4].DrawFrame(g, WIDTH2, Y1, resEvents_[eventId].img, 0);
				// Stamps for past days come from save ints starting at index 47. Slots holding -1
				// are skipped.
				for (int i = 0; i < (int)apdat_.save_.ints[MENU_IRAI]; i++)
				{
					int bgNo = (int)apdat_.save_.ints[47 + i];
					if (bgNo == -1)
					{
						continue;
					}
					// 背景
					int BGW = 41; // 補正値
					int BGH = 41; // 補正値
					// Stamps are 5 per row in 41-px cells, anchored at the cell center (41 + 1) /
					// 2 = 21. For example, i = 7 is column 2 of row 1.
					int iconX = WIDTH2 + 8 + BGW * (i % 5) + (BGW + 1) / 2;
					int iconY = Y1 + 7 + BGH * (i / 5) + (BGH + 1) / 2;
					resEvents_[eventId].seb[1].DrawFrame(g, iconX, iconY, resEvents_[eventId].img, bgNo);
				}
				// While t2 > 0, animates today's stamp in slot ints[MENU_IRAI].
				if (t2 > 0)
				{
					// 背景
					int BGW = 41; // 補正値
					int BGH = 41; // 補正値
					// Today's slot index equals the past-stamp count, so it is the cell right
					// after the last stamp drawn by the loop.
					int i = (int)apdat_.save_.ints[MENU_IRAI];
					int iconX = WIDTH2 + 8 + BGW * (i % 5) + (BGW + 1) / 2;
					int iconY = Y1 + 7 + BGH * (i / 5) + (BGH + 1) / 2;
					int bgNo = (int)apdat_.save_.ints[47 + i];
					// From t2 20 on, today's stamp background is drawn under the effect.
					if (t2 >= 20)
					{
						// 背景
						resEvents_[eventId].seb[1].DrawFrame(g, iconX, iconY, resEvents_[eventId].img, bgNo);
					}
					// Fades in from 0 to 255 over 16 frames, then fades out from frame
					// MENU_TOWN_INFO.
					int ret = Graph.Easing(0, 255, 16, t2, 50);
					if (t2 >= MENU_TOWN_INFO)
					{
						ret = Graph.Easing(255, 0, 16, t2 - MENU_TOWN_INFO, 50);
					}
					// Translucency is set only strictly between 0 and 255, so the effect is drawn
					// opaque at 255 and skipped at 0.
					if(ret != 255 && ret != 0)
					{
						g.SetRenderMode(Graphics.RENDER_ALPHA, ret, 255 - ret);
					}
					// Until t2 20 and after MENU_TOWN_INFO, the effect uses frame 0 shifted 5 px
					// up and left. In between it uses frame 1 unshifted.
					int effA = -5;
					int effB = -5;
					int effNo = 0;
					if (t2 >= 20 && t2 <= MENU_TOWN_INFO)
					{
						effA = 0;
						effB = 0;
						effNo = 1;
					}
					if (ret > 0)
					{
						resEvents_[eventId].seb[7].DrawFrame(g, iconX + effA, iconY + effB, resEvents_[eventId].img, effNo);
					}
					if (ret != 255 && ret != 0)
					{
						g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
					}
				}

				// らべる
				resEvents_[eventId].seb[5].DrawFrame(g, h2, iconBgY, resEvents_[eventId].img, 0);
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(LT("今日の景品"), h2, iconBgY + h2 - 20, 2);

				// アイテムの数
				int NO = 0;
				// NO counts positive prize slots in list1_. With two or more, the icons start 8 px
				// higher.
				for (int i = 0; i < list1_.Length; i++)
				{
					if (list1_[i] > 0)
					{
						NO++;
					}
				}
				int iconY2 = iconBgY - 10;
				// With two prizes the start moves up 8 px so both 16-px rows fit.
				if (NO > 1)
				{
					iconY2 -= 8;
				}
				string prize = string.Empty;
				if (list1_[0] > 0)
				{
					// list1_[0] holds the tickets and list1_[1] the hearts. Each present prize
					// moves the next icon 16 px down, and the texts are joined with a newline only
					// when both exist.
					apdat_.DrawNumTicketImage(g, MENU_SHOP_GOUSEI, string.Empty, list1_[0], string.Empty, h2, iconY2, 0, MENU_SHIPPO_HENKOU);
					iconY2 += 16;

					prize += StringUtil.Replace(LT("チケット<0>枚GET!!"), JString.ValueOf(list1_[0]));
				}
				if (list1_[1] > 0)
				{
					apdat_.DrawNumResearchPointImage2(g, MENU_SHOP_GOUSEI, string.Empty, list1_[1], string.Empty, h2, iconY2, 0, MENU_SHIPPO_HENKOU);
					iconY2 += 16;
					if (prize.Length > 0)
					{
						prize += "\n";
					}
					prize += StringUtil.Replace(LT("ハート<0>個GET!!"), JString.ValueOf(list1_[1]));
				}

				// 商品表記
				resEvents_[eventId].seb[2].DrawFrame(g, 98, Y2, resEvents_[eventId].img, 0);
				TextLayout.Draw(g, prize, 98 + 9 + 4, Y2 + 4, 109, 24, AppData.COLOR_BLACK, 2, MENU_SHIPPO_HENKOU);

				g.PopFont();

				// 説明
				resEvents_[eventId].seb[6].DrawFrame(g, h1, Y3, resEvents_[eventId].img, 0);
				g.PushFont(9);
				TextLayout.Draw(g, LT("連続ログイン2日以上\nで50%増量中だよ!"), h1 + 4, Y3, 108, 39, AppData.COLOR_BLACK, 2, MENU_SHOP_BUILDING);
				g.PopFont();

				int ANIM = 10; // まばたき
				// The character blinks until t2 reaches 20, then switches animation. The frame
				// counts from 20, clamped at 0 and wrapped by the animation length.
				int FRAME = t2 - 20;
				if (t2 >= 20)
				{
					ANIM = MENU_SHIPPO_HENKOU;
				}
				if (FRAME < 0)
				{
					FRAME = 0;
				}
				FRAME %= apdat_.resBody_.seb[ANIM].GetMaxFrame();
				// The character stands at the note frame's bottom-right and uses the ANIM and
				// FRAME chosen above.
				apdat_.characters_[0].Draw(g, h1 + 116 - 16, Y3 + 39 - 5, ANIM, FRAME, 100);
				surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
			}
			else if (type_ == TYPE.URANAI)
			{
				// 占いの結果
				int eventId = eventIds_[0];

				resEvents_[eventId].seb[0].DrawFrame(g, 0, 0, resEvents_[eventId].img, 0, 0);
				apdat_.resInterface_.seb[BUILD_W].DrawFrame(g, 0, VIEW_H, apdat_.resInterface_.img, 0); // ボトム

				apdat_.DrawFriendPointBar(g, 0, 0, false);
				int DH = 195;
				// DY vertically centers a 195-px area in the height left after MENU_ZOKUSEI4.
				int DY = (VIEW_H - MENU_ZOKUSEI4 - DH) / 2;

				int coverY = VIEW_H - 76;

				// Cover image by page: pages 0 and 1 alternate images 0 and 1 every 8 frames, page
				// 2 alternates 2 and 3, and pages 3 and 4 hold image 4.
				int coverType = 0;
				if (page_ == 0)
				{
					coverType = (frame_ / 8) % 2;
				}
				else if (page_ == 1)
				{
					coverType = (frame_ / 8) % 2;
				}
				else if (page_ == 2)
				{
					coverType = 2 + (frame_ / 8) % 2;
				}
				else if (page_ == 3)
				{
					coverType = 4;
				}
				else if (page_ == 4)
				{
					coverType = 4;
				}
				resEvents_[eventId].seb[1].DrawFrame(g, VIEW_W / 2, coverY, resEvents_[eventId].img, coverType);

				if (page_ == 0)
				{
					// Page 0 has a single start button, key 131072, placed 126 px above the cover.
					short[] rec = apdat_.resInterface_.seb[19].GetBoundingRect(2);
					int w1 = rec[2] + 14; // 補正値
					int h1 = rec[3] + 14; // 補正値
					int x1 = (VIEW_W - rec[2]) / 2;
					int y1 = coverY - 126;
					apdat_.resInterface_.seb[19].DrawFrame(g, x1, y1, apdat_.resInterface_.img, 2);
					TextLayout.Draw(g, LT("占ってもらう"), x1, y1, rec[2], rec[3], AppData.COLOR_WHITE, 1, MENU_SHIPPO_HENKOU);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x1, y1, rec[2], rec[3], 131072);
				}
				else if (page_ == 1)
				{
					// Rank buttons are rec[2] wide with 10-px gaps, centered by the same
					// count-times-step-minus-one-gap formula. Each key is 131072 | rank index.
					short[] rec = apdat_.resInterface_.seb[12].GetBoundingRect(3);
					int w2 = rec[2] + 10;
					for (int i = 0; i < UranaiData.TEXT_RANK.Length; i++)
					{
						int x = i;
						int x1 = (VIEW_W - (w2 * UranaiData.TEXT_RANK.Length) + (w2 - rec[2])) / 2 + x * w2;
						int y1 = DY + 42;
						apdat_.resInterface_.seb[12].DrawFrame(g, x1, y1, apdat_.resInterface_.img, 3);
						
						g.SetColor(AppData.COLOR_WHITE);
						g.DrawString(UranaiData.TEXT_RANK[i], x1 + rec[2] / 2, y1 + 7, 2);

						int color = MENU_MACHI;
						// The cost is drawn in another color when friend points are short.
						if (apdat_.GetFriendPoint() < UranaiData.RANK_COST[i])
						{
							color = MENU_SHOP_TICKET;
						}
						apdat_.DrawNumFriendPointImage(g, color, string.Empty, UranaiData.RANK_COST[i], string.Empty, x1 + rec[2] / 2, y1 + 27, 0, 2);
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x1, y1, rec[2], rec[3], 131072 | i);
					}
				}
				else if (page_ == 2)
				{
					// Page 2 draws only the cover and the bubble. A touch anywhere continues.
					surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
				}
				else if (page_ == 3 || page_ == 4)
				{
					// The result fades in from 10 to 255 over 8 frames, for pages 3 and 4 alike.
					int falpha = Graph.Easing(10, 255, 8, frame_, 50);
					if (falpha != 255)
					{
						g.SetRenderMode(Graphics.RENDER_ALPHA, falpha, 255 - falpha);
					}
					int currY = DY + MENU_SHOP_HIROBA + 20;
					// ary1_ holds the fortune entries, and value0_ selects the one shown.
					data.UranaiData uranai = (data.UranaiData)((Vector)ary1_).ElementAt(value0_);
					resEvents_[eventId].seb[2].DrawFrame(g, VIEW_W / 2, currY, resEvents_[eventId].img, 0);
					// The result heading is chosen by save_.ints[MENU_ZISSEKI].
					AppData.DrawStringBold(g, UranaiData.TEXT_KEKKA[(int)apdat_.save_.ints[MENU_ZISSEKI]], VIEW_W / 2, currY - BUILD_H, AppData.COLOR_WHITE, AppData.COLOR_RED, 2, 16);

					apdat_.GetMyHuman().DrawHuman(g, VIEW_W / 2, currY + 20, 10, 0, 200, true, null);
					AppData.DrawStringBold(g, uranai.text1_, VIEW_W / 2, currY + MENU_TOWN_INFO, AppData.COLOR_WHITE, AppData.COLOR_RED, 2);
					// text2's <0> is filled with GetKoukaValue(save_.ints[42],
					// save_.ints[MENU_ZISSEKI]).
					AppData.DrawStringBold(g, StringUtil.Replace(uranai.text2_, JString.ValueOf(uranai.GetKoukaValue((int)apdat_.save_.ints[42], (int)apdat_.save_.ints[MENU_ZISSEKI]))), VIEW_W / 2, currY + MENU_TOWN_INFO + 16, AppData.COLOR_WHITE, AppData.COLOR_RED, 2);
					if (falpha != 255)
					{
						g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
					}
					if (page_ == 3)
					{
						surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
					}
					if (page_ == 4)
					{
						short[] r1 = apdat_.resInterface_.seb[14].GetBoundingRect(1);
						int y1 = coverY - 42;
						// The yes/no buttons slide in over 16 frames. Their touches are added only
						// from frame 16, so they cannot be hit while moving.
						int x1 = Graph.Easing(-r1[2], 15, 16, frame2_, NEW_BUILDING_END_FRAME);
						int x2 = Graph.Easing(VIEW_W, 145, 16, frame2_, NEW_BUILDING_END_FRAME);
						apdat_.resInterface_.seb[14].DrawFrame(g, x1, y1, apdat_.resInterface_.img, 1);
						g.SetColor(AppData.COLOR_WHITE);
						g.DrawString(LT("はい"), x1 + r1[2] / 2, y1 + r1[3] / 2, MENU_SHIPPO_HENKOU);

						int color = MENU_MACHI;
						// The cost shown is for rank value1_, and the number switches to image
						// MENU_SHOP_TICKET when friend points are short.
						if (apdat_.GetFriendPoint() < UranaiData.RANK_COST[value1_])
						{
							color = MENU_SHOP_TICKET;
						}
						apdat_.DrawNumFriendPointImage(g, color, string.Empty, UranaiData.RANK_COST[value1_], string.Empty, x1 + r1[2] / 2, y1 + r1[3], 0, MENU_SHIPPO_HENKOU);

						if (frame2_ >= 16)
						{
							// Yes uses key 131072 and no uses 131073, both with margins wider than
							// the drawn buttons.
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x1, y1, r1[2], r1[3], 131072, TouchOption.Create().Margin(10, 10, 20, 20));
						}
						apdat_.resInterface_.seb[14].DrawFrame(g, x2, y1, apdat_.resInterface_.img, 1);
						g.DrawString(LT("いいえ"), x2 + r1[2] / 2, y1 + r1[3] / 2, MENU_SHIPPO_HENKOU);
						if (frame2_ >= 16)
						{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x2, y1, r1[2], r1[3], 131073, TouchOption.Create().Margin(10, 10, 20, 20));
						}
					}
				}
				if (page_ == 0 || page_ == 1)
				{
					// The back button sits at the right edge, 42 px above the cover, on pages 0
					// and 1.
					short[] rec = apdat_.resInterface_.seb[14].GetBoundingRect(3);
					int y1 = coverY - 42;
					int x2 = VIEW_W - rec[2];
					apdat_.resInterface_.seb[14].DrawFrame(g, x2, y1, apdat_.resInterface_.img, 3);
					g.DrawString(LT("戻る"), x2 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x2, y1, rec[2], rec[3], 131172, TouchOption.Create().Margin(10, 10, 20, 20));
				}

				// 下の吹き出し
				int[] u = apdat_.resInterface_.seb[BUILD_W].GetSprite(0, 1);// テキスト
				textLay_.Draw(g, u[6], VIEW_H + u[7]);
				if (textLay_.IsEnd())
				{
					apdat_.resCom_.seb[8].Draw(g, u[6] + u[4] - 2, VIEW_H + u[7] + u[5] - 1, apdat_.resCom_.img, -1);
				}
			}
			else if (type_ == TYPE.SHOP_HUKU)
			{
				// 服屋さん
				DrawWindowFull(g, LT("服屋さん"), 0, 0);
				apdat_.DrawFriendPointBar(g, 0, 0, false);
				int y = 35;
				// Columns are 218 px wide. The grid is centered and shifted 5 px left.
				int x = (VIEW_W - 218 * numMaxViewW_) / 2 - 5;
				int viewH = numMaxViewH_;
				int SCROLL_W = 2;
				// ScrollList is called first. After it this branch reads listViewH_, touchScroll_
				// and scrollValue_.
				ScrollList(38, SCROLL_W, false, false);
				int top = 0;
				int listViewH = listViewH_;
				int lines = GetLinesNum();
				// Rows are 40 px, minus the 2-px gap after the last row.
				int sumH = lines * 40 - 2;
				apdat_.DrawVerticalScroll00(g, VIEW_W - 13, y, 8, listViewH + top, -touchScroll_, sumH, listViewH);
				// The list clip spans the full width and listViewH_ from y 35. It is popped after
				// the loop, before the purchase overlay.
				g.ClipRect(0, y, VIEW_W, listViewH_, true);

				// When CheckFirstTouch(18) is true, a screen-wide drag area is used. Otherwise
				// dragging is limited to the list.
				if (view_.CheckFirstTouch(18))
				{// ドラッグで画面移動用タッチ
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{// ドラッグでスクロール
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, y, 218 * numMaxViewW_, listViewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				for (int i = 0; i < numElements_; i++)
				{
					int x2 = x + (i % numMaxViewW_) * 218;
					// touchScroll_ shifts every row, so y2 moves as the list is dragged.
					int y2 = y + (i / numMaxViewW_) * 40 + touchScroll_;
					// Skips rows more than one row outside the visible window. The extra row on
					// each side keeps rows that are half scrolled into view drawn.
					if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue;
					}

					// ary1_ holds the shop's GatyaData entries, one per element.
					data.GatyaData d = (data.GatyaData)((Vector)ary1_).ElementAt(i);

					// Only state_ 1 is drawn at full strength. Other states are dimmed until the
					// restore below.
					bool bAvailable = d.state_ == 1;
					if (!bAvailable)
					{
						g.SetRenderMode(Graphics.RENDER_BLEND, 128, 127);
					}
					int[] r = DrawPanel(g, x2, y2, 38, 38);
					// FillRect2 draws the 179-px name and price strip right of the 38-px panel and
					// returns its box.
					int[] rec = AppData.FillRect2(g, r[0] + r[2] - 1
						, r[1], 179, 38, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));

					BodyData bodyData = null;
					HeadData headData = null;
					HairData hairData = null;
					BoushiData boushiData = null;
					ShippoData shippoData = null;
					string itemName = string.Empty;
					int ww = 0;
					if (d.body_ != -1)
					{
						ww++;
						bodyData = apdat_.bodyData_[d.body_];
						// The name comes from the first present part, in the order body, head,
						// hair, boushi, shippo.
						if (itemName.Length == 0)
						{
							itemName = bodyData.name_;
						}
					}
					if (d.head_ != -1)
					{
						ww++;
						headData = apdat_.headData_[d.head_];
						if (itemName.Length == 0)
						{
							itemName = headData.name_;
						}
					}
					if (d.hair_ != -1)
					{
						ww++;
						hairData = apdat_.hairData_[d.hair_];
						if (itemName.Length == 0)
						{
							itemName = hairData.name_;
						}
					}
					if (d.boushi_ != -1)
					{
						ww++;
						boushiData = apdat_.boushiData_[d.boushi_];
						if (itemName.Length == 0)
						{
							itemName = boushiData.name_;
						}
					}
					if (d.shippo_ != -1)
					{
						ww++;
						shippoData = apdat_.shippoData_[d.shippo_];
						if (itemName.Length == 0)
						{
							itemName = shippoData.name_;
						}
					}

					// Every clothing entry is previewed on the player's character, using that
					// character's index.
					game.Human human = apdat_.GetMyHuman();

					// 影
					if (bodyData == null)
					{
						apdat_.DrawSebScale2(g, r[0] + r[2] / 2, r[1] + r[3] - 3 + 2, apdat_.resCom_.seb[214], 0, 1, 100);
					}
					if (headData == null)
					{
						apdat_.DrawSebScale2(g, r[0] + r[2] / 2, r[1] + r[3] - 3 + 2, apdat_.resCom_.seb[214], 0, 0, 100);
					}
					// Only the parts in the set are passed. Missing parts are null.
					apdat_.DrawCharacter(g, human.characterIndex_, r[0] + r[2] / 2, r[1] + r[3] - 3, 10, 0, 0, bodyData, headData, hairData, boushiData, shippoData, null, null, 100, false);

					// The touch is added while the dimmed mode is still set, before blend is
					// restored.
					AddScrollListTouch(g, x2, y2, 218, 38, y, listViewH, i, MENU_SHOP_GOUSEI);
					if (!bAvailable)
					{
						g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
					}

					g.PushFont(10);
					g.SetColor(AppData.COLOR_BLACK);
					TextLayout.Draw(g, itemName, rec[0] + 4, rec[1], rec[2] - 8, rec[3], AppData.COLOR_BLACK, 0, MENU_SHOP_BUILDING);
					g.PopFont();

					int color = MENU_MACHI;
					// The price switches to image MENU_SHOP_TICKET when friend points are below
					// d.price_.
					if (apdat_.GetFriendPoint() < d.price_)
					{
						color = MENU_SHOP_TICKET;
					}
					apdat_.DrawNumFriendPointImage(g, color, string.Empty, d.price_, string.Empty, rec[0] + rec[2] - 4, rec[1] + rec[3] / 2, 0, 36);
				}

				g.PopClip();

				// When value2_ is 1, a thank-you overlay is shown. It becomes closable by touch
				// after 10 frames.
				if (value2_ == 1)
				{
					// The thank-you panel drops 10 px to rest and fades from 32 to 255 over 10
					// frames.
					int advY = Graph.Easing(10, 0, 10, frame_, NEW_BUILDING_END_FRAME);
					// 購入演出
					int falpha = Graph.Easing(32, 255, 10, frame_, NEW_BUILDING_END_FRAME);
					if (falpha != 255)
					{
						g.SetRenderMode(Graphics.RENDER_ALPHA, falpha, 255 - falpha);
					}
					int[] rec = apdat_.resInterface_.seb[126].GetSprite(0, 0);
					apdat_.resInterface_.seb[126].DrawFrame(g, (VIEW_W - rec[4]) / 2, advY + (VIEW_H - rec[5]) / 2, apdat_.resInterface_.img, 0);
					g.SetColor(198, 231, 255);
					string text = LT("お買い上げありがとうございました。");
					g.PushFont(10);
					g.DrawString(text, (VIEW_W - rec[4]) / 2 + rec[4] / 2, advY + (VIEW_H - rec[5]) / 2 + rec[5] / 2, MENU_SHIPPO_HENKOU);
					g.PopFont();
					if (falpha != 255)
					{
						g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
					}
					if (frame_ >= 10)
					{
						apdat_.resCom_.seb[8].Draw(g, (VIEW_W - rec[4]) / 2 + rec[4] - 10
							, advY + (VIEW_H - rec[5]) / 2 + rec[5] - 10, apdat_.resCom_.img, -1);
						surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD);
					}
				}
			}
			else if (type_ == TYPE.GATYA)
			{
				// ガチャ緊急版
				int eventId = eventIds_[0];

				// An image taller than the game height is drawn unscaled and cut off. Otherwise it
				// is stretched to the view.
				if (view_.GetGameHeight() < resEvents_[eventId].seb[0].GetBoundingRect(0)[3])
				{
					// 画面がサイズが出るかもしれないのでトリミング
					resEvents_[eventId].seb[0].DrawFrame(g, 0, 0, resEvents_[eventId].img, 0);
				}
				else
				{
					apdat_.DrawSebScale(g, 0, 0, resEvents_[eventId].seb[0], 0, view_.GetGameWidth(), view_.GetGameHeight());
				}

				apdat_.resInterface_.seb[BUILD_W].DrawFrame(g, 0, VIEW_H, apdat_.resInterface_.img, 0); // ボトム

				int DH = 195;
				// Same DY as the fortune screen. The cover sits 20 px lower than there.
				int DY = (VIEW_H - MENU_ZOKUSEI4 - DH) / 2;

				int coverY = VIEW_H - 76 + 20;

				// Cover image by page: page 0 alternates 0 and 1 every 8 frames, page 1 holds 2,
				// page 2 alternates 2 and 0, and pages 3 and 4 alternate 3 and 0.
				int coverType = 0;
				if (page_ == 0)
				{
					coverType = (frame_ / 8) % 2;
				}
				else if (page_ == 1)
				{
					coverType = 2;
				}
				else if (page_ == 2)
				{
					if ((frame_ / 8) % 2 == 0)
					{
						coverType = 2;
					}
					else
					{
						coverType = 0;
					}
				}
				else if (page_ == 3)
				{
					if ((frame_ / 8) % 2 == 0)
					{
						coverType = 3;
					}
					else
					{
						coverType = 0;
					}
				}
				else if (page_ == 4)
				{
					if ((frame_ / 8) % 2 == 0)
					{
						coverType = 3;
					}
					else
					{
						coverType = 0;
					}
				}
				resEvents_[eventId].seb[3].DrawFrame(g, VIEW_W / 2, coverY, resEvents_[eventId].img, coverType);

				if (page_ == 0 || page_ == 1)
				{
					// Pages 0 and 1 show back and prizes. On page 1 both slide off over 16 frame2_
					// frames, and their touches exist only on page 0.
					short[] rec = apdat_.resInterface_.seb[14].GetBoundingRect(3);
					int y1 = coverY - MENU_ZOKUSEI5;

					int x2 = VIEW_W - rec[2];
					if (page_ == 1)
					{
						x2 = Graph.Easing(x2, VIEW_W, 16, frame2_, NEW_BUILDING_END_FRAME);
					}
					apdat_.resInterface_.seb[14].DrawFrame(g, x2, y1, apdat_.resInterface_.img, 3);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(LT("戻る"), x2 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
					if (page_ == 0)
					{
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x2, y1, rec[2], rec[3], 131172, TouchOption.Create().Margin(10, 10, 20, 20));
					}
				}
				if (page_ == 0 || page_ == 1)
				{
					// The prize list button sits at the left edge and slides off to the left on
					// page 1. Its key is 131173.
					short[] rec = apdat_.resInterface_.seb[14].GetBoundingRect(7);
					int y1 = coverY - MENU_ZOKUSEI5;
					int x2 = 0;
					if (page_ == 1)
					{
						x2 = Graph.Easing(x2, -rec[2], 16, frame2_, NEW_BUILDING_END_FRAME);
					}
					apdat_.resInterface_.seb[14].DrawFrame(g, x2, y1, apdat_.resInterface_.img, 7);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(LT("景品"), x2 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
					if (page_ == 0)
					{
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x2, y1, rec[2], rec[3], 131173, TouchOption.Create().Margin(10, 10, 20, 20));
					}
				}
				if (page_ == 0 || page_ == 1)
				{
					// オニムシガチャ
					short[] rec = resEvents_[eventId].seb[1].GetBoundingRect(0);
					int w = rec[2];
					// Draw buttons are stacked rec[3] + 10 apart from DY. The single draw uses key
					// 131072 and the 11 draw 131073 on page 0.
					int h = rec[3] + 10;
					int x = (VIEW_W - rec[2]) / 2;
					int y = DY + h * 0;

					// On the confirm page, the chosen draw button and the other one use different
					// frames.
					int x11 = 0;
					int x12 = 0;
					if (page_ == 1)
					{
						if (value0_ == 0)
						{
							x11 = 1;
							x12 = 2;
						}
						else
						{
							x11 = 2;
							x12 = 1;
						}
					}
					resEvents_[eventId].seb[1].DrawFrame(g, x, y, resEvents_[eventId].img, x11);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(LT("1回引く"), x + rec[2] / 2, y + 11, MENU_SHIPPO_HENKOU);
					// The buttons show costs of 300 and 3000. The confirm step shows
					// GatyaData.COST[value0_].
					apdat_.DrawNumTicketImage(g, MENU_SHOP_GOUSEI, string.Empty, 300, string.Empty, x + rec[2] / 2, y + 31, 0, 2);
					if (page_ == 0)
					{
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, y, rec[2], rec[3], 131072);
					}
					y = DY + h * 1;
					resEvents_[eventId].seb[1].DrawFrame(g, x, y, resEvents_[eventId].img, x12);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(LT("11回引く"), x + rec[2] / 2, y + 11, MENU_SHIPPO_HENKOU);
					apdat_.DrawNumTicketImage(g, MENU_SHOP_GOUSEI, string.Empty, 3000, string.Empty, x + rec[2] / 2, y + 31, 0, 2);
					if (page_ == 0)
					{
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x, y, rec[2], rec[3], 131073);
					}

					if (page_ == 1)
					{
						// 購入確認
						rec = apdat_.resInterface_.seb[14].GetBoundingRect(1);
						int y1 = coverY - MENU_ZOKUSEI5;
						// The confirm buttons slide in to x 7 and 153 over 16 frames. Touches wait
						// until frame2_ reaches 16.
						int x1 = Graph.Easing(-rec[2], 7, 16, frame2_, NEW_BUILDING_END_FRAME);
						int x2 = Graph.Easing(VIEW_W, 153, 16, frame2_, NEW_BUILDING_END_FRAME);
						apdat_.resInterface_.seb[14].DrawFrame(g, x1, y1, apdat_.resInterface_.img, 1);
						g.SetColor(AppData.COLOR_WHITE);
						g.DrawString(LT("はい"), x1 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
						apdat_.DrawNumTicketImage(g, MENU_SHOP_GOUSEI, string.Empty, GatyaData.COST[value0_], string.Empty, x1 + rec[2] / 2, y1 + rec[3], 0, MENU_SHIPPO_HENKOU);
						if (frame2_ >= 16)
						{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x1, y1, rec[2], rec[3], 131072, TouchOption.Create().Margin(10, 10, 20, 20));
						}

						apdat_.resInterface_.seb[14].DrawFrame(g, x2, y1, apdat_.resInterface_.img, 1);
						g.DrawString(LT("いいえ"), x2 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
						if (frame2_ >= 16)
						{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x2, y1, rec[2], rec[3], 131073, TouchOption.Create().Margin(10, 10, 20, 20));
						}
					}
				}
				else if (page_ == 2)
				{
					// The machine switches to image 1 at frame 10 and keeps it.
					int state = 0;
					if (frame_ >= 10)
					{
						state = 1;
					}
					// ガチャガチャ動き
					resEvents_[eventId].seb[5].DrawFrame(g, VIEW_W / 2, coverY - 75, resEvents_[eventId].img, state);
					// The result appears after 20 frames and fades in over 30.
					if (frame_ >= 20)
					{
						int count = frame_ - 20;
						// 結果画面

						int falpha = Graph.Easing(10, 255, 30, count, 0);
						if (falpha != 255)
						{
							g.SetRenderMode(Graphics.RENDER_ALPHA, falpha, 255 - falpha);
						}

						resEvents_[eventId].seb[4].DrawFrame(g, VIEW_W / 2, coverY - 75 - 36, resEvents_[eventId].img, 0);
						if (falpha != 255)
						{
							g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
						}
					}

					surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
				}
				else if (page_ == 3 || page_ == 4)
				{

					int IN_A = 255;
					// The result rests MENU_SHOP_HIROBA below the top of the 195-px area above the
					// cover. Page 3 drops it in from 100 px above over 8 frames, and page 4 shows
					// it at rest.
					int currY = coverY - DH + MENU_SHOP_HIROBA;
					if (page_ == 3)
					{
						IN_A = Graph.Easing(10, 255, 8, frame_, 50);
						currY = Graph.Easing(currY - 100, currY, 8, frame_, 50);
					}

					if (IN_A != 255)
					{
						g.SetRenderMode(Graphics.RENDER_ALPHA, IN_A, 255 - IN_A);
					}
					resEvents_[eventId].seb[2].DrawFrame(g, VIEW_W / 2, currY, resEvents_[eventId].img, 0);

					// The index is clamped to the last result, so an overrun shows the last
					// result.
					int index = AppData.ClampMax(GatyaData.resultIndex_, GatyaData.result_.Size() - 1);
					GatyaData d = GatyaData.result_.ElementAt(index);
					string prize = string.Empty;
					// A result is a chip model when chip_ is set, else an item when item_ is set,
					// else a clothing set.
					if (d.chip_ != -1)
					{
						data.ChipModel model = apdat_.chipModels_[d.chip_];
						int size = 24;
						int IMW = 24;
						int WP = 100;// 補正値
						if (model.GetWidthNum() > 4)
						{
							WP = 50;
						}
						// Centers a model that is GetWidthNum() tiles wide, and draws models wider
						// than 4 tiles at 50%. For example, a 2-tile model at 100% gives xx =
						// VIEW_X + (VIEW_W - 48) / 2 + 24.
						int xx = VIEW_X + (VIEW_W - model.GetWidthNum() * (size * WP / 100)) / 2 + (model.GetWidthNum() - 1) * (size * WP / 100);
						int yy = currY + 20 - IMW * WP / 100 - 3;
						apdat_.DrawChipModel(g, model, xx, yy, model.frame_, WP, false);

						prize = StringUtil.Replace(LT("<0> GET!!"), model.name_);
					}
					else if (d.item_ != -1)
					{
						ItemData item = apdat_.itemData_[d.item_];
						if (item.equip_ != -1)
						{
							// 装備
							int[] rec = DrawPanel(g, (VIEW_W - 38) / 2, currY - 38, 38, 38);
							EquipData equip = apdat_.equipData_[item.equip_];
							// The clip is pushed twice and popped by the two PopClip calls below.
							g.ClipRect(rec[0] + 1, rec[1] + 1, rec[2] - 2, rec[3] - 2, true);
							g.ClipRect(rec[0] + 1, rec[1] + 1, rec[2] - 2, rec[3] - 2, true);
							if (equip.bukiType_ == 0)
							{
								equip.Draw(g, rec[0] + 7, rec[1] + 8);
							}
							else
							{
								equip.Draw(g, rec[0] + 9, rec[1] + 9);
							}
							g.PopClip();
							apdat_.resInterface_.seb[SHOP_BUKI_LIST_STEP_X].DrawFrame(g, rec[0] + 1, rec[1] + 27, apdat_.resInterface_.img, 0);
							apdat_.resCom_.seb[MENU_SHIPPO_HENKOU].DrawFrame(g, rec[0] + 1, rec[1] + 1, apdat_.resCom_.img, equip.rank_);
							// The image for each result comes from list1_, indexed like the
							// result.
							apdat_.resCom_.seb[236].DrawFrame(g, rec[0] + 1, rec[1] + rec[3] - 10 - 1, apdat_.resCom_.img, list1_[index]);
							if (equip.bukiType_ == 0)
							{
								apdat_.DrawSebScale2(g, rec[0] + rec[2] - 1 - 7.5f
									, rec[1] + 1
									, apdat_.resCom_.seb[ZISSEKI_LIST_STEP_X]
									, equip.bukiType_, 50);
							}
							apdat_.DrawLevelMini(g, 1, -1, rec[0] + rec[2] - 1, rec[1] + rec[3] - 1, 68);

							g.PopClip();
							// seb[30] is drawn at 200% above the panel, with frame 8 +
							// equip.rank_.
							apdat_.DrawSebScale2(g, rec[0] + rec[2] / 2, rec[1] - 24, apdat_.resCom_.seb[30], 8 + equip.rank_, 200);
							prize = StringUtil.Replace(LT("<0> GET!!"), item.name_);
						}
						else
						{
							// Other items are drawn as a 36-px icon centered above currY.
							item.Draw(g, (VIEW_W - 36) / 2, currY - 36, false, true);
							prize = StringUtil.Replace(LT("<0> GET!!"), item.name_);
						}
					}
					else
					{
						game.Human human = apdat_.GetMyHuman();
						BodyData bodyData = null;
						HeadData headData = null;
						HairData hairData = null;
						BoushiData boushiData = null;
						ShippoData shippoData = null;
						int idx = 0;
						// Parts with oldState_ 2 are neither shown nor named.
						if (d.body_ != -1 && d.oldState_ != 2)
						{
							idx++;
							bodyData = apdat_.bodyData_[d.body_];
							if (prize.Length > 0)
							{
								prize += "\n";
							}
							prize += (StringUtil.Replace(LT("<0> GET!!"), bodyData.name_));
						}
						if (d.head_ != -1 && d.oldState_ != 2)
						{
							idx++;
							headData = apdat_.headData_[d.head_];
							if (prize.Length > 0)
							{
								prize += "\n";
							}
							prize += (StringUtil.Replace(LT("<0> GET!!"), headData.name_));
						}
						if (d.hair_ != -1 && d.oldState_ != 2)
						{
							idx++;
							hairData = apdat_.hairData_[d.hair_];
							if (prize.Length > 0)
							{
								prize += "\n";
							}
							prize += (StringUtil.Replace(LT("<0> GET!!"), hairData.name_));
						}
						if (d.boushi_ != -1 && d.oldState_ != 2)
						{
							idx++;
							boushiData = apdat_.boushiData_[d.boushi_];
							if (prize.Length > 0)
							{
								prize += "\n";
							}
							prize += (StringUtil.Replace(LT("<0> GET!!"), boushiData.name_));
						}
						if (d.shippo_ != -1 && d.oldState_ != 2)
						{
							idx++;
							shippoData = apdat_.shippoData_[d.shippo_];
							if (prize.Length > 0)
							{
								prize += "\n";
							}
							prize += (StringUtil.Replace(LT("<0> GET!!"), shippoData.name_));
						}
						// The clothing preview uses the player's character at 200%, matching the
						// shadow scale.
						apdat_.DrawShadow(g, human.characterIndex_, VIEW_W / 2, currY + 20, 10, 0, 0, 200, null, null);

						// 影
						if (bodyData == null)
						{
							apdat_.DrawSebScale2(g, VIEW_W / 2, currY + 20 + 4, apdat_.resCom_.seb[214], 0, 1, 200);
						}
						if (headData == null)
						{
							apdat_.DrawSebScale2(g, VIEW_W / 2, currY + 20 + 4, apdat_.resCom_.seb[214], 0, 0, 200);
						}

						apdat_.DrawCharacter(g, human.characterIndex_, VIEW_W / 2, currY + 20, 10, 0, 0, bodyData, headData, hairData, boushiData, shippoData, null, null, 200, false);
					}
					// The prize lines are centered over the view width starting just below the
					// preview.
					AppData.DrawTextLayoutShadow(g, prize, VIEW_X, currY + 20 + 2, VIEW_W, VIEW_H,
						 AppData.COLOR_BLUE, AppData.COLOR_BLACK,
						 1, 2);
					if (IN_A != 255)
					{
						g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
					}
					if (page_ == 3)
					{
						surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
					}
					if (page_ == 4)
					{
						// 購入確認
						short[] rec = apdat_.resInterface_.seb[14].GetBoundingRect(1);
						int y1 = coverY - MENU_ZOKUSEI5;
						int x1 = Graph.Easing(-rec[2], 7, 16, frame2_, NEW_BUILDING_END_FRAME);
						int x2 = Graph.Easing(VIEW_W, 153, 16, frame2_, NEW_BUILDING_END_FRAME);
						apdat_.resInterface_.seb[14].DrawFrame(g, x1, y1, apdat_.resInterface_.img, 1);
						g.SetColor(AppData.COLOR_WHITE);
						g.DrawString(LT("はい"), x1 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
						apdat_.DrawNumTicketImage(g, 20, string.Empty, GatyaData.COST[value0_], string.Empty, x1 + rec[2] / 2, y1 + rec[3], 0, MENU_SHIPPO_HENKOU);
						if (frame2_ >= 16)
						{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x1, y1, rec[2], rec[3], 131072, TouchOption.Create().Margin(10, 10, 20, 20));
						}

						apdat_.resInterface_.seb[14].DrawFrame(g, x2, y1, apdat_.resInterface_.img, 1);
						g.DrawString(LT("いいえ"), x2 + rec[2] / 2, y1 + rec[3] / 2, MENU_SHIPPO_HENKOU);
						if (frame2_ >= 16)
						{
							surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, x2, y1, rec[2], rec[3], 131073, TouchOption.Create().Margin(10, 10, 20, 20));
						}
					}
				}

				// 下の吹き出し
				int[] u = apdat_.resInterface_.seb[BUILD_W].GetSprite(0, 1);// テキスト
				textLay_.Draw(g, u[6], VIEW_H + u[7]);
				if (textLay_.IsEnd())
				{
					apdat_.resCom_.seb[8].Draw(g, u[6] + u[4] - 2, VIEW_H + u[7] + u[5] - 1, apdat_.resCom_.img, -1);
				}
			}
			else if (type_ == TYPE.GATYA_KEIHIN_LIST_AVATAR || type_ == TYPE.GATYA_KEIHIN_LIST_BUILDGING || type_ == TYPE.GATYA_KEIHIN_LIST_ITEM)
			{
				// ガチャ賞品リスト
				int eventId = eventIds_[0];

				resEvents_[eventId].seb[0].DrawFrame(g, 0, 0, resEvents_[eventId].img, 0, 0);

				int topH = 35;

				string[] tmp = {
						LT("装備"),
						LT(" 服装 "),
						LT("施設")
				};

				// Each of the three tabs is a third of the view wide.
				int BOXWID = VIEW_W / tmp.Length;
				int BOXHEI = 30;
				// Tabs are drawn from right to left.
				for (int i = tmp.Length - 1; i >= 0; i--)
				{
					int x = i * BOXWID;
					int y = 0;
					int col = Graphics.GetColorOfRGB(198, 242, 213);
					int[] r;
					// The tab at index page_ uses the highlighted gradient. The others use the
					// plain one.
					if (i == page_)
					{
						r = AppData.DrawGradationBox(g, x, y, BOXWID, BOXHEI, Graphics.GetColorOfRGB(9, 40, MENU_SHOP_TICKET), Graphics.GetColorOfRGB(179, 175, 56), Graphics.GetColorOfRGB(MENU_TOWN_INFO, 131, 78), Graphics.GetColorOfRGB(MENU_SHOP_GATYA, 85, 50), 0);
					}
					else
					{
						r = AppData.DrawGradationBox(g, x, y, BOXWID, BOXHEI, Graphics.GetColorOfRGB(BUILD_W, 84, 76), Graphics.GetColorOfRGB(146, 105, 69), Graphics.GetColorOfRGB(SOUBI_LIST3_W, 115, 85), Graphics.GetColorOfRGB(122, 100, 86), 0);
					}
					if (i >= tmp.Length)
					{
						continue;
					}
					// Tab keys are 917504 | tab index.
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, r[0], r[1], r[2], r[3], 917504 | i, TouchOption.Create().Margin(0, 0, 0, 0));

					int color = AppData.COLOR_WHITE;
					if (i != page_)
					{
						color = AppData.COLOR_WHITE;
					}
					TextLayout.Draw(g, tmp[i], r[0] + 4 + 8, r[1] + 4
						, r[2] - 8 - 3, r[3] - 8 + 4, color, 0, MENU_SHIPPO_HENKOU);

					apdat_.resCom_.seb[247].DrawFrame(g, r[0] + 4, r[1] + 7, apdat_.resCom_.img, i);

					bool bNewMark = false;
					if (bNewMark)
					{
						int imgNo = 0;
						if ((loopCounter_ % 20) / 10 == 0)
						{
							apdat_.resCom_.seb[45].DrawFrame(g, r[0] + 1, r[1] + 1, apdat_.resCom_.img, imgNo);
						}
					}
					// ary1_ holds one vector per tab, and the badge shows its size.
					Vector<GatyaData> c1 = (Vector<GatyaData>)((Vector)ary1_).ElementAt(i);
					apdat_.DrawNumImage(g, 8, string.Empty, c1.Size(), string.Empty, r[0] + r[2] - 1, r[1] + 1, 0, 4);
				}
				
				string itemName = string.Empty;
				string explain = string.Empty;
				Vector<GatyaData> v = null;
				// Tab to list mapping: equipment 0, clothing 1, buildings 2.
				if (type_ == TYPE.GATYA_KEIHIN_LIST_AVATAR)
				{
					v = (Vector<GatyaData>)((Vector)ary1_).ElementAt(1);// 服
				}
				else if (type_ == TYPE.GATYA_KEIHIN_LIST_BUILDGING)
				{
					v = (Vector<GatyaData>)((Vector)ary1_).ElementAt(2);// 施設
				}
				else if (type_ == TYPE.GATYA_KEIHIN_LIST_ITEM)
				{
					v = (Vector<GatyaData>)((Vector)ary1_).ElementAt(0);// 装備
				}
				if (type_ == TYPE.GATYA_KEIHIN_LIST_AVATAR)
				{
					// Same 40-px cell layout as the clothing shop list, without the name strip.
					int x = (VIEW_W - (40 * numMaxViewW_ - 2)) / 2 - 5;
					int viewH = numMaxViewH_;
					int SCROLL_W = 2;
					ScrollList(38, SCROLL_W, false, false);
					int top = 0;
					int listViewH = listViewH_;
					int lines = GetLinesNum();
					int sumH = lines * 40 - 2;
					apdat_.DrawVerticalScroll00(g, VIEW_W - 13, topH, 8, listViewH + top, -touchScroll_, sumH, listViewH);
					g.ClipRect(0, topH, VIEW_W, listViewH_, true);

					if (view_.CheckFirstTouch(18))
					{// ドラッグで画面移動用タッチ
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0
							, TouchOption.Drag(1, 1).Flag(32));
					}
					else
					{// ドラッグでスクロール
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, topH, 40 * numMaxViewW_, listViewH, 0, TouchOption.Drag(1, 1).Flag(1));
					}
					for (int i = 0; i < numElements_; i++)
					{
						int x2 = x + (i % numMaxViewW_) * 40;
						int y2 = topH + (i / numMaxViewW_) * 40 + touchScroll_;
						// Same skip rule as the clothing shop list: rows more than one row outside
						// the window are not drawn.
						if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
						{
							continue;
						}

						GatyaData d = v.ElementAt(i);

						bool bAvailable = true;
						if (!bAvailable)
						{
							g.SetRenderMode(Graphics.RENDER_BLEND, 128, 127);
						}
						int[] r = DrawPanel(g, x2, y2, 38, 38);

						BodyData bodyData = null;
						HeadData headData = null;
						HairData hairData = null;
						BoushiData boushiData = null;
						ShippoData shippoData = null;
						int idx = 0;
						if (d.body_ != -1)
						{
							idx++;
							bodyData = apdat_.bodyData_[d.body_];
							// Only the selected entry's part names are collected, for the bottom
							// box.
							if (i == select_)
							{
								if (itemName.Length > 0)
								{
									itemName += "\n";
								}
								itemName = bodyData.name_;
							}
						}
						if (d.head_ != -1)
						{
							idx++;
							headData = apdat_.headData_[d.head_];
							if (i == select_)
							{
								if (itemName.Length > 0)
								{
									itemName += "\n";
								}
								itemName += headData.name_;
							}
						}
						if (d.hair_ != -1)
						{
							idx++;
							hairData = apdat_.hairData_[d.hair_];
							if (i == select_)
							{
								if (itemName.Length > 0)
								{
									itemName += "\n";
								}
								itemName += hairData.name_;
							}
						}
						if (d.boushi_ != -1)
						{
							idx++;
							boushiData = apdat_.boushiData_[d.boushi_];
							if (i == select_)
							{
								if (itemName.Length > 0)
								{
									itemName += "\n";
								}
								itemName += boushiData.name_;
							}
						}
						if (d.shippo_ != -1)
						{
							idx++;
							shippoData = apdat_.shippoData_[d.shippo_];
							if (i == select_)
							{
								if (itemName.Length > 0)
								{
									itemName += "\n";
								}
								itemName += shippoData.name_;
							}
						}

						game.Human human = apdat_.GetMyHuman();

						// 影
						if (bodyData == null)
						{
							apdat_.DrawSebScale2(g, r[0] + r[2] / 2, r[1] + r[3] - 3 + 2, apdat_.resCom_.seb[214], 0, 1, 100);
						}
						if (headData == null)
						{
							apdat_.DrawSebScale2(g, r[0] + r[2] / 2, r[1] + r[3] - 3 + 2, apdat_.resCom_.seb[214], 0, 0, 100);
						}
						apdat_.DrawCharacter(g, human.characterIndex_, r[0] + r[2] / 2, r[1] + r[3] - 3, 10, 0, 0, bodyData, headData, hairData, boushiData, shippoData, null, null, 100, false);

						// The list touch is given the item index i and 5 as its final argument.
						AddScrollListTouch(g, x2, y2, 38, 38, topH, listViewH, i, 5);
						if (select_ == i)
						{
							// The selected cell gets the marker effect, timed by update_.
							DrawMarkerEffect(g, x2, y2, 38, 38, update_);
						}
						if (!bAvailable)
						{
							g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
						}
					}
					g.PopClip();
				}
				else if (type_ == TYPE.GATYA_KEIHIN_LIST_BUILDGING)
				{
					// Building panels are BUILD_W wide and step BUILD_STEP_X across and
					// BUILD_STEP_Y down. The grid is centered and shifted 5 px left.
					int x = (VIEW_W - (BUILD_STEP_X * numMaxViewW_ - 8)) / 2 - 5;
					int viewH = numMaxViewH_;
					int SCROLL_W = 4;
					ScrollList(BUILD_H, SCROLL_W, false, false);
					int top = 0;
					int listViewH = listViewH_;
					int lines = GetLinesNum();
					int sumH = lines * BUILD_STEP_Y - 4;
					// The scroll bar is drawn only when the elements do not all fit.
					if (numElements_ > numMaxViewW_ * numMaxViewH_)
					{
						apdat_.DrawVerticalScroll00(g, x + (numMaxViewW_ * BUILD_STEP_X - 8) + 3, topH, 8, listViewH + top, -touchScroll_, sumH, listViewH);
					}
					if (view_.CheckFirstTouch(18))
					{// ドラッグで画面移動用タッチ
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0
							, TouchOption.Drag(1, 1).Flag(32));
					}
					else
					{// ドラッグでスクロール
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, topH, BUILD_STEP_X * numMaxViewW_ + 20, listViewH, 0, TouchOption.Drag(1, 1).Flag(1));
					}
					// The clip starts 5 px above the list so panels can draw slightly above their
					// cell.
					g.ClipRect(0, topH - 5, VIEW_W, listViewH + 5, true);
					for (int i = 0; i < numElements_; i++)
					{
						if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
						{
							continue;
						}
						int x2 = x + (i % numMaxViewW_) * BUILD_STEP_X;
						int y2 = topH + (i / numMaxViewW_) * BUILD_STEP_Y + touchScroll_;
						int TX = x2;
						int TY = y2;

						GatyaData d = v.ElementAt(i);
						// Entries in this tab always name a model through d.chip_.
						data.ChipModel model = apdat_.chipModels_[d.chip_];
						if (select_ == i)
						{
							itemName = model.name_;
							explain = model.explain_;
						}

						bool bAvailable = true;

						// Model id 2 is drawn as a back panel with icon seb[24] frame 2 instead of
						// a model panel.
						if (model.id_ == 2)
						{
							int[] r = apdat_.DrawBuildBack(g, TX, TY, BUILD_W, 55, select_ == i, bAvailable);

							int sx = TY + MENU_TOWN_INFO;
							if (!bAvailable)
							{
								g.SetRenderMode(Graphics.RENDER_BLEND, 128, 127);
							}
							apdat_.resCom_.seb[24].DrawFrame(g, TX + 13 + 1, sx, apdat_.resCom_.img, 2);
							if (!bAvailable)
							{
								g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
							}
						}
						else
						{
							DrawChipModelPanel(g, TX, TY, BUILD_W, 55, model.id_, -1, true, bAvailable, select_ == i, false);
							// The seb[78] badge in the top-right corner alternates images every 10
							// update_ ticks.
							apdat_.resInterface_.seb[78].DrawFrame(g, TX + BUILD_W - 10 - 4, TY + 4, apdat_.resInterface_.img, (update_ / 10) % 2);
						}
						// Multi-tile models show width, a separator and height under the panel.
						// Each number is followed by 6 px times AppData.GetFig of that number.
						if (model.GetWidthNum() > 1 || model.GetHeightNum() > 1)
						{
							apdat_.DrawNumImage(g, MENU_SHIPPO_HENKOU, string.Empty, model.GetWidthNum(), string.Empty, TX + 2, TY + 55 + 10, 0, MENU_ZOKUSEI5);
							apdat_.resNum_.seb[MENU_SHIPPO_HENKOU].DrawFrame(g, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()), TY + 55 + 2, apdat_.resNum_.img, MENU_SHOP_GOUSEI);

							apdat_.DrawNumImage(g, MENU_SHIPPO_HENKOU, string.Empty, model.GetHeightNum(), string.Empty, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()) + 5, TY + 55 + 10, 0, MENU_ZOKUSEI5);

							// In Japanese the suffix comes from resNum_.seb[35]. Other languages
							// use resCom_.seb[122], 1 px higher.
							if (Language.Japanese())
							{
								apdat_.resNum_.seb[35].DrawFrame(g, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()) + 5 + 6 * AppData.GetFig(model.GetHeightNum()), TY + 55 + 2, apdat_.resNum_.img, 0);
							}
							else
							{
								apdat_.resCom_.seb[122].DrawFrame(g, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()) + 5 + 6 * AppData.GetFig(model.GetHeightNum()), TY + 55 + 2 - 1, apdat_.resCom_.img, 0);
							}
						}
						if (i == select_)
						{
							apdat_.resCom_.seb[0].Draw(g, x2 + BUILD_W, y2 + 27 + 6, apdat_.resCom_.img, -1);
						}
						AddScrollListTouch(g, TX, TY, BUILD_W, BUILD_H, topH, listViewH, i, MENU_SHOP_GOUSEI);
					}
					g.PopClip();
				}
				else if (type_ == TYPE.GATYA_KEIHIN_LIST_ITEM)
				{
					int x = (VIEW_W - (40 * numMaxViewW_ - 2)) / 2 - 5;
					int viewH = numMaxViewH_;
					int SCROLL_W = 2;
					ScrollList(38, SCROLL_W, false, false);
					int top = 0;
					int listViewH = listViewH_;
					int lines = GetLinesNum();
					int sumH = lines * 40 - 2;
					apdat_.DrawVerticalScroll00(g, VIEW_W - 13, topH, 8, listViewH + top, -touchScroll_, sumH, listViewH);
					g.ClipRect(0, topH, VIEW_W, listViewH_, true);

					if (view_.CheckFirstTouch(18))
					{// ドラッグで画面移動用タッチ
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0
							, TouchOption.Drag(1, 1).Flag(32));
					}
					else
					{// ドラッグでスクロール
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, topH, 40 * numMaxViewW_, listViewH, 0, TouchOption.Drag(1, 1).Flag(1));
					}
					for (int i = 0; i < numElements_; i++)
					{
						int x2 = x + (i % numMaxViewW_) * 40;
						int y2 = topH + (i / numMaxViewW_) * 40 + touchScroll_;
						if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
						{
							continue;
						}

						GatyaData d = v.ElementAt(i);

						if (select_ == i)
						{
							// Only the selected entry fills the bottom box's name and explanation.
							itemName = apdat_.itemData_[d.item_].name_;
							explain = apdat_.itemData_[d.item_].explain_;
						}

						bool bAvailable = true;
						if (!bAvailable)
						{
							g.SetRenderMode(Graphics.RENDER_BLEND, 128, 127);
						}
						int[] r = DrawPanel(g, x2, y2, 38, 38);
						// イメージ
						if (apdat_.itemData_[d.item_].equip_ != -1)
						{
							EquipData equip = apdat_.equipData_[apdat_.itemData_[d.item_].equip_];

							g.ClipRect(r[0] + 1, r[1] + 1, r[2] - 2, r[3] - 2, true);
							g.ClipRect(r[0] + 1, r[1] + 1, r[2] - 2, r[3] - 2, true);
							if (equip.bukiType_ == 0)
							{
								equip.Draw(g, r[0] + 7, r[1] + 8);
							}
							else
							{
								equip.Draw(g, r[0] + 9, r[1] + 9);
							}
							g.PopClip();
							apdat_.resInterface_.seb[SHOP_BUKI_LIST_STEP_X].DrawFrame(g, r[0] + 1, r[1] + 27, apdat_.resInterface_.img, 0);
							apdat_.resCom_.seb[MENU_SHIPPO_HENKOU].DrawFrame(g, r[0] + 1, r[1] + 1, apdat_.resCom_.img, equip.rank_);
							// The bottom-left badge uses the equipment's zokusei_ as its frame.
							apdat_.resCom_.seb[236].DrawFrame(g, r[0] + 1, r[1] + r[3] - 10 - 1, apdat_.resCom_.img, equip.zokusei_);
							if (equip.bukiType_ == 0)
							{
								apdat_.DrawSebScale2(g, r[0] + r[2] - 1 - 7.5f
									, r[1] + 1
									, apdat_.resCom_.seb[ZISSEKI_LIST_STEP_X]
									, equip.bukiType_, 50);
							}
							apdat_.DrawLevelMini(g, 1, -1, r[0] + r[2] - 1, r[1] + r[3] - 1, 68);

							g.PopClip();
							apdat_.resInterface_.seb[78].DrawFrame(g, r[0] + r[2] - 10 - 1, r[1] + 1, apdat_.resInterface_.img, ((update_ / 10) % 2));
							AddScrollListTouch(g, x2, y2, 38, 38, topH, listViewH, i, MENU_SHOP_GOUSEI, 131072);
						}
						else
						{
							apdat_.itemData_[d.item_].Draw(g, x2, y2, false, true);
							AddScrollListTouch(g, x2, y2, 38, 38, topH, listViewH, i, 5);
						}
						if (select_ == i)
						{
							DrawMarkerEffect(g, x2, y2, 38, 38, update_);
						}
						if (!bAvailable)
						{
							g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
						}
					}
					g.PopClip();
				}


				// The bottom box is anchored at (VIEW_W / 2, VIEW_H) and returns its rectangle for
				// the text.
				int[] rec = apdat_.DrawBottomBox(g, VIEW_W / 2, VIEW_H);
				g.PushFont(8);
				// With nothing selected, the default text_ is shown.
				if (itemName.Length == 0 && explain.Length == 0)
				{
					TextLayout.Draw(g, text_, rec[0] + 3, rec[1] + 2, rec[2] - 6, rec[3] - 4, AppData.COLOR_BLACK, 1, 18);
				}
				else
				{
					// The name is wrapped in a blue color tag, and the explanation follows on the
					// next line.
					string text = "<co=0,0,255>" + itemName + "</co>\n" + explain;
					TextLayout.Draw(g, text, rec[0] + 3, rec[1] + 2, rec[2] - 6, rec[3] - 4, AppData.COLOR_BLACK, 1, 17);
				}
				g.PopFont();
			}
			else if (type_ == TYPE.ZISSEKI_RANKUP)
			{
				// 実績ランクアップ
				int eventId = eventIds_[0];
				int WIDTH = 182;
				int HEIGHT = 129;
				int X1 = (VIEW_W - WIDTH) / 2;
				int Y1 = (VIEW_H - HEIGHT) / 2;

				int bgAlpha = 76;
				// The whole view is darkened at alpha 76, then a red band is drawn 4 px beyond the
				// panel's top and bottom before blend is restored.
				g.SetRenderMode(Graphics.RENDER_ALPHA, bgAlpha, 255 - bgAlpha);
				g.SetColor(AppData.COLOR_BLACK);
				g.FillRect(0, 0, VIEW_W, VIEW_H);

				g.SetColor(200, 0, 0);
				g.FillRect(0, Y1 - 4, VIEW_W, HEIGHT + 8);
				g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);

				int t1 = GetAnimationFrame(frame_, 10, 0); // st
				int t2 = GetAnimationFrame(frame_, 10, 1); // st
				// The panel fades from 10 to 255 over 10 t1 frames and slides 10 px up into place
				// at the same time.
				bgAlpha = Graph.Easing(10, 255, 10, t1, NEW_BUILDING_END_FRAME);
				if (bgAlpha != 255)
				{
					Y1 += Graph.Easing(10, 0, 10, t1, NEW_BUILDING_END_FRAME);
					g.SetRenderMode(Graphics.RENDER_ALPHA, bgAlpha, 255 - bgAlpha);
				}

				// The panel animation loops on frame_ over all frames of seb[0].
				int animNo = frame_ % resEvents_[eventId].seb[0].GetMaxFrame();
				resEvents_[eventId].seb[0].DrawFrame(g, X1, Y1, resEvents_[eventId].img, animNo);

				apdat_.characters_[0].Draw(g, X1 + 30, Y1 + 66 + 17, MENU_SHIPPO_HENKOU, (t1 / 2) % apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), 100);
				apdat_.GetMyHuman().Draw(g, X1 + WIDTH - 30, Y1 + 66 + 17, MENU_SHIPPO_HENKOU, (t1 / 2) % apdat_.resBody_.seb[MENU_SHIPPO_HENKOU].GetMaxFrame(), null);

				g.PushFont(10);
				g.SetColor(AppData.COLOR_WHITE);
				g.SetColor(AppData.COLOR_BLACK);
				// Text scrolls inside a 30-px window at Y1 + 91. The clip is popped before the
				// font.
				g.ClipRect(X1, Y1 + 91, WIDTH, 30, true);
				int y1 = 0;
				int y2 = 30;
				// Once frame2_ starts, the rank lines scroll up 30 px and the storage-limit lines
				// rise from 30 px below, both over 16 frames.
				if (frame2_ > 0)
				{
					y1 = Graph.Easing(0, -30, 16, frame2_);
					y2 = Graph.Easing(30, 0, 16, frame2_);
				}
				// The new rank is one above value0_, and the reward text is taken from value0_'s
				// rank data.
				int d1 = value0_ + 1;
				string text = StringUtil.Replace(LT("実績ランク <co=25,85,255><0> → <1></co>"), value0_ + "\t" + d1);
				string text2 = StringUtil.Replace(LT("報酬：<co=25,85,255><0> </co>"), data.ZissekiRankData.GetZissekiRankData(value0_).explain_);
				TextLayout.Draw(g, text, X1 + WIDTH / 2, Y1 + 94 + y1, AppData.COLOR_BLACK, 2);
				TextLayout.Draw(g, text2, X1 + WIDTH / 2, Y1 + 94 + 14 + y1, AppData.COLOR_BLACK, 2);

				if (frame2_ > 0)
				{
					string text3 = LT("倉庫の上限がアップしました!!");
					TextLayout.Draw(g, text3, X1 + WIDTH / 2, Y1 + 94 + y2, AppData.COLOR_BLACK, 2);
					apdat_.resCom_.seb[232].DrawFrame(g, X1 + 10, Y1 + 94 + 14 + y2 - 2, apdat_.resCom_.img, 0);
					g.DrawString(LT("お金"), X1 + 10 + 11, Y1 + 94 + 14 + y2, 1);
					apdat_.DrawNumConnmaImage(g, 20, string.Empty, data.ZissekiRankData.GetSoukoMoneyLimit(), string.Empty, X1 + WIDTH / 2, Y1 + 94 + 14 + y2, 0, 4);
					apdat_.resCom_.seb[211].DrawFrame(g, X1 + WIDTH / 2 + 8, Y1 + 94 + 14 + y2 - 3, apdat_.resCom_.img, 0);
					g.DrawString(LT("ｱｲﾃﾑ"), X1 + WIDTH / 2 + 8 + 15, Y1 + 94 + 14 + y2, 1);
					apdat_.DrawNumImage(g, 20, string.Empty, data.ZissekiRankData.GetSoukoItemLimit(), AppData.NUM_KO, X1 + WIDTH - 12, Y1 + 94 + 14 + y2, 0, 4);
				}
				g.PopClip();
				g.PopFont();

				if (t2 > 0)
				{
					// The arrow and touch are added while frame2_ is 0 or past 20, so they are
					// absent during the 16-frame scroll and the frames after it.
					if (frame2_ == 0 || frame2_ > 20)
					{
						apdat_.resCom_.seb[8].Draw(g, X1 + WIDTH - 8, Y1 + HEIGHT - 11, apdat_.resCom_.img, -1);
						surface.GameView.AddTouch(MyFormEditor.Key.STATE.DLGCMD, TouchOption.Create(2));
					}
				}
				if (bgAlpha != 255)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}
			}
			else if (type_ == TYPE.KIYAKU)
			{
				// 規約
				int y1 = (VIEW_H - 144) / 2 + Graph.Easing(10, 0, 10, frame_);
				int bgAlpha = Graph.Easing(10, 255, 10, frame_, NEW_BUILDING_END_FRAME);
				// The mode is set even at full alpha, and the branch always restores blend at its
				// end.
				g.SetRenderMode(Graphics.RENDER_ALPHA, bgAlpha, 255 - bgAlpha);
				int[] r = AppData.FillRect4(g, (VIEW_W - 228) / 2, y1, 228, 144
					, Graphics.GetColorOfRGB(210, 133, 209), Graphics.GetColorOfRGB(210, 133, 209), Graphics.GetColorOfRGB(253, SOUBI_LIST3_STEP_X, 252), Graphics.GetColorOfRGB(253, SOUBI_LIST3_STEP_X, 252));
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(LT("ゲームの前に…"), r[0] + r[2] / 2, r[1] + 15, 2);
				g.DrawString(LT("利用規約を読んで同意してね。"), r[0] + r[2] / 2, r[1] + 35, 2);

				// The read button uses key 131172. The agree button, 31 px lower, uses key 131173.
				int[] r2 = AppData.FillRect(g, r[0] + (r[2] - 146) / 2, r[1] + MENU_SHOP_HUKU, 146, 22
					, Graphics.GetColorOfRGB(197, MENU_SHOP_BUILD, 212));
				AppData.DrawGradation(g, r2[0] + 1, r2[1] + 1, r2[2] - 2, r2[3] - 2
									, Graphics.GetColorOfRGB(245, 199, 248), Graphics.GetColorOfRGB(234, 143, 241));
				TextLayout.Draw(g, LT("確認する"), r2[0], r2[1], r2[2], r2[3], AppData.COLOR_WHITE, 0, MENU_SHIPPO_HENKOU);
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, r2[0], r2[1], r2[2], r2[3], 131172, TouchOption.Create().Margin(0, 0, 0, 0));

				int BOXW = 105;
				int BOXH = 42;
				r2 = AppData.FillRect(g, r[0] + (r[2] - BOXW) / 2, r[1] + MENU_SHOP_HUKU + 31, BOXW, BOXH
					, Graphics.GetColorOfRGB(115, 115, 115));
				AppData.DrawGradation(g, r2[0] + 1, r2[1] + 1, r2[2] - 2, r2[3] - 2
									, Graphics.GetColorOfRGB(178, 206, 255), Graphics.GetColorOfRGB(93, SOUBI_LIST3_STEP_X, 255));
				AppData.DrawStringBold(g, LT("同意してスタート"), r2[0] + r2[2] / 2, r2[1] + r2[3] / 2, Graphics.GetColorOfRGB(1, MENU_ZISSEKI, 113), AppData.COLOR_WHITE, MENU_SHIPPO_HENKOU);
				surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, r2[0], r2[1], r2[2], r2[3], 131173, TouchOption.Create().Margin(0, 0, 0, 0));
				g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
			}
			else if (type_ == TYPE.TICKET_RIREKI)
			{
				// チケットの履歴
				string title = null;
				// Page 0 lists purchases from ary2_, and page 1 lists up to 50 ticket log entries
				// from ary1_.
				if (page_ == 0)
				{
					title = LT("チケットの購入状況");
				}
				else
				{
					title = StringUtil.Replace(LT("チケットの増減状況   直近<0>件"), JString.ValueOf(50));
				}
				// The window shows page_ of 2 pages.
				int[] p = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0, 0, 0, page_, 2);
				int[] r = apdat_.DrawBox2UVWH(g, p[WNDRET_LEFT] + 10, p[WNDRET_BOX_TOP] + 2, 220, 162, 0);
				// A footer strip 18 px tall sits 2 px under the list box and holds the hint text
				// below.
				int[] r2 = AppData.FillRect3(g, r[0], r[1] + r[3] + 2
					, r[2], 18, Graphics.GetColorOfRGB(BUILD_H, 89, 189), Graphics.GetColorOfRGB(123, 134, 181), Graphics.GetColorOfRGB(222, 231, 255));
				int sy1 = r[1] + 4;
				int sx = r[0] + 4;
				int viewH = numMaxViewH_;
				int SCROLL_W = 0;
				ScrollList(17, SCROLL_W, false, false);
				int top = 0;
				int listViewH = listViewH_;
				int lines = GetLinesNum();
				// Rows are 17 px with no gap, so the content height is lines * 17.
				int sumH = lines * 17;
				int OFFSETX = Language.Japanese() ? 0 : 6;
				// The scroll bar appears only when the content is at least as tall as the view.
				if (sumH >= listViewH)
				{
					apdat_.DrawVerticalScroll(g, sx + 198 + 6 + OFFSETX, sy1, 3, listViewH + top, -touchScroll_, sumH, listViewH);
				}
				g.ClipRect(0, sy1, 240, listViewH, true);

				if (view_.CheckFirstTouch(18))
				{// ドラッグで画面移動用タッチ
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0
						, TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, sx, sy1, 198 * numMaxViewW_, listViewH, 0
						, TouchOption.Drag(1, 1).Flag(1));
				}
				ScrollListH(198, SCROLL_W, false, false);

				BillingManager billing = BillingManager.GetInstance();
				MyCoin myCoin = MyCoin.GetInstance();
				// Today's date is read once, so each row can show a time for today and a date
				// otherwise.
				int year = AppData.GetYear();
				int month = AppData.GetMonth();
				int day = AppData.GetDate();
				CoinSet items = null;
				// OFFSETX is reused with the opposite sign for the row text.
				OFFSETX = Language.Japanese() ? 0 : -6;
				// Runs to at least TICKET_SHOP_LIST_Y_NUM rows, so empty rows still get separator
				// lines.
				for (int i = 0; i < numElements_ || i < TICKET_SHOP_LIST_Y_NUM; i++)
				{
					// Rows are 17 px apart and move with touchScroll_.
					int itemIDX = i;
					int sx2 = sx;
					int sy2 = sy1 + i * 17 + touchScroll_;
					// The highlight is drawn only when the list has entries, on either page.
					if (i == select_)
					{
						if (page_ == 0 && numElements_ > 0 || page_ == 1 && numElements_ > 0)
						{
							g.SetColor(148, 231, 206);
							g.FillRect(sx2, sy2, 206, 17);
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(191, 216, 234));
					g.DrawLine(sx2, sy2 + 17, sx2 + 198 - 1, sy2 + 17);
					// Off-screen rows are skipped after their separator line is drawn.
					if (sy2 < sy1 - 17)
					{
						continue;
					}
					// Rows lower than TICKET_SHOP_LIST_Y_NUM + 1 rows below the top are skipped,
					// which also skips their touch.
					if (sy2 > sy1 + 17 * (TICKET_SHOP_LIST_Y_NUM + 1))
					{
						continue;
					}
					if (page_ == 1)
					{
						// ログ
						if (i >= numElements_)
						{
							continue;
						}
						CoinLogRecord log = (CoinLogRecord)((Vector)ary1_).ElementAt(i);
						long logDate = log.Time.Get();
						int logType = log.Type.Get();
						int logBefore = log.Before.Get();
						int logAfter = log.After.Get();
						int logYear = AppData.GetYear(logDate);
						int logMonth = AppData.GetMonth(logDate);
						int logDay = AppData.GetDate(logDate);
						int logHour = AppData.GetHour(logDate);
						int logMinute = AppData.GetMinute(logDate);
						string logDateString = string.Empty;
						// Entries from today show the time, and older ones show the date.
						if (year == logYear && month == logMonth && day == logDay)
						{
							// Today's entries show hour:minutes with the minutes padded to 2
							// digits, for example 9:05. Older ones show month/day, for example
							// 3/07.
							logDateString = logHour + ":" + StringUtil.FormatString(string.Empty + logMinute, 2, '0');
						}
						else
						{
							logDateString = logMonth + "/" + StringUtil.FormatString(string.Empty + logDay, 2, '0');
						}
						g.SetColor(AppData.COLOR_BLACK);
						g.DrawString(logDateString, sx2 + MENU_SHIPPO_HENKOU + OFFSETX, sy2 + 4, 4);
						// A gain is drawn black. A loss or no change is red.
						g.SetColor(logAfter > logBefore ? AppData.COLOR_BLACK : AppData.COLOR_RED);
						g.DrawString(MyCoin.LOGTYPENAMES[logType], sx2 + 40 + OFFSETX, sy2 + 4);
						// 増減のアニメーションで交互に表示する
						if (frame_ / 40 % 2 == 0)
						{
							// Every 40 frames the amount column switches between before⇒after and
							// the signed change.
							g.DrawString(LT("<0>⇒<1>", logBefore + "\t" + logAfter), sx2 + 134 - 10 + OFFSETX, sy2 + 4);
						}
						else
						{
							string op;
							// For example, 120 before and 100 after give a change of -20, shown as
							// "-20".
							int change = logAfter - logBefore;
							if (change >= 0)
							{
								op = "+";
							}
							else
							{
								change = -change;
								op = "-";
							}
							g.DrawString(op + change, sx2 + 134 - 10 + OFFSETX, sy2 + 4);
						}
					}
					else if (page_ == 0)
					{
						// 購入品
						if (i >= ((Vector)ary2_).Size())
						{
							continue;
						}
						CoinSet item = (CoinSet)((Vector)ary2_).ElementAt(i);
						// The selected purchase is kept for the footer text.
						if (i == select_)
						{
							items = item;
						}
						BillingItem buyInfo = MyBilling.GetInstance().GetItem((int)item.ItemId);
						string buyName = buyInfo.GetName();
						// Ticket products are renamed by their ticket count.
						if (buyInfo.GetProvisionType().Equals("ticket"))
						{// チケット類の場合
							int n = buyInfo.GetProvisionValue();
							buyName = LT("ﾁｹｯﾄ<0>枚ｾｯﾄ", JString.ValueOf(n));
						}
						long date = (long)item.PurchaseTime;
						int date_y = AppData.GetYear(date);
						int date_m = AppData.GetMonth(date);
						int date_d = AppData.GetDate(date);
						int date_h = AppData.GetHour(date);
						int date_n = AppData.GetMinute(date);
						int date_s = AppData.GetSecond(date);
						string dateString = string.Empty;
						if (year == date_y && month == date_m && day == date_d)
						{
							// Today's purchases show h:mm:ss. Older ones show the year with month
							// and day padded to 2 digits.
							dateString = date_h + ":" + StringUtil.FormatString(string.Empty + date_n, 2, '0') + ":" + StringUtil.FormatString(string.Empty + date_s, 2, '0');
						}
						else
						{
							dateString = date_y + "/" + StringUtil.FormatString(string.Empty + date_m, 2, '0') + "/" + StringUtil.FormatString(string.Empty + date_d, 2, '0');
						}
						// Purchases with 0 days left are grey. Negative and positive values are
						// black.
						if ((long)item.RemainDays >= 0)
						{
							g.SetColor((long)item.RemainDays > 0 ? AppData.COLOR_BLACK : Graphics.GetColorOfRGB(128, 128, 128));
						}
						else
						{
							g.SetColor(AppData.COLOR_BLACK);
						}
						g.DrawString(buyName, sx2 + 13, sy2 + 4);
						g.DrawString(dateString, sx2 + 179, sy2 + 4, 4);
					}
					// Only rows that reached this point, which have data, get a touch, keyed by
					// the row index.
					AddScrollListTouch(g, sx2, sy2, 198, 17, sy1, listViewH, itemIDX, 5, 131072, MyFormEditor.Key.STATE.LIST2);
				}
				// With no entries, a page-specific message fills the list box.
				if (numElements_ == 0)
				{
					g.SetColor(AppData.COLOR_BLACK);
					string text = LT("チケットの購入履歴はありません");
					if (page_ == 1)
					{// ログ
						text = LT("チケットの増減状況はありません");
					}
					TextLayout.Draw(g, text, r[0] + 4, r[1] + 4, r[2] - 8, r[3] - 8
						, AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
				}
				if (numElements_ > 0)
				{
					// The cursor follows select_ and moves with the scroll.
					apdat_.resCom_.seb[1].Draw(g, sx - 8, sy1 + 8 + select_ * 17 + touchScroll_, apdat_.resCom_.img, -1);
				}
				g.PopClip();

				// 案内文
				string text2 = string.Empty;
				if (page_ == 0)
				{
					text2 = LT("正常に受取れた全商品です。");
					BillingItem buyInfo = null;
					// buyInfo stays null when nothing is selected, so the footer falls back to the
					// plain hint.
					if (items != null)
					{
						buyInfo = MyBilling.GetInstance().GetItem((int)items.ItemId);
					}
					// The footer shows the tickets left and the validity of the selected purchase.
					if (buyInfo != null && (long)items.RemainDays >= 0)
					{
						if ((long)items.RemainDays >= 0)
						{
							string use = LT("使用済み");
							// A purchase with tickets left shows the count and its validity.
							// Otherwise only the used-up text is shown.
							if (0 < items.Num)
							{
								use = LT("あと <0>枚", (long)items.Num);
								string remain = string.Empty;
								if ((long)items.RemainDays <= 0)
								{
									remain = LT("有効期間が過ぎました");
								}
								if (0 < (long)items.RemainDays)
								{
									remain = LT("有効期間 <0>日", (long)items.RemainDays);
								}
								TextLayout.Draw(g, remain, r2[0], r2[1], r2[2] - 10, r2[3]
									, AppData.COLOR_BLACK, 0, 36);
							}
							TextLayout.Draw(g, use, r2[0] + 10, r2[1], r2[2], r2[3]
								, AppData.COLOR_BLACK, 0, MENU_SHOP_BUILDING);
						}
						else
						{
							TextLayout.Draw(g, text2, r2[0], r2[1], r2[2], r2[3]
								, AppData.COLOR_BLACK, 0, 36);
						}
					}
					else
					{
						TextLayout.Draw(g, text2, r2[0], r2[1], r2[2], r2[3]
							, AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
					}
				}
				else
				{
					text2 = LT("直近のチケットの取得・使用履歴");
					TextLayout.Draw(g, text2, r2[0], r2[1], r2[2], r2[3]
						, AppData.COLOR_BLACK, 0, MENU_SHIPPO_HENKOU);
				}
				// Blend is restored unconditionally at the end of this branch.
				g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
			}
			else if (type_ == TYPE.BUILD || type_ == TYPE.SHOP_BUILDING)
			{
				// 建築
				if (type_ == TYPE.SHOP_BUILDING)
				{
					DrawWindowFull(g, string.Empty, 0, 0);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawStringBold(LT("日替わり施設ショップ"), VIEW_W / 2, 3, AppData.COLOR_BLACK, 2);
					g.DrawStringBold(LT("毎日ログインボーナス受け取り時に更新"), VIEW_W / 2, 17, AppData.COLOR_BLACK, 2);
				}
				else
				{
					DrawWindowFull(g, null, 0, 0);
				}
				int y = 35;
				int x = (VIEW_W - (BUILD_STEP_X * numMaxViewW_ - 8)) / 2 - 5;
				int viewH = numMaxViewH_;
				int SCROLL_W = 4;
				if (type_ == TYPE.BUILD)
				{
					// Category tabs are shown for BUILD only, one per CATEGORY_NAME entry, and the
					// tab at buildCategory_ is highlighted.
					string[] tmp = data.ChipModel.CATEGORY_NAME;
					int[] types = new int[] { 0, 1, 2 };
					int BOXWID = VIEW_W / tmp.Length;
					int BOXHEI = 30;
					for (int i = types.Length - 1; i >= 0; i--)
					{
						int x2 = i * BOXWID;
						int y2 = 0;
						int col = Graphics.GetColorOfRGB(198, 242, 213);
						int[] r;
						if (i == buildCategory_)
						{
							r = AppData.DrawGradationBox(g, x2, y2, BOXWID, BOXHEI, Graphics.GetColorOfRGB(9, 40, MENU_SHOP_TICKET), Graphics.GetColorOfRGB(179, 175, 56), Graphics.GetColorOfRGB(MENU_TOWN_INFO, 131, 78), Graphics.GetColorOfRGB(MENU_SHOP_GATYA, 85, 50), 0);
						}
						else
						{
							r = AppData.DrawGradationBox(g, x2, y2, BOXWID, BOXHEI, Graphics.GetColorOfRGB(BUILD_W, 84, 76), Graphics.GetColorOfRGB(146, 105, 69), Graphics.GetColorOfRGB(SOUBI_LIST3_W, 115, 85), Graphics.GetColorOfRGB(122, 100, 86), 0);
						}
						if (i >= tmp.Length)
						{
							continue;
						}
						// Tab keys are 327680 | category index.
						surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_PAGE, r[0], r[1], r[2], r[3], 327680 | i, TouchOption.Create().Margin(0, 0, 0, 0));
						int color = AppData.COLOR_WHITE;
						if (i != buildCategory_)
						{
							color = AppData.COLOR_WHITE;
						}
						string text = tmp[i];
						TextLayout.Draw(g, text
										, r[0] + 4 + 8, r[1] + 4
										, r[2] - 8 - 3, r[3] - 8 + 4, color, 0, MENU_SHIPPO_HENKOU);
						apdat_.resCom_.seb[130].DrawFrame(g, r[0] + 4, r[1] + 7, apdat_.resCom_.img, i);
						bool bNewMark = false;
						if (type_ == TYPE.BUILD)
						{
							for (int j = 0; j < apdat_.chipModels_.Length; j++)
							{
								if (apdat_.chipModels_[j] == null)
								{
									continue;
								}
								if (apdat_.chipModels_[j].state_ != 1)
								{
									continue;
								}
								// A category tab gets the new mark only if a new, state 1 model of
								// that category is owned.
								if (apdat_.chipModels_[j].new_ && apdat_.chipModels_[j].category_ == types[i])
								{
									if (apdat_.haveChipModels_[j] > 0)
									{// 実物を持っている
										bNewMark = true;
										break;
									}
								}
								if (bNewMark)
								{
									break;
								}
							}
						}
						if (bNewMark)
						{
							int imgNo = 0;
							if ((loopCounter_ % 20) / 10 == 0)
							{
								apdat_.resCom_.seb[45].DrawFrame(g, r[0] + 1, r[1] + 1, apdat_.resCom_.img, imgNo);
							}
						}
						// The tab badge shows the number of entries in buildList_ for that
						// category.
						apdat_.DrawNumImage(g, 8, string.Empty, buildList_[i].Length, string.Empty, r[0] + r[2] - 1, r[1] + 1, 0, 4);
					}
				}
				ScrollList(BUILD_H, SCROLL_W, false, false);
				int top = 0;
				int listViewH = listViewH_;
				int lines = GetLinesNum();
				int sumH = lines * BUILD_STEP_Y - 4;
				if (numElements_ > numMaxViewW_ * numMaxViewH_)
				{
					apdat_.DrawVerticalScroll00(g, x + (numMaxViewW_ * BUILD_STEP_X - 8) + 3, y, 8, listViewH + top, -touchScroll_, sumH, listViewH);
				}
				// The shop's clip starts 3 px above the list and the build list's 5 px above. Both
				// are popped after the loop.
				if (type_ == TYPE.SHOP_BUILDING)
				{
					g.ClipRect(0, y - 3, VIEW_W, listViewH + 3, true);
				}
				else
				{
					g.ClipRect(0, y - 5, VIEW_W, listViewH + 5, true);
				}
				if (view_.CheckFirstTouch(18))
				{// ドラッグで画面移動用タッチ
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, -1000, -1000, 2000, 2000, 0
						, TouchOption.Drag(1, 1).Flag(32));
				}
				else
				{// ドラッグでスクロール
					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.CAMERA, x, y, BUILD_STEP_X * numMaxViewW_ + 20, listViewH, 0, TouchOption.Drag(1, 1).Flag(1));
				}
				// The bottom box shows the selected entry's name and explanation, and stays empty
				// when none is selected.
				string itemName = LT(string.Empty);
				string explain = string.Empty;

				for (int i = 0; i < numElements_; i++)
				{
					if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					{
						continue;
					}
					int x1 = x + (i % numMaxViewW_) * BUILD_STEP_X;
					int y2 = y + (i / numMaxViewW_) * BUILD_STEP_Y + touchScroll_;
					int TX = x1;
					int TY = y2;
					int col = Graphics.GetColorOfRGB(222, 243, 239);
					if (select_ == i)
					{
						col = AppData.COLOR_LIGHT_YELLOW;
					}
					// Only indexes inside the current category's list are drawn. The touch below
					// is still added for every visible index.
					if (i < buildList_[buildCategory_].Length)
					{
						int[] itemArray = buildList_[buildCategory_][i];
						data.ChipModel model = null;
						// An entry of -1 means removal and -2 means relocation. Other entries name
						// a model in element 1.
						if (itemArray[0] == -1)
						{// 撤去
							int[] r = apdat_.DrawBuildBack(g, TX, TY, BUILD_W, 55, select_ == i, true);
							int sx = TY + MENU_TOWN_INFO;
							apdat_.resCom_.seb[24].DrawFrame(g, TX + 13 + 1, sx, apdat_.resCom_.img, 1);
							if (select_ == i)
							{
								itemName = LT("撤去");
								explain = LT("施設を撤去します。");
							}
						}
						else if (itemArray[0] == -2)
						{// 移動
							int[] r = apdat_.DrawBuildBack(g, TX, TY, BUILD_W, 55, select_ == i, true);
							int sx = TY + MENU_TOWN_INFO;
							apdat_.resCom_.seb[24].DrawFrame(g, TX + 13 + 1, sx, apdat_.resCom_.img, 0);
							if (select_ == i)
							{
								itemName = LT("配置換え");
								explain = LT("施設を移動します。\n施設ごとに費用が異なります。");
							}
						}
						else
						{
							// Model entries hold the model index in element 1.
							model = apdat_.chipModels_[itemArray[1]];
							if (select_ == i)
							{
								itemName = model.name_;
								explain = model.explain_;
							}
							bool bAvailable = true;
							if (type_ == TYPE.BUILD)
							{
								// Flagged models also need owned stock, and every model needs
								// enough money.
								if (model.Check(MENU_ZOKUSEI4))
								{
									int haveNum = apdat_.haveChipModels_[itemArray[1]];
									if (haveNum == 0)
									{
										// アイテムがないので取れない
										bAvailable = false;
									}
								}
								if (apdat_.GetMoney() < model.GetPrice())
								{
									bAvailable = false;
								}
							}
							if (model.id_ == 2)
							{
								int[] r = apdat_.DrawBuildBack(g, TX, TY, BUILD_W, 55, select_ == i, bAvailable);
								int sx = TY + MENU_TOWN_INFO;
								if (!bAvailable)
								{
									g.SetRenderMode(Graphics.RENDER_BLEND, 128, 127);
								}
								apdat_.resCom_.seb[24].DrawFrame(g, TX + 13 + 1, sx, apdat_.resCom_.img, 2);
								if (!bAvailable)
								{
									g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
								}
							}
							else
							{
								DrawChipModelPanel(g, TX, TY, BUILD_W, 55, model.id_, -1, true, bAvailable, select_ == i, false);
							}
							if (type_ == TYPE.BUILD)
							{
								// The price is shown only when positive, and it switches to image
								// MENU_SHOP_TICKET when money is short.
								int priceImgNo = 20;
								if (apdat_.GetMoney() < model.GetPrice())
								{
									priceImgNo = MENU_SHOP_TICKET;
								}
								if (model.GetPrice() > 0)
								{
									apdat_.DrawNumMoneyImage(g, priceImgNo, string.Empty, model.GetPrice(), string.Empty, TX + 47, TY + 55 + 1, 0, 18);
								}
								// The new mark is drawn during the first 10 of every 20 loop
								// counts, so it blinks.
								if (model.new_)
								{
									int imgNo = 0;
									if ((loopCounter_ % 20) / 10 == 0)
									{
										apdat_.resCom_.seb[45].DrawFrame(g, TX - 3, TY - 3, apdat_.resCom_.img, imgNo);
									}
								}
								if (model.kikonashiNokori_ > 0)
								{
									// Rounds the remaining count up to whole groups of 5 and gives
									// 10 points per group. For example, 7 gives 10 + 10 = 20, and
									// 5 gives 10.
									int point2 = (model.kikonashiNokori_ / 5) * 10;
									if (model.kikonashiNokori_ % 5 != 0)
									{
										point2 += 10;
									}
									apdat_.DrawNumResearchPointImage2(g, MENU_TOWN_INFO, string.Empty, point2, string.Empty, TX + BUILD_W - 2, TY - 3, 0, 4);
								}
								// Flagged models show the owned count under the panel. A count of
								// 0 uses image MENU_SHOP_TICKET.
								if (model.Check(MENU_ZOKUSEI4))
								{
									int haveNum = apdat_.haveChipModels_[itemArray[1]];
									priceImgNo = 20;
									if (haveNum == 0)
									{
										priceImgNo = MENU_SHOP_TICKET;
									}
									if (Language.Japanese())
									{
										apdat_.DrawNumImage(g, priceImgNo, AppData.NUM_MUL, haveNum, AppData.NUM_KO, TX + BUILD_W - 2, TY + 55 + 10, 0, 68);
									}
									else
									{
										apdat_.DrawNumImage(g, priceImgNo, AppData.NUM_MUL, haveNum, string.Empty, TX + BUILD_W - 2, TY + 55 + 10, 0, 68);
									}
								}
								if (model.GetWidthNum() > 1 || model.GetHeightNum() > 1)
								{
									apdat_.DrawNumImage(g, MENU_SHIPPO_HENKOU, string.Empty, model.GetWidthNum(), string.Empty, TX + 2, TY + 55 + 10, 0, MENU_ZOKUSEI5);
									apdat_.resNum_.seb[MENU_SHIPPO_HENKOU].DrawFrame(g, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()), TY + 55 + 2, apdat_.resNum_.img, MENU_SHOP_GOUSEI);

									apdat_.DrawNumImage(g, MENU_SHIPPO_HENKOU, string.Empty, model.GetHeightNum(), string.Empty, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()) + 5, TY + 55 + 10, 0, MENU_ZOKUSEI5);

									if (Language.Japanese())
									{
										apdat_.resNum_.seb[35].DrawFrame(g, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()) + 5 + 6 * AppData.GetFig(model.GetHeightNum()), TY + 55 + 2, apdat_.resNum_.img, 0);
									}
									else
									{
										apdat_.resCom_.seb[122].DrawFrame(g, TX + 2 + 6 * AppData.GetFig(model.GetWidthNum()) + 5 + 6 * AppData.GetFig(model.GetHeightNum()), TY + 55 + 2 - 1, apdat_.resCom_.img, 0);
									}
								}
							}
							else if (type_ == TYPE.SHOP_BUILDING)
							{
								int priceImgNo = 20;
								// The shop uses param 1 as its price.
								if (apdat_.GetMoney() < model.GetParam(1))
								{
									priceImgNo = MENU_SHOP_TICKET;
								}
								if (model.GetParam(1) > 0)
								{
									apdat_.DrawNumMoneyImage(g, priceImgNo, string.Empty, model.GetParam(1), string.Empty, TX + 47, TY + 55 + 1, 0, 18);
								}
								if (model.Check(MENU_ZOKUSEI4))
								{
									// 在庫をチェック
									int haveNum = model.GetKounyuuKanousuu();
									// Zero or negative stock draws the sold-out overlay.
									if (haveNum <= 0)
									{
										priceImgNo = MENU_SHOP_TICKET;
									}
									if (Language.Japanese())
									{
										apdat_.DrawNumImage(g, priceImgNo, string.Empty, haveNum, AppData.NUM_KO, TX + BUILD_W - 2, TY + 3, 0, 20);
									}
									else
									{
										apdat_.DrawNumImage(g, priceImgNo, AppData.NUM_MUL, haveNum, string.Empty, TX + BUILD_W - 2, TY + 3, 0, 20);
									}
									if (haveNum <= 0)
									{
										g.SetColor(AppData.COLOR_BLACK);
										g.SetRenderMode(Graphics.RENDER_ALPHA, 128, 127);
										// The sold-out shade covers a fixed 95x66 area at the
										// cell's top-left.
										g.FillRect(x1, y2, 95, 66);
										g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
										g.SetColor(AppData.COLOR_RED);
										g.DrawStringBold(LT("売り切れ"), TX + 47, TY + 27, AppData.COLOR_WHITE, MENU_SHIPPO_HENKOU);
									}
								}
							}
						}
						// The cursor sits at the panel's right edge, 33 px down.
						if (i == select_)
						{
							apdat_.resCom_.seb[0].Draw(g, x1 + BUILD_W, y2 + 27 + 6, apdat_.resCom_.img, -1);
						}
					}
					// Touch keys carry the element index i, with MENU_SHOP_GOUSEI as the final
					// argument.
					AddScrollListTouch(g, TX, TY, BUILD_W, BUILD_H, y, listViewH, i, MENU_SHOP_GOUSEI);
				}
				g.PopClip();

				// 案内文
				string text2 = "<co=0,0,255>" + itemName + "</co>\n" + explain;
				int[] r2 = apdat_.DrawBottomBox(g, VIEW_W / 2, VIEW_H);
				g.PushFont(8);
				TextLayout.Draw(g, text2, r2[0] + 3, r2[1] + 2, r2[2] - 6, r2[3] - 4, AppData.COLOR_BLACK, 1, 17);
				g.PopFont();
			}
			else if (type_ == TYPE.BUILD_INFO || type_ == TYPE.BUILD_CONFIRM || type_ == TYPE.SHOP_BUILDING_CONFIRM)
			{
				// 建築物情報
				game.Building building = null;
				// With a placed chip, its building supplies the stats and the familiarity
				// remaining count.
				if (mapchip_ != null)
				{
					building = mapchip_.GetBuilding();
				}
				string _title = LT("施設情報");
				string[] tmps = new string[] { LT("閉じる") };
				int _select = -1;
				int _maxCount = -1;
				// BUILD_CONFIRM and SHOP_BUILDING_CONFIRM pass select_ and the ary1_ size to the
				// window, while BUILD_INFO passes -1 for both.
				if (type_ == TYPE.BUILD_CONFIRM)
				{
					tmps = new string[] { LT("建築する") };
					_select = select_;
					_maxCount = ((Vector)ary1_).Size();
				}
				else if (type_ == TYPE.SHOP_BUILDING_CONFIRM)
				{
					_title = LT("施設を購入しますか？");
					_select = select_;
					_maxCount = ((Vector)ary1_).Size();
				}
				int[] r = null;
				int width = 96;
				int height = 96;
				// Uses the frame of the placed chip when there is one.
				int frame = chipModel_.frame_;
				if (mapchip_ != null)
				{
					frame = mapchip_.GetFrame();
				}
				int[] rr = null;
				// Flag 256 centers the panel. Otherwise it sits at the left.
				if (chipModel_.Check(256))
				{
					r = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, _title, 11, 5, 39, WNDFLAG_BOX, _select, _maxCount);
					if (alpha != 255)
					{
						g.SetRenderMode(Graphics.RENDER_ALPHA, alpha, 255 - alpha);
					}
					// The model panel is drawn only on page 0, and its returned box rr places the
					// stats and the text.
					if (page_ == 0)
					{
						rr = DrawChipModelPanel(g, r[WNDRET_BOX_LEFT] + (r[WNDRET_BOX_WIDTH] - width) / 2, r[WNDRET_BOX_TOP] + 3, width, height, chipModel_, frame, true);
					}
				}
				else
				{
					r = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, _title, 11, 5, 39, WNDFLAG_BOX, _select, _maxCount);
					if (alpha != 255)
					{
						g.SetRenderMode(Graphics.RENDER_ALPHA, alpha, 255 - alpha);
					}
					if (page_ == 0)
					{
						rr = DrawChipModelPanel(g, r[WNDRET_BOX_LEFT] + 3, r[WNDRET_BOX_TOP] + 3, width, height, chipModel_, frame, true);
					}
				}
				if (type_ == TYPE.SHOP_BUILDING_CONFIRM)
				{
					// Sold-out models get a dark shade over the panel, then a label drawn at the
					// fade alpha.
					if (chipModel_.GetKounyuuKanousuu() <= 0)
					{
						if (IsFeedInOut())
						{
							g.SetRenderMode(Graphics.RENDER_ALPHA, alpha / 2, 255 - alpha);
						}
						else
						{
							g.SetRenderMode(Graphics.RENDER_ALPHA, 128, 127);
						}
						g.SetColor(AppData.COLOR_BLACK);
						g.FillRect(rr[0] + 3, rr[1] + 3, rr[2] - 6, rr[3] - 6);
						g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);

						if (alpha != 255)
						{
							g.SetRenderMode(Graphics.RENDER_ALPHA, alpha, 255 - alpha);
						}
						g.SetColor(AppData.COLOR_RED);
						g.DrawStringBold(LT("売り切れ"), rr[0] + rr[2] / 2, rr[1] + rr[3] / 2, AppData.COLOR_WHITE, MENU_SHIPPO_HENKOU);
					}
				}
				if (page_ == 0)
				{
					g.SetColor(AppData.COLOR_BLACK);
					// Flag 524288 adds a 115-px stats column to the right of the panel, with rows
					// 18 px apart starting 5 px below its top.
					if (chipModel_.Check(524288))
					{
						g.PushFont(10);
						int[] r2 = AppData.FillRect2(g, rr[0] + rr[2] + 1, rr[1], 115, height
							, Graphics.GetColorOfRGB(193, 170, 142)
							, AppData.COLOR_WHITE);

						int y1 = 0;
						g.SetColor(AppData.COLOR_BLACK);
						g.DrawString(chipModel_.name_, r2[0] + r2[2] / 2, r2[1] + 18 * y1 + 2 + 3, 2);
						y1++;

						// Values from a placed building take priority over the model's.
						int bukuro = building != null ? building.GetParam(2) : chipModel_.GetParam(2);

						apdat_.resCom_.seb[165].DrawFrame(g, r2[0] + 4, r2[1] + 18 * y1 - 2 + 3, apdat_.resCom_.img, 2);
						g.DrawString(data.ChipModel.PARAM_NAME[2], r2[0] + 4 + 17, r2[1] + 18 * y1 + 2 - 2 + 3 + 1);
						apdat_.DrawNumImage(g, 7, string.Empty, bukuro, string.Empty, r2[0] + 77, r2[1] + 18 * y1 + 2 + 1 - 2 + 3, 0, 2);
						y1++;

						int seisan = building != null ? building.GetParam(3) : chipModel_.GetParam(3);
						apdat_.resCom_.seb[165].DrawFrame(g, r2[0] + 4, r2[1] + 18 * y1 - 2 + 3, apdat_.resCom_.img, 3);
						g.DrawString(data.ChipModel.PARAM_NAME[3], r2[0] + 4 + 17, r2[1] + 18 * y1 + 2 - 2 + 3 + 1);
						apdat_.DrawNumImage(g, 7, string.Empty, seisan, string.Empty, r2[0] + 77, r2[1] + 18 * y1 + 2 + 1 - 2 + 3, 0, 2);
						y1++;

						int param0 = building != null ? building.GetParam(0) : chipModel_.GetParam(0);

						apdat_.resCom_.seb[165].DrawFrame(g, r2[0] + 4, r2[1] + 18 * y1 - 2 + 3, apdat_.resCom_.img, 0);
						g.DrawString(data.ChipModel.PARAM_NAME[0], r2[0] + 4 + 17, r2[1] + 18 * y1 + 2 - 2 + 3 + 1);
						// The param 0 value is drawn as money, followed by two fixed number-sheet
						// frames.
						apdat_.DrawNumMoneyImage(g, 20, string.Empty, param0, string.Empty, r2[0] + r2[2] - 30, r2[1] + 18 * y1 + 3 - 2 + 3, 0, 4);
						apdat_.resNum_.seb[40].DrawFrame(g, r2[0] + r2[2] - 2, r2[1] + 18 * y1 + 3 - 2 + 3, apdat_.resNum_.img, 7);
						apdat_.resNum_.seb[20].DrawFrame(g, r2[0] + r2[2] - MENU_URANAI, r2[1] + 18 * y1 + 3 - 2 + 3, apdat_.resNum_.img, 20);
						y1++;

						int param4 = building != null ? building.GetParam(4) : chipModel_.GetParam(4);
						apdat_.resCom_.seb[165].DrawFrame(g, r2[0] + 4, r2[1] + 18 * y1 - 2 + 3, apdat_.resCom_.img, 4);
						g.DrawString(data.ChipModel.PARAM_NAME[4], r2[0] + 4 + 17, r2[1] + 18 * y1 + 2 - 2 + 3 + 1);
						// A negative item_ draws just the item point. Otherwise the item's output
						// count and the same two frames follow.
						if (chipModel_.item_ < 0)
						{
							apdat_.DrawItemPoint(g, r2[0] + r2[2] - 4 - MENU_SHOP_GATYA - 8 - 10, r2[1] + 18 * y1 + 3 - 2 - 3 + 3, chipModel_.item_);
						}
						else
						{
							apdat_.DrawItemPoint(g, r2[0] + r2[2] - 4 - MENU_SHOP_GATYA - 8 - 13 - 10 - 6, r2[1] + 18 * y1 + 3 - 2 - 3 + 3, chipModel_.item_);
							apdat_.resNum_.seb[40].DrawFrame(g, r2[0] + r2[2] - 2, r2[1] + 18 * y1 + 3 - 2 + 3, apdat_.resNum_.img, 7);
							apdat_.resNum_.seb[20].DrawFrame(g, r2[0] + r2[2] - MENU_URANAI, r2[1] + 18 * y1 + 3 - 2 + 3, apdat_.resNum_.img, 20);

							if (Language.Japanese())
							{
								apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, chipModel_.GetItemSeisanKosuu(), AppData.NUM_KO
												, r2[0] + r2[2] - 30, r2[1] + 18 * y1 + 3 - 2 + 3, 0, 4);
							}
							else
							{
								apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, AppData.NUM_MUL, chipModel_.GetItemSeisanKosuu(), string.Empty
												, r2[0] + r2[2] - 30, r2[1] + 18 * y1 + 3 - 2 + 3, 0, 4);
							}
						}
						g.PopFont();
					}

					data.ChipModel model = chipModel_;
					if (mapchip_ != null)
					{
						model = mapchip_.GetModel();
					}
					// The explanation box runs from just under the panel to 3 px inside the window
					// box's right and bottom.
					int[] r3 = apdat_.DrawBox2(g, r[WNDRET_BOX_LEFT] + 3, rr[1] + rr[3] + 1, r[WNDRET_BOX_RIGHT] - 3, r[WNDRET_BOX_BOTTOM] - 3, 0);
					g.PushFont(10);
					// The familiarity gauge appears only when neither flag is set, so the text
					// leaves 12 px free for it.
					if (!model.Check(134217728)
					&& !model.Check(2048))
					{
						TextLayout.Draw(g, model.explain_
							, r3[0] + 3, r3[1] + 3, r3[2] - 6, r3[3] - 6 - 12, AppData.COLOR_BLACK, 1, MENU_SHIPPO_HENKOU);
					}
					else
					{
						TextLayout.Draw(g, model.explain_
										, r3[0] + 3, r3[1] + 3, r3[2] - 6, r3[3] - 6, AppData.COLOR_BLACK, 1, MENU_SHIPPO_HENKOU);
					}

					if (!model.Check(134217728)
						&& !model.Check(2048))
					{
						int point = 0;
						// Points are 5 minus the remaining count, with the model's remaining count
						// capped at 5.
						if (building != null)
						{
							// For example, a building with 2 remaining gives 3 points, and a model
							// with 8 remaining is capped at 5 and gives 0.
							point = 5 - building.kikonashiNokori_;
						}
						else if (model.kikonashiNokori_ > 0)
						{
							int kikonashiNokori = model.kikonashiNokori_;
							if (kikonashiNokori > 5)
							{
								kikonashiNokori = 5;
							}
							point = 5 - kikonashiNokori;
						}
						int OFFSETX = 31;
						int OFFSETX2 = 0;
						// English moves the label 10 px left.
						if (Language.English())
						{
							OFFSETX2 -= 10;
						}
						// With a full gauge no point image is drawn, so the label moves right.
						if (point != 5)
						{
							OFFSETX = 0;
						}

						g.SetColor(AppData.COLOR_BLUE);
						g.DrawString(LT("親しみ"), r3[0] + 100 + 5 + OFFSETX + OFFSETX2, r3[1] + r3[3] - 3, MENU_ZOKUSEI5);
						apdat_.DrawGaugeLevel(g, r3[0] + 131 + 5 + OFFSETX, r3[1] + r3[3] - 12, point, 5);
						if (point != 5)
						{
							// While the gauge is not full, the point image shows 10 at the box's
							// bottom-right.
							apdat_.DrawNumResearchPointImage2(g, MENU_TOWN_INFO, string.Empty, 10, string.Empty, r3[0] + r3[2] - 3, r3[1] + r3[3] - 3, 0, 68);
						}
					}
					g.PopFont();
				}

				int ITEMBASEW = 90;
				int ITEMBASEH = MENU_SHOP_BUILDING;
				int ITEMBASESTEP = ITEMBASEW + 6;
				// Buttons sit 41 px above the window's bottom edge.
				int ITEMBASEYY = r[WNDRET_BOTTOM] - 41;
				// Centers a single button.
				int ITEMBASEX = r[WNDRET_BOX_LEFT] + (r[WNDRET_BOX_WIDTH] - ITEMBASESTEP + (ITEMBASESTEP - ITEMBASEW)) / 2;

				if (type_ == TYPE.SHOP_BUILDING_CONFIRM)
				{
					apdat_.resInterface_.seb[17].DrawFrame(g, ITEMBASEX + ITEMBASESTEP * 0, ITEMBASEYY, apdat_.resInterface_.img, 0);

					g.PushFont(10);
					TextLayout.Draw(g, LT("購入する"), ITEMBASEX + ITEMBASESTEP * 0, ITEMBASEYY + 4, ITEMBASEW, ITEMBASEH - 2, AppData.COLOR_WHITE, 1, 18);
					g.PopFont();
					// The shop's own buy button shows param 1 as the price and uses key 786433.
					int priceImgNo = 20;
					if (apdat_.GetMoney() < chipModel_.GetParam(1))
					{
						priceImgNo = MENU_SHOP_TICKET;
					}
					apdat_.DrawNumMoneyImage(g, priceImgNo, string.Empty, chipModel_.GetParam(1), string.Empty, ITEMBASEX + ITEMBASEW / 2, ITEMBASEYY + 17, 0, 18);

					surface.GameView.AddTouch(g, MyFormEditor.Key.STATE.BOX_ARC, ITEMBASEX + ITEMBASESTEP * 0, ITEMBASEYY, ITEMBASEW, ITEMBASEH, 786433, TouchOption.Create().Margin(0, 0, 0, 0));
				}
				else
				{
					g.PushFont(10);
					// Other types draw their tmps buttons through DrawBottomButton with key base
					// 786432.
					DrawBottomButton(g, r, tmps, 786432, 1);
					g.PopFont();
				}

				if (type_ == TYPE.BUILD_CONFIRM || type_ == TYPE.SHOP_BUILDING_CONFIRM)
				{
					if (chipModel_.Check(MENU_ZOKUSEI4))
					{
						// The owned count is drawn right-aligned at the box's right edge, and the
						// returned xx is where it starts.
						int num = apdat_.haveChipModels_[chipModel_.id_];
						int xx = 0;
						if (Language.Japanese())
						{
							xx = apdat_.DrawNumImage(g, 20, string.Empty, num, AppData.NUM_KO
								, r[WNDRET_BOX_RIGHT], ITEMBASEYY + 17, 0, 4);
						}
						else
						{
							xx = apdat_.DrawNumImage(g, 20, AppData.NUM_MUL, num, string.Empty
								, r[WNDRET_BOX_RIGHT], ITEMBASEYY + 17, 0, 4);
						}
						if (type_ == TYPE.SHOP_BUILDING_CONFIRM)
						{
							int priceImgNo = 20;
							if (chipModel_.GetKounyuuKanousuu() <= 0)
							{
								priceImgNo = MENU_SHOP_TICKET;
							}
							if (Language.Japanese())
							{
								apdat_.DrawNumImage(g, priceImgNo, string.Empty, chipModel_.GetKounyuuKanousuu(), AppData.NUM_KO
									, r[WNDRET_BOX_RIGHT], ITEMBASEYY + 17 - 12, 0, 4);
							}
							else
							{
								apdat_.DrawNumImage(g, priceImgNo, AppData.NUM_MUL, chipModel_.GetKounyuuKanousuu(), string.Empty
									, r[WNDRET_BOX_RIGHT], ITEMBASEYY + 17 - 12, 0, 4);
							}
						}
						g.SetColor(AppData.COLOR_BLACK);
						g.PushFont(10);
						g.DrawString(LT("所持"), ITEMBASEX + ITEMBASESTEP - 4, ITEMBASEYY + 17, 16);
						if (type_ == TYPE.SHOP_BUILDING_CONFIRM)
						{
							g.DrawString(LT("在庫"), ITEMBASEX + ITEMBASESTEP - 4, ITEMBASEYY + 17 - 12, 16);
						}
						g.PopFont();
						// The effect plays only while frame2_ is within the animation's frames.
						if (frame2_ > 0 && frame2_ < apdat_.resCom_.seb[60].GetMaxFrame())
						{
							// The effect is centered between xx and the box's right edge, so it
							// sits over the owned count.
							apdat_.resCom_.seb[60].DrawFrame(g, r[WNDRET_BOX_RIGHT] - (r[WNDRET_BOX_RIGHT] - xx) / 2, ITEMBASEYY + 17 + 5, apdat_.resCom_.img, frame2_);
						}
					}
				}
				if (alpha != 255)
				{
					g.SetRenderMode(Graphics.RENDER_BLEND, 255, 0);
				}
			}
			else
			{
				// Types not handled above.
				_draw2(g);
			}
		}

	}
}
