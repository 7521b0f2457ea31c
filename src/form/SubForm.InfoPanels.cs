/*
 * Draws the information panels that SubForm shows: a six-stat box, a four-way personality chart,
 * equipment detail cards and three kinds of friend list rows. Each panel starts from
 * main.AppData.FillRect2, whose returned array is read here as x, y, width and height. Later parts
 * are placed relative to that array, so resizing a frame moves everything inside it. The methods
 * share apdat_ for sprites, number drawing and game data, and they use update_ as a frame counter
 * that makes texts and icons alternate or blink. type_ and value1_ pick which variant a row or a
 * comparison shows, and every PushFont is matched by a PopFont before the method returns.
 */
using System;
using data;
using game;
using java.lang;
using bririlin.unity.ui;
using bririlin.unity.util;
using network;
using surface;
using system.friend;
using system.friend.ui;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws one framed row per stat for six stats, each row 13 px high, with an icon and a
		/// name from PARAM_NAME. When human is null it draws only the icons and names, with no
		/// values. The frame rectangle is returned so callers can place content after it.
		/// </summary>
		public int[] DrawParameterBox(bririlin.unity.ui.Graphics g, game.Human human, int x, int y, int w, int h)
		{
			int[] rect = main.AppData.FillRect2(g, x, y, w, h, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			int x2 = 0;
			int y2 = 0;
			for (int i = 0; i < 6; i++)
			{
				x2 = rect[0] + 2;
				// Row i starts 3 px below the frame top plus 13 px per row, so i = 2 lands at
				// rect[1] + 29.
				y2 = rect[1] + 3 + i * 13;
				// Rows 0, 2 and 4 get a tinted band one pixel inside the frame, which alternates
				// the row shading.
				if (i % 2 == 0)
				{
					g.SetColor(255, 232, 211);
					g.FillRect((float)(rect[0] + 1), (float)(y2 - 1), (float)(rect[2] - 2), 13f);
				}
				// Frame i of this sprite is the icon for stat i, kept in the same order as
				// PARAM_NAME[i].
				this.apdat_.resCom_.seb[164].DrawFrame(g, (float)x2, (float)y2, this.apdat_.resCom_.img, i, -1);
				g.PushFont(10);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(data.Character.PARAM_NAME[i], (float)(x2 + 12 + 1), (float)(y2 + 1));
				g.PopFont();
				if (human != null)
				{
					int p = human.GetParam(i, true);
					// The value is anchored at the frame's right edge minus 2 px, so it lines up
					// with the border whatever the width is.
					this.apdat_.DrawNumImage(g, 15, string.Empty, (long)p, string.Empty, rect[0] + rect[2] - 2, y2 + 1, 0, 4);
				}
			}
			return rect;
		}

		/// <summary>
		/// Draws a 2x2 grid of coloured squares centred in the given area, with a crosshair, four
		/// labels with percentages on its sides and a marker at the human's offset from the centre.
		/// human is used without a null check and needs at least four seikaku_ entries. Labels 0 to
		/// 3 sit top, right, bottom and left. finger_index puts a pointer icon beside one label,
		/// and touch adds one touch region per side.
		/// </summary>
		public int[] DrawSeikakuBox(bririlin.unity.ui.Graphics g, Human human, int x, int y, int w, int h, int finger_index = -1, bool touch = true)
		{
			// With touch disabled no pointer is shown, whatever finger_index was passed.
			bool flag = !touch;
			if (flag)
			{
				finger_index = -1;
			}
			// The full grid is 53 px because two 27 px squares overlap by 1 px to share their
			// border line (27 + 27 - 1). When w = 100 the grid starts at x + 23.
			int num = 53;
			int num2 = 53;
			int num3 = 27;
			int num4 = 27;
			int num5 = x + (w - num) / 2;
			int num6 = y + (h - num2) / 2;
			int[] rect = main.AppData.FillRect2(g, num5, num6, num3, num4, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(116, 255, 40));
			g.SetColor(186, 255, 148);
			// Each square gets a lighter quarter in the corner that faces the grid centre. Here
			// that is the bottom-right quarter of the top-left square, and the next three fills
			// mirror it.
			g.FillRect((float)(rect[0] + rect[2] / 2), (float)(rect[1] + rect[3] / 2), (float)(rect[2] / 2), (float)(rect[3] / 2));
			rect = main.AppData.FillRect2(g, num5 + num3 - 1, num6, num3, num4, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(252, 255, 16));
			g.SetColor(254, 255, 136);
			g.FillRect((float)(rect[0] + 1), (float)(rect[1] + rect[3] / 2), (float)(rect[2] / 2), (float)(rect[3] / 2));
			rect = main.AppData.FillRect2(g, num5, num6 + num4 - 1, num3, num4, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(46, 46, 255));
			g.SetColor(151, 151, 255);
			g.FillRect((float)(rect[0] + rect[2] / 2), (float)(rect[1] + 1), (float)(rect[2] / 2), (float)(rect[3] / 2));
			rect = main.AppData.FillRect2(g, num5 + num3 - 1, num6 + num4 - 1, num3, num4, main.AppData.COLOR_BLACK, Graphics.GetColorOfRGB(249, 45, 45));
			g.SetColor(252, 150, 150);
			g.FillRect((float)(rect[0] + 1), (float)(rect[1] + 1), (float)(rect[2] / 2), (float)(rect[3] / 2));
			g.SetColor(main.AppData.COLOR_BLACK);
			// These two 1 px lines form the crosshair axes, reaching 3 px past the grid on every
			// side.
			g.FillRect((float)(num5 + num / 2), (float)(num6 - 3), 1f, (float)(num2 + 6));
			g.FillRect((float)(num5 - 3), (float)(num6 + num2 / 2), (float)(num + 6), 1f);
			g.PushFont(7);
			g.SetColor(main.AppData.COLOR_BLUE);
			g.DrawString(human.seikaku_[0].name_ + " " + human.GetSeikakuPercent(0) + "%", (float)(num5 + num / 2), (float)(num6 - 3), 66);
			// The label width places the pointer just right of the centred top label, at half the
			// width plus 14 px from the centre.
			int num7 = g.StringWidth(human.seikaku_[0].name_ + " " + human.GetSeikakuPercent(0) + "%");
			bool flag2 = finger_index == 0;
			if (flag2)
			{
				this.apdat_.resCom_.seb[0].Draw(g, (float)(num5 + num / 2 + num7 / 2 + 14), (float)(num6 - 3 - 4 + 4), this.apdat_.resCom_.img, -1);
			}
			// The right and left labels draw the name and the percentage as two strings at the
			// same anchor, told apart only by the alignment argument.
			g.DrawString(human.seikaku_[1].name_, (float)(num5 + num + 3), (float)(num6 + num2 / 2), 65);
			g.DrawString(human.GetSeikakuPercent(1) + "%", (float)(num5 + num + 3), (float)(num6 + num2 / 2), 17);
			bool flag3 = finger_index == 1;
			if (flag3)
			{
				this.apdat_.resCom_.seb[36].Draw(g, (float)(num5 + num + 22), (float)(num6 + num2 / 2 - 8 + 0), this.apdat_.resCom_.img, -1);
			}
			g.DrawString(human.seikaku_[2].name_ + " " + human.GetSeikakuPercent(2) + "%", (float)(num5 + num / 2), (float)(num6 + num2 + 3), 18);
			num7 = g.StringWidth(human.seikaku_[2].name_ + " " + human.GetSeikakuPercent(2) + "%");
			bool flag4 = finger_index == 2;
			if (flag4)
			{
				this.apdat_.resCom_.seb[0].Draw(g, (float)(num5 + num / 2 + num7 / 2 + 14), (float)(num6 + num2 + 3 + 4 + 2), this.apdat_.resCom_.img, -1);
			}
			g.DrawString(human.seikaku_[3].name_, (float)(num5 - 3), (float)(num6 + num2 / 2), 68);
			g.DrawString(human.GetSeikakuPercent(3) + "%", (float)(num5 - 3), (float)(num6 + num2 / 2), 20);
			bool flag5 = finger_index == 3;
			if (flag5)
			{
				this.apdat_.resCom_.seb[36].Draw(g, (float)(num5 - 22), (float)(num6 + num2 / 2 - 8 + 0), this.apdat_.resCom_.img, -1);
			}
			g.PopFont();
			// Side labels get 40x20 touch regions. The top and bottom regions span the full 53 px
			// grid width.
			int num8 = 40;
			int num9 = 20;
			bool flag6 = touch;
			if (flag6)
			{
				// The four touch values are consecutive, one per side, in the same top, right,
				// bottom, left order as finger_index.
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num5, num6 - 3 - num9, num, num9, 786432);
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num5 + num + 3, num6 + num2 / 2 - num9 / 2, num8, num9, 786433);
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num5, num6 + num2 + 3, num, num9, 786434);
				GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, num5 - 3 - num8, num6 + num2 / 2 - num9 / 2, num8, num9, 786435);
			}
			// The marker is drawn at the grid centre shifted by seikakuX_ and seikakuY_, so those
			// offsets are in pixels from the centre.
			this.apdat_.resCom_.seb[69].DrawFrame(g, (float)(num5 + num / 2 + human.seikakuX_), (float)(num6 + num2 / 2 + human.seikakuY_), this.apdat_.resCom_.img, 3, -1);
			// rect still holds the last square, so it is overwritten with the bounds of the whole
			// grid before it is returned.
			rect[0] = num5;
			rect[1] = num6;
			rect[2] = num;
			rect[3] = num2;
			return rect;
		}

		/// <summary>
		/// Draws a 220x53 card for an owned item. The header holds the element icon, rank, name and
		/// level, the body holds six stats in a 3x2 grid, and one trait line sits at the bottom. A
		/// null equip leaves an empty frame. If buki or tate is given, the stats switch to a
		/// compact layout with coloured differences. A touch_value of -1 turns off the whole card's
		/// touch region and the blinking indicator.
		/// </summary>
		public void DrawEquipDetail(bririlin.unity.ui.Graphics g, int x, int y, Equip equip, Equip buki = null, Equip tate = null, int touch_value = 983140)
		{
			int num = 220;
			int num2 = 53;
			int[] array = main.AppData.FillRect2(g, x, y, num, num2, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			bool flag = equip == null;
			if (!flag)
			{
				g.SetColor(255, 239, 222);
				g.FillRect((float)(array[0] + 1), (float)(array[1] + 1), (float)(array[2] - 2), 12f);
				EquipData equipData = equip.equipData_;
				this.apdat_.resCom_.seb[236].DrawFrame(g, (float)(array[0] + 3), (float)(array[1] + 2), this.apdat_.resCom_.img, (int)equip.zokusei_, -1);
				this.apdat_.resCom_.seb[30].DrawFrame(g, (float)(array[0] + 15), (float)(array[1] + 2), this.apdat_.resCom_.img, equipData.rank_, -1);
				g.PushFont(10);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(equipData.name_, (float)(array[0] + 27), (float)(array[1] + 2));
				g.PopFont();
				int num3 = 0;
				bool flag2 = touch_value != -1;
				if (flag2)
				{
					// When the card is touchable the level text moves 9 px left, which leaves room
					// for the indicator drawn at the top-right corner.
					num3 = -9;
				}
				this.apdat_.DrawLevelAto(g, equip.GetLevel(), equip.GetLevelMax(), equip.GetExpAto(), array[0] + array[2] - 98 + num3, array[1] + 2, this.update_, equip);
				for (int i = 0; i < 6; i++)
				{
					bool flag3 = buki == null && tate == null;
					if (flag3)
					{
						// Stat i goes in column i % 3 and row i / 3. For example i = 4 lands at x
						// + 83 and y + 27 from the frame origin.
						int num4 = array[0] + 13 + i % 3 * 70;
						int num5 = array[1] + 14 + i / 3 * 13;
						this.apdat_.resCom_.seb[164].DrawFrame(g, (float)num4, (float)num5, this.apdat_.resCom_.img, i, -1);
						g.PushFont(10);
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(data.Character.PARAM_NAME[i], (float)(num4 + 12 + 1), (float)(num5 + 1));
						g.PopFont();
						this.apdat_.DrawNumImage(g, 15, string.Empty, (long)equip.GetParam(i), string.Empty, num4 + 24 + 30, num5 + 1, 0, 2);
					}
					else
					{
						// The compact layout drops the stat names and uses a 68 px column pitch,
						// which leaves room for a difference number after each value.
						int num6 = array[0] + 13 + i % 3 * 68;
						int num7 = array[1] + 14 + i / 3 * 13;
						this.apdat_.resCom_.seb[164].DrawFrame(g, (float)num6, (float)num7, this.apdat_.resCom_.img, i, -1);
						this.apdat_.DrawNumImage(g, 15, string.Empty, (long)equip.GetParam(i), string.Empty, num6 + 24, num7 + 1, 0, 2);
						int num8 = 32;
						int num9 = 0;
						// value1_ picks what to compare against: 0 uses the weapon slot and any
						// other value uses the shield slot. If the chosen slot is null the
						// difference stays 0, even when the other slot is filled.
						bool flag4 = this.value1_ == 0;
						if (flag4)
						{
							bool flag5 = buki != null;
							if (flag5)
							{
								num9 = equip.GetParam(i) - buki.GetParam(i);
							}
							else
							{
								num9 = 0;
							}
						}
						else
						{
							bool flag6 = tate != null;
							if (flag6)
							{
								num9 = equip.GetParam(i) - tate.GetParam(i);
							}
							else
							{
								num9 = 0;
							}
						}
						// The sprite set switches from 32 to 33 for negative differences. For
						// example, equip 12 against buki 15 gives -3 and is drawn with set 33.
						bool flag7 = num9 < 0;
						if (flag7)
						{
							num8 = 33;
						}
						// A difference of zero draws nothing, so equal stats show only the plain
						// value.
						bool flag8 = num9 != 0;
						if (flag8)
						{
							this.apdat_.DrawNumImagePlusMinus(g, num8, num9, string.Empty, num6 + 35, num7 + 1, 0, 1);
						}
					}
				}
				g.PushFont(10);
				// The trait text and the extra-trait count share the bottom line and are separated
				// only by their alignment arguments. The count appears only when tsuikaSeinou_ is
				// non-empty.
				TextLayout.Draw(g, MyFormBase.LT("性能:<0>", equipData.GetTokutyouData().explain_), (float)(array[0] + 3), (float)(array[1] + array[3] - 12), (float)(array[2] - 6), 10, main.AppData.COLOR_BLACK, 0, 65);
				bool flag9 = equip.tsuikaSeinou_.Size() > 0;
				if (flag9)
				{
					TextLayout.Draw(g, StringUtil.Replace(MyFormBase.LT("他<0>ｺ"), JString.ValueOf(equip.tsuikaSeinou_.Size())), (float)(array[0] + 3), (float)(array[1] + array[3] - 12), (float)(array[2] - 6), 10, main.AppData.COLOR_BLUE, 0, 68);
				}
				g.PopFont();
				bool flag10 = touch_value != -1;
				if (flag10)
				{
					// The indicator frame flips between 0 and 1 every 10 ticks of update_, which
					// makes it blink.
					this.apdat_.resInterface_.seb[78].DrawFrame(g, (float)(array[0] + array[2] - 10 - 2), (float)(array[1] + 2), this.apdat_.resInterface_.img, this.update_ / 10 % 2, -1);
					// The whole card is a single touch region that reports touch_value.
					GameView.AddTouch(g, MyFormEditor.Key.STATE.GRADATION_BOX, array[0], array[1], array[2], array[3], touch_value);
				}
			}
		}

		/// <summary>
		/// Draws the same 220x53 card from static item data instead of an owned item, so it has no
		/// level, no comparison and no touch. A zokusei of -1 uses the data's own element, and any
		/// other value replaces it.
		/// </summary>
		public void DrawEquipDetail(bririlin.unity.ui.Graphics g, int x, int y, data.EquipData data, int zokusei = -1)
		{
			int num = 220;
			int num2 = 53;
			int[] array = main.AppData.FillRect2(g, x, y, num, num2, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			bool flag = data == null;
			if (!flag)
			{
				g.SetColor(255, 239, 222);
				g.FillRect((float)(array[0] + 1), (float)(array[1] + 1), (float)(array[2] - 2), 12f);
				this.apdat_.resCom_.seb[236].DrawFrame(g, array[0] + 3, array[1] + 2, this.apdat_.resCom_.img, (zokusei != -1) ? zokusei : data.zokusei_, -1);
				this.apdat_.resCom_.seb[30].DrawFrame(g, (float)(array[0] + 15), (float)(array[1] + 2), this.apdat_.resCom_.img, data.rank_, -1);
				g.PushFont(10);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(data.name_, (float)(array[0] + 27), (float)(array[1] + 2));
				g.PopFont();
				for (int i = 0; i < 6; i++)
				{
					int num3 = array[0] + 13 + i % 3 * 70;
					int num4 = array[1] + 14 + i / 3 * 13;
					this.apdat_.resCom_.seb[164].DrawFrame(g, (float)num3, (float)num4, this.apdat_.resCom_.img, i, -1);
					g.PushFont(10);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawString(global::data.Character.PARAM_NAME[i], (float)(num3 + 12 + 1), (float)(num4 + 1));
					g.PopFont();
					this.apdat_.DrawNumImage(g, 15, string.Empty, (long)data.GetParam(i, 1), string.Empty, num3 + 24 + 30, num4 + 1, 0, 2);
				}
				g.PushFont(10);
				TextLayout.Draw(g, LT("性能:<0>", data.GetTokutyouData().explain_), (float)(array[0] + 2), (float)(array[1] + array[3] - 12), (float)(array[2] - 4), 10, main.AppData.COLOR_BLACK, 0, 65);
				g.PopFont();
			}
		}

		/// <summary>
		/// Draws one friend row with a square portrait of side BOX_H on the left, a 16 px header
		/// bar and a body below it. The header alternates every 40 ticks between name with job
		/// levels and either the last login or a wait time. The body shows weapon and shield. In
		/// the selection list, humans already in ary2_ are drawn with a changed render mode that is
		/// undone at the end. human may be null, which leaves the text parts empty.
		/// </summary>
		public void DrawFriendListRow(bririlin.unity.ui.Graphics g, int ofx, int ofy, Human human, int BOX_W, int BOX_H, long recast = -1L, bool online = false)
		{
			bool flag = this.type_ == SubForm.TYPE.FRIEND_SENTAKU_LIST && this.ary2_.Contains(human);
			if (flag)
			{
				bool flag2 = this.IsFeedInOut();
				if (flag2)
				{
					// While fading, the marked row takes half the fade alpha so it stays dimmer
					// than the rows around it.
					g.SetRenderMode(1, this.GetFeedInOutAlpha() / 2, 255 - this.GetFeedInOutAlpha());
				}
				else
				{
					g.SetRenderMode(0, 128, 127);
				}
			}
			int BOX_H2 = BOX_H;
			int num = BOX_H2;
			int[] @float = main.AppData.FillRect2(g, ofx, ofy, BOX_H2, num, Graphics.GetColorOfRGB(193, 231, 255), Graphics.GetColorOfRGB(181, 215, 255));
			int[] rect = main.AppData.FillRect2(g, ofx + @float[2], ofy, BOX_W - @float[2], 16f, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(66, 134, 80));
			// The body starts 1 px above the header's bottom so they share a border. With BOX_H =
			// 40 the body is 25 px tall (40 - 16 + 1).
			int[] rect2 = main.AppData.FillRect2(g, ofx + @float[2], rect[1] + rect[3] - 1, BOX_W - @float[2], BOX_H - rect[3] + 1, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			g.SetColor(186, 255, 96);
			// This green band sits behind the level numbers, which are drawn at rect2[0] + 17.
			g.FillRect((float)(rect2[0] + 15), (float)(rect2[1] + 1), 31f, (float)(rect2[3] - 2));
			bool flag3 = human != null;
			if (flag3)
			{
				// Clipping to the portrait interior keeps the character sprite inside the square,
				// and PopClip restores the previous clip.
				g.ClipRect((float)(@float[0] + 1), (float)(@float[1] + 1), (float)(@float[2] - 2), (float)(@float[3] - 2), true);
                human.DrawHuman(g, (float)(@float[0] + @float[2] / 2), (float)(@float[1] + @float[3] - 5), 10, 0);
				g.PopClip();
			}
			g.PushFont(10);
			g.SetColor(main.AppData.COLOR_WHITE);
			bool flag4 = human != null;
			if (flag4)
			{
				// The alternate text shows during ticks 40 to 79 of each 80-tick cycle of update_.
				bool flag5 = (this.type_ == SubForm.TYPE.FRIEND_LIST || this.type_ == SubForm.TYPE.FRIEND_OWAKARE_LIST) && this.update_ / 40 % 2 == 1;
				if (flag5)
				{
					long num2 = main.AppData.GetTimeMillis() / 1000L;
					// login_ is in seconds, which is why it is multiplied by 1000 for the month
					// and day lookups. A gap under 3600 shows whole minutes, so 59 s shows 0. A
					// gap under 86400 shows hours, so 7300 s shows 2. Anything older shows month
					// and day.
					long num3 = num2 - (long)human.friend_.login_;
					string str;
					bool flag7 = num3 < 3600L;
					if (flag7)
					{
						str = StringUtil.Replace(MyFormBase.LT("<0>分前"), (num3 / 60L).ToString());
					}
					else
					{
						bool flag8 = num3 < 86400L;
						if (flag8)
						{
							str = StringUtil.Replace(MyFormBase.LT("<0>時間前"), (num3 / 3600L).ToString());
						}
						else
						{
							int month = main.AppData.GetMonth((long)human.friend_.login_ * 1000L);
							int date = main.AppData.GetDate((long)human.friend_.login_ * 1000L);
							// Month and day are passed as one tab-joined string for the
							// two-placeholder pattern.
							str = StringUtil.Replace("<0>/<1>", month + "\t" + date);
						}
					}
					str = StringUtil.Replace(MyFormBase.LT("最終ﾛｸﾞｲﾝ:<0>"), str);
					g.DrawString(str, (float)(rect[0] + 3), (float)(rect[1] + rect[3] / 2), 32);
				}
				else
				{
					// recast only shows when it is above -1. Values under 60 show as seconds, and
					// larger ones as whole minutes, so 150 shows 2.
					bool flag9 = this.type_ == SubForm.TYPE.FRIEND_SENTAKU_LIST && this.update_ / 40 % 2 == 1 && recast > -1L;
					if (flag9)
					{
						string str2;
						bool flag10 = recast < 60L;
						if (flag10)
						{
							str2 = StringUtil.Replace(MyFormBase.LT("あと<0>秒待機"), recast.ToString());
						}
						else
						{
							str2 = StringUtil.Replace(MyFormBase.LT("あと<0>分待機"), (recast / 60L).ToString());
						}
						g.DrawString(str2, (float)(rect[0] + 3), (float)(rect[1] + rect[3] / 2), 32);
					}
					else
					{
						g.DrawString(human.GetName(), (float)(rect[0] + 3), (float)(rect[1] + rect[3] / 2), 32);
						// Job icons take 38 px slots counted from the header's right edge. With a
						// sub job the main job sits two slots in and the sub job one slot in.
						// Without one, the main job moves into the rightmost slot.
						int num4 = 2;
						int num5 = 1;
						bool flag11 = human.GetJobSubData() == null;
						if (flag11)
						{
							num4 = 1;
							num5 = 0;
						}
						int num6 = rect[0] + rect[2] - 1 - 38 * num4;
						this.apdat_.resCom_.seb[77].DrawFrame(g, (float)num6, (float)(rect[1] + 2), this.apdat_.resCom_.img, human.GetJobData().icon_, -1);
						this.apdat_.DrawLevelMini(g, human.GetJobLevel(), JobData.GetLevelMax(), num6 + 13, rect[1] + 4, 17, -1);
						bool flag12 = human.GetJobSubData() != null;
						if (flag12)
						{
							num6 = rect[0] + rect[2] - 1 - 38 * num5;
							this.apdat_.resCom_.seb[77].DrawFrame(g, (float)num6, (float)(rect[1] + 2), this.apdat_.resCom_.img, human.GetJobSubData().icon_, -1);
							this.apdat_.DrawLevelMini(g, human.GetJobSubLevel(), JobData.GetLevelMax(), num6 + 13, rect[1] + 4, 17, -1);
						}
					}
				}
			}
			g.SetColor(main.AppData.COLOR_BLACK);
			this.apdat_.resCom_.seb[164].DrawFrame(g, (float)(rect2[0] + 2), (float)(rect2[1] + 1), this.apdat_.resCom_.img, 2, -1);
			bool flag13 = human != null;
			if (flag13)
			{
				bool flag14 = human.buki_ != null;
				if (flag14)
				{
					this.apdat_.resCom_.seb[30].DrawFrame(g, (float)(rect2[0] + 47), (float)(rect2[1] + 2), this.apdat_.resCom_.img, human.buki_.equipData_.rank_, -1);
					this.apdat_.resCom_.seb[236].DrawFrame(g, (float)(rect2[0] + 47 + 10), (float)(rect2[1] + 2), this.apdat_.resCom_.img, (int)human.buki_.zokusei_, -1);
					g.DrawString(human.buki_.GetName(), (float)(rect2[0] + 47 + 11 + 10), (float)(rect2[1] + 2), 1);
					// When the row is not online, the level shown is capped at the player's own
					// weapon level, or at 1 if the player has no weapon. A friend's level 30
					// weapon against the player's level 20 shows 20.
					int num7 = 1;
					bool flag15 = human.buki_ != null;
					if (flag15)
					{
						num7 = human.buki_.GetLevel();
					}
					bool flag16 = !online;
					if (flag16)
					{
						int num8 = 1;
						bool flag17 = this.apdat_.GetMyHuman().buki_ != null;
						if (flag17)
						{
							num8 = this.apdat_.GetMyHuman().buki_.GetLevel();
						}
						bool flag18 = human.buki_ != null && human.buki_.GetLevel() > num8;
						if (flag18)
						{
							num7 = num8;
						}
					}
					this.apdat_.DrawLevelMini(g, num7, human.buki_.GetLevelMax(), rect2[0] + 17, rect2[1] + 2, 17, -1);
				}
				else
				{
					g.DrawString(MyFormBase.LT("なし"), (float)(rect2[0] + 47), (float)(rect2[1] + 2), 1);
				}
			}
			// The shield line repeats the weapon layout 13 px lower, and the same level cap
			// applies to it.
			this.apdat_.resCom_.seb[164].DrawFrame(g, (float)(rect2[0] + 2), (float)(rect2[1] + 13), this.apdat_.resCom_.img, 3, -1);
			bool flag19 = human != null;
			if (flag19)
			{
				bool flag20 = human.tate_ != null;
				if (flag20)
				{
					this.apdat_.resCom_.seb[30].DrawFrame(g, (float)(rect2[0] + 47), (float)(rect2[1] + 13 + 1), this.apdat_.resCom_.img, human.tate_.equipData_.rank_, -1);
					this.apdat_.resCom_.seb[236].DrawFrame(g, (float)(rect2[0] + 47 + 10), (float)(rect2[1] + 13 + 1), this.apdat_.resCom_.img, (int)human.tate_.zokusei_, -1);
					g.DrawString(human.tate_.GetName(), (float)(rect2[0] + 47 + 11 + 10), (float)(rect2[1] + 13 + 1), 1);
					int num9 = 1;
					bool flag21 = human.tate_ != null;
					if (flag21)
					{
						num9 = human.tate_.GetLevel();
					}
					bool flag22 = !online;
					if (flag22)
					{
						int num10 = 1;
						bool flag23 = this.apdat_.GetMyHuman().tate_ != null;
						if (flag23)
						{
							num10 = this.apdat_.GetMyHuman().tate_.GetLevel();
						}
						bool flag24 = human.tate_ != null && human.tate_.GetLevel() > num10;
						if (flag24)
						{
							num9 = num10;
						}
					}
					this.apdat_.DrawLevelMini(g, num9, human.tate_.GetLevelMax(), rect2[0] + 17, rect2[1] + 13 + 1, 17, -1);
				}
				else
				{
					g.DrawString(MyFormBase.LT("なし"), (float)(rect2[0] + 47), (float)(rect2[1] + 13 + 1), 1);
				}
			}
			g.PopFont();
            // The stat overlay needs the pad's debug button mode, a visible pad and debug button,
            // and the DEBUG config without PTW.
            if (surface.GamePad.debugButtonMode_ == 1 && !surface.GamePad.GetInstance().hide_ && !surface.GamePad.GetInstance().hideDebugButton_)
            {
                if (cfg.MyConfig.DEBUG && !cfg.MyConfig.PTW)
                {
                    g.PushFont(6);
                    g.SetColor(main.AppData.COLOR_RED);
                    if (human != null)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            int num11 = ofx + 10;
                            int num12 = ofy + i * 6;
                            g.DrawString(data.Character.PARAM_NAME[i] + ":" + human.GetParam(i, true), (float)num11, (float)num12);
                        }
                    }
                    g.PopFont();
                }
            }
			// The marked-row render mode is reset first. If a fade is running, the fade alpha is
			// then applied again so drawing after this row stays faded.
			bool flag25 = this.type_ == SubForm.TYPE.FRIEND_SENTAKU_LIST && this.ary2_.Contains(human);
			if (flag25)
			{
				g.SetRenderMode(0, 255, 0);
			}
			bool flag26 = this.GetFeedInOutAlpha() != 255;
			if (flag26)
			{
				g.SetRenderMode(1, this.GetFeedInOutAlpha(), 255 - this.GetFeedInOutAlpha());
			}
		}

		/// <summary>
		/// Draws a row for a past encounter entry. Appearance and equipment indices of -1 mean
		/// nothing is drawn for that part, and any other index looks the item up in apdat_ tables.
		/// The friend record comes from MyFriend, or from the network when it is missing locally
		/// and a connection is active. history.job_ is dereferenced, so it must be a valid index.
		/// </summary>
		public void DrawFriendListRow2(bririlin.unity.ui.Graphics g, int ofx, int ofy, FriendHistory history, int BOX_W, int BOX_H, bool lobby = false)
		{
			int BOX_H2 = BOX_H;
			int num = BOX_H2;
			int[] @float = main.AppData.FillRect2(g, ofx, ofy, BOX_H2, num, Graphics.GetColorOfRGB(193, 231, 255), Graphics.GetColorOfRGB(181, 215, 255));
			int[] rect = main.AppData.FillRect2(g, ofx + @float[2], ofy, BOX_W - @float[2], 16f, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(66, 134, 80));
			int[] rect2 = main.AppData.FillRect2(g, ofx + @float[2], rect[1] + rect[3] - 1, BOX_W - @float[2], BOX_H - rect[3] + 1, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			BodyData bodyDatum = null;
			HeadData headDatum = null;
			HairData hairDatum = null;
			BoushiData boushiDatum = null;
			ShippoData shippoDatum = null;
			EquipData data1 = null;
			EquipData data2 = null;
			bool flag = history.body_ != -1;
			if (flag)
			{
				bodyDatum = this.apdat_.bodyData_[history.body_];
			}
			bool flag2 = history.head_ != -1;
			if (flag2)
			{
				headDatum = this.apdat_.headData_[history.head_];
			}
			bool flag3 = history.hair_ != -1;
			if (flag3)
			{
				hairDatum = this.apdat_.hairData_[history.hair_];
			}
			bool flag4 = history.boushi_ != -1;
			if (flag4)
			{
				boushiDatum = this.apdat_.boushiData_[history.boushi_];
			}
			bool flag5 = history.shippo_ != -1;
			if (flag5)
			{
				shippoDatum = this.apdat_.shippoData_[history.shippo_];
			}
			bool flag6 = history.buki_ != -1;
			if (flag6)
			{
				data1 = this.apdat_.equipData_[history.buki_];
			}
			bool flag7 = history.tate_ != -1;
			if (flag7)
			{
				data2 = this.apdat_.equipData_[history.tate_];
			}
			g.ClipRect((float)(@float[0] + 1), (float)(@float[1] + 1), (float)(@float[2] - 2), (float)(@float[3] - 2), true);
            this.apdat_.DrawCharacter(g, 100, (float)(@float[0] + @float[2] / 2), (float)(@float[1] + @float[3] + 5), 10, 0, 0, bodyDatum, headDatum, hairDatum, boushiDatum, shippoDatum, data1, data2, 100, true);
			g.PopClip();
			Friend friend = MyFriend.GetInstance().GetFriend(history.friendid_);
			bool flag8 = friend == null && NetController.GetInstance().IsConnectionActive();
			if (flag8)
			{
				Human humanFriend = NetController.GetInstance().GetHumanFriend(history.friendid_);
				bool flag9 = humanFriend != null;
				if (flag9)
				{
					friend = humanFriend.friend_;
				}
			}
			// State 1 adds a marker on the portrait's top-left corner.
			bool flag10 = friend != null && friend.friend_state_ == 1;
			if (flag10)
			{
				this.apdat_.resCom_.seb[69].DrawFrame(g, (float)(@float[0] + 1), (float)(@float[1] + 1), this.apdat_.resCom_.img, 0, -1);
			}
			g.PushFont(10);
			g.SetColor(main.AppData.COLOR_WHITE);
			g.DrawString(history.name_, (float)(rect[0] + 3), (float)(rect[1] + rect[3] / 2), 32);
			JobData jobData = null;
			JobData jobData2 = null;
			bool flag11 = history.job_ != -1;
			if (flag11)
			{
				jobData = this.apdat_.jobData_[history.job_];
			}
			bool flag12 = history.jobSub_ != -1;
			if (flag12)
			{
				jobData2 = this.apdat_.jobData_[history.jobSub_];
			}
			int num2 = 2;
			int num3 = 1;
			bool flag13 = jobData2 == null;
			if (flag13)
			{
				num2 = 1;
				num3 = 0;
			}
			int num4 = rect[0] + rect[2] - 1 - 38 * num2;
			this.apdat_.resCom_.seb[77].DrawFrame(g, (float)num4, (float)(rect[1] + 2), this.apdat_.resCom_.img, jobData.icon_, -1);
			this.apdat_.DrawLevelMini(g, history.jobLevel_, JobData.GetLevelMax(), num4 + 13, rect[1] + 3, 17, -1);
			bool flag14 = jobData2 != null;
			if (flag14)
			{
				num4 = rect[0] + rect[2] - 1 - 38 * num3;
				this.apdat_.resCom_.seb[77].DrawFrame(g, (float)num4, (float)(rect[1] + 2), this.apdat_.resCom_.img, jobData2.icon_, -1);
				this.apdat_.DrawLevelMini(g, history.jobSubLevel_, JobData.GetLevelMax(), num4 + 13, rect[1] + 3, 17, -1);
			}
			// Both times are converted to seconds before subtracting, and the same minute, hour
			// and date thresholds as the other row apply.
			long num5 = JSystem.CurrentTimeMillis() / 1000L - history.millisecond_ / 1000L;
			string str;
			bool flag15 = num5 < 3600L;
			if (flag15)
			{
				str = StringUtil.Replace(MyFormBase.LT("<0>分前"), (num5 / 60L).ToString());
			}
			else
			{
				bool flag16 = num5 < 86400L;
				if (flag16)
				{
					str = StringUtil.Replace(MyFormBase.LT("<0>時間前"), (num5 / 3600L).ToString());
				}
				else
				{
					int month2 = main.AppData.GetMonth(history.millisecond_);
					int date2 = main.AppData.GetDate(history.millisecond_);
					str = StringUtil.Replace("<0>/<1>", month2 + "\t" + date2);
				}
			}
			g.SetColor(main.AppData.COLOR_BLUE);
			g.DrawString(str, (float)(rect2[0] + 3), (float)(rect2[1] + rect2[3] / 2), 32);
			string str2 = null;
			// The footer switches every 10 ticks between how the encounter happened (type_ 0 or
			// otherwise) and the friend-request state.
			bool flag17 = this.update_ / 10 % 2 == 0;
			if (flag17)
			{
				bool flag18 = history.type_ == 0;
				if (flag18)
				{
					str2 = MyFormBase.LT("すれ違いました");
				}
				else
				{
					str2 = MyFormBase.LT("一緒に戦いました");
				}
			}
			else
			{
				bool flag19 = friend != null;
				if (flag19)
				{
					// States 0, 3, 2 and 1 each pick their own prompt. A missing friend record
					// gets the same request prompt as state 0.
					bool flag20 = friend.friend_state_ == 0;
					if (flag20)
					{
						str2 = MyFormBase.LT("タッチでフレンド申請");
					}
					else
					{
						bool flag21 = friend.friend_state_ == 3;
						if (flag21)
						{
							str2 = MyFormBase.LT("申請済のフレンドです");
						}
						else
						{
							bool flag22 = friend.friend_state_ == 2;
							if (flag22)
							{
								str2 = MyFormBase.LT("すでに申請されています");
							}
							else
							{
								bool flag23 = friend.friend_state_ == 1;
								if (flag23)
								{
									str2 = MyFormBase.LT("フレンド登録済です");
								}
							}
						}
					}
				}
				else
				{
					str2 = MyFormBase.LT("タッチでフレンド申請");
				}
			}
			g.DrawString(str2, (float)(rect2[0] + rect2[2] - 3), (float)(rect2[1] + rect2[3] / 2), 36);
			g.PopFont();
		}

		/// <summary>
		/// Draws a row for a live human from its own appearance and equipment, followed by a lobby
		/// status. human and its friend_ are dereferenced, so neither may be null.
		/// </summary>
		public void DrawFriendListRow4(bririlin.unity.ui.Graphics g, int ofx, int ofy, Human human, int BOX_W, int BOX_H)
		{
			int BOX_H2 = BOX_H;
			int num = BOX_H2;
			int[] @float = main.AppData.FillRect2(g, ofx, ofy, BOX_H2, num, Graphics.GetColorOfRGB(193, 231, 255), Graphics.GetColorOfRGB(181, 215, 255));
			int[] rect = main.AppData.FillRect2(g, ofx + @float[2], ofy, BOX_W - @float[2], 16f, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(66, 134, 80));
			int[] rect2 = main.AppData.FillRect2(g, ofx + @float[2], rect[1] + rect[3] - 1, BOX_W - @float[2], BOX_H - rect[3] + 1, Graphics.GetColorOfRGB(193, 170, 142), Graphics.GetColorOfRGB(255, 255, 255));
			BodyData body = human.body_;
			HeadData head = human.head_;
			HairData hair = human.hair_;
			BoushiData boushi = human.boushi_;
			ShippoData shippo = human.shippo_;
			EquipData data = null;
			EquipData data2 = null;
			bool flag = human.buki_ != null;
			if (flag)
			{
				data = human.buki_.equipData_;
			}
			bool flag2 = human.tate_ != null;
			if (flag2)
			{
				data2 = human.tate_.equipData_;
			}
			g.ClipRect((float)(@float[0] + 1), (float)(@float[1] + 1), (float)(@float[2] - 2), (float)(@float[3] - 2), true);
            this.apdat_.DrawCharacter(g, 100, (float)(@float[0] + @float[2] / 2), (float)(@float[1] + @float[3] + 5), 10, 0, 0, body, head, hair, boushi, shippo, data, data2, 100, true);
			g.PopClip();
			g.PushFont(10);
			g.SetColor(main.AppData.COLOR_WHITE);
			g.DrawString(human.GetName(), (float)(rect[0] + 3), (float)(rect[1] + rect[3] / 2), 32);
			string str;
			// lobbyId_ -32768 shows the connecting text in black and -1 shows offline in gray. Any
			// other value indexes LOBBY_NAME and is shown in blue.
			bool flag3 = human.friend_.lobbyId_ == -32768;
			if (flag3)
			{
				g.SetColor(main.AppData.COLOR_BLACK);
				str = MyFormBase.LT("通信中");
			}
			else
			{
				bool flag4 = human.friend_.lobbyId_ == -1;
				if (flag4)
				{
					g.SetColor(main.AppData.COLOR_GRAY);
					str = MyFormBase.LT("オフライン");
				}
				else
				{
					g.SetColor(main.AppData.COLOR_BLUE);
					str = NetController.LOBBY_NAME[(int)human.friend_.lobbyId_];
				}
			}
			// Newlines in the lobby name become spaces so the status stays on one line.
			str = StringUtil.Replace(str, "\n", " ");
			g.DrawString(str, (float)(rect2[0] + rect2[2] - 3), (float)(rect2[1] + rect2[3] / 2), 36);
			g.PopFont();
		}

		/// <summary>
		/// Skips the marker effect while a fade is in progress and otherwise passes every argument
		/// through to view_.
		/// </summary>
		public void DrawMarkerEffect(bririlin.unity.ui.Graphics g, int ofx, int ofy, int BOX_W, int BOX_H, int update)
		{
			bool flag = this.IsFeedInOut();
			if (!flag)
			{
				this.view_.DrawMarkerEffect(g, ofx, ofy, BOX_W, BOX_H, update);
			}
		}
	}
}
