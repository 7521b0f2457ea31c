/*
 * Draws the on-screen soft keys, a vertical column of menu icons and the paired corner buttons,
 * and registers a touch area with GameView for each one drawn. DrawMainMenu's short overloads pick
 * an anchor point and pass it to the full overload. That overload stacks icons upward, slides and
 * fades them according to menu_frame, picks a sprite frame per label, and overlays blinking "new",
 * guide and notice marks. The corner-button routines first turn label strings into SoftLabel.SOFT
 * values by a linear search over SoftLabel.softLabels_, then place the buttons by screen size.
 * drawCounter_ drives every blink, switching phase every 10 counts; two static helpers also test a
 * line segment against a rectangle.
 */
using System;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.graph;
using bririlin.unity.math;
using form;
using surface;
using data;
using MyFormEditor;
using bririlin.unity.util;
using bririlin.unity.m3d4.util3d;
using TouchOption = bririlin.unity.surface.TouchOption;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Returns true if either endpoint passes CheckHitPointRect. Otherwise each of the four
		/// rectangle edges, given as two corners, is passed with the segment to CheckHitLinePlane.
		/// For example, rect (0,0,10,10) gives num=10 and num2=10, so the edges are (0,0)-(10,0),
		/// (0,10)-(10,10), (0,0)-(0,10) and (10,0)-(10,10).
		/// </summary>
		public static bool CheckHitLineRect(float x1, float y1, float x2, float y2, float rcx, float rcy, float rcw, float rch)
		{
			float num = rcx + rcw;
			float num2 = rcy + rch;
			// The 2D y value goes into the Z slot, because the point tests below read GetX and
			// GetZ and the edge corners are built in the X–Z plane with Y=0.
			Vector3D p = new Vector3D(x1, 0f, y1);
			Vector3D p2 = new Vector3D(x2, 0f, y2);
			if (BririlinMath.CheckHitPointRect(p.GetX(), p.GetZ(), rcx, rcy, rcw, rch))
			{
				return true;
			}

			if (BririlinMath.CheckHitPointRect(p2.GetX(), p2.GetZ(), rcx, rcy, rcw, rch))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p, p2, new Vector3D(rcx, 0f, rcy), new Vector3D(num, 0f, rcy)))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p, p2, new Vector3D(rcx, 0f, num2), new Vector3D(num, 0f, num2)))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p, p2, new Vector3D(rcx, 0f, rcy), new Vector3D(rcx, 0f, num2)))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p, p2, new Vector3D(num, 0f, rcy), new Vector3D(num, 0f, num2)))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same test as the float overload, but p1 and p2 are used as given: only their X and Z
		/// feed the point tests, while the edge corners always have Y=0.
		/// </summary>
		public static bool CheckHitLineRect(Vector3D p1, Vector3D p2, float rcx, float rcy, float rcw, float rch)
		{
			float num = rcx + rcw;
			float num2 = rcy + rch;
			if (BririlinMath.CheckHitPointRect(p1.GetX(), p1.GetZ(), rcx, rcy, rcw, rch))
			{
				return true;
			}

			if (BririlinMath.CheckHitPointRect(p2.GetX(), p2.GetZ(), rcx, rcy, rcw, rch))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p1, p2, new Vector3D(rcx, 0f, rcy), new Vector3D(num, 0f, rcy)))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p1, p2, new Vector3D(rcx, 0f, num2), new Vector3D(num, 0f, num2)))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p1, p2, new Vector3D(rcx, 0f, rcy), new Vector3D(rcx, 0f, num2)))
			{
				return true;
			}

			if (BririlinMath.CheckHitLinePlane(p1, p2, new Vector3D(num, 0f, rcy), new Vector3D(num, 0f, num2)))
			{
				return true;
			}

			return false;
		}

		//--------------------------------------------------------------------------------
		// ソフトキーの描画
		//--------------------------------------------------------------------------------

		public void DrawMainMenu(Graphics g, SoftLabel.SOFT[] softlabels, bool touch_enable = true, int menu_frame = int.MaxValue)
		{
			int gameWidth = GameView.GetInstance().GetGameWidth();
			int gameHeight = GameView.GetInstance().GetGameHeight();
			int w = 31;
			int h = 31;
			// The default anchor is the bottom-right 31x31 cell; on a 320x480 view this gives
			// x=289 and y=449, and further icons stack upward from there.
			int x = gameWidth - 0 - w;
			int y = gameHeight - h;
			DrawMainMenu(g, softlabels, x, y, touch_enable, menu_frame);
		}

		public void DrawMainMenu(Graphics g, SoftLabel.SOFT[] softlabels, int x)
		{
			// The starting y is fixed at 32, so with 32-pixel spacing item 0 sits at y=32 and item
			// 1 at y=0.
			DrawMainMenu(g, softlabels, x, 32);
		}

		public void DrawMainMenu(Graphics g, SoftLabel.SOFT[] softlabels, int x, int y, bool touch_enable = true, int menu_frame = int.MaxValue)
		{
			int gameWidth = GameView.GetInstance().GetGameWidth();
			int gameHeight = GameView.GetInstance().GetGameHeight();
			int item_h = 32;
			int len = softlabels.Length;
			int item_x = x;
			int item_y = y;
			// When save slot 10 is nonzero, icons also fade in alpha during the slide animation;
			// otherwise only their position moves.
			bool flag = (int)save_.ints[10] != 0;
			bool flag2 = false;
			bool flag3 = false;
			// Badges are only computed on the "on" half of a 20-count blink cycle, so they flash.
			// flag2 covers chip marks alone, while flag3 is true if any mark is set. The chain
			// stops querying once one returns true.
			if (drawCounter_ / 10 % 2 == 0)
			{
				if (!flag2)
				{
					flag2 = ChipModel.IsNewMark();
				}

				flag3 = flag2;
				if (!flag3)
				{
					flag3 = MachiTokutyouData.IsNew();
				}

				if (!flag3)
				{
					flag3 = HeadData.IsNewMark();
				}

				if (!flag3)
				{
					flag3 = HairData.IsNewMark();
				}

				if (!flag3)
				{
					flag3 = BodyData.IsNewMark();
				}

				if (!flag3)
				{
					flag3 = ShippoData.IsNewMark();
				}

				if (!flag3)
				{
					flag3 = BoushiData.IsNewMark();
				}
			}

			// A MAX entry is skipped, but its index still advances, so it leaves an empty 32-pixel
			// slot instead of closing the gap.
			for (int i = 0; i < len; i++)
			{
				if (softlabels[i] == SoftLabel.SOFT.MAX)
				{
					continue;
				}

				int num = item_x;
				int num2 = item_y - i * item_h;
				int num3 = 255;
				// menu_frame -1 hides every item and registers no touches; int.MaxValue means no
				// animation.
				if (menu_frame == -1)
				{
					continue;
				}

				if (menu_frame != int.MaxValue)
				{
					// From 230 upward the icons leave: a counts from 0 and is passed to
					// Graph.Easing with the on-screen x and an off-screen x as endpoints. Icons
					// left of center head to -31 and the rest to the game width. Below 230 the
					// same endpoints are swapped so the icons come in.
					if (menu_frame >= 230)
					{
						int a = menu_frame - 230;
						if (num < GameView.GetInstance().GetGameWidth() / 2)
						{
							num = Graph.Easing(num, -31, 10, a, 80);
						}
						else
						{
							num = Graph.Easing(num, GameView.GetInstance().GetGameWidth(), 10, a, 80);
						}

						if (flag)
						{
							num3 = Graph.Easing(255, 0, 10, a, 80);
						}
					}
					else
					{
						int b = menu_frame;
						if (num < GameView.GetInstance().GetGameWidth() / 2)
						{
							num = Graph.Easing(-31, num, 10, b, 80);
						}
						else
						{
							num = Graph.Easing(GameView.GetInstance().GetGameWidth(), num, 10, b, 80);
						}

						if (flag)
						{
							num3 = Graph.Easing(0, 255, 10, b, 0);
						}
					}
				}

				int num4 = COLOR_WHITE;
				int[] childRect = null;
				// num5 is a frame index into whichever sprite set is chosen below. That is why
				// labels drawn from different sets, such as ITEM from seb[81] and MODORU from
				// seb[0], can share a value. Unlisted labels keep 5.
				int num5 = 5;
				if (softlabels[i] == SoftLabel.SOFT.PURCHASE)
				{
					num5 = 4;
				}
				else if (softlabels[i] == SoftLabel.SOFT.INFO)
				{
					num5 = 3;
				}
				else if (softlabels[i] == SoftLabel.SOFT.ITEM)
				{
					num5 = 6;
				}
				else if (softlabels[i] == SoftLabel.SOFT.TAPJOY)
				{
					num5 = 7;
				}
				else if (softlabels[i] == SoftLabel.SOFT.SONOTA)
				{
					num5 = 0;
				}
				else if (softlabels[i] == SoftLabel.SOFT.MODORU)
				{
					num5 = 6;
				}
				else if (softlabels[i] == SoftLabel.SOFT.KETTEI)
				{
					num5 = 7;
				}
				else if (softlabels[i] == SoftLabel.SOFT.MAIL)
				{
					num5 = 8;
				}
				else if (softlabels[i] == SoftLabel.SOFT.ACTION)
				{
					num5 = 4;
				}
				else if (softlabels[i] == SoftLabel.SOFT.HIROBA)
				{
					num5 = 3;
				}
				else if (softlabels[i] == SoftLabel.SOFT.BUILD)
				{
					num5 = 2;
				}
				else if (softlabels[i] == SoftLabel.SOFT.QUEST)
				{
					num5 = 1;
				}
				else if (softlabels[i] == SoftLabel.SOFT.MENU)
				{
					num5 = 0;
				}
				else if (softlabels[i] == SoftLabel.SOFT.MACHI_MODORU)
				{
					num5 = 5;
				}
				else if (softlabels[i] == SoftLabel.SOFT.MODORU_FRIEND_MENU)
				{
					num5 = 5;
				}
				else if (softlabels[i] == SoftLabel.SOFT.BATTLE_MENU)
				{
					num5 = 0;
				}

				bool flag4 = true;
				bool flag5 = true;
				bool flag6 = false;
				bool flag7 = false;
				// The 31x31 icon rectangle; badge and marker offsets below are measured from it.
				childRect = new int[] { num, num2, 31, 31 };
				if (softlabels[i] != SoftLabel.SOFT.MAX)
				{
					flag5 = flag4;
					// While the game, lobby or battle form is on top with a nonzero state_, every
					// button except MODORU is registered as disabled.
					if (IsTopForm(frmGame_) && frmGame_.state_ != 0 && softlabels[i] != SoftLabel.SOFT.MODORU)
					{
						flag5 = false;
					}

					if (IsTopForm(frmLobby_) && frmLobby_.state_ != 0 && softlabels[i] != SoftLabel.SOFT.MODORU)
					{
						flag5 = false;
					}

					if (IsTopForm(frmBattle_) && frmBattle_.state_ != 0 && softlabels[i] != SoftLabel.SOFT.MODORU)
					{
						flag5 = false;
					}

					if (!flag4 && !flag6)
					{
						g.SetRenderMode(0, 128, 127);
					}

					// A partly faded icon switches render mode for its draw calls; the mode is
					// reset at the end of the item, so no blend leaks into the next icon.
					if (num3 != 255)
					{
						g.SetRenderMode(1, num3, 255 - num3);
					}

					if (softlabels[i] == SoftLabel.SOFT.MODORU)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[0], num5, 25, null);
					}
					else if (softlabels[i] == SoftLabel.SOFT.KETTEI)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[0], num5, 25, null);
					}
					else if (softlabels[i] == SoftLabel.SOFT.MENU)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
						// flag7 is raised if any of these guide entries is active. It later draws
						// the guide marker next to this icon.
						if (yuudouTextData_[2].state_ == 1)
						{
							flag7 = true;
						}

						if (yuudouTextData_[5].state_ == 1)
						{
							flag7 = true;
						}

						if (yuudouTextData_[7].state_ == 1)
						{
							flag7 = true;
						}

						if (yuudouTextData_[12].state_ == 1)
						{
							flag7 = true;
						}

						if (yuudouTextData_[13].state_ == 1)
						{
							flag7 = true;
						}

						if (flag3)
						{
							// The new badge sits 10 px right of the icon's left edge and appears
							// only in the blink phase, since flag3 stays false otherwise.
							resCom_.seb[45].DrawFrame(g, (float)(childRect[0] + 10), (float)childRect[1], resCom_.img, 1, -1);
						}
					}
					else if (softlabels[i] == SoftLabel.SOFT.BATTLE_MENU)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
					}
					else if (softlabels[i] == SoftLabel.SOFT.MAIL)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
					}
					else if (softlabels[i] == SoftLabel.SOFT.QUEST)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
						// An active guide entry 0 replaces both the new badge and the notice icon
						// for QUEST. In that case only the guide marker is drawn.
						if (yuudouTextData_[0].state_ == 1)
						{
							flag7 = true;
						}
						else
						{
							if (drawCounter_ / 10 % 2 == 0)
							{
								// The first quest group reporting IsNew draws one badge and ends
								// the scan, so several new groups still give a single badge.
								for (int i2 = 0; i2 < questGroupData_.Length; i2++)
								{
									if (questGroupData_[i2] == null)
									{
										continue;
									}
									if (questGroupData_[i2].IsNew())
									{
										resCom_.seb[45].DrawFrame(g, (float)(childRect[0] + 10), (float)childRect[1], resCom_.img, 1, -1);
										break;
									}
								}
							}
							if (IsOshiraseQuest())
							{
								// The notice icon animates by taking drawCounter_ modulo the
								// sprite's frame count, so it loops regardless of the blink phase.
								resCom_.seb[61].DrawFrame(g, (float)(childRect[0] + childRect[2] / 2 + 4), (float)(childRect[1] + 16), resCom_.img, drawCounter_ % resCom_.seb[61].GetMaxFrame(), -1);
							}
						}
					}
					else if (softlabels[i] == SoftLabel.SOFT.MACHI_MODORU || softlabels[i] == SoftLabel.SOFT.MODORU_FRIEND_MENU)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
					}
					else if (softlabels[i] == SoftLabel.SOFT.BUILD)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
						if (yuudouTextData_[3].state_ == 1)
						{
							flag7 = true;
						}
					}
					else if (softlabels[i] == SoftLabel.SOFT.HIROBA)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
						if (yuudouTextData_[4].state_ == 1)
						{
							flag7 = true;
						}

						// HIROBA shows the badge only for chip marks (flag2), not for the clothing
						// or town marks that MENU checks.
						if (flag2)
						{
							resCom_.seb[45].DrawFrame(g, (float)(childRect[0] + 10), (float)childRect[1], resCom_.img, 1, -1);
						}
					}
					else if (softlabels[i] == SoftLabel.SOFT.ACTION)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
					}
					else if (softlabels[i] == SoftLabel.SOFT.ITEM)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
					}
					else if (softlabels[i] == SoftLabel.SOFT.TAPJOY)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[81], num5, 0, 100, null);
						DrawSebScale(g, num, num2, resInterface_.seb[81], num5, 1, 30, 30);
					}
					else if (flag6)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[0], 8, 25, null);
					}
					else if (softlabels[i] != SoftLabel.SOFT.MODORU)
					{
						DrawSebScale2(g, (float)num, (float)num2, resInterface_.seb[0], num5, 25, null);
					}

					// The guide marker is drawn only when num equals x, meaning the icon has
					// finished sliding; it is hidden during the animation.
					if (flag7 && num == x)
					{
						resCom_.seb[42].Draw(g, (float)(childRect[0] + 8), (float)(childRect[1] + childRect[3] / 2 - 10), resCom_.img, -1);
					}

					if (!flag4 && !flag6)
					{
						g.SetRenderMode(0, 255, 0);
					}

					if (num3 != 255)
					{
						g.SetRenderMode(0, 255, 0);
					}

					if (touch_enable)
					{
						// Frame 8 (MAIL here) is registered as a SOFTKEY touch even when flag5 is
						// false, so it is never shown as disabled. The touch value ORs the label
						// into 851968, the same formula DrawSoftMenuExtend uses.
						if (num5 == 8 || num5 == 9 || num5 >= 11)
						{
							GameView.AddTouch(g, Key.STATE.SOFTKEY, num, num2, 31, 31, 851968 | (int)softlabels[i], TouchOption.Create(8));
						}
						else if (flag5)
						{
							GameView.AddTouch(g, Key.STATE.MENU_COMMAND, num, num2, 31, 31, 851968 | (int)softlabels[i], TouchOption.Create(8));
						}
						else
						{
							GameView.AddTouch(g, Key.STATE.MENU_COMMAND_DISABLE, num, num2, 31, 31, 851968 | (int)softlabels[i], TouchOption.Create(8));
						}
					}
				}
			}
		}

		/// <summary>
		/// Only after event 146 has occurred, scans quest groups from the end, skipping null
		/// entries and those whose type_ is not 2. Returns true for the first group whose term hour
		/// at the current time equals QuestGroupData.GetHourJP().
		/// </summary>
		public bool IsOshiraseQuest()
		{
			long timeMillis = GetTimeMillis();
			bool result = false;
			if (CheckAlreadyEvent(146))
			{
				for (int num = questGroupData_.Length - 1; num >= 0; num--)
				{
					if (questGroupData_[num] == null)
					{
						continue;
					}
					if (questGroupData_[num].type_ != 2)
					{
						continue;
					}
					if (questGroupData_[num].GetTermHour(timeMillis) == QuestGroupData.GetHourJP())
					{
						result = true;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Sets all six soft-menu "new" flags at once; they are only read elsewhere.
		/// </summary>
		public void UpdateSoftMenuNew()
		{
			soft_menu_new_chip_ = true;
			soft_menu_new_human_ = true;
			soft_menu_new_stage_ = true;
			soft_menu_new_item_ = true;
			soft_menu_new_kenkyu_ = true;
			soft_menu_new_sonota_ = true;
		}

		public void DrawSoftMenuMain(Graphics g, string soft_left, string soft_right)
		{
			SoftLabel.SOFT sOFT = SoftLabel.SOFT.MAX;
			SoftLabel.SOFT sOFT2 = SoftLabel.SOFT.MAX;
			// The loop bound is the entry count of softLabels_, which assumes its keys run
			// contiguously from NONE. When two labels share a text, the later one wins. An empty
			// string selects nothing, and null never matches, because String.CompareTo(null)
			// returns a positive value.
			for (SoftLabel.SOFT sOFT3 = SoftLabel.SOFT.NONE; sOFT3 < (SoftLabel.SOFT)System.Linq.Enumerable.Count<System.Collections.Generic.KeyValuePair<SoftLabel.SOFT, string>>(SoftLabel.softLabels_); sOFT3 = (SoftLabel.SOFT)((int)sOFT3 + 1))
			{
				if (soft_left != string.Empty && SoftLabel.softLabels_[sOFT3].CompareTo(soft_left) == 0)
				{
					sOFT = sOFT3;
				}

				if (soft_right != string.Empty && SoftLabel.softLabels_[sOFT3].CompareTo(soft_right) == 0)
				{
					sOFT2 = sOFT3;
				}
			}

			int gameWidth = GameView.GetInstance().GetGameWidth();
			// Both terms of the subtraction are the game width, so num is always 0 and num2 is
			// width-31. The buttons sit at the two top corners, below the top bar.
			int num = (GameView.GetInstance().GetGameWidth() - gameWidth) / 2;

			int num2 = (GameView.GetInstance().GetGameWidth() - gameWidth) / 2 + gameWidth - 31;
			int topBarHeight = GetTopBarHeight();
			if (sOFT != SoftLabel.SOFT.MAX)
			{
				DrawSoftMenuButtonMain(g, sOFT, num, topBarHeight, soft1: true);
			}

			if (sOFT2 != SoftLabel.SOFT.MAX)
			{
				DrawSoftMenuButtonMain(g, sOFT2, num2, topBarHeight, soft1: false);
			}
		}

		/// <summary>
		/// MODORU draws nothing but still gets a touch area. KETTEI uses sprite frame 7 shifted 2
		/// px left, and all other labels get a menu button with text, black for CANCEL. The touch
		/// area is 44x46 even though the button is 31 wide.
		/// </summary>
		public void DrawSoftMenuButtonMain(Graphics g, SoftLabel.SOFT softlabel, int x, int y, bool soft1)
		{
			if (softlabel == SoftLabel.SOFT.MAX)
			{
				return;
			}

			int num = COLOR_WHITE;
			if (softlabel == SoftLabel.SOFT.MAX)
			{
				num = COLOR_GRAY;
			}

			if (softlabel != SoftLabel.SOFT.MAX)
			{
				if (softlabel == SoftLabel.SOFT.MODORU)
				{
				}
				else if (softlabel == SoftLabel.SOFT.KETTEI)
				{
					DrawSebScale2(g, (float)(x + -2), (float)y, resInterface_.seb[0], 7, 25, null);
				}
				else
				{
					DrawMenuButton(g, x, y, num);
					int color = COLOR_WHITE;
					if (softlabel == SoftLabel.SOFT.CANCEL)
					{
						color = COLOR_BLACK;
					}

					TextLayout.Draw(MyFormBase.LF("10"), g, MyFormBase.LT(SoftLabel.softLabels_[softlabel]), (float)x, (float)y, 31f, 31f, color, 0, 34);
				}

				if (softlabel == SoftLabel.SOFT.SITE)
				{
					int num2 = 21;
					if (!soft1)
					{
						num2 = 22;
					}

					// SITE registers as a WEB touch, every other label as MENU_COMMAND; the touch
					// number is 21 for the left button and 22 for the right.
					GameView.AddTouch(g, Key.STATE.WEB, x, y, 44, 46, num2, TouchOption.Create(8));
				}
				else
				{
					int num3 = 21;
					if (!soft1)
					{
						num3 = 22;
					}

					GameView.AddTouch(g, Key.STATE.MENU_COMMAND, x, y, 44, 46, num3, TouchOption.Create(8));
				}
			}
		}

		public void DrawSoftMenu(Graphics g, string soft_left, string soft_right)
		{
			SoftLabel.SOFT sOFT = SoftLabel.SOFT.MAX;
			SoftLabel.SOFT sOFT2 = SoftLabel.SOFT.MAX;
			// Unlike DrawSoftMenuMain, this search uses a fixed bound of 59 labels instead of the
			// dictionary's count.
			for (SoftLabel.SOFT sOFT3 = SoftLabel.SOFT.NONE; (int)sOFT3 < 59; sOFT3 = (SoftLabel.SOFT)((int)sOFT3 + 1))
			{
				if (soft_left != string.Empty && SoftLabel.softLabels_[sOFT3].CompareTo(soft_left) == 0)
				{
					sOFT = sOFT3;
				}

				if (soft_right != string.Empty && SoftLabel.softLabels_[sOFT3].CompareTo(soft_right) == 0)
				{
					sOFT2 = sOFT3;
				}
			}

			int gameWidth = GameView.GetInstance().GetGameWidth();
			bool flag = ExistForm(frmTitle_);
			bool flag2 = GameView.GetInstance().GetGameWidth() < GameView.GetInstance().GetGameHeight();
			int w = 44;
			int h = 46;
			int num = 0;
			// On a 320x480 view the left button is at x=0 and the right at x=278, both at y=435,
			// so the 44x46 buttons overhang the right and bottom edges by 2 and 1 pixels.
			int num2 = GameView.GetInstance().GetGameWidth() - w + 2;
			int num3 = GameView.GetInstance().GetGameHeight() - h + 1;
			if (sOFT != SoftLabel.SOFT.MAX)
			{
				DrawSoftMenuButton(g, sOFT, num, num3, soft1: true, -1);
			}

			if (sOFT2 != SoftLabel.SOFT.MAX)
			{
				DrawSoftMenuButton(g, sOFT2, num2, num3, soft1: false, -1);
			}
		}

		/// <summary>
		/// Null or empty arguments select no button, so either side can be omitted.
		/// </summary>
		public void DrawSoftMenuExtend(Graphics g, string soft_left2 = null, string soft_right2 = null)
		{
			SoftLabel.SOFT sOFT = SoftLabel.SOFT.MAX;
			SoftLabel.SOFT sOFT2 = SoftLabel.SOFT.MAX;
			for (SoftLabel.SOFT sOFT3 = SoftLabel.SOFT.NONE; (int)sOFT3 < 59; sOFT3 = (SoftLabel.SOFT)((int)sOFT3 + 1))
			{
				if (soft_left2 != null && soft_left2 != string.Empty && SoftLabel.softLabels_[sOFT3].CompareTo(soft_left2) == 0)
				{
					sOFT = sOFT3;
				}

				if (soft_right2 != null && soft_right2 != string.Empty && SoftLabel.softLabels_[sOFT3].CompareTo(soft_right2) == 0)
				{
					sOFT2 = sOFT3;
				}
			}

			int gameWidth = GameView.GetInstance().GetGameWidth();
			bool flag = ExistForm(frmTitle_);
			bool flag2 = GameView.GetInstance().GetGameWidth() < GameView.GetInstance().GetGameHeight();
			int w = 44;
			int h = 46;
			// Portrait placement: the centering term is 0, so the buttons sit one width in from
			// each edge (x=44 and width-88) at height-38.
			int num = (GameView.GetInstance().GetGameWidth() - gameWidth) / 2 + w;
			int num2 = (GameView.GetInstance().GetGameWidth() - gameWidth) / 2 + gameWidth - w - w;
			int num3 = GameView.GetInstance().GetGameHeight() - h + 8;
			// Landscape moves the buttons to the edges and raises them; for example, 480x320 gives
			// x=0 and x=436 at y=244.
			if (GameView.GetInstance().GetGameWidth() > GameView.GetInstance().GetGameHeight())
			{
				num = 0;
				num2 = GameView.GetInstance().GetGameWidth() - w;
				num3 = GameView.GetInstance().GetGameHeight() - 92 + 16;
			}

			if (sOFT != SoftLabel.SOFT.MAX)
			{
				// Both buttons pass soft1 false with the label-derived touch value, so a handler
				// sees the label itself instead of 21 or 22.
				DrawSoftMenuButton(g, sOFT, num, num3, soft1: false, 851968 | (int)sOFT);
			}

			if (sOFT2 != SoftLabel.SOFT.MAX)
			{
				DrawSoftMenuButton(g, sOFT2, num2, num3, soft1: false, 851968 | (int)sOFT2);
			}
		}

		/// <summary>
		/// The touch area is registered before drawing. The button is a seb[18] background plus a
		/// seb[150] icon whose frame is the label's enum value, so that sprite's frame order must
		/// follow SoftLabel.SOFT.
		/// </summary>
		public void DrawSoftMenuButton(Graphics g, SoftLabel.SOFT softlabel, int x, int y, bool soft1, int touch_value = -1)
		{
			if (softlabel == SoftLabel.SOFT.MAX)
			{
				return;
			}

			bool flag = ExistForm(frmTitle_);
			bool flag2 = GameView.GetInstance().GetGameWidth() < GameView.GetInstance().GetGameHeight();
			int w = 44;
			int h = 46;

			int num3 = 0;
			int num4 = COLOR_WHITE;
			if (softlabel == SoftLabel.SOFT.MAX)
			{
				num4 = COLOR_GRAY;
			}

			if (softlabel != SoftLabel.SOFT.MAX)
			{
				int touchNo = 0;
				Key.STATE state = Key.STATE.TITLEMENU;
				if (softlabel == SoftLabel.SOFT.SITE)
				{
					touchNo = 21;
					if (!soft1)
					{
						touchNo = 22;
					}
					state = Key.STATE.WEB;
				}
				else
				{
					touchNo = 21;
					if (!soft1)
					{
						touchNo = 22;
					}

					state = Key.STATE.MENU_COMMAND;
				}

				if (touch_value == -1)
				{
					GameView.AddTouch(g, state, x, y, w, h, touchNo, TouchOption.Create(8));
				}
				else
				{
					// A caller-supplied value replaces 21/22 both in the registration and in the
					// CheckTouch lookup below, so the two stay matched.
					touchNo = touch_value;
					GameView.AddTouch(g, state, x, y, w, h, touch_value, TouchOption.Create(8));
				}

				bool touch = GameView.GetInstance().CheckTouch((int)state, touchNo);

				resInterface_.seb[18].DrawFrame(g, (float)x, (float)y, resInterface_.img, 0, -1);
				resInterface_.seb[150].DrawFrame(g, (float)x, (float)(y + 7), resInterface_.img, (int)softlabel, -1);

				// Font 10 is pushed for all the label text and popped at the end of this branch;
				// the push and pop must stay paired.
				g.PushFont(10);
				if (softlabel == SoftLabel.SOFT.SITE)
				{
					// _draw_site_frame advances once per SITE draw, alternating between frames 5
					// and 6 every 10 draws; two SITE buttons in one pass advance it twice.
					resInterface_.seb[35].DrawFrame(g, x, y + 10, resInterface_.img, 5 + (_draw_site_frame = _draw_site_frame + 1) / 10 % 2, -1);
					DrawStringBold(g, SoftLabel.softLabels_[softlabel], (float)(x + w / 2 + 9), (float)(y + h / 2 - 1), Graphics.GetColorOfRGB(9, 46, 122), Graphics.GetColorOfRGB(255, 255, 255), 34, 10);
				}
				else if (softlabel == SoftLabel.SOFT.SYOKIKA)
				{
					DrawStringBold(g, SoftLabel.softLabels_[softlabel], (float)(x + w / 2), (float)(y + 10), Graphics.GetColorOfRGB(9, 46, 122), Graphics.GetColorOfRGB(255, 255, 255), 18, 10);
					// SYOKIKA puts its label near the top and draws the value 50 beneath it.
					DrawNumResearchPointImage2(g, 25, string.Empty, 50L, NUM_KO, x + w / 2, y + 24, 0, 2);
				}
				else if (softlabel == SoftLabel.SOFT.MODORU || softlabel == SoftLabel.SOFT.HUKUSOU || softlabel == SoftLabel.SOFT.HOME || softlabel == SoftLabel.SOFT.KAIROLAND)
				{
					// These four labels draw their text near the top of the button instead of
					// centered.
					DrawStringBold(g, SoftLabel.softLabels_[softlabel], (float)(x + w / 2), (float)(y + 4), Graphics.GetColorOfRGB(9, 46, 122), Graphics.GetColorOfRGB(255, 255, 255), 18, 10);
				}
				else
				{
					DrawStringBold(g, SoftLabel.softLabels_[softlabel], (float)(x + w / 2), (float)(y + h / 2 - 1), Graphics.GetColorOfRGB(9, 46, 122), Graphics.GetColorOfRGB(255, 255, 255), 34, 10);
				}

				// The HUKUSOU badge checks only the clothing marks and blinks on the same 20-count
				// cycle as DrawMainMenu.
				if (softlabel == SoftLabel.SOFT.HUKUSOU && drawCounter_ / 10 % 2 == 0)
				{
					bool flag3 = false;
					if (!flag3)
					{
						flag3 = HeadData.IsNewMark();
					}

					if (!flag3)
					{
						flag3 = HairData.IsNewMark();
					}

					if (!flag3)
					{
						flag3 = BodyData.IsNewMark();
					}

					if (!flag3)
					{
						flag3 = ShippoData.IsNewMark();
					}

					if (!flag3)
					{
						flag3 = BoushiData.IsNewMark();
					}

					if (flag3)
					{
						resCom_.seb[45].DrawFrame(g, (float)(x + 2), (float)(y + 1), resCom_.img, 0, -1);
					}
				}
				g.PopFont();
			}
		}
	}
}
