/*
 * Draws a framed pet-info column and three variants of animated menu grids, all driven by shared
 * state such as the fade alpha, frame_, frame2_, selectMenu_ and loopCounter_. Each grid method
 * reads an entry's menu id from menu[i][0]. It grows the panels in as frame_ advances, shrinks
 * unselected ones once frame2_ is set, and gates each entry on game events. It registers one touch
 * region per enabled entry, keyed by the entry's array index. DrawPanel and DrawPetInfoLeft return
 * rectangle arrays that callers use to place further content; DrawPanel's array is a reused
 * ring-buffer slot.
 */
using System;
using game;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using surface;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws a bordered panel with sprite frame 97 clipped inside it, then records the panel as
		/// {x, y, w, h} truncated to int. The returned array is a slot of the _srect ring buffer,
		/// not a new array. After _srect.Length further calls the same slot is overwritten, so a
		/// caller that keeps the rectangle longer must copy it. With four slots, for example, the
		/// first and fifth calls return the same array.
		/// </summary>
		public int[] DrawPanel(Graphics g, float x, float y, float w = 38, float h = 38)
		{
			g.SetColor(193, 170, 142);
			g.DrawRect2(x, y, w, h);
			// The clip is inset one pixel per side so the sprite cannot paint over the border just
			// drawn; it has to be popped before returning.
			g.ClipRect(x + 1, y + 1, w - 2, h - 2, true);
			apdat_.resInterface_.seb[97].DrawFrame(
				g, x, y, apdat_.resInterface_.img, 0, -1);
			g.PopClip();
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			// Advancing modulo the buffer length wraps the index back to 0 after the last slot, so
			// the buffer never grows.
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}
		/// <summary>
		/// Builds a column of four joined boxes: a portrait box 75 pixels wide, a name box, the box
		/// from DrawParameterBox and a caption footer. Each box is placed from the rectangle
		/// returned for the box above it. With a null pet the boxes, the label strip and the
		/// caption still draw and only pet-specific content is skipped. Returns the column's outer
		/// rectangle.
		/// </summary>
		public int[] DrawPetInfoLeft(Graphics g, int x, int y, string caption, Human pet, bool touch = true)
		{
			int petInfoW = 75;
			int petInfoH = MENU_MACHI;
			int tukuruH = MENU_TOWN_INFO;
			int paramH = 94;
			int footerH = MENU_SHOP_GOUSEI;
			int petInfoX = x;
			int petInfoY = y;
			int[] pr;
			int[] prTukuru;

			pr = main.AppData.FillRect2(g, petInfoX, petInfoY,
				petInfoW, petInfoH,
				Graphics.GetColorOfRGB(193, 170, 142),
				Graphics.GetColorOfRGB(255, 255, 255));
			this.apdat_.resInterface_.seb[96].DrawFrame(
				g, pr[0] + 1, pr[1] + 1, apdat_.resInterface_.img, 0, -1);


			// Each following box starts at the previous box's bottom minus one pixel, so adjacent
			// boxes share one border line instead of drawing two.
			prTukuru = main.AppData.FillRect2(g, pr[0], pr[1] + pr[3] - 1,
				pr[2], tukuruH,
				Graphics.GetColorOfRGB(193, 170, 142),
				Graphics.GetColorOfRGB(255, 255, 255));

			if (pet != null)
			{
				// Clipping two pixels inside the box keeps the character sprite off the border.
				// The character is anchored at the box's horizontal centre, six pixels above its
				// bottom, adjusted by the character's own windowOffY_.
				g.ClipRect(pr[0] + 1 + 1, pr[1] + 1 + 1, pr[2] - 2 - 2, pr[3] - 2 - 2, true);
				pet.DrawHuman(g, pr[0] + pr[2] / 2, pr[1] + pr[3] - 6 + pet.GetCharacter().windowOffY_, 10, 0);
				g.PopClip();
				// ランクマーク
				apdat_.resCom_.seb[34].DrawFrame(
					g, pr[0] + 1, pr[1] + 1, apdat_.resCom_.img, pet.GetRank(),
					-1);

				// 属性マーク
				apdat_.resCom_.seb[236].DrawFrame(
					g, pr[0] + 1, pr[1] + pr[3] - 10 - 1, apdat_.resCom_.img, pet.GetKougekiZokusei(),
					-1);

				// The level display is anchored at the inner bottom-right corner of the portrait
				// box.
				apdat_.DrawLevelMini(g, pet.GetPetLevel(), pet.GetPetLevelMax(),
					pr[0] + pr[2] - 1, pr[1] + pr[3] - 1, 68, update_);

				g.PushFont(10);
				g.SetColor(AppData.COLOR_BLACK);
				// The name is drawn at the horizontal centre of the name box, two pixels below its
				// top.
				g.DrawString(pet.GetCharacter().name_, prTukuru[0] + prTukuru[2] / 2, prTukuru[1] + 2, 2);
				g.PopFont();

				apdat_.DrawLevelAto(g, pet.GetPetExpAto(), prTukuru[0] + 5, prTukuru[1] + 13, (Equip)null);
			}

			int[] pr_param = DrawParameterBox(g, pet, prTukuru[0], prTukuru[1] + prTukuru[3] - 1, prTukuru[2], paramH);

			int px1 = pr_param[0] + 2;
			// The label strip sits 81 pixels (3 + 78) below the parameter box's top, is filled one
			// pixel inside the box's sides and is 13 pixels tall.
			int py1 = pr_param[1] + 3 + 78;

			g.SetColor(255, 232, 211);
			g.FillRect(pr_param[0] + 1, py1 - 1, pr_param[2] - 2, 13);

			g.PushFont(10);
			g.SetColor(AppData.COLOR_BLACK);
			g.DrawString(LT("弱点"), pr_param[0] + 2 + 12 + 1, py1 + 1);
			g.PopFont();

			// The mark is placed 12 pixels in from the parameter box's bottom-right corner, its
			// frame chosen by GetJakutenZokusei().
			if (pet != null)
			{
				// 弱点マーク
				apdat_.resCom_.seb[236].DrawFrame(
					g, pr_param[0] + pr_param[2] - 12, pr_param[1] + pr_param[3] - 12, apdat_.resCom_.img, pet.GetJakutenZokusei(),
					-1);
			}

			// pr is reused to hold the parameter box so the footer stacks below it with the same
			// one-pixel overlap.
			pr = pr_param;
			pr_param = main.AppData.FillRect2(g, pr[0], pr[1] + pr[3] - 1,
				pr[2], footerH,
				Graphics.GetColorOfRGB(193, 170, 142),
				Graphics.GetColorOfRGB(255, 255, 255));
			g.PushFont(10);
			TextLayout.Draw(g, caption, pr_param[0], pr_param[1], pr_param[2], pr_param[3],
				AppData.COLOR_BLACK, 0, 34);
			g.PopFont();

			// Only when touch is true does the footer show an icon and register a touch region
			// with id 0xF0001. The icon's frame alternates every 10 updates: update_ 0–9 gives
			// frame 0, 10–19 gives frame 1.
			if (touch)
			{
				this.apdat_.resInterface_.seb[78].DrawFrame(
					g, pr_param[0] + pr_param[2] - 10 - 1, pr_param[1] + 1, this.apdat_.resInterface_.img,
					this.update_ / 10 % 2, -1);
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, pr_param[0], pr_param[1],
					pr_param[2], pr_param[3], 0xF0001);
			}

			// The height is the sum of the four requested box heights minus 3, one pixel for each
			// of the three shared borders; the width is petInfoW.
			return new int[] { petInfoX, petInfoY, petInfoW, tukuruH + paramH + footerH + petInfoH - 3 };
		}
		/// <summary>
		/// Lays entries out in a two-column grid of 115-pixel-wide sprite panels and draws each
		/// according to whether its unlocking event has happened. Entries are visited from last to
		/// first, so where animated panels overlap, earlier entries are painted on top. The menu id
		/// selects the label, gating and sprite frame, while the touch id uses the array index i.
		/// </summary>
		public void DrawMenu2(Graphics g, int[][] menu)
		{
			// While a fade is in progress the whole grid is blended with the fade alpha; the reset
			// at the end of the method must stay paired with this.
			if (GetFeedInOutAlpha() != 255)
			{
				g.SetRenderMode(1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha()); // 希釈のαに合成
			}

			int menuW = 115;
			int menuH = MENU_ZITEN;
			int col = 2;

			// Integer division: six entries in two columns give three rows, which the vertical
			// centring below uses.
			int row = menu.Length / col;
			int dx = menuW + 5;
			int dy = menuH + 5;
			for (int i = (menu.Length - 1); i >= 0; i--)
			{
				int x = i % col;
				int y = i / col;
				if (col == 1)
				{
					y = i;
				}
				// The grid's width is col * dx minus one trailing gap of dx - menuW, and centring
				// that in VIEW_W gives the first column's x. With col 2 and dx 120 the grid is 235
				// wide, and column 1 starts 120 pixels right of column 0.
				int px = (VIEW_W - dx * col + (dx - menuW)) / 2 + x * dx;
				// The same centring is applied vertically, but subtracting MENU_RITAIYA raises the
				// whole grid by half of that value.
				int py = (VIEW_H - dy * row + (dy - menuH) - MENU_RITAIYA) / 2 + y * dy;

				// During fade-out each panel lifts 4 pixels while GetFeedOutFrame() is below 3,
				// then is eased from its base position toward 16 pixels lower.
				if (IsFeedOut())
				{
					if (GetFeedOutFrame() < 3)
					{
						py -= 4;
					}
					else
					{
						py = Graph.Easing(py, py + 16, 5, GetFeedOutFrame() - 3, 50);
					}
				}

				// 拡大 幅小＞幅大
				int wx = Graph.Easing(1, menuW, 5, frame_, NEW_BUILDING_END_FRAME);
				// The panel grows from 1 pixel to full size as frame_ advances toward
				// NEW_BUILDING_END_FRAME. The clip below uses these sizes, so content is revealed
				// rather than scaled.
				int wy = Graph.Easing(1, menuH, 5, frame_, NEW_BUILDING_END_FRAME);
				// Once frame2_ is non-zero, entries whose id differs from selectMenu_ ease to size
				// 0 and are skipped entirely once their width reaches 0, leaving entries whose id
				// equals selectMenu_.
				if (frame2_ > 0 && menu[i][0] != selectMenu_)
				{
					// 選択していない物は縮める
					wx = Graph.Easing(menuW, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
					wy = Graph.Easing(menuH, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
					if (wx <= 0)
					{
						continue;
					}
				}

				// imageX picks the panel sprite's frame for a few ids; every other id, and every
				// disabled entry, uses frame 0.
				int imageX = 0;
				if (menu[i][0] == 17) { imageX = 1; }
				if (menu[i][0] == 20) { imageX = 2; }
				if (menu[i][0] == 19) { imageX = 3; }
				if (menu[i][0] == MENU_ZISSEKI) { imageX = 4; }
				if (menu[i][0] == MENU_ZITEN) { imageX = 5; }
				if (menu[i][0] == 2) { imageX = 6; }
				if (menu[i][0] == 3) { imageX = 7; }

				g.ClipRect(px, py, wx, wy, true);

				bool enable = true;
				bool newMark = true;
				bool nextMenu = false;
				int num = 0;
				string name = MENU_STR[menu[i][0]];
				int charaIndex = -1;

				// An event-gated entry stays enabled only if CheckAlreadyEvent is true for its
				// event id.
				if (menu[i][0] == 20)
				{
					if (!apdat_.CheckAlreadyEvent(MENU_SHOP_GATYA))
					{
						enable = false;
					}
				}
				if (menu[i][0] == 19)
				{
					if (!apdat_.CheckAlreadyEvent(31))
					{
						enable = false;
					}
				}
				if (menu[i][0] == MENU_ZISSEKI)
				{
					if (!apdat_.CheckAlreadyEvent(35))
					{
						enable = false;
					}
				}
				// Shop-style entries take their required event and their character from a
				// chipModels_ slot. Once the event has happened, charaIndex selects a character
				// drawn on the panel; these entries never show the new mark.
				if (menu[i][0] == 16)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[41].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[41].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == MENU_URANAI)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[49].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[49].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == 27)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[50].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[50].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == 56)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[52].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[52].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == MENU_SHOP_GOUSEI)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[17].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[17].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == 55)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[MENU_ZITEN].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[MENU_ZITEN].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == 14)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[14].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[14].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == 15)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[MENU_SHOP_TICKET].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[MENU_SHOP_TICKET].shopChara_;
					}
					newMark = false;
				}
				if (menu[i][0] == MENU_RITAIYA)
				{
					newMark = false;
				}
				// A disabled entry shows a question-mark placeholder instead of its label, drops
				// any mark, badge or arrow, and falls back to panel frame 0.
				if (!enable)
				{
					newMark = false;
					nextMenu = false;
					num = 0;
					name = LT("？？？？？");
					imageX = 0;
				}
				if (enable)
				{
					apdat_.resInterface_.seb[123].DrawFrame(
						g, px, py, apdat_.resInterface_.img, imageX, -1);
					// With a shop character the figure is drawn at the panel's left, and the label
					// is centred 10 pixels right of the panel centre to leave room for it.
					if (charaIndex != -1)
					{
						apdat_.characters_[charaIndex].Draw(g, px + 8 + 8, py + menuH - 8, 10, 0, 100);
						AppData.DrawStringShadow(g, name, px + 10 + menuW / 2, py + menuH / 2,
							AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
					}
					else
					{
						// These ids lay their label out from 38 pixels in from the left edge,
						// leaving the left part to the sprite frame chosen above, and get no new
						// mark.
						if (menu[i][0] == 17 || menu[i][0] == 20 || menu[i][0] == 19 || menu[i][0] == MENU_ZISSEKI
							|| menu[i][0] == MENU_ZITEN || menu[i][0] == 13 || menu[i][0] == 2 || menu[i][0] == 3)
						{
							newMark = false;
							AppData.DrawTextLayoutShadow(g, name, px + 38, py, menuW - 38, menuH,
								AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, 34);
						}
						else if (menu[i][0] == 5)
						{
							newMark = false;
							AppData.DrawStringShadow(g, name,
								px + menuW / 2, py + menuH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
						}
						else
						{
							AppData.DrawStringShadow(g, name,
								px + menuW / 2, py + menuH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
						}
					}
					// The mark blinks between frames 0 and 1 every 10 ticks of loopCounter_.
					if (newMark)
					{
						// ニューマーク
						apdat_.resCom_.seb[45].DrawFrame(g, px + 1, py + 1,
							apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
					}
				}
				else
				{
					// Disabled panels are drawn at reduced strength: half the fade alpha during a
					// fade, otherwise a fixed 128/127 blend.
					if (IsFeedInOut())
					{
						g.SetRenderMode(1, GetFeedInOutAlpha() / 2, 255 - GetFeedInOutAlpha());
					}
					else
					{
						g.SetRenderMode(0, 128, 127);
					}
					apdat_.resInterface_.seb[123].DrawFrame(
						g, px, py, apdat_.resInterface_.img, imageX, -1);

					// The render mode is reset and the fade blend restored before the label, so
					// the placeholder text is drawn at the grid's normal strength rather than the
					// halved alpha used for the panel.
					g.SetRenderMode(0, 255, 0);
					if (GetFeedInOutAlpha() != 255)
					{
						g.SetRenderMode(1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha()); // 希釈のαに合成
					}
					AppData.DrawStringShadow(g, name, px + menuW / 2, py + menuH / 2,
						AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
				}
				// Popping the clip before drawing the arrow lets the arrow extend past the panel's
				// right edge.
				g.PopClip();
				if (frame_ >= 5 && nextMenu)
				{
					this.apdat_.resCom_.seb[0].Draw(g, px + menuW,
						py + menuH / 2, this.apdat_.resCom_.img, -1);
				}
				// Touch regions are registered only once frame_ reaches 5, only while selectMenu_
				// is -1 and only for enabled entries. The id is 0x20000 OR the array index, so
				// index 3 gives 0x20003.
				if (frame_ >= 5 && selectMenu_ == -1 && enable)
				{
					GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, px, py, menuW, menuH, 0x20000 | i);
				}
			}
			// Resets the blend set at the top so later drawing is not faded.
			if (GetFeedInOutAlpha() != 255)
			{
				g.SetRenderMode(0, 255, 0); // 希釈のαに合成しない
			}
		}
		/// <summary>
		/// Single-column variant with 198-pixel panels. Every panel draws sprite 126 frame 0 before
		/// any gating, so a disabled entry keeps a full-strength background and differs only by its
		/// label. newMark starts false and is switched on by specific unseen events. Some entries
		/// add counts or icons.
		/// </summary>
		public void DrawMenu3(Graphics g, int[][] menu)
		{
			if (GetFeedInOutAlpha() != 255)
			{
				g.SetRenderMode(1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha()); // 希釈のαに合成
			}

			int menuW = 198;
			int menuH = MENU_ZITEN;
			int col = 1;

			int row = menu.Length / col;
			int dx = menuW + 5;
			int dy = menuH + 5;
			for (int i = (menu.Length - 1); i >= 0; i--)
			{
				int x = i % col;
				int y = i / col;
				if (col == 1)
				{
					y = i;
				}
				int px = (VIEW_W - dx * col + (dx - menuW)) / 2 + x * dx;
				// Unlike the two-column grids, the vertical centring here does not subtract
				// MENU_RITAIYA.
				int py = (VIEW_H - dy * row + (dy - menuH)) / 2 + y * dy;

				if (IsFeedOut())
				{
					if (GetFeedOutFrame() < 3)
					{
						py -= 4;
					}
					else
					{
						py = Graph.Easing(py, py + 16, 5, GetFeedOutFrame() - 3, 50);
					}
				}

				// 拡大 幅小＞幅大
				int wx = Graph.Easing(1, menuW, 5, frame_, NEW_BUILDING_END_FRAME);
				int wy = Graph.Easing(1, menuH, 5, frame_, NEW_BUILDING_END_FRAME);
				if (frame2_ > 0 && menu[i][0] != selectMenu_)
				{
					// 選択していない物は縮める
					wx = Graph.Easing(menuW, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
					wy = Graph.Easing(menuH, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
					if (wx <= 0)
					{
						continue;
					}
				}

				g.ClipRect(px, py, wx, wy, true);

				apdat_.resInterface_.seb[126].DrawFrame(
					g, px, py, apdat_.resInterface_.img, 0, -1);

				bool enable = true;
				bool newMark = false;
				bool nextMenu = false;
				int num = 0;
				string name = MENU_STR[menu[i][0]];

				// For these two ids the new mark is shown until the given event has happened; the
				// entries themselves stay enabled.
				if (menu[i][0] == MENU_ZOKUSEI_HENKOU)
				{
					if (!apdat_.CheckAlreadyEvent(167))
					{
						newMark = true;
					}
				}
				if (menu[i][0] == 41)
				{
					if (!apdat_.CheckAlreadyEvent(MENU_SHOP_BUILD))
					{
						newMark = true;
					}
				}
				// Entry 42 is disabled before event 40; once enabled, it shows the new mark until
				// event 55.
				if (menu[i][0] == 42)
				{
					if (!apdat_.CheckAlreadyEvent(40))
					{
						enable = false;
					}
					else if (!apdat_.CheckAlreadyEvent(55))
					{
						newMark = true;
					}
				}
				// Entry 28 is disabled before event 41; once enabled, it shows an arrow while
				// yuudouTextData_[15].state_ is 1.
				if (menu[i][0] == 28)
				{
					if (!apdat_.CheckAlreadyEvent(41))
					{
						enable = false;
					}
					else if (apdat_.yuudouTextData_[15].state_ == 1)
					{
						nextMenu = true;
					}
				}
				if (menu[i][0] == 39)
				{
					newMark = false;
				}
				// The mark comes from data.ChipModel.IsNewMark() but is cleared while event 28 has
				// not happened. The icon at px + 11 is drawn only when enabled, while entry 52
				// draws frame 0 of the same sprite unconditionally.
				if (menu[i][0] == MENU_SHOP_HIROBA)
				{
					newMark = data.ChipModel.IsNewMark();

					if (!apdat_.CheckAlreadyEvent(28))
					{
						newMark = false;
						enable = false;
					}
					else
					{
						apdat_.resInterface_.seb[MENU_ZOKUSEI4].DrawFrame(g, px + 11, py + 3, apdat_.resInterface_.img, 1, -1);
					}
				}
				if (menu[i][0] == 52)
				{
					apdat_.resInterface_.seb[MENU_ZOKUSEI4].DrawFrame(g, px + 11, py + 3, apdat_.resInterface_.img, 0, -1);
				}
				if (menu[i][0] == 47)
				{
					newMark = false;
					if (apdat_.yuudouTextData_[14].state_ == 1)
					{
						nextMenu = true;
					}
				}
				// 依頼
				if (menu[i][0] == MENU_IRAI)
				{
					// The mark is shown if any non-null iraiData_ entry with a non-zero state_ has
					// new_ set; the scan stops at the first such entry. The label is then filled
					// in by StringUtil.Replace with the current and maximum counts joined by a
					// tab.
					newMark = false;
					for (int j = 0; j < apdat_.iraiData_.Length; j++)
					{
						if (apdat_.iraiData_[j] == null)
						{
							continue;
						}
						if (apdat_.iraiData_[j].state_ == 0)
						{
							continue;
						}
						if (apdat_.iraiData_[j].new_)
						{
							newMark = true;
							break;
						}
					}

					// 依頼の件数の表示
					name = StringUtil.Replace(name, data.IraiData.GetIraiJutyuuKensuu() + "\t" + data.IraiData.GetIraiJutyuuKensuuMax());
				}
				// キャラクター辞典
				if (menu[i][0] == 49)
				{
					// num feeds the badge below, which is drawn only when positive, so a count of
					// 0 shows no badge.
					newMark = false;
					num = data.Character.GetZitenNum();
				}
				// 装備辞典
				if (menu[i][0] == MENU_ZITEN + 2)
				{
					newMark = false;
					num = data.EquipData.GetZitenNum();
				}
				// Disabled entries get the placeholder label and lose mark, arrow and count.
				if (!enable)
				{
					newMark = false;
					nextMenu = false;
					num = 0;
					name = LT("？？？？？");
				}
				if (newMark)
				{
					apdat_.resCom_.seb[45].DrawFrame(g, px + 1, py + 1,
						apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
				}
				// The two icon-bearing entries draw their label from x + 58 with alignment code
				// 33, clear of the icon, instead of centred with 34.
				if (enable && (menu[i][0] == MENU_SHOP_HIROBA || menu[i][0] == 52))
				{
					AppData.DrawStringShadow(g, name, px + 58, py + menuH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 33);
				}
				else
				{
					AppData.DrawStringShadow(g, name, px + menuW / 2, py + menuH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
				}
				// The badge sprite and the number share one anchor, 22 pixels in from the panel's
				// right edge and vertically centred.
				if (num > 0)
				{
					apdat_.resInterface_.seb[4].DrawFrame(
						g, px + menuW - 12 - 10, py + menuH / 2, apdat_.resInterface_.img, 0, -1);
					apdat_.DrawNumImage(g, MENU_SHOP_GOUSEI, string.Empty, num, string.Empty, px + menuW - 12 - 10, py + menuH / 2, 0, 34);
				}

				g.PopClip();
				// In this variant the arrow is drawn at px + 30, on the panel's left side, after
				// the clip is popped.
				if (frame_ >= 5 && nextMenu)
				{
					this.apdat_.resCom_.seb[42].Draw(g, px + 30,
						py + menuH / 2, this.apdat_.resCom_.img, -1);
				}
				if (frame_ >= 5 && selectMenu_ == -1 && enable)
				{
					GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, px, py, menuW, menuH, 0x20000 | i);
				}
			}
			if (GetFeedInOutAlpha() != 255)
			{
				g.SetRenderMode(0, 255, 0); // 希釈のαに合成しない
			}
		}
		/// <summary>
		/// Two-column variant with 115 by 40 panels, each drawn as a bordered rectangle plus a
		/// gradation instead of a sprite and spaced 120 pixels across and 42 down. Shop entries
		/// take their new mark from data.ChipModel.IsNewMark for their chipModels_ slot instead of
		/// always hiding it. Ids from 60 up to MENU_ZOKUSEI5 draw an icon, text and a number
		/// instead of a plain label.
		/// </summary>
		public void DrawMenu4(Graphics g, int[][] menu)
		{
			if (GetFeedInOutAlpha() != 255)
			{
				g.SetRenderMode(1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha()); // 希釈のαに合成
			}

			int menuW = 115;
			int menuH = 40;
			int col = 2;

			int row = menu.Length / col;
			// dx matches DrawMenu2's 120-pixel horizontal pitch, while dy leaves only a 2-pixel
			// gap between rows.
			int dx = menuW + 2 + 3;
			int dy = menuH + 2;
			for (int i = (menu.Length - 1); i >= 0; i--)
			{
				int x = i % col;
				int y = i / col;
				if (col == 1)
				{
					y = i;
				}
				int px = (VIEW_W - dx * col + (dx - menuW)) / 2 + x * dx;
				int py = (VIEW_H - dy * row + (dy - menuH) - MENU_RITAIYA) / 2 + y * dy;

				if (IsFeedOut())
				{
					if (GetFeedOutFrame() < 3)
					{
						py -= 4;
					}
					else
					{
						py = Graph.Easing(py, py + 16, 5, GetFeedOutFrame() - 3, 50);
					}
				}

				// 拡大 幅小＞幅大
				int wx = Graph.Easing(1, menuW, 5, frame_, NEW_BUILDING_END_FRAME);
				int wy = Graph.Easing(1, menuH, 5, frame_, NEW_BUILDING_END_FRAME);
				if (frame2_ > 0 && menu[i][0] != selectMenu_)
				{
					// 選択していない物は縮める
					wx = Graph.Easing(menuW, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
					wy = Graph.Easing(menuH, 0, 5, frame2_, NEW_BUILDING_END_FRAME);
					if (wx <= 0)
					{
						continue;
					}
				}

				int imageX = 0;
				if (menu[i][0] == 17) { imageX = 1; }
				if (menu[i][0] == 20) { imageX = 2; }
				if (menu[i][0] == 19) { imageX = 3; }
				if (menu[i][0] == MENU_ZISSEKI) { imageX = 4; }
				if (menu[i][0] == MENU_ZITEN) { imageX = 5; }
				if (menu[i][0] == 2) { imageX = 6; }
				if (menu[i][0] == 3) { imageX = 7; }

				g.ClipRect(px, py, wx, wy, true);

				bool enable = true;
				bool newMark = true;
				bool nextMenu = false;
				int num = 0;
				string name = MENU_STR[menu[i][0]];
				int charaIndex = -1;

				if (menu[i][0] == 20)
				{
					if (!apdat_.CheckAlreadyEvent(MENU_SHOP_GATYA))
					{
						enable = false;
					}
				}
				if (menu[i][0] == 19)
				{
					if (!apdat_.CheckAlreadyEvent(31))
					{
						enable = false;
					}
				}
				if (menu[i][0] == MENU_ZISSEKI)
				{
					if (!apdat_.CheckAlreadyEvent(35))
					{
						enable = false;
					}
				}

				// Gating works as in DrawMenu2, but the new mark reflects ChipModel.IsNewMark for
				// the slot; a disabled entry still has its mark cleared below.
				if (menu[i][0] == 16)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[41].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[41].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(41);
				}
				if (menu[i][0] == MENU_URANAI)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[49].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[49].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(49);
				}

				if (menu[i][0] == 27)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[50].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[50].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(50);
				}
				if (menu[i][0] == 56)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[52].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[52].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(52);
				}
				if (menu[i][0] == MENU_SHOP_GOUSEI)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[17].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[17].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(17);
				}
				if (menu[i][0] == 55)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[MENU_ZITEN].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[MENU_ZITEN].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(MENU_ZITEN);
				}
				if (menu[i][0] == 14)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[14].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[14].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(14);
				}
				if (menu[i][0] == 15)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[MENU_SHOP_TICKET].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[MENU_SHOP_TICKET].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(MENU_SHOP_TICKET);
				}
				// MENU_SHOP_BUILD and MENU_SHOP_HUKU are shop entries handled only in this
				// variant, using slots 211 and MENU_SHOP.
				if (menu[i][0] == MENU_SHOP_BUILD)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[211].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[211].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(211);
				}

				if (menu[i][0] == MENU_SHOP_HUKU)
				{
					if (!apdat_.CheckAlreadyEvent(apdat_.chipModels_[MENU_SHOP].termEvent_))
					{
						enable = false;
					}
					else
					{
						charaIndex = apdat_.chipModels_[MENU_SHOP].shopChara_;
					}
					newMark = data.ChipModel.IsNewMark(MENU_SHOP);
				}

				if (!enable)
				{
					newMark = false;
					nextMenu = false;
					num = 0;
					name = LT("？？？？？");
					imageX = 0;
				}
				if (enable)
				{
					// Enabled panels draw a bordered rectangle, then a gradation two pixels inside
					// it.
					AppData.FillRect2(g, px, py, menuW, menuH,
						Graphics.GetColorOfRGB(9, 40, 22),
						Graphics.GetColorOfRGB(179, 175, 56));
					AppData.DrawGradation(g,
						px + 2, py + 2, menuW - 4, menuH - 4,
						Graphics.GetColorOfRGB(25, 131, 78),
						Graphics.GetColorOfRGB(23, 90, 53));
					if (charaIndex != -1)
					{
						apdat_.characters_[charaIndex].Draw(g, px + 8 + 8, py + menuH - 5, 10, 0, 100);
						AppData.DrawStringShadow(g, name, px + 10 + menuW / 2, py + menuH / 2,
							AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
					}
					else if (menu[i][0] >= 60 && menu[i][0] <= MENU_ZOKUSEI5)
					{
						// The id's offset from 60 indexes both the battle sprite (frame 10 plus
						// the offset) and Battle.ZOKUSEI_TEXT; id 62, for example, gives offset 2,
						// frame 12 and ZOKUSEI_TEXT[2]. The branch is reached only without a shop
						// character, because the charaIndex check comes first.
						newMark = false;
						var str_ = 60;
						int zokusei = menu[i][0] - str_;
						// 属性の表示
						if (Language.Japanese())
						{
							// The Japanese layout keeps icon and text at their base positions with
							// shadowed text. The other branch shifts both 10 pixels left and uses
							// bold text, while the number at the right edge is identical in both.
							apdat_.resBattle_.seb[7].DrawFrame(
								g, px + 5, py - 4, apdat_.resBattle_.img, 10 + zokusei, -1);
							AppData.DrawStringShadow(g, Battle.ZOKUSEI_TEXT[zokusei], px + menuW / 2 - 5, py + menuH / 2,
								AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
							apdat_.DrawNumResearchPointImage2(g, 25, string.Empty, 125, AppData.NUM_KO, px + menuW - 5, py + menuH / 2, 0, 36);
						}
						else
						{
							apdat_.resBattle_.seb[7].DrawFrame(
								g, px + 5 - 10, py - 4, apdat_.resBattle_.img, 10 + zokusei, -1);
							AppData.DrawStringBold(g, Battle.ZOKUSEI_TEXT[zokusei], px + menuW / 2 - 5 - 10, py + menuH / 2,
								AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
							apdat_.DrawNumResearchPointImage2(g, 25, string.Empty, 125, AppData.NUM_KO, px + menuW - 5, py + menuH / 2, 0, 36);
						}
					}
					else
					{
						if (menu[i][0] == 17 || menu[i][0] == 20 || menu[i][0] == 19 || menu[i][0] == MENU_ZISSEKI
							|| menu[i][0] == MENU_ZITEN || menu[i][0] == 13 || menu[i][0] == 2 || menu[i][0] == 3)
						{
							newMark = false;
							AppData.DrawTextLayoutShadow(g, name, px + 38, py, menuW - 38, menuH,
								AppData.COLOR_WHITE, AppData.COLOR_BLACK, 1, 34);
						}
						else if (menu[i][0] == 5)
						{
							newMark = false;
							AppData.DrawStringShadow(g, name,
								px + menuW / 2, py + menuH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
						}
						else
						{
							AppData.DrawStringShadow(g, name,
								px + menuW / 2, py + menuH / 2, AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
						}
					}
					if (newMark)
					{
						// ニューマーク
						apdat_.resCom_.seb[45].DrawFrame(g, px + 1, py + 1,
							apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
					}
				}
				else
				{
					// As in DrawMenu2, a disabled panel is drawn at reduced strength and the fade
					// blend is restored before its label.
					if (IsFeedInOut())
					{
						g.SetRenderMode(1, GetFeedInOutAlpha() / 2, 255 - GetFeedInOutAlpha());
					}
					else
					{
						g.SetRenderMode(0, 128, 127);
					}
					AppData.FillRect2(g, px, py, menuW, menuH,
						Graphics.GetColorOfRGB(9, 40, 22),
						Graphics.GetColorOfRGB(179, 175, 56));
					AppData.DrawGradation(g,
						px + 2, py + 2, menuW - 4, menuH - 4,
						Graphics.GetColorOfRGB(25, 131, 78),
						Graphics.GetColorOfRGB(23, 90, 53));
					g.SetRenderMode(0, 255, 0);
					if (GetFeedInOutAlpha() != 255)
					{
						g.SetRenderMode(1, GetFeedInOutAlpha(), 255 - GetFeedInOutAlpha()); // 希釈のαに合成
					}
					AppData.DrawStringShadow(g, name, px + menuW / 2, py + menuH / 2,
						AppData.COLOR_WHITE, AppData.COLOR_BLACK, 34);
				}
				g.PopClip();
				if (frame_ >= 5 && nextMenu)
				{
					this.apdat_.resCom_.seb[0].Draw(g, px + menuW,
						py + menuH / 2, this.apdat_.resCom_.img, -1);
				}
				// Touch regions follow the same rule as the other grids: index-based id,
				// registered only from frame 5, with no selection and for enabled entries.
				if (frame_ >= 5 && selectMenu_ == -1 && enable)
				{
					GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, px, py, menuW, menuH, 0x20000 | i);
				}
			}
			if (GetFeedInOutAlpha() != 255)
			{
				g.SetRenderMode(0, 255, 0); // 希釈のαに合成しない
			}
		}
	}
}
